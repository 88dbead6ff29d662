// Stand-in for the Atom classes of Google.GData.Client (package Google.GData.Client): feeds and
// entries held as their Atom XML, which is what the contacts backup saves and the restore page
// reads back, and what the stand-in Contacts service keeps in the domain folder (STANDIN_CLOUD).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Google.GData.Client
{
    /// <summary>
    /// The XML namespaces of the feeds.
    /// </summary>
    internal static class GDataNames
    {
        internal static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
        internal static readonly XNamespace Gd = "http://schemas.google.com/g/2005";
        internal static readonly XNamespace GContact = "http://schemas.google.com/contact/2008";

        /// <summary>
        /// ISO 8601 in UTC, to the millisecond, as Google writes it.
        /// </summary>
        internal static string ToAtomDate(DateTime time)
        {
            return time.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
        }

        /// <summary>
        /// An empty feed updated at the given time.
        /// </summary>
        internal static XElement NewFeed(DateTime updated)
        {
            return new XElement(Atom + "feed",
                new XAttribute(XNamespace.Xmlns + "gd", Gd),
                new XAttribute(XNamespace.Xmlns + "gContact", GContact),
                new XElement(Atom + "updated", ToAtomDate(updated)));
        }
    }

    public enum AlternativeFormat
    {
        Atom
    }

    public class Service
    {
        public Service(string applicationName)
        {
        }
    }

    /// <summary>
    /// The application and the access token a request acts with.
    /// </summary>
    public class RequestSettings
    {
        public RequestSettings(string applicationName, string token)
        {
            Token = token;
        }

        internal string Token { get; private set; }
    }

    public class AtomId
    {
        internal AtomId(string uri)
        {
            AbsoluteUri = uri;
        }

        public string AbsoluteUri { get; private set; }
    }

    /// <summary>
    /// An &lt;entry&gt; element.
    /// </summary>
    public class AtomEntry
    {
        internal AtomEntry(XElement xml)
        {
            Xml = xml;
        }

        internal XElement Xml { get; private set; }

        public AtomId Id
        {
            get
            {
                string id = (string)Xml.Element(GDataNames.Atom + "id");
                return id == null ? null : new AtomId(id);
            }
        }
    }

    /// <summary>
    /// A &lt;feed&gt; element.
    /// </summary>
    public class AtomFeed
    {
        internal AtomFeed(XElement xml)
        {
            Xml = xml;
        }

        internal XElement Xml { get; private set; }

        /// <summary>
        /// The feed's &lt;updated&gt;, in UTC.
        /// </summary>
        public DateTime Updated
        {
            get { return ((DateTime?)Xml.Element(GDataNames.Atom + "updated") ?? DateTime.MinValue).ToUniversalTime(); }
        }

        /// <summary>
        /// Takes the feed from an Atom document.
        /// </summary>
        public void Parse(Stream stream, AlternativeFormat format)
        {
            Xml = XElement.Load(stream);
        }

        public void SaveToXml(Stream stream)
        {
            Xml.Save(stream);
        }
    }

    /// <summary>
    /// The base of Contact and Group: an entry with its id, title, updated time and self link.
    /// </summary>
    public class Entry
    {
        public Entry()
        {
            AtomEntry = new AtomEntry(new XElement(GDataNames.Atom + "entry"));
        }

        public AtomEntry AtomEntry { get; set; }

        public string Id
        {
            get { return AtomEntry.Id == null ? null : AtomEntry.Id.AbsoluteUri; }
        }

        public string Title
        {
            get { return (string)AtomEntry.Xml.Element(GDataNames.Atom + "title"); }
            set { AtomEntry.Xml.SetElementValue(GDataNames.Atom + "title", value); }
        }

        public DateTime Updated
        {
            get { return ((DateTime?)AtomEntry.Xml.Element(GDataNames.Atom + "updated") ?? DateTime.MinValue).ToUniversalTime(); }
        }

        /// <summary>
        /// The entry's address for Retrieve: its id.
        /// </summary>
        public string Self
        {
            get { return Id; }
        }
    }

    /// <summary>
    /// A feed's entries as Contact or Group.
    /// </summary>
    public class Feed<T> where T : Entry, new()
    {
        public Feed(AtomFeed atomFeed)
        {
            AtomFeed = atomFeed;
        }

        public AtomFeed AtomFeed { get; private set; }

        public IEnumerable<T> Entries
        {
            get { return AtomFeed.Xml.Elements(GDataNames.Atom + "entry").Select(e => new T { AtomEntry = new AtomEntry(e) }).ToList(); }
        }
    }

    /// <summary>
    /// An extension element of an entry (an e-mail, a phone number, ...), read and written in the
    /// entry's XML.
    /// </summary>
    public abstract class ExtensionElement
    {
        protected ExtensionElement(XName name)
        {
            Xml = new XElement(name);
        }

        internal XElement Xml { get; set; }

        protected string GetAttribute(string name)
        {
            return (string)Xml.Attribute(name);
        }

        protected void SetAttribute(string name, object value)
        {
            Xml.SetAttributeValue(name, value);
        }

        /// <summary>
        /// The primary="true" attribute.
        /// </summary>
        internal bool IsPrimary
        {
            get { return (bool?)Xml.Attribute("primary") ?? false; }
        }

        protected string GetChild(XName name)
        {
            return (string)Xml.Element(name);
        }

        protected void SetChild(XName name, string value)
        {
            Xml.SetElementValue(name, value);
        }
    }

    /// <summary>
    /// The elements of one kind in an entry; Add puts one into the entry.
    /// </summary>
    public class ExtensionCollection<T> : IEnumerable<T> where T : ExtensionElement, new()
    {
        private XElement m_entry;
        private XName m_name;

        internal ExtensionCollection(XElement entry)
        {
            m_entry = entry;
            m_name = new T().Xml.Name;
        }

        public int Count
        {
            get { return m_entry.Elements(m_name).Count(); }
        }

        public T this[int index]
        {
            get { return this.ElementAt(index); }
        }

        public void Add(T item)
        {
            m_entry.Add(item.Xml);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_entry.Elements(m_name).Select(e => new T { Xml = e }).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
