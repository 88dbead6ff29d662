/*
 * Stores one account's last change stamp as text in a file under that account's backup folder, so
 * the value is kept across runs. GetLastChangeStamp creates the file holding 0 if it is missing,
 * and returns 0 when the content does not parse. SaveLastChangeStamp writes only positive values.
 */
using System.IO;
using System.Text;

namespace PelveTra
{
    public class ChangeStampManagement
    {
        string m_changeStampFilePath;

        public ChangeStampManagement(string userAccount)
        {
            m_changeStampFilePath = Path.Combine(Path.Combine(GlobalVars.BackupPath, HelperUtilities.GetNormalizedFolderName(userAccount)), @"_config\changestamp");
        }

        public void CreateFileIfNotExist()
        {
            if ( !File.Exists(m_changeStampFilePath))
            {
                File.WriteAllText(m_changeStampFilePath, "0", Encoding.UTF8);
            }
        }

        public void SaveLastChangeStamp(long? changeStamp)
        {
            // Null, zero and negative stamps are ignored, so they never replace a stored positive
            // stamp.
            if (!changeStamp.HasValue || changeStamp <= 0)
            {
                return;
            }

            File.WriteAllText(m_changeStampFilePath, changeStamp.ToString(), Encoding.UTF8);
        }

        public long GetLastChangeStamp()
        {
            // File.WriteAllText does not create folders, so the _config folder must already exist
            // before the file can be created here.
            CreateFileIfNotExist();
            long changeStamp = 0;
            string changeStampString = File.ReadAllText(m_changeStampFilePath, Encoding.UTF8);
            try
            {
                changeStamp = long.Parse(changeStampString);
            }
            catch
            {
                changeStamp = 0;
            }
            return changeStamp;
        }
    }
}
