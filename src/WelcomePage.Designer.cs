namespace PelveTra
{
    partial class WelcomePage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelcomePage));
            this.titleLabel = new System.Windows.Forms.Label();
            this.introductionLabel = new System.Windows.Forms.Label();
            this.helpLabel = new System.Windows.Forms.Label();
            this.WelcomeLinkLabel = new System.Windows.Forms.LinkLabel();
            this.promptLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Sidebar
            // 
            this.Sidebar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Sidebar.BackgroundImage")));
            this.Sidebar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Sidebar.Size = new System.Drawing.Size(161, 255);
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true;
            this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.Location = new System.Drawing.Point(179, 21);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(210, 20);
            this.titleLabel.TabIndex = 1;
            this.titleLabel.Text = "Welcome to PelveTra";
            // 
            // introductionLabel
            // 
            this.introductionLabel.AutoSize = true;
            this.introductionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.introductionLabel.Location = new System.Drawing.Point(177, 69);
            this.introductionLabel.Name = "introductionLabel";
            this.introductionLabel.Size = new System.Drawing.Size(371, 15);
            this.introductionLabel.TabIndex = 2;
            this.introductionLabel.Text = "This wizard will guide you through the configuration of PelveTra";
            // 
            // helpLabel
            // 
            this.helpLabel.AutoSize = true;
            this.helpLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpLabel.Location = new System.Drawing.Point(178, 107);
            this.helpLabel.Name = "helpLabel";
            this.helpLabel.Size = new System.Drawing.Size(309, 15);
            this.helpLabel.TabIndex = 3;
            this.helpLabel.Text = "For more information about PelveTra configuration: ";
            // 
            // WelcomeLinkLabel
            // 
            this.WelcomeLinkLabel.AutoSize = true;
            this.WelcomeLinkLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WelcomeLinkLabel.Location = new System.Drawing.Point(179, 125);
            this.WelcomeLinkLabel.Name = "WelcomeLinkLabel";
            this.WelcomeLinkLabel.Size = new System.Drawing.Size(229, 15);
            this.WelcomeLinkLabel.TabIndex = 4;
            this.WelcomeLinkLabel.TabStop = true;
            this.WelcomeLinkLabel.Text = "http://vendor.example/first-time-run.html";
            this.WelcomeLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.WelcomeLinkLabel_LinkClicked);
            // 
            // promptLabel
            // 
            this.promptLabel.AutoSize = true;
            this.promptLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.promptLabel.Location = new System.Drawing.Point(179, 230);
            this.promptLabel.Name = "promptLabel";
            this.promptLabel.Size = new System.Drawing.Size(129, 15);
            this.promptLabel.TabIndex = 5;
            this.promptLabel.Text = "Press Next to continue";
            // 
            // Caption
            // 
            this.Caption = "PelveTra setup wizard";
            // 
            // WelcomePage
            // 
            this.Controls.Add(this.WelcomeLinkLabel);
            this.Controls.Add(this.helpLabel);
            this.Controls.Add(this.introductionLabel);
            this.Controls.Add(this.promptLabel);
            this.Controls.Add(this.titleLabel);
            this.Name = "WelcomePage";
            this.Size = new System.Drawing.Size(574, 255);
            this.SetActive += new System.ComponentModel.CancelEventHandler(this.WelcomePage_SetActive);
            this.Controls.SetChildIndex(this.titleLabel, 0);
            this.Controls.SetChildIndex(this.promptLabel, 0);
            this.Controls.SetChildIndex(this.introductionLabel, 0);
            this.Controls.SetChildIndex(this.helpLabel, 0);
            this.Controls.SetChildIndex(this.WelcomeLinkLabel, 0);
            this.Controls.SetChildIndex(this.Sidebar, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.Label introductionLabel;
        private System.Windows.Forms.Label helpLabel;
        private System.Windows.Forms.LinkLabel WelcomeLinkLabel;
        private System.Windows.Forms.Label promptLabel;

    }
}
