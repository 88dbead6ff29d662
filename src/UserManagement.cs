/*
 * Keeps user profiles in a SQLite file, users.sdb, in the PelveTra folder under the common
 * application data folder, and moves profiles from an older users.json file into it. Each method
 * opens its own connection on that one path and releases it before returning, so calls share no
 * open state. The table and its account index are built only by CreateSQLiteDBIfNotExist, which
 * the migration calls first; the other methods expect the table to exist. Writes insert or
 * overwrite by uid, reads return all users or those of one domain, and single-column calls reset a
 * backup status or look up a domain by account.
 */
using System;
using System.Collections.Generic;
using System.IO;
using log4net;

using System.Data.SQLite;
using System.Data.Common;
using System.Threading;
using Newtonsoft.Json;

namespace PelveTra
{
    /// <summary>
    /// One row of the users table; the two status enums are stored as integers.
    /// </summary>
    public class UserProfile
    {
        public string UId { get; set; }
        public string Account { get; set; }
        public string Name { get; set; }
        public string Domain { get; set; }
        public string OrgUnitPath { get; set; }
        public UserBackupStatus BackupStatus { get; set; }
        public UserCloudStatus CloudStatus { get; set; }

        public string AccountId
        {
            get
            {
                if (string.IsNullOrEmpty(Account))
                {
                    return string.Empty;
                }
                return Account.Substring(0, Account.LastIndexOf('@'));
            }
        }
    }

    public class UserManagement
    {
        public UserManagement()
        {
            // CommonApplicationData is shared by all users of the machine, so the database file is
            // too.
            var progFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            m_usersDBFilePath = System.IO.Path.Combine(progFolder, @"PelveTra\users.sdb");
        }

        /// <summary>
        /// Builds the schema only when the file is missing; an existing file is used as it is and
        /// never checked or altered. Only the file is created, so the PelveTra folder must already
        /// exist.
        /// </summary>
        public void CreateSQLiteDBIfNotExist()
        {
            if (!System.IO.File.Exists(m_usersDBFilePath))
            {
                // CreateFile leaves an empty file; the table and index are added through the
                // connection opened next.
                SQLiteConnection.CreateFile(m_usersDBFilePath);
                // The connection string names the file just created; Version=3 selects the SQLite
                // 3 format.
                using (var conn = new SQLiteConnection(string.Format("Data Source={0}; Version=3", m_usersDBFilePath), true))
                {
                    conn.Open();

                    string createDBSql = "CREATE TABLE users ("
                                        + "uid TEXT PRIMARY KEY, "
                                        + " account TEXT NOT NULL, "
                                        + " name TEXT, domain TEXT, orgunitpath TEXT, "
                                        + "backupstatus INTEGER, cloudstatus INTEGER)";
                    using (var createCmd = new SQLiteCommand(createDBSql, conn))
                    {
                        createCmd.ExecuteNonQuery();
                    }

                    // The account index serves the lookup in GetDomainNameOfUser; it is not
                    // unique, so one account may appear on several rows.
                    string createIndexSql = "CREATE INDEX account_idx on users(account)";
                    using (var createCmd = new SQLiteCommand(createIndexSql, conn))
                    {
                        createCmd.ExecuteNonQuery();
                    }
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Returns true when there is nothing left to migrate or every user was inserted, and false
        /// when reading, parsing or inserting failed; on false the JSON file stays for another
        /// attempt.
        /// </summary>
        public bool MigrateFromJsonToDBIfOldJsonFileExist()
        {
            // Ensures the table exists before any users are saved into it.
            CreateSQLiteDBIfNotExist();

            string oldJsonUserDBFile = System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                @"PelveTra\users.json"
            );
            if (File.Exists(oldJsonUserDBFile))
            {
                try
                {
                    // Malformed JSON or an unreadable file lands in the catch below and returns
                    // false with the file left in place, so a later call tries again.
                    var userList = JsonConvert.DeserializeObject<List<UserProfile>>(File.ReadAllText(oldJsonUserDBFile));
                    // A file holding JSON null gives a null list, which SaveUsers ignores, yet the
                    // file is still removed below as migrated. A user that could not be inserted
                    // keeps the file.
                    if (!SaveUsers(userList))
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;
                }

                Thread.Sleep(1009);

                try
                {
                    File.Delete(oldJsonUserDBFile);
                }
                catch (Exception)
                {
                    // If the rename also fails, for example because a .old file already exists,
                    // the exception leaves this method.
                    File.Move(oldJsonUserDBFile, oldJsonUserDBFile + ".old");
                }

                return true;
            }

            // No old file means nothing to migrate, which counts as success.
            return true;
        }

        /// <summary>
        /// Inserts users whose uid is new and overwrites every column of those already stored.
        /// There is no transaction: each statement commits alone, so a throw part-way keeps the
        /// users saved before it. A null list does nothing. Returns false when an insert failed.
        /// </summary>
        public bool SaveUsers(IList<UserProfile> userList)
        {
            if (null == userList)
            {
                return true;
            }

            bool bAllInserted = true;

            using (var conn = new SQLiteConnection(string.Format("Data Source={0}; Version=3", m_usersDBFilePath), true))
            {
                conn.Open();
                foreach (UserProfile user in userList)
                {
                    if (string.IsNullOrEmpty(user.Domain))
                    {
                        user.Domain = user.Account.Substring(user.Account.LastIndexOf("@") + 1);
                    }

                    bool bFoundRecord = false;
                    
                    // Counting rows with this uid picks the branch: zero inserts, any other count
                    // updates.
                    string searchSql = "SELECT count(*) FROM users WHERE uid=@UID";
                    using (var searchCmd = new SQLiteCommand(searchSql, conn))
                    {   // search
                        searchCmd.Parameters.AddWithValue("@UID", user.UId);
                        bFoundRecord = (Convert.ToInt32(searchCmd.ExecuteScalar()) > 0);
                    }

                    if (bFoundRecord == false)
                    {   // this user don't exist currently, insert it now
                        string insertSql = "INSERT INTO users (uid, account, name, domain, orgunitpath, backupstatus, cloudstatus)"
                                        + " VALUES (@UID, @ACCOUNT, @NAME, @DOMAIN, @ORGUNITPATH, @BACKUPSTATUS, @CLOUDSTATUS)";
                        using (var insertCmd = new SQLiteCommand(insertSql, conn))
                        {
                            insertCmd.Parameters.AddWithValue("@UID", user.UId);
                            insertCmd.Parameters.AddWithValue("@ACCOUNT", user.Account);
                            insertCmd.Parameters.AddWithValue("@NAME", user.Name);
                            insertCmd.Parameters.AddWithValue("@DOMAIN", user.Domain);
                            insertCmd.Parameters.AddWithValue("@ORGUNITPATH", user.OrgUnitPath);
                            insertCmd.Parameters.AddWithValue("@BACKUPSTATUS", user.BackupStatus);
                            insertCmd.Parameters.AddWithValue("@CLOUDSTATUS", user.CloudStatus);
                            // A failed insert, such as one with a NULL account, skips that user
                            // and makes the result false; a failed update below throws out of the
                            // loop.
                            try
                            {
                                insertCmd.ExecuteNonQuery();
                            }
                            catch (Exception)
                            {
                                bAllInserted = false;
                                // continue moves on to the next user; the insert command is still
                                // disposed on leaving its using block.
                                continue;
                            }
                        }
                    }
                    else
                    {   // this user already exist, update it now
                        // Every column is replaced, so a null field on the passed profile clears
                        // the stored value.
                        string updateSql = "UPDATE users SET account=@ACCOUNT, name=@NAME, domain=@DOMAIN, orgunitpath=@ORGUNITPATH, backupstatus=@BACKUPSTATUS, cloudstatus=@CLOUDSTATUS" 
                                           + "  WHERE uid=@UID";
                        using (var updateCmd = new SQLiteCommand(updateSql, conn))
                        {
                            updateCmd.Parameters.AddWithValue("@UID", user.UId);
                            updateCmd.Parameters.AddWithValue("@ACCOUNT", user.Account);
                            updateCmd.Parameters.AddWithValue("@NAME", user.Name);
                            updateCmd.Parameters.AddWithValue("@DOMAIN", user.Domain);
                            updateCmd.Parameters.AddWithValue("@ORGUNITPATH", user.OrgUnitPath);
                            updateCmd.Parameters.AddWithValue("@BACKUPSTATUS", user.BackupStatus);
                            updateCmd.Parameters.AddWithValue("@CLOUDSTATUS", user.CloudStatus);
                            updateCmd.ExecuteNonQuery();
                        }
                    }
                }
                conn.Close();
            }
            return bAllInserted;
        }

        /*
            Will delete all users whose domain name column is 'domainName' parameter
         */
        public void DeleteUsersForOneDomain(string domainName)
        {
            if (string.IsNullOrEmpty(domainName))
            {
                return;
            }
            using (var conn = new SQLiteConnection(string.Format("Data Source={0}; Version=3", m_usersDBFilePath), true))
            {
                conn.Open();
                // Matching uses SQLite's default binary text comparison, so letter case must match
                // what SaveUsers stored.
                string deleteSql = "DELETE FROM users WHERE domain=@DOMAIN";
                using (var deleteCmd = new SQLiteCommand(deleteSql, conn))
                {
                    deleteCmd.Parameters.AddWithValue("@DOMAIN", domainName);
                    deleteCmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Reads every row. A NULL text column comes back as an empty string, since DBNull.ToString
        /// returns empty, so saved null names or paths come back as "". A NULL status column makes
        /// Convert.ToInt32 throw, and a stored number that is no enum member is cast through
        /// unchanged.
        /// </summary>
        public List<UserProfile> GetAllUsersFromSqliteDB()
        {
            var userList = new List<UserProfile>();
            using (var conn = new SQLiteConnection(string.Format("Data Source={0}; Version=3", m_usersDBFilePath), true))
            {
                conn.Open();
                string querySql = "SELECT uid, account, name, domain, orgunitpath, backupstatus, cloudstatus FROM users";
                using (var queryCmd = new SQLiteCommand(querySql, conn))
                {
                    SQLiteDataReader reader = queryCmd.ExecuteReader();
                    while (reader.Read())
                    {
                        // Each column is read by name, so the order in the SELECT list does not
                        // matter here.
                        UserProfile profile = new UserProfile() {
                            UId = reader["uid"].ToString(),
                            Account = reader["account"].ToString(),
                            Name = reader["name"].ToString(),
                            Domain = reader["domain"].ToString(),
                            OrgUnitPath = reader["orgunitpath"].ToString(),
                            BackupStatus = (UserBackupStatus)Convert.ToInt32(reader["backupstatus"]),
                            CloudStatus = (UserCloudStatus)Convert.ToInt32(reader["cloudstatus"])
                        };
                        userList.Add(profile);
                    }
                    reader.Close();
                }
                conn.Close();
            }
            return userList;
        }

        /// <summary>
        /// Same mapping as GetAllUsersFromSqliteDB, limited to rows whose domain equals domainName
        /// exactly; no match gives an empty list.
        /// </summary>
        public List<UserProfile> GetAllUsersForOneDomain(string domainName)
        {
            var userList = new List<UserProfile>();
            using (var conn = new SQLiteConnection(string.Format("Data Source={0}; Version=3", m_usersDBFilePath), true))
            {
                conn.Open();
                string querySql = "SELECT uid, account, name, domain, orgunitpath, backupstatus, cloudstatus FROM users WHERE domain = @DOMAIN";
                using (var queryCmd = new SQLiteCommand(querySql, conn))
                {
                    queryCmd.Parameters.AddWithValue("@DOMAIN", domainName);
                    SQLiteDataReader reader = queryCmd.ExecuteReader();
                    while (reader.Read())
                    {
                        UserProfile profile = new UserProfile()
                        {
                            UId = reader["uid"].ToString(),
                            Account = reader["account"].ToString(),
                            Name = reader["name"].ToString(),
                            Domain = reader["domain"].ToString(),
                            OrgUnitPath = reader["orgunitpath"].ToString(),
                            BackupStatus = (UserBackupStatus)Convert.ToInt32(reader["backupstatus"]),
                            CloudStatus = (UserCloudStatus)Convert.ToInt32(reader["cloudstatus"])
                        };
                        userList.Add(profile);
                    }
                    reader.Close();
                }
                conn.Close();
            }
            return userList;
        }

        /// <summary>
        /// Changes only backupstatus, storing the enum's integer value, which the readers cast
        /// back. An unknown uid updates no row and raises no error.
        /// </summary>
        public void ResetUserStatus(string uId, UserBackupStatus newStatus)
        {
            using (var conn = new SQLiteConnection(string.Format("Data Source={0}; Version=3", m_usersDBFilePath), true))
            {
                conn.Open();
                var updateCommand = "UPDATE users SET backupstatus = @STATUS "
                                  + " WHERE uid = @UID";
                using (var cmd = new SQLiteCommand(updateCommand, conn))
                {
                    cmd.Parameters.AddWithValue("@STATUS", (int)newStatus);
                    cmd.Parameters.AddWithValue("UID", uId);
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Returns the domain of a row with this account, or null for a null or empty account or
        /// when no row matches. Account is not unique, so with several matching rows ExecuteScalar
        /// gives the first row returned, in no guaranteed order. A matching row whose domain is
        /// NULL gives an empty string.
        /// </summary>
        public string GetDomainNameOfUser(string userAccount)
        {
            if (string.IsNullOrEmpty(userAccount))
            {
                return null;
            }
            using (var conn = new SQLiteConnection(string.Format("Data Source={0}; Version=3", m_usersDBFilePath), true))
            {
                conn.Open();
                string querySql = "SELECT domain "
                                + " FROM users WHERE account = @ACCOUNT";
                using (var queryCmd = new SQLiteCommand(querySql, conn))
                {
                    queryCmd.Parameters.AddWithValue("@ACCOUNT", userAccount);
                    var result = queryCmd.ExecuteScalar();
                    if (null == result)
                    {
                        return null;
                    }

                    return result.ToString();
                }
            }
        }

        /// <summary>
        /// Fixed by the constructor; each method opens a fresh connection on this path.
        /// </summary>
        private string m_usersDBFilePath;
    }
}
