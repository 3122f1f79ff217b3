/*
 * Tests the mailbox analysis from start to finish. Each test resets the database and settings with
 * App.Reset, then drives frmAnalyze by ticking mailboxes and clicking Start. It then reads the
 * SQLite tables the run wrote. Modal prompts would block the test thread, so their answers are
 * queued with App.Answer before the call that raises them. WhenRunning polls the form's mAnalyzing
 * field, which lets a cancel or close arrive in the middle of a run. With the tests' mail profile,
 * Main yields 14 stored mails and Empty yields none.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace EncoreAnalytics.Tests
{
    public class AnalyzeTests
    {
        /// <summary>
        /// xunit builds a new instance for each test, so this constructor gives every test an empty
        /// database and first-run settings.
        /// </summary>
        public AnalyzeTests()
        {
            App.Reset();
        }

        /// <summary>
        /// Single throws when the row is missing or repeated, so each lookup also checks that the
        /// mail was stored exactly once. Both arguments are pasted into the SQL, so they must not
        /// contain quotes.
        /// </summary>
        private static object Email(string entryID, string column)
        {
            return App.Rows("select " + column + " from Email where EntryID='" + entryID + "'").Single()[0];
        }

        /// <summary>
        /// Widens a one-value query such as a count to long. A query that returns no rows, or
        /// several, fails the test.
        /// </summary>
        private static long Number(string sql)
        {
            return Convert.ToInt64(App.Rows(sql).Single()[0]);
        }

        /// <summary>Does action once the analysis runs.</summary>
        private static void WhenRunning(frmAnalyze form, Action action)
        {
            // A Windows Forms timer ticks on the UI thread whenever messages are pumped. The check
            // therefore runs during the analysis started by the click that follows, and the 1 ms
            // interval lets it fire on the first pass.
            Timer timer = new Timer { Interval = 1 };
            timer.Tick += delegate
            {
                if (!App.Get<bool>(form, "mAnalyzing")) return;
                // The timer is stopped before the action because the action may open a modal
                // prompt that keeps pumping ticks; otherwise it could run twice.
                timer.Stop();
                action();
            };
            timer.Start();
        }

        [Fact]
        public void StartWithNoMailboxTickedAsksForOneAndRunsNothing()
        {
            // The answer is queued before Analyze because the prompt is modal. No name is passed,
            // so every mailbox ends up unticked.
            App.Dialog prompt = App.Answer("OK");
            using (frmAnalyze form = App.Analyze())
            {
                Assert.Contains("Please select at least one folder.", prompt.Text);
                Assert.True(App.Get<Panel>(form, "pnlSelectMailbox").Visible);
                Assert.Empty(App.Rows("select * from Email"));
            }
        }

        [Fact]
        public void AnalyzingOneMailboxThenTwoWritesAndReplacesTheirRows()
        {
            using (frmAnalyze form = App.Analyze("Main"))
            {
                Assert.False(App.Get<Panel>(form, "pnlSelectMailbox").Visible);
                // Inbox, Sent and Drafts; Deleted Items is left out.
                Assert.Equal("(15/15 Items)", App.Get<Label>(form, "lblAnalyzeItemsCount").Text);
            }
            // Fifteen items were counted but 14 rows are stored, so one counted item produces no
            // Email row.
            Assert.Equal(14, Number("select count(*) from Email where StoreID='S-MAIN'"));
            Assert.Equal(new object[] { "S-MAIN", "Main" }, App.Rows("select StoreID, StoreName from Store").Single());

            // Main is analyzed again together with Empty. Its rows are replaced rather than added:
            // the count stays at 14, and Store only gains the Empty row.
            using (frmAnalyze form = App.Analyze("Main", "Empty"))
            {
            }
            Assert.Equal(14, Number("select count(*) from Email"));
            Assert.Equal(new object[] { "Empty", "Main" }, App.Rows("select StoreName from Store order by StoreName").Select(r => r[0]));
            Assert.Equal("R-BOB", Email("R-BOB", "EntryID"));
            Assert.Equal(new object[] { "Budget", "bob@a.example", "Bob", "me@example.com;", false, 1000L, 1L },
                App.Rows("select TrimmedSubject, FromAddress, FromName, Recipients, IsUnRead, EmailSize, AttachmentsCount from Email where EntryID='R-BOB'").Single());
            // R-BOB reads false and R-CAROL reads true, so the read flag is taken from each mail
            // separately.
            Assert.Equal(true, Email("R-CAROL", "IsUnRead"));
            Assert.Equal(new object[] { "R-BOB", "b.xlsx", 300L }, App.Rows("select EntryID, FileName, FileSize from Attachment where StoreID='S-MAIN'").First());
            Assert.Equal(new object[] { "Me", "me@example.com", "example.com", 1L }, App.Rows("select RpName, EmailAddress, EmailDomain, RpType from Recipient where EntryID='R-BOB'").Single());

            object[] main = App.Rows("select MailboxSize, EmailsCount, RedundantEmailsCount, DuplicateEmailsCount, ConversationsCount, UniqueEmailAddressesCount, UniqueEmailDomainsCount, AttachmentsCount, SpaceOccupiedByAttachments, PotentialSpaceSavings from AnalyzeResult where StoreID='S-MAIN'").Single();
            // Main's totals: 14 mails, 2 redundant (R-BOB and R-GINA-PART) and 1 duplicate
            // (R-BOB-COPY), matching the flag test below, plus two attachments totalling 600
            // bytes.
            Assert.Equal(new object[] { 6900L, 14L, 2L, 1L, 8L, 6L, 5L, 2L, 600L, 2200L }, main);
            // A store without mail still gets its AnalyzeResult row, with every figure set to
            // zero.
            Assert.Equal(new object[] { 0L, 0L, 0L, 0L, 0L, 0L, 0L, 0L, 0L, 0L },
                App.Rows("select MailboxSize, EmailsCount, RedundantEmailsCount, DuplicateEmailsCount, ConversationsCount, UniqueEmailAddressesCount, UniqueEmailDomainsCount, AttachmentsCount, SpaceOccupiedByAttachments, PotentialSpaceSavings from AnalyzeResult where StoreID='S-EMPTY'").Single());
        }

        [Fact]
        public void EmailTypeIsSentForOwnAccountsReceivedForOwnRecipientsDraftWithoutSenderElseOther()
        {
            using (App.Analyze("Main"))
            {
            }
            // The codes as asserted are 1 for sent, 0 for received, 2 for draft and 3 for other
            // mail.
            Assert.Equal(1L, Email("S-BOB", "EmailType"));
            Assert.Equal(0L, Email("R-BOB", "EmailType"));
            Assert.Equal(0L, Email("R-FRANK", "EmailType"));
            Assert.Equal("frank@c.example", Email("R-FRANK", "FromAddress"));
            Assert.Equal(2L, Email("D-NOTE", "EmailType"));
            Assert.Equal(3L, Email("R-NEWS", "EmailType"));
        }

        [Fact]
        public void DuplicateAndRedundantFlagsLandOnTheRightRows()
        {
            using (App.Analyze("Main"))
            {
            }
            // Same text, subject, attachments and sender: the later copy is the duplicate.
            Assert.Equal(new object[] { false, true }, App.Rows("select IsRedundantEmail, IsDuplicateEmail from Email where EntryID='R-BOB-COPY'").Single());
            // A later mail that quotes an earlier one makes the earlier row redundant.
            Assert.Equal(new object[] { true, false }, App.Rows("select IsRedundantEmail, IsDuplicateEmail from Email where EntryID='R-BOB'").Single());
            Assert.Equal(new object[] { false, false }, App.Rows("select IsRedundantEmail, IsDuplicateEmail from Email where EntryID='S-BOB'").Single());
            // A later mail whose text stands inside an earlier one is redundant itself.
            Assert.Equal(new object[] { true, false }, App.Rows("select IsRedundantEmail, IsDuplicateEmail from Email where EntryID='R-GINA-PART'").Single());
            Assert.Equal(new object[] { false, false }, App.Rows("select IsRedundantEmail, IsDuplicateEmail from Email where EntryID='R-GINA'").Single());
            // Checks the other direction: no other row carries either flag, so the rule marks just
            // these three mails.
            Assert.Equal(0L, Number("select count(*) from Email where (IsRedundantEmail=1 or IsDuplicateEmail=1) and EntryID not in ('R-BOB', 'R-BOB-COPY', 'R-GINA-PART')"));
        }

        [Fact]
        public void ReplyPassPairsSentRepliesWithTheReceivedMailOfTheirConversation()
        {
            using (App.Analyze("Main"))
            {
            }
            // The subtraction is done in SQL. 86400 and 108000 are replies 24 and 30 hours after
            // receipt, which shows both columns hold times in seconds.
            Assert.Equal(new object[] { true, "S-BOB", 86400.0 }, App.Rows("select IsReplied, ReplyEntryID, ReplyDateTime-ReceivedDateTime from Email where EntryID='R-BOB'").Single());
            Assert.Equal(new object[] { true, "S-CAROL", 108000.0 }, App.Rows("select IsReplied, ReplyEntryID, ReplyDateTime-ReceivedDateTime from Email where EntryID='R-CAROL'").Single());
            // A sent mail in the conversation that is not addressed to the sender.
            Assert.Equal(false, Email("R-DAVE", "IsReplied"));
            // A sent mail to the sender, outside the conversation.
            Assert.Equal(false, Email("R-FRANK", "IsReplied"));
            // Only the two pairs above count as replied, which rules out R-DAVE and R-FRANK.
            Assert.Equal(2L, Number("select count(*) from Email where IsReplied=1"));
        }

        [Fact]
        public void CrashedAndRepeatedEntryIDsAreSkipped()
        {
            // R-CRASHED is listed as crashed before the run starts, so its mail must not be
            // stored.
            App.SetConfig("CrashedEmailList", "R-CRASHED");
            using (App.Analyze("Main"))
            {
            }
            Assert.Equal(0L, Number("select count(*) from Email where EntryID='R-CRASHED'"));
            // R-NEWS, whose EntryID repeats, must be stored once; Email's Single lookup fails if
            // there are two rows.
            Assert.Equal("News", Email("R-NEWS", "Subject"));
            Assert.Equal(0L, Number("select count(*) from Email where EntryID='X-DELETED'"));
        }

        [Fact]
        public void CancelYesStopsTheRunAndClearsTheCrashMarkers()
        {
            // No using block here, because answering Yes to the cancel prompt disposes the form
            // itself.
            frmAnalyze form = App.Open();
            App.Get<ListView>(form, "lvMailbox").Items[0].Checked = true;
            App.Dialog question = App.Answer("Yes");
            // The handler is called by reflection once mAnalyzing turns true, so the cancel
            // arrives during the run.
            WhenRunning(form, () => App.Raise(form, "btnCancel_Click", EventArgs.Empty));
            App.Get<Button>(form, "btnStart").PerformClick();
            Assert.Contains("Are you sure you want to cancel?", question.Text);
            Assert.True(form.IsDisposed);
            // The run stops at an unknown point, so only a bound holds: fewer rows than the 14 of
            // a full run.
            Assert.InRange(Number("select count(*) from Email"), 0, 13);
            // A cancelled run leaves no Store row and empties both crash markers in the .config.
            Assert.Empty(App.Rows("select * from Store"));
            Assert.Equal("", App.GetConfig("LastAnalyzedEmailEntryID"));
            Assert.Equal("", App.GetConfig("LastAnalyzedStoreID"));
        }

        [Fact]
        public void CancelNoLetsTheRunGoOn()
        {
            using (frmAnalyze form = App.Open())
            {
                App.Get<ListView>(form, "lvMailbox").Items[0].Checked = true;
                App.Dialog question = App.Answer("No");
                WhenRunning(form, () => App.Raise(form, "btnCancel_Click", EventArgs.Empty));
                App.Get<Button>(form, "btnStart").PerformClick();
                // Answered shows that the prompt appeared. After No, the run completes with all 14
                // rows and its single Store row.
                Assert.True(question.Answered);
                Assert.False(form.IsDisposed);
                Assert.Equal(14, Number("select count(*) from Email"));
                Assert.Single(App.Rows("select * from Store"));
            }
        }

        [Fact]
        public void ClosingTheWindowDuringARunAsksTheSame()
        {
            frmAnalyze form = App.Open();
            App.Get<ListView>(form, "lvMailbox").Items[0].Checked = true;
            App.Dialog question = App.Answer("Yes");
            // form.Close is the action, so closing the window in the middle of a run must raise
            // the same prompt as Cancel.
            WhenRunning(form, form.Close);
            App.Get<Button>(form, "btnStart").PerformClick();
            Assert.Contains("Are you sure you want to cancel?", question.Text);
            Assert.True(form.IsDisposed);
            Assert.Empty(App.Rows("select * from Store"));
        }
    }
}
