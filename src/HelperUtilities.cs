using System;
using System.IO;
using Microsoft.Win32;

namespace PelveTra
{
    /// <summary>
    /// Small helpers for names, sizes, MIME types and the registration check.
    /// </summary>
    public static class HelperUtilities
    {
        private static readonly char[] s_invalidNameChars = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };

        /// <summary>
        /// The name with every character a file name can't hold replaced by '_'.
        /// </summary>
        public static string GetNormalizedFileName(string name)
        {
            char[] chars = name.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (chars[i] < ' ' || Array.IndexOf(s_invalidNameChars, chars[i]) >= 0)
                {
                    chars[i] = '_';
                }
            }
            return new string(chars);
        }

        /// <summary>
        /// As GetNormalizedFileName, without the trailing dots and spaces a folder name can't end
        /// with.
        /// </summary>
        public static string GetNormalizedFolderName(string name)
        {
            return GetNormalizedFileName(name).TrimEnd('.', ' ');
        }

        /// <summary>
        /// A size as whole kilobytes, rounded up, e.g. "12 KB".
        /// </summary>
        public static string GetFileKBSize(long bytes)
        {
            return string.Format("{0:N0} KB", (bytes + 1023) / 1024);
        }

        /// <summary>
        /// The last folder of a path, with either separator.
        /// </summary>
        public static string GetFolderNameFromPath(string folderPath)
        {
            string path = folderPath.TrimEnd('\\', '/');
            return path.Substring(path.LastIndexOfAny(new[] { '\\', '/' }) + 1);
        }

        /// <summary>
        /// The MIME type of a file from its extension; application/octet-stream for others.
        /// </summary>
        public static string GetMimeTypeFromFileName(string fileName)
        {
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".docx": return "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
                case ".xlsx": return "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                case ".pptx": return "application/vnd.openxmlformats-officedocument.presentationml.presentation";
                case ".doc": return "application/msword";
                case ".xls": return "application/vnd.ms-excel";
                case ".ppt": return "application/vnd.ms-powerpoint";
                case ".pdf": return "application/pdf";
                case ".txt": return "text/plain";
                case ".csv": return "text/csv";
                case ".html":
                case ".htm": return "text/html";
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".png": return "image/png";
                case ".gif": return "image/gif";
                case ".zip": return "application/zip";
                case ".json": return "application/json";
                default: return "application/octet-stream";
            }
        }

        /// <summary>
        /// True when HKCU\Software\PelveTra holds the InstKey value that LicenseForm writes on
        /// activation.
        /// </summary>
        public static bool IsSoftwareRegistered()
        {
            using (RegistryKey rkey = Registry.CurrentUser.OpenSubKey("Software\\PelveTra"))
            {
                return rkey != null && rkey.GetValue("InstKey") != null;
            }
        }
    }
}
