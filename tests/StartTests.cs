/*
 * Tests what frmAnalyze does on opening and while idle: the first-run settings, the prior-report
 * link, the mailbox list, the crash prompt, the tell-a-friend draft, clicks on the list and
 * closing. The form writes its mails as text to the console. The constructor therefore redirects
 * Console.Out into a StringWriter for each test, and Dispose, which xunit calls after every test,
 * puts the original writer back.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace EncoreAnalytics.Tests
{
    public class StartTests : IDisposable
    {
        private readonly StringWriter output = new StringWriter();
        /// <summary>
        /// The original writer is kept so that Dispose can restore it; otherwise later test classes
        /// would write into this test's buffer.
        /// </summary>
        private readonly TextWriter console = Console.Out;

        public StartTests()
        {
            App.Reset();
            Console.SetOut(output);
        }

        public void Dispose()
        {
            Console.SetOut(console);
        }

        [Fact]
        public void FirstStartRegistersHidesPriorReportsAndListsOnlyMailStores()
        {
            using (frmAnalyze form = App.Open())
            {
                // The first Open writes FirstRun 0 and Registered 1 back to the .config.
                Assert.Equal("0", App.GetConfig("FirstRun"));
                Assert.Equal("1", App.GetConfig("Registered"));
                Assert.False(App.Get<LinkLabel>(form, "lnkViewPreviousResult").Visible);
                // The list holds only Main and Empty, in that order, and each item's ImageKey
                // carries its store ID.
                Assert.Equal(new[] { "Main", "Empty" }, App.Get<ListView>(form, "lvMailbox").Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.Equal("S-MAIN", App.Get<ListView>(form, "lvMailbox").Items[0].ImageKey);
                Assert.True(App.Get<Button>(form, "btnStart").Enabled);
            }
        }

        [Fact]
        public void LaterStartShowsPriorReportsOnlyWhenStoresWereAnalyzed()
        {
            // Even with FirstRun already cleared, the link stays hidden while Store is empty. A
            // single Store row is enough to show it.
            App.SetConfig("FirstRun", "0");
            using (frmAnalyze form = App.Open())
            {
                Assert.False(App.Get<LinkLabel>(form, "lnkViewPreviousResult").Visible);
            }

            App.Execute("insert into Store(StoreID, StoreName, AnalyzeDate) values('S-MAIN', 'Main', '2026-05-01 10:00:00')");
            using (frmAnalyze form = App.Open())
            {
                Assert.True(App.Get<LinkLabel>(form, "lnkViewPreviousResult").Visible);
            }
        }

        [Fact]
        public void CrashPromptYesSendsTheCrashedMailAndClearsTheMarkers()
        {
            // These markers stand for an earlier run that stopped at R-DAVE. Opening the form then
            // asks whether to send the error mail.
            App.SetConfig("LastAnalyzedEmailEntryID", "R-DAVE");
            App.SetConfig("LastAnalyzedStoreID", "S-MAIN");
            App.SetConfig("CrashedEmailList", "R-OLD");
            App.Dialog prompt = App.Answer("Yes");
            using (frmAnalyze form = App.Open())
            {
                Assert.True(prompt.Answered);
                Assert.Contains("Do you want to send the error emails", prompt.Text);
                Assert.Contains("To: support@example.com", output.ToString());
                Assert.Contains("Subject: EncoreAnalytics error report", output.ToString());
                Assert.Contains("Attachment: Dinner", output.ToString());
                // After Yes, R-DAVE is appended to the existing list after a comma, and both
                // markers are emptied.
                Assert.Equal("R-OLD,R-DAVE", App.GetConfig("CrashedEmailList"));
                Assert.Equal("", App.GetConfig("LastAnalyzedEmailEntryID"));
                Assert.Equal("", App.GetConfig("LastAnalyzedStoreID"));
            }
        }

        [Fact]
        public void CrashPromptNoLeavesEverything()
        {
            App.SetConfig("LastAnalyzedEmailEntryID", "R-DAVE");
            App.SetConfig("LastAnalyzedStoreID", "S-MAIN");
            App.Dialog prompt = App.Answer("No");
            using (frmAnalyze form = App.Open())
            {
                Assert.True(prompt.Answered);
                // After No, nothing is written to the console and all three settings stay as they
                // were.
                Assert.Equal("", output.ToString());
                Assert.Equal("", App.GetConfig("CrashedEmailList"));
                Assert.Equal("R-DAVE", App.GetConfig("LastAnalyzedEmailEntryID"));
                Assert.Equal("S-MAIN", App.GetConfig("LastAnalyzedStoreID"));
            }
        }

        [Fact]
        public void TellAFriendDisplaysADraft()
        {
            using (frmAnalyze form = App.Open())
            {
                App.Raise(form, "lnkTellAFriend_LinkClicked", new LinkLabelLinkClickedEventArgs(null));
                Assert.Contains("Subject: Have a look at EncoreAnalytics", output.ToString());
                Assert.Contains("<p>EncoreAnalytics shows how much of your mailbox is redundant or duplicate mail.</p>", output.ToString());
            }
        }

        [Fact]
        public void AClickOnTheTextTogglesTheMailboxAndOnTheBoxLeavesItToTheList()
        {
            using (frmAnalyze form = App.Open())
            {
                ListViewItem item = App.Get<ListView>(form, "lvMailbox").Items[0];
                // The clicks land 2 px below the item's top edge. At x 40 they hit the text and
                // toggle the item; at x 10 they hit the check box, which the handler leaves to the
                // ListView, so raising the handler alone changes nothing.
                int y = item.Bounds.Top + 2;
                App.Raise(form, "lvMailbox_MouseClick", new MouseEventArgs(MouseButtons.Left, 1, 40, y, 0));
                Assert.True(item.Checked);
                App.Raise(form, "lvMailbox_MouseClick", new MouseEventArgs(MouseButtons.Left, 1, 40, y, 0));
                Assert.False(item.Checked);
                App.Raise(form, "lvMailbox_MouseClick", new MouseEventArgs(MouseButtons.Left, 1, 10, y, 0));
                Assert.False(item.Checked);
            }
        }

        [Fact]
        public void CancelOrCloseWhileIdleClosesTheWindow()
        {
            // While idle, Cancel and Close dispose the form without a prompt. No answer is queued,
            // so a prompt would block the test.
            frmAnalyze form = App.Open();
            App.Get<Button>(form, "btnCancel").PerformClick();
            Assert.True(form.IsDisposed);

            form = App.Open();
            form.Close();
            Assert.True(form.IsDisposed);
        }
    }
}
