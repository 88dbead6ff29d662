using System;
using System.IO;
using System.IO.Compression;
using System.Net;

namespace PelveTra
{
    /// <summary>
    /// Talks to the update server named by the UpdateServerUrl setting: an http:// or file://
    /// folder holding version.txt (the newest version's number) and PelveTra-&lt;version&gt;.zip
    /// (that version's program files).
    /// </summary>
    public class AutoUpdater
    {
        private readonly string m_serverUrl = Properties.Settings.Default.UpdateServerUrl.TrimEnd('/') + "/";

        /// <summary>
        /// The newest version's number, or an empty string when the server can't be read.
        /// </summary>
        public string GetNewVersionForUpdate()
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    return client.DownloadString(m_serverUrl + "version.txt").Trim();
                }
            }
            catch (Exception ex)
            {
                GlobalVars.ErrorLogger.Error("Checking for updates failed: " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Downloads the newest version's zip and unpacks it over the program's folder; true when
        /// it did.
        /// </summary>
        public bool DoUpdate()
        {
            string version = GetNewVersionForUpdate();
            if (version == string.Empty)
            {
                return false;
            }

            try
            {
                using (WebClient client = new WebClient())
                using (ZipArchive zip = new ZipArchive(new MemoryStream(client.DownloadData(m_serverUrl + "PelveTra-" + version + ".zip"))))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, entry.FullName);
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        if (entry.Name == string.Empty)
                        {
                            continue;   // a folder
                        }
                        // Windows lets the running program's files be renamed but not overwritten.
                        if (File.Exists(path))
                        {
                            File.Delete(path + ".old");
                            File.Move(path, path + ".old");
                        }
                        entry.ExtractToFile(path);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                GlobalVars.ErrorLogger.Error("Update failed: " + ex.Message);
                return false;
            }
        }
    }
}
