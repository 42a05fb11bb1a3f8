/*
 * Defines a report column giving each month's ideal, unshaded AC energy in kWh. PluginColumnData
 * hands the host this column's id, titles, format and Sum summary type, along with ColumnHeader
 * and ColumnData as delegates. ColumnHeader builds the header lines from the current report's
 * ideal azimuth, ideal tilt and access window. ColumnData asks the trace for the month's ideal AC
 * energy within the window.
 */
using PVTool.Resources;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PVTool.ColumnCalculations
{
    public class IdealACEnergyColumn : BaseColumnCalculation
    {
        private static readonly Guid columnId = new Guid("{6e66f303-1acb-48bc-8096-e7443046d1a0}");
        private const string valueFormatString = "n2"; // "n2" is decimal with 2 decimal places

        /// <summary>
        /// Left empty because the class keeps no per-instance data to reset.
        /// </summary>
        public override void ClearData()
        {
        }

        private static string[] ColumnHeader()
        {
            IReport report = PVToolPlugin.Host.CurrentReport;
            List<string> headers =
                new List<string> {TextMessages.IdealUnshaded, TextMessages.ACEnergykWh}
                ;

            // The "n1" format uses the current culture, so an azimuth of 180 gives
            // "Azimuth=180.0".
            string s1 = TextMessages.Azimuth + "=" + report.IdealAzimuthAngle.ToString("n1", CultureInfo.CurrentCulture);
            headers.Add(s1);

            string s2 = TextMessages.Tilt + "=" + report.IdealTiltAngle.ToString("n1", CultureInfo.CurrentCulture);
            headers.Add(s2);

            WindowedAccess wu = report.WindowedAccess;
            // A full-day window adds no line, leaving four header lines.
            if (!wu.IsFullDay)
            {
                string wuDesc = wu.ToString();
                headers.Add(wuDesc);
            }

            return headers.ToArray();
        }



        private static ColumnValueData ColumnData(Month month, ITrace trace, ShadeMitigationType shadeMitigation,
                                                  WindowedAccess windowedAccess)
        {
            // The result depends on both the month and the window that the caller passes in.
            double idealUnshadedEnergy = trace.IdealACEnergy(month, windowedAccess);
            ColumnValueData cvd = new ColumnValueData(ColumnValueDataType.doubleValue, idealUnshadedEnergy, 1);
            return cvd;
        }

        public override PluginColumnData PluginColumnData()
        {
            PluginColumnData pluginColumnData = new PluginColumnData(columnId,
                                                                      TextMessages.IdealUnshadedACEnergykWh,
                                                                      TextMessages.TheUnshadedAmountOfEnerg,
                                                                      valueFormatString,
                                                                      ColumnSummaryType.Sum, null, reportTypes,
                                                                      ColumnHeader, ColumnData);
            return pluginColumnData;
        }
    }
}
