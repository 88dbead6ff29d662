/*
 * Uploads a local backup of a user's Drive files back to Drive through the Drive v2 API,
 * impersonating the user with a service-account certificate. GetOrCreateRestoreRoot supplies a
 * PelveTraRestore folder at the Drive root. RestoreFolderToCloud recreates a local folder under a
 * destination, uploads each file in it with RestoreFileToCloud, and recurses into its subfolders.
 * Local paths are expected to lie under m_docsRootFolder. A SQLite record of each file's original
 * document type decides whether Drive converts the upload back to a native format. Progress text
 * goes to a BackgroundWorker, and failures are logged and returned as false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using Google.Apis.Drive.v2;
using Google.Apis.Drive.v2.Data;
using Google.Apis.Util.Store;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;
using System.Security.Cryptography.X509Certificates;
using File = Google.Apis.Drive.v2.Data.File;


namespace PelveTra
{
    public class DocsRestoreAPI
    {
        private String m_userAccount;

        /// <summary>
        /// Queried for the DocType of each local file, which decides whether the upload is
        /// converted.
        /// </summary>
        private SqliteDBForDocs m_sqliteDB;

        /// <summary>
        /// The root of this account's local docs backup, BackupPath/normalized account/docs;
        /// progress messages strip this prefix from paths.
        /// </summary>
        private string m_docsRootFolder;

        private DriveService m_driveService;

        public DocsRestoreAPI(String userAccount)
        {
            m_userAccount = userAccount;

            var certificate = new X509Certificate2(GlobalVars.P12FilePath, "notasecret", X509KeyStorageFlags.Exportable);

            var initializer = new ServiceAccountCredential.Initializer(GlobalVars.ServiceAccountEmail)
            {
                Scopes = new[] { DriveService.Scope.Drive },
                User = m_userAccount
            }.FromCertificate(certificate);

            var credential = new ServiceAccountCredential(initializer);

            m_driveService = new DriveService(new Google.Apis.Services.BaseClientService.Initializer()
            {
                HttpClientInitializer = credential,
                ApplicationName = "PelveTra"
            });

            m_docsRootFolder = Path.Combine(Path.Combine(GlobalVars.BackupPath,
                HelperUtilities.GetNormalizedFolderName(userAccount)), "docs");

            m_sqliteDB = new SqliteDBForDocs(userAccount);

        }

        /// <summary>
        /// Returns true for an empty path and whenever no exception escapes CreateFolder, even if
        /// files or subfolders inside fail. CreateFolder reports its own failures as null, which
        /// skips the folder's contents and still returns true.
        /// </summary>
        public bool RestoreFolderToCloud(string folderLocalPath, File destFolder, BackgroundWorker bkWorker)
        {
            if (string.IsNullOrEmpty(folderLocalPath)) return true;

            string relativePath = folderLocalPath.Substring(m_docsRootFolder.Length + 1);

            string progressMsg = "Creating folder:  " + relativePath + " ...";
            // The percentage is always 0 and only the message carries progress; ReportProgress
            // throws if the worker was not set to report progress.
            bkWorker.ReportProgress(0, progressMsg);

            string folderName = HelperUtilities.GetFolderNameFromPath(folderLocalPath);

            File returnFolder = null;
            try
            {
                if (destFolder != null)
                {
                    returnFolder = CreateFolder(folderName, destFolder.Id);
                }
                else
                {
                    returnFolder = CreateFolder(folderName, null);
                }
            }
            catch (Exception ex)
            {
                GlobalVars.ErrorLogger.Error("Failed to create folder '" + folderName + "' on Google Docs.  Error Message: " + ex.Message);
                return false;
            }

            if (returnFolder != null)
            {
                // Files are uploaded before subfolders, and the result of each item is ignored.
                foreach (string filePath in Directory.GetFiles(folderLocalPath))
                {
                    RestoreFileToCloud(filePath, returnFolder, bkWorker);
                }

                foreach (string dirPath in Directory.GetDirectories(folderLocalPath))
                {
                    RestoreFolderToCloud(dirPath, returnFolder, bkWorker);
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false when the file is missing or the upload fails. A file recorded as Document,
        /// Spreadsheet or Presentation is uploaded with conversion. If that upload fails, one plain
        /// upload is tried through RestoreFileToCloudWithoutConvert, and only if that also fails is
        /// the first error logged.
        /// </summary>
        public bool RestoreFileToCloud(string fileLocalPath, File destFolder, BackgroundWorker bkWorker)
        {
            if (!System.IO.File.Exists(fileLocalPath))
            {
                GlobalVars.ErrorLogger.Error("Restoring file '" + fileLocalPath + "' does not exist in local file system.");
                return false;
            }

            string relativePath = fileLocalPath.Substring(m_docsRootFolder.Length + 1);

            string progressMsg = "Restoring  " + relativePath + " ...";
            bkWorker.ReportProgress(0, progressMsg);
            

            Google.Apis.Drive.v2.Data.File body = new Google.Apis.Drive.v2.Data.File();

            body.Title = Path.GetFileName(fileLocalPath);
            // The MIME type comes from the file name and is sent both in the metadata and as the
            // upload's content type.
            body.MimeType = HelperUtilities.GetMimeTypeFromFileName(fileLocalPath);

            if (destFolder != null)
            {
                // With no destination, Parents stays unset and Drive puts the file in the root.
                body.Parents = new List<ParentReference>() { new ParentReference() { Id = destFolder.Id } };
            }

            bool convert = false;
            DocType docType = m_sqliteDB.GetDocsTypeOfLocalFile(fileLocalPath, m_userAccount);

            if (docType == DocType.Document || docType == DocType.Spreadsheet 
                || docType == DocType.Presentation)
            {
                convert = true;
            }
           

            using (System.IO.Stream stream = System.IO.File.OpenRead(fileLocalPath))
            {
                Google.Apis.Drive.v2.FilesResource.InsertMediaUpload request
                    = m_driveService.Files.Insert(body, stream, body.MimeType);

                request.Convert = convert;
                
                try
                {
                    // Upload reports a failure in its progress rather than throwing it.
                    Google.Apis.Upload.IUploadProgress progress = request.Upload();
                    if (progress.Status == Google.Apis.Upload.UploadStatus.Failed) throw progress.Exception;
                }

                catch (Exception ex)
                {
                    if (convert)
                    {
                        if (!RestoreFileToCloudWithoutConvert(fileLocalPath, destFolder))
                        {
                            // The logged error is the converted upload's exception; the fallback's
                            // own exception is discarded.
                            string errmsg = "     Error message:" + ex.Message;
                            if (ex.InnerException != null)
                            {
                                errmsg = errmsg + "    " + ex.InnerException.Message;
                            }

                            GlobalVars.ErrorLogger.Error("Restoring file '" + fileLocalPath + "' failed.  " + errmsg);
                            return false;
                        }
                    }
                    else
                    {
                        string errmsg = "     Error message:" + ex.Message;
                        if (ex.InnerException != null)
                        {
                            errmsg = errmsg + "    " + ex.InnerException.Message;
                        }

                        GlobalVars.ErrorLogger.Error("Restoring file '" + fileLocalPath + "' failed.  " + errmsg);
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Reads the whole file into memory and uploads it with Convert set to false, so Drive
        /// keeps it in its uploaded format. Any exception, from reading or from uploading, returns
        /// false without logging.
        /// </summary>
        public bool RestoreFileToCloudWithoutConvert(string fileLocalPath, File destFolder)
        {
           
            Google.Apis.Drive.v2.Data.File body = new Google.Apis.Drive.v2.Data.File();

            body.Title = Path.GetFileName(fileLocalPath);
            body.MimeType = HelperUtilities.GetMimeTypeFromFileName(fileLocalPath);

            if (destFolder != null)
            {
                body.Parents = new List<ParentReference>() { new ParentReference() { Id = destFolder.Id } };
            }

            try
            {
                byte[] byteArray = System.IO.File.ReadAllBytes(fileLocalPath);

                using (System.IO.MemoryStream stream = new System.IO.MemoryStream(byteArray))
                {
                    FilesResource.InsertMediaUpload uploadRequest = m_driveService.Files.Insert(body, stream, body.MimeType);

                    uploadRequest.Convert = false;

                    Google.Apis.Upload.IUploadProgress progress = uploadRequest.Upload();
                    if (progress.Status == Google.Apis.Upload.UploadStatus.Failed) throw progress.Exception;
                }

            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reuses an untrashed folder titled PelveTraRestore only if one of its parents is the Drive
        /// root. If the search itself fails, a new folder is created without further checks.
        /// </summary>
        public Google.Apis.Drive.v2.Data.File GetOrCreateRestoreRoot()
        {
            FilesResource.ListRequest request_folder = m_driveService.Files.List();
            // The query has no parent filter, so matches anywhere are returned; the loop below
            // keeps only those directly under the root.
            request_folder.Q = "mimeType='application/vnd.google-apps.folder' and trashed=false and title='PelveTraRestore'";

            Google.Apis.Drive.v2.Data.FileList folderList = null;
            try
            {
                folderList = request_folder.Execute();
            }
            catch (Exception)
            {                
                return CreateFolder("PelveTraRestore", null); 
            }

            // Only the first page of results is checked, and the first folder with a root parent
            // is returned.
            foreach (Google.Apis.Drive.v2.Data.File folder in folderList.Items)
            {
                foreach (ParentReference f in folder.Parents)
                {
                    if (f.IsRoot == true)
                    {
                        return folder;
                    }
                }
            }
            
            //if can not find the one, then create it
            return CreateFolder("PelveTraRestore", null);
        }

        /// <summary>
        /// Returns null for an empty name or a failed insert, logging the latter. A null or empty
        /// parentId leaves Parents unset, so the folder lands in the Drive root. No existing folder
        /// is checked for, so repeated calls create folders with the same name.
        /// </summary>
        public File CreateFolder(string folderName, string parentId)
        {
            if (string.IsNullOrEmpty(folderName)) return null;

            Google.Apis.Drive.v2.Data.File body = new Google.Apis.Drive.v2.Data.File();
            body.Title = folderName;
            // This MIME type is what makes Drive create a folder rather than a file.
            body.MimeType = "application/vnd.google-apps.folder";

            if (!string.IsNullOrEmpty(parentId))
            {
                body.Parents = new List<ParentReference>() { new ParentReference() { Id = parentId } };
            }

            try
            {
                Google.Apis.Drive.v2.FilesResource.InsertRequest createRequest = m_driveService.Files.Insert(body);
                Google.Apis.Drive.v2.Data.File file = createRequest.Execute();

                return file;
            }
            catch (Exception ex)
            {
                GlobalVars.ErrorLogger.Error("Folder creation failed. Folder name: " + folderName + "  Error message: " + ex.Message);

                return null;
            }
        }

    }


    /// <summary>
    /// Pairs a local backup path with a flag telling whether that path names a folder.
    /// </summary>
    public class DocsRestoreItem
    {
        public bool isFolder;
        public string localPath;
    }
       
   
}
