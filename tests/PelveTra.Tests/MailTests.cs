/*
 * Tests mail backup and restore against a TestDomain's mail store, where each message is an .eml
 * file named by its UID inside a folder under the user's mail folder. AddMail seeds those files,
 * and Backup makes the _config folder and runs MailBackup for the user. The tests then read the
 * SQLite mail rows, the backup's .eml files under MailFolder, or the domain's folders after
 * MailRestoreAPI uploads. Where a test deletes a backed-up .eml before a second Backup, a file
 * that reappears means the message was fetched again. The last test drives MailRestorePage through
 * the DocsRestoreTests helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PelveTra.Tests
{
    public class MailTests
    {
        [Fact]
        public void BackupSavesInboxLabelAndSentMailWithTheirRows()
        {
            using (var d = new TestDomain())
            {
                UserProfile ann = d.AddUser("ann@example.com", "Ann");
                // Each folder starts its UIDs at 1, so the same UID in different folders names
                // different messages.
                AddMail(d, "Inbox", 1, "Bob <bob@example.com>", "Hello");
                AddMail(d, "Projects", 1, "Carol <carol@example.com>", "Plan");
                // For sent mail the user is the sender and the recipient is passed as To.
                AddMail(d, "[Gmail]/Sent Mail", 1, "Ann <ann@example.com>", "Reply", "Dave <dave@example.com>");

                Backup(d, ann);

                var db = new SqliteDBForMail(ann.Account);
                Assert.Equal("Bob <bob@example.com>", db.GetMails("Inbox", 0, 50).Single().From);
                Assert.Equal("Plan", db.GetMails("Projects", 0, 50).Single().Subject);
                MailEntity sent = db.GetMails("[Gmail]/Sent Mail", 0, 50).Single();
                Assert.Equal("Dave <dave@example.com>", sent.To);
                // The backup file name of a sent mail carries the recipient's display name.
                Assert.Contains("Dave", Path.GetFileName(sent.LocalPath));
                // A Gmail system folder is stored under a path name without its [Gmail] parent,
                // and the database maps that name back to the full one.
                Assert.Equal("[Gmail]/Sent Mail", db.GetFullNameFromPathName("Sent Mail"));
                // LocalPath is relative to the user's backup mail folder.
                Assert.True(File.Exists(Path.Combine(MailFolder(d, ann), sent.LocalPath)));
                // One .eml per message, three in all, spread over the folder subdirectories.
                Assert.Equal(3, Directory.GetFiles(MailFolder(d, ann), "*.eml", SearchOption.AllDirectories).Length);
            }
        }

        [Fact]
        public void SecondRunFetchesOnlyTheNewMessage()
        {
            using (var d = new TestDomain())
            {
                UserProfile ann = d.AddUser("ann@example.com", "Ann");
                AddMail(d, "Inbox", 1, "Bob <bob@example.com>", "First");
                Backup(d, ann);
                // Fetched again, the first message would come back.
                File.Delete(Path.Combine(MailFolder(d, ann), new SqliteDBForMail(ann.Account).GetMails("Inbox", 0, 50).Single().LocalPath));
                // The new message gets UID 2, above the first one's.
                AddMail(d, "Inbox", 2, "Bob <bob@example.com>", "Second");

                Backup(d, ann);

                // The second run adds a row and keeps the first, and GetMails lists the second
                // message first.
                Assert.Equal(new[] { "Second", "First" }, new SqliteDBForMail(ann.Account).GetMails("Inbox", 0, 50).Select(m => m.Subject));
                // Only the new message's file exists, so the first message was not downloaded
                // again.
                Assert.Single(Directory.GetFiles(MailFolder(d, ann), "*.eml", SearchOption.AllDirectories));
            }
        }

        [Fact]
        public void ConfigurationLeavesOutTrashButNotSpam()
        {
            using (var d = new TestDomain())
            {
                UserProfile ann = d.AddUser("ann@example.com", "Ann");
                AddMail(d, "[Gmail]/Spam", 1, "Spammer <spam@example.org>", "Offer");
                AddMail(d, "[Gmail]/Trash", 1, "Bob <bob@example.com>", "Old");
                string configFile = Path.Combine(AppConfigManagement.ConfigFolder, "config.json");
                try
                {
                    // Spam on, trash off; the config file is saved for Backup to read, and the
                    // finally block removes it so it does not outlive this test.
                    AppConfigManagement.SaveConfig(new ConfigJsonStruct { backupSpamMail = 1, backupTrashMail = 0 });
                    Backup(d, ann);
                }
                finally
                {
                    // Runs even if Backup throws.
                    File.Delete(configFile);
                }

                var db = new SqliteDBForMail(ann.Account);
                Assert.Single(db.GetMails("[Gmail]/Spam", 0, 50));
                Assert.Empty(db.GetMails("[Gmail]/Trash", 0, 50));
            }
        }

        [Fact]
        public void RestorePutsMailsBackInTheirFoldersOrInboxLabelledPelveTraRestore()
        {
            using (var d = new TestDomain())
            {
                UserProfile ann = d.AddUser("ann@example.com", "Ann");
                AddMail(d, "[Gmail]/Sent Mail", 1, "Ann <ann@example.com>", "Reply", "Dave <dave@example.com>");
                AddMail(d, "Projects", 1, "Carol <carol@example.com>", "Plan");
                Backup(d, ann);
                string cloudMail = Path.Combine(d.UserFolder(ann.Account), "mail");
                // Projects no longer exists in the domain's mail and an empty Inbox is there
                // instead, so the Projects mail has no folder of its own to return to.
                Directory.Delete(Path.Combine(cloudMail, "Projects"), true);
                Directory.CreateDirectory(Path.Combine(cloudMail, "Inbox"));

                // As MailRestorePage: the rows' paths under the user's mail folder, one sign-in.
                var db = new SqliteDBForMail(ann.Account);
                var api = new MailRestoreAPI(ann.Account);
                Assert.True(api.Authenticate());
                // Sent mail is restored first, then Projects, and every RestoreMail call must
                // return true.
                foreach (MailEntity mail in db.GetMails("[Gmail]/Sent Mail", 0, 50).Concat(db.GetMails("Projects", 0, 50)))
                {
                    // The row's LocalPath is joined to the backup mail folder to find the .eml to
                    // upload.
                    Assert.True(api.RestoreMail(Path.Combine(MailFolder(d, ann), mail.LocalPath)));
                }

                // Sent Mail still holds its original and now also the restored copy, hence Reply
                // twice.
                Assert.Equal(new[] { "Reply", "Reply" }, Subjects(Path.Combine(cloudMail, "[Gmail]", "Sent Mail")));
                // With Projects gone, its mail goes to Inbox.
                Assert.Equal(new[] { "Plan" }, Subjects(Path.Combine(cloudMail, "Inbox")));
                // Every restored mail is also put in PelveTraRestore, whichever folder it went to;
                // Subjects sorts, so the order is fixed.
                Assert.Equal(new[] { "Plan", "Reply" }, Subjects(Path.Combine(cloudMail, "PelveTraRestore")));
            }
        }

        [Fact]
        public void SecondRunOfAFolderWithAUidValidityAboveInt32FetchesNothingAgain()
        {
            using (var d = new TestDomain())
            {
                UserProfile ann = d.AddUser("ann@example.com", "Ann");
                AddMail(d, "Inbox", 1, "Bob <bob@example.com>", "First");
                // Gives the Inbox a UID validity of 3000000000, above Int32.MaxValue (2147483647),
                // and a next UID of 2.
                File.WriteAllText(Path.Combine(Path.Combine(Path.Combine(d.UserFolder(ann.Account), "mail"), "Inbox"), "folder.json"),
                    "{\"uidValidity\":3000000000,\"uidNext\":2}");
                Backup(d, ann);
                // Fetched again, the message would come back.
                File.Delete(Path.Combine(MailFolder(d, ann), new SqliteDBForMail(ann.Account).GetMails("Inbox", 0, 50).Single().LocalPath));

                // If this run took the folder's UID validity as changed, it would fetch the
                // message again and write a new .eml.
                Backup(d, ann);

                Assert.Empty(Directory.GetFiles(MailFolder(d, ann), "*.eml", SearchOption.AllDirectories));
            }
        }

        [Fact]
        public void RestoreTabOfAUserWhoCantSignInEndsAsAFailedRestore()
        {
            using (var d = new TestDomain())
            {
                UserProfile ann = d.AddUser("ann@example.com", "Ann");
                AddMail(d, "Inbox", 1, "Bob <bob@example.com>", "Hello");
                Backup(d, ann);

                var page = new MailRestorePage();
                using (Form form = DocsRestoreTests.ShowOnForm(page))
                {
                    // The Inbox is selected only once ShowFolders has waited for the folder list
                    // to load.
                    var folders = ShowFolders(page, ann.Account);
                    // Selecting Inbox fills mailsListView, whose one message is then checked.
                    folders.SelectedItem = "Inbox";
                    ((ListView)page.Controls.Find("mailsListView", true)[0]).Items[0].Checked = true;
                    // Ann is removed from the domain after her backup, so she can't sign in.
                    File.Delete(Path.Combine(d.UserFolder(ann.Account), "user.json"));
                    // Recording the error log's length first means only the text written by this
                    // restore is searched below.
                    long errorLogLength = new FileInfo(GlobalVars.ErrorLogFilePath).Length;

                    DocsRestoreTests.Restore((Button)page.Controls.Find("restoreBtn", true)[0]);

                    // The message form is kept with the log link, not disposed as after a success.
                    Assert.NotNull(typeof(MailRestorePage).GetField("m_msgForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page));
                    Assert.Contains("Restoring mail failed.  Error message: invalid_grant",
                        File.ReadAllText(GlobalVars.ErrorLogFilePath).Substring((int)errorLogLength));
                }
            }
        }

        /// <summary>
        /// Opens the page for the account and pumps messages until the folder list is no longer
        /// being fetched.
        /// </summary>
        private static ListBox ShowFolders(MailRestorePage page, string account)
        {
            // The folder list is fetched in the background after this call, hence the loop below.
            page.InitializeMailPage(account);
            var folders = (ListBox)page.Controls.Find("mailBoxListBox", true)[0];
            DateTime deadline = DateTime.Now.AddSeconds(10);
            // While fetching, the list is empty or holds the "Getting mail folders..."
            // placeholder; the wait gives up after 10 seconds.
            while ((folders.Items.Count == 0 || folders.Items.Contains("Getting mail folders...")) && DateTime.Now < deadline)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // One more pump lets callbacks posted after the last folder arrived run too.
            Application.DoEvents();
            return folders;
        }

        private static void AddMail(TestDomain d, string folder, int uid, string from, string subject, string to = "Ann <ann@example.com>")
        {
            // The folder is always that of the one user the mail tests add, whatever the caller; a
            // name such as "[Gmail]/Sent Mail" becomes nested directories.
            string dir = Path.Combine(Path.Combine(d.UserFolder("ann@example.com"), "mail"), folder);
            Directory.CreateDirectory(dir);
            // The headers end with a blank line before a one-line body, and the file is named by
            // its UID, e.g. "2.eml".
            File.WriteAllText(Path.Combine(dir, uid + ".eml"), "From: " + from + "\r\nTo: " + to + "\r\nSubject: " + subject +
                "\r\nDate: Mon, 6 May 2024 10:00:00 +0000\r\n\r\nHello\r\n");
        }

        private static void Backup(TestDomain d, UserProfile up)
        {
            // BackupForm makes the _config folder before it runs the backups.
            Directory.CreateDirectory(Path.Combine(Path.Combine(d.BackupPath, HelperUtilities.GetNormalizedFolderName(up.Account)), "_config"));
            new MailBackup(up).DoBackup(null);
        }

        private static string MailFolder(TestDomain d, UserProfile up)
        {
            // This is the backup mail folder that each row's LocalPath is relative to.
            return Path.Combine(Path.Combine(d.BackupPath, HelperUtilities.GetNormalizedFolderName(up.Account)), "mail");
        }

        private static IEnumerable<string> Subjects(string folder)
        {
            // Takes each file's first Subject line, drops the 9 characters of "Subject: ", and
            // sorts the results so the asserts don't depend on file order.
            return Directory.GetFiles(folder, "*.eml").Select(f => File.ReadAllLines(f).First(l => l.StartsWith("Subject: ")).Substring(9)).OrderBy(s => s);
        }
    }
}
