/*
 * Computes the ideal unshaded solar radiation column by summing each hour's IdealSolarRadiation
 * over the hours and months selected by a WindowedAccess. GetTotalDataValue adds up the month
 * values from GetMonthDataValue. The base class uses that total as the denominator of every other
 * column's effective percent, so for this column the effective percent row is fixed text instead.
 * The shade mitigation argument does not change any value here.
 */
namespace BrinoTra.Types.ColumnCalculations {

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Plugin.Types;
    using Resources;
    using Serialization;
    using ReportRendering;

    /// <summary>
    /// The ideal unshaded solar radiation column calculaton
    /// </summary>
    public class IdealUnshadedSolarRadiationCalculation : BaseSolarRadiationCalculation {
        private static readonly Guid columnId = new Guid("{225ad0d1-e488-4f3c-b65b-df58b9959c04}");

        /// <summary>
        /// Creates the ideal unshaded solar radiation column calc.
        /// </summary>
        public IdealUnshadedSolarRadiationCalculation() : base(columnId, string.Format("{0} {1} ({2})", TextMessages.IdealUnshaded, TextMessages.SolarRadiation,
                                                                                        TextMessages.kWhPerm2),
                                                                TextMessages.IDUSRCTheTotalSolarRadiation) {
        }

        /// <summary>
        /// Offered for every purpose except EcologicalStudies.
        /// </summary>
        public override bool ApplicableToPurpose(Purpose purpose) {
            return purpose != Purpose.EcologicalStudies;
        }

        /// <summary>
        /// Gets the strings that make up the header for this calculation.
        /// </summary>
        public override List<string> GetColumnHeaders(IProvideReportData reportData) {
            // The fifth header, at index 4, is the one the base DrawHeader draws itself with a
            // raised 2; the window description is appended only when the window is not the full
            // day.
            var headers = new List<string> {
                TextMessages.IdealUnshaded,
                TextMessages.SolarRadiation,
                GetIdealAzimuthString(reportData),
                GetIdealTiltString(reportData),
                TextMessages.kWhPerm2 + TextMessages.PerDay,
            };

            WindowedAccess windowedAccess = reportData.WindowedAccess;
            if (!windowedAccess.IsFullDay) {
                headers.Add(windowedAccess.ToString());
            }

            return headers;
        }

        /// <summary>
        /// Gets the individual month data for this calculation.
        /// </summary>
        public override string GetMonthData(Month month, IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess) {
            return GetMonthDataValue(month, imageData, shadeMitigation, windowedAccess).ToString("n2", CultureInfo.CurrentCulture);
        }

        public override ColumnValueData GetMonthDataValue(Month month, IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess) {
            double total = 0;
            // Months outside the window contribute 0. Within it the hours from startHour to
            // endHour are summed inclusively, so a window of 9 to 15 adds seven hourly values, and
            // a full day uses hours 0 to 23.
            if (windowedAccess.IsInRange(month)) {
                HourlyData[] hourData = imageData.MonthDataCollection[(int)month].HourData;
                int startHour = 0;
                int endHour = 23;
                if (!windowedAccess.IsFullDay) {
                    startHour = (int)windowedAccess.StartHour;
                    endHour = (int)windowedAccess.EndHour;
                }

                for (int hour = startHour; hour <= endHour; hour++) {
                    total += hourData[hour].IdealSolarRadiation;
                }
            }
            // The value carries a denominator of 1, so its Numerator is the sum itself.
            return new ColumnValueData(ColumnValueDataType.doubleValue, total, 1);
        }

        protected override ColumnValueData GetTotalDataValue(IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess) {
            double totalSum = 0;
            foreach (Month month in windowedAccess.MonthRange()) {
                ColumnValueData data = GetMonthDataValue(month, imageData, shadeMitigation, windowedAccess);
                totalSum += data.Numerator;
            }

            return new ColumnValueData(ColumnValueDataType.doubleValue, totalSum, 1);
        }

        /// <summary>
        /// Instead of dividing the ideal total by itself, this returns a fixed message.
        /// </summary>
        protected override string GetEffectivePercentRowString(IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess) {
            return TextMessages.Effect100;
        }
    }
}
