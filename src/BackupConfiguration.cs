using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Wizard.UI;

namespace PelveTra
{
    /// <summary>
    /// Step 5: the backup folder, the items to back up, the schedule and the Gmail folder and
    /// shared files options; Finish saves the whole configuration.
    /// </summary>
    public partial class BackupConfiguration : InternalWizardPage
    {
        public BackupConfiguration()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Finish only once a backup folder is given.
        /// </summary>
        private void EnableControls(object sender, EventArgs e)
        {
            if (folderTextBox.Text.Trim().Length > 0)
            {
                SetWizardButtons(WizardButtons.Back | WizardButtons.Finish);
            }
            else
            {
                SetWizardButtons(WizardButtons.Back);
            }
        }

        private void BackupConfiguration_SetActive(object sender, CancelEventArgs e)
        {
            EnableControls(sender, e);
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = folderTextBox.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    folderTextBox.Text = dialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Adds this page's values to those the earlier pages saved; with the backup path saved,
        /// Program.Main finds the configuration complete.
        /// </summary>
        private void BackupConfiguration_WizardFinish(object sender, WizardPageEventArgs e)
        {
            ConfigJsonStruct config = AppConfigManagement.LoadConfig();
            config.backupPath = folderTextBox.Text.Trim();
            // Each item's check box holds its backupItems name in Tag.
            config.backupItems = new List<string>();
            foreach (CheckBox itemCheckBox in new[] { mailCheckBox, docsCheckBox, contactsCheckBox, calendarCheckBox })
            {
                if (itemCheckBox.Checked)
                {
                    config.backupItems.Add((string)itemCheckBox.Tag);
                }
            }
            config.backupInterval = (int)intervalUpDown.Value;
            config.backupHour = (int)hourUpDown.Value;
            config.backupAllMail = allMailCheckBox.Checked ? 1 : 0;
            config.backupSpamMail = spamCheckBox.Checked ? 1 : 0;
            config.backupTrashMail = trashCheckBox.Checked ? 1 : 0;
            config.backupSharedFiles = sharedFilesCheckBox.Checked ? 1 : 0;
            AppConfigManagement.SaveConfig(config);
        }
    }
}
