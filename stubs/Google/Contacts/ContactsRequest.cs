// Stand-in for Google.Contacts (package Google.Contacts): Contact, Group and ContactsRequest.
// The contacts and groups of the user the token acts as (StandinCloud.UserOfToken) are kept in
// the stand-in domain folder (STANDIN_CLOUD) as two Atom feeds, users/<email>/contacts/contacts.xml
// and users/<email>/contacts/groups.xml, in the shape the contacts backup saves.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Google.GData.Client;
using Google.GData.Contacts;
using Google.GData.Extensions;
using PelveTra.Stubs;

namespace Google.Contacts
{
    public class Contact : Entry
    {
        /// <summary>
        /// Null when the contact has no gd:name.
        /// </summary>
        public Name Name
        {
            get { return new ExtensionCollection<Name>(AtomEntry.Xml).FirstOrDefault(); }
        }

        public ExtensionCollection<EMail> Emails
        {
            get { return new ExtensionCollection<EMail>(AtomEntry.Xml); }
        }

        /// <summary>
        /// The e-mail marked primary; null when none is.
        /// </summary>
        public EMail PrimaryEmail
        {
            get { return Emails.FirstOrDefault(e => e.IsPrimary); }
        }

        public ExtensionCollection<PhoneNumber> Phonenumbers
        {
            get { return new ExtensionCollection<PhoneNumber>(AtomEntry.Xml); }
        }

        public PhoneNumber PrimaryPhonenumber
        {
            get { return Phonenumbers.FirstOrDefault(p => p.IsPrimary); }
        }

        public ExtensionCollection<StructuredPostalAddress> PostalAddresses
        {
            get { return new ExtensionCollection<StructuredPostalAddress>(AtomEntry.Xml); }
        }

        public ExtensionCollection<GroupMembership> GroupMembership
        {
            get { return new ExtensionCollection<GroupMembership>(AtomEntry.Xml); }
        }
    }

    public class Group : Entry
    {
        /// <summary>
        /// The id of &lt;gContact:systemGroup id="…"/&gt; (e.g. "Contacts" for My Contacts); null
        /// for a group of the user's.
        /// </summary>
        public string SystemGroup
        {
            get
            {
                XElement systemGroup = AtomEntry.Xml.Element(GDataNames.GContact + "systemGroup");
                return systemGroup == null ? null : (string)systemGroup.Attribute("id");
            }
        }

        public ExtensionCollection<ExtendedProperty> ExtendedProperties
        {
            get { return new ExtensionCollection<ExtendedProperty>(AtomEntry.Xml); }
        }
    }

    /// <summary>
    /// The contacts and groups of the user the settings' token acts as; a token that isn't valid
    /// fails every request.
    /// </summary>
    public class ContactsRequest
    {
        private RequestSettings m_settings;

        public ContactsRequest(RequestSettings settings)
        {
            m_settings = settings;
        }

        public Feed<Group> GetGroups()
        {
            XElement store = LoadStore(typeof(Group));
            XElement feed = GDataNames.NewFeed(DateTime.UtcNow);
            feed.Add(store.Elements(GDataNames.Atom + "entry"));
            return new Feed<Group>(new AtomFeed(feed));
        }

        /// <summary>
        /// The contacts of query.Group (all when unset) updated at or after query.StartDate; the
        /// feed is updated now.
        /// </summary>
        public Feed<T> Get<T>(ContactsQuery query) where T : Entry, new()
        {
            DateTime since = query.StartDate.Kind == DateTimeKind.Local ? query.StartDate.ToUniversalTime() : query.StartDate;
            XElement feed = GDataNames.NewFeed(DateTime.UtcNow);
            feed.Add(LoadStore(typeof(T)).Elements(GDataNames.Atom + "entry")
                .Where(e => query.Group == null || e.Elements(GDataNames.GContact + "groupMembershipInfo").Any(g => (string)g.Attribute("href") == query.Group))
                .Where(e => new T { AtomEntry = new AtomEntry(e) }.Updated >= since)
                .Take(query.NumberToRetrieve > 0 ? query.NumberToRetrieve : 25));
            return new Feed<T>(new AtomFeed(feed));
        }

        /// <summary>
        /// The user's entry whose id is entryUri; one the user doesn't hold is not found.
        /// </summary>
        public T Retrieve<T>(Uri entryUri) where T : Entry, new()
        {
            return new T { AtomEntry = new AtomEntry(new XElement(Find(LoadStore(typeof(T)), entryUri))) };
        }

        /// <summary>
        /// Stores the entry over the user's entry of the same id, updated now.
        /// </summary>
        public T Update<T>(T entry) where T : Entry, new()
        {
            XElement store = LoadStore(typeof(T));
            XElement stored = new XElement(entry.AtomEntry.Xml);
            stored.SetElementValue(GDataNames.Atom + "updated", GDataNames.ToAtomDate(DateTime.UtcNow));
            Find(store, new Uri(entry.Id)).ReplaceWith(stored);
            SaveStore(typeof(T), store);
            return new T { AtomEntry = new AtomEntry(new XElement(stored)) };
        }

        /// <summary>
        /// Stores the entry as a new one of the user's, with a new id, updated now.
        /// </summary>
        public T Insert<T>(Uri feedUri, T entry) where T : Entry, new()
        {
            string kind = typeof(T) == typeof(Group) ? "groups" : "contacts";
            XElement store = LoadStore(typeof(T));
            XElement stored = new XElement(entry.AtomEntry.Xml);
            stored.SetElementValue(GDataNames.Atom + "id", "http://www.google.com/m8/feeds/" + kind + "/"
                + Uri.EscapeDataString(StandinCloud.UserOfToken(m_settings.Token)) + "/base/" + Guid.NewGuid().ToString("N"));
            stored.SetElementValue(GDataNames.Atom + "updated", GDataNames.ToAtomDate(DateTime.UtcNow));
            store.Add(stored);
            SaveStore(typeof(T), store);
            return new T { AtomEntry = new AtomEntry(new XElement(stored)) };
        }

        private static XElement Find(XElement store, Uri entryUri)
        {
            Uri id;
            XElement entry = store.Elements(GDataNames.Atom + "entry").FirstOrDefault(e =>
                Uri.TryCreate((string)e.Element(GDataNames.Atom + "id"), UriKind.Absolute, out id) && id == entryUri);
            if (entry == null)
            {
                throw new WebException("The remote server returned an error: (404) Not Found: " + entryUri);
            }
            return entry;
        }

        /// <summary>
        /// users/&lt;token's user&gt;/contacts/groups.xml for groups, contacts.xml for contacts.
        /// </summary>
        private string StorePath(Type entryType)
        {
            return Path.Combine(StandinCloud.UserSubFolder(StandinCloud.UserOfToken(m_settings.Token), "contacts"),
                entryType == typeof(Group) ? "groups.xml" : "contacts.xml");
        }

        private XElement LoadStore(Type entryType)
        {
            string path = StorePath(entryType);
            return File.Exists(path) ? XElement.Load(path) : GDataNames.NewFeed(DateTime.UtcNow);
        }

        private void SaveStore(Type entryType, XElement store)
        {
            store.Save(StorePath(entryType));
        }
    }
}
