using BrinoTra.Plugin.Types;
using BrinoTra.Types.ReportRendering;
using BrinoTra.Types.Resources;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.ColumnCalculations
{
    /// <summary>
    ///     Month Calculation supports Month reports columns.
    /// </summary>
    public class MonthCalculation : BaseCalculation
    {
        /// <summary>The ID of the column</summary>
        public static readonly System.Guid ColumnId = new System.Guid("{67F3B759-E91F-444e-B182-B76005EDFED2}");

        /// <summary>
        ///     Initializes a new instance of the <see cref="MonthCalculation" /> class.
        /// </summary>
        public MonthCalculation() : base(ColumnId, TextMessages.Month, TextMessages.MonthsOfTheYear, new[] { TextMessages.Month })
        {
        }

        /// <summary>
        ///     Gets the data for the given Month for this ReportColumn
        /// </summary>
        /// <param name="month">Month to look up.</param>
        /// <param name="imageData">The image data for the current image being processed.</param>
        /// <param name="shadeMitigation">
        ///     The shade mitigation dimension selected for this calculation.
        /// </param>
        /// <param name="windowedAccess">The windowed access.</param>
        /// <returns>
        ///     The data for the requested column at the requested month.
        /// </returns>
        public override string GetMonthData(Month month, IProvideImageData imageData, 
            ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            // The month column shows only the month's name; image data, shade mitigation and
            // window are ignored.
            return month.Convert();
        }

        /// <summary>
        ///     Gets the data for the given Month for this ReportColumn
        /// </summary>
        /// <param name="month">Month to look up.</param>
        /// <param name="imageData">The image data for the current image being processed.</param>
        /// <param name="shadeMitigation">
        ///     The shade mitigation dimension selected for this calculation.
        /// </param>
        /// <param name="windowedAccess">The windowed access.</param>
        /// <returns>
        ///     The data for the requested column at the requested month.
        /// </returns>
        public override ColumnValueData GetMonthDataValue(Month month, IProvideImageData imageData,
            ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            // The month column has no numeric value, so callers of this method must handle a null
            // result.
            return null;
        }

        /// <summary>
        ///     Gets the data for the given Row for this ReportColumn
        /// </summary>
        /// <param name="imageData">The image data for the current image being processed.</param>
        /// <param name="row">The row index of the data.</param>
        /// <param name="shadeMitigation">
        ///     The shade mitigation dimension selected for this calculation.
        /// </param>
        /// <param name="windowedAccess">The windowed access.</param>
        /// <returns>
        ///     The data for the requested column at the requested row.
        /// </returns>
        public override string GetTotalData(IProvideImageData imageData, int row,
            ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            // Only the first totals row gets a label. Any other row index gets an empty string so
            // that extra totals rows stay blank in this column.
            if (row != 0)
            {
                return string.Empty;
            }

            return TextMessages.Totals;
        }

        /// <summary>
        ///     Gets a description of the totals row (Signal above Threshold, etc.).
        /// </summary>
        /// <param name="row">Index of totals row.</param>
        /// <returns>The description to use for this totals row.</returns>
        public override string GetTotalsRowDescription(int row)
        {
            // This column has no totals-row description of its own, whatever the row index.
            return TextMessages.NA;
        }

        /// <summary>
        ///     Gets the type of the data for a totals row.
        /// </summary>
        /// <param name="row">The row index.</param>
        /// <returns>The type of data this totals row contains</returns>
        public override ColumnValueDataType GetTotalsRowDataType(int row)
        {
            // Totals cells are always text because they only hold the Totals label or blank.
            return ColumnValueDataType.stringValue;
        }

        /// <summary>
        ///     Returns the type of the calculation.
        /// </summary>
        /// <returns>Type of the data calculation.</returns>
        public override ColumnValueDataType GetDataType()
        {
            // stringValue marks every month cell as text, so no numeric formatting or summing applies
            // to it.
            return ColumnValueDataType.stringValue;
        }

        /// <summary>
        ///     Combines the given column data.  This method is used when processing a shading method dimension.
        /// </summary>
        /// <param name="windowedAccess">The windowed access.</param>
        /// <param name="columns">The columns to combine.</param>
        /// <returns>The combined data.</returns>
        public override ColumnData CombineColumnData(WindowedAccess windowedAccess, params ColumnData[] columns)
        {
            // The month names do not vary by shading dimension, so the first column's data stands
            // for all of them. The array must hold at least one entry.
            return columns[0];
        }
    }
}
