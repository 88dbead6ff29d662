/*
 * Tests the per-account mail database: paging and searching messages newest first, counting by
 * mailbox and keyword, keeping the last uid per mailbox, and mapping mailbox names to folder-safe
 * names and back. AnnDB registers the user, creates the backup-side _config folder and the
 * database. Row fixes the date and derives each file path from the uid.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace PelveTra.Tests
{
    public class SqliteDBForMailTests
    {
        /// <summary>
        /// Ann's mail2.sdb, its _config folder made as BackupForm makes it.
        /// </summary>
        private static SqliteDBForMail AnnDB(TestDomain d)
        {
            d.AddUser("ann@example.com", "Ann");
            Directory.CreateDirectory(Path.Combine(Path.Combine(d.BackupPath, HelperUtilities.GetNormalizedFolderName("ann@example.com")), "_config"));
            var db = new SqliteDBForMail("ann@example.com");
            db.CreateSQLiteDBIfNotExist();
            return db;
        }

        private static MailMsgDBRecord Row(int uid, string mailbox, string from, string to, string subject)
        {
            // The same date on every row leaves the uid as the only thing that differs in the
            // newest-first order.
            return new MailMsgDBRecord { Uid = uid, From = from, To = to, Subject = subject, Date = "2024-05-06 10:00", Mailbox = mailbox, RelativeFilePath = uid + ".eml" };
        }

        [Fact]
        public void MailsComeNewestFirstAndSearchAndCountMatchSubjectSenderAndReceivers()
        {
            using (var d = new TestDomain())
            {
                SqliteDBForMail db = AnnDB(d);
                // Inbox holds uids 1 to 7, Work holds 8, and the All Mail folder holds 9.
                db.InsertMailMsgToDB(Enumerable.Range(1, 5).Select(uid => Row(uid, "Inbox", "Bob", "Ann", "Note " + uid))
                    .Concat(new[]
                    {
                        Row(6, "Inbox", "Carol", "Ann", "Budget"),
                        Row(7, "Inbox", "Bob", "Ann, Carol", "Lunch"),
                        Row(8, "Work", "Dave", "Ann", "Budget plan"),
                        Row(9, "[Gmail]/All Mail", "Carol", "Ann", "Trip")
                    }).ToList());

                // The second argument skips and the third limits: newest first is 7, 6, 5, 4, 3…;
                // skipping 2 leaves 5, 4, 3.
                Assert.Equal(new[] { 5, 4, 3 }, db.GetMails("Inbox", 2, 3).Select(m => m.Uid));
                // Skipping 5 leaves only 2 and 1, fewer than the limit of 10.
                Assert.Equal(new[] { 2, 1 }, db.GetMails("Inbox", 5, 10).Select(m => m.Uid));
                // Carol as sender (6) and among the receivers (7); with no mailbox name, in every mailbox.
                Assert.Equal(new[] { 7, 6 }, db.SearchMails("Carol", "Inbox", 0, 10).Select(m => m.Uid));
                // With an empty mailbox the search covers 9, 7 and 6, and the limit of 2 keeps the
                // newest two.
                Assert.Equal(new[] { 9, 7 }, db.SearchMails("Carol", "", 0, 2).Select(m => m.Uid));
                // A null mailbox also searches everywhere. "Budget plan" matches too, so the
                // keyword is matched within the subject, not against all of it.
                Assert.Equal(new[] { 8, 6 }, db.SearchMails("Budget", null, 0, 10).Select(m => m.Uid));
                // Note matches 5 to 1; skipping 2 and taking 1 gives uid 3.
                Assert.Equal(new[] { 3 }, db.SearchMails("Note", "Inbox", 2, 1).Select(m => m.Uid));

                Assert.Equal(7, db.GetCountNumOfMails("Inbox"));
                Assert.Equal(2, db.GetCountNumOfMails("Inbox", "Carol"));
                // With no mailbox name only All Mail is counted.
                Assert.Equal(1, db.GetCountNumOfMails(""));
                // Counting with no mailbox name covers only All Mail, unlike searching, so Carol
                // is found only in uid 9.
                Assert.Equal(1, db.GetCountNumOfMails(null, "Carol"));
                Assert.Equal(0, db.GetCountNumOfMails("", "Budget"));
            }
        }

        [Fact]
        public void LastUidIsNeverLoweredToZeroAndFolderNamesMapBothWays()
        {
            using (var d = new TestDomain())
            {
                SqliteDBForMail db = AnnDB(d);
                string mail = Path.Combine(d.UserFolder("ann@example.com"), "mail");
                // These cloud-side folders make the API list a nested mailbox and the bracketed
                // parent folder.
                Directory.CreateDirectory(Path.Combine(Path.Combine(mail, "Work"), "Projects"));
                Directory.CreateDirectory(Path.Combine(mail, "[Gmail]"));
                var api = new MailRestoreAPI("ann@example.com");
                Assert.True(api.Authenticate());
                foreach (Limilabs.Client.IMAP.FolderInfo folder in api.GetAllFolders())
                {
                    db.InsertMailBoxToDBIfNotExist(folder);
                }

                db.SaveLastUID("Work/Projects", 7);
                db.SaveLastUID("Work/Projects", 0);
                db.SaveLastUID("Work/Projects", -1);
                // Neither 0 nor −1 replaces the saved 7.
                Assert.Equal(7, db.GetLastUID("Work/Projects"));
                // A mailbox with nothing saved, or one that is not in the database at all, reads
                // as 0.
                Assert.Equal(0, db.GetLastUID("Work"));
                Assert.Equal(0, db.GetLastUID("Unknown"));

                // The slash in the mailbox name becomes an underscore in its folder name, and the
                // reverse lookup restores it.
                Assert.Equal("Work_Projects", db.GetPathNameFromFullName("Work/Projects"));
                Assert.Equal("Work/Projects", db.GetFullNameFromPathName("Work_Projects"));
                // The bare [Gmail] parent gets no row.
                Assert.Null(db.GetPathNameFromFullName("[Gmail]"));
                // An unknown folder name maps back to null rather than to a guessed mailbox name.
                Assert.Null(db.GetFullNameFromPathName("Unknown"));
            }
        }
    }
}
