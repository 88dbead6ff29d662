// Stand-in for Mail.dll's IMAP client (Limilabs.Client.IMAP: Imap, FolderInfo, FolderStatus)
// talking to Gmail: the signed-in user's IMAP folders are the folders under
// users/<user>/mail/ of the stand-in domain (STANDIN_CLOUD), each message a <uid>.eml file, and
// each folder's UIDVALIDITY and next UID kept in its folder.json; see stubs/README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Limilabs.Mail;
using Newtonsoft.Json.Linq;
using PelveTra.Stubs;

namespace Limilabs.Client.IMAP
{
    /// <summary>
    /// An IMAP folder: Name its full name, such as "[Gmail]/Sent Mail", ShortName its last part.
    /// </summary>
    public class FolderInfo
    {
        internal FolderInfo(string name)
        {
            Name = name;
            ShortName = name.Substring(name.LastIndexOf('/') + 1);
        }

        public string Name { get; private set; }

        public string ShortName { get; private set; }
    }

    /// <summary>
    /// What selecting a folder tells of it.
    /// </summary>
    public class FolderStatus
    {
        public long? UIDValidity { get; internal set; }
    }

    /// <summary>
    /// A connection to the stand-in's Gmail; every call but ConnectSSL and LoginOAUTH2 needs the
    /// sign-in first.
    /// </summary>
    public class Imap : IDisposable
    {
        private bool m_connected;
        private string m_mailRoot;
        private string m_selectedFolder;

        public void ConnectSSL(string host)
        {
            m_connected = true;
        }

        /// <summary>
        /// Signs in as user with an access token that acts as that user.
        /// </summary>
        public void LoginOAUTH2(string user, string accessToken)
        {
            if (!m_connected)
            {
                throw new InvalidOperationException("Not connected.");
            }
            if (!string.Equals(StandinCloud.UserOfToken(accessToken), user, StringComparison.OrdinalIgnoreCase))
            {
                throw new UnauthorizedAccessException("Invalid credentials: the token is not " + user + "'s.");
            }
            m_mailRoot = StandinCloud.UserSubFolder(user, "mail");
        }

        /// <summary>
        /// Every folder, parents such as "[Gmail]" included.
        /// </summary>
        public List<FolderInfo> GetFolders()
        {
            return Directory.GetDirectories(MailRoot, "*", SearchOption.AllDirectories)
                .Select(f => new FolderInfo(f.Substring(MailRoot.Length + 1).Replace(Path.DirectorySeparatorChar, '/')))
                .ToList();
        }

        public void CreateFolder(string name)
        {
            Directory.CreateDirectory(FolderPath(name));
        }

        /// <summary>
        /// Makes name the folder later calls work on; throws for a folder that doesn't exist.
        /// </summary>
        public FolderStatus Select(string name)
        {
            string folder = FolderPath(name);
            if (!Directory.Exists(folder))
            {
                throw new InvalidOperationException("Unknown folder: " + name);
            }
            m_selectedFolder = folder;
            return new FolderStatus { UIDValidity = (long)ReadState(folder)["uidValidity"] };
        }

        /// <summary>
        /// Stores the mail in the selected folder under the folder's next UID and returns that UID.
        /// </summary>
        public long? UploadMessage(IMail mail)
        {
            return Append(SelectedFolder, mail.Render());
        }

        /// <summary>
        /// The UIDs of the selected folder's messages, in ascending order.
        /// </summary>
        public List<long> GetAll()
        {
            return Directory.GetFiles(SelectedFolder, "*.eml")
                .Select(f => long.Parse(Path.GetFileNameWithoutExtension(f)))
                .OrderBy(uid => uid)
                .ToList();
        }

        /// <summary>
        /// The message of the selected folder with this UID, as eml.
        /// </summary>
        public byte[] GetMessageByUID(long uid)
        {
            return File.ReadAllBytes(Path.Combine(SelectedFolder, uid + ".eml"));
        }

        /// <summary>
        /// Handles Gmail's "UID Store &lt;uid&gt; +X-GM-LABELS (&lt;label&gt;)": as in Gmail, a label is
        /// a folder, so the message is copied into the folder of that name, made when missing.
        /// </summary>
        public void SendCommand(string command)
        {
            Match match = Regex.Match(command, @"^UID STORE (\d+) \+X-GM-LABELS \((.+)\)$", RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                throw new NotSupportedException("The stand-in doesn't handle: " + command);
            }
            byte[] eml = GetMessageByUID(long.Parse(match.Groups[1].Value));
            string label = FolderPath(match.Groups[2].Value.Trim('"'));
            Directory.CreateDirectory(label);
            Append(label, eml);
        }

        public void Dispose()
        {
            m_connected = false;
            m_mailRoot = null;
            m_selectedFolder = null;
        }

        private string MailRoot
        {
            get
            {
                if (m_mailRoot == null)
                {
                    throw new InvalidOperationException("Not logged in.");
                }
                return m_mailRoot;
            }
        }

        private string SelectedFolder
        {
            get
            {
                if (m_selectedFolder == null)
                {
                    throw new InvalidOperationException("No folder selected.");
                }
                return m_selectedFolder;
            }
        }

        private string FolderPath(string name)
        {
            return Path.Combine(MailRoot, name.Replace('/', Path.DirectorySeparatorChar));
        }

        private long Append(string folder, byte[] eml)
        {
            JObject state = ReadState(folder);
            long uid = (long)state["uidNext"];
            File.WriteAllBytes(Path.Combine(folder, uid + ".eml"), eml);
            state["uidNext"] = uid + 1;
            File.WriteAllText(Path.Combine(folder, "folder.json"), state.ToString());
            return uid;
        }

        /// <summary>
        /// folder.json; for a folder without one, it is made: UIDVALIDITY the folder's creation
        /// time in seconds, the next UID one above its highest .eml.
        /// </summary>
        private static JObject ReadState(string folder)
        {
            string file = Path.Combine(folder, "folder.json");
            if (!File.Exists(file))
            {
                long last = Directory.GetFiles(folder, "*.eml").Select(f => long.Parse(Path.GetFileNameWithoutExtension(f))).DefaultIfEmpty(0).Max();
                JObject state = new JObject
                {
                    ["uidValidity"] = (long)(Directory.GetCreationTimeUtc(folder) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds,
                    ["uidNext"] = last + 1
                };
                File.WriteAllText(file, state.ToString());
            }
            return JObject.Parse(File.ReadAllText(file));
        }
    }
}
