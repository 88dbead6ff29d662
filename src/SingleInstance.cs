using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace PelveTra
{
    /// <summary>
    /// Keeps one PelveTra per user. The first process locks a file in the user's
    /// LocalApplicationData\PelveTra folder and listens on a loopback port written beside it; a
    /// later process finds the file locked and calls that port to bring the first window forward.
    /// </summary>
    public static class SingleInstance
    {
        private static readonly string m_folder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PelveTra");
        private static readonly string m_portFile = Path.Combine(m_folder, "instance.port");
        private static FileStream m_lockFile;
        private static TcpListener m_listener;

        /// <summary>
        /// False while another PelveTra process of this user holds the lock.
        /// </summary>
        public static bool Start()
        {
            Directory.CreateDirectory(m_folder);
            try
            {
                m_lockFile = new FileStream(Path.Combine(m_folder, "instance.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                // Mono lets other processes open the file whatever FileShare says; the byte lock
                // holds between processes there as well.
                m_lockFile.Lock(0, 1);
            }
            catch (IOException)
            {
                if (m_lockFile != null)
                {
                    m_lockFile.Close();
                    m_lockFile = null;
                }
                return false;
            }

            m_listener = new TcpListener(IPAddress.Loopback, 0);
            m_listener.Start();
            File.WriteAllText(m_portFile, ((IPEndPoint)m_listener.LocalEndpoint).Port.ToString());
            new Thread(ListenForShowRequests) { IsBackground = true }.Start();
            return true;
        }

        /// <summary>
        /// Asks the first process to bring its window to the front. Nothing happens when it is
        /// not listening (yet or any more).
        /// </summary>
        public static void ShowFirstInstance()
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, int.Parse(File.ReadAllText(m_portFile)));
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Stops listening and releases the lock, so a later start goes through.
        /// </summary>
        public static void Stop()
        {
            m_listener.Stop();
            m_lockFile.Close();
        }

        /// <summary>
        /// Each connection brings the window opened last (the main window, or the dialog open over
        /// it) to the front. Ends when Stop closes the listener.
        /// </summary>
        private static void ListenForShowRequests()
        {
            try
            {
                while (true)
                {
                    m_listener.AcceptTcpClient().Close();
                    try
                    {
                        Form form = Application.OpenForms.Cast<Form>().Last(f => f.Visible);
                        form.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (form.WindowState == FormWindowState.Minimized)
                            {
                                form.WindowState = FormWindowState.Normal;
                            }
                            form.Activate();
                        }));
                    }
                    catch (Exception)
                    {
                        // No window is shown yet, or the forms changed while they were looked at.
                    }
                }
            }
            catch (SocketException)
            {
                // Stop closed the listener.
            }
        }
    }
}
