/*
 * Wizard page that fills an org-unit tree and a user grid from the directory API on two
 * BackgroundWorkers, which hand each fetched item to the UI thread through synContext.Send.
 * allUsersList is the full user set. The grid shows only the users under the selected tree node,
 * and checkbox states are copied back into each profile's BackupStatus before the grid is rebuilt
 * and again on Next, when the whole list is saved. synContext must be captured before the workers
 * start, and Next is enabled only once every user page has loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Wizard.UI;
using System.Threading;

using System.Linq;
using Google.Apis.Admin.Directory.directory_v1.Data;
using log4net;
using System.Drawing.Drawing2D;

namespace PelveTra
{
    public class SelectUsersPage : InternalWizardPage
    {
        /// <summary>
        /// Captured on the UI thread in SetActive; Send blocks the worker until the UI thread has
        /// run the callback.
        /// </summary>
        public static SynchronizationContext synContext;

        /// <summary>
        /// Filled on the user worker's thread; grid rows are matched back to entries here by
        /// account.
        /// </summary>
        List<UserProfile> allUsersList = new List<UserProfile>();
        /// <summary>
        /// Non-null once the page has been activated for the first time, so SetActive uses it to
        /// tell whether the workers were already started.
        /// </summary>
        private CheckBox ckBox;
        private AdminDirectoryAPI directoryApi;
        /// <summary>
        /// Set in the tree worker's completion handler; once true, later activations only refresh
        /// the buttons.
        /// </summary>
        private bool m_isTreeviewInitFinished;
        private bool m_isUsersLoadFinished;

        private System.ComponentModel.IContainer components;
        private SplitContainer splitContainerForOrg;
        private DataGridView orgUserGridView;
        private TreeView orgTreeView;
        private System.Windows.Forms.DataGridViewCheckBoxColumn SelectColumn;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn AccountColumn;
        private DataGridViewTextBoxColumn OrgColumn;

        public SelectUsersPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Back is always allowed; Next is offered only when the caller says the users are ready.
        /// </summary>
        private void EnableControls(bool isReady)
        {
            if (isReady)
            {
                SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
            }
            else
            {
                SetWizardButtons(WizardButtons.Back);
            }
        }

        private void SelectUsersPage_SetActive(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!m_isTreeviewInitFinished)
            {
                addRootNodeToTreeView();
                orgTreeView.Enabled = false;

                directoryApi = new AdminDirectoryAPI(GlobalVars.AdminAccount, GlobalVars.AppsDomain);

                // Must run before the workers start, because both of them call synContext.Send.
                synContext = SynchronizationContext.Current;

                // The workers were started when the page was first shown.
                if (ckBox != null)
                {
                    EnableControls(m_isUsersLoadFinished);
                    return;
                }
                else
                {
                    EnableControls(false);
                    // Both workers run concurrently; the tree stays disabled until the user worker
                    // finishes.
                    startContructOrgTreeViewBkWorker();
                    startGetAllUsersBkWorker();
                    AddCheckboxControl();
                }
            }
            else
            {
                EnableControls(m_isUsersLoadFinished);
            }
        }

        private void addRootNodeToTreeView()
        {
            if (orgTreeView.Nodes.Count == 0)
            {
                TreeNode rootNode = new TreeNode(GlobalVars.AppsDomain);
                rootNode.Name = "/";

                orgTreeView.Nodes.Add(rootNode);
            }
        }

        private void startContructOrgTreeViewBkWorker()
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(constructOrgTreeviewBkWorker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(getSubOrgsBkWorker_RunWorkerCompleted);

            worker.RunWorkerAsync();
        }

        private void constructOrgTreeviewBkWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            getChildOrgUnitsRecursive("/");
        }

        /// <summary>
        /// Depth-first: each child is added to the tree, waiting on the synchronous Send, before
        /// recursing into it, so a parent node always exists before its children look it up. A null
        /// list ends that branch.
        /// </summary>
        private void getChildOrgUnitsRecursive(string parentOuPath)
        {
            IList<OrgUnit> childOrgList = directoryApi.GetChildOrgs(parentOuPath);
            if (childOrgList == null)
                return;
            foreach (var childOrg in childOrgList)
            {
                synContext.Send(new SendOrPostCallback(AddOrgToParentNode), childOrg);
                getChildOrgUnitsRecursive(childOrg.OrgUnitPath);
            }
        }

        /// <summary>
        /// Derives the parent path by cutting at the last slash, e.g. "/Sales/East" gives index 6
        /// and parent "/Sales", while "/Sales" gives index 0, which is not above 0, so its parent
        /// is the root "/".
        /// </summary>
        public void AddOrgToParentNode(object state)
        {
            OrgUnit org = (OrgUnit)state;

            string childPath = org.OrgUnitPath;
            if (!string.IsNullOrEmpty(childPath))
            {
                int lastSlashIndex = childPath.LastIndexOf("/");
                string parentPath = (lastSlashIndex > 0) ? childPath.Substring(0, lastSlashIndex) : "/";

                // Nodes are found by Name, which holds the org-unit path; the root's Name is "/".
                // If no parent matches, the org unit is not added.
                TreeNode[] parentNodes = orgTreeView.Nodes.Find(parentPath, true);
                if (parentNodes.Length > 0)
                {
                    TreeNode parentNode = parentNodes[0];
                    TreeNode childNode = new TreeNode(org.Name);
                    childNode.Name = org.OrgUnitPath;

                    parentNode.Nodes.Add(childNode);
                    parentNode.Expand();
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread after the whole recursion has finished.
        /// </summary>
        private void getSubOrgsBkWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            m_isTreeviewInitFinished = true;
            orgTreeView.ExpandAll();
        }

        private void startGetAllUsersBkWorker()
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(getUserBkWorker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(getUserBkWorker_RunWorkerCompleted);
            worker.RunWorkerAsync();
        }

        

        /// <summary>
        /// Each call fetches one page and returns its token; an empty or null token ends the loop.
        /// </summary>
        private void getUserBkWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string nextPageToken = null;
            do
            {
                // 用next page token循环获取
                nextPageToken = GetDirectoryUsers(nextPageToken);
            }
            while (!string.IsNullOrEmpty(nextPageToken));           
        }

        /// <summary>
        /// Returns null when the API returns null or the page has no user list, which stops paging.
        /// </summary>
        private string GetDirectoryUsers(string nextPageToken)
        {
            Users allUsers = directoryApi.GetDirectoryUsersInPage(nextPageToken);

            if (allUsers == null)
                return null;

            if (allUsers.UsersValue != null)
            {
                foreach (var user in allUsers.UsersValue)
                {
                    // The profile goes into the master list while the raw User is sent to the
                    // grid.
                    allUsersList.Add(UserProfileUtilities.GetUserProfile(user, GlobalVars.AppsDomain));
                    synContext.Send(new SendOrPostCallback(AddUserToGridView), user);
                }
                return allUsers.NextPageToken;
            }
            return null;
        }

        public void AddUserToGridView(object state)
        {
            User usr = (User)state;
            // A null Suspended counts as active, so the user is pre-checked.
            bool isUserInactive = usr.Suspended ?? false;

            // The value order follows the designer's columns: Select, Name, Account, Organization.
            int iRow = orgUserGridView.Rows.Add(new object[] { !isUserInactive, usr.Name.FullName, usr.PrimaryEmail, usr.OrgUnitPath });
            if (isUserInactive)
            {
                // Suspended users appear greyed, unchecked and read-only.
                orgUserGridView.Rows[iRow].DefaultCellStyle.ForeColor = Color.LightGray;
                orgUserGridView.Rows[iRow].ReadOnly = true;
            }
        }

        /// <summary>
        /// Next and the tree are enabled only here, so filtering and moving on wait for all user
        /// pages.
        /// </summary>
        private void getUserBkWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            m_isUsersLoadFinished = true;
            EnableControls(true);
            orgTreeView.Enabled = true;
        }

        private void AddCheckboxControl()
        {
            ckBox = new CheckBox();
            // A row index of -1 gives the header cell of column 0, so the checkbox sits over the
            // select column's header, 8 pixels in and 3 down.
            Rectangle rect = orgUserGridView.GetCellDisplayRectangle(0, -1, true);
            // set checkbox size
            ckBox.Size = new System.Drawing.Size(18, 18);

            //set checkbox position
            int posTop = 3;
            Point checkboxLocation = new Point(rect.Left + 8, rect.Top + posTop);
            ckBox.Location = checkboxLocation;
            ckBox.CheckedChanged += new EventHandler(ckBox_CheckedChanged); //attach CheckedChanged event handler
            // The handler is attached first, so this change from unchecked to checked fires it
            // once for the rows already in the grid.
            ckBox.Checked = true;

            orgUserGridView.Controls.Add(ckBox);
        }
	
        /// <summary>
        /// Sets every visible row to the header's state, then forces read-only rows back to false
        /// so suspended or non-normal users are never selected in bulk.
        /// </summary>
        private void ckBox_CheckedChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dataGridViewRow in orgUserGridView.Rows)
            {
                dataGridViewRow.Cells[0].Value = ckBox.Checked;
                if (dataGridViewRow.ReadOnly)
                {
                    dataGridViewRow.Cells[0].Value = false;
                }
            }
            orgUserGridView.EndEdit();
        }

        /// <summary>
        /// Runs before AfterSelect clears the grid, so the visible rows' checkbox states are saved
        /// into allUsersList first; without it those edits would be lost.
        /// </summary>
        private void orgTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            refreshAllUsersListWithCurrentSelections();
        }

        /// <summary>
        /// Rows map to status: checked becomes Active, unchecked and read-only becomes Invalid, and
        /// unchecked and editable becomes Inactive. A null cell value counts as unchecked. Users
        /// not currently shown keep their earlier status.
        /// </summary>
        private void refreshAllUsersListWithCurrentSelections()
        {
            //if user don't click some cell, but quit edit directly, datagrid value will not commit,
            //so we need this code to force the grid's data commit
            orgUserGridView.EndEdit();

            //调整allUsers中的backupstatus
            foreach (DataGridViewRow dataGridViewRow in orgUserGridView.Rows)
            {
                string userAccount = dataGridViewRow.Cells["AccountColumn"].Value.ToString();

                // The first profile with the same account is used; a row with no match is skipped.
                UserProfile user = allUsersList.FirstOrDefault(s => s.Account == userAccount);
                if (user != null)
                {
                    if (dataGridViewRow.Cells["SelectColumn"].Value != null && (bool)dataGridViewRow.Cells["SelectColumn"].Value)
                    {
                        user.BackupStatus = UserBackupStatus.Active;
                    }
                    else if (dataGridViewRow.ReadOnly)
                    {
                        user.BackupStatus = UserBackupStatus.Invalid;
                    }
                    else
                    {
                        user.BackupStatus = UserBackupStatus.Inactive;
                    }
                }
            }
        }

        /// <summary>
        /// The match compares paths with a trailing slash added, so selecting "/Sales" includes
        /// "/Sales/East" ("/Sales/East/" starts with "/Sales/") but not "/SalesOps" ("/SalesOps/").
        /// </summary>
        private void orgTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            string selectOrgUnitPath = e.Node.Name;
            orgUserGridView.Rows.Clear();

            // The org unit's own users and those of its sub-units; the root "/" holds them all.
            IEnumerable<UserProfile> query = allUsersList.Where(u => (u.OrgUnitPath + "/").StartsWith(selectOrgUnitPath.TrimEnd('/') + "/"));

            bool isSelected;
            foreach (var user in query)
            {
                // A row is pre-checked only if the user is Normal in the cloud and still Active
                // for backup; non-Normal users are shown greyed and read-only.
                isSelected = (user.CloudStatus == UserCloudStatus.Normal && user.BackupStatus == UserBackupStatus.Active);
                int iRow = orgUserGridView.Rows.Add(new object[] { isSelected, user.Name, user.Account, user.OrgUnitPath });
                if (user.CloudStatus != UserCloudStatus.Normal)
                {
                    orgUserGridView.Rows[iRow].DefaultCellStyle.ForeColor = Color.LightGray;
                    orgUserGridView.Rows[iRow].ReadOnly = true;
                }
            }
        }

        /// <summary>
        /// The grid is committed first so the last edits reach allUsersList, then the whole list is
        /// saved, including users in org units that are not shown.
        /// </summary>
        private void SelectUsersPage_WizardNext(object sender, WizardPageEventArgs e)
        {
            refreshAllUsersListWithCurrentSelections();

            UserManagement userMgmt = new UserManagement();
            // The database is created before the old JSON migration and before the save that
            // writes into it.
            userMgmt.CreateSQLiteDBIfNotExist();
            userMgmt.MigrateFromJsonToDBIfOldJsonFileExist();
            userMgmt.SaveUsers(allUsersList);
        }

        /// <summary>
        /// Only the checkbox column can be edited; edits in any other column are cancelled before
        /// they start.
        /// </summary>
        private void orgUserGridView_CellBeginEdit(object sender, System.Windows.Forms.DataGridViewCellCancelEventArgs e)
        {
            if (e.ColumnIndex != 0)
            {
                e.Cancel = true;
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainerForOrg = new System.Windows.Forms.SplitContainer();
            this.orgTreeView = new System.Windows.Forms.TreeView();
            this.orgUserGridView = new System.Windows.Forms.DataGridView();
            this.SelectColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AccountColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OrgColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerForOrg)).BeginInit();
            this.splitContainerForOrg.Panel1.SuspendLayout();
            this.splitContainerForOrg.Panel2.SuspendLayout();
            this.splitContainerForOrg.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.orgUserGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(667, 64);
            this.Banner.Subtitle = "Tip: Clicking a column head can sort the list by that column";
            this.Banner.Title = "Step 4: Select Users to backup";
            // 
            // splitContainerForOrg
            // 
            this.splitContainerForOrg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerForOrg.Location = new System.Drawing.Point(0, 64);
            this.splitContainerForOrg.Name = "splitContainerForOrg";
            // 
            // splitContainerForOrg.Panel1
            // 
            this.splitContainerForOrg.Panel1.Controls.Add(this.orgTreeView);
            // 
            // splitContainerForOrg.Panel2
            // 
            this.splitContainerForOrg.Panel2.Controls.Add(this.orgUserGridView);
            this.splitContainerForOrg.Size = new System.Drawing.Size(667, 426);
            this.splitContainerForOrg.SplitterDistance = 192;
            this.splitContainerForOrg.TabIndex = 0;
            // 
            // orgTreeView
            // 
            this.orgTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.orgTreeView.Location = new System.Drawing.Point(0, 0);
            this.orgTreeView.Name = "orgTreeView";
            this.orgTreeView.ShowRootLines = false;
            this.orgTreeView.Size = new System.Drawing.Size(192, 426);
            this.orgTreeView.TabIndex = 0;
            this.orgTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.orgTreeView_BeforeSelect);
            this.orgTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.orgTreeView_AfterSelect);
            // 
            // orgUserGridView
            // 
            this.orgUserGridView.AllowUserToAddRows = false;
            this.orgUserGridView.AllowUserToDeleteRows = false;
            this.orgUserGridView.AllowUserToResizeRows = false;
            this.orgUserGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.orgUserGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.orgUserGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.orgUserGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.orgUserGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.orgUserGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SelectColumn,
            this.NameColumn,
            this.AccountColumn,
            this.OrgColumn});
            this.orgUserGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.orgUserGridView.GridColor = System.Drawing.SystemColors.Window;
            this.orgUserGridView.Location = new System.Drawing.Point(0, 0);
            this.orgUserGridView.Name = "orgUserGridView";
            this.orgUserGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.orgUserGridView.RowHeadersVisible = false;
            this.orgUserGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.orgUserGridView.Size = new System.Drawing.Size(471, 426);
            this.orgUserGridView.TabIndex = 0;
            this.orgUserGridView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.orgUserGridView_CellBeginEdit);
            // 
            // SelectColumn
            // 
            this.SelectColumn.HeaderText = "";
            this.SelectColumn.Name = "SelectColumn";
            this.SelectColumn.Width = 30;
            // 
            // NameColumn
            // 
            this.NameColumn.HeaderText = "Name";
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.Width = 140;
            // 
            // AccountColumn
            // 
            this.AccountColumn.HeaderText = "Account";
            this.AccountColumn.Name = "AccountColumn";
            this.AccountColumn.Width = 140;
            // 
            // OrgColumn
            // 
            this.OrgColumn.HeaderText = "Organization";
            this.OrgColumn.Name = "OrgColumn";
            this.OrgColumn.Width = 200;
            // 
            // SelectUsersPage
            // 
            this.Controls.Add(this.splitContainerForOrg);
            this.Name = "SelectUsersPage";
            this.Size = new System.Drawing.Size(667, 490);
            this.SetActive += new System.ComponentModel.CancelEventHandler(this.SelectUsersPage_SetActive);
            this.WizardNext += new Wizard.UI.WizardPageEventHandler(this.SelectUsersPage_WizardNext);
            this.Controls.SetChildIndex(this.Banner, 0);
            this.Controls.SetChildIndex(this.splitContainerForOrg, 0);
            this.splitContainerForOrg.Panel1.ResumeLayout(false);
            this.splitContainerForOrg.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerForOrg)).EndInit();
            this.splitContainerForOrg.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.orgUserGridView)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
