/*
 * Loads a saved report from XML, deserializes its report element, and brings older data forward:
 * missing report types, zip-code-only locations, lettered WMO numbers, user data points and
 * deciduous shade areas. The parsed XmlDocument is kept in a static field, so Open must run first;
 * GetConvertedStream, ConvertTo400 and GetDocumentNode all read that last-loaded document, and a
 * later Open replaces it for every caller. VersionChanges is shared by Open and ConvertTo400 and
 * may stop early by setting AddCSIPlugin, after which Open returns the report without importing
 * plugin data. ConvertTo400 rebuilds plugin data from loose legacy elements in the raw document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;


using BrinoTra.Plugin;
using BrinoTra.Plugin.Types;

using BrinoTra.Types;
using BrinoTra.Types.ImageProcessing;
using BrinoTra.Types.Resources;
using BrinoTra.Types.Serialization;
using BrinoTra.Types.Serialization.Obsolete;

namespace BrinoTra.Types.ReportConversions
{
	/// <summary>
	/// Encapsulates logic for migrating a report file from v4.0.0 to 3.9.16.0
	/// </summary>
    public class ReportConverter400 : ReportConverter
    {
        /// <summary>
        /// Last document loaded by Open, shared by all static members; it is null until Open has
        /// run, so calling the others first throws.
        /// </summary>
        private static XmlDocument document;
        /// <summary>
        /// Whether GetConvertedStream has already rewritten the shared document; Open resets it to
        /// false for each newly loaded file.
        /// </summary>
        private static bool convertedStream;

		/// <summary>
		/// Opens a report file and upgrades it from the specifies version, if needed.
		/// </summary>
		public override MultiImageTraceReport Open(string fileName)
        {
            try
            {
                convertedStream = false;
                document = new XmlDocument();
                document.Load(fileName);
                // Exactly one wrapper element is required; zero or several mean the file is
                // rejected.
                XmlNodeList nodeList = document.GetElementsByTagName("MELRIREX4-Wrapper");
                if (nodeList.Count != 1)
                {
                    throw new InvalidReportException();
                }

                // Declares ZipCodeLocation as an extra known type so the serializer can read
                // locations stored as that type.
                Type[] overrides = { typeof(ZipCodeLocation) };
                XmlSerializer xmlSerializer =
                    new XmlSerializer(typeof(MultiImageTraceReport), overrides);
                nodeList = document.GetElementsByTagName("MultiImageTraceReportType");
                // The report element must also appear exactly once; only that element is
                // deserialized, not the whole file.
                if (nodeList.Count != 1)
                {
                    throw new InvalidReportException();
                }

                // Parses the element's outer markup as a fragment, so deserialization starts at
                // that element.
                XmlTextReader xmlReader = new XmlTextReader(nodeList[0].OuterXml, XmlNodeType.Element, null);
                MultiImageTraceReport report = (MultiImageTraceReport)xmlSerializer.Deserialize(xmlReader);

                report.FixUpReferences();

                // For a CSI report with CSI disabled this only sets AddCSIPlugin, and the check
                // below then returns at once, skipping plugin import, sorting and pruning.
                VersionChanges(ref report);

                if (report.AddCSIPlugin)
                    return report;

                //Import plugin data
                MELRIREXPluginProvider.ForEachPlugin(delegate (MELRIREXPlugin plugin)
                {
                    // Plugins with no data name are skipped; each element named after the data
                    // name is handed to the plugin in document order.
                    string dataName = plugin.GetDataName;
                    if (!string.IsNullOrEmpty(dataName))
                    {
                        nodeList = document.GetElementsByTagName(dataName);
                        foreach (XmlNode node in nodeList)
                        {
                            // Each reader is passed unread, positioned before the element;
                            // ConvertTo400, by contrast, advances its reader first.
                            xmlReader = new XmlTextReader(node.OuterXml, XmlNodeType.Element, null);
                            plugin.LoadReportData(xmlReader);
                        }
                    }

                    return true;
                });

                // Processes pending window messages before the image work below.
                Application.DoEvents();

                //Reorder images to make sure they're obvious to the user
                if (report.Images.Count > 1)
                {
                    report.Images.Sort(new ReportImageComparer());
                }

                //Remove images that will otherwise not show up and can't be converted
                if (report.SystemPictureLayout.LayoutDataPoints.Count != 0 &&
                    report.Images.Count > report.SystemPictureLayout.LayoutDataPoints.Count)
                {
                    // Pruning runs only when the layout has points and there are more images than
                    // points. Each layout index keeps its first image; later images with the same
                    // index are marked for removal. Example: images mapping to indices 0, 1, 0, 2
                    // mark image 2.
                    List<int> layoutDataPointIndices = new List<int>();
                    // Positions are pushed in ascending order, so the stack returns them highest
                    // first and each RemoveAt leaves the lower positions still to remove
                    // unchanged; with marks 1 and 3, removing 3 then 1 removes the right images.
                    Stack<int> imageIndiciesToRemove = new Stack<int>();

                    //First, push indicies of images not in layout onto stack and determine
                    //layout indicies that are in use
                    for (int i = 0; i < report.Images.Count; i++)
                    {
                        ReportImage image = report.Images[i];
                        int layoutDataPointIndex =
                            image.Report.SystemPictureLayout.GetIndexOfDataPointId(image.AssociatedLayoutDataPoint);

                        if (layoutDataPointIndices.Contains(layoutDataPointIndex))
                        {
                            imageIndiciesToRemove.Push(i);
                        }
                        else
                        {
                            layoutDataPointIndices.Add(layoutDataPointIndex);
                        }
                    }

                    //Process indicies of images will to remove to remove the corresponding images
                    while (imageIndiciesToRemove.Count > 0)
                    {
                        int indexToRemove = imageIndiciesToRemove.Pop();
                        report.Images.RemoveAt(indexToRemove);
                    }

                    //Reorganize images to make them obvious
                    report.Images.Sort(new ReportImageComparer());

                    //Force a dirty state and reanalyze images
                    report.ReanalyzeImages = true;
                    // Both flags are set whenever this branch runs, even if no image turned out to
                    // be removed.
                    report.IsDirty = true;
                }

                return report;
            }
            catch (Exception ex)
            {
                // Every failure, including the InvalidReportException thrown above, reaches
                // callers wrapped as the inner exception of a new InvalidReportException.
                throw new InvalidReportException(ex);
            }
        }

        /// <summary>
        /// Gets a stream for the report file with all of the conversions for 
        /// this version of the report file.
        /// 
        /// Note that the second call to this function will return a stream with 
        /// no conversions.  This is because after the conversions are applied,
        /// the original (unconverted) version is "down converted" to the later version.
        /// 
        /// If the conversion had taken place on the document twice, the resulting
        /// down conversion would be corrupt.
        /// </summary>
        public static Stream GetConvertedStream()
        {
            // The caller owns the returned stream, which holds the whole serialized document in
            // memory.
            MemoryStream ms = new MemoryStream();
            // The rewrite edits the shared document in place, so it must run only once per loaded
            // file; later calls save the already rewritten document.
            if (!convertedStream)
            {
                string[] elementNames = { "PanelCharacteristics", "InverterCharacteristics" };

                foreach (string name in elementNames)
                {
                    XmlNodeList nodeList = document.GetElementsByTagName(name);
                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        // Each matching element is replaced by a copy that keeps its name and
                        // child content: RemoveAll strips the clone's attributes and children, and
                        // InnerXml then restores only the children, so the net change is dropping
                        // the element's attributes.
                        XmlNode clonedNode = nodeList[i].Clone();
                        clonedNode.RemoveAll();
                        clonedNode.InnerXml = nodeList[i].InnerXml;
                        nodeList[i].ParentNode.ReplaceChild(clonedNode, nodeList[i]);
                    }
                }

                convertedStream = true;
            }

            document.Save(ms);

            // Rewinds so the caller reads from the start rather than from the end left by Save.
            ms.Seek(0, SeekOrigin.Begin);
            return ms;
        }

        /// <summary>
        /// Handles changes between older versions of MELRIREX and 5.0.0 that 
        /// will need to be folded forward to later versions
        /// </summary>
        /// <param name="report"></param>
        private static void VersionChanges(ref MultiImageTraceReport report)
        {
            // A report with no type, or a type without a name, gets Ecological when the tilt
            // setting is UseEcological and PV otherwise.
            if (report.ReportType == null || report.ReportType.InvariantTypeName == null)
            {
                report.ReportType = report.AnalysisSettings.TiltAngle.WellKnownTiltUse == 
                    WellKnownTiltUse.UseEcological ? new ReportType("Ecological"):
                    new ReportType("PV");
            }
            else if (report.ReportType.InvariantTypeName.StartsWith("CSI", StringComparison.Ordinal) && 
                !UserConfiguration.GetSingleton().EnableCSI)
            {
                // The ordinal match is case-sensitive, so only names starting with exactly CSI
                // reach here; returning skips the location, WMO, data point and rectilinear steps
                // below.
                report.AddCSIPlugin = true;
                return; //Shouldn't be anymore changes to make, as the CSI plugin is about to be loaded
            }

            //Convert old reports to have CodedLocations.
            if (!(report.Location is CodedLocation))
            {
                //Default of ZipCode only should be used for very old reports, nothing in between.
                string zipCode = GetDocumentNode("ZipCode");

                // The zip code comes from the raw document, not the deserialized report; only a
                // non-empty value with a CityStateLocation is converted, with country fixed to
                // USA, and other location types are left as they are.
                if (!String.IsNullOrEmpty(zipCode))
                {
                    CityStateLocation loc = report.Location as CityStateLocation;
                    if (loc != null)
                    {
                        report.Location = new CodedLocation(zipCode, "ZipCode", loc.City,
                            loc.State, "USA", loc.Latitude, loc.Longitude);
                    }
                }
            }

            //parse out the WMO for the line 529df_myWeather.txt\n
            try
            {
                // Only EnergyPlus station reports have their WMO number trimmed. A null WmoNumber
                // makes Regex throw ArgumentNullException, an ArgumentException, which the catch
                // below logs before carrying on.
                if (report.AnalysisSettings.WeatherDataSource == WeatherDataSource.EnergyPlusWeatherStation)
                {
                    // Matches a whole value of one to six digits followed by one lowercase letter;
                    // for example 12345b matches, while 12345 and 12345B do not.
                    bool matched = Regex.IsMatch(report.AnalysisSettings.WeatherStation.WmoNumber, @"\A\d{1,6}[a-z]{1}\Z", RegexOptions.Multiline);

                    if (matched)
                    {
                        // Keeps only the captured digits, dropping the trailing letter: 12345b
                        // becomes 12345.
                        string newWMOValue = 
                            Regex.Replace(report.AnalysisSettings.WeatherStation.WmoNumber, @"(\d{1,6})[a-z]{1}", "$1");
                        report.AnalysisSettings.WeatherStation.WmoNumber = newWMOValue;
                    }
                }
            }
            catch (ArgumentException ex)
            {
                Logger.LogException("[ReportConverter4.0.0::VersionChanges] ", ex);
            }

            // Runs for every report not stopped by the CSI check above.
            ConvertUserDataPoints(report);

            // Only the first image's saved rectilinear image, with the report latitude, feeds
            // SetRectilinearDimensions.
            if (report.Images.Count > 0)
            {
                RectilinearData rectData = report.Images[0].RectilinearData;
                if (rectData != null && rectData.SavedRectilinearImage != null)
                {
                    Rectilinear.SetRectilinearDimensions(rectData.SavedRectilinearImage.GetImage(), report.Location.Latitude);
                }
            }
        }

        /// <summary>
        /// Returns the text of an element by tag name from the shared document: with one match or
        /// three or more it takes the first, with exactly two the second, and with none null.
        /// Example: two ZipCode elements return the second one's text.
        /// </summary>
        private static string GetDocumentNode(string name)
        {
            XmlNodeList nodeList = document.GetElementsByTagName(name);

            if (nodeList.Count == 1 || nodeList.Count > 2)
            {
                return nodeList[0].InnerText;
            }
            else if (nodeList.Count == 2)
            {
                return nodeList[1].InnerText;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reapplies VersionChanges to the given report, marks its images for reanalysis and
        /// rebuilds CSI plugin data from loose legacy elements in the shared document, so Open must
        /// have loaded that document first.
        /// </summary>
        public static MultiImageTraceReport ConvertTo400(MultiImageTraceReport report)
        {
            VersionChanges(ref report);

            report.ReanalyzeImages = true;

            // Utility and Customer default to Undefined and CSIRating to 0 when absent; the
            // remaining values are resolved below.
            string utility = GetDocumentNode("Utility") ?? "Undefined";
            string customer = GetDocumentNode("Customer") ?? "Undefined";
            string cecRating = GetDocumentNode("xxxcecRating");
            string csiRating = GetDocumentNode("CSIRating") ?? "0";
            string designFactor = GetDocumentNode("designFactor");
            string incentiveRate = GetDocumentNode("incentiveRate");
            string incentive = GetDocumentNode("incentive");
            string optimalTilt = GetDocumentNode("optimalTilt");
            string optimalAzimuth = GetDocumentNode("optimalAzimuth");

            // Each value is first looked up under one element name and, if missing or empty, under
            // a second name, defaulting to 0 when that is absent too.
            if (string.IsNullOrEmpty(optimalAzimuth))
            {
                optimalAzimuth = GetDocumentNode("OptimalAzimuth") ?? "0";
            }
            if (string.IsNullOrEmpty(optimalTilt))
            {
                optimalTilt = GetDocumentNode("OptimalTilt") ?? "0";
            }
            if (string.IsNullOrEmpty(incentive))
            {
                incentive = GetDocumentNode("Incentive") ?? "0";
            }
            if (string.IsNullOrEmpty(incentiveRate))
            {
                incentiveRate = GetDocumentNode("IncentiveRate") ?? "0";
            }
            if (string.IsNullOrEmpty(designFactor))
            {
                designFactor = GetDocumentNode("DesignFactor") ?? "0";
            }
            if (string.IsNullOrEmpty(cecRating))
            {
                cecRating = GetDocumentNode("CECRating") ?? "0";
            }

            // Compared as text, so only an empty value or exactly 0 skips this; 0.0 would still go
            // on to build plugin data.
            if (!string.IsNullOrEmpty(incentiveRate) && !incentiveRate.Equals("0"))
            {
                bool foundPlugin = false;
                MELRIREXPlugin desiredPlugin = null;
                // With CSI disabled, the report is flagged for the CSI plugin and returned without
                // plugin data.
                if (!UserConfiguration.GetSingleton().EnableCSI)
                {
                    report.AddCSIPlugin = true;
                    return report;
                }
                // Only a type named exactly PV is renamed to CSI; other types, such as Ecological,
                // keep their name.
                if (report.ReportType.InvariantTypeName.Equals("PV"))
                {
                    report.ReportType.InvariantTypeName = "CSI";
                }

                // Takes the first plugin whose data name is CSIToolData; if none exists, nothing
                // is loaded but the type rename above still stands.
                foreach (MELRIREXPlugin plugin in MELRIREXPluginProvider.Tools)
                {
                    string dataName = plugin.GetDataName;
                    if (!string.IsNullOrEmpty(dataName) && dataName.Equals("CSIToolData"))
                    {
                        foundPlugin = true;
                        desiredPlugin = plugin;
                        break;
                    }
                }

                if (foundPlugin)
                {
                    // Values are XML-escaped before insertion, so a legacy value containing
                    // markup characters still yields a well-formed fragment.
                    string xml = string.Format(CultureInfo.InvariantCulture,
                                               "<CSIToolData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" " +
                                               "xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" +
                                               "<UtilityType>{0}</UtilityType>" +
                                               "<CustomerType>{1}</CustomerType>" +
                                               "<IncentiveType>EPBB</IncentiveType>" +
                                               "<MountingMethod>OverSixInchAverageStandoff</MountingMethod>" +
                                               "<CECRating>{2}</CECRating>" +
                                               "<CSIRating>{3}</CSIRating>" +
                                               "<DesignFactor>{4}</DesignFactor>" +
                                               "<IncentiveRate>{5}</IncentiveRate>" +
                                               "<Incentive>{6}</Incentive>" +
                                               "<OptimalTilt>{7}</OptimalTilt>" +
                                               "<OptimalAzimuth>{8}</OptimalAzimuth>" +
                                               "<WebStatus>Current</WebStatus>" +
                                               "</CSIToolData>", SecurityElement.Escape(utility), SecurityElement.Escape(customer),
                                               SecurityElement.Escape(cecRating), SecurityElement.Escape(csiRating),
                                               SecurityElement.Escape(designFactor), SecurityElement.Escape(incentiveRate),
                                               SecurityElement.Escape(incentive), SecurityElement.Escape(optimalTilt),
                                               SecurityElement.Escape(optimalAzimuth));
                    XmlTextReader reader = new XmlTextReader(xml, XmlNodeType.Element, null);
				    //position the reader on the CSIToolData element
				    reader.Read();
                    // The plugin sees default text such as 0 or Undefined wherever legacy elements
                    // were absent.
                    desiredPlugin.LoadReportData(reader);
                }
            }

            return report;
        }

        /// <summary>
        /// Moves each image from old UserDataPoints to ShadeDistanceInfo and turns deciduous
        /// AllAreas into Areas, wrapping every OffsetFactor in a ShadeDataPoint in its original
        /// order.
        /// </summary>
        private static void ConvertUserDataPoints(MultiImageTraceReport report)
        {
			for (int i = 0; i < report.Images.Count; i++)
			{
				ReportImage image = report.Images[i];
                UserDataPoints userDataPoints = image.UserDataPoints;
                // Images without UserDataPoints keep their existing ShadeDistanceInfo.
                if (userDataPoints != null)
                {
                    ShadeDistanceInfo shadeDistanceInfo = new ShadeDistanceInfo();
                    image.ShadeDistanceInfo = shadeDistanceInfo;
                    // Clearing the old property leaves only the new form, so running this again on
                    // the same report does not rebuild it.
                    image.UserDataPoints = null;
                    shadeDistanceInfo.LevelOffset = userDataPoints.LevelOffset;
                    shadeDistanceInfo.CompassOffset = userDataPoints.CompassOffset;

                    // A null offsets list still yields a ShadeDistanceInfo, with only the level
                    // and compass offsets copied.
                    List<OffsetFactor> defaultShadeArea = userDataPoints.DataPointOffsets;
                    if (defaultShadeArea != null)
                    {
                        foreach (OffsetFactor offsetFactor in defaultShadeArea)
                        {
                            ShadeDataPoint shadeDataPoint = new ShadeDataPoint(offsetFactor);
                            shadeDistanceInfo.ShadeDataPoints.Add(shadeDataPoint);
                        }
                    }
                }

                if (image.DeciduousShadeArea != null && image.DeciduousShadeArea.AllAreas != null)
                {
                    List<List<OffsetFactor>> allAreas = image.DeciduousShadeArea.AllAreas;
                    image.DeciduousShadeArea.AllAreas = null; //Fully down convert to old format.
                    var allAreasAsShadeDataPoints = new List<List<ShadeDataPoint>>();
                    foreach (List<OffsetFactor> source in allAreas)
                    {
                        var destination = new List<ShadeDataPoint>();
                        foreach (OffsetFactor offsetFactor in source)
                        {
                            ShadeDataPoint shadeDataPoint = new ShadeDataPoint(offsetFactor);
                            destination.Add(shadeDataPoint);
                        }

                        allAreasAsShadeDataPoints.Add(destination);
                    }

                    // An empty AllAreas list is still nulled above, but Areas is left unchanged in
                    // that case.
                    if (allAreasAsShadeDataPoints.Count > 0)
                    {
                        //Need to set the user area on DeciduousShadeArea
                        //since this is the first version this was set.
                        image.DeciduousShadeArea.Areas = allAreasAsShadeDataPoints;
                    }
                }
            }
        }
    }
}
