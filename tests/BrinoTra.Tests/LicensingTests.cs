using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Net.Sockets;
using System.Threading;
using BrinoTra.Types;
using BrinoTra.Types.ChallengeResponse;
using Xunit;

namespace BrinoTra.Tests
{
    /// <summary>
    /// The licence check through ValidInstall. The licence lives in the machine-wide folder, so
    /// every test starts and ends without one. No path here reaches WMI (only the offline
    /// validator's check of a file with its own header, and its dialog, do).
    /// </summary>
    public class LicensingTests : IDisposable
    {
        private const string SerialNumber = "SPA5_AB12-CD34-EF56-GH78";

        public LicensingTests()
        {
            ValidInstallBase.DeleteLicenseFile();
        }

        public void Dispose()
        {
            ValidInstallBase.DeleteLicenseFile();
        }

        [Fact]
        public void WithoutLicenceFileTheWebValidatorIsChosenAndFallsBackOnce()
        {
            Assert.False(ValidInstall.IsValidInstall());
            // Only the web validator can fall back; the offline one it falls back to cannot.
            ValidInstall.Fallback();
            Assert.False(ValidInstall.IsValidInstall());
            Assert.Throws<CantFallbackException>(() => ValidInstall.Fallback());
        }

        [Fact]
        public void RegistrationThroughTheStandInIsRefusedAndLeavesTheInstallNotValid()
        {
            int port = FreePort();
            Process service = StartRegistrationService(port);
            try
            {
                SetRegistrationUrl("http://127.0.0.1:" + port + "/Service.asmx");
                Assert.Equal(ChallengeResult.InvalidLicense, ValidInstall.IssueChallenge(SerialNumber));
                Assert.False(ValidInstall.IsValidInstall());
                Assert.False(File.Exists(ValidInstallBase.GetLicenseFullPath()));
            }
            finally
            {
                service.Kill();
                service.Dispose();
            }
        }

        [Fact]
        public void UnreachableRegistrationServiceAsksForTheOfflineRegistration()
        {
            SetRegistrationUrl("http://127.0.0.1:" + FreePort() + "/Service.asmx");
            Assert.Equal(ChallengeResult.Fallback, ValidInstall.IssueChallenge(SerialNumber));
            Assert.False(ValidInstall.IsValidInstall());
        }

        [Fact]
        public void LicenceFileWithForeignHeaderIsDeletedAndTheInstallIsNotValid()
        {
            string path = ValidInstallBase.GetLicenseFullPath();
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write("SOMEONE ELSE 1.0");
                writer.Write(3);
                writer.Write(new byte[] { 1, 2, 3 });
            }
            ValidInstall.ClearActiveValidator();

            // A foreign header picks the web validator, whose header check deletes the file.
            Assert.False(ValidInstall.IsValidInstall());
            Assert.False(File.Exists(path));
        }

        /// <summary>
        /// The registration URL is an application setting of BrinoTra.Types (internal class).
        /// </summary>
        private static void SetRegistrationUrl(string url)
        {
            Type settingsType = typeof(ValidInstall).Assembly.GetType("BrinoTra.Types.Properties.Settings", true);
            object settings = settingsType.GetProperty("Default").GetValue(null, null);
            settingsType.GetProperty("Item", new[] { typeof(string) })
                .SetValue(settings, url, new object[] { "BrinoTra_Types_ChallengeResponse_MELRIREXWebServiceLogic" });
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static Process StartRegistrationService(int port, [CallerFilePath] string here = "")
        {
            string script = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "stubs", "RegistrationService", "registration_service.py"));
            string log = Path.Combine(Path.GetTempPath(), "brinotra-weblog-" + port + ".txt");
            var process = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" " + port + " \"" + log + "\"")
            {
                UseShellExecute = false
            });

            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                    {
                        return process;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            process.Kill();
            throw new InvalidOperationException("The registration service stand-in did not start");
        }
    }
}
