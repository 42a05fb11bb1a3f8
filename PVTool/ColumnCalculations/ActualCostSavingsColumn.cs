using System;
using System.Collections.Generic;
using System.Globalization;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using PVTool.Resources;

namespace PVTool.ColumnCalculations
{
    /// <summary>
    /// Monthly cost savings of the actual shaded AC energy at the report's electric cost; like the
    /// shaded energy column, it depends on shade mitigation.
    /// </summary>
    public class ActualCostSavingsColumn : BaseColumnCalculation
    {
        private const string valueFormatString = "c";

        public override void ClearData()
        {
        }

        private static string[] ColumnHeader()
        {
            var currentReport = PVToolPlugin.Host.CurrentReport;
            var currentCulture = CultureInfo.CurrentCulture;

            var columnHeader = new List<string>
            {
                TextMessages.ActualShaded,
                "PV Cost Savings",
                currentReport.ElectricCost.ToString("c", currentCulture) + "/" + TextMessages.kWh
            };

            var windowedAccess = currentReport.WindowedAccess;
            if (!windowedAccess.IsFullDay)
            {
                columnHeader.Add(windowedAccess.ToString());
            }

            return columnHeader.ToArray();
        }

        private static ColumnValueData ColumnData(Month month, ITrace trace, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            // kWh times the cost per kWh, e.g. 400 kWh at $0.15/kWh saves $60.
            var energy = trace.ActualACEnergy(month, shadeMitigation, windowedAccess);
            var savings = energy * PVToolPlugin.Host.CurrentReport.ElectricCost;
            return new ColumnValueData(ColumnValueDataType.dollarValue, savings, 1d);
        }

        public override PluginColumnData PluginColumnData()
        {
            return new PluginColumnData(
                ColumnIds.ActualPVCostSavingsColumnId,
                "Actual PV Cost Savings",
                "The cost of the actual shaded AC energy at the report's electric cost.",
                valueFormatString,
                ColumnSummaryType.Sum,
                null,
                reportTypes,
                ColumnHeader,
                ColumnData);
        }
    }
}
