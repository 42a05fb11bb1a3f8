/*
 * Maps zip codes to the CSI utilities that serve them, loading the map lazily from XML on the
 * first lookup. Both public lookups call FillMapIfNecessary, which reads a UtilityZIP.xml beside
 * the executing assembly if one exists and otherwise the embedded resource copy. It then hands the
 * document to FillFromXmlDocument. Each Utility element's ID becomes a CSIUtilityType, and each
 * child element's ID becomes a zip key whose list gains that type, so one zip can list several
 * utilities.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;

namespace CSITool {
    [Localizable(false)]
    public static class CSIUtilityZipManager {
        const string Filename = "UtilityZIP.xml";

        /// <summary>
        /// True only for an exact key match; the zip string is not trimmed or normalized. Throws if
        /// the map cannot be loaded.
        /// </summary>
        public static bool IsSupportedZipCode(string zipCode) {
            FillMapIfNecessary();
            return zipToUtilityMap.ContainsKey(zipCode);
        }

        /// <summary>
        /// On a miss, utilities is null. On a hit, the caller receives the map's own list, so
        /// editing it changes later lookups.
        /// </summary>
        public static bool TryGetUtilities(string zipCode, out List<CSIUtilityType> utilities) {
            FillMapIfNecessary();
            return zipToUtilityMap.TryGetValue(zipCode, out utilities);
        }

        #region Private Helpers

        private static void FillMapIfNecessary() {
            // The map stays null until FillFromXmlDocument assigns it, so a load that fails before
            // that point is retried on the next lookup.
            if (zipToUtilityMap == null) {
                try {
                    string pvToolDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    string xmlFileInToolsDirectory = Path.Combine(pvToolDirectory, Filename);

                    XmlDocument xmlDoc = new XmlDocument();
                    // A null resolver stops the parser from fetching external DTDs or entities.
                    xmlDoc.XmlResolver = null;

                    // A file next to the assembly takes precedence, so edited data there replaces
                    // the built-in copy without a rebuild.
                    if (!File.Exists(xmlFileInToolsDirectory)) {
                        // Load it from our built-in resources
                        using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("CSITool.Resources." + Filename)) {
                            xmlDoc.Load(stream);
                        }
                    }
                    else {
                        // Load it from the PV Tool's directory
                        xmlDoc.Load(xmlFileInToolsDirectory);
                    }

                    FillFromXmlDocument(xmlDoc);
                }
                catch (Exception e) {
                    // The caught exception is only logged, not attached as an inner exception, so
                    // callers see just the generic message.
                    CSITool.Host.LogException("[CSIUtilityZipManager::FillMapIfNecessary] Encountered exception.", e);
                    // Throw so that callers can see that it failed to load properly
                    throw new Exception("Could not load the zipcode to CSI utility map");
                }
            }
        }

        /// <summary>
        /// Only direct Utility children of the root are read. A zip listed under both PGE and SCE
        /// ends up with [PG_AND_E, SCE]; a zip repeated under one utility gets that type twice.
        /// </summary>
        private static void FillFromXmlDocument(XmlDocument doc) {
            zipToUtilityMap = new Dictionary<string, List<CSIUtilityType>>();

            XmlNodeList types = doc.DocumentElement.SelectNodes("Utility");
            foreach (XmlNode utility in types) {
                string utilityName = utility.Attributes.GetNamedItem("ID").Value;
                CSIUtilityType utilityType = GetUtilityType(utilityName);

                // The children will be zipcodes
                foreach (XmlNode zipChild in utility.ChildNodes) {
                    // Skips text, whitespace and comment nodes between zip elements.
                    if (zipChild.NodeType == XmlNodeType.Element) {
                        // A zip element without an ID attribute fails here; the failure is logged
                        // and the remaining zips still load.
                        try {
                            string zipCode = zipChild.Attributes.GetNamedItem("ID").Value;
                            List<CSIUtilityType> utilitiesList;

                            if (!zipToUtilityMap.TryGetValue(zipCode, out utilitiesList)) {
                                // This ZipCode wasn't already in the map
                                utilitiesList = new List<CSIUtilityType>();
                                zipToUtilityMap.Add(zipCode, utilitiesList);
                            }

                            utilitiesList.Add(utilityType);
                        }
                        catch (Exception e) {
                            CSITool.Host.LogException("[CSIUtilityZipManager::FillFromXmlDocument]", e);
                        }
                    }
                }
            }
        }

        private static CSIUtilityType GetUtilityType(string utilityName) {
            // Upper-casing makes the match case-insensitive, so "sdge" yields SDG_AND_E.
            utilityName = utilityName.ToUpper();
            if (utilityName == "PGE")
                return CSIUtilityType.PG_AND_E;
            else if (utilityName == "SCE")
                return CSIUtilityType.SCE;
            else if (utilityName == "SDGE")
                return CSIUtilityType.SDG_AND_E;

            // An unknown utility yields Undefined instead of an exception
            CSITool.Host.LogError("[CSIUtilityZipManager::GetUtilityType] Unknown utility type from xml file.  '{0}'", utilityName);
            // Zips under an unknown utility are still added, with Undefined in their list.
            return CSIUtilityType.Undefined;
        }

        #endregion

        private static Dictionary<string, List<CSIUtilityType>> zipToUtilityMap;
    }

    [Localizable(false)]
    public static class CSICustomerTypeStrings {
        /// <summary>
        /// Returns the array itself, so writing to an element changes it for every later reader.
        /// </summary>
        public static string[] Options { get { return options; } }

        private static readonly string[] options = { "Undefined", "Residential", "Commercial", "Government/Non-Profit" };
    }

    [Localizable(false)]
    public static class CSIUtilityTypeStrings {
        public static string[] Options { get { return options; } }

        private static readonly string[] options = { "Undefined", "PG&E", "SCE", "SDG&E" };
        /* The utility type is looked up by index into this array,
        * so DONT CHANGE order of the items in the options[] array */
    }
}
