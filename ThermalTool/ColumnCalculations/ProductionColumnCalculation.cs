using System;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using ThermalTool.Resources;

namespace ThermalTool.ColumnCalculations
{
    /// <summary>
    /// Holds the fixed identifier of the production column; the report pages read its annual total
    /// by this value.
    /// </summary>
    public static class HotWaterProduced
    {
        public static Guid Guid = new Guid(@"{6C2E41D7-94B3-4F0A-A1E5-2B8F7D3C9E16}");
    }

    /// <summary>
    /// Monthly solar hot water energy delivered, with shading: gigajoules, or million BTU in
    /// English units. The sum of the months is the annual production.
    /// </summary>
    public class ProductionColumnCalculation : BaseSHWColumnCalculation
    {
        public override void ClearData()
        {
        }

        private static string[] ColumnHeader()
        {
            return new[]
                {
                    TextMessages.SolarHotWater,
                    "Production",
                    ThermalTool.Host.UseMetricUnits ? TextMessages.GigaJoules : TextMessages.MillionBTU
                };
        }

        private static ColumnValueData ColumnData(Month month, ITrace trace, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            double value = FChartCalculation.FProduction(month, trace, shadeMitigation, windowedAccess);
            return new ColumnValueData(ColumnValueDataType.doubleValue, ToDisplayUnits(value), 1.0);
        }

        /// <summary>
        /// Joules to gigajoules, or further to million BTU, the units the report pages compare with.
        /// </summary>
        internal static double ToDisplayUnits(double joules)
        {
            double gigajoules = joules / 1000000000.0;
            return ThermalTool.Host.UseMetricUnits ? gigajoules : gigajoules / 1.05505585;
        }

        public override PluginColumnData PluginColumnData()
        {
            return new PluginColumnData(HotWaterProduced.Guid,
                                        TextMessages.SolarHotWater + " Production",
                                        "The solar hot water energy delivered each month, with shading.",
                                        ThermalTool.LoadDataFormat,
                                        ColumnSummaryType.Sum,
                                        null,
                                        reportTypes,
                                        ColumnHeader,
                                        ColumnData);
        }
    }
}
