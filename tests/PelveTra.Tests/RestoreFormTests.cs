/*
 * Checks RestoreForm's user list. The list is built from GlobalVars.BackupUsers, set before the
 * form is created, and is refiltered each time the search icon's click handler runs with the
 * search box text. Active and inactive users are listed and the invalid one is left out. The
 * filter matches part of a name or account and ignores case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace PelveTra.Tests
{
    public class RestoreFormTests
    {
        [Fact]
        public void UserListShowsActiveAndInactiveUsersAndFiltersByNameOrAccount()
        {
            GlobalVars.BackupUsers = new List<UserProfile>
            {
                new UserProfile { UId = "1", Account = "asmith@example.com", Name = "Alice", BackupStatus = UserBackupStatus.Active },
                new UserProfile { UId = "2", Account = "bjones@example.com", Name = "Bob", BackupStatus = UserBackupStatus.Inactive },
                new UserProfile { UId = "3", Account = "carol@example.com", Name = "Carol", BackupStatus = UserBackupStatus.Invalid }
            };
            using (var form = new RestoreForm())
            {
                form.Show();
                var list = (ListView)form.Controls.Find("restoreUserListView", true)[0];
                Func<string, string[]> search = text =>
                {
                    form.Controls.Find("userSearchTextBox", true)[0].Text = text;
                    // What a click on the search icon does.
                    typeof(RestoreForm).GetMethod("searchPic_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                    // The second column holds the account, and sorting makes the comparison
                    // independent of list order.
                    return list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).OrderBy(a => a).ToArray();
                };

                // An empty search lists every user except the invalid one.
                Assert.Equal(new[] { "asmith@example.com", "bjones@example.com" }, search(""));
                Assert.Equal(new[] { "bjones@example.com" }, search("BOB"));
                Assert.Equal(new[] { "asmith@example.com" }, search("asmi"));
            }
        }
    }
}
