/*
 * Checks that a second contacts backup merges only the changed entries. The test writes Atom feeds
 * of groups and contacts into the user's cloud folder and runs a backup. It then rewrites one
 * contact with a newer updated stamp and runs again. Finally it reads the group's XML and vCard
 * files from the backup folder.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace PelveTra.Tests
{
    public class ContactsBackupTests
    {
        /// <summary>
        /// Atom feed wrapper declaring the gd and gContact namespaces the entries use; {0} takes
        /// the concatenated entries, and the feed's own updated stamp is fixed.
        /// </summary>
        private const string FeedFormat = "<feed xmlns='http://www.w3.org/2005/Atom' xmlns:gd='http://schemas.google.com/g/2005'"
            + " xmlns:gContact='http://schemas.google.com/contact/2008'><updated>2024-05-01T10:00:00.000Z</updated>{0}</feed>";

        /// <summary>
        /// Each contact's id ends in the given id, and every contact belongs to group 6, the My
        /// Contacts system group written below.
        /// </summary>
        private static string Contact(string id, string updated, string title, string extensions)
        {
            return "<entry><id>http://www.google.com/m8/feeds/contacts/ann%40example.com/base/" + id + "</id><updated>" + updated
                + "</updated><title>" + title + "</title>" + extensions
                + "<gContact:groupMembershipInfo href='http://www.google.com/m8/feeds/groups/ann%40example.com/base/6'/></entry>";
        }

        [Fact]
        public void NextRunMergesOnlyTheChangedContactIntoTheXml()
        {
            using (var d = new TestDomain())
            {
                UserProfile ann = d.AddUser("ann@example.com", "Ann");
                string userBackup = Path.Combine(d.BackupPath, HelperUtilities.GetNormalizedFolderName(ann.Account));
                Directory.CreateDirectory(Path.Combine(userBackup, "_config"));
                string cloud = Path.Combine(d.UserFolder(ann.Account), "contacts");
                Directory.CreateDirectory(cloud);
                // The system group's title carries a prefix, yet the asserts below expect the
                // backup files to be named My Contacts.
                File.WriteAllText(Path.Combine(cloud, "groups.xml"), string.Format(FeedFormat,
                    "<entry><id>http://www.google.com/m8/feeds/groups/ann%40example.com/base/6</id><updated>2024-05-01T09:00:00.000Z</updated>"
                    + "<title>System Group: My Contacts</title><gContact:systemGroup id='Contacts'/></entry>"));
                string carol = Contact("c2", "2024-05-01T09:00:00.000Z", "Carol King", "<gd:email address='carol@example.org'/>");
                File.WriteAllText(Path.Combine(cloud, "contacts.xml"), string.Format(FeedFormat,
                    Contact("c1", "2024-05-01T09:00:00.000Z", "Bob Jones", "") + carol));
                new ContactsBackup(ann).DoBackup(null);

                // Bob is renamed on the cloud, a second after the first run's feed time.
                string updated = DateTime.UtcNow.AddSeconds(1).ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
                // The new stamp comes from the clock, in the feed's millisecond UTC format, so it
                // is later than the first run, while Carol's entry keeps its old stamp.
                File.WriteAllText(Path.Combine(cloud, "contacts.xml"), string.Format(FeedFormat,
                    Contact("c1", updated, "Robert Jones", "<gd:name><gd:givenName>Robert</gd:givenName><gd:familyName>Jones</gd:familyName></gd:name><gd:email address='bob@example.org'/><gd:phoneNumber>+1 555 0100</gd:phoneNumber>"
                        + "<gd:structuredPostalAddress><gd:street>1 Main St</gd:street><gd:city>Springfield</gd:city></gd:structuredPostalAddress>") + carol));
                new ContactsBackup(ann).DoBackup(null);

                string contacts = Path.Combine(userBackup, "contacts");
                string xml = File.ReadAllText(Path.Combine(Path.Combine(contacts, "xml"), "My Contacts.xml"));
                Assert.Contains("Robert Jones", xml);
                // The old entry for c1 is replaced, not kept beside the new one.
                Assert.DoesNotContain("Bob Jones", xml);
                Assert.Contains("Carol King", xml);
                // The .vcf gains only the changed contact's card.
                string vcf = File.ReadAllText(Path.Combine(contacts, "My Contacts.vcf"));
                // Two cards from the first run plus one for the changed contact make 3; rewriting
                // the whole file would give 2.
                Assert.Equal(3, Regex.Matches(vcf, "BEGIN:VCARD\r\n").Count);
                // The card lists FN, then N as family;given;;;, then email and phone, then ADR
                // with street and city in its third and fourth fields, each line ending in CRLF.
                Assert.EndsWith("FN:Robert Jones\r\nN:Jones;Robert;;;\r\nEMAIL;TYPE=INTERNET:bob@example.org\r\nTEL:+1 555 0100\r\n"
                    + "ADR:;;1 Main St;Springfield;;;\r\nEND:VCARD\r\n", vcf);
            }
        }
    }
}
