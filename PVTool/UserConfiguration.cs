/*
 * Settings live in memory as a string dictionary, guarded by a lock on that dictionary, and reach
 * the disk only when Save is called. GetSingleton loads them on first use through FromStorage, and
 * RestoreDefaultFile swaps in an empty instance and writes it out. Each typed property reads
 * through GetString and parses with the invariant culture, so a missing or unparsable value gives
 * that property's default. Setters change only the memory copy, so a caller must call Save to keep
 * a change.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using BrinoTra.Plugin.Types;

namespace PVTool
{
    /// <summary>
    /// The PV settings remembered between sessions: the last panel and inverter, cost and derates.
    /// Kept as an XML file with one element per key in the plug-in's application data folder;
    /// a key that is missing reads as its default from DerateDefaults.
    /// </summary>
    public class UserConfiguration
    {
        private const string ConfigFileName = "PVUserConfiguration.dat";
        /// <summary>
        /// Keys are the property names, which also become the XML element names. An empty
        /// dictionary makes every property return its default. All reads and writes lock on this
        /// object.
        /// </summary>
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        private static UserConfiguration _singleton;

        /// <summary>
        /// The first call loads the file, or the defaults if it is missing or unreadable.
        /// </summary>
        public static UserConfiguration GetSingleton()
        {
            // Only the first call reads the file; later calls return the same instance, so edits
            // made by one caller are seen by all.
            if (_singleton == null)
            {
                _singleton = FromStorage();
            }
            return _singleton;
        }

        /// <summary>
        /// Replaces the settings with the defaults and overwrites the file.
        /// </summary>
        public static void RestoreDefaultFile()
        {
            // The new instance is empty, so the saved file holds only the root element. Code that
            // still holds the old singleton keeps the old values.
            _singleton = new UserConfiguration();
            _singleton.Save();
        }

        public static string GetConfigFileName()
        {
            // Needs PVToolPlugin.Host to be set, because the folder comes from the host.
            return Path.Combine(PVToolPlugin.Host.GetApplicationDataDirectory(), ConfigFileName);
        }

        public void Save()
        {
            // Holding the lock while enumerating stops a concurrent SetValue from changing the
            // dictionary mid-loop, which would make the enumeration throw.
            lock (_values)
            {
                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement("UserConfiguration");
                doc.AppendChild(root);
                foreach (KeyValuePair<string, string> keyValue in _values)
                {
                    // Each key must be a valid XML name, because CreateElement throws on one that
                    // is not, and that throw comes before the try below.
                    XmlElement keyElement = doc.CreateElement(keyValue.Key);
                    keyElement.AppendChild(doc.CreateTextNode(keyValue.Value));
                    root.AppendChild(keyElement);
                }

                // A failed write is only logged; the values in memory stay as they are.
                try
                {
                    // Writes the whole document, replacing any earlier file, so keys no longer in
                    // the dictionary disappear from disk.
                    doc.Save(GetConfigFileName());
                }
                catch (Exception exc)
                {
                    PVToolPlugin.Host.LogException("[PVTool::UserConfiguration::Save] Could not save the user configuration", exc);
                }
            }
        }

        private static UserConfiguration FromStorage()
        {
            UserConfiguration config = new UserConfiguration();
            string fileName = GetConfigFileName();
            // A missing file is the normal first run and is not logged; the empty config reads all
            // defaults.
            if (!File.Exists(fileName))
            {
                return config;
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, Load fetches no external DTDs or entities named in the file.
                doc.XmlResolver = null;
                doc.Load(fileName);
                // Only direct children of the root are read. Comments and text nodes are skipped,
                // and if a name repeats, the later element wins.
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    XmlElement element = node as XmlElement;
                    if (element != null)
                    {
                        config._values[element.LocalName] = element.InnerText;
                    }
                }
            }
            catch (Exception exc)
            {
                PVToolPlugin.Host.LogException("[PVTool::UserConfiguration::FromStorage] Will use the defaults", exc);
                // Dropping the partly filled instance means a file that fails midway loads nothing
                // rather than some of its keys.
                config = new UserConfiguration();
            }
            return config;
        }

        #region Typed access
        // Values are kept as invariant-culture text, so the file reads the same in any locale.

        private void SetValue(string key, string value)
        {
            lock (_values)
            {
                _values[key] = value;
            }
        }

        private string GetString(string key, string defaultValue)
        {
            lock (_values)
            {
                string value;
                // A key never set or loaded yields the caller's default, and for the parsers below
                // that default is null.
                return _values.TryGetValue(key, out value) ? value : defaultValue;
            }
        }

        private double GetDouble(string key, double defaultValue)
        {
            double value;
            // A null or badly formed string fails TryParse and gives the default. For example,
            // "0.77" reads as 0.77, but "0,77" fails, because Float allows a decimal point and not
            // a comma.
            return double.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        private void SetDouble(string key, double value)
        {
            // The "R" format round-trips, so 0.1 is written as "0.1" and parses back to exactly
            // the same double.
            SetValue(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        private bool GetBool(string key, bool defaultValue)
        {
            bool value;
            // bool.TryParse accepts "True" or "false" in any case and ignores surrounding white
            // space; any other text gives the default.
            return bool.TryParse(GetString(key, null), out value) ? value : defaultValue;
        }

        private void SetBool(string key, bool value)
        {
            // Writes "True" or "False", which GetBool reads back.
            SetValue(key, value.ToString(CultureInfo.InvariantCulture));
        }
        #endregion

        #region Inverters and panels
        public bool UseKnownPanel
        {
            get { return GetBool("UseKnownPanel", true); }
            set { SetBool("UseKnownPanel", value); }
        }

        public bool UseKnownInverter
        {
            get { return GetBool("UseKnownInverter", true); }
            set { SetBool("UseKnownInverter", value); }
        }

        /// <summary>
        /// STC rating of one panel in watts, for custom panels.
        /// </summary>
        public double DCRate
        {
            // A custom panel with no saved rating falls back to DerateDefaults.DCRateDefault.
            get { return GetDouble("DCRate", DerateDefaults.DCRateDefault); }
            set { SetDouble("DCRate", value); }
        }

        /// <summary>
        /// The last inverter derate, from a listed inverter or typed in.
        /// </summary>
        public double Derate
        {
            // Stored under its own key apart from DerateInverter, though both start from the same
            // default.
            get { return GetDouble("Derate", DerateDefaults.DerateInverter); }
            set { SetDouble("Derate", value); }
        }

        /// <summary>
        /// Electricity cost per kWh.
        /// </summary>
        public double Cost
        {
            get { return GetDouble("Cost", DerateDefaults.CostDefault); }
            set { SetDouble("Cost", value); }
        }

        public string PanelMake
        {
            // An empty string means no panel has been chosen yet.
            get { return GetString("PanelMake", string.Empty); }
            set { SetValue("PanelMake", value); }
        }

        public string PanelModel
        {
            get { return GetString("PanelModel", string.Empty); }
            set { SetValue("PanelModel", value); }
        }

        public string InverterMake
        {
            get { return GetString("InverterMake", string.Empty); }
            set { SetValue("InverterMake", value); }
        }

        public string InverterModel
        {
            get { return GetString("InverterModel", string.Empty); }
            set { SetValue("InverterModel", value); }
        }

        public ModuleType ModuleType
        {
            get
            {
                ModuleType value;
                // Parses the stored name ignoring case. A missing or unknown name falls back to
                // Standard.
                return Enum.TryParse(GetString("ModuleType", null), true, out value) ? value : ModuleType.Standard;
            }
            // Stores the enum name, which is the form the getter parses back.
            set { SetValue("ModuleType", value.ToString()); }
        }

        /// <summary>
        /// Base address of the standard equipment lists that CheckSPFWebsiteForUpdate downloads.
        /// </summary>
        public string EquipmentUpdateUrl
        {
            // When no value is stored, the built-in address is returned.
            get { return GetString("EquipmentUpdateUrl", "https://downloads.example/dl/"); }
            set { SetValue("EquipmentUpdateUrl", value); }
        }
        #endregion

        #region Derate settings
        /// <summary>
        /// The three Rad settings default to system on and the other two off, so by default exactly
        /// one is selected.
        /// </summary>
        public bool RadDerateInverter
        {
            get { return GetBool("RadDerateInverter", false); }
            set { SetBool("RadDerateInverter", value); }
        }

        public bool RadDerateSystem
        {
            get { return GetBool("RadDerateSystem", true); }
            set { SetBool("RadDerateSystem", value); }
        }

        public bool RadDerateComponents
        {
            get { return GetBool("RadDerateComponents", false); }
            set { SetBool("RadDerateComponents", value); }
        }

        public double DerateSystem
        {
            // The single overall derate, used when RadDerateSystem is selected.
            get { return GetDouble("DerateSystem", DerateDefaults.DerateDefault); }
            set { SetDouble("DerateSystem", value); }
        }

        public double DerateInverter
        {
            get { return GetDouble("DerateInverter", DerateDefaults.DerateInverter); }
            set { SetDouble("DerateInverter", value); }
        }

        public double DeratePVModule
        {
            // This and the component derates below each default from their own DerateDefaults
            // constant.
            get { return GetDouble("DeratePVModule", DerateDefaults.DeratePVModule); }
            set { SetDouble("DeratePVModule", value); }
        }

        public double DerateMismatch
        {
            get { return GetDouble("DerateMismatch", DerateDefaults.DerateMismatch); }
            set { SetDouble("DerateMismatch", value); }
        }

        public double DerateDiodes
        {
            get { return GetDouble("DerateDiodes", DerateDefaults.DerateDiodes); }
            set { SetDouble("DerateDiodes", value); }
        }

        public double DerateDCWiring
        {
            get { return GetDouble("DerateDCWiring", DerateDefaults.DerateDCWiring); }
            set { SetDouble("DerateDCWiring", value); }
        }

        public double DerateACWiring
        {
            get { return GetDouble("DerateACWiring", DerateDefaults.DerateACWiring); }
            set { SetDouble("DerateACWiring", value); }
        }

        public double DerateSoiling
        {
            get { return GetDouble("DerateSoiling", DerateDefaults.DerateSoiling); }
            set { SetDouble("DerateSoiling", value); }
        }

        public double DerateAvailability
        {
            get { return GetDouble("DerateAvailability", DerateDefaults.DerateAvailability); }
            set { SetDouble("DerateAvailability", value); }
        }

        public double DerateTracking
        {
            get { return GetDouble("DerateTracking", DerateDefaults.DerateTracking); }
            set { SetDouble("DerateTracking", value); }
        }

        public double DerateAge
        {
            get { return GetDouble("DerateAge", DerateDefaults.DerateAge); }
            set { SetDouble("DerateAge", value); }
        }
        #endregion
    }
}
