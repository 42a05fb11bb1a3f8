/*
 * Wraps an IPlugin so that each IPlugin member is forwarded to the wrapped plugin through
 * ProtectedExecute from MELRIREXPluginBase. Each call passes a label string along with a lambda
 * that does the real work. Methods without a result pass an action. The properties and
 * GetTitlePageDataPairs pass a function and return whatever ProtectedExecute hands back.
 */
using System.Windows.Forms;
using System.Xml;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.ReportWriter;

namespace BrinoTra.Types
{
    public class MELRIREXPlugin : MELRIREXPluginBase, IPlugin
    {
        public MELRIREXPlugin(IPlugin plugin)
            : base(plugin)
        {
        }

        // We have to replicate the BasePlugin member because
        // it needs to be an IPlugin and not just IPluginBase
        public IPlugin Plugin
        {
            get { return BasePlugin as IPlugin; }
        }

        #region IPlugin Members
        public void SaveReportData(XmlTextWriter xmlWriter)
        {
            // The lambda captures xmlWriter, so the wrapped plugin sees the writer only when
            // ProtectedExecute invokes the lambda.
            ProtectedExecute("SaveData", () => Plugin.SaveReportData(xmlWriter));
        }

        public string GetDataName => ProtectedExecute(nameof(GetDataName), () => Plugin.GetDataName);

        public void LoadReportData(XmlTextReader xmlReader)
        {
            ProtectedExecute("ReadData", () => Plugin.LoadReportData(xmlReader));
        }

        public PluginColumnData[] PluginColumnData => ProtectedExecute(nameof(PluginColumnData), () => Plugin.PluginColumnData);

        public PluginReportEditorPage[] GetPluginReportEditorPages => ProtectedExecute(nameof(PluginReportEditorPage), () => Plugin.GetPluginReportEditorPages);

        public void OnReportEditComplete(DialogResult dialogResult)
        {
            ProtectedExecute("ReportEditComplete", () => Plugin.OnReportEditComplete(dialogResult));
        }

        public void OnReportLoadComplete(IReport report)
        {
            ProtectedExecute("ReportLoadComplete", () => Plugin.OnReportLoadComplete(report));
        }

        public void OnCloseReport()
        {
            ProtectedExecute("CloseReport", () => Plugin.OnCloseReport());
        }

        public string[] GetTitlePageDataPairs(IReport report)
        {
            return ProtectedExecute(nameof(GetTitlePageDataPairs), () => Plugin.GetTitlePageDataPairs(report));
        }

        #endregion
    }
}
