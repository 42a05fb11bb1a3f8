/*
 * Defines the report column for actual AC energy without shading, built the same way as the shaded
 * energy column. PluginColumnData gives the host an id, titles, a two-decimal format, a Sum
 * summary and two static callbacks. The header callback reads azimuth, tilt and the access window
 * from the current report through PVToolPlugin.Host, which must already be set. The value callback
 * asks each trace for its unshaded energy per month.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PVTool.ColumnCalculations;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;

namespace PVTool.ColumnCalculations
{
    public class ActualUnshadedACEnergyColumn : BaseColumnCalculation
    {
        static readonly Guid columnId = new Guid("{239f5908-8e84-4a0f-addc-78a9f08dd018}");

        private const string valueFormatString = "n2";

        public override void ClearData()
        {
        }

        /// <summary>
        /// The header is a label, a unit, then azimuth and tilt to one decimal in the current
        /// culture. A fifth entry holding the access window's text appears only when the window is
        /// not the full day.
        /// </summary>
        static string[] ColumnHeader()
        {
            var currentReport = PVToolPlugin.Host.CurrentReport;
            var currentCulture = CultureInfo.CurrentCulture;

            var columnHeader = new List<string>
            {
                PVTool.Resources.TextMessages.ActualUnshaded,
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

        private static BrinoTra.Plugin.Types.ColumnValueData ColumnData(Month month, ITrace trace, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            // Only month and access window reach ActualUnshadedACEnergy, so the shade mitigation
            // argument does not change the value.
            var energy = trace.ActualUnshadedACEnergy(month, windowedAccess);
            var pColumnValueData = new BrinoTra.Plugin.Types.ColumnValueData(ColumnValueDataType.doubleValue, energy, 1d);
            return pColumnValueData;
        }

        public override BrinoTra.Plugin.Types.PluginColumnData PluginColumnData()
        {
            // Summing lets the host total the monthly unshaded energy, and the static callbacks
            // are handed over as method groups.
            var pPluginColumnData = new BrinoTra.Plugin.Types.PluginColumnData(
                columnId,
                PVTool.Resources.TextMessages.ActualUnshadedACEnergykWh,
                PVTool.Resources.TextMessages.ActualUnshadedAmountOfEnerg,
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
