/*
 * Shows a local backup folder as a checklist of subfolders and files, and uploads the checked
 * entries to Google Drive on a background worker. LoadDocs fills the list. Double-click calls it
 * again to go into a subfolder, or to the parent through the '..' row, and column clicks re-sort
 * through the shared sorter. A Restore click turns the checked rows into a list of paths for the
 * worker. Its DoWork, ProgressChanged and RunWorkerCompleted handlers share m_errorCount and
 * m_msgForm to report the outcome. The public m_selectedUserAccount is read when a restore starts
 * and is passed to the restore API.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using System.IO;
using System.ComponentModel;
using System.Threading;

using Google.Apis.Drive.v2;
using Google.Apis.Drive.v2.Data;

namespace PelveTra
{
    public class DocsRestorePage : TabPage
    {
        /// <summary>
        /// Failures in one restore run. The worker thread writes it through Interlocked, and
        /// RunWorkerCompleted reads and resets it on the UI thread.
        /// </summary>
        private int m_errorCount;
        private DocsListViewColumnSorter m_lvColumnSorter;
        /// <summary>
        /// Folder now listed. It is null before the first LoadDocs and after SetToInitialState, and
        /// double-click does nothing while it is null.
        /// </summary>
        private String m_currentPath;
        public String m_selectedUserAccount;
        /// <summary>
        /// Created on the first Restore click and reused. It is kept after a run with errors so the
        /// log link stays visible, and disposed and cleared after a run without errors.
        /// </summary>
        private RestoreMsgForm m_msgForm;
        #region members
        private IContainer components;
        private ImageList docImageList;
        private ListView docsListView;
        private Panel toolbarPanel;
        private Button restoreBtn;
        private Panel mainPanel;
        private Label pathLabel;
        private Label preLabel;
        private GroupBox hLineGroupBox;
        #endregion

        public DocsRestorePage()
        {
            InitializeComponent();

            m_lvColumnSorter = new DocsListViewColumnSorter();
            docsListView.ListViewItemSorter = m_lvColumnSorter;
            this.ImageIndex = 0;
            this.Text = "    Document    ";
            InitDocsListView();

            // Removing a handler that is not attached has no effect. LoadDocs attaches ItemChecked
            // once the rows are in place.
            docsListView.ItemChecked -= docsListView_ItemChecked;
        }

        private void InitDocsListView()
        {
            docsListView.Dock = DockStyle.Fill;
            docsListView.BorderStyle = BorderStyle.None;
            docsListView.Margin = new Padding(0, 0, 0, 0);
            docsListView.View = View.Details;
            docsListView.CheckBoxes = true;

            // Column 0 holds names and column 1 sizes. The sorter's cases 0 and 1 rely on this
            // order and on each row having exactly one sub-item.
            docsListView.Columns.Add("Name", 250, HorizontalAlignment.Left);
            docsListView.Columns.Add("Size", 180, HorizontalAlignment.Left);
        }

        /// <summary>
        /// Clears the account, path, rows, labels and button. The sorter keeps its column and
        /// direction.
        /// </summary>
        public void SetToInitialState()
        {
            m_selectedUserAccount = null;
            m_currentPath = null;
            docsListView.Items.Clear();
            restoreBtn.Enabled = false;
            preLabel.Visible = false;
            pathLabel.Text = String.Empty;
        }

        public void LoadDocs(String docPath)
        {
            preLabel.Visible = true;
            m_currentPath = docPath;
            pathLabel.Text = docPath;

            // Setting ListViewItemSorter makes the ListView sort. Detaching it avoids sorting
            // during the refill, and reassigning it at the end sorts once with the current column
            // and direction.
            docsListView.ListViewItemSorter = null;
            // The handler stays off while rows are rebuilt and is reattached after EndUpdate.
            docsListView.ItemChecked -= docsListView_ItemChecked;
            docsListView.BeginUpdate();

            // load
            docsListView.Items.Clear();
            // The '..' row depends on the grandparent of docPath being different from
            // GlobalVars.BackupPath, compared as exact strings. With backup root R, R\x\y gets no
            // '..' row while R\x\y\z does. GetParent returns null at a drive root, so docPath
            // needs at least two parents.
            if (Directory.GetParent(docPath).Parent.FullName != GlobalVars.BackupPath)
            {
                ListViewItem parentItem = new ListViewItem("..", 0);      // folder image index: 0
                parentItem.SubItems.Add(String.Empty);
                docsListView.Items.Add(parentItem);
            }
            // Folders get image 0 and files image 1. The sorter, the double-click handler and the
            // restore code all use this index to tell the two apart.
            DirectoryInfo di = new DirectoryInfo(docPath);
            foreach (DirectoryInfo subDir in di.GetDirectories())
            {
                ListViewItem lvItem = new ListViewItem(subDir.Name, 0);     // folder image index: 0
                lvItem.SubItems.Add(String.Empty);
                docsListView.Items.Add(lvItem);
            }
            foreach (FileInfo file in di.GetFiles())
            {
                ListViewItem lvItem = new ListViewItem(file.Name, 1);       // document image index:1
                String sizeText = HelperUtilities.GetFileKBSize(file.Length);
                lvItem.SubItems.Add(sizeText);
                docsListView.Items.Add(lvItem);
            }

            docsListView.EndUpdate();
            // Removing before adding keeps exactly one subscription, even though LoadDocs runs on
            // every folder change.
            docsListView.ItemChecked -= docsListView_ItemChecked;
            docsListView.ItemChecked += docsListView_ItemChecked;

            docsListView.ListViewItemSorter = m_lvColumnSorter;
        }

        /// <summary>
        /// Clicking the sorted column flips its direction, and from None it goes to Ascending.
        /// Clicking another column sorts that column ascending.
        /// </summary>
        private void docsListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Determine if clicked column is already the column that is being sorted.
            if (e.Column == m_lvColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (m_lvColumnSorter.order == SortOrder.Ascending)
                {
                    m_lvColumnSorter.order = SortOrder.Descending;
                }
                else
                {
                    m_lvColumnSorter.order = SortOrder.Ascending;
                }
            }
            else
            {
                m_lvColumnSorter.SortColumn = e.Column;
                m_lvColumnSorter.order = SortOrder.Ascending;
            }

            docsListView.Sort();
        }

        private void docsListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (docsListView.CheckedItems.Count > 0)
            {
                restoreBtn.Enabled = true;
                return;
            }
            restoreBtn.Enabled = false;
        }

        private void docsListView_DoubleClick(object sender, EventArgs e)
        {
            if (docsListView.SelectedItems.Count > 0)
            {
                // open folder
                ListViewItem lvItem = docsListView.SelectedItems[0];
                // Only folder rows navigate. '..' moves to the parent of the current path, and any
                // other folder name is appended to it.
                if (lvItem.ImageIndex == 0 && !String.IsNullOrEmpty(m_currentPath))
                {
                    String path;
                    if(lvItem.Text.Trim() != "..") 
                    {
                        path = Path.Combine(m_currentPath, lvItem.Text);
                    }
                    else 
                    {
                        path = Directory.GetParent(m_currentPath).FullName;
                    }
                    LoadDocs(path);
                }
            }
        }

        private void restoreBtn_Click(object sender, EventArgs e)
        {
            if (docsListView.CheckedItems.Count == 0)
            {
                return;
            }

            if (m_msgForm == null)
            {
                m_msgForm = new RestoreMsgForm();
            }

            // The button stays disabled until RunWorkerCompleted enables it again.
            restoreBtn.Enabled = false;
            StartRestoreThread();
        }

        private void StartRestoreThread()
        {
            IList<DocsRestoreItem> list = new List<DocsRestoreItem>();
            DocsRestoreItem restoreItem;
            // pathLabel.Text is the folder that LoadDocs last showed, so each path is that folder
            // joined with the row text.
            foreach (ListViewItem lvItem in docsListView.CheckedItems)
            {
                restoreItem = new DocsRestoreItem();
                restoreItem.localPath = Path.Combine(pathLabel.Text, lvItem.Text);
                restoreItem.isFolder = lvItem.ImageIndex == 0;
                list.Add(restoreItem);
            }

            BackgroundWorker restoreWorker = new BackgroundWorker();
            restoreWorker.DoWork += docsRestoreWorker_DoWork;
            restoreWorker.RunWorkerCompleted += docsRestoreWorker_RunWorkerCompleted;
            // ReportProgress throws unless WorkerReportsProgress is true.
            restoreWorker.WorkerReportsProgress = true;
            restoreWorker.ProgressChanged += docsRestoreWorker_ProgressChanged;
            if (!restoreWorker.IsBusy)
            {
                restoreWorker.RunWorkerAsync(list);
            }
        }

        private void docsRestoreWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs off the UI thread. The error count restarts at zero for each run.
            Interlocked.Exchange(ref m_errorCount, 0);
            BackgroundWorker bw = sender as BackgroundWorker;
            // -1 is the value ProgressChanged treats as the start signal. Any other report must
            // carry a non-null UserState, because ProgressChanged calls ToString on it.
            bw.ReportProgress(-1);

            IList<DocsRestoreItem> restoreList = e.Argument as IList<DocsRestoreItem>;

            DocsRestoreAPI api = new DocsRestoreAPI(m_selectedUserAccount);
            Google.Apis.Drive.v2.Data.File restoreRootFolder = null;
            try
            {
                // If the root folder can't be fetched or created, the error is logged and
                // restoreRootFolder stays null. The loop below still runs and passes null to each
                // restore call.
                restoreRootFolder = api.GetOrCreateRestoreRoot();
            }
            catch (Exception ex)
            {
                String error = "     Error message:" + ex.Message;
                if (ex.InnerException != null) error += "    " + ex.InnerException.Message;
                GlobalVars.ErrorLogger.Error("Failed to get/create 'PelveTraRestore' folder.  " + error);
            }

            foreach (DocsRestoreItem item in restoreList)
            {
                if (item.isFolder)
                {
                    bool isSucceed = api.RestoreFolderToCloud(item.localPath, restoreRootFolder, bw);
                    if (!isSucceed) Interlocked.Increment(ref m_errorCount);

                    String folderLog = "Restore folder:  " + item.localPath;
                    if(isSucceed) folderLog += "   successfully. " + Environment.NewLine;
                    else  folderLog += "   finished with errors." + Environment.NewLine;
                    GlobalVars.RestoreLogger.Info(folderLog);
                }
                else
                {
                    bool isSucceed = api.RestoreFileToCloud(item.localPath, restoreRootFolder, bw);
                    if (!isSucceed) Interlocked.Increment(ref m_errorCount);

                    String fileLog = "Restore file:   " + item.localPath;
                    if (isSucceed) fileLog += "   successfully. " + Environment.NewLine;
                    else  fileLog += "   failed." + Environment.NewLine;
                    GlobalVars.RestoreLogger.Info(fileLog);
                }
            }
        }

        private void docsRestoreWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after DoWork ends. When there were errors, an exception that
            // ended DoWork among them, the form stays open with a log link; otherwise it is disposed.
            if (e.Error != null)
            {
                // e.Error is set when DoWork threw. Counting it sends control into the error
                // branch below.
                GlobalVars.ErrorLogger.Error("Restore failed for " + m_selectedUserAccount + ".  Error message: " + e.Error.Message);
                Interlocked.Increment(ref m_errorCount);
            }
            if (m_errorCount > 0)
            {
                if (m_msgForm != null)
                {
                    String digest = "Restore finished, but error happened. Get more information from the log file.";
                    m_msgForm.SetLogLink(digest);
                    m_msgForm.UpdateMsg(digest);
                }
                Interlocked.Exchange(ref m_errorCount, 0);
            }
            else if(m_msgForm != null)
            {
                m_msgForm.Dispose();
                m_msgForm = null;
            }

            if (docsListView.CheckedItems.Count > 0) restoreBtn.Enabled = true;
        }

        void docsRestoreWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (m_msgForm != null)
            {
                if (e.ProgressPercentage == -1)
                {
                    m_msgForm.UpdateMsg("Restore is starting...");
                    // ShowDialog blocks this handler until the form closes. Its modal loop still
                    // delivers later ProgressChanged and RunWorkerCompleted events, which update
                    // or dispose this same form.
                    m_msgForm.ShowDialog();
                }
                else
                {
                    m_msgForm.UpdateMsg(e.UserState.ToString());
                }
            }
        }

        #region System member method
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout. Image list index 0 is the folder icon and index 1 the document icon,
        /// matching the indexes used by LoadDocs and the sorter.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocsRestorePage));
            this.docImageList = new System.Windows.Forms.ImageList(this.components);
            this.docsListView = new System.Windows.Forms.ListView();
            this.toolbarPanel = new System.Windows.Forms.Panel();
            this.hLineGroupBox = new System.Windows.Forms.GroupBox();
            this.preLabel = new System.Windows.Forms.Label();
            this.pathLabel = new System.Windows.Forms.Label();
            this.restoreBtn = new System.Windows.Forms.Button();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.toolbarPanel.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // docImageList
            // 
            this.docImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("docImageList.ImageStream")));
            this.docImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.docImageList.Images.SetKeyName(0, "folder.png");
            this.docImageList.Images.SetKeyName(1, "docs-16.png");
            // 
            // docsListView
            // 
            this.docsListView.LargeImageList = this.docImageList;
            this.docsListView.Location = new System.Drawing.Point(80, 58);
            this.docsListView.Name = "docsListView";
            this.docsListView.Size = new System.Drawing.Size(121, 97);
            this.docsListView.SmallImageList = this.docImageList;
            this.docsListView.TabIndex = 1;
            this.docsListView.UseCompatibleStateImageBehavior = false;
            this.docsListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.docsListView_ColumnClick);
            this.docsListView.DoubleClick += new System.EventHandler(this.docsListView_DoubleClick);
            // 
            // toolbarPanel
            // 
            this.toolbarPanel.BackColor = System.Drawing.Color.White;
            this.toolbarPanel.Controls.Add(this.hLineGroupBox);
            this.toolbarPanel.Controls.Add(this.preLabel);
            this.toolbarPanel.Controls.Add(this.pathLabel);
            this.toolbarPanel.Controls.Add(this.restoreBtn);
            this.toolbarPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolbarPanel.Location = new System.Drawing.Point(0, 0);
            this.toolbarPanel.Name = "toolbarPanel";
            this.toolbarPanel.Size = new System.Drawing.Size(750, 41);
            this.toolbarPanel.TabIndex = 2;
            // 
            // hLineGroupBox
            // 
            this.hLineGroupBox.Location = new System.Drawing.Point(-45, 39);
            this.hLineGroupBox.Name = "hLineGroupBox";
            this.hLineGroupBox.Size = new System.Drawing.Size(2000, 2);
            this.hLineGroupBox.TabIndex = 2;
            this.hLineGroupBox.TabStop = false;
            // 
            // preLabel
            // 
            this.preLabel.AutoSize = true;
            this.preLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.preLabel.Location = new System.Drawing.Point(115, 15);
            this.preLabel.Name = "preLabel";
            this.preLabel.Size = new System.Drawing.Size(39, 13);
            this.preLabel.TabIndex = 2;
            this.preLabel.Text = "Folder:";
            this.preLabel.Visible = false;
            // 
            // pathLabel
            // 
            this.pathLabel.AutoSize = true;
            this.pathLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pathLabel.Location = new System.Drawing.Point(163, 15);
            this.pathLabel.Name = "pathLabel";
            this.pathLabel.Size = new System.Drawing.Size(0, 13);
            this.pathLabel.TabIndex = 2;
            // 
            // restoreBtn
            // 
            this.restoreBtn.Enabled = false;
            this.restoreBtn.Location = new System.Drawing.Point(20, 9);
            this.restoreBtn.Name = "restoreBtn";
            this.restoreBtn.Size = new System.Drawing.Size(75, 23);
            this.restoreBtn.TabIndex = 0;
            this.restoreBtn.Text = "Restore";
            this.restoreBtn.UseVisualStyleBackColor = true;
            this.restoreBtn.Click += new System.EventHandler(this.restoreBtn_Click);
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.docsListView);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 41);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(750, 291);
            this.mainPanel.TabIndex = 3;
            // 
            // DocsRestorePage
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.toolbarPanel);
            this.Size = new System.Drawing.Size(750, 332);
            this.toolbarPanel.ResumeLayout(false);
            this.toolbarPanel.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
