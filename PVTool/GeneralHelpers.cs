/*
 * Builds the machine-wide and per-user data directory paths, creating each folder if it is
 * missing, and switches the current thread to US English culture for a while. SetUSCulture and
 * RestoreDefaultCulture must be called in matched pairs. Nested pairs are counted, so only the
 * outermost pair saves and restores the thread's cultures. The counter and the saved cultures are
 * static, so all callers of the class share them.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using Microsoft.Win32;
using System.Threading;
using BrinoTra.Plugin.Types;


namespace PVTool
{
    public static class GeneralHelpers
    {
        /// <summary>
        /// Appended to a special-folder path, so it keeps its leading and trailing separators.
        /// </summary>
        static private string DataDirectory = string.Format("{0}BrinoTra{0}5.0{0}", Path.DirectorySeparatorChar);
        static private System.Globalization.CultureInfo savedCurrentCulture = null;
        static private System.Globalization.CultureInfo savedCurrentUICulture = null;
        static private int savedCount = 0;

        public static string GetMachineWideAppDataDirectory()
        {
            // DataDirectory starts and ends with a separator, so the result can be joined directly
            // to the special folder and can take a file name appended with no extra separator.
            string retval = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + DataDirectory;
            if(!Directory.Exists(retval))
            {
                // CreateDirectory also creates any missing parent folders, such as the company
                // level above the version folder.
                Directory.CreateDirectory(retval);
            }

            return retval;
        }

        public static string GetApplicationDataDirectory()
        {
			// Works the same as the machine-wide version, but under the per-user local application
			// data folder.
			string retval = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + DataDirectory;
            if (!Directory.Exists(retval))
            {
                Directory.CreateDirectory(retval);
            }
            return retval;
        }

        public static void SetUSCulture()
        {
            // You must pair this with a RestoreDefaultCulture().
            if (savedCount == 0)
            {
                // Only the outermost call saves the thread's cultures. For example, the sequence
                // Set, Set, Restore, Restore moves the count through 1, 2, 1, 0, and the second
                // Restore puts the saved cultures back.
                savedCurrentCulture = Thread.CurrentThread.CurrentCulture;
                savedCurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            }

            savedCount++;
        }

        public static void RestoreDefaultCulture()
        {
            // A count of 1 means this call closes the outermost SetUSCulture, so it puts back the
            // cultures saved by that call.
            if (savedCount == 1)
            {
                Thread.CurrentThread.CurrentCulture = savedCurrentCulture;
                Thread.CurrentThread.CurrentUICulture = savedCurrentUICulture;
                savedCurrentCulture = null;
                savedCurrentUICulture = null;
            }

            // The count is decremented before the check, so a Restore with no pending Set drops it
            // to -1 and throws.
            if (--savedCount < 0)
            {
                throw new Exception("Unmatched SetUSCulture()/RestoreDefaultCulture() calls");
            }
        }
    }
}
