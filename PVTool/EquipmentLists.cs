using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace PVTool
{
    /// <summary>
    /// The panel and inverter catalogue: the standard lists (shipped inside the plug-in, or the
    /// newer copy CheckSPFWebsiteForUpdate saved in the data folder) plus the user's own lists.
    /// Each line is tab-separated with invariant-culture numbers:
    /// panels "make, model, description, STC W, area m²"; inverters "make, model, description,
    /// W, weighted efficiency %". A "Version Date:" line and lines that do not parse are skipped.
    /// </summary>
    public static class EquipmentLists
    {
        public const string PanelListFileName = "Panels.txt";
        public const string InverterListFileName = "Inverters.txt";
        public const string UserPanelListFileName = "UserPanels.dat";
        public const string UserInverterListFileName = "UserInverters.dat";

        private static readonly object _lock = new object();
        private static string _dataPath;
        private static readonly SortedDictionary<string, List<SolarPanel>> _panels = new SortedDictionary<string, List<SolarPanel>>();
        private static readonly SortedDictionary<string, List<SolarPanelInverter>> _inverters = new SortedDictionary<string, List<SolarPanelInverter>>();
        private static int _panelCount;
        private static int _inverterCount;

        /// <summary>
        /// Sets the folder that holds the updated standard lists and the user's lists.
        /// </summary>
        public static void EquipmentPath(string dataPath)
        {
            _dataPath = dataPath;
        }

        private static string DataPath
        {
            get { return _dataPath ?? GeneralHelpers.GetApplicationDataDirectory(); }
        }

        /// <summary>
        /// Loads the standard and the user's lists (PV reports).
        /// </summary>
        public static void InitializeAll()
        {
            Initialize(true);
        }

        /// <summary>
        /// Loads the standard lists only (CSI reports accept listed equipment only).
        /// </summary>
        public static void InitializeNoUser()
        {
            Initialize(false);
        }

        private static void Initialize(bool includeUserLists)
        {
            lock (_lock)
            {
                _panels.Clear();
                _inverters.Clear();
                _panelCount = 0;
                _inverterCount = 0;

                using (StreamReader reader = new StreamReader(OpenStandardList(PanelListFileName), Encoding.UTF8))
                {
                    AddPanels(ReadPanels(reader));
                }
                using (StreamReader reader = new StreamReader(OpenStandardList(InverterListFileName), Encoding.UTF8))
                {
                    AddInverters(ReadInverters(reader));
                }

                if (includeUserLists)
                {
                    AddPanels(ReadUserPanels(DataPath));
                    AddInverters(ReadUserInverters(DataPath));
                }
            }
        }

        /// <summary>
        /// The downloaded copy in the data folder wins over the list built into the plug-in.
        /// </summary>
        private static Stream OpenStandardList(string fileName)
        {
            string path = Path.Combine(DataPath, fileName);
            if (File.Exists(path))
            {
                return File.OpenRead(path);
            }
            return typeof(EquipmentLists).Assembly.GetManifestResourceStream("PVTool.Resources." + fileName);
        }

        private static void AddPanels(IEnumerable<SolarPanel> panels)
        {
            foreach (SolarPanel panel in panels)
            {
                List<SolarPanel> list;
                if (!_panels.TryGetValue(panel.Manufacturer, out list))
                {
                    list = new List<SolarPanel>();
                    _panels.Add(panel.Manufacturer, list);
                }
                list.Add(panel);
                list.Sort();
                _panelCount++;
            }
        }

        private static void AddInverters(IEnumerable<SolarPanelInverter> inverters)
        {
            foreach (SolarPanelInverter inverter in inverters)
            {
                List<SolarPanelInverter> list;
                if (!_inverters.TryGetValue(inverter.Manufacturer, out list))
                {
                    list = new List<SolarPanelInverter>();
                    _inverters.Add(inverter.Manufacturer, list);
                }
                list.Add(inverter);
                list.Sort();
                _inverterCount++;
            }
        }

        public static IEnumerable<string> PanelManufacturers
        {
            get { lock (_lock) { return new List<string>(_panels.Keys); } }
        }

        public static IEnumerable<string> InverterManufacturers
        {
            get { lock (_lock) { return new List<string>(_inverters.Keys); } }
        }

        public static int GetPanelMakeCount
        {
            get { return _panels.Count; }
        }

        public static int GetPanelModelCount
        {
            get { return _panelCount; }
        }

        public static int GetInverterMakeCount
        {
            get { return _inverters.Count; }
        }

        public static int GetInverterModelCount
        {
            get { return _inverterCount; }
        }

        /// <summary>
        /// The panels of one make, or null for an empty or unknown make.
        /// </summary>
        public static List<SolarPanel> GetPanels(string make)
        {
            lock (_lock)
            {
                List<SolarPanel> list;
                if (string.IsNullOrEmpty(make) || !_panels.TryGetValue(make, out list))
                {
                    return null;
                }
                return new List<SolarPanel>(list);
            }
        }

        public static List<SolarPanelInverter> GetInverters(string make)
        {
            lock (_lock)
            {
                List<SolarPanelInverter> list;
                if (string.IsNullOrEmpty(make) || !_inverters.TryGetValue(make, out list))
                {
                    return null;
                }
                return new List<SolarPanelInverter>(list);
            }
        }

        #region Reading and writing list files

        private static IEnumerable<string[]> ReadFields(TextReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith("Version Date:", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                string[] fields = line.Split('\t');
                if (fields.Length == 5 && fields[0].Trim().Length > 0 && fields[1].Trim().Length > 0)
                {
                    yield return fields;
                }
            }
        }

        private static bool TryParseNumbers(string[] fields, out double first, out double second)
        {
            second = 0;
            return double.TryParse(fields[3], NumberStyles.Float, CultureInfo.InvariantCulture, out first)
                   && double.TryParse(fields[4], NumberStyles.Float, CultureInfo.InvariantCulture, out second);
        }

        public static List<SolarPanel> ReadPanels(TextReader reader)
        {
            List<SolarPanel> panels = new List<SolarPanel>();
            foreach (string[] fields in ReadFields(reader))
            {
                double stcRating, area;
                if (TryParseNumbers(fields, out stcRating, out area))
                {
                    panels.Add(new SolarPanel(fields[0].Trim(), fields[1].Trim(), fields[2].Trim(), stcRating, area));
                }
            }
            return panels;
        }

        public static List<SolarPanelInverter> ReadInverters(TextReader reader)
        {
            List<SolarPanelInverter> inverters = new List<SolarPanelInverter>();
            foreach (string[] fields in ReadFields(reader))
            {
                double watts, efficiency;
                if (TryParseNumbers(fields, out watts, out efficiency))
                {
                    inverters.Add(new SolarPanelInverter(fields[0].Trim(), fields[1].Trim(), fields[2].Trim(), watts, efficiency));
                }
            }
            return inverters;
        }

        /// <summary>
        /// The user's panels in the given folder; none when the file does not exist yet.
        /// </summary>
        public static List<SolarPanel> ReadUserPanels(string folder)
        {
            string path = Path.Combine(folder, UserPanelListFileName);
            if (!File.Exists(path))
            {
                return new List<SolarPanel>();
            }
            using (StreamReader reader = new StreamReader(path, Encoding.UTF8))
            {
                return ReadPanels(reader);
            }
        }

        public static List<SolarPanelInverter> ReadUserInverters(string folder)
        {
            string path = Path.Combine(folder, UserInverterListFileName);
            if (!File.Exists(path))
            {
                return new List<SolarPanelInverter>();
            }
            using (StreamReader reader = new StreamReader(path, Encoding.UTF8))
            {
                return ReadInverters(reader);
            }
        }

        public static void WriteUserPanels(string folder, IEnumerable<SolarPanel> panels)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(folder, UserPanelListFileName), false, Encoding.UTF8))
            {
                foreach (SolarPanel p in panels)
                {
                    writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}\t{1}\t{2}\t{3}\t{4}", p.Manufacturer, p.Model, p.Description, p.STCRating, p.Area));
                }
            }
        }

        public static void WriteUserInverters(string folder, IEnumerable<SolarPanelInverter> inverters)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(folder, UserInverterListFileName), false, Encoding.UTF8))
            {
                foreach (SolarPanelInverter i in inverters)
                {
                    writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}\t{1}\t{2}\t{3}\t{4}", i.Manufacturer, i.Model, i.Description, i.PowerInWatts, i.WeightedEfficiency));
                }
            }
        }
        #endregion

        #region Update from the website

        /// <summary>
        /// For each standard list, reads "&lt;name&gt;MD5.txt" under the address in the user
        /// configuration and, when it differs from the hash of the list in use, downloads the list
        /// and saves it to the data folder if its hash matches. Runs on a background thread, so
        /// every error is logged and the local lists stay as they are.
        /// </summary>
        public static void CheckSPFWebsiteForUpdate()
        {
            try
            {
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                string baseUrl = UserConfiguration.GetSingleton().EquipmentUpdateUrl;
                if (string.IsNullOrEmpty(baseUrl))
                {
                    return;
                }
                UpdateList(new Uri(baseUrl), PanelListFileName);
                UpdateList(new Uri(baseUrl), InverterListFileName);
            }
            catch (Exception e)
            {
                PVToolPlugin.Host.LogException("[EquipmentLists::CheckSPFWebsiteForUpdate]", e);
            }
        }

        private static void UpdateList(Uri baseUri, string fileName)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    string hashName = Path.GetFileNameWithoutExtension(fileName) + "MD5.txt";
                    string newHash = client.DownloadString(new Uri(baseUri, hashName)).Trim();

                    byte[] localBytes;
                    using (Stream local = OpenStandardList(fileName))
                    using (MemoryStream copy = new MemoryStream())
                    {
                        local.CopyTo(copy);
                        localBytes = copy.ToArray();
                    }
                    if (string.Equals(MD5Hash(localBytes), newHash, StringComparison.OrdinalIgnoreCase))
                    {
                        return;
                    }

                    byte[] contents = client.DownloadData(new Uri(baseUri, fileName));
                    // A list whose hash does not match the published one is not used.
                    if (!string.Equals(MD5Hash(contents), newHash, StringComparison.OrdinalIgnoreCase))
                    {
                        PVToolPlugin.Host.LogError("[EquipmentLists::UpdateList] {0} does not match its published hash", fileName);
                        return;
                    }

                    string path = Path.Combine(DataPath, fileName);
                    string tempPath = path + ".new";
                    File.WriteAllBytes(tempPath, contents);
                    lock (_lock)
                    {
                        if (File.Exists(path))
                        {
                            File.Delete(path);
                        }
                        File.Move(tempPath, path);
                    }
                }
            }
            catch (Exception e)
            {
                PVToolPlugin.Host.LogException("[EquipmentLists::UpdateList] " + fileName, e);
            }
        }

        private static string MD5Hash(byte[] bytes)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder hash = new StringBuilder();
                foreach (byte b in md5.ComputeHash(bytes))
                {
                    hash.Append(b.ToString("x2", CultureInfo.InvariantCulture));
                }
                return hash.ToString();
            }
        }
        #endregion
    }
}
