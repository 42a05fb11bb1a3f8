/*
 * Turns a solar radiation column's total into three summary rows (total, effective percent against
 * the ideal unshaded total, and average sun hours), and merges those rows when several columns are
 * combined. Subclasses supply only the total through GetTotalDataValue, and every row here is
 * derived from it. The effective percent row also asks CalculationManager for the
 * IdealUnshadedSolarRadiationCalculation instance and divides by its total. DrawHeader swaps one
 * header row for a units label with a raised 2. CombineColumnData works on the already formatted
 * summary strings, so it relies on the text layouts that GetTotalData writes.
 */
namespace BrinoTra.Types.ColumnCalculations {
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using Resources;
    using Serialization;
    using BrinoTra.Types.ReportRendering;
    using Plugin.Types;

    public abstract class BaseSolarRadiationCalculation : BaseCalculation {
        /// <summary>
        /// Row indexes shared by GetTotalData, GetTotalsRowDescription and GetTotalsRowDataType;
        /// GetTotalsRowCount returns 3 to match them.
        /// </summary>
        private const int TotalsRow = 0;
        private const int EffectivePercentRow = 1;
        private const int AverageSunHoursRow = 2;

        /// <summary>
        /// The column's total over the windowed months; the rows below read it as its Numerator.
        /// </summary>
        protected abstract ColumnValueData GetTotalDataValue(IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess);

        protected BaseSolarRadiationCalculation(Guid id, string columnTitle, string columnDescription, params string[] headers)
            : base(id, columnTitle, columnDescription, headers) {
        }

        public override void DrawHeader(Graphics graphics, IProvideReportData reportData, int rowIndex, Font font, Point location, Brush backgroundBrush) {
            // Header row 4 is drawn by hand as the units label: the base text, then a 2 at two
            // thirds of the font size lifted by a third of the text height, then the per-day
            // suffix, each placed after the measured width of the part before it.
            if (rowIndex == 4) {
                var baseMessage = TextMessages.kWhPerm;
                var suffix = TextMessages.PerDay;

                Size baseSize = graphics.MeasureString(baseMessage, font).ToSize();
                int width = baseSize.Width;
                graphics.DrawString(baseMessage, font, Brushes.Black, location);
                location.X += width;
                // The smaller font is disposed once the 2 is drawn, and its measured width is kept
                // so the suffix starts right after it.
                using (var superscript = new Font(font.FontFamily, 2 * font.Size / 3, font.Style, font.Unit)) {
                    width = graphics.MeasureString("2", superscript).ToSize().Width;
                    graphics.DrawString("2", superscript, Brushes.Black, new PointF(location.X, location.Y - (baseSize.Height / 3)));
                }

                location.X += width;
                graphics.DrawString(suffix, font, Brushes.Black, location);
                return;
            }
            base.DrawHeader(graphics, reportData, rowIndex, font, location, backgroundBrush);
        }

        public override int GetTotalsRowCount() {
            return 3;
        }

        /// <summary>
        /// Rows outside 0 to 2 yield an empty string.
        /// </summary>
        public override string GetTotalData(IProvideImageData imageData, int row, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess) {
            switch (row) {
                case TotalsRow:
                    return GetTotalDataValue(imageData, shadeMitigation, windowedAccess).ToString("0.00", CultureInfo.CurrentCulture);
                case EffectivePercentRow:
                    return GetEffectivePercentRowString(imageData, shadeMitigation, windowedAccess);
                case AverageSunHoursRow:
                    return GetAverageSunHoursRowString(imageData, shadeMitigation, windowedAccess);
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the effective % portion of the summary lines.  Overridable
        /// because some calculations have hard-coded value for this
        /// calculation.
        /// </summary>
        protected virtual string GetEffectivePercentRowString(IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess) {
            var idealCalc = CalculationManager.GetCalculation<IdealUnshadedSolarRadiationCalculation>();
            ColumnValueData idealUnshadedValue = idealCalc.GetTotalDataValue(imageData, shadeMitigation, windowedAccess);
            // The ratio of this column's total to the ideal unshaded total, capped at 1 so a
            // column above the ideal shows 100%; for example 450 / 500 = 0.9, shown with p1 as
            // 90.0% in a culture like en-US.
            double effectivePercent = GetTotalDataValue(imageData, shadeMitigation, windowedAccess).Numerator / idealUnshadedValue.Numerator;
            if (effectivePercent > 1)
                effectivePercent = 1;

            return string.Format(CultureInfo.CurrentCulture, TextMessages.EffectWC + " {0}", effectivePercent.ToString("p1", CultureInfo.CurrentCulture));
        }

        private string GetAverageSunHoursRowString(IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess) {
            int monthTotal = windowedAccess.MonthRange().Count();
            if (monthTotal < 0)
                monthTotal = 12;

            // The total divided by the number of months in the window, so a total of 60 over 12
            // months gives 5.00.
            double averageSunHours = GetTotalDataValue(imageData, shadeMitigation, windowedAccess).Numerator / monthTotal;
            return string.Format(CultureInfo.CurrentCulture, TextMessages.SunHrsWC + " {0}", averageSunHours.ToString("0.00", CultureInfo.CurrentCulture));
        }

        public override string GetTotalsRowDescription(int row) {
            switch (row) {
                case TotalsRow:
                    return TextMessages.NA;
                case EffectivePercentRow:
                    return TextMessages.EffectivePercent;
                case AverageSunHoursRow:
                    return TextMessages.AverageSunHours;
            }

            return string.Empty;
        }

        public override ColumnValueDataType GetTotalsRowDataType(int row) {
            switch (row) {
                case TotalsRow:
                    return ColumnValueDataType.stringValue;
                case EffectivePercentRow:
                    return ColumnValueDataType.percentValue;
                case AverageSunHoursRow:
                    return ColumnValueDataType.doubleValue;
            }
            return ColumnValueDataType.stringValue;
        }

        public override ColumnValueDataType GetDataType() {
            return ColumnValueDataType.doubleValue;
        }

        /// <summary>
        /// Merges several columns into one: the total row is the mean of each column's parsed
        /// total, the effective percent is the mean of each column's parsed percent, and the sun
        /// hours row takes the actualSunHours value produced by CombineColumnDataAverage.
        /// columns[0] supplies the first row's type and description, so at least one column is
        /// expected.
        /// </summary>
        public override ColumnData CombineColumnData(WindowedAccess windowedAccess, params ColumnData[] columns) {
            double actualSunHours;
            double desiredSunHours;
            ColumnData data = CombineColumnDataAverage(windowedAccess, columns, out actualSunHours, out desiredSunHours);

            double totalSum = 0;
            foreach (var column in columns) {
                double sum;
                // A total that fails to parse adds nothing but still counts in the divisor below:
                // values 12.00, n/a and 18.00 give 30 / 3 = 10.00.
                if (double.TryParse(column.SummaryLine1.Value, out sum))
                    totalSum += sum;
            }

            double averageSum = totalSum / columns.Length;
            data.SummaryLine1 = new ColumnSingleMonthDataSummaryLine {
                DataType = columns[0].SummaryLine1.DataType,
                Description = columns[0].SummaryLine1.Description,
                Value = averageSum.ToString("0.00", CultureInfo.CurrentCulture)
            };

            data.SummaryLine2 = new ColumnSingleMonthDataSummaryLine {
                DataType = ColumnValueDataType.percentValue,
                Description = TextMessages.EffectivePercent,
            };
            double totalEffectivePercent = 0;
            foreach (var column in columns) {
                // The percent is read from the text after the first colon, skipping the colon and
                // one more character, with the % sign removed, matching the layout written by
                // GetEffectivePercentRowString; X: 90.0% yields 90.0.
                int prefixIndex = column.SummaryLine2.Value.IndexOf(":", StringComparison.CurrentCulture);
                double effectivePercent;
                if (double.TryParse(column.SummaryLine2.Value.Substring(prefixIndex + 2).Replace("%", ""), out effectivePercent)) {
                    totalEffectivePercent += effectivePercent;
                } else {
                    Logger.LogError("[BaseSolarRadiationCalculation::CombineColumnData] Unparsable effective percent: " + column.SummaryLine2.Value);
                    // Unlike the total row, an unreadable percent is logged and stops the merge
                    // with an exception.
                    throw new Exception("Unparsable effective percentage.  Contact BrinoTra");
                }
            }

            // Percents are summed as whole numbers, so dividing by the column count times 100
            // gives a fraction: 90 and 80 over two columns give 170 / 200 = 0.85, shown as 85.0%.
            double average = totalEffectivePercent / (columns.Length * 100);
            if (average > 1)
                average = 1;
            data.SummaryLine2.Value = string.Format(CultureInfo.CurrentCulture,
                                                    TextMessages.EffectWC + " {0}", average.ToString("p1", CultureInfo.CurrentCulture));

            data.SummaryLine3 = new ColumnSingleMonthDataSummaryLine {
                DataType = ColumnValueDataType.doubleValue,
                Description = TextMessages.AverageSunHours,
                Value = string.Format(CultureInfo.CurrentCulture,
                                      TextMessages.SunHrsWC + " {0}", actualSunHours.ToString("0.00", CultureInfo.CurrentCulture))
            };

            return data;
        }
    }
}
