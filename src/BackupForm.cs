/*
 * Main window that runs the backups. Load captures the UI thread's context, reads the config and
 * users, and starts the schedule timer. StartBackup is reached from the timer, the button or
 * auto-start, and hands the configured item names to a BackgroundWorker. The worker walks every
 * user's items and calls each backup class, which reports progress by sending Update*ProcessUI
 * calls through SynContext. The stop button only raises GlobalVars.ShouldStop, which the worker
 * polls. RunWorkerCompleted re-enables the buttons and clears m_bIsBackingUp.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace PelveTra
{
    /// <summary>
    /// Main window: lists the users, backs up the Active ones on demand or on the configured
    /// schedule, and opens the restore and updater windows.
    /// </summary>
    public partial class BackupForm : Form
    {
        /// <summary>
        /// The UI thread's context; the backups send their progress through it.
        /// </summary>
        public static SynchronizationContext SynContext;

        /// <summary>
        /// When true, Load starts a backup at once instead of waiting for the scheduled hour.
        /// </summary>
        private bool m_autoStart;
        /// <summary>
        /// Set and cleared only on the UI thread. The timer checks it so that a tick during a run
        /// doesn't start a second worker.
        /// </summary>
        private bool m_bIsBackingUp;
        /// <summary>
        /// MinValue before any run in this session, so the first tick in the backup hour is already
        /// due.
        /// </summary>
        private DateTime m_lastBackupTime = DateTime.MinValue;
        private ConfigJsonStruct m_config;
        /// <summary>
        /// The account being backed up; set by the worker, read by the progress handlers.
        /// </summary>
        private string m_currentAccount;

        public BackupForm(bool autoStart)
        {
            InitializeComponent();
            m_autoStart = autoStart;
        }

        /// <summary>
        /// SynContext must be set here, before any backup can start, because the workers send every
        /// progress update through it.
        /// </summary>
        private void BackupForm_Load(object sender, EventArgs e)
        {
            // The handle exists now and Application.Run has installed the WinForms context.
            SynContext = SynchronizationContext.Current;

            AppConfigManagement.LoadConfigToGlobalVars();
            m_config = AppConfigManagement.LoadConfig();
            GlobalVars.BackupUsers = new UserManagement().GetAllUsersFromSqliteDB();
            RefreshUserListView();

            // Runs quietly: the updater's dialog shows only when a newer version is found.
            new UpdaterForm().StartCheckForUpdatesThread();

            // Started only after m_config is loaded, because every tick reads it.
            scheduleTimer.Start();
            if (m_autoStart)
            {
                StartBackup();
            }
        }

        /// <summary>
        /// Rebuilt from scratch after each run, so users the worker marked Invalid show their new
        /// status.
        /// </summary>
        private void RefreshUserListView()
        {
            userListView.Items.Clear();
            foreach (UserProfile user in GlobalVars.BackupUsers)
            {
                userListView.Items.Add(new ListViewItem(new[] { user.Name, user.Account, user.BackupStatus.ToString() }));
            }
        }

        /// <summary>
        /// True when now is in the backup hour and at least intervalDays calendar days have passed
        /// since the last run's day.
        /// </summary>
        public static bool IsBackupDue(DateTime lastBackupTime, DateTime now, int intervalDays, int backupHour)
        {
            // Only the date parts count. Example: last run Monday 02:50, interval 1, hour 2. At
            // Tuesday 02:05 the hour is 2 and 1 day has passed, so a backup is due; at Tuesday
            // 03:00 it is not, since the hour is wrong.
            return now.Hour == backupHour && (now.Date - lastBackupTime.Date).Days >= intervalDays;
        }

        private void scheduleTimer_Tick(object sender, EventArgs e)
        {
            if (!m_bIsBackingUp && IsBackupDue(m_lastBackupTime, DateTime.Now, m_config.backupInterval, m_config.backupHour))
            {
                StartBackup();
            }
        }

        private void StartBackup()
        {
            m_bIsBackingUp = true;
            // Taken at the start, so a run that spills past the hour still counts for the day it
            // began. Later ticks in the same hour see 0 days and wait.
            m_lastBackupTime = DateTime.Now;
            // Cleared so a stop left over from the previous run doesn't end this one at once.
            GlobalVars.ShouldStop = false;
            backupNowBtn.Enabled = false;
            stopBtn.Enabled = true;
            statusLabel.Text = "Backup started.";

            var backupWorker = new BackgroundWorker();
            backupWorker.DoWork += new DoWorkEventHandler(bkBackupWorker_DoWork);
            backupWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bkBackupWorker_RunWorkerCompleted);
            // The worker casts this argument back to List<string>.
            backupWorker.RunWorkerAsync(m_config.backupItems);
        }

        /// <summary>
        /// Runs on a worker thread. Each item of each user fails alone; a stop request ends the run
        /// before the next user or item.
        /// </summary>
        private void bkBackupWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var backupItems = (List<string>)e.Argument;
            UserManagement userMgmt = new UserManagement();
            foreach (UserProfile user in GlobalVars.BackupUsers)
            {
                if (GlobalVars.ShouldStop)
                {
                    return;
                }
                // Users with any status other than Active are skipped.
                if (user.BackupStatus != UserBackupStatus.Active)
                {
                    continue;
                }
                if (!AdminDirectoryAPI.isUserValid(user))
                {
                    // Marked Invalid both in the database and on the in-memory object, so the list
                    // view shows it and later runs skip the user without checking again.
                    userMgmt.ResetUserStatus(user.UId, UserBackupStatus.Invalid);
                    user.BackupStatus = UserBackupStatus.Invalid;
                    continue;
                }

                // Set before the items start, so every progress message names this account.
                m_currentAccount = user.Account;
                // Makes the user's folder too.
                Directory.CreateDirectory(Path.Combine(Path.Combine(GlobalVars.BackupPath, HelperUtilities.GetNormalizedFolderName(user.Account)), "_config"));

                foreach (string item in backupItems)
                {
                    if (GlobalVars.ShouldStop)
                    {
                        return;
                    }
                    try
                    {
                        // Names other than these four match no branch and are skipped without a
                        // log entry.
                        if (item == "mail")
                        {
                            new MailBackup(user).DoBackup(this);
                        }
                        else if (item == "docs")
                        {
                            new DocsBackup(user).DoBackup(this);
                        }
                        else if (item == "contacts")
                        {
                            new ContactsBackup(user).DoBackup(this);
                        }
                        else if (item == "calendar")
                        {
                            new CalendarBackup(user).DoBackup(this);
                        }
                    }
                    catch (Exception ex)
                    {
                        // One item's failure is logged and the next item still runs. Failures
                        // outside this try, such as the validity check or CreateDirectory, end the
                        // whole run and arrive as e.Error.
                        GlobalVars.ErrorLogger.Error("Backup of " + item + " failed for " + user.Account + ".  Error message: " + ex.Message);
                    }
                }
            }
        }

        private void bkBackupWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                GlobalVars.ErrorLogger.Error("Backup failed.  Error message: " + e.Error.Message);
            }
            // The stop flag decides which wording is shown. "g" is the current culture's short
            // date and time.
            statusLabel.Text = (GlobalVars.ShouldStop ? "Backup stopped at " : "Backup finished at ") + DateTime.Now.ToString("g");
            RefreshUserListView();
            backupNowBtn.Enabled = true;
            stopBtn.Enabled = false;
            // Cleared last, after the UI is reset, so the timer can start the next run.
            m_bIsBackingUp = false;
        }

        private void ShowProgress(string item, object state)
        {
            // Runs on the UI thread. SynContext.Send blocks the worker until the label is set.
            statusLabel.Text = "Backing up " + m_currentAccount + "  " + item + ": " + state;
        }

        public void UpdateMailProcessUI(object state)
        {
            ShowProgress("Mail", state);
        }

        public void UpdateDocsProcessUI(object state)
        {
            ShowProgress("Docs", state);
        }

        public void UpdateContactsProcessUI(object state)
        {
            ShowProgress("Contacts", state);
        }

        public void UpdateCalendarProcessUI(object state)
        {
            ShowProgress("Calendar", state);
        }

        private void backupNowBtn_Click(object sender, EventArgs e)
        {
            StartBackup();
        }

        private void stopBtn_Click(object sender, EventArgs e)
        {
            // Only raises the flag. The worker stops at its next check, and the buttons are reset
            // when it completes.
            GlobalVars.ShouldStop = true;
            statusLabel.Text = "Stopping ...";
        }

        private void restoreBtn_Click(object sender, EventArgs e)
        {
            using (RestoreForm restoreForm = new RestoreForm())
            {
                restoreForm.ShowDialog(this);
            }
        }

        private void checkUpdatesBtn_Click(object sender, EventArgs e)
        {
            using (UpdaterForm updaterForm = new UpdaterForm())
            {
                updaterForm.ShowDialog(this);
            }
        }
    }
}
