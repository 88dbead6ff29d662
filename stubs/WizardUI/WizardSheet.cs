// Stand-in for Wizard.UI's WizardSheet (the Wizard.UI wizard library): the wizard window, which
// shows its pages one at a time above Back, Next, Finish and Cancel buttons.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Wizard.UI
{
    /// <summary>
    /// Shows Pages one at a time, the first when it loads, and moves between them with Back and
    /// Next. Finish closes it with DialogResult.OK, Cancel with DialogResult.Cancel.
    /// </summary>
    public class WizardSheet : Form
    {
        protected Button nextButton;
        private Button backButton;
        private Button finishButton;
        private Button cancelButton;
        private Panel m_buttonPanel;
        private Panel m_pagePanel;
        private WizardPage m_currentPage;

        public WizardSheet()
        {
            m_pagePanel = new Panel();
            m_pagePanel.Dock = DockStyle.Fill;
            m_buttonPanel = new Panel();
            m_buttonPanel.Dock = DockStyle.Bottom;
            // Sized as the window's bottom strip before the right-anchored buttons go in.
            m_buttonPanel.Size = new Size(535, 41);
            backButton = AddButton("backButton", "< Back", 244, backButton_Click);
            nextButton = AddButton("nextButton", "Next >", 319, nextButton_Click);
            finishButton = AddButton("finishButton", "Finish", 319, finishButton_Click);
            cancelButton = AddButton("cancelButton", "Cancel", 448, cancelButton_Click);
            finishButton.Visible = false;
            ClientSize = new Size(535, 246);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Controls.Add(m_pagePanel);
            Controls.Add(m_buttonPanel);
        }

        public List<WizardPage> Pages { get; } = new List<WizardPage>();

        private Button AddButton(string name, string text, int left, EventHandler click)
        {
            Button button = new Button();
            button.Name = name;
            button.Text = text;
            button.SetBounds(left, 9, 75, 23);
            button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            button.Click += click;
            m_buttonPanel.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Grows to hold the largest page, then shows the first.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            Size largest = m_pagePanel.ClientSize;
            foreach (WizardPage page in Pages)
            {
                largest = new Size(Math.Max(largest.Width, page.Width), Math.Max(largest.Height, page.Height));
            }
            ClientSize = new Size(largest.Width, largest.Height + m_buttonPanel.Height);
            foreach (WizardPage page in Pages)
            {
                page.Visible = false;
                page.Dock = DockStyle.Fill;
                m_pagePanel.Controls.Add(page);
            }
            base.OnLoad(e);
            ShowPage(Pages[0]);
        }

        private void ShowPage(WizardPage page)
        {
            if (m_currentPage != null)
            {
                m_currentPage.Visible = false;
            }
            m_currentPage = page;
            page.Visible = true;
            if (!string.IsNullOrEmpty(page.Caption))
            {
                Text = page.Caption;
            }
            page.OnSetActive(new CancelEventArgs());
        }

        /// <summary>
        /// Moves to the page the handler named, or else to the page offset places from the current
        /// one.
        /// </summary>
        private void MoveTo(WizardPageEventArgs e, int offset)
        {
            if (!e.Cancel)
            {
                ShowPage(e.NewPage != null ? Pages.Find(p => p.Name == e.NewPage) : Pages[Pages.IndexOf(m_currentPage) + offset]);
            }
        }

        /// <summary>
        /// Finish takes Next's place when asked for, and always on the last page.
        /// </summary>
        internal void SetWizardButtons(WizardButtons buttons)
        {
            backButton.Enabled = (buttons & WizardButtons.Back) != 0;
            nextButton.Enabled = (buttons & WizardButtons.Next) != 0;
            finishButton.Enabled = (buttons & WizardButtons.Finish) != 0;
            finishButton.Location = nextButton.Location;
            finishButton.Visible = finishButton.Enabled || m_currentPage == Pages[Pages.Count - 1];
            nextButton.Visible = !finishButton.Visible;
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            WizardPageEventArgs args = new WizardPageEventArgs();
            m_currentPage.OnWizardNext(args);
            MoveTo(args, 1);
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            WizardPageEventArgs args = new WizardPageEventArgs();
            m_currentPage.OnWizardBack(args);
            MoveTo(args, -1);
        }

        private void finishButton_Click(object sender, EventArgs e)
        {
            WizardPageEventArgs args = new WizardPageEventArgs();
            m_currentPage.OnWizardFinish(args);
            if (!args.Cancel)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
