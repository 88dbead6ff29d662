using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using Wizard.UI;

namespace PelveTra
{
    /// <summary>
    /// Step 2: the service account's client ID, its email and its .p12 key file.
    /// </summary>
    public partial class ServiceAccountSetup : InternalWizardPage
    {
        public ServiceAccountSetup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Next only once all three are given and the key file exists.
        /// </summary>
        private void EnableControls(object sender, EventArgs e)
        {
            if (clientIdTextBox.Text.Trim().Length > 0 && emailTextBox.Text.Trim().Length > 0
                && File.Exists(keyFileTextBox.Text.Trim()))
            {
                SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
            }
            else
            {
                SetWizardButtons(WizardButtons.Back);
            }
        }

        private void ServiceAccountSetup_SetActive(object sender, CancelEventArgs e)
        {
            EnableControls(sender, e);
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "P12 key file (*.p12)|*.p12|All files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    keyFileTextBox.Text = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// The directory and the backups sign in with GlobalVars' email and key; the configuration
        /// keeps them and the client ID, which DomainAuthentication shows.
        /// </summary>
        private void ServiceAccountSetup_WizardNext(object sender, WizardPageEventArgs e)
        {
            GlobalVars.ServiceAccountEmail = emailTextBox.Text.Trim();
            GlobalVars.P12FilePath = keyFileTextBox.Text.Trim();

            ConfigJsonStruct config = AppConfigManagement.LoadConfig();
            config.serviceAccountClientID = clientIdTextBox.Text.Trim();
            config.serviceAccountEmail = GlobalVars.ServiceAccountEmail;
            config.p12FilePath = GlobalVars.P12FilePath;
            AppConfigManagement.SaveConfig(config);
        }
    }
}
