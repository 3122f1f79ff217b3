// Stand-in for the maker's registration web service (com.easylinkmail.www.Service), which is not
// reachable from these machines. It makes no network call: a registration that names a product
// is accepted, any other is refused.
namespace com.easylinkmail.www
{
    public class Service
    {
        public bool RegisterInstallInfo(string productName, decimal version, string registeredOwner, string registeredOrganization)
        {
            return !string.IsNullOrEmpty(productName);
        }
    }
}
