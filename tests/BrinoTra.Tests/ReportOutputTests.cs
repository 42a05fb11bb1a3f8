/*
 * Runs ReportWriter over a one-image fixture report for each output kind. The PDF is read back
 * through iTextSharp's PdfReader, the CSV is parsed for its obstruction table, and the Graphics
 * output is checked for the size and kind of each page bitmap. One test changes the shared
 * MaxReportColumnsPerPage and restores it afterwards. The last test draws a GraphicsReport page
 * directly and counts its watermark pixels. Temporary files get unique names and are deleted in
 * finally blocks.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BrinoTra.Plugin.Types;
using BrinoTra.Types;
using BrinoTra.Types.ColumnCalculations;
using BrinoTra.Types.ReportWriter;
using BrinoTra.Types.Resources;
using BrinoTra.Types.Serialization;
using iTextSharp.text.pdf;
using Xunit;

namespace BrinoTra.Tests
{
    /// <summary>Report output: PDF, CSV and the page bitmaps behind the on-screen report.</summary>
    public class ReportOutputTests
    {
        private static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "brinotra-report-" + Guid.NewGuid().ToString("N") + extension);
        }

        [Fact]
        public void PdfOfATracedReportReadsBackItsPagesAndTitle()
        {
            var report = ReportFixtures.OneTracedImageReport();
            var path = TempFile(".pdf");
            try
            {
                string error;
                Exception exception;
                // The constructor writes the file and reports problems through the error and
                // exception out parameters, which are checked first.
                using (var writer = new ReportWriter(report, GenerateReportType.PDF, path, null, out error, out exception))
                {
                    Assert.Null(exception);
                    Assert.Equal(string.Empty, error);
                    // Title, layout, summary and image pages each start with a header; a page
                    // iText breaks on its own has none.
                    Assert.True(writer.PageTitles.Count >= 4);
                    var reader = new PdfReader(path);
                    // iText's own page breaks can make the PDF longer than the list of titled
                    // pages.
                    Assert.True(reader.NumberOfPages >= writer.PageTitles.Count);
                    // Info["Title"] is the PDF document metadata, not page text.
                    Assert.Equal(report.Title, reader.Info["Title"]);
                    // GetPageContent returns page 1's raw content stream, where text appears as a
                    // parenthesized PDF string, so an ASCII decode can find it.
                    Assert.Contains("(Solar Site Assessment)", Encoding.ASCII.GetString(reader.GetPageContent(1)));
                    reader.Close();
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void CsvOfATracedReportHoldsTheColumnTable()
        {
            var report = ReportFixtures.OneTracedImageReport();
            var path = TempFile(".csv");
            try
            {
                string error;
                Exception exception;
                // The writer is disposed before the file is read, so the output is complete.
                using (new ReportWriter(report, GenerateReportType.CSV, path, null, out error, out exception))
                {
                    Assert.Null(exception);
                }
                var lines = File.ReadAllLines(path);
                // The table starts at the line that equals the obstruction-data heading exactly.
                var table = Array.IndexOf(lines, TextMessages.SolarObstructionData);
                Assert.True(table >= 0);
                // Column headers, twelve months and totals: one record each, all as wide as the header.
                var widths = lines.Skip(table + 1).Take(14)
                    .Select(line => Regex.Matches(line, "(?<=^|,)(\"(?:[^\"]|\"\")*\"|[^,]*)").Count).ToList();
                Assert.Equal(14, widths.Count);
                Assert.All(widths, width => Assert.Equal(widths[0], width));
                // The summary table starts with the month column of the report's aggregate data.
                for (var month = Month.January; month <= Month.December; month++)
                {
                    var cell = report.GetColumnDataString(CalculationManager.MonthCalc.Id, month);
                    // The header is at table+1, so month m's row is at table+2+m, which puts
                    // January at table+2.
                    Assert.StartsWith(cell, lines[table + 2 + (int)month]);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void GraphicsReportDrawsEachPageAsABitmap()
        {
            var report = ReportFixtures.OneTracedImageReport();
            string error;
            Exception exception;
            using (var writer = new ReportWriter(report, GenerateReportType.Graphics, null, null, out error, out exception))
            {
                Assert.Null(exception);
                // At least a title, layout, summary and image page.
                Assert.True(writer.ImageList.Count >= 4);
                Assert.All(writer.ImageList, page => Assert.Equal(new Size(GraphicsReport.MaxReportWidth, GraphicsReport.MaxReportHeight), page.Size));
                // The summary and image pages are column pages; the title and layout pages are not.
                Assert.Equal(writer.ImageList.Count, writer.ColumnPageList.Count);
                // The first two pages, the title and layout pages, are not column pages.
                Assert.False(writer.ColumnPageList[0] || writer.ColumnPageList[1]);
                Assert.True(writer.SummaryColumnPageCount >= 1);
                Assert.True(writer.ImageColumnPageCount >= 1);
            }
        }

        [Fact]
        public void ColumnsPerPageSettingSpreadsTheSummaryTableOverMorePages()
        {
            var report = ReportFixtures.OneTracedImageReport();
            var config = UserConfiguration.GetSingleton();
            int saved = config.MaxReportColumnsPerPage;
            try
            {
                // 20 gives the baseline, and 1 allows a single column per page. The original value
                // is restored in finally because the configuration singleton is shared with other
                // tests.
                config.MaxReportColumnsPerPage = 20;
                int byDefault = SummaryColumnPages(report);
                config.MaxReportColumnsPerPage = 1;
                Assert.True(SummaryColumnPages(report) > byDefault, "pages by default: " + byDefault);
            }
            finally
            {
                config.MaxReportColumnsPerPage = saved;
            }
        }

        private static int SummaryColumnPages(MultiImageTraceReport report)
        {
            string error;
            Exception exception;
            using (var writer = new ReportWriter(report, GenerateReportType.Graphics, null, null, out error, out exception))
            {
                Assert.Null(exception);
                return writer.SummaryColumnPageCount;
            }
        }

        [Fact]
        public void InstallWithoutLicenceGetsTheEvaluationWatermark()
        {
            // A bare report, with no fixture data, is enough for a header page.
            var report = new MultiImageTraceReport { Title = "Watermark" };
            using (var graphics = new GraphicsReport(new NoPageTitles(), report, new PageCountInfo()))
            {
                Assert.False(graphics.IsValidInstall);
                graphics.WriteHeader(new TitlePageInfo(report.Company));
                graphics.Close();

                // Between the header and the footer nothing but the watermark is drawn.
                var page = (Bitmap)graphics.ImageList[0];
                var dark = 0;
                // Scans the band from 10% to 70% of the page height, sampling every other pixel in
                // both directions, and counts pixels with brightness below 0.8.
                for (var y = page.Height / 10; y < page.Height * 7 / 10; y += 2)
                {
                    for (var x = 0; x < page.Width; x += 2)
                    {
                        if (page.GetPixel(x, y).GetBrightness() < 0.8f) dark++;
                    }
                }
                Assert.True(dark > 1000, "dark pixels: " + dark);
            }
        }

        /// <summary>
        /// Ignores page starts, so a GraphicsReport can be built without a real report writer.
        /// </summary>
        private class NoPageTitles : IReportWriter
        {
            public void StartNewPage(BaseReportPageInfo baseReportPageInfo)
            {
            }
        }
    }
}
