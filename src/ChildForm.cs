using System.Windows.Forms;

namespace PelveTra
{
    /// <summary>
    /// A form made to sit inside another control. TopLevel false is what lets it be added to a
    /// parent's Controls collection and docked there.
    /// </summary>
    public class ChildForm : Form
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ChildForm()
            : base()
        {
            // make the form borderless
            this.FormBorderStyle = FormBorderStyle.None;

            // make the form a child, not a top-level form
            this.TopLevel = false;

            // make the form to fill the parent
            this.Dock = DockStyle.Fill;

            // set to true if the form needs to appear in the Windows task bar,
            // set to false to prevent it
            this.ShowInTaskbar = false;

            // show or hide the min, max and close buttons on the form's title bar
            this.ControlBox = false;
        }
    }
}
