namespace PelveTra
{
    partial class AdminAccountInput
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.domainLabel = new System.Windows.Forms.Label();
            this.domainTextBox = new System.Windows.Forms.TextBox();
            this.adminLabel = new System.Windows.Forms.Label();
            this.adminTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(574, 64);
            this.Banner.Subtitle = "Enter your Google Apps domain name and the account of one of its administrators";
            this.Banner.Title = "Step 1: Domain and admin account";
            // 
            // domainLabel
            // 
            this.domainLabel.AutoSize = true;
            this.domainLabel.Location = new System.Drawing.Point(40, 95);
            this.domainLabel.Name = "domainLabel";
            this.domainLabel.Size = new System.Drawing.Size(75, 13);
            this.domainLabel.TabIndex = 0;
            this.domainLabel.Text = "Domain name:";
            // 
            // domainTextBox
            // 
            this.domainTextBox.Location = new System.Drawing.Point(150, 92);
            this.domainTextBox.Name = "domainTextBox";
            this.domainTextBox.Size = new System.Drawing.Size(300, 20);
            this.domainTextBox.TabIndex = 1;
            this.domainTextBox.TextChanged += new System.EventHandler(this.EnableControls);
            // 
            // adminLabel
            // 
            this.adminLabel.AutoSize = true;
            this.adminLabel.Location = new System.Drawing.Point(40, 135);
            this.adminLabel.Name = "adminLabel";
            this.adminLabel.Size = new System.Drawing.Size(83, 13);
            this.adminLabel.TabIndex = 2;
            this.adminLabel.Text = "Admin account:";
            // 
            // adminTextBox
            // 
            this.adminTextBox.Location = new System.Drawing.Point(150, 132);
            this.adminTextBox.Name = "adminTextBox";
            this.adminTextBox.Size = new System.Drawing.Size(300, 20);
            this.adminTextBox.TabIndex = 3;
            this.adminTextBox.TextChanged += new System.EventHandler(this.EnableControls);
            // 
            // AdminAccountInput
            // 
            this.Controls.Add(this.adminTextBox);
            this.Controls.Add(this.adminLabel);
            this.Controls.Add(this.domainTextBox);
            this.Controls.Add(this.domainLabel);
            this.Name = "AdminAccountInput";
            this.Size = new System.Drawing.Size(574, 255);
            this.SetActive += new System.ComponentModel.CancelEventHandler(this.AdminAccountInput_SetActive);
            this.WizardNext += new Wizard.UI.WizardPageEventHandler(this.AdminAccountInput_WizardNext);
            this.Controls.SetChildIndex(this.Banner, 0);
            this.Controls.SetChildIndex(this.domainLabel, 0);
            this.Controls.SetChildIndex(this.domainTextBox, 0);
            this.Controls.SetChildIndex(this.adminLabel, 0);
            this.Controls.SetChildIndex(this.adminTextBox, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label domainLabel;
        private System.Windows.Forms.TextBox domainTextBox;
        private System.Windows.Forms.Label adminLabel;
        private System.Windows.Forms.TextBox adminTextBox;
    }
}
