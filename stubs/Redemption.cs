// Stand-in for the Redemption library (Outlook's MAPI objects) and for the user's Outlook profile,
// which are not on these machines. Logon reads the profile from the XML file named by the
// environment variable REDEMPTION_PROFILE (its format is in README.md). Only the members that
// EncoreAnalytics calls are here, working on that data; a draft made with Items.Add lives in memory
// and Display writes it to standard output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

namespace Redemption
{
    // Outlook's numeric values.
    public enum rdoDefaultFolders { olFolderDeletedItems = 3, olFolderDrafts = 16, olFolderSyncIssues = 20, olFolderJunk = 23, olFolderRssFeeds = 25 }

    public enum rdoItemType { olMailItem = 0 }

    public enum rdoAttachmentType { olEmbeddeditem = 5 }

    public enum TxStoreKind { skUnknown = 0, skPst = 1, skExchangeMailbox = 2, skPublicFolders = 3 }

    public class RDOSession
    {
        private readonly List<RDOStore> stores = new List<RDOStore>();
        private readonly List<RDOAccount> accounts = new List<RDOAccount>();

        /// <summary>
        /// All six arguments are ignored, unlike Redemption, where they choose and open a profile.
        /// Each call reads the file again and adds its accounts and stores to those already loaded.
        /// If REDEMPTION_PROFILE is unset, XmlDocument.Load gets null and throws.
        /// </summary>
        public void Logon(object profileName, object password, object showDialog, object newSession, object parentWindowHandle, object noMailbox)
        {
            XmlDocument profile = new XmlDocument();
            profile.Load(Environment.GetEnvironmentVariable("REDEMPTION_PROFILE"));
            foreach (XmlElement account in profile.DocumentElement.SelectNodes("account"))
            {
                accounts.Add(new RDOAccount { Name = account.GetAttribute("name"), SMTPAddress = account.GetAttribute("address") });
            }
            foreach (XmlElement store in profile.DocumentElement.SelectNodes("store"))
            {
                stores.Add(new RDOStore(store));
            }
        }

        public IEnumerable Stores { get { return stores; } }

        public IEnumerable Accounts { get { return accounts; } }

        /// <summary>The default folder of the store marked default="true", else of the first store.</summary>
        public RDOFolder GetDefaultFolder(rdoDefaultFolders folderType)
        {
            // With no store in the profile, stores[0] throws ArgumentOutOfRangeException.
            RDOStore defaultStore = stores.Find(s => s.IsDefault) ?? stores[0];
            return defaultStore.GetDefaultFolder(folderType);
        }

        public RDOFolder GetFolderFromID(string entryID, string storeID, object flags)
        {
            // flags is ignored, and storeID must equal a store's entryid exactly, else FindStore
            // throws before any folder is searched.
            foreach (RDOFolder folder in FindStore(storeID).AllFolders())
            {
                if (folder.EntryID == entryID) return folder;
            }
            throw new COMException("MAPI_E_NOT_FOUND: folder " + entryID);
        }

        public RDOMail GetMessageFromID(string entryID, string storeID, object flags)
        {
            foreach (RDOFolder folder in FindStore(storeID).AllFolders())
            {
                foreach (RDOMail mail in folder.Items)
                {
                    if (mail.EntryID == entryID) return mail;
                }
            }
            throw new COMException("MAPI_E_NOT_FOUND: message " + entryID);
        }

        private RDOStore FindStore(string storeID)
        {
            RDOStore store = stores.Find(s => s.EntryID == storeID);
            if (store == null) throw new COMException("MAPI_E_NOT_FOUND: store " + storeID);
            return store;
        }
    }

    public class RDOSessionClass : RDOSession
    {
    }

    public class RDOAccount
    {
        public string Name;
        public string SMTPAddress;
    }

    public class RDOStore
    {
        public string Name;
        public string EntryID;
        public TxStoreKind StoreKind;
        public RDOFolder IPMRootFolder;
        internal bool IsDefault;

        internal RDOStore(XmlElement store)
        {
            Name = store.GetAttribute("name");
            EntryID = store.GetAttribute("entryid");
            // kind is the enum name without its sk prefix, and Pst when it is absent. A name that
            // is not a TxStoreKind makes Enum.Parse throw.
            StoreKind = (TxStoreKind)Enum.Parse(typeof(TxStoreKind), "sk" + Attribute(store, "kind", "Pst"));
            IsDefault = store.GetAttribute("default") == "true";
            IPMRootFolder = new RDOFolder(this, (XmlElement)store.SelectSingleNode("folder"));
        }

        public RDOFolder GetDefaultFolder(rdoDefaultFolders folderType)
        {
            foreach (RDOFolder folder in AllFolders())
            {
                // Matching is by name: a folder marked default="Drafts" gives "olFolderDrafts",
                // which equals rdoDefaultFolders.olFolderDrafts.ToString(). The first match in
                // AllFolders wins.
                if ("olFolder" + folder.DefaultFolderName == folderType.ToString()) return folder;
            }
            throw new COMException("MAPI_E_NOT_FOUND: " + folderType + " in " + Name);
        }

        internal IEnumerable<RDOFolder> AllFolders()
        {
            // Depth-first walk from the IPM root: a popped folder is yielded before its children
            // are pushed, so siblings come out in reverse of their order in the file.
            Stack<RDOFolder> pending = new Stack<RDOFolder>();
            pending.Push(IPMRootFolder);
            while (pending.Count > 0)
            {
                RDOFolder folder = pending.Pop();
                yield return folder;
                foreach (RDOFolder child in folder.Folders) pending.Push(child);
            }
        }

        internal static string Attribute(XmlElement element, string name, string missing)
        {
            return element.HasAttribute(name) ? element.GetAttribute(name) : missing;
        }
    }

    public class RDOFolder
    {
        public string Name;
        public string EntryID;
        public string StoreID;
        public int DefaultItemType;
        public string DefaultMessageClass;
        public List<RDOFolder> Folders = new List<RDOFolder>();
        public RDOItems Items;
        /// <summary>The default folder this is, as in default="Drafts"; empty for other folders.</summary>
        internal string DefaultFolderName;

        internal RDOFolder(RDOStore store, XmlElement folder)
        {
            Name = folder.GetAttribute("name");
            EntryID = folder.GetAttribute("entryid");
            StoreID = store.EntryID;
            DefaultItemType = int.Parse(RDOStore.Attribute(folder, "itemtype", "0"));
            DefaultMessageClass = RDOStore.Attribute(folder, "messageclass", "IPM.Note");
            DefaultFolderName = folder.GetAttribute("default");
            Items = new RDOItems(store);
            foreach (XmlElement child in folder.SelectNodes("folder")) Folders.Add(new RDOFolder(store, child));
            foreach (XmlElement mail in folder.SelectNodes("mail")) Items.Mails.Add(new RDOMail(store, mail));
        }
    }

    public class RDOItems : IEnumerable
    {
        internal readonly List<RDOMail> Mails = new List<RDOMail>();
        private readonly RDOStore store;

        internal RDOItems(RDOStore store)
        {
            this.store = store;
        }

        public int Count { get { return Mails.Count; } }

        public IEnumerator GetEnumerator()
        {
            return Mails.GetEnumerator();
        }

        /// <summary>A new, empty draft for this folder. Like an unsaved item in Outlook, it is not among the folder's items.</summary>
        public RDOMail Add(object type)
        {
            // type is ignored and a mail is always made, where Redemption makes an item of the
            // type asked for.
            return new RDOMail(store, null);
        }
    }

    public class RDOAddressEntry
    {
        public string Name;
        public string SMTPAddress;
    }

    public class RDORecipient
    {
        public string Name;
        public int Type;
        public RDOAddressEntry AddressEntry;
    }

    public class RDOMail
    {
        public string EntryID;
        public RDOStore Store;
        public string Subject;
        public string To;
        public string Body;
        public string HTMLBody;
        public string SenderName;
        public string SenderEmailAddress;
        public string SenderEmailType;
        public RDOAddressEntry Sender;
        public DateTime SentOn;
        public DateTime ReceivedTime;
        public bool UnRead;
        public int Size;
        public string ConversationIndex;
        public List<RDORecipient> Recipients = new List<RDORecipient>();
        public RDOAttachments Attachments = new RDOAttachments();

        /// <summary>A mail read from the profile, or a new draft when mail is null.</summary>
        internal RDOMail(RDOStore store, XmlElement mail)
        {
            Store = store;
            if (mail == null)
            {
                EntryID = Guid.NewGuid().ToString("N");
                return;
            }

            EntryID = mail.GetAttribute("entryid");
            Subject = mail.GetAttribute("subject");
            SenderName = mail.GetAttribute("sender");
            SenderEmailAddress = mail.GetAttribute("senderaddress");
            SenderEmailType = RDOStore.Attribute(mail, "sendertype", "SMTP");
            if (SenderName != "" || SenderEmailAddress != "")
            {
                // An Exchange sender's SMTP address is given apart from its Exchange address.
                Sender = new RDOAddressEntry { Name = SenderName, SMTPAddress = RDOStore.Attribute(mail, "sendersmtp", SenderEmailAddress) };
            }
            SentOn = ParseDate(mail.GetAttribute("sent"));
            ReceivedTime = ParseDate(mail.GetAttribute("received"));
            UnRead = mail.GetAttribute("unread") == "true";
            Size = int.Parse(RDOStore.Attribute(mail, "size", "0"));
            ConversationIndex = mail.GetAttribute("conversationindex");
            XmlNode body = mail.SelectSingleNode("body");
            HTMLBody = body == null ? null : body.InnerText;

            List<string> to = new List<string>();
            foreach (XmlElement recipient in mail.SelectNodes("recipient"))
            {
                RDORecipient rdoRecipient = new RDORecipient { Name = recipient.GetAttribute("name"), Type = int.Parse(RDOStore.Attribute(recipient, "type", "1")) };
                rdoRecipient.AddressEntry = new RDOAddressEntry { Name = rdoRecipient.Name, SMTPAddress = recipient.GetAttribute("address") };
                Recipients.Add(rdoRecipient);
                if (rdoRecipient.Type == 1) to.Add(rdoRecipient.Name);
            }
            To = string.Join("; ", to);

            foreach (XmlElement attachment in mail.SelectNodes("attachment"))
            {
                byte[] content = Encoding.UTF8.GetBytes(attachment.GetAttribute("content"));
                RDOAttachment rdoAttachment = new RDOAttachment
                {
                    FileName = attachment.GetAttribute("filename"),
                    FileSize = int.Parse(RDOStore.Attribute(attachment, "size", content.Length.ToString())),
                    Hidden = attachment.GetAttribute("hidden") == "true",
                    AsArray = content
                };
                if (attachment.HasAttribute("contentid")) rdoAttachment.Fields[RDOAttachment.PR_ATTACH_CONTENT_ID] = attachment.GetAttribute("contentid");
                Attachments.Items.Add(rdoAttachment);
            }
        }

        /// <summary>Shows the item: its To, Subject, body and attachment names go to standard output.</summary>
        public void Display(object modal, object parentWindow)
        {
            Console.WriteLine("To: " + To);
            Console.WriteLine("Subject: " + Subject);
            Console.WriteLine(Body ?? HTMLBody);
            foreach (RDOAttachment attachment in Attachments) Console.WriteLine("Attachment: " + attachment.FileName);
            Console.Out.Flush();
        }

        private static DateTime ParseDate(string value)
        {
            return value == "" ? DateTime.MinValue : DateTime.Parse(value, CultureInfo.InvariantCulture);
        }
    }

    public class RDOAttachments : IEnumerable
    {
        internal readonly List<RDOAttachment> Items = new List<RDOAttachment>();

        public int Count { get { return Items.Count; } }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        /// <summary>Embeds a mail as an attachment named displayName.</summary>
        public RDOAttachment Add(object source, rdoAttachmentType type, int position, string displayName)
        {
            // type and position are ignored: the attachment holds only the mail's HTMLBody as
            // UTF-8 bytes and takes the mail's Size, where Redemption embeds the whole message.
            RDOMail mail = (RDOMail)source;
            RDOAttachment attachment = new RDOAttachment { FileName = displayName, FileSize = mail.Size, AsArray = Encoding.UTF8.GetBytes(mail.HTMLBody ?? "") };
            Items.Add(attachment);
            return attachment;
        }
    }

    public class RDOAttachment
    {
        internal const int PR_ATTACH_CONTENT_ID = 0x3712001E;

        public string FileName;
        public int FileSize;
        public bool Hidden;
        public object AsArray;
        public RDOFields Fields = new RDOFields();
    }

    /// <summary>MAPI properties by tag; a property that is not set reads as null.</summary>
    public class RDOFields
    {
        private readonly Dictionary<int, object> values = new Dictionary<int, object>();

        public object this[int propTag]
        {
            get { object value; return values.TryGetValue(propTag, out value) ? value : null; }
            set { values[propTag] = value; }
        }
    }
}
