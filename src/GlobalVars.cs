using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace PelveTra
{
    /// <summary>
    /// Values shared by the whole program: the loaded configuration, the users to back up, the
    /// stop request and the two logs.
    /// </summary>
    public static class GlobalVars
    {
        public static string BackupPath;
        public static string P12FilePath;
        public static string ServiceAccountEmail;
        public static string AdminAccount;
        public static string AppsDomain;
        public static List<DomainInfo> AdditionalDomains;
        public static List<UserProfile> BackupUsers = new List<UserProfile>();

        /// <summary>
        /// Set by Stop; the running backup ends at its next check.
        /// </summary>
        public static volatile bool ShouldStop;

        /// <summary>
        /// LocalApplicationData\PelveTra\Logs, holding error.log and restore.log.
        /// </summary>
        public static readonly string LogFolder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"PelveTra\Logs");

        public static readonly string ErrorLogFilePath = Path.Combine(LogFolder, "error.log");

        public static readonly ILog ErrorLogger = CreateFileLogger("ErrorLogger", ErrorLogFilePath);

        public static readonly ILog RestoreLogger = CreateFileLogger("RestoreLogger", Path.Combine(LogFolder, "restore.log"));

        private static ILog CreateFileLogger(string name, string filePath)
        {
            PatternLayout layout = new PatternLayout("%date [%thread] %-5level - %message%newline");
            layout.ActivateOptions();

            FileAppender appender = new FileAppender();
            appender.File = filePath;
            appender.AppendToFile = true;
            appender.Layout = layout;
            appender.LockingModel = new FileAppender.MinimalLock();
            appender.ActivateOptions();

            Logger logger = (Logger)LogManager.GetLogger(name).Logger;
            logger.AddAppender(appender);
            logger.Level = log4net.Core.Level.All;
            logger.Additivity = false;
            logger.Repository.Configured = true;
            return LogManager.GetLogger(name);
        }
    }
}
