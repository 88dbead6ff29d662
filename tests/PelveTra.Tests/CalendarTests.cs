/*
 * Checks calendar backup and the calendar restore page against calendars and events written as
 * JSON files under the test domain's user folder. AddCalendar and NewEvent build that input, and a
 * backup turns it into one JSON file of events per calendar. The restore tests then drive the page
 * by finding its controls by name, invoking its private date handler through reflection and
 * reading its private message form field. CheckEvent repeats the operator's steps in the order the
 * page uses them: load the account, pick a date, pick a calendar, check an event.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Google.Apis.Calendar.v3.Data;
using Newtonsoft.Json;
using Xunit;

namespace PelveTra.Tests
{
    public class CalendarTests
    {
        /// <summary>
        /// A calendar of the stand-in domain, with its events.
        /// </summary>
        private static void AddCalendar(TestDomain d, string account, string id, string summary, params Event[] events)
        {
            // Layout: calendar/<id>/calendar.json holds the id and summary, and
            // calendar/<id>/events holds one <event id>.json file per event.
            string folder = Path.Combine(Path.Combine(d.UserFolder(account), "calendar"), id);
            Directory.CreateDirectory(Path.Combine(folder, "events"));
            File.WriteAllText(Path.Combine(folder, "calendar.json"), JsonConvert.SerializeObject(new { id, summary }));
            foreach (Event e in events)
            {
                File.WriteAllText(Path.Combine(Path.Combine(folder, "events"), e.Id + ".json"), JsonConvert.SerializeObject(e));
            }
        }

        /// <summary>
        /// Every event lasts one hour from its start.
        /// </summary>
        private static Event NewEvent(string id, string summary, DateTime start)
        {
            return new Event
            {
                Id = id,
                Summary = summary,
                Start = new EventDateTime { DateTime = start },
                End = new EventDateTime { DateTime = start.AddHours(1) }
            };
        }

        [Fact]
        public void BackupWritesEachCalendarsEventsFromTodayOn()
        {
            using (var d = new TestDomain())
            {
                UserProfile ann = d.AddUser("ann@example.com", "Ann");
                // The primary calendar uses the account as both id and summary. One event lies two
                // days ahead and one a year back.
                AddCalendar(d, ann.Account, ann.Account, ann.Account,
                    NewEvent("e1", "Planning", DateTime.Today.AddDays(2)),
                    NewEvent("e0", "Last year", DateTime.Today.AddYears(-1)));
                AddCalendar(d, ann.Account, "team@group.calendar.google.com", "Team", NewEvent("e2", "Offsite", DateTime.Today.AddDays(9)));

                new CalendarBackup(ann).DoBackup(null);

                // Each calendar's events are expected in <name>.json under the current backup
                // folder; reading a file that was not written throws and fails the test.
                string folder = CalendarBackupUtility.GetCurrentCalendarBackupFolder(ann);
                Func<string, string[]> summaries = name => JsonConvert.DeserializeObject<Event[]>(File.ReadAllText(Path.Combine(folder, name + ".json"))).Select(e => e.Summary).ToArray();
                // Only the future event is kept, so events that started before today are left out.
                // The primary calendar's file takes the normalized account name.
                Assert.Equal(new[] { "Planning" }, summaries(CalendarBackupUtility.GetNormalizedCalendarName(ann.Account)));
                Assert.Equal(new[] { "Offsite" }, summaries("Team"));
            }
        }

        [Fact]
        public void RestoreTabRestoresTheCheckedEventIntoPelveTraRestoreAndCountsARepeatAsRestored()
        {
            using (var d = new TestDomain())
            {
                UserProfile ann = d.AddUser("ann@example.com", "Ann");
                AddCalendar(d, ann.Account, ann.Account, ann.Account,
                    NewEvent("e1", "Planning", DateTime.Today.AddDays(2)),
                    NewEvent("e2", "Review", DateTime.Today.AddDays(3)));
                new CalendarBackup(ann).DoBackup(null);

                var page = new CalendarRestorePage();
                using (Form form = DocsRestoreTests.ShowOnForm(page))
                {
                    // Only Review is checked, so Planning must not be restored.
                    Button restoreBtn = CheckEvent(page, ann.Account, "Review");
                    DocsRestoreTests.Restore(restoreBtn);
                    // Single requires exactly one calendar whose calendar.json names
                    // PelveTraRestore.
                    string calendar = Directory.GetDirectories(Path.Combine(d.UserFolder(ann.Account), "calendar"))
                        .Single(f => File.ReadAllText(Path.Combine(f, "calendar.json")).Contains("PelveTraRestore"));
                    // The restored event keeps its id e2 and is the only file in that calendar.
                    Assert.Equal(new[] { "e2.json" }, Directory.GetFiles(Path.Combine(calendar, "events")).Select(Path.GetFileName).ToArray());

                    // The event is there already (409): no error, so the message form is closed.
                    DocsRestoreTests.Restore(restoreBtn);
                    // If the private field is renamed, GetField returns null and this call throws
                    // instead of asserting.
                    Assert.Null(typeof(CalendarRestorePage).GetField("m_msgForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page));
                }
            }
        }

        [Fact]
        public void RestoreTabReportsAFailureThatEndsTheRestore()
        {
            using (var d = new TestDomain())
            {
                UserProfile carl = d.AddUser("carl@example.com", "Carl");
                AddCalendar(d, carl.Account, carl.Account, carl.Account, NewEvent("e1", "Planning", DateTime.Today.AddDays(2)));
                new CalendarBackup(carl).DoBackup(null);
                // Carl is removed from the domain after his backup, so listing his calendars fails.
                File.Delete(Path.Combine(d.UserFolder(carl.Account), "user.json"));

                var page = new CalendarRestorePage();
                using (Form form = DocsRestoreTests.ShowOnForm(page))
                {
                    DocsRestoreTests.Restore(CheckEvent(page, carl.Account, "Planning"));
                    // The message form is kept, with its log link.
                    Assert.NotNull(typeof(CalendarRestorePage).GetField("m_msgForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page));
                }
                // The log is read after the form is disposed; the message names the account whose
                // restore stopped.
                Assert.Contains("Restore failed for carl@example.com.", File.ReadAllText(Path.Combine(GlobalVars.LogFolder, "error.log")));
            }
        }

        [Fact]
        public void RestoreTabOfACalendarFolderWithNoBackupDateStaysAtToday()
        {
            using (var d = new TestDomain())
            {
                // The calendar folder exists but holds no backup, so the page finds no backup
                // dates.
                Directory.CreateDirectory(Path.Combine(Path.Combine(d.BackupPath, HelperUtilities.GetNormalizedFolderName("ann@example.com")), "calendar"));
                var page = new CalendarRestorePage();
                page.InitializeCalendarPage("ann@example.com");
                // A new MonthCalendar selects today by default, so this holds when initializing
                // leaves the selection where it was instead of failing or moving it.
                Assert.Equal(DateTime.Today, ((MonthCalendar)page.Controls.Find("backupMonthCalendar", true)[0]).SelectionStart);
            }
        }

        /// <summary>
        /// Picks today's bolded date, the first saved calendar and checks the event of that title,
        /// as the operator does; returns the page's Restore button.
        /// </summary>
        private static Button CheckEvent(CalendarRestorePage page, string account, string title)
        {
            page.InitializeCalendarPage(account);
            // The date handler is private, so it is invoked by reflection with today as both ends
            // of the range, as a click on a single day would raise.
            typeof(CalendarRestorePage).GetMethod("backupMonthCalendar_DateSelected", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(page, new object[] { null, new DateRangeEventArgs(DateTime.Today, DateTime.Today) });
            ((ListView)page.Controls.Find("calendarListView", true)[0]).Items[0].Selected = true;
            var events = (ListView)page.Controls.Find("eventListView", true)[0];
            // Items[0] above throws if the date lists no calendar, and Single here throws unless
            // exactly one event carries the title.
            events.Items.Cast<ListViewItem>().Single(i => i.Text == title).Checked = true;
            return (Button)page.Controls.Find("restoreBtn", true)[0];
        }
    }
}
