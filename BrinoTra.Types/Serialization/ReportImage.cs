/*
 * Holds one traced image of a report together with its serialized analysis results, and computes
 * per-month shading and energy data from it. AnalyzeData reads the report's weather data and runs
 * PVWatts for the ideal and the actual orientation. It then tests points along each half-hour of
 * the sun path against the traced obstruction region and any deciduous shade polygons, and stores
 * one MonthData per month plus a horizon altitude per azimuth. ReanalyzeData keeps the stored
 * obstruction percentages and only refreshes the energy figures. After either one, ColumnData is
 * rebuilt by asking each applicable calculation for its monthly values and totals, with this
 * object passed in as the ITrace source. Report must be set before any analysis or ITrace call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.ColumnCalculations;
using BrinoTra.Types.ImageProcessing;
using BrinoTra.Types.PVWatts;
using BrinoTra.Types.ReportRendering;
using BrinoTra.Types.WdfFile;

namespace BrinoTra.Types.Serialization
{
    using WdfFile = BrinoTra.Types.WdfFile.WdfFile;

    /// <summary>
    /// Serializable entry for one image in a report; only public read/write properties that are not
    /// marked XmlIgnore are written under this XML type name and namespace.
    /// </summary>
    [Serializable, XmlType(TypeName = "ReportImageType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public class ReportImage : IProvideImageData, ITrace, IDisposable
    {
        /// <summary>
        /// Set at the end of Dispose(bool), so that a second Dispose, or the finalizer after
        /// Dispose, does nothing.
        /// </summary>
        private bool _alreadyDisposed = false;
        /// <summary>
        /// Weight of each of the ten sun-path samples in a half-hour period; ten samples at 0.1
        /// each add up to the period's full solar value.
        /// </summary>
        const double HalfHourFactor = 0.1;
        /// <summary>
        /// Step between obstruction probes, as a fraction of a 10-degree altitude band; twenty
        /// steps of 0.05 cover offsets 0 to 0.95 of the band.
        /// </summary>
        const double AltitudeFactor = 0.05;
        
        /// <summary>
        /// Finds the column whose ColumnId equals the calculation's Id, or null when
        /// BuildColumnData has produced no such column.
        /// </summary>
        public ColumnData GetColumnDataForCalculation(BaseCalculation calculation)
        {
            return GetColumnDataById(calculation.Id);
        }

        /// <summary>
        /// Linear search that returns the first match or null, so ColumnData must be non-null
        /// before any lookup.
        /// </summary>
        private ColumnData GetColumnDataById(Guid id)
        {
            foreach (ColumnData data in ColumnData)
            {
                if (data.ColumnId == id)
                {
                    return data;
                }
            }

            return null;
        }

        /// <summary>
        /// Owning report. It is not serialized, so it has to be assigned after loading and before
        /// analysis, ITrace calls or Index, all of which dereference it.
        /// </summary>
        [XmlIgnore] public MultiImageTraceReport Report { get; set; }
        public ImageSourceType ImageSourceType { get; set; }
        public string OriginalFileName { get; set; }
        public RectangleType ClippingRectangle { get; set; }
        public RectilinearData RectilinearData { get; set; }
        public ImageInfo OriginalImage { get; set; }
        public ImageInfo CompositeImage { get; set; }
        public ImageInfo OriginalCompositeImage { get; set; }
        public ImageInfo TracedImage { get; set; }
        public ImageInfo OriginalTracedImage { get; set; }
        public ShadeAreaInfo DeciduousShadeArea { get; set; }
        public UserDataPoints UserDataPoints { get; set; }
        public ShadeDistanceInfo ShadeDistanceInfo { get; set; }
        public String Notes { get; set; }
        [XmlArrayItem("MonthData", IsNullable = false)]
        public List<MonthData> MonthDataCollection { get; set; }
        [XmlArrayItem("AzimuthData", IsNullable = false)]
        public List<AzimuthData> AzimuthDataCollection { get; set; }
        [XmlArrayItem("Column", IsNullable = false)]
        public List<ColumnData> ColumnData { get; set; }
        public TraceSelectionType TraceToShow { get; set; }
        public Boolean Enabled { get; set; }
        /// <summary>
        /// Serializes AssociatedLayoutDataPoint as text. Guid.Empty maps to null, so the element is
        /// left out. On reading, null or empty text gives Guid.Empty, and any other text goes to
        /// the Guid constructor, which throws on a malformed value.
        /// </summary>
        [XmlElement(ElementName = "AssociatedLayoutDataPoint")]
        public String AssociatedLayoutDataPointForSerializerOnly
        {
            get
            {
                return (AssociatedLayoutDataPoint == Guid.Empty)
                       ? null 
                       : AssociatedLayoutDataPoint.ToString();
            }
            set
            {
                AssociatedLayoutDataPoint = string.IsNullOrEmpty(value) 
                                            ? Guid.Empty 
                                            : new Guid(value);
            }
        }
        /// <summary>
        /// Written only through the string property above; Index looks this id up in the report's
        /// picture layout.
        /// </summary>
        [XmlIgnore]
        public Guid AssociatedLayoutDataPoint { get; set; }

        /// <summary>
        /// Returns the customer's ideal tilt unchanged; GetPVWattData compares it with the
        /// requested tilt to decide whether one PVWatts run can serve both the ideal and the actual
        /// results.
        /// </summary>
        private Double GetIdealTilt()
        {
            return Report.AnalysisSettings.CustomerIdealTiltAngle;
        }

        /// <summary>
        /// A stored ideal azimuth of -1, compared with a 0.00001 tolerance because it is a double,
        /// means the direction comes from latitude: a latitude of 0 or more gives 180, and a
        /// negative one gives 0. Any other value is returned as is.
        /// </summary>
        private Double GetIdealAzimuth()
        {
            if (Math.Abs(Report.AnalysisSettings.CustomerIdealAzimuth - (-1.0)) < 0.00001)
            {
                if (Report.Location.Latitude >= 0)
                {
                    // Northern Hemisphere
                    return 180.0;
                }

                // Southern Hemisphere
                return 0.0;
            }

            return Report.AnalysisSettings.CustomerIdealAzimuth;
        }

        /// <summary>
        /// Produces hourly PVWatts results per month for the ideal orientation and for the given
        /// tilt and azimuth, and stores the yearly temperature table on Report as a side effect.
        /// </summary>
        private void GetPVWattData(WdfFile wdfFile, Double tiltAngle, Double azimuth, out Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>> pvWattsIdeal, out Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>> pvWattsActual)
        {
            AnalysisSettings analysisSettings = Report.AnalysisSettings;
            // Stays 0 when the report has no panel characteristics, so PVWatts then runs with a
            // zero rating.
            Double kWRating = 0.0;
            // Fallback derate, used when system losses are turned off and the report has no derate
            // settings.
            Double systemDerate = 0.77;

            if (Report.PanelCharacteristics != null)
            {
                // Rating in kW from per-panel STC watts times the panel count; for example, 300 W
                // and 20 panels give 0.3 × 20 = 6 kW.
                kWRating = (Report.PanelCharacteristics.STCRating / 1000.0) * Report.PanelCharacteristics.Count;
            }

            // The global user settings decide whether the derate is built from system losses or
            // taken from the report's derate settings.
            UserConfiguration userConfiguration = UserConfiguration.GetSingleton();

            double systemLosses, deRate;
            
            if (userConfiguration.UseSystemLosses)
            {
                // A loss figure on the report takes precedence over the user's configured default.
                if (Report.SystemLosses != null)
                {
                    systemLosses = Report.SystemLosses.SystemLoss;
                }
                else
                {
                    systemLosses = userConfiguration.SystemLosses.SystemLoss;
                }

                if (Report.InverterCharacteristics == null)
                {
                    // Default inverter derate when the report names no inverter.
                    deRate = 0.96;
                }
                else
                {
                    deRate = Report.InverterCharacteristics.DeRate;
                }

                if (Report.UsePVOptimizers)
                {
                    deRate *= .99;  //1% penalty for optimizers
                }

                // Combines the loss figure with the inverter derate; with optimizers and no
                // inverter, the inverter term is 0.96 × 0.99 = 0.9504.
                systemDerate = SystemLosses.CalculateDerate(systemLosses, deRate);

            }
            else if (Report.DerateSettings != null)
            {
                systemDerate = Report.DerateSettings.SystemDerate;
            }

            Double[][] yearlyTemperature;
            double idealTilt = GetIdealTilt();
            double idealAzimuth = GetIdealAzimuth();

            // The ideal run always happens first, using the ideal tilt and azimuth; a second run,
            // if one follows, overwrites its temperature output.
            pvWattsIdeal = PVWattsCalculator.CalculateHourly(wdfFile, kWRating, systemDerate, analysisSettings.TiltMode,
                                                             idealTilt, idealAzimuth,
                                                             Report.ModuleType, out yearlyTemperature);

            // Calculating the ideal and actual PV watts at the same time causes problems
            // since we use different tilt angles.  Avoid that problem by jamming the
            // ideal results into both.
            if (Math.Abs(tiltAngle - idealTilt) < 0.0001 &&
                Math.Abs(azimuth - idealAzimuth) < 0.00001)
            {
                // Both outputs then refer to the same dictionary, so a change made through one is
                // seen through the other.
                pvWattsActual = pvWattsIdeal;
            }
            else   // Ideal and actual not the same - have to calculate again
            {
                // The second run uses the requested tilt and azimuth with the same rating, derate,
                // tilt mode, module type and weather file.
                pvWattsActual = PVWattsCalculator.CalculateHourly(wdfFile, kWRating, systemDerate,
                                                                  analysisSettings.TiltMode, tiltAngle, azimuth,
                                                                  Report.ModuleType, out yearlyTemperature);
            }

            // Whichever run came last supplies the temperatures.
            Report.YearlyTemperature = yearlyTemperature;
        }

        /// <summary>
        /// Refreshes only the energy figures: the per-half-hour obstruction percentages already in
        /// MonthDataCollection are kept, and the PVWatts values are rewritten for the given
        /// orientation. MonthDataCollection must already hold every month, as it does after
        /// AnalyzeData or deserialization. AzimuthDataCollection is left as it is.
        /// </summary>
        public void ReanalyzeData(Double tiltAngle, Double azimuth)
        {
            WdfFile wdfFile = Report.WeatherData(Report.AnalysisSettings, Report.Location);

            // Without weather data for the report's settings and location, nothing is recalculated
            // and all stored results stay unchanged.
            if (wdfFile == null)
            {
                return;
            }

            // The dictionaries come back with the ideal results first and the actual results
            // second.
            GetPVWattData(wdfFile, tiltAngle, azimuth, out Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>> idealPVWattsData, out var pvWattsData);

            ReanalyzeHourlyData(idealPVWattsData, pvWattsData);
            // Column values read the hourly data just written, so the columns are rebuilt only
            // after the month data is in place.
            BuildColumnData();
        }

        /// <summary>
        /// Full analysis. Sun-path positions from the template, the traced outline in
        /// referenceImageData and the deciduous shade areas give new obstruction percentages. These
        /// are then joined with PVWatts results for the report's configured tilt and azimuth.
        /// </summary>
        public void AnalyzeData(ReferenceImageData referenceImageData, TemplateReference templateReference)
        {
            WdfFile wdfFile = Report.WeatherData(Report.AnalysisSettings, Report.Location);

            if (wdfFile == null)
            {
                return;
            }

            GetPVWattData(wdfFile, Report.AnalysisSettings.TiltAngle.Angle, Report.AnalysisSettings.Azimuth,
                          out Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>> idealPVWattsData, out var pvWattsData);

            AnalyzeHourlyData(templateReference, idealPVWattsData, pvWattsData, referenceImageData);
            BuildColumnData();
        }

        /// <summary>
        /// Rebuilds ColumnData from the ordered calculation list: one column per calculation that
        /// applies to this report type, each with one value per month and up to three summary
        /// lines. Calculations call back into this object through ITrace, so MonthDataCollection
        /// must be current.
        /// </summary>
        private void BuildColumnData()
        {
            List<BaseCalculation> calculations = CalculationManager.Calculations;
            
            calculations = CalculationManager.OrderColumns(calculations);

            ColumnData = new List<ColumnData>(calculations.Count);

            foreach (BaseCalculation calculation in calculations)
            {
                // Skip the calc if it doesn't apply to this report type
                string[] invariantReportTypes = calculation.InvariantReportTypes;

                // A null or empty list means the calculation applies to every report type.
                if (invariantReportTypes != null && invariantReportTypes.Length > 0)
                {
                    string thisReportType = Report.ReportType.InvariantTypeName;

                    // The match is a substring test: the calculation is kept when any listed name
                    // contains this report's invariant name. For example, a listed "Residential"
                    // would also match a report type named "Res".
                    if (!(invariantReportTypes.Any(rt => rt.Contains(thisReportType))))
                    {
                        continue;
                    }
                }

                // Only columns in the default calculation set start out enabled.
                ColumnData columnData = new ColumnData
                {
                    ColumnId = calculation.Id,
                    Name = calculation.Title,
                    Description = calculation.Description,
                    Enabled = CalculationManager.DefaultCalculations.Contains(calculation),
                    DataType = calculation.GetDataType(),
                    Data = new List<ColumnSingleMonthData>()
                };

                // Resolved once per column and passed to every monthly and total calculation for
                // it.
                ShadeMitigationType shadeMitigationType = FindShadeMitigationType(calculation.Id);

                for (Month month = Month.January; month <= Month.December; month++)
                {
                    ColumnSingleMonthData data = null;

                    // A data type outside the handled cases leaves data null, and that null is
                    // still added for the month.
                    switch (calculation.GetDataType())
                    {
                        case ColumnValueDataType.doubleValue:
                        case ColumnValueDataType.dollarValue:
                            // Double and dollar columns keep only the numerator of the calculated
                            // value.
                            ColumnValueData columnValueData = calculation.GetMonthDataValue(month, this, shadeMitigationType, Report.WindowedAccess);
                            
                            data = new ColumnSingleMonthDataDouble(month, columnValueData.Numerator, calculation.GetDataType(), calculation.FormatString);
                            break;
                        case ColumnValueDataType.percentValue:
                            columnValueData = calculation.GetMonthDataValue(month, this, shadeMitigationType, Report.WindowedAccess);
                            // Percent columns keep both the numerator and the denominator, so the
                            // fraction can be formatted from both.
                            data = new ColumnSingleMonthDataFraction(month, columnValueData.Numerator, columnValueData.Denominator, calculation.FormatString);
                            break;
                        case ColumnValueDataType.stringValue:
                            data = new ColumnSingleMonthDataString(month, calculation.GetMonthData(month, this, shadeMitigationType, Report.WindowedAccess));
                            break;
                    }
                    columnData.Data.Add(data);
                }

                // Fixed at three slots to match SummaryLine1 to SummaryLine3. GetTotalsRowCount
                // must not exceed three, and any slot beyond the count stays null.
                var summaryLines = new ColumnSingleMonthDataSummaryLine[3];

                // Totals are computed through this object with the same mitigation type and window
                // as the monthly values.
                for (int i = 0; i < calculation.GetTotalsRowCount(); i++)
                {
                    summaryLines[i] = new ColumnSingleMonthDataSummaryLine
                                          {
                                                Description = calculation.GetTotalsRowDescription(i),
                                                DataType = calculation.GetTotalsRowDataType(i),
                                                Value = calculation.GetTotalData(this, i, shadeMitigationType, Report.WindowedAccess)
                                          };
                }

                columnData.SummaryLine1 = summaryLines[0];
                columnData.SummaryLine2 = summaryLines[1];
                columnData.SummaryLine3 = summaryLines[2];

                ColumnData.Add(columnData);
            }
        }

        /// <summary>
        /// Only the actual AC energy, actual PV cost savings and AC energy efficiency columns take
        /// a mitigation type. Optimizers win over microinverters when both are set, and every other
        /// column gets None.
        /// </summary>
        private ShadeMitigationType FindShadeMitigationType(Guid guid)
        {
            if (guid.Equals(ColumnIds.ActualACEnergyColumnId) || guid.Equals(ColumnIds.ActualPVCostSavingsColumnId) || guid.Equals(ColumnIds.ACEnergyEfficiencyColumnId))
            {
                if (Report.UsePVOptimizers)
                {
                    return ShadeMitigationType.PVOptimizer;
                }

                if (Report.UseMicroinverters)
                {
                    return ShadeMitigationType.Microinverter;
                }
            }

            return ShadeMitigationType.None;
        }

        /// <summary>
        /// Pairs each month's existing hourly obstruction data with fresh PVWatts values. Both
        /// dictionaries must hold every month. A month missing from MonthDataCollection yields null
        /// hourly data, which ProcessSolarData cannot iterate.
        /// </summary>
        private void ReanalyzeHourlyData(Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>> idealPVWattsData, Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>> pvWattsData)
        {
            List<MonthData> monthDataList = new List<MonthData>();

            for (Month month = Month.January; month <= Month.December; month++)
            {
                // The list is new, but it holds the same HourlyData objects, so ProcessSolarData
                // updates the stored hours in place.
                List<HourlyData> existingHourlyData = GetExistingHourlyData(month);
                MonthData monthData = ProcessSolarData(month, existingHourlyData, pvWattsData[month], idealPVWattsData[month]);
                monthDataList.Add(monthData);
            }

            // Assigned only after all months are processed.
            MonthDataCollection = monthDataList;
        }

        /// <summary>
        /// Builds the obstruction region once, uses it for every month and every azimuth, and then
        /// disposes it.
        /// </summary>
        private void AnalyzeHourlyData(TemplateReference templateReference, Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>> idealPVWattsData, Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>> pvWattsData, ReferenceImageData referenceImageData)
        {
            // Sun-path sample positions per month and half-hour, placed using the trace's level
            // point and reference distance.
            Dictionary<Month, Dictionary<SampleHour, DataOffset>> orderedDataPoints = templateReference.GetOrderedDataPoints(referenceImageData.TraceImageLevelPoint, referenceImageData.TraceImageReferenceDistance);
            List<MonthData> monthDataList = new List<MonthData>();

            using (GraphicsPath monthPath = new GraphicsPath())
            {
                // A tension of 0 joins the region points with straight segments; the filled path
                // is the obstruction area that IsVisible tests against.
                monthPath.AddCurve(referenceImageData.RegionPoints, 0f);
                using (Region obstructionRegion = new Region(monthPath))
                {
                    for (Month month = Month.January; month <= Month.December; month++)
                    {
                        MonthData monthData = ProcessMonthTraceData(month, templateReference, orderedDataPoints[month],
                                                                    pvWattsData[month], idealPVWattsData[month],
                                                                    obstructionRegion, DeciduousShadeArea,
                                                                    referenceImageData.TraceImageLevelPoint,
                                                                    referenceImageData.TraceImageReferenceDistance);
                        monthDataList.Add(monthData);
                    }

                    List<AzimuthData> azimuthDataList = new List<AzimuthData>();
                    List<Int32> azimuthAngles = GetAzimuthAngles();

                    foreach (int azimuthAngle in azimuthAngles)
                    {
                        AzimuthData azimuthData = ProcessAzimuthAngleData(azimuthAngle, obstructionRegion, referenceImageData.ImageType);
                        azimuthDataList.Add(azimuthData);
                    }

                    // Both collections are replaced together, only after every month and azimuth
                    // has been processed.
                    MonthDataCollection = monthDataList;
                    AzimuthDataCollection = azimuthDataList;
                }
            }
        }

        /// <summary>
        /// Azimuths from -130 to 130 degrees in one-degree steps, 261 values in all.
        /// </summary>
        private static List<Int32> GetAzimuthAngles()
        {
            List<Int32> azimuthAngles = new List<Int32>();

            for (Int32 i = -130; i <= 130; i++)
            {
                azimuthAngles.Add(i);
            }
            
            return azimuthAngles;
        }

        /// <summary>
        /// Finds the altitude of the obstruction's top edge at one azimuth. It walks down from 90
        /// degrees in 10-degree bands and probes twenty points per band, projected onto the fisheye
        /// or rectilinear image; the first probe inside the region decides the result.
        /// </summary>
        private static AzimuthData ProcessAzimuthAngleData (Int32 azimuthAngle, Region obstructionRegion, ImageType imageType)
        {
            AzimuthData azimuthData = new AzimuthData { AzimuthAngle = azimuthAngle };
            // Stays -1 until a probe hits the region; the method returns as soon as that happens,
            // so the value never carries over to another band.
            Int32 lastVisibleAltitude = -1;

            for (Int32 altitudeAngle = 90; altitudeAngle >= 10; altitudeAngle -= 10)
            {
                Int32 nextAltitudeAngle = altitudeAngle - 10;
                PointF currentAltitudePoint, nextAltitudePoint;
                
                if (imageType == ImageType.Fisheye)
                {
                    currentAltitudePoint = Fisheye.Point(azimuthAngle, altitudeAngle);
                    nextAltitudePoint = Fisheye.Point(azimuthAngle, nextAltitudeAngle);
                }
                else
                {
                    currentAltitudePoint = Rectilinear.Point(azimuthAngle, altitudeAngle);
                    nextAltitudePoint = Rectilinear.Point(azimuthAngle, nextAltitudeAngle);
                }

                for (Int32 alternateAltitudeNumber = 0; alternateAltitudeNumber < 20; alternateAltitudeNumber++)
                {
                    // Probe n lies a fraction n × 0.05 of the way from the band's top to its
                    // bottom, so the probes cover 0 to 0.95 of the band.
                    PointF alternateAltitude = currentAltitudePoint.GetPointAlongLine(nextAltitudePoint, (Single) (alternateAltitudeNumber * AltitudeFactor));
                    if (obstructionRegion.IsVisible(alternateAltitude))
                    {
                        lastVisibleAltitude = alternateAltitudeNumber;
                        break;
                    }
                }
                
                if (lastVisibleAltitude != -1)
                {
                    // Converts the probe index back to degrees; for example, band 40 with a hit at
                    // probe 6 gives 40 − 10 × 0.3 = 37.
                    azimuthData.AltitudeAngle = (Single) (altitudeAngle - 10 * (lastVisibleAltitude * AltitudeFactor));
                    return azimuthData;
                }
            }
            // No probe from 90 degrees down to just above 0 hit the region, so the horizon is
            // recorded as 0.
            azimuthData.AltitudeAngle = 0f;
            return azimuthData;
        }

        /// <summary>
        /// Produces 24 HourlyData entries, each holding the unobstructed share for the period
        /// starting on the hour and for the one starting at half past.
        /// </summary>
        private static List<HourlyData> ProcessMonthObstructionData(Hemisphere hemisphere, Dictionary<SampleHour, DataOffset> singleMonthDictionary, Region obstructionRegion, ShadeAreaInfo deciduousAreas, PointF userImageLevelPoint, Double userImageReferenceDistance)
        {
            List<HourlyData> hourlyDataList = new List<HourlyData>();

            for (Int32 curHour = 0; curHour < 24; curHour++)
            {
                // The two half-hour periods of hour h start at h:00 and at h:30.
                SampleHour firstHourSampleHour = new SampleHour(curHour, false);
                SampleHour secondHourSampleHour = new SampleHour(curHour, true);

                HalfHourPercentage firstHourPercentage = ProcessHalfHourPeriod(singleMonthDictionary, firstHourSampleHour,
                                                                               userImageLevelPoint,
                                                                               userImageReferenceDistance,
                                                                               obstructionRegion,
                                                                               deciduousAreas,
                                                                               hemisphere);

                HalfHourPercentage secondHourPercentage = ProcessHalfHourPeriod(singleMonthDictionary, secondHourSampleHour,
                                                                                userImageLevelPoint,
                                                                                userImageReferenceDistance,
                                                                                obstructionRegion,
                                                                                deciduousAreas,
                                                                                hemisphere);

                HourlyData hourlyData = new HourlyData
                {
                    UnobstructedPercentAtHour = firstHourPercentage,
                    UnobstructedPercentAtHalfPast = secondHourPercentage
                };

                hourlyDataList.Add(hourlyData);
            }

            return hourlyDataList;
        }

        /// <summary>
        /// Copies actual, diffuse and ideal PVWatts figures onto each hour, keyed by that hour's
        /// on-the-hour SampleHour; the half-past percentage has no separate PV lookup. Both
        /// dictionaries must contain every such key, otherwise the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        private static MonthData ProcessSolarData(Month month, List<HourlyData> obstructionData, Dictionary<SampleHour, PVWattsResultHourly> monthPVData, Dictionary<SampleHour, PVWattsResultHourly> idealMonthPVData)
        {
            MonthData monthData = new MonthData
            {
                Month = month
            };

            foreach (HourlyData hour in obstructionData)
            {
                SampleHour sampleHour = hour.UnobstructedPercentAtHour.SampleHour;
                PVWattsResultHourly result = monthPVData[sampleHour];
                PVWattsResultHourly idealResult = idealMonthPVData[sampleHour];
                hour.ACEnergy = result.ACEnergy; 
                hour.SolarRadiation = result.SolarRadiation;

                hour.DiffuseACEnergy = result.DiffuseACEnergy;
                hour.DiffuseSolarRadiation = result.DiffuseSolarRadiation;

                hour.IdealACEnergy = idealResult.ACEnergy; 
                hour.IdealSolarRadiation = idealResult.SolarRadiation;
            }

            // The same hour objects, modified above, are exposed through the month's array.
            monthData.HourData = obstructionData.ToArray();

            return monthData;
        }

        /// <summary>
        /// Full per-month path: obstruction sampling using the template's hemisphere, then PV
        /// values joined by ProcessSolarData.
        /// </summary>
        private static MonthData ProcessMonthTraceData(Month month, TemplateReference templateReference, Dictionary<SampleHour, DataOffset> singleMonthDictionary, Dictionary<SampleHour, PVWattsResultHourly> monthPVData, Dictionary<SampleHour, PVWattsResultHourly> idealMonthPVData, Region obstructionRegion, ShadeAreaInfo deciduousAreas, PointF userImageLevelPoint, Double userImageReferenceDistance)
        {
            List<HourlyData> obstructionData = ProcessMonthObstructionData(templateReference.TemplateInfo.Hemisphere, singleMonthDictionary, obstructionRegion, 
                                                                           deciduousAreas, userImageLevelPoint, userImageReferenceDistance);

            return ProcessSolarData(month, obstructionData, monthPVData, idealMonthPVData);
        }

        /// <summary>
        /// Returns a copy of the month's hour list, or null when the month is absent.
        /// </summary>
        private List<HourlyData> GetExistingHourlyData(Month month)
        {
            foreach (MonthData monthData in MonthDataCollection)
            {
                if (monthData.Month == month)
                {
                    return new List<HourlyData>(monthData.HourData);
                }
            }

            return null;
        }

        /// <summary>
        /// Estimates how much of a half-hour's solar value gets through by sampling ten equally
        /// spaced points on the sun path between this half-hour mark and the next. Each
        /// unobstructed point adds a tenth of the start mark's solar value. An obstructed point
        /// inside an active deciduous area adds that tenth scaled by the transparency.
        /// </summary>
        private static HalfHourPercentage ProcessHalfHourPeriod(Dictionary<SampleHour, DataOffset> singleMonthDictionary, SampleHour sampleHourStart, PointF levelPoint, Double referenceDistance, Region obstructionRegion, ShadeAreaInfo deciduousAreas, Hemisphere hemisphere)
        {
            // Returned with zero values when either end of the period has no sun-path entry.
            HalfHourPercentage halfHourPercentage = new HalfHourPercentage(sampleHourStart, 0.0, 0.0);
            // The period's end mark: a start on the hour, h:00, ends at h:30, and a start at h:30
            // ends at (h + 1):00; for example, 10:30 ends at 11:00.
            SampleHour sampleHourMiddle = new SampleHour(sampleHourStart.HalfHour ? sampleHourStart.Hour + 1 : sampleHourStart.Hour, !sampleHourStart.HalfHour);
            if (singleMonthDictionary.TryGetValue(sampleHourStart, out DataOffset dataOffsetStart) && singleMonthDictionary.TryGetValue(sampleHourMiddle, out DataOffset dataOffsetEnd))
            {
                // For the southern hemisphere the sampled segment runs from the end mark back to
                // the start mark; the solar value always comes from the start mark.
                DataOffset projectedSunPathStart = hemisphere == Hemisphere.Northern ? dataOffsetStart : dataOffsetEnd;
                DataOffset projectedSunPathEnd = hemisphere == Hemisphere.Northern ? dataOffsetEnd : dataOffsetStart;

                PointF beginSunPath = projectedSunPathStart.Offset.FisheyePoint(levelPoint, referenceDistance);
                PointF endSunPath = projectedSunPathEnd.Offset.FisheyePoint(levelPoint, referenceDistance);
                
                halfHourPercentage.MaxSolarValue = dataOffsetStart.SolarValue;

                double unshadedSolarRadiation = 0.0;
                double shadedSolarRadiation = 0.0;

                List<GraphicsPath> deciduousShadPaths = new List<GraphicsPath>();
                double shadeTransparency = 0;
                Int32 firstMonthToShade = -1, lastMonthToShade = -1;

                try
                {
                    // Deciduous shading is used only when at least one area exists; otherwise the
                    // transparency stays 0 and no paths are built.
                    if (deciduousAreas != null && deciduousAreas.Areas.Count > 0)
                    {
                        // Transparency is stored as a percentage; for example, 40 becomes 0.4 of
                        // the solar value let through.
                        shadeTransparency = deciduousAreas.Transparency / 100.0;
                        firstMonthToShade = deciduousAreas.FirstMonth;
                        lastMonthToShade = deciduousAreas.LastMonth;
                        // A last month above 11 is reduced by 12, so 14 becomes 2.
                        if (lastMonthToShade > 11)
                        {
                            lastMonthToShade = lastMonthToShade - 11;
                            lastMonthToShade--;
                        }

                        // Each area is converted from shade data points to image points by
                        // GetPointFArray before use.
                        foreach (List<ShadeDataPoint> area in deciduousAreas.Areas)
                        {
                            // For a shade area to have a perimeter, there must be at least three vertices
                            if (area.Count >= 3)
                            {
                                GraphicsPath shadePath = new GraphicsPath();
                                shadePath.AddPolygon(GetPointFArray(area, levelPoint, referenceDistance));
                                deciduousShadPaths.Add(shadePath);
                            }
                        }
                    }

                    // Positions 0 through 9 sit at fractions 0 to 0.9 of the segment, so the end
                    // mark itself is not sampled.
                    for (int currentPosition = 0; currentPosition < 10; currentPosition++)
                    {
                        PointF currentSunPathPoint = beginSunPath.GetPointAlongLine(endSunPath, (Single)(currentPosition * HalfHourFactor));
                        
                        // Region.IsVisible is true when the point lies inside the obstruction, so
                        // a point outside it counts as full sun.
                        if (!obstructionRegion.IsVisible(currentSunPathPoint))
                        {
                            unshadedSolarRadiation += dataOffsetStart.SolarValue * HalfHourFactor;
                        }
                        else
                        {
                            if (deciduousShadPaths.Count > 0)
                            {
                                bool seasonActiveForDate = false;

                                //A shade area marked as evergreen will have a first month of none and a last month of none. A shade area is determined to be evergreen when both
                                //Northern and Southern hemisphere angles are entered in the advanced tab.  A shade area that is not evergreen will have a valid first month and last month.
                                if (hemisphere == Hemisphere.Northern)
                                {
                                    // The northern test accepts a month at or after the first
                                    // month, or at or before the last. For example, first 9 and
                                    // last 2 accept months 11 and 1 but not 5.
                                    if ((int)dataOffsetStart.Month >= firstMonthToShade || (int)dataOffsetStart.Month <= lastMonthToShade)
                                    {
                                        seasonActiveForDate = true;
                                    }
                                }
                                else
                                {
                                    // The southern test needs both bounds to hold. For example,
                                    // first 3 and last 8 accept month 5 but not month 10.
                                    if ((int)dataOffsetStart.Month >= firstMonthToShade && (int)dataOffsetStart.Month <= lastMonthToShade)
                                    {
                                        seasonActiveForDate = true;
                                    }
                                }

                                if (seasonActiveForDate)
                                {
                                    // A point counts once, even when several deciduous areas cover
                                    // it.
                                    foreach (GraphicsPath deciduousPath in deciduousShadPaths)
                                    {
                                        if (deciduousPath.IsVisible(currentSunPathPoint))
                                        {
                                            shadedSolarRadiation += dataOffsetStart.SolarValue * shadeTransparency * HalfHourFactor;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // The paths are disposed even when sampling throws.
                    foreach (GraphicsPath deciduousPath in deciduousShadPaths)
                    {
                        deciduousPath.Dispose();
                    }
                    deciduousShadPaths.Clear();
                }

                // Deciduous light is added to the total and also reported on its own as
                // DeciduousValue. Example: with a solar value of 200, seven clear points and two
                // deciduous points at 50% give 7 × 20 + 2 × 200 × 0.5 × 0.1 = 160, with a
                // DeciduousValue of 20.
                if (shadedSolarRadiation > 0)
                {
                    unshadedSolarRadiation += shadedSolarRadiation;
                    halfHourPercentage.DeciduousValue = shadedSolarRadiation;
                }

                // Caps the result at the start mark's solar value.
                if (unshadedSolarRadiation > dataOffsetStart.SolarValue)
                {
                    unshadedSolarRadiation = dataOffsetStart.SolarValue;
                }

                // Snaps a sum that falls just short of the full value through floating-point
                // rounding, such as ten clear tenths, back to exactly the solar value.
                if (Math.Abs(unshadedSolarRadiation - dataOffsetStart.SolarValue) < 0.00002)
                {
                    unshadedSolarRadiation = dataOffsetStart.SolarValue;
                }

                halfHourPercentage.SolarValue = Math.Abs(unshadedSolarRadiation);
            }

            return halfHourPercentage;
        }

        /// <summary>
        /// Converts shade polygon vertices to image coordinates, each according to its own image
        /// type: fisheye points use the level point and reference distance, and rectilinear points
        /// need neither.
        /// </summary>
        [Obfuscation(Feature = "renaming")]
        private static PointF[] GetPointFArray(List<ShadeDataPoint> area, PointF levelPoint, Double referenceDistance)
        {
            List<PointF> pointList = new List<PointF>();

            foreach (ShadeDataPoint point in area)
            {
                if (point.ImageType == ImageType.Fisheye)
                {
                    pointList.Add(point.FisheyePoint(levelPoint, referenceDistance));
                }
                else
                {
                    pointList.Add(point.RectilinearPoint());
                }
            }

            return (pointList.ToArray());
        }

        /// <summary>
        /// Short label. Notes longer than 20 characters are cut to their first 20 plus "...", so a
        /// 25-character note becomes 23 characters. Without notes, the original file name is used.
        /// </summary>
        public string GetDisplayName()
        {
            if (!String.IsNullOrEmpty(Notes))
            {
                return (Notes.Length > 20) 
                            ? Notes.Substring(0, 20) + "..." 
                            : Notes;
            }

            return OriginalFileName;
        }

        /// <summary>
        /// Throws on an unknown column id, because the lookup then yields null.
        /// </summary>
        public string GetColumnDataString(Guid columnId, Month month)
        {
            return GetColumnDataById(columnId).GetMonthData(month).ToString();
        }

        /// <summary>
        /// Sums each hour's AC energy after shading, as adjusted for the given mitigation type,
        /// over the window's hours of a month inside the window; months outside the window give 0.
        /// </summary>
        Double ITrace.ActualACEnergy(Month month, ShadeMitigationType shadeMitigationType, WindowedAccess windowedAccess)
        {
            Double retVal = 0.0;

            if (windowedAccess.IsInRange(month))
            {
                // Indexed by the month's integer value, so MonthDataCollection must be in the
                // order the analysis writes it.
                HourlyData[] monthHourData = MonthDataCollection[(int)month].HourData;
                
                Int32 firstHour = 0;
                Int32 lastHour = 23;

                // Partial-day windows use StartHour and EndHour as inclusive indexes into the 24
                // hour entries; for example, 9 and 15 sum seven hours.
                if (!windowedAccess.IsFullDay)
                {
                    firstHour = (Int32)windowedAccess.StartHour;
                    lastHour = (Int32)windowedAccess.EndHour;
                }

                for (Int32 i = firstHour; i <= lastHour; i++)
                {
                    HourlyData hourlyData = monthHourData[i];
                    retVal = retVal + hourlyData.UnshadedACEnergy(shadeMitigationType);
                }
            }

            return retVal;
        }

        Double ITrace.ActualShadedSunHours(Month month, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            // Delegates to the shaded solar radiation calculation, which reads back through this
            // object's ITrace members, and returns its Value.
            BaseCalculation calculation = CalculationManager.GetCalculationById(ActualShadedSolarRadiationCalculation.ColumnId);
            ColumnValueData columnValueData = calculation.GetMonthDataValue(month, this, shadeMitigation, windowedAccess);
            return columnValueData.Value;
        }

        /// <summary>
        /// Same windowing as ActualACEnergy, but it sums the raw ACEnergy of each hour with no
        /// shading applied.
        /// </summary>
        Double ITrace.ActualUnshadedACEnergy(Month month, WindowedAccess windowedAccess)
        {
            Double retVal = 0.0;

            if (windowedAccess.IsInRange(month))
            {
                HourlyData[] monthHourData = MonthDataCollection[(int)month].HourData;
                Int32 firstHour = 0;
                Int32 lastHour = 23;

                if (!windowedAccess.IsFullDay)
                {
                    firstHour = (Int32)windowedAccess.StartHour;
                    lastHour = (Int32)windowedAccess.EndHour;
                }

                for (Int32 i = firstHour; i <= lastHour; i++)
                {
                    retVal = retVal + monthHourData[i].ACEnergy;
                }
            }

            return retVal;
        }

        Double ITrace.ActualUnshadedSunHours(Month month, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            // Delegates to the unshaded solar radiation calculation and returns its Value.
            BaseCalculation calculation = CalculationManager.GetCalculationById(ActualUnshadedSolarRadiationCalculation.ColumnId);
            ColumnValueData columnValueData = calculation.GetMonthDataValue(month, this, shadeMitigation, windowedAccess);
            return columnValueData.Value;
        }

        /// <summary>
        /// Same windowing, summing the ideal-orientation AC energy stored by ProcessSolarData.
        /// </summary>
        Double ITrace.IdealACEnergy(Month month, WindowedAccess windowedAccess)
        {
            Double retVal = 0.0;

            if (windowedAccess.IsInRange(month))
            {
                HourlyData[] monthHourData = MonthDataCollection[(int)month].HourData;
                
                Int32 firstHour = 0;
                Int32 lastHour = 23;

                if (!windowedAccess.IsFullDay)
                {
                    firstHour = (Int32)windowedAccess.StartHour;
                    lastHour = (Int32)windowedAccess.EndHour;
                }

                for (Int32 i = firstHour; i <= lastHour; i++)
                {
                    HourlyData hourlyData = monthHourData[i];
                    retVal = retVal + hourlyData.IdealACEnergy;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Gives the deciduous transparency percentage and true when a shade area exists; otherwise
        /// the transparency is 0 and the result is false.
        /// </summary>
        Boolean IProvideImageData.GetDeciduousTransparency(out int transparency)
        {
            if (DeciduousShadeArea != null)
            {
                transparency = DeciduousShadeArea.Transparency;
                return true;
            }
            transparency = 0;
            return false;
        }

        /// <summary>
        /// Exposes the owning report through the interface type.
        /// </summary>
        IProvideReportData IProvideImageData.Report { get { return Report; } }

        /// <summary>
        /// Position of AssociatedLayoutDataPoint in the report's picture layout; this requires
        /// Report and its layout to be set.
        /// </summary>
        public int Index => Report.SystemPictureLayout.GetIndexOfDataPointId(AssociatedLayoutDataPoint);

        #region IDisposable Members

        /// <summary>
        /// Runs the same release path as Dispose when the object is collected without having been
        /// disposed.
        /// </summary>
        ~ReportImage()
        {
            // Destructor needed to suppress Code Analysis warning CA1821
            Dispose(false);
        }

        /// <summary>
        /// Releases the held images and data, then stops the finalizer from running again.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes and clears each image, rectilinear and shade-distance member that is set; the
        /// flag makes any repeat call return at once.
        /// </summary>
        private void Dispose(Boolean isDisposing)
        {
            if(_alreadyDisposed)
                return;

            if(CompositeImage != null)
            {
                CompositeImage.Dispose();
                CompositeImage = null;
            }
            if(OriginalCompositeImage != null)
            {
                OriginalCompositeImage.Dispose();
                OriginalCompositeImage = null;
            }
            if(OriginalImage != null)
            {
                OriginalImage.Dispose();
                OriginalImage = null;
            }
            if(OriginalTracedImage != null)
            {
                OriginalTracedImage.Dispose();
                OriginalTracedImage = null;
            }
            if(RectilinearData != null)
            {
                RectilinearData.Dispose();
                RectilinearData = null;
            }
            if(ShadeDistanceInfo != null)
            {
                ShadeDistanceInfo.Dispose();
                ShadeDistanceInfo = null;
            }
            if(TracedImage != null)
            {
                TracedImage.Dispose();
                TracedImage = null;
            }

            _alreadyDisposed = true;
        }
 
        #endregion
    }
}
