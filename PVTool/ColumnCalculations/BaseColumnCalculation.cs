using BrinoTra.Plugin.Types;

namespace PVTool.ColumnCalculations
{
    /// <summary>
    /// Base of the PV report columns: each column hands the host its PluginColumnData and clears
    /// any cached data when the report closes.
    /// </summary>
    public abstract class BaseColumnCalculation
    {
        /// <summary>
        /// The report types the PV columns apply to; the PV pages also serve CSI reports.
        /// </summary>
        protected string[] reportTypes = { "PV", "CSI" };

        public abstract PluginColumnData PluginColumnData();

        public abstract void ClearData();
    }
}
