/*
 * Checks contacts backup output and the contacts restore page. Fixtures are Atom feeds of two
 * groups and chosen contacts written into the user's cloud folder, and a backup turns them into
 * per-group XML and vCard files. The page tests load that backup, pick a group or search, check
 * contacts and click Restore. They drive the page through controls found by name and a private
 * click handler called by reflection. Restored contacts are verified by running another backup and
 * reading the PelveTraRestore group file, and failures by reading the error log.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PelveTra.Tests
{
    public class ContactsRestoreTests
    {
        /// <summary>
        /// The same feed wrapper as the contacts backup test; only the entries differ.
        /// </summary>
        private const string FeedFormat = "<feed xmlns='http://www.w3.org/2005/Atom' xmlns:gd='http://schemas.google.com/g/2005'"
            + " xmlns:gContact='http://schemas.google.com/contact/2008'><updated>2024-05-01T10:00:00.000Z</updated>{0}</feed>";

        /// <summary>
        /// Bob belongs to My Contacts (6) and Friends (f1), and Carol to My Contacts only, which
        /// the Friends vCard assert relies on.
        /// </summary>
        private static readonly string Bob = Entry("contacts", "c1", "Bob Jones",
            "<gd:email address='bob@example.org' primary='true'/><gd:phoneNumber>+1 555 0100</gd:phoneNumber>" + Member("6") + Member("f1"));

        private static readonly string Carol = Entry("contacts", "c2", "Carol King", "<gd:email address='carol@example.org'/>" + Member("6"));

        /// <summary>
        /// Ann's groups My Contacts and Friends, and her contacts, in the stand-in domain; her
        /// _config backup folder made, as BackupForm does before a backup.
        /// </summary>
        private static UserProfile AddAnnWithContacts(TestDomain d, params string[] contacts)
        {
            UserProfile ann = d.AddUser("ann@example.com", "Ann");
            Directory.CreateDirectory(Path.Combine(Path.Combine(d.BackupPath, HelperUtilities.GetNormalizedFolderName(ann.Account)), "_config"));
            string folder = Path.Combine(d.UserFolder(ann.Account), "contacts");
            Directory.CreateDirectory(folder);
            // Group 6 is the system group shown as My Contacts, and f1 is an ordinary group titled
            // Friends.
            File.WriteAllText(Path.Combine(folder, "groups.xml"), string.Format(FeedFormat,
                Entry("groups", "6", "System Group: My Contacts", "<gContact:systemGroup id='Contacts'/>") + Entry("groups", "f1", "Friends", "")));
            // string.Concat with no contacts leaves an empty feed.
            File.WriteAllText(Path.Combine(folder, "contacts.xml"), string.Format(FeedFormat, string.Concat(contacts)));
            return ann;
        }

        /// <summary>
        /// feed is contacts or groups, so ids take the same path form for both, and every entry
        /// shares one updated stamp.
        /// </summary>
        private static string Entry(string feed, string id, string title, string extensions)
        {
            return "<entry><id>http://www.google.com/m8/feeds/" + feed + "/ann%40example.com/base/" + id + "</id>"
                + "<updated>2024-05-01T09:00:00.000Z</updated><title>" + title + "</title>" + extensions + "</entry>";
        }

        private static string Member(string groupId)
        {
            return "<gContact:groupMembershipInfo href='http://www.google.com/m8/feeds/groups/ann%40example.com/base/" + groupId + "'/>";
        }

        [Fact]
        public void BackupWritesTheXmlAndVcardOfAllContactsAndEachGroup()
        {
            using (var d = new TestDomain())
            {
                UserProfile ann = AddAnnWithContacts(d, Bob, Carol);

                new ContactsBackup(ann).DoBackup(null);

                string folder = Path.Combine(Path.Combine(d.BackupPath, HelperUtilities.GetNormalizedFolderName(ann.Account)), "contacts");
                // Sorting makes the comparison independent of the file system's listing order. All
                // Contacts is expected even though no group of that name is in the feed.
                Assert.Equal(new[] { "All Contacts.xml", "Friends.xml", "My Contacts.xml" },
                    Directory.GetFiles(Path.Combine(folder, "xml")).Select(Path.GetFileName).OrderBy(n => n).ToArray());
                Assert.Contains("Carol King", File.ReadAllText(Path.Combine(Path.Combine(folder, "xml"), "My Contacts.xml")));
                string friends = File.ReadAllText(Path.Combine(folder, "Friends.vcf"));
                Assert.Contains("FN:Bob Jones\r\n", friends);
                // Friends holds Bob only, since Carol has no f1 membership.
                Assert.DoesNotContain("Carol", friends);
                Assert.Contains("FN:Carol King\r\n", File.ReadAllText(Path.Combine(folder, "All Contacts.vcf")));
            }
        }

        [Fact]
        public void RestoreTabRestoresTheCheckedContactsIntoPelveTraRestore()
        {
            using (var d = new TestDomain())
            {
                UserProfile ann = AddAnnWithContacts(d, Bob, Carol);
                new ContactsBackup(ann).DoBackup(null);
                // Carol is deleted on the cloud after the backup, so she is restored as a new contact.
                File.WriteAllText(Path.Combine(Path.Combine(d.UserFolder(ann.Account), "contacts"), "contacts.xml"), string.Format(FeedFormat, Bob));

                var page = new ContactsRestorePage();
                using (Form form = DocsRestoreTests.ShowOnForm(page))
                {
                    page.InitializeContactsPage(ann.Account);
                    var groups = (ListBox)page.Controls.Find("groupListBox", true)[0];
                    // Single throws if the list has no All Contacts item, or more than one.
                    groups.SelectedItem = groups.Items.Cast<GroupListItem>().Single(g => g.GroupName == "All Contacts");
                    // Checking every item restores both the contact still in the cloud and the
                    // deleted one.
                    foreach (ListViewItem item in ((ListView)page.Controls.Find("contactsListView", true)[0]).Items)
                    {
                        item.Checked = true;
                    }
                    DocsRestoreTests.Restore((Button)page.Controls.Find("restoreBtn", true)[0]);
                }

                // A backup now finds both in the PelveTraRestore group.
                new ContactsBackup(ann).DoBackup(null);
                // The restore group is read back through the backup's own XML output for that
                // group.
                string restored = File.ReadAllText(Path.Combine(Path.Combine(Path.Combine(Path.Combine(d.BackupPath,
                    HelperUtilities.GetNormalizedFolderName(ann.Account)), "contacts"), "xml"), "PelveTraRestore.xml"));
                Assert.Contains("Bob Jones", restored);
                Assert.Contains("Carol King", restored);
            }
        }

        [Fact]
        public void RestoreTabOfAUserWhoCantSignInListsTheBackupAndLogsWhy()
        {
            using (var d = new TestDomain())
            {
                UserProfile ann = AddAnnWithContacts(d, Bob, Carol);
                new ContactsBackup(ann).DoBackup(null);
                // Removing user.json after the backup leaves the backup files readable while the
                // account can no longer sign in.
                File.Delete(Path.Combine(d.UserFolder(ann.Account), "user.json"));
                // The log must already exist, or FileInfo.Length throws; its length marks where
                // this test's entries begin.
                long errorLogLength = new FileInfo(GlobalVars.ErrorLogFilePath).Length;

                var page = new ContactsRestorePage();
                using (Form form = DocsRestoreTests.ShowOnForm(page))
                {
                    page.InitializeContactsPage(ann.Account);
                    var groups = (ListBox)page.Controls.Find("groupListBox", true)[0];
                    groups.SelectedItem = groups.Items.Cast<GroupListItem>().Single(g => g.GroupName == "My Contacts");
                    var contacts = (ListView)page.Controls.Find("contactsListView", true)[0];
                    // Both contacts are listed from the backup even though the account cannot sign
                    // in.
                    Assert.Equal(2, contacts.Items.Count);
                    contacts.Items[0].Checked = true;
                    DocsRestoreTests.Restore((Button)page.Controls.Find("restoreBtn", true)[0]);
                }

                // Reading from the saved length skips entries logged before this test.
                string errors = File.ReadAllText(GlobalVars.ErrorLogFilePath).Substring((int)errorLogLength);
                // Two separate entries are expected: the failed token request and the failed
                // restore.
                Assert.Contains("Getting the access token failed for ann@example.com", errors);
                // The restore itself stops on the refused request, and says so.
                Assert.Contains("Restore failed for ann@example.com.  Error message: Invalid Credentials", errors);
            }
        }

        [Fact]
        public void SearchListsNoMoreContactsOnceThePageIsForAnotherAccount()
        {
            using (var d = new TestDomain())
            {
                UserProfile ann = AddAnnWithContacts(d, Bob, Carol);
                new ContactsBackup(ann).DoBackup(null);

                var page = new ContactsRestorePage();
                using (Form form = DocsRestoreTests.ShowOnForm(page))
                {
                    page.InitializeContactsPage(ann.Account);
                    // An empty query lists every backed-up contact, here 2.
                    Search(page, "");
                    var contacts = (ListView)page.Controls.Find("contactsListView", true)[0];
                    Assert.Equal(2, contacts.Items.Count);
                    contacts.Items[0].Checked = true;

                    // Switching to an account with no backup must clear the list, including the
                    // checked item.
                    page.InitializeContactsPage(d.AddUser("ben@example.com", "Ben").Account);
                    Assert.Empty(contacts.Items);
                }
            }
        }

        [Fact]
        public void SearchGoesPastAnAddressThatHasNoFormattedText()
        {
            using (var d = new TestDomain())
            {
                // Dan's address has a city but no formatted text, and it comes before his phone
                // number in the entry.
                UserProfile ann = AddAnnWithContacts(d, Entry("contacts", "c3", "Dan Berg",
                    "<gd:structuredPostalAddress><gd:city>Oslo</gd:city></gd:structuredPostalAddress><gd:phoneNumber>+47 555 0199</gd:phoneNumber>" + Member("6")));
                new ContactsBackup(ann).DoBackup(null);

                var page = new ContactsRestorePage();
                using (Form form = DocsRestoreTests.ShowOnForm(page))
                {
                    page.InitializeContactsPage(ann.Account);
                    // The query matches only the last digits of the phone, so finding Dan shows
                    // the search got past the address to the phone.
                    Search(page, "0199");
                    Assert.Equal("Dan Berg", ((ListView)page.Controls.Find("contactsListView", true)[0]).Items.Cast<ListViewItem>().Single().Text);
                }
            }
        }

        /// <summary>
        /// Types the query and clicks the search icon, with no group selected.
        /// </summary>
        private static void Search(ContactsRestorePage page, string query)
        {
            page.Controls.Find("searchTextBox", true)[0].Text = query;
            // The handler is private, so it is invoked by reflection with a null sender.
            typeof(ContactsRestorePage).GetMethod("searchPicBox_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { null, EventArgs.Empty });
        }
    }
}
