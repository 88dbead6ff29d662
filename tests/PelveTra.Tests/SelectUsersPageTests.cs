/*
 * Drives SelectUsersPage inside a WizardSheet against a TestDomain's org units and users. Showing
 * the sheet activates the page, and its workers fill orgTreeView with org units keyed by path and
 * orgUserGridView with users. The tests set a WinForms synchronization context before showing the
 * sheet so those results reach the test thread. They then pump messages until Next is enabled and
 * the expected node exists, and read the tree and grid. Together they check that suspended users
 * come unchecked, that going Back and Next again lists nothing twice, and that an org unit's users
 * are matched by path.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Wizard.UI;
using Xunit;

namespace PelveTra.Tests
{
    public class SelectUsersPageTests
    {
        [Fact]
        public void ListsTheDomainsOrgUnitsAndUsersWithSuspendedUsersUnchecked()
        {
            using (var d = new TestDomain())
            {
                d.AddOrgUnit("Sales", "/");
                // An org unit's path is its parent's path plus its name, so EU under /Sales is
                // found below as "/Sales/EU".
                d.AddOrgUnit("EU", "/Sales");
                d.AddUser("ann@example.com", "Ann Lee", "/Sales/EU");
                // Suspended users are listed but start unchecked.
                d.AddUser("bob@example.com", "Bob Ray", "/Sales", suspended: true);

                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                using (var sheet = new WizardSheet())
                {
                    sheet.Pages.Add(new SelectUsersPage());
                    // Showing the page raises its SetActive, which starts the directory workers.
                    sheet.Show();
                    var tree = (TreeView)sheet.Controls.Find("orgTreeView", true)[0];
                    var grid = (DataGridView)sheet.Controls.Find("orgUserGridView", true)[0];
                    Control next = sheet.Controls.Find("nextButton", true)[0];
                    DateTime deadline = DateTime.Now.AddMinutes(1);
                    // The wait needs both Next enabled and the deepest org unit in the tree, for
                    // up to a minute.
                    while (!(next.Enabled && tree.Nodes.Find("/Sales/EU", true).Length > 0) && DateTime.Now < deadline)
                    {
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }

                    Assert.True(next.Enabled);
                    // Tree nodes are keyed by full path, with "/" as the root.
                    TreeNode sales = tree.Nodes["/"].Nodes["/Sales"];
                    Assert.Equal("Sales", sales.Text);
                    Assert.Equal("EU", sales.Nodes["/Sales/EU"].Text);
                    var rows = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["AccountColumn"].Value + " " + r.Cells["SelectColumn"].Value).ToArray();
                    // The grid lists every user, the domain admin included, and only the suspended
                    // one has False in its Select cell.
                    Assert.Equal(new[] { "admin@example.com True", "ann@example.com True", "bob@example.com False" }, rows);
                }
            }
        }

        [Fact]
        public void ShowingThePageAgainWhileItLoadsListsEachUserOnce()
        {
            using (var d = new TestDomain())
            {
                d.AddOrgUnit("Sales", "/");
                d.AddUser("ann@example.com", "Ann Lee", "/Sales");

                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                using (var sheet = new WizardSheet())
                {
                    var first = new WizardPage();
                    // A plain first page that offers only Next gives Back from SelectUsersPage
                    // somewhere to go.
                    first.SetActive += (s, e) => first.SetWizardButtons(WizardButtons.Next);
                    sheet.Pages.Add(first);
                    sheet.Pages.Add(new SelectUsersPage());
                    sheet.Show();
                    var next = (Button)sheet.Controls.Find("nextButton", true)[0];
                    var back = (Button)sheet.Controls.Find("backButton", true)[0];
                    // Back and Next again before the workers have given anything, and once more after.
                    next.PerformClick();
                    back.PerformClick();
                    next.PerformClick();
                    WaitForUsers(sheet, "/Sales");
                    back.PerformClick();
                    next.PerformClick();
                    WaitForUsers(sheet, "/Sales");

                    var tree = (TreeView)sheet.Controls.Find("orgTreeView", true)[0];
                    var grid = (DataGridView)sheet.Controls.Find("orgUserGridView", true)[0];
                    // The page was activated three times, yet each account appears once.
                    Assert.Equal(new[] { "admin@example.com", "ann@example.com" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["AccountColumn"].Value));
                    // Only one CheckBox control is on the grid, not one per activation.
                    Assert.Single(grid.Controls.OfType<CheckBox>());
                    // The root holds the Sales node once.
                    Assert.Single(tree.Nodes["/"].Nodes);
                }
            }
        }

        [Fact]
        public void AnOrgUnitListsItsOwnAndItsSubUnitsUsersButNotThoseOfASiblingWithALongerName()
        {
            using (var d = new TestDomain())
            {
                d.AddOrgUnit("Sales", "/");
                d.AddOrgUnit("East", "/Sales");
                // "/SalesEast" begins with the text "/Sales" but is a sibling, not a sub-unit.
                d.AddOrgUnit("SalesEast", "/");
                d.AddUser("ann@example.com", "Ann Lee", "/Sales");
                d.AddUser("carl@example.com", "Carl East", "/Sales/East");
                d.AddUser("sam@example.com", "Sam Sea", "/SalesEast");

                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                using (var sheet = new WizardSheet())
                {
                    sheet.Pages.Add(new SelectUsersPage());
                    sheet.Show();
                    WaitForUsers(sheet, "/Sales/East");
                    var tree = (TreeView)sheet.Controls.Find("orgTreeView", true)[0];
                    var grid = (DataGridView)sheet.Controls.Find("orgUserGridView", true)[0];
                    // Selecting the node refills the grid with that unit's users.
                    tree.SelectedNode = tree.Nodes["/"].Nodes["/Sales"];

                    // The users of /Sales and /Sales/East are listed, and the /SalesEast user is
                    // left out.
                    Assert.Equal(new[] { "ann@example.com", "carl@example.com" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["AccountColumn"].Value));
                }
            }
        }

        /// <summary>
        /// Waits until Next is enabled and the tree holds that org unit, then lets the workers' last
        /// calls in.
        /// </summary>
        private static void WaitForUsers(WizardSheet sheet, string orgUnitPath)
        {
            var tree = (TreeView)sheet.Controls.Find("orgTreeView", true)[0];
            Control next = sheet.Controls.Find("nextButton", true)[0];
            DateTime deadline = DateTime.Now.AddMinutes(1);
            while (!(next.Enabled && tree.Nodes.Find(orgUnitPath, true).Length > 0) && DateTime.Now < deadline)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // After the wait, 30 more pumps of 10 ms (about 300 ms) let posts that arrive later
            // run before the asserts.
            for (int i = 0; i < 30; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
