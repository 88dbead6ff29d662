namespace PelveTra
{
    partial class DomainAuthentication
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
            this.instructionLabel = new System.Windows.Forms.Label();
            this.clientIdLabel = new System.Windows.Forms.Label();
            this.clientIdTextBox = new System.Windows.Forms.TextBox();
            this.scopesLabel = new System.Windows.Forms.Label();
            this.scopesTextBox = new System.Windows.Forms.TextBox();
            this.resultLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(574, 64);
            this.Banner.Subtitle = "Let the service account act for the users of your domain";
            this.Banner.Title = "Step 3: Authorize the service account";
            // 
            // instructionLabel
            // 
            this.instructionLabel.Location = new System.Drawing.Point(20, 75);
            this.instructionLabel.Name = "instructionLabel";
            this.instructionLabel.Size = new System.Drawing.Size(530, 30);
            this.instructionLabel.TabIndex = 0;
            this.instructionLabel.Text = "In the Google Apps admin console (Security > Advanced settings > Manage API client access), " +
    "authorize the client ID for the API scopes below, then press Next to check the access.";
            // 
            // clientIdLabel
            // 
            this.clientIdLabel.AutoSize = true;
            this.clientIdLabel.Location = new System.Drawing.Point(20, 117);
            this.clientIdLabel.Name = "clientIdLabel";
            this.clientIdLabel.Size = new System.Drawing.Size(50, 13);
            this.clientIdLabel.TabIndex = 1;
            this.clientIdLabel.Text = "Client ID:";
            // 
            // clientIdTextBox
            // 
            this.clientIdTextBox.Location = new System.Drawing.Point(100, 114);
            this.clientIdTextBox.Name = "clientIdTextBox";
            this.clientIdTextBox.ReadOnly = true;
            this.clientIdTextBox.Size = new System.Drawing.Size(450, 20);
            this.clientIdTextBox.TabIndex = 2;
            // 
            // scopesLabel
            // 
            this.scopesLabel.AutoSize = true;
            this.scopesLabel.Location = new System.Drawing.Point(20, 147);
            this.scopesLabel.Name = "scopesLabel";
            this.scopesLabel.Size = new System.Drawing.Size(63, 13);
            this.scopesLabel.TabIndex = 3;
            this.scopesLabel.Text = "API scopes:";
            // 
            // scopesTextBox
            // 
            this.scopesTextBox.Location = new System.Drawing.Point(100, 144);
            this.scopesTextBox.Multiline = true;
            this.scopesTextBox.Name = "scopesTextBox";
            this.scopesTextBox.ReadOnly = true;
            this.scopesTextBox.Size = new System.Drawing.Size(450, 70);
            this.scopesTextBox.TabIndex = 4;
            // 
            // resultLabel
            // 
            this.resultLabel.ForeColor = System.Drawing.Color.Red;
            this.resultLabel.Location = new System.Drawing.Point(20, 225);
            this.resultLabel.Name = "resultLabel";
            this.resultLabel.Size = new System.Drawing.Size(530, 40);
            this.resultLabel.TabIndex = 5;
            // 
            // DomainAuthentication
            // 
            this.Controls.Add(this.resultLabel);
            this.Controls.Add(this.scopesTextBox);
            this.Controls.Add(this.scopesLabel);
            this.Controls.Add(this.clientIdTextBox);
            this.Controls.Add(this.clientIdLabel);
            this.Controls.Add(this.instructionLabel);
            this.Name = "DomainAuthentication";
            this.Size = new System.Drawing.Size(574, 255);
            this.SetActive += new System.ComponentModel.CancelEventHandler(this.DomainAuthentication_SetActive);
            this.WizardNext += new Wizard.UI.WizardPageEventHandler(this.DomainAuthentication_WizardNext);
            this.Controls.SetChildIndex(this.Banner, 0);
            this.Controls.SetChildIndex(this.instructionLabel, 0);
            this.Controls.SetChildIndex(this.clientIdLabel, 0);
            this.Controls.SetChildIndex(this.clientIdTextBox, 0);
            this.Controls.SetChildIndex(this.scopesLabel, 0);
            this.Controls.SetChildIndex(this.scopesTextBox, 0);
            this.Controls.SetChildIndex(this.resultLabel, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label instructionLabel;
        private System.Windows.Forms.Label clientIdLabel;
        private System.Windows.Forms.TextBox clientIdTextBox;
        private System.Windows.Forms.Label scopesLabel;
        private System.Windows.Forms.TextBox scopesTextBox;
        private System.Windows.Forms.Label resultLabel;
    }
}
