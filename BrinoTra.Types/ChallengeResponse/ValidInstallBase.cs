/*
 * Keeps the license state in one per-machine folder under common application data. That state is a
 * binary license blob (a length-prefixed header string, an Int32 length, then signature bytes), a
 * plain-text serial number file, and a newline-separated list of licensed plugins. Subclasses
 * supply the expected header and the validation and challenge logic through the abstract members.
 * WriteLicenseFileBlob writes exactly the layout that ReadHeader and GetInfoFromLicenseFile read
 * back. A blob that is oversized or unreadable, or whose header is wrong, is removed through
 * DeleteLicenseFile, which also resets the cached flag, the plugin list and the active validator.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace BrinoTra.Types.ChallengeResponse
{
    public abstract class ValidInstallBase
    {
        private const string LicenseFileName = "spfl.dat";
        private const string SerialNumberFileName = "spsn.dat";
        private const string LicensedPluginsFileName = "licensedPlugins.dat";
        /// <summary>
        /// Relative path joined under the common application data folder, so every license file
        /// shares one directory for all users of the machine.
        /// </summary>
        private const string LicenseDirectory = @"BrinoTra\5.0";

        /// <summary>
        /// Static backing field for CachedValidInstall, shared by all subclasses; in this class
        /// only DeleteLicenseFile assigns it, always to false.
        /// </summary>
        private static bool cachedValidInstall;

        /// <summary>
        /// Every path getter goes through this method, so merely computing a license path creates
        /// the directory when it is absent.
        /// </summary>
        public static string GetLicenseDirectory()
        {
            string licenseDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), LicenseDirectory);
            if (!Directory.Exists(licenseDir))
            {
                Directory.CreateDirectory(licenseDir);
                Logger.LogMessage("Creating the common application data directory for brinotra");
            }

            return licenseDir;
        }

        public static string GetLicenseFullPath()
        {
            return Path.Combine(GetLicenseDirectory(), LicenseFileName);
        }

        public static string GetLicensedPluginsFullPath()
        {
            return Path.Combine(GetLicenseDirectory(), LicensedPluginsFileName);
        }

        public static string GetSerialNumberFullPath()
        {
            return Path.Combine(GetLicenseDirectory(), SerialNumberFileName);
        }

        /// <summary>
        /// Reads only the leading string that BinaryWriter.Write(string) stored with a 7-bit
        /// encoded length prefix. It returns null when the file is missing, and deletes the license
        /// files when the read fails.
        /// </summary>
        public static string ReadHeader()
        {
            string path = ValidInstallBase.GetLicenseFullPath();
            if (!File.Exists(path))
            {
                Logger.LogMessage("[ValidInstallBase::ReadHeader] License file not found");
                return null;
            }

            using (var fileStream = File.OpenRead(path))
            {
                var reader = new BinaryReader(fileStream);
                try
                {
                    fileStream.Position = 0L;

                    long fileLength = fileStream.Length;
                    // Caps the whole blob at 1024 bytes: a 1025-byte file is logged, deleted and
                    // yields null.
                    if (fileLength > 1024L)
                    {
                        Logger.LogError("[ValidInstallBase::ReadHeader] Invalid File Size: " + fileLength);
                        // The stream is closed first so the file is no longer held open when
                        // DeleteLicenseFile removes it.
                        fileStream.Close();
                        DeleteLicenseFile();
                        return null;
                    }

                    Logger.LogMessage("[ValidInstallBase::ReadHeader] FileStream length: " + fileStream.Length.ToString(CultureInfo.InvariantCulture));

                    return reader.ReadString();
                }
                catch (Exception ex)
                {
                    Logger.LogException("[ValidInstallBase::ReadHeader] Exception: ", ex);

                    // A truncated or garbled prefix makes ReadString throw, and that also counts
                    // as a corrupt license that gets deleted.
                    fileStream.Close();
                    DeleteLicenseFile();

                    return null;
                }
            } // using
        }


        /// <summary>
        /// Parses the full blob: header string, Int32 length, signature bytes. For example, a file
        /// written from a 256-byte signature yields the header, then the value 256, then those 256
        /// bytes, which are returned to the caller.
        /// </summary>
        protected byte[] GetInfoFromLicenseFile()
        {
            string path = ValidInstallBase.GetLicenseFullPath();
            Logger.LogMessage("[ValidInstall::GetInfoFromLicenseFile] License path to use: " + path);

            if (!File.Exists(path))
            {
                Logger.LogMessage("[ValidInstall::GetInfoFromLicenseFile] License file not found");
                return null;
            }

            using (var fileStream = File.OpenRead(path))
            {
                var reader = new BinaryReader(fileStream);
                try
                {
                    fileStream.Position = 0L;

                    long fileLength = fileStream.Length;
                    if (fileLength > 1024L)
                    {
                        Logger.LogError("[ValidInstall::GetInfoFromLicenseFile] License file is too big: " + fileLength);
                        fileStream.Close();
                        DeleteLicenseFile();
                        return null;
                    }

                    Logger.LogMessage("[ValidInstall::GetInfoFromLicenseFile] FileStream length: " + fileStream.Length.ToString(CultureInfo.InvariantCulture));

                    string header = reader.ReadString();
                    // The header must equal the subclass's own GetLicenseHeader value, so a blob
                    // written by another subclass is rejected and deleted.
                    if (header != GetLicenseHeader())
                    {
                        Logger.LogError("[ValidInstall::GetInfoFromLicenseFile] Invalid license file header: '" + header + "'");

                        // Rewinds to log the entire file decoded as text, header and binary bytes
                        // alike.
                        fileStream.Position = 0;
                        var streamReader = new StreamReader(fileStream);
                        Logger.LogError("ValidInstall::GetInfoFromLicenseFile] Blob Contents: " + streamReader.ReadToEnd());

                        fileStream.Close();
                        DeleteLicenseFile();

                        return null;
                    }

                    int signatureLength = reader.ReadInt32();
                    // Lengths above 400 delete the file. A negative length passes this check, but
                    // ReadBytes then throws and the catch below handles it.
                    if (signatureLength > 400)
                    {
                        Logger.LogError("[ValidInstall::GetInfoFromLicenseFile] Binary length of license stream too large");
                        fileStream.Close();
                        DeleteLicenseFile();
                        return null;
                    }

                    // The plugin list is refreshed only after the header and length checks pass,
                    // and before the signature is read.
                    ValidInstallBase.LoadValidatedPlugins();

                    // ReadBytes returns fewer bytes than requested when the file ends early.
                    return reader.ReadBytes(signatureLength);
                }
                catch (Exception ex)
                {
                    Logger.LogException("[ValidInstall::GetInfoFromLicenseFile] Failed to read license file data", ex);
                    return null;
                }
            } // using
        }

        public static bool CachedValidInstall
        {
            get { return cachedValidInstall; }
            set { cachedValidInstall = value; }
        }


        /// <summary>
        /// Resets the cached flag before deleting, so the flag is cleared even if a delete throws.
        /// File.Delete on a missing file does nothing. If either delete throws, the plugin list is
        /// not cleared and the validator is not reset.
        /// </summary>
        public static void DeleteLicenseFile()
        {
            string path = ValidInstallBase.GetLicenseFullPath();
            string licensedPlugins = ValidInstallBase.GetLicensedPluginsFullPath();
            try
            {
                cachedValidInstall = false;
                File.Delete(path);
                File.Delete(licensedPlugins);
                ValidatedPluginList.PluginList.Clear();
                ValidInstall.ClearActiveValidator();
            }
            catch (Exception ex)
            {
                Logger.LogException("[ValidInstall::DeleteLicenseFile] Failed to delete license file", ex);
            }
        }

        /// <summary>
        /// File.Create truncates any existing blob. The Int32 length written here is what
        /// GetInfoFromLicenseFile reads back and checks against 400.
        /// </summary>
        protected void WriteLicenseFileBlob(byte[] signature)
        {
            string path = ValidInstallBase.GetLicenseFullPath();

            using (var file = File.Create(path))
            {
                BinaryWriter writer = new BinaryWriter(file);

                writer.Write(GetLicenseHeader());
                writer.Write(signature.Length);
                writer.Write(signature, 0, signature.Length);
                writer.Flush();
                file.Flush();
                file.Close();
            } // using
        }

        /// <summary>
        /// A null serial number removes the file instead of writing it; failures are only logged.
        /// </summary>
        protected void WriteSerialNumberFile(string serialNumber)
        {
            try
            {
                string path = ValidInstallBase.GetSerialNumberFullPath();
                if (serialNumber != null)
                {
                    File.WriteAllText(path, serialNumber);
                }
                else
                {
                    File.Delete(path);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("[ValidInstall::WriteSerialNumberFile] ", ex);
            }
        }

        /// <summary>
        /// Joins the entries with line breaks and no trailing newline, then reloads the in-memory
        /// list from the file just written. A null array deletes the file but leaves the in-memory
        /// list as it was.
        /// </summary>
        protected static void WriteLicensedPluginsFile(string[] pluginData)
        {
            try
            {
                string path = ValidInstallBase.GetLicensedPluginsFullPath();
                if (pluginData != null)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (string data in pluginData)
                    {
                        if (sb.Length > 0)
                        {
                            sb.AppendLine();
                        }
                        sb.Append(data);
                    }
                    File.WriteAllText(path, sb.ToString());
                    LoadValidatedPlugins();
                }
                else
                {
                    File.Delete(path);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("[ValidInstall::WriteLicensedPluginsFile] ", ex);
            }
        }

        /// <summary>
        /// ReadAllLines runs before Clear, so a missing or unreadable file throws first and the
        /// current list is kept unchanged. An empty file yields an empty list.
        /// </summary>
        protected static void LoadValidatedPlugins()
        {
            try
            {
                string path = ValidInstallBase.GetLicensedPluginsFullPath();
                string[] validPlugins = File.ReadAllLines(path);
                ValidatedPluginList.PluginList.Clear();
                foreach (string validPlugin in validPlugins)
                {
                    Logger.LogMessage("[ValidInstall::LoadValidatedPlugins] {0}", validPlugin);
                    ValidatedPluginList.PluginList.Add(validPlugin);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("[ValidInstall::LoadValidatedPlugins] ", ex);
            }
        }

        /// <summary>
        /// Subclasses decide validity. CachedValidInstall is a separate flag that this class only
        /// ever clears.
        /// </summary>
        public abstract bool IsValidInstall();
        public abstract ChallengeResult IssueChallenge(string serialNumber);
        /// <summary>
        /// The header string written into every blob; reading requires an exact match with it.
        /// </summary>
        public abstract string GetLicenseHeader();
    }
}
