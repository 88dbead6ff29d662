namespace PelveTra
{
    partial class RestoreForm
    {

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RestoreForm));
            this.serviceTabControl = new System.Windows.Forms.TabControl();
            this.serviceImageList = new System.Windows.Forms.ImageList(this.components);
            this.userSearchTextBox = new System.Windows.Forms.TextBox();
            this.restoreUserListView = new System.Windows.Forms.ListView();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.userSearchPanel = new System.Windows.Forms.Panel();
            this.searchPic = new System.Windows.Forms.PictureBox();
            this.restoreUserImageList = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.userSearchPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.searchPic)).BeginInit();
            this.SuspendLayout();
            // 
            // serviceTabControl
            // 
            this.serviceTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.serviceTabControl.Font = new System.Drawing.Font("Verdana", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.serviceTabControl.ImageList = this.serviceImageList;
            this.serviceTabControl.ItemSize = new System.Drawing.Size(141, 24);
            this.serviceTabControl.Location = new System.Drawing.Point(0, 0);
            this.serviceTabControl.Name = "serviceTabControl";
            this.serviceTabControl.SelectedIndex = 0;
            this.serviceTabControl.Size = new System.Drawing.Size(575, 552);
            this.serviceTabControl.TabIndex = 2;
            this.serviceTabControl.SelectedIndexChanged += new System.EventHandler(this.serviceTabControl_SelectedIndexChanged);
            // 
            // serviceImageList
            // 
            this.serviceImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("serviceImageList.ImageStream")));
            this.serviceImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.serviceImageList.Images.SetKeyName(0, "docs-16.png");
            this.serviceImageList.Images.SetKeyName(1, "googlemail-16.png");
            this.serviceImageList.Images.SetKeyName(2, "calendar-16.png");
            this.serviceImageList.Images.SetKeyName(3, "peoplemode-16.png");
            // 
            // userSearchTextBox
            // 
            this.userSearchTextBox.Location = new System.Drawing.Point(5, 10);
            this.userSearchTextBox.Name = "userSearchTextBox";
            this.userSearchTextBox.Size = new System.Drawing.Size(205, 20);
            this.userSearchTextBox.TabIndex = 1;
            this.userSearchTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.userSearchTextBox_KeyPress);
            // 
            // restoreUserListView
            // 
            this.restoreUserListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.restoreUserListView.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.restoreUserListView.FullRowSelect = true;
            this.restoreUserListView.HideSelection = false;
            this.restoreUserListView.Location = new System.Drawing.Point(0, 38);
            this.restoreUserListView.MultiSelect = false;
            this.restoreUserListView.Name = "restoreUserListView";
            this.restoreUserListView.Size = new System.Drawing.Size(315, 514);
            this.restoreUserListView.TabIndex = 3;
            this.restoreUserListView.UseCompatibleStateImageBehavior = false;
            this.restoreUserListView.View = System.Windows.Forms.View.Details;
            this.restoreUserListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.restoreUserListView_ColumnClick);
            this.restoreUserListView.SelectedIndexChanged += new System.EventHandler(this.restoreUserListView_SelectedIndexChanged);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.restoreUserListView);
            this.splitContainer1.Panel1.Controls.Add(this.userSearchPanel);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.serviceTabControl);
            this.splitContainer1.Size = new System.Drawing.Size(892, 552);
            this.splitContainer1.SplitterDistance = 315;
            this.splitContainer1.SplitterWidth = 2;
            this.splitContainer1.TabIndex = 4;
            // 
            // userSearchPanel
            // 
            this.userSearchPanel.Controls.Add(this.searchPic);
            this.userSearchPanel.Controls.Add(this.userSearchTextBox);
            this.userSearchPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.userSearchPanel.Location = new System.Drawing.Point(0, 0);
            this.userSearchPanel.Name = "userSearchPanel";
            this.userSearchPanel.Size = new System.Drawing.Size(315, 38);
            this.userSearchPanel.TabIndex = 4;
            // 
            // searchPic
            // 
            this.searchPic.BackColor = System.Drawing.Color.White;
            this.searchPic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.searchPic.Image = ((System.Drawing.Image)(resources.GetObject("searchPic.Image")));
            this.searchPic.Location = new System.Drawing.Point(192, 12);
            this.searchPic.Name = "searchPic";
            this.searchPic.Size = new System.Drawing.Size(16, 16);
            this.searchPic.TabIndex = 3;
            this.searchPic.TabStop = false;
            this.searchPic.Click += new System.EventHandler(this.searchPic_Click);
            // 
            // restoreUserImageList
            // 
            this.restoreUserImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("restoreUserImageList.ImageStream")));
            this.restoreUserImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.restoreUserImageList.Images.SetKeyName(0, "ok.png");
            this.restoreUserImageList.Images.SetKeyName(1, "inactive.png");
            this.restoreUserImageList.Images.SetKeyName(2, "invalid.png");
            // 
            // RestoreForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(892, 552);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RestoreForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Restore Mail, Docs, Contacts and Calendar";
            this.Load += new System.EventHandler(this.RestoreForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.userSearchPanel.ResumeLayout(false);
            this.userSearchPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.searchPic)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.TabControl serviceTabControl;
        private System.Windows.Forms.TextBox userSearchTextBox;
        private System.Windows.Forms.ListView restoreUserListView;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel userSearchPanel;
        private System.Windows.Forms.PictureBox searchPic;
        private System.Windows.Forms.ImageList restoreUserImageList;
        private System.Windows.Forms.ImageList serviceImageList;
    }
}
