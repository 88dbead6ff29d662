/*
 * Checks for a newer release on a background worker when the form loads, offers an Update button
 * only when that release's version is above the running one, then runs the update on a second
 * worker and reports the outcome. Each worker's DoWork stores its result in a public field, and
 * the matching RunWorkerCompleted handler, raised back on the thread that started the worker,
 * reads that field and updates the controls. After the check or the update finishes, Cancel turns
 * into Close, except when a newer version is offered.
 */
using System;
using System.IO.Compression;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;

using log4net;

namespace PelveTra
{
    public partial class UpdaterForm : Form
    {
        /// <summary>
        /// Written by the check worker and read when it completes; it stays null if the lookup
        /// throws, which then reads as no update being available.
        /// </summary>
        public String m_newVersion;
        /// <summary>
        /// Set by the update worker; if DoUpdate throws, the worker captures the exception and the
        /// flag keeps its earlier value, false on a new form, so the failure message is shown.
        /// </summary>
        public bool m_bIsUpdateSucceed;

        ///<summary>
        /// Designer default constructor
        ///</summary>
        public UpdaterForm()
        {
            InitializeComponent();
        }

        #region --- GUI Events ---

        private void UpdaterForm_Load(object sender, EventArgs e)
        {
            // The button stays hidden until the check finds a newer version.
            updateBtn.Visible = false;
            StartCheckForUpdatesThread();
        }

        private void updateBtn_Click(object sender, EventArgs e)
        {
            // The bar was hidden when the check finished; it reappears as a marquee while the
            // update runs.
            updaterProgressBar.Visible = true;
            statusLabel.Text = "Downloading new updates...";
            StartUpdateThread();
            updateBtn.Visible = false;
            // Cancel stays disabled until the update completes, when the completion handler
            // re-enables it as Close.
            cancelBtn.Enabled = false;
        }

        #endregion --- GUI Events ---

        #region --- Thread & event to check if there are new updates available ---
        /// <summary>
        /// Public so it can run before the form is shown; in that case the completion handler shows
        /// the form only when a newer version is found.
        /// </summary>
        public void StartCheckForUpdatesThread()
        {
            var checkUpdatesWorker = new System.ComponentModel.BackgroundWorker();
            checkUpdatesWorker.DoWork +=
                new DoWorkEventHandler(bkCheckUpdatesWorker_DoWork);
            checkUpdatesWorker.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(bkCheckUpdatesWorker_RunWorkerCompleted);

            checkUpdatesWorker.RunWorkerAsync();
        }

        private void bkCheckUpdatesWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            AutoUpdater updater = new AutoUpdater();
            m_newVersion = updater.GetNewVersionForUpdate();
        }

        private void bkCheckUpdatesWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            updaterProgressBar.Visible = false;
            // Only a version whose number is above the running ProductVersion, part by part,
            // offers Update; an equal, lower or unreadable one reports no updates.
            Version newVersion;
            if (Version.TryParse(m_newVersion, out newVersion) && newVersion > new Version(Application.ProductVersion))
            {
                if (false == Visible)
                {
                    ShowDialog();   // Show if it's not yet visible
                }
                statusLabel.Text = "Version " + m_newVersion + " is available now, upgrade to the new version?";
                updateBtn.Visible = true;
            }
            else
            {
                statusLabel.Text = "No updates available.";
                cancelBtn.Text = "Close";
            }
        }
        #endregion --- Thread & event to check if there are new updates available ---

        #region --- Thread & event to download & update new updates ---
        private void StartUpdateThread()
        {
            var downloadWorker = new System.ComponentModel.BackgroundWorker();
            downloadWorker.DoWork +=
                new DoWorkEventHandler(bkDownloadAndUpdateWorker_DoWork);
            downloadWorker.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(bkDownloadAndUpdateWorker_RunWorkerCompleted);

            downloadWorker.RunWorkerAsync();
        }

        private void bkDownloadAndUpdateWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            AutoUpdater updater = new AutoUpdater();
            m_bIsUpdateSucceed = updater.DoUpdate();
        }

        private void bkDownloadAndUpdateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (m_bIsUpdateSucceed)
            {
                statusLabel.Text = "Upgrade finished. You need to restart PelveTra for the changes to take effect.";
            }
            else 
            {
                statusLabel.Text = "Upgrade failed. You can try it again later.";
            }
            updaterProgressBar.Visible = false;
            cancelBtn.Text = "Close";
            cancelBtn.Enabled = true;
        }
        #endregion --- Thread & event to download & update new updates ---

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
