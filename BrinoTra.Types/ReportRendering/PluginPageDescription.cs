/*
 * Holds what describes one plugin page: a title, a GetPageData delegate, a button and a list of
 * report type names. Each value is fixed by the constructor because the setters are private, and
 * the list is kept as the reference passed in.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;

namespace BrinoTra.Types.ReportRendering
{
    public class PluginPageDescription
    {
        public PluginPageDescription(string title, GetPageData pageData, Button button, List<string> reportTypes)
        {
            Title = title;
            PageData = pageData;
            Button = button;
            ReportTypes = reportTypes;
        }

        public string Title { get; private set; }
        public GetPageData PageData { get; private set; }
        public Button Button { get; private set; }
        public List<string> ReportTypes { get; private set; }
    }
}
