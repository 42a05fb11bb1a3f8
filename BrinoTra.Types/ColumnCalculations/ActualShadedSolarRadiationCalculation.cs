/*
 * Produces a report column of solar radiation in kWh per square metre for each month and for the
 * whole window. GetMonthDataValue sums one month's hourly radiation values over the window's hours
 * and yields zero for months outside the window's range. GetMonthData formats that sum as text,
 * and GetTotalDataValue adds up the monthly sums of every month in the range. GetColumnHeaders
 * builds the header cells from the analysis azimuth and tilt, plus the window when it is not the
 * full day.
 */
using BrinoTra.Plugin.Types;
using BrinoTra.Types.ReportRendering;
using System.Globalization;
using BrinoTra.Types.Resources;
using System.Collections.Generic;
using BrinoTra.Types.Serialization;
using System;

namespace BrinoTra.Types.ColumnCalculations
{
    /// <summary>
    /// The ActualShaded SolarRadiation value is the  Total 
    /// Solar Radiation during the hours of the selected window
    /// for the current month.
    /// </summary>
    public class ActualShadedSolarRadiationCalculation : BaseSolarRadiationCalculation
    {
        public static readonly Guid ColumnId = new Guid("{98c7f306-6922-4bf0-a041-cda766bcf966}");
        public ActualShadedSolarRadiationCalculation()
            : base(ColumnId, string.Format("{0} {1} ({2})", TextMessages.ActualShaded, TextMessages.SolarRadiation, TextMessages.kWhPerm2), TextMessages.ASSRCTheTotalSolarRadiation)
        {
        }

        /// <summary>
        /// Header cells in order are the two title words, the azimuth with one decimal, the tilt
        /// with one or two decimals, and the unit per day; e.g. an azimuth of 180 yields the
        /// azimuth label followed by "=180.0" in en-US.
        /// </summary>
        public override List<string> GetColumnHeaders(Types.ReportRendering.IProvideReportData reportData)
        {
            var result = new List<string> { TextMessages.ActualShaded, TextMessages.SolarRadiation,
                                            TextMessages.Azimuth+"="+reportData.AnalysisSettings.Azimuth.ToString("0.0", CultureInfo.CurrentCulture),
                                            TextMessages.Tilt+"="+reportData.AnalysisSettings.TiltAngle.Angle.ToString("0.0#", CultureInfo.CurrentCulture),
                                            TextMessages.kWhPerm2 + TextMessages.PerDay};
            WindowedAccess window = reportData.WindowedAccess;
            // The window's text becomes an extra header cell only when the window is not the full
            // day.
            if (!window.IsFullDay)
            {
                result.Add(window.ToString());
            }
            return result;
        }
        public override string GetMonthData(Month month, IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            // Two fixed decimals in the current culture, e.g. a sum of 5.678 shows as "5.68" in
            // en-US.
            return GetMonthDataValue(month, imageData, shadeMitigation, windowedAccess).ToString("0.00",CultureInfo.CurrentCulture);
        }
        public override ColumnValueData GetMonthDataValue(Month month, IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            double result = 0;
            // Months outside the window's range skip the loop and report 0.
            if (windowedAccess.IsInRange(month))
            {
                var data = imageData.MonthDataCollection[(int)month];
                var hour = data.HourData;
                int start = 0;
                int end = 23;
                // Both bounds are inclusive: a full day reads entries 0 to 23, while a window with
                // start 9 and end 15 sums the seven entries 9 through 15.
                if (!windowedAccess.IsFullDay)
                {
                    start = (int)windowedAccess.StartHour;
                    end = (int)windowedAccess.EndHour;
                }
                for (int i = start; i <= end; i++)
                {
                    var hd = hour[i];
                    result += hd.UnshadedSolarRadiation;
                }
            }
            return new ColumnValueData(ColumnValueDataType.doubleValue, result,1.0);
        }
        protected override ColumnValueData GetTotalDataValue(IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            double sun = 0;
            // Only months yielded by MonthRange count; each month's Numerator carries its hourly
            // sum, so the total is the plain sum of the monthly sums.
            foreach (Month month in windowedAccess.MonthRange())
            {
                var item = GetMonthDataValue(month, imageData, shadeMitigation, windowedAccess);
                sun += item.Numerator;
            }
            return new ColumnValueData(ColumnValueDataType.doubleValue, sun, 1.0);
        }
    }
}
