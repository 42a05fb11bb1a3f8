/*
 * Computes a monthly report column comparing the solar value that reaches the site with the most
 * it could receive, shown as a percentage under headers that describe an ideal site with azimuth
 * 180 (0 south of the equator) and tilt equal to the absolute latitude. GetMonthDataValue sums
 * HourlySolarValue and HourlyMaxSolarValue over the hours of the windowed access period and wraps
 * the pair as a percentValue ColumnValueData. GetMonthData only formats that result. The column is
 * offered for every purpose except EcologicalStudies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.ReportRendering;
using BrinoTra.Types.Resources;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.ColumnCalculations
{
    /// <summary>
    /// about as ugly as it's gonna get
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1715:IdentifiersShouldHaveCorrectPrefix", Justification = "Not I; chicken-and-egg issue since this we have by Template designer")]
    public class IdealUnobstructedPercentCalculation : BaseMonthlyPercentageCalculation
    {
        /// <summary>
        /// Constructor
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToLowerInvariant", Justification = "Culture is a non-issue; we're just using it to chech if a legacy file comes in without an ID.  We've always used Invariant and will continue to do so")]
        public IdealUnobstructedPercentCalculation()
            : base(IdealUnobstructedPercentCalculation.columnId,
            String.Format("{0} {1}", TextMessages.UnshadedPerOf, TextMessages.IdealSite),
            TextMessages.IUPCThePercentageOfTheSuns)
        {
        }
        /// <summary>
        /// E.S. doesn't use this due to the presence of surveyed collector and no norh/south unit.  Hey, even
        /// though it's a colum calculation, it's of rather a different nature
        /// </summary>
        public override bool ApplicableToPurpose(Purpose purpose)
        {
            return purpose != Purpose.EcologicalStudies;
        }

        /// <summary>
        /// Fixed identifier passed to the base constructor; as a static field it is initialised
        /// before any instance constructor reads it.
        /// </summary>
        private static readonly Guid columnId =
            new Guid("{56b05801-d955-47e3-9095-3ba2512028d7}");

        /// <summary>
        /// Builds four header lines, or five when the access window is shorter than a full day.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object[])", Justification = "Overload needs it; I tried it, it is harsh on my ego, but C# is correct and I am wrong")]
        public override List<string> GetColumnHeaders(IProvideReportData reportData)
        {
            // Tilt is shown as the absolute latitude, so latitude -33.87 gives a tilt of 33.9 with
            // the "n1" format.
            double degreesAbsLatitude = Math.Abs(reportData.Location.Latitude);

            // the order the lines appear in is the order they appear in the code below
            List<string> headers =
                new List<string>(new[]
                {
                    TextMessages.UnshadedPerOf,
                    TextMessages.IdealSite,
                    String.Format(CultureInfo.CurrentCulture,TextMessages.Azimuth + "={0}",
                        reportData.Location.Latitude >= 0 ? "180" : "0"), 
                    String.Format(CultureInfo.CurrentCulture,TextMessages.Tilt + "={0}", 
                        degreesAbsLatitude.ToString("n1", CultureInfo.CurrentCulture))
                });

            // we've got a final line to deal with.
            WindowedAccess wa = reportData.WindowedAccess;
            // A full day adds nothing, so the header count stays at four.
            if (!(wa.IsFullDay))
            {
                string val = wa.ToString();
                headers.Add(val);
            }
            return headers;
        }
        /// <summary>
        /// for some stupid reason, below we don't actually do what's quoted in this report since we're working
        /// with a fullshade image.
        /// </summary>
        public override string GetMonthData(Month month,
            IProvideImageData imageData, 
            ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            // Delegates all of the computation, so the text and the numeric value of a cell always
            // come from the same sums.
            ColumnValueData reportCellValue = GetMonthDataValue(
                month, imageData, shadeMitigation, windowedAccess);

            return reportCellValue.ToString(ValueFormatString, CultureInfo.CurrentCulture);
        }

        public override ColumnValueData GetMonthDataValue(
            Month month, IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            // Both sums stay zero when the month lies outside the windowed access range.
            double sumShadeValues = 0;
            double sumMaxValues = 0;

            if (windowedAccess.IsInRange(month))
            {
                // Assumes the month enum's integer value is the month's index in
                // MonthDataCollection.
                HourlyData[] hourDataArray = imageData.MonthDataCollection[(int)month].HourData;

                // The defaults cover all 24 hours, so HourData needs at least 24 entries for a
                // full day.
                int start = 0;
                int end = 23;

                if (!(windowedAccess.IsFullDay))
                {
                    // Hour values are truncated to whole hours, and both ends are included;
                    // StartHour 9 and EndHour 15 sum hours 9 through 15, seven entries.
                    start = (int)windowedAccess.StartHour;
                    end = (int) windowedAccess.EndHour;
                }
                for (int hour = start; hour <= end; hour++)
                {
                    // Solar and maximum values are summed separately and divided only inside
                    // ColumnValueData, so a dark hour still counts toward the maximum and lowers
                    // the percentage.
                    sumShadeValues += hourDataArray[hour].HourlySolarValue;
                    sumMaxValues += hourDataArray[hour].HourlyMaxSolarValue;
                }

            }
            ColumnValueData val = new ColumnValueData(
                ColumnValueDataType.percentValue, sumShadeValues, sumMaxValues);
          
            return val;
        }
    }
}
