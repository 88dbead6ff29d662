/*
 * Browses the per-day calendar backups of one user account on disk and restores the events the
 * user checks, using a background worker. InitializeCalendarPage sets the account and bolds every
 * date that has a backup folder. Picking a date lists that day's JSON calendar files, and picking
 * a file deserializes its events into a checkable list. Restore copies the checked events, which
 * each list item carries in its Tag, to a BackgroundWorker that sends them to CalendarRestoreAPI.
 * A shared RestoreMsgForm shows progress and the outcome, and an error counter is written on the
 * worker thread and read when the worker completes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Admin.Directory.directory_v1.Data;
using Google.Apis.Services;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Util.Store;
using Google.Apis.Http;
using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using System.ComponentModel;

namespace PelveTra
{
    public class CalendarRestorePage:TabPage
    {
        /// <summary>
        /// Dates parsed from backup folder names, sorted ascending and shown bold on the month
        /// calendar.
        /// </summary>
        private List<DateTime> m_backupDateList = new List<DateTime>();
        /// <summary>
        /// Day whose backup folder ShowCalendarsInListbox reads; set to the newest backup on init
        /// and to the user's pick afterwards.
        /// </summary>
        private DateTime m_currentSelectedDate = DateTime.Today;

        /// <summary>
        /// Account whose backups are browsed; empty or null leaves the page with restore disabled
        /// and nothing loaded.
        /// </summary>
        private string m_selectedUserAccount;
        private ListViewColumnSorter m_lvColumnSorter;
        /// <summary>
        /// Created on the first restore and kept after a run that ends with errors, so the next run
        /// reuses it; disposed and cleared after a run without errors.
        /// </summary>
        private RestoreMsgForm m_msgForm = null;
        /// <summary>
        /// Failure count of the current run, incremented with Interlocked on the worker thread,
        /// then read and reset in the completion handler on the UI thread.
        /// </summary>
        private int m_errorCount;
        private System.ComponentModel.IContainer components = null;


        public CalendarRestorePage()
        {
            InitializeComponent();
            this.ImageIndex = 2;
            this.Text = "   Calendar   ";
            backupMonthCalendar.SetDate(DateTime.Today);
            m_lvColumnSorter = new ListViewColumnSorter();
            this.eventListView.ListViewItemSorter = m_lvColumnSorter;
            // The designer code never attaches this handler, so this removal only makes sure it is
            // absent until AddEventsToListView adds it once, after the list is filled.
            this.eventListView.ItemChecked -= new System.Windows.Forms.ItemCheckedEventHandler(this.eventListView_ItemChecked);
        }

        public void InitializeCalendarPage(string userAccount)
        {
            this.m_selectedUserAccount = userAccount;   
            this.calendarListView.Items.Clear();
            this.eventListView.Items.Clear();
            // Clears the bold marks of a previous account before its backups are scanned again.
            this.backupMonthCalendar.BoldedDates = new DateTime[0];
            this.backupMonthCalendar.SetDate(DateTime.Today);

            if (string.IsNullOrEmpty(userAccount))
            {
                this.restoreBtn.Enabled = false;
            }
            else
            {
                this.InitBackupCalendar();                
            }
        }

        private void InitBackupCalendar()
        {
            // Backups live under BackupPath, then the user's normalized folder name, then
            // calendar, with one subfolder per backup day.
            string backupCalendarPath = Path.Combine(Path.Combine(GlobalVars.BackupPath, HelperUtilities.GetNormalizedFolderName(this.m_selectedUserAccount)) ,"calendar");
            m_backupDateList.Clear();
            if (Directory.Exists(backupCalendarPath))
            {
                DirectoryInfo myDir = new DirectoryInfo(backupCalendarPath);
                DateTime dt =  DateTime.MinValue;
                foreach (DirectoryInfo dirItem in myDir.GetDirectories())
                {
                    string dirName = dirItem.Name;

                    try
                    {
                        // Folder names are read as Backup_yyyy-MM-dd: after the 7-character
                        // prefix, characters 7-10 give the year, 12-13 the month and 15-16 the
                        // day. A name that is too short, not numeric or not a real date throws,
                        // and the empty catch skips that folder.
                        int year = Convert.ToInt32(dirName.Substring(7, 4));
                        int month = Convert.ToInt32(dirName.Substring(12, 2));
                        int day = Convert.ToInt32(dirName.Substring(15, 2));
                        DateTime backupDate = new DateTime(year, month, day);
                        m_backupDateList.Add(backupDate);
                        // Keeps the newest backup date so the calendar can open on it.
                        if (dt < backupDate)
                        {
                            dt = backupDate;
                        }
                    }
                    catch
                    {
                    }
                }

                m_backupDateList.Sort();
                backupMonthCalendar.BoldedDates = m_backupDateList.ToArray();
                // With no dated folder the calendar stays at today.
                if (m_backupDateList.Count > 0)
                {
                    m_currentSelectedDate = dt;
                    // ShowCalendarsInListbox is called only from the DateSelected handler, not
                    // here, so the calendar list is not filled by this step.
                    backupMonthCalendar.SetDate(dt);
                }
            }

        }

        private void backupMonthCalendar_DateSelected(object sender, DateRangeEventArgs e)
        {
            // MaxSelectionCount is 1, so e.Start is the only chosen day.
            m_currentSelectedDate = e.Start;
            calendarListView.Items.Clear();
            eventListView.Items.Clear();
            // Restore stays off until events are loaded and at least one of them is checked.
            restoreBtn.Enabled = false;
            this.ShowCalendarsInListbox();

        }

        private void ShowCalendarsInListbox()
        {
            // Builds the folder name in the same Backup_yyyy-MM-dd form that InitBackupCalendar
            // parses; a date without such a folder leaves the list empty.
            string pathName = Path.Combine(Path.Combine(GlobalVars.BackupPath, HelperUtilities.GetNormalizedFolderName(this.m_selectedUserAccount)) ,@"calendar\Backup_" + this.m_currentSelectedDate.ToString("yyyy-MM-dd"));

            if (Directory.Exists(pathName))
            {
                DirectoryInfo myDir = new DirectoryInfo(pathName);
                
                foreach (FileInfo fileItem in myDir.GetFiles())
                {
                    // The extension check ignores case, so .JSON files are listed too. Each file
                    // name without its extension becomes a calendar name, and the full path goes
                    // in the Tag for LoadEvents.
                    if (fileItem.Extension.ToLower() == ".json")
                    {
                        string calendarName = Path.GetFileNameWithoutExtension(fileItem.FullName);
                        ListViewItem item = new ListViewItem(calendarName);
                        item.Tag = fileItem.FullName;
                        // The calendar file named after the account itself is put at the top of
                        // the list.
                        if (calendarName == this.m_selectedUserAccount)
                        {
                            calendarListView.Items.Insert(0, item);
                        }
                        else
                        {
                            calendarListView.Items.Add(item);
                        }
                    }
                }
            }
        }

        private void calendarListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any change of selection, a deselect included, clears the events and disables restore
            // before the new file is loaded.
            restoreBtn.Enabled = false;
            eventListView.Items.Clear();
            if (calendarListView.SelectedItems.Count > 0)
            {
                string path = (string)calendarListView.SelectedItems[0].Tag;
                this.LoadEvents(path);
            }

        }

        private void LoadEvents(string calendarFilePath)
        {
            // A missing file and unreadable or malformed JSON all end the same way: the event list
            // stays empty.
            if (!File.Exists(calendarFilePath))
                return;
            List<Event> eventList = this.GetEventsFromJson(calendarFilePath);
            if (eventList == null)
                return;
            this.AddEventsToListView(eventList);
        }

        /// <summary>
        /// Returns null on any read or parse error, and also when the file holds the JSON literal
        /// null, so callers must check for null.
        /// </summary>
        public List<Event> GetEventsFromJson(string jsonFilePath)
        {
            try
            {
                string jsonString = File.ReadAllText(jsonFilePath);
                List<Event> list = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Event>>(jsonString);
                return list;
            }
            catch (Exception)
            {
                return null;
            }

        }

        private void AddEventsToListView(List<Event> eventList)
        {
            // The sorter is detached while items are added so the view is not sorted during
            // AddRange; it is attached again at the end.
            this.eventListView.ListViewItemSorter = null;

            // ItemChecked is unhooked during population so adding items cannot toggle the restore
            // button. Removing before adding keeps exactly one subscription, however often events
            // are loaded.
            this.eventListView.ItemChecked -= new System.Windows.Forms.ItemCheckedEventHandler(this.eventListView_ItemChecked);
            eventListView.BeginUpdate();
            eventListView.Items.Clear();
            List<ListViewItem> itemList = new List<ListViewItem>();
            foreach (Event eventEntry in eventList)
            {
                itemList.Add(this.ConvertEventToLVItem(eventEntry));
            }
            eventListView.Items.AddRange(itemList.ToArray());
            eventListView.EndUpdate();
            this.eventListView.ItemChecked -= new System.Windows.Forms.ItemCheckedEventHandler(this.eventListView_ItemChecked);
            this.eventListView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.eventListView_ItemChecked);
            this.eventListView.ListViewItemSorter = m_lvColumnSorter;
        }

        /// <summary>
        /// Columns are title, start, end and location, matching the four headers; the Event itself
        /// goes in the Tag so the restore step can read it back.
        /// </summary>
        private ListViewItem ConvertEventToLVItem(Event eventEntry)
        {

            ListViewItem item = new ListViewItem(eventEntry.Summary);
            if (eventEntry.Start != null)
            {
                // Start.DateTime is nullable, and a null value prints as an empty string, so an
                // event given only by Date gets an empty start column.
                item.SubItems.Add(eventEntry.Start.DateTime.ToString());
            }
            else
            {
                item.SubItems.Add(string.Empty);
            }

            if (eventEntry.End != null)
            {
                // Recurring events show the label (RecurringEvent), followed by the short time of
                // End.DateTime when it has a value, and otherwise the label alone.
                if (eventEntry.Recurrence != null && eventEntry.Recurrence.Count > 0)
                {
                    if (eventEntry.End != null && eventEntry.End.DateTime != null && eventEntry.End.DateTime.HasValue)
                    {
                        if (eventEntry.End.DateTime != null)
                        {
                            item.SubItems.Add("(RecurringEvent)" + eventEntry.End.DateTime.Value.ToShortTimeString());
                        }
                    }
                    else
                    {
                        item.SubItems.Add("(RecurringEvent)");
                    }
                }
                else
                {
                    item.SubItems.Add(eventEntry.End.DateTime.ToString());
                }
            }
            else
            {
                item.SubItems.Add(string.Empty);
            }

            item.SubItems.Add(eventEntry.Location);
            item.Tag = eventEntry;

            return item;
        }

        private void restoreBtn_Click(object sender, EventArgs e)
        {
            // With nothing checked there is nothing to restore.
            if (eventListView.CheckedItems.Count <= 0)
                return;
            if (m_msgForm == null)
            {
                m_msgForm = new RestoreMsgForm();
            }
            // The button stays disabled for the whole run; the completion handler turns it back on
            // if items are still checked.
            restoreBtn.Enabled = false;

            this.StartRestoreThread();
        }

        private void StartRestoreThread()
        {
            // Checked events are collected here on the UI thread so the worker never touches the
            // ListView; the list is handed over as the worker argument.
            List<Event> eventList = new List<Event>();

            foreach (ListViewItem item in eventListView.CheckedItems)
            {
                Event eventEntry = (Event)item.Tag;
                eventList.Add(eventEntry);
            }

            // A new worker is made for each run, so IsBusy below is false every time.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(this.calendarRestoreWorker_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.calendarRestoreWorker_RunWorkerCompleted);
            bw.WorkerReportsProgress = true;
            bw.ProgressChanged += new ProgressChangedEventHandler(this.calendarRestoreWorker_ProgressChanged);

            if (!bw.IsBusy)
                bw.RunWorkerAsync(eventList);

        }

        private void calendarRestoreWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The counter is reset at the start so failures from an earlier run are not counted.
            Interlocked.Exchange(ref m_errorCount, 0);
            BackgroundWorker worker = (BackgroundWorker)sender;
            // Progress -1 is the signal ProgressChanged uses to show the message form as a modal
            // dialog.
            worker.ReportProgress(-1);
            List<Event> events = (List<Event>)e.Argument;

            if (!string.IsNullOrEmpty(this.m_selectedUserAccount))
            {
                // Every checked event is restored into the one calendar whose id
                // CreateRestoreCalendarIfNotExist returns.
                CalendarRestoreAPI calApi = new CalendarRestoreAPI(this.m_selectedUserAccount);
                string calId = calApi.CreateRestoreCalendarIfNotExist();
                foreach (Event eventEntry in events)
                {
                    string msg = "Restoring  " + eventEntry.Summary + " ...";
                    worker.ReportProgress(0, msg);
                    bool res = calApi.RestoreEvent(eventEntry, calId);
                    if (!res)
                        Interlocked.Increment(ref m_errorCount);

                    string restoreResult = string.Empty;
                    if (res)
                    {
                        restoreResult = "Restore mail:  " + eventEntry.Summary + "   successfully. " + System.Environment.NewLine;
                    }
                    else
                    {
                        restoreResult = "Restore mail:  " + eventEntry.Summary + "   failed. " + System.Environment.NewLine;
                    }
                    GlobalVars.RestoreLogger.Info(restoreResult);
                }
            }

        }

        /// <summary>
        /// Runs on the UI thread. On errors, an exception that ended the worker among them, the
        /// form stays open with a log link; otherwise it is disposed, which closes it.
        /// </summary>
        private void calendarRestoreWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                GlobalVars.ErrorLogger.Error("Restore failed for " + m_selectedUserAccount + ".  Error message: " + e.Error.Message);
                Interlocked.Increment(ref m_errorCount);
            }
            // Errors keep the form open with a log link, and the counter is reset for the next
            // run.
            if (m_errorCount > 0)
            {
                if (m_msgForm != null)
                {
                    string msg = "Restore finished, but error happened. Get more information from the log file.";
                    m_msgForm.SetLogLink(msg);
                    m_msgForm.UpdateMsg(msg);
                }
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
            // The checked items may have changed during the run, so restore is enabled again only
            // if some are still checked.
            if (this.eventListView.CheckedItems.Count > 0)
            {
                restoreBtn.Enabled = true;
            }
        }

        private void calendarRestoreWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (m_msgForm != null)
            {
                // ShowDialog blocks this handler until the form closes, but its modal loop keeps
                // handling later progress and completion events, which update or dispose the form.
                if (e.ProgressPercentage == -1)
                {
                    m_msgForm.UpdateMsg("Restore is starting...");
                    this.m_msgForm.ShowDialog();
                }
                else
                {
                    // For other progress reports, UserState carries the per-event message built in
                    // DoWork.
                    m_msgForm.UpdateMsg(e.UserState.ToString());
                }
            }
        }

        private void eventListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Restore is enabled exactly while at least one event is checked.
            if (eventListView.CheckedItems.Count > 0)
            {
                restoreBtn.Enabled = true;
            }
            else
            {
                restoreBtn.Enabled = false;
            }
        }

        private void eventListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the column already sorted flips its order; clicking another column sorts it
            // ascending.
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
            this.eventListView.Sort();
        }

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
            this.components = new System.ComponentModel.Container();
            this.eventListView = new System.Windows.Forms.ListView();
            this.titleColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.startColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.endColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.addressColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.leftPanel = new System.Windows.Forms.Panel();
            this.leftMainPanel = new System.Windows.Forms.Panel();
            this.leftBottomPanel = new System.Windows.Forms.Panel();
            this.calendarListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.calImageList = new System.Windows.Forms.ImageList(this.components);
            this.leftTopPanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.backupMonthCalendar = new System.Windows.Forms.MonthCalendar();
            this.toolBarBottomPanel = new System.Windows.Forms.Panel();
            this.restoreBtn = new System.Windows.Forms.Button();
            this.toolbarPanel = new System.Windows.Forms.Panel();
            this.hLineGroupBox = new System.Windows.Forms.GroupBox();
            this.vLineGroupbox = new System.Windows.Forms.GroupBox();
            this.leftPanel.SuspendLayout();
            this.leftMainPanel.SuspendLayout();
            this.leftBottomPanel.SuspendLayout();
            this.leftTopPanel.SuspendLayout();
            this.toolBarBottomPanel.SuspendLayout();
            this.toolbarPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // eventListView
            // 
            this.eventListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.eventListView.CheckBoxes = true;
            this.eventListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.titleColumnHeader,
            this.startColumnHeader,
            this.endColumnHeader,
            this.addressColumnHeader});
            this.eventListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.eventListView.FullRowSelect = true;
            this.eventListView.Location = new System.Drawing.Point(239, 45);
            this.eventListView.Name = "eventListView";
            this.eventListView.Size = new System.Drawing.Size(478, 478);
            this.eventListView.TabIndex = 13;
            this.eventListView.UseCompatibleStateImageBehavior = false;
            this.eventListView.View = System.Windows.Forms.View.Details;
            this.eventListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.eventListView_ColumnClick);
            // 
            // titleColumnHeader
            // 
            this.titleColumnHeader.Text = "Event title";
            this.titleColumnHeader.Width = 140;
            // 
            // startColumnHeader
            // 
            this.startColumnHeader.Text = "Start time";
            this.startColumnHeader.Width = 150;
            // 
            // endColumnHeader
            // 
            this.endColumnHeader.Text = "End time";
            this.endColumnHeader.Width = 150;
            // 
            // addressColumnHeader
            // 
            this.addressColumnHeader.Text = "Location";
            this.addressColumnHeader.Width = 180;
            // 
            // leftPanel
            // 
            this.leftPanel.BackColor = System.Drawing.Color.White;
            this.leftPanel.Controls.Add(this.vLineGroupbox);
            this.leftPanel.Controls.Add(this.leftMainPanel);
            this.leftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.leftPanel.Location = new System.Drawing.Point(0, 45);
            this.leftPanel.Name = "leftPanel";
            this.leftPanel.Size = new System.Drawing.Size(239, 478);
            this.leftPanel.TabIndex = 12;
            // 
            // leftMainPanel
            // 
            this.leftMainPanel.Controls.Add(this.leftBottomPanel);
            this.leftMainPanel.Controls.Add(this.leftTopPanel);
            this.leftMainPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.leftMainPanel.Location = new System.Drawing.Point(0, 0);
            this.leftMainPanel.Name = "leftMainPanel";
            this.leftMainPanel.Size = new System.Drawing.Size(231, 478);
            this.leftMainPanel.TabIndex = 13;
            // 
            // leftBottomPanel
            // 
            this.leftBottomPanel.Controls.Add(this.calendarListView);
            this.leftBottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.leftBottomPanel.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.leftBottomPanel.Location = new System.Drawing.Point(0, 223);
            this.leftBottomPanel.Name = "leftBottomPanel";
            this.leftBottomPanel.Size = new System.Drawing.Size(231, 255);
            this.leftBottomPanel.TabIndex = 13;
            // 
            // calendarListView
            // 
            this.calendarListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.calendarListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.calendarListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.calendarListView.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.calendarListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.calendarListView.LargeImageList = this.calImageList;
            this.calendarListView.Location = new System.Drawing.Point(0, 0);
            this.calendarListView.MultiSelect = false;
            this.calendarListView.Name = "calendarListView";
            this.calendarListView.Size = new System.Drawing.Size(231, 255);
            this.calendarListView.SmallImageList = this.calImageList;
            this.calendarListView.TabIndex = 0;
            this.calendarListView.UseCompatibleStateImageBehavior = false;
            this.calendarListView.View = System.Windows.Forms.View.Details;
            this.calendarListView.SelectedIndexChanged += new System.EventHandler(this.calendarListView_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Calendar";
            this.columnHeader1.Width = 600;
            // 
            // calImageList
            // 
            this.calImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.calImageList.ImageSize = new System.Drawing.Size(12, 24);
            this.calImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // leftTopPanel
            // 
            this.leftTopPanel.Controls.Add(this.label1);
            this.leftTopPanel.Controls.Add(this.label2);
            this.leftTopPanel.Controls.Add(this.backupMonthCalendar);
            this.leftTopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.leftTopPanel.Location = new System.Drawing.Point(0, 0);
            this.leftTopPanel.Name = "leftTopPanel";
            this.leftTopPanel.Size = new System.Drawing.Size(231, 223);
            this.leftTopPanel.TabIndex = 12;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(3, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(200, 16);
            this.label1.TabIndex = 10;
            this.label1.Text = "Select date of backup to restore:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(3, 200);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(175, 16);
            this.label2.TabIndex = 11;
            this.label2.Text = "Select a calendar to restore:";
            // 
            // backupMonthCalendar
            // 
            this.backupMonthCalendar.ForeColor = System.Drawing.Color.Silver;
            this.backupMonthCalendar.Location = new System.Drawing.Point(3, 30);
            this.backupMonthCalendar.MaxSelectionCount = 1;
            this.backupMonthCalendar.Name = "backupMonthCalendar";
            this.backupMonthCalendar.ShowToday = false;
            this.backupMonthCalendar.ShowTodayCircle = false;
            this.backupMonthCalendar.TabIndex = 8;
            this.backupMonthCalendar.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.backupMonthCalendar_DateSelected);
            // 
            // toolBarBottomPanel
            // 
            this.toolBarBottomPanel.BackColor = System.Drawing.Color.Transparent;
            this.toolBarBottomPanel.Controls.Add(this.hLineGroupBox);
            this.toolBarBottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolBarBottomPanel.Location = new System.Drawing.Point(0, 37);
            this.toolBarBottomPanel.Name = "toolBarBottomPanel";
            this.toolBarBottomPanel.Size = new System.Drawing.Size(717, 8);
            this.toolBarBottomPanel.TabIndex = 16;
            // 
            // restoreBtn
            // 
            this.restoreBtn.Enabled = false;
            this.restoreBtn.Location = new System.Drawing.Point(16, 8);
            this.restoreBtn.Name = "restoreBtn";
            this.restoreBtn.Size = new System.Drawing.Size(75, 23);
            this.restoreBtn.TabIndex = 1;
            this.restoreBtn.Text = "Restore";
            this.restoreBtn.UseVisualStyleBackColor = true;
            this.restoreBtn.Click += new System.EventHandler(this.restoreBtn_Click);
            // 
            // toolbarPanel
            // 
            this.toolbarPanel.BackColor = System.Drawing.Color.White;
            this.toolbarPanel.Controls.Add(this.restoreBtn);
            this.toolbarPanel.Controls.Add(this.toolBarBottomPanel);
            this.toolbarPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolbarPanel.Location = new System.Drawing.Point(0, 0);
            this.toolbarPanel.Name = "toolbarPanel";
            this.toolbarPanel.Size = new System.Drawing.Size(717, 45);
            this.toolbarPanel.TabIndex = 11;
            // 
            // hLineGroupBox
            // 
            this.hLineGroupBox.Location = new System.Drawing.Point(-20, 6);
            this.hLineGroupBox.Name = "hLineGroupBox";
            this.hLineGroupBox.Size = new System.Drawing.Size(2000, 2);
            this.hLineGroupBox.TabIndex = 14;
            this.hLineGroupBox.TabStop = false;
            // 
            // vLineGroupbox
            // 
            this.vLineGroupbox.Location = new System.Drawing.Point(234, -18);
            this.vLineGroupbox.Name = "vLineGroupbox";
            this.vLineGroupbox.Size = new System.Drawing.Size(2, 2000);
            this.vLineGroupbox.TabIndex = 14;
            this.vLineGroupbox.TabStop = false;
            // 
            // CalendarRestorePage
            // 
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(717, 523);
            this.Controls.Add(this.eventListView);
            this.Controls.Add(this.leftPanel);
            this.Controls.Add(this.toolbarPanel);
            this.Name = "CalendarRestorePage";
            this.leftPanel.ResumeLayout(false);
            this.leftMainPanel.ResumeLayout(false);
            this.leftBottomPanel.ResumeLayout(false);
            this.leftTopPanel.ResumeLayout(false);
            this.leftTopPanel.PerformLayout();
            this.toolBarBottomPanel.ResumeLayout(false);
            this.toolbarPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.ImageList calImageList;
        /// <summary>
        /// Checkbox list of the events from one calendar file; each item's Tag holds its Event.
        /// </summary>
        private System.Windows.Forms.ListView eventListView;
        private System.Windows.Forms.ColumnHeader titleColumnHeader;
        private System.Windows.Forms.ColumnHeader startColumnHeader;
        private System.Windows.Forms.ColumnHeader endColumnHeader;
        private System.Windows.Forms.ColumnHeader addressColumnHeader;
        private System.Windows.Forms.Panel leftPanel;
        private System.Windows.Forms.MonthCalendar backupMonthCalendar;
        private System.Windows.Forms.Panel toolBarBottomPanel;
        private System.Windows.Forms.Button restoreBtn;
        private System.Windows.Forms.Panel toolbarPanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel leftMainPanel;
        private System.Windows.Forms.Panel leftTopPanel;
        private System.Windows.Forms.Panel leftBottomPanel;
        /// <summary>
        /// One row per JSON file of the selected backup day; each Tag holds that file's full path.
        /// </summary>
        private System.Windows.Forms.ListView calendarListView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.GroupBox hLineGroupBox;
        private System.Windows.Forms.GroupBox vLineGroupbox;

    }

    /// <summary>
    /// Pairs a calendar name with the path of its backup file.
    /// </summary>
    public class CalendarListItem
    {
        public string CalendarName { get; set; }
        public string CalendarFilepath { get; set; }

        public CalendarListItem()
        {

        }

    }
}
