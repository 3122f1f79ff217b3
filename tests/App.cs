/*
 * Test harness shared by every test class. It resets the SQLite database and the settings in the
 * exe's .config, opens frmAnalyze and pumps messages until it is ready, reads private fields and
 * calls private handlers by reflection, and clicks through modal dialogs with timers. Answer
 * timers are kept in a static list so Reset can dispose any left over from an earlier test.
 * Parallel runs are turned off for the assembly because every test shares one database file, one
 * config file and a process-wide environment variable.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

[assembly: Xunit.v3.Parallelization(Mode = Xunit.Sdk.ParallelMode.None)]

namespace EncoreAnalytics.Tests
{
    /// <summary>
    /// Drives frmAnalyze as the program does. The tests' exe stands where EncoreAnalytics.exe
    /// would: its .config holds the settings and EA_data.db3 lies beside it.
    /// </summary>
    internal static class App
    {
        /// <summary>
        /// Covers private and public instance members; it is used both for fields and for handler
        /// methods.
        /// </summary>
        private const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        /// <summary>
        /// Holds every timer Answer started, including those whose dialog never appeared. Without
        /// this, a leftover timer could click a matching button in a later test.
        /// </summary>
        private static readonly List<System.Windows.Forms.Timer> answers = new List<System.Windows.Forms.Timer>();

        /// <summary>A clean database, first-run settings and the tests' own profile.</summary>
        public static void Reset()
        {
            answers.ForEach(timer => timer.Dispose());
            answers.Clear();
            Environment.SetEnvironmentVariable("REDEMPTION_PROFILE", Path.Combine(Application.StartupPath, "TestProfile.xml"));
            SetConfig("Registered", "0");
            SetConfig("FirstRun", "1");
            SetConfig("LastAnalyzedEmailEntryID", "");
            SetConfig("LastAnalyzedStoreID", "");
            SetConfig("CrashedEmailList", "");
            // Empties all five tables in one batch but keeps the schema, so the form can still
            // write to them.
            Execute("delete from Store; delete from AnalyzeResult; delete from Email; delete from Recipient; delete from Attachment");
            // File.Delete does not throw when the file is absent, so a missing error.log needs no
            // check.
            File.Delete(Path.Combine(Application.StartupPath, "error.log"));
        }

        public static frmAnalyze Open()
        {
            frmAnalyze form = new frmAnalyze();
            form.Show();
            // Tests treat an enabled pnlButton as the form having finished loading. Pump throws
            // after 30 seconds if it never does.
            Pump(() => Get<Panel>(form, "pnlButton").Enabled);
            return form;
        }

        /// <summary>Opens the window and runs an analysis of the named mailboxes to its report.</summary>
        public static frmAnalyze Analyze(params string[] mailboxes)
        {
            frmAnalyze form = Open();
            foreach (ListViewItem item in Get<ListView>(form, "lvMailbox").Items)
            {
                // Every item is set, so mailboxes not named are unticked and names not in the list
                // are ignored.
                item.Checked = mailboxes.Contains(item.Text);
            }
            // Callers read the finished run's rows as soon as this returns, so the run started by
            // the click ends before PerformClick does.
            Get<Button>(form, "btnStart").PerformClick();
            return form;
        }

        public static void Pump(Func<bool> until)
        {
            // DoEvents lets the form's messages and the answer timers run on this thread. The 5 ms
            // sleep keeps the loop from spinning.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!until())
            {
                if (DateTime.Now > end) throw new TimeoutException();
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        public static T Get<T>(object owner, string field)
        {
            // GetField returns null for an unknown name, so a misspelt field fails with a
            // NullReferenceException; a wrong T fails the cast.
            return (T)owner.GetType().GetField(field, Members).GetValue(owner);
        }

        /// <summary>Calls an event handler of the form with no sender.</summary>
        public static void Raise(frmAnalyze form, string handler, EventArgs e)
        {
            // The handler gets null as sender, so only handlers that ignore sender can be raised
            // this way.
            typeof(frmAnalyze).GetMethod(handler, Members).Invoke(form, new object[] { null, e });
        }

        public static string GetConfig(string key)
        {
            XmlDocument config = new XmlDocument();
            config.Load(Application.ExecutablePath + ".config");
            // The key is pasted into the XPath. An unknown key gives a null node and so a
            // NullReferenceException.
            return config.SelectSingleNode("configuration/applicationSettings/EncoreAnalytics.Properties.Settings/setting[@name='" + key + "']/value").InnerText;
        }

        public static void SetConfig(string key, string value)
        {
            XmlDocument config = new XmlDocument();
            config.Load(Application.ExecutablePath + ".config");
            config.SelectSingleNode("configuration/applicationSettings/EncoreAnalytics.Properties.Settings/setting[@name='" + key + "']/value").InnerText = value;
            // Every call loads, edits and saves the whole file, so each setting is on disk before
            // the form next reads it.
            config.Save(Application.ExecutablePath + ".config");
        }

        public static List<object[]> Rows(string sql)
        {
            List<object[]> rows = new List<object[]>();
            // Each call opens and closes its own connection, so none stays open while the form
            // writes.
            using (SQLiteConnection connection = Connect())
            using (SQLiteDataReader reader = new SQLiteCommand(sql, connection).ExecuteReader())
            {
                while (reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    // Values keep their SQLite types, so integer columns come back as long; the
                    // tests compare them with values such as 1L.
                    reader.GetValues(row);
                    rows.Add(row);
                }
            }
            return rows;
        }

        public static void Execute(string sql)
        {
            using (SQLiteConnection connection = Connect())
            {
                new SQLiteCommand(sql, connection).ExecuteNonQuery();
            }
        }

        private static SQLiteConnection Connect()
        {
            // The path is quoted so that a folder name with spaces still parses.
            SQLiteConnection connection = new SQLiteConnection("data source=\"" + Path.Combine(Application.StartupPath, "EA_data.db3") + "\"");
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Waits for the next dialog with the button named, types fileName into it when given, and
        /// clicks the button. Text gets the dialog's text.
        /// </summary>
        public static Dialog Answer(string button, string fileName = null)
        {
            Dialog dialog = new Dialog();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 20 };
            timer.Tick += delegate
            {
                // The list is copied because clicking a button can close a form and change
                // OpenForms during the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Ampersands are removed so that a button captioned &Yes matches "Yes".
                    Button target = Controls(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == button);
                    // frmAnalyze and hidden forms are skipped so that the form's own Cancel or
                    // Start buttons are never clicked.
                    if (form is frmAnalyze || !form.Visible || target == null) continue;
                    // The timer stops before clicking so that a tick during the click's handler
                    // cannot answer a second time.
                    timer.Stop();
                    // The message is gathered from the values of all the dialog's string fields,
                    // joined by newlines.
                    dialog.Text = string.Join("\n", form.GetType().GetFields(Members).Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(form)));
                    // The file-name box is found as the combo box whose text ends in .htm, and its
                    // text is replaced with the given path.
                    if (fileName != null) Controls(form).OfType<ComboBox>().First(c => c.Text.EndsWith(".htm")).Text = fileName;
                    target.PerformClick();
                    dialog.Answered = true;
                    break;
                }
            };
            timer.Start();
            answers.Add(timer);
            return dialog;
        }

        /// <summary>
        /// Walks the control tree depth first, yielding each parent before its children.
        /// </summary>
        private static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Controls(child)) yield return grandChild;
            }
        }

        public class Dialog
        {
            /// <summary>
            /// Written by the timer on the UI thread; tests read it after the call that raised the
            /// dialog has returned.
            /// </summary>
            public string Text = "";
            public bool Answered;
        }
    }
}
