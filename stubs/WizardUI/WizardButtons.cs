// Stand-in for Wizard.UI's WizardButtons, WizardPageEventArgs and WizardPageEventHandler (the
// Wizard.UI wizard library): the buttons a page offers, and what its Next/Back/Finish handlers get.
using System;
using System.ComponentModel;

namespace Wizard.UI
{
    /// <summary>
    /// The sheet's buttons a page enables; Finish is shown in place of Next.
    /// </summary>
    [Flags]
    public enum WizardButtons
    {
        None = 0,
        Back = 1,
        Next = 2,
        Finish = 4
    }

    /// <summary>
    /// Cancel keeps the current page; NewPage names (by Name) the page to go to instead of the
    /// neighbouring one.
    /// </summary>
    public class WizardPageEventArgs : CancelEventArgs
    {
        public string NewPage { get; set; }
    }

    public delegate void WizardPageEventHandler(object sender, WizardPageEventArgs e);
}
