using System;
using System.Globalization;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.ReportRendering;
using BrinoTra.Types.Resources;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.ColumnCalculations
{
    /// <summary>
    /// Shared base for columns showing one percentage per month; every value is formatted with
    /// ValueFormatString and the totals block always has three rows.
    /// </summary>
    public abstract class BaseMonthlyPercentageCalculation : BaseCalculation
    {
        #region Instance Variables

        /// <summary>
        /// "p1" is the standard percent format with one decimal, so a ratio of 0.8734 shows as 87.3
        /// % in the current culture.
        /// </summary>
        protected const string ValueFormatString = "p1";

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        protected BaseMonthlyPercentageCalculation(Guid id, string columnTitle, string columnDescription) :
            base(id, columnTitle, columnDescription, new string[] { })
        {
            FormatString = ValueFormatString;
        }

        #endregion

        #region <BaseCalculation> Overrides and Implementation

        /// <summary>
        /// returns the number of rows in this column header
        /// </summary>
        public override Int32 GetTotalsRowCount()
        {
            // Must match the cases handled in GetTotalData, GetTotalsRowDescription and
            // GetTotalsRowDataType; any row past 2 falls to their default branches.
            return 3;
        }

        /// <summary>
        /// returns the text for the totals data for the specified row
        /// </summary>
        public override string GetTotalData(IProvideImageData imageData, Int32 row, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            // fill in the text
            switch (row)
            {
                case 0: // totals
                    // Only row 0 carries a computed value; rows 1 and 2 are fixed labels.
                    return GetTotalsPercentageString(imageData, shadeMitigation, windowedAccess);
                case 1: // unweighted
                    return TextMessages.Unweighted;
                case 2: // yearly average
                    return TextMessages.YearlyAvg;
                default: // nothing
                    return String.Empty;
            }
        }

        /// <summary>
        /// returns the string representing the totals percentage for this column given the report data
        /// </summary>
        string GetTotalsPercentageString(IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            // The total is a ratio of sums, not an average of monthly percentages, so months with
            // more radiation weigh more. Example: 50/100 and 90/100 give 140/200 = 70 %.
            Double numeratorSum = 0;
            Double denominatorSum = 0;

            // sum the windowed months
            for (Month month = Month.January; (Int32)month <= (Int32)Month.December; ++month)
            {
                // Months outside the window come back as 0/0, so they add nothing to either sum.
                var valueData = GetMonthDataValue(month, imageData, shadeMitigation, windowedAccess);
                numeratorSum += valueData.Numerator;
                denominatorSum += valueData.Denominator;
            }

            // percentages can't divide by zero, so if needed fudge the numbers
            if (Math.Abs(denominatorSum) < 0.0000000001)
            {
                // set up a percentage of zero
                numeratorSum = 0;
                // A zero denominator, such as a window that covers no month, is turned into 0/1 so
                // the total shows 0 % instead of dividing by zero.
                denominatorSum = 1;
            }

            // construct a columndata and return the string
            ColumnValueData data = new ColumnValueData(ColumnValueDataType.percentValue, numeratorSum, denominatorSum);
            return data.ToString(ValueFormatString, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// returns the text for the specified totals row
        /// </summary>
        public override string GetTotalsRowDescription(int row)
        {
            switch (row)
            {
                case 0: // totals
                    return TextMessages.Percent;
                default: // nothing
                    return String.Empty;
            }
        }

        /// <summary>
        /// returns the ColumnValueDataType for the specific column
        /// </summary>
        public override ColumnValueDataType GetTotalsRowDataType(Int32 row)
        {
            switch (row)
            {
                case 0: // totals
                    return ColumnValueDataType.percentValue;
                default: // everything else is numeric
                    return ColumnValueDataType.doubleValue;
            }
        }

        public override ColumnValueDataType GetDataType()
        {
            return ColumnValueDataType.percentValue;
        }

        /// <summary>
        /// combines column data to get the totals for the specified columns -- Specific to this column type
        /// </summary>
        public override ColumnData CombineColumnData(WindowedAccess windowedAccess, params ColumnData[] columns)
        {
            Double yearlyAvgValue;
            // The yearly average comes back through the out parameter and becomes the first
            // summary line.
            ColumnData cd = CombineColumnDataPercent(windowedAccess, columns, out yearlyAvgValue);

            // set up the description lines                
            cd.SummaryLine1 = new ColumnSingleMonthDataSummaryLine()
            {
                DataType = ColumnValueDataType.percentValue,
                Description = TextMessages.Percent,
                Value = yearlyAvgValue.ToString(ValueFormatString, CultureInfo.CurrentCulture)
            };

            // just use the remaining lines of the first column
            cd.SummaryLine2 = columns[0].SummaryLine2;
            // Lines 2 and 3 are plain labels, so the first column's are reused; columns must hold
            // at least one entry or indexing throws.
            cd.SummaryLine3 = columns[0].SummaryLine3;

            return cd;
        }

        /// <summary>
        /// gets the formatted data for the column
        /// </summary>
        public override string GetMonthData(Month month, IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            return GetMonthDataValue(month, imageData, shadeMitigation, windowedAccess).ToString(ValueFormatString, CultureInfo.CurrentCulture);
        }

        #endregion
    }
}
