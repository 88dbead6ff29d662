/*
 * Builds the names that calendar backup uses: a dated folder under the user's backup root, and a
 * file-safe calendar name.
 */
using System;
using System.IO;

namespace PelveTra
{
    public class CalendarBackupUtility
    {
        public static string GetCurrentCalendarBackupFolder(UserProfile up)
        {
            string userFolderName = HelperUtilities.GetNormalizedFolderName(up.Account);

            string strUserBackupFolder = Path.Combine(GlobalVars.BackupPath, userFolderName);
            string calendarBackupFolder = Path.Combine(strUserBackupFolder, "calendar");
            // The path ends in calendar and then Backup_ followed by the local date as
            // year-month-day, giving one folder per day.
            string fullPath = Path.Combine(calendarBackupFolder, DateTime.Now.ToString("Backup_yyyy-MM-dd"));

            return fullPath;
        }

        public static String GetNormalizedCalendarName(string calendarTitle)
        {
            if (String.IsNullOrEmpty(calendarTitle))
            {
                // Null and empty titles both map to this fixed name instead of being passed to the
                // normalizer.
                return "Untitled Calendar";
            }

            return HelperUtilities.GetNormalizedFileName(calendarTitle);
        }
    }
}
