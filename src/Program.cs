/*
 * Main lets only one instance run past its opening check, and that instance first makes sure five
 * configuration values exist. If any is missing it runs SetupWizard before anything else. Both the
 * wizard path and the configured path then pass a registration check, where an unregistered copy
 * must get permission from TrialAlertForm, before BackupForm runs as the message loop.
 * SingleInstance.Stop runs at the end of every path except the early return.
 */
using System;
using System.Windows.Forms;

namespace PelveTra
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            //single instance
            if (!SingleInstance.Start())
            {
                // Reached when SingleInstance.Start returns false; Main returns at once and so
                // never reaches SingleInstance.Stop below.
                SingleInstance.ShowFirstInstance();
                return;
            }
            //end single instance

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            //check config
            if (string.IsNullOrEmpty(AppConfigManagement.GetDomainName())
                || string.IsNullOrEmpty(AppConfigManagement.GetAdminAccount())
                || string.IsNullOrEmpty(AppConfigManagement.GetServiceAccountClientID())
                || string.IsNullOrEmpty(AppConfigManagement.GetServiceAccountEmail())
                || string.IsNullOrEmpty(AppConfigManagement.GetBackupPath()))
            {
                // Any one of the five values being null or empty sends the user through the
                // wizard; closing it with anything but OK skips straight to SingleInstance.Stop.
                SetupWizard setupWizard = new SetupWizard();
                if (setupWizard.ShowDialog() == DialogResult.OK)
                {
                    bool bCanContinue = true;
                    if (!HelperUtilities.IsSoftwareRegistered())
                    {
                        TrialAlertForm trialAlertForm = new TrialAlertForm();
                        trialAlertForm.ShowDialog();
                        // ShowDialog is modal, so bCanContinue is read only after the trial form
                        // closes, and the form is disposed by hand because a dialog shown this way
                        // is not disposed on close.
                        bCanContinue = trialAlertForm.bCanContinue;
                        trialAlertForm.Dispose();
                    }

                    // After the wizard, BackupForm always gets false, even if "/autostart" was
                    // passed.
                    if (bCanContinue)
                        Application.Run(new BackupForm(false));
                }
            }
            else
            {
                bool bCanContinue = true;
                if (!HelperUtilities.IsSoftwareRegistered())
                {
                    TrialAlertForm trialAlertForm = new TrialAlertForm();
                    trialAlertForm.ShowDialog();
                    bCanContinue = trialAlertForm.bCanContinue;
                    trialAlertForm.Dispose();
                }

                if (bCanContinue)
                {
                    BackupForm backupForm;
                    // Only the first argument is checked, and only by an exact, case-sensitive
                    // match.
                    if (args.Length > 0 && args[0] == "/autostart")
                        backupForm = new BackupForm(true);
                    else
                        backupForm = new BackupForm(false);
                    Application.Run(backupForm);
                }
            }

            SingleInstance.Stop();
        }
    }
}
