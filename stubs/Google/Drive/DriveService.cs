// Stand-in for Google.Apis.Drive.v2's DriveService (package Google.Apis.Drive.v2): the Drive of
// the credential's User, kept in the stand-in domain folder (STANDIN_CLOUD) as
// users/<email>/drive/<fileId>.json (metadata, with the file's change id) and <fileId>.content;
// HttpClient serves the download and export links of those files from the folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v2.Data;
using Google.Apis.Services;
using Google.Apis.Upload;
using Newtonsoft.Json.Linq;
using PelveTra.Stubs;
using File = Google.Apis.Drive.v2.Data.File;
using IOFile = System.IO.File;

namespace Google.Apis.Drive.v2
{
    public class DriveService
    {
        internal const string FolderType = "application/vnd.google-apps.folder";

        /// <summary>
        /// The form each kind of Google file is exported to.
        /// </summary>
        internal static readonly Dictionary<string, string> ExportTypes = new Dictionary<string, string>
        {
            { "application/vnd.google-apps.document", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { "application/vnd.google-apps.spreadsheet", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { "application/vnd.google-apps.presentation", "application/vnd.openxmlformats-officedocument.presentationml.presentation" },
            { "application/vnd.google-apps.drawing", "image/jpeg" },
            { "application/vnd.google-apps.script", "application/vnd.google-apps.script+json" }
        };

        private BaseClientService.Initializer m_initializer;

        public static class Scope
        {
            public const string Drive = "https://www.googleapis.com/auth/drive";
        }

        public DriveService(BaseClientService.Initializer initializer)
        {
            m_initializer = initializer;
            Changes = new ChangesResource(this);
            Files = new FilesResource(this);
            HttpClient = new HttpClient(new ContentHandler(this));
        }

        public ChangesResource Changes { get; private set; }

        public FilesResource Files { get; private set; }

        /// <summary>
        /// Gets the content behind a file's DownloadUrl or ExportLinks.
        /// </summary>
        public HttpClient HttpClient { get; private set; }

        /// <summary>
        /// users/&lt;acting user&gt;/drive, made when missing.
        /// </summary>
        internal string DriveFolder()
        {
            return StandinCloud.UserSubFolder(ServiceAccountCredential.ActingUser(m_initializer), "drive");
        }

        /// <summary>
        /// The latest change of every file, by change id. A file whose metadata has no change id
        /// (added or edited by hand) gets the next one first, in the order the files were written.
        /// </summary>
        internal List<Change> ReadChanges()
        {
            string user = ServiceAccountCredential.ActingUser(m_initializer);
            string folder = StandinCloud.UserSubFolder(user, "drive");
            List<KeyValuePair<string, JObject>> files = Directory.GetFiles(folder, "*.json")
                .OrderBy(path => IOFile.GetLastWriteTimeUtc(path))
                .Select(path => new KeyValuePair<string, JObject>(path, JObject.Parse(IOFile.ReadAllText(path))))
                .ToList();
            // The largest id ever given is kept, so a file edited by hand never gets its old id back.
            string largestPath = Path.Combine(folder, "largestChangeId");
            long largest = Math.Max(files.Max(f => (long?)f.Value["changeId"]) ?? 0,
                IOFile.Exists(largestPath) ? long.Parse(IOFile.ReadAllText(largestPath)) : 0);
            foreach (KeyValuePair<string, JObject> file in files.Where(f => f.Value["changeId"] == null))
            {
                file.Value["changeId"] = ++largest;
                IOFile.WriteAllText(file.Key, file.Value.ToString());
            }
            IOFile.WriteAllText(largestPath, largest.ToString());

            return files.Select(f => new Change
            {
                Id = (long)f.Value["changeId"],
                FileId = Path.GetFileNameWithoutExtension(f.Key),
                Deleted = false,
                File = ToFile(Path.GetFileNameWithoutExtension(f.Key), f.Value, user)
            }).OrderBy(c => c.Id).ToList();
        }

        /// <summary>
        /// One of the user's files; one the user doesn't hold is not found.
        /// </summary>
        internal File GetFile(string fileId)
        {
            string user = ServiceAccountCredential.ActingUser(m_initializer);
            string path = Path.Combine(StandinCloud.UserSubFolder(user, "drive"), fileId + ".json");
            if (!IOFile.Exists(path))
            {
                throw new GoogleApiException("drive", "File not found: " + fileId + " [404]") { HttpStatusCode = HttpStatusCode.NotFound };
            }
            return ToFile(fileId, JObject.Parse(IOFile.ReadAllText(path)), user);
        }

        /// <summary>
        /// A new file of the user's with the next change id, in the given parent folders (the
        /// root when none); content is null for a folder.
        /// </summary>
        internal File InsertFile(File body, string mimeType, byte[] content)
        {
            List<string> parents = (body.Parents ?? new List<ParentReference>()).Select(p => p.Id).ToList();
            if (parents.Count == 0)
            {
                parents.Add("root");
            }
            foreach (string parent in parents.Where(p => p != "root"))
            {
                if (GetFile(parent).MimeType != FolderType)
                {
                    throw new GoogleApiException("drive", "The parent is not a folder: " + parent + " [400]") { HttpStatusCode = HttpStatusCode.BadRequest };
                }
            }

            JObject json = new JObject
            {
                ["title"] = body.Title,
                ["mimeType"] = mimeType,
                ["parents"] = new JArray(parents),
                ["owners"] = new JArray(ServiceAccountCredential.ActingUser(m_initializer)),
                ["shared"] = false
            };
            string id = Guid.NewGuid().ToString("N");
            string folder = DriveFolder();
            if (content != null)
            {
                IOFile.WriteAllBytes(Path.Combine(folder, id + ".content"), content);
            }
            IOFile.WriteAllText(Path.Combine(folder, id + ".json"), json.ToString());
            // The new file, having no change id yet, gets the next one.
            ReadChanges();
            return GetFile(id);
        }

        /// <summary>
        /// The file from its metadata: no "parents" means the root, no "owners" the user; links
        /// are made from the id.
        /// </summary>
        private static File ToFile(string fileId, JObject json, string user)
        {
            File file = new File
            {
                Id = fileId,
                Title = (string)json["title"],
                MimeType = (string)json["mimeType"],
                Parents = (json["parents"] ?? new JArray("root")).Select(p => new ParentReference { Id = (string)p, IsRoot = (string)p == "root" }).ToList(),
                Owners = (json["owners"] ?? new JArray(user)).Select(o => new User { EmailAddress = (string)o }).ToList(),
                Shared = (bool?)json["shared"] ?? false,
                SelfLink = "https://www.googleapis.com/drive/v2/files/" + fileId
            };

            string exportType;
            if (ExportTypes.TryGetValue(file.MimeType, out exportType))
            {
                file.ExportLinks = new Dictionary<string, string> { { exportType, file.SelfLink + "/export?mimeType=" + Uri.EscapeDataString(exportType) } };
            }
            else if (file.MimeType != FolderType)
            {
                file.DownloadUrl = file.SelfLink + "?alt=media";
            }
            return file;
        }

        /// <summary>
        /// Answers a file's DownloadUrl or export link with the file's stored content; any other
        /// link is refused, and a file without content is not found.
        /// </summary>
        private class ContentHandler : HttpMessageHandler
        {
            private DriveService m_service;

            public ContentHandler(DriveService service)
            {
                m_service = service;
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.NotFound) { RequestMessage = request };
                string[] segments = request.RequestUri.AbsolutePath.Split('/');
                string fileId = segments.Length > 4 && segments[3] == "files" ? segments[4] : "";
                string contentPath = Path.Combine(m_service.DriveFolder(), fileId + ".content");
                if (fileId != "" && IOFile.Exists(contentPath))
                {
                    File file = m_service.GetFile(fileId);
                    List<string> links = (file.ExportLinks ?? new Dictionary<string, string>()).Values.Concat(new[] { file.DownloadUrl }).ToList();
                    response.StatusCode = HttpStatusCode.Forbidden;
                    if (links.Any(link => link != null && new Uri(link) == request.RequestUri))
                    {
                        response.StatusCode = HttpStatusCode.OK;
                        response.Content = new ByteArrayContent(IOFile.ReadAllBytes(contentPath));
                    }
                }
                return Task.FromResult(response);
            }
        }
    }

    public class ChangesResource
    {
        private DriveService m_service;

        internal ChangesResource(DriveService service)
        {
            m_service = service;
        }

        public ListRequest List()
        {
            return new ListRequest(m_service);
        }

        /// <summary>
        /// The latest change of each file from StartChangeId on (all when unset), MaxResults (100
        /// when unset) a page; NextPageToken is the change id the next page starts at. Without
        /// IncludeSubscribed, files outside the user's folders (shared with the user) are left out.
        /// Nothing is deleted on the stand-in, so IncludeDeleted changes nothing; Fields is not
        /// applied.
        /// </summary>
        public class ListRequest
        {
            private DriveService m_service;

            internal ListRequest(DriveService service)
            {
                m_service = service;
            }

            public long? StartChangeId { get; set; }

            public bool? IncludeDeleted { get; set; }

            public bool? IncludeSubscribed { get; set; }

            public int? MaxResults { get; set; }

            public string Fields { get; set; }

            public ChangeList Execute()
            {
                List<Change> all = m_service.ReadChanges();
                List<Change> items = all.Where(c => (StartChangeId == null || c.Id >= StartChangeId)
                    && (IncludeSubscribed != false || c.File.Parents.Count > 0)).ToList();
                int size = MaxResults ?? 100;
                return new ChangeList
                {
                    Items = items.Take(size).ToList(),
                    LargestChangeId = all.Select(c => c.Id).LastOrDefault() ?? 0,
                    NextPageToken = items.Count > size ? items[size].Id.ToString() : null
                };
            }
        }
    }

    public class FilesResource
    {
        private DriveService m_service;

        internal FilesResource(DriveService service)
        {
            m_service = service;
        }

        public GetRequest Get(string fileId)
        {
            return new GetRequest(m_service, fileId);
        }

        public ListRequest List()
        {
            return new ListRequest(m_service);
        }

        public InsertRequest Insert(File body)
        {
            return new InsertRequest(m_service, body);
        }

        public InsertMediaUpload Insert(File body, Stream stream, string contentType)
        {
            return new InsertMediaUpload(m_service, body, stream, contentType);
        }

        public class GetRequest
        {
            private DriveService m_service;
            private string m_fileId;

            internal GetRequest(DriveService service, string fileId)
            {
                m_service = service;
                m_fileId = fileId;
            }

            public File Execute()
            {
                return m_service.GetFile(m_fileId);
            }
        }

        /// <summary>
        /// The user's files matching Q, clauses joined by " and ": mimeType='…', title='…',
        /// trashed=false (nothing is in the trash on the stand-in).
        /// </summary>
        public class ListRequest
        {
            private DriveService m_service;

            internal ListRequest(DriveService service)
            {
                m_service = service;
            }

            public string Q { get; set; }

            public FileList Execute()
            {
                IEnumerable<File> files = m_service.ReadChanges().Select(c => c.File);
                foreach (string clause in (Q ?? "").Split(new[] { " and " }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = clause.Split(new[] { '=' }, 2);
                    string value = parts.Length == 2 ? parts[1].Trim().Trim('\'') : null;
                    switch (parts[0].Trim())
                    {
                        case "mimeType": files = files.Where(f => f.MimeType == value).ToList(); break;
                        case "title": files = files.Where(f => f.Title == value).ToList(); break;
                        case "trashed": files = files.Where(f => value == "false").ToList(); break;
                        default: throw new GoogleApiException("drive", "Invalid query: " + clause + " [400]") { HttpStatusCode = HttpStatusCode.BadRequest };
                    }
                }
                return new FileList { Items = files.ToList() };
            }
        }

        /// <summary>
        /// Makes a file without content, e.g. a folder.
        /// </summary>
        public class InsertRequest
        {
            private DriveService m_service;
            private File m_body;

            internal InsertRequest(DriveService service, File body)
            {
                m_service = service;
                m_body = body;
            }

            public File Execute()
            {
                return m_service.InsertFile(m_body, m_body.MimeType, null);
            }
        }

        /// <summary>
        /// Uploads the stream as a new file. With Convert, a Word, Excel or PowerPoint file
        /// becomes a Google document, spreadsheet or presentation. As Google's, Upload reports a
        /// failure in its progress rather than throwing.
        /// </summary>
        public class InsertMediaUpload
        {
            private DriveService m_service;
            private File m_body;
            private Stream m_stream;
            private string m_contentType;

            internal InsertMediaUpload(DriveService service, File body, Stream stream, string contentType)
            {
                m_service = service;
                m_body = body;
                m_stream = stream;
                m_contentType = contentType;
            }

            public bool? Convert { get; set; }

            /// <summary>
            /// The file made; null until an upload completes.
            /// </summary>
            public File ResponseBody { get; private set; }

            public IUploadProgress Upload()
            {
                try
                {
                    MemoryStream content = new MemoryStream();
                    m_stream.CopyTo(content);
                    string mimeType = m_body.MimeType ?? m_contentType;
                    string googleType = DriveService.ExportTypes.Where(p => p.Key.EndsWith("document") || p.Key.EndsWith("spreadsheet") || p.Key.EndsWith("presentation"))
                        .FirstOrDefault(p => p.Value == mimeType).Key;
                    if (Convert == true && googleType != null)
                    {
                        mimeType = googleType;
                    }
                    ResponseBody = m_service.InsertFile(m_body, mimeType, content.ToArray());
                    return new Progress { Status = UploadStatus.Completed, BytesSent = content.Length };
                }
                catch (Exception ex)
                {
                    return new Progress { Status = UploadStatus.Failed, Exception = ex };
                }
            }

            private class Progress : IUploadProgress
            {
                public UploadStatus Status { get; set; }

                public long BytesSent { get; set; }

                public Exception Exception { get; set; }
            }
        }
    }
}
