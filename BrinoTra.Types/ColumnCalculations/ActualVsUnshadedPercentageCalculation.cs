/*
 * Computes, for each month, the share of solar radiation that reaches the site unshaded, as a
 * percentage column. GetMonthDataValue sums unshaded and total radiation over the hours of the
 * access window and returns both sums as a percent value. The base class formats that value and
 * adds the twelve months together for the yearly total. GetColumnHeaders builds the header lines
 * from the analysis azimuth and tilt.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.ReportRendering;
using BrinoTra.Types.Resources;

namespace BrinoTra.Types.ColumnCalculations
{
    public class ActualVsUnshadedPercentageCalculation : BaseMonthlyPercentageCalculation
    {
        #region Instance Variables

        /// <summary>
        /// Fixed identifier handed to the base constructor as this column's id.
        /// </summary>
        static readonly Guid columnId = new Guid("{697C36AD-BB87-4aef-8B17-29D5F0F47B8E}");

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ActualVsUnshadedPercentageCalculation() :
            base(ActualVsUnshadedPercentageCalculation.columnId,
                 String.Format("{0} {1}", TextMessages.UnshadedPerOf, TextMessages.ActualSite),
                 TextMessages.ThePercentageOfTheSunCorr)
        {
        }

        #endregion

        #region <BaseCalculation> Overrides and Implementation

        /// <summary>
        /// returns the text for the column header
        /// </summary>
        public override List<string> GetColumnHeaders(IProvideReportData reportData)
        {
            var s = new List<string>() { TextMessages.UnshadedPerOf, TextMessages.ActualSite, 
                TextMessages.Azimuth + "=" + reportData.AnalysisSettings.Azimuth.ToString("n1", CultureInfo.CurrentCulture),
                TextMessages.Tilt + "=" + reportData.AnalysisSettings.TiltAngle.Angle.ToString("n1", CultureInfo.CurrentCulture) };

            // The window description becomes a fifth header line only when access is not a full
            // day.
            if (!reportData.WindowedAccess.IsFullDay)
                s.Add(reportData.WindowedAccess.ToString());

            return s;
        }

        /// <summary>
        /// gets the data value for the given month
        /// </summary>
        public override ColumnValueData GetMonthDataValue(Month month, IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            Double numeratorSum = 0;
            Double denominatorSum = 0;

            // Months outside the access window keep both sums at zero, so they add nothing to the
            // base class's yearly sums.
            if (windowedAccess.IsInRange(month))
            {
                var hourData = imageData.MonthDataCollection[(int)month].HourData;
                // Both bounds are inclusive, so a full day reads all 24 hour entries, 0 through
                // 23.
                int startHour = 0, endHour = 23;

                if (!windowedAccess.IsFullDay)
                {
                    // Window bounds are cast to int and used as inclusive indexes into the hour
                    // data.
                    startHour = (int)windowedAccess.StartHour;
                    endHour = (int)windowedAccess.EndHour;
                }

                for (int hour = startHour; hour <= endHour; ++hour)
                {
                    // Example: unshaded 600 and total 800 over the window carry numerator 600 and
                    // denominator 800, a 75% ratio.
                    numeratorSum += hourData[hour].UnshadedSolarRadiation;
                    denominatorSum += hourData[hour].SolarRadiation;
                }
            }

            // return the value
            ColumnValueData data = new ColumnValueData(ColumnValueDataType.percentValue, numeratorSum, denominatorSum);

            return data;
        }

        #endregion
    }
}
