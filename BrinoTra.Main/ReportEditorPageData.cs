/*
 * Holds one report editor page: its name and title, its panel and tab page, and the delegates used
 * to show and validate it.
 */
using System.Windows.Forms;
using BrinoTra.Plugin.Types;

namespace BrinoTra.Main
{
    public class ReportEditorPageData
    {
        /// <summary>
        /// Every property is assigned only here; the private setters keep them fixed afterwards.
        /// </summary>
        public ReportEditorPageData(string title, string name, Panel panel, TabPage tabPage,
                                    ReportPageValidate pageValidateDelegate, ReportPageShow pageShowDelegate)
        {
            Title = title;
            Name = name;
            Panel = panel;
            TabPage = tabPage;
            OnPageShow = pageShowDelegate;
            PageValidate = pageValidateDelegate;
        }

        public string Name { get; private set; }
        public string Title { get; private set; }
        public Panel Panel { get; private set; }
        public TabPage TabPage { get; private set; }
        public ReportPageShow OnPageShow { get; private set; }
        public ReportPageValidate PageValidate { get; private set; }
    }
}
