using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Management;
using System.Reflection;
using System.Text;
using BrinoTra.Types.ChallengeResponse;
using BrinoTra.Types.Resources;

namespace BrinoTra.Types
{
    /// <summary>
    /// When we are in production we generally don't log at all.  On the other hand, for diagnostics, typically
    /// a tester should generate a log file; all one needs to do is (re)start the program, do
    /// some recruiting work, close the program, and then send the log file "melrirex.log" to the developers to analyze.
    /// The log file will be appended to if the program is restarted.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors", Justification = "Hey byte, lay off the constructor!  It's not the constructor's fault...")]
    [Localizable(false)]
    public static class Logger
    {
        /// <summary>
        /// Once any write or open fails, logging stays off for the rest of the process.
        /// </summary>
        private static bool enabled = true;

        private static FileStream fileStream;

        private static StreamWriter writer;

        /// <summary>
        /// The name is always melrirex.log; only the directory can be overridden.
        /// </summary>
        public static string LogFileFullPath
        {
            get
            {
                string logFilePath = GeneralHelpers.GetApplicationDataDirectory();
                if (_alternateLogFilePath != null)
                {
                    logFilePath = _alternateLogFilePath;
                }
                string location = System.IO.Path.Combine(logFilePath, "melrirex.log");
                return location;
            }
        }

        /// <summary>
        /// Only rooted paths are accepted. The last segment is removed, so a bare directory path
        /// without a trailing separator loses its final folder.
        /// </summary>
        public static string AlternateLogFilePath
        {
            set
            {
                string originalValue = value;
                if (Path.IsPathRooted(originalValue))
                {
                    // remove the 'file name' from the path to ensure this path contains ONLY the directory.  
                    string dir = Path.GetDirectoryName(value);

                    if (!string.IsNullOrEmpty(dir))
                    {
                        _alternateLogFilePath = dir;
                    }
                }
            }
        }

        public static void LogMessage(string message, params object[] args)
        {
            if (!enabled)
            {
                return;
            }
            LogIt("MSG", message, args);
        }

        public static void LogError(string message, params object[] args)
        {
            if (!enabled)
            {
                return;
            }
            LogIt("ERR", message, args);
        }

        /// <summary>
        /// outputs a formatted message to the standard log file, append if prev logged.
        /// The first token will be the message class.
        /// Note that message may contain '{0}' string formatters in the typical fashion to be formatted with args.
        /// </summary>
        public static void LogException(string message, Exception exception, params object[] args)
        {
            if (!enabled)
            {
                return;
            }
            LogIt("EX", message, exception, args);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object[])", Justification = "Compiler chokes on the IFormatProvider parameter...")]
        private static void LogIt(string msgClass, string message, params object[] args)
        {
            if (!enabled)
            {
                return;
            }
            // The culture is switched for formatting and restored in finally only if this call
            // changed it.
            bool usCultureSet = GeneralHelpers.SetUSCulture();

            try
            {
                OpenIfNecessary();

                string f = string.Format(CultureInfo.CurrentCulture, "{0}, {1}",
                    DateTime.Now.ToString("yyyy.MM.dd:hh:mm:ss", CultureInfo.InvariantCulture), msgClass);

                // Message and args must match as format items; a mismatch throws, and the catch
                // then turns logging off.
                string formattedMessage = string.Format(CultureInfo.InvariantCulture, message, args);
                string outputString = f + formattedMessage;

                // LOL, unless files get real big it doesn't matter what we do
                writer.WriteLine(outputString);
                writer.Flush();
            }
            catch // gobble exception
            {
                // 9/10/2007 we won't support a log file...
                enabled = false;
            }
            finally
            {
                if (usCultureSet)
                {
                    GeneralHelpers.SetDefaultCulture();
                }
            }
        }

        // yes, it's about as gross as it's ever going to get...
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object[])", Justification = "Compiler barfs on having an IFormatProvider parameter for string.Format()...")]
        private static void LogIt(string msgClass, string message,
            Exception exception, params object[] args)
        {
            if (!enabled)
            {
                return;
            }
            bool usCultureSet = GeneralHelpers.SetUSCulture();

            try
            {
                OpenIfNecessary();
                string f = string.Format(CultureInfo.CurrentCulture, "{0}, {1}",
                    DateTime.Now.ToString("yyyy.MM.dd:hh:mm:ss", CultureInfo.InvariantCulture), msgClass);

                string stExceptionInfo = ExceptionInfo(exception);

                // Unlike the overload above, this one formats with the current culture, which at
                // this point is the US culture set above.
                string formattedMessage = string.Format(CultureInfo.CurrentCulture, message, args);

                string outputString = f + formattedMessage + stExceptionInfo;

                // LOL, unless files get real big it doesn't matter what we do
                writer.WriteLine(outputString);
                writer.Flush();
            }
            catch // gobble exception
            {
                // we won't support a log file...
                enabled = false;
            }
            finally
            {
                if (usCultureSet)
                {
                    GeneralHelpers.SetDefaultCulture();
                }
            }

        }

        public static string ExceptionInfo(Exception exception)
        {
            Exception ex = exception;
            StringBuilder info = new StringBuilder();

            while (ex != null)
            {
                info.AppendFormat("Exception Class {0} :'{1}'\r\n", ex.GetType().FullName, ex.Message);
                ex = ex.InnerException;
            }
            return info.ToString();
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)", Justification = "Compiler chokes on the IFormatProvider parameter...")]
        private static void OpenIfNecessary()
        {
            // A failed open sets enabled to false, so a stream that is still null is not retried.
            if (fileStream == null)
            {
                try
                {
                    // prevent out of control log file generation; if this size is > 1000000 bytes
                    // remove the leading portion so about 500000 characters remain
                    TrimFileIfTooLarge(LogFileFullPath);

                    fileStream = File.Open(LogFileFullPath, FileMode.Append, FileAccess.Write);
                    
                    writer = new StreamWriter(fileStream);
                    writer.WriteLine("=====================");
                    writer.WriteLine("OS Version: " + OSVersion);
                    writer.WriteLine("Processors: " + Environment.ProcessorCount.ToString(CultureInfo.InvariantCulture));
                    writer.WriteLine("CLR Version: " + Environment.Version);
                    // This writes the full command line, not just the install directory.
                    writer.WriteLine("Install Path: " + Environment.CommandLine);

                    string version;
                    Assembly entryAsm = Assembly.GetEntryAssembly();
                    if (entryAsm != null)
                    {
                        version = entryAsm.GetName().Version.ToString();
                    }
                    else
                    {
                        version = "Test Assembly";
                    }

                    writer.WriteLine("MELRIREX Version: " + version);
                    writer.WriteLine("Installed RAM: " + InstalledRAM);
                    // The raw bytes are decoded as ASCII text, not as hex.
                    writer.WriteLine("Mac Address: " + GetMacAddress());
                    writer.WriteLine("CPU Id: " + GetCPUId());
                    writer.WriteLine("=====================");
                    writer.Flush();
                }
                catch (Exception)
                {
                    enabled = false;
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This member makes INO attempt to find retrieve a MAC address...")]
        private static string GetMacAddress()
        {
            try
            {
                byte[] address = WSValidation.GetMacAddress();
                string s = address == null ? "<NULL>" : Encoding.ASCII.GetString(address);
                return s;
            }
            catch (Exception ex)
            {
                // A failure here re-enters logging while the header is still being written;
                // fileStream is already set, so no second open happens.
                LogException("Failed to get MAC address", ex);
                return "EXCEPTION";
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Log failure to get hard drive ID, but don't throw exception")]
        private static string GetCPUId()
        {
            try
            {
                byte[] address = NonWSValidation.GetCPUId();
                string s = address == null ? "<NULL>" : Encoding.ASCII.GetString(address);
                return s;
            }
            catch (Exception ex)
            {
                LogException("Failed to get CPU Id", ex);
                return "EXCEPTION";
            }
        }

        private static string InstalledRAM
        {
            [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Hish code"), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Catching general exception to return uninformative string when failure")]
            get
            {
                ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection col;
                string ram;
                try
                {
                    col = mc.GetInstances();
                    foreach (ManagementObject mo in col)
                    {
                        string s = mo.Properties["TotalPhysicalMemory"].Value.ToString();
                        if (!string.IsNullOrEmpty(s))
                        {
                            // Parsed with the current culture, which is the US culture while
                            // logging is active.
                            long physicalMemory = long.Parse(s, CultureInfo.CurrentCulture);
                            return physicalMemory.ToString("n0", CultureInfo.CurrentCulture) + " " + TextMessages.Bytes;
                        }
                    }
                    ram = TextMessages.UnknownWAB;
                }
                catch (Exception)
                {
                    ram = TextMessages.UnknownWAB;
                }
                return ram;
            }
        }

        private static string OSVersion
        {
            get
            {
                string version = Environment.OSVersion.VersionString;
                return version;
            }
        }

        /// <summary>
        /// Closing resets both fields, so the next log call reopens the file and writes a new
        /// header.
        /// </summary>
        public static void CloseLogFile()
        {
            if (fileStream != null)
            {
                writer.Close();
                fileStream.Close();
                fileStream = null;
                writer = null;
            }
        }

        /// <summary>
        /// Prevent out of control log file generation; if this size is > 1000000 bytes
        /// remove the leading portion so about 500000 characters remain
        /// </summary>
        /// <param name="logFileLocation"></param>
        private static void TrimFileIfTooLarge(string logFileLocation)
        {
            if (File.Exists(logFileLocation))
            {
                FileInfo fileInfo = new FileInfo(logFileLocation);
                long fileLength = fileInfo.Length;
                if (fileLength > 1000000)
                {
                    string[] lines = File.ReadAllLines(logFileLocation);
                    long cLines = lines.LongLength; // ????!  Why is this a 64-bit interger?

                    // Counts characters, not bytes, and line breaks are not counted, so the result
                    // is roughly 500000.
                    int newLength = 0;
                    long li = 0;
                    // Scans from the end. If all lines fit, li stays 0 and the file is rewritten
                    // unchanged.
                    for (long i = cLines - 1; i >= 0; i--)
                    {
                        newLength += lines[i].Length;
                        if (newLength > 500000)
                        {
                            li = i + 1;
                            break;
                        }
                    }
                    {
                        System.Collections.Generic.List<string> truncatedLines = new System.Collections.Generic.List<string>();
                        for (long i = li; i < cLines; i++)
                        {
                            truncatedLines.Add(lines[i]);
                        }
                        // Deleting and then rewriting loses the log if the write fails.
                        File.Delete(logFileLocation);
                        File.WriteAllLines(logFileLocation, truncatedLines);
                    }
                }
            }
        }


        /// <summary>
        /// In a pinch, a tester can set this property programmatically to retrieve the log file
        /// </summary>
        private static string _alternateLogFilePath;
    }
}
