/*
 * Shows the contacts backed up for one user account and restores the ones the user checks.
 * InitializeContactsPage fills the group list from the XML files in the account's backup folder.
 * Picking a group or running a search reads one such file through ContactRestoreAPI and lists its
 * contacts, each row tagged with its Contact. Restore collects the checked contacts and hands them
 * to a BackgroundWorker that restores them one at a time, reporting progress to a modal
 * RestoreMsgForm. The worker and its completion handler share m_errorCount, which decides whether
 * that form stays open with a log link.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.IO;
using System.Drawing;
using Google.Contacts;
using Google.GData.Client;
using Google.GData.Extensions;
using Microsoft.Win32;

namespace PelveTra
{
    /// <summary>
    /// RestorePage contains restore options of restoring types
    /// </summary>
    public class ContactsRestorePage : TabPage
    {
        /// <summary>
        /// Account whose backup is shown; when null or empty, search is disabled and both the group
        /// and search paths resolve to nothing.
        /// </summary>
        private string m_selectedUserAccount;
        /// <summary>
        /// Comparer shared by all column sorts; it is detached while rows are added and reattached
        /// afterwards.
        /// </summary>
        private ListViewColumnSorter m_lvColumnSorter;

        /// <summary>
        /// Created on the first restore and disposed after a run without errors; after a run with
        /// errors it stays alive with a log link and is reused by the next restore.
        /// </summary>
        private RestoreMsgForm m_msgForm;
        /// <summary>
        /// Written from the worker thread and from the completion handler on the UI thread, hence
        /// the Interlocked calls.
        /// </summary>
        private int m_errorCount;

        private IContainer components;
        private ListView contactsListView;
        private Panel leftPanel;
        private Panel toolBarBottomPanel;
        private Button restoreBtn;
        private TextBox searchTextBox;
        private Panel toolbarPanel;
        private PictureBox searchPicBox;
        private Panel groupRightPanel;
        private Panel groupLeftPanel;
        private Panel groupCenterPanel;
        private Panel groupTopPanel;
        private ListBox groupListBox;
        private GroupBox hLineGroupBox;
        private GroupBox vLineGroupBox;

        #region Constructor
        public ContactsRestorePage()
        {
            InitializeComponent();
            this.ImageIndex = 3;
            this.Text = "     Contacts     ";
            m_lvColumnSorter = new ListViewColumnSorter();
            // ItemChecked is attached only once contacts have been loaded, so check marks set
            // during loading never reach the handler that enables restoreBtn.
            contactsListView.ItemChecked -= contactsListView_ItemChecked;
        }
        #endregion Constructor

        /// <summary>
        /// When displays contacat restore page, clear informations and retrieves all contacts account infos from local.
        /// </summary>
        public void InitializeContactsPage(string userAccount)
        {
            // If a group was selected, clearing the selection raises SelectedIndexChanged, which
            // empties the contact list and search box before the groups are reloaded. Contacts a
            // search listed with no group selected are cleared here.
            groupListBox.SelectedIndex = -1;
            contactsListView.Items.Clear();
            m_selectedUserAccount = userAccount;
            m_errorCount = 0;
            // Columns are rebuilt on every call in the Name, Email, Phone order that
            // ConvertContactToLVItem fills.
            SetContactsListViewFormat();
            groupListBox.Items.Clear();

            if (!string.IsNullOrEmpty(userAccount))
            {
                GetContactsGroupFromLocal();
                searchTextBox.Enabled = true;
            }
            else
            {
                searchTextBox.Enabled = false;
                restoreBtn.Enabled = false;
            }
        }
        /// <summary>
        /// Sets specified format for a contacts listview
        /// CheckBoxes: will be checked
        /// </summary> 
        private void SetContactsListViewFormat()
        {
            contactsListView.View = View.Details;
            contactsListView.CheckBoxes = true;
            contactsListView.Columns.Clear();
            contactsListView.Columns.Add("Name", 180, HorizontalAlignment.Left);
            contactsListView.Columns.Add("Email", 180, HorizontalAlignment.Left);
            contactsListView.Columns.Add("Phone", 160, HorizontalAlignment.Left);
        }
        /// <summary>
        /// gets the all groups from local xml files
        /// </summary>
        private void GetContactsGroupFromLocal()
        {
            if (string.IsNullOrEmpty(m_selectedUserAccount)) { return; }

            // Each file in <BackupPath>\<normalized account>\contacts\xml becomes one group named
            // after the file without its extension, so Friends.xml is listed as Friends. Files are
            // not filtered by extension and keep the order Directory.GetFiles returns. A missing
            // folder leaves the list empty.
            string xmlFilesPath = Path.Combine(Path.Combine(GlobalVars.BackupPath, HelperUtilities.GetNormalizedFolderName(m_selectedUserAccount)), "contacts\\xml");

            if (Directory.Exists(xmlFilesPath))
            {
                string groupName;
                GroupListItem gi;
                string[] xlmFilePaths = Directory.GetFiles(xmlFilesPath);
                foreach (string filePath in xlmFilePaths)
                {
                    groupName = Path.GetFileNameWithoutExtension(filePath);
                    gi = new GroupListItem();
                    gi.GroupName = groupName;
                    gi.FilePath = filePath;
                    groupListBox.Items.Add(gi);
                }
                // The list box shows GroupName while each item keeps its FilePath for loading.
                groupListBox.DisplayMember = "GroupName";
            }
        }
        /// <summary>
        /// when group listbox item selected, displays selected group's contacts.
        /// </summary>
        private void groupListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs for user clicks and also when InitializeContactsPage clears the selection, so
            // both cases empty the contact list and the search box.
            if (groupListBox.SelectedItems.Count > 0)
            {
                contactsListView.Items.Clear();

                // loads contacts from xml file
                string groupFilePath = ((GroupListItem)(groupListBox.SelectedItem)).FilePath;
                LoadContacts(groupFilePath);
            }
            else
            {
                contactsListView.Items.Clear();
            }
            // reset search text
            searchTextBox.Text = string.Empty;
        }
        /// <summary>
        /// Rebuilds the list from one group file; if the file is missing, the list stays empty.
        /// </summary>
        private void LoadContacts(string groupFilePath)
        {
            contactsListView.ItemChecked -= contactsListView_ItemChecked;
            contactsListView.Items.Clear();
            if (!File.Exists(groupFilePath)) { return; }

            ContactRestoreAPI api = new ContactRestoreAPI(m_selectedUserAccount);
            Feed<Contact> contactFeed = api.GetContactsFromXML(groupFilePath);
            AddContactsToListView(contactFeed);
        }

        /// <summary>
        /// Email and phone each fall back from the primary value to the first entry to an empty
        /// string, so every row has three cells in column order. The Contact stored in Tag is what
        /// StartRestoreThread later reads back from checked rows.
        /// </summary>
        private ListViewItem ConvertContactToLVItem(Contact contact)
        {
            ListViewItem lvItem = new ListViewItem(contact.Title);
            if (contact.PrimaryEmail != null)
            {
                lvItem.SubItems.Add(contact.PrimaryEmail.Address);
            }
            else if (contact.Emails.Count > 0)
            {
                lvItem.SubItems.Add(contact.Emails[0].Address);
            }
            else
            {
                lvItem.SubItems.Add(string.Empty);
            }
            if (contact.PrimaryPhonenumber != null)
            {
                lvItem.SubItems.Add(contact.PrimaryPhonenumber.Value);
            }
            else if (contact.Phonenumbers.Count > 0)
            {
                lvItem.SubItems.Add(contact.Phonenumbers[0].Value);
            }
            else
            {
                lvItem.SubItems.Add(string.Empty);
            }
            lvItem.Tag = contact;  // links Contact object.
            return lvItem;
        }
        private void AddContactsToListView(Feed<Contact> contactFeed)
        {
            List<ListViewItem> lvItemList = new List<ListViewItem>();

            // removes the contactsListView Sorting, or the following AddRange() would give wrong result.
            contactsListView.ListViewItemSorter = null;
            // removes item checked event handler, so it won't enable restore btn when loading contacts from backup file.
            contactsListView.ItemChecked -= contactsListView_ItemChecked;
            // BeginUpdate and EndUpdate batch the repainting while all rows go in through one
            // AddRange call.
            contactsListView.BeginUpdate();
            foreach (Contact contact in contactFeed.Entries)
            {
                lvItemList.Add(ConvertContactToLVItem(contact));
            }
            contactsListView.Items.AddRange(lvItemList.ToArray());
            contactsListView.EndUpdate();

            // reassigns the contactsListView Sorting
            contactsListView.ItemChecked += contactsListView_ItemChecked;
            // Setting ListViewItemSorter sorts the new rows by the last chosen column and order.
            contactsListView.ListViewItemSorter = m_lvColumnSorter;
        }

        private void contactsListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the current sort column flips its order; clicking another column makes it
            // the sort column, ascending. Sort() then reorders the rows through m_lvColumnSorter.
            if (e.Column == m_lvColumnSorter.SortColumn)
            {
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
            contactsListView.Sort();
        }

        private void searchTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only Enter starts a search; other keys just edit the text.
            if (e.KeyChar == (char)Keys.Return)
            {
                searchAndRefreshListView();
            }
        }
        /// <summary>
        /// Search query from selected folder
        /// if no folder selected, default top "ALL Contacts" folder
        /// </summary>
        private void searchAndRefreshListView()
        {
            // determines which group should be searched
            string groupFilePath = null;
            // The selected group's file is searched. With no group selected, the account's All
            // Contacts.xml is searched. A missing file or empty account leaves the list unchanged.
            if (groupListBox.SelectedItems.Count > 0)
            {
                groupFilePath = ((GroupListItem)(groupListBox.SelectedItem)).FilePath;
            }
            else if (!string.IsNullOrEmpty(m_selectedUserAccount))
            {
                groupFilePath = Path.Combine(Path.Combine(GlobalVars.BackupPath, HelperUtilities.GetNormalizedFolderName(m_selectedUserAccount)), "contacts\\xml\\All Contacts.xml");
            }
            if ((groupFilePath != null) && File.Exists(groupFilePath))
            {
                // The query is lowercased once here and each field is lowercased before comparing,
                // so matching ignores case.
                LoadSearchContacts(searchTextBox.Text.ToLower(), groupFilePath);
            }
        }
        /// <summary>
        /// load search contacts, query can be name, email, telephone
        /// </summary>
        private void LoadSearchContacts(string queryText, string groupFilePath)
        {
            // Fields are tried in the order title, email, formatted postal address, phone. The
            // first hit adds the contact once, and isMatched keeps later fields from adding it
            // again. The test is a substring test, so query ann finds the title Joanna. An empty
            // query matches every contact with a title or with at least one email, formatted
            // address or phone.
            contactsListView.Items.Clear();

            ContactRestoreAPI api = new ContactRestoreAPI(m_selectedUserAccount);
            Feed<Contact> contactFeed = api.GetContactsFromXML(groupFilePath);
            List<ListViewItem> lvItemList = new List<ListViewItem>();

            foreach (Contact contact in contactFeed.Entries)
            {
                bool isMatched = false;
                if (!string.IsNullOrEmpty(contact.Title) && contact.Title.ToLower().Contains(queryText))
                {
                    lvItemList.Add(ConvertContactToLVItem(contact));
                }
                else
                {
                    foreach (EMail item in contact.Emails)
                    {
                        if (item.Address.ToLower().Contains(queryText))
                        {
                            lvItemList.Add(ConvertContactToLVItem(contact));
                            isMatched = true;
                            break;
                        }
                    }
                    if (!isMatched)
                    {
                        foreach (StructuredPostalAddress item in contact.PostalAddresses)
                        {
                            if (item.FormattedAddress != null && item.FormattedAddress.ToLower().Contains(queryText))
                            {
                                lvItemList.Add(ConvertContactToLVItem(contact));
                                isMatched = true;
                                break;
                            }
                        }
                        if (!isMatched)
                        {
                            foreach (PhoneNumber item in contact.Phonenumbers)
                            {
                                // Numbers are compared as stored, so 555-1234 is not found by the
                                // query 5551234.
                                if (item.Value.ToLower().Contains(queryText))
                                {
                                    lvItemList.Add(ConvertContactToLVItem(contact));
                                    isMatched = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // removes the contactsListView Sorting, or the following AddRange() would give wrong result.
            contactsListView.ListViewItemSorter = null;
            // removes item checked event handler, so it won't enable restore btn when loading contacts from backup file.
            contactsListView.ItemChecked -= contactsListView_ItemChecked;
            contactsListView.BeginUpdate();
            contactsListView.Items.AddRange(lvItemList.ToArray());
            contactsListView.EndUpdate();

            // reassigns the contactsListView Sorting
            contactsListView.ItemChecked -= contactsListView_ItemChecked;
            // The removal just before keeps a single subscription; a second += would run the
            // handler twice per check.
            contactsListView.ItemChecked += contactsListView_ItemChecked;
            contactsListView.ListViewItemSorter = m_lvColumnSorter;
        }

        // Restore selected contacts with a new thread.
        private void restoreBtn_Click(object sender, EventArgs e)
        {
            // Needs at least one checked row. The button stays disabled for the whole run and is
            // re-enabled in the completion handler.
            if (contactsListView.CheckedItems.Count == 0) { return; }
            if (m_msgForm == null) { m_msgForm = new RestoreMsgForm(); }
            restoreBtn.Enabled = false;
            StartRestoreThread();
        }

        private void StartRestoreThread()
        {
            IList<Contact> contactList = new List<Contact>();
            // Contacts are read from the row tags here, on the UI thread, so the worker never has
            // to touch the ListView.
            foreach (ListViewItem lvItem in contactsListView.CheckedItems)
            {
                Contact contact = (Contact)lvItem.Tag;
                contactList.Add(contact);
            }

            // starts backgroupworker to restore contacts
            BackgroundWorker worker = new BackgroundWorker();
            // contactsRestoreWorker_DoWork is the Entry Point for the new thread
            worker.DoWork += contactsRestoreWorker_DoWork;
            worker.RunWorkerCompleted += contactsRestoreWorker_RunWorkerCompleted;
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += contactsRestoreWorker_ProgressChanged;
            // A newly created worker is never busy, so this always starts it, passing the contact
            // list as its argument.
            if (!worker.IsBusy)
            {
                worker.RunWorkerAsync(contactList);
            }
        }
        /// <summary>
        /// Runs on a pool thread. For each contact it reports progress, restores it, counts a
        /// failure and writes a log line.
        /// </summary>
        private void contactsRestoreWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            System.Threading.Interlocked.Exchange(ref m_errorCount, 0);
            BackgroundWorker worker = (BackgroundWorker)sender;
            // -1 is the start signal; ProgressChanged turns it into ShowDialog on the UI thread.
            // ShowDialog runs its own message loop, so later progress messages still reach the
            // form.
            worker.ReportProgress(-1);

            IList<Contact> contactList = (List<Contact>)e.Argument;
            // With no selected account the loop is skipped, the run ends with zero errors and the
            // form is disposed.
            if (!string.IsNullOrEmpty(m_selectedUserAccount))
            {
                ContactRestoreAPI crApi = new ContactRestoreAPI(m_selectedUserAccount);
                foreach (Contact contact in contactList)
                {
                    // name is the title plus three spaces, then the primary email or else the
                    // first email. A contact titled Ann with no email shows "Restoring   Ann
                    // ...".
                    string name = string.Empty;
                    if (!string.IsNullOrEmpty(contact.Title))
                    {
                        name = name + contact.Title + "   ";
                    }
                    if (contact.PrimaryEmail != null)
                    {
                        if (!string.IsNullOrEmpty(contact.PrimaryEmail.Address))
                        {
                            name += contact.PrimaryEmail.Address;
                        }
                    }
                    else if (contact.Emails.Count > 0)
                    {
                        name += contact.Emails[0].Address;
                    }
                    string progressMsg = "Restoring   " + name + " ...";
                    worker.ReportProgress(0, progressMsg);

                    // A false result counts as an error. An exception here ends DoWork and arrives
                    // as e.Error in the completion handler.
                    bool restoreSuccess = crApi.RestoreContact(contact);
                    if (!restoreSuccess)
                    {
                        System.Threading.Interlocked.Increment(ref m_errorCount);
                    }

                    // changes log message
                    string logMsg = "Restore contact:  " + name;
                    if (restoreSuccess)
                    {
                        logMsg = logMsg + "   successfully." + System.Environment.NewLine;
                    }
                    else
                    {
                        logMsg = logMsg + "   failed." + System.Environment.NewLine;
                    }
                    GlobalVars.RestoreLogger.Info(logMsg);
                }
            }
        }
        /// <summary>
        /// Runs on the UI thread once DoWork has ended.
        /// </summary>
        private void contactsRestoreWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Any failure, an exception that ended DoWork among them, keeps the form open with a
            // link to the log; a clean run disposes it.
            if (e.Error != null)
            {
                GlobalVars.ErrorLogger.Error("Restore failed for " + m_selectedUserAccount + ".  Error message: " + e.Error.Message);
                System.Threading.Interlocked.Increment(ref m_errorCount);
            }
            if (m_errorCount > 0)
            {
                if (m_msgForm != null)
                {
                    string msg = "Restore finished, but error happened. Get more information from the log file.";
                    m_msgForm.SetLogLink(msg);
                    m_msgForm.UpdateMsg(msg);
                }
                System.Threading.Interlocked.Exchange(ref m_errorCount, 0);
            }
            else if (m_msgForm != null)
            {
                m_msgForm.Dispose();
                m_msgForm = null;
            }
            // Check marks may have changed during the run, so the button comes back only if rows
            // are still checked.
            if (contactsListView.CheckedItems.Count > 0)
            {
                restoreBtn.Enabled = true;
            }
        }
        /// <summary>
        /// Runs on the UI thread. m_msgForm exists here for every run, because restoreBtn_Click
        /// creates it before the worker starts.
        /// </summary>
        private void contactsRestoreWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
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
                    m_msgForm.UpdateMsg(e.UserState.ToString());
                }
            }
        }

        /// <summary>
        /// Keeps restoreBtn enabled exactly while at least one row is checked.
        /// </summary>
        private void contactsListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (contactsListView.CheckedItems.Count > 0)
            {
                restoreBtn.Enabled = true;
            }
            else
            {
                restoreBtn.Enabled = false;
            }
        }
        private void searchPicBox_Click(object sender, EventArgs e)
        {
            searchAndRefreshListView();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the toolbar with Restore, the search box and the search icon, then the group
        /// list on the left and the contact list filling the rest. It wires every event handler
        /// except ItemChecked, which the loading methods attach.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ContactsRestorePage));
            this.contactsListView = new ListView();
            this.leftPanel = new Panel();
            this.groupCenterPanel = new Panel();
            this.groupListBox = new ListBox();
            this.groupTopPanel = new Panel();
            this.groupRightPanel = new Panel();
            this.groupLeftPanel = new Panel();
            this.vLineGroupBox = new GroupBox();
            this.toolBarBottomPanel = new Panel();
            this.hLineGroupBox = new GroupBox();
            this.restoreBtn = new Button();
            this.searchTextBox = new TextBox();
            this.toolbarPanel = new Panel();
            this.searchPicBox = new PictureBox();
            this.leftPanel.SuspendLayout();
            this.groupCenterPanel.SuspendLayout();
            this.groupRightPanel.SuspendLayout();
            this.toolBarBottomPanel.SuspendLayout();
            this.toolbarPanel.SuspendLayout();
            ((ISupportInitialize)(this.searchPicBox)).BeginInit();
            this.SuspendLayout();
            // 
            // contactsListView
            // 
            this.contactsListView.BorderStyle = BorderStyle.None;
            this.contactsListView.Dock = DockStyle.Fill;
            this.contactsListView.Location = new Point(150, 45);
            this.contactsListView.Name = "contactsListView";
            this.contactsListView.Size = new Size(511, 373);
            this.contactsListView.TabIndex = 13;
            this.contactsListView.UseCompatibleStateImageBehavior = false;
            this.contactsListView.View = View.Details;
            this.contactsListView.ColumnClick += new ColumnClickEventHandler(this.contactsListView_ColumnClick);
            // 
            // leftPanel
            // 
            this.leftPanel.BackColor = Color.White;
            this.leftPanel.Controls.Add(this.groupCenterPanel);
            this.leftPanel.Controls.Add(this.groupRightPanel);
            this.leftPanel.Controls.Add(this.groupLeftPanel);
            this.leftPanel.Dock = DockStyle.Left;
            this.leftPanel.Location = new Point(0, 45);
            this.leftPanel.Name = "leftPanel";
            this.leftPanel.Size = new Size(150, 373);
            this.leftPanel.TabIndex = 12;
            // 
            // groupCenterPanel
            // 
            this.groupCenterPanel.Controls.Add(this.groupListBox);
            this.groupCenterPanel.Controls.Add(this.groupTopPanel);
            this.groupCenterPanel.Dock = DockStyle.Fill;
            this.groupCenterPanel.Location = new Point(10, 0);
            this.groupCenterPanel.Name = "groupCenterPanel";
            this.groupCenterPanel.Size = new Size(130, 373);
            this.groupCenterPanel.TabIndex = 16;
            // 
            // groupListBox
            // 
            this.groupListBox.BorderStyle = BorderStyle.None;
            this.groupListBox.Dock = DockStyle.Fill;
            this.groupListBox.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.groupListBox.ForeColor = SystemColors.HotTrack;
            this.groupListBox.FormattingEnabled = true;
            this.groupListBox.ItemHeight = 16;
            this.groupListBox.Location = new Point(0, 21);
            this.groupListBox.Name = "groupListBox";
            this.groupListBox.Size = new Size(130, 352);
            this.groupListBox.TabIndex = 9;
            this.groupListBox.SelectedIndexChanged += new EventHandler(this.groupListBox_SelectedIndexChanged);
            // 
            // groupTopPanel
            // 
            this.groupTopPanel.Dock = DockStyle.Top;
            this.groupTopPanel.Location = new Point(0, 0);
            this.groupTopPanel.Name = "groupTopPanel";
            this.groupTopPanel.Size = new Size(130, 21);
            this.groupTopPanel.TabIndex = 8;
            // 
            // groupRightPanel
            // 
            this.groupRightPanel.BackColor = Color.Transparent;
            this.groupRightPanel.Controls.Add(this.vLineGroupBox);
            this.groupRightPanel.Dock = DockStyle.Right;
            this.groupRightPanel.Location = new Point(140, 0);
            this.groupRightPanel.Name = "groupRightPanel";
            this.groupRightPanel.Size = new Size(10, 373);
            this.groupRightPanel.TabIndex = 15;
            // 
            // groupLeftPanel
            // 
            this.groupLeftPanel.Dock = DockStyle.Left;
            this.groupLeftPanel.Location = new Point(0, 0);
            this.groupLeftPanel.Name = "groupLeftPanel";
            this.groupLeftPanel.Size = new Size(10, 373);
            this.groupLeftPanel.TabIndex = 14;
            // 
            // vLineGroupBox
            // 
            this.vLineGroupBox.Location = new Point(7, -10);
            this.vLineGroupBox.Name = "vLineGroupBox";
            this.vLineGroupBox.Size = new Size(2, 2000);
            this.vLineGroupBox.TabIndex = 14;
            this.vLineGroupBox.TabStop = false;
            // 
            // toolBarBottomPanel
            // 
            this.toolBarBottomPanel.BackColor = Color.Transparent;
            this.toolBarBottomPanel.Controls.Add(this.hLineGroupBox);
            this.toolBarBottomPanel.Dock = DockStyle.Bottom;
            this.toolBarBottomPanel.Location = new Point(0, 37);
            this.toolBarBottomPanel.Name = "toolBarBottomPanel";
            this.toolBarBottomPanel.Size = new Size(661, 8);
            this.toolBarBottomPanel.TabIndex = 16;
            // 
            // hLineGroupBox
            // 
            this.hLineGroupBox.Location = new Point(-19, 6);
            this.hLineGroupBox.Name = "hLineGroupBox";
            this.hLineGroupBox.Size = new Size(1800, 2);
            this.hLineGroupBox.TabIndex = 14;
            this.hLineGroupBox.TabStop = false;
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
            this.searchTextBox.Size = new Size(181, 20);
            this.searchTextBox.TabIndex = 1;
            this.searchTextBox.KeyPress += new KeyPressEventHandler(this.searchTextBox_KeyPress);
            // 
            // toolbarPanel
            // 
            this.toolbarPanel.BackColor = Color.White;
            this.toolbarPanel.Controls.Add(this.searchPicBox);
            this.toolbarPanel.Controls.Add(this.restoreBtn);
            this.toolbarPanel.Controls.Add(this.searchTextBox);
            this.toolbarPanel.Controls.Add(this.toolBarBottomPanel);
            this.toolbarPanel.Dock = DockStyle.Top;
            this.toolbarPanel.Location = new Point(0, 0);
            this.toolbarPanel.Name = "toolbarPanel";
            this.toolbarPanel.Size = new Size(661, 45);
            this.toolbarPanel.TabIndex = 11;
            // 
            // searchPicBox
            // 
            this.searchPicBox.Cursor = Cursors.Hand;
            this.searchPicBox.Image = ((Image)(resources.GetObject("searchPicBox.Image")));
            this.searchPicBox.Location = new Point(290, 11);
            this.searchPicBox.Name = "searchPicBox";
            this.searchPicBox.Size = new Size(18, 18);
            this.searchPicBox.TabIndex = 17;
            this.searchPicBox.TabStop = false;
            this.searchPicBox.Click += new EventHandler(this.searchPicBox_Click);
            // 
            // ContactsRestorePage
            // 
            this.ClientSize = new Size(661, 418);
            this.Controls.Add(this.contactsListView);
            this.Controls.Add(this.leftPanel);
            this.Controls.Add(this.toolbarPanel);
            this.Name = "ContactsRestorePage";
            this.leftPanel.ResumeLayout(false);
            this.groupCenterPanel.ResumeLayout(false);
            this.groupRightPanel.ResumeLayout(false);
            this.toolBarBottomPanel.ResumeLayout(false);
            this.toolbarPanel.ResumeLayout(false);
            this.toolbarPanel.PerformLayout();
            ((ISupportInitialize)(this.searchPicBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
    /// <summary>
    /// Pairs a group's display name with the XML file it came from; the list box shows GroupName
    /// and loading uses FilePath.
    /// </summary>
    public class GroupListItem
    {
        public string GroupName { get; set; }
        public string FilePath { get; set; }
    }
}
