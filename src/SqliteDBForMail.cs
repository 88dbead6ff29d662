/*
 * Keeps one account's mail metadata in a SQLite file under that account's backup folder. The file
 * has two tables: mails, with one row per backed-up message keyed by uid and mailbox, and mailbox,
 * with one row per IMAP folder holding its local path name, UID validity, last backed-up UID and a
 * backup flag. CreateSQLiteDBIfNotExist must run before the other methods, which assume both
 * tables exist. Each method opens its own connection and disposes it on return, so no connection
 * is shared between calls. Most readers catch query failures and return 0 or null, but SearchMails
 * and GetCountNumOfMails let query errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data.SQLite;

namespace PelveTra
{
    public class SqliteDBForMail
    {
        /// <summary>
        /// Full path of the SQLite file, set once in the constructor; every method builds its
        /// connection string from it.
        /// </summary>
        string m_mailSqliteDBPath;
        string m_userAccount;

        public SqliteDBForMail(string userAccount)
        {
            m_userAccount = userAccount;
            // For an account whose normalized folder name is X, the file is
            // BackupPath\X\_config\mail2.sdb; nothing in this class creates the _config folder.
            m_mailSqliteDBPath = Path.Combine(Path.Combine(GlobalVars.BackupPath, HelperUtilities.GetNormalizedFolderName(userAccount)), 
                                           @"_config\mail2.sdb");
        }

        public void CreateSQLiteDBIfNotExist()
        {
            // The schema is built only when the file is missing; an existing file is used as it
            // is, whatever tables it holds.
            if ( !File.Exists(m_mailSqliteDBPath ) )
            {
                SQLiteConnection.CreateFile(m_mailSqliteDBPath);
                using (SQLiteConnection sqliteConn = new SQLiteConnection("Data Source=" + m_mailSqliteDBPath + "; Version=3", true))
                {
                    sqliteConn.Open();
                    //Create mails table if not exist
                    string sqlText = "CREATE TABLE mails (uid INTEGER NOT NULL,  sender TEXT, receivers TEXT, subject TEXT, date TEXT, mailbox TEXT NOT NULL, localpath TEXT, PRIMARY KEY (uid, mailbox))";
                    // The composite key (uid, mailbox) lets the same UID appear once in each
                    // mailbox. It is also why a repeated insert in InsertMailMsgToDB fails and
                    // falls back to an update.
                    using (SQLiteCommand createCommand = new SQLiteCommand(sqlText, sqliteConn))
                    {
                        createCommand.ExecuteNonQuery();
                    }
                    // These indexes support the mailbox filter and the uid ordering used by
                    // GetMails, SearchMails and GetCountNumOfMails.
                    sqlText = "CREATE INDEX mailbox_idx on mails(mailbox)";
                    using (SQLiteCommand createCommand = new SQLiteCommand(sqlText, sqliteConn))
                    {
                        createCommand.ExecuteNonQuery();
                    }
                    sqlText = "CREATE INDEX uid_idx on mails(uid)";
                    using (SQLiteCommand createCommand = new SQLiteCommand(sqlText, sqliteConn))
                    {
                        createCommand.ExecuteNonQuery();
                    }

                    //Create mailbox table if not exist
                    sqlText = "CREATE TABLE mailbox (fullname TEXT PRIMARY KEY,  pathname TEXT, uidvalidity INTEGER NOT NULL, lastuid INTEGER NOT NULL, isbackup INTEGER DEFAULT 1)";
                    // In the mailbox table, fullname is the IMAP folder name, and isbackup
                    // defaults to 1 when an insert leaves it out; InsertMailBoxToDBIfNotExist
                    // always sets it explicitly.
                    using (SQLiteCommand createCommand = new SQLiteCommand(sqlText, sqliteConn))
                    {
                        createCommand.ExecuteNonQuery();
                    }
                }
            }

        }

        /// <summary>
        /// Writes a batch of message records in one transaction that is committed once, after the
        /// whole list, so the rows appear together; an empty list commits an empty transaction.
        /// </summary>
        public void InsertMailMsgToDB(List<MailMsgDBRecord> mailMsgList)
        {
            using (SQLiteConnection sqliteConn = new SQLiteConnection("Data Source=" + m_mailSqliteDBPath + "; Version=3", true))
            {
                sqliteConn.Open();
                using (SQLiteTransaction sqliteTran = sqliteConn.BeginTransaction())
                {
                    using (SQLiteCommand sqliteCmd = sqliteConn.CreateCommand())
                    {
                        // Each iteration sets the insert text again, because the previous record's
                        // fallback may have left the update text on the shared command.
                        foreach (MailMsgDBRecord mr in mailMsgList)
                        {
                            //Insert into mails table
                            sqliteCmd.CommandText = "INSERT INTO mails(uid, sender, receivers, subject, date, mailbox, localpath) VALUES(@UID, @From, @To, @Subject, @Date, @Mailbox, @LocalPath)";
                            // Parameters are cleared because the same command object is reused for
                            // every record and for both the insert and the update.
                            sqliteCmd.Parameters.Clear();
                            sqliteCmd.Parameters.AddWithValue("@UID", mr.Uid);
                            sqliteCmd.Parameters.AddWithValue("@From", mr.From);
                            sqliteCmd.Parameters.AddWithValue("@To", mr.To);
                            sqliteCmd.Parameters.AddWithValue("@Subject", mr.Subject);
                            sqliteCmd.Parameters.AddWithValue("@Date", mr.Date);
                            sqliteCmd.Parameters.AddWithValue("@Mailbox", mr.Mailbox);
                            sqliteCmd.Parameters.AddWithValue("@LocalPath", mr.RelativeFilePath);
                            // If the insert fails, for example because (uid, mailbox) already
                            // exists, the record is written as an update of that row, so saving
                            // the same message twice overwrites its metadata instead of adding a
                            // row.
                            try
                            {
                                sqliteCmd.ExecuteNonQuery();
                            }
                            catch( Exception )
                            {
                                // The update sets every column except the key. If it also fails,
                                // the failure is only logged and the loop moves on, so one bad
                                // record stops neither the batch nor the commit.
                                sqliteCmd.CommandText = "UPDATE mails "+ 
                                                        " SET sender=@From, receivers=@To, subject=@Subject, date=@Date, localpath=@LocalPath"+
                                                        " WHERE uid = @UID AND mailbox = @MAILBOX " ;
                                sqliteCmd.Parameters.Clear();
                                sqliteCmd.Parameters.AddWithValue("@From", mr.From);
                                sqliteCmd.Parameters.AddWithValue("@To", mr.To);
                                sqliteCmd.Parameters.AddWithValue("@Subject", mr.Subject);
                                sqliteCmd.Parameters.AddWithValue("@Date", mr.Date);
                                sqliteCmd.Parameters.AddWithValue("@LocalPath", mr.RelativeFilePath);
                                //Update which entry
                                sqliteCmd.Parameters.AddWithValue("@UID", mr.Uid);
                                sqliteCmd.Parameters.AddWithValue("@MAILBOX", mr.Mailbox);
                                try
                                {
                                    sqliteCmd.ExecuteNonQuery();
                                }
                                catch(Exception ex )
                                {
                                    GlobalVars.ErrorLogger.Warn("The mail message is backed up, but its meta information is not successfully stored in sqlite database.  Warning Message:" + ex.Message);
                                }
                            }
                        }
                    }
                    // Commit runs even when some records were skipped after logging. An exception
                    // outside the per-record handlers disposes the transaction without committing
                    // it, which rolls it back.
                    sqliteTran.Commit();
                }
            }
        }

        //Get mails for the specific mailbox
        public IList<MailEntity> GetMails(string mailboxFullName, int startIdx, int count)
        {
            // Returns one page of a mailbox, highest UID first: an empty list when the page lies
            // past the end, and null when the query or any row conversion fails.
            IList<MailEntity> mailList = new List<MailEntity>();
            using (SQLiteConnection sqliteConn = new SQLiteConnection("Data Source=" + m_mailSqliteDBPath + "; Version=3", true))
            {
                sqliteConn.Open();
                string sqlText = "SELECT * FROM  mails " +
                                    " WHERE mailbox= @Mailbox " +
                                    " ORDER BY uid DESC " +
                                    " LIMIT @StartIdx, @Count ";
                using (SQLiteCommand selectMailCommand = new SQLiteCommand(sqlText, sqliteConn))
                {
                    //Since the mail is descending order in DB, ascending order in IMAP
                    selectMailCommand.Parameters.Add(new SQLiteParameter("@Mailbox", mailboxFullName));
                    //Descending order, start index is the number of rows skipped
                    selectMailCommand.Parameters.Add(new SQLiteParameter("@StartIdx", startIdx));
                    // With startIdx 20 and count 10 the query returns the 21st to 30th highest
                    // UIDs of the mailbox; SQLite treats a negative count as no upper limit.
                    selectMailCommand.Parameters.Add(new SQLiteParameter("@Count", count));

                    try
                    {
                        // A failure at any row, such as a uid that does not fit in an int,
                        // discards the rows already read and gives null rather than a partial
                        // list.
                        SQLiteDataReader sqliteReader = selectMailCommand.ExecuteReader();
                        while (sqliteReader.Read())
                        {
                            MailEntity me = new MailEntity();
                            me.Uid = Convert.ToInt32(sqliteReader["uid"]);
                            me.From = sqliteReader["sender"].ToString();
                            me.To = sqliteReader["receivers"].ToString();
                            me.Subject = sqliteReader["subject"].ToString();
                            me.Date = sqliteReader["date"].ToString();
                            me.Mailbox = sqliteReader["mailbox"].ToString();
                            me.LocalPath = sqliteReader["localpath"].ToString();
                            mailList.Add(me);

                        }
                        sqliteReader.Close();
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
            return mailList;
        }

        //Get search results of mails for the specific mailbox
        public IList<MailEntity> SearchMails(string queryText, string mailboxFullName, int startIdx, int count)
        {
            // Pages the same way as GetMails but filters by a substring match on subject, sender
            // or receivers; with a null or empty mailboxFullName the search covers every mailbox.
            IList<MailEntity> mailList = new List<MailEntity>();

            using (SQLiteConnection sqliteConn = new SQLiteConnection("Data Source=" + m_mailSqliteDBPath + "; Version=3", true))
            {
                sqliteConn.Open();
                string sqlText = null;
                if( !String.IsNullOrEmpty(mailboxFullName))
                {
                    sqlText = "SELECT * FROM  mails " +
                            " WHERE mailbox= @Mailbox " +
                            "   AND  (subject LIKE @QueryText" +
                            "  OR  sender LIKE @QueryText" +
                            "  OR   receivers LIKE @QueryText) " +
                            " ORDER BY uid  DESC " +
                            " LIMIT  @StartIdx, @Count ";
                }
                else
                {
                    sqlText = "SELECT * FROM  mails " +
                            " WHERE  (subject LIKE @QueryText" +
                            "  OR  sender LIKE @QueryText" +
                            "  OR   receivers LIKE @QueryText) " +
                            " ORDER BY uid  DESC " +
                            " LIMIT  @StartIdx, @Count ";
                }

                using (SQLiteCommand searchCommand = new SQLiteCommand(sqlText, sqliteConn))
                {
                    if (!String.IsNullOrEmpty(mailboxFullName))
                    {
                        searchCommand.Parameters.Add(new SQLiteParameter("@Mailbox", mailboxFullName));
                    }
                    // The text is wrapped in % so LIKE matches it anywhere: "bob" becomes "%bob%"
                    // and matches a sender of "Bob Smith", since SQLite's LIKE ignores ASCII case
                    // by default. A null or empty queryText becomes "%%", which matches any
                    // non-null value, and % or _ typed inside queryText keep their wildcard
                    // meaning.
                    searchCommand.Parameters.Add(new SQLiteParameter("@QueryText", "%" + queryText + "%"));
                    // Parameters are bound by name, so their order here does not have to follow
                    // the SQL text.
                    searchCommand.Parameters.Add(new SQLiteParameter("@Count", count));
                    searchCommand.Parameters.Add(new SQLiteParameter("@StartIdx", startIdx));

                    // There is no try block here, unlike GetMails, so a failing query or
                    // conversion throws to the caller.
                    SQLiteDataReader sqliteReader = searchCommand.ExecuteReader();
                    while (sqliteReader.Read())
                    {
                        MailEntity me = new MailEntity();
                        me.Uid = Convert.ToInt32(sqliteReader["uid"]);
                        me.From = sqliteReader["sender"].ToString();
                        me.To = sqliteReader["receivers"].ToString();
                        me.Subject = sqliteReader["subject"].ToString();
                        me.Date = sqliteReader["date"].ToString();
                        me.Mailbox = sqliteReader["mailbox"].ToString();
                        me.LocalPath = sqliteReader["localpath"].ToString();
                        mailList.Add(me);
                    }
                    sqliteReader.Close();
                }
            }
            return mailList;
        }

        //Get count number of the specific mailbox from sqlite database, query result also supported
        public int GetCountNumOfMails(string mailboxFullName, string queryText = null)
        {
            // Counts the rows matching the same kinds of filters as GetMails and SearchMails, so
            // callers can work out how many pages there are.
            int numOfMails = 0;
            using (SQLiteConnection sqliteConn = new SQLiteConnection("Data Source=" + m_mailSqliteDBPath + "; Version=3", true))
            {
                sqliteConn.Open();
                string sqlText = string.Empty;
                if (string.IsNullOrEmpty(mailboxFullName))
                {
                    // With no mailbox, the count is limited to the '[Gmail]/All Mail' mailbox,
                    // whereas SearchMails with no mailbox searches every mailbox.
                    sqlText = "SELECT count(*) FROM mails WHERE mailbox='[Gmail]/All Mail' ";
                    if (!String.IsNullOrEmpty(queryText))
                    {
                        sqlText += " AND  (subject LIKE @QueryText" +
                                   "  OR  sender LIKE @QueryText" +
                                   "  OR   receivers LIKE @QueryText)";
                    }
                }
                else
                {
                    sqlText = "SELECT count(*) FROM mails " +
                                   " WHERE mailbox=@Mailbox" ;
                    if( !String.IsNullOrEmpty(queryText))
                    {
                        sqlText += " AND  (subject LIKE @QueryText" +
                                   "  OR  sender LIKE @QueryText" +
                                   "  OR   receivers LIKE @QueryText)";
                    }
                }

                using (SQLiteCommand selectMailCommand = new SQLiteCommand(sqlText, sqliteConn))
                {
                    //Since the mail is descending order in DB, ascending order in IMAP
                    selectMailCommand.Parameters.Add(new SQLiteParameter("@Mailbox", mailboxFullName));
                    // @QueryText is added under the same condition that appended the LIKE clause
                    // above.
                    if (!String.IsNullOrEmpty(queryText))
                    {
                        selectMailCommand.Parameters.Add(new SQLiteParameter("@QueryText", "%" + queryText + "%"));
                    }
                  
                    // count(*) always returns exactly one row, so ExecuteScalar yields a number,
                    // and 0 means no matching mail.
                    numOfMails = Convert.ToInt32(selectMailCommand.ExecuteScalar());
                }
            }

            return numOfMails;
        }

        //Insert mailbox record into DB if it does not exist in DB
        public void InsertMailBoxToDBIfNotExist(Limilabs.Client.IMAP.FolderInfo mailboxFolder)
        {
            if (mailboxFolder.Name == MailBoxName.GMAIL_FULLNAME)  //some account does not need creating [Gmail]
            {
                return;
            }
            //Connect to SQLite database
            using (SQLiteConnection sqliteConn = new SQLiteConnection("Data Source=" + m_mailSqliteDBPath + "; Version=3", true))
            {
                // Registers an IMAP folder the first time it is seen. For a folder that is already
                // known, non-Gmail and nested, it refreshes the stored local path.
                sqliteConn.Open();
                //Check whether mailbox's folder is existing
                bool isMailBoxExisting = false;
                // fullname is the primary key, so this count is 0 or 1.
                string sqlText = "SELECT count(*) FROM mailbox " +
                                   " WHERE fullname = @MAILBOXFULLNAME";
                using (SQLiteCommand selectMailBoxCmd = new SQLiteCommand(sqlText, sqliteConn))
                {
                    selectMailBoxCmd.Parameters.AddWithValue("@MAILBOXFULLNAME", mailboxFolder.Name);

                    if (Convert.ToInt32(selectMailBoxCmd.ExecuteScalar()) > 0)
                    {
                        //Exist, no need to insert new record
                        isMailBoxExisting = true;
                    }

                }
                //If not exist, then insert new record
                if (!isMailBoxExisting)
                {
                    // A new folder starts with uidvalidity and lastuid set to 0, so GetLastUID and
                    // GetUIDValidity return 0 for it until SaveLastUID and SaveUIDValidity store
                    // real values.
                    sqlText = "INSERT INTO mailbox(fullname, pathname, uidvalidity, lastuid, isbackup) " +
                              "VALUES(@FULLNAME, @PATHNAME, @UIDVALIDITY, @LASTUID, @ISBACKUP)";
                    using (SQLiteCommand insertMailBoxCommand = new SQLiteCommand(sqlText, sqliteConn))
                    {
                        insertMailBoxCommand.Parameters.AddWithValue("@FULLNAME", mailboxFolder.Name);
                        insertMailBoxCommand.Parameters.AddWithValue("@PATHNAME", MailBoxName.GetNormalizedPathNameForMailbox(mailboxFolder) );
                        insertMailBoxCommand.Parameters.AddWithValue("@UIDVALIDITY",0);
                        insertMailBoxCommand.Parameters.AddWithValue("@LASTUID", 0);
                        //Indicator of whether its corresponding mails should be backuped (Gmail's ALL Mail, Spam, Trash are special)
                        int isBackup = 1;
                        // Each check compares the full IMAP name exactly: All Mail, Spam and Trash
                        // take their flag from AppConfigManagement, and every other folder keeps
                        // 1.
                        if ( mailboxFolder.Name == MailBoxName.ALLMAIL_FULLNAME )
                        {
                            isBackup = AppConfigManagement.shouldBackupGmailAllMailFolder();
                        }
                        if( mailboxFolder.Name == MailBoxName.SPAM_FULLNAME )
                        {
                            isBackup = AppConfigManagement.shouldBackupGmailSpamFolder();
                        }
                        if( mailboxFolder.Name == MailBoxName.TRASH_FULLNAME)
                        {
                            isBackup = AppConfigManagement.shouldBackupGmailTrashFolder();
                        }
                        insertMailBoxCommand.Parameters.AddWithValue("@ISBACKUP", isBackup);
                        try
                        {
                            // A failed insert is only logged and the folder stays unregistered, so
                            // the next call finds a count of 0 and tries again.
                            insertMailBoxCommand.ExecuteNonQuery();
                        }
                        catch( Exception ex )
                        {
                            GlobalVars.ErrorLogger.Warn("Mail record is not successfully saved in sqlite database.  Warning Message:" + ex.Message);
                        }
                    }
                }
				//Gmail account does not work on this:
				else if (!mailboxFolder.Name.StartsWith(MailBoxName.GMAIL_FULLNAME) && mailboxFolder.Name.Contains("/"))
				{
					// Reached only for registered folders whose name contains '/' and does not
					// start with the Gmail prefix. GetPathNameFromFullName opens its own second
					// connection while this one stays open.
					string storedPathName = GetPathNameFromFullName(mailboxFolder.Name);
					if (storedPathName != MailBoxName.GetNormalizedPathNameForMailbox(mailboxFolder))
					{
						// lastuid is reset to 0 along with the new path, so GetLastUID returns 0
						// for this folder afterwards; uidvalidity is left unchanged.
						sqlText = "UPDATE mailbox SET pathname=@PATHNAME, lastuid=@LASTUID WHERE fullname = @FULLNAME";
						using (SQLiteCommand cmd = new SQLiteCommand(sqlText, sqliteConn))
						{
							cmd.Parameters.AddWithValue("@PATHNAME", MailBoxName.GetNormalizedPathNameForMailbox(mailboxFolder));
							cmd.Parameters.AddWithValue("@LASTUID", 0);
							cmd.Parameters.AddWithValue("@FULLNAME", mailboxFolder.Name);
							try
							{
								cmd.ExecuteNonQuery();
							}
							catch (Exception ex)
							{
								GlobalVars.ErrorLogger.Warn("Mail folder message is not succeessfully updated.  Warning Message:" + ex.Message);
							}
						}
					}
				}
            }

        }

        //Save last UID record
        public void SaveLastUID(string mailboxFullName, int mailLastUID)
        {
            // Empty names and non-positive UIDs are ignored, so this method never sets lastuid
            // back to 0. A name without a mailbox row updates nothing and raises no error.
            if (String.IsNullOrEmpty(mailboxFullName))
            {
                return;
            }
            if (mailLastUID <= 0)
            {
                return;
            }
            using (SQLiteConnection sqliteConn = new SQLiteConnection("Data Source=" + m_mailSqliteDBPath + "; Version=3", true))
            {
                sqliteConn.Open();
                string sqlText = "UPDATE mailbox set  lastuid=@LASTUID WHERE fullname=@MAILBOXFULLNAME ";

                using (SQLiteCommand sqlCmd = new SQLiteCommand(sqlText, sqliteConn))
                {
                    sqlCmd.Parameters.AddWithValue("@LASTUID", mailLastUID);
                    sqlCmd.Parameters.AddWithValue("@MAILBOXFULLNAME", mailboxFullName);
                    try
                    {
                        sqlCmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        GlobalVars.ErrorLogger.Error("LastUID update failed.  Error Message: " + ex.Message);
                    }
                }
            }
        }

        //Get Last UID record
        public int GetLastUID(string mailboxFullName)
        {
            // Returns 0 for an empty name, for a folder with no row, and for a failed query.
            if (String.IsNullOrEmpty(mailboxFullName))
            {
                return 0;
            }
            int lastUidVal = 0;
            using (SQLiteConnection sqliteConn = new SQLiteConnection("Data Source=" + m_mailSqliteDBPath + "; Version=3", true))
            {
                sqliteConn.Open();
                string sqlText = "SELECT lastuid FROM mailbox " +
                                   " WHERE fullname=@MAILBOXFULLNAME";

                using (SQLiteCommand sqlCmd = new SQLiteCommand(sqlText, sqliteConn))
                {
                    sqlCmd.Parameters.AddWithValue("@MAILBOXFULLNAME", mailboxFullName);
                    try
                    {
                        // With no matching row ExecuteScalar returns null, which Convert.ToInt32
                        // turns into 0.
                        lastUidVal = Convert.ToInt32(sqlCmd.ExecuteScalar());
                    }
                    catch (Exception)
                    {
                        return 0;
                    }
                }
            }
            return lastUidVal;
        }


        //Save UID Validity record
        public void SaveUIDValidity(string mailboxFullName, long uidValidity)
        {
            // Unlike SaveLastUID, any value, including 0 or a negative one, is written; only an
            // empty name is skipped.
            if (String.IsNullOrEmpty(mailboxFullName))
            {
                return;
            }
            using (SQLiteConnection sqliteConn = new SQLiteConnection("Data Source=" + m_mailSqliteDBPath + "; Version=3", true))
            {
                sqliteConn.Open();
                string sqlText = "UPDATE mailbox set uidvalidity=@UIDVALIDITY WHERE fullname=@MAILBOXFULLNAME ";

                using (SQLiteCommand sqlCmd = new SQLiteCommand(sqlText, sqliteConn))
                {
                    sqlCmd.Parameters.AddWithValue("@UIDVALIDITY", uidValidity);
                    sqlCmd.Parameters.AddWithValue("@MAILBOXFULLNAME", mailboxFullName);
                    try
                    {
                        sqlCmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        GlobalVars.ErrorLogger.Error("LastUID update failed.  Error Message: " + ex.Message);
                    }
                }
            }

        }

        //Get UID Validity record
        public long GetUIDValidity(string mailboxFullName)
        {
            // Read as a long to match the long written by SaveUIDValidity; a missing row or a
            // failure returns 0, as in GetLastUID.
            if (String.IsNullOrEmpty(mailboxFullName))
            {
                return 0;
            }
            long uidVal = 0;
            using (SQLiteConnection sqliteConn = new SQLiteConnection("Data Source=" + m_mailSqliteDBPath + "; Version=3", true))
            {
                sqliteConn.Open();
                string sqlText = "SELECT uidvalidity FROM mailbox " +
                                   " WHERE fullname=@MAILBOXFULLNAME";
                using (SQLiteCommand sqlCmd = new SQLiteCommand(sqlText, sqliteConn))
                {
                    sqlCmd.Parameters.AddWithValue("@MAILBOXFULLNAME", mailboxFullName);
                    try
                    {
                        uidVal = Convert.ToInt64(sqlCmd.ExecuteScalar());
                    }
                    catch (Exception)
                    {
                        return 0;
                    }
                }
            }
            return uidVal;
        }

        //Gets full name(of IMAP) from path name(locally)
        public string GetFullNameFromPathName(string pathName)
        {
            // Looks up by pathname, which is not a key, so if several folders share a path the
            // first row SQLite returns wins. With no match ExecuteScalar returns null, ToString
            // throws, and the catch turns that into a null result.
            using (SQLiteConnection sqliteConn = new SQLiteConnection("Data Source=" + m_mailSqliteDBPath + "; Version=3", true))
            {
                sqliteConn.Open();
                string sqlText = "SELECT fullname FROM mailbox " +
                                   " WHERE pathname=@PATHNAME";

                using (SQLiteCommand sqlCmd = new SQLiteCommand(sqlText, sqliteConn))
                {
                    sqlCmd.Parameters.AddWithValue("@PATHNAME", pathName);
                    try
                    {
                        return sqlCmd.ExecuteScalar().ToString();
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
            }
        }


        //Gets path name(locally) from full name(of IMAP)
	    public string GetPathNameFromFullName(string fullName)
        {
            // Looks up by the primary key. An unknown folder gives null through the same
            // null-then-throw path, and InsertMailBoxToDBIfNotExist compares that result with the
            // path it computes.
            using (SQLiteConnection sqliteConn = new SQLiteConnection("Data Source=" + m_mailSqliteDBPath + "; Version=3", true))
            {
                sqliteConn.Open();
                string sqlText = "SELECT pathname FROM mailbox " +
                                   " WHERE fullname=@FULLNAME";

                using (SQLiteCommand sqlCmd = new SQLiteCommand(sqlText, sqliteConn))
                {
                    sqlCmd.Parameters.AddWithValue("@FULLNAME", fullName);
                    try
                    {
                        return sqlCmd.ExecuteScalar().ToString();
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
            }
        }
    }
}
