using System;
using System.IO;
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
            string log = Path.Combine(Path.GetTempPath(), "brinotra-weblog-" + Guid.NewGuid().ToString("N") + ".txt");
            using (var service = new StandIn("RegistrationService/registration_service.py", "\"" + log + "\""))
            {
                SetRegistrationUrl(service.Url("Service.asmx"));
                Assert.Equal(ChallengeResult.InvalidLicense, ValidInstall.IssueChallenge(SerialNumber));
                Assert.False(ValidInstall.IsValidInstall());
                Assert.False(File.Exists(ValidInstallBase.GetLicenseFullPath()));
            }
        }

        [Fact]
        public void UnreachableRegistrationServiceAsksForTheOfflineRegistration()
        {
            SetRegistrationUrl("http://127.0.0.1:" + StandIn.FreePort() + "/Service.asmx");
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
    }
}
