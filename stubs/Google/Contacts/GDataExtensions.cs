// Stand-in for the extension elements of Google.GData.Extensions and Google.GData.Contacts
// (packages Google.GData.Extensions, Google.GData.Contacts) and for ContactsQuery and ContactsFeed:
// gd:email, gd:phoneNumber, gd:structuredPostalAddress, gd:name, gd:extendedProperty and
// gContact:groupMembershipInfo, read and written in the entry's Atom XML.
using System;
using Google.GData.Client;

namespace Google.GData.Extensions
{
    /// <summary>
    /// &lt;gd:email address="…"/&gt;
    /// </summary>
    public class EMail : ExtensionElement
    {
        public EMail() : base(GDataNames.Gd + "email")
        {
        }

        public string Address
        {
            get { return GetAttribute("address"); }
        }
    }

    /// <summary>
    /// &lt;gd:phoneNumber&gt;number&lt;/gd:phoneNumber&gt;
    /// </summary>
    public class PhoneNumber : ExtensionElement
    {
        public PhoneNumber() : base(GDataNames.Gd + "phoneNumber")
        {
        }

        public string Value
        {
            get { return Xml.Value; }
        }
    }

    /// <summary>
    /// &lt;gd:structuredPostalAddress&gt; with gd:formattedAddress, gd:street, gd:city,
    /// gd:region, gd:postcode and gd:country.
    /// </summary>
    public class StructuredPostalAddress : ExtensionElement
    {
        public StructuredPostalAddress() : base(GDataNames.Gd + "structuredPostalAddress")
        {
        }

        public string FormattedAddress
        {
            get { return GetChild(GDataNames.Gd + "formattedAddress"); }
        }

        public string Street
        {
            get { return GetChild(GDataNames.Gd + "street"); }
        }

        public string City
        {
            get { return GetChild(GDataNames.Gd + "city"); }
        }

        public string Region
        {
            get { return GetChild(GDataNames.Gd + "region"); }
        }

        public string Postcode
        {
            get { return GetChild(GDataNames.Gd + "postcode"); }
        }

        public string Country
        {
            get { return GetChild(GDataNames.Gd + "country"); }
        }
    }

    /// <summary>
    /// &lt;gd:name&gt; with gd:fullName, gd:givenName and gd:familyName.
    /// </summary>
    public class Name : ExtensionElement
    {
        public Name() : base(GDataNames.Gd + "name")
        {
        }

        public string FullName
        {
            get { return GetChild(GDataNames.Gd + "fullName"); }
        }

        public string GivenName
        {
            get { return GetChild(GDataNames.Gd + "givenName"); }
        }

        public string FamilyName
        {
            get { return GetChild(GDataNames.Gd + "familyName"); }
        }
    }

    /// <summary>
    /// &lt;gd:extendedProperty name="…" value="…"/&gt;
    /// </summary>
    public class ExtendedProperty : ExtensionElement
    {
        public ExtendedProperty() : base(GDataNames.Gd + "extendedProperty")
        {
        }

        public string Name
        {
            get { return GetAttribute("name"); }
            set { SetAttribute("name", value); }
        }

        public string Value
        {
            get { return GetAttribute("value"); }
            set { SetAttribute("value", value); }
        }
    }
}

namespace Google.GData.Contacts
{
    /// <summary>
    /// &lt;gContact:groupMembershipInfo href="group id"/&gt;
    /// </summary>
    public class GroupMembership : ExtensionElement
    {
        public GroupMembership() : base(GDataNames.GContact + "groupMembershipInfo")
        {
        }

        public string HRef
        {
            get { return GetAttribute("href"); }
            set { SetAttribute("href", value); }
        }
    }

    /// <summary>
    /// A query on the contacts feed: the contacts of Group, updated since StartDate, the first
    /// NumberToRetrieve (25 when unset, as Google's).
    /// </summary>
    public class ContactsQuery
    {
        public ContactsQuery(string feedUri)
        {
        }

        /// <summary>
        /// The contacts feed of a user; "default" is the user the token acts as.
        /// </summary>
        public static string CreateContactsUri(string userEmail)
        {
            return "https://www.google.com/m8/feeds/contacts/" + userEmail + "/full";
        }

        public string Group { get; set; }

        public DateTime StartDate { get; set; }

        public int NumberToRetrieve { get; set; }
    }

    /// <summary>
    /// An empty contacts feed, to Parse a saved one into.
    /// </summary>
    public class ContactsFeed : AtomFeed
    {
        public ContactsFeed(string uriBase, Service service) : base(GDataNames.NewFeed(DateTime.UtcNow))
        {
        }
    }
}
