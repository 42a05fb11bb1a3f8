/*
 * Defines the report column for shaded actual AC energy per month. PluginColumnData hands the host
 * a descriptor holding the column id, titles, a two-decimal format, a Sum summary and two static
 * callbacks. The host later calls those callbacks to build the header and to get each month's
 * value. The header reads the current report through PVToolPlugin.Host, so InitializePlugin must
 * have set Host before any header is built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;

namespace PVTool.ColumnCalculations
{
    public class ActualACEnergyColumn : BaseColumnCalculation
    {
        private readonly Guid columnId = new Guid("{162c21c8-a648-40cf-a301-4c05c600c885}");

        private const string valueFormatString = "n2";

        public override void ClearData()
        {
        }

        /// <summary>
        /// Builds the header from a label, a unit, then azimuth and tilt each formatted to one
        /// decimal in the current culture. For example, an azimuth of 180 gives "…=180.0". The
        /// windowed-access text is added only when access is not a full day, so the header has four
        /// or five entries.
        /// </summary>
        static string[] ColumnHeader()
        {
            var currentReport = PVToolPlugin.Host.CurrentReport;
            var currentCulture = CultureInfo.CurrentCulture;

            var columnHeader = new List<string>
            {
                PVTool.Resources.TextMessages.ActualShaded,
                PVTool.Resources.TextMessages.ACEnergykWh,
                PVTool.Resources.TextMessages.Azimuth + "=" + currentReport.AzimuthAngle.ToString("n1", currentCulture),
                PVTool.Resources.TextMessages.Tilt + "=" + currentReport.TiltAngle.ToString("n1", currentCulture)
            };

            var windowedAccess = currentReport.WindowedAccess;
            if (!windowedAccess.IsFullDay)
            {
                var windowed = windowedAccess.ToString();
                columnHeader.Add(windowed);
            }

            return columnHeader.ToArray();
        }

        private static BrinoTra.Plugin.Types.ColumnValueData ColumnData(Month month, ITrace image, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            // Shaded energy depends on the month, the shade mitigation choice and the access
            // window, and is returned to the host as a double column value.
            var energy = image.ActualACEnergy(month, shadeMitigation, windowedAccess);
            var pColumnValueData = new BrinoTra.Plugin.Types.ColumnValueData(ColumnValueDataType.doubleValue, energy, 1d);
            return pColumnValueData;
        }

        public override BrinoTra.Plugin.Types.PluginColumnData PluginColumnData()
        {
            // ColumnSummaryType.Sum makes the host total the monthly values, and reportTypes comes
            // from the base class.
            var pPluginColumnData = new BrinoTra.Plugin.Types.PluginColumnData(
                columnId,
                PVTool.Resources.TextMessages.ActualShadedACEnergykWh,
                PVTool.Resources.TextMessages.TheActualAmountOfEnergyE,
                valueFormatString,
                ColumnSummaryType.Sum,
                null,
                reportTypes,
                ColumnHeader,
                ColumnData
                );
            return pPluginColumnData;
        }
    }
}
