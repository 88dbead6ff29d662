// Stand-in for Mail.dll's message classes (Limilabs.Mail: MailBuilder, IMail;
// Limilabs.Mail.Headers: MailAddress, MailBox, MailGroup; Limilabs.Mail.MIME): reading an eml is
// handed on to the MimeKit package.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Limilabs.Mail.Headers;
using Limilabs.Mail.MIME;
using MimeKit;

namespace Limilabs.Mail
{
    /// <summary>
    /// A message read from eml.
    /// </summary>
    public interface IMail
    {
        IList<MailBox> From { get; }

        IList<MailAddress> To { get; }

        string Subject { get; }

        /// <summary>
        /// The Date header in local time; null when there is none.
        /// </summary>
        DateTime? Date { get; }

        /// <summary>
        /// The message as eml.
        /// </summary>
        byte[] Render();
    }

    public class MailBuilder
    {
        public IMail CreateFromEml(byte[] eml)
        {
            using (MemoryStream stream = new MemoryStream(eml))
            {
                return new MimeMail(MimeMessage.Load(stream));
            }
        }

        public IMail CreateFromEmlFile(string path)
        {
            return CreateFromEml(File.ReadAllBytes(path));
        }
    }
}

namespace Limilabs.Mail.Headers
{
    /// <summary>
    /// A mailbox or a group in an address header.
    /// </summary>
    public abstract class MailAddress
    {
        public string Name { get; protected set; }
    }

    public class MailBox : MailAddress
    {
        public MailBox(string address, string name)
        {
            Address = address;
            Name = name;
        }

        public string Address { get; private set; }
    }

    public class MailGroup : MailAddress
    {
        public MailGroup(string name)
        {
            Name = name;
        }
    }
}

namespace Limilabs.Mail.MIME
{
    /// <summary>
    /// IMail over MimeKit's parsed message.
    /// </summary>
    internal class MimeMail : IMail
    {
        private MimeMessage m_message;

        public MimeMail(MimeMessage message)
        {
            m_message = message;
        }

        public IList<MailBox> From
        {
            get { return m_message.From.Mailboxes.Select(m => new MailBox(m.Address, m.Name)).ToList(); }
        }

        public IList<MailAddress> To
        {
            get
            {
                return m_message.To.Select(a => a is MailboxAddress ? (MailAddress)new MailBox(((MailboxAddress)a).Address, a.Name) : new MailGroup(a.Name)).ToList();
            }
        }

        public string Subject
        {
            get { return m_message.Subject; }
        }

        public DateTime? Date
        {
            get { return m_message.Headers.Contains(HeaderId.Date) ? m_message.Date.LocalDateTime : (DateTime?)null; }
        }

        public byte[] Render()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                m_message.WriteTo(stream);
                return stream.ToArray();
            }
        }
    }
}
