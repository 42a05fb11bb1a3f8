using System;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using ThermalTool.Resources;

namespace ThermalTool.ColumnCalculations
{
    /// <summary>
    /// Monthly hot water heating load in the production column's units, so the two columns compare
    /// directly.
    /// </summary>
    public class LoadColumnCalculation : BaseSHWColumnCalculation
    {
        private static readonly Guid columnId = new Guid(@"{D5A07F3B-1C6E-4B82-9E4D-7F0B2A8C5E31}");

        public override void ClearData()
        {
        }

        private static string[] ColumnHeader()
        {
            return new[]
                {
                    TextMessages.SolarHotWater,
                    "Load",
                    ThermalTool.Host.UseMetricUnits ? TextMessages.GigaJoules : TextMessages.MillionBTU
                };
        }

        private static ColumnValueData ColumnData(Month month, ITrace trace, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            double value = windowedAccess.IsInRange(month) ? FChartCalculation.Load(month) : 0.0;
            return new ColumnValueData(ColumnValueDataType.doubleValue, ProductionColumnCalculation.ToDisplayUnits(value), 1.0);
        }

        public override PluginColumnData PluginColumnData()
        {
            return new PluginColumnData(columnId,
                                        TextMessages.SolarHotWater + " Load",
                                        "The energy needed each month to heat the hot water from the supply to the tank temperature.",
                                        ThermalTool.LoadDataFormat,
                                        ColumnSummaryType.Sum,
                                        null,
                                        reportTypes,
                                        ColumnHeader,
                                        ColumnData);
        }
    }
}
