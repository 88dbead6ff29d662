/*
 * Backs up a user's contacts, first the full contact list and then each contact group, writing
 * every feed both as Atom XML and as vCard text. The constructor resolves the backup folders,
 * reads the time of the last completed backup and opens a contacts request using a JWT access
 * token for the account. When that time is known and a group's XML file already exists, only
 * contacts changed since then are fetched, and they are merged into the existing XML through a
 * temporary file. Otherwise the full feed replaces the file. The My Contacts feed's timestamp is
 * saved as the next start time only when every group succeeded and no stop was requested.
 */
using System;
using System.IO;
using Google.Contacts;
using Google.GData.Contacts;
using Google.GData.Extensions;
using Google.GData.Client;
using System.Text;

namespace PelveTra
{
    /// <summary>
    /// Backup user's contacts 
    /// </summary>
    public class ContactsBackup
    {
        private UserProfile m_userProfile;

        //All the data is saved in this folder
        private string m_contactsBackupFolder = null;
        //Contacts saved in .xml format is saved in this folder
        private string m_contactsBackupFolderXML = null;

        private ContactsRequest m_contactsRequest = null;

        /// <summary>
        /// Compared with DateTime.MinValue: any later value turns on incremental fetches for groups
        /// whose XML file already exists.
        /// </summary>
        private DateTime m_lastBackupTime;

        /// <summary>
        /// The My Contacts feed's time, saved as the last backup time once every group is backed
        /// up; 0 until My Contacts is fetched.
        /// </summary>
        private long m_myContactsFeedTicks = 0;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="up"></param>
        public ContactsBackup(UserProfile up)
        {
            m_userProfile = up;
            m_contactsBackupFolder = Path.Combine(Path.Combine(GlobalVars.BackupPath, HelperUtilities.GetNormalizedFolderName(up.Account)), "contacts");
            m_contactsBackupFolderXML = Path.Combine(m_contactsBackupFolder, "xml");
            m_lastBackupTime = new ContactsStartDateManagement(m_userProfile.Account).GetLastBackupDate();

            // The token is fetched once here, for the contacts feed scope and the user's account,
            // and every later request reuses it.
            AccessTokenStruct accToken = new JWTAccessToken("https://www.google.com/m8/feeds", up.Account).GetAccessToken();
            RequestSettings setting = new RequestSettings("PelveTra", accToken.access_token);
            m_contactsRequest = new ContactsRequest(setting);
        }

        /// <summary>
        /// Start backup
        /// We need back up each contact group in xml and vcard format
        /// </summary>
        public void DoBackup(BackupForm backupForm)
        {
            CreateContactFoldersIfNotExist();

            //We need to back up all contacts since the contacts group maybe not exist anymore in the future.

            bool bAllBackedUp = true;
            if(backupForm != null)
            {
                BackupForm.SynContext.Send(backupForm.UpdateContactsProcessUI, "All Contacts");
            }
            
            // A failure on the full list is logged and clears bAllBackedUp but does not stop the
            // group loop. Groups are still backed up, while the saved start time stays unchanged.
            try
            {
                // A null group stands for the full contact list; GetGroupName turns it into "All
                // Contacts".
                BackupContactsGroup(null);
            }
            catch (Exception ex)
            {
                string eMsg = "     Error message:" + ex.Message;
                if (ex.InnerException != null)
                {
                    eMsg += "    " + ex.InnerException.Message;
                }

                GlobalVars.ErrorLogger.Error("Failed on backup of  'All Contacts'.  " + eMsg);
                bAllBackedUp = false;
            }

            try
            {
                Feed<Group> groupFeed = m_contactsRequest.GetGroups();
                foreach (Group group in groupFeed.Entries)
                {
                    if(backupForm != null)
                    {
                        BackupForm.SynContext.Send(backupForm.UpdateContactsProcessUI, group.Title);
                    }
                    

                    // Checked after the UI update and before each group. Returning here skips
                    // saving the start time.
                    if (GlobalVars.ShouldStop)
                    {
                        return;
                    }

                    try
                    {
                        BackupContactsGroup(group);
                    }
                    catch (Exception ex)
                    {
                        string eMsg = "     Error message:" + ex.Message;
                        if (ex.InnerException != null)
                        {
                            eMsg += "    " + ex.InnerException.Message;
                        }

                        GlobalVars.ErrorLogger.Error("Failed on backup of contact group: " + group.Title + eMsg);
                        bAllBackedUp = false;
                        continue;
                    }
                }

                //Save the last backup time, so a group that failed or was stopped is fetched from
                //the earlier time again on the next run
                if (bAllBackedUp && !GlobalVars.ShouldStop && m_myContactsFeedTicks > 0)
                {
                    // Example: if one of five groups throws, bAllBackedUp is false and the old
                    // time is kept, so the next run asks every group for changes since that older
                    // time again. m_myContactsFeedTicks stays 0 when no group title contains My
                    // Contacts, so nothing is saved then either.
                    new ContactsStartDateManagement(m_userProfile.Account).SaveLastBackupDate(m_myContactsFeedTicks);
                }
            }
            catch (Exception ex)
            {
                string eMsg = "     Error message:" + ex.Message;
                if (ex.InnerException != null)
                {
                    eMsg += "    " + ex.InnerException.Message;
                }

                GlobalVars.ErrorLogger.Error("Failed on getting all contacts group. " + eMsg);
                // Reached when listing the groups or saving the time throws. The error is logged
                // and not rethrown.
                return;
            }
        }

        /// <summary>
        /// Backup one contact group to 2 formats:  xml, vcard
        /// </summary>
        /// <param name="group"></param>
        public void BackupContactsGroup(Group group)
        {   
            if(GlobalVars.ShouldStop)
            {
                return;
            }

            string groupName = GetGroupName(group);
            string xmlFilePath = m_contactsBackupFolderXML + "\\" + groupName + ".xml";
            
            // "default" refers to the account that the access token belongs to.
            ContactsQuery query = new ContactsQuery(ContactsQuery.CreateContactsUri("default"));
            if (group != null)
            {
                query.Group = group.Id;
            }

            // Uses the same test as SaveContactGroupToXml, so a partial feed is requested only
            // when an XML file exists for it to be merged into.
            if (m_lastBackupTime > DateTime.MinValue && File.Exists(xmlFilePath))
            {
                query.StartDate = m_lastBackupTime;
            }

            // A very large limit, so that the feed holds every matching contact in one response.
            query.NumberToRetrieve = 999999;
            
            Feed<Contact> feed = m_contactsRequest.Get<Contact>(query);

            // A stop during the fetch skips both writes, so neither file for this group is
            // touched.
            if (GlobalVars.ShouldStop)
            {
                return;
            }

            SaveContactGroupToXml(feed, group);

            //Keep the last backup time, which DoBackup saves
            if (group != null && group.Title.Contains("My Contacts"))
            {
                // The feed's time is taken only after the XML save succeeds, because a throwing
                // save leaves this method before this point.
                m_myContactsFeedTicks = feed.AtomFeed.Updated.Ticks;
            }

            SaveContactGroupToVcard(feed, group);
        }

        /// <summary>
        /// Save contacts to .xml file.
        /// If there is xml file, we need do smart merge
        /// </summary>
        /// <param name="contactFeed"></param>
        /// <param name="group"></param>
        private void SaveContactGroupToXml(Feed<Contact> contactFeed, Group group)
        {
            string groupName = GetGroupName(group);
            string xmlFilePath = m_contactsBackupFolderXML + "\\" + groupName + ".xml";

            // Full feeds overwrite the file. Partial feeds are saved to a temporary file and
            // merged, so contacts that did not change stay in the backup.
            if (m_lastBackupTime == DateTime.MinValue || !File.Exists(xmlFilePath))
            {
                using (FileStream fs = new FileStream(xmlFilePath, FileMode.Create, FileAccess.ReadWrite))
                {
                    contactFeed.AtomFeed.SaveToXml(fs);
                }
            }
            else
            {
                string tempFilePath = ContactsBackupUtility.GetTempFilePath();
                using (FileStream fs = new FileStream(tempFilePath, FileMode.Create, FileAccess.ReadWrite))
                {
                    contactFeed.AtomFeed.SaveToXml(fs);
                }

                // The existing file and the new feed are merged. Afterwards the temporary file is
                // deleted, and any error from that delete is ignored.
                ContactsMerge.MergeXmlsWithXslt(xmlFilePath, tempFilePath);
                try
                {
                    File.Delete(tempFilePath);
                }
                catch { }
            }
        }

        private String GetGroupName(Group group)
        {
            if (group == null)
            {
                return "All Contacts";
            }

            string groupName = group.Title;
            // Example: "System Group: My Contacts" loses its first 14 characters, which are the
            // 13-character prefix and the space after it, leaving "My Contacts".
            if (group.SystemGroup != null && group.Title.StartsWith("System Group:"))
            {
                groupName = group.Title.Substring(14);
            }

            return HelperUtilities.GetNormalizedFileName(groupName);
        }

        private void SaveContactGroupToVcard(Feed<Contact> contactFeed, Group group)
        {
            string groupName = GetGroupName(group);
            string vCardFilePath = m_contactsBackupFolder + "\\" + groupName + ".vcf";
            // Passing false means the file gets no byte-order mark.
            UTF8Encoding encoder = new UTF8Encoding(false);

            StringBuilder sb = new StringBuilder();
            foreach (Contact contact in contactFeed.Entries)
            {
                sb.Append(ContactToVcard.ConvertContactToVcardFormat(contact));
            }

            // Appends instead of replacing, so an existing .vcf keeps its earlier text and this
            // feed's cards follow it. In an incremental run these are only the changed contacts.
            File.AppendAllText(vCardFilePath, sb.ToString(), encoder);
        }

        private void CreateContactFoldersIfNotExist()
        {
            //Create folders if not exist
            if (!Directory.Exists(m_contactsBackupFolder))
            {
                // CreateDirectory also creates any missing parent folders under the backup path.
                Directory.CreateDirectory(m_contactsBackupFolder);
            }

            //Create folders for xml files
            if (!Directory.Exists(m_contactsBackupFolderXML))
            {
                Directory.CreateDirectory(m_contactsBackupFolderXML);
            }
        }
    }
}
