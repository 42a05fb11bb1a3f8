/*
 * Defines a report column giving the money a shaded solar hot water system saves each month.
 * Monthly collector production is turned into the quantity of the chosen fuel it displaces,
 * divided by burner efficiency, and priced at the user's energy cost. PluginColumnData hands
 * ColumnHeader and ColumnData to the host as delegates. Both therefore read ThermalTool.ToolData
 * and the host's metric setting each time they run. Cost and fuel unit are picked by the same
 * metric flag, so header and values agree.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using ThermalTool.Resources;

namespace ThermalTool.ColumnCalculations
{
    public class CostSavingsColumnCalculation : BaseSHWColumnCalculation
    {
        private const String valueFormatString = "c";
        private static readonly Guid columnId = new Guid("{808EA196-4A42-4ef4-90C1-6402A6DB655D}");

        /// <summary>
        /// Nothing is cached; every value is recomputed from current settings when requested.
        /// </summary>
        public override void ClearData()
        {
        }

        #region Column Header Definitions
        /// <summary>
        /// Builds five header rows, the last two filled with the fuel name and its price per unit.
        /// A cost of 0.10 uses "c", shown as $0.10 in a US culture; 0.004, or exactly 0.005, fails
        /// the &gt; test and uses "c4", shown as $0.0040.
        /// </summary>
        private static String[] ColumnHeader()
        {
            String[] data =
                {
                    TextMessages.SolarHotWater,
                    TextMessages.Shaded,
                    TextMessages.CostSavings,
                    "",
                    "",
                };

            ThermalToolData toolData = ThermalTool.ToolData;
            bool useMetricUnits = ThermalTool.Host.UseMetricUnits;
            double energyCost = useMetricUnits ? toolData.EnergyCostMetric : toolData.EnergyCostEnglish;

            // Show four decimal places when the cost per unit is very small
            String formatString = energyCost > 0.005 ? valueFormatString : "c4";

            String energySource = EnergySourceInfo.GetEnergySourceName(toolData.EnergySourceEnum) ?? "";
            String energyUnit = useMetricUnits ? EnergySourceInfo.UnitMetric(toolData.EnergySourceEnum, false) : EnergySourceInfo.UnitEnglish(toolData.EnergySourceEnum, false);
            data[3] = RemoveParentheticalSubStr(energySource);
            data[4] = energyCost.ToString(formatString, CultureInfo.CurrentCulture) + "/" + energyUnit;

            return data;
        }
        /// <summary>
        /// Cuts everything from the first "(" through the last ")" and trims the rest, so "Propane
        /// (LPG)" becomes "Propane". If no ")" follows the "(", LastIndexOf gives -1 or an earlier
        /// index and the text is returned unchanged.
        /// </summary>
        private static String RemoveParentheticalSubStr(String energySource)
        {
            if (energySource == null)
            {
                return "";
            }
            if (energySource.Contains("("))
            {
                int start = energySource.IndexOf("(", StringComparison.Ordinal);
                int end = energySource.LastIndexOf(")", StringComparison.Ordinal);

                if (end >= start)
                {
                    energySource = energySource.Remove(start, end - start + 1);
                    energySource = energySource.Trim();
                }
            }
            return energySource;
        }
        #endregion

        #region Column Data Definitions
        private static ColumnValueData ColumnData(Month month, ITrace trace, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            ThermalToolData toolData = ThermalTool.ToolData;

            // Production for this month under the given shade mitigation and access setting.
            double value = FChartCalculation.FProduction(month, trace, shadeMitigation, windowedAccess);
            // Scales production into the same energy unit as btuPerEnergyUnit, so the later
            // division yields a fuel quantity.
            value *= 0.0009478171226670134;

            String energyUnit;
            double btuPerEnergyUnit;
            bool useMetricUnits = ThermalTool.Host.UseMetricUnits;
            double energyCost;
            if (useMetricUnits)
            {
                // The out values give the fuel's unit name and how many BTU one unit holds.
                EnergySourceInfo.VolumeMetric(toolData, out energyUnit, out btuPerEnergyUnit);
                energyCost = toolData.EnergyCostMetric;
            }
            else
            {
                EnergySourceInfo.VolumeEnglish(toolData, out energyUnit, out btuPerEnergyUnit);
                energyCost = toolData.EnergyCostEnglish;
            }

            // Adjust for burner efficiency
            double efficiency = toolData.EnergyEfficiency;

            // Calculate energy amount needed based on energy per unit and efficiency
            double volume = value / (btuPerEnergyUnit * efficiency);

            // Calculate cost based on volume and cost per volume
            value = volume * energyCost;

            // A zero efficiency or BTU-per-unit makes the division above give infinity or NaN, and
            // that value is returned as is.
            return new ColumnValueData(ColumnValueDataType.dollarValue, value, 1.0);
        }
        #endregion

        #region Column Definition
        /// <summary>
        /// The column summary averages the monthly values. Values always use the plain "c" format,
        /// even when the header price switches to four decimals.
        /// </summary>
        public override PluginColumnData PluginColumnData()
        {
            PluginColumnData colData = new PluginColumnData(
                columnId,
                TextMessages.SolarHotWaterShadedSavings,
                TextMessages.TheTotalSolarHotWaterkWh,
                valueFormatString,
                ColumnSummaryType.Average,
                null,
                reportTypes,
                ColumnHeader,
                ColumnData);
            return colData;
        }
        #endregion
    }
}
