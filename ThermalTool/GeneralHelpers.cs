/*
 * Builds the per-machine and per-user data folders under one fixed subpath, creating them on
 * demand, and opens the collector data file in the per-user folder. It also stacks thread culture
 * overrides with a shared nesting count. SetCulture or SetUSCulture saves the current thread's
 * cultures only on the outermost call. RestoreDefaultCulture puts them back only when that count
 * returns to zero, so each set call needs one matching restore.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace ThermalTool
{
    /// <summary>
    /// Useful shared functions
    /// </summary>
    public static class GeneralHelpers
    {
        /// <summary>
        /// Starts with a backslash because it is appended to the special folder path by string
        /// concatenation, not Path.Combine.
        /// </summary>
        private const string DataDirectory = @"\BrinoTra\5.0";

        /// <summary>
        /// Static fields, so the saved cultures and the nesting count are shared by every caller
        /// and thread.
        /// </summary>
        static CultureInfo _savedCurrentCulture;
        static CultureInfo _savedCurrentUICulture;
        static int _savedCount;

        /// <summary>
        /// Returns the local GLOBAL data directory and ensures that it exists
        /// </summary>
        /// <returns></returns>
        public static string GetMachineWideAppDataDirectory()
        {
            string appDataDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + DataDirectory;

            if (!Directory.Exists(appDataDir))
            {
                // CreateDirectory also creates any missing parent folders along the path.
                Directory.CreateDirectory(appDataDir);
            }

            return appDataDir;
        }

        /// <summary>
        /// Returns the local NON-GLOBAL data directory and ensures that it exists
        /// </summary>
        /// <returns></returns>
        public static string GetApplicationDataDirectory()
        {
            string appDataDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                                + DataDirectory;

            if (!Directory.Exists(appDataDir))
            {
                Directory.CreateDirectory(appDataDir);
            }

            return appDataDir;
        }

        /// <summary>
        /// Returns a file stream to access to the user collectors file
        /// </summary>
        /// <returns></returns>
        public static FileStream GetUserCollectorStream(FileMode mode, FileAccess access)
        {
            string appDataDir = GetApplicationDataDirectory();
            // The file always lives in the per-user folder; File.Open then applies the caller's
            // mode and access.
            appDataDir = Path.Combine(appDataDir, "UserCollectors.dat");

            FileStream collectorStream = File.Open(appDataDir, mode, access);

            return collectorStream;
        }

        public static void SetCulture(CultureInfo ci)
        {
            // Only the outermost call swaps cultures. For example, SetUSCulture followed by
            // SetCulture(fr-FR) still leaves en-US active.
            if (_savedCount == 0)
            {
                _savedCurrentCulture = Thread.CurrentThread.CurrentCulture;
                _savedCurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                Thread.CurrentThread.CurrentCulture = ci;
                Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            }
            _savedCount += 1;
        }

        public static void SetUSCulture()
        {
            if (_savedCount == 0)
            {
                _savedCurrentCulture = Thread.CurrentThread.CurrentCulture;
                _savedCurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            }
            _savedCount += 1;
        }

        public static void RestoreDefaultCulture()
        {
            // A count of one means this restore closes the outermost set call.
            if (_savedCount == 1)
            {
                Thread.CurrentThread.CurrentCulture = _savedCurrentCulture;
                Thread.CurrentThread.CurrentUICulture = _savedCurrentUICulture;
                _savedCurrentCulture = null;
                _savedCurrentUICulture = null;
            }
            // The decrement runs before the check, so an extra restore leaves the count negative
            // when it throws.
            if (--_savedCount < 0) throw new Exception("Unmatched SetUSCulture()/RestoreDefaultCulture() calls");
        }
    }
}
