/*
 * Unit checks of small rules that the backup and restore code keeps: the change stamp file, the
 * domain admin lookup, name parts for mail files, mailbox path names, and calendar file and folder
 * names. Most tests run inside a TestDomain for its backup path and accounts. The mail name test
 * parses .eml headers with the Limilabs MailBuilder and needs no domain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Limilabs.Mail;
using Xunit;

namespace PelveTra.Tests
{
    public class RulesTests
    {
        [Fact]
        public void ChangeStampStartsAtZeroIsNeverResetAndReadsJunkAsZero()
        {
            using (var d = new TestDomain())
            {
                // The stamp is kept in a changestamp file under the account's _config folder,
                // which has to exist first.
                string config = Path.Combine(Path.Combine(d.BackupPath, "ann@example.com"), "_config");
                Directory.CreateDirectory(config);
                var stamp = new ChangeStampManagement("ann@example.com");
                // With no file yet, the stamp reads 0.
                Assert.Equal(0, stamp.GetLastChangeStamp());

                // After 42 is saved, none of null, 0 or -7 replaces it.
                stamp.SaveLastChangeStamp(42);
                stamp.SaveLastChangeStamp(null);
                stamp.SaveLastChangeStamp(0);
                stamp.SaveLastChangeStamp(-7);
                Assert.Equal(42, stamp.GetLastChangeStamp());
                // A change id beyond the int range reads back whole.
                stamp.SaveLastChangeStamp(5000000000);
                Assert.Equal(5000000000, stamp.GetLastChangeStamp());

                // Text that doesn't parse as a number reads back as 0.
                File.WriteAllText(Path.Combine(config, "changestamp"), "x42", Encoding.UTF8);
                Assert.Equal(0, stamp.GetLastChangeStamp());
            }
        }

        [Fact]
        public void DomainAdministratorMatchesMainThenAdditionalDomainsTrimmedWithExactCase()
        {
            using (new TestDomain())
            {
                // The additional domain name is stored with spaces around it.
                GlobalVars.AdditionalDomains = new List<DomainInfo> { new DomainInfo { domainName = " other.org ", adminAccount = "boss@other.org" } };

                // The argument is trimmed, so the padded main domain still matches and returns the
                // admin account TestDomain sets up.
                Assert.Equal("admin@example.com", AdminDirectoryAPI.GetDomainAdministrator(" example.com "));
                Assert.Equal("boss@other.org", AdminDirectoryAPI.GetDomainAdministrator("other.org"));
                // Case must match exactly, so a capitalised domain name finds no admin.
                Assert.Null(AdminDirectoryAPI.GetDomainAdministrator("Example.com"));
                Assert.Null(AdminDirectoryAPI.GetDomainAdministrator("Other.org"));
                Assert.Null(AdminDirectoryAPI.GetDomainAdministrator("third.net"));
                Assert.Null(AdminDirectoryAPI.GetDomainAdministrator(""));
            }
        }

        [Fact]
        public void MailFileNamePartsComeFromNameElseAddressCutTo26()
        {
            // The From display name holds a slash; To has no display name, only a long address.
            IMail named = Mail("From: \"Bob/Smith\" <bob@example.com>\r\nTo: <a.very.long.mailbox.name@example.com>\r\n");
            IMail bare = Mail("From: <carol@example.com>\r\n");

            // The slash in the name becomes an underscore.
            Assert.Equal("Bob_Smith", MailBackupUtility.GetFromNameOfMsg(named));
            // With no display name, the address is used, cut to 26 characters: the 36-character
            // address keeps "a.very.long.mailbox.name@e".
            Assert.Equal("a.very.long.mailbox.name@e", MailBackupUtility.GetToNameOfMsg(named));
            Assert.Equal("carol@example.com", MailBackupUtility.GetFromNameOfMsg(bare));
            // A message with no To header gives an empty string.
            Assert.Equal("", MailBackupUtility.GetToNameOfMsg(bare));
        }

        [Fact]
        public void MailboxPathNameDropsGmailParentAndNormalizesOtherNestedNames()
        {
            using (var d = new TestDomain())
            {
                d.AddUser("ann@example.com", "Ann");
                foreach (string folder in new[] { "Inbox", "[Gmail]/Sent Mail", "Work/Projects" })
                {
                    Directory.CreateDirectory(Path.Combine(Path.Combine(d.UserFolder("ann@example.com"), "mail"), folder));
                }
                var api = new MailRestoreAPI("ann@example.com");
                Assert.True(api.Authenticate());

                // GetAllFolders also lists the [Gmail] parent itself, so every name is mapped to
                // its path name.
                Dictionary<string, string> pathNames = api.GetAllFolders().ToDictionary(f => f.Name, MailBoxName.GetNormalizedPathNameForMailbox);
                // The [Gmail] parent maps to an empty name, and its children drop the parent.
                Assert.Equal("", pathNames["[Gmail]"]);
                Assert.Equal("Sent Mail", pathNames["[Gmail]/Sent Mail"]);
                // Other nested names keep their parent, joined with an underscore.
                Assert.Equal("Work_Projects", pathNames["Work/Projects"]);
                Assert.Equal("Inbox", pathNames["Inbox"]);
            }
        }

        [Fact]
        public void CalendarFilesAreNamedUntitledWhenBlankAndFoldersByToday()
        {
            using (var d = new TestDomain())
            {
                Assert.Equal("Untitled Calendar", CalendarBackupUtility.GetNormalizedCalendarName(null));
                Assert.Equal("Untitled Calendar", CalendarBackupUtility.GetNormalizedCalendarName(""));
                // The colon becomes an underscore and the space is kept.
                Assert.Equal("Team_ Plans", CalendarBackupUtility.GetNormalizedCalendarName("Team: Plans"));
                // The folder is the backup path, the account, calendar, then "Backup_" and today's
                // date as yyyy-MM-dd.
                Assert.Equal(Path.Combine(Path.Combine(Path.Combine(d.BackupPath, "ann@example.com"), "calendar"), "Backup_" + DateTime.Now.ToString("yyyy-MM-dd")),
                    CalendarBackupUtility.GetCurrentCalendarBackupFolder(d.AddUser("ann@example.com")));
            }
        }

        private static IMail Mail(string headers)
        {
            // Headers passed in must end with CRLF, since a Subject, a blank line and a body are
            // appended to them.
            return new MailBuilder().CreateFromEml(Encoding.ASCII.GetBytes(headers + "Subject: Hi\r\n\r\nHello\r\n"));
        }
    }
}
