/*
 * Wraps a plugin's header and monthly-data delegates as a report column. The constructor picks a
 * column value type from the format string and the summary type. GetMonthDataValue calls the data
 * delegate for one month, turning any failure into a logged zero value, and GetMonthData formats
 * that value. GetTotalData and CombineColumnData both sum monthly numerators and denominators
 * according to columnSummaryType, and both add the plugin's summary text lines as extra rows. The
 * stored summary type, the summary lines and the upper-cased FormatString are shared by every
 * totals and combining path.
 */
using System;
using System.Collections.Generic;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.Resources;
using BrinoTra.Types.ReportRendering;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.ColumnCalculations
{
    /// <summary>
    /// A column whose values and headers come from plugin delegates, with totals derived from their
    /// numerator and denominator pairs.
    /// </summary>
    public class PluginCalculation : BaseCalculation
    {
        /// <summary>
        /// Set once in the constructor. It is returned for totals row 0 and by GetDataType, and it
        /// becomes the type of the combined SummaryLine1.
        /// </summary>
        private readonly ColumnValueDataType columnValueDataType;
        private readonly ColumnHeaderDelegate headerDelegate;
        private readonly ColumnDataDelegate dataDelegate;
        /// <summary>
        /// Never null after construction. Its length sets the totals row count, and its first two
        /// entries are the text rows.
        /// </summary>
        private readonly string[] summaryLines;
        /// <summary>
        /// Holds "r" for currency and percent formats, and holds the upper-cased format for plain
        /// doubles.
        /// </summary>
        private readonly string rawFormatString;
        /// <summary>
        /// Selects the aggregation used by GetTotalData and CombineColumnData.
        /// </summary>
        private readonly ColumnSummaryType columnSummaryType;

        /// <summary>
        /// The column type is chosen from the format text: any C means currency, otherwise any P
        /// means percent, otherwise a plain double that keeps the format. The thermal-fraction
        /// summary always makes it a percent.
        /// </summary>
        public PluginCalculation(Guid columnId, string columnTitle, string columnDescription, string formatString, ColumnSummaryType columnSummaryType, string[] summaryLines, string[] reportTypes, ColumnHeaderDelegate header, ColumnDataDelegate data) : base(columnId, columnTitle, columnDescription, new string[0])
        {
            this.headerDelegate = header;
            // formatString must not be null, because the constructor upper-cases it before any
            // other check.
            this.FormatString = formatString;
            this.dataDelegate = data;
            this.columnSummaryType = columnSummaryType;
            this.summaryLines = summaryLines ?? new string[0];
            this.InvariantReportTypes = reportTypes;

            // Upper-casing lets lower-case "c" or "p" formats be recognised too.
            FormatString = FormatString.ToUpperInvariant();
            rawFormatString = "r";
            // Currency is tested first, so a format containing both letters, such as "CP", gives a
            // dollar value.
            if (FormatString.Contains("C"))
            {
                columnValueDataType = ColumnValueDataType.dollarValue;
            }
            else if (FormatString.Contains("P"))
            {
                columnValueDataType = ColumnValueDataType.percentValue;
            }
            else
            {
                rawFormatString = FormatString;
                columnValueDataType = ColumnValueDataType.doubleValue;
            }

            // This check runs after the format checks and overrides them. Example: format "C2"
            // with ThermalFractionAverage ends as percentValue, while rawFormatString stays "r".
            if (columnSummaryType == ColumnSummaryType.ThermalFractionAverage)
            {
                columnValueDataType = ColumnValueDataType.percentValue;
            }
        }

        public override List<string> GetColumnHeaders(IProvideReportData reportData)
        {
            string[] header;
            try
            {
                // The delegate runs again on every call; its result is not cached.
                header = headerDelegate();
            }
            catch (Exception exp)
            {
                Logger.LogException("[PluginCalculation::GetColumnHeaders] Exception encountered", exp);
                // A failing plugin header yields null instead of an exception, so callers must
                // handle a missing header list.
                return null;
            }

            // The array is copied into a new list outside the try. If the delegate returns a null
            // array, the List constructor throws ArgumentNullException here and it is not caught.
            var result = new List<string>(header);
            return result;
        }

        public override string GetMonthData(Month month, IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            // Goes through GetMonthDataValue, so a failing plugin still produces a string, built
            // from the fallback zero value.
            string dataResult = GetMonthDataValue(month, imageData, shadeMitigation, windowedAccess).ToString(FormatString, System.Globalization.CultureInfo.CurrentCulture);
            return dataResult;
        }

        public override ColumnValueData GetMonthDataValue(Month month, IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            ColumnValueData monthData;
            try
            {
                // The image data is cast to ITrace for the plugin; any other implementation throws
                // InvalidCastException here, which the catch logs and turns into the zero value.
                monthData = dataDelegate(month, (ITrace)imageData, shadeMitigation, windowedAccess);
            }
            catch (Exception exp)
            {
                Logger.LogException("[PluginCalculation::GetMonthData] Exception encountered", exp);
                // A failing plugin produces a zero value with denominator 1 for that month instead
                // of stopping the report.
                return new ColumnValueData(ColumnValueDataType.doubleValue, 0, 1);
            }
            return monthData;
        }

        public override string GetTotalData(IProvideImageData imageData, int row, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            ColumnValueData dataResult;
            // Row 0 is the computed total, and rows 1 and 2 are the plugin text lines, matching
            // GetTotalsRowCount.
            switch (row)
            {
                case 0://solar access
                    switch (columnSummaryType)
                    {
                        // A ratio of summed numerators over summed denominators across the months,
                        // not an average of monthly percents, so months with larger denominators
                        // weigh more. Example: 1/2 and 3/4 give 4/6, about 67%.
                        case ColumnSummaryType.MayToOctAverage:
                            double totalNumerator = 0, totalDenominator = 0;
                            // Always covers May to October, whatever the window. The loop relies
                            // on those Month values increasing by one step with ++.
                            for (Month month = Month.May; month <= Month.October; ++month)
                            {
                                var monthvalue = GetMonthDataValue(month, imageData, shadeMitigation, windowedAccess);
                                totalNumerator += monthvalue.Numerator;
                                totalDenominator += monthvalue.Denominator;
                            }
                            dataResult = new ColumnValueData(ColumnValueDataType.percentValue, totalNumerator, totalDenominator);
                            break;
                        case ColumnSummaryType.Average:
                        case ColumnSummaryType.ThermalFractionAverage:
                            // These variables were declared in the previous case section, but the
                            // whole switch shares one scope, so they are reused here and must be
                            // reset before use.
                            totalNumerator = 0; totalDenominator = 0;
                            // These cases follow the window's month range instead of a fixed span.
                            foreach (Month month in windowedAccess.MonthRange())
                            {
                                var monthvalue = GetMonthDataValue(month, imageData, shadeMitigation, windowedAccess);
                                totalNumerator += monthvalue.Numerator;
                                totalDenominator += monthvalue.Denominator;
                            }
                            dataResult = new ColumnValueData(ColumnValueDataType.percentValue, totalNumerator, totalDenominator);
                            break;
                        default:
                            // The default summary adds the numerators over the window and ignores
                            // denominators.
                            double totalAverage = 0;
                            foreach (Month month in windowedAccess.MonthRange())
                            {
                                var monthvalue = GetMonthDataValue(month, imageData, shadeMitigation, windowedAccess);
                                totalAverage += monthvalue.Numerator;
                            }
                            // Example: monthly numerators 2, 3 and 5 give a value of 10 over 1.
                            dataResult = new ColumnValueData(ColumnValueDataType.doubleValue, totalAverage, 1);
                            break;
                    }

                    // Every branch is formatted with the column's FormatString, including the
                    // plain summed total.
                    return dataResult.ToString(FormatString, System.Globalization.CultureInfo.CurrentCulture);
                case 1:
                    // With no summary lines, rows 1 and 2 both return an empty string.
                    if (summaryLines.Length > 0)
                    {
                        return summaryLines[0];
                    }
                    return string.Empty;
                case 2:
                    if (summaryLines.Length > 1)
                    {
                        return summaryLines[1];
                    }
                    return string.Empty;
                default:
                    return string.Empty;
            }
        }

        public override string GetTotalsRowDescription(int row)
        {
            // Every totals row is described by the same column title.
            return this.Title;
        }

        public override ColumnValueDataType GetTotalsRowDataType(int row)
        {
            switch (row)
            {
                case 0:
                    // Only the computed row carries the column's type; the text rows are
                    // notApplicable.
                    return columnValueDataType;
                default:
                    return ColumnValueDataType.notApplicable;
            }
        }

        public override ColumnValueDataType GetDataType()
        {
            return columnValueDataType;
        }

        public override int GetTotalsRowCount()
        {
            // One computed row plus up to two plugin text lines, capped at 3.
            int rowCount = summaryLines.Length+1;
            // Example: five summary lines give 6, which is reduced to 3.
            if (rowCount > 3)
            {
                rowCount = 3;
            }
            return rowCount;
        }
        
        public override ColumnData CombineColumnData(WindowedAccess windowedAccess, params ColumnData[] columns)
        {
            // Each helper sets overallAverage through its out parameter. windowAverage is only set
            // by CombineColumnDataAverage and otherwise stays 0.
            double overallAverage;
            double windowAverage = 0;
            ColumnData combinedData;
            switch (columnSummaryType)
            {
                case ColumnSummaryType.MayToOctAverage:
                    combinedData = CombineColumnDataAverageMayOct(columns, out overallAverage);
                    break;
                case ColumnSummaryType.ThermalFractionAverage:
                    combinedData = CombineColumnDataAverageThermalFraction(columns, out overallAverage);
                    break;
                case ColumnSummaryType.Average:
                    combinedData = CombineColumnDataPercent(windowedAccess, columns, out overallAverage);
                    break;
                default:
                    combinedData = CombineColumnDataAverage(windowedAccess, columns, out overallAverage, out windowAverage);
                    break;
            }
            // This count is not capped. With no summary lines it is 1, and only SummaryLine1 is
            // created.
            int rowCount = summaryLines.Length + 1;
            // Falls through from the top: three rows fill lines 3, 2 and 1, two rows fill 2 and 1.
            // Any count above 2 lands in default and reads summaryLines[1].
            switch (rowCount)
            {
                default:
                    combinedData.SummaryLine3 = new ColumnSingleMonthDataSummaryLine
                                                    {
                                                        DataType = ColumnValueDataType.stringValue,
                                                        Description = summaryLines[1],
                                                        Value = summaryLines[1]
                                                    };
                    goto case 2;
                case 2:
                    combinedData.SummaryLine2 = new ColumnSingleMonthDataSummaryLine
                                                    {
                                                        DataType = ColumnValueDataType.stringValue,
                                                        Description = summaryLines[0],
                                                        Value = summaryLines[0]
                                                    };
                    goto case 1;
                // Every path through this switch ends here, so SummaryLine1 always exists, but
                // without a Value until the next switch sets it.
                case 1:
                    combinedData.SummaryLine1 = new ColumnSingleMonthDataSummaryLine
                                                    {
                                                        DataType = this.columnValueDataType,
                                                        Description = this.Description
                                                    };
                    break;
            }
            switch (this.columnSummaryType)
            {
                case ColumnSummaryType.MayToOctAverage:
                case ColumnSummaryType.Average:
                case ColumnSummaryType.ThermalFractionAverage:
                    // A NaN from a helper with no denominators is formatted as the culture's NaN
                    // text.
                    combinedData.SummaryLine1.Value = overallAverage.ToString(FormatString, System.Globalization.CultureInfo.CurrentCulture);
                    break;
                default:
                    // The default summary shows the window figure from CombineColumnDataAverage,
                    // not overallAverage.
                    combinedData.SummaryLine1.Value = windowAverage.ToString(FormatString, System.Globalization.CultureInfo.CurrentCulture);
                    break;
            }
            return combinedData;
        }

        /// <summary>
        /// Requires at least one column, since the result's metadata is copied from columns[0].
        /// </summary>
        private static ColumnData CombineColumnDataAverageMayOct(ColumnData[] columns, out double overallAverage)
        {
            var result = new ColumnData();
            result.DataType = columns[0].DataType;
            result.Description = columns[0].Description;
            result.Enabled = columns[0].Enabled;
            result.ColumnId = columns[0].ColumnId;
            result.Name = columns[0].Name;

            result.Data = new List<ColumnSingleMonthData>();
            var dataMap = new Dictionary<Month, ColumnValueData>();
            // Seeds all twelve months with 0/0, so each month appears in the output even when no
            // column supplies it.
            for (var month = Month.January; month <= Month.December; month++)
            {
                dataMap.Add(month, new ColumnValueData(ColumnValueDataType.percentValue, 0, 0));
            }

            double totalNumerator = 0, totalDenominator = 0;
            foreach (var columnData in columns)
            {
                // Every entry in Data must be a ColumnSingleMonthDataFraction, or the foreach cast
                // throws.
                foreach (ColumnSingleMonthDataFraction month in columnData.Data)
                {
                    // The indexer throws KeyNotFoundException for any Month value outside the
                    // twelve seeded keys.
                    var data = dataMap[month.Month];
                    // Values for the same month are summed across columns. Example: May 1/2 in one
                    // column and May 3/4 in another give May 4/6.
                    data = new ColumnValueData(ColumnValueDataType.percentValue, (month.Numerator) + data.Numerator, (month.Denominator) + data.Denominator);
                    dataMap[month.Month] = data;

                    if ((month.Month >= Month.May) && (month.Month <= Month.October))
                    {
                        totalNumerator += month.Numerator;
                        totalDenominator += month.Denominator;
                    }
                    
                    dataMap[month.Month] = data;
                }
            }

            // No May to October data gives 0/0, which in doubles is NaN, not an exception.
            overallAverage = totalNumerator/totalDenominator;

            // Each month's output keeps the summed numerator and denominator, so later
            // combinations stay weighted.
            foreach(var firstFigurePair in dataMap)
            {
                // Every month is emitted with the fixed "p1" format, whatever format the input
                // columns used.
                result.Data.Add(new ColumnSingleMonthDataFraction(firstFigurePair.Key, firstFigurePair.Value.Numerator, firstFigurePair.Value.Denominator, "p1"));
            }
            return result;
        }

        /// <summary>
        /// Requires at least one column, with at least one data entry in columns[0].
        /// </summary>
        private static ColumnData CombineColumnDataAverageThermalFraction(ColumnData[] columns, out double average)
        {
            var result = new ColumnData();
            result.DataType = columns[0].DataType;
            result.Description = columns[0].Description;
            result.Enabled = columns[0].Enabled;
            result.ColumnId = columns[0].ColumnId;
            result.Name = columns[0].Name;

            result.Data = new List<ColumnSingleMonthData>();
            var dataMap = new Dictionary<Month, ColumnValueData>();
            for (var month = Month.January; month <= Month.December; month++)
            {
                dataMap.Add(month, new ColumnValueData(ColumnValueDataType.percentValue, 0, 0));
            }

            double totalNumerator = 0, totalDenominator = 0;
            foreach (var columnData in columns)
            {
                foreach (ColumnSingleMonthDataFraction month in columnData.Data)
                {
                    var data = dataMap[month.Month];
                    data = new ColumnValueData(ColumnValueDataType.percentValue, month.Numerator + data.Numerator, month.Denominator + data.Denominator);

                    // The overall totals include every month any column supplies, not a fixed span
                    // of months.
                    totalNumerator += month.Numerator;
                    totalDenominator += month.Denominator;

                    // Writing the new value back keeps the running per-month sum for the next
                    // column.
                    dataMap[month.Month] = data;
                }
            }

            foreach (var firstFigurePair in dataMap)
            {
                // Uses the format of the first column's first month for all months, so
                // columns[0].Data must hold at least one entry.
                result.Data.Add(new ColumnSingleMonthDataFraction(firstFigurePair.Key, firstFigurePair.Value.Numerator, firstFigurePair.Value.Denominator, ((ColumnSingleMonthDataFraction)columns[0].Data[0]).FormatString));
            }

            // Unlike the May to October version this sums every month supplied; with no data it
            // gives NaN.
            average = totalNumerator/totalDenominator;
            return result;
        }
    }
}
