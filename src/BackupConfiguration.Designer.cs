namespace PelveTra
{
    partial class BackupConfiguration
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
            this.folderLabel = new System.Windows.Forms.Label();
            this.folderTextBox = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.itemsLabel = new System.Windows.Forms.Label();
            this.mailCheckBox = new System.Windows.Forms.CheckBox();
            this.docsCheckBox = new System.Windows.Forms.CheckBox();
            this.contactsCheckBox = new System.Windows.Forms.CheckBox();
            this.calendarCheckBox = new System.Windows.Forms.CheckBox();
            this.scheduleLabel = new System.Windows.Forms.Label();
            this.intervalUpDown = new System.Windows.Forms.NumericUpDown();
            this.hourLabel = new System.Windows.Forms.Label();
            this.hourUpDown = new System.Windows.Forms.NumericUpDown();
            this.hourSuffixLabel = new System.Windows.Forms.Label();
            this.optionsLabel = new System.Windows.Forms.Label();
            this.allMailCheckBox = new System.Windows.Forms.CheckBox();
            this.spamCheckBox = new System.Windows.Forms.CheckBox();
            this.trashCheckBox = new System.Windows.Forms.CheckBox();
            this.sharedFilesCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.intervalUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hourUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(574, 64);
            this.Banner.Subtitle = "Choose where, what and when to back up";
            this.Banner.Title = "Step 5: Backup settings";
            // 
            // folderLabel
            // 
            this.folderLabel.AutoSize = true;
            this.folderLabel.Location = new System.Drawing.Point(20, 83);
            this.folderLabel.Name = "folderLabel";
            this.folderLabel.TabIndex = 0;
            this.folderLabel.Text = "Backup folder:";
            // 
            // folderTextBox
            // 
            this.folderTextBox.Location = new System.Drawing.Point(120, 80);
            this.folderTextBox.Name = "folderTextBox";
            this.folderTextBox.Size = new System.Drawing.Size(340, 20);
            this.folderTextBox.TabIndex = 1;
            this.folderTextBox.TextChanged += new System.EventHandler(this.EnableControls);
            // 
            // browseButton
            // 
            this.browseButton.Location = new System.Drawing.Point(470, 78);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(75, 23);
            this.browseButton.TabIndex = 2;
            this.browseButton.Text = "Browse...";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // itemsLabel
            // 
            this.itemsLabel.AutoSize = true;
            this.itemsLabel.Location = new System.Drawing.Point(20, 115);
            this.itemsLabel.Name = "itemsLabel";
            this.itemsLabel.TabIndex = 3;
            this.itemsLabel.Text = "Back up:";
            // 
            // mailCheckBox
            // 
            this.mailCheckBox.AutoSize = true;
            this.mailCheckBox.Checked = true;
            this.mailCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mailCheckBox.Location = new System.Drawing.Point(120, 114);
            this.mailCheckBox.Name = "mailCheckBox";
            this.mailCheckBox.Tag = "mail";
            this.mailCheckBox.TabIndex = 4;
            this.mailCheckBox.Text = "Mail";
            this.mailCheckBox.UseVisualStyleBackColor = true;
            // 
            // docsCheckBox
            // 
            this.docsCheckBox.AutoSize = true;
            this.docsCheckBox.Checked = true;
            this.docsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.docsCheckBox.Location = new System.Drawing.Point(220, 114);
            this.docsCheckBox.Name = "docsCheckBox";
            this.docsCheckBox.Tag = "docs";
            this.docsCheckBox.TabIndex = 5;
            this.docsCheckBox.Text = "Docs";
            this.docsCheckBox.UseVisualStyleBackColor = true;
            // 
            // contactsCheckBox
            // 
            this.contactsCheckBox.AutoSize = true;
            this.contactsCheckBox.Checked = true;
            this.contactsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.contactsCheckBox.Location = new System.Drawing.Point(320, 114);
            this.contactsCheckBox.Name = "contactsCheckBox";
            this.contactsCheckBox.Tag = "contacts";
            this.contactsCheckBox.TabIndex = 6;
            this.contactsCheckBox.Text = "Contacts";
            this.contactsCheckBox.UseVisualStyleBackColor = true;
            // 
            // calendarCheckBox
            // 
            this.calendarCheckBox.AutoSize = true;
            this.calendarCheckBox.Checked = true;
            this.calendarCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.calendarCheckBox.Location = new System.Drawing.Point(420, 114);
            this.calendarCheckBox.Name = "calendarCheckBox";
            this.calendarCheckBox.Tag = "calendar";
            this.calendarCheckBox.TabIndex = 7;
            this.calendarCheckBox.Text = "Calendar";
            this.calendarCheckBox.UseVisualStyleBackColor = true;
            // 
            // scheduleLabel
            // 
            this.scheduleLabel.AutoSize = true;
            this.scheduleLabel.Location = new System.Drawing.Point(20, 149);
            this.scheduleLabel.Name = "scheduleLabel";
            this.scheduleLabel.TabIndex = 8;
            this.scheduleLabel.Text = "Every (days):";
            // 
            // intervalUpDown
            // 
            this.intervalUpDown.Location = new System.Drawing.Point(120, 146);
            this.intervalUpDown.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.intervalUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.intervalUpDown.Name = "intervalUpDown";
            this.intervalUpDown.Size = new System.Drawing.Size(50, 20);
            this.intervalUpDown.TabIndex = 9;
            this.intervalUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // hourLabel
            // 
            this.hourLabel.AutoSize = true;
            this.hourLabel.Location = new System.Drawing.Point(220, 149);
            this.hourLabel.Name = "hourLabel";
            this.hourLabel.TabIndex = 10;
            this.hourLabel.Text = "at hour:";
            // 
            // hourUpDown
            // 
            this.hourUpDown.Location = new System.Drawing.Point(280, 146);
            this.hourUpDown.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.hourUpDown.Name = "hourUpDown";
            this.hourUpDown.Size = new System.Drawing.Size(50, 20);
            this.hourUpDown.TabIndex = 11;
            // 
            // hourSuffixLabel
            // 
            this.hourSuffixLabel.AutoSize = true;
            this.hourSuffixLabel.Location = new System.Drawing.Point(340, 149);
            this.hourSuffixLabel.Name = "hourSuffixLabel";
            this.hourSuffixLabel.TabIndex = 12;
            this.hourSuffixLabel.Text = "(0-23)";
            // 
            // optionsLabel
            // 
            this.optionsLabel.AutoSize = true;
            this.optionsLabel.Location = new System.Drawing.Point(20, 183);
            this.optionsLabel.Name = "optionsLabel";
            this.optionsLabel.TabIndex = 13;
            this.optionsLabel.Text = "Also back up:";
            // 
            // allMailCheckBox
            // 
            this.allMailCheckBox.AutoSize = true;
            this.allMailCheckBox.Location = new System.Drawing.Point(120, 182);
            this.allMailCheckBox.Name = "allMailCheckBox";
            this.allMailCheckBox.TabIndex = 14;
            this.allMailCheckBox.Text = "Gmail All Mail";
            this.allMailCheckBox.UseVisualStyleBackColor = true;
            // 
            // spamCheckBox
            // 
            this.spamCheckBox.AutoSize = true;
            this.spamCheckBox.Location = new System.Drawing.Point(240, 182);
            this.spamCheckBox.Name = "spamCheckBox";
            this.spamCheckBox.TabIndex = 15;
            this.spamCheckBox.Text = "Gmail Spam";
            this.spamCheckBox.UseVisualStyleBackColor = true;
            // 
            // trashCheckBox
            // 
            this.trashCheckBox.AutoSize = true;
            this.trashCheckBox.Location = new System.Drawing.Point(360, 182);
            this.trashCheckBox.Name = "trashCheckBox";
            this.trashCheckBox.TabIndex = 16;
            this.trashCheckBox.Text = "Gmail Trash";
            this.trashCheckBox.UseVisualStyleBackColor = true;
            // 
            // sharedFilesCheckBox
            // 
            this.sharedFilesCheckBox.AutoSize = true;
            this.sharedFilesCheckBox.Location = new System.Drawing.Point(120, 212);
            this.sharedFilesCheckBox.Name = "sharedFilesCheckBox";
            this.sharedFilesCheckBox.TabIndex = 17;
            this.sharedFilesCheckBox.Text = "Files shared with the user";
            this.sharedFilesCheckBox.UseVisualStyleBackColor = true;
            // 
            // BackupConfiguration
            // 
            this.Controls.Add(this.sharedFilesCheckBox);
            this.Controls.Add(this.trashCheckBox);
            this.Controls.Add(this.spamCheckBox);
            this.Controls.Add(this.allMailCheckBox);
            this.Controls.Add(this.optionsLabel);
            this.Controls.Add(this.hourSuffixLabel);
            this.Controls.Add(this.hourUpDown);
            this.Controls.Add(this.hourLabel);
            this.Controls.Add(this.intervalUpDown);
            this.Controls.Add(this.scheduleLabel);
            this.Controls.Add(this.calendarCheckBox);
            this.Controls.Add(this.contactsCheckBox);
            this.Controls.Add(this.docsCheckBox);
            this.Controls.Add(this.mailCheckBox);
            this.Controls.Add(this.itemsLabel);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.folderTextBox);
            this.Controls.Add(this.folderLabel);
            this.Name = "BackupConfiguration";
            this.Size = new System.Drawing.Size(574, 255);
            this.SetActive += new System.ComponentModel.CancelEventHandler(this.BackupConfiguration_SetActive);
            this.WizardFinish += new Wizard.UI.WizardPageEventHandler(this.BackupConfiguration_WizardFinish);
            this.Controls.SetChildIndex(this.Banner, 0);
            this.Controls.SetChildIndex(this.folderLabel, 0);
            this.Controls.SetChildIndex(this.folderTextBox, 0);
            this.Controls.SetChildIndex(this.browseButton, 0);
            this.Controls.SetChildIndex(this.itemsLabel, 0);
            this.Controls.SetChildIndex(this.mailCheckBox, 0);
            this.Controls.SetChildIndex(this.docsCheckBox, 0);
            this.Controls.SetChildIndex(this.contactsCheckBox, 0);
            this.Controls.SetChildIndex(this.calendarCheckBox, 0);
            this.Controls.SetChildIndex(this.scheduleLabel, 0);
            this.Controls.SetChildIndex(this.intervalUpDown, 0);
            this.Controls.SetChildIndex(this.hourLabel, 0);
            this.Controls.SetChildIndex(this.hourUpDown, 0);
            this.Controls.SetChildIndex(this.hourSuffixLabel, 0);
            this.Controls.SetChildIndex(this.optionsLabel, 0);
            this.Controls.SetChildIndex(this.allMailCheckBox, 0);
            this.Controls.SetChildIndex(this.spamCheckBox, 0);
            this.Controls.SetChildIndex(this.trashCheckBox, 0);
            this.Controls.SetChildIndex(this.sharedFilesCheckBox, 0);
            ((System.ComponentModel.ISupportInitialize)(this.intervalUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hourUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label folderLabel;
        private System.Windows.Forms.TextBox folderTextBox;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.Label itemsLabel;
        private System.Windows.Forms.CheckBox mailCheckBox;
        private System.Windows.Forms.CheckBox docsCheckBox;
        private System.Windows.Forms.CheckBox contactsCheckBox;
        private System.Windows.Forms.CheckBox calendarCheckBox;
        private System.Windows.Forms.Label scheduleLabel;
        private System.Windows.Forms.NumericUpDown intervalUpDown;
        private System.Windows.Forms.Label hourLabel;
        private System.Windows.Forms.NumericUpDown hourUpDown;
        private System.Windows.Forms.Label hourSuffixLabel;
        private System.Windows.Forms.Label optionsLabel;
        private System.Windows.Forms.CheckBox allMailCheckBox;
        private System.Windows.Forms.CheckBox spamCheckBox;
        private System.Windows.Forms.CheckBox trashCheckBox;
        private System.Windows.Forms.CheckBox sharedFilesCheckBox;
    }
}
