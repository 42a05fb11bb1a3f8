using BrinoTra.Plugin.Types;

namespace ThermalTool.ColumnCalculations
{
    /// <summary>
    /// Base of the solar hot water columns that the plug-in adds to the report grid.
    /// </summary>
    public abstract class BaseSHWColumnCalculation
    {
        /// <summary>
        /// The report types whose grid shows these columns.
        /// </summary>
        protected string[] reportTypes = { "Thermal" };

        /// <summary>
        /// Describes the column to the host: id, titles, format, summary and delegates.
        /// </summary>
        public abstract PluginColumnData PluginColumnData();

        /// <summary>
        /// Drops anything kept from the report that is closing.
        /// </summary>
        public abstract void ClearData();
    }
}
