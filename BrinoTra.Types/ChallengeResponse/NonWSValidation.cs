/*
 * Checks that this machine holds a license by rebuilding a challenge from the processor id plus
 * plugin names and asking a Challenger to verify the stored license blob against it.
 * IsValidInstall first honours the shared CachedValidInstall flag. It then tries the current
 * validated plugin list, then a fixed set of plugin combinations, caching a success and deleting
 * the license file when nothing matches. GetCPUId supplies the machine part of every challenge, so
 * any exception it raises propagates out of IsValidInstall. IssueChallenge only shows a
 * ChallengeForm and maps its result, and the CopyLicenseFile overloads place a license at the path
 * from GetLicenseFullPath.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Management;
using System.Text;
using System.Windows.Forms;

namespace BrinoTra.Types.ChallengeResponse
{
    /// <summary>
    /// This class handles the validation process for a valid installation
    /// </summary>
    public class NonWSValidation : ValidInstallBase
    {

        #region GetCPUId

        /// <summary>
        /// This returns a byte array specifying the cpu id
        /// </summary>
        [Localizable(false)]
        public static byte[] GetCPUId()
        {
            // Queries WMI for Win32_Processor instances, so this depends on System.Management and
            // a Windows host.
            ManagementClass mc = new ManagementClass("Win32_Processor");

            try
            {
                ManagementObjectCollection moc = mc.GetInstances();

                // in actuality there will only 
                // be one of these
                foreach (ManagementObject mo in moc)
                {
                    // The first processor with a non-empty ProcessorId wins, and its ASCII bytes
                    // become the prefix of every challenge built in IsValidInstall.
                    string cpuId = mo.Properties["ProcessorId"].Value.ToString();
                    if (!string.IsNullOrEmpty(cpuId))
                    {
                        return Encoding.ASCII.GetBytes(cpuId);
                    }
                }

                // Reached when there are no processor instances or every id is empty; the
                // ValidationException is also caught by the handler below, logged a second time
                // and rethrown unchanged by the bare throw.
                Logger.LogError("[NonWSValidation::GetCPUId] Hmmm.  No CPU id.  Can't continue");
                throw new ValidationException("Invalid Install");
            }
            catch (Exception anyException)
            {
                Logger.LogException("[NonWSValidation::GetCPUId] Exception encountered: ", anyException);
                throw;
            }
        }

        #endregion

        public const string LicenseHeader = "MELRIREX1.120060909";

        #region IsValidInstall

        public override bool IsValidInstall()
        {
            // Might be cached...
            if (ValidInstallBase.CachedValidInstall)
                return true;

            // A null or empty blob fails at once, before the CPU is queried and without deleting
            // the license file.
            byte[] licenseBlob = GetInfoFromLicenseFile();
            if (null == licenseBlob || licenseBlob.Length == 0)
            {
                Logger.LogError("[NonWSValidation::IsValidInstall] License blob not found");
                return false;
            }

            // Regenerate the challenge.
            byte[] cpuId = GetCPUId();

            // The same prefix is reused for the plugin-list attempt and for each fixed combination
            // below.
            string oStr = Encoding.ASCII.GetString(cpuId);
            StringBuilder challengeBuilder;

            Challenger myChallengeHandle = new Challenger();

            // No plugins that have been validated?  This is from a pre 5.0.0.0
            // version.
            if (0 == ValidatedPluginList.PluginList.Count)
            {
                // Go ahead and regen the plugin list
                LoadValidatedPlugins();
            }

            // Challenge layout is the CPU id followed by each plugin name on its own line, e.g.
            // "ID" + NewLine + "Base 5.0" + NewLine + "PV 1.0"; the bytes must match exactly, so
            // list order and spelling matter.
            if(0 != ValidatedPluginList.PluginList.Count)
            {
                List<string> PluginList = ValidatedPluginList.PluginList;
                challengeBuilder = new StringBuilder(oStr);
                foreach (string pluginName in PluginList)
                {
                    challengeBuilder.AppendLine();
                    challengeBuilder.Append(pluginName);
                }
                var challengeString = challengeBuilder.ToString();
                byte[] uBuf = Encoding.ASCII.GetBytes(challengeString);

                // A match sets the shared cache so later calls return true without reading the
                // license again; a mismatch falls through to the fixed combinations.
                if (myChallengeHandle.VerifyResponse(uBuf, licenseBlob))
                {
                    ValidInstallBase.CachedValidInstall = true;
                    return true;
                }
            }

            // this section of code tests for a license against
            // the known plugin combinations, so older licenses
            // keep working without new licenses being issued
            List<string[]> validPluginCombinations = new List<string[]>();
            // Combinations are tried in list order and the first one that verifies wins.
            validPluginCombinations.Add(new[] { "Base 5.0", "PV 1.0" });
            validPluginCombinations.Add(new[] { "Base 5.0", "Thermal 1.0" });
            validPluginCombinations.Add(new[] { "Base 5.0", "PV 1.0", "Thermal 1.0" });
            foreach (string[] pluginCombo in validPluginCombinations)
            {

                challengeBuilder = new StringBuilder(oStr);
                string [] PluginList = pluginCombo;
                foreach (string pluginName in PluginList)
                {
                    challengeBuilder.AppendLine();
                    challengeBuilder.Append(pluginName);
                }
                var challengeString = challengeBuilder.ToString();
                byte[] uBuf = Encoding.ASCII.GetBytes(challengeString);

                if (myChallengeHandle.VerifyResponse(uBuf, licenseBlob))
                {
                    // The matching combination is written out via WriteLicensedPluginsFile before
                    // the result is cached.
                    WriteLicensedPluginsFile(pluginCombo);

                    ValidInstallBase.CachedValidInstall = true;
                    return true;
                }


            }
            //Didn't get anything.  Delete the license file
            ValidInstallBase.DeleteLicenseFile();
            // Reached only after the license file has been deleted because neither the plugin list
            // nor any fixed combination verified.
            return false;
        }
        #endregion

        #region IssueChallenge

        /// <summary>
        /// serialNumber is not used; the result depends only on the dialog, where OK maps to OK and
        /// any other result, such as Cancel or closing the form, maps to InvalidLicense.
        /// </summary>
        public override ChallengeResult IssueChallenge(string serialNumber)
        {
            using (ChallengeForm dlg = new ChallengeForm())
            {
                DialogResult dlgRes = dlg.ShowDialog();

                if (DialogResult.OK == dlgRes)
                {
                    return ChallengeResult.OK;
                }
                else
                {
                    return ChallengeResult.InvalidLicense;
                }
            }
        }
        #endregion

        #region CopyLicenseFile

        /// <summary>
        /// Copies a specified license file to the license full path
        /// </summary>
        public static void CopyLicenseFile(string sourcePath)
        {
            Logger.LogMessage(string.Format(CultureInfo.CurrentCulture, "[NonWSValidation::CopyLicenseFile] Copying license file {0} to {1}", sourcePath, ValidInstallBase.GetLicenseFullPath()));
            // The overwrite flag is true, so an existing license at the target path is replaced.
            File.Copy(sourcePath, ValidInstallBase.GetLicenseFullPath(), true);
        }

        public static void CopyLicenseFile(System.IO.MemoryStream stream)
        {
            // File.Create truncates any existing license file, and WriteTo writes the stream's
            // whole buffer into it.
            using (System.IO.FileStream file = System.IO.File.Create(ValidInstallBase.GetLicenseFullPath()))
            {
                stream.Position = 0;
                stream.WriteTo(file);
                file.Flush();
                file.Close();
            }
        }
        #endregion

        #region GetLicenseHeader
        /// <summary>
        /// Returns the LicenseHeader constant unchanged.
        /// </summary>
        public override string GetLicenseHeader()
        {
            return LicenseHeader;
        }

        #endregion
    }
}
