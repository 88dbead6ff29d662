/*
 * Gives each test a fresh temporary domain: a cloud folder holding users and an empty org-unit
 * list, a backup folder, an environment variable naming the cloud folder, and GlobalVars pointing
 * at all of them. The environment variable and GlobalVars are process-wide, which is why the
 * assembly-level attribute turns off parallel test runs: two instances alive at once would
 * overwrite each other's settings. AddUser and AddOrgUnit write the JSON files that the cloud
 * folder is read from. Dispose clears the variable and deletes both folders. The key file is made
 * at most once per process and shared by every instance.
 */
using System;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelveTra.Tests
{
    /// <summary>
    /// A stand-in domain in a temp folder (STANDIN_CLOUD), a temp backup folder, a service
    /// account key, and the GlobalVars that point at them.
    /// </summary>
    public sealed class TestDomain : IDisposable
    {
        private static string s_p12FilePath;

        public string Root { get; }
        public string BackupPath { get; }

        public TestDomain()
        {
            // A GUID in N format (no dashes) gives each instance a folder of its own under the
            // temp path.
            string baseFolder = Path.Combine(Path.GetTempPath(), "pelvetra-test-" + Guid.NewGuid().ToString("N"));
            Root = Path.Combine(baseFolder, "cloud");
            BackupPath = Path.Combine(baseFolder, "backup");
            Directory.CreateDirectory(Path.Combine(Root, "users"));
            Directory.CreateDirectory(BackupPath);
            // The org-unit file starts as an empty JSON array so AddOrgUnit can deserialize it
            // into a list.
            File.WriteAllText(Path.Combine(Root, "orgunits.json"), "[]");
            Environment.SetEnvironmentVariable("STANDIN_CLOUD", Root);

            GlobalVars.BackupPath = BackupPath;
            GlobalVars.P12FilePath = P12FilePath;
            GlobalVars.ServiceAccountEmail = "backup@example-project.iam.gserviceaccount.com";
            GlobalVars.AppsDomain = "example.com";
            GlobalVars.AdminAccount = "admin@example.com";
            // These are reset because an earlier test may have changed them.
            GlobalVars.AdditionalDomains = null;
            GlobalVars.ShouldStop = false;
            // The admin is added first, so it takes id "u0".
            AddUser(GlobalVars.AdminAccount, "Admin");
        }

        /// <summary>
        /// A .p12 key made once a run with openssl, password "notasecret".
        /// </summary>
        public static string P12FilePath
        {
            get
            {
                if (s_p12FilePath == null)
                {
                    // The folder is named by process id, so one run shares a key and separate runs
                    // do not collide.
                    string folder = Path.Combine(Path.GetTempPath(), "pelvetra-test-key-" + Process.GetCurrentProcess().Id);
                    Directory.CreateDirectory(folder);
                    // openssl first makes a self-signed certificate and key, then packs them into
                    // a .p12 file.
                    Run(folder, "req -x509 -newkey rsa:2048 -nodes -keyout k.pem -out c.pem -subj /CN=sa -days 3650");
                    Run(folder, "pkcs12 -export -legacy -in c.pem -inkey k.pem -out key.p12 -passout pass:notasecret");
                    s_p12FilePath = Path.Combine(folder, "key.p12");
                }
                return s_p12FilePath;
            }
        }

        public string UserFolder(string account)
        {
            // The folder is named by the lower-cased account, so accounts differing only in case
            // share a folder.
            return Path.Combine(Path.Combine(Root, "users"), account.ToLowerInvariant());
        }

        public UserProfile AddUser(string account, string fullName = null, string orgUnitPath = "/", bool suspended = false)
        {
            // The id is "u" plus the number of user folders so far: the admin gets u0 and the next
            // user u1.
            string id = "u" + Directory.GetDirectories(Path.Combine(Root, "users")).Length;
            Directory.CreateDirectory(UserFolder(account));
            File.WriteAllText(Path.Combine(UserFolder(account), "user.json"), JsonConvert.SerializeObject(new
            {
                id,
                primaryEmail = account,
                name = new { fullName = fullName ?? account },
                orgUnitPath,
                suspended
            }));
            // The returned profile mirrors the JSON just written. Domain is the text after the
            // first '@'; with no '@', IndexOf gives −1 and the whole account is taken.
            return new UserProfile
            {
                UId = id,
                Account = account,
                Name = fullName ?? account,
                Domain = account.Substring(account.IndexOf('@') + 1),
                OrgUnitPath = orgUnitPath,
                BackupStatus = UserBackupStatus.Active,
                CloudStatus = suspended ? UserCloudStatus.Suspended : UserCloudStatus.Normal
            };
        }

        public void AddOrgUnit(string name, string parentPath)
        {
            string file = Path.Combine(Root, "orgunits.json");
            var orgUnits = JsonConvert.DeserializeObject<System.Collections.Generic.List<object>>(File.ReadAllText(file));
            // Trimming the parent's trailing slash avoids a double slash: parent "/" with name
            // "Sales" gives "/Sales", and parent "/Sales" with "Eng" gives "/Sales/Eng".
            orgUnits.Add(new { name, orgUnitPath = parentPath.TrimEnd('/') + "/" + name, parentOrgUnitPath = parentPath });
            File.WriteAllText(file, JsonConvert.SerializeObject(orgUnits));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("STANDIN_CLOUD", null);
            GlobalVars.ShouldStop = false;
            try
            {
                // Deleting the parent of Root removes both the cloud and backup folders. An
                // IOException is swallowed, so files still held open do not fail the test. The key
                // folder lies outside and stays.
                Directory.Delete(Path.GetDirectoryName(Root), true);
            }
            catch (IOException)
            {
            }
        }

        private static void Run(string folder, string arguments)
        {
            ProcessStartInfo psi = new ProcessStartInfo("openssl", arguments)
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardError = true
            };
            using (Process process = Process.Start(psi))
            {
                // Standard error is read to its end before WaitForExit, so the child never blocks
                // writing to a full pipe.
                process.StandardError.ReadToEnd();
                process.WaitForExit();
            }
        }
    }
}
