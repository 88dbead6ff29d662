/*
 * Tests the per-account docs database. The first test builds local paths from parent relations.
 * The second maps a file on disk back to its stored document type. The third converts an old
 * database into the new one. AnnDB creates the backup-side _config folder before opening the
 * database. LocalFile writes a file under the account's docs folder so type lookups have something
 * real on disk. Entries go in through InsertEntryToDB as (id, parent id, local name, type, status)
 * rows, and several ids are given more than one parent to exercise the ambiguous cases.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Xunit;

namespace PelveTra.Tests
{
    public class SqliteDBForDocsTests
    {
        private const string Account = "ann@example.com";

        /// <summary>
        /// The backup folder for the account is named by the normalized account name; both _config
        /// and docs sit inside it.
        /// </summary>
        private static string UserFolder(TestDomain d)
        {
            return Path.Combine(d.BackupPath, HelperUtilities.GetNormalizedFolderName(Account));
        }

        /// <summary>
        /// Ann's docs2.sdb, its _config folder made as BackupForm makes it.
        /// </summary>
        private static SqliteDBForDocs AnnDB(TestDomain d)
        {
            Directory.CreateDirectory(Path.Combine(UserFolder(d), "_config"));
            var db = new SqliteDBForDocs(Account);
            db.CreateSQLiteDBIfNotExist();
            return db;
        }

        /// <summary>
        /// A file made on disk in Ann's docs folder at the given parts; its path.
        /// </summary>
        private static string LocalFile(TestDomain d, params string[] parts)
        {
            // Nested parts are joined first, so ("Trips", "2024", "plan.txt") becomes
            // docs\Trips\2024\plan.txt.
            string path = Path.Combine(Path.Combine(UserFolder(d), "docs"), Path.Combine(parts));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "x");
            return path;
        }

        [Fact]
        public void LocalPathsFollowEveryParentUpToRootOrSharedWithMe()
        {
            using (var d = new TestDomain())
            {
                SqliteDBForDocs db = AnnDB(d);
                db.InsertEntryToDB("t", "root", "Trips", DocType.Folder, DocStatus.Normal);
                db.InsertEntryToDB("y", "t", "2024", DocType.Folder, DocStatus.Normal);
                db.InsertEntryToDB("s", "SharedWithMe", "Shared", DocType.Folder, DocStatus.Normal);
                // Entry "m" gets three relations with known parents, plus one more below whose
                // parent was never inserted.
                db.InsertEntryToDB("m", "y", "map.txt", DocType.File, DocStatus.Normal);
                db.InsertEntryToDB("m", "s", "map copy.txt", DocType.File, DocStatus.Normal);
                db.InsertEntryToDB("m", "root", "map.txt", DocType.File, DocStatus.Normal);
                // A parent with no relation of its own adds no path.
                db.InsertEntryToDB("m", "gone", "lost.txt", DocType.File, DocStatus.Normal);

                // The orphan relation is counted here even though it yields no path.
                Assert.Equal(4, db.GetEntryRelations("m").Count);
                // Each path walks up the parents. "root" adds no segment, while "SharedWithMe"
                // adds its own name and stops the walk. The ordinal sort makes the comparison
                // independent of the order the paths come back in.
                Assert.Equal(new[] { @"SharedWithMe\Shared\map copy.txt", @"Trips\2024\map.txt", "map.txt" },
                    db.GetLocalPathsForOneEntry("m").OrderBy(p => p, StringComparer.Ordinal));
                Assert.Equal(new[] { @"SharedWithMe\Shared\map copy.txt" }, db.GetAllLocalPathsForOneRelation("m", "s"));
                // "m" has no relation whose parent is "t"; its 2024 copy hangs under "y". So no
                // path is returned.
                Assert.Empty(db.GetAllLocalPathsForOneRelation("m", "t"));
                // The root itself yields one empty path, and the shared root yields its own name.
                Assert.Equal(new[] { "" }, db.GetLocalPathsForOneEntry("root"));
                Assert.Equal(new[] { "SharedWithMe" }, db.GetLocalPathsForOneEntry("SharedWithMe"));
            }
        }

        [Fact]
        public void ALocalFileIsMatchedInRootByNameAndElsewhereByFolderWalkWhenTheNameIsAmbiguous()
        {
            using (var d = new TestDomain())
            {
                SqliteDBForDocs db = AnnDB(d);
                // Each entry its own type, so the type tells which one was matched.
                db.InsertEntryToDB("a1", "root", "a.txt", DocType.Document, DocStatus.Normal);
                db.InsertEntryToDB("a2", "root", "a.txt", DocType.Spreadsheet, DocStatus.Normal);
                db.InsertEntryToDB("c0", "root", "c.txt", DocType.Invalid, DocStatus.Normal);
                db.InsertEntryToDB("c1", "root", "c.txt", DocType.Presentation, DocStatus.Normal);
                db.InsertEntryToDB("t", "root", "Trips", DocType.Folder, DocStatus.Normal);
                db.InsertEntryToDB("y", "t", "2024", DocType.Folder, DocStatus.Normal);
                db.InsertEntryToDB("w", "root", "Work", DocType.Folder, DocStatus.Normal);
                db.InsertEntryToDB("p1", "y", "plan.txt", DocType.Drawing, DocStatus.Normal);
                db.InsertEntryToDB("p2", "t", "plan.txt", DocType.Spreadsheet, DocStatus.Normal);
                db.InsertEntryToDB("p3", "w", "plan.txt", DocType.Document, DocStatus.Normal);
                db.InsertEntryToDB("m", "w", "map.txt", DocType.File, DocStatus.Normal);

                // a.txt is held twice in root by two entries of ordinary types, and no match
                // results.
                Assert.Equal(DocType.Invalid, db.GetDocsTypeOfLocalFile(LocalFile(d, "a.txt"), Account));
                // c.txt is also held twice, but one of its two rows has type Invalid, and the
                // expected result is the other row's type.
                Assert.Equal(DocType.Presentation, db.GetDocsTypeOfLocalFile(LocalFile(d, "c.txt"), Account));
                // plan.txt exists under three folders, so the folder names on disk decide:
                // Trips\2024 leads to p1, Trips to p2 and Work to p3.
                Assert.Equal(DocType.Drawing, db.GetDocsTypeOfLocalFile(LocalFile(d, "Trips", "2024", "plan.txt"), Account));
                Assert.Equal(DocType.Spreadsheet, db.GetDocsTypeOfLocalFile(LocalFile(d, "Trips", "plan.txt"), Account));
                Assert.Equal(DocType.Document, db.GetDocsTypeOfLocalFile(LocalFile(d, "Work", "plan.txt"), Account));
                // No folder named Home exists in the database, so the walk finds no match.
                Assert.Equal(DocType.Invalid, db.GetDocsTypeOfLocalFile(LocalFile(d, "Home", "plan.txt"), Account));
                // A name held once is taken wherever the file now sits.
                Assert.Equal(DocType.File, db.GetDocsTypeOfLocalFile(LocalFile(d, "Trips", "map.txt"), Account));
                // This file is never written to disk and no entry is named gone.txt.
                Assert.Equal(DocType.Invalid, db.GetDocsTypeOfLocalFile(Path.Combine(Path.Combine(UserFolder(d), "docs"), "gone.txt"), Account));
            }
        }

        [Fact]
        public void TheOldDocsDbIsCopiedWithItsIdsStrippedAndThenRemoved()
        {
            using (var d = new TestDomain())
            {
                string config = Path.Combine(UserFolder(d), "_config");
                Directory.CreateDirectory(config);
                string oldDb = Path.Combine(config, "docs.sdb");
                // The old database holds ids with a type prefix ("folder:", "document:") and a
                // duplicated entry row for d1.
                using (var conn = new SQLiteConnection("Data Source=" + oldDb + "; Version=3", true))
                {
                    conn.Open();
                    using (var cmd = new SQLiteCommand(
                        "CREATE TABLE entry (resourceid TEXT, doctype INTEGER, status INTEGER);"
                        + "CREATE TABLE relation (resourceid TEXT, parentresourceid TEXT, localname TEXT);"
                        + "INSERT INTO entry VALUES ('folder:f1', 1, 0), ('document:d1', 3, 0), ('document:d1', 3, 0);"
                        + "INSERT INTO relation VALUES ('folder:f1', 'folder:root', 'Trips'), ('document:d1', 'folder:f1', 'Plan.docx');", conn))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }

                // No CreateSQLiteDBIfNotExist call here; the queries below depend on the migration
                // leaving a usable database.
                var db = new SqliteDBForDocs(Account);
                Assert.True(db.MigrateToNewDocsDbIfOldDbExist());

                Assert.True(db.IsEntryExistInDB("f1"));
                // The prefixes are stripped, parent "folder:root" included, so the path starts at
                // Trips with no root segment, and the duplicate row yields no second path.
                Assert.Equal(new[] { @"Trips\Plan.docx" }, db.GetLocalPathsForOneEntry("d1"));
                // Old doctype 3 comes out as DocType.Document.
                Assert.Equal(DocType.Document, db.GetDocsTypeOfLocalFile(LocalFile(d, "Trips", "Plan.docx"), Account));
                Assert.False(File.Exists(oldDb));
            }
        }
    }
}
