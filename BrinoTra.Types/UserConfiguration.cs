/*
 * Keeps the user's settings as a dictionary of named values, loaded once from an XML file into a
 * shared instance and written back by Save. Values read from the file stay as raw strings until a
 * typed property asks for them; GetValue<T> then parses them by target type and falls back to the
 * property's default on any failure. Setters store typed objects, which Save turns back into text
 * through ValueToString: plain text for numbers, booleans and enums, "x,y" for points and sizes,
 * XML for string lists, and base64 binary for colors, int arrays and Company. Binary reads go
 * through a binder that limits which types can be rebuilt. Both directions switch culture through
 * GeneralHelpers so that numbers are formatted and parsed the same way, and report column lists
 * are normalized to GUID strings with the month column first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using BrinoTra.Types.ColumnCalculations;
using BrinoTra.Types.Resources;
using BrinoTra.Types.Serialization;
using Company = BrinoTra.Types.Serialization.Company;
using System.Windows.Forms;
using BrinoTra.Plugin.Types;

namespace BrinoTra.Types
{
    /// <summary>
    /// One instance holds every setting; each typed property reads or writes a single key, or a
    /// small group of keys, in the shared value dictionary.
    /// </summary>
    [Serializable]
    public class UserConfiguration
    {
        /// <summary>
        /// Used both as the default ReportType and as the substring the TiltAngle getter looks for
        /// when choosing a WellKnownTiltUse.
        /// </summary>
        private const string DefaultReportType = "Ecological";
        /// <summary>
        /// Holds raw strings loaded from the file or typed objects stored by setters, keyed by the
        /// key constants below; it is also the lock object for every read, write and save.
        /// </summary>
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        /// <summary>
        /// Shared by Serialize and Deserialize; the binder limits which types a base64 value from
        /// the file can turn into.
        /// </summary>
        private static readonly BinaryFormatter Formatter = new BinaryFormatter { Binder = new ConfigurationBinder() };
        /// <summary>
        /// Returned by the TiltAngle getter when no angle has been stored.
        /// </summary>
        private static readonly TiltAngle DefaultTiltAngle = new TiltAngle(WellKnownTiltUse.UseEcological, 0);
        /// <summary>
        /// Point.Empty is (0,0); it is both the fallback location and the value off-screen
        /// coordinates are reset to.
        /// </summary>
        private static readonly Point DefaultFormLocation = Point.Empty;
        /// <summary>
        /// These four defaults are returned by the font properties when nothing is stored and are
        /// exposed through the static Default… properties.
        /// </summary>
        private const string _defaultReportFontName = "Arial";
        private const string _defaultReportTitleFontName = "Arial";
        private const float _defaultReportFontSize = 10.0f;
        private const float _defaultReportTitleFontSize = 28.0f;

        #region Configuration Keys
        /// <summary>
        /// Each key text becomes an XML element name in the saved file, so it must be a valid XML
        /// name, and changing it leaves earlier saved values unread.
        /// </summary>
        private const string TraceFormSizeKey = "TraceFormSize";
        private const string TraceFormLocationKey = "TraceFormLocation";
        private const string ReportFormSizeKey = "ReportFormSize";
        private const string ReportFormLocationKey = "ReportFormLocation";

        private const string LocationCodeKey = "LocationCode";
        private const string SystemLayoutTypeKey = "SystemLayoutType";
        private const string ShowQuickStartKey = "ShowQuickStart";
        private const string OpenTraceImageFolderKey = "OpenTraceImageFolder";
        private const string OpenLayoutImageFolderKey = "OpenLayoutImageFolder";
        private const string SideBySideImagesKey = "SideBySideImages";

        /// <summary>
        /// Connector color is stored as base64 binary; the width is stored as plain integer text.
        /// </summary>
        private const string LevelCompassConnectorColorKey = "LevelCompassConnectorColor";
        private const string LevelCompassConnectorWidthKey = "LevelCompassConnectorWidth";

        // key values for the data that are tied to the location code
        private const string AzimuthKey = "Azimuth";
        /// <summary>
        /// Tilt angle and WellKnownTiltUse are stored under separate keys and recombined by the
        /// TiltAngle property.
        /// </summary>
        private const string TiltModeKey = "TiltMode";
        private const string TiltAngleKey = "TiltAngle";
        /// <summary>
        /// Both column keys hold List&lt;string&gt; values written as XML and normalized to GUID
        /// strings when read or written.
        /// </summary>
        private const string DefaultColumnsKey = "DefaultColumns";
        private const string DisabledColumnsKey = "DisabledColumns";
        private const string AngleSchemeKey = "AngleScheme";

        // keys for current azimuth/tilt values for both core
        private const string IdealTiltKey = "IdealTilt";
        /// <summary>
        /// Both ideal values read back as -1.0 while nothing is stored.
        /// </summary>
        private const string IdealAzimuthKey = "IdealAzimuth";

        // key values for sunpath calculations

        private const string SunpathMonthDayKey = "SunpathMonthDay";
        private const string ShowAzimuthAltitudeDataKey = "ShowAzimuthAltitudeData";
        /// <summary>
        /// SunpathSetYear records the calendar year in which SunpathYear was last written, so the
        /// getter can tell a stale year.
        /// </summary>
        private const string SunpathYearKey = "SunpathYear";
        private const string SunpathSetYearKey = "SunpathSetYear";
        private const string TraceColorKey = "TraceColor";
        private const string ReverseSunpathKey = "ReverseSunpath";
        private const string UseMetricUnitsKey = "UseMetricUnits";
        private const string DisplayDCSystemSizeKey = "DisplayDCSystemSize";
        private const string DisplayACSystemSizeKey = "DisplayACSystemSize";

        // key to report file defaults
        private const string ReportFontNameKey = "ReportFontName";
        private const string ReportTitleFontNameKey = "ReportTitleFontName";
        /// <summary>
        /// The stored text of this key is what the file uses; renaming it would leave existing
        /// saved sizes unread.
        /// </summary>
        private const string ReportFontSizeKey = "ReportFontSizeName2";
        private const string ReportTitleFontSizeKey = "ReportTitleFontSizeName";
        private const string EnableCSIKey = "EnableCSI";
        private const string ReportTypeKey = "ReportType";
        /// <summary>
        /// Both deciduous month keys read back as -1 when unset, which the getters replace with
        /// latitude-based months.
        /// </summary>
        private const string DeciduousFirstMonthKey = "DeciduousFirstMonth";
        private const string DeciduousLastMonthKey = "DeciduousLastMonth";
        private const string DeciduousTransparencyKey = "DeciduousTransparency";
        private const string WellKnownTiltUseKey = "WellKnownTiltUse";

        // language key
        private const string CurrentCultureKey = "CurrentCulture";
        /// <summary>
        /// Both culture keys hold culture names as plain strings; an empty string is not written by
        /// Save.
        /// </summary>
        private const string CurrentUICultureKey = "CurrentUICulture";


        // key for snapshot parameters
        private const string RectilinearMaxWidthKey = "RectilinearMaxWidth";
        /// <summary>
        /// Limits read back by RectilinearMaxWidth and RectilinearMaxHeight, 1500 and 720 when
        /// unset.
        /// </summary>
        private const string RectilinearMaxHeightKey = "RectilinearMaxHeight";
        private const string UseRectilinearKey = "UseRectilinear";


        // key to show splash screen on top
        private const string ShowSplashKey = "ShowSplash";


        private const string MaxReportColumnsPerPageKey = "MaxReportColumnsPerPage";



        // key to Option form, remember its location.
        private const string OptionFormLocationKey = "OptionFormLocation";


        // key to the report font size for device
        private const string ColumnFontSizeKey = "ColumnFontSize";

        // key to report font size for PDF
        private const string PDFDefaultFontSizeKey = "PDFDefaultFontSize";
        /// <summary>
        /// PDF font sizes are stored as float text and default to 8, 8 and 12 points.
        /// </summary>
        private const string PDFColumnFontSizeKey = "PDFColumnFontSize";
        private const string PDFTitleFontSizeKey = "PDFTitleFontSize";
        private const string MainFormSizeKey = "MainFormSize";
        private const string MainFormLocationKey = "MainFormLocation";
        private const string DailyWeatherInputSizeKey = "DailyWeatherInputSize";
        private const string DailyWeatherInputLocationKey = "DailyWeatherInputLocation";
        private const string OptimalToolFormLocationKey = "OptimalToolFormLocation";
        private const string MainFormMaximizedKey = "MainFormMaximized";
        private const string OpenReportFolderKey = "OpenReportFolder";
        private const string LastReportPathKey = "LastReportPath";
        private const string JpegExportResolutionKey = "JpegExportResolution";
        private const string LocationInputTypeKey = "LocationInputType";
        /// <summary>
        /// Company values are stored as base64 binary and rebuilt through the restricted binder.
        /// </summary>
        private const string CompanyKey = "Company";

        // old keys
        private const string TraceFormFontScaleKey = "TraceFormFontScale";
        /// <summary>
        /// These keys are still read and written by properties further down, so values saved under
        /// them keep loading.
        /// </summary>
        private const string TraceFormMaximizedKey = "TraceFormMaximized";
        private const string ReportFormFontScaleKey = "ReportFormFontScale";
        private const string ReportFormMaximizedKey = "ReportFormMaximized";
        private const string TraceDiagramOnReportKey = "TraceDiagramOnReport";
        private const string DisableOpenCvKey = "DisableOpenCv";
        private const string EnableAlternateImageSourcesKey = "EnableAlternateImageSources";
        private const string EnableAlternateWeatherDataSourcesKey = "EnableAlternateWeatherDataSources";
        private const string EnableDeciduousShadingForPVKey = "EnableDeciduousShadingForPV";

        // keys for system losses
        private const string SoilingKey = "SystemLossesSoiling";
        /// <summary>
        /// The category keys below are used when UseSystemLossesCategories is true; otherwise only
        /// SystemLosses holds a single combined loss.
        /// </summary>
        private const string ShadingKey = "SystemLossesShading";
        private const string SnowKey = "SystemLossesSnow";
        private const string MismatchKey = "SystemLossesMismatch";
        private const string WiringKey = "SystemLossesWiring";
        private const string ConnectionsKey = "SystemLossesConnections";
        private const string LightInducedDegradationKey = "SystemLossesLightInducedDegradation";
        private const string NameplateRatingKey = "SystemLossesNameplateRating";
        private const string AgeKey = "SystemLossesAge";
        private const string AvailabilityKey = "SystemLossesAvailability";
        private const string UseCategoriesKey = "UseSystemLossesCategories";
        private const string SystemLossesKey = "SystemLosses";

        private const string UseSystemLossesKey = "UseSystemLosses";

        // key for global font scale, applicable to all report editors at the moment.
        private const string FontScaleKey = "FontScale";

        private const string EnableShadedDiffuseProductionKey = "EnableShadedDiffuseProduction";

        private const string UseAverageAltitudeDataKey = "UseAverageAltitudeData";

        /// <summary>
        /// The key text is written to the file exactly as spelled here, so it must stay as it is
        /// for saved values to load.
        /// </summary>
        private const string PutSolarValuesOnTemplateKey = "PutSolarValuesOnTempalte";

        #endregion

        /// <summary>
        /// Stays null until the first GetSingleton call and is replaced by RestoreDefaultFile.
        /// </summary>
        private static UserConfiguration _singleton = null;
        /// <summary>
        /// Loads the configuration on first use and returns the same instance afterwards; the
        /// culture change made for the load is undone only when SetUSCulture returned true.
        /// </summary>
        public static UserConfiguration GetSingleton()
        {
            if (_singleton == null)
            {
                bool ensureUSCulture = GeneralHelpers.SetUSCulture();

                _singleton = FromStorage();

                if (ensureUSCulture)
                {
                    GeneralHelpers.SetDefaultCulture();
                }

            }
            return _singleton;
        }

        /// <summary>
        /// Replaces the shared instance with defaults and writes them to disk at once; any
        /// reference to the previous instance held elsewhere keeps the old values.
        /// </summary>
        public static void RestoreDefaultFile()
        {
            Logger.LogMessage("[UserConfiguration] Setting the user config file to default values");
            _singleton = FromDefault();
            _singleton.Save();
        }
        /// <summary>
        /// Clearing and then filling the default columns means a reset configuration still contains
        /// the DefaultColumns key that InitializeFromXmlDocument and the column properties rely on.
        /// </summary>
        void Reset()
        {
            Logger.LogMessage("[UserConfiguration::Reset] Resetting the configuration");

            lock (_values)
            {
                _values.Clear();
            }

            FillDefaultColumns();
        }

        /// <summary>
        /// Stores the object as given, overwriting any earlier value for the key; no text
        /// conversion happens until Save.
        /// </summary>
        void SetValue(string keyName, object value)
        {
            lock (_values)
            {
                _values[keyName] = value;
            }
        }

        /// <summary>
        /// Turns a stored value into the text Save writes, the inverse of the parsing in GetValue.
        /// Types not handled here give an empty string, which Save skips, so such values are not
        /// persisted. Example: Point(10,20) becomes "10,20" and true becomes "True".
        /// </summary>
        static string ValueToString(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            if (typeof(string) == value.GetType())
            {
                // Strings pass through unchanged, so a string stored straight from the file is
                // saved back byte for byte.
                return value as string;
            }

            // Numbers use ToString under whatever culture Save set up, the same culture GetValue
            // parses under; enums become their names, which GetValue reads back with Enum.Parse.
            if (value.GetType() == typeof(int) || value.GetType() == typeof(double) || value.GetType() == typeof(float) || value.GetType() == typeof(bool) || value.GetType().IsEnum)
            {
                return value.ToString();
            }

            if (value.GetType() == typeof(Point))
            {
                return PointToString((Point)value);
            }

            if (value.GetType() == typeof(Size))
            {
                return SizeToString((Size)value);
            }

            // These types have no simple text form here, so they are binary-formatted and
            // base64-encoded; GetValue reverses this with Deserialize.
            if (value.GetType() == typeof(Color) || value.GetType() == typeof(int[]) || value is Company)
            {
                return Serialize(value);
            }

            if (value is List<string>)
            {
                // String lists become a small XML fragment that XML2ListString reads back.
                return ListString2XML(value);
            }

            if (value is ImageInfo)
            {
                // ImageInfo is saved as its ImageData string and rebuilt by GetValue through the
                // ImageInfo(string) constructor.
                return ((ImageInfo)value).ImageData;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the value for a key as T, or defaultValue when the key is missing or cannot be
        /// converted. A value already of type T, as left by a setter, is returned directly; a
        /// string from the file is parsed on every read and the result is not written back.
        /// Example: the file text "0.02" read as double gives 0.02; the same text read as int fails
        /// and the default is returned.
        /// </summary>
        T GetValue<T>(string keyName, T defaultValue)
        {
            lock (_values)
            {
                // The culture switch covers the parses below, which use
                // CultureInfo.CurrentCulture, and is undone in the finally block.
                bool ensureUSCulture = GeneralHelpers.SetUSCulture();

                // The indexer takes the same lock again; Monitor locks are re-entrant, so this
                // does not block.
                object rawValue = this[keyName];

                try
                {
                    if (rawValue == null)
                    {
                        return defaultValue;
                    }

                    // A typed object put there by a setter is returned without any parsing.
                    if (rawValue is T)
                    {
                        return (T)rawValue;
                    }

                    string stringValue = rawValue as string;
                    // A stored non-string of another type, such as an int asked for as double,
                    // cannot be parsed and falls back to the default.
                    if (stringValue == null)
                    {
                        Logger.LogError("[UserConfiguration::GetValue<T>] value was not a string");
                        return defaultValue;
                    }

                    if (typeof(T) == typeof(string))
                    {
                        return (T)rawValue;
                    }

                    if (typeof(T) == typeof(int))
                    {
                        return (T)(object)int.Parse(stringValue, CultureInfo.CurrentCulture);
                    }

                    if (typeof(T) == typeof(double))
                    {
                        return (T)(object)double.Parse(stringValue, CultureInfo.CurrentCulture);
                    }

                    if (typeof(T) == typeof(float))
                    {
                        return (T)(object)float.Parse(stringValue, CultureInfo.CurrentCulture);
                    }

                    if (typeof(T) == typeof(Size))
                    {
                        // ParseSize and ParsePoint catch their own errors and return Size.Empty or
                        // Point.Empty rather than the caller's default.
                        return (T)(object)ParseSize(stringValue, Size.Empty);
                    }

                    if (typeof(T) == typeof(Point))
                    {
                        return (T)(object)ParsePoint(stringValue, Point.Empty);
                    }

                    if (typeof(T) == typeof(Color) || typeof(T) == typeof(int[]) || typeof(T) == typeof(Company))
                    {
                        // Base64 decoding, the binder check or the final cast can throw here; the
                        // catch below turns any of them into defaultValue.
                        return Deserialize<T>(stringValue);
                    }

                    if (typeof(T) == typeof(List<string>))
                    {
                        return (T)XML2ListString<T>(stringValue);
                    }

                    if (typeof(T) == typeof(bool))
                    {
                        // bool.Parse accepts "True" or "False" in any letter case, matching the
                        // text bool.ToString writes.
                        return (T)(object)bool.Parse(stringValue);
                    }

                    if (typeof(T) == typeof(ImageInfo))
                    {
                        return (T)(object)new ImageInfo(stringValue);
                    }

                    if (typeof(T).IsEnum)
                    {
                        // Case-insensitive parse of the enum name written by ToString; a numeric
                        // string is also accepted by Enum.Parse.
                        return (T)Enum.Parse(typeof(T), stringValue, true);
                    }
                    Logger.LogError("[UserConfiguration::GetValue<T>] Unsupported type: {0} for key: {1}", typeof(T).FullName, keyName);
                    // Unlisted types are still tried as base64 binary; a failure there is caught
                    // and gives the default.
                    return Deserialize<T>(stringValue);
                }
                catch (Exception exc)
                {
                    // Every conversion failure ends here, so a corrupt value only costs that one
                    // setting and never stops the caller.
                    Logger.LogException("[UserConfiguration::GetValue<T>] Tried to retrieve key {0} of type {1}", exc, keyName, typeof(T).FullName);
                    return defaultValue;
                }
                finally
                {
                    if (ensureUSCulture)
                    {
                        GeneralHelpers.SetDefaultCulture();
                    }
                }
            }
        }

        /// <summary>
        /// Writes each string as the text of a Column element under a ListString root, so
        /// characters special to XML are escaped by the text nodes. Example: ["a","b"] becomes
        /// &lt;ListString&gt;&lt;Column&gt;a&lt;/Column&gt;&lt;Column&gt;b&lt;/Column&gt;&lt;/ListString&gt;.
        /// An empty list still gives a non-empty root element, so Save keeps it.
        /// </summary>
        private static string ListString2XML(object value)
        {
            List<String> ss = (List<string>)value;
            XmlDocument doc = new XmlDocument();

            doc.AppendChild(doc.CreateElement("ListString"));
            foreach (string s in ss)
            {
                XmlElement columnData = doc.CreateElement("Column");

                // The root was appended just above, so this check does not skip any entry.
                if (doc.DocumentElement != null)
                {
                    doc.DocumentElement.AppendChild(columnData);
                }
                XmlNode columnDataText = doc.CreateTextNode(s);
                columnData.AppendChild(columnDataText);
            }

            return doc.InnerXml;
        }

        /// <summary>
        /// Reads the text of every Column element anywhere in the document, in document order. Text
        /// that does not load as XML is then tried as a base64 binary value of T1. The result is
        /// returned as object so GetValue can cast it to T.
        /// </summary>
        private static object XML2ListString<T1>(string stringValue)
        {
            List<String> ss = new List<string>();
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external resources referenced by the stored text are not
                // fetched while loading it.
                doc.XmlResolver = null;
                doc.LoadXml(stringValue);
                XmlNodeList columnData = doc.GetElementsByTagName("Column");

                foreach (XmlNode node in columnData)
                {
                    ss.Add(node.InnerText);
                }
            }
            catch (Exception e)
            {
                // The load error is written to the console rather than to Logger before the binary
                // attempt.
                Console.WriteLine(e.Message);
                return Deserialize<T1>(stringValue);
            }
            return ss;
        }

        /// <summary>
        /// Decodes base64 and rebuilds the object through the shared formatter; invalid base64, a
        /// type rejected by the binder or a wrong result type all throw to the caller.
        /// </summary>
        private static T Deserialize<T>(string value)
        {
            byte[] data = Convert.FromBase64String(value);
            using (MemoryStream stream = new MemoryStream(data))
            {
                return (T)Formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// Binary-formats the value and returns it as base64 text for Save to store.
        /// </summary>
        private static string Serialize(object value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Formatter.Serialize(stream, value);
                stream.Flush();

                // GetBuffer can return a buffer longer than the data written, so only Length bytes
                // are encoded.
                return Convert.ToBase64String(stream.GetBuffer(), 0, (int)stream.Length);
            }
        }

        // restricts the types that can be read back from the configuration file
        private sealed class ConfigurationBinder : SerializationBinder
        {
            /// <summary>
            /// Resolves the type named in the stream from its name and assembly name; an
            /// unresolvable or disallowed type throws, which ends the deserialization and makes
            /// GetValue use its default.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowedType(type))
                {
                    throw new SerializationException("Type is not allowed in the user configuration: " + typeName);
                }
                return type;
            }

            /// <summary>
            /// Arrays are judged by their element type, and closed generics need every type
            /// argument allowed before their definition is checked. Delegates are refused. Types
            /// from the assemblies of UserConfiguration, Company, SystemLosses and Color are
            /// allowed, and from the core library only types in System or
            /// System.Collections.Generic. Example: List&lt;string&gt; passes because string is in
            /// System and List&lt;&gt; is in System.Collections.Generic.
            /// </summary>
            private static bool IsAllowedType(Type type)
            {
                if (type.IsArray)
                {
                    return IsAllowedType(type.GetElementType());
                }

                if (type.IsGenericType && !type.IsGenericTypeDefinition)
                {
                    foreach (Type argument in type.GetGenericArguments())
                    {
                        if (!IsAllowedType(argument))
                        {
                            return false;
                        }
                    }
                    type = type.GetGenericTypeDefinition();
                }

                // This comes before the assembly checks, so a delegate type is refused even when
                // it lives in an allowed assembly.
                if (typeof(Delegate).IsAssignableFrom(type))
                {
                    return false;
                }

                Assembly assembly = type.Assembly;
                if (assembly == typeof(UserConfiguration).Assembly || assembly == typeof(Company).Assembly ||
                    assembly == typeof(SystemLosses).Assembly || assembly == typeof(Color).Assembly)
                {
                    return true;
                }

                // DelegateSerializationHolder sits in the System namespace of the core library, so
                // it is excluded by name.
                return assembly == typeof(object).Assembly
                    && (type.Namespace == "System" || type.Namespace == "System.Collections.Generic")
                    && !type.FullName.StartsWith("System.DelegateSerializationHolder", StringComparison.Ordinal);
            }
        }

        /// <summary>
        /// Returns null for a missing key, which GetValue treats as "use the default".
        /// </summary>
        private object this[string keyName]
        {
            get
            {
                lock (_values)
                {
                    object retVal;
                    if (_values.TryGetValue(keyName, out retVal))
                    {
                        return retVal;
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// The file always lives in the application data directory under a fixed name.
        /// </summary>
        public static string GetConfigFileName()
        {
            string retVal = Path.Combine(GeneralHelpers.GetApplicationDataDirectory(), "UserConfiguration.dat");
            return retVal;
        }

        /// <summary>
        /// Writes one element per key, named after the key and holding the value's text, under a
        /// UserConfiguration root. The lock is held through the file write, so setters on other
        /// threads wait. Values that convert to an empty string are skipped, so a property set to
        /// "" reads back its default after a reload.
        /// </summary>
        public void Save()
        {
            lock (_values)
            {
                XmlDocument doc = new XmlDocument();

                doc.AppendChild(doc.CreateElement("UserConfiguration"));

                bool ensureUSCulture = GeneralHelpers.SetUSCulture();

                try
                {
                    foreach (KeyValuePair<string, object> keyValue in _values)
                    {
                        string valueString = ValueToString(keyValue.Value);

                        if (string.IsNullOrEmpty(valueString))
                        {
                            continue;
                        }

                        // CreateElement throws for a key that is not a valid XML name; that
                        // exception is not caught in this method and leaves Save without writing
                        // the file.
                        XmlElement keyElement = doc.CreateElement(keyValue.Key);
                        if (doc.DocumentElement != null)
                        {
                            doc.DocumentElement.AppendChild(keyElement);
                        }

                        XmlNode valueNode = doc.CreateTextNode(valueString);
                        keyElement.AppendChild(valueNode);
                    }
                }
                finally
                {
                    if (ensureUSCulture)
                    {
                        GeneralHelpers.SetDefaultCulture();
                    }
                }

                // A write failure is logged and swallowed, so callers are not told that the
                // settings were not saved.
                try
                {
                    doc.Save(GetConfigFileName());
                }
                catch (Exception exc)
                {
                    Logger.LogException("[UserConfiguration::Save] Exception encountered while saving the user configuration", exc);
                }
            }
        }

        /// <summary>   Adds a month column to the user's default column selections. </summary>
        ///
        /// <param name="defaultColumns">   The default columns. </param>
        ///
        /// <returns>   null if it fails, else a List&lt;string&gt; of default columns. </returns>

        public static List<string> FixColumnSelections(List<string> defaultColumns)
        {
            // Only the month column's Id is used, as the string every column list must start with.
            // Example: ["b","c"] becomes [month,"b","c"]; a list that already holds the month Id
            // is returned as an unchanged copy. Null input gives null.
            MonthCalculation month = new MonthCalculation();

            if (defaultColumns != null)
            {
                bool hasMonth = defaultColumns.Contains(month.Id.ToString());

                List<string> column;

                if (!hasMonth)
                {
                    column = new List<string>();
                    column.Add(month.Id.ToString());

                    foreach (string i3 in defaultColumns)
                    {
                        // Keeps the other columns in their original order after the month column.
                        if (i3 != month.Id.ToString())
                        {
                            column.Add(i3);
                        }
                    }
                }
                else
                {
                    column = new List<string>(defaultColumns);
                }
                return column;
            }

            return null;
        }

        /// <summary>
        /// Reads the XML file if it exists; a missing file or any load error gives a default
        /// configuration, and the file on disk is only replaced on a later Save.
        /// </summary>
        static UserConfiguration FromStorage()
        {
            string fileName = GetConfigFileName();

            if (File.Exists(fileName))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external resources referenced by the file are not fetched
                // while loading it.
                doc.XmlResolver = null;
                try
                {
                    doc.Load(fileName);

                    UserConfiguration userConfiguration = InitializeFromXmlDocument(doc);

                    return userConfiguration;
                }
                catch (Exception exc)
                {
                    Logger.LogException("[UserConfiguration::FromStorage] Caught exception.  Will use default", exc);
                    return FromDefault();
                }
            }

            Logger.LogMessage("[UserConfiguration] File doesn't exist.  Will use default.  Was looking for " + GetConfigFileName());
            return FromDefault();
        }

        /// <summary>
        /// Each child element of the root becomes a raw string value under its local name; typed
        /// parsing waits until a property is read. The loop casts every child node to XmlElement,
        /// so a non-element child makes the load throw and FromStorage fall back to defaults.
        /// </summary>
        private static UserConfiguration InitializeFromXmlDocument(XmlDocument doc)
        {
            UserConfiguration retVal = new UserConfiguration();
            if (doc.DocumentElement != null)
            {
                foreach (XmlElement keyValuePair in doc.DocumentElement.ChildNodes)
                {
                    // Empty elements are skipped, matching Save, which never writes empty values.
                    if (keyValuePair.FirstChild == null)
                    {
                        continue;
                    }

                    retVal.SetValue(keyValuePair.LocalName, keyValuePair.FirstChild.InnerText);
                }
            }

            // A file without a column list gets the calculation defaults, so the column properties
            // always find the key.
            if (!retVal._values.ContainsKey(DefaultColumnsKey))
            {
                retVal.FillDefaultColumns();
            }
            else
            {
                MonthCalculation month = new MonthCalculation();
                // The getter normalizes the stored list to GUID strings; if the stored list cannot
                // be read it comes back null and the conversion throws, which FromStorage answers
                // with defaults.
                bool hasMonth = retVal.DefaultMonthReportColumns.Contains(month.Id.ToString());

                if (!hasMonth)
                {
                    // Writing back through the setter stores the fixed list with the month column
                    // at the front.
                    retVal.DefaultMonthReportColumns = FixColumnSelections(retVal.DefaultMonthReportColumns);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Builds the default column list from the Ids of CalculationManager.DefaultCalculations
        /// and moves the month column to the front.
        /// </summary>
        void FillDefaultColumns()
        {
            List<string> defaultColumns = new List<string>();
            foreach (BaseCalculation calc in CalculationManager.DefaultCalculations)
            {
                defaultColumns.Add(calc.Id.ToString());
            }

            defaultColumns = FixColumnSelections(defaultColumns);
            SetValue(DefaultColumnsKey, defaultColumns);
        }

        /// <summary>
        /// The only path to an empty configuration; Reset fills in the default columns before the
        /// instance is returned.
        /// </summary>
        public static UserConfiguration FromDefault()
        {
            UserConfiguration retVal = new UserConfiguration();
            retVal.Reset();
            return retVal;
        }

        /// <summary>
        /// A size with either side below 200 is replaced as a whole by Size.Empty, the same value
        /// the size getters return when nothing is stored. Example: (800,150) becomes Size.Empty
        /// while (800,600) is kept.
        /// </summary>
        static Size ValidateFormSize(Size formSize)
        {
            Size retVal = formSize;
            if (retVal.Height < 200)
            {
                retVal = Size.Empty;
            }
            if (retVal.Width < 200)
            {
                retVal = Size.Empty;
            }

            return retVal;
        }

        /// <summary>
        /// Checks each coordinate against the primary screen's bounds only, resetting just the
        /// coordinate that is out of range. Example: on a 1920x1080 primary screen, (2500,300)
        /// becomes (default X,300). A window placed on another monitor left of or beyond the
        /// primary screen is therefore reset too.
        /// </summary>
        static Point ValidateFormLocation(Point location, Point defaultFormLocation)
        {
            Screen primaryMonitor = Screen.PrimaryScreen;
            int monitorWidth = primaryMonitor.Bounds.Width;
            int monitorHeight = primaryMonitor.Bounds.Height;

            Point newLocation = location;

            if (newLocation.X < 0 || newLocation.X > monitorWidth)
            {
                newLocation.X = defaultFormLocation.X;
            }

            if (newLocation.Y < 0 || newLocation.Y > monitorHeight)
            {
                newLocation.Y = defaultFormLocation.Y;
            }

            return newLocation;
        }

        /// <summary>
        /// Turns each entry into a GUID string: entries already in canonical GUID text are kept,
        /// other entries are looked up as calculation names and replaced by their Id, and unknown
        /// entries are dropped with a logged error. A null list throws at Count.
        /// </summary>
        static List<string> ConvertToColumnGuidListIfNecessary(List<string> reportColumnGuidOrTitle)
        {
            List<String> retVal = new List<string>();

            for (int i = 0; i < reportColumnGuidOrTitle.Count; i++)
            {
                try
                {
                    Guid columnGuid = new Guid(reportColumnGuidOrTitle[i]);

                    string columnGuidString = columnGuid.ToString();

                    // Only text identical to Guid.ToString output, lowercase with hyphens, is kept
                    // as given; an uppercase GUID parses but fails this test and falls through to
                    // the name lookup.
                    if (columnGuidString.Equals(reportColumnGuidOrTitle[i]))
                    {
                        retVal.Add(columnGuidString);
                        continue;
                    }
                    Logger.LogError("[UserConfiguration::ConvertToColumnListIfNecessary] Invalid GUID conversion");
                }
                catch (Exception)
                {
                    // OK to ignore exception from Guid constructor.
                }


                // Reached for entries that are not GUIDs or not in canonical form; a match gives
                // the calculation's Id string.
                BaseCalculation calc = CalculationManager.GetCalculationByName(reportColumnGuidOrTitle[i]);

                if (calc != null)
                {
                    string idAsString = calc.Id.ToString();

                    // Duplicates are removed only among name-mapped entries; repeated GUID entries
                    // added above are all kept.
                    if (!retVal.Contains(idAsString))
                    {
                        retVal.Add(idAsString);
                    }
                }
                else
                {
                    Logger.LogError("[UserConfiguration::ConvertToColumnListIfNecessary] Invalid calculation");
                }
            }

            return retVal;
        }

        // properties for all location
        public bool SideBySideImages
        {
            // Defaults to true when nothing is stored.
            get
            {
                return GetValue(SideBySideImagesKey, true);
            }
            set
            {
                SetValue(SideBySideImagesKey, value);
            }
        }
        public List<string> DefaultMonthReportColumns
        {
            // Returns a new list on each read, so changes made to it are only kept by assigning it
            // back to this property.
            get
            {
                List<string> list = GetValue<List<string>>(DefaultColumnsKey, null);
                List<string> retVal = ConvertToColumnGuidListIfNecessary(list);
                return retVal;
            }
            set
            {
                List<string> list = ConvertToColumnGuidListIfNecessary(value);
                SetValue(DefaultColumnsKey, list);
            }
        }
        public List<string> DisabledMonthReportColumns
        {
            // A missing or unreadable list becomes an empty list before conversion, so this getter
            // does not throw the way DefaultMonthReportColumns can.
            get
            {
                List<string> list = GetValue<List<string>>(DisabledColumnsKey, null) ?? new List<string>();
                List<string> retVal = ConvertToColumnGuidListIfNecessary(list);
                return retVal;
            }
            set
            {
                List<string> list = ConvertToColumnGuidListIfNecessary(value);
                SetValue(DisabledColumnsKey, list);
            }
        }
        public bool QuickStartOnStartup
        {
            get
            {
                return GetValue(ShowQuickStartKey, true);
            }
            set
            {
                SetValue(ShowQuickStartKey, value);
            }
        }
        public Size MainFormSize
        {
            // Validated on both read and write, so a stored size with a side under 200 reads back
            // as Size.Empty.
            get
            {
                return ValidateFormSize(GetValue(MainFormSizeKey, Size.Empty));
            }
            set
            {
                SetValue(MainFormSizeKey, ValidateFormSize(value));
            }
        }
        public Point MainFormLocation
        {
            // Both read and write clamp the location to the primary screen, falling back to (0,0)
            // per coordinate.
            get
            {
                return ValidateFormLocation(GetValue(MainFormLocationKey, DefaultFormLocation), DefaultFormLocation);
            }
            set
            {
                SetValue(MainFormLocationKey, ValidateFormLocation(value, DefaultFormLocation));
            }
        }
        public Size DailyWeatherInputSize
        {
            get
            {
                return ValidateFormSize(GetValue(DailyWeatherInputSizeKey, Size.Empty));
            }
            set
            {
                SetValue(DailyWeatherInputSizeKey, ValidateFormSize(value));
            }
        }
        public Point DailyWeatherInputLocation
        {
            get
            {
                // Uses Point.Empty directly, which is the same (0,0) as DefaultFormLocation.
                return ValidateFormLocation(GetValue(DailyWeatherInputLocationKey, Point.Empty), Point.Empty);
            }
            set
            {
                SetValue(DailyWeatherInputLocationKey, ValidateFormLocation(value, Point.Empty));
            }
        }
        public Point OptimalToolFormLocation
        {
            get
            {
                return ValidateFormLocation(GetValue(OptimalToolFormLocationKey, DefaultFormLocation), DefaultFormLocation);
            }
            set
            {
                SetValue(OptimalToolFormLocationKey, ValidateFormLocation(value, DefaultFormLocation));
            }
        }
        public bool MainFormMaximized
        {
            get
            {
                // The main form defaults to maximized, unlike the trace and report forms below.
                return GetValue(MainFormMaximizedKey, true);
            }
            set
            {
                SetValue(MainFormMaximizedKey, value);
            }
        }
        public string MainFormOpenReportFolder
        {
            get
            {
                // The Personal folder default is looked up on every read while no folder is
                // stored.
                return GetValue(OpenReportFolderKey, Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            }
            set
            {
                SetValue(OpenReportFolderKey, value);
            }
        }
        public string LastReportPath
        {
            get
            {
                return GetValue(LastReportPathKey, string.Empty);
            }
            set
            {
                SetValue(LastReportPathKey, value);
            }
        }
        public string CreateTraceImageFolder
        {
            get
            {
                // Both image folder properties default to the user's Pictures folder when unset.
                return GetValue(OpenTraceImageFolderKey, Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
            }
            set
            {
                SetValue(OpenTraceImageFolderKey, value);
            }
        }
        public string ReportLayoutImageFolder
        {
            get
            {
                return GetValue(OpenLayoutImageFolderKey, Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
            }
            set
            {
                SetValue(OpenLayoutImageFolderKey, value);
            }
        }
        public JpegExportResolutions JpegExportResolution
        {
            get
            {
                // Stored as the enum name and parsed back case-insensitively.
                return GetValue(JpegExportResolutionKey, JpegExportResolutions.Better);
            }
            set
            {
                SetValue(JpegExportResolutionKey, value);
            }
        }

        /// <summary>
        /// Formats as "X,Y" under the current culture; ParsePoint reads the same format.
        /// </summary>
        static string PointToString(Point point)
        {
            return string.Format(CultureInfo.CurrentCulture, "{0},{1}", point.X, point.Y);
        }

        /// <summary>
        /// Needs exactly two comma-separated integers; anything else is logged and gives
        /// defaultPoint. Example: "120,45" gives (120,45) while "120" gives defaultPoint.
        /// </summary>
        static Point ParsePoint(string pointString, Point defaultPoint)
        {
            try
            {
                String[] stringValues = pointString.Split(',');
                if (stringValues.Length != 2)
                {
                    throw new Exception("point string did not have 2 elements");
                }
                return new Point(int.Parse(stringValues[0], CultureInfo.CurrentCulture), int.Parse(stringValues[1], CultureInfo.CurrentCulture));
            }
            catch (Exception exc)
            {
                Logger.LogException("[UserConfiguration::Parsepoint] point string was invalid: {0}", exc, pointString);
                return defaultPoint;
            }
        }

        /// <summary>
        /// Formats as "Width,Height" under the current culture, read back by ParseSize.
        /// </summary>
        static string SizeToString(Size size)
        {
            return string.Format(CultureInfo.CurrentCulture, "{0},{1}", size.Width, size.Height);
        }

        /// <summary>
        /// Same two-integer format as ParsePoint; a malformed string is logged and gives
        /// defaultSize.
        /// </summary>
        static Size ParseSize(string sizeString, Size defaultSize)
        {
            try
            {
                string[] stringValues = sizeString.Split(',');
                if (stringValues.Length != 2)
                {
                    throw new Exception("Size string did not have 2 elements");
                }
                return new Size(int.Parse(stringValues[0], CultureInfo.CurrentCulture), int.Parse(stringValues[1], CultureInfo.CurrentCulture));
            }
            catch (Exception exc)
            {
                Logger.LogException("[UserConfiguration::ParseSize] size string was invalid: {0}", exc, sizeString);
                return defaultSize;
            }
        }


        // obtain settings associated with the location being read
        public string LocationCode
        {
            get
            {
                // Empty when no location code has been stored.
                return GetValue(LocationCodeKey, string.Empty);
            }

            set
            {
                SetValue(LocationCodeKey, value);
            }
        }
        public double Azimuth
        {
            get
            {
                // Defaults to 180.0 when no azimuth has been stored.
                return GetValue(AzimuthKey, 180.0);
            }
            set
            {
                SetValue(AzimuthKey, value);
            }
        }
        public TiltMode TiltMode
        {
            get
            {
                return GetValue(TiltModeKey, TiltMode.Fixed);
            }
            set
            {
                SetValue(TiltModeKey, value);
            }
        }
        public TiltAngle TiltAngle
        {
            get
            {
                // A stored angle of -1.0, within 0.0001, counts as unset, so storing that exact
                // value gives the default tilt angle. For any other angle, the WellKnownTiltUse
                // saved with it is used, or if none is saved, UseEcological when ReportType
                // contains "Ecological" (a case-sensitive substring test) and UseLatitude
                // otherwise.
                TiltAngle retVal = new TiltAngle();
                double angle = GetValue(TiltAngleKey, -1.0);
                if (Math.Abs(angle - -1.0) < 0.0001)
                {
                    retVal.Angle = DefaultTiltAngle.Angle;
                    retVal.WellKnownTiltUse = DefaultTiltAngle.WellKnownTiltUse;
                }
                else
                {
                    WellKnownTiltUse wellKnownTiltUse;
                    if (ReportType.Contains(DefaultReportType))
                    {
                        wellKnownTiltUse = WellKnownTiltUse.UseEcological;
                    }
                    else
                    {
                        wellKnownTiltUse = WellKnownTiltUse.UseLatitude;
                    }
                    retVal.Angle = angle;
                    retVal.WellKnownTiltUse = GetValue(WellKnownTiltUseKey, wellKnownTiltUse);
                }
                return retVal;
            }
            set
            {
                // Angle and WellKnownTiltUse are stored as two keys and read back together by the
                // getter.
                SetValue(TiltAngleKey, value.Angle);
                SetValue(WellKnownTiltUseKey, value.WellKnownTiltUse);
            }
        }
        public AngleEstimationScheme AngleEstimatorScheme
        {
            get
            {
                return GetValue(AngleSchemeKey, AngleEstimationScheme.Default);
            }
            set
            {
                SetValue(AngleSchemeKey, value);
            }
        }
        public string LocationInputType
        {
            get
            {
                // The default is a localized resource string, so an unset value depends on the
                // current UI language.
                return GetValue(LocationInputTypeKey, TextMessages.LatitudeLongitude);
            }
            set
            {
                SetValue(LocationInputTypeKey, value);
            }
        }
        public Company Company
        {
            get
            {
                // Read as base64 binary through the restricted binder; null when unset or
                // unreadable.
                return GetValue(CompanyKey, (Company)null);
            }
            set
            {
                SetValue(CompanyKey, value);
            }
        }
        public Color LevelCompassConnectorColor
        {
            get
            {
                // Stored as base64 binary; red when unset or unreadable.
                return GetValue(LevelCompassConnectorColorKey, Color.Red);
            }
            set
            {
                SetValue(LevelCompassConnectorColorKey, value);
            }
        }
        public int LevelCompassConnectorWidth
        {
            get
            {
                return GetValue(LevelCompassConnectorWidthKey, 1);
            }
            set
            {
                SetValue(LevelCompassConnectorWidthKey, value);
            }
        }
        // Trace Diagram Form properties
        public Size TraceFormSize
        {
            get
            {
                // Same size rule as the main form: any side under 200 reads as Size.Empty.
                return ValidateFormSize(GetValue(TraceFormSizeKey, Size.Empty));
            }
            set
            {
                SetValue(TraceFormSizeKey, ValidateFormSize(value));
            }
        }
        public Point TraceFormLocation
        {
            get
            {
                return ValidateFormLocation(GetValue(TraceFormLocationKey, DefaultFormLocation), DefaultFormLocation);
            }
            set
            {
                SetValue(TraceFormLocationKey, ValidateFormLocation(value, DefaultFormLocation));
            }
        }
        public float TraceFormFontScale
        {
            get
            {
                // Defaults to a scale of 1.0.
                return GetValue(TraceFormFontScaleKey, 1.0F);
            }
            set
            {
                SetValue(TraceFormFontScaleKey, value);
            }
        }
        public bool TraceFormMaximized
        {
            get
            {
                return GetValue(TraceFormMaximizedKey, false);
            }
            set
            {
                SetValue(TraceFormMaximizedKey, value);
            }
        }

        // Report Editing Form properties
        public Size ReportEditorSize
        {
            get
            {
                // Same size rule as the main form: any side under 200 reads as Size.Empty.
                return ValidateFormSize(GetValue(ReportFormSizeKey, Size.Empty));
            }
            set
            {
                SetValue(ReportFormSizeKey, ValidateFormSize(value));
            }
        }
        public Point ReportEditorLocation
        {
            get
            {
                return ValidateFormLocation(GetValue(ReportFormLocationKey, DefaultFormLocation), DefaultFormLocation);
            }
            set
            {
                SetValue(ReportFormLocationKey, ValidateFormLocation(value, DefaultFormLocation));
            }
        }
        public float ReportEditorFontScale
        {
            get
            {
                // Defaults to a scale of 1.0.
                return GetValue(ReportFormFontScaleKey, 1.0F);
            }
            set
            {
                SetValue(ReportFormFontScaleKey, value);
            }
        }
        public bool ReportEditorMaximized
        {
            get
            {
                return GetValue(ReportFormMaximizedKey, false);
            }
            set
            {
                SetValue(ReportFormMaximizedKey, value);
            }
        }

        // System location set to default
        public KnownPictureLayout SystemLayoutType
        {
            get
            {
                // Defaults to KnownPictureLayout.SinglePicture when unset.
                return GetValue(SystemLayoutTypeKey, KnownPictureLayout.SinglePicture);
            }
            set
            {
                SetValue(SystemLayoutTypeKey, value);
            }
        }

        // core setting for array finder
        public double IdealTilt
        {
            get
            {
                // Reads -1.0 until a value has been stored.
                return GetValue(IdealTiltKey, -1.0);
            }
            set
            {
                SetValue(IdealTiltKey, value);
            }
        }
        public double IdealAzimuth
        {
            get
            {
                // Reads -1.0 until a value has been stored.
                return GetValue(IdealAzimuthKey, -1.0);
            }
            set
            {
                SetValue(IdealAzimuthKey, value);
            }
        }



        // selection of sunpath or trace bird bath
        public TraceSelectionType TraceDiagramOnReport
        {
            get
            {
                // Defaults to TraceSelectionType.TemplateAndDiagram when unset.
                return GetValue(TraceDiagramOnReportKey, TraceSelectionType.TemplateAndDiagram);
            }
            set
            {
                SetValue(TraceDiagramOnReportKey, value);
            }
        }
        // sunpath calculations
        public int[] SunpathMonthDay
        {
            get
            {
                // Stored as base64 binary; null when unset or unreadable.
                return GetValue<int[]>(SunpathMonthDayKey, null);
            }
            set
            {
                SetValue(SunpathMonthDayKey, value);
            }
        }
        public bool ShowAzimuthAltitudeData
        {
            get
            {
                return GetValue(ShowAzimuthAltitudeDataKey, false);
            }
            set
            {
                SetValue(ShowAzimuthAltitudeDataKey, value);
            }
        }
        public int SunpathYear
        {
            get
            {
                // A stored year is kept only during the calendar year in which it was set; in any
                // later year the getter resets it to the current year and records that. Example:
                // set to 2030 during year Y, it reads 2030 throughout Y and reads Y+1 once Y+1
                // begins. With nothing stored, the set-year reads 0, so the first read stores the
                // current year. The getter can therefore change stored values.
                int previousValue = GetValue(SunpathYearKey, DateTime.Now.Year);
                int lastSetValue = GetValue(SunpathSetYearKey, 0);

                if (lastSetValue != DateTime.Now.Year)
                {
                    previousValue = DateTime.Now.Year;
                    SetValue(SunpathYearKey, previousValue);
                    SetValue(SunpathSetYearKey, previousValue);
                }
                return previousValue;
            }
            set
            {
                // Records the current calendar year with the value so the getter can tell later
                // whether it is stale.
                SetValue(SunpathYearKey, value);
                SetValue(SunpathSetYearKey, DateTime.Now.Year);
            }
        }
        public Color TraceColor
        {
            get
            {
                // Stored as base64 binary; yellow when unset or unreadable.
                return GetValue(TraceColorKey, Color.Yellow);
            }
            set
            {
                SetValue(TraceColorKey, value);
            }
        }

        public bool ReverseSunpath
        {
            get
            {
                return GetValue(ReverseSunpathKey, false);
            }
            set
            {
                SetValue(ReverseSunpathKey, value);
            }
        }

        public bool UseMetricUnits
        {
            get
            {
                return GetValue(UseMetricUnitsKey, false);
            }
            set
            {
                SetValue(UseMetricUnitsKey, value);
            }
        }

        public bool DisplayDCSystemSize
        {
            get
            {
                // Both system size display flags default to true.
                return GetValue(DisplayDCSystemSizeKey, true);
            }
            set
            {
                SetValue(DisplayDCSystemSizeKey, value);
            }
        }

        public bool DisplayACSystemSize
        {
            get
            {
                return GetValue(DisplayACSystemSizeKey, true);
            }
            set
            {
                SetValue(DisplayACSystemSizeKey, value);
            }
        }

        public string ReportFontName
        {
            get
            {
                // Arial is returned when no font name is stored.
                return this.GetValue<string>(ReportFontNameKey, _defaultReportFontName);
            }
            set
            {
                this.SetValue(ReportFontNameKey, value);
            }
        }
        public static string DefaultReportFontName
        {
            get
            {
                return _defaultReportFontName;
            }
        }

        public string ReportTitleFontName
        {
            get
            {
                return this.GetValue<string>(ReportTitleFontNameKey, _defaultReportTitleFontName);
            }
            set
            {
                this.SetValue(ReportTitleFontNameKey, value);
            }
        }
        public static string DefaultReportTitleFontName
        {
            get
            {
                return _defaultReportTitleFontName;
            }
        }

        public float ReportFontSize
        {
            get
            {
                // Floats are stored as text and parsed under the culture set in GetValue.
                return this.GetValue<float>(ReportFontSizeKey, _defaultReportFontSize);
            }
            set
            {
                this.SetValue(ReportFontSizeKey, value);
            }
        }
        public static float DefaultReportFontSize
        {
            get
            {
                return _defaultReportFontSize;
            }
        }

        public float ReportTitleFontSize
        {
            get
            {
                return this.GetValue<float>(ReportTitleFontSizeKey, _defaultReportTitleFontSize);
            }
            set
            {
                this.SetValue(ReportTitleFontSizeKey, value);
            }
        }
        public static float DefaultReportTitleFontSize
        {
            get
            {
                return _defaultReportTitleFontSize;
            }
        }

        public bool EnableCSI
        {
            get
            {
                return this.GetValue<bool>(EnableCSIKey, false);
            }
            set
            {
                this.SetValue(EnableCSIKey, value);
            }
        }


        public string ReportType
        {
            get
            {
                // The TiltAngle getter checks this value for the DefaultReportType substring.
                return this.GetValue<string>(ReportTypeKey, DefaultReportType);
            }
            set
            {
                this.SetValue(ReportTypeKey, value);
            }
        }


        /// <summary>   Gets the deciduous first month. </summary>
        ///
        /// <param name="latitude">   The latitude. </param>
        ///
        /// <returns>   The deciduous first month. </returns>

        public int GetDeciduousFirstMonth(double latitude)
        {
            // -1 means unset; the default is 9 for latitude 0 or north and 3 for south of the
            // equator.
            int retVal = GetValue<int>(DeciduousFirstMonthKey, -1);

            if (retVal == -1)
            {
                if (latitude >= 0)
                {
                    retVal = 9;
                }
                else
                {
                    retVal = 3;
                }
            }
            return retVal;
        }

        /// <summary>   Sets the deciduous first month. </summary>
        ///
        /// <param name="month">    The month. </param>

        public void SetDeciduousFirstMonth(int month)
        {
            SetValue(DeciduousFirstMonthKey, month);
        }
        public int GetDeciduousLastMonth(double latitude)
        {
            // When unset, the last month is six after the first, wrapped past 11 into the range 0
            // to 11. Example: first month 9 gives 15, wrapped to 3; first month 3 gives 9. A
            // stored first month is used in place of the latitude default.
            int retVal = GetValue<int>(DeciduousLastMonthKey, -1);

            if (retVal == -1)
            {
                int firstMonth = GetDeciduousFirstMonth(latitude);
                retVal = firstMonth + 6;
                if (retVal > 11)
                {
                    retVal -= 12;
                }
            }
            return retVal;
        }
        public void SetDeciduousLastMonth(int month)
        {
            SetValue(DeciduousLastMonthKey, month);
        }
        public int DeciduousTransparency
        {
            get
            {
                // Defaults to 50 when unset.
                return this.GetValue<int>(DeciduousTransparencyKey, 50);
            }
            set
            {
                this.SetValue(DeciduousTransparencyKey, value);
            }
        }



        public string CurrentCulture
        {
            get
            {
                // An empty value is not written by Save, so an empty name and an unset one read
                // back the same.
                return this.GetValue<string>(CurrentCultureKey, "");

            }
            set
            {
                this.SetValue(CurrentCultureKey, value);
            }
        }
        public string CurrentUICulture
        {
            get
            {
                return this.GetValue<string>(CurrentUICultureKey, "");
            }
            set
            {
                this.SetValue(CurrentUICultureKey, value);
            }
        }

        // getting and setting rectilinear parameters
        public int RectilinearMaxWidth
        {
            get
            {
                // Defaults to 1500 when unset.
                return GetValue(RectilinearMaxWidthKey, 1500);
            }
            set
            {
                SetValue(RectilinearMaxWidthKey, value);
            }
        }
        public int RectilinearMaxHeight
        {
            get
            {
                // Defaults to 720 when unset.
                return GetValue(RectilinearMaxHeightKey, 720);
            }
            set
            {
                SetValue(RectilinearMaxHeightKey, value);
            }
        }
        public bool UseRectilinear
        {
            get
            {
                return GetValue(UseRectilinearKey, false);
            }
            set
            {
                SetValue(UseRectilinearKey, value);
            }
        }

        // to show splash screen when starting program.

        public bool ShowSplash
        {
            get
            {
                return this.GetValue<bool>(ShowSplashKey, true);
            }
            set
            {
                this.SetValue(ShowSplashKey, value);
            }
        }



        // property to read Max Report Columns from user configuration. If it doesn't exist, by default, 20.
        public int MaxReportColumnsPerPage
        {
            get
            {
                return this.GetValue<int>(MaxReportColumnsPerPageKey, 20);
            }
            set
            {
                this.SetValue(MaxReportColumnsPerPageKey, value);
            }
        }
        /// remembering Option Form position
        public Point OptionFormLocation
        {
            get
            {
                // Unlike the other form locations, this value is neither validated nor clamped to
                // the primary screen.
                return this.GetValue<Point>(OptionFormLocationKey, Point.Empty);
            }
            set
            {
                this.SetValue(OptionFormLocationKey, value);
            }
        }



        // remembering defaults of report font size for column (device).
        public float ColumnFontSize
        {
            get
            {
                // Shares the 10-point report font size default.
                return this.GetValue<float>(ColumnFontSizeKey, _defaultReportFontSize);
            }
            set
            {
                this.SetValue(ColumnFontSizeKey, value);
            }
        }

        // remembering defaulst of report font size for PDF
        public float PDFDefaultFontSize
        {
            get
            {
                return this.GetValue<float>(PDFDefaultFontSizeKey, 8.0F);
            }
            set
            {
                this.SetValue(PDFDefaultFontSizeKey, value);
            }
        }
        public float PDFColumnFontSize
        {
            get
            {
                return this.GetValue<float>(PDFColumnFontSizeKey, 8.0f);
            }
            set
            {
                this.SetValue(PDFColumnFontSizeKey, value);
            }
        }
        public float PDFTitleFontSize
        {
            get
            {
                return this.GetValue<float>(PDFTitleFontSizeKey, 12.0F);

            }
            set
            {
                this.SetValue(PDFTitleFontSizeKey, value);
            }
        }

        public bool DisableOpenCv
        {
            get
            {
                return GetValue(DisableOpenCvKey, false);
            }
            set
            {
                SetValue(DisableOpenCvKey, value);
            }
        }

        public bool EnableAlternateImageSources
        {
            get
            {
                return GetValue(EnableAlternateImageSourcesKey, false);
            }
            set
            {
                SetValue(EnableAlternateImageSourcesKey, value);
            }
        }

        public bool EnableAlternateWeatherDataSources
        {
            get
            {
                // Defaults to true, unlike the other feature flags here.
                return GetValue(EnableAlternateWeatherDataSourcesKey, true);
            }
            set
            {
                SetValue(EnableAlternateWeatherDataSourcesKey, value);
            }
        }

        // To enable decduous shading
        public bool EnableDeciduousShadingForPV
        {
            get
            {
                return GetValue(EnableDeciduousShadingForPVKey, false);
            }
            set
            {
                SetValue(EnableDeciduousShadingForPVKey, value);
            }
        }

        // system losses configuration
        public SystemLosses SystemLosses
        {
            get
            {
                // In category mode each loss is read from its own key with its own default, for
                // example soiling 0.02 and connections 0.005; otherwise a single combined loss is
                // read, defaulting to SystemLosses.DefaultSystemLosses. Category mode is the
                // default.
                bool useCategories = this.GetValue(UseCategoriesKey, true);

                if (useCategories)
                {
                    double soiling = this.GetValue(SoilingKey, 0.02);
                    double shading = this.GetValue(ShadingKey, 0.0);
                    double snow = this.GetValue(SnowKey, 0.0);
                    double mismatch = this.GetValue(MismatchKey, 0.02);
                    double wiring = this.GetValue(WiringKey, 0.02);
                    double connections = this.GetValue(ConnectionsKey, 0.005);
                    double lightInducedDegradation = this.GetValue(LightInducedDegradationKey, 0.015);
                    double nameplateRating = this.GetValue(NameplateRatingKey, 0.01);
                    double age = this.GetValue(AgeKey, 0.0);
                    double availability = this.GetValue(AvailabilityKey, 0.03);

                    return new SystemLosses(soiling, shading, snow, mismatch, wiring, connections,
                        lightInducedDegradation, nameplateRating, age, availability);
                }
                else
                {
                    double systemLosses = this.GetValue(SystemLossesKey, SystemLosses.DefaultSystemLosses);

                    return new SystemLosses(systemLosses);
                }
            }
            set
            {
                // In single-value mode only the flag and the total are written, so any stored
                // category values stay in place and are used again when category mode returns.
                if (value.UseCategories)
                {
                    this.SetValue(UseCategoriesKey, true);
                    this.SetValue(SoilingKey, value.Soiling);
                    this.SetValue(ShadingKey, SystemLosses.Shading);
                    this.SetValue(SnowKey, value.Snow);
                    this.SetValue(MismatchKey, value.Mismatch);
                    this.SetValue(WiringKey, value.Wiring);
                    this.SetValue(ConnectionsKey, value.Connections);
                    this.SetValue(LightInducedDegradationKey, value.LightInducedDegradation);
                    this.SetValue(NameplateRatingKey, value.NameplateRating);
                    this.SetValue(AgeKey, value.Age);
                    this.SetValue(AvailabilityKey, value.Availability);
                }
                else
                {
                    this.SetValue(UseCategoriesKey, false);
                    this.SetValue(SystemLossesKey, value.SystemLoss);
                }
            }
        }

        public bool UseSystemLosses
        {
            get
            {
                // Defaults to true when unset.
                return this.GetValue(UseSystemLossesKey, true);
            }
            set
            {
                this.SetValue(UseSystemLossesKey, value);
            }
        }

        public float FontScale
        {
            get
            {
                // Defaults to 1.0 when unset.
                return this.GetValue(FontScaleKey, 1.0F);
            }
            set
            {
                this.SetValue(FontScaleKey, value);
            }
        }

        public bool EnableShadedDiffuseProduction
        {
            get
            {
                return GetValue(EnableShadedDiffuseProductionKey, false);
            }
            set
            {
                SetValue(EnableShadedDiffuseProductionKey, value);
            }
        }

        // for altitude dimming
        public bool UseAverageAltitudeData
        {
            get
            {
                // Defaults to true when unset.
                return this.GetValue(UseAverageAltitudeDataKey, true);
            }
            set
            {
                this.SetValue(UseAverageAltitudeDataKey, value);
            }
        }

        // to support putting solar values on a template
        public bool PutSolarValuesOnTemplate
        {
            get
            {
                // Reads and writes the key under its stored spelling; defaults to false.
                return this.GetValue(PutSolarValuesOnTemplateKey, false);
            }
            set
            {
                this.SetValue(PutSolarValuesOnTemplateKey, value);
            }
        }
    }
}
