using System;
using System.IO;
using System.Text;

namespace PelveTra
{
    /// <summary>
    /// Keeps the date of the last contacts backup as decimal ticks in the user's
    /// _config\contactsbackupdate file.
    /// </summary>
    public class ContactsStartDateManagement
    {
        string m_backupDateFilePath;

        public ContactsStartDateManagement(string userAccount)
        {
            m_backupDateFilePath = Path.Combine(Path.Combine(GlobalVars.BackupPath, HelperUtilities.GetNormalizedFolderName(userAccount)), @"_config\contactsbackupdate");
        }

        public void SaveLastBackupDate(long ticks)
        {
            File.WriteAllText(m_backupDateFilePath, ticks.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// DateTime.MinValue when no date is saved or the file can't be read as ticks.
        /// </summary>
        public DateTime GetLastBackupDate()
        {
            long ticks;
            if (!File.Exists(m_backupDateFilePath) || !long.TryParse(File.ReadAllText(m_backupDateFilePath, Encoding.UTF8), out ticks))
            {
                return DateTime.MinValue;
            }

            return new DateTime(ticks);
        }
    }
}
