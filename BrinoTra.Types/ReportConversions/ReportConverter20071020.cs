/*
 * Reads a report from the stream that ReportConverter400.GetConvertedStream returns and fixes an
 * electric cost that was stored as a percent. It then fills in defaults that older reports left
 * unset and passes the result to ReportConverter400.ConvertTo400. Open and ConvertTo20071020 both
 * go through VersionChanges, so every defaulting rule applies on both paths. Any failure inside
 * Open surfaces as InvalidReportException.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.ReportConversions
{
    public class ReportConverter20071020 : ReportConverter
    {
        public override MultiImageTraceReport Open(string fileName)
        {
            try
            {
                // ZipCodeLocation is registered as an extra known type so that elements of that
                // obsolete location class can be deserialized.
                Type[] extraTypes = {typeof (Serialization.Obsolete.ZipCodeLocation)};
                XmlSerializer ser = new XmlSerializer(typeof (MultiImageTraceReport), extraTypes);
                Stream fs = ReportConverter400.GetConvertedStream();
                MultiImageTraceReport report =
                    (MultiImageTraceReport) ser.Deserialize(fs);
                fs.Close();
                // A report without DerateSettings is rejected here, and the catch below wraps this
                // exception in another InvalidReportException.
                if (report.DerateSettings == null) throw new InvalidReportException();
                report.FixUpReferences();


                // fix ICAP001316
                // if ElectricCost is set as a percent instead of (percent / 100) then the 
                // 'Best Case Energy Offset' is > the total electrict bill
                // This detects this case and fixes it

                double bestCase = 0, usage = 0;
                // flag counts matched columns so the scan can stop after two hits; a column that
                // is never found leaves its value at 0.
                int flag = 0;
                for (int i = 0; i < report.AggregateColumnData.Count; i++)
                {
                    var cd = report.AggregateColumnData[i];
                    if (cd.ColumnId == (new Guid("{02504b11-d9e2-43fc-89ec-2473269dabdd}")))
                    {
                        // A value that fails to parse throws, and the catch turns that into
                        // InvalidReportException.
                        bestCase = double.Parse(cd.SummaryLine1.Value, NumberStyles.Any, CultureInfo.CurrentCulture);
                        flag++;
                        if (flag == 2) break;
                        continue;
                    }
                    if (cd.Name == "Actual AC Power (KWH)")
                    {
                        usage = double.Parse(cd.SummaryLine1.Value, CultureInfo.CurrentCulture);
                        flag++;
                        if (flag == 2) break;
                    }
                }
                double electricCost = report.AnalysisSettings.ElectricCost;
                // Example: ElectricCost 12, usage 1000 and bestCase 100 give 12000 > 9900, so the
                // cost becomes 0.12. A cost of 1 or less, or a usage of 0 (column absent), leaves
                // the value unchanged.
                if (electricCost > 1 && usage > 0 && usage*electricCost > bestCase*99)
                {
                    report.AnalysisSettings.ElectricCost = report.AnalysisSettings.ElectricCost/100;
                }

                report = VersionChanges(report);
                return report;
            }
            catch (Exception ex)
            {
                throw new InvalidReportException(ex);
            }
        }

        /// <summary>
        /// Fills values that older reports leave at 0 or -1, where -1 marks an angle that was never
        /// set.
        /// </summary>
        private static MultiImageTraceReport VersionChanges(MultiImageTraceReport report)
        {
            var location = report.Location;
            if (report.DerateSettings.DerateDCWiring == 0)
            {
                report.DerateSettings.DerateDCWiring = .98;
            }
            if (report.AnalysisSettings.WeatherDataSource == WeatherDataSource.EnergyPlusWeatherStation)
            {
                // A weather station missing its WMO number or its source is replaced by the
                // station closest to the report location, but only when a location is set.
                if (report.AnalysisSettings.WeatherStation.WmoNumber == null ||
                    report.AnalysisSettings.WeatherStation.Source == null)
                {
                    if (location != null)
                    {
                        var station = WbanManager.DetermineClosestStation(location);
                        report.AnalysisSettings.WeatherStation = station;
                    }
                }
            }
            // Example: latitude -33.9 with purpose SolarIndustry gives a tilt of 33.9; any other
            // purpose gets 0.
            if (report.AnalysisSettings.CustomerIdealTiltAngle == -1)
            {
                if (report.TemplateInfo.Purpose == Purpose.SolarIndustry)
                {
                    report.AnalysisSettings.CustomerIdealTiltAngle = Math.Abs(report.Location.Latitude);
                }
                else
                {
                    report.AnalysisSettings.CustomerIdealTiltAngle = 0;
                }
            }
            if (report.AnalysisSettings.CustomerIdealAzimuth == -1)
            {
                // Northern and equatorial latitudes get 180, southern latitudes get 0.
                report.AnalysisSettings.CustomerIdealAzimuth = report.Location.Latitude >= 0 ? 180 : 0;
            }

            // Continues into the next format step, so the changes in ConvertTo400 also apply after
            // these defaults.
            report = ReportConverter400.ConvertTo400(report);
            return report;
        }
        public static MultiImageTraceReport ConvertTo20071020 (MultiImageTraceReport report)
        {
            // Divides with no check, unlike the guarded test in Open: 12 becomes 0.12, but 0.12
            // would become 0.0012.
            report.AnalysisSettings.ElectricCost /= 100;
            report = VersionChanges(report);
            return report;
        }
    }
}
