/*
 * Checks the three list-view comparers by sorting small item arrays through them with a stable
 * LINQ sort and comparing the resulting texts, then drives the mail restore page's pager against
 * one mailbox of 120 stored messages. Item builds each row with an image index and a second
 * column, matching the folder/file and active/inactive flags the sorters read. Sorted wraps any
 * non-generic comparer so the same helper serves all three sorters. The pager test seeds a user
 * folder, a mail database and one mailbox, shows the page on a form, waits for its folder list,
 * then pages forward and back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PelveTra.Tests
{
    public class SortersAndPagerTests
    {
        [Fact]
        public void DocsSorterPutsFoldersFirstByNameAndGroupsThemApartBySize()
        {
            // As DocsRestorePage.LoadDocs: folders have image 0 and no size.
            ListViewItem[] items =
            {
                Item("b.txt", 1, "12 KB"), Item("Trips", 0, ""), Item("A.doc", 1, "9 KB"), Item("..", 0, ""), Item("c.pdf", 1, "120 KB")
            };
            // SortColumn is left unset here, and the first two assertions expect ordering by name.
            var sorter = new DocsListViewColumnSorter { order = SortOrder.Ascending };

            // Folders (image 0) come ahead of every file, and ".." sorts before "Trips" because
            // '.' is below 'T'.
            Assert.Equal(new[] { "..", "Trips", "A.doc", "b.txt", "c.pdf" }, Sorted(sorter, items));
            sorter.order = SortOrder.Descending;
            // Descending reverses the whole order, folder-first rule included, so the folders end
            // up last.
            Assert.Equal(new[] { "c.pdf", "b.txt", "A.doc", "Trips", ".." }, Sorted(sorter, items));
            // By size, the sizes right-aligned so 9 KB comes before 12 KB; the folders apart, after.
            sorter.SortColumn = 1;
            sorter.order = SortOrder.Ascending;
            // The folders have no size, yet they still come out by name: ".." before "Trips",
            // though "Trips" comes first in the input. So they are ordered rather than left as
            // ties.
            Assert.Equal(new[] { "A.doc", "b.txt", "c.pdf", "..", "Trips" }, Sorted(sorter, items));
        }

        [Fact]
        public void UserSorterPutsStatusBeforeNameOrAccount()
        {
            // As RestoreForm: image 0 active, 1 inactive; the account in the second column.
            ListViewItem[] items = { Item("Amy", 1, "amy@example.com"), Item("Zed", 0, "a@example.com"), Item("Bob", 0, "z@example.com") };
            // Image 0 marks an active user and image 1 an inactive one.
            var sorter = new UserListViewColumnSorter { order = SortOrder.Ascending };

            // Active Bob and Zed come first, by name, and inactive Amy comes after them.
            Assert.Equal(new[] { "Bob", "Zed", "Amy" }, Sorted(sorter, items));
            sorter.SortColumn = 1;
            // By account: a@ (Zed) before z@ (Bob), both still ahead of the inactive Amy.
            Assert.Equal(new[] { "Zed", "Bob", "Amy" }, Sorted(sorter, items));
            sorter.order = SortOrder.Descending;
            // Descending flips both keys: the inactive user comes first, then the accounts run z@
            // before a@.
            Assert.Equal(new[] { "Amy", "Bob", "Zed" }, Sorted(sorter, items));
        }

        [Fact]
        public void ColumnSorterOrdersByTheClickedColumnIgnoringCase()
        {
            ListViewItem[] items = { Item("1", 0, "cherry"), Item("2", 0, "Banana"), Item("3", 0, "apple") };
            var sorter = new ListViewColumnSorter { SortColumn = 1 };

            // With order left at its default the input order survives, so every pair compares as a
            // tie and the stable sort keeps them in place.
            Assert.Equal(new[] { "1", "2", "3" }, Sorted(sorter, items));
            sorter.order = SortOrder.Ascending;
            // apple, Banana, cherry. An ordinal comparison would put "Banana" before "apple" ('B'
            // is below 'a'), so this order shows that case is ignored.
            Assert.Equal(new[] { "3", "2", "1" }, Sorted(sorter, items));
            sorter.order = SortOrder.Descending;
            Assert.Equal(new[] { "1", "2", "3" }, Sorted(sorter, items));
        }

        [Fact]
        public void MailPagerShowsFiftyAPageAndEnablesOnlyTheWaysThatLeadSomewhere()
        {
            using (var d = new TestDomain())
            {
                d.AddUser("ann@example.com", "Ann");
                // The mailbox folder on the cloud side is what the API lists as the account's only
                // folder, which Single relies on.
                Directory.CreateDirectory(Path.Combine(Path.Combine(d.UserFolder("ann@example.com"), "mail"), "Inbox"));
                // The mail database file is created under this backup-side _config folder, so the
                // folder must exist before CreateSQLiteDBIfNotExist.
                Directory.CreateDirectory(Path.Combine(Path.Combine(d.BackupPath, "ann@example.com"), "_config"));
                var db = new SqliteDBForMail("ann@example.com");
                db.CreateSQLiteDBIfNotExist();
                var api = new MailRestoreAPI("ann@example.com");
                Assert.True(api.Authenticate());
                db.InsertMailBoxToDBIfNotExist(api.GetAllFolders().Single());
                // Uids 1 to 120 in one mailbox give three pages of 50: 50, 50 and 20.
                db.InsertMailMsgToDB(Enumerable.Range(1, 120).Select(uid => new MailMsgDBRecord
                {
                    Uid = uid, From = "Bob", To = "Ann", Subject = "Mail " + uid, Date = "2024-05-06", Mailbox = "Inbox", RelativeFilePath = uid + ".eml"
                }).ToList());

                var page = new MailRestorePage();
                using (Form form = DocsRestoreTests.ShowOnForm(page))
                {
                    page.InitializeMailPage("ann@example.com");
                    var folders = (ListBox)page.Controls.Find("mailBoxListBox", true)[0];
                    // The folder list fills in while messages are pumped. The loop runs DoEvents
                    // until the list is enabled and holds Inbox, and gives up after 30 seconds so
                    // a stuck load fails the asserts below instead of hanging.
                    DateTime deadline = DateTime.Now.AddSeconds(30);
                    while (!(folders.Enabled && folders.Items.Contains("Inbox")) && DateTime.Now < deadline)
                    {
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }
                    // One more pump runs anything still queued after the loop's last check.
                    Application.DoEvents();
                    var label = page.Controls.Find("currentIdxLabel", true)[0];
                    var list = (ListView)page.Controls.Find("mailsListView", true)[0];
                    var preBtn = (Button)page.Controls.Find("preBtn", true)[0];
                    var nextBtn = (Button)page.Controls.Find("nextBtn", true)[0];

                    // Selecting the mailbox loads its first page.
                    folders.SelectedItem = "Inbox";
                    Assert.Equal("1-50 of 120", label.Text);
                    // Messages are listed newest first, so the top row of page one is uid 120.
                    Assert.Equal("Mail 120", list.Items[0].SubItems[1].Text);
                    Assert.False(preBtn.Enabled);
                    Assert.True(nextBtn.Enabled);

                    nextBtn.PerformClick();
                    nextBtn.PerformClick();
                    // Two clicks move from page one to page three, which holds 120 − 100 = 20
                    // messages.
                    Assert.Equal("101-120 of 120", label.Text);
                    Assert.Equal(20, list.Items.Count);
                    Assert.True(preBtn.Enabled);
                    Assert.False(nextBtn.Enabled);

                    preBtn.PerformClick();
                    Assert.Equal("51-100 of 120", label.Text);
                    // Page two starts 50 rows into the newest-first order: 120 − 50 = 70.
                    Assert.Equal("Mail 70", list.Items[0].SubItems[1].Text);
                }
            }
        }

        /// <summary>
        /// The first column holds text, the image index carries the folder or status flag, and a
        /// single subitem fills the second column.
        /// </summary>
        private static ListViewItem Item(string text, int imageIndex, string second)
        {
            var item = new ListViewItem(text, imageIndex);
            item.SubItems.Add(second);
            return item;
        }

        /// <summary>
        /// The items' texts in the sorter's order; a stable sort, so ties keep their place.
        /// </summary>
        private static string[] Sorted(IComparer sorter, ListViewItem[] items)
        {
            // Casting each item to object lets Comparer<object>.Create wrap the non-generic
            // Compare. Only the texts are returned, so each assertion reads as a list of names.
            return items.OrderBy(i => (object)i, Comparer<object>.Create(sorter.Compare)).Select(i => i.Text).ToArray();
        }
    }
}
