/*
 * Tests the HTML report that frmAnalyze shows after a run or from the prior-report link, and the
 * export that saves it. Report pumps messages until btnExport is enabled, which these tests take
 * to mean the page is filled. It then returns one section of the page by element id. Tables are
 * found by splitting that section's HTML on closing table tags, so the assertions depend on the
 * order and exact markup of the form's output. The figures come from the same test mail profile as
 * the analysis tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace EncoreAnalytics.Tests
{
    public class ReportTests
    {
        public ReportTests()
        {
            App.Reset();
        }

        /// <summary>Waits for the report page to be filled and returns the part of it with the given id.</summary>
        private static string Report(frmAnalyze form, string id)
        {
            App.Pump(() => App.Get<Button>(form, "btnExport").Enabled);
            // Document.All returns null for an id that is not on the page, so a wrong id fails
            // with a NullReferenceException.
            return App.Get<WebBrowser>(form, "webBrowserAnalyzerResult").Document.All[id].InnerHtml;
        }

        [Fact]
        public void AfterAnAnalysisTheReportSummarizesEachStoreNewestFirst()
        {
            using (frmAnalyze form = App.Analyze("Main", "Empty"))
            {
                string summary = Report(form, "MailboxSummary");
                Assert.True(App.Get<WebBrowser>(form, "webBrowserAnalyzerResult").Visible);
                Assert.DoesNotContain("$", summary);
                // Keeping only pieces that contain an opening tag leaves one piece per store
                // table. Empty comes before Main here, the reverse of the order in which they
                // appear in the list.
                string[] stores = summary.Split(new[] { "</table>" }, StringSplitOptions.RemoveEmptyEntries).Where(s => s.Contains("<table>")).ToArray();
                Assert.Equal(2, stores.Length);
                Assert.Contains(">Empty<", stores[0]);
                Assert.Contains(">0 KB<", stores[0]);
                Assert.Contains("0 KB (0%)", stores[0]);
                Assert.Contains(">Main<", stores[1]);
                // Main's AnalyzeResult figures after formatting: 6900 bytes shows as 7 KB and 600
                // as 1 KB. A saving of 2200 out of 6900 is 31.88%, shown as 31%.
                foreach (string figure in new[] { ">7 KB<", ">14<", ">2<", ">1<", ">3<", ">1 KB<", ">8<", ">6<", ">5<", "2 KB (31%)" })
                {
                    Assert.Contains(figure, stores[1]);
                }
            }
        }

        [Fact]
        public void PersonTablesBucketRepliesByDaysAndFillEmptyTables()
        {
            using (frmAnalyze form = App.Analyze("Main"))
            {
                // StringSplitOptions.None keeps empty pieces, so index n is always the nth table
                // of the ImportantPerson section.
                string[] tables = Report(form, "ImportantPerson").Split(new[] { "</table>" }, StringSplitOptions.None);
                Assert.Contains("bob@a.example</td><td align='center' class='underline'>2</td><td align='center' class='underline'>1</td><td align='center' class='underline'>1</td><td align='center' class='underline'>0</td>", tables[0]);
                // A reply 24 hours after receipt is within one day; 30 hours is within two.
                Assert.Contains("bob@a.example</td><td align='center' class='underline'>2</td><td align='center' class='underline'>1</td></tr>", tables[1]);
                Assert.DoesNotContain("carol", tables[1]);
                Assert.Contains("carol@b.example</td><td align='center' class='underline'>1</td><td align='center' class='underline'>1</td></tr>", tables[2]);
                // Tables 3 and 4 have no person to list, so each gets one blank row spanning its
                // three columns.
                Assert.Contains("<td colspan='3'>&nbsp;</td>", tables[3]);
                Assert.Contains("<td colspan='3'>&nbsp;</td>", tables[4]);
                // Table 5 holds gina, dave and frank but not bob, so this table and the reply
                // tables list different people.
                Assert.Contains("gina@c.example</td><td align='center' class='underline'>2</td>", tables[5]);
                Assert.Contains("dave@b.example", tables[5]);
                Assert.Contains("frank@c.example", tables[5]);
                Assert.DoesNotContain("bob@a.example", tables[5]);
            }

            // Email is emptied but Store and AnalyzeResult remain, so the prior report still
            // opens. Every person table comes back with a blank row whose colspan matches that
            // table's column count: 5, 3 and 2.
            App.Execute("delete from Email");
            using (frmAnalyze form = App.Open())
            {
                App.Raise(form, "lnkViewResult_LinkClicked", new LinkLabelLinkClickedEventArgs(null));
                string[] tables = Report(form, "ImportantPerson").Split(new[] { "</table>" }, StringSplitOptions.None);
                Assert.Contains("<td colspan='5'>&nbsp;</td>", tables[0]);
                Assert.Contains("<td colspan='3'>&nbsp;</td>", tables[1]);
                Assert.Contains("<td colspan='2'>&nbsp;</td>", tables[5]);
            }
        }

        [Fact]
        public void PriorReportsShowAtALaterStartAndAreMissingWithoutStores()
        {
            using (App.Analyze("Main"))
            {
            }
            using (frmAnalyze form = App.Open())
            {
                // The link shows because the earlier Open cleared FirstRun and a Store row for
                // Main exists.
                Assert.True(App.Get<LinkLabel>(form, "lnkViewPreviousResult").Visible);
                App.Raise(form, "lnkViewResult_LinkClicked", new LinkLabelLinkClickedEventArgs(null));
                Assert.Contains(">Main<", Report(form, "MailboxSummary"));
                Assert.False(App.Get<Label>(form, "lblNoAnalyzeResult").Visible);
            }

            // Only Store is emptied. The link then disappears, and viewing results shows the
            // no-report label even though AnalyzeResult rows remain.
            App.Execute("delete from Store");
            using (frmAnalyze form = App.Open())
            {
                Assert.False(App.Get<LinkLabel>(form, "lnkViewPreviousResult").Visible);
                App.Raise(form, "lnkViewResult_LinkClicked", new LinkLabelLinkClickedEventArgs(null));
                Assert.True(App.Get<Label>(form, "lblNoAnalyzeResult").Visible);
                Assert.Equal("No Reports Found.", App.Get<Label>(form, "lblNoAnalyzeResult").Text);
            }
        }

        [Fact]
        public void BackReturnsToTheMailboxesAndShowsTheNewReportLink()
        {
            using (frmAnalyze form = App.Analyze("Main"))
            {
                Report(form, "MailboxSummary");
                // The link stays hidden while the new report is shown, and it appears only after
                // Back.
                Assert.False(App.Get<LinkLabel>(form, "lnkViewPreviousResult").Visible);
                App.Get<Button>(form, "btnBack").PerformClick();
                Assert.True(App.Get<Panel>(form, "pnlSelectMailbox").Visible);
                Assert.False(App.Get<WebBrowser>(form, "webBrowserAnalyzerResult").Visible);
                Assert.True(App.Get<Button>(form, "btnStart").Visible);
                Assert.Equal("Cancel", App.Get<Button>(form, "btnCancel").Text);
                Assert.True(App.Get<LinkLabel>(form, "lnkViewPreviousResult").Visible);
            }
        }

        [Fact]
        public void SaveReportWritesTheFilledPageAndCancelWritesNothing()
        {
            string file = Path.Combine(Path.GetTempPath(), "EncoreAnalytics report test.htm");
            // The file is filled in advance so the test can tell whether the export overwrites it
            // rather than appends to it.
            File.WriteAllText(file, "an older report");
            using (frmAnalyze form = App.Analyze("Main"))
            {
                Report(form, "MailboxSummary");
                // Both answers are queued before Export. Each timer picks its dialog by button
                // text: Save in the file dialog, which also gets the path, then OK on the message
                // that follows.
                App.Dialog save = App.Answer("Save", file);
                App.Answer("OK");
                App.Get<Button>(form, "btnExport").PerformClick();
                Assert.True(save.Answered);
                byte[] saved = File.ReadAllBytes(file);
                // The saved page starts with the UTF-8 byte order mark.
                Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, saved.Take(3));
                string page = Encoding.UTF8.GetString(saved);
                Assert.Contains("<th colspan=\"2\">Main</th>", page);
                Assert.Contains("bob@a.example", page);
                Assert.DoesNotContain("an older report", page);
                Assert.EndsWith("</html>", page.TrimEnd());

                // The file is removed so that the Cancel case can show that nothing is created.
                File.Delete(file);
                App.Dialog cancel = App.Answer("Cancel", file);
                App.Get<Button>(form, "btnExport").PerformClick();
                Assert.True(cancel.Answered);
                Assert.False(File.Exists(file));
            }
        }
    }
}
