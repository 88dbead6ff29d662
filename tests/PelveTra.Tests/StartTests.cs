/*
 * Tests the trial dialog and the licence dialog. Each trial test runs inside WithFirstRunDate,
 * which sets or clears the FirstRunDate value under the current user's registry key and restores
 * the earlier value afterwards, even when an assertion throws. Dialog buttons are pressed with
 * PerformClick. When a click opens a modal window, a WinForms timer started beforehand fires
 * inside that window's message loop and acts on it from there.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace PelveTra.Tests
{
    public class StartTests
    {
        [Fact]
        public void FreshTrialShowsThirtyDaysAndContinueLeadsOn()
        {
            WithFirstRunDate(null, () =>
            {
                using (var form = new TrialAlertForm())
                {
                    form.Show();
                    // With no recorded date the whole trial of 30 days is left.
                    Assert.Contains("30 of 30", form.Controls.Find("messageLabel", true)[0].Text);
                    ((Button)form.Controls.Find("continueBtn", true)[0]).PerformClick();
                    Assert.True(form.bCanContinue);
                }
                // Showing the dialog records today's date as yyyy-MM-dd when none was recorded.
                Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), GetFirstRunDate());
            });
        }

        [Fact]
        public void TrialStartedThirtyOneDaysAgoOffersNoContinue()
        {
            // Thirty-one days back is past the 30-day trial.
            WithFirstRunDate(DateTime.Today.AddDays(-31).ToString("yyyy-MM-dd"), () =>
            {
                using (var form = new TrialAlertForm())
                {
                    form.Show();
                    Assert.False(form.Controls.Find("continueBtn", true)[0].Visible);
                    form.Close();
                    Assert.False(form.bCanContinue);
                }
            });
        }

        [Fact]
        public void LicenseFormRefusesAnInvalidKeyAndIgnoresAnEmptyOne()
        {
            using (var form = new LicenseForm())
            {
                form.Show();
                var key = form.Controls.Find("licenseTextBox", true)[0];
                var licenseBtn = (Button)form.Controls.Find("licenseBtn", true)[0];

                key.Text = "AAAAA-BBBBB-CCCCC-DDDDD";
                // The key has the right shape but is not valid, so the dialog shows a message
                // starting "Invalid license key.".
                Assert.StartsWith("Invalid license key.", ClickAndCloseMessageBox(licenseBtn));
                key.Text = "   ";
                // A whitespace-only key shows no message box at all, so the helper returns null.
                Assert.Null(ClickAndCloseMessageBox(licenseBtn));
                Assert.False(form.isLicenseSucceed);
            }
        }

        [Fact]
        public void CancellingTheLicenseFormLeavesTheTrialDialogUsable()
        {
            WithFirstRunDate(null, () =>
            {
                using (var form = new TrialAlertForm())
                using (var timer = new Timer { Interval = 50 })
                {
                    // As the program shows them: the trial dialog modal, and the licence dialog
                    // modal over it. License, Cancel, then Continue; a dialog left disabled is
                    // given up after five seconds.
                    int ticks = 0;
                    // Once the licence dialog has been seen and has closed, the next press goes to
                    // Continue on the trial dialog.
                    bool licenseShown = false;
                    timer.Tick += (s, e) =>
                    {
                        LicenseForm license = Application.OpenForms.OfType<LicenseForm>().FirstOrDefault();
                        licenseShown |= license != null;
                        Form target = license ?? (Form)form;
                        string button = license != null ? "cancelBtn" : licenseShown ? "continueBtn" : "licenseBtn";
                        // 100 ticks of 50 ms is five seconds. Setting DialogResult on the modal
                        // trial dialog closes it, ShowDialog returns, and the assertion below
                        // fails unless Continue was pressed.
                        if (++ticks > 100)
                        {
                            form.DialogResult = DialogResult.Abort;
                            return;
                        }
                        // The click is queued on the target's message loop instead of running
                        // inside the tick handler.
                        target.BeginInvoke((Action)(() => ((Button)target.Controls.Find(button, true)[0]).PerformClick()));
                    };
                    timer.Start();
                    form.ShowDialog();
                    Assert.True(form.bCanContinue);
                }
            });
        }

        /// <summary>
        /// Runs the test with the recorded first run set to the value (null: none recorded), and
        /// puts the recorded value back afterwards.
        /// </summary>
        private static void WithFirstRunDate(string value, Action test)
        {
            // Kept as object so the restored value keeps whatever registry type it had.
            object saved = GetFirstRunDate();
            SetFirstRunDate(value);
            try
            {
                test();
            }
            finally
            {
                SetFirstRunDate(saved);
            }
        }

        private static object GetFirstRunDate()
        {
            // CreateSubKey opens the key or creates it, so the read never meets a missing key;
            // GetValue gives null when the value is absent.
            using (RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\PelveTra"))
            {
                return rkey.GetValue("FirstRunDate");
            }
        }

        private static void SetFirstRunDate(object value)
        {
            using (RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\PelveTra"))
            {
                // Deleting first, with no error when the value is missing, means a null argument
                // leaves no value recorded.
                rkey.DeleteValue("FirstRunDate", false);
                if (value != null)
                {
                    rkey.SetValue("FirstRunDate", value);
                }
            }
        }

        /// <summary>
        /// Clicks the button and closes the message box it shows (Mono's MessageBoxForm); the box's
        /// text, or null when none was shown.
        /// </summary>
        private static string ClickAndCloseMessageBox(Button button)
        {
            string text = null;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // The message box is found by its type name and its text is read from a
                    // private field by reflection.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (box != null)
                    {
                        text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                        box.Close();
                    }
                };
                timer.Start();
                // PerformClick does not return while the message box is open; the timer started
                // above closes it from inside its modal loop. When no box appears, the click
                // returns, the timer is disposed, and text stays null.
                button.PerformClick();
            }
            return text;
        }
    }
}
