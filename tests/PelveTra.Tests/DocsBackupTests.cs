/*
 * Checks drive backup against metadata and content files written per file id into the user's cloud
 * drive folder. Each test makes the user's _config backup folder, adds files and runs one or two
 * backups. It then reads the local docs tree and the docs SQLite record of each document's type.
 * Files are added in the order their changes are expected, and only the first test writes a
 * config, deleting it after the backup.
 */
using System.IO;
using Xunit;

namespace PelveTra.Tests
{
    public class DocsBackupTests
    {
        /// <summary>
        /// A file in Ann's stand-in drive: its metadata (without a change id, so it is a new
        /// change) and its content.
        /// </summary>
        private static void AddDriveFile(TestDomain d, string id, string json, string content = null)
        {
            // A later call with the same id overwrites both files, which is how the rename test
            // makes a new change.
            string drive = Path.Combine(d.UserFolder("ann@example.com"), "drive");
            Directory.CreateDirectory(drive);
            File.WriteAllText(Path.Combine(drive, id + ".json"), json);
            // Folders are added with no content file.
            if (content != null)
            {
                File.WriteAllText(Path.Combine(drive, id + ".content"), content);
            }
        }

        /// <summary>
        /// Ann with her _config backup folder made, as BackupForm does before a backup.
        /// </summary>
        private static UserProfile AddAnn(TestDomain d)
        {
            UserProfile ann = d.AddUser("ann@example.com", "Ann");
            Directory.CreateDirectory(Path.Combine(Path.Combine(d.BackupPath, HelperUtilities.GetNormalizedFolderName(ann.Account)), "_config"));
            return ann;
        }

        private static string DocsFolder(TestDomain d, UserProfile ann)
        {
            return Path.Combine(Path.Combine(d.BackupPath, HelperUtilities.GetNormalizedFolderName(ann.Account)), "docs");
        }

        [Fact]
        public void BackupWritesTheDocsTreeAndRecordsTheGoogleDocument()
        {
            using (var d = new TestDomain())
            {
                UserProfile ann = AddAnn(d);
                // The file is written before its folder, so its change comes first.
                AddDriveFile(d, "p1", "{'title':'notes.txt','mimeType':'text/plain','parents':['f1']}", "notes");
                AddDriveFile(d, "f1", "{'title':'Projects','mimeType':'application/vnd.google-apps.folder'}");
                AddDriveFile(d, "d1", "{'title':'Plan','mimeType':'application/vnd.google-apps.document'}", "plan docx");
                // Owned by another account, shared and with no parents; with backupSharedFiles set
                // it is expected under SharedWithMe.
                AddDriveFile(d, "s1", "{'title':'menu.txt','mimeType':'text/plain','owners':['bob@example.com'],'shared':true,'parents':[]}", "menu");
                string configFile = Path.Combine(AppConfigManagement.ConfigFolder, "config.json");
                // The finally block removes the config even if the backup throws, so other tests
                // run without backupSharedFiles.
                try
                {
                    AppConfigManagement.SaveConfig(new ConfigJsonStruct { backupSharedFiles = 1 });
                    new DocsBackup(ann).DoBackup(null);
                }
                finally
                {
                    File.Delete(configFile);
                }

                string docs = DocsFolder(d, ann);
                // The file lands inside its folder's local path even though its change came before
                // the folder's.
                Assert.Equal("notes", File.ReadAllText(Path.Combine(Path.Combine(docs, "Projects"), "notes.txt")));
                // The document's content is saved under its title with a .docx extension.
                Assert.Equal("plan docx", File.ReadAllText(Path.Combine(docs, "Plan.docx")));
                Assert.Equal("menu", File.ReadAllText(Path.Combine(Path.Combine(docs, "SharedWithMe"), "menu.txt")));
                // The database maps the local path back to the document type for that account.
                Assert.Equal(DocType.Document, new SqliteDBForDocs(ann.Account).GetDocsTypeOfLocalFile(Path.Combine(docs, "Plan.docx"), ann.Account));
            }
        }

        [Fact]
        public void NextRunRenamesTheLocalCopyAndFetchesNothingElse()
        {
            using (var d = new TestDomain())
            {
                UserProfile ann = AddAnn(d);
                AddDriveFile(d, "d1", "{'title':'Plan','mimeType':'application/vnd.google-apps.document'}", "plan docx");
                AddDriveFile(d, "p1", "{'title':'notes.txt','mimeType':'text/plain'}", "notes");
                new DocsBackup(ann).DoBackup(null);

                // The document is renamed (a new change); both contents change with no change, so
                // neither may be fetched again.
                AddDriveFile(d, "d1", "{'title':'Plan 2024','mimeType':'application/vnd.google-apps.document'}", "plan v2");
                File.WriteAllText(Path.Combine(Path.Combine(d.UserFolder(ann.Account), "drive"), "p1.content"), "notes v2");
                new DocsBackup(ann).DoBackup(null);

                string docs = DocsFolder(d, ann);
                // The old local name is gone and the new one holds the first run's content, so the
                // file was renamed, not downloaded again.
                Assert.False(File.Exists(Path.Combine(docs, "Plan.docx")));
                Assert.Equal("plan docx", File.ReadAllText(Path.Combine(docs, "Plan 2024.docx")));
                Assert.Equal("notes", File.ReadAllText(Path.Combine(docs, "notes.txt")));
                // The type record follows the rename.
                Assert.Equal(DocType.Document, new SqliteDBForDocs(ann.Account).GetDocsTypeOfLocalFile(Path.Combine(docs, "Plan 2024.docx"), ann.Account));
            }
        }

        [Fact]
        public void FilesSharedWithTheUserAreLeftOutUnlessConfigured()
        {
            using (var d = new TestDomain())
            {
                UserProfile ann = AddAnn(d);
                AddDriveFile(d, "p1", "{'title':'notes.txt','mimeType':'text/plain'}", "notes");
                AddDriveFile(d, "s1", "{'title':'menu.txt','mimeType':'text/plain','owners':['bob@example.com'],'shared':true,'parents':[]}", "menu");

                // No config is saved here, so backupSharedFiles is unset; this relies on the first
                // test deleting its config.
                new DocsBackup(ann).DoBackup(null);

                string docs = DocsFolder(d, ann);
                Assert.True(File.Exists(Path.Combine(docs, "notes.txt")));
                // No SharedWithMe folder is made at all when shared files are left out.
                Assert.False(Directory.Exists(Path.Combine(docs, "SharedWithMe")));
            }
        }
    }
}
