using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelveTra
{
    public class SetupWizard : Wizard.UI.WizardSheet
    {
        public SetupWizard()
        {
            InitializeComponent();

            Pages.Add(new WelcomePage());
            Pages.Add(new AdminAccountInput());
            Pages.Add(new ServiceAccountSetup());
            Pages.Add(new DomainAuthentication());
            Pages.Add(new SelectUsersPage());
            Pages.Add(new BackupConfiguration());
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupWizard));
            this.SuspendLayout();
            this.nextButton.Location = new System.Drawing.Point(319, 9);
            // 
            // this
            // 
            this.ClientSize = new System.Drawing.Size(535, 246);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(300, 150);
            this.Name = "SetupWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
