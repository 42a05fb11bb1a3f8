/*
 * Declares the identifier of the solar hot-water fraction column and a calculation that describes
 * that column to the plugin host. The description covers its title, description text,
 * three-decimal "n3" format, averaged summary and header builder. Its values come from
 * FChartCalculation.Fraction. The calculation keeps no state of its own.
 */
using System;
using BrinoTra.Plugin.Types;
using ThermalTool.Resources;
using System.Globalization;
using ThermalTool.ColumnCalculations;

namespace ThermalTool.ColumnCalculations
{
	public static class HotWaterSolarFraction
	{
		public static Guid Guid = new Guid(@"{3B19A205-EAF3-4fda-BF39-535B4C24ABBB}");
	}

	public class FractionColumnCalculation : BaseSHWColumnCalculation
	{
		private static readonly Guid columnId = HotWaterSolarFraction.Guid;
		private const string valueFormatString = "n3";

		/// <summary>
		/// Nothing is cached here, so there is nothing to clear.
		/// </summary>
		public override void ClearData()
		{
		}

		private static string[] ColumnHeader()
		{
			string[] headers = new string[] {
             TextMessages.SolarHotWater,
             TextMessages.SolarFraction,
             TextMessages.Azimuth + "={0}",
             TextMessages.Tilt + "={0}"
         };
			// Headers are rebuilt on each call from the current report. For example, azimuth 180
			// shows "180.0", and tilt 30.25 shows "30.25" while tilt 30 shows "30.0".
			double azimuth = ThermalTool.Host.CurrentReport.AzimuthAngle;
			double tilt = ThermalTool.Host.CurrentReport.TiltAngle;
			headers[2] = string.Format(CultureInfo.CurrentCulture, headers[2], azimuth.ToString("0.0", CultureInfo.CurrentCulture));
			headers[3] = string.Format(CultureInfo.CurrentCulture, headers[3], tilt.ToString("0.0#", CultureInfo.CurrentCulture));
			return headers;
		}

		public override PluginColumnData  PluginColumnData()
		{
            PluginColumnData data = new PluginColumnData(columnId,  
                TextMessages.SolarHotWaterSolarFraction, TextMessages.ThePercentOfTheMonthlyHe, valueFormatString,
                ColumnSummaryType.Average, null, reportTypes, ColumnHeader, FChartCalculation.Fraction);
            return data;
        }
	}
}
