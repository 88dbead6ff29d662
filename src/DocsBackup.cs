using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google.Apis.Drive.v2.Data;
using File = Google.Apis.Drive.v2.Data.File;

namespace PelveTra
{
    /// <summary>
    /// Backs up the user's Drive to the docs folder, reading only the changes after the last saved
    /// change id, and keeps in docs2.sdb where each entry sits locally.
    /// </summary>
    public class DocsBackup
    {
        private UserProfile m_userProfile;
        //All the files and folders are saved in this folder
        private string m_docsBackupFolder;
        private DocsAPI m_docsAPI;
        private SqliteDBForDocs m_sqliteDB;
        private ChangeStampManagement m_changeStampManagement;
        private bool m_backupSharedFiles;

        public DocsBackup(UserProfile up)
        {
            m_userProfile = up;
            m_docsBackupFolder = Path.Combine(Path.Combine(GlobalVars.BackupPath, HelperUtilities.GetNormalizedFolderName(up.Account)), "docs");
            m_docsAPI = new DocsAPI(up);
            m_sqliteDB = new SqliteDBForDocs(up.Account);
            m_changeStampManagement = new ChangeStampManagement(up.Account);
        }

        /// <summary>
        /// Reads the changes page after page, each page starting after the last change of the one
        /// before. A failing entry is logged and the run goes on; a stop request keeps the change
        /// id of the last entry handled, so the next run goes on from there.
        /// </summary>
        public void DoBackup(BackupForm backupForm)
        {
            if (!Directory.Exists(m_docsBackupFolder))
            {
                Directory.CreateDirectory(m_docsBackupFolder);
            }

            m_sqliteDB.MigrateToNewDocsDbIfOldDbExist();
            m_backupSharedFiles = AppConfigManagement.shouldBackupSharedFiles();

            // 0 asks for every change, as on the first run.
            long lastChangeId = m_changeStampManagement.GetLastChangeStamp();
            ChangeList changeList;
            do
            {
                changeList = m_docsAPI.GetChangeEntries(lastChangeId > 0 ? lastChangeId + 1 : 0, 500);
                foreach (Change change in changeList.Items)
                {
                    if (GlobalVars.ShouldStop)
                    {
                        m_changeStampManagement.SaveLastChangeStamp(lastChangeId);
                        return;
                    }

                    if (backupForm != null)
                    {
                        BackupForm.SynContext.Send(backupForm.UpdateDocsProcessUI, change.File.Title);
                    }

                    try
                    {
                        BackupEntry(change.File);
                    }
                    catch (Exception ex)
                    {
                        string eMsg = "     Error message:" + ex.Message;
                        if (ex.InnerException != null)
                        {
                            eMsg += "    " + ex.InnerException.Message;
                        }

                        GlobalVars.ErrorLogger.Error("Failed on backup of '" + change.File.Title + "'.  " + eMsg);
                    }

                    lastChangeId = change.Id.Value;
                }
            } while (changeList.NextPageToken != null && changeList.Items.Count > 0);

            m_changeStampManagement.SaveLastChangeStamp(changeList.LargestChangeId);
        }

        /// <summary>
        /// Places one file or folder under each of its parents. A new placement is recorded and
        /// saved (a folder moved here brings its local contents along); a renamed one has its
        /// local copy renamed and nothing fetched; an unchanged one is fetched again. Placements
        /// the entry no longer has lose their local copy.
        /// </summary>
        private void BackupEntry(File file)
        {
            // A file the user doesn't own was shared with the user.
            if (!m_backupSharedFiles && (file.Owners == null
                || !file.Owners.Any(owner => String.Equals(owner.EmailAddress, m_userProfile.Account, StringComparison.OrdinalIgnoreCase))))
            {
                return;
            }

            DocType docType = GetDocType(file.MimeType);
            string localName = (docType == DocType.Folder) ? HelperUtilities.GetNormalizedFolderName(file.Title)
                : HelperUtilities.GetNormalizedFileName(file.Title) + GetExportExtension(docType);

            // A parent folder not recorded yet is backed up first, so that the paths below reach it.
            List<string> parentIds = new List<string>();
            foreach (ParentReference parent in file.Parents ?? new List<ParentReference>())
            {
                if (parent.IsRoot == true)
                {
                    parentIds.Add("root");
                }
                else if (m_sqliteDB.IsEntryExistInDB(parent.Id) || BackupParentFolder(parent.Id))
                {
                    parentIds.Add(parent.Id);
                }
            }

            if (parentIds.Count == 0)
            {
                parentIds.Add("SharedWithMe");
                Directory.CreateDirectory(Path.Combine(m_docsBackupFolder, "SharedWithMe"));
            }

            IList<DocsRelationEntity> oldRelations = m_sqliteDB.GetEntryRelations(file.Id);
            List<DocsRelationEntity> goneRelations = oldRelations.Where(r => !parentIds.Contains(r.ParentResourceId)).ToList();
            List<string> gonePaths = goneRelations.SelectMany(r => m_sqliteDB.GetAllLocalPathsForOneRelation(r))
                .Select(path => Path.Combine(m_docsBackupFolder, path)).ToList();

            foreach (string parentId in parentIds)
            {
                DocsRelationEntity relation = oldRelations.FirstOrDefault(r => r.ParentResourceId == parentId);
                if (relation == null)
                {
                    m_sqliteDB.InsertEntryToDB(file.Id, parentId, localName, docType, DocStatus.Normal);
                    foreach (string path in m_sqliteDB.GetAllLocalPathsForOneRelation(file.Id, parentId))
                    {
                        string movedFolder = gonePaths.FirstOrDefault(Directory.Exists);
                        if (docType == DocType.Folder && movedFolder != null)
                        {
                            Directory.Move(movedFolder, Path.Combine(m_docsBackupFolder, path));
                        }
                        else
                        {
                            SaveLocalCopy(file, docType, path);
                        }
                    }
                }
                else if (relation.LocalName != localName)
                {
                    foreach (string path in m_sqliteDB.GetAllLocalPathsForOneRelation(relation))
                    {
                        // The path ends with the old local name.
                        string oldPath = Path.Combine(m_docsBackupFolder, path);
                        string newPath = oldPath.Substring(0, oldPath.Length - relation.LocalName.Length) + localName;
                        if (docType == DocType.Folder)
                        {
                            Directory.Move(oldPath, newPath);
                        }
                        else
                        {
                            System.IO.File.Move(oldPath, newPath);
                        }
                    }

                    m_sqliteDB.RenameRelationlLocalName(relation, localName);
                }
                else
                {
                    foreach (string path in m_sqliteDB.GetAllLocalPathsForOneRelation(relation))
                    {
                        SaveLocalCopy(file, docType, path);
                    }
                }
            }

            foreach (string path in gonePaths)
            {
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
                else if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
            }

            foreach (DocsRelationEntity relation in goneRelations)
            {
                m_sqliteDB.RemoveRelationEntry(file.Id, relation.ParentResourceId);
            }
        }

        /// <summary>
        /// False when the folder isn't the user's to see, or is left out as shared.
        /// </summary>
        private bool BackupParentFolder(string folderId)
        {
            File folder = m_docsAPI.GetFileResource(folderId);
            if (folder == null)
            {
                return false;
            }

            BackupEntry(folder);
            return m_sqliteDB.IsEntryExistInDB(folderId);
        }

        private void SaveLocalCopy(File file, DocType docType, string relativePath)
        {
            string localPath = Path.Combine(m_docsBackupFolder, relativePath);
            if (docType == DocType.Folder)
            {
                Directory.CreateDirectory(localPath);
            }
            else
            {
                m_docsAPI.DownloadFile(file, localPath);
            }
        }

        private static DocType GetDocType(string mimeType)
        {
            switch (mimeType)
            {
                case "application/vnd.google-apps.folder": return DocType.Folder;
                case "application/vnd.google-apps.document": return DocType.Document;
                case "application/vnd.google-apps.spreadsheet": return DocType.Spreadsheet;
                case "application/vnd.google-apps.presentation": return DocType.Presentation;
                case "application/vnd.google-apps.drawing": return DocType.Drawing;
                case "application/vnd.google-apps.script": return DocType.Script;
                default: return DocType.File;
            }
        }

        /// <summary>
        /// The extension of the format DocsAPI.DownloadFile exports a Google file to; "" for other
        /// files, which keep their own name.
        /// </summary>
        private static string GetExportExtension(DocType docType)
        {
            switch (docType)
            {
                case DocType.Document: return ".docx";
                case DocType.Spreadsheet: return ".xlsx";
                case DocType.Presentation: return ".pptx";
                case DocType.Drawing: return ".jpg";
                case DocType.Script: return ".json";
                default: return "";
            }
        }
    }
}
