/*
 * Writes the summary results section of a report: a bookmarked page header, the aggregate column
 * tables, the azimuth-altitude table, a deciduous-shade paragraph and the notes, in that order.
 * Each step receives and returns the remaining vertical space, so a section that does not fit
 * starts a new page. The report is stored in a field at the start of WriteColumnPages because the
 * base class reads it back through the overridden data methods.
 */
namespace BrinoTra.Types.ReportWriter
{
    using System.Collections.Generic;
    using System.Globalization;
    using Plugin.Types;
    using Resources;
    using ReportRendering;
    using Serialization;

    public class SummaryResultsColumnPage : BaseColumnPage
    {
        /// <summary>
        /// Set by WriteColumnPages; the override methods read it, so they must not be called before
        /// that.
        /// </summary>
        private IProvideReportData _report;

        public SummaryResultsColumnPage(NewPageDelegate newPageDelegate)
            : base(newPageDelegate)
        {
        }

        public void WriteColumnPages(IGenerateReport generateReport, IProvideReportData report, PageCountInfo pageCountInfo)
        {
            _report = report;
            SummaryPageInfo summaryPageInfo = new SummaryPageInfo(report.Company, pageCountInfo.SummaryPages);
            // Only this first header is bookmarked; later overflow headers are not.
            float verticalSpaceRemaining = WritePageHeader(generateReport, summaryPageInfo, true);

            List<List<ColumnData>> pageColumnsToRender = SelectColumnsToRender(generateReport, report);

            // Column groups are chosen from the aggregate data before any table is written, so all
            // widths are known up front.
            verticalSpaceRemaining = WriteColumnPages(generateReport, report, summaryPageInfo, verticalSpaceRemaining, pageColumnsToRender);

            verticalSpaceRemaining = WriteAzimuthTable(generateReport, report, summaryPageInfo, verticalSpaceRemaining);

            verticalSpaceRemaining = WriteDeciduousSection(report, generateReport, summaryPageInfo, verticalSpaceRemaining);

            WriteNotesSection(generateReport, report, summaryPageInfo, verticalSpaceRemaining);
        }

        protected override List<ColumnData> GetColumnDataList()
        {
            return _report.AggregateColumnData;
        }

        protected override List<AzimuthData> GetAzimuthDataList()
        {
            // Only azimuths from -125 to 125 in steps of 5 reach the azimuth table.
            return ConstrainToAngleTemplate(_report.AggregateAzimuthData);
        }

        protected override string GetNotes()
        {
            return _report.Notes;
        }

        /// <summary>
        /// Writes the deciduous title, transparency and leafless-months lines only when the report
        /// has images and at least one shade area; otherwise it returns the space unchanged.
        /// </summary>
        private float WriteDeciduousSection(IProvideReportData report, IGenerateReport generateReport, BaseReportPageInfo pageInfo, float verticalSpaceRemaining)
        {
            var shadeAreaInfo = report.ShadeAreaInfo;
            if (report.IImages.Count > 0)
            {
                if (shadeAreaInfo == null || shadeAreaInfo.Areas == null || shadeAreaInfo.Areas.Count == 0)
                {
                    return verticalSpaceRemaining;
                }
            }
            else
            {
                return verticalSpaceRemaining;
            }

            var titleText = TextMessages.DeciduousCalculationData;
            // Transparency is divided by 100 and shown as a whole percentage, so 40 is formatted
            // as 40 percent in the current culture.
            var textTransClouds = TextMessages.TransparencyWC + " " + (report.ShadeAreaInfo.Transparency / 100d).ToString("p0", CultureInfo.CurrentCulture);
            var monthsCoveredSentence = TextMessages.MonthsWithNoLeavesWC + " " + PluginEnumToString.Convert((Month)report.ShadeAreaInfo.FirstMonth) + " " + TextMessages.ThroughLC + " " + PluginEnumToString.Convert((Month)report.ShadeAreaInfo.LastMonth);

            var measuredSize = generateReport.MeasureString(titleText, FontType.Title);
            var textHeight = measuredSize.Height;
            textHeight += generateReport.MeasureString(textTransClouds, FontType.Bold).Height;
            textHeight += generateReport.MeasureString(monthsCoveredSentence, FontType.Bold).Height;

            // All three lines are measured together so the block moves to a new page as one piece.
            if (textHeight > verticalSpaceRemaining)
            {
                verticalSpaceRemaining = WritePageHeader(generateReport, pageInfo, false);
            }

            // The heights returned by the write calls are subtracted, not the measured ones.
            verticalSpaceRemaining -= generateReport.WriteDecoratedLine(titleText);
            verticalSpaceRemaining -= generateReport.WriteLine(textTransClouds, FontType.Bold);
            verticalSpaceRemaining -= generateReport.WriteLine(monthsCoveredSentence, FontType.Bold);

            return verticalSpaceRemaining;
        }
    }
}
