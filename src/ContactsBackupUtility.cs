using System.IO;

namespace PelveTra
{
    public class ContactsBackupUtility
    {
        /// <summary>
        /// A new empty file in the system's temp folder, for a feed of changes before it is merged.
        /// </summary>
        public static string GetTempFilePath()
        {
            return Path.GetTempFileName();
        }
    }
}
