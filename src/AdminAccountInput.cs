using System;
using System.ComponentModel;

using Wizard.UI;

namespace PelveTra
{
    /// <summary>
    /// Step 1: the Google Apps domain and one of its admin accounts, which the service account
    /// acts as to read the directory.
    /// </summary>
    public partial class AdminAccountInput : InternalWizardPage
    {
        public AdminAccountInput()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Next only once both the domain and the admin account are given.
        /// </summary>
        private void EnableControls(object sender, EventArgs e)
        {
            if (domainTextBox.Text.Trim().Length > 0 && adminTextBox.Text.Trim().Length > 0)
            {
                SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
            }
            else
            {
                SetWizardButtons(WizardButtons.Back);
            }
        }

        private void AdminAccountInput_SetActive(object sender, CancelEventArgs e)
        {
            EnableControls(sender, e);
        }

        /// <summary>
        /// SelectUsersPage reads the domain and admin from GlobalVars; the configuration keeps
        /// them for BackupConfiguration's final save.
        /// </summary>
        private void AdminAccountInput_WizardNext(object sender, WizardPageEventArgs e)
        {
            GlobalVars.AppsDomain = domainTextBox.Text.Trim();
            GlobalVars.AdminAccount = adminTextBox.Text.Trim();

            ConfigJsonStruct config = AppConfigManagement.LoadConfig();
            config.domainName = GlobalVars.AppsDomain;
            config.adminAccount = GlobalVars.AdminAccount;
            AppConfigManagement.SaveConfig(config);
        }
    }
}
