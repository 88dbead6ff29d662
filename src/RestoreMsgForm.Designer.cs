namespace PelveTra
{
    partial class RestoreMsgForm
    {

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Under Mono a modal form disposed without Close leaves its owner disabled.
            if (disposing && Modal)
            {
                Close();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RestoreMsgForm));
            this.gifPictureBox = new System.Windows.Forms.PictureBox();
            this.msgLabel = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.gifPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // gifPictureBox
            // 
            this.gifPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("gifPictureBox.Image")));
            this.gifPictureBox.Location = new System.Drawing.Point(14, 9);
            this.gifPictureBox.Name = "gifPictureBox";
            this.gifPictureBox.Size = new System.Drawing.Size(42, 42);
            this.gifPictureBox.TabIndex = 0;
            this.gifPictureBox.TabStop = false;
            // 
            // msgLabel
            // 
            this.msgLabel.AutoSize = true;
            this.msgLabel.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.msgLabel.Location = new System.Drawing.Point(84, 22);
            this.msgLabel.Name = "msgLabel";
            this.msgLabel.Size = new System.Drawing.Size(16, 15);
            this.msgLabel.TabIndex = 1;
            this.msgLabel.Text = "   ";
            this.msgLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.msgLabel_LinkClicked);
            // 
            // RestoreMsgForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(523, 57);
            this.Controls.Add(this.msgLabel);
            this.Controls.Add(this.gifPictureBox);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RestoreMsgForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Restoring...";
            ((System.ComponentModel.ISupportInitialize)(this.gifPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox gifPictureBox;
        private System.Windows.Forms.LinkLabel msgLabel;
    }
}
