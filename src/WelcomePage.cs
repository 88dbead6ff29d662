/*
 * First wizard page: it shows the introduction text, requests only the Next button each time it
 * becomes active, and opens the help address with the system's default handler when the link is
 * clicked.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using Wizard.UI;

using Microsoft.Win32;

namespace PelveTra
{
	public partial class WelcomePage : ExternalWizardPage
	{
        public WelcomePage()
		{
			InitializeComponent();
		}

        private void WelcomeLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.vendor.example/first-time-run.html");
        }

        private void WelcomePage_SetActive(object sender, CancelEventArgs e)
        {
            SetWizardButtons(WizardButtons.Next);
        }
	}
}
