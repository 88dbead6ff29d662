namespace PelveTra
{
    /// <summary>
    /// Backup status of a user; the values are the indexes of RestoreForm's status images.
    /// </summary>
    public enum UserBackupStatus
    {
        Active = 0,
        Inactive = 1,
        Invalid = 2
    }

    /// <summary>
    /// The user's state in the directory.
    /// </summary>
    public enum UserCloudStatus
    {
        Normal = 0,
        Suspended = 1
    }

    /// <summary>
    /// Kind of a Drive entry; the real kinds are above 0, and only Document, Spreadsheet and
    /// Presentation are converted back on restore.
    /// </summary>
    public enum DocType
    {
        Invalid = 0,
        Folder = 1,
        File = 2,
        Document = 3,
        Spreadsheet = 4,
        Presentation = 5,
        Drawing = 6,
        Script = 7
    }

    /// <summary>
    /// State of a Drive entry in docs2.sdb.
    /// </summary>
    public enum DocStatus
    {
        Normal = 0
    }

    /// <summary>
    /// One row of docs2.sdb's relation table: an entry's local name under one parent.
    /// </summary>
    public class DocsRelationEntity
    {
        public string ResourceId { get; set; }
        public string ParentResourceId { get; set; }
        public string LocalName { get; set; }
    }

    /// <summary>
    /// One backed-up message as listed in the Mail restore tab.
    /// </summary>
    public class MailEntity
    {
        public int Uid { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string Subject { get; set; }
        public string Date { get; set; }
        public string Mailbox { get; set; }
        public string LocalPath { get; set; }
    }

    /// <summary>
    /// One message row the mail backup saves into mail2.sdb; RelativeFilePath is relative to the
    /// user's mail folder.
    /// </summary>
    public class MailMsgDBRecord
    {
        public long Uid { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string Subject { get; set; }
        public string Date { get; set; }
        public string Mailbox { get; set; }
        public string RelativeFilePath { get; set; }
    }
}
