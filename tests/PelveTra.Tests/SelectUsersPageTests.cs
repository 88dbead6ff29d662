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
                d.AddOrgUnit("EU", "/Sales");
                d.AddUser("ann@example.com", "Ann Lee", "/Sales/EU");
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
                    while (!(next.Enabled && tree.Nodes.Find("/Sales/EU", true).Length > 0) && DateTime.Now < deadline)
                    {
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }

                    Assert.True(next.Enabled);
                    TreeNode sales = tree.Nodes["/"].Nodes["/Sales"];
                    Assert.Equal("Sales", sales.Text);
                    Assert.Equal("EU", sales.Nodes["/Sales/EU"].Text);
                    var rows = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["AccountColumn"].Value + " " + r.Cells["SelectColumn"].Value).ToArray();
                    Assert.Equal(new[] { "admin@example.com True", "ann@example.com True", "bob@example.com False" }, rows);
                }
            }
        }
    }
}
