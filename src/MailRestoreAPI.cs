/*
 * Restores backed-up .eml messages into a user's Gmail over IMAP. Authenticate must be called
 * first: it gets an OAuth2 token for the user from a service-account certificate, connects over
 * SSL, and logs in with OAUTH2, leaving m_imapClient ready for the other methods. RestoreMail
 * works out a file's mailbox from its place in the local backup tree and maps that to the Gmail
 * full name through the mail SQLite database. It then selects that mailbox, uploads the message
 * and labels it PelveTraRestore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using Limilabs.Client.IMAP;
using Limilabs.Mail;
using Limilabs.Mail.MIME;
using Limilabs.Mail.Headers;
using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Services;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Util.Store;
using Google.Apis.Auth;
using Google.Apis.Requests;




namespace PelveTra
{
    public class MailRestoreAPI
    {
        private String m_userAccount;

        /// <summary>
        /// Null until Authenticate runs; every method except GetMailBoxPathNameFromFile uses it
        /// without a null check.
        /// </summary>
        private Imap m_imapClient;

        public MailRestoreAPI(String userAccount)
        {
            m_userAccount = userAccount;
            m_imapClient = null;
        }

        public bool Authenticate()
        {
            m_imapClient = new Imap();

            var certificate = new X509Certificate2(GlobalVars.P12FilePath, "notasecret", X509KeyStorageFlags.Exportable);

            var initializer = new ServiceAccountCredential.Initializer(GlobalVars.ServiceAccountEmail)
            {
                Scopes = new[] { "https://mail.google.com" },
                User = m_userAccount
            }.FromCertificate(certificate);

            var gmailCredential = new ServiceAccountCredential(initializer);

            // .Result blocks the calling thread until the token request completes.
            bool isTokenReceived = gmailCredential.RequestAccessTokenAsync(CancellationToken.None).Result;
            
            if (!isTokenReceived) { return false; }
            
                      

            // Connection errors are not caught here, unlike the login failure below.
            m_imapClient.ConnectSSL("imap.gmail.com");
            
            try
            {
                 m_imapClient.LoginOAUTH2(m_userAccount, gmailCredential.Token.AccessToken);
            }
            catch (Exception ex)
            {
                GlobalVars.ErrorLogger.Error("Gmail Authentication failed. Error message: " + ex.Message);
                m_imapClient.Dispose();
                return false;
            }

            return true;

        }

        public List<FolderInfo> GetAllFolders()
        {                  

            return m_imapClient.GetFolders();
        }

        public void CreateBackupRestoreFolderIfNotExist()
        {
            List<FolderInfo> allFolders = GetAllFolders();

            // SingleOrDefault throws if more than one folder has this exact name.
            FolderInfo backupRestoreFolder = allFolders.SingleOrDefault(f => f.Name == "PelveTraRestore");

            if(backupRestoreFolder == null)
            {
                m_imapClient.CreateFolder("PelveTraRestore");
            }
        }
                

        /// <summary>
        /// Returns false for an empty or missing path, a mailbox with no recorded full name, or a
        /// parse or upload failure. The label command is not checked, so true means the message was
        /// uploaded.
        /// </summary>
        public bool RestoreMail(string localMailFilePath)
        {
            if (string.IsNullOrEmpty(localMailFilePath)) return false;

            if (!File.Exists(localMailFilePath))
            {
                GlobalVars.ErrorLogger.Error("Restoring mail failed on : " + localMailFilePath + "   Error message : file does not exist");
                return false;
            }

            //the mailbox name means path name not full name, e.g. Inbox, MyLabel
            String mailBoxPathName = GetMailBoxPathNameFromFile(localMailFilePath);

            // A new database handle is opened for each message restored.
            SqliteDBForMail sqliteDB = new SqliteDBForMail(m_userAccount);

            String mailBoxFullName = sqliteDB.GetFullNameFromPathName(mailBoxPathName);

            if (string.IsNullOrEmpty(mailBoxFullName))
            {
                GlobalVars.ErrorLogger.Error("Restoring mail failed on : " + localMailFilePath + "   Error message : Mailbox full name is NULL");

                return false;
            }

            // Fallback order: the original mailbox, then Inbox, then the PelveTraRestore folder,
            // created if needed. An exception from the last step is not caught here.
            try
            {
                m_imapClient.Select(mailBoxFullName);
                
            }
            catch (Exception)
            {
                try
                {
                    m_imapClient.Select(MailBoxName.INBOX_FULLNAME);
                }
                catch (Exception)
                {
                    CreateBackupRestoreFolderIfNotExist();

                    m_imapClient.Select("PelveTraRestore");
                }

            }
            

            long? uid = null;

            try
            {
                // Parses the .eml file into a message, which UploadMessage appends to the mailbox
                // selected above.
                IMail tempMail = new MailBuilder().CreateFromEmlFile(localMailFilePath);

                uid = m_imapClient.UploadMessage(tempMail);
            }
            catch(Exception ex)
            {
                GlobalVars.ErrorLogger.Error("Restoring mail failed on : " + localMailFilePath + "   Error message : " + ex.Message);
                return false;
            }
            if (uid != null)
            {
                // X-GM-LABELS is Gmail's IMAP extension. The UID refers to the mailbox selected
                // above, and this labels the restored message PelveTraRestore. The command's
                // response is not checked.
                m_imapClient.SendCommand("UID Store " + uid + " +X-GM-LABELS (PelveTraRestore)"); 
            }
            return true;
        }


        public String GetMailBoxPathNameFromFile(String mailFilePath)
        {
            if (string.IsNullOrEmpty(mailFilePath)) return string.Empty;

            try
            {
                String mailPath = Directory.GetParent(mailFilePath).FullName;
                String mailBoxPath = Directory.GetParent(mailPath).FullName;

                String mailRootPath = Path.Combine(GlobalVars.BackupPath, HelperUtilities.GetNormalizedFolderName(m_userAccount)) + @"\mail\";

                String result = mailBoxPath.Substring(mailRootPath.Length);

                return result.Replace(@"\", "/");
            }
            catch (Exception)
            {
                return string.Empty;
            }

        }

    }
}
