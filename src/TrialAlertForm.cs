using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;

using Microsoft.Win32;

namespace PelveTra
{
    /// <summary>
    /// Shown at start while the software is not registered. The trial runs TrialDays days from the
    /// first run, which is recorded once in HKCU\Software\PelveTra. The caller reads bCanContinue
    /// after the dialog closes: Continue sets it while days are left, a successful licence sets it
    /// at any time, and every other way out leaves it false.
    /// </summary>
    public partial class TrialAlertForm : Form
    {
        public const int TrialDays = 30;

        public bool bCanContinue;

        public TrialAlertForm()
        {
            InitializeComponent();

            int daysLeft = Math.Max(0, Math.Min(TrialDays, TrialDays - (DateTime.Today - GetFirstRunDate()).Days));
            if (daysLeft > 0)
            {
                messageLabel.Text = "You are using the trial version of PelveTra. " + daysLeft + " of " + TrialDays + " trial days are left.";
            }
            else
            {
                messageLabel.Text = "The " + TrialDays + "-day trial of PelveTra is over. Please license PelveTra to continue using it.";
                continueBtn.Visible = false;
            }

            // the same purchase page that LicenseForm links to
            purchaseLinkLabel.Links[0].LinkData = "http://www.vendor.example/pricing.html";
        }

        /// <summary>
        /// The recorded first run; on the first run today's date is recorded. A value that can't
        /// be read counts as a trial long over.
        /// </summary>
        private static DateTime GetFirstRunDate()
        {
            using (RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\PelveTra"))
            {
                string value = rkey.GetValue("FirstRunDate") as string;
                if (value == null)
                {
                    value = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    rkey.SetValue("FirstRunDate", value);
                }

                DateTime firstRun;
                if (DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out firstRun))
                {
                    return firstRun;
                }
                return DateTime.MinValue;
            }
        }

        private void continueBtn_Click(object sender, EventArgs e)
        {
            bCanContinue = true;
            Close();
        }

        private void licenseBtn_Click(object sender, EventArgs e)
        {
            using (LicenseForm licenseForm = new LicenseForm())
            {
                licenseForm.ShowDialog(this);
                if (licenseForm.isLicenseSucceed)
                {
                    bCanContinue = true;
                    Close();
                }
            }
        }

        private void purchaseLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start((string)e.Link.LinkData);
        }
    }
}
