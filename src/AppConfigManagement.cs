/*
 * Keeps the program's settings as one indented JSON object in config.json, inside a machine-wide
 * data folder. Each read goes through LoadConfig, which reads and parses the file again every
 * time, so each getter sees the latest save. Callers change settings by loading the whole object,
 * setting some fields and saving it back, so fields they leave alone are kept.
 * LoadConfigToGlobalVars copies the saved fields into GlobalVars in one pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace PelveTra
{
    /// <summary>
    /// Reads and writes the configuration, ConfigJsonStruct as JSON, in
    /// CommonApplicationData\PelveTra\config.json.
    /// </summary>
    public static class AppConfigManagement
    {
        /// <summary>
        /// CommonApplicationData\PelveTra, made when missing; users.sdb lives here too.
        /// </summary>
        public static string ConfigFolder
        {
            get
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PelveTra");
                // CreateDirectory does nothing when the folder already exists, so each use of this
                // property makes sure the folder is there before a file in it is read or written.
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        private static string ConfigFilePath
        {
            get { return Path.Combine(ConfigFolder, "config.json"); }
        }

        /// <summary>
        /// The saved configuration, or an empty one when none is saved.
        /// </summary>
        public static ConfigJsonStruct LoadConfig()
        {
            ConfigJsonStruct config = null;
            if (File.Exists(ConfigFilePath))
            {
                config = JsonConvert.DeserializeObject<ConfigJsonStruct>(File.ReadAllText(ConfigFilePath));
            }
            // A file holding only JSON null deserializes to null, so the fallback also covers that
            // case.
            return config ?? new ConfigJsonStruct();
        }

        /// <summary>
        /// Saves the configuration, with the backup path as a full path without a trailing
        /// separator.
        /// </summary>
        public static void SaveConfig(ConfigJsonStruct config)
        {
            if (!string.IsNullOrEmpty(config.backupPath))
            {
                // The caller's object is changed too; for example, "D:\Backups\" becomes
                // "D:\Backups", and a relative path is resolved against the current directory.
                config.backupPath = Path.GetFullPath(config.backupPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }
            File.WriteAllText(ConfigFilePath, JsonConvert.SerializeObject(config, Formatting.Indented));
        }

        public static void LoadConfigToGlobalVars()
        {
            ConfigJsonStruct config = LoadConfig();
            GlobalVars.AppsDomain = config.domainName;
            GlobalVars.AdminAccount = config.adminAccount;
            GlobalVars.ServiceAccountEmail = config.serviceAccountEmail;
            GlobalVars.P12FilePath = config.p12FilePath;
            GlobalVars.BackupPath = config.backupPath;
            // After this call, GlobalVars.AdditionalDomains is never null.
            GlobalVars.AdditionalDomains = config.additionalDomains ?? new List<DomainInfo>();
        }

        /// <summary>
        /// Each of these getters reads the file again, so several calls in a row mean several reads
        /// and parses.
        /// </summary>
        public static string GetDomainName()
        {
            return LoadConfig().domainName;
        }

        public static string GetAdminAccount()
        {
            return LoadConfig().adminAccount;
        }

        public static string GetServiceAccountClientID()
        {
            return LoadConfig().serviceAccountClientID;
        }

        public static string GetServiceAccountEmail()
        {
            return LoadConfig().serviceAccountEmail;
        }

        public static string GetBackupPath()
        {
            return LoadConfig().backupPath;
        }

        public static int shouldBackupGmailAllMailFolder()
        {
            // The Gmail folder flags come back as the stored 0 or 1 that BackupConfiguration
            // writes; only the shared files flag is turned into a bool.
            return LoadConfig().backupAllMail;
        }

        public static int shouldBackupGmailSpamFolder()
        {
            return LoadConfig().backupSpamMail;
        }

        public static int shouldBackupGmailTrashFolder()
        {
            return LoadConfig().backupTrashMail;
        }

        public static bool shouldBackupSharedFiles()
        {
            // Any stored value other than 1 counts as false.
            return LoadConfig().backupSharedFiles == 1;
        }
    }
}
