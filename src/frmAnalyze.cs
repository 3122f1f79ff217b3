/*
 * Drives an Outlook mailbox analysis through Redemption. On show it logs on and lists the mail
 * stores for the user to check. On Start it walks every folder of the chosen stores, hands each
 * mail to the EMTLib engine for duplicate and redundancy checks, and writes mail, recipient and
 * attachment rows to a local SQLite file. A second pass over the stored rows, sorted by
 * ConversationIndex, marks received mails that a sent mail answered, and per-store totals computed
 * in SQL go to the Store and AnalyzeResult tables. The report page loads an HTML template into the
 * WebBrowser, fills its placeholders from these tables and can be saved, while fields hold the
 * shared connection, the store list, the processed-mail dictionary and the stop flags, and the
 * .config file carries first-run, registration and crash keys between runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Web;
using EMTLib;
using Microsoft.Win32;
using Redemption;
using EncoreAnalytics.Properties;

namespace EncoreAnalytics
{
    public partial class frmAnalyze : Form
    {
        #region Variable and Enum and Struct

        /// <summary>
        /// Stored as a small integer in the Email.EmailType column; the report SQL in this class
        /// relies on received being 0 and sent being 1, so renumbering the members would change
        /// what every activity query selects.
        /// </summary>
        private enum EmailType
        {
            received = 0,
            sent = 1,
            draft = 2,
            other = 3
        }

        /// <summary>
        /// 邮箱名和邮箱地址
        /// </summary>
        public struct NameAndAddress
        {
            /// <summary>
            /// 邮箱名
            /// </summary>
            public string Name;
            /// <summary>
            /// 邮箱地址
            /// </summary>
            public string Address;
        }

        /// <summary>
        /// 邮件解析实体类
        /// </summary>
        private struct ProcessedMail
        {
            /// <summary>
            /// 邮件ID
            /// </summary>
            public string EntryID;
            /// <summary>
            /// 默认文件夹ID
            /// </summary>
            public string StoreID;
            /// <summary>
            /// 邮件主题
            /// </summary>
            public string Subject;
            /// <summary>
            /// 去除前缀后的邮件主题
            /// </summary>
            public string TrimmedSubject;
            /// <summary>
            /// 名
            /// </summary>
            public string From;
            /// <summary>
            /// 地址
            /// </summary>
            public string FromAddress;
            /// <summary>
            /// 发送日期
            /// </summary>
            public double SentDate;
            /// <summary>
            /// 接收日期
            /// </summary>
            public double ReceivedDate;
            /// <summary>
            /// 是否未读
            /// </summary>
            public bool IsUnRead;
            /// <summary>
            /// 是否回复
            /// </summary>
            public bool IsReplied;
            /// <summary>
            /// 回复日期
            /// </summary>
            public double ReplyDate;
            /// <summary>
            /// 邮件类型
            /// </summary>
            public EmailType EmailType;
            /// <summary>
            /// 邮件大小
            /// </summary>
            public long EmailSize;
            /// <summary>
            /// 附件数量
            /// </summary>
            public int AttachmentsCount;
            /// <summary>
            /// 是否重复邮件
            /// </summary>
            public bool IsDuplicateMail;
            /// <summary>
            /// 邮件是否冗余
            /// </summary>
            public bool IsRedundantEmail;
            /// <summary>
            /// 邮件是否保留
            /// </summary>
            public bool IsRetainedEmail;
            /// <summary>
            /// 收件人地址列表
            /// </summary>
            public string RecipientList;
            /// <summary>
            /// 附件列表
            /// </summary>
            public List<Attachment> AttachmentList;
            /// <summary>
            /// 会话ID
            /// </summary>
            public string ConversationIndex;
        }

        /// <summary>
        /// 文件夹对象实体类
        /// </summary>
        private struct ProcessedStore
        {
            /// <summary>
            /// 默认文件夹ID
            /// </summary>
            public string StoreID;
            /// <summary>
            /// 默认文件夹名字
            /// </summary>
            public string StoreName;
            /// <summary>
            /// 分析日期
            /// </summary>
            public DateTime AnalyzeDate;
            /// <summary>
            /// 文件夹ID列表
            /// </summary>
            public ArrayList FlatFolderList;
            /// <summary>
            /// 分析项目总个数
            /// </summary>
            public int TotalItemsCount;
            /// <summary>
            /// 邮箱大小
            /// </summary>
            public long MailboxSize;
            /// <summary>
            /// 邮件个数
            /// </summary>
            public int EmailsCount;
            /// <summary>
            /// 冗余邮件个数
            /// </summary>
            public int RedundantEmailsCount;
            /// <summary>
            /// 重复邮件个数
            /// </summary>
            public int DuplicateEmailsCount;
            /// <summary>
            /// 会话组个数
            /// </summary>
            public int ConversationsCount;
            /// <summary>
            /// 地址个数
            /// </summary>
            public int UniqueEmailAddressesCount;
            /// <summary>
            /// 域名个数
            /// </summary>
            public int UniqueEmailDomainsCount;
            /// <summary>
            /// 附件个数
            /// </summary>
            public int AttachmentsCount;
            /// <summary>
            /// 附件大小
            /// </summary>
            public long SpaceOccupiedByAttachments;
            /// <summary>
            /// 潜在节约空间
            /// </summary>
            public long PotentialSpaceSavings;

            /// <summary>
            /// Bound to the ImportantPersons column of the AnalyzeResult insert, alongside the
            /// numeric counts.
            /// </summary>
            public string ImportantPersons;

            public string NeverRepliedPerson;
        }

        /// <summary>
        /// 收件人解析实体对象
        /// </summary>
        private struct Recipient
        {
            /// <summary>
            /// 邮箱用户名
            /// </summary>
            public string RpName;
            /// <summary>
            /// 邮箱地址
            /// </summary>
            public string EmailAddress;
            /// <summary>
            /// 邮箱域名
            /// </summary>
            public string EmailDomain;
            /// <summary>
            /// 收件人类型
            /// </summary>
            public RecipientType RpType;
        }

        private enum RecipientType { to = 0, cc = 1, mc = 2 }

        /// <summary>
        /// Outlook默认文件夹
        /// </summary>
        public struct OutlookFolder
        {
            /// <summary>
            /// 默认文件夹ID
            /// </summary>
            public string EntryID;
            /// <summary>
            /// 用户ID
            /// </summary>
            public string StoreID;
            /// <summary>
            /// 文件夹名字
            /// </summary>
            public string FolderName;
            /// <summary>
            /// 文件夹完整路径
            /// </summary>
            public string FullPath;
        }

        /// <summary>
        /// 膨胀文件夹的附件对象
        /// </summary>
        private struct Attachment
        {
            /// <summary>
            /// 附件名称
            /// </summary>
            public string FileName;
            /// <summary>
            /// 附件大小
            /// </summary>
            public long FileSize;
        }

        /// <summary>
        /// MAPI 访问标志 MAPI_BEST_ACCESS
        /// </summary>
        private const int MAPI_BEST_ACCESS = 0x10;

        /// <summary>
        /// 附件属性 PR_ATTACH_CONTENT_ID
        /// </summary>
        private const int PR_ATTACH_CONTENT_ID = 0x3712001E;

        /// <summary>
        /// Duplicate and redundancy engine shared by every mail of a run. btnStart_Click resets it
        /// with resetReserved and loads it with initResouce and Open before the first getInclude
        /// call, and CancelAnalyze resets it again on a confirmed cancel.
        /// </summary>
        private EMTLib.CEMTApiClass emtProcess = new EMTLib.CEMTApiClass();
        /// <summary>
        /// Points at EA_data.db3 beside the executable, with UTF-16 text encoding; Query, GetSingle
        /// and the analysis run all open their connections from this one string.
        /// </summary>
        private string mConnectionString = "data source=\"" + System.Windows.Forms.Application.StartupPath + "\\EA_data.db3\";useutf16encoding=True";
        /// <summary>
        /// Created and logged on in frmAnalyze_Shown. Every store, folder and message lookup, and
        /// the drafts made by CheckCrashEmail and lnkTellAFriend_LinkClicked, go through it, so
        /// those paths need Shown to have run first.
        /// </summary>
        private Redemption.RDOSession mRDOSession = null;
        /// <summary>
        /// Set by CancelAnalyze or at the end of a run. The mail loop in btnStart_Click returns as
        /// soon as it reads true, and FormClosing lets the form close only when it is true.
        /// </summary>
        private bool mStopped = false;
        /// <summary>
        /// True from the start of the database work in btnStart_Click until a run completes;
        /// CancelAnalyze asks for confirmation only while it is set.
        /// </summary>
        private bool mAnalyzing = false;
        /// <summary>
        /// Shared connection. btnStart_Click owns it during a run and sets it back to null
        /// afterwards, and Query opens and keeps a new one whenever it finds null.
        /// </summary>
        private SQLiteConnection conn = null;
        /// <summary>
        /// Mails written to the database in this run, keyed by EntryID. AnalyzeEmail checks it to
        /// skip an EntryID already seen, and looks up in it the earlier mail named by the engine's
        /// mso output.
        /// </summary>
        private Dictionary<string, ProcessedMail> mProcessedMailList = new Dictionary<string, ProcessedMail>();
        /// <summary>
        /// Boxed ProcessedStore values, one per checked mailbox. AddPersonalFolderToFlatList
        /// rebuilds it before each run, and the run reads it back in the same order for the
        /// progress display and the statistics step.
        /// </summary>
        private ArrayList mProcessedStoreList = new ArrayList();
        /// <summary>
        /// EntryIDs read from the CrashedEmailList setting at startup, plus any added by
        /// CheckCrashEmail; AnalyzeEmail skips every mail whose EntryID is in it.
        /// </summary>
        private ArrayList crashedEmailList = new ArrayList();
        /// <summary>
        /// HTML of the filled report page, captured at the end of
        /// webBrowserAnalyzerResult_DocumentCompleted and written out by btnExport_Click; it stays
        /// empty until a report has finished loading.
        /// </summary>
        private string analyzerResultText = "";
        /// <summary>
        /// Maps each lower-cased SMTP address of the profile's accounts to the account name and is
        /// filled at Start. GetEmailType and IsReceivedEmail classify each mail by looking
        /// addresses up in it, so it must be set before AnalyzeEmail runs.
        /// </summary>
        private Dictionary<string, string> mOEAccounts = null;
        /// <summary>
        /// Counts the mails handed to the engine in the current run; reset to 0 at Start.
        /// </summary>
        private int mAnalysisIndex = 0;

        #endregion

        /// <summary>
        /// frmMain初始化方法
        /// </summary>
        public frmAnalyze()
        {
            InitializeComponent();
        }

        /// <summary>
        /// frmMain加载时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMain_Load(object sender, System.EventArgs e)
        {
            // Order on load: the prior-results link is decided first, then the mailbox panel is
            // shown and the first step marker is lit. The mailbox list itself is filled later, in
            // frmAnalyze_Shown.
            SetViewPriorResultVisible();
            pnlSelectMailbox.Show();
            lblStep_SelectMailbox.Image = Resources.bullet_go;
        }

        /// <summary>
        /// 获取设定配置
        /// </summary>
        /// <param name="configKey">配置项</param>
        /// <returns>配置值</returns>
        private string GetConfig(string configKey)
        {
            // Reload re-reads the settings so a value just written by SaveConfig is seen. The
            // value is trimmed, so spaces around it in the config file never reach callers.
            Settings.Default.Reload();
            return Settings.Default[configKey].ToString().Trim();
        }

        /// <summary>
        /// 保存配置项
        /// </summary>
        /// <param name="configKey">配置项</param>
        /// <param name="configValue">配置值</param>
        private void SaveConfig(string configKey, string configValue)
        {
            // Application-scoped settings have no setter on Settings.Default, so the value is
            // edited directly in the executable's .config XML and the settings are reloaded
            // afterwards.
            string appFullName = System.Windows.Forms.Application.ExecutablePath + ".config";
            XmlDocument xmlDocument = new XmlDocument(); //xml文档对象   
            // With no resolver, the loader fetches no external resources such as DTDs referenced
            // by the file.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(appFullName);
            // The key is placed inside the XPath string literal as is, so it is expected to be one
            // of the setting names used in this class, none of which contain quotes.
            string xPath = "configuration/applicationSettings/EncoreAnalytics.Properties.Settings/setting[@name='" + configKey + "']/value";

            XmlNode xmlNode = xmlDocument.SelectSingleNode(xPath); //获取配置项所在节点
            // A key with no matching setting node leaves the file untouched and raises no error,
            // so a misspelled key is silently ignored.
            if (xmlNode != null)
            {
                xmlNode.InnerText = configValue; //修改配置项节点值
                xmlDocument.Save(appFullName);
                Settings.Default.Reload();
            }
        }

        #region Shown Event #####################################
        /// <summary>
        /// frmMain已经显示完成时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmAnalyze_Shown(object sender, System.EventArgs e)
        {
            // Shown runs after the window has painted, so the slow steps below (the registration
            // call, the Redemption logon and the store enumeration) happen with the form already
            // visible.
            RegisterInstallInfo();

            Activate();

            // The loading label is laid over the list view with a 1-pixel inset on each side,
            // adding the panel and list offsets, so it covers the list while stores are being
            // read.
            lblLoading.Left = pnlSelectMailbox.Left + lvMailbox.Left + 1;
            lblLoading.Top = pnlSelectMailbox.Top + lvMailbox.Top + 1;
            lblLoading.Width = lvMailbox.Width - 2;
            lblLoading.Height = lvMailbox.Height - 2;

            lblLoading.BringToFront();
            lblLoading.Show();
            // DoEvents between the steps lets the label and form repaint, because each of the
            // following calls blocks the UI thread.
            System.Windows.Forms.Application.DoEvents();

            mRDOSession = new RDOSessionClass();
            System.Windows.Forms.Application.DoEvents();
            // Logs on to the current profile. Every later Redemption call in this form uses this
            // session, and CheckCrashEmail below needs it to build its draft.
            mRDOSession.Logon("", "", false, true, null, false);
            System.Windows.Forms.Application.DoEvents();

            // Fills lvMailbox before the button panel is enabled, so Start can't be pressed on an
            // empty list.
            InitMailboxList();

            lblLoading.Hide();
            pnlButton.Enabled = true;

            // Runs last because it may open a draft through the session, and it needs the crash
            // markers left by a previous run.
            CheckCrashEmail();
        }

        /// <summary>
        /// 注册 Install 信息
        /// </summary>
        private void RegisterInstallInfo()
        {
            // Registration is tried only while the Registered setting is "0". After one successful
            // call it is saved as "1" and never sent again.
            if (GetConfig("Registered") == "0")
            {
                try
                {
                    // Reads the Windows registered owner and organization from the registry. They
                    // are passed with the product name and the decimal 1.0 to the web service's
                    // RegisterInstallInfo call.
                    string registeredOwner = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Microsoft\\Windows NT\\CurrentVersion", "RegisteredOwner", "");
                    string registeredOrganization = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Microsoft\\Windows NT\\CurrentVersion", "RegisteredOrganization", "");

                    com.easylinkmail.www.Service service = new com.easylinkmail.www.Service();
                    bool isSuccess = service.RegisterInstallInfo("EncoreAnalytics", Convert.ToDecimal(1.0), registeredOwner, registeredOrganization);
                    // Only a true result flips the setting. A false result or any exception,
                    // including a network failure, is swallowed, so startup goes on and
                    // registration is tried again at the next launch.
                    if (isSuccess)
                    {
                        SaveConfig("Registered", "1");
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// 判断是否可见 查看以前分析结果按钮
        /// </summary>
        /// <remarks>
        /// 如果程序第一次运行，并且没有分析过数据，那么查看分析结果的按钮将不可用 
        /// </remarks>
        private void SetViewPriorResultVisible()
        {
            // On the first run the flag is cleared and the link hidden without touching the
            // database. On every later call the link is shown only if the Store table has at least
            // one row.
            if (GetConfig("FirstRun") == "1")
            {
                SaveConfig("FirstRun", "0");
                lnkViewPreviousResult.Visible = false;
            }
            else
            {
                // 设置 查看以前分析结果按钮 是否可见
                DataSet ds = GetStoreList();
                // GetStoreList goes through Query, which opens the shared connection if none is
                // open; a missing Store table surfaces here as an exception.
                lnkViewPreviousResult.Visible = ds.Tables[0].Rows.Count > 0;
            }
        }

        /// <summary>
        /// 检查发生错误的邮件
        /// </summary>
        private void CheckCrashEmail()
        {
            try
            {
                // LastAnalyzedEmailEntryID and LastAnalyzedStoreID are written just before each
                // mail goes to the engine, and cleared after a full run or a confirmed cancel. A
                // non-empty value here therefore means the previous run stopped while handling
                // that mail.
                string lastEntryID = GetConfig("LastAnalyzedEmailEntryID");
                string lastStoreID = GetConfig("LastAnalyzedStoreID");
                string errMailList = GetConfig("CrashedEmailList");

                // An empty CrashedEmailList splits into one empty string, which is added too; it
                // matches no real EntryID.
                foreach (string strTmp in errMailList.Split(','))
                {
                    crashedEmailList.Add(strTmp.Trim());
                }
                if (lastEntryID != "")
                {
                    // 存在发生错误的邮件
                    DialogResult result = MessageBox.Show("Sorry, EncoreAnalytics has encountered an error during analysis.  Reporting this error will help us to improve our product.  \r\nPlease make sure there is no confidential information prior to respond to the prompt below.\r\n\nDo you want to send the error emails to KM Sciences technical support?", "Prompt", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // On Yes, a new draft is made in the default Drafts folder, with subject,
                    // recipient and body taken from settings and the stopped mail embedded as an
                    // item attachment. It is shown non-modally for the user to send.
                    if (result == DialogResult.Yes)
                    {
                        Redemption.RDOMail myMail = mRDOSession.GetDefaultFolder(rdoDefaultFolders.olFolderDrafts).Items.Add(rdoItemType.olMailItem);
                        myMail.Subject = GetConfig("ErrorReportSubject");
                        myMail.To = GetConfig("ErrorReportSupportMail");
                        myMail.Body = GetConfig("ErrorReportBody");

                        // Reopens the mail by the saved IDs. If it no longer exists the call
                        // throws, the catch logs the error, and both markers stay set.
                        RDOMail crashedEmail = mRDOSession.GetMessageFromID(lastEntryID, lastStoreID, MAPI_BEST_ACCESS);
                        myMail.Attachments.Add(crashedEmail, Redemption.rdoAttachmentType.olEmbeddeditem, 1, crashedEmail.Subject);

                        myMail.Display(false, null);

                        // The EntryID is appended once to the comma-separated CrashedEmailList
                        // setting (for example "A1" becomes "A1,B2"), so AnalyzeEmail skips that
                        // mail in later runs.
                        if (!crashedEmailList.Contains(lastEntryID))
                        {
                            crashedEmailList.Add(lastEntryID);
                            if (errMailList == "")
                            {
                                errMailList = lastEntryID;
                            }
                            else
                            {
                                errMailList = errMailList + "," + lastEntryID;
                            }
                            SaveConfig("CrashedEmailList", errMailList);
                        }

                        // The markers are cleared only on Yes. A No answer leaves them set, so the
                        // same prompt appears at the next start.
                        SaveConfig("LastAnalyzedEmailEntryID", "");
                        SaveConfig("LastAnalyzedStoreID", "");
                    }
                }
            }
            catch (Exception err)
            {
                WriteErrorLog(err);
            }
        }

        /// <summary>
        /// 初始化邮箱列表（用于选择目标分析的邮箱）
        /// </summary>
        private void InitMailboxList()
        {
            try
            {
                // Each store is probed in its own try, so a store that throws while being
                // inspected is simply left out of the list.
                foreach (RDOStore rdoStore in mRDOSession.Stores)
                {
                    try
                    {
                        // Public folders, stores whose IPM root does not default to mail items,
                        // and stores that IsHotmailPersonalFolder flags are all skipped.
                        if (rdoStore.StoreKind == TxStoreKind.skPublicFolders) continue;
                        if (rdoStore.IPMRootFolder.DefaultItemType != Convert.ToInt16(rdoItemType.olMailItem)) continue;
                        if (IsHotmailPersonalFolder(rdoStore.IPMRootFolder)) continue;
                        // Adds the item with the store name as text and the store EntryID as image
                        // key. AddPersonalFolderToFlatList later reads ImageKey back as the
                        // StoreID, so the key must stay the EntryID.
                        lvMailbox.Items.Add(rdoStore.Name, rdoStore.EntryID);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 判断 Personal Folder 是否是 Hotmail Folder
        /// </summary>
        /// <param name="personalFolder">Outlook默认存储对象</param>
        /// <returns>是否是Hotmail邮箱</returns>
        private Boolean IsHotmailPersonalFolder(RDOFolder personalFolder)
        {
            try
            {
                if (personalFolder == null) return false;
                // Reopens the folder through the session by its IDs. A null result, or a default
                // message class of "ipm.dav" compared case-insensitively, gives true; a null input
                // gives false.
                RDOFolder folder = mRDOSession.GetFolderFromID(personalFolder.EntryID, personalFolder.StoreID, MAPI_BEST_ACCESS);
                if (folder == null || folder.DefaultMessageClass.ToLower() == "ipm.dav")
                    return true;
                else
                    return false;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 判断 Outlook 的 Personal Folder 是否是 Hotmail Folder
        /// </summary>
        /// <param name="personalFolder">Outlook文件夹对象</param>
        /// <returns>是否是Hotmail邮箱</returns>
        private Boolean IsHotmailPersonalFolder(Microsoft.Office.Interop.Outlook.MAPIFolder personalFolder)
        {
            try
            {
                if (personalFolder == null) return false;
                // Same test as the RDOFolder overload, for a folder from the Outlook object model;
                // its IDs are reopened through the Redemption session.
                RDOFolder folder = mRDOSession.GetFolderFromID(personalFolder.EntryID, personalFolder.StoreID, MAPI_BEST_ACCESS);
                if (folder == null || folder.DefaultMessageClass.ToLower() == "ipm.dav")
                    return true;
                else
                    return false;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 判断当前文件夹是否是「系统文件夹(已删除, 垃圾邮件, RSS订阅, 同步问题)」
        /// </summary>
        /// <param name="currentStore">Outlook默认存储对象</param>
        /// <param name="currentFolder">当前文件夹</param>
        /// <returns>是否为系统文件夹</returns>
        private bool IsSpecialFolder(RDOStore currentStore, RDOFolder currentFolder)
        {
            // Each default folder is fetched in its own try, because a store may lack one and
            // GetDefaultFolder then throws. A failed lookup just moves on to the next folder type.
            try
            {
                RDOFolder folder = currentStore.GetDefaultFolder(rdoDefaultFolders.olFolderDeletedItems);
                if (currentFolder.EntryID == folder.EntryID) return true;
            }
            catch
            {
            }

            try
            {
                RDOFolder folder = currentStore.GetDefaultFolder(rdoDefaultFolders.olFolderJunk);
                if (currentFolder.EntryID == folder.EntryID) return true;
            }
            catch
            {
            }

            try
            {
                RDOFolder folder = currentStore.GetDefaultFolder(rdoDefaultFolders.olFolderRssFeeds);
                if (currentFolder.EntryID == folder.EntryID) return true;
            }
            catch
            {
            }

            try
            {
                RDOFolder folder = currentStore.GetDefaultFolder(rdoDefaultFolders.olFolderSyncIssues);
                if (currentFolder.EntryID == folder.EntryID) return true;
            }
            catch
            {
            }

            // Returns false when the folder matches none of the four defaults, including when
            // every lookup failed.
            return false;
        }

        /// <summary>
        /// 判断 Outlook 文件夹是否是「系统文件夹(已删除, 垃圾邮件, RSS订阅, 同步问题)」
        /// </summary>
        /// <param name="currentStore">Outlook默认存储对象</param>
        /// <param name="currentFolder">当前Outlook文件夹</param>
        /// <returns>是否为系统文件夹</returns>
        private bool IsSpecialFolder(RDOStore currentStore, Microsoft.Office.Interop.Outlook.MAPIFolder currentFolder)
        {
            // Same four-folder check as the RDOFolder overload, written as a loop over the default
            // folder types.
            rdoDefaultFolders[] specialFolders = new rdoDefaultFolders[]
            {
                rdoDefaultFolders.olFolderDeletedItems,
                rdoDefaultFolders.olFolderJunk,
                rdoDefaultFolders.olFolderRssFeeds,
                rdoDefaultFolders.olFolderSyncIssues
            };

            foreach (rdoDefaultFolders folderType in specialFolders)
            {
                try
                {
                    RDOFolder folder = currentStore.GetDefaultFolder(folderType);
                    if (currentFolder.EntryID == folder.EntryID) return true;
                }
                catch
                {
                }
            }

            return false;
        }

        /// <summary>
        /// 读取当前 Outlook 账户的邮箱地址
        /// </summary>
        /// <param name="hasRetainedEmails">是否存在保留邮件</param>
        /// <returns>小写邮箱地址 - 账户名</returns>
        private Dictionary<string, string> initCurrentOEAccounts(ref bool hasRetainedEmails)
        {
            // Keys are lower-cased SMTP addresses. Accounts without one are left out, and when two
            // accounts share an address the later account's name replaces the earlier one. For
            // example, an account "Work" with Jo@Host gives the key jo@host.
            Dictionary<string, string> accounts = new Dictionary<string, string>();
            foreach (RDOAccount account in mRDOSession.Accounts)
            {
                if (!string.IsNullOrEmpty(account.SMTPAddress))
                {
                    accounts[account.SMTPAddress.ToLower()] = account.Name;
                }
            }

            return accounts;
        }

        /// <summary>
        /// 将选中邮箱的文件夹（系统文件夹除外）加入待分析列表
        /// </summary>
        private void AddPersonalFolderToFlatList()
        {
            // Cleared first, so only the currently checked mailboxes are analyzed; each gets a
            // fresh ProcessedStore with an empty folder list.
            mProcessedStoreList.Clear();
            foreach (ListViewItem item in lvMailbox.CheckedItems)
            {
                ProcessedStore processedStore = new ProcessedStore();
                processedStore.StoreID = item.ImageKey;
                processedStore.StoreName = item.Text;
                processedStore.FlatFolderList = new ArrayList();
                // The store is found again by matching the EntryID kept in the item's ImageKey.
                // Its IPM root is then walked, with the store name as the path prefix.
                foreach (RDOStore rdoStore in mRDOSession.Stores)
                {
                    if (rdoStore.EntryID == processedStore.StoreID)
                    {
                        AddFolderToFlatList(rdoStore, rdoStore.IPMRootFolder, processedStore.StoreName, ref processedStore);
                    }
                }

                // Added after the walk, so the boxed copy in the list holds the filled folder list
                // and item total.
                mProcessedStoreList.Add(processedStore);
            }
        }

        /// <summary>
        /// 递归加入子文件夹
        /// </summary>
        private void AddFolderToFlatList(RDOStore rdoStore, RDOFolder parentFolder, string parentPath, ref ProcessedStore processedStore)
        {
            // Depth-first: each folder is recorded before its own subfolders, so the flat list
            // gives parents before children. A special folder is skipped together with everything
            // below it.
            foreach (RDOFolder rdoFolder in parentFolder.Folders)
            {
                if (IsSpecialFolder(rdoStore, rdoFolder)) continue;

                OutlookFolder outlookFolder = new OutlookFolder();
                outlookFolder.EntryID = rdoFolder.EntryID;
                outlookFolder.StoreID = rdoFolder.StoreID;
                outlookFolder.FolderName = rdoFolder.Name;
                // Builds the display path: store "Mailbox", folder "Inbox" and subfolder
                // "Projects" give "Mailbox\Inbox\Projects".
                outlookFolder.FullPath = parentPath + "\\" + rdoFolder.Name;
                processedStore.FlatFolderList.Add(outlookFolder);
                // Counts every item, mail or not, because the progress loop also advances once for
                // each non-mail item. The total becomes the progress bar's maximum.
                processedStore.TotalItemsCount += rdoFolder.Items.Count;

                // ProcessedStore is a struct, so it is passed by ref to keep the running
                // TotalItemsCount. Without ref, each level's additions to the count would be lost.
                AddFolderToFlatList(rdoStore, rdoFolder, outlookFolder.FullPath, ref processedStore);
            }
        }
        #endregion

        #region Click Event ######################################

        /// <summary>
        /// 开始
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStart_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Nothing is changed when no mailbox is checked; the user is told and the handler
                // returns.
                if (lvMailbox.CheckedItems.Count == 0)
                {
                    MessageBox.Show("Please select at least one folder.", "Prompt", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                bool hasRetainedEmails = false;
                // Accounts are collected before any UI change, because AnalyzeEmail classifies
                // every mail against them. The ref flag can end the click early, before anything
                // has been reset.
                mOEAccounts = initCurrentOEAccounts(ref hasRetainedEmails);

                if (hasRetainedEmails)
                {
                    return;
                }

                string spaceString = "       ";
                // All five step markers are reset to the plain bullet first, so a second run
                // started after Back begins from a clean step list.
                lblStep_SelectMailbox.Image = Resources.bullet_green;
                lblStep_PrepareAnalyzing.Image = Resources.bullet_green;
                lblStep_AnalyzeEmails.Image = Resources.bullet_green;
                lblStep_GenerateReports.Image = Resources.bullet_green;
                lblStep_Completed.Image = Resources.bullet_green;

                pnlSelectMailbox.Hide();
                lblStep_SelectMailbox.Image = Resources.tick;
                lblStep_PrepareAnalyzing.Image = Resources.bullet_go;

                lblAnalyzeStatus.Show();
                btnStart.Hide();

                // Run state is reset here: the stop flag, the processed-mail dictionary, the
                // engine's reserved state and both counters, so nothing from an earlier run
                // affects duplicate detection.
                mStopped = false;
                mProcessedMailList.Clear();
                emtProcess.resetReserved();
                mAnalysisIndex = 0;
                mADIndex = 0;

                // The ad picture fills the main panel during the run, and the timer swaps its
                // image on each tick.
                pictureBoxAD.Show();
                pictureBoxAD.Dock = DockStyle.Fill;
                pictureBoxAD.BringToFront();
                timerADController.Enabled = true;

                // The connection is assigned to the conn field so that Query, which reuses the
                // field when it is not null, reads through this same open connection during the
                // reply pass below. A connection that Query opened earlier is closed first.
                if (conn != null) conn.Close();
                using (conn = new SQLiteConnection(mConnectionString))
                {
                    conn.Open();
                    SQLiteCommand cmd = new SQLiteCommand();
                    cmd.Connection = conn;
                    // cache_size enlarges the page cache, and synchronous OFF stops SQLite from
                    // waiting for disk flushes. This speeds up the many small per-mail
                    // transactions, at the cost of durability if the machine stops mid-write.
                    cmd.CommandText = "PRAGMA cache_size = 8000;";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "pragma synchronous = OFF";
                    cmd.ExecuteNonQuery();

                    mAnalyzing = true;
                    lblAnalyzeStatus.Image = Resources.loading_s;
                    lblAnalyzeStatus.Text = spaceString + "Preparing to analyze. Please wait...";
                    System.Windows.Forms.Application.DoEvents();

                    // Folder walking happens after the UI update and DoEvents, so the preparing
                    // message is painted before the possibly long enumeration.
                    AddPersonalFolderToFlatList();
                    lblStep_PrepareAnalyzing.Image = Resources.tick;
                    lblStep_AnalyzeEmails.Image = Resources.bullet_go;

                    // 导入域名数据资源
                    emtProcess.initResouce();
                    //代开文件夹
                    emtProcess.Open(System.Windows.Forms.Application.StartupPath);

                    lblAnalyzeStatus.Text = spaceString + "Analyzing Personal Folder... ";
                    #region 循环递归文件夹下的所有邮件(逐个邮箱文件解析邮件)--插入db库
                    // 循环递归文件夹下的所有邮件
                    RDOMail rdoMail = null;

                    // 1-based index, shown as [n/total] in the status text.
                    int mailboxIndex = 1;
                    foreach (ProcessedStore item in mProcessedStoreList)
                    {
                        // 清除以前这个store的数据
                        SQLiteTransaction trans = conn.BeginTransaction();
                        // Earlier rows of this store are deleted from all five tables in one
                        // transaction, so a re-run replaces the store's data rather than adding to
                        // it. On a SQLite error the deletes are rolled back and logged, and the
                        // run continues.
                        cmd.Transaction = trans;
                        try
                        {
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(MakeSQLiteParameter("@StoreID", DbType.String, item.StoreID));
                            cmd.CommandText = "Delete from Store where StoreID=@StoreID";
                            cmd.ExecuteNonQuery();
                            cmd.CommandText = "Delete from AnalyzeResult where StoreID=@StoreID";
                            cmd.ExecuteNonQuery();
                            cmd.CommandText = "Delete from Email where StoreID=@StoreID";
                            cmd.ExecuteNonQuery();
                            cmd.CommandText = "Delete from Recipient where StoreID=@StoreID";
                            cmd.ExecuteNonQuery();
                            cmd.CommandText = "Delete from Attachment where StoreID=@StoreID";
                            cmd.ExecuteNonQuery();

                            trans.Commit();
                        }
                        catch (SQLiteException ex)
                        {
                            WriteErrorLog(ex);
                            trans.Rollback();
                        }

                        pnlProgress.Show();
                        pnlProgress.BringToFront();
                        lblAnalyzeStatus.Text = spaceString + "Analyzing Personal Folder... [" + mailboxIndex + "/" + mProcessedStoreList.Count + "] ";
                        lblAnalyzeItemsCount.Text = "(0/" + item.TotalItemsCount + " Items)";
                        progressBarAnalyze.Value = 0;
                        // The bar's maximum is the item count gathered while walking folders;
                        // ScanProgressValueAutoIncrease raises it if more items turn up than were
                        // counted.
                        progressBarAnalyze.Maximum = item.TotalItemsCount;
                        foreach (OutlookFolder outlookFolder in item.FlatFolderList)
                        {
                            // 获取文件夹
                            RDOFolder currentFolder;
                            try
                            {
                                // A folder that can no longer be opened by its saved IDs is
                                // skipped rather than ending the run.
                                currentFolder = mRDOSession.GetFolderFromID(outlookFolder.EntryID, outlookFolder.StoreID, MAPI_BEST_ACCESS);
                            }
                            catch
                            {
                                continue;
                            }

                            foreach (var folderItem in currentFolder.Items)
                            {
                                // The DoEvents at the end of each iteration lets Cancel or a close
                                // request run CancelAnalyze during the loop. Once that sets
                                // mStopped, the whole handler returns here, skipping the reply
                                // pass and the statistics.
                                if (mStopped) return;
                                // 如果不是邮件则跳过
                                if (folderItem is RDOMail)
                                {
                                    rdoMail = (RDOMail)folderItem;

                                    // 剔除常规 日历 联系人 工作 笔记 日志 邮箱文件
                                    lblAnalyzeEmail.Text = outlookFolder.FullPath + "\\" + FormatEmptySubject(rdoMail.Subject);
                                    // Only RDOMail items are analyzed. Other items still advance
                                    // the progress bar, so the count matches the item total.
                                    AnalyzeEmail(rdoMail, cmd);
                                }
                                else
                                {
                                    lblAnalyzeEmail.Text = outlookFolder.FullPath + "\\";
                                }

                                ScanProgressValueAutoIncrease();
                                lblAnalyzeItemsCount.Text = "(" + progressBarAnalyze.Value + "/" + item.TotalItemsCount + " Items)";
                                System.Windows.Forms.Application.DoEvents();
                            }
                        }

                        ++mailboxIndex;
                    }
                    #endregion

                    // Once every mail has been handled the crash markers are cleared, so
                    // CheckCrashEmail finds nothing at the next start.
                    SaveConfig("LastAnalyzedEmailEntryID", "");
                    SaveConfig("LastAnalyzedStoreID", "");

                    #region Update IsReplied, ReplyDateTime, ReplyEntryID
                    // Update IsReplied, ReplyDateTime, ReplyEntryID
                    lblAnalyzeStatus.Text = spaceString + "Analyzing Replied Emails. Please wait...";
                    lblAnalyzeEmail.Text = "";
                    // Only received and sent mails with a conversation index take part. They are
                    // sorted by that index, so a reply sits right after the mails it extends.
                    DataSet ds = this.Query("Select * from  Email Where (EmailType=0 or EmailType=1) and ConversationIndex<>'' Order by ConversationIndex");
                    DataTable dtEmail = ds.Tables[0];
                    // At least two rows are needed for any received-then-sent pair; with fewer
                    // rows the pass is skipped.
                    if (dtEmail.Rows.Count >= 2)
                    {
                        SQLiteTransaction trans = conn.BeginTransaction();
                        cmd.Transaction = trans;
                        try
                        {
                            // recorder fisrt row data
                            DataRow dr = dtEmail.Rows[0];
                            // The first row becomes the tracked mail: the latest received mail, or
                            // thread start, that a later sent mail could be answering.
                            string entryID = dr["EntryID"].ToString();
                            int emailType = Convert.ToInt16(dr["EmailType"]);
                            string fromAddress = dr["FromAddress"].ToString();
                            string conversationIndex = dr["ConversationIndex"].ToString();

                            for (int w = 1; w < dtEmail.Rows.Count; ++w)
                            {
                                dr = dtEmail.Rows[w];
                                string currentEntryID = dr["EntryID"].ToString();
                                string currentConversationIndex = dr["ConversationIndex"].ToString();
                                int currentEmailType = Convert.ToInt16(dr["EmailType"]);
                                string currentFromAddress = dr["FromAddress"].ToString();
                                string currentEmailRecipients = dr["Recipients"].ToString();

                                // 如果子级的前部分和parent相同, 说明是同一会话
                                if (currentConversationIndex.IndexOf(conversationIndex) != -1)
                                {
                                    if (currentEmailType == (int)EmailType.received)
                                    {
                                        // 更新conversation data
                                        entryID = currentEntryID;
                                        emailType = currentEmailType;
                                        fromAddress = currentFromAddress;
                                        conversationIndex = currentConversationIndex;
                                    }
                                    else if (currentEmailType == (int)EmailType.sent)
                                    {
                                        // current email is sent and parent is receive
                                        if (emailType == (int)EmailType.received && currentEmailRecipients.Contains(fromAddress))
                                        {
                                            // Marks the tracked received mail: ReplyDateTime takes
                                            // the sent row's SentDateTime (seconds since 1970) and
                                            // ReplyEntryID takes the sent mail's EntryID. Another
                                            // sent row later in the same thread updates the same
                                            // received mail again, so the last one wins.
                                            cmd.CommandText = "Update Email Set IsReplied=1, ReplyDateTime=@ReplyDateTime, ReplyEntryID=@ReplyEntryID Where EntryID=@EntryID";
                                            cmd.Parameters.Clear();
                                            cmd.Parameters.Add(MakeSQLiteParameter("@EntryID", DbType.String, entryID));
                                            cmd.Parameters.Add(MakeSQLiteParameter("@ReplyDateTime", DbType.Double, dr["SentDateTime"]));
                                            cmd.Parameters.Add(MakeSQLiteParameter("@ReplyEntryID", DbType.String, currentEntryID));
                                            cmd.ExecuteNonQuery();
                                        }
                                    }
                                }
                                else
                                {
                                    // 更新conversation data
                                    entryID = currentEntryID;
                                    // A row outside the tracked thread, of any type, restarts
                                    // tracking from itself.
                                    emailType = currentEmailType;
                                    fromAddress = currentFromAddress;
                                    conversationIndex = currentConversationIndex;
                                }
                            }

                            // All reply updates commit together. A SQLite error rolls them all
                            // back, and the statistics step still runs.
                            trans.Commit();
                        }
                        catch (SQLiteException ex)
                        {
                            WriteErrorLog(ex);
                            trans.Rollback();
                        }
                    }
                    #endregion
                    lblStep_AnalyzeEmails.Image = Resources.tick;
                    lblStep_GenerateReports.Image = Resources.bullet_go;

                    // 更新mailbox相关统计数据
                    lblAnalyzeStatus.Text = spaceString + "Generating analysis reports...";
                    lblAnalyzeEmail.Text = "";
                    System.Windows.Forms.Application.DoEvents();

                    // One transaction covers the Store and AnalyzeResult inserts for every
                    // mailbox.
                    SQLiteTransaction reportTrans = conn.BeginTransaction();
                    cmd.Transaction = reportTrans;
                    try
                    {
                        for (short i = 0; i < mProcessedStoreList.Count; ++i)
                        {
                            // Unboxing gives a copy of the list entry. The statistics are filled
                            // into that copy and written out; the list entry itself is not
                            // changed.
                            ProcessedStore currentStore = (ProcessedStore)mProcessedStoreList[i];
                            currentStore.AnalyzeDate = DateTime.Now;
                            // Each Get* call runs through GetSingle on its own connection, reading
                            // the Email, Recipient and Attachment rows committed mail by mail
                            // during the run.
                            currentStore.MailboxSize = GetEmailsTotalSize(currentStore.StoreID);
                            currentStore.EmailsCount = GetEmailsCount(currentStore.StoreID);
                            currentStore.RedundantEmailsCount = GetRedundantEmailsCount(currentStore.StoreID);
                            currentStore.DuplicateEmailsCount = GetDuplicateEmailsCount(currentStore.StoreID);
                            currentStore.ConversationsCount = GetConversationsCount(currentStore.StoreID);
                            currentStore.UniqueEmailAddressesCount = GetUniqueEmailAddressesCount(currentStore.StoreID);
                            currentStore.UniqueEmailDomainsCount = GetUniqueEmailDomainsCount(currentStore.StoreID);
                            currentStore.AttachmentsCount = GetAttachmentsCount(currentStore.StoreID);
                            currentStore.SpaceOccupiedByAttachments = GetSpaceOccupiedByAttachments(currentStore.StoreID);
                            currentStore.PotentialSpaceSavings = GetPotentialSpaceSavings(currentStore.StoreID);

                            // Store rows for this StoreID were deleted at the start of the run, so
                            // this insert leaves one row per analyzed mailbox, dated now, which
                            // GetStoreList sorts newest first.
                            cmd.CommandText = "INSERT INTO Store(StoreID, StoreName, AnalyzeDate) VALUES(@StoreID, @StoreName, @AnalyzeDate)";
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(MakeSQLiteParameter("@StoreID", DbType.String, currentStore.StoreID));
                            cmd.Parameters.Add(MakeSQLiteParameter("@StoreName", DbType.String, currentStore.StoreName));
                            cmd.Parameters.Add(MakeSQLiteParameter("@AnalyzeDate", DbType.DateTime, currentStore.AnalyzeDate));
                            cmd.ExecuteNonQuery();

                            cmd.CommandText = "INSERT INTO AnalyzeResult(StoreID, MailboxSize, EmailsCount, RedundantEmailsCount, DuplicateEmailsCount, ConversationsCount, UniqueEmailAddressesCount, UniqueEmailDomainsCount, AttachmentsCount, SpaceOccupiedByAttachments, ImportantPersons, NeverRepliedPerson, PotentialSpaceSavings) VALUES(@StoreID, @MailboxSize, @EmailsCount, @RedundantEmailsCount, @DuplicateEmailsCount, @ConversationsCount, @UniqueEmailAddressesCount, @UniqueEmailDomainsCount, @AttachmentsCount, @SpaceOccupiedByAttachments, @ImportantPersons, @NeverRepliedPerson, @PotentialSpaceSavings)";
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(MakeSQLiteParameter("@StoreID", DbType.String, currentStore.StoreID));
                            cmd.Parameters.Add(MakeSQLiteParameter("@MailboxSize", DbType.Int64, currentStore.MailboxSize));
                            cmd.Parameters.Add(MakeSQLiteParameter("@EmailsCount", DbType.Int32, currentStore.EmailsCount));
                            cmd.Parameters.Add(MakeSQLiteParameter("@RedundantEmailsCount", DbType.Int32, currentStore.RedundantEmailsCount));
                            cmd.Parameters.Add(MakeSQLiteParameter("@DuplicateEmailsCount", DbType.Int32, currentStore.DuplicateEmailsCount));
                            cmd.Parameters.Add(MakeSQLiteParameter("@ConversationsCount", DbType.Int32, currentStore.ConversationsCount));
                            cmd.Parameters.Add(MakeSQLiteParameter("@UniqueEmailAddressesCount", DbType.Int32, currentStore.UniqueEmailAddressesCount));
                            cmd.Parameters.Add(MakeSQLiteParameter("@UniqueEmailDomainsCount", DbType.Int32, currentStore.UniqueEmailDomainsCount));
                            cmd.Parameters.Add(MakeSQLiteParameter("@AttachmentsCount", DbType.Int32, currentStore.AttachmentsCount));
                            cmd.Parameters.Add(MakeSQLiteParameter("@SpaceOccupiedByAttachments", DbType.Int64, currentStore.SpaceOccupiedByAttachments));
                            cmd.Parameters.Add(MakeSQLiteParameter("@ImportantPersons", DbType.String, currentStore.ImportantPersons));
                            cmd.Parameters.Add(MakeSQLiteParameter("@NeverRepliedPerson", DbType.String, currentStore.NeverRepliedPerson));
                            cmd.Parameters.Add(MakeSQLiteParameter("@PotentialSpaceSavings", DbType.Int64, currentStore.PotentialSpaceSavings));
                            cmd.ExecuteNonQuery();
                        }

                        reportTrans.Commit();
                    }
                    catch (SQLiteException ex)
                    {
                        WriteErrorLog(ex);
                        reportTrans.Rollback();
                    }
                    // Closing here, and setting conn to null after the using block, make the
                    // report page's Query calls open a fresh connection.
                    conn.Close();
                }
                conn = null;

                // The result panel is shown before the completion markers are set; the report
                // itself loads asynchronously and is filled in the browser's DocumentCompleted
                // handler.
                ShowResultPanel();
                System.Windows.Forms.Application.DoEvents();
                lblStep_GenerateReports.Image = Resources.tick;
                lblStep_Completed.Image = Resources.tick;
                lblAnalyzeStatus.Text = "Analysis Completed";
                lblAnalyzeStatus.Image = null;
                pnlProgress.Hide();
                pictureBoxAD.Hide();
                pictureBoxAD.Dock = DockStyle.None;
                timerADController.Enabled = false;

                // Run finished: clearing mAnalyzing and setting mStopped let Cancel or closing the
                // window go ahead without a confirmation prompt.
                mAnalyzing = false;
                mStopped = true;
            }
            catch (Exception err)
            {
                // Any other exception ends the run with an entry in error.log; the UI is left at
                // whatever step it had reached.
                WriteErrorLog(err, "");
            }
        }

        /// <summary>
        /// 进度条自动增加
        /// </summary>
        private void ScanProgressValueAutoIncrease()
        {
            // Grows the maximum before stepping when the count would pass it: Maximum 10 and Value
            // 10 become Maximum 11 and Value 11. This avoids the exception ProgressBar throws for
            // a Value above Maximum.
            if (progressBarAnalyze.Value + 1 > progressBarAnalyze.Maximum)
            {
                progressBarAnalyze.Maximum = progressBarAnalyze.Maximum + 1;
            }

            progressBarAnalyze.Value = progressBarAnalyze.Value + 1;
        }

        /// <summary>
        /// 显示分析结果界面
        /// </summary>
        private void ShowResultPanel()
        {
            // The loading label is laid over the browser, and Export stays disabled until
            // DocumentCompleted fills the page and re-enables it.
            webBrowserAnalyzerResult.BringToFront();
            webBrowserAnalyzerResult.Dock = DockStyle.Fill;
            webBrowserAnalyzerResult.Show();

            lblLoading.BringToFront();
            lblLoading.Dock = DockStyle.Fill;
            lblLoading.Text = "\n\n\n\nGenerating Reports...";
            lblLoading.Show();
            System.Windows.Forms.Application.DoEvents();

            btnStart.Hide();
            btnExport.Show();
            // Close replaces Cancel while results are shown; ShowMailboxSelection restores the
            // caption.
            btnCancel.Text = "Close";
            btnBack.Show();
            btnExport.Enabled = false;

            LoadAnalyzerReult();
        }

        /// <summary>
        /// 显示邮箱选择界面
        /// </summary>
        private void ShowMailboxSelection()
        {
            // Reverses ShowResultPanel's button changes and re-checks whether the prior-results
            // link should be visible, since a finished run may have added Store rows.
            webBrowserAnalyzerResult.Hide();
            btnExport.Hide();
            btnBack.Hide();
            btnCancel.Text = "Cancel";
            btnStart.Show();

            pnlSelectMailbox.BringToFront();
            pnlSelectMailbox.Show();

            SetViewPriorResultVisible();
        }

        /// <summary>
        /// 查看最近一次分析的结果
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lnkViewResult_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Shows saved results from the database without running a new analysis.
            ShowResultPanel();
        }
        #endregion

        /// <summary>
        /// 加载分析结果
        /// </summary>
        private void LoadAnalyzerReult()
        {
            // The template is loaded only when the Store table has rows; otherwise the No Reports
            // label fills the panel.
            DataSet ds = GetStoreList();
            if (ds.Tables[0].Rows.Count > 0)
            {
                // The template HTML file sits beside the executable. Navigation is asynchronous,
                // and the placeholders are filled in webBrowserAnalyzerResult_DocumentCompleted.
                webBrowserAnalyzerResult.Navigate(System.Windows.Forms.Application.StartupPath + "\\AnalyzerResultTemplate.htm");
                webBrowserAnalyzerResult.Dock = DockStyle.Fill;
                lblNoAnalyzeResult.Hide();
            }
            else
            {
                lblNoAnalyzeResult.BringToFront();
                lblNoAnalyzeResult.Dock = DockStyle.Fill;
                lblNoAnalyzeResult.Show();
            }
        }

        /// <summary>
        /// webBrowserAnalyzerResult 控件加载完成时发生
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void webBrowserAnalyzerResult_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            #region 设置Mailbox分析统计结果
            // The MailboxSummary element's inner HTML serves as a per-mailbox template. It is
            // read, the element is emptied, and one filled copy is appended for each store that
            // has an AnalyzeResult row, newest analysis first.
            HtmlElement htmlMailboxSummary = webBrowserAnalyzerResult.Document.All["MailboxSummary"];
            if (htmlMailboxSummary != null)
            {
                // 设置 Mailbox分析统计结果表格
                string tableInnerHtml = htmlMailboxSummary.InnerHtml;
                htmlMailboxSummary.InnerHtml = "";
                DataSet ds = GetStoreList();
                foreach (DataRow drStore in ds.Tables[0].Rows)
                {
                    DataSet dsAnalyze = GetAnalyzeResult(drStore["StoreID"].ToString());
                    if (dsAnalyze.Tables[0].Rows.Count > 0)
                    {
                        string innerHtml = tableInnerHtml;
                        DataRow drAnalyze = dsAnalyze.Tables[0].Rows[0];
                        // The mailbox name is HTML-encoded because it comes from the store; the
                        // other values are numbers, or sizes formatted by FormatFileSize.
                        innerHtml = innerHtml.Replace("$MailboxName", System.Net.WebUtility.HtmlEncode(drStore["StoreName"].ToString()));
                        innerHtml = innerHtml.Replace("$MailboxSize", FormatFileSize(System.Convert.ToInt64(drAnalyze["MailboxSize"])));
                        innerHtml = innerHtml.Replace("$TotalEmails", drAnalyze["EmailsCount"].ToString());
                        innerHtml = innerHtml.Replace("$RedundantEmails", drAnalyze["RedundantEmailsCount"].ToString());
                        innerHtml = innerHtml.Replace("$DuplicateEmails", drAnalyze["DuplicateEmailsCount"].ToString());
                        innerHtml = innerHtml.Replace("$TotalAttachments", drAnalyze["AttachmentsCount"].ToString());
                        innerHtml = innerHtml.Replace("$SpaceOccupiedByAttachments", FormatFileSize(System.Convert.ToInt64(drAnalyze["SpaceOccupiedByAttachments"])));

                        innerHtml = innerHtml.Replace("$TotalConversation", drAnalyze["ConversationsCount"].ToString());
                        innerHtml = innerHtml.Replace("$UniqueEmailAddresses", drAnalyze["UniqueEmailAddressesCount"].ToString());
                        innerHtml = innerHtml.Replace("$UniqueEmailDomains", drAnalyze["UniqueEmailDomainsCount"].ToString());
                        innerHtml = innerHtml.Replace("$PotentialSpaceSavings", FormatFileSize(System.Convert.ToInt64(drAnalyze["PotentialSpaceSavings"])));

                        // The savings percentage uses truncating integer arithmetic: 300 bytes of
                        // savings in a 1200-byte mailbox gives 300*100/1200 = 25, shown as "25%".
                        // A mailbox size of 0 shows "0%" instead of dividing.
                        if (System.Convert.ToInt64(drAnalyze["MailboxSize"]) != 0)
                        {
                            innerHtml = innerHtml.Replace("$SpaceSavingsPercentage", (System.Convert.ToInt64(drAnalyze["PotentialSpaceSavings"]) * 100 / System.Convert.ToInt64(drAnalyze["MailboxSize"])) + "%");
                        }
                        else
                        {
                            innerHtml = innerHtml.Replace("$SpaceSavingsPercentage", "0%");
                        }

                        // The redundant and duplicate counts are added together; for example, 4
                        // and 6 give 10.
                        innerHtml = innerHtml.Replace("$RedundantAndDuplicateEmailsCount", (Convert.ToInt32(drAnalyze["RedundantEmailsCount"]) + Convert.ToInt32(drAnalyze["DuplicateEmailsCount"])).ToString());
                        htmlMailboxSummary.InnerHtml = htmlMailboxSummary.InnerHtml + innerHtml + "\r\n";
                    }

                    System.Windows.Forms.Application.DoEvents();
                }
            }
            #endregion

            #region 设置Email Activity分析结果
            string resultHtmlText = "";
            // The Email Activity section fills five placeholders inside the ImportantPerson
            // element. Each replacement rewrites that element's whole inner HTML.
            HtmlElement htmlImportantPerson = webBrowserAnalyzerResult.Document.All["ImportantPerson"];
            if (htmlImportantPerson != null)
            {
                // Four per-sender lookup tables are read once and reused for every bucket below.
                // Each is keyed by lower-cased FromAddress, matching the lower-cased FromAddress
                // that the bucket queries return.
                DataSet dsReceiveCount = GetReceivedCount();
                System.Windows.Forms.Application.DoEvents();
                DataSet dsRepliedCount = GetRepliedCount();
                System.Windows.Forms.Application.DoEvents();
                DataSet dsNotRepliedCount = GetNotRepliedCount();
                System.Windows.Forms.Application.DoEvents();
                DataSet dsNotReadCount = GetNotReadCount();
                System.Windows.Forms.Application.DoEvents();

                // Senders whose mails were replied to within one day fill the $VIPEmailsRow table,
                // with received, replied, not-replied and unread counts.
                DataSet ds = GetRepliedPersonWithin(1);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // DataTable.Select takes a filter expression, so single quotes in the address
                    // are doubled (O'Hara becomes O''Hara) to keep the literal intact. A sender
                    // missing from a lookup table gets 0.
                    DataRow[] workRow = dsReceiveCount.Tables[0].Select("FromAddress='" + dr["FromAddress"].ToString().Replace("'", "''") + "'");
                    int receiveCount = (workRow.Length > 0) ? Convert.ToInt32(workRow[0]["ReceivedEmailsCount"]) : 0;
                    dr["ReceivedCount"] = receiveCount;

                    workRow = dsRepliedCount.Tables[0].Select("FromAddress='" + dr["FromAddress"].ToString().Replace("'", "''") + "'");
                    int repliedCount = (workRow.Length > 0) ? Convert.ToInt32(workRow[0]["ReplyTimes"]) : 0;
                    dr["RepliedCount"] = repliedCount;

                    workRow = dsNotRepliedCount.Tables[0].Select("FromAddress='" + dr["FromAddress"].ToString().Replace("'", "''") + "'");
                    int notRepliedCount = (workRow.Length > 0) ? Convert.ToInt32(workRow[0]["NotReplyTimes"]) : 0;
                    dr["NotRepliedCount"] = notRepliedCount;

                    workRow = dsNotReadCount.Tables[0].Select("FromAddress='" + dr["FromAddress"].ToString().Replace("'", "''") + "'");
                    int notReadCount = (workRow.Length > 0) ? Convert.ToInt32(workRow[0]["NotReadCount"]) : 0;
                    dr["UnreadCount"] = notReadCount;
                }

                DataView sortedView = ds.Tables[0].DefaultView;
                // Rows are ordered by received count, highest first, through the DataView; ToTable
                // returns them in that order.
                sortedView.Sort = "ReceivedCount Desc";
                DataTable sortedTable = sortedView.ToTable();
                foreach (DataRow dr in sortedTable.Rows)
                {
                    resultHtmlText = resultHtmlText + "\r\n<tr><td class='underline'>" + System.Net.WebUtility.HtmlEncode(dr["FromAddress"].ToString()) + "</td><td align='center' class='underline'>" + dr["ReceivedCount"] + "</td><td align='center' class='underline'>" + dr["RepliedCount"] + "</td><td align='center' class='underline'>" + dr["NotRepliedCount"] + "</td><td align='center' class='underline'>" + dr["UnreadCount"] + "</td></tr>";
                }

                // An empty bucket still replaces the placeholder, with one blank row spanning the
                // table's five columns, so the raw $-token never shows.
                if (resultHtmlText != "")
                    htmlImportantPerson.InnerHtml = htmlImportantPerson.InnerHtml.Replace("$VIPEmailsRow", resultHtmlText);
                else
                    htmlImportantPerson.InnerHtml = htmlImportantPerson.InnerHtml.Replace("$VIPEmailsRow", "<tr><td colspan='5'>&nbsp;</td></tr>");
                System.Windows.Forms.Application.DoEvents();

                resultHtmlText = "";
                // The one-day bucket is read again for the $RepliedPersonWithOneDayRow table,
                // which shows only the address, the received count and ReplyTimes.
                ds = GetRepliedPersonWithin(1);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    DataRow[] workRow = dsReceiveCount.Tables[0].Select("FromAddress='" + dr["FromAddress"].ToString().Replace("'", "''") + "'");
                    int receiveCount = (workRow.Length > 0) ? Convert.ToInt32(workRow[0]["ReceivedEmailsCount"]) : 0;
                    dr["ReceivedCount"] = receiveCount;
                }

                sortedView = ds.Tables[0].DefaultView;
                sortedView.Sort = "ReceivedCount Desc";
                sortedTable = sortedView.ToTable();
                foreach (DataRow dr in sortedTable.Rows)
                {
                    resultHtmlText = resultHtmlText + "\r\n<tr><td class='underline'>" + System.Net.WebUtility.HtmlEncode(dr["FromAddress"].ToString()) + "</td><td align='center' class='underline'>" + dr["ReceivedCount"] + "</td><td align='center' class='underline'>" + dr["ReplyTimes"] + "</td></tr>";
                }
                if (resultHtmlText != "")
                    htmlImportantPerson.InnerHtml = htmlImportantPerson.InnerHtml.Replace("$RepliedPersonWithOneDayRow", resultHtmlText);
                else
                    htmlImportantPerson.InnerHtml = htmlImportantPerson.InnerHtml.Replace("$RepliedPersonWithOneDayRow", "<tr><td colspan='3'>&nbsp;</td></tr>");
                System.Windows.Forms.Application.DoEvents();


                resultHtmlText = "";
                // Two-day bucket: replies that took more than one day and at most two.
                ds = GetRepliedPersonWithin(2);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    DataRow[] workRow = dsReceiveCount.Tables[0].Select("FromAddress='" + dr["FromAddress"].ToString().Replace("'", "''") + "'");
                    int receiveCount = (workRow.Length > 0) ? Convert.ToInt32(workRow[0]["ReceivedEmailsCount"]) : 0;
                    dr["ReceivedCount"] = receiveCount;
                }

                sortedView = ds.Tables[0].DefaultView;
                sortedView.Sort = "ReceivedCount Desc";
                sortedTable = sortedView.ToTable();
                foreach (DataRow dr in sortedTable.Rows)
                {
                    resultHtmlText = resultHtmlText + "\r\n<tr><td class='underline'>" + System.Net.WebUtility.HtmlEncode(dr["FromAddress"].ToString()) + "</td><td align='center' class='underline'>" + dr["ReceivedCount"] + "</td><td align='center' class='underline'>" + dr["ReplyTimes"] + "</td></tr>";
                }
                if (resultHtmlText != "")
                    htmlImportantPerson.InnerHtml = htmlImportantPerson.InnerHtml.Replace("$RepliedPersonWithTwoDaysRow", resultHtmlText);
                else
                    htmlImportantPerson.InnerHtml = htmlImportantPerson.InnerHtml.Replace("$RepliedPersonWithTwoDaysRow", "<tr><td colspan='3'>&nbsp;</td></tr>");
                System.Windows.Forms.Application.DoEvents();

                resultHtmlText = "";
                // Three-day bucket: replies that took more than two days and at most three.
                ds = GetRepliedPersonWithin(3);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    DataRow[] workRow = dsReceiveCount.Tables[0].Select("FromAddress='" + dr["FromAddress"].ToString().Replace("'", "''") + "'");
                    int receiveCount = (workRow.Length > 0) ? Convert.ToInt32(workRow[0]["ReceivedEmailsCount"]) : 0;
                    dr["ReceivedCount"] = receiveCount;
                }

                sortedView = ds.Tables[0].DefaultView;
                sortedView.Sort = "ReceivedCount Desc";
                sortedTable = sortedView.ToTable();
                foreach (DataRow dr in sortedTable.Rows)
                {
                    resultHtmlText = resultHtmlText + "\r\n<tr><td class='underline'>" + System.Net.WebUtility.HtmlEncode(dr["FromAddress"].ToString()) + "</td><td align='center' class='underline'>" + dr["ReceivedCount"] + "</td><td align='center' class='underline'>" + dr["ReplyTimes"] + "</td></tr>";
                }
                if (resultHtmlText != "")
                    htmlImportantPerson.InnerHtml = htmlImportantPerson.InnerHtml.Replace("$RepliedPersonWithThreeDaysRow", resultHtmlText);
                else
                {
                    htmlImportantPerson.InnerHtml = htmlImportantPerson.InnerHtml.Replace("$RepliedPersonWithThreeDaysRow", "<tr><td colspan='3'>&nbsp;</td></tr>");
                }
                System.Windows.Forms.Application.DoEvents();

                resultHtmlText = "";
                // Everything slower than three days; this query has no upper bound.
                ds = GetRepliedPersonMoreThan(3);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    DataRow[] workRow = dsReceiveCount.Tables[0].Select("FromAddress='" + dr["FromAddress"].ToString().Replace("'", "''") + "'");
                    int receiveCount = (workRow.Length > 0) ? Convert.ToInt32(workRow[0]["ReceivedEmailsCount"]) : 0;
                    dr["ReceivedCount"] = receiveCount;
                }

                sortedView = ds.Tables[0].DefaultView;
                sortedView.Sort = "ReceivedCount Desc";
                sortedTable = sortedView.ToTable();
                foreach (DataRow dr in sortedTable.Rows)
                {
                    resultHtmlText = resultHtmlText + "\r\n<tr><td class='underline'>" + System.Net.WebUtility.HtmlEncode(dr["FromAddress"].ToString()) + "</td><td align='center' class='underline'>" + dr["ReceivedCount"] + "</td><td align='center' class='underline'>" + dr["ReplyTimes"] + "</td></tr>";
                }
                if (resultHtmlText != "")
                    htmlImportantPerson.InnerHtml = htmlImportantPerson.InnerHtml.Replace("$RepliedPersonMoreThanThreeDaysRow", resultHtmlText);
                else
                    htmlImportantPerson.InnerHtml = htmlImportantPerson.InnerHtml.Replace("$RepliedPersonMoreThanThreeDaysRow", "<tr><td colspan='3'>&nbsp;</td></tr>");
                System.Windows.Forms.Application.DoEvents();

                resultHtmlText = "";
                // Senders never once replied to. The SQL already sorts them by count, so no
                // DataView sort is needed, and the table has two columns.
                DataSet neverRepliedPersonDataSet = GetNeverRepliedPerson();

                foreach (DataRow dr in neverRepliedPersonDataSet.Tables[0].Rows)
                {
                    resultHtmlText = resultHtmlText + "\r\n<tr><td class='underline'>" + System.Net.WebUtility.HtmlEncode(dr["FromAddress"].ToString()) + "</td><td align='center' class='underline'>" + dr["NotReplyTimes"] + "</td></tr>";
                }
                if (resultHtmlText != "")
                    htmlImportantPerson.InnerHtml = htmlImportantPerson.InnerHtml.Replace("$NotRepliedPersonRow", resultHtmlText);
                else
                    htmlImportantPerson.InnerHtml = htmlImportantPerson.InnerHtml.Replace("$NotRepliedPersonRow", "<tr><td colspan='2'>&nbsp;</td></tr>");
                System.Windows.Forms.Application.DoEvents();
            }

            #endregion

            // The loading label is reset to its default text and undocked, so it can be laid over
            // the mailbox list again.
            lblLoading.Hide();
            lblLoading.Text = "\n\n\n\nLoading...";
            lblLoading.Dock = DockStyle.None;

            btnExport.Enabled = true;

            // DocumentText holds the page source as loaded, without the placeholder changes made
            // through the DOM, so its body content is replaced with the DOM body's current inner
            // HTML. This needs the template's body tags written as <body> and </body> without
            // attributes; otherwise IndexOf returns -1 and Substring throws.
            analyzerResultText = webBrowserAnalyzerResult.DocumentText;
            int bodyBeginTegPosition = analyzerResultText.IndexOf("<Body>", StringComparison.OrdinalIgnoreCase);
            int bodyEndTegPosition = analyzerResultText.IndexOf("</Body>", StringComparison.OrdinalIgnoreCase);
            string oldHtmlBodyInner = analyzerResultText.Substring(bodyBeginTegPosition + "<Body>".Length, bodyEndTegPosition - bodyBeginTegPosition - "<Body>".Length);
            analyzerResultText = analyzerResultText.Replace(oldHtmlBodyInner, webBrowserAnalyzerResult.Document.Body.InnerHtml);
        }

        /// <summary>
        /// 获取 Store 列表
        /// </summary>
        /// <returns>按分析日期倒序的Store列表数据</returns>
        public DataSet GetStoreList()
        {
            // Newest analysis first; both the prior-results link and the report page depend on
            // this query.
            string sql = "select * from Store order by AnalyzeDate desc";
            return Query(sql);
        }

        /// <summary>
        /// 获取某个 Store 的分析结果数据
        /// </summary>
        /// <param name="StoreID"></param>
        /// <returns>某个 Store 的分析结果数据</returns>
        public DataSet GetAnalyzeResult(string StoreID)
        {
            string sql = "select * from AnalyzeResult where StoreID=@StoreID";
            // One row per store is expected, since each run deletes the store's earlier rows
            // before inserting new ones.
            return Query(sql, MakeSQLiteParameter("@StoreID", DbType.String, StoreID));
        }

        /// <summary>
        /// 执行SQL来查询数据
        /// </summary>
        /// <param name="SQLString"></param>
        /// <returns></returns>
        public DataSet Query(string SQLString)
        {
            return Query(SQLString, new SQLiteParameter[0]);
        }

        /// <summary>
        /// 执行带参数的SQL来查询数据
        /// </summary>
        /// <param name="SQLString"></param>
        /// <param name="parameters">SQL参数</param>
        /// <returns></returns>
        private DataSet Query(string SQLString, params SQLiteParameter[] parameters)
        {
            DataSet ds = new DataSet();
            try
            {
                // Reuses conn when it is set, including the connection btnStart_Click holds open
                // during a run. Otherwise it opens one that stays open in the field for later
                // calls.
                if (conn == null)
                {
                    conn = new SQLiteConnection(mConnectionString);
                    conn.Open();
                }

                SQLiteDataAdapter adapter = new SQLiteDataAdapter(SQLString, conn);
                adapter.SelectCommand.Parameters.AddRange(parameters);
                // Results land in a table named "ds", which callers reach as Tables[0].
                adapter.Fill(ds, "ds");
                adapter.Dispose();
            }
            catch (SQLiteException ex)
            {
                // SQLite errors are rethrown as a plain Exception carrying only the message.
                throw new Exception(ex.Message);
            }
            return ds;
        }

        /// <summary>
        /// 获取指定Store下的邮箱总大小
        /// </summary>
        /// <param name="storeID"></param>
        /// <returns>指定Store下的邮箱总大小</returns>
        public long GetEmailsTotalSize(string storeID)
        {
            string sql = "select sum(EmailSize) from Email where StoreID=@StoreID";
            object obj = GetSingle(sql, MakeSQLiteParameter("@StoreID", DbType.String, storeID));
            // GetSingle returns null both for no row and for SQL NULL, and sum() over no matching
            // rows gives NULL, so a store with no mails yields 0 here.
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return long.Parse(obj.ToString());
            }
        }

        /// <summary>
        /// 获取指定Store下的邮件总数
        /// </summary>
        /// <param name="storeID"></param>
        /// <returns>指定Store下的邮件总数</returns>
        public int GetEmailsCount(string storeID)
        {
            string sql = "select count(*) from Email where StoreID=@StoreID";
            object obj = GetSingle(sql, MakeSQLiteParameter("@StoreID", DbType.String, storeID));
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return int.Parse(obj.ToString());
            }
        }


        /// <summary>
        /// 获取指定Store下的冗余邮件总数
        /// </summary>
        /// <param name="storeID"></param>
        /// <returns>指定Store下的冗余邮件总数</returns>
        public int GetRedundantEmailsCount(string storeID)
        {
            string sql = "select count(*) from Email where IsRedundantEmail=1 and StoreID=@StoreID";
            object obj = GetSingle(sql, MakeSQLiteParameter("@StoreID", DbType.String, storeID));
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return int.Parse(obj.ToString());
            }
        }

        /// <summary>
        /// 获取指定Store下的重复邮件总数
        /// </summary>
        /// <param name="storeID"></param>
        /// <returns>指定Store下的重复邮件总数</returns>
        public int GetDuplicateEmailsCount(string storeID)
        {
            string sql = "select count(*) from Email where IsDuplicateEmail=1 and StoreID=@StoreID";
            object obj = GetSingle(sql, MakeSQLiteParameter("@StoreID", DbType.String, storeID));
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return int.Parse(obj.ToString());
            }
        }

        /// <summary>
        /// 获取指定Store下的会话总数
        /// </summary>
        /// <param name="storeID"></param>
        /// <returns>指定Store下的会话总数</returns>
        public int GetConversationsCount(string storeID)
        {
            // Counts the distinct TrimmedSubject values of the store, so mails whose subjects
            // differ only by removed prefixes fall into one conversation: "Plan" and "RE: Plan"
            // count as one.
            string sql = "select count(*) from (select count(*) from Email where StoreID=@StoreID group by TrimmedSubject)";
            object obj = GetSingle(sql, MakeSQLiteParameter("@StoreID", DbType.String, storeID));
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return int.Parse(obj.ToString());
            }
        }

        /// <summary>
        /// 获取指定Store下的邮箱地址总数
        /// </summary>
        /// <param name="storeID"></param>
        /// <returns>指定Store下的邮箱地址总数</returns>
        public int GetUniqueEmailAddressesCount(string storeID)
        {
            // Counts the distinct recipient addresses of the store, including the empty string
            // when some recipient had no SMTP address.
            string sql = "select count(*) from (select count(*) from Recipient where StoreID=@StoreID group by EmailAddress)";
            object obj = GetSingle(sql, MakeSQLiteParameter("@StoreID", DbType.String, storeID));
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return int.Parse(obj.ToString());
            }
        }

        /// <summary>
        /// 获取指定Store下的邮箱域名总数
        /// </summary>
        /// <param name="storeID"></param>
        /// <returns>指定Store下的邮箱域名总数</returns>
        public int GetUniqueEmailDomainsCount(string storeID)
        {
            // Counts distinct domains as AnalyzeEmail stores them, as the text after the first
            // '@'.
            string sql = "select count(*) from (select count(*) from Recipient where StoreID=@StoreID group by EmailDomain)";
            object obj = GetSingle(sql, MakeSQLiteParameter("@StoreID", DbType.String, storeID));
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return int.Parse(obj.ToString());
            }
        }

        /// <summary>
        /// 获取指定Store下的附件总数
        /// </summary>
        /// <param name="storeID"></param>
        /// <returns>指定Store下的附件总数</returns>
        public int GetAttachmentsCount(string storeID)
        {
            // Sums the per-mail counts, which include only non-hidden attachments.
            string sql = "select sum(AttachmentsCount) from Email where StoreID=@StoreID";
            object obj = GetSingle(sql, MakeSQLiteParameter("@StoreID", DbType.String, storeID));
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return int.Parse(obj.ToString());
            }
        }

        /// <summary>
        /// 获取指定Store下的附件占用的空间大小
        /// </summary>
        /// <param name="storeID"></param>
        /// <returns>指定Store下的附件占用的空间大小</returns>
        public long GetSpaceOccupiedByAttachments(string storeID)
        {
            // Sums FileSize over the attachment rows, which cover only non-hidden attachments.
            string sql = "select sum(FileSize) from Attachment where StoreID=@StoreID";
            object obj = GetSingle(sql, MakeSQLiteParameter("@StoreID", DbType.String, storeID));
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return long.Parse(obj.ToString());
            }
        }

        /// <summary>
        /// 获取指定Store下的潜在节约空间大小
        /// </summary>
        /// <param name="storeID"></param>
        /// <returns>指定Store下的潜在节约空间大小</returns>
        public long GetPotentialSpaceSavings(string storeID)
        {
            // A mail flagged as redundant, as duplicate, or as both is counted once, because the
            // filter works on the row.
            string sql = "select sum(EmailSize) from Email where (IsRedundantEmail=1 or IsDuplicateEmail=1) and StoreID=@StoreID";
            object obj = GetSingle(sql, MakeSQLiteParameter("@StoreID", DbType.String, storeID));
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return long.Parse(obj.ToString());
            }
        }

        /// <summary>
        /// 获取经常发送的用户，但是接收人从未回复
        /// </summary>
        /// <returns>经常发送的用户，但是接收人从未回复的数据集</returns>
        public DataSet GetNeverRepliedPerson()
        {
            // Received mails with a non-empty sender that were never replied to, limited to
            // senders who have no replied mail at all. Addresses are compared lower-cased, so case
            // variants of one address merge.
            string sql = "Select lower(FromAddress) As FromAddress, count(*) As NotReplyTimes From Email Where IsReplied=0 and EmailType=0 and FromAddress<>'' and lower(FromAddress) Not In(Select lower(FromAddress) From Email Where IsReplied=1 Group By lower(FromAddress)) Group By lower(FromAddress) Order By NotReplyTimes Desc";
            return Query(sql);
        }

        /// <summary>
        /// 返回一定时间内回复次数最多的人
        /// </summary>
        /// <param name="days"></param>
        /// <returns>一定时间内回复次数最多的人</returns>
        public DataSet GetRepliedPersonWithin(int days)
        {
            // Buckets replies by the days elapsed between ReceivedDateTime and ReplyDateTime (both
            // in seconds since 1970), in the range (days-1, days]. A reply 30 hours after receipt
            // is 108000/86400 = 1.25 days and falls in bucket 2. The four added Int32 columns are
            // filled by the report code.
            string sql = "Select lower(FromAddress) As FromAddress, count(*) As ReplyTimes From Email Where IsReplied=1 And (ReplyDatetime-ReceivedDatetime)/86400<=" + days + " And (ReplyDatetime-ReceivedDatetime)/86400>" + (days - 1) + " Group By lower(Fromaddress) Order By ReplyTimes Desc";
            DataSet orginalDs = Query(sql);
            orginalDs.Tables[0].Columns.Add("ReceivedCount", System.Type.GetType("System.Int32"), "");
            orginalDs.Tables[0].Columns.Add("RepliedCount", System.Type.GetType("System.Int32"), "");
            orginalDs.Tables[0].Columns.Add("NotRepliedCount", System.Type.GetType("System.Int32"), "");
            orginalDs.Tables[0].Columns.Add("UnreadCount", System.Type.GetType("System.Int32"), "");
            return orginalDs;
        }

        /// <summary>
        /// 回复时间超过指定天数的发件人-邮件次数占比
        /// </summary>
        /// <returns>回复时间超过指定天数的发件人-邮件次数占比数据集</returns>
        public DataSet GetRepliedPersonMoreThan(int days)
        {
            // Replies that took more than the given number of days, with the same added columns as
            // GetRepliedPersonWithin.
            string sql = "Select lower(FromAddress) As FromAddress, count(*) As ReplyTimes From Email Where IsReplied=1 And (ReplyDatetime-ReceivedDatetime)/86400>" + days + " Group By lower(Fromaddress) Order By ReplyTimes Desc";
            DataSet orginalDs = Query(sql);
            orginalDs.Tables[0].Columns.Add("ReceivedCount", System.Type.GetType("System.Int32"), "");
            orginalDs.Tables[0].Columns.Add("RepliedCount", System.Type.GetType("System.Int32"), "");
            orginalDs.Tables[0].Columns.Add("NotRepliedCount", System.Type.GetType("System.Int32"), "");
            orginalDs.Tables[0].Columns.Add("UnreadCount", System.Type.GetType("System.Int32"), "");
            return orginalDs;
        }

        /// <summary>
        /// 获取 邮箱地址 - Received次数 的数据集
        /// </summary>
        /// <returns>邮箱地址 - Received次数的数据集</returns>
        public DataSet GetReceivedCount()
        {
            // Received mails per lower-cased sender; the report reads ReceivedEmailsCount from it.
            string sql = "Select lower(FromAddress) As FromAddress,Count(*) As ReceivedEmailsCount From Email Where EmailType=0 Group By lower(FromAddress) Order By ReceivedEmailsCount Desc";
            return Query(sql);
        }

        /// <summary>
        /// 获取 邮箱地址 - 回复次数 的数据集
        /// </summary>
        /// <returns>邮箱地址 - 回复次数的数据集</returns>
        public DataSet GetRepliedCount()
        {
            // Replied received mails per sender, read as ReplyTimes by the report.
            string sql = "Select lower(FromAddress) As FromAddress,Count(*) As ReplyTimes From Email Where IsReplied=1 and EmailType=0 Group By lower(FromAddress)";
            return Query(sql);
        }

        /// <summary>
        /// 获取 邮箱地址 - 未回复次数 的数据集
        /// </summary>
        /// <returns>邮箱地址 - 未回复次数的数据集</returns>
        public DataSet GetNotRepliedCount()
        {
            // Received mails not replied to per sender, read as NotReplyTimes.
            string sql = "Select lower(FromAddress) As FromAddress,Count(*) As NotReplyTimes From Email Where IsReplied=0 and EmailType=0 Group By lower(FromAddress)";
            return Query(sql);
        }

        /// <summary>
        /// 获取 邮箱地址 - 未读次数 的数据集
        /// </summary>
        /// <returns>邮箱地址 - 未读次数的数据集</returns>
        public DataSet GetNotReadCount()
        {
            // Unread received mails per sender, read as NotReadCount.
            string sql = "Select lower(FromAddress) As FromAddress,Count(*) As NotReadCount From Email Where IsUnRead=1 and EmailType=0 Group By lower(FromAddress)";
            return Query(sql);
        }

        /// <summary>
        /// 执行单表中的单个字段的计算
        /// </summary>
        /// <param name="SQLString"></param>
        /// <returns></returns>
        public object GetSingle(string SQLString)
        {
            return GetSingle(SQLString, new SQLiteParameter[0]);
        }

        /// <summary>
        /// 执行带参数的单表中的单个字段的计算
        /// </summary>
        /// <param name="SQLString"></param>
        /// <param name="parameters">SQL参数</param>
        /// <returns></returns>
        private object GetSingle(string SQLString, params SQLiteParameter[] parameters)
        {
            // Opens its own connection for each call, independent of the shared conn field, and
            // closes it when the using block ends.
            using (SQLiteConnection connection = new SQLiteConnection(mConnectionString))
            {
                using (SQLiteCommand cmd = new SQLiteCommand(SQLString, connection))
                {
                    try
                    {
                        cmd.Parameters.AddRange(parameters);
                        connection.Open();
                        object obj = cmd.ExecuteScalar();
                        cmd.Dispose();
                        // Both a missing result and DBNull come back as null, which the Get*
                        // callers turn into 0.
                        if ((Object.Equals(obj, null)) || (Object.Equals(obj, DBNull.Value)))
                        {
                            return null;
                        }
                        else
                        {
                            return obj;
                        }
                    }
                    catch (SQLiteException ex)
                    {
                        connection.Close();
                        throw new Exception(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 获取的类型
        /// </summary>
        /// <param name="rdoMail">Redemption邮件对象</param>
        /// <returns>邮箱类型</returns>
        /// <remarks>
        ///  因为邮件草稿的发件人邮箱为空，因此先判断草稿
        /// </remarks>
        private EmailType GetEmailType(RDOMail rdoMail)
        {
            // Order matters. An empty sender address means draft, before any account check. A
            // sender matching one of the profile's accounts means sent. Otherwise the mail is
            // received only if a recipient is one of the accounts, and is other if none is.
            // Example: from a@x to me@y, with me@y an account, gives received.
            NameAndAddress nameAddress = ReadRdoMailSender(rdoMail);

            if (nameAddress.Address == "")
            {
                return EmailType.draft;
            }
            else if (mOEAccounts.ContainsKey(nameAddress.Address.ToLower()))
            {
                return EmailType.sent;
            }
            else if (IsReceivedEmail(rdoMail))
            {
                return EmailType.received;
            }

            return EmailType.other;
        }

        /// <summary>
        /// 代表的邮件是否收到电子邮件
        /// </summary>
        /// <param name="rdoMail"></param>
        /// <returns>代表的邮件是否收到电子邮件</returns>
        private bool IsReceivedEmail(RDOMail rdoMail)
        {
            // Any recipient (To, Cc or Bcc) that matches a profile account makes the mail
            // received. ReadRdoMailRecipient never returns a null address, so ToLower always has a
            // string to work on.
            foreach (RDORecipient recipient in rdoMail.Recipients)
            {
                NameAndAddress nameAddressRecipient = ReadRdoMailRecipient(recipient);
                if (mOEAccounts.ContainsKey(nameAddressRecipient.Address.ToLower()))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 将 datetime 类型的时间转换成从 1970-1-1 00:00:00 起的秒数
        /// </summary>
        /// <param name="dtmValue">需要转换的时间</param>
        /// <returns>从1970年1月1日00:00:00到指定时间的秒数</returns>
        private double DateTimeToSeconds(DateTime dtmValue)
        {
            // Seconds since 1970-01-01 00:00 with no time-zone conversion, so a local time stays
            // local: 1970-01-02 00:00 gives 86400. These seconds are what the Email table stores
            // and what GetRepliedPersonWithin divides by 86400.
            DateTime baseTime = new DateTime(1970, 1, 1, 0, 0, 0);
            return (dtmValue - baseTime).TotalSeconds;
        }

        /// <summary>
        /// 将秒转换成 datetime 类型的时间 
        /// </summary>
        /// <param name="seconds">秒</param>
        /// <returns>返回本地的现在时间</returns>
        private DateTime SecondsToDateTime(double seconds)
        {
            // Adds the seconds to 1970-01-01, then converts the result to local time as if it were
            // UTC.
            DateTime baseTime = (new DateTime(1970, 1, 1, 0, 0, 0)).AddSeconds(seconds);
            return TimeZone.CurrentTimeZone.ToLocalTime(baseTime);
        }

        /// <summary>
        /// 分析邮件
        /// </summary>
        /// <param name="rdoMail"></param>
        /// <param name="cmd"></param>
        private void AnalyzeEmail(RDOMail rdoMail, SQLiteCommand cmd)
        {
            try
            {
                // Mails recorded in CrashedEmailList are skipped before anything is read from
                // them, so a mail that stopped an earlier run is not analyzed again.
                if (crashedEmailList.Contains(rdoMail.EntryID))
                {
                    // 跳过上次崩溃的邮件
                    return;
                }

                // 跳过重复的 EntryID
                if (mProcessedMailList.ContainsKey(rdoMail.EntryID))
                {
                    return;
                }

                string htmlBody = "";
                long htmlBodyDataLength = 0;

                // Html body
                if (rdoMail.HTMLBody != null)
                {
                    htmlBody = rdoMail.HTMLBody;
                    htmlBodyDataLength = htmlBody.Length;
                }

                // HTML bodies over 2,000,000 characters are logged to error.log and skipped,
                // before the crash markers are set or the engine is called.
                if (htmlBody.Length > 2000000)
                {
                    //跳过冗余邮件以来的崩溃
                    WriteLog("Mail was skipped. Subject: " + rdoMail.Subject + " Html Body Length: " + htmlBodyDataLength);
                    return;
                }

                CCEMClass env = null;
                ProcessedMail processedMail = new ProcessedMail();
                processedMail.EntryID = rdoMail.EntryID;
                processedMail.StoreID = rdoMail.Store.EntryID;
                processedMail.Subject = rdoMail.Subject == null ? "" : rdoMail.Subject;
                // Strips reply and forward prefixes (cc, fw, re and the Chinese forms) followed by
                // a colon of either width or by spaces, ignoring case, so "RE: Fw: Budget" becomes
                // "Budget". The pattern is not anchored, so such sequences are removed wherever
                // they occur.
                Regex regFixSubject=new Regex(@"(cc|fw|转发|re|重发|答复)[ \t]*([:：]|[ \t]+)[\t ]*",RegexOptions.Singleline|RegexOptions.IgnoreCase );
                processedMail.TrimmedSubject = regFixSubject.Replace(processedMail.Subject, "");
                NameAndAddress nameAddress = ReadRdoMailSender(rdoMail);
                processedMail.From = nameAddress.Name;
                processedMail.FromAddress = nameAddress.Address;
                // Dates are stored as seconds since 1970, so the reply pass and the bucket queries
                // can subtract them.
                processedMail.SentDate = this.DateTimeToSeconds(rdoMail.SentOn);
                processedMail.ReceivedDate = this.DateTimeToSeconds(rdoMail.ReceivedTime);
                processedMail.IsUnRead = rdoMail.UnRead;
                // Reply status starts false; the reply pass in btnStart_Click sets it after all
                // mails are stored.
                processedMail.IsReplied = false;
                processedMail.ReplyDate = 0;
                processedMail.EmailSize = rdoMail.Size;
                processedMail.EmailType = this.GetEmailType(rdoMail);
                processedMail.ConversationIndex = rdoMail.ConversationIndex;

                // Only attachments not marked Hidden are listed and counted, so AttachmentsCount
                // can be lower than rdoMail.Attachments.Count, which is the value the engine
                // envelope receives.
                processedMail.AttachmentList = new List<Attachment>();
                int index = 0;
                foreach (RDOAttachment attachment in rdoMail.Attachments)
                {
                    if (!attachment.Hidden)
                    {
                        Attachment attachmentInfo = new Attachment();
                        attachmentInfo.FileName = attachment.FileName;
                        attachmentInfo.FileSize = attachment.FileSize;
                        processedMail.AttachmentList.Add(attachmentInfo);
                        index++;
                    }
                }
                processedMail.AttachmentsCount = index;

                // The crash markers are saved before the engine call, so if the process dies
                // inside the engine, the next start finds this mail in CheckCrashEmail. When the
                // mail completes, the next mail's IDs overwrite them.
                SaveConfig("LastAnalyzedEmailEntryID", rdoMail.EntryID);
                SaveConfig("LastAnalyzedStoreID", rdoMail.Store.EntryID);

                // The envelope carries the sender, To, subject, the EntryID as mso, the received
                // time formatted yyyy.MM.dd HH:mm:ss, the attachment count, and the content-ID
                // hash string from GetImageInforFromEmail.
                env = new CCEMClass { Envelope = { from = rdoMail.SenderEmailAddress, to = rdoMail.To == null ? "" : rdoMail.To, subject = rdoMail.Subject, mso = rdoMail.EntryID, strSent = rdoMail.ReceivedTime.ToString("yyyy.MM.dd HH:mm:ss") }, attachmentCount = rdoMail.Attachments.Count, imageInfor = GetImageInforFromEmail(rdoMail) };

                //bcmpFrom : 匹配from条件
                emtProcess.bcmpFrom = 1;
                // bcmpTo 匹配邮件收件人
                emtProcess.bcmpTo = 1;
                emtProcess.IgnoreFrontWordSize = 0;
                // Sender name and address are passed to the engine only when at least one of them
                // is present.
                if (!string.IsNullOrEmpty(rdoMail.SenderName) || !string.IsNullOrEmpty(rdoMail.SenderEmailAddress))
                {
                    //匹配邮件发送人信息
                    emtProcess.SetNameEmail(rdoMail.SenderName, "-1", rdoMail.SenderEmailAddress);
                }

                #region 通过EMT库处理邮件数据

                this.mAnalysisIndex++;
                string mso;
                int df;
                int extraResult;
                // ret decides the flags. 0 flags this mail: df equal to 1 sets the duplicate flag
                // and any other df the redundant flag. -1 leaves this mail unflagged and applies
                // the flags to the earlier mail whose EntryID comes back in mso. Any other value
                // flags nothing.
                int ret = emtProcess.getInclude(env, htmlBody, out mso, out df, out extraResult);
                bool isRedundantEmail = (df != 1);
                if (ret == 0)
                {
                    processedMail.IsDuplicateMail = !isRedundantEmail;
                    processedMail.IsRedundantEmail = isRedundantEmail;
                }
                else if (ret == -1)
                {
                    processedMail.IsDuplicateMail = false;
                    processedMail.IsRedundantEmail = false;

                    try
                    {
                        // mso is looked up in this run's dictionary. A missing key throws and is
                        // only logged to analysis.log, while the database update below still runs
                        // for that EntryID.
                        ProcessedMail mainProcessedMail = mProcessedMailList[mso];
                        mainProcessedMail.IsDuplicateMail = !isRedundantEmail;
                        mainProcessedMail.IsRedundantEmail = isRedundantEmail;
                    }
                    catch
                    {
                        WriteAnalysisLog("MSO: " + mso + " is not existed.");
                    }
                }
                else
                {
                    processedMail.IsDuplicateMail = false;
                    processedMail.IsRedundantEmail = false;
                }
                #endregion

                // Each mail gets its own transaction on the run's connection, covering the earlier
                // mail's update and this mail's recipient, email and attachment rows.
                SQLiteTransaction trans = cmd.Connection.BeginTransaction();
                cmd.Transaction = trans;

                try
                {
                    #region 更新冗余字段
                    // When the engine named an earlier mail, that mail's stored row gets the
                    // redundancy flags through an UPDATE by EntryID.
                    if (ret == -1)
                    {
                        cmd.CommandText = "UPDATE Email Set IsRedundantEmail=@IsRedundantEmail, IsDuplicateEmail=@IsDuplicateEmail Where EntryID=@EntryID";
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(MakeSQLiteParameter("@EntryID", DbType.String, mso));
                        cmd.Parameters.Add(MakeSQLiteParameter("@IsRedundantEmail", DbType.Boolean, isRedundantEmail));
                        cmd.Parameters.Add(MakeSQLiteParameter("@IsDuplicateEmail", DbType.Boolean, !isRedundantEmail));
                        cmd.ExecuteNonQuery();
                    }
                    #endregion

                    foreach (RDORecipient rdoRecipient in rdoMail.Recipients)
                    {
                        NameAndAddress nameAddressRecipient = ReadRdoMailRecipient(rdoRecipient);

                        cmd.CommandText = "INSERT INTO Recipient(EntryID, StoreID, RpName, EmailAddress, EmailDomain, RpType) VALUES(@EntryID, @StoreID, @RpName, @EmailAddress, @EmailDomain, @RpType)";
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(MakeSQLiteParameter("@EntryID", DbType.String, processedMail.EntryID));
                        cmd.Parameters.Add(MakeSQLiteParameter("@StoreID", DbType.String, processedMail.StoreID));
                        cmd.Parameters.Add(MakeSQLiteParameter("@RpName", DbType.String, nameAddressRecipient.Name));
                        cmd.Parameters.Add(MakeSQLiteParameter("@EmailAddress", DbType.String, nameAddressRecipient.Address));
                        cmd.Parameters.Add(MakeSQLiteParameter("@EmailDomain", DbType.String, nameAddressRecipient.Address.Substring(nameAddressRecipient.Address.IndexOf('@') + 1)));
                        cmd.Parameters.Add(MakeSQLiteParameter("@RpType", DbType.Int16, rdoRecipient.Type));
                        cmd.ExecuteNonQuery();

                        // RecipientList starts null, and string concatenation treats null as
                        // empty, so the list builds up as "a@x;b@y;" with a trailing semicolon.
                        // The reply pass searches this text for the sender address. A mail with no
                        // recipients stores null.
                        processedMail.RecipientList = processedMail.RecipientList + nameAddressRecipient.Address + ";";
                    }

                    // IsReplied is inserted as false and ReplyDateTime as 0; the reply pass
                    // updates them once all mails are stored.
                    cmd.CommandText = "INSERT INTO Email(EntryID, StoreID, Subject, TrimmedSubject, FromAddress, FromName, Recipients,   SentDateTime, ReceivedDateTime, IsUnRead, IsReplied, ReplyDateTime, EmailType, EmailSize, IsRetainedEmail,   IsRedundantEmail, IsDuplicateEmail, AttachmentsCount, ConversationIndex) VALUES(@EntryID, @StoreID, @Subject, @TrimmedSubject,   @FromAddress, @FromName, @Recipients, @SentDateTime, @ReceivedDateTime, @IsUnRead, @IsReplied, @ReplyDateTime, @EmailType,   @EmailSize, @IsRetainedEmail, @IsRedundantEmail, @IsDuplicateEmail, @AttachmentsCount, @ConversationIndex)";
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(MakeSQLiteParameter("@EntryID", DbType.String, processedMail.EntryID));
                    cmd.Parameters.Add(MakeSQLiteParameter("@StoreID", DbType.String, processedMail.StoreID));
                    cmd.Parameters.Add(MakeSQLiteParameter("@Subject", DbType.String, processedMail.Subject));
                    cmd.Parameters.Add(MakeSQLiteParameter("@TrimmedSubject", DbType.String, processedMail.TrimmedSubject));
                    cmd.Parameters.Add(MakeSQLiteParameter("@FromAddress", DbType.String, processedMail.FromAddress));
                    cmd.Parameters.Add(MakeSQLiteParameter("@FromName", DbType.String, processedMail.From));
                    cmd.Parameters.Add(MakeSQLiteParameter("@Recipients", DbType.String, processedMail.RecipientList));
                    cmd.Parameters.Add(MakeSQLiteParameter("@SentDateTime", DbType.Double, processedMail.SentDate));
                    cmd.Parameters.Add(MakeSQLiteParameter("@ReceivedDateTime", DbType.Double, processedMail.ReceivedDate));
                    cmd.Parameters.Add(MakeSQLiteParameter("@IsUnRead", DbType.Boolean, processedMail.IsUnRead));
                    cmd.Parameters.Add(MakeSQLiteParameter("@IsReplied", DbType.Boolean, processedMail.IsReplied));
                    cmd.Parameters.Add(MakeSQLiteParameter("@ReplyDateTime", DbType.Double, processedMail.ReplyDate));
                    cmd.Parameters.Add(MakeSQLiteParameter("@EmailType", DbType.Int16, Convert.ToInt16(processedMail.EmailType)));
                    cmd.Parameters.Add(MakeSQLiteParameter("@EmailSize", DbType.Int64, processedMail.EmailSize));
                    cmd.Parameters.Add(MakeSQLiteParameter("@IsRetainedEmail", DbType.Boolean, processedMail.IsRetainedEmail));
                    cmd.Parameters.Add(MakeSQLiteParameter("@IsRedundantEmail", DbType.Boolean, processedMail.IsRedundantEmail));
                    cmd.Parameters.Add(MakeSQLiteParameter("@IsDuplicateEmail", DbType.Boolean, processedMail.IsDuplicateMail));
                    cmd.Parameters.Add(MakeSQLiteParameter("@AttachmentsCount", DbType.Int16, processedMail.AttachmentsCount));
                    cmd.Parameters.Add(MakeSQLiteParameter("@ConversationIndex", DbType.String, processedMail.ConversationIndex));
                    cmd.ExecuteNonQuery();

                    if (processedMail.AttachmentList != null)
                    {
                        foreach (Attachment attachmentInfo in processedMail.AttachmentList)
                        {
                            // The format string contains no {n} placeholders, so the extra
                            // arguments leave the text unchanged; the values go in through the
                            // parameters below.
                            cmd.CommandText = string.Format("INSERT INTO Attachment(EntryID, StoreID, FileName, FileSize) VALUES" + "   (@EntryID, @StoreID, @FileName, @FileSize)", processedMail.EntryID, attachmentInfo.FileName, attachmentInfo.FileSize);
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(MakeSQLiteParameter("@EntryID", DbType.String, processedMail.EntryID));
                            cmd.Parameters.Add(MakeSQLiteParameter("@StoreID", DbType.String, processedMail.StoreID));
                            cmd.Parameters.Add(MakeSQLiteParameter("@FileName", DbType.String, attachmentInfo.FileName));
                            cmd.Parameters.Add(MakeSQLiteParameter("@FileSize", DbType.Int64, attachmentInfo.FileSize));
                            cmd.ExecuteNonQuery();
                        }
                    }

                    // A mail enters mProcessedMailList only after its rows commit, so the
                    // dictionary lists only mails stored in this run; after a rollback the mail
                    // stays out.
                    trans.Commit();
                    mProcessedMailList.Add(processedMail.EntryID, processedMail);
                }
                catch (SQLiteException ex)
                {
                    WriteErrorLog(ex);
                    trans.Rollback();
                }
            }
            catch (Exception ex)
            {
                // Any non-SQLite error, such as a failing Redemption call, is logged with the
                // subject, and the run moves on to the next item.
                string errorDesc = "Mail Subject: " + rdoMail.Subject;
                WriteErrorLog(ex, errorDesc);
            }
        }
        /// <summary>
        /// 释放COM对象
        /// </summary>
        /// <param name="obj">待释放的对象</param>
        public static void DisposeObject(object obj)
        {
            try
            {
                if (obj == null) return;
                //循环调用ReleaseComObject函数将Runtime Callable Wrapper的引用计数减到0，从而释放之
                int nCount;
                // ReleaseComObject returns the remaining reference count, so the loop keeps
                // calling it until the count reaches 0 and the runtime wrapper lets go of the
                // object.
                for (nCount = Marshal.ReleaseComObject(obj); nCount > 0; nCount = Marshal.ReleaseComObject(obj)) ;   //nCount应等于0
            }
            catch
            {
                throw;
            }
            finally
            {
                obj = null;
            }
        }

        /// <summary>
        /// 写错误日志
        /// </summary>
        /// <param name="ex"></param>
        private void WriteErrorLog(Exception ex)
        {
            // Appends a timestamped entry with the message and stack trace to error.log beside the
            // executable, creating the file if needed.
            string fileName = System.Windows.Forms.Application.StartupPath + "\\error.log";
            FileStream fs = new FileStream(fileName, FileMode.Append);
            StreamWriter sw = new StreamWriter(fs, Encoding.GetEncoding("utf-8"));
            sw.WriteLine(DateTime.Now.ToString() + "\r");
            sw.WriteLine("Message: \r " + ex.Message + "\r");
            sw.WriteLine("Stack Trace: \r\n" + ex.StackTrace + "\r");
            sw.WriteLine("--------------------------------------------------------------------------------------------------------\r");
            //关闭流   
            sw.Close();
            fs.Close();
        }

        private void WriteErrorLog(Exception ex, string desc)
        {
            string fileName = System.Windows.Forms.Application.StartupPath + "\\error.log";
            FileStream fs = new FileStream(fileName, FileMode.Append);
            StreamWriter sw = new StreamWriter(fs, Encoding.GetEncoding("utf-8"));
            sw.WriteLine(DateTime.Now.ToString() + "\r");
            sw.WriteLine("Message: \r " + ex.Message + "\r");
            // The description line is written only when desc is non-empty.
            if (desc != "") sw.WriteLine(desc + "\r");
            sw.WriteLine("Stack Trace: \r\n" + ex.StackTrace + "\r");
            sw.WriteLine("--------------------------------------------------------------------------------------------------------\r");
            sw.Close();
            fs.Close();
        }

        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="logDesc"></param>
        private void WriteLog(string logDesc)
        {
            // Shares error.log with the error writers, marking its entries as Custom Log.
            string fileName = System.Windows.Forms.Application.StartupPath + "\\error.log";
            FileStream fs = new FileStream(fileName, FileMode.Append);
            StreamWriter sw = new StreamWriter(fs, Encoding.GetEncoding("utf-8"));
            sw.WriteLine(DateTime.Now.ToString() + "\r");
            sw.WriteLine("Custom Log: \r " + logDesc + "\r");
            sw.WriteLine("--------------------------------------------------------------------------------------------------------\r");
            sw.Close();
            fs.Close();
        }

        private void WriteAnalysisLog(string logDesc)
        {
            // Writes bare lines to analysis.log; it is used for engine results that point at a
            // mail not found in this run.
            string fileName = System.Windows.Forms.Application.StartupPath + "\\analysis.log";
            FileStream fs = new FileStream(fileName, FileMode.Append);
            StreamWriter sw = new StreamWriter(fs, Encoding.GetEncoding("utf-8"));
            sw.WriteLine(logDesc);
            sw.Close();
            fs.Close();
        }

        /// <summary>
        /// 生成参数
        /// </summary>
        /// <param name="name">参数名</param>
        /// <param name="type">类型</param>
        /// <param name="value">参数值</param>
        /// <returns>SQLite参数实例</returns>
        public static SQLiteParameter MakeSQLiteParameter(string name, DbType type, object value)
        {
            // Type and value are set together, so every query in this class binds its values as
            // parameters rather than as text in the SQL.
            SQLiteParameter par = new SQLiteParameter(name, type);
            par.Value = value;
            return par;
        }

        /// <summary>
        /// 读取发件人的地址
        /// </summary>
        /// <param name="rdoMail">Redemption邮件对象</param>
        /// <returns>发件人的地址</returns>
        public static NameAndAddress ReadRdoMailSender(RDOMail rdoMail)
        {
            NameAndAddress nameAddress = new NameAndAddress();

            // Exchange senders (SenderEmailType "EX") take the SMTP address from the Sender entry;
            // an exception, a null Sender, or an empty name or SMTP address leaves the address
            // empty. Other types use SenderEmailAddress directly. An empty address makes
            // GetEmailType report the mail as a draft.
            if (rdoMail.SenderEmailType != null &&
                rdoMail.SenderEmailType.ToUpper() == "EX")
            {
                try
                {
                    if (rdoMail.Sender != null)
                    {
                        if (string.IsNullOrEmpty(rdoMail.Sender.Name))
                        {
                            nameAddress.Name = rdoMail.SenderName;
                            nameAddress.Address = string.Empty;
                        }
                        else
                        {
                            nameAddress.Name = rdoMail.SenderName;
                            if (string.IsNullOrEmpty(rdoMail.Sender.SMTPAddress))
                            {
                                nameAddress.Address = string.Empty;
                            }
                            else
                            {
                                nameAddress.Address = rdoMail.Sender.SMTPAddress;
                            }
                        }
                    }
                    else
                    {
                        nameAddress.Name = rdoMail.SenderName;
                        nameAddress.Address = string.Empty;
                    }
                }
                catch
                {
                    nameAddress.Name = rdoMail.SenderName;
                    nameAddress.Address = string.Empty;
                }
            }
            else
            {
                nameAddress.Address = string.IsNullOrEmpty(rdoMail.SenderEmailAddress) ? string.Empty : rdoMail.SenderEmailAddress;
                nameAddress.Name = rdoMail.Sender == null ? string.Empty : rdoMail.Sender.Name;
            }

            return nameAddress;
        }

        /// <summary>
        /// 获取收件人的名称和地址
        /// </summary>
        /// <param name="recipient">收件人</param>
        /// <returns>邮件收件人的名称和邮箱地址实例</returns>
        public static NameAndAddress ReadRdoMailRecipient(RDORecipient recipient)
        {
            NameAndAddress nameAddress = new NameAndAddress();

            try
            {
                // The address comes from the SMTP address of the recipient's address entry. A
                // missing entry, an empty address or an exception gives an empty address with the
                // recipient's display name, never null.
                if (recipient.AddressEntry == null)
                {
                    nameAddress.Name = recipient.Name;
                    nameAddress.Address = string.Empty;
                }
                else
                {
                    nameAddress.Name = recipient.AddressEntry.Name;

                    if (string.IsNullOrEmpty(recipient.AddressEntry.SMTPAddress))
                    {
                        nameAddress.Address = string.Empty;
                    }
                    else
                    {
                        nameAddress.Address = recipient.AddressEntry.SMTPAddress;
                    }
                }
            }
            catch
            {
                nameAddress.Name = recipient.Name;
                nameAddress.Address = string.Empty;
            }

            return nameAddress;
        }

        /// <summary>
        /// 从邮件内获取图片信息
        /// </summary>
        /// <param name="rdoMail">邮件对象</param>
        /// <returns>图片信息</returns>
        private string GetImageInforFromEmail(RDOMail rdoMail)
        {
            string strImage = "";
            foreach (RDOAttachment attach in rdoMail.Attachments)
            {
                // Only attachments with a content ID are included. Each adds "|cid|hash", with the
                // hash left empty when the attachment bytes can't be read.
                object strContentId = attach.Fields[PR_ATTACH_CONTENT_ID];
                if (strContentId != null)
                {
                    try
                    {
                        strImage += "|" + strContentId + "|" + GetMD5FromArray((byte[])attach.AsArray);
                    }
                    catch
                    {
                        strImage += "|" + strContentId + "|";
                    }
                }
            }
            // Drops the leading separator, so two images give "cid1|h1|cid2|h2"; a mail with no
            // content-ID attachments gives an empty string.
            if (strImage != "")
                strImage = strImage.Substring(1);
            return strImage;
        }

        /// <summary>
        /// 获取图片的MD5
        /// </summary>
        /// <param name="bytes">变长<see cref="byte"/>数组</param>
        /// <returns>图片的MD5</returns>
        private string GetMD5FromArray(byte[] bytes)
        {
            try
            {
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                // Takes 8 of the 16 MD5 bytes, starting at index 4, and removes BitConverter's
                // dashes, giving a 16-character upper-case hex string.
                string merge = BitConverter.ToString(md5.ComputeHash(bytes), 4, 8);
                merge = merge.Replace("-", "");
                return merge;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 格式化空的主题
        /// </summary>
        /// <param name="subject">主题</param>
        /// <returns>格式化后的主题</returns>
        private string FormatEmptySubject(string subject)
        {
            // Only null or empty subjects are replaced; the result is used for the progress label
            // and is not stored.
            if (subject == null || subject == "")
            {
                return "Empty";
            }

            return subject;
        }

        /// <summary>
        /// 格式化文件大小
        /// </summary>
        /// <param name="fileSize"></param>
        /// <returns></returns>
        private string FormatFileSize(long fileSize)
        {
            // Thresholds are powers of 1024: 3000 bytes is 2.93 KB, shown as "3 KB"; 1,500,000
            // bytes shows as "1.43 MB"; from 1,073,741,824 bytes up, GB is used. Sizes under 1024
            // bytes still show in KB, rounded, and a negative size throws.
            if (fileSize < 0)
            {
                throw new ArgumentOutOfRangeException("fileSize");
            }
            else if (fileSize >= 1024 * 1024 * 1024)
            {
                return string.Format("{0:########0.00} GB", ((double)fileSize) / (1024 * 1024 * 1024));
            }
            else if (fileSize >= 1024 * 1024)
            {
                return string.Format("{0:####0.00} MB", ((double)fileSize) / (1024 * 1024));
            }
            else
            {
                return string.Format("{0:####0} KB", ((double)fileSize) / 1024);
            }
        }

        /// <summary>
        /// 取消分析操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // CancelAnalyze decides mStopped, and the form is disposed only when it is set. A
            // refused confirmation therefore keeps the form open and the run going.
            CancelAnalyze();
            if (mStopped) Dispose();
        }

        private void frmAnalyze_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled while a run is still going and the user declined to stop it;
            // once mStopped is true, the close goes ahead.
            CancelAnalyze();
            if (!mStopped) e.Cancel = true;
        }

        private void CancelAnalyze()
        {
            // While analyzing, a Yes clears the crash markers and resets the engine, then sets
            // mStopped, which the mail loop reads after its next DoEvents. When idle, the flag is
            // set without asking.
            if (mAnalyzing)
            {
                if (MessageBox.Show("Are you sure you want to cancel?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    SaveConfig("LastAnalyzedEmailEntryID", "");
                    SaveConfig("LastAnalyzedStoreID", "");

                    mStopped = true;
                    if (emtProcess != null) emtProcess.resetReserved();
                }
            }
            else
            {
                mStopped = true;
            }
        }

        /// <summary>
        /// 返回选择邮箱界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBack_Click(object sender, System.EventArgs e)
        {
            ShowMailboxSelection();
        }

        /// <summary>
        /// Index of the ad image on show, 1 to 7. btnStart_Click resets it to 0, and
        /// pictureBoxAD_Click uses it to pick the page to open.
        /// </summary>
        private int mADIndex = 0;
        private void timerADController_Tick(object sender, EventArgs e)
        {
            // Advances on each timer tick, wrapping from 7 back to 1; with the timer's 30000 ms
            // interval, each image shows for 30 seconds.
            mADIndex++;
            if (mADIndex > 7) mADIndex = 1;
            switch (mADIndex)
            {
                case 1:
                    pictureBoxAD.Image = Resources.ad_elm;
                    break;
                case 2:
                    pictureBoxAD.Image = Resources.ad_ecm;
                    break;
                case 3:
                    pictureBoxAD.Image = Resources.ad_eem;
                    break;
                case 4:
                    pictureBoxAD.Image = Resources.ad_emt;
                    break;
                case 5:
                    pictureBoxAD.Image = Resources.ad_etl;
                    break;
                case 6:
                    pictureBoxAD.Image = Resources.ad_cw;
                    break;
                case 7:
                    pictureBoxAD.Image = Resources.ad_encodesuite;
                    break;
                default:
                    pictureBoxAD.Image = Resources.ad_encodesuite;
                    break;
            }
        }

        private void picEncodeSuite_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the page in the default browser; any failure of Process.Start is ignored.
                System.Diagnostics.Process.Start("http://www.product-suite.example/");
            }
            catch
            {
                // do nothing
            }
        }

        private void picKMS_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://www.vendor.example");
            }
            catch
            {
                // do nothing
            }
        }

        private void pictureBoxAD_Click(object sender, EventArgs e)
        {
            try
            {
                // Picks the page that matches the image the timer last set, using the same
                // mADIndex values 1 to 7. The value 0, before the first tick, falls to default.
                switch (mADIndex)
                {
                    case 1:
                        System.Diagnostics.Process.Start("http://www.product-suite.example/products/easylinkmail.html");
                        break;
                    case 2:
                        System.Diagnostics.Process.Start("http://www.product-suite.example/products/easycombinemail.html");
                        break;
                    case 3:
                        System.Diagnostics.Process.Start("http://www.product-suite.example/products/easyexportmail.html");
                        break;
                    case 4:
                        System.Diagnostics.Process.Start("http://www.product-suite.example/products/easymailtrimmer.html");
                        break;
                    case 5:
                        System.Diagnostics.Process.Start("http://www.task-app.example/");
                        break;
                    case 6:
                        System.Diagnostics.Process.Start("http://www.collab-app.example/");
                        break;
                    case 7:
                        System.Diagnostics.Process.Start("http://www.product-suite.example/");
                        break;
                    default:
                        System.Diagnostics.Process.Start("http://www.product-suite.example/");
                        break;
                }
            }
            catch
            {
                // do nothing
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                // 保存文件
                SaveFileDialog savefileDialog = new SaveFileDialog();
                // Suggests a file name containing today's date in yyyy.MM.dd form and filters the
                // dialog to .htm files.
                savefileDialog.Title = "Save Analysis Report";

                savefileDialog.Filter = "Html Web File | *.htm";
                savefileDialog.FileName = "Mailbox Analysis Report(" + DateTime.Now.ToString("yyyy.MM.dd") + ").htm";
                DialogResult dialogResult = savefileDialog.ShowDialog();

                if (dialogResult == DialogResult.OK && savefileDialog.FileName != "")
                {
                    string fileName = savefileDialog.FileName;
                    // Writes the report captured in DocumentCompleted; since WriteFile uses
                    // FileMode.Create, an existing file of that name is replaced.
                    WriteFile(fileName, analyzerResultText);
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex);
            }
        }

        private void WriteFile(string fileName, string contentText)
        {
            // FileMode.Create truncates an existing file, and the text is written as UTF-8.
            FileStream fileStream = new FileStream(fileName, System.IO.FileMode.Create);
            StreamWriter streamWritter = new StreamWriter(fileStream, System.Text.Encoding.GetEncoding("utf-8"));
            streamWritter.Write(contentText);

            streamWritter.Close();
            fileStream.Close();
        }

        private void lvMailbox_MouseClick(object sender, MouseEventArgs e)
        {
            // Selects the clicked row. Clicks with X from 4 to 16 inclusive are left alone, and a
            // click anywhere else on the row flips its Checked state, so the rest of the row works
            // as a toggle.
            ListViewItem item = lvMailbox.GetItemAt(e.X, e.Y);
            if (item != null)
            {
                item.Selected = true;
                if (e.X > 16 | e.X < 4)
                {
                    item.Checked = !item.Checked;
                }
            }
        }

        private void lnkTellAFriend_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Creates a draft in the default Drafts folder, with subject and HTML body from
                // settings, and shows it without blocking; the wait cursor is restored on both the
                // success and the error path.
                Redemption.RDOMail myMail = mRDOSession.GetDefaultFolder(rdoDefaultFolders.olFolderDrafts).Items.Add(rdoItemType.olMailItem);
                myMail.Subject = GetConfig("TellAFriendSubject");
                myMail.HTMLBody = GetConfig("TellAFriendBody");
                myMail.Display(false, null);

                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                WriteErrorLog(ex);
            }
        }

        private void lnkBuyNow_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Opens the purchase page in the default browser; any failure is ignored.
                System.Diagnostics.Process.Start("http://www.vendor.example/purchase.asp");
            }
            catch
            {
                // do nothing
            }
        }
    }
}
