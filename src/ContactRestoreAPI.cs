/*
 * Restores contacts from a backup into the user's account through the GData Contacts API. The
 * constructor gets a JWT access token for the contacts feed scope and wraps it in a
 * ContactsRequest. GetContactsFromXML turns a saved Atom file into a feed of Contact objects, and
 * RestoreContact updates or inserts a single contact. The group is looked up or created lazily on
 * the first RestoreContact call and cached in m_pelveTraGroup for later calls.
 */
using System;
using System.IO;
using Google.GData.Client;
using Google.GData.Contacts;
using Google.GData.Extensions;
using Google.Contacts;
using System.Security.Cryptography.X509Certificates;



namespace PelveTra
{
    /// <summary>
    /// Restores contacts through the Contacts data API and puts each one in the PelveTraRestore
    /// group.
    /// </summary>
    public class ContactRestoreAPI
    {
        private String m_userAccount;

        private ContactsRequest m_contactsRequest;
        /// <summary>
        /// Null until GetOrCreatePelveTraGroup resolves it; once set, it stays cached for the life
        /// of this instance.
        /// </summary>
        private Group m_pelveTraGroup;

        public ContactRestoreAPI(String userAccount)
        {
            m_userAccount = userAccount;
            if (!String.IsNullOrEmpty(userAccount))
            {
                string account = userAccount.Substring(0, userAccount.LastIndexOf('@'));
            }

            // The token is fetched once, here, and RequestSettings carries it on every later
            // request.
            JWTAccessToken myAccessToken = new JWTAccessToken("https://www.google.com/m8/feeds", userAccount);
            AccessTokenStruct accessToken = myAccessToken.GetAccessToken();

            RequestSettings settings = new RequestSettings("PelveTra", accessToken.access_token);
            m_contactsRequest = new ContactsRequest(settings);

            m_pelveTraGroup = null;
            
        }

        public bool RestoreContact(Contact contact)
        {
            GetOrCreatePelveTraGroup();
            
            Contact existingContact = null;
            // The outcome of looking the contact up by its Self link picks the path. If Retrieve
            // throws, the contact is tagged with the group and inserted as new. If it succeeds,
            // the existing contact is tagged and updated instead.
            try
            {
                existingContact = m_contactsRequest.Retrieve<Contact>(new Uri(contact.Self));

            }
            catch (Exception)
            {
                // The membership is added only when the group was resolved; without it the contact
                // is still created, just ungrouped.
                if (m_pelveTraGroup != null)
                {
                    contact.GroupMembership.Add(new GroupMembership()
                    {
                        HRef = m_pelveTraGroup.AtomEntry.Id.AbsoluteUri
                    });
                }

                return CreateNewContact(contact);
            }

            if (existingContact != null)
            {
                if (m_pelveTraGroup != null)
                {
                    existingContact.GroupMembership.Add(new GroupMembership()
                    {
                        HRef = m_pelveTraGroup.AtomEntry.Id.AbsoluteUri
                    });

                    try
                    {
                        // A failed update is only logged as a warning, and the restore still
                        // counts as successful.
                        m_contactsRequest.Update(existingContact);
                    }
                    catch (Exception ex)
                    {
                        GlobalVars.ErrorLogger.Warn("Contact restore is not successful - this contact is on cloud already. Warning Message:" + ex.Message);
                    }
                }

                return true;
            }

            // Reached only if Retrieve returned null without throwing.
            return false;
            
        }

        private bool CreateNewContact(Contact contact)
        {
            // The contacts feed for "default", that is the authenticated user's own feed, is the
            // target.
            String contact_uri_default = ContactsQuery.CreateContactsUri("default");

            Uri contactsUri = new Uri(contact_uri_default);
            try
            {
                m_contactsRequest.Insert<Contact>(contactsUri, contact);
            }
            catch (Exception ex)
            {
                GlobalVars.ErrorLogger.Error("Restore contact failed on CreateNewContact. Error Message:" + ex.Message);
                return false;
            }
            return true;
          
        }

        /// <summary>
        /// FileShare.ReadWrite lets the file be read while another process holds it open for
        /// writing. Parse errors are logged and the feed is returned as it stands.
        /// </summary>
        public Feed<Contact> GetContactsFromXML(String xmlFilePath)
        {
            ContactsFeed cf = new ContactsFeed(m_userAccount, new Service("PelveTra"));
            Feed<Contact> facade = new Feed<Contact>(cf);

            FileInfo fileInfo = new FileInfo(xmlFilePath);

            using (FileStream tempFileStream = fileInfo.Open(System.IO.FileMode.Open,
                   System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
            {
                try
                {
                    facade.AtomFeed.Parse(tempFileStream, AlternativeFormat.Atom);
                }
                catch (Exception ex)
                {
                    GlobalVars.ErrorLogger.Error("Reading contacts from '" + xmlFilePath + "' failed. Error Message:" + ex.Message);
                }
            }

            
            return facade;
        }

        

        /// <summary>
        /// Searches the group list for titles equal to PelveTraRestore, keeping the last match if
        /// there are several. If none is found, it creates the group through the default groups
        /// feed. An Insert failure is not caught here and propagates out of RestoreContact.
        /// </summary>
        public void GetOrCreatePelveTraGroup()
        {
            if (m_pelveTraGroup == null)
            {
                Feed<Group> groupFeed = m_contactsRequest.GetGroups();

                foreach (Group group in groupFeed.Entries)
                {
                    if (group.Title == "PelveTraRestore")
                    {
                        m_pelveTraGroup = group;
                    }
                }

                if (m_pelveTraGroup == null)
                {
                    Group newGroup = new Group();
                    newGroup.Title = "PelveTraRestore";
                    // The extended property only labels the group; nothing in this class reads it
                    // back.
                    newGroup.ExtendedProperties.Add(new ExtendedProperty()
                    {
                        Name = "group info",
                        Value = "Restored contacts by PelveTra"

                    });
                  
                    m_pelveTraGroup = m_contactsRequest.Insert<Group>(new Uri("https://www.google.com/m8/feeds/groups/default/full"), newGroup);
                }
            }
        }

    }
}
