// Stand-in for Wizard.UI's ExternalWizardPage (the Wizard.UI wizard library): a wizard page, such
// as a welcome page, with a picture sidebar down its left side.
using System.Windows.Forms;

namespace Wizard.UI
{
    /// <summary>
    /// A page with a Sidebar panel on its left.
    /// </summary>
    public class ExternalWizardPage : WizardPage
    {
        protected Panel Sidebar;

        public ExternalWizardPage()
        {
            Sidebar = new Panel();
            Sidebar.Dock = DockStyle.Left;
            Sidebar.Width = 164;
            Controls.Add(Sidebar);
        }
    }
}
