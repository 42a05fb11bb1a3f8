/*
 * Defines a report column giving, for each month, actual AC energy against ideal AC energy as a
 * percentage, averaged in the summary row. PluginColumnData bundles the column id, texts, format
 * string and two delegates for the host to call: ColumnHeader builds header lines from the host's
 * current report, and ColumnData computes each cell from a trace.
 */
using System;
using System.Collections.Generic;
using TextMessages = PVTool.Resources.TextMessages;

using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;

namespace PVTool.ColumnCalculations
{
    /// <summary>
    /// Calculates AC Energy and Efficiency totals.
    /// </summary>
    public class ACEnergyEfficiencyColumn : BaseColumnCalculation
    {
        /// <summary>
        /// Unique Plugin identifier
        /// </summary>
		public static readonly Guid ColumnId = new Guid("{65F97D66-3933-4eef-9EA2-98164E62A6E8}");

        private static string[] ColumnHeader()
        {
            IReport report = PVToolPlugin.Host.CurrentReport;

            List<string> text = new List<string>();

            text.Add("AC Energy");
            text.Add("Efficiency");
            text.Add("(Actual vs");
            text.Add("     Ideal)");

            WindowedAccess wa = report.WindowedAccess;

            // The window description is appended only for partial-day access, so the header has
            // four lines for a full day and five otherwise.
            if (!wa.IsFullDay)
            {
                string str = wa.ToString();
                text.Add(str);
            }

            return text.ToArray();

		}

        private static ColumnValueData ColumnData(Month month, ITrace image, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            // Shade mitigation affects only the actual figure; ideal depends on month and window
            // alone.
            double actual = image.ActualACEnergy(month, shadeMitigation, windowedAccess);
            double ideal = image.IdealACEnergy(month, windowedAccess);

            return new ColumnValueData(ColumnValueDataType.percentValue, actual, ideal);
        }

        /// <summary>
        /// Plugin metadata information
        /// </summary>
        /// <returns>plugin metadata</returns>
		public override PluginColumnData PluginColumnData()
        {
            PluginColumnData ret
                = new PluginColumnData(ColumnId,
                    TextMessages.ACEnergyEfficiency,
                    TextMessages.ACEnergyEfficiencyDefinition,
                    valueFormatString,
                    ColumnSummaryType.Average,
                    null,
                    reportTypes,
                    new ColumnHeaderDelegate(ColumnHeader),
                    new ColumnDataDelegate(ColumnData));

            return ret;
        }

		public override void ClearData()
		{
		}

		/// <summary>
		/// Standard percent format with one decimal, so a value of 0.873 renders as about 87.3 %.
		/// </summary>
		private const string valueFormatString = "p1";
	}
}
