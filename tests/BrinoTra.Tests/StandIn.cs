/*
 * Starts a python3 script from the stubs folder with a free loopback port as its first argument,
 * and waits until that port accepts connections. Tests build URLs on the port with Url, and
 * Dispose kills the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;

namespace BrinoTra.Tests
{
    /// <summary>
    /// Test helper: runs a python stand-in of stubs/ on a free port of this machine until disposed.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        public readonly int Port;
        private readonly Process process;

        /// <summary>
        /// CallerFilePath makes the stubs folder resolve two levels above this source file's
        /// folder.
        /// </summary>
        public StandIn(string script, string arguments = "", [CallerFilePath] string here = "")
        {
            Port = FreePort();
            string path = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "stubs", script));
            process = Process.Start(new ProcessStartInfo("python3", "\"" + path + "\" " + Port + " " + arguments) { UseShellExecute = false });
            // Waits up to 50 tries of 100 ms, about five seconds, and returns even if the port
            // never answers.
            for (int i = 0; i < 50 && !Listening(); i++) Thread.Sleep(100);
        }

        /// <summary>A port of this machine that nothing listens on.</summary>
        public static int FreePort()
        {
            // Port 0 lets the system pick a port; the listener is stopped so the script can bind
            // it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public string Url(string path) => "http://127.0.0.1:" + Port + "/" + path;

        private bool Listening()
        {
            // A successful connection counts as listening, and it is closed at once.
            try { using (new TcpClient("127.0.0.1", Port)) return true; }
            catch (SocketException) { return false; }
        }

        public void Dispose()
        {
            process.Kill();
            // Waits at most five seconds for the killed process to exit.
            process.WaitForExit(5000);
            process.Dispose();
        }
    }
}
