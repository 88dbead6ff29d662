namespace PelveTra
{
    partial class ServiceAccountSetup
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
            this.clientIdLabel = new System.Windows.Forms.Label();
            this.clientIdTextBox = new System.Windows.Forms.TextBox();
            this.emailLabel = new System.Windows.Forms.Label();
            this.emailTextBox = new System.Windows.Forms.TextBox();
            this.keyFileLabel = new System.Windows.Forms.Label();
            this.keyFileTextBox = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(574, 64);
            this.Banner.Subtitle = "Enter the client ID and email of your service account, and choose its .p12 key file";
            this.Banner.Title = "Step 2: Service account";
            // 
            // clientIdLabel
            // 
            this.clientIdLabel.AutoSize = true;
            this.clientIdLabel.Location = new System.Drawing.Point(40, 95);
            this.clientIdLabel.Name = "clientIdLabel";
            this.clientIdLabel.Size = new System.Drawing.Size(50, 13);
            this.clientIdLabel.TabIndex = 0;
            this.clientIdLabel.Text = "Client ID:";
            // 
            // clientIdTextBox
            // 
            this.clientIdTextBox.Location = new System.Drawing.Point(150, 92);
            this.clientIdTextBox.Name = "clientIdTextBox";
            this.clientIdTextBox.Size = new System.Drawing.Size(300, 20);
            this.clientIdTextBox.TabIndex = 1;
            this.clientIdTextBox.TextChanged += new System.EventHandler(this.EnableControls);
            // 
            // emailLabel
            // 
            this.emailLabel.AutoSize = true;
            this.emailLabel.Location = new System.Drawing.Point(40, 135);
            this.emailLabel.Name = "emailLabel";
            this.emailLabel.Size = new System.Drawing.Size(35, 13);
            this.emailLabel.TabIndex = 2;
            this.emailLabel.Text = "Email:";
            // 
            // emailTextBox
            // 
            this.emailTextBox.Location = new System.Drawing.Point(150, 132);
            this.emailTextBox.Name = "emailTextBox";
            this.emailTextBox.Size = new System.Drawing.Size(300, 20);
            this.emailTextBox.TabIndex = 3;
            this.emailTextBox.TextChanged += new System.EventHandler(this.EnableControls);
            // 
            // keyFileLabel
            // 
            this.keyFileLabel.AutoSize = true;
            this.keyFileLabel.Location = new System.Drawing.Point(40, 175);
            this.keyFileLabel.Name = "keyFileLabel";
            this.keyFileLabel.Size = new System.Drawing.Size(70, 13);
            this.keyFileLabel.TabIndex = 4;
            this.keyFileLabel.Text = "P12 key file:";
            // 
            // keyFileTextBox
            // 
            this.keyFileTextBox.Location = new System.Drawing.Point(150, 172);
            this.keyFileTextBox.Name = "keyFileTextBox";
            this.keyFileTextBox.Size = new System.Drawing.Size(300, 20);
            this.keyFileTextBox.TabIndex = 5;
            this.keyFileTextBox.TextChanged += new System.EventHandler(this.EnableControls);
            // 
            // browseButton
            // 
            this.browseButton.Location = new System.Drawing.Point(460, 170);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(75, 23);
            this.browseButton.TabIndex = 6;
            this.browseButton.Text = "Browse...";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // ServiceAccountSetup
            // 
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.keyFileTextBox);
            this.Controls.Add(this.keyFileLabel);
            this.Controls.Add(this.emailTextBox);
            this.Controls.Add(this.emailLabel);
            this.Controls.Add(this.clientIdTextBox);
            this.Controls.Add(this.clientIdLabel);
            this.Name = "ServiceAccountSetup";
            this.Size = new System.Drawing.Size(574, 255);
            this.SetActive += new System.ComponentModel.CancelEventHandler(this.ServiceAccountSetup_SetActive);
            this.WizardNext += new Wizard.UI.WizardPageEventHandler(this.ServiceAccountSetup_WizardNext);
            this.Controls.SetChildIndex(this.Banner, 0);
            this.Controls.SetChildIndex(this.clientIdLabel, 0);
            this.Controls.SetChildIndex(this.clientIdTextBox, 0);
            this.Controls.SetChildIndex(this.emailLabel, 0);
            this.Controls.SetChildIndex(this.emailTextBox, 0);
            this.Controls.SetChildIndex(this.keyFileLabel, 0);
            this.Controls.SetChildIndex(this.keyFileTextBox, 0);
            this.Controls.SetChildIndex(this.browseButton, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label clientIdLabel;
        private System.Windows.Forms.TextBox clientIdTextBox;
        private System.Windows.Forms.Label emailLabel;
        private System.Windows.Forms.TextBox emailTextBox;
        private System.Windows.Forms.Label keyFileLabel;
        private System.Windows.Forms.TextBox keyFileTextBox;
        private System.Windows.Forms.Button browseButton;
    }
}
