/*
 * Drives the Docs restore tab end to end against a TestDomain. Each test lays out a user's backup
 * folder: a docs tree, a _config folder and the docs SQLite database. It then shows a
 * DocsRestorePage through ShowOnForm, sets the account, loads the docs list, checks items and runs
 * Restore. Results are read back from the test domain's Drive change list or from the log files.
 * ShowOnForm has to come first so the page's workers have a WinForms context to report through.
 * Restore returns only once the button is enabled again, so the assertions after it see a finished
 * restore.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PelveTra.Tests
{
    public class DocsRestoreTests
    {
        [Fact]
        public void RestoreTabUploadsTheCheckedFileAndFolderIntoOnePelveTraRestoreFolder()
        {
            using (var d = new TestDomain())
            {
                UserProfile ann = d.AddUser("ann@example.com", "Ann");
                // A user's backup folder is the backup path plus the normalized account name, and
                // LoadDocs is handed its docs subfolder.
                string userFolder = Path.Combine(d.BackupPath, HelperUtilities.GetNormalizedFolderName(ann.Account));
                string docs = Path.Combine(userFolder, "docs");
                Directory.CreateDirectory(Path.Combine(docs, "Trips"));
                // An empty _config folder sits next to docs in the user's backup folder.
                Directory.CreateDirectory(Path.Combine(userFolder, "_config"));
                File.WriteAllText(Path.Combine(docs, "Plan.docx"), "plan");
                File.WriteAllText(Path.Combine(docs, "Notes.txt"), "notes");
                File.WriteAllText(Path.Combine(Path.Combine(docs, "Trips"), "map.txt"), "map");
                // The backup recorded Plan.docx as a Google document, so it is converted back.
                var db = new SqliteDBForDocs(ann.Account);
                db.CreateSQLiteDBIfNotExist();
                // Only Plan.docx gets a row, typed Document, so the converted MIME type is checked
                // for that file alone.
                db.InsertEntryToDB("doc1", "root", "Plan.docx", DocType.Document, DocStatus.Normal);

                var page = new DocsRestorePage();
                using (Form form = ShowOnForm(page))
                {
                    page.m_selectedUserAccount = ann.Account;
                    // Items are matched by their text, so the top-level entries (Plan.docx,
                    // Notes.txt and the Trips folder) are what the loops below check and uncheck.
                    page.LoadDocs(docs);
                    var list = (ListView)page.Controls.Find("docsListView", true)[0];
                    var restoreBtn = (Button)page.Controls.Find("restoreBtn", true)[0];
                    foreach (ListViewItem item in list.Items)
                    {
                        // Every item but Notes.txt is checked, so the first restore uploads
                        // Plan.docx and the Trips folder.
                        item.Checked = item.Text != "Notes.txt";
                    }
                    Restore(restoreBtn);

                    // A second restore puts Notes.txt into the same PelveTraRestore folder.
                    foreach (ListViewItem item in list.Items)
                    {
                        // Only Notes.txt is checked now. The second run must reuse the
                        // PelveTraRestore folder made by the first, or ToDictionary below throws
                        // on the duplicate title.
                        item.Checked = item.Text == "Notes.txt";
                    }
                    Restore(restoreBtn);
                }

                // Reads up to 100 change entries and keys the files by title, so any title
                // uploaded twice makes ToDictionary throw.
                var files = new DocsAPI(ann).GetChangeEntries(null, 100).Items.Select(c => c.File).ToDictionary(f => f.Title);
                string restoreId = files["PelveTraRestore"].Id;
                // The restore folder is made directly under the Drive root.
                Assert.True(files["PelveTraRestore"].Parents.Single().IsRoot);
                Assert.Equal("application/vnd.google-apps.document", files["Plan.docx"].MimeType);
                // Checked files and folders from both runs land directly in the one restore
                // folder.
                Assert.All(new[] { "Plan.docx", "Trips", "Notes.txt" }, title => Assert.Equal(restoreId, files[title].Parents.Single().Id));
                // A restored folder keeps its inside: map.txt sits under the uploaded Trips, not
                // under the restore folder.
                Assert.Equal(files["Trips"].Id, files["map.txt"].Parents.Single().Id);
            }
        }

        [Fact]
        public void RestoreTabLogsAFailedUploadAsFailed()
        {
            using (var d = new TestDomain())
            {
                UserProfile carl = d.AddUser("carl@example.com", "Carl");
                string userFolder = Path.Combine(d.BackupPath, HelperUtilities.GetNormalizedFolderName(carl.Account));
                string docs = Path.Combine(userFolder, "docs");
                Directory.CreateDirectory(docs);
                Directory.CreateDirectory(Path.Combine(userFolder, "_config"));
                File.WriteAllText(Path.Combine(docs, "notes.txt"), "notes");
                // The database exists but has no rows, so notes.txt has no recorded document type.
                new SqliteDBForDocs(carl.Account).CreateSQLiteDBIfNotExist();
                // Carl is removed from the domain after his backup, so he can't sign in.
                File.Delete(Path.Combine(d.UserFolder(carl.Account), "user.json"));

                var page = new DocsRestorePage();
                using (Form form = ShowOnForm(page))
                {
                    page.m_selectedUserAccount = carl.Account;
                    page.LoadDocs(docs);
                    ((ListView)page.Controls.Find("docsListView", true)[0]).Items[0].Checked = true;
                    Restore((Button)page.Controls.Find("restoreBtn", true)[0]);
                }

                // The log entry is the full local path, three spaces, then "failed."; Restore
                // still returns because the button is enabled again after the failure.
                Assert.Contains(Path.Combine(docs, "notes.txt") + "   failed.", File.ReadAllText(Path.Combine(GlobalVars.LogFolder, "restore.log")));
            }
        }

        [Fact]
        public void RestoreTabReportsAFolderRenamedSinceItWasListed()
        {
            using (var d = new TestDomain())
            {
                UserProfile ann = d.AddUser("ann@example.com", "Ann");
                string userFolder = Path.Combine(d.BackupPath, HelperUtilities.GetNormalizedFolderName(ann.Account));
                string docs = Path.Combine(userFolder, "docs");
                Directory.CreateDirectory(Path.Combine(docs, "Trips"));
                Directory.CreateDirectory(Path.Combine(userFolder, "_config"));
                // Only the Trips folder exists, so it is Items[0].
                new SqliteDBForDocs(ann.Account).CreateSQLiteDBIfNotExist();

                var page = new DocsRestorePage();
                using (Form form = ShowOnForm(page))
                {
                    page.m_selectedUserAccount = ann.Account;
                    page.LoadDocs(docs);
                    // A backup renames Trips after it is listed, as Trips was renamed on Drive.
                    Directory.Move(Path.Combine(docs, "Trips"), Path.Combine(docs, "Travel"));
                    ((ListView)page.Controls.Find("docsListView", true)[0]).Items[0].Checked = true;
                    // The listed item still points at the old Trips path, which no longer exists
                    // on disk.
                    Restore((Button)page.Controls.Find("restoreBtn", true)[0]);
                }

                // The error log must name the path as it was listed, not the new one.
                Assert.Contains(Path.Combine(docs, "Trips"), File.ReadAllText(GlobalVars.ErrorLogFilePath));
            }
        }

        /// <summary>
        /// Shows a restore page on a tab of a new form, as RestoreForm hosts it, with the WinForms
        /// context that its workers report through.
        /// </summary>
        internal static Form ShowOnForm(TabPage page)
        {
            // The context is set on the test thread, so callbacks the page posts through it run
            // when Restore pumps messages here.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var form = new Form();
            var tabs = new TabControl();
            // The page is placed on a TabControl on a form, and Show creates the window handles of
            // the form and its controls.
            tabs.TabPages.Add(page);
            form.Controls.Add(tabs);
            form.Show();
            // The caller disposes the form, as the tests do with using.
            return form;
        }

        /// <summary>
        /// Clicks a restore page's Restore and pumps messages until the restore has finished
        /// (Restore is enabled again). The message form is modal and stays open after an error,
        /// so it is closed once it says the restore finished: while it is open, Mono reports the
        /// page's Restore as disabled.
        /// </summary>
        internal static void Restore(Button restoreBtn)
        {
            // The click must disable Restore straight away, before any message is pumped; the
            // assert checks the restore really started.
            restoreBtn.PerformClick();
            Assert.False(restoreBtn.Enabled);
            // The one-minute deadline caps both the wait loop and how long a message form may stay
            // open.
            DateTime deadline = DateTime.Now.AddMinutes(1);
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToList copies the open forms first, because closing one changes
                    // Application.OpenForms while it is being enumerated.
                    foreach (Form f in Application.OpenForms.OfType<RestoreMsgForm>().ToList())
                    {
                        // A message form is closed once Restore is enabled again, once the
                        // deadline has passed, or once its label starts with "Restore finished";
                        // until then the timer leaves it open.
                        if (restoreBtn.Enabled || DateTime.Now > deadline || f.Controls.Find("msgLabel", true)[0].Text.StartsWith("Restore finished"))
                        {
                            f.Close();
                        }
                    }
                };
                timer.Start();
                // DoEvents every 10 ms lets worker callbacks and the 50 ms timer ticks run on this
                // thread.
                while (!restoreBtn.Enabled && DateTime.Now < deadline)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
            }
            // If the deadline passed before Restore was enabled again, the test fails here.
            Assert.True(restoreBtn.Enabled);
        }
    }
}
