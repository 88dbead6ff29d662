/*
 * Tests the updater window against a fake update server, which is either a temporary folder
 * reached by a file URI or an address nothing listens on. Each test runs through WithUpdaterForm.
 * It points the UpdateServerUrl setting at the server, shows the form, hands the form and its
 * status label to the test body, and restores the setting afterwards. WaitForStatus pumps window
 * messages until the label text starts with the expected words or 30 seconds pass. The upgrade
 * test lays out version.txt and a versioned zip on the server, then checks that the zipped file
 * reaches the program folder.
 */
using System;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PelveTra.Tests
{
    public class UpdaterTests
    {
        /// <summary>
        /// Application.ProductVersion as UpdaterForm reads it: in the test host Mono takes it from
        /// the calling assembly, PelveTra.exe.
        /// </summary>
        private static readonly string ProgramVersion = typeof(UpdaterForm).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;

        [Fact]
        public void HigherVersionIsOfferedAndUpdateUnpacksItIntoTheProgramFolder()
        {
            string version = ProgramVersion + ".1";
            // A random folder name under the temp path keeps separate runs from sharing one server
            // folder.
            string server = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // Unpacked into the program folder (the test's output folder): a file of its own.
            string unpacked = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "updater-test.txt");
            try
            {
                string content = Path.Combine(server, "content");
                Directory.CreateDirectory(content);
                File.WriteAllText(Path.Combine(content, "updater-test.txt"), version);
                File.WriteAllText(Path.Combine(server, "version.txt"), version);
                // The archive name is built from the version ("PelveTra-1.2.3.1.zip"), so
                // version.txt and the zip name must agree for the form to find it.
                ZipFile.CreateFromDirectory(content, Path.Combine(server, "PelveTra-" + version + ".zip"));

                WithUpdaterForm(new Uri(server).AbsoluteUri, (form, status) =>
                {
                    WaitForStatus(status, "Version " + version + " is available");
                    ((Button)form.Controls.Find("updateBtn", true)[0]).PerformClick();
                    // Status text is checked only by its start, so anything following these words
                    // does not matter.
                    WaitForStatus(status, "Upgrade finished.");
                });
                // The file in the program folder must now hold the text written into the zip at
                // the top of the test.
                Assert.Equal(version, File.ReadAllText(unpacked));
            }
            finally
            {
                File.Delete(unpacked);
                // File.Delete does not throw for a missing file, so these run whether or not the
                // update left each file behind.
                File.Delete(unpacked + ".old");
                Directory.Delete(server, true);
            }
        }

        [Fact]
        public void SameVersionMeansNoUpdates()
        {
            string server = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                Directory.CreateDirectory(server);
                File.WriteAllText(Path.Combine(server, "version.txt"), ProgramVersion);
                // version.txt equal to the program's own version is expected to offer nothing.
                WithUpdaterForm(new Uri(server).AbsoluteUri, (form, status) => WaitForStatus(status, "No updates available."));
            }
            finally
            {
                Directory.Delete(server, true);
            }
        }

        [Fact]
        public void UnreachableServerMeansNoUpdates()
        {
            // Port 1 on localhost refuses the connection, and the expected outcome is the same
            // status as when the versions match.
            WithUpdaterForm("http://localhost:1/update/", (form, status) => WaitForStatus(status, "No updates available."));
        }

        /// <summary>
        /// Shows an UpdaterForm, which starts checking at once, with the update server setting on
        /// the address; the setting is put back afterwards.
        /// </summary>
        private static void WithUpdaterForm(string serverUrl, Action<UpdaterForm, Control> test)
        {
            // The settings object is reached by reflection through its static Default property, so
            // its UpdateServerUrl value can be swapped.
            var settings = (ApplicationSettingsBase)typeof(UpdaterForm).Assembly.GetType("PelveTra.Properties.Settings").GetProperty("Default").GetValue(null);
            object saved = settings["UpdateServerUrl"];
            settings["UpdateServerUrl"] = serverUrl;
            try
            {
                // Work the form posts through this context runs on this thread when WaitForStatus
                // calls Application.DoEvents.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                using (var form = new UpdaterForm())
                {
                    form.Show();
                    // Find searches child controls too, and takes the first control named
                    // statusLabel.
                    test(form, form.Controls.Find("statusLabel", true)[0]);
                }
            }
            finally
            {
                // Restored in finally, so a failing test leaves no stray server address for later
                // tests.
                settings["UpdateServerUrl"] = saved;
            }
        }

        private static void WaitForStatus(Control status, string start)
        {
            // The loop ends on a match or at the deadline, and the assert afterwards reports the
            // last text on a timeout.
            DateTime deadline = DateTime.Now.AddSeconds(30);
            while (!status.Text.StartsWith(start) && DateTime.Now < deadline)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.StartsWith(start, status.Text);
        }
    }
}
