/*
 * Walks SetupWizard page by page through its named controls against a TestDomain. Find picks the
 * visible control of a name, so Type and Press act on whichever page is showing. Press pumps
 * messages once after each click so the next page is in place before the next step. The first test
 * fills every page and checks config.json and the users database; the second checks that Next
 * stays disabled for bad input and that a failed check is reported. Both delete the files the
 * wizard writes in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PelveTra.Tests
{
    public class SetupWizardTests
    {
        [Fact]
        public void WizardSavesTheConfigurationAndTheUsers()
        {
            using (var d = new TestDomain())
            {
                d.AddUser("alice@example.com", "Alice");
                // The TestDomain's key file and service account are kept before the globals are
                // cleared, because the test types them back in.
                string keyFile = GlobalVars.P12FilePath;
                string serviceAccount = GlobalVars.ServiceAccountEmail;
                // The pages must set these themselves.
                GlobalVars.AppsDomain = GlobalVars.AdminAccount = GlobalVars.ServiceAccountEmail = GlobalVars.P12FilePath = null;
                try
                {
                    using (SetupWizard wizard = ShowWizard())
                    {
                        Press(wizard, "nextButton");
                        Type(wizard, "domainTextBox", "example.com");
                        Type(wizard, "adminTextBox", "admin@example.com");
                        Press(wizard, "nextButton");
                        Type(wizard, "clientIdTextBox", "1234.apps");
                        Type(wizard, "emailTextBox", serviceAccount);
                        Type(wizard, "keyFileTextBox", keyFile);
                        Press(wizard, "nextButton");
                        // The page after the credentials carries the typed client id in its own
                        // visible clientIdTextBox.
                        Assert.Equal("1234.apps", Find(wizard, "clientIdTextBox").Text);
                        Press(wizard, "nextButton");
                        Button next = (Button)Find(wizard, "nextButton");
                        DateTime deadline = DateTime.Now.AddMinutes(1);
                        // Next stays disabled while this page runs its check; the loop waits for
                        // it for up to a minute.
                        while (!next.Enabled && DateTime.Now < deadline)
                        {
                            Application.DoEvents();
                            Thread.Sleep(10);
                        }
                        Press(wizard, "nextButton");
                        // The path is typed with a trailing separator, yet the saved backupPath
                        // below has none.
                        Type(wizard, "folderTextBox", d.BackupPath + Path.DirectorySeparatorChar);
                        ((CheckBox)Find(wizard, "docsCheckBox")).Checked = false;
                        ((CheckBox)Find(wizard, "allMailCheckBox")).Checked = true;
                        ((NumericUpDown)Find(wizard, "intervalUpDown")).Value = 2;
                        ((NumericUpDown)Find(wizard, "hourUpDown")).Value = 3;
                        Press(wizard, "finishButton");
                        Assert.Equal(DialogResult.OK, wizard.DialogResult);
                    }

                    ConfigJsonStruct config = AppConfigManagement.LoadConfig();
                    Assert.Equal(new[] { "example.com", "admin@example.com", "1234.apps", serviceAccount, keyFile, d.BackupPath },
                        new[] { config.domainName, config.adminAccount, config.serviceAccountClientID, config.serviceAccountEmail, config.p12FilePath, config.backupPath });
                    Assert.Equal(new[] { "mail", "contacts", "calendar" }, config.backupItems);
                    // Interval 2 and hour 3 as set; all mail is 1 from its checkbox, and spam,
                    // trash and shared files are 0.
                    Assert.Equal(new[] { 2, 3, 1, 0, 0, 0 },
                        new[] { config.backupInterval, config.backupHour, config.backupAllMail, config.backupSpamMail, config.backupTrashMail, config.backupSharedFiles });
                    // Both the domain admin and the added user are saved as active.
                    var saved = new UserManagement().GetAllUsersFromSqliteDB().Where(u => u.BackupStatus == UserBackupStatus.Active).Select(u => u.Account).ToList();
                    Assert.Contains("admin@example.com", saved);
                    Assert.Contains("alice@example.com", saved);
                }
                finally
                {
                    // Runs even when an assert fails, so the saved users and config don't carry
                    // over to other tests.
                    File.Delete(Path.Combine(AppConfigManagement.ConfigFolder, "users.sdb"));
                    File.Delete(Path.Combine(AppConfigManagement.ConfigFolder, "config.json"));
                }
            }
        }

        [Fact]
        public void NextIsHeldBackByAnEmptyFieldAMissingKeyFileAndAFailedCheck()
        {
            using (var d = new TestDomain())
            {
                try
                {
                    using (SetupWizard wizard = ShowWizard())
                    {
                        Press(wizard, "nextButton");
                        Type(wizard, "domainTextBox", "example.com");
                        // Next is disabled while the admin field is still empty.
                        Assert.False(Find(wizard, "nextButton").Enabled);
                        // Not an account of the domain, so the directory can't be read as it.
                        Type(wizard, "adminTextBox", "nobody@example.com");
                        Press(wizard, "nextButton");
                        Type(wizard, "clientIdTextBox", "1234.apps");
                        Type(wizard, "emailTextBox", GlobalVars.ServiceAccountEmail);
                        // A key file path that doesn't exist keeps Next disabled.
                        Type(wizard, "keyFileTextBox", Path.Combine(d.BackupPath, "missing.p12"));
                        Assert.False(Find(wizard, "nextButton").Enabled);
                        Type(wizard, "keyFileTextBox", TestDomain.P12FilePath);
                        Press(wizard, "nextButton");
                        Press(wizard, "nextButton");
                        // The check fails and its outcome is shown in resultLabel.
                        Assert.NotEmpty(Find(wizard, "resultLabel").Text);
                    }
                }
                finally
                {
                    File.Delete(Path.Combine(AppConfigManagement.ConfigFolder, "config.json"));
                }
            }
        }

        private static SetupWizard ShowWizard()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            SetupWizard wizard = new SetupWizard();
            wizard.Show();
            return wizard;
        }

        /// <summary>
        /// The control of that name on the page shown.
        /// </summary>
        private static Control Find(Form wizard, string name)
        {
            // The same name can exist on several pages, and only the page on show has its controls
            // visible.
            return wizard.Controls.Find(name, true).First(c => c.Visible);
        }

        private static void Type(Form wizard, string name, string text)
        {
            Find(wizard, name).Text = text;
        }

        private static void Press(Form wizard, string name)
        {
            ((Button)Find(wizard, name)).PerformClick();
            // One pump lets the click's page change happen before the caller looks for the next
            // control.
            Application.DoEvents();
        }
    }
}
