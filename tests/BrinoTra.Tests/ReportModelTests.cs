/*
 * Tests MultiImageTraceReport on reports built by ReportFixtures. Traced bands must come back as
 * obstruction altitudes and lower monthly solar access. A report saved in the wrapper format must
 * open with the same data, an older stored file must open through its converter, and report health
 * must flag a missing title and company. SolarAccess reads the monthly ratio column and is shared
 * by the first two tests, and Save writes the file that MultiImageTraceReport.Open reads back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using BrinoTra.Types;
using BrinoTra.Types.ColumnCalculations;
using BrinoTra.Types.ReportHealth;
using BrinoTra.Types.Serialization;
using Xunit;

namespace BrinoTra.Tests
{
    /// <summary>The report model: a traced report's analysis, save and open, older formats, report health.</summary>
    public class ReportModelTests
    {
        /// <summary>
        /// Finds the column by the Id of the registered ActualVsUnshadedPercentageCalculation, and
        /// Single throws unless exactly one column matches. Each month's fraction is divided out,
        /// so 90 over 100 gives 0.9.
        /// </summary>
        private static double[] SolarAccess(MultiImageTraceReport report)
        {
            Guid id = CalculationManager.GetCalculation<ActualVsUnshadedPercentageCalculation>().Id;
            return report.AggregateColumnData.Single(c => c.ColumnId == id).Data
                .Cast<ColumnSingleMonthDataFraction>().Select(c => c.Numerator / c.Denominator).ToArray();
        }

        /// <summary>
        /// CallerFilePath resolves to this source file at compile time, so Data is looked up beside
        /// the source, not beside the test binary.
        /// </summary>
        private static string DataFile(string name, [CallerFilePath] string source = "")
        {
            return Path.Combine(Path.GetDirectoryName(source), "Data", name);
        }

        [Fact]
        public void TracedObstructionBandLowersSolarAccess()
        {
            MultiImageTraceReport low = ReportFixtures.TracedReport(10);
            MultiImageTraceReport high = ReportFixtures.TracedReport(30);

            // The band's outline comes back as the obstruction's elevation over the south.
            Func<MultiImageTraceReport, float, float> altitude = (r, az) => r.AggregateAzimuthData.Single(a => a.AzimuthAngle == az).AltitudeAngle;
            // One degree either way allows for the pixel rounding of the clicks.
            Assert.InRange(altitude(low, 0), 9, 11);
            Assert.InRange(altitude(high, 0), 29, 31);
            Assert.Equal(0, altitude(high, 90));
            Assert.Equal(0, altitude(high, -90));

            double[] lowAccess = SolarAccess(low), highAccess = SolarAccess(high);
            Assert.Equal(12, lowAccess.Length);
            Assert.All(lowAccess.Concat(highAccess), a => Assert.InRange(a, 0, 1));
            // The tolerance of 1e-9 absorbs floating-point noise when the two reports are equal in
            // a month.
            for (int month = 0; month < 12; month++)
            {
                Assert.True(highAccess[month] <= lowAccess[month] + 1e-9, "month " + month);
            }
            // The December sun stays under 30 degrees: the higher band takes much of it, the lower little.
            Assert.True(lowAccess[11] > 0.95 && highAccess[11] < 0.8, lowAccess[11] + " / " + highAccess[11]);
            // Summer sun passes high over both bands.
            Assert.True(highAccess[5] > 0.99);
        }

        /// <summary>MainForm.SaveReport: the report in the wrapper element, then each plug-in's data.</summary>
        private static void Save(MultiImageTraceReport report, string fileName)
        {
            // The culture is restored in finally only if SetUSCulture reports that it changed it,
            // so numbers are written in US format.
            bool restoreCulture = GeneralHelpers.SetUSCulture();
            try
            {
                using (var xmlWriter = new XmlTextWriter(fileName, System.Text.Encoding.UTF8))
                {
                    xmlWriter.Formatting = Formatting.Indented;
                    xmlWriter.WriteStartDocument();
                    // The wrapper is left open so the plug-ins can write after the report; Close
                    // then ends the open element and the document.
                    xmlWriter.WriteStartElement("MELRIREX4-Wrapper");
                    new XmlSerializer(typeof(MultiImageTraceReport)).Serialize(xmlWriter, report);
                    MELRIREXPluginProvider.ForEachPlugin(plugin =>
                    {
                        plugin.SaveReportData(xmlWriter);
                        return true;
                    });
                    xmlWriter.Close();
                }
            }
            finally
            {
                if (restoreCulture)
                    GeneralHelpers.SetDefaultCulture();
            }
        }

        [Fact]
        public void SavedReportReopensWithTheSameData()
        {
            MultiImageTraceReport report = ReportFixtures.TwoTracedImageReport();
            // Panel characteristics are set after the fixture so the round trip covers them too.
            report.PanelCharacteristics = new PanelCharacteristics { WidthMeters = 1.0, HeightMeters = 1.6 };
            // A unique temporary name avoids collisions, and the file is deleted in finally even
            // when an assertion fails.
            string path = Path.Combine(Path.GetTempPath(), "brinotra-" + Guid.NewGuid().ToString("N") + ".spr");
            try
            {
                Save(report, path);
                MultiImageTraceReport opened = MultiImageTraceReport.Open(path);

                Assert.Equal(report.Title, opened.Title);
                Assert.Equal(report.Company.Name, opened.Company.Name);
                Assert.Equal(report.InvariantDeclination, opened.InvariantDeclination);
                Assert.Equal(report.Location.Latitude, opened.Location.Latitude);
                Assert.Equal(1.0, opened.PanelCharacteristics.WidthMeters);
                Assert.Equal(1.6, opened.PanelCharacteristics.HeightMeters);
                Assert.Equal(report.AnalysisSettings.WeatherStation.WmoNumber, opened.AnalysisSettings.WeatherStation.WmoNumber);
                Assert.Equal(report.SystemPictureLayout.LayoutDataPoints.Select(p => p.UniqueId), opened.SystemPictureLayout.LayoutDataPoints.Select(p => p.UniqueId));
                // Opening sorts the images by their layout point.
                Assert.Equal(2, opened.Images.Count);
                Assert.All(opened.Images, image => Assert.Same(opened, image.Report));
                foreach (ReportImage image in report.Images)
                {
                    // Images are matched by layout point rather than list position.
                    ReportImage reopened = opened.GetReportImageByLayoutDataPoint(image.AssociatedLayoutDataPoint);
                    Assert.Equal(image.TracedImage.ImageData, reopened.TracedImage.ImageData);
                    Assert.Equal(image.AzimuthDataCollection.Select(a => a.AltitudeAngle), reopened.AzimuthDataCollection.Select(a => a.AltitudeAngle));
                }
                // Every aggregate column's text is compared for each month from January to
                // December inclusive.
                for (Month month = Month.January; month <= Month.December; month++)
                {
                    foreach (ColumnData column in report.AggregateColumnData)
                    {
                        Assert.Equal(report.GetColumnDataString(column.ColumnId, month), opened.GetColumnDataString(column.ColumnId, month));
                    }
                }
                Assert.Equal(SolarAccess(report), SolarAccess(opened));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void OlderReportOpensThroughItsConverter()
        {
            MultiImageTraceReport report = MultiImageTraceReport.Open(DataFile("Report20071020.xml"));

            Assert.Equal("Old site", report.Title);
            // Compared to six decimal places.
            Assert.Equal(0.12, report.AnalysisSettings.ElectricCost, 6);
            // The converter looks up the station the old file lacks and fills in the ideal
            // orientation: the site latitude as tilt for a PV template, facing the equator.
            Assert.Equal(WbanManager.DetermineClosestStation(report.Location).WmoNumber, report.AnalysisSettings.WeatherStation.WmoNumber);
            Assert.Equal(38.58, report.AnalysisSettings.CustomerIdealTiltAngle, 6);
            Assert.Equal(180, report.AnalysisSettings.CustomerIdealAzimuth);
            Assert.True(report.ReanalyzeImages);
        }

        [Fact]
        public void ReportHealthFlagsMissingTitleAndCompany()
        {
            MultiImageTraceReport report = ReportFixtures.OneTracedImageReport();
            HealthEntryType worst;
            // With an empty validation list, the out parameter gives the most severe entry type
            // found.
            List<HealthEntry> entries = ReportHealthManager.CheckHealth(report, new List<HealthEntryValidate>(), out worst);
            Assert.DoesNotContain(entries, e => e is MissingReportTitleHealthEntry || e is CompanyInformationHealthEntry);

            report.Title = null;
            report.Company = null;
            entries = ReportHealthManager.CheckHealth(report, new List<HealthEntryValidate>(), out worst);
            Assert.Single(entries.OfType<MissingReportTitleHealthEntry>());
            Assert.Single(entries.OfType<CompanyInformationHealthEntry>());
            // Once both are missing, the worst entry is an error.
            Assert.Equal(HealthEntryType.Error, worst);
        }
    }
}
