/*
 * Supplies one extra report column that sets each trace's actual shaded sun hours for a month
 * beside its actual unshaded sun hours as a percent value. PluginColumnData packs the column's id,
 * texts, format, summary settings and two callbacks into a one-element array. The host later calls
 * those callbacks: CSIColumnHeader for the header text and GetMonthDataValue once per month and
 * trace. The host averages the cells into a summary row labelled "May-Oct Avg.".
 */
using System;
using System.ComponentModel;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;

namespace CSITool
{
    [Localizable(false)]
    public static class CSIColumnPercentCalculation
    {
        private const string columnTitle = "CSI-EPBB Shading Derate Factor Percent";

        private const string columnDescription = "Actual shaded solar radiation divided by actual unshaded solar radiation.  Totals only consider May-Oct.";

        /// <summary>
        /// The id is fixed, so every call of PluginColumnData returns a column with the same id.
        /// </summary>
        private static readonly Guid columnId = new Guid("{e1eb9d8a-d2bc-401a-85fc-79c4713a21c9}");

        /// <summary>
        /// The .NET "p0" format multiplies by 100 and shows no decimals, so a ratio of 0.8 displays
        /// as 80 %.
        /// </summary>
        private const string percentFormatString = "p0";

        /// <summary>
        /// Both readings use the same month, mitigation and windowed access, so the two values
        /// describe the same case. Shaded goes first and unshaded second; the division itself
        /// happens outside this method.
        /// </summary>
        private static ColumnValueData GetMonthDataValue(Month month, ITrace trace, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            double shaded = trace.ActualShadedSunHours(month, shadeMitigation, windowedAccess);
            double unshaded = trace.ActualUnshadedSunHours(month, shadeMitigation, windowedAccess);
            ColumnValueData result = new ColumnValueData(ColumnValueDataType.percentValue, shaded, unshaded);
            return result;
        }

        /// <summary>
        /// Builds a new three-part array on each call; each part is one piece of the header text.
        /// </summary>
        private static string[] CSIColumnHeader()
        {
            string[] result = new[] { "CSI-EPBB", "Shading Derate", "Factor (%)" };
            return result;
        }

        /// <summary>
        /// A new single-column array is built on each call. The two delegates are stored for the
        /// host to invoke later, not run here.
        /// </summary>
        public static PluginColumnData[] PluginColumnData()
        {
            PluginColumnData data = new PluginColumnData(
                columnId, 
                columnTitle, 
                columnDescription, 
                percentFormatString, 
                ColumnSummaryType.Average,
                new[] { "May-Oct Avg." }, 
                new[] { "CSI" }, 
                new ColumnHeaderDelegate(CSIColumnHeader), 
                new ColumnDataDelegate(GetMonthDataValue));
            return new[] { data };
        }
    }
}
