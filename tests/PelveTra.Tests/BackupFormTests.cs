/*
 * Runs the backup window end to end and checks its schedule rule. The first test writes a config
 * and a users database into the shared config folder, opens the form and clicks backupNowBtn. It
 * then pumps the message loop until the status label reports completion, checks the database and
 * the backup folders, and deletes both shared files afterwards. The second test calls the static
 * due-time check directly with fixed times.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PelveTra.Tests
{
    public class BackupFormTests
    {
        [Fact]
        public void BackupNowMarksAnInvalidUserAndBacksUpTheOther()
        {
            using (var d = new TestDomain())
            {
                UserProfile alice = d.AddUser("alice@example.com", "Alice");
                // Not held by the domain, so the directory rejects it.
                var ghost = new UserProfile { UId = "ghost", Account = "ghost@example.com", Name = "Ghost", Domain = "example.com" };
                // Both files sit in the config folder that every test shares, so the finally block
                // removes them whatever the outcome. File.Delete does nothing when a file is
                // absent.
                string usersDB = Path.Combine(AppConfigManagement.ConfigFolder, "users.sdb");
                string configFile = Path.Combine(AppConfigManagement.ConfigFolder, "config.json");
                try
                {
                    AppConfigManagement.SaveConfig(new ConfigJsonStruct
                    {
                        domainName = GlobalVars.AppsDomain,
                        adminAccount = GlobalVars.AdminAccount,
                        serviceAccountEmail = GlobalVars.ServiceAccountEmail,
                        p12FilePath = GlobalVars.P12FilePath,
                        backupPath = d.BackupPath,
                        backupItems = new List<string> { "calendar" }
                    });
                    var userMgmt = new UserManagement();
                    userMgmt.CreateSQLiteDBIfNotExist();
                    // The invalid profile is saved first, so the valid user still being backed up
                    // shows that one failure does not end the run.
                    userMgmt.SaveUsers(new[] { ghost, alice });

                    // Makes this thread's current context post to the Windows Forms message queue,
                    // which the DoEvents loop below pumps while the backup runs.
                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                    using (var form = new BackupForm(false))
                    {
                        form.Show();
                        ((Button)form.Controls.Find("backupNowBtn", true)[0]).PerformClick();
                        Control status = form.Controls.Find("statusLabel", true)[0];
                        // A one-minute cap keeps a stuck backup from hanging the test run; the
                        // assert after the loop then fails with the label's last text.
                        DateTime deadline = DateTime.Now.AddMinutes(1);
                        while (!status.Text.StartsWith("Backup finished") && DateTime.Now < deadline)
                        {
                            Application.DoEvents();
                            Thread.Sleep(10);
                        }
                        Assert.StartsWith("Backup finished", status.Text);
                    }

                    // Single also fails the test if the stored row is missing or duplicated.
                    Assert.Equal(UserBackupStatus.Invalid, userMgmt.GetAllUsersFromSqliteDB().Single(u => u.UId == "ghost").BackupStatus);
                    Assert.False(Directory.Exists(Path.Combine(d.BackupPath, HelperUtilities.GetNormalizedFolderName(ghost.Account))));
                    string aliceFolder = Path.Combine(d.BackupPath, HelperUtilities.GetNormalizedFolderName(alice.Account));
                    Assert.True(Directory.Exists(Path.Combine(aliceFolder, "_config")));
                    // At least one subfolder must exist under calendar, the only item type
                    // configured above.
                    Assert.NotEmpty(Directory.GetDirectories(Path.Combine(aliceFolder, "calendar")));
                }
                finally
                {
                    File.Delete(usersDB);
                    File.Delete(configFile);
                }
            }
        }

        [Fact]
        public void BackupIsDueAtTheHourOnceTheIntervalHasPassed()
        {
            var lastRun = new DateTime(2024, 5, 1, 2, 0, 0);
            // With the last run at 02:00, two days later at 02:30 is due, one day later at 02:30
            // is not, and two days later at 03:00 is not. Both the days passed and the current
            // hour must match the 2s passed in.
            Assert.True(BackupForm.IsBackupDue(lastRun, new DateTime(2024, 5, 3, 2, 30, 0), 2, 2));
            Assert.False(BackupForm.IsBackupDue(lastRun, new DateTime(2024, 5, 2, 2, 30, 0), 2, 2));
            Assert.False(BackupForm.IsBackupDue(lastRun, new DateTime(2024, 5, 3, 3, 0, 0), 2, 2));
        }
    }
}
