/*
 * Report column giving the unshaded solar radiation over deciduous areas. It sums per-hour image
 * data within the report's month and hour window. The constructor picks which report types the
 * column applies to from user configuration. GetMonthDataValue does the summing, GetTotalDataValue
 * adds its monthly results over the window's months, and GetMonthData formats one month's value
 * for display.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.ReportRendering;
using BrinoTra.Types.Serialization;
using System.Drawing.Imaging;

using BrinoTra.Types.ImageProcessing;
using BrinoTra.Types.Resources;

namespace BrinoTra.Types.ColumnCalculations
{
    public class DeciduousCalculation : BaseSolarRadiationCalculation
    {
        /// <summary>
        /// Fixed identifier handed to the base class so this column can be recognised among the
        /// others.
        /// </summary>
        public static readonly Guid ColumnId = new Guid("{38455B09-66E9-445a-9845-32A24B82C71A}");

        #region Constructor(s)
        public DeciduousCalculation()
            : base(ColumnId, TextMessages.DeciduousAreaSolarRadiat, TextMessages.DCTheTotalSolarRadiation, new string[0])
        {
            UserConfiguration userConfiguration = UserConfiguration.GetSingleton();

            // With deciduous shading enabled for PV, the column applies to PV and CSI reports as
            // well as Thermal and Ecological; otherwise it applies to the last two only.
            if (userConfiguration.EnableDeciduousShadingForPV == true)
            {
                InvariantReportTypes = new string[]
                {
                    "PV",
                    "CSI",
                    "Thermal",
                    "Ecological"
                };
            }
            else
            {
                InvariantReportTypes = new string[]
                {
                    "Thermal",
                    "Ecological"
                };
            }
        }
        #endregion
        
        #region Accessor Method(s)
        /// <summary>
        /// Two headers are always present. Two more come when shade-area info exists: the
        /// transparency (e.g. 40 gives "... = 40%") and the daily unit. One more, the hour range,
        /// comes when the window is not a full day.
        /// </summary>
        public override List<string> GetColumnHeaders(ReportRendering.IProvideReportData reportData)
        {
            List<string> headers = new List<string>();
            headers.Add(TextMessages.DeciduousAreas);
            headers.Add(TextMessages.SolarRadiation);
            if (reportData.ShadeAreaInfo != null)
            {
                int transparency = reportData.ShadeAreaInfo.Transparency;
                headers.Add(TextMessages.Transparency + " = " + transparency.ToString("##", System.Globalization.CultureInfo.CurrentCulture) + "%");
                headers.Add(TextMessages.kWhPerm2 + TextMessages.PerDay);
            }

            WindowedAccess windowedAccess = reportData.WindowedAccess;
            if (windowedAccess.IsFullDay == false)
            {
                string hourRange = windowedAccess.ToString();
                headers.Add(hourRange);
            }
        
            return headers;
        }
        
        const string ValueFormatString = "0.00";
        public override string GetMonthData(Month month, ReportRendering.IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            ColumnValueData value = GetMonthDataValue(month, imageData, shadeMitigation, windowedAccess);
            // Passes the two-decimal pattern and the current culture on to
            // ColumnValueData.ToString.
            return value.ToString(ValueFormatString, System.Globalization.CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// A month outside the window gives 0. Otherwise the hour range is inclusive: 0 to 23 for a
        /// full day, or StartHour to EndHour, so 9 to 15 adds seven hourly values from that month's
        /// HourData.
        /// </summary>
        public override ColumnValueData GetMonthDataValue(Month month, ReportRendering.IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            double deciduousAreaSolarRadiation = 0;
            if (windowedAccess.IsInRange(month) == true)
            {
                // HourData is indexed directly by hour, so the window's start and end hours must
                // lie within its bounds.
                HourlyData[] hourData = imageData.MonthDataCollection[(int)month].HourData;
                int startIndex = 0;
                int endIndex = 23;
                if (windowedAccess.IsFullDay == false)
                {
                    startIndex = (int)windowedAccess.StartHour;
                    endIndex = (int)windowedAccess.EndHour;
                }

                for (int hour = startIndex; hour <= endIndex; hour++)
                {
                    HourlyData hourlyData = hourData[hour];
                    deciduousAreaSolarRadiation += hourlyData.UnshadedDeciduousSolarRadiation;
                }
            }
            
            // The sum is stored as the numerator, which GetTotalDataValue reads back when adding
            // months together.
            ColumnValueData retValue = new ColumnValueData(ColumnValueDataType.doubleValue, deciduousAreaSolarRadiation, 1);

            return retValue;
        }

        protected override ColumnValueData GetTotalDataValue(IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            double deciduousAreaSolarRadiation = 0;
            // Months out of range would already yield 0 from GetMonthDataValue, so in effect only
            // the window's months add to the total.
            foreach (Month month in windowedAccess.MonthRange())
            {
                ColumnValueData monthValue = GetMonthDataValue(month, imageData, shadeMitigation, windowedAccess);
                deciduousAreaSolarRadiation += monthValue.Numerator;
            }

            ColumnValueData retValue = new ColumnValueData(ColumnValueDataType.doubleValue, deciduousAreaSolarRadiation, 1);

            return retValue;
        }
        #endregion
    }
}
