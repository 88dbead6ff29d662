using System.ComponentModel;
using System.Windows.Forms;

using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Calendar.v3;
using Google.Apis.Drive.v2;
using Wizard.UI;

namespace PelveTra
{
    /// <summary>
    /// Step 3: the client ID and the API scopes the domain's admin must grant to it; Next checks
    /// the grant with a directory read as the admin.
    /// </summary>
    public partial class DomainAuthentication : InternalWizardPage
    {
        public DomainAuthentication()
        {
            InitializeComponent();

            // The scopes the backups and restores ask for.
            scopesTextBox.Text = string.Join(",", new[] {
                DirectoryService.Scope.AdminDirectoryUserReadonly,
                DirectoryService.Scope.AdminDirectoryOrgunitReadonly,
                DriveService.Scope.Drive,
                CalendarService.Scope.Calendar,
                "https://mail.google.com",
                "https://www.google.com/m8/feeds" });
        }

        private void DomainAuthentication_SetActive(object sender, CancelEventArgs e)
        {
            clientIdTextBox.Text = AppConfigManagement.GetServiceAccountClientID();
            resultLabel.Text = string.Empty;
            SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
        }

        /// <summary>
        /// Keeps the page, saying so, when the admin's directory can't be read.
        /// </summary>
        private void DomainAuthentication_WizardNext(object sender, WizardPageEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            AdminDirectoryAPI directoryApi = new AdminDirectoryAPI(GlobalVars.AdminAccount, GlobalVars.AppsDomain);
            e.Cancel = directoryApi.GetDirectoryUsersInPage(null) == null;
            Cursor = Cursors.Default;

            if (e.Cancel)
            {
                resultLabel.Text = "The directory of " + GlobalVars.AppsDomain + " could not be read as " + GlobalVars.AdminAccount
                    + ". Check the access granted above and the earlier steps, then press Next again.";
            }
        }
    }
}
