using System.Globalization;
using BrinoTra.Types.Resources;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.ReportWriter
{
    /// <summary>
    /// The first page: report name, date, location, weather and system settings.
    /// </summary>
    public class TitlePageInfo : BaseReportPageInfo
    {
        public TitlePageInfo(Company company)
        {
            PageTitle = "Solar Site Assessment";
            SetHeaderText(company, PageTitle);
        }
    }

    /// <summary>
    /// The system picture layout page.
    /// </summary>
    public class LayoutPageInfo : BaseReportPageInfo
    {
        public LayoutPageInfo(Company company)
        {
            PageTitle = TextMessages.LayoutConfiguration;
            SetHeaderText(company, PageTitle);
        }
    }

    /// <summary>
    /// A page a plug-in adds, under the plug-in's own title.
    /// </summary>
    public class PluginPageInfo : BaseReportPageInfo
    {
        public PluginPageInfo(Company company, string pageTitle)
        {
            PageTitle = pageTitle;
            SetHeaderText(company, PageTitle);
        }
    }

    /// <summary>
    /// Base of the column-table sections that may run over several pages; each new page's title
    /// then carries "part n of m".
    /// </summary>
    public abstract class MultiPageInfo : BaseReportPageInfo
    {
        private readonly int _pageCount;

        protected MultiPageInfo(Company company, string pageTitle, int pageCount)
        {
            _pageCount = pageCount;
            PageTitle = pageTitle;
            SetHeaderText(company, PageTitle);
        }

        public override string NewPageTitle
        {
            get
            {
                var title = base.NewPageTitle;
                if (_pageCount > 1)
                {
                    title += " " + string.Format(CultureInfo.CurrentCulture, TextMessages.PartOneOf, PageNumber, _pageCount);
                }
                return title;
            }
        }
    }

    /// <summary>
    /// The summary results pages of the whole site.
    /// </summary>
    public class SummaryPageInfo : MultiPageInfo
    {
        public SummaryPageInfo(Company company, int summaryPages)
            : base(company, "Summary Results", summaryPages)
        {
        }
    }

    /// <summary>
    /// The pages of one site image; an index of -1 shows as not applicable, others 1-based.
    /// </summary>
    public class ImagePageInfo : MultiPageInfo
    {
        public ImagePageInfo(Company company, int imageIndex, int pagesPerImage)
            : base(company, TextMessages.ImageFile + " " + (imageIndex == -1 ? TextMessages.NA : (imageIndex + 1).ToString(CultureInfo.CurrentCulture)), pagesPerImage)
        {
        }
    }
}
