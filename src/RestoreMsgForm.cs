/*
 * Small progress dialog for restores: callers set the message text, can hide the animated picture
 * when the work ends, and can turn the word "log" in the message into a link that opens the error
 * log file.
 */
using System;
using System.Windows.Forms;

namespace PelveTra
{
    public partial class RestoreMsgForm : Form
    {
        public RestoreMsgForm()
        {
            InitializeComponent();
        }

        public void UpdateMsg(object msg)
        {
            msgLabel.Text = (string)msg;
        }

        public void HideGif()
        {
            gifPictureBox.Visible = false;
        }

        public void SetLogLink(object msg)
        {
            string s = (string)msg;
            // IndexOf returns -1 when "log" is absent; Links.Add then throws and the empty catch
            // leaves the label without a link.
            int linkBegin = s.IndexOf("log");
            try
            {
                msgLabel.Links.Add(linkBegin, 3);
            }
            catch (Exception)
            { }
        }

        private void msgLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string logPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "\\PelveTra\\Logs\\error.log";
            System.Diagnostics.Process.Start(logPath);
        }
    }
}
