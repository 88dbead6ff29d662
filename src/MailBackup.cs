using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Limilabs.Client.IMAP;
using Limilabs.Mail;
using Limilabs.Mail.Headers;

namespace PelveTra
{
    /// <summary>
    /// Saves the messages of each of the user's IMAP folders that arrived since the last run as
    /// .eml files, under mail\&lt;folder's path name&gt;\&lt;yyyy-MM&gt;, and records them in mail2.sdb.
    /// </summary>
    public class MailBackup
    {
        private UserProfile m_userProfile;
        private string m_mailBackupFolder;
        private SqliteDBForMail m_sqliteDB;

        public MailBackup(UserProfile up)
        {
            m_userProfile = up;
            m_mailBackupFolder = Path.Combine(Path.Combine(GlobalVars.BackupPath, HelperUtilities.GetNormalizedFolderName(up.Account)), "mail");
            m_sqliteDB = new SqliteDBForMail(up.Account);
        }

        public void DoBackup(BackupForm backupForm)
        {
            m_sqliteDB.CreateSQLiteDBIfNotExist();

            // The service account's token for the user, then IMAP with OAuth2, as MailRestoreAPI
            // signs in.
            AccessTokenStruct accToken = new JWTAccessToken("https://mail.google.com", m_userProfile.Account).GetAccessToken();
            using (Imap imapClient = new Imap())
            {
                imapClient.ConnectSSL("imap.gmail.com");
                imapClient.LoginOAUTH2(m_userProfile.Account, accToken.access_token);

                foreach (FolderInfo folder in imapClient.GetFolders())
                {
                    if (GlobalVars.ShouldStop)
                    {
                        return;
                    }

                    m_sqliteDB.InsertMailBoxToDBIfNotExist(folder);
                    if (IsLeftOut(folder.Name))
                    {
                        continue;
                    }

                    if (backupForm != null)
                    {
                        BackupForm.SynContext.Send(backupForm.UpdateMailProcessUI, folder.Name);
                    }

                    try
                    {
                        BackupMailBox(imapClient, folder.Name);
                    }
                    catch (Exception ex)
                    {
                        GlobalVars.ErrorLogger.Error("Failed on backup of mail folder: " + folder.Name + "     Error message:" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// "[Gmail]" holds no mail of its own; All Mail, Spam and Trash are backed up only when the
        /// configuration says so.
        /// </summary>
        private static bool IsLeftOut(string fullName)
        {
            switch (fullName)
            {
                case MailBoxName.GMAIL_FULLNAME:
                    return true;
                case MailBoxName.ALLMAIL_FULLNAME:
                    return AppConfigManagement.shouldBackupGmailAllMailFolder() == 0;
                case MailBoxName.SPAM_FULLNAME:
                    return AppConfigManagement.shouldBackupGmailSpamFolder() == 0;
                case MailBoxName.TRASH_FULLNAME:
                    return AppConfigManagement.shouldBackupGmailTrashFolder() == 0;
                default:
                    return false;
            }
        }

        private void BackupMailBox(Imap imapClient, string fullName)
        {
            long uidValidity = imapClient.Select(fullName).UIDValidity ?? 0;
            int lastUid = m_sqliteDB.GetLastUID(fullName);
            // A new UIDVALIDITY means the folder's UIDs were given anew, so it is fetched from the
            // start.
            if (uidValidity != m_sqliteDB.GetUIDValidity(fullName))
            {
                lastUid = 0;
            }

            string pathName = m_sqliteDB.GetPathNameFromFullName(fullName);
            bool isSentMail = fullName == MailBoxName.SENTMAIL_FULLNAME;
            List<MailMsgDBRecord> records = new List<MailMsgDBRecord>();
            foreach (long uid in imapClient.GetAll().Where(u => u > lastUid))
            {
                if (GlobalVars.ShouldStop)
                {
                    break;
                }

                byte[] eml = imapClient.GetMessageByUID(uid);
                IMail mail = new MailBuilder().CreateFromEml(eml);
                DateTime date = mail.Date ?? DateTime.Now;
                string nameOfMsg = isSentMail ? MailBackupUtility.GetToNameOfMsg(mail) : MailBackupUtility.GetFromNameOfMsg(mail);

                // The uid keeps the names of two mails of the same second and person apart.
                string relativeFilePath = Path.Combine(Path.Combine(pathName, date.ToString("yyyy-MM")),
                                                       date.ToString("yyyyMMdd-HHmmss") + "_" + nameOfMsg + "_" + uid + ".eml");
                string filePath = Path.Combine(m_mailBackupFolder, relativeFilePath);
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                File.WriteAllBytes(filePath, eml);

                records.Add(new MailMsgDBRecord
                {
                    Uid = uid,
                    From = JoinAddresses(mail.From),
                    To = JoinAddresses(mail.To),
                    Subject = mail.Subject,
                    Date = date.ToString("yyyy-MM-dd HH:mm"),
                    Mailbox = fullName,
                    RelativeFilePath = relativeFilePath
                });
                lastUid = (int)uid;
            }

            m_sqliteDB.InsertMailMsgToDB(records);
            // SaveLastUID keeps the old last UID for 0, so the new UIDVALIDITY is kept only once a
            // message under it is saved; until then each run starts the folder from UID 0.
            if (lastUid > 0)
            {
                m_sqliteDB.SaveLastUID(fullName, lastUid);
                m_sqliteDB.SaveUIDValidity(fullName, uidValidity);
            }
        }

        /// <summary>
        /// "Name &lt;address&gt;" for each mailbox (the address alone without a name) and the name of
        /// each group, comma separated.
        /// </summary>
        private static string JoinAddresses(IEnumerable<MailAddress> addresses)
        {
            return string.Join(", ", addresses.Select(a =>
            {
                MailBox mailBox = a as MailBox;
                if (mailBox == null || string.IsNullOrEmpty(mailBox.Name))
                {
                    return mailBox == null ? a.Name : mailBox.Address;
                }
                return mailBox.Name + " <" + mailBox.Address + ">";
            }));
        }
    }
}
