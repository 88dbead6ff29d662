// Stand-in for the data classes of Google.Apis.Drive.v2 (package Google.Apis.Drive.v2): the
// members DocsAPI, DocsRestoreAPI and DocsBackup use. DriveService fills them from the stand-in
// domain folder (STANDIN_CLOUD).
using System.Collections.Generic;

namespace Google.Apis.Drive.v2.Data
{
    public class File
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string MimeType { get; set; }

        public IList<ParentReference> Parents { get; set; }

        public IList<User> Owners { get; set; }

        public bool? Shared { get; set; }

        /// <summary>
        /// The links to the office or image form of a Google document, spreadsheet,
        /// presentation, drawing or script, by MIME type; null for other files.
        /// </summary>
        public IDictionary<string, string> ExportLinks { get; set; }

        /// <summary>
        /// The link to the content of a file that isn't a Google file or folder.
        /// </summary>
        public string DownloadUrl { get; set; }

        public string SelfLink { get; set; }
    }

    public class ParentReference
    {
        public string Id { get; set; }

        public bool? IsRoot { get; set; }
    }

    public class User
    {
        public string EmailAddress { get; set; }
    }

    public class FileList
    {
        public IList<File> Items { get; set; }
    }

    public class ChangeList
    {
        public IList<Change> Items { get; set; }

        public long? LargestChangeId { get; set; }

        /// <summary>
        /// Null on the last page.
        /// </summary>
        public string NextPageToken { get; set; }
    }

    public class Change
    {
        public long? Id { get; set; }

        public string FileId { get; set; }

        public bool? Deleted { get; set; }

        public File File { get; set; }
    }
}
