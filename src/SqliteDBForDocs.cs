/*
 * Keeps a per-account SQLite database that maps stored document ids to local file names and parent
 * folders, and turns those mappings into relative local paths and back again. The entry table
 * holds one row per id with its type and status, while relation rows link an id to a parent id
 * under a local name, so one id can sit in several folders at once. Path lookups climb relation
 * rows recursively until they reach a parent of root or SharedWithMe. Reverse lookups take a file
 * on disk, match its name and folder chain against relation rows, and return an id only when
 * exactly one matches. The other methods expect the tables that CreateSQLiteDBIfNotExist builds,
 * and MigrateToNewDocsDbIfOldDbExist calls it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data.SQLite;

namespace PelveTra
{
    /// <summary>
    /// Holds no open connection between calls; the only state is the database path and the account
    /// name set in the constructor.
    /// </summary>
    public class SqliteDBForDocs
    {
        /// <summary>
        /// Full path of the current database file, built once from the global backup path and the
        /// account's normalized folder name.
        /// </summary>
        private string m_docsSqliteDBPath;
        /// <summary>
        /// Kept so the migration can find the older database file in the same account folder.
        /// </summary>
        private string m_userAccount;

        /// <summary>
        /// Every public method opens its own connection on this file; the private helpers work on
        /// their caller's connection.
        /// </summary>
        public SqliteDBForDocs(string userAccount)
        {
            m_userAccount = userAccount;
            // For an account folder named acct this gives BackupPath\acct\_config\docs2.sdb; the
            // _config folder is not created here, so it has to exist before a database file can be
            // made.
            m_docsSqliteDBPath = Path.Combine(
                Path.Combine(GlobalVars.BackupPath, HelperUtilities.GetNormalizedFolderName(userAccount)), @"_config\docs2.sdb");
        }

        //if database not exist, create it.
        public void CreateSQLiteDBIfNotExist()
        {
            // Nothing is checked or altered when the file already exists, so an existing file with
            // different tables is left as it is.
            if (!File.Exists(m_docsSqliteDBPath))
            {
                // Creates an empty file; the tables are then added on a fresh connection to it.
                SQLiteConnection.CreateFile(m_docsSqliteDBPath);

                using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + m_docsSqliteDBPath + "; Version=3", true))
                {
                    conn.Open();

                    //create tables
                    string cmd = "CREATE TABLE entry (resourceid TEXT PRIMARY KEY,   doctype INTEGER, status INTEGER)";
                    // resourceid is the primary key, so a second entry row with the same id is
                    // rejected by SQLite; InsertEntryToDB checks for it first.
                    using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                    {
                        command.ExecuteNonQuery();
                    }

                    //relation records the parent-child file relationship for every file
                    cmd = "CREATE TABLE relation (resourceid TEXT REFERENCES entry(resourceid), parentresourceid TEXT REFERENCES entry(resourceid),"
                               + " localname TEXT, PRIMARY KEY(resourceid, parentresourceid))";

                    // The composite primary key allows one id under many parents but only one
                    // relation row per id and parent pair. The connection strings here do not turn
                    // on foreign key enforcement, so the REFERENCES clauses do not stop rows whose
                    // ids are absent from entry.
                    using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                    {
                        command.ExecuteNonQuery();
                    }

                    //create indexes
                    cmd = "CREATE INDEX localname_idx on relation(localname)";
                    // The index serves the lookups by local name in the GetResourceId methods.
                    using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        //migrate to new docs database if old database exist
        public bool MigrateToNewDocsDbIfOldDbExist()
        {
            // Makes sure the new tables exist before rows are copied into them.
            CreateSQLiteDBIfNotExist();

            // Same account folder as the current database, but the older file name.
            string oldDocsDbPath = Path.Combine(Path.Combine(GlobalVars.BackupPath, HelperUtilities.GetNormalizedFolderName(m_userAccount)), @"_config\docs.sdb");
            if (File.Exists(oldDocsDbPath))
            {
                using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + m_docsSqliteDBPath + "; Version=3", true))
                {
                    conn.Open();
                    // Attaching the old file to the connection on the new file lets a single
                    // INSERT ... SELECT copy rows between the two databases.
                    string cmd = "ATTACH DATABASE @OldDocsDbPath As oldDocsDB";
                    using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                    {
                        // The old path is passed as a parameter in its absolute form, so no
                        // quoting of the path is needed in the SQL text.
                        command.Parameters.Add(new SQLiteParameter("@OldDocsDbPath", Path.GetFullPath(oldDocsDbPath)));
                        command.ExecuteNonQuery();
                    }

                    // Both copies run in one transaction: if either insert throws, leaving the
                    // using block without Commit rolls back both, and the exception goes to the
                    // caller before the old file is touched.
                    using (var transaction = conn.BeginTransaction() )
                    {
                        // The expression keeps only the text after the first colon. For an old id
                        // of file:abc, replace gives fileabc, ltrim strips the leading characters
                        // found in that set and stops at the colon, leaving :abc, and substr from
                        // 2 gives abc. An id with no colon comes out empty. DISTINCT works on all
                        // three columns, so two old rows that reduce to the same id with a
                        // different doctype or status still break the primary key.
                        cmd = "INSERT INTO entry (resourceid, doctype, status)  SELECT DISTINCT substr(ltrim(resourceid, replace(resourceid, ':','')), 2), doctype, status FROM oldDocsDB.entry ";
                        using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                        {
                            command.ExecuteNonQuery();
                        }
                    
                        // Applies the same after-the-first-colon reduction to both ids of each
                        // relation row, so the copied relations point at the reduced entry ids.
                        cmd = "INSERT INTO relation (resourceid, parentresourceid, localname) SELECT DISTINCT substr(ltrim(resourceid, replace(resourceid, ':','')), 2),  "
                            +"substr(ltrim(parentresourceid, replace(parentresourceid, ':','')), 2), localname FROM oldDocsDB.relation ";
                        using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                        {
                            command.ExecuteNonQuery();
                        }

                        // Commits both copies together; the old database is only dealt with after
                        // this succeeds.
                        transaction.Commit();
                    }
                
                }
                //Delete the old databse.
                System.Threading.Thread.Sleep(1007);
                // The method returns true whether the delete works, falls back to renaming the
                // file with an .old suffix, or both fail; either of the first two keeps the old
                // file from being migrated again on the next call.
                try
                {
                    File.Delete(oldDocsDbPath);
                }
                catch (Exception ex)
                {
                    try
                    {
                        File.Move(oldDocsDbPath, oldDocsDbPath+".old");
                    }
                    catch (Exception ex2)
                    {
                        return true;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The WHERE clause covers the whole primary key, so the count is 0 or 1.
        /// </summary>
        public bool IsRelationExistInDB(string resourceId, string parentResourceId)
        {
            bool exist = false;

            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + m_docsSqliteDBPath + "; Version=3", true))
            {
                conn.Open();
                string cmd = "SELECT count(*) FROM relation WHERE resourceid =@ResourceId AND parentresourceid=@ParentResourceId";

                using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                {
                    command.Parameters.Add(new SQLiteParameter("@ResourceId", resourceId));
                    command.Parameters.Add(new SQLiteParameter("@ParentResourceId", parentResourceId));
                    // ExecuteScalar returns the count, and Convert.ToInt32 turns it into an int
                    // for the comparison.
                    exist = Convert.ToInt32(command.ExecuteScalar()) > 0;
                }
            }

            return exist;
        }

        //insert resourceid into database, Caution: resourceid must be full path
        public void InsertEntryToDB(string resourceId, string parentid, string filename, DocType docType, DocStatus docStatus)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + m_docsSqliteDBPath + "; Version=3", true))
            {
                conn.Open();

                // The entry check, entry insert and relation insert share one transaction, so
                // another caller on the same file does not see the entry without its relation.
                using (var transaction = conn.BeginTransaction())
                {
                    //insert entry
                    bool existEntry = false;
                    string cmd = "SELECT count(*) FROM entry WHERE resourceid = @resourceId";
                    using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                    {
                        command.Parameters.AddWithValue("@resourceId", resourceId);

                        // An existing entry keeps its stored type and status; they are not updated
                        // here, which UpdateEntryStatus does for status.
                        if (Convert.ToInt32(command.ExecuteScalar()) > 0)
                        {
                            existEntry = true;
                        }                            
                    }

                    // Only a new id gets an entry row; calling again with the same id and another
                    // parent just adds a relation row.
                    if (!existEntry)
                    {
                        cmd = "INSERT INTO entry(resourceid, doctype, status) VALUES(@resourceId, @docType, @status)";
                        using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                        {
                            command.Parameters.AddWithValue("@resourceId", resourceId);
                            command.Parameters.AddWithValue("@docType", (int)docType);
                            command.Parameters.AddWithValue("@status", (int)docStatus);
                            try
                            {
                                // A failure here is logged as a warning and the method goes on to
                                // insert the relation anyway.
                                command.ExecuteNonQuery(); 
                            }
                            catch (Exception ex)
                            {
                                GlobalVars.ErrorLogger.Warn("ResourceId is not successfully saved in sqlite.  Warning Message:" + ex.Message);
                            }
                        }
                    }

                    //insert relation
                    cmd = "INSERT INTO relation(resourceid, parentresourceid, localname) VALUES(@resourceId, @parentResourceId, @localName)";
                    using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                    {
                        command.Parameters.AddWithValue("@resourceId", resourceId);
                        command.Parameters.AddWithValue("@parentResourceId", parentid);
                        command.Parameters.AddWithValue("@localName", filename);
                        try
                        {
                            // A second call with the same id and parent breaks the composite
                            // primary key; the error is logged and the existing local name is left
                            // unchanged.
                            command.ExecuteNonQuery();
                            
                        }
                        catch (Exception ex) //belong to same parent, insert fails.
                        {
                            GlobalVars.ErrorLogger.Error(filename + " Failed in saving into local sqlite. Warning Message:" + ex.Message);
                        }
                    }

                    // Commits even when one of the inserts failed and was logged, so whichever
                    // rows did succeed are kept.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// An id with no entry row updates nothing and raises no error.
        /// </summary>
        public void UpdateEntryStatus(string resourceId, DocStatus docStatus)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + m_docsSqliteDBPath + "; Version=3", true))
            {
                conn.Open();

                string cmd = "UPDATE entry SET status= @Status  WHERE resourceid= @ResourceId";
                using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                {
                    command.Parameters.Add(new SQLiteParameter("@Status", (int)docStatus));
                    command.Parameters.Add(new SQLiteParameter("@ResourceId", resourceId));
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Removes the id both as a child and as a parent before its entry row, all in one
        /// transaction. The children keep their own entry rows and any other relations, but paths
        /// no longer run through this id.
        /// </summary>
        public void DeleteOneEntry(string resourceId)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + m_docsSqliteDBPath + "; Version=3", true))
            {
                conn.Open();

                using (var transaction = conn.BeginTransaction())
                {
                    string cmd = "DELETE FROM relation WHERE resourceid= @ResourceId";
                    using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                    {
                        command.Parameters.Add(new SQLiteParameter("@ResourceId", resourceId));
                        command.ExecuteNonQuery();
                    }

                    cmd = "DELETE FROM relation WHERE parentresourceid= @ResourceId";
                    using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                    {
                        command.Parameters.Add(new SQLiteParameter("@ResourceId", resourceId));
                        command.ExecuteNonQuery();
                    }

                    cmd = "DELETE FROM entry  WHERE resourceid= @ResourceId";
                    using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                    {
                        command.Parameters.Add(new SQLiteParameter("@ResourceId", resourceId));
                        command.ExecuteNonQuery();
                    }

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Returns one parent id per relation row, so an id filed under two folders yields two
        /// parents; an unknown id yields an empty list.
        /// </summary>
        public IList<string> GetLocalParentResourceIds(string resourceId)
        {
            IList<string> parentResourceIds = new List<string>();
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + m_docsSqliteDBPath + "; Version=3", true))
            {
                conn.Open();
                string cmd = "SELECT parentresourceid FROM  relation  WHERE resourceid= @ResourceId";

                using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                {
                    command.Parameters.Add(new SQLiteParameter("@ResourceId", resourceId));

                    SQLiteDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        parentResourceIds.Add(reader["parentresourceid"].ToString());
                    }

                    reader.Close();
                }
            }
            return parentResourceIds;
        }

        /// <summary>
        /// Opens a connection and hands it to the private overload, which the recursive path walk
        /// also uses so it can reuse one connection.
        /// </summary>
        public IList<DocsRelationEntity> GetEntryRelations(string resourceId)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + m_docsSqliteDBPath + "; Version=3", true))
            {
                conn.Open();

                return GetEntryRelations(resourceId, conn);
            }
            
        }
        /// <summary>
        /// Lists every place where the id is filed, one object per relation row, in the order
        /// SQLite returns them.
        /// </summary>
        private IList<DocsRelationEntity> GetEntryRelations(string resourceId, SQLiteConnection conn)
        {
            IList<DocsRelationEntity> entryRelations = new List<DocsRelationEntity>();
            string cmd = "SELECT resourceid, parentresourceid, localname  FROM  relation  WHERE resourceid= @ResourceId";

            using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
            {
                command.Parameters.Add(new SQLiteParameter("@ResourceId", resourceId));
                SQLiteDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    DocsRelationEntity localRelation = new DocsRelationEntity();
                    localRelation.ResourceId = reader["resourceid"].ToString();
                    localRelation.ParentResourceId = reader["parentresourceid"].ToString();
                    localRelation.LocalName = reader["localname"].ToString();

                    entryRelations.Add(localRelation);
                }

                reader.Close();
            }

            return entryRelations;
        }

        //Get every localPath of the relation
        public IList<string> GetAllLocalPathsForOneRelation(DocsRelationEntity relationEntity)
        {
            // The empty list created here is replaced by the query result.
            IList<string> localPaths = new List<string>();

            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + m_docsSqliteDBPath + "; Version=3", true))
            {
                conn.Open();

                localPaths = QueryAllLocalPathsForOneRelation(relationEntity, conn);
            }
            return localPaths;
        }

        /// <summary>
        /// Looks up the single relation row for the pair first; when there is none the result is an
        /// empty list rather than null.
        /// </summary>
        public IList<string> GetAllLocalPathsForOneRelation(string resourceId, string parentResourceId)
        {
            DocsRelationEntity localRelation = GetLocalRelation(resourceId, parentResourceId);
            if (localRelation != null)
            {
                return GetAllLocalPathsForOneRelation(localRelation);
            }

            return new List<string>();
        }

        /// <summary>
        /// This function is time consuming, so use GetAllLocalPathsForOneRelation if resourceId is already in the db
        /// </summary>
        private DocsRelationEntity GetLocalRelation(string resourceId, string parentResouceId)
        {
            // Filled from the first row; at most one row can match because the pair is the primary
            // key.
            DocsRelationEntity ret = new DocsRelationEntity();

            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + m_docsSqliteDBPath + "; Version=3", true))
            {
                conn.Open();
                string cmd = "SELECT resourceid, parentresourceid, localname FROM  relation  WHERE resourceid= @ResourceId AND parentresourceid=@ParentResourceId";
                using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                {
                    command.Parameters.Add(new SQLiteParameter("@ResourceId", resourceId));
                    command.Parameters.Add(new SQLiteParameter("@ParentResourceId", parentResouceId));
                    SQLiteDataReader reader = command.ExecuteReader();


                    if (reader.Read())
                    {
                        ret.ResourceId = reader["resourceid"].ToString();
                        ret.ParentResourceId = reader["parentresourceid"].ToString();
                        ret.LocalName = reader["localname"].ToString();
                    }
                    else
                    {
                        reader.Close();
                        // Callers get null rather than an empty object when no row matches.
                        return null;
                    }

                    reader.Close();
                }
            }

            return ret;
        }

        /// <summary>
        /// Builds every relative path for one relation by walking up its parents. Relation (B, A,
        /// b.txt) with A filed as (A, root, Work) gives Work\b.txt; if A is also filed under
        /// SharedWithMe as Shared, the result also holds SharedWithMe\Shared\b.txt.
        /// </summary>
        private IList<string> QueryAllLocalPathsForOneRelation(DocsRelationEntity localRelation, SQLiteConnection conn)
        {
            IList<string> allLocalPathsForThisEntry = new List<string>();

            // root is the top of the docs folder, so a relation under it is just its own local
            // name.
            if (localRelation.ParentResourceId == "root")
            {
                allLocalPathsForThisEntry.Add(localRelation.LocalName);
            }
            else if (localRelation.ParentResourceId == "SharedWithMe")
            {
                // Relations under SharedWithMe are placed under a fixed SharedWithMe folder.
                allLocalPathsForThisEntry.Add(@"SharedWithMe\" + localRelation.LocalName);
            }
            else
            {
                // Any other parent is resolved through all of its own relation rows; a parent with
                // no relation rows gives no paths, so the relation yields an empty list.
                IList<DocsRelationEntity> parentRelations = GetEntryRelations(localRelation.ParentResourceId, conn);
                foreach (DocsRelationEntity parentLocalRelation in parentRelations)
                {
                    IList<string> parentLocalPaths = QueryAllLocalPathsForOneRelation(parentLocalRelation, conn);
                    foreach (string parentLocalPath in parentLocalPaths)
                    {
                        // Each parent path is joined with this relation's local name using a
                        // backslash, whatever separator the platform uses.
                        allLocalPathsForThisEntry.Add(parentLocalPath + @"\" + localRelation.LocalName);
                    }
                }
            }

            return allLocalPathsForThisEntry;
        }

        /// <summary>
        /// Changes only the name stored for this id and parent pair; paths built later use the new
        /// name, since paths are not stored but rebuilt from relation rows on each call.
        /// </summary>
        public void RenameRelationlLocalName(DocsRelationEntity localRelation, string newLocalName)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + m_docsSqliteDBPath + "; Version=3", true))
            {
                conn.Open();

                string cmd = "UPDATE relation SET localname=@NewLocalName   WHERE resourceid=@ResourceId AND parentresourceid=@ParentResourceId";
                using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                {
                    command.Parameters.Add(new SQLiteParameter("@NewLocalName", newLocalName));
                    command.Parameters.Add(new SQLiteParameter("@ResourceId", localRelation.ResourceId));
                    command.Parameters.Add(new SQLiteParameter("@ParentResourceId", localRelation.ParentResourceId));
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns every relative path under which the id appears, with one entry for each way of
        /// reaching a base folder.
        /// </summary>
        public IList<string> GetLocalPathsForOneEntry(string resourceId)
        {          
            IList<string> localPaths = new List<string>();
            if (resourceId == "root")
            {
                // root maps to one empty relative path, the docs folder itself.
                localPaths.Add(string.Empty);
                return localPaths;
            }
            else if (resourceId == "SharedWithMe")
            {
                localPaths.Add("SharedWithMe");
                return localPaths;
            }

            //May be many localnames for one resourceId
            IList<DocsRelationEntity> localRelations = GetEntryRelations(resourceId);

            // A second connection serves the recursive walk; the relations above were read on
            // their own connection.
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + m_docsSqliteDBPath + "; Version=3", true))
            {
                conn.Open();

                foreach (DocsRelationEntity localRelation in localRelations)
                {
                    IList<string> allLocalPathsForThisEntry = QueryAllLocalPathsForOneRelation(localRelation, conn);
                    foreach (string path in allLocalPathsForThisEntry)
                    {
                        localPaths.Add(path);
                    }
                }
            }

            return localPaths;
        }

        //check whether file is already exist in database
        public bool IsEntryExistInDB(string resourceId)
        {
            // The entry table has resourceid as its primary key, so the count is 0 or 1.
            bool exist = false;

            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + m_docsSqliteDBPath + "; Version=3", true))
            {
                conn.Open();
                string cmd = "SELECT count(*) FROM entry WHERE resourceid =@ResourceId";

                using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                {
                    command.Parameters.Add(new SQLiteParameter("@ResourceId", resourceId));
                    exist = Convert.ToInt32(command.ExecuteScalar()) > 0;
                }
            }

            return exist;
        }

        /// <summary>
        /// Only the link to that parent is removed; the entry row and any other relations of the id
        /// remain.
        /// </summary>
        public void RemoveRelationEntry(string resourceId, string parentResourceId)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + m_docsSqliteDBPath + "; Version=3", true))
            {
                conn.Open();

                string cmd = "DELETE FROM relation  WHERE resourceid=@ResourceId AND parentresourceid=@ParentResourceId ";
                using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                {
                    command.Parameters.Add(new SQLiteParameter("@ResourceId", resourceId));
                    command.Parameters.Add(new SQLiteParameter("@ParentResourceId", parentResourceId));
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Matches the name exactly, as SQLite's default text comparison is case-sensitive, and
        /// only among rows directly under root. Entries whose doctype is zero or less are left out.
        /// </summary>
        public IList<string> GetResourceIdOfLocalFileInRoot(string fileName)
        {
            IList<string> resourceIdList = new List<string>();

            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + m_docsSqliteDBPath + "; Version=3", true))
            {
                conn.Open();

                string cmd = "SELECT resourceid FROM entry WHERE doctype > 0 "
                   + "  AND  resourceid in  (SELECT DISTINCT resourceid FROM relation WHERE localname = @FileName "
                   + " AND parentresourceid = 'root' )";

                using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                {
                    command.Parameters.Add(new SQLiteParameter("@FileName", fileName));
                    SQLiteDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        resourceIdList.Add(reader["resourceid"].ToString());
                    }

                    reader.Close();
                }
            }
            return resourceIdList;
        }

        /// <summary>
        /// Same name match as the root query but under any parent, used to see whether the file
        /// name alone is enough to find a single id.
        /// </summary>
        private IList<string> GetAllResourceIdsOfLocalFile(string fileName)
        {
            IList<string> resourceIdList = new List<string>();

            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + m_docsSqliteDBPath + "; Version=3", true))
            {
                conn.Open();

                string cmd = "SELECT resourceid FROM entry WHERE doctype > 0 "
                   + "  AND  resourceid in  (SELECT DISTINCT resourceid FROM relation WHERE localname = @FileName)";

                using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                {
                    command.Parameters.Add(new SQLiteParameter("@FileName", fileName));
                    SQLiteDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        resourceIdList.Add(reader["resourceid"].ToString());
                    }

                    reader.Close();
                }
            }
            return resourceIdList;
        }

        /// <summary>
        /// Resolves the folder chain from the docs folder down to the file, one relation level per
        /// folder name. Empty input gives an empty list rather than running a query.
        /// </summary>
        public IList<string> GetResourceIdOfLocalFileInSpecificFolder(string fileName, IList<string> parentFolderList)
        {
            IList<string> resourceIdList = new List<string>();
            if (string.IsNullOrEmpty(fileName))
            {
                return resourceIdList;
            }

            if (parentFolderList == null || parentFolderList.Count <= 0)
            {
                return resourceIdList;
            }

            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + m_docsSqliteDBPath + "; Version=3", true))
            {
                conn.Open();

                // Level 0 picks the ids named after the first folder that sit directly under root.
                string cmd = "(SELECT DISTINCT resourceid FROM relation WHERE parentresourceid='root' "
                       + " AND localname=@FolderName0)";
                for (int i = 1; i < parentFolderList.Count; i++)
                {
                    // Each pass wraps the previous subquery. For folders Work and Plans, the first
                    // pass selects ids named Work under root, and the second selects ids named
                    // Plans whose parent is one of those.
                    cmd = "(SELECT DISTINCT resourceid FROM relation WHERE parentresourceid IN " + cmd + " AND localname=@FolderName" + i + ")";
                }

                // The outer query keeps ids named after the file whose parent lies in the
                // innermost folder set, and drops entries with doctype of zero or less.
                cmd = "SELECT resourceid FROM entry WHERE doctype > 0 "
                   + "  AND  resourceid in  (SELECT DISTINCT resourceid FROM relation WHERE localname = @FileName "
                   + " AND parentresourceid IN " + cmd + ")";

                using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                {
                    command.Parameters.Add(new SQLiteParameter("@FileName", fileName));
                    // One parameter per folder, numbered from 0 to match the names used in the
                    // nested subqueries.
                    for (int i = 0; i < parentFolderList.Count; i++)
                    {
                        command.Parameters.Add(new SQLiteParameter("@FolderName" + i, parentFolderList[i]));
                    }
                    SQLiteDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        resourceIdList.Add(reader["resourceid"].ToString());
                    }

                    reader.Close();
                }
            }
            return resourceIdList;
        }
        
        /// <summary>
        /// This returns the id of the one stored document matching the local file, or null when the
        /// path is empty, the file is missing or outside the docs folder, or the match is not
        /// unique. Only entries with doctype greater than zero are considered.
        /// </summary>
        public string GetResourceIdOfLocalFile(string filePath, string userAccount)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            if (!File.Exists(filePath))
            {
                return null;
            }

            // The docs folder is built from the userAccount argument, not from the account passed
            // to the constructor.
            string normalFileFolderPath = Path.Combine(
                Path.Combine(GlobalVars.BackupPath, HelperUtilities.GetNormalizedFolderName(userAccount)), "docs");

            string fileName = Path.GetFileName(filePath);
            // For BackupPath\acct\docs\Work\Plans\a.txt the file name is a.txt and the parent
            // folder is BackupPath\acct\docs\Work\Plans.
            string parentFolderPath = Path.GetDirectoryName(filePath);
            IList<string> resourceIdList;

            //file is in the root
            if (parentFolderPath == normalFileFolderPath)
            {
                resourceIdList = GetResourceIdOfLocalFileInRoot(fileName);
                if (resourceIdList.Count == 1)
                {
                    return resourceIdList[0];
                }

                return null;
            }
            else if (!parentFolderPath.StartsWith(normalFileFolderPath))
            {
                // A folder outside the docs folder holds no backed-up document.
                return null;
            }
            else
            {
                // Drops the docs folder and the separator after it, so the example path leaves
                // Work\Plans, which splits into Work and Plans.
                string parentFolderString = parentFolderPath.Substring(normalFileFolderPath.Length + 1);
                string[] parentFolders = parentFolderString.Split(new char[] { '\\', '/' });

                // A name-only search is tried first; when just one id carries that name anywhere,
                // the folder chain is not checked.
                resourceIdList = GetAllResourceIdsOfLocalFile(fileName);
                if (resourceIdList.Count == 0)
                {
                    return null;
                }
                else if (resourceIdList.Count == 1)
                {
                    return resourceIdList[0];
                }

                //resourceIdList.Count>1
                IList<string> parentFoldersList = new List<string>(parentFolders);
                // With more than one candidate, the folder chain from the docs folder down is used
                // to narrow them; zero or several matches still give null.
                resourceIdList = GetResourceIdOfLocalFileInSpecificFolder(fileName, parentFoldersList);
                if (resourceIdList.Count == 1)
                {
                    return resourceIdList[0];
                }

                return null;
            }
        }

        /// <summary>
        /// Returns Invalid both when the file cannot be mapped to a single id and when that id has
        /// no entry row.
        /// </summary>
        public DocType GetDocsTypeOfLocalFile(string filePath, string userAccount)
        {
            string resourceId=GetResourceIdOfLocalFile(filePath, userAccount);
            if(string.IsNullOrEmpty(resourceId))
            {
                return DocType.Invalid;
            }

            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + m_docsSqliteDBPath + "; Version=3", true))
            {
                conn.Open();
                string cmd = "SELECT doctype FROM entry WHERE resourceid =@ResourceId";
                using (SQLiteCommand command = new SQLiteCommand(cmd, conn))
                {
                    command.Parameters.AddWithValue("@ResourceId", resourceId);
                    SQLiteDataReader reader = command.ExecuteReader();

                    // The starting value is always replaced by one of the branches below.
                    DocType result = DocType.File;
                    if (reader.Read())
                    {
                        // The stored integer is cast straight to DocType with no range check.
                        result = (DocType)Convert.ToInt32(reader["doctype"]);
                    }
                    else
                    {
                        result = DocType.Invalid;// The file does not exist in Google.
                    }
                    reader.Close();

                    // Returning inside both using blocks still disposes the command and the
                    // connection.
                    return result;
                }
            }          
        }
    }
}
