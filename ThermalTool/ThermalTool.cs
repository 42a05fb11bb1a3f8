using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using BrinoTra.Plugin.Attributes;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using ThermalTool.ColumnCalculations;
using ThermalTool.Resources;
using Month = BrinoTra.Plugin.Types.Month;

namespace ThermalTool
{
    /// <summary>
    /// This is the top-level class for the ThermalTool
    /// </summary>
    [MELRIREXToolPlugIn("This plug-in implements the Thermal functionality")]
    public class ThermalTool : IPlugin
    {
        /// <summary>
        /// Cleared after the first report-update notice so that every later mismatch in the same
        /// session stays silent; nothing shown sets it back to true.
        /// </summary>
        private static bool _showMessage = true;

        /// <summary>
        /// This is the handle to the host application, to be used in all operations called outside this plug-in that 
        /// require access to the host application. This will be <i>null</i> if the initialize member has not been
        /// called.
        /// </summary>
        public static IHost Host { get; set; }

        /// <summary>
        /// Production strings are formatted with three grouped decimals, both for display and for
        /// comparison in ValuesAreClose, so both sides of that comparison must use the same format.
        /// </summary>
        public const string LoadDataFormat = "n3";

        /// <summary>
        /// This is the ThermalToolData upon which all of the columns operate
        /// </summary>
        private static ThermalToolData _toolData;

        /// <summary>
        /// This is a list of all the column calculations we support in this plug-in
        /// </summary>
        private List<BaseSHWColumnCalculation> columnList;

        /// <summary>
        /// This is the public property for the static tool data. This is necessary for serialization.
        /// If do not supply a setter, the serializer will not serialize the static Data property.
        /// </summary>
        public static ThermalToolData ToolData
        {
            // Lazily creates empty data on first read, so this getter never returns null, while
            // the private field can still be null after OnCloseReport or before a load.
            get { return _toolData ?? (_toolData = new ThermalToolData()); }
            set { _toolData = value; }
        }

        /// <summary>
        /// Returns the name of this plug-in
        /// </summary>
        /// <returns></returns>
        public string GetPluginName
        {
            get { return TextMessages.Thermal; }
        }

        /// <summary>
        /// Restores the default setting for this plug-in
        /// </summary>
        public void RestoreDefaultSettings()
        {
        }

        /// <summary>
        /// This method reports the current version of this plug-in
        /// </summary>
        public string GetPluginVersion
        {
            get { return "1.0"; }
        }

        /// <summary>
        /// This is called to initialize the plug-in at app load-time.
        /// </summary>
        /// <param name="host"></param>
        public void InitializePlugin(IHost host)
        {
            // Initialize the Data property
            Host = host;

            // Initialize our column calculations list
            columnList = new List<BaseSHWColumnCalculation>
                             {
                                 new CostSavingsColumnCalculation(),
                                 new FractionColumnCalculation(),
                                 new ProductionColumnCalculation(),
                                 new LoadColumnCalculation()
                             };

            // Tell the host about our custom report type
            host.AddReportType("Thermal");

            // This is the list of report types with which we will associated our extra pages.
            List<string> aList = new List<string> { "Thermal" };
            // Add our pages to the host
            host.AddReportPage(TextMessages.ThermalInputs, TextMessages.ThermalDataInputAssumpti,
                               ReportThermalInputsPageData, aList);
            host.AddReportPage(TextMessages.ThermalSavings, TextMessages.ThermalEnergyCostSavings,
                               ReportThermalSavingsPageData, aList);

            // Update checking runs on a background thread so that plug-in initialization does not
            // wait on the network.
            var aThread = ThreadFactory.CreateThread(GetUpdatesThread);
            aThread.Start();
        }

        private static void GetUpdatesThread()
        {
            CollectorList.CheckSPFWebsiteForUpdate();
        }

        /// <summary>
        /// This method reports the data for the thermal savings page.
        /// </summary>
        /// <param name="headerIndexes"></param>
        /// <param name="dataLines"></param>
        private static void ReportThermalSavingsPageData(out int[] headerIndexes, out string[] dataLines)
        {
            var hIs = new List<int>();
            var dLs = new List<string>();

            // Contains matches any report type whose name includes "Thermal", which is looser than
            // the StartsWith check in OnReportEditComplete.
            if (Host.CurrentReport.ReportType.Contains("Thermal"))
            {
                var metric = Host.UseMetricUnits;
                var traceCount = Host.CurrentReport.Traces.Length;

                // Tests the field, not ToolData, so a closed or unloaded report shows the "not
                // available" section instead of silently creating empty data.
                if (_toolData != null && (traceCount > 0))
                {
                    string unitsAbbreviation;
                    double unitsValue;

                    double energyCost;
                    string unitsValueString;
                    double energyCostPerUnit;
                    if (metric)
                    {
                        // Determine the Metric Thermal volume
                        EnergySourceInfo.VolumeMetric(_toolData, out unitsAbbreviation, out unitsValue);

                        // Get the Metric Thermal cost
                        energyCostPerUnit = _toolData.EnergyCostMetric;

                        // Convert BTUs to joules
                        energyCost = unitsValue*1.05505585;

                        // Metric conversion of BTUs to metric
                        if (energyCost > 1000000.0)
                        {
                            energyCost = energyCost/1000000.0;
                            unitsValueString = TextMessages.GigaJoules;
                        }
                        else if (energyCost > 1000.0)
                        {
                            energyCost = energyCost/1000.0;
                            unitsValueString = "Megajoules";
                        }
                        else
                        {
                            unitsValueString = TextMessages.Kilojoules;
                        }
                    }
                    else
                    {
                        // Determine the English Thermal volume
                        EnergySourceInfo.VolumeEnglish(_toolData, out unitsAbbreviation, out unitsValue);

                        // Get the English Thermal cost
                        energyCostPerUnit = _toolData.EnergyCostEnglish;

                        // Convert BTUs to BTUs
                        energyCost = unitsValue;

                        // English conversion of BTUs to english
                        if (energyCost > 1000000.0)
                        {
                            energyCost = energyCost/1000000.0;
                            unitsValueString = "Million " + TextMessages.BTUs;
                        }
                        else
                        {
                            unitsValueString = TextMessages.BTUs;
                        }
                    }

                    // Format the cost with $ and 2 digit precision
                    var numberFormat = "c";

                    // Costs under 10 cents get four decimal places instead of cents.
                    if (energyCostPerUnit < 0.10)
                    {
                        numberFormat = "c4";
                    }

                    // Now format the number
                    var strEnergyCost = energyCostPerUnit.ToString(numberFormat, CultureInfo.CurrentCulture) +
                                        unitsAbbreviation;

                    var energyEfficiency = _toolData.EnergyEfficiency;

                    double annualSavings;
                    double wholeHouseVolume;

                    // The area and fraction outputs are discarded because this page shows only
                    // production, volume saved and savings.
                    var annualProduction = GetAnnualProduction(out wholeHouseVolume, out annualSavings, out _, out _, out _);

                    var heatingUnit = metric
                                          ? EnergySourceInfo.UnitMetric(_toolData.EnergySourceEnum, true)
                                          : EnergySourceInfo.UnitEnglish(_toolData.EnergySourceEnum, true);

                    // Insert the "Energy Source Used To Heat Water" header after the last element (even if it's the
                    // first element)
                    InsertHeader(hIs, dLs, TextMessages.EnergySourceUsedToHeatWa);

                    var energySourceName = EnergySourceInfo.GetEnergySourceName(_toolData.EnergySourceEnum);
                    energySourceName = RemoveParentheticalSubStr(energySourceName);

                    dLs.Add(TextMessages.EnergySource);
                    dLs.Add(energySourceName);

                    // Only wood has a subtype, so this adds one extra label/value pair and the
                    // page has a variable number of rows.
                    if (_toolData.EnergySourceEnum == EnergySourceEnum.Wood)
                    {
                        dLs.Add("Wood Type");
                        dLs.Add(_toolData.WoodTypeName);
                    }

                    dLs.Add(TextMessages.EnergyEfficiency);
                    dLs.Add(energyEfficiency.ToString("p1", CultureInfo.CurrentCulture));

                    dLs.Add(TextMessages.EnergyValue);
                    // "#.#" has no culture argument and prints nothing before the decimal point
                    // for values below one, so 0.4 shows as ".4".
                    dLs.Add(energyCost.ToString("#.#") + @" " + unitsValueString + @" " + unitsAbbreviation);

                    dLs.Add(TextMessages.AnnualProduction);
                    dLs.Add(annualProduction);

                    dLs.Add(TextMessages.Total + @" " + energySourceName + @" " + TextMessages.Saved);
                    dLs.Add(wholeHouseVolume.ToString("n1", CultureInfo.CurrentCulture) + @" " + heatingUnit);

                    dLs.Add(TextMessages.EnergyCost);
                    dLs.Add(strEnergyCost);

                    dLs.Add(TextMessages.AnnualSavings);
                    dLs.Add(annualSavings.ToString("c2", CultureInfo.CurrentCulture));
                }
                else
                {
                    // The placeholder still adds a label/value pair after the header, which keeps
                    // the data list in pairs.
                    InsertHeader(hIs, dLs, TextMessages.FuelSavingsDataIsNotAvai);
                    dLs.Add(TextMessages.PleaseReEditTheReportTo);
                    dLs.Add("");
                }
            }
            else
            {
                InsertHeader(hIs, dLs, TextMessages.ThisIsNotAThermalReportT);
                dLs.Add("");
                dLs.Add("");
            }

            headerIndexes = hIs.ToArray();
            dataLines = dLs.ToArray();
        }

        /// <summary>
        /// This removes the parenthetical substring, if any. Backup Heater (Default) becomes Backup Heater.
        /// </summary>
        /// <param name="energySource"></param>
        /// <returns></returns>
        private static string RemoveParentheticalSubStr(string energySource)
        {
            // Null becomes an empty string so that callers can concatenate the result without a
            // null check.
            if (energySource == null) return "";

            if (energySource.Contains("("))
            {
                var paren = energySource.IndexOf("(", StringComparison.Ordinal);
                var paren2 = energySource.LastIndexOf(")", StringComparison.Ordinal);

                // Removes from the first "(" through the last ")". If the ")" comes before the
                // "(", the text is left as it is.
                if (paren2 >= paren)
                {
                    energySource = energySource.Remove(paren, paren2 - paren + 1);
                    energySource = energySource.Trim();
                }
            }

            return energySource;
        }

        /// <summary>
        /// This method reports the data for the thermal inputs page.
        /// </summary>
        /// <param name="headerIndexes"></param>
        /// <param name="dataLines"></param>
        private static void ReportThermalInputsPageData(out int[] headerIndexes, out string[] dataLines)
        {
            var hIs = new List<int>();
            var dLs = new List<string>();

            if (Host.CurrentReport.ReportType.Contains("Thermal"))
            {
                var metric = Host.UseMetricUnits;
                var toolData = _toolData;

                if (toolData != null)
                {
                    string loadTitle;
                    string degrees;
                    double[] loadValue;
                    string tankVolume;
                    string secondaryTankVolume;
                    double tankTemperature;
                    double avgWaterSupplyTemp;

                    if (metric)
                    {
                        loadTitle = TextMessages.LitersPerDayLC;
                        loadValue = toolData.HotWaterLoadMetric;
                        degrees = @" °C";
                        tankVolume = toolData.MainTankVolumeLiters.ToString("n1", CultureInfo.CurrentCulture) + " " +
                                     TextMessages.Liters;
                        secondaryTankVolume = toolData.SecondTankVolumeLiters.ToString("n1", CultureInfo.CurrentCulture) +
                                              " " + TextMessages.Liters;
                        tankTemperature = toolData.TankTemperatureCelsius;
                        avgWaterSupplyTemp = toolData.AverageWaterSupplyTemperatureCelsius;
                    }
                    else
                    {
                        loadTitle = TextMessages.GallonsPerDayLC;
                        loadValue = toolData.HotWaterLoadEnglish;
                        degrees = @" °F";
                        tankVolume = toolData.MainTankVolumeGallons.ToString("n1", CultureInfo.CurrentCulture) + " " +
                                     TextMessages.Gallons;
                        secondaryTankVolume = toolData.SecondTankVolumeGallons.ToString("n1", CultureInfo.CurrentCulture) +
                                              " " + TextMessages.Gallons;
                        tankTemperature = toolData.TankTemperatureFahrenheit;
                        avgWaterSupplyTemp = toolData.AverageWaterSupplyTemperatureFahrenheit;
                    }

                    // Insert the "Estimated Average Daily Hot Water Load" header after the last element (even if it's the
                    // first element)
                    InsertHeader(hIs, dLs, TextMessages.EstimatedAverageDailyHot + " (" + loadTitle + ")");
                    // Assumes loadValue holds at least 12 monthly entries; a shorter array throws
                    // here.
                    for (int index = 0; index < 12; index++)
                    {
                        // The loop index maps directly to the Month enum, so the enum's values
                        // must run 0 to 11 in calendar order.
                        dLs.Add(PluginEnumToString.Convert((Month)index));
                        dLs.Add(loadValue[index].ToString("n1", CultureInfo.CurrentCulture));
                    }

                    // Insert the "Other Assumptions header after the last element.
                    InsertHeader(hIs, dLs, TextMessages.OtherAssumptions);

                    dLs.Add(TextMessages.TankTemperature);
                    dLs.Add(tankTemperature.ToString("n1", CultureInfo.CurrentCulture) + degrees);

                    dLs.Add(TextMessages.Average + " " + TextMessages.WaterSupplyTemperature);
                    dLs.Add(avgWaterSupplyTemp.ToString("n1", CultureInfo.CurrentCulture) + degrees);

                    dLs.Add(TextMessages.MainTankVolume);
                    dLs.Add(tankVolume);

                    dLs.Add(TextMessages.SecondaryTankVolume);
                    dLs.Add(secondaryTankVolume);
                }
                else
                {
                    InsertHeader(hIs, dLs, TextMessages.ThermalInputDataIsNotAva);
                    dLs.Add(TextMessages.PleaseReEditTheReportTo);
                    dLs.Add("");
                }
            }
            else
            {
                InsertHeader(hIs, dLs, TextMessages.ThisIsNotAThermalReportT);
                dLs.Add("");
                dLs.Add("");
            }

            headerIndexes = hIs.ToArray();
            dataLines = dLs.ToArray();
        }

        /// <summary>
        /// This method inserts the header at the current data location, followed by the data itself
        /// </summary>
        /// <param name="headers"></param>
        /// <param name="data"></param>
        /// <param name="p"></param>
        private static void InsertHeader(List<int> headers, List<string> data, string p)
        {
            // Insert the header at the current data location, followed by the data itself
            var count = data.Count;
            // Records the header's position before it is appended, so headers[i] is the index of
            // that header string in data.
            data.Add(p);
            headers.Add(count);
        }

        /// <summary>
        /// This is the array of plug-in editor pages that will be added to the report editor
        /// </summary>
        public PluginReportEditorPage[] GetPluginReportEditorPages
        {
            // Each read builds new editor pages and replaces the StaticReportEditor references, so
            // earlier pages are no longer tracked for disposal.
            get
            {
                var pages = new PluginReportEditorPage[2];

                var thermalEditorPage = new ReportEditorThermal();
                StaticReportEditor.Thermal = thermalEditorPage;
                var pageTitle = TextMessages.HotWaterSettings;
                // The numbers 3 and 4 are the page positions passed to the host for ordering the
                // editor pages.
                var editorPage = new PluginReportEditorPage(thermalEditorPage.GetPanel, pageTitle, 3,
                    thermalEditorPage.GetValidator,
                    thermalEditorPage.GetOnShow);
                pages[0] = editorPage;

                var energyEditorPage = new ReportEditorEnergySource();
                StaticReportEditor.EnergySource = energyEditorPage;
                pageTitle = TextMessages.EnergySavings;
                editorPage = new PluginReportEditorPage(energyEditorPage.GetPanel, pageTitle, 4,
                    energyEditorPage.GetValidator,
                    energyEditorPage.GetOnShow);
                pages[1] = editorPage;

                return pages;
            }
        }

        /// <summary>
        /// Builds a list of data pairs given the current plug-in data
        /// </summary>
        /// <param name="data"></param>
        private static void BuildTitlePageListPairs(List<string> data)
        {
            if (_toolData != null)
            {
                string wholeHouseVolume, areaResult, totalAreaResult, fraction;
                double annualSavings, annualProduction;

                // The out variable named annualProduction receives the total fuel volume saved,
                // not production; the production text is the returned string.
                var strAnnualProduction = GetAnnualProduction(out annualProduction, out annualSavings, out areaResult,
                    out totalAreaResult,
                    out fraction);

                string waterStorage;
                // Show the Metric Water Storage
                if (Host.UseMetricUnits)
                {
                    // The main and secondary tanks are summed into one storage figure; this uses
                    // the UI culture, while the other values on the page use the current culture.
                    var fVolume = _toolData.MainTankVolumeLiters + _toolData.SecondTankVolumeLiters;
                    waterStorage = string.Format("{0} {1}",
                                                 fVolume.ToString("n1", CultureInfo.CurrentUICulture),
                                                 TextMessages.Liters);
                }
                else
                {
                    var fVolume = _toolData.MainTankVolumeGallons + _toolData.SecondTankVolumeGallons;
                    waterStorage = string.Format("{0} {1}",
                                                 fVolume.ToString("n1", CultureInfo.CurrentUICulture),
                                                 TextMessages.Gallons);
                }

                data.Add(TextMessages.CollectorMake);
                data.Add(_toolData.CollectorMake);

                data.Add(TextMessages.CollectorModel);
                data.Add(_toolData.CollectorModel);

                data.Add(TextMessages.CollectorArea);
                data.Add(areaResult);

                data.Add(TextMessages.CollectorCount);
                data.Add(_toolData.CollectorCount.ToString(CultureInfo.CurrentCulture));

                data.Add(TextMessages.TotalCollectorArea);
                data.Add(totalAreaResult);

                data.Add("Total Water Storage");
                data.Add(waterStorage);

                data.Add(TextMessages.SolarFraction);
                data.Add(fraction);

                data.Add(TextMessages.AnnualProduction);
                data.Add(strAnnualProduction);

                var energySource = EnergySourceInfo.GetEnergySourceName(_toolData.EnergySourceEnum);

                // The backup heater type, volume saved and savings rows are added only when the
                // energy source has a name.
                if (!string.IsNullOrEmpty(energySource))
                {
                    energySource = RemoveParentheticalSubStr(energySource);
                    data.Add("Backup Water Heater Type");
                    data.Add(energySource);

                    var unit = Host.UseMetricUnits
                                   ? EnergySourceInfo.UnitMetric(_toolData.EnergySourceEnum, true)
                                   : EnergySourceInfo.UnitEnglish(_toolData.EnergySourceEnum, true);

                    data.Add(energySource + " " + TextMessages.Saved);
                    data.Add(annualProduction.ToString("n1", CultureInfo.CurrentCulture) + " " + unit);

                    data.Add(TextMessages.AnnualSavings);
                    data.Add(annualSavings.ToString("c2", CultureInfo.CurrentCulture));
                }

                data.Add(TextMessages.CollectorFluid);
                // A glycol percentage of zero means plain water, and the mixture row is then left
                // out.
                data.Add(_toolData.PropyleneGlycolMixture == 0 ? TextMessages.Water : TextMessages.PropyleneGlycol);

                if (_toolData.PropyleneGlycolMixture != 0)
                {
                    data.Add(TextMessages.PropyleneGlycolMixture);
                    data.Add(_toolData.PropyleneGlycolMixture + @"%");
                }
            }
        }

        /// <summary>
        /// This method calculates and returns the expected Thermal production for the chosen year_setting
        /// and collector orientations. Also returns collector square footage, total collector square footage and 
        /// fraction strings.
        /// </summary>
        /// <returns></returns>
        private static string GetAnnualProduction(out double totalVolume, out double yearlySavings, out string areaResult,
                                                  out string totalAreaResult, out string fraction)
        {
            totalVolume = 0.0;
            yearlySavings = 0.0;
            string annualProduction;

            // The host's aggregate list holds twelve monthly values followed by the annual total
            // at index 12.
            var loadSummaries = Host.CurrentReport.GetAggregateColumnDataById(HotWaterProduced.Guid);
            if ((loadSummaries == null) ||
                (loadSummaries.Count < 13) ||
                string.IsNullOrEmpty(loadSummaries[12]))
            {
                annualProduction = TextMessages.UnknownWAB;
            }
            else
            {
                // Bug 4756:
                // The format of the returned loadSummaries can be in 2 possible formats:
                //  - A string such as "7368.534 GJ". There is no digit grouping and the decimal point is represented with a '.'.
                //  - A number such as "7368.5" or "7368,534 GJ". The locale determines whether there is a '.' or ',' as a 
                //                                                 decimal separator and no digit grouping.

                // We determine the format of the given string by assuming that if the '.' is located after the ',' then the decimal
                // seperator is the '.'. In this case we invariantly convert the string to a decimal and then convert again 
                // according to the current culture.
                var separatorCulture = determineCulture(loadSummaries[12]);

                // Check if the separator of the current culture matches the given 
                if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator.Equals(
                                separatorCulture.NumberFormat.NumberDecimalSeparator))
                {
                    // When the separators already match, the host string is kept unchanged,
                    // including any unit text it carries.
                    annualProduction = loadSummaries[12];
                }
                else
                {
                    // Reparses with the detected culture and reformats with the current one, so
                    // "7368.534" in a comma-decimal culture becomes "7.368,534".
                    var fullValue = double.Parse(loadSummaries[12], separatorCulture);
                    annualProduction = fullValue.ToString(LoadDataFormat, CultureInfo.CurrentCulture);
                }
            }

            var fractionSummaries = Host.CurrentReport.GetAggregateColumnDataById(HotWaterSolarFraction.Guid);
            if ((fractionSummaries == null) ||
                (fractionSummaries.Count < 13) ||
                string.IsNullOrEmpty(fractionSummaries[12]))
            {
                fraction = TextMessages.UnknownWAB;
            }
            else
            {
                fraction = fractionSummaries[12];
            }

            double production;
            string strProduction;
            double fullVolume;
            string strVolume;
            double energyCost;

            // The host total is kept only if it agrees within 1% with a fresh F-chart total
            // converted to the same units. Otherwise the report is flagged as out of date.
            if (Host.UseMetricUnits)
            {
                // Format the single and total collector areas
                areaResult = _toolData.CollectorSquareMeters.ToString("0.##", CultureInfo.CurrentCulture) + " " +
                             TextMessages.SqMeters;
                totalAreaResult = (_toolData.CollectorSquareMeters * _toolData.CollectorCount).ToString("0.##",
                                                                                                       CultureInfo.
                                                                                                           CurrentCulture)
                                  + " " + TextMessages.SqMeters;

                // Calculate the production volume - production data is in Joules here
                production = FChartCalculation.FProductionTotal(ShadeMitigationType.None,
                                                                WindowedAccess.DefaultClass());

                // Convert to gigaJoules - to match what's reported in Production Analysis
                // Use same # gig-joules calculation as Production Analysis so it reporting zero
                // when Analysis does.
                production /= 1000000000.0; // 10^9
                strProduction = production.ToString(LoadDataFormat, CultureInfo.CurrentCulture);
                // Uses the formatted strings, so both values are rounded to three decimals before
                // they are compared.
                if (annualProduction == TextMessages.UnknownWAB)
                {
                    // The host has no total to check, so it is shown as unknown.
                }
                else if (ValuesAreClose(annualProduction, strProduction))
                {
                    // The format appears correct, append GigaJoules
                    annualProduction = annualProduction + @" " + TextMessages.GigaJoules;
                }
                else
                {
                    // The format and calculated values don't match, so trigger update message (but don't rewrite)
                    annualProduction = TextMessages.PleaseReEditReportWAB;
                    // Shows the notice at most once per session, through _showMessage.
                    ThermalReportUpdateMessage();
                }

                // Determine the Metric Thermal volume
                EnergySourceInfo.VolumeMetric(_toolData, out strVolume, out fullVolume);

                // Get the Metric Thermal cost
                energyCost = _toolData.EnergyCostMetric;
            }
            else
            {
                // Format the single and total collector areas
                areaResult = _toolData.CollectorSquareFeet.ToString("0.#", CultureInfo.CurrentCulture) + " " +
                             TextMessages.SqFeet;
                totalAreaResult = (_toolData.CollectorSquareFeet * _toolData.CollectorCount).ToString("0.#",
                                                                                                     CultureInfo.
                                                                                                         CurrentCulture) +
                                  " " + TextMessages.SqFeet;

                // Calculate the production volume - production data is in Joules here
                var aocs = ShadeMitigationType.None;
                production = FChartCalculation.FProductionTotal(aocs, WindowedAccess.DefaultClass());

                // Convert to gigajoules - to match what's reported in Production Analysis
                // Use same # giga-joules calculation as Production Analysis so it reporting zero when Analysis does.
                production /= 1000000000.0;

                // Convert gigajoules to million BTU
                production /= 1.05505585;
                strProduction = production.ToString(LoadDataFormat, CultureInfo.CurrentCulture);
                if (annualProduction == TextMessages.UnknownWAB)
                {
                    // The host has no total to check, so it is shown as unknown.
                }
                else if (ValuesAreClose(annualProduction, strProduction))
                {
                    // The format appears correct, append MBTU
                    annualProduction = annualProduction + @" " + TextMessages.MillionBTU;
                }
                else
                {
                    // The format and calculated values don't match, so trigger update message (but don't rewrite)
                    annualProduction = TextMessages.PleaseReEditReportWAB;
                    ThermalReportUpdateMessage();
                }


                // Determine the English Thermal volume
                EnergySourceInfo.VolumeEnglish(_toolData, out strVolume, out fullVolume);

                // Get the English Thermal cost
                energyCost = _toolData.EnergyCostEnglish;
            }

            var traces = Host.CurrentReport.Traces;
            var nTraces = traces.Length;

            // With no traces the volume and savings stay 0.
            if (nTraces > 0)
            {
                var fEfficiency = _toolData.EnergyEfficiency;

                foreach (var trace in traces)
                {
                    for (var month = 0; month < 12; month++)
                    {
                        // Each month's production is converted from joules to BTU, divided by the
                        // energy content per fuel unit times the efficiency to give fuel units
                        // saved, then multiplied by cost per unit to give savings.
                        var fThermal =
                            FChartCalculation.FProduction((Month)month, trace, ShadeMitigationType.None,
                                                          WindowedAccess.DefaultClass());
                        // Convert Joules to BTUs
                        fThermal *= 0.0009478171226670134;

                        // A zero fullVolume or zero efficiency gives infinity or NaN here rather
                        // than an exception.
                        var volume = fThermal / (fullVolume * fEfficiency);
                        totalVolume += volume;
                        var yearlySaving = volume * energyCost;
                        yearlySavings += yearlySaving;
                    }
                }

                // With several traces the result is their average, not their sum.
                if (nTraces > 1)
                {
                    totalVolume /= nTraces;
                    yearlySavings /= nTraces;
                }
            }

            return annualProduction;
        }

        /// <summary>
        /// Determine whether the two given numbers are within 1% of each other.
        /// </summary>
        /// <param name="str1"></param>
        /// <param name="str2"></param>
        /// <returns></returns>
        private static bool ValuesAreClose(string str1, string str2)
        {
            // NumberStyles.Any accepts grouping and currency symbols, but text such as a unit
            // suffix makes Parse throw.
            var val1 = double.Parse(str1, NumberStyles.Any, CultureInfo.CurrentCulture);
            var val2 = double.Parse(str2, NumberStyles.Any, CultureInfo.CurrentCulture);

            // The tolerance is taken from val1 alone, so the check is not symmetric, and a
            // negative val1 makes the range empty.
            var tolerance = val1*0.01;

            var lower = val2 - tolerance;
            var upper = val2 + tolerance;

            return (val1 >= lower) && (val1 <= upper);
        }

        private static CultureInfo determineCulture(string p)
        {
            // Guesses the decimal separator: when both marks are present, whichever comes last is
            // taken as the decimal separator. "1,234.5" is read as invariant.
            if (p.Contains("."))
            {
                if (p.Contains(","))
                {
                    // There are both "." and "," we will determine which one is the decimal separator.
                    var lastDotIndex = p.LastIndexOf('.');
                    var lastCommaIndex = p.LastIndexOf(',');
                    return lastDotIndex > lastCommaIndex 
                               ? CultureInfo.InvariantCulture
                               : CultureInfo.CurrentCulture;
                }
                else
                {
                    // There is a "." in the number so we assume that it is a decimal point.
                    return CultureInfo.InvariantCulture;
                }
            }
            else
            {
                // We assume the number does not contain decimal commas or dots...
                return CultureInfo.CurrentCulture;
            }
        }

        private static void ThermalReportUpdateMessage()
        {
            if (_showMessage)
            {
                MessageBox.Show(TextMessages.YourThermalReportNeeds,
                                TextMessages.ReportUpdateNotice,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                _showMessage = false;
            }
        }

        /// <summary>
        /// Called when a report is closing
        /// </summary>
        public void OnCloseReport()
        {
            // Both editor pages are disposed and cleared, so the next report builds new ones.
            if (StaticReportEditor.Thermal != null)
            {
                StaticReportEditor.Thermal.Dispose();
                StaticReportEditor.Thermal = null;
            }
            if (StaticReportEditor.EnergySource != null)
            {
                StaticReportEditor.EnergySource.Dispose();
                StaticReportEditor.EnergySource = null;
            }
            if (_toolData != null)
            {
                // Nulling the field, not the property, makes the report pages show "not available"
                // until data is loaded again.
                _toolData = null;
            }

            foreach (var col in columnList)
            {
                col.ClearData();
            }

            // Resets the F-chart state so that results from the closed report do not carry over
            // into the next one.
            FChartCalculation.Reset();
        }

        /// <summary>
        /// Returns a list of data pairs to be added to the title page of the report in a report-type-specific section
        /// below email.
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        public string[] GetTitlePageDataPairs(IReport report)
        {
            if (report.ReportType.Contains("Thermal"))
            {
                var data = new List<string>();
                BuildTitlePageListPairs(data);
                return data.ToArray();
            }

            // Non-thermal reports get null, not an empty array.
            return null;
        }

        /// <summary>
        /// Called to save the report speciifc data for this plug-in
        /// </summary>
        /// <param name="xmlWriter"></param>
        public void SaveReportData(XmlTextWriter xmlWriter)
        {
            if (Host.CurrentReport.ReportType.Contains("Thermal") && (_toolData != null))
            {
                // I have to recreate this every time, as the XML Serialization engine writes the name of the target
                // class as the first element! THIS makes it easy to tell if the given data is for us or not.
                var serializer = new XmlSerializer(typeof(ThermalToolData));
                serializer.Serialize(xmlWriter, _toolData);
            }
        }

        /// <summary>
        /// Returns the XML 'element' name that identifies this data as 'ours'
        /// </summary>
        public string GetDataName
        {
            // Must match the XmlSerializer root element name of ThermalToolData.
            get { return "ThermalToolData"; }
        }

        /// <summary>
        /// Called to load the report specifid data for this plug-in
        /// </summary>
        /// <param name="xmlReader"></param>
        public void LoadReportData(XmlTextReader xmlReader)
        {
            try
            {
                // Do not resolve external entities from the report file
                xmlReader.XmlResolver = null;
                var serializer = new XmlSerializer(typeof(ThermalToolData));
                // Replaces any existing data only when deserialization succeeds; on failure the
                // previous _toolData is kept.
                _toolData = (ThermalToolData)serializer.Deserialize(xmlReader);
            }
            catch (Exception exc)
            {
                MessageBox.Show(TextMessages.ErrorWhileAttemptingToRe + @" " + exc.Message,
                                TextMessages.ThermalDataReadFailure,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return;
            }
        }

        /// <summary>
        /// Returns a list the COlumnDataStructures we support
        /// </summary>
        public PluginColumnData[] PluginColumnData
        {
            get
            {
                var colData = new List<PluginColumnData>();

                foreach (var col in columnList)
                {
                    colData.Add(col.PluginColumnData());
                }

                return colData.ToArray();
            }
        }

        /// <summary>
        /// Called when the report editor has been completed
        /// </summary>
        /// <param name="dialogResult"></param>
        public void OnReportEditComplete(DialogResult dialogResult)
        {
            // Uses a stricter StartsWith check than the Contains used by the other members.
            if (!Host.CurrentReport.ReportType.StartsWith("Thermal", StringComparison.Ordinal))
                return;

            // Calculate the F-chart values based on the last user change
            FChartCalculation.CalculateFChartValues(ShadeMitigationType.None,
                                                    WindowedAccess.DefaultClass());

            // Update the column values for our trace based on the last user change
            Host.CurrentReport.Update();

            if (StaticReportEditor.Thermal != null)
            {
                StaticReportEditor.Thermal.Dispose();
                StaticReportEditor.Thermal = null;
            }
            if (StaticReportEditor.EnergySource != null)
            {
                StaticReportEditor.EnergySource.Dispose();
                StaticReportEditor.EnergySource = null;
            }
        }

        /// <summary>
        /// Called when a report has been loaded
        /// </summary>
        /// <param name="report"></param>
        public void OnReportLoadComplete(IReport report)
        {
            return;
        }
    }
}
