// Stand-in for Wizard.UI's WizardPage (the Wizard.UI wizard library): one page of a WizardSheet.
using System.ComponentModel;
using System.Windows.Forms;

namespace Wizard.UI
{
    /// <summary>
    /// A page of a WizardSheet; the sheet raises SetActive when it shows the page, and WizardNext,
    /// WizardBack or WizardFinish when the matching button is pressed on it.
    /// </summary>
    public class WizardPage : UserControl
    {
        public event CancelEventHandler SetActive;
        public event WizardPageEventHandler WizardNext;
        public event WizardPageEventHandler WizardBack;
        public event WizardPageEventHandler WizardFinish;

        /// <summary>
        /// The sheet's title while the page is shown; left as it was when empty.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Enables the sheet's buttons named in buttons and disables the others.
        /// </summary>
        public void SetWizardButtons(WizardButtons buttons)
        {
            ((WizardSheet)FindForm()).SetWizardButtons(buttons);
        }

        internal void OnSetActive(CancelEventArgs e)
        {
            SetActive?.Invoke(this, e);
        }

        internal void OnWizardNext(WizardPageEventArgs e)
        {
            WizardNext?.Invoke(this, e);
        }

        internal void OnWizardBack(WizardPageEventArgs e)
        {
            WizardBack?.Invoke(this, e);
        }

        internal void OnWizardFinish(WizardPageEventArgs e)
        {
            WizardFinish?.Invoke(this, e);
        }
    }
}
