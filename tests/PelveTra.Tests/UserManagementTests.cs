/*
 * Tests user storage against the real users.sdb and users.json in the configuration folder.
 * OnUserFiles snapshots the bytes of both files, runs the test, then writes each file back or
 * deletes it if it was absent before. NewDomain gives each test its own GUID-based domain, so rows
 * left by other tests or earlier runs never match its queries. One test checks that saving
 * replaces users by UId and that lookups work by domain and by account. The other checks how
 * users.json is moved into the database and when it is kept.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;

namespace PelveTra.Tests
{
    public class UserManagementTests
    {
        /// <summary>
        /// Runs test on the shared users.sdb and users.json, then puts back what was there.
        /// </summary>
        private static void OnUserFiles(Action<UserManagement, string> test)
        {
            string[] files = { Path.Combine(AppConfigManagement.ConfigFolder, "users.sdb"), Path.Combine(AppConfigManagement.ConfigFolder, "users.json") };
            // A null entry records that the file did not exist, which the finally block turns into
            // a delete.
            byte[][] saved = files.Select(f => File.Exists(f) ? File.ReadAllBytes(f) : null).ToArray();
            try
            {
                // files[1] is the users.json path, handed over so the test can write old-format
                // content there.
                test(new UserManagement(), files[1]);
            }
            finally
            {
                for (int i = 0; i < files.Length; i++)
                {
                    if (saved[i] == null)
                    {
                        File.Delete(files[i]);
                    }
                    else
                    {
                        File.WriteAllBytes(files[i], saved[i]);
                    }
                }
            }
        }

        /// <summary>
        /// A domain no other test uses.
        /// </summary>
        private static string NewDomain()
        {
            // The "N" format gives 32 hex digits without hyphens, e.g. "3f2a…9c.example.com".
            return Guid.NewGuid().ToString("N") + ".example.com";
        }

        [Fact]
        public void UsersAreUpdatedByUidAndFoundByDomainAndAccount()
        {
            OnUserFiles((users, json) =>
            {
                string domain = NewDomain(), other = NewDomain();
                // The database is created before the first save so SaveUsers has a table to write
                // into.
                users.CreateSQLiteDBIfNotExist();
                // Bob's domain is taken from his account.
                users.SaveUsers(new[]
                {
                    new UserProfile { UId = domain + "1", Account = "amy@" + domain, Name = "Amy", Domain = domain },
                    new UserProfile { UId = domain + "2", Account = "bob@" + domain, Name = "Bob" },
                    new UserProfile { UId = other + "1", Account = "cy@" + other, Name = "Cy", Domain = other }
                });
                // Same UId as Amy with new values, so the domain is expected to keep two users,
                // not three.
                users.SaveUsers(new[]
                {
                    new UserProfile { UId = domain + "1", Account = "amy.lee@" + domain, Name = "Amy Lee", Domain = domain, OrgUnitPath = "/Sales",
                        BackupStatus = UserBackupStatus.Inactive, CloudStatus = UserCloudStatus.Suspended }
                });

                // Ordering by name puts "Amy Lee" before "Bob", so found[0] is the updated Amy.
                var found = users.GetAllUsersForOneDomain(domain).OrderBy(u => u.Name).ToList();
                Assert.Equal(new[] { "amy.lee@" + domain, "bob@" + domain }, found.Select(u => u.Account));
                Assert.Equal(new object[] { "Amy Lee", "/Sales", UserBackupStatus.Inactive, UserCloudStatus.Suspended },
                    new object[] { found[0].Name, found[0].OrgUnitPath, found[0].BackupStatus, found[0].CloudStatus });
                Assert.Equal(domain, users.GetDomainNameOfUser("amy.lee@" + domain));
                Assert.Equal(other, users.GetDomainNameOfUser("cy@" + other));
                // Her old account no longer resolves, which shows the row was replaced rather than
                // added.
                Assert.Null(users.GetDomainNameOfUser("amy@" + domain));
            });
        }

        [Fact]
        public void UsersJsonIsMovedIntoTheDatabaseAndKeptWhenItCannotBeReadOrSaved()
        {
            OnUserFiles((users, json) =>
            {
                string domain = NewDomain();
                // Unparseable content must make migration return false and leave the file where it
                // is.
                File.WriteAllText(json, "not json");
                Assert.False(users.MigrateFromJsonToDBIfOldJsonFileExist());
                Assert.True(File.Exists(json));
                // A user with no account can't be inserted, so the file is kept for him too.
                File.WriteAllText(json, JsonConvert.SerializeObject(new[] { new UserProfile { UId = domain + "0", Name = "Nobody", Domain = domain } }));
                Assert.False(users.MigrateFromJsonToDBIfOldJsonFileExist());
                Assert.True(File.Exists(json));

                File.WriteAllText(json, JsonConvert.SerializeObject(new[]
                {
                    new UserProfile { UId = domain + "1", Account = "amy@" + domain, Name = "Amy", Domain = domain, BackupStatus = UserBackupStatus.Inactive },
                    new UserProfile { UId = domain + "2", Account = "bob@" + domain, Name = "Bob", Domain = domain }
                }));
                // With a readable list of complete users the migration succeeds, and the file is
                // expected to be deleted.
                Assert.True(users.MigrateFromJsonToDBIfOldJsonFileExist());

                Assert.False(File.Exists(json));
                // Bob was saved with no BackupStatus and reads back as Active; sorting the strings
                // makes the check independent of query order.
                Assert.Equal(new[] { "Amy:Inactive", "Bob:Active" },
                    users.GetAllUsersForOneDomain(domain).Select(u => u.Name + ":" + u.BackupStatus).OrderBy(s => s));
            });
        }
    }
}
