/*
 * Wraps a Drive v2 client that acts as the profile's account through a service-account
 * certificate. It offers three calls for Drive backup: listing changes, downloading one file and
 * fetching a file's metadata. GetChangeEntries returns one page of the change feed with a reduced
 * field set, and that set carries the file details DownloadFile reads. DownloadFile exports native
 * document types to Office, JPEG or JSON files and downloads every other type directly. On any
 * failure it waits briefly and retries once.
 */
using Google.Apis.Drive.v2;
using Google.Apis.Services;
using System;
using System.Collections.Generic;
using System.Threading;
using Google.Apis.Drive.v2.Data;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Requests;
using File = System.IO.File;
using System.Net.Http;

namespace PelveTra
{
    public class DocsAPI
    {
        UserProfile m_userProfile;
        DriveService m_driveService;

        public DocsAPI(UserProfile up)
        {
            m_userProfile = up;
            X509Certificate2 certificate = new X509Certificate2(GlobalVars.P12FilePath, "notasecret",
            X509KeyStorageFlags.Exportable);

            // Setting User makes the credential act for the profile's account, with full Drive
            // scope.
            ServiceAccountCredential credential = new ServiceAccountCredential(
                    new ServiceAccountCredential.Initializer(GlobalVars.ServiceAccountEmail)
                    {
                        Scopes = new[] { DriveService.Scope.Drive },
                        User = m_userProfile.Account
                    }.FromCertificate(certificate));

            m_driveService = new DriveService(new BaseClientService.Initializer()
            {
                HttpClientInitializer = credential,
                ApplicationName = "PelveTra"
            });
        }

        public ChangeList GetChangeEntries(long? startChangeId, int maxResults)
        {
            // Zero and negative ids are treated as no start id, so for example 0 and null send the
            // same request, with no StartChangeId set.
            if(startChangeId != null && startChangeId <= 0)
            {
                startChangeId = null;
            }

            ChangesResource.ListRequest request = m_driveService.Changes.List();
            if(startChangeId != null)
            {
                request.StartChangeId = startChangeId;
            }

            // Changes for deleted files are not requested.
            request.IncludeDeleted = false;
            request.IncludeSubscribed = true;
            request.MaxResults = maxResults;// a number between 1 ~ 1000, if no, the api return change list is not in right order!

            //Just return back fields we care
            //https://developers.google.com/drive/v3/reference/files
            request.Fields = "selfLink,nextPageToken,nextLink,largestChangeId,items(id,fileId,selfLink,deleted,file(id,selfLink,title,mimeType,description,labels,downloadUrl,fileSize,parents,exportLinks,owners,shared))";
            // Only one page is fetched. The returned list carries nextPageToken and
            // largestChangeId for any further call.
            ChangeList list = request.Execute();

            return list;
        }

        public bool DownloadFile(Google.Apis.Drive.v2.Data.File file, string destFilePath)
        {
            string fileMimeType = file.MimeType;
            // Folders have no content to write, and false tells the caller that no file was
            // created.
            if(fileMimeType == "application/vnd.google-apps.folder")
            {
                return false;
            }

            //The file's exportLinks property contains links to download the file in multiple formats.
            string exportLink = null;
            // Native document types are exported through ExportLinks in a fixed format for each
            // type. Any other type uses its DownloadUrl.
            switch(fileMimeType)
            {
                case "application/vnd.google-apps.document":
                    exportLink = file.ExportLinks["application/vnd.openxmlformats-officedocument.wordprocessingml.document"];
                    break;
                case "application/vnd.google-apps.spreadsheet":
                    exportLink = file.ExportLinks["application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"];
                    break;
                case "application/vnd.google-apps.presentation":
                    exportLink = file.ExportLinks["application/vnd.openxmlformats-officedocument.presentationml.presentation"];
                    break;
                case "application/vnd.google-apps.drawing":
                    exportLink = file.ExportLinks["image/jpeg"];
                    break;
                case "application/vnd.google-apps.script":
                    // code file
                    exportLink = file.ExportLinks["application/vnd.google-apps.script+json"];
                    break;
                default:
                    exportLink = file.DownloadUrl;
                    break;
            }

            try
            {
                // The service's HttpClient sends the request with the account's credential.
                // .Result blocks until the stream arrives, and a failure surfaces as an exception
                // that the catch below handles.
                var stream = m_driveService.HttpClient.GetStreamAsync(exportLink);

                using (Stream result = stream.Result)
                using (FileStream fileStream = System.IO.File.Create(destFilePath))
                {
                    result.CopyTo(fileStream);
                }
            }
            catch (Exception)
            {
                //Maybe it's a google error:
                // Google.Apis.Requests.RequestError
                //Error forbidden
                //[unauthorized] [insufficientFilePermissions]: The user does not have sufficient permissions for this file.[forbidden]

                int jitter = new Random().Next(1, 1000);
                // Example: a jitter of 437 gives a pause of 8437 ms. The pause always falls
                // between 8001 and 8999 ms.
                Thread.Sleep(8000 + jitter);

                // The retry fetches the raw content instead of an export: DownloadUrl if it is
                // set, otherwise the file's self link with alt=media.
                if (String.IsNullOrEmpty(file.DownloadUrl))
                {
                    exportLink = file.SelfLink + "?alt=media";
                }
                else
                {
                    exportLink = file.DownloadUrl;
                }

                // No catch surrounds the retry, so a second failure propagates to the caller.
                var stream = m_driveService.HttpClient.GetStreamAsync(exportLink);

                using (Stream result = stream.Result)
                using (FileStream fileStream = System.IO.File.Create(destFilePath))
                {
                    result.CopyTo(fileStream);
                }
            }

            // true means the destination file was written, by the first attempt or by the retry.
            return true;
        }

        public Google.Apis.Drive.v2.Data.File GetFileResource(string fileId)
        {
            if (String.IsNullOrEmpty(fileId))
            {
                return null;
            }

            try
            {
                FilesResource.GetRequest request = m_driveService.Files.Get(fileId);
                Google.Apis.Drive.v2.Data.File file = request.Execute();
                return file;
            }
            catch (Exception)
            {
            }

            // Any exception from the request also yields null, the same result as an empty id.
            return null;
        }
    }
}
