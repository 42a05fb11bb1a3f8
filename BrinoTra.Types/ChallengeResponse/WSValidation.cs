using System;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BrinoTra.Types.Resources;

namespace BrinoTra.Types.ChallengeResponse
{
    /// <summary>
    /// Registers a serial number with the registration web service (MELRIREXWebServiceLogic) and
    /// checks the licence it returns: a signature, under the public key Challenger loads, of the
    /// MAC address sent to the service followed by one licensed product per line.
    /// </summary>
    public class WSValidation : ValidInstallBase
    {
        /// <summary>
        /// Any header other than NonWSValidation.LicenseHeader makes ValidInstall pick this validator.
        /// </summary>
        public const string LicenseHeader = "MELRIREX5.0WS";

        public static string UpgradeURL
        {
            get { return "http://www.license-portal.example/upgrade"; }
        }

        /// <summary>
        /// Physical address of the first network interface that is not a loopback, or null when
        /// there is none.
        /// </summary>
        public static byte[] GetMacAddress()
        {
            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    return networkInterface.GetPhysicalAddress().GetAddressBytes();
                }
            }

            return null;
        }

        /// <summary>
        /// The MAC address as sent to the service and as signed in the licence.
        /// </summary>
        private static string GetMacAddressText()
        {
            byte[] macAddress = GetMacAddress();
            return macAddress == null ? string.Empty : Convert.ToBase64String(macAddress);
        }

        public override bool IsValidInstall()
        {
            if (ValidInstallBase.CachedValidInstall)
                return true;

            byte[] licenseBlob = GetInfoFromLicenseFile();
            if (null == licenseBlob || licenseBlob.Length == 0)
            {
                Logger.LogError("[WSValidation::IsValidInstall] License blob not found");
                return false;
            }

            // GetInfoFromLicenseFile has loaded the licensed products.
            StringBuilder challengeBuilder = new StringBuilder(GetMacAddressText());
            foreach (string pluginName in ValidatedPluginList.PluginList)
            {
                challengeBuilder.AppendLine();
                challengeBuilder.Append(pluginName);
            }
            byte[] challenge = Encoding.ASCII.GetBytes(challengeBuilder.ToString());

            if (new Challenger().VerifyResponse(challenge, licenseBlob))
            {
                ValidInstallBase.CachedValidInstall = true;
                return true;
            }

            Logger.LogError("[WSValidation::IsValidInstall] License does not match this machine");
            ValidInstallBase.DeleteLicenseFile();
            return false;
        }

        /// <summary>
        /// With a null serial number the user is asked for one (or chooses evaluation). An
        /// unreachable or failing service gives Fallback, so callers switch to the offline check.
        /// </summary>
        public override ChallengeResult IssueChallenge(string serialNumber)
        {
            bool askUser = serialNumber == null;
            if (askUser)
            {
                using (WSChallengeForm dlg = new WSChallengeForm())
                {
                    // Evaluate (Ignore) and closing the dialog both leave the install unregistered.
                    if (dlg.ShowDialog() != DialogResult.OK)
                    {
                        return ChallengeResult.Eval;
                    }
                    serialNumber = dlg.GetSerialNumber();
                }
            }

            RegisterUserResponseType response;
            try
            {
                using (MELRIREXWebServiceLogic service = new MELRIREXWebServiceLogic())
                {
                    RegisterUserVersionType request = new RegisterUserVersionType();
                    request.SerialNumber = serialNumber;
                    request.MacAddress = GetMacAddressText();
                    request.Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    response = service.RegisterUserVersionV4(request);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("[WSValidation::IssueChallenge] Registration service failed", ex);
                return ChallengeResult.Fallback;
            }

            Logger.LogMessage("[WSValidation::IssueChallenge] Registration response: " + response.ResponseCode);
            ChallengeResult result;
            switch (response.ResponseCode)
            {
                case RegisterUserResponseCodeType.Success:
                    result = StoreLicense(serialNumber, response) ? ChallengeResult.OK : ChallengeResult.InvalidLicense;
                    break;
                case RegisterUserResponseCodeType.InvalidUser:
                    result = ChallengeResult.InvalidUser;
                    break;
                case RegisterUserResponseCodeType.ExceededLicense:
                    result = ChallengeResult.ExceededLicense;
                    break;
                case RegisterUserResponseCodeType.InvalidLicense:
                    result = ChallengeResult.InvalidLicense;
                    break;
                default:
                    // The service could not register us: the offline registration is the way left.
                    return ChallengeResult.Fallback;
            }

            if (askUser)
            {
                if (result == ChallengeResult.OK)
                    MessageBox.Show(TextMessages.ThankYouForChoosingSolar);
                else
                    MessageBox.Show(string.Format(CultureInfo.CurrentCulture, "The registration was refused ({0}).", result),
                                    "Registration", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            return result;
        }

        /// <summary>
        /// Writes the licence, product list and serial number, then checks them like a later start
        /// would; a licence that does not verify is deleted again.
        /// </summary>
        private bool StoreLicense(string serialNumber, RegisterUserResponseType response)
        {
            if (response.License == null || response.License.Length == 0)
            {
                Logger.LogError("[WSValidation::StoreLicense] No license in the response");
                return false;
            }

            WriteLicenseFileBlob(response.License);
            WriteLicensedPluginsFile(response.ProductList);
            WriteSerialNumberFile(serialNumber);
            ValidInstallBase.CachedValidInstall = false;
            return IsValidInstall();
        }

        public override string GetLicenseHeader()
        {
            return LicenseHeader;
        }
    }
}
