/*
 * Builds short, normalized names from mail headers and folder names. GetToNameOfMsg and
 * GetFromNameOfMsg take the first recipient or sender, prefer the display name over the address,
 * and cap the result at 26 characters. MailBoxName maps a Gmail IMAP folder to a local folder
 * path.
 */
using System;
using Microsoft.Win32;
using Limilabs.Mail.MIME;
using System.Windows.Forms;
using Limilabs.Client.IMAP;
using Limilabs.Mail.Headers;
using Limilabs.Mail;


namespace PelveTra
{
    public class MailBackupUtility
    {
        /// <summary>
        /// Returns empty when there are no recipients or the first one is null. A nameless
        /// recipient that is not a MailBox also gives empty, because only a MailBox has an address
        /// to fall back on.
        /// </summary>
        public static String GetToNameOfMsg(IMail msg)
        {
            string toName = string.Empty;

            if (msg.To.Count > 0)
            {
                MailAddress toAddress = msg.To[0];
                if (toAddress == null)
                    return string.Empty;

                if (!string.IsNullOrEmpty(toAddress.Name))
                {
                    toName = HelperUtilities.GetNormalizedFileName(toAddress.Name);
                }
                else
                {
                    if (toAddress is MailBox)
                    {
                        toName = HelperUtilities.GetNormalizedFileName(((MailBox)toAddress).Address);
                    }
                }
            }

            // The cut comes after normalization: a 40-character result keeps its first 26
            // characters.
            if (toName.Length > 26)
            {
                toName = toName.Substring(0, 26);
            }

            return toName;
        }

        public static String GetFromNameOfMsg(IMail msg)
        {
            string fromName = string.Empty;

            if (msg.From.Count > 0)
            {
                MailBox fromMailBox = msg.From[0];
                // Like the recipient case: empty for no senders, a null first sender, or no name
                // and no address.
                if (fromMailBox == null) return string.Empty;

                if (!string.IsNullOrEmpty(fromMailBox.Name))
                {
                    fromName = HelperUtilities.GetNormalizedFileName(fromMailBox.Name);
                }
                else
                {
                    if (!string.IsNullOrEmpty(fromMailBox.Address))
                    {
                        fromName = HelperUtilities.GetNormalizedFileName(fromMailBox.Address);
                    }
                }
            }

            if (fromName.Length > 26)
            {
                fromName = fromName.Substring(0, 26);
            }

            return fromName;
        }
    }

    public class MailBoxName
    {
        public const String GMAIL_FULLNAME = "[Gmail]";
        public const String ALLMAIL_FULLNAME = "[Gmail]/All Mail";
        public const String SENTMAIL_FULLNAME = "[Gmail]/Sent Mail";
        public const String INBOX_FULLNAME = "Inbox";
        public const String SPAM_FULLNAME = "[Gmail]/Spam";
        public const String TRASH_FULLNAME = "[Gmail]/Trash";

        /// <summary>
        /// Case-sensitive prefix rules. "[Gmail]" gives empty, "[Gmail]/Sent Mail" gives its
        /// normalized ShortName, and any other name, such as "Work/Projects", is normalized whole.
        /// </summary>
        public static String GetNormalizedPathNameForMailbox(FolderInfo mailFolder)
        {
            //for gmail, if the folder name is "[Gmail]", then the folder path name should be "",
            //since we can not create folders on it.
            if (mailFolder.Name == GMAIL_FULLNAME)
            {
                return string.Empty;
            }
            //if the folder is under [Gmail], then do not include Gmail in the path.
            else if (mailFolder.Name.StartsWith(GMAIL_FULLNAME))
            {
                return HelperUtilities.GetNormalizedFolderName(mailFolder.ShortName);
            }
            
            return HelperUtilities.GetNormalizedFolderName(mailFolder.Name);
        }
    }
}
