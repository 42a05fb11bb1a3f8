using System;
using System.Collections.Generic;
using System.Globalization;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.ReportRendering;
using BrinoTra.Types.Resources;

namespace BrinoTra.Types.ColumnCalculations
{
    /// <summary>
    /// The calculations used for Actual Unshaded Solar Radiation ReportColumns.
    /// </summary>
    public class ActualUnshadedSolarRadiationCalculation : BaseSolarRadiationCalculation
    {
        /// <summary>The ID of the column.</summary>
        public static readonly Guid ColumnId = new Guid("{06c4e178-3c73-4295-bfc1-05533368f0e3}");

        /// <summary>
        /// Initializes a new instance of the <see cref="ActualUnshadedSolarRadiationCalculation"/> class.
        /// </summary>
        public ActualUnshadedSolarRadiationCalculation()
            : base(ColumnId, 
                string.Format("{0} {1} ({2})", TextMessages.ActualUnshaded, TextMessages.SolarRadiation,
                TextMessages.kWhPerm2)
                , TextMessages.AUSRCTheTotalSolarRadiation) 
        {
        }

        /// <summary>
        /// Gets the column headers for this ReportColumn.
        /// </summary>
        /// <param name="reportData">The report data.</param>
        /// <returns>The column headers for this ReportColumn.</returns>
        public override List<string> GetColumnHeaders(IProvideReportData reportData)
        {
            // The header is split into caption lines. Azimuth shows one decimal, for example
            // 180.0. Tilt shows one or two decimals, for example 25.0 or 22.25.
            List<string> captionValues = new List<string>
                {
                    TextMessages.ActualUnshaded,
                    TextMessages.SolarRadiation,
                    TextMessages.Azimuth + "=" + reportData.AnalysisSettings.Azimuth.ToString("0.0", CultureInfo.CurrentCulture),
                    TextMessages.Tilt + "=" + reportData.AnalysisSettings.TiltAngle.Angle.ToString("0.0#", CultureInfo.CurrentCulture),
                    TextMessages.kWhPerm2 + TextMessages.PerDay
                };

            WindowedAccess windowedAccess = reportData.WindowedAccess;
            // The time window is named in the header only when it is narrower than a full day, so
            // full-day reports keep their shorter header.
            if (!windowedAccess.IsFullDay)
            {
                string windowDescription = windowedAccess.ToString();
                captionValues.Add(windowDescription);
            }

            return captionValues;
        }

        /// <summary>
        /// Gets the data for a specific month of a ReportColumn. 
        /// </summary>
        /// <param name="month">The month who's data is being requested.</param>
        /// <param name="imageData">The image data for the current image being processed.</param>
        /// <param name="shadeMitigation">The shade mitigation dimension selected for this calculation.</param>
        /// <param name="windowedAccess">Window definition for availability period.</param>
        /// <returns>The data for the requested month of this ReportColumn.</returns>
        public override string GetMonthData(Month month, IProvideImageData imageData,
            ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            // Displayed with two decimals in the current culture. The total is rounded only here.
            return GetMonthDataValue(month, imageData, shadeMitigation, windowedAccess).ToString("0.00", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Gets the data for a specific month of a ReportColumn. 
        /// </summary>
        /// <param name="month">The month who's data is being requested.</param>
        /// <param name="imageData">The image data for the current image being processed.</param>
        /// <param name="shadeMitigation">The shade mitigation dimension selected for this calculation.</param>
        /// <param name="windowedAccess">Window definition for availability period.</param>
        /// <returns>The data for the requested month of this ReportColumn.</returns>
        public override ColumnValueData GetMonthDataValue(Month month, IProvideImageData imageData,
            ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            // A month outside the window's month range counts as zero instead of being skipped, so
            // every month row still has a value.
            double value = 0;
            if (windowedAccess.IsInRange(month))
            {
                // The month enum is cast to an int and used as the index into the month
                // collection.
                BrinoTra.Types.Serialization.HourlyData[] hourlyData = imageData.MonthDataCollection[(int)month].HourData;
                
                // Restrict the hours to the windowed start and end time
                int windowStart = 0;
                // The window's hour bounds are inclusive. The full day covers indexes 0 through
                // 23, which is 24 hourly entries.
                int windowEnd = 23;
                
                if (!windowedAccess.IsFullDay)
                {
                    // The window's hours are truncated to whole hours. A window from 8.5 to 16.9
                    // sums hours 8 through 16 inclusive.
                    windowStart = (int)windowedAccess.StartHour;
                    windowEnd = (int)windowedAccess.EndHour;
                }

                // for each hour
                for (int hourIndex = windowStart; hourIndex <= windowEnd; hourIndex++)
                {
                    // Summing the hourly values gives the month's value. For example, hours 8 to
                    // 10 with 0.2, 0.5 and 0.6 give 1.3.
                    value += hourlyData[hourIndex].SolarRadiation;
                }
            }
            
            // A denominator of 1 makes the numerator the value itself.
            ColumnValueData returnValue = new ColumnValueData(ColumnValueDataType.doubleValue, value, 1d);
            return returnValue;
        }
        
        /// <summary>
        /// Gets the total for the data values for this ReportColumn.
        /// </summary>
        /// <param name="imageData">The image data for the current image being processed.</param>
        /// <param name="shadeMitigation">The shade mitigation dimension selected for this calculation.</param>
        /// <param name="windowedAccess">The windowed access.</param>
        /// <returns>The total data value for this specific ReportColumn.</returns>
        protected override ColumnValueData GetTotalDataValue(IProvideImageData imageData, 
            ShadeMitigationType shadeMitigation,
            WindowedAccess windowedAccess)
        {
            double value = 0;
            
            // for each month of the ReportColumn that falls within the windowed access, 
            // get the value.
            foreach (Month currentMonth in windowedAccess.MonthRange())
            {
                // Each month is computed again here, and the same hour window is applied to it as
                // in the month rows.
                ColumnValueData monthValue = GetMonthDataValue(currentMonth, imageData, 
                    shadeMitigation, windowedAccess);
                
                // add it to value
                value += monthValue.Numerator;
            }

            // The total is the plain sum of the windowed months.
            ColumnValueData result = new ColumnValueData(ColumnValueDataType.doubleValue, value, 1d);
            return result;
        }
    }
}
