/*
 * Drives the restore window: a filterable, sortable list of backed-up users on the left and four
 * service tab pages (docs, mail, contacts, calendar) on the right. On load it fills the user list
 * from GlobalVars.BackupUsers and adds the pages. Whenever the selected user or the selected tab
 * changes, RefreshTabPage finds the selected account's backup subfolder under
 * GlobalVars.BackupPath. It then sets up only the visible page from that folder, or resets the
 * page when there is no folder or no selection. The filter runs again on Enter in the search box
 * or a click on the search icon, and column clicks re-sort through the shared
 * UserListViewColumnSorter.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.IO;

namespace PelveTra
{
    public partial class RestoreForm : Form
    {
        /// <summary>
        /// Shared by the list view and addItemsToUserList; its SortColumn and order persist between
        /// refills and column clicks.
        /// </summary>
        UserListViewColumnSorter lvColumnSorter;
        /// <summary>
        /// The pages are created with the form and added to the tab control in RestoreForm_Load;
        /// RefreshTabPage identifies the visible page by comparing SelectedTab against these fields
        /// by reference.
        /// </summary>
        DocsRestorePage m_docsRestorePage = new DocsRestorePage();
        MailRestorePage m_mailRestorePage = new MailRestorePage();
        ContactsRestorePage m_contactsRestorePage = new ContactsRestorePage();
        CalendarRestorePage m_calendarRestorePage = new CalendarRestorePage();

        public RestoreForm()
        {
            InitializeComponent();
            lvColumnSorter = new UserListViewColumnSorter();
            this.restoreUserListView.ListViewItemSorter = lvColumnSorter;
        }

        private void RestoreForm_Load(object sender, EventArgs e)
        {
            InitlizeRestoreUserListView();
            // Both a resize of the right panel and a move of the splitter repaint the tab control
            // through Panel_Resize.
            splitContainer1.Panel2.Resize += Panel_Resize;
            splitContainer1.SplitterMoved += Panel_Resize;

            // Added in this order, so docs is the first tab; the user list is already filled by
            // then but has no selection yet.
            serviceTabControl.TabPages.Add(m_docsRestorePage);
            serviceTabControl.TabPages.Add(m_mailRestorePage);
            serviceTabControl.TabPages.Add(m_contactsRestorePage);
            serviceTabControl.TabPages.Add(m_calendarRestorePage);
        }

        private void InitlizeRestoreUserListView()
        {
            restoreUserListView.SmallImageList = restoreUserImageList;
            restoreUserListView.LargeImageList = restoreUserImageList;
            // Column 0 holds the user name as the item text and column 1 the account as a subitem;
            // RefreshTabPage and the sorter read the account from SubItems[1].
            restoreUserListView.Columns.Add("Name", 140);
            restoreUserListView.Columns.Add("Account", 170);
            // An empty filter lists every user, because Contains of an empty string is always
            // true.
            addItemsToUserList(String.Empty);
        }

        private void addItemsToUserList(string filterText)
        {
            restoreUserListView.Items.Clear();

            // Sorting is switched off while items are added so the list is not re-sorted on each
            // Add; it is switched back on after the loop.
            this.restoreUserListView.Sorting = SortOrder.None;
            this.restoreUserListView.ListViewItemSorter = null;

            // Lowercased and trimmed once for a case-insensitive substring match on Name or
            // AccountId; for example " SMI " becomes "smi" and matches the name "John Smith".
            string filterTextLower = filterText.ToLower().Trim();

            // list the watching users
            foreach (UserProfile user in GlobalVars.BackupUsers)
            {
                if (user.Name.ToLower().Contains(filterTextLower)
                    || user.AccountId.ToLower().Contains(filterTextLower))
                {
                    // Generate the item
                    ListViewItem item = new ListViewItem(user.Name);
                    // The image index records the status and is also the sorter's first key: 0
                    // (active) sorts before 1 (inactive) in ascending order.
                    if (user.BackupStatus == UserBackupStatus.Active)
                    {
                        item.ImageIndex = 0; // ok
                    }
                    else if (user.BackupStatus == UserBackupStatus.Inactive)
                    {
                        item.ImageIndex = 1; // inactive
                    }
                    else
                    {
                        // Users with any other status are left out of the list, even when they
                        // match the filter.
                        continue;
                    }

                    // The column shows user.Account, while the filter above matched against
                    // user.AccountId.
                    item.SubItems.Add(user.Account);
                    restoreUserListView.Items.Add(item);
                }
            }
            // Restore load Sort ImageIndex:Ascending Col1: Users, Col2:Accounts
            this.restoreUserListView.Sorting = SortOrder.Ascending;
            this.restoreUserListView.ListViewItemSorter = lvColumnSorter;
            // Each refill resets the sort to ascending on column 0, dropping any column or
            // direction chosen earlier by a column click.
            lvColumnSorter.order = SortOrder.Ascending;
            lvColumnSorter.SortColumn = 0;
            this.restoreUserListView.Sort();
        }

        private void restoreUserListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.RefreshTabPage();
        }

        private void serviceTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.RefreshTabPage();
        }

        private void RefreshTabPage()
        {
            if (restoreUserListView.SelectedItems.Count > 0)
            {
                // This account text is both the key the docs page compares and the input to the
                // backup folder name.
                string userAccount = restoreUserListView.SelectedItems[0].SubItems[1].Text;
                if (serviceTabControl.SelectedTab == m_docsRestorePage)
                {
                    // Only the docs page remembers the last account and skips the reload when it
                    // has not changed; the other pages are set up again on every call.
                    if (m_docsRestorePage.m_selectedUserAccount != userAccount)
                    {
                        m_docsRestorePage.m_selectedUserAccount = userAccount;
                        // The layout is BackupPath / normalized account folder / docs; the mail,
                        // contacts and calendar branches use the same layout with their own
                        // subfolder.
                        string userDocsFolder = Path.Combine(Path.Combine(GlobalVars.BackupPath, HelperUtilities.GetNormalizedFolderName(userAccount)), "docs");
                        if (Directory.Exists(userDocsFolder))
                        {
                            m_docsRestorePage.LoadDocs(userDocsFolder);
                        }
                        else
                        {
                            m_docsRestorePage.SetToInitialState();
                        }
                    }
                }
                else if (serviceTabControl.SelectedTab == m_mailRestorePage)
                {
                    string userMailFolder = Path.Combine(Path.Combine(GlobalVars.BackupPath, HelperUtilities.GetNormalizedFolderName(userAccount)), "mail");
                    if (Directory.Exists(userMailFolder))
                    {
                        m_mailRestorePage.InitializeMailPage(userAccount);
                    }
                    else
                    {
                        // A missing subfolder gets the same null call that the page receives when
                        // no user is selected.
                        m_mailRestorePage.InitializeMailPage(null);
                    }
                }
                else if (serviceTabControl.SelectedTab == m_contactsRestorePage)
                {
                    string userContactsFolder = Path.Combine(Path.Combine(GlobalVars.BackupPath, HelperUtilities.GetNormalizedFolderName(userAccount)), "contacts");
                    if (Directory.Exists(userContactsFolder))
                    {
                        m_contactsRestorePage.InitializeContactsPage(userAccount);
                    }
                    else
                    {
                        m_contactsRestorePage.InitializeContactsPage(null);
                    }
                }
                else if (serviceTabControl.SelectedTab == m_calendarRestorePage)
                {
                    string userCalendarFolder = Path.Combine(Path.Combine(GlobalVars.BackupPath, HelperUtilities.GetNormalizedFolderName(userAccount)), "calendar");
                    if (Directory.Exists(userCalendarFolder))
                    {
                        m_calendarRestorePage.InitializeCalendarPage(userAccount);
                    }
                    else
                    {
                        m_calendarRestorePage.InitializeCalendarPage(null);
                    }
                }
            }
            else
            {
                // With no user selected, only the visible page is reset; the docs page's
                // remembered account is left unchanged.
                if (serviceTabControl.SelectedTab == m_docsRestorePage)
                {
                    m_docsRestorePage.SetToInitialState();
                }
                else if (serviceTabControl.SelectedTab == m_mailRestorePage)
                {
                    m_mailRestorePage.InitializeMailPage(null);
                }
                else if (serviceTabControl.SelectedTab == m_contactsRestorePage)
                {
                    m_contactsRestorePage.InitializeContactsPage(null);
                }
                else if (serviceTabControl.SelectedTab == m_calendarRestorePage)
                {
                    m_calendarRestorePage.InitializeCalendarPage(null);
                }
            }
        }

        private void Panel_Resize(object sender, EventArgs e)
        {
            // Repaints the tab control and its page after the right panel changes size or the
            // splitter moves.
            serviceTabControl.Refresh();
        }

        private void userSearchTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter produces '\r', so the filter runs once per Enter rather than on every
            // keystroke.
            if (e.KeyChar == '\r')
            {
                this.addItemsToUserList(userSearchTextBox.Text);
            }
        }

        /// <summary>
        /// Clicking the column that is already sorted flips its direction; clicking another column
        /// sorts by it in ascending order. Sort then applies the comparer with the new settings.
        /// </summary>
        private void restoreUserListView_ColumnClick(object sender, ColumnClickEventArgs e)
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
                // Set the column number that is to be sorted; default to ascending.
                lvColumnSorter.SortColumn = e.Column;
                lvColumnSorter.order = SortOrder.Ascending;
            }

            this.restoreUserListView.Sort();
        }

        private void searchPic_Click(object sender, EventArgs e)
        {
            // Applies the filter the same way as pressing Enter in the search box.
            this.addItemsToUserList(userSearchTextBox.Text);
        }

    }
}
