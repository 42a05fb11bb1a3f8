using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.ReportRendering;
using BrinoTra.Types.Resources;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.ColumnCalculations
{
    /// <summary>
    /// Base of every report column: its identity, header lines, the monthly values and the totals
    /// block, and how the columns of several images combine into the report's aggregate column.
    /// </summary>
    public abstract class BaseCalculation
    {
        private readonly string[] headers;

        protected BaseCalculation(Guid id, string columnTitle, string columnDescription, params string[] headers)
        {
            Id = id;
            Title = columnTitle;
            Description = columnDescription;
            this.headers = headers ?? new string[0];
        }

        public Guid Id { get; private set; }

        /// <summary>
        /// A column is known by its id: the plug-in removal builds a new calculation with the id
        /// of the registered one and removes that from the manager's list.
        /// </summary>
        public override bool Equals(object obj)
        {
            BaseCalculation other = obj as BaseCalculation;
            return other != null && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public string Title { get; private set; }

        public string Description { get; private set; }

        /// <summary>
        /// Format of the column's numeric values.
        /// </summary>
        public string FormatString { get; set; }

        /// <summary>
        /// The report types (invariant names) the column is shown for; null or empty for all.
        /// </summary>
        public string[] InvariantReportTypes { get; set; }

        public abstract string GetMonthData(Month month, IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess);

        public abstract ColumnValueData GetMonthDataValue(Month month, IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess);

        public abstract string GetTotalData(IProvideImageData imageData, int row, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess);

        public abstract string GetTotalsRowDescription(int row);

        public abstract ColumnValueDataType GetTotalsRowDataType(int row);

        public abstract ColumnValueDataType GetDataType();

        public abstract ColumnData CombineColumnData(WindowedAccess windowedAccess, params ColumnData[] columns);

        /// <summary>
        /// The header lines, top to bottom; by default those given to the constructor.
        /// </summary>
        public virtual List<string> GetColumnHeaders(IProvideReportData reportData)
        {
            return new List<string>(headers);
        }

        /// <summary>
        /// Number of rows in the totals block; one unless a column has more.
        /// </summary>
        public virtual int GetTotalsRowCount()
        {
            return 1;
        }

        public virtual bool ApplicableToPurpose(Purpose purpose)
        {
            return true;
        }

        /// <summary>
        /// Draws header line rowIndex at location, black on the background brush. Rows past the
        /// last header line draw nothing.
        /// </summary>
        public virtual void DrawHeader(Graphics graphics, IProvideReportData reportData, int rowIndex, Font font, Point location, Brush backgroundBrush)
        {
            List<string> headerLines = GetColumnHeaders(reportData);
            if (headerLines == null || rowIndex < 0 || rowIndex >= headerLines.Count || string.IsNullOrEmpty(headerLines[rowIndex]))
            {
                return;
            }

            string text = headerLines[rowIndex];
            if (backgroundBrush != null)
            {
                SizeF size = graphics.MeasureString(text, font);
                graphics.FillRectangle(backgroundBrush, location.X, location.Y, size.Width, size.Height);
            }
            graphics.DrawString(text, font, Brushes.Black, location);
        }

        /// <summary>
        /// Combines percentage columns: each month's numerators and denominators are summed over
        /// the columns, so images weigh by their denominators. yearlyAverage is the summed ratio
        /// over the window's months (0 when there is nothing to divide by).
        /// </summary>
        protected ColumnData CombineColumnDataPercent(WindowedAccess windowedAccess, ColumnData[] columns, out double yearlyAverage)
        {
            ColumnData result = CreateCombinedColumn(columns[0]);
            Dictionary<Month, double> numerators = new Dictionary<Month, double>();
            Dictionary<Month, double> denominators = new Dictionary<Month, double>();
            for (Month month = Month.January; month <= Month.December; month++)
            {
                numerators[month] = 0;
                denominators[month] = 0;
            }

            foreach (ColumnData column in columns)
            {
                foreach (ColumnSingleMonthData monthData in column.Data)
                {
                    if (monthData == null || !numerators.ContainsKey(monthData.Month))
                    {
                        continue;
                    }
                    ColumnSingleMonthDataFraction fraction = monthData as ColumnSingleMonthDataFraction;
                    ColumnSingleMonthDataDouble value = monthData as ColumnSingleMonthDataDouble;
                    if (fraction != null)
                    {
                        numerators[monthData.Month] += fraction.Numerator;
                        denominators[monthData.Month] += fraction.Denominator;
                    }
                    else if (value != null)
                    {
                        numerators[monthData.Month] += value.Value;
                        denominators[monthData.Month] += 1;
                    }
                }
            }

            for (Month month = Month.January; month <= Month.December; month++)
            {
                result.Data.Add(new ColumnSingleMonthDataFraction(month, numerators[month], denominators[month], FormatString));
            }

            double windowNumerator = 0;
            double windowDenominator = 0;
            foreach (Month month in windowedAccess.MonthRange())
            {
                windowNumerator += numerators[month];
                windowDenominator += denominators[month];
            }
            yearlyAverage = Math.Abs(windowDenominator) < 0.0000000001 ? 0 : windowNumerator / windowDenominator;
            return result;
        }

        /// <summary>
        /// Combines value columns: each month's value is the average over the columns that have
        /// one. windowMonthlyAverage is the average of those values over the window's months,
        /// windowTotal their sum.
        /// </summary>
        protected ColumnData CombineColumnDataAverage(WindowedAccess windowedAccess, ColumnData[] columns, out double windowMonthlyAverage, out double windowTotal)
        {
            ColumnData result = CreateCombinedColumn(columns[0]);
            Dictionary<Month, double> monthValues = new Dictionary<Month, double>();

            for (Month month = Month.January; month <= Month.December; month++)
            {
                double valueSum = 0, numeratorSum = 0, denominatorSum = 0;
                int count = 0;
                ColumnSingleMonthData first = null;
                foreach (ColumnData column in columns)
                {
                    ColumnSingleMonthData monthData = FindMonth(column, month);
                    if (monthData == null)
                    {
                        continue;
                    }
                    if (first == null)
                    {
                        first = monthData;
                    }
                    ColumnSingleMonthDataDouble value = monthData as ColumnSingleMonthDataDouble;
                    ColumnSingleMonthDataFraction fraction = monthData as ColumnSingleMonthDataFraction;
                    if (value != null)
                    {
                        valueSum += value.Value;
                        count++;
                    }
                    else if (fraction != null)
                    {
                        numeratorSum += fraction.Numerator;
                        denominatorSum += fraction.Denominator;
                        count++;
                    }
                }

                ColumnSingleMonthData combined;
                double monthValue;
                ColumnSingleMonthDataDouble firstValue = first as ColumnSingleMonthDataDouble;
                ColumnSingleMonthDataFraction firstFraction = first as ColumnSingleMonthDataFraction;
                if (firstValue != null)
                {
                    monthValue = valueSum / count;
                    combined = new ColumnSingleMonthDataDouble(month, monthValue, firstValue.DataType, firstValue.FormatString);
                }
                else if (firstFraction != null)
                {
                    monthValue = numeratorSum / count;
                    combined = new ColumnSingleMonthDataFraction(month, monthValue, denominatorSum / count, firstFraction.FormatString);
                }
                else
                {
                    // Text (or nothing) does not average; the first column's entry stands.
                    monthValue = 0;
                    combined = first;
                }
                monthValues[month] = monthValue;
                result.Data.Add(combined);
            }

            windowTotal = 0;
            int windowMonths = 0;
            foreach (Month month in windowedAccess.MonthRange())
            {
                windowTotal += monthValues[month];
                windowMonths++;
            }
            windowMonthlyAverage = windowMonths == 0 ? 0 : windowTotal / windowMonths;
            return result;
        }

        private static ColumnSingleMonthData FindMonth(ColumnData column, Month month)
        {
            foreach (ColumnSingleMonthData monthData in column.Data)
            {
                if (monthData != null && monthData.Month == month)
                {
                    return monthData;
                }
            }
            return null;
        }

        private static ColumnData CreateCombinedColumn(ColumnData template)
        {
            return new ColumnData
                       {
                           ColumnId = template.ColumnId,
                           Name = template.Name,
                           Description = template.Description,
                           Enabled = template.Enabled,
                           DataType = template.DataType,
                           Data = new List<ColumnSingleMonthData>()
                       };
        }

        /// <summary>
        /// Header line with the ideal azimuth; an unset (-1) azimuth faces the equator (180 north
        /// of it, 0 south).
        /// </summary>
        public static string GetIdealAzimuthString(IProvideReportData reportData)
        {
            double azimuth = reportData.AnalysisSettings.CustomerIdealAzimuth;
            if (azimuth == -1)
            {
                azimuth = reportData.Location.Latitude >= 0 ? 180 : 0;
            }
            return string.Format(CultureInfo.CurrentCulture, TextMessages.Azimuth + "={0}",
                                 azimuth.ToString("0.#", CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// Header line with the ideal tilt; an unset (-1) tilt is the absolute latitude for solar
        /// industry reports and 0 otherwise.
        /// </summary>
        public static string GetIdealTiltString(IProvideReportData reportData)
        {
            double tilt = reportData.AnalysisSettings.CustomerIdealTiltAngle;
            if (tilt == -1)
            {
                tilt = reportData.TemplateInfo != null && reportData.TemplateInfo.Purpose == Purpose.SolarIndustry
                           ? Math.Abs(reportData.Location.Latitude)
                           : 0;
            }
            return string.Format(CultureInfo.CurrentCulture, TextMessages.Tilt + "={0}",
                                 tilt.ToString("n1", CultureInfo.CurrentCulture));
        }
    }
}
