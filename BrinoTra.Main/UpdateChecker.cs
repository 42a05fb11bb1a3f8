using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Xml.Serialization;
using BrinoTra.Main.Properties;
using BrinoTra.Types;

namespace BrinoTra.Main
{
    /// <summary>
    /// The update feed: one XML document &lt;UpdateInfo&gt; with the newest version, its date,
    /// comments and the address of its download page.
    /// </summary>
    [XmlRoot("UpdateInfo")]
    public class UpdateInfo
    {
        public string version;
        public string date;
        public string comments;
        public string url;
    }

    /// <summary>
    /// Checks the update feed (the UpdateFeedUrl setting) against this program's version.
    /// </summary>
    public static class UpdateChecker
    {
        /// <summary>
        /// The version read from the feed at the last check (LastUpdateCheck.txt in the
        /// machine-wide data folder), or null when there was none.
        /// </summary>
        public static Version GetLatestVersionChecked()
        {
            string file = Path.Combine(GeneralHelpers.GetMachineWideAppDataDirectory(), "LastUpdateCheck.txt");
            Version version;
            if (File.Exists(file) && Version.TryParse(File.ReadAllText(file).Trim(), out version))
            {
                return version;
            }
            return null;
        }

        /// <summary>
        /// Reads the feed. True when it offers a newer version than this program; update is the
        /// feed's answer whenever the feed was read, null when no feed is set.
        /// </summary>
        public static bool UpdateIsAvailable(out UpdateInfo update)
        {
            update = null;
            string feedUrl = Settings.Default.UpdateFeedUrl;
            if (string.IsNullOrEmpty(feedUrl))
            {
                Logger.LogMessage("[UpdateChecker::UpdateIsAvailable] No update feed is set");
                return false;
            }
            WebRequest request = WebRequest.Create(new Uri(feedUrl));
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
                update = (UpdateInfo)new XmlSerializer(typeof(UpdateInfo)).Deserialize(stream);
            }
            Version current = Assembly.GetExecutingAssembly().GetName().Version;
            return new Version(update.version) > current;
        }

        /// <summary>
        /// Opens the update's download page in the browser.
        /// </summary>
        public static void GetUpdate(UpdateInfo update)
        {
            if (!string.IsNullOrEmpty(update.url))
            {
                Process.Start(update.url);
            }
        }
    }
}
