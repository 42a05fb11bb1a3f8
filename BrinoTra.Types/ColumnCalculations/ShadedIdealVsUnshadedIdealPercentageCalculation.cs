/*
 * Defines a monthly report column that sets two sums of solar radiation for the ideal orientation
 * against each other. GetColumnHeaders builds the header lines from the ideal tilt and azimuth,
 * adding the hour window when the report covers only part of the day. GetMonthDataValue sums the
 * unshaded-ideal and ideal radiation over that window for one month and passes both totals to a
 * percent-valued ColumnValueData.
 */
using System;
using System.Collections.Generic;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.ReportRendering;
using BrinoTra.Types.Resources;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.ColumnCalculations
{
	public class ShadedIdealVsUnshadedIdealPercentageCalculation : BaseMonthlyPercentageCalculation
	{
		public ShadedIdealVsUnshadedIdealPercentageCalculation() 
			: base(ColumnId, String.Format("{0} {1}", TextMessages.IdealSite, TextMessages.Efficiency), TextMessages.DeterminesTheEfficiencyO)
		{

		}

		public override List<String> 
		GetColumnHeaders(IProvideReportData reportData)
		{
			List<String> colHeaders = new List<string>
			                          	{
			                          		TextMessages.IdealSite,
			                          		TextMessages.Efficiency,
			                          		BaseCalculation.GetIdealAzimuthString(reportData),
			                          		BaseCalculation.GetIdealTiltString(reportData)
			                          	};

			WindowedAccess wa = reportData.WindowedAccess;
			if (!wa.IsFullDay)
			{
				String hourText = wa.ToString();
				colHeaders.Add(hourText);
			}

			return colHeaders;
		}

		public override ColumnValueData
		GetMonthDataValue(Month month, IProvideImageData imageData, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
		{
			double unshadedIdeal = 0.0;
			double idealRadiation = 0.0;

			//Return no-window data for non-selected windows in the speciality analysis report
			if (windowedAccess.IsInRange(month))
			{
				HourlyData[] hourlyData = imageData.MonthDataCollection[(int) month].HourData;

				//hour 0000-2300 index 0-23
				int startHour = 0;
				int endHour = 23;

				if (!windowedAccess.IsFullDay)
				{
					startHour = (int) windowedAccess.StartHour;
					endHour = (int) windowedAccess.EndHour;
				}

				// The end hour is inclusive: StartHour 9 and EndHour 11 sum indices 9, 10 and 11,
				// and a full day sums all 24 entries.
				for (int i = startHour; i <= endHour; ++i)
				{
					HourlyData curHour = hourlyData[i];

					unshadedIdeal += curHour.UnshadedIdealSolarRadiation;
					idealRadiation += curHour.IdealSolarRadiation;
				}
			}

			// The unshaded-ideal total goes first and the ideal total second.
			return new ColumnValueData(ColumnValueDataType.percentValue, unshadedIdeal, idealRadiation);
		}

		private static readonly Guid ColumnId = new Guid("{2f6cbc51-398b-4806-be08-34d0a4cfe197}");
	}
}
