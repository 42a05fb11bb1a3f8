using System.Xml;
using BrinoTra.Plugin.Types;
using System.Windows.Forms;

namespace BrinoTra.Plugin.Interfaces
{
    /// <summary>
    /// This interface defines the methods that must be implemented by a plugin.  Required
    /// as plugins are dynamically loaded and called without prior definition in the
    /// main program.
    /// </summary>
    public interface IPlugin : IPluginBase
    {
        /// <summary>
        /// Writes this plugin's part of the saved report. LoadReportData must read back the same
        /// layout.
        /// </summary>
        void SaveReportData(XmlTextWriter xmlWriter);

        /// <summary>
        /// Name under which the plugin's data is stored in the report.
        /// </summary>
        string GetDataName { get; }

        void LoadReportData(XmlTextReader xmlReader);

        /// <summary>
        /// This property returns a list of data items that can be printed in the standard report for each row.
        /// </summary>
        /// <remarks>The plugin must return a valid object.</remarks>
        PluginColumnData[] PluginColumnData { get; }
        PluginReportEditorPage[] GetPluginReportEditorPages { get; }

        /// <summary>
        /// Receives the result of the report editor dialog, so changes can be kept or dropped.
        /// </summary>
        void OnReportEditComplete(DialogResult dialogResult);
        void OnReportLoadComplete(IReport report);
        void OnCloseReport();
        /// <summary>
        /// Pairs of label and value for the title page.
        /// </summary>
        string[] GetTitlePageDataPairs(IReport report);
    }
}
