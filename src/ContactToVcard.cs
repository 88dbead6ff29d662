using System;
using System.Text;
using Google.Contacts;
using Google.GData.Extensions;

namespace PelveTra
{
    /// <summary>
    /// Writes a contact as a vCard 3.0 text.
    /// </summary>
    public class ContactToVcard
    {
        /// <summary>
        /// One card with the name, every e-mail, phone number and postal address; each line ends
        /// in CRLF.
        /// </summary>
        public static string ConvertContactToVcardFormat(Contact contact)
        {
            Name name = contact.Name;
            string fullName = (name != null && !String.IsNullOrEmpty(name.FullName)) ? name.FullName : contact.Title;

            StringBuilder sb = new StringBuilder();
            sb.Append("BEGIN:VCARD\r\n");
            sb.Append("VERSION:3.0\r\n");
            sb.Append("FN:" + Escape(fullName) + "\r\n");
            sb.Append("N:" + (name == null ? "" : Escape(name.FamilyName) + ";" + Escape(name.GivenName)) + ";;;\r\n");

            foreach (EMail email in contact.Emails)
            {
                sb.Append("EMAIL;TYPE=INTERNET:" + Escape(email.Address) + "\r\n");
            }

            foreach (PhoneNumber phone in contact.Phonenumbers)
            {
                sb.Append("TEL:" + Escape(phone.Value) + "\r\n");
            }

            // ADR holds PO box;extended;street;city;region;postal code;country.
            foreach (StructuredPostalAddress address in contact.PostalAddresses)
            {
                sb.Append("ADR:;;" + Escape(address.Street) + ";" + Escape(address.City) + ";" + Escape(address.Region)
                    + ";" + Escape(address.Postcode) + ";" + Escape(address.Country) + "\r\n");
            }

            sb.Append("END:VCARD\r\n");
            return sb.ToString();
        }

        /// <summary>
        /// A text value with backslashes, commas, semicolons and line breaks escaped; "" for null.
        /// </summary>
        private static string Escape(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return "";
            }

            return value.Replace("\\", "\\\\").Replace(",", "\\,").Replace(";", "\\;").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }
    }
}
