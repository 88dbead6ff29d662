/*
 * Lets the user pick a mail folder of an account, page through its stored messages fifty at a time
 * or search them, and restore the checked messages. The folder list comes from MailRestoreAPI on a
 * BackgroundWorker after a sign-in. Message pages, counts and folder-name lookups come from the
 * SqliteDBForMail that InitializeMailPage opens for the account, so that call must come before any
 * folder is chosen. Each page load records the query it used, and the pager buttons reuse that
 * query with the indexes SetPager stored. A restore collects file paths on the UI thread, then a
 * second worker signs in, restores and logs each file, and its progress reports drive a modal
 * RestoreMsgForm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using Limilabs.Client.IMAP;

namespace PelveTra
{
    /// <summary>
    /// A tab page that holds a folder list on the left, a checkable message list filling the rest,
    /// and a toolbar with restore, search and pager controls.
    /// </summary>
    public class MailRestorePage : TabPage
    {
        /// <summary>
        /// Page size used both for the database queries and for the pager arithmetic in SetPager
        /// and preBtn_Click.
        /// </summary>
        private const int NUMOFMAILPERPAGE = 50;

        /// <summary>
        /// Account whose mail is shown; the restore worker reads it to sign in and to build the
        /// local backup path.
        /// </summary>
        private string m_selectedUserAccount;
        /// <summary>
        /// Full folder name as the database knows it, mapped from the display name in the list box;
        /// null means no folder is selected.
        /// </summary>
        private string m_mailBoxFolderFullName;
        /// <summary>
        /// Null whenever no account is set, and every loading method checks for that before it
        /// queries.
        /// </summary>
        private SqliteDBForMail m_sqliteDB;

        /// <summary>
        /// Total number of messages matching the current folder and query, as counted by SetPager.
        /// </summary>
        private int m_recordCount;
        /// <summary>
        /// Failure count for one restore run. It is written by the worker thread and read on the UI
        /// thread, and it is reset at the start of the work and after a failure is reported.
        /// </summary>
        private int m_errorCount;
        /// <summary>
        /// Query behind the page on screen. Null or empty means a plain folder listing, which tells
        /// the pager buttons whether to call LoadMails or LoadSearchMails.
        /// </summary>
        private string m_currentQueryText;
        /// <summary>
        /// One-based position of the first message on the current page, or 0 when nothing matches.
        /// </summary>
        private int m_pagerFirstIdx;
        /// <summary>
        /// One-based position of the last message on the current page, never above m_recordCount.
        /// </summary>
        private int m_pagerLastIdx;
        /// <summary>
        /// Progress dialog kept across restore runs until a run with no errors disposes it.
        /// </summary>
        private RestoreMsgForm m_msgForm;
        private ListViewColumnSorter lvColumnSorter;

        private IContainer components;
        private Panel toolbarPanel;
        private Button nextBtn;
        private Button preBtn;
        private TextBox searchTextBox;
        private Button restoreBtn;
        private ListBox mailBoxListBox;
        private Panel leftPanel;
        private ListView mailsListView;
        private ColumnHeader senderOrReceiverColumnHeader;
        private ColumnHeader subjectColumnHeader;
        private ColumnHeader dateColumnHeader;
        private ImageList mailImageList;
        private Label currentIdxLabel;
        private Panel toolbarRightPanel;
        private Panel toolbarLeftPanel;
        private Panel toolBarBottomPanel;
        private PictureBox searchPicBox;
        private GroupBox hLineGroupBox;

        public MailRestorePage()
		{
            InitializeComponent();            
            this.ImageIndex = 1;            
            this.Text = "      Mail       ";
            // The label stays hidden until SetPager fills it for a loaded page.
            currentIdxLabel.Visible = false;
            // Create an instance of a ListView column sorter and assign it 
            // to the ListView control.
            lvColumnSorter = new ListViewColumnSorter();
            this.mailsListView.ListViewItemSorter = lvColumnSorter;
		}

        /// <summary>
        /// The folder list is requested first, but its worker reports back only through later UI
        /// events, so the database set below is ready before the user can pick a folder.
        /// </summary>
        public void InitializeMailPage(string userAccount)
        {                        
            if (!string.IsNullOrEmpty(userAccount))
                initMailBoxList(userAccount);

            //should re-init the variables
            mailBoxListBox.SelectedIndex = -1;
            // The old folder and query are dropped so the pager and the restore paths cannot refer
            // to the previous account.
            m_mailBoxFolderFullName = null;
            m_currentQueryText = null;

            //should init the userAccount every time
            m_selectedUserAccount = userAccount;

            // A null or empty account turns the page into a read-only empty state with no
            // database.
            if (string.IsNullOrEmpty(userAccount))
            {
                mailBoxListBox.Enabled = false;
                m_sqliteDB =  null;
                searchTextBox.Enabled = false;
                restoreBtn.Enabled = false;
            }
            else
            {
                mailBoxListBox.Enabled = true;                
                m_sqliteDB = new SqliteDBForMail(userAccount);
                searchTextBox.Enabled = true;
            }
        }

        /// <summary>
        /// Starts a fresh worker for every call. Its events run on the UI thread, so the handlers
        /// may update the list box directly.
        /// </summary>
        private void initMailBoxList(string userAccount)
        {
            mailBoxListBox.Items.Clear();
            
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(getMailFoldersWorkder_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(getMailFoldersWorkder_RunWorkerCompleted);
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += new ProgressChangedEventHandler(getMailFoldersWorkder_ProgressChanged);
            worker.RunWorkerAsync(userAccount);
        }

        /// <summary>
        /// Runs on the worker thread. Progress 0 makes the UI show a placeholder, and progress 100
        /// carries the finished list, so no control is touched here.
        /// </summary>
        private void getMailFoldersWorkder_DoWork(object sender, DoWorkEventArgs e)
        {
            string userAccount = (string)e.Argument;
            BackgroundWorker worker = (BackgroundWorker)sender;
            worker.ReportProgress(0);

            MailRestoreAPI mailRestoreAPI = new MailRestoreAPI(userAccount);
            if (mailRestoreAPI.Authenticate())
            {
                List<FolderInfo> folders = mailRestoreAPI.GetAllFolders();
                // The folders are ordered by name with the default string comparison before the
                // special folders are moved.
                IList<FolderInfo> sortedFolders = folders.OrderBy(f => f.Name).ToList();

                // SingleOrDefault throws if two folders share this name. The exception then
                // reaches RunWorkerCompleted as e.Error and is logged there.
                FolderInfo gmailFolder = sortedFolders.SingleOrDefault(f => f.Name == MailBoxName.GMAIL_FULLNAME);
                if ( gmailFolder != null)
                {
                    sortedFolders.Remove(gmailFolder);
                }
               
                //let inbox be the first item in the collection
                FolderInfo inboxFolder = sortedFolders.SingleOrDefault(f => f.Name == MailBoxName.INBOX_FULLNAME);
                if (inboxFolder != null)
                {
                    sortedFolders.Remove(inboxFolder);
                    sortedFolders.Insert(0, inboxFolder);
                }

                // The list is sent only when authentication succeeds. Otherwise the listbox stays
                // disabled, and RunWorkerCompleted shows the failure in place of the placeholder.
                worker.ReportProgress(100, sortedFolders);
                // Left null when sign-in fails, and RunWorkerCompleted treats a null result as a
                // failure.
                e.Result = sortedFolders;
            }               
        }

        /// <summary>
        /// Runs on the UI thread. The two percentages used by the worker act only as markers: 0 for
        /// started and 100 for the finished list.
        /// </summary>
        private void getMailFoldersWorkder_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 0)
            {
                mailBoxListBox.Items.Clear();
                mailBoxListBox.Items.Add("Getting mail folders...");
                mailBoxListBox.Enabled = false;
            }     
           

            if (e.ProgressPercentage == 100)
            {
                mailBoxListBox.Items.Clear();
                mailBoxListBox.Enabled = true;

                List<FolderInfo> folders = (List<FolderInfo>)e.UserState;
                foreach (FolderInfo folder in folders)
                {
                    // The list box holds display names, not FolderInfo objects. A selection is
                    // later turned back into a full name through the database.
                    mailBoxListBox.Items.Add(MailBoxName.GetNormalizedPathNameForMailbox(folder));
                }
            }

        }

        private void getMailFoldersWorkder_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A fetch that threw or could not sign in sent no list, so the user is told it failed.
            if (e.Error != null)
                GlobalVars.ErrorLogger.Error("Getting mail folders failed.  Error message: " + e.Error.GetBaseException().Message);
            if (e.Error != null || e.Result == null)
            {
                mailBoxListBox.Items.Clear();
                mailBoxListBox.Items.Add("Getting mail folders failed.");
            }

            // Leaves nothing selected so the user has to pick a folder before any mail loads.
            mailBoxListBox.SelectedIndex = -1;           
        }

        /// <summary>
        /// Also fires when the selection is cleared, for example by InitializeMailPage. That case
        /// takes the else branch and empties the message list.
        /// </summary>
        private void mailBoxListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
         
            if (mailBoxListBox.SelectedItems.Count > 0 && m_sqliteDB != null)
            {
                string mailBoxName = mailBoxListBox.SelectedItem.ToString();
                if (!string.IsNullOrEmpty(mailBoxName))
                    m_mailBoxFolderFullName = m_sqliteDB.GetFullNameFromPathName(mailBoxName);

                // The columns must be rebuilt after m_mailBoxFolderFullName changes, because the
                // first column switches between "From" and "To".
                SetMailListViewToMailFormat();

                LoadMails(0);

            }
            else
            {
                mailsListView.Items.Clear();
                m_mailBoxFolderFullName = null;                

                currentIdxLabel.Visible = false;
                SetMailListViewToMailFormat();
            }

            // The box is cleared so an old query is not shown against a new folder. On a selection,
            // LoadMails has already reset the stored query.
            searchTextBox.Text = string.Empty;
        }

        /// <summary>
        /// Replaces the designer's column headers with three columns that match the text and two
        /// sub-items added by DisplayMailsInListView.
        /// </summary>
        private void SetMailListViewToMailFormat()
        {
            mailsListView.View = View.Details;
            mailsListView.CheckBoxes = true;
            mailsListView.Columns.Clear();

            if (m_mailBoxFolderFullName == MailBoxName.SENTMAIL_FULLNAME)
            {
                mailsListView.Columns.Add("To ", 160, HorizontalAlignment.Left);
            }
            else
            {
                mailsListView.Columns.Add("From", 160, HorizontalAlignment.Left);
            }

            mailsListView.Columns.Add("Subject", 330, HorizontalAlignment.Left);
            mailsListView.Columns.Add("Date", 90, HorizontalAlignment.Left);
        }

        /// <summary>
        /// A null list adds nothing. Items are appended, so callers clear the view first.
        /// </summary>
        private void DisplayMailsInListView(IList<MailEntity> mailList)
        {
            if (mailList != null)
            {

                string senderOrRecver = string.Empty;
                ListViewItem item;
                foreach (MailEntity mail in mailList)
                {
                    senderOrRecver = string.Empty;
                    
                    if (m_mailBoxFolderFullName == MailBoxName.SENTMAIL_FULLNAME)
                    {
                        senderOrRecver = mail.To;
                    }
                    else
                    {
                        senderOrRecver = mail.From;
                    }
                   
                    // Image index 1 of mailImageList, the one keyed "googlemail-16.png".
                    item = new ListViewItem(senderOrRecver, 1);
                    item.SubItems.Add(mail.Subject);
                    item.SubItems.Add(mail.Date);

                    //set the mail file name
                    item.Tag = mail.LocalPath;

                    mailsListView.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Clearing the query makes the pager buttons page through the plain folder listing
        /// afterwards.
        /// </summary>
        private void LoadMails(int startMailIdx)
        {
            mailsListView.Items.Clear();
            m_currentQueryText = null;

            if (m_sqliteDB != null)
            {
                IList<MailEntity> mailList = m_sqliteDB.GetMails(m_mailBoxFolderFullName, startMailIdx, NUMOFMAILPERPAGE);
                if (mailList != null)
                {
                    DisplayMailsInListView(mailList);

                    //update the index in the pager
                    SetPager(null, m_mailBoxFolderFullName, startMailIdx);
                }
            }

        }

        /// <summary>
        /// The query is stored even when it is empty. The pager buttons then treat an empty query
        /// as a plain listing and call LoadMails.
        /// </summary>
        private void LoadSearchMails(string queryText, int startMailIdx)
        {
            mailsListView.Items.Clear();
            m_currentQueryText = queryText;

            if (m_sqliteDB != null)
            {
                IList<MailEntity> mailList = m_sqliteDB.SearchMails(queryText, m_mailBoxFolderFullName, startMailIdx, NUMOFMAILPERPAGE);
                DisplayMailsInListView(mailList);

                SetPager(queryText, m_mailBoxFolderFullName, startMailIdx);
            }
        }


        /// <summary>
        /// Recounts from the database on every page change. For example, 120 matches and a start of
        /// 100 give first 101 and last min(150, 120) = 120, shown as "101-120 of 120", with
        /// Previous enabled and Next disabled.
        /// </summary>
        private void SetPager(string queryText, string mailboxFullName, int startMailIdx)
        {
            if (m_sqliteDB == null) return;

            m_recordCount = m_sqliteDB.GetCountNumOfMails(mailboxFullName, queryText);

            // With no matches, start 0 gives first 0 because 1 > 0, so the label reads "0-0 of 0"
            // and both buttons are disabled.
            m_pagerFirstIdx = startMailIdx + 1 > m_recordCount ? m_recordCount : startMailIdx + 1;
            m_pagerLastIdx = startMailIdx + NUMOFMAILPERPAGE > m_recordCount ? m_recordCount : startMailIdx + NUMOFMAILPERPAGE;

            currentIdxLabel.Text = m_pagerFirstIdx.ToString() + "-" + m_pagerLastIdx.ToString() + " of " + m_recordCount.ToString();
            currentIdxLabel.Visible = true;

            if (m_pagerFirstIdx <= 1)
            {
                preBtn.Enabled = false;
            }
            else
            {
                preBtn.Enabled = true;
            }

            if (m_pagerLastIdx < m_recordCount)
            {
                nextBtn.Enabled = true;
            }
            else
            {
                nextBtn.Enabled = false;
            }
        }

        /// <summary>
        /// Searching always restarts at the first page of results.
        /// </summary>
        private void searchTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The carriage return sent by the Enter key.
            if (e.KeyChar == (char)Keys.Return)
            {
                LoadSearchMails(searchTextBox.Text, 0);
            }
        }

       

        private void preBtn_Click(object sender, EventArgs e)
        {
            // Steps back one page from the one-based first index. For example, first 101 gives 101
            // - 50 - 1 = 50, a zero-based start that shows 51-100. Any result below 0 is set to 0.
            int startIdx = m_pagerFirstIdx - NUMOFMAILPERPAGE - 1;
            if (startIdx <= 0)
                startIdx = 0;

            if (string.IsNullOrEmpty(m_currentQueryText))
                LoadMails(startIdx);
            else
                LoadSearchMails(m_currentQueryText, startIdx);
        }

        private void nextBtn_Click(object sender, EventArgs e)
        {
            // The one-based last index of this page equals the zero-based start of the next. For
            // example, last 50 makes the next page start at 50 and show 51-100.
            int startIdx = m_pagerLastIdx;
            if (startIdx >= m_recordCount)
                startIdx = m_recordCount;

            if (string.IsNullOrEmpty(m_currentQueryText))
                LoadMails(startIdx);
            else
                LoadSearchMails(m_currentQueryText, startIdx);
        }

        /// <summary>
        /// The button stays disabled while a run is going, and RunWorkerCompleted turns it back on.
        /// </summary>
        private void restoreBtn_Click(object sender, EventArgs e)
        {
            if (mailsListView.CheckedItems.Count == 0)
                return;

            if (m_msgForm == null)
                m_msgForm = new RestoreMsgForm();

            restoreBtn.Enabled = false;
            StartRestoreThread();
        }

        /// <summary>
        /// The checked items are read here on the UI thread, because the worker must not touch the
        /// ListView. Each path is BackupPath, then the normalized account folder, then "mail", then
        /// the item's stored LocalPath.
        /// </summary>
        private void StartRestoreThread()
        {
            IList<string> restorePaths = new List<string>();

            string localBackupPath = Path.Combine(Path.Combine(GlobalVars.BackupPath, HelperUtilities.GetNormalizedFolderName(m_selectedUserAccount)), "mail");
            foreach (ListViewItem listViewItem in mailsListView.CheckedItems)
            {
                restorePaths.Add(Path.Combine(localBackupPath, listViewItem.Tag.ToString()));
            }

            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(mailRestoreWorker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mailRestoreWorker_RunWorkerCompleted);
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += new ProgressChangedEventHandler(mailRestoreWorker_ProgressChanged);

            if (!worker.IsBusy)
                worker.RunWorkerAsync(restorePaths);
        }

        private void mailRestoreWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Reset on the worker itself so that each run counts only its own failures.
            Interlocked.Exchange(ref m_errorCount, 0);

            BackgroundWorker worker = (BackgroundWorker)sender;
            // The -1 marker makes the UI thread show the dialog before the first file is reported.
            worker.ReportProgress(-1);

            IList<string> restorePaths = (IList<string>)e.Argument;
            if (restorePaths.Count >= 0 && !string.IsNullOrEmpty(m_selectedUserAccount))
            {
                MailRestoreAPI mailRestoreAPI = new MailRestoreAPI(m_selectedUserAccount);

                bool isAuthenticated = mailRestoreAPI.Authenticate();
                if (isAuthenticated)
                {
                    string restoreMsg;

                    foreach (var item in restorePaths)
                    {
                        //notify in UI
                        restoreMsg = "Restoring  " + Path.GetFileName(item) + " ...";
                        // Progress 0 here only carries the message text; the handler reads nothing
                        // but UserState.
                        worker.ReportProgress(0, restoreMsg);

                        //start to restore
                        bool isRestored = mailRestoreAPI.RestoreMail(item);          
                        // A file that is not restored adds one failure but does not stop the loop,
                        // so later files are still tried.
                        if(!isRestored)
                            Interlocked.Increment(ref m_errorCount);

                        //log
                        string logMsg = "Restore mail:   " + item;
                        if (isRestored)
                            logMsg += "   successfully." + Environment.NewLine;
                        else
                            logMsg += "   failed." + Environment.NewLine;

                        GlobalVars.RestoreLogger.Info(logMsg);
                    }                   
                }
                else
                {
                    // Nothing can be restored without a sign-in, so the run counts as failed.
                    Interlocked.Increment(ref m_errorCount);
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns or throws.
        /// </summary>
        private void mailRestoreWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The worker thread writes m_errorCount through Interlocked, and this handler reads it
            // on the UI thread after the work ends. On failure the form stays open with the log
            // link. On success, disposing it closes the dialog. A worker that threw, e.g. on
            // signing in, has failed as well.
            if (e.Error != null)
            {
                GlobalVars.ErrorLogger.Error("Restoring mail failed.  Error message: " + e.Error.GetBaseException().Message);
                Interlocked.Increment(ref m_errorCount);
            }

            if (m_errorCount > 0)
            {
                //prompt the user and display the log
                if (m_msgForm != null)
                {
                    string message = "Restore finished, but error happened. Get more information from the log file.";

                    m_msgForm.SetLogLink(message);
                    m_msgForm.UpdateMsg(message);
                }                

                // Cleared after the message is shown so the count does not carry into the next
                // run.
                Interlocked.Exchange(ref m_errorCount, 0);
            }
            else
            {
                if (m_msgForm != null)
                {
                    m_msgForm.Dispose();
                    m_msgForm = null;
                }

            }
                

            // Restore becomes available again only if something is still checked.
            if (mailsListView.CheckedItems.Count > 0)
                restoreBtn.Enabled = true;
        }

        /// <summary>
        /// ShowDialog is modal and runs its own message loop. Later progress reports and the
        /// completion event still arrive through that loop and update or dispose the open dialog.
        /// </summary>
        private void mailRestoreWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (m_msgForm != null)
            {
                if (e.ProgressPercentage == -1)
                {
                    m_msgForm.UpdateMsg("Restore is starting...");
                    m_msgForm.ShowDialog();
                }
                else
                {
                    string msg = e.UserState.ToString();
                    m_msgForm.UpdateMsg(msg);
                }
            }

        }

        /// <summary>
        /// Keeps the restore button in step with whether any message is checked.
        /// </summary>
        private void mailsListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (mailsListView.CheckedItems.Count > 0)
            {
                //enable the restore btn
                restoreBtn.Enabled = true;
            }
            else
            {
                //disable the restore btn
                restoreBtn.Enabled = false;
            }
        }

        /// <summary>
        /// A click on the sorted column reverses its order, and a click on another column sorts
        /// that one ascending. Sorting rearranges only the current page of up to fifty items.
        /// </summary>
        private void mailsListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Determine if clicked column is already the column that is being sorted.
            if (e.Column == lvColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (lvColumnSorter.order == SortOrder.Ascending)
                {
                    lvColumnSorter.order = SortOrder.Descending;
                }
                else
                {
                    lvColumnSorter.order = SortOrder.Ascending;
                }
            }
            else
            {
                lvColumnSorter.SortColumn = e.Column;
                lvColumnSorter.order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            this.mailsListView.Sort();
        }

        /// <summary>
        /// Runs the same search as pressing Enter in the box, starting at the first page.
        /// </summary>
        private void searchPicBox_Click(object sender, EventArgs e)
        {
            LoadSearchMails(searchTextBox.Text, 0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The Fill list view is added first and the top toolbar last, which is
        /// the order WinForms docking needs so the list takes only the space left by the toolbar
        /// and the folder panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MailRestorePage));
            this.toolbarPanel = new Panel();
            this.toolbarLeftPanel = new Panel();
            this.searchPicBox = new PictureBox();
            this.restoreBtn = new Button();
            this.searchTextBox = new TextBox();
            this.toolbarRightPanel = new Panel();
            this.currentIdxLabel = new Label();
            this.preBtn = new Button();
            this.nextBtn = new Button();
            this.toolBarBottomPanel = new Panel();
            this.mailBoxListBox = new ListBox();
            this.leftPanel = new Panel();
            this.mailsListView = new ListView();
            this.senderOrReceiverColumnHeader = new ColumnHeader();
            this.subjectColumnHeader = new ColumnHeader();
            this.dateColumnHeader = new ColumnHeader();
            this.mailImageList = new ImageList(this.components);
            this.hLineGroupBox = new GroupBox();
            this.toolbarPanel.SuspendLayout();
            this.toolbarLeftPanel.SuspendLayout();
            ((ISupportInitialize)(this.searchPicBox)).BeginInit();
            this.toolbarRightPanel.SuspendLayout();
            this.toolBarBottomPanel.SuspendLayout();
            this.leftPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolbarPanel
            // 
            this.toolbarPanel.BackColor = Color.White;
            this.toolbarPanel.Controls.Add(this.toolbarLeftPanel);
            this.toolbarPanel.Controls.Add(this.toolbarRightPanel);
            this.toolbarPanel.Controls.Add(this.toolBarBottomPanel);
            this.toolbarPanel.Dock = DockStyle.Top;
            this.toolbarPanel.Location = new Point(0, 0);
            this.toolbarPanel.Name = "toolbarPanel";
            this.toolbarPanel.Size = new Size(705, 45);
            this.toolbarPanel.TabIndex = 4;
            // 
            // toolbarLeftPanel
            // 
            this.toolbarLeftPanel.Controls.Add(this.searchPicBox);
            this.toolbarLeftPanel.Controls.Add(this.restoreBtn);
            this.toolbarLeftPanel.Controls.Add(this.searchTextBox);
            this.toolbarLeftPanel.Dock = DockStyle.Left;
            this.toolbarLeftPanel.Location = new Point(0, 0);
            this.toolbarLeftPanel.Name = "toolbarLeftPanel";
            this.toolbarLeftPanel.Size = new Size(284, 37);
            this.toolbarLeftPanel.TabIndex = 15;
            // 
            // searchPicBox
            // 
            this.searchPicBox.BackColor = Color.Transparent;
            this.searchPicBox.Cursor = Cursors.Hand;
            this.searchPicBox.Image = ((Image)(resources.GetObject("searchPicBox.Image")));
            this.searchPicBox.Location = new Point(261, 11);
            this.searchPicBox.Name = "searchPicBox";
            this.searchPicBox.Size = new Size(18, 18);
            this.searchPicBox.TabIndex = 2;
            this.searchPicBox.TabStop = false;
            this.searchPicBox.Click += new EventHandler(this.searchPicBox_Click);
            // 
            // restoreBtn
            // 
            this.restoreBtn.Enabled = false;
            this.restoreBtn.Location = new Point(20, 9);
            this.restoreBtn.Name = "restoreBtn";
            this.restoreBtn.Size = new Size(75, 23);
            this.restoreBtn.TabIndex = 1;
            this.restoreBtn.Text = "Restore";
            this.restoreBtn.UseVisualStyleBackColor = true;
            this.restoreBtn.Click += new EventHandler(this.restoreBtn_Click);
            // 
            // searchTextBox
            // 
            this.searchTextBox.Location = new Point(129, 10);
            this.searchTextBox.Name = "searchTextBox";
            this.searchTextBox.Size = new Size(151, 20);
            this.searchTextBox.TabIndex = 1;
            this.searchTextBox.KeyPress += new KeyPressEventHandler(this.searchTextBox_KeyPress);
            // 
            // toolbarRightPanel
            // 
            this.toolbarRightPanel.Controls.Add(this.currentIdxLabel);
            this.toolbarRightPanel.Controls.Add(this.preBtn);
            this.toolbarRightPanel.Controls.Add(this.nextBtn);
            this.toolbarRightPanel.Dock = DockStyle.Right;
            this.toolbarRightPanel.Location = new Point(513, 0);
            this.toolbarRightPanel.Name = "toolbarRightPanel";
            this.toolbarRightPanel.Size = new Size(192, 37);
            this.toolbarRightPanel.TabIndex = 14;
            // 
            // currentIdxLabel
            // 
            this.currentIdxLabel.AutoSize = true;
            this.currentIdxLabel.Location = new Point(54, 14);
            this.currentIdxLabel.Name = "currentIdxLabel";
            this.currentIdxLabel.Size = new Size(103, 13);
            this.currentIdxLabel.TabIndex = 11;
            this.currentIdxLabel.Text = "8900-9000 of 10000";
            this.currentIdxLabel.TextAlign = ContentAlignment.TopRight;
            // 
            // preBtn
            // 
            this.preBtn.Enabled = false;
            this.preBtn.Location = new Point(3, 9);
            this.preBtn.Name = "preBtn";
            this.preBtn.Size = new Size(24, 23);
            this.preBtn.TabIndex = 6;
            this.preBtn.Text = "<";
            this.preBtn.UseVisualStyleBackColor = true;
            this.preBtn.Click += new EventHandler(this.preBtn_Click);
            // 
            // nextBtn
            // 
            this.nextBtn.Enabled = false;
            this.nextBtn.Location = new Point(26, 9);
            this.nextBtn.Name = "nextBtn";
            this.nextBtn.Size = new Size(24, 23);
            this.nextBtn.TabIndex = 7;
            this.nextBtn.Text = ">";
            this.nextBtn.UseVisualStyleBackColor = true;
            this.nextBtn.Click += new EventHandler(this.nextBtn_Click);
            // 
            // toolBarBottomPanel
            // 
            this.toolBarBottomPanel.BackColor = Color.Transparent;
            this.toolBarBottomPanel.Controls.Add(this.hLineGroupBox);
            this.toolBarBottomPanel.Dock = DockStyle.Bottom;
            this.toolBarBottomPanel.Location = new Point(0, 37);
            this.toolBarBottomPanel.Name = "toolBarBottomPanel";
            this.toolBarBottomPanel.Size = new Size(705, 8);
            this.toolBarBottomPanel.TabIndex = 16;
            // 
            // mailBoxListBox
            // 
            this.mailBoxListBox.BorderStyle = BorderStyle.None;
            this.mailBoxListBox.Dock = DockStyle.Fill;
            this.mailBoxListBox.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.mailBoxListBox.ForeColor = SystemColors.HotTrack;
            this.mailBoxListBox.FormattingEnabled = true;
            this.mailBoxListBox.ItemHeight = 16;
            this.mailBoxListBox.Location = new Point(0, 0);
            this.mailBoxListBox.Name = "mailBoxListBox";
            this.mailBoxListBox.Size = new Size(166, 412);
            this.mailBoxListBox.TabIndex = 6;
            this.mailBoxListBox.SelectedIndexChanged += new EventHandler(this.mailBoxListBox_SelectedIndexChanged);
            // 
            // leftPanel
            // 
            this.leftPanel.BackColor = Color.White;
            this.leftPanel.Controls.Add(this.mailBoxListBox);
            this.leftPanel.Dock = DockStyle.Left;
            this.leftPanel.Location = new Point(0, 45);
            this.leftPanel.Name = "leftPanel";
            this.leftPanel.Size = new Size(166, 412);
            this.leftPanel.TabIndex = 9;
            // 
            // mailsListView
            // 
            this.mailsListView.BorderStyle = BorderStyle.FixedSingle;
            this.mailsListView.Columns.AddRange(new ColumnHeader[] {
            this.senderOrReceiverColumnHeader,
            this.subjectColumnHeader,
            this.dateColumnHeader});
            this.mailsListView.Dock = DockStyle.Fill;
            this.mailsListView.LargeImageList = this.mailImageList;
            this.mailsListView.Location = new Point(166, 45);
            this.mailsListView.Name = "mailsListView";
            this.mailsListView.Size = new Size(539, 412);
            this.mailsListView.SmallImageList = this.mailImageList;
            this.mailsListView.TabIndex = 10;
            this.mailsListView.UseCompatibleStateImageBehavior = false;
            this.mailsListView.View = View.Details;
            this.mailsListView.ColumnClick += new ColumnClickEventHandler(this.mailsListView_ColumnClick);
            this.mailsListView.ItemChecked += new ItemCheckedEventHandler(this.mailsListView_ItemChecked);
            // 
            // senderOrReceiverColumnHeader
            // 
            this.senderOrReceiverColumnHeader.Text = "From";
            this.senderOrReceiverColumnHeader.Width = 106;
            // 
            // subjectColumnHeader
            // 
            this.subjectColumnHeader.Text = "Subject";
            this.subjectColumnHeader.Width = 400;
            // 
            // dateColumnHeader
            // 
            this.dateColumnHeader.Text = "Date";
            this.dateColumnHeader.Width = 120;
            // 
            // mailImageList
            // 
            this.mailImageList.ImageStream = ((ImageListStreamer)(resources.GetObject("mailImageList.ImageStream")));
            this.mailImageList.TransparentColor = Color.Transparent;
            this.mailImageList.Images.SetKeyName(0, "folder.png");
            this.mailImageList.Images.SetKeyName(1, "googlemail-16.png");
            // 
            // hLineGroupBox
            // 
            this.hLineGroupBox.Location = new Point(-8, 7);
            this.hLineGroupBox.Name = "hLineGroupBox";
            this.hLineGroupBox.Size = new Size(2000, 2);
            this.hLineGroupBox.TabIndex = 11;
            this.hLineGroupBox.TabStop = false;
            // 
            // MailRestorePage
            // 
            this.BackColor = SystemColors.Control;
            this.ClientSize = new Size(705, 457);
            this.Controls.Add(this.mailsListView);
            this.Controls.Add(this.leftPanel);
            this.Controls.Add(this.toolbarPanel);
            this.Name = "MailRestorePage";
            this.toolbarPanel.ResumeLayout(false);
            this.toolbarLeftPanel.ResumeLayout(false);
            this.toolbarLeftPanel.PerformLayout();
            ((ISupportInitialize)(this.searchPicBox)).EndInit();
            this.toolbarRightPanel.ResumeLayout(false);
            this.toolbarRightPanel.PerformLayout();
            this.toolBarBottomPanel.ResumeLayout(false);
            this.leftPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
