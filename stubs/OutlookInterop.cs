// Stand-in for Outlook's interop assembly (Microsoft.Office.Interop.Outlook), which is not served
// here: only the two members of MAPIFolder that EncoreAnalytics reads.
namespace Microsoft.Office.Interop.Outlook
{
    public interface MAPIFolder
    {
        string EntryID { get; }

        string StoreID { get; }
    }
}
