/*
 * Computes the TSRF column. For each month, it sums unshaded and ideal solar radiation over the
 * hours in the report's time window and hands both sums to ColumnValueData as a percent value.
 * GetColumnHeaders builds the multi-line header and adds the window's text as a further line when
 * the window is not a full day. Months outside the window produce a pair of zeros.
 */
using System;
using System.Collections.Generic;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.ReportRendering;
using BrinoTra.Types.Resources;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.ColumnCalculations
{
    /// <summary>
    /// This will be the column calculation to calculate the Actual vs Ideal Percentage column 
    /// </summary>
    public class ActualVsIdealPercentageCalculation : BaseMonthlyPercentageCalculation
    {
        /// <summary>
        /// This is the Id of the Actual Vs Ideal Percentage Calculation Column
        /// </summary>
        public static readonly Guid ColumnId = new Guid("{a4e90a2a-bec9-4041-9138-24ca525a1009}");

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ActualVsIdealPercentageCalculation()
            : base(
            ColumnId,
            "Total Solar Resource Fraction (TSRF)",
            TextMessages.DeterminesTheEfficiencyActual)
        { }


        /// <summary>
        /// This is the headers of the column
        /// </summary>
        public override List<string> GetColumnHeaders(IProvideReportData reportData)
        {
            // These four strings are the header lines in display order; a partial-day window adds
            // its ToString text as a fifth line.
            List<string> returnValue = new List<string>(new[]
                                                            {
                                                                "Total Solar",
                                                                "Resource",
                                                                "Fraction (TSRF)",
                                                                "(Actual vs Ideal)"
                                                            });

            // add windowed access header
            WindowedAccess windowedAccess = reportData.WindowedAccess;
            if (!windowedAccess.IsFullDay)
            {
                string timeString = windowedAccess.ToString();
                returnValue.Add(timeString);
            }

            return returnValue;
        }

        /// <summary>
        /// This is the data for a given month
        /// </summary>
        public override ColumnValueData GetMonthDataValue(Month month, IProvideImageData imageData,
                                                          ShadeMitigationType shadeMitigation,
                                                          WindowedAccess windowedAccess)
        {
            double unshadedSRSum = 0.0;
            double idealSRSum = 0.0;

            // For months outside the window both sums stay at 0.0, so the value handed on is the
            // pair (0, 0).
            if (windowedAccess.IsInRange(month))
            {

                // MonthDataCollection is indexed by the month's integer value, and HourData by
                // hour of day starting at 0.
                HourlyData[] grouping = imageData.MonthDataCollection[(int)month].HourData;
                int iStartHour = 0;
                int iEndHour = 23;
                if (!windowedAccess.IsFullDay)
                {
                    iStartHour = (int)windowedAccess.StartHour;
                    iEndHour = (int)windowedAccess.EndHour;
                }

                // Both bounds are inclusive, so a full day sums 24 entries and a window from 9 to
                // 15 sums 7.
                for (int i = iStartHour; i <= iEndHour; i++)
                {
                    HourlyData data = grouping[i];
                    unshadedSRSum += data.UnshadedSolarRadiation;
                    idealSRSum += data.IdealSolarRadiation;
                }
            }

            // The unshaded sum is passed first and the ideal sum second; the percentage itself is
            // formed from these two sums inside ColumnValueData.
            ColumnValueData returnValue = new ColumnValueData(ColumnValueDataType.percentValue, unshadedSRSum, idealSRSum);
            return returnValue;
        }
    }




}
