// Stand-in for Wizard.UI's InternalWizardPage and Banner (the Wizard.UI wizard library): a wizard
// page under a banner that gives its title and subtitle.
using System.Drawing;
using System.Windows.Forms;

namespace Wizard.UI
{
    /// <summary>
    /// A page with a Banner across its top.
    /// </summary>
    public class InternalWizardPage : WizardPage
    {
        protected Banner Banner;

        public InternalWizardPage()
        {
            Banner = new Banner();
            Banner.Dock = DockStyle.Top;
            Controls.Add(Banner);
        }
    }

    /// <summary>
    /// A white strip with a bold title and a subtitle below it.
    /// </summary>
    public class Banner : UserControl
    {
        private Label m_titleLabel = new Label();
        private Label m_subtitleLabel = new Label();

        public Banner()
        {
            BackColor = Color.White;
            Height = 64;
            m_titleLabel.Font = new Font(Font, FontStyle.Bold);
            m_titleLabel.SetBounds(12, 12, 600, 18);
            m_subtitleLabel.SetBounds(24, 34, 600, 18);
            Controls.Add(m_titleLabel);
            Controls.Add(m_subtitleLabel);
        }

        public string Title
        {
            get { return m_titleLabel.Text; }
            set { m_titleLabel.Text = value; }
        }

        public string Subtitle
        {
            get { return m_subtitleLabel.Text; }
            set { m_subtitleLabel.Text = value; }
        }
    }
}
