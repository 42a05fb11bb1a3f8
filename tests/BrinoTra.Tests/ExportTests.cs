/*
 * Drives the File > Export commands of a live MainForm holding a two-image report from
 * ReportFixtures, checking the files each command writes. The constructor points the open-report
 * folder at a unique temp folder, snapshots the registered calculations, starts a timer that
 * records and answers every visible modal dialog, then shows the form and sets the report. Dispose
 * undoes each of these steps. Tests reach private members through FormDriver reflection, using
 * Export for commands with a save dialog and CallOpeningTheFile for commands that end by opening
 * the file. The recorded dialog texts serve as assertions and as failure messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using BrinoTra.Controls;
using BrinoTra.Main;
using BrinoTra.Plugin.Types;
using BrinoTra.Types;
using BrinoTra.Types.Serialization;
using iTextSharp.text.pdf;
using Xunit;
using static BrinoTra.Tests.FormDriver;

namespace BrinoTra.Tests
{
    /// <summary>
    /// File > Export on the main window holding a report with two traced images. The commands are
    /// closed to an evaluation install; each test starts behind that check, at the method the menu
    /// handler calls once the check has let it through.
    /// </summary>
    [Collection("MainForm")]
    public class ExportTests : IDisposable
    {
        private readonly MainForm form;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own report; changes
        /// such as UseMicroinverters do not carry over into other tests.
        /// </summary>
        private readonly MultiImageTraceReport report = ReportFixtures.TwoTracedImageReport();
        /// <summary>
        /// The GUID makes the folder unique per test instance, and Dispose deletes it recursively.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "brinotra-export-" + Guid.NewGuid().ToString("N"));
        private readonly string savedReportFolder;
        private readonly List<BrinoTra.Types.ColumnCalculations.BaseCalculation> calculationsBefore;
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, and only while messages are pumped. A
        /// modal dialog runs its own message loop, so the Tick handler still fires while a dialog
        /// blocks the export call and can answer it.
        /// </summary>
        private readonly Timer dialogWatch = new Timer { Interval = 50 };
        private readonly List<string> dialogs = new List<string>();
        /// <summary>
        /// Tests replace this, for example to uncheck chooser items before accepting; the default
        /// simply accepts.
        /// </summary>
        private Action<Form> answer = Accept;

        public ExportTests()
        {
            Directory.CreateDirectory(folder);
            var config = UserConfiguration.GetSingleton();
            config.ShowSplash = false;
            config.QuickStartOnStartup = false;
            savedReportFolder = config.MainFormOpenReportFolder;
            config.MainFormOpenReportFolder = folder;
            // CalculationManager is static, so this snapshot lets Dispose remove only the
            // calculations this test added.
            calculationsBefore = BrinoTra.Types.ColumnCalculations.CalculationManager.Calculations.ToList();
            dialogWatch.Tick += (s, e) =>
            {
                // ToList copies OpenForms first, because answering a dialog can close it and
                // change the collection during the loop.
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    // Each record is the dialog's title, then every non-empty control text joined
                    // with " | "; tests match on its start or show it on failure.
                    dialogs.Add(open.Text + ": " + string.Join(" | ", AllControls(open).Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t))));
                    answer(open);
                }
            };
            // The watch starts before the form is created, so any modal dialog raised while the
            // form starts up is answered too.
            dialogWatch.Start();
            form = new MainForm();
            form.Show();
            Application.DoEvents();
            Call("SetCurrentReport", report, false, true);
            // The list is cleared so that each test sees only the dialogs raised by its own calls.
            dialogs.Clear();
        }

        public void Dispose()
        {
            // Only calculations missing from the constructor's snapshot are removed, so those
            // registered before the test stay in place.
            foreach (var added in BrinoTra.Types.ColumnCalculations.CalculationManager.Calculations.Except(calculationsBefore).ToList())
            {
                BrinoTra.Types.ColumnCalculations.CalculationManager.RemoveCalculation(added);
            }
            dialogWatch.Dispose();
            LoadedReports.UnloadAll();
            // The user's own open-report folder goes back into the shared configuration before the
            // temp folder is deleted.
            UserConfiguration.GetSingleton().MainFormOpenReportFolder = savedReportFolder;
            form.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Reflection wraps any exception the method throws in a TargetInvocationException, which
        /// is what CallOpeningTheFile filters on.
        /// </summary>
        private object Call(string method, params object[] args) => FormDriver.Call(form, method, args);

        /// <summary>
        /// Calls an export that ends by handing the written file to the desktop to open
        /// (TellSystemToOpenFile); without a desktop opener (Mono here) that throws once the file
        /// is written.
        /// </summary>
        private void CallOpeningTheFile(string method, params object[] args)
        {
            try
            {
                // The catch accepts only a Win32Exception whose stack passes through
                // TellSystemToOpenFile; every other failure, including one before the file is
                // written, still reaches the test.
                Call(method, args);
            }
            catch (TargetInvocationException e) when (e.InnerException is Win32Exception && e.InnerException.StackTrace.Contains("TellSystemToOpenFile"))
            {
            }
        }

        /// <summary>
        /// Reads a private field of the form by name through FormDriver.
        /// </summary>
        private T Get<T>(string field) => Field<T>(form, field);

        /// <summary>Presses Save or OK (Mono's file and folder dialogs return OK only from their button).</summary>
        private static void Accept(Form dialog)
        {
            // If the dialog has no Save or OK button, setting DialogResult closes the modal form
            // with OK.
            Button button = AllControls(dialog).OfType<Button>().FirstOrDefault(b => b.Text == "Save" || b.Text == "OK");
            if (button != null)
            {
                button.PerformClick();
            }
            else
            {
                dialog.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>Runs an export whose save dialog (answered OK) proposes this file.</summary>
        private string[] Export(string dialogField, string method, string name)
        {
            string file = Path.Combine(folder, name);
            // The dialog is not shown with a typed name here; presetting FileName on the form's
            // dialog field makes OK return this path.
            Get<FileDialog>(dialogField).FileName = file;
            Call(method);
            // the CSV exports then hand the file to the desktop to open: without an opener (Mono
            // here) that fails after writing, and their catch shows its error message
            Assert.True(File.Exists(file), string.Join(" / ", dialogs));
            return File.ReadAllLines(file);
        }

        [Fact]
        public void EvaluationInstallIsRefusedEveryExport()
        {
            // Each handler is called with a null sender, as a menu click would call it minus the
            // sender.
            foreach (string handler in new[] { "mniSavePDF_Click", "mniSaveAsCSV_Click", "cleanPowerReportToolStripMenuItem_Click",
                "mniExportHourlyShadingData_Click", "HourlySunAndPVProductionToolStripMenuItem_Click", "MenuItemExportAsHorClick", "MniExportImagesClick" })
            {
                dialogs.Clear();
                Call(handler, null, EventArgs.Empty);
                // Exactly one dialog may appear per command, and its title must be the refusal.
                Assert.StartsWith("Disabled Feature", dialogs.Single());
            }
            // No command may write anything once it has been refused.
            Assert.Empty(Directory.GetFiles(folder));
        }

        [Fact]
        public void PdfHoldsTheReportPages()
        {
            string file = Path.Combine(folder, "site.pdf");
            CallOpeningTheFile("SaveToPDF", file);

            var reader = new PdfReader(file);
            // The PDF may have more pages than the report surface counts, but never fewer; its
            // Title metadata must match the report's title.
            Assert.True(reader.NumberOfPages >= Get<ReportSurface>("_reportSurface").TotalPages, reader.NumberOfPages + " pages");
            Assert.Equal(report.Title, reader.Info["Title"]);
            reader.Close();
        }

        [Fact]
        public void CsvHoldsTheReportTable()
        {
            string file = Path.Combine(folder, "site.csv");
            CallOpeningTheFile("SaveToCSV", file);

            string text = File.ReadAllText(file);
            Assert.Contains(report.Title, text);
            foreach (Month month in new[] { Month.January, Month.December })
            {
                // January and December stand for the first and last rows of the monthly table.
                Assert.Contains(month.ToString(), text);
            }
        }

        [Fact]
        public void JpegIsWrittenForEveryChosenPage()
        {
            int pages = Get<ReportSurface>("_reportSurface").TotalPages;
            Get<FileDialog>("dlgExportJpeg").FileName = Path.Combine(folder, "Roof.jpg");
            answer = f =>
            {
                (f as ItemChooser)?.SetChecked(0, false);
                Accept(f);
            };

            Call("ExportAsJpeg");

            // The first dialog recorded must be the page chooser, whose title begins "Export:".
            Assert.StartsWith("Export:", dialogs[0]);
            // Ordering by length, then by name, puts Roof_10 after Roof_9, where a plain string
            // sort would not.
            var written = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n.Length).ThenBy(n => n);
            Assert.Equal(Enumerable.Range(1, pages - 1).Select(p => "Roof_" + p + ".jpg"), written);
        }

        [Fact]
        public void CleanPowerXmlHoldsTheAggregateHorizon()
        {
            string file = Path.Combine(folder, "site.xml");
            // The XML is written by SolarObstructionReport directly, without going through the
            // form.
            new SolarObstructionReport(report).Save(file);

            XNamespace ns = "http://www.clean-power.com/schemas/SolarObstructions.xsd";
            var obstructions = XDocument.Load(file).Root.Elements(ns + "SolarObstruction").ToList();
            // There must be exactly one SolarObstruction element per aggregate azimuth entry.
            Assert.Equal(report.AggregateAzimuthData.Count, obstructions.Count);
            // north-hemisphere azimuths turn by 180 degrees; the elevations are the report's
            Assert.Equal(report.AggregateAzimuthData.Select(a => (double)a.AltitudeAngle).OrderBy(v => v),
                obstructions.Select(o => (double)o.Element(ns + "ElevationAngle")).OrderBy(v => v));
            // At least one elevation above 20 degrees shows that the traced obstruction, not only
            // the open horizon, reached the file.
            Assert.Contains(obstructions, o => (double)o.Element(ns + "ElevationAngle") > 20);
        }

        [Fact]
        public void HalfHourShadingCsvCoversEveryMonthAndHalfHourOfEachImage()
        {
            string[] lines = Export("dlgExportCSV", "WriteHalfHourShadingDataAsCSV", "shading.csv");

            for (int i = 0; i < 2; i++)
            {
                ReportImage image = report.Images[i];
                // Each image's table starts at a header line ending with its 1-based number; table
                // > 0 also fails if the header is missing, since FindIndex then returns −1.
                int table = Array.FindIndex(lines, l => l.StartsWith("Image Layout Number") && l.EndsWith((i + 1).ToString()));
                Assert.True(table > 0, string.Join("\n", lines.Take(20)));
                // The month rows start two lines below the header, one row per month, 12 in all.
                string[] rows = lines.Skip(table + 2).Take(12).ToArray();
                for (int m = 0; m < 12; m++)
                {
                    MonthData month = image.MonthDataCollection[m];
                    string[] cells = rows[m].Split(',');
                    Assert.Equal(month.Month.ToString(), cells[0]);
                    // A row is the month name followed by two cells for each hour slot, hence 1 +
                    // 2 × slots cells.
                    Assert.Equal(1 + 2 * month.HourData.Length, cells.Length);
                    HourlyData noon = month.HourData.First(h => h.UnobstructedPercentAtHour.SampleHour.Hour == 12);
                    // The noon value sits at 1 + 2 × slot index; for example, a noon slot at index
                    // 5 is read from cell 11.
                    int column = 1 + 2 * Array.IndexOf(month.HourData, noon);
                    Assert.Equal(noon.UnobstructedPercentAtHour.SolarValue / noon.UnobstructedPercentAtHour.MaxSolarValue * 100,
                        double.Parse(cells[column], CultureInfo.CurrentCulture), 6);
                }
            }
            // The header must list half-hour columns, with 12:00 followed directly by 12:30.
            Assert.Contains(lines, l => l.StartsWith("Month,") && l.Contains(",12:00,12:30,"));
        }

        [Fact]
        public void HourlySunAndPVCsvUsesTheReportsShadeMitigation()
        {
            // Microinverter mitigation is switched on before the export, so the AC figures must
            // follow it.
            report.UseMicroinverters = true;
            string[] lines = Export("dlgExportCSV", "WriteHourlySolarRadiationAndACOutput", "hourly.csv");

            // The image's table is found by its exact title line. Its month rows start two lines
            // below it, so December is at table + 2 + 11.
            int table = Array.IndexOf(lines, "Image 1 - AC Energy (kWh)");
            // December: the 30 degree band (the first image) shades the low midday sun
            Assert.True(report.Images[0].AzimuthDataCollection.Max(a => a.AltitudeAngle) > 25);
            MonthData december = report.Images[0].MonthDataCollection[11];
            string[] cells = lines[table + 2 + 11].Split(',');
            // Each December cell must match that hour's Microinverter AC energy within the
            // relative Tolerance below.
            Assert.Equal(december.HourData.Select(h => h.UnshadedACEnergy(ShadeMitigationType.Microinverter)),
                cells.Skip(1).Select(c => double.Parse(c, CultureInfo.CurrentCulture)), new Tolerance());
            // The December total must differ from the unmitigated total, so the test fails if the
            // report's mitigation setting is ignored.
            Assert.NotEqual(december.HourData.Sum(h => h.UnshadedACEnergy(ShadeMitigationType.None)), cells.Skip(1).Sum(c => double.Parse(c, CultureInfo.CurrentCulture)), 6);
            Assert.Contains("Image 2 - Solar Radiation (kWh/m^2/hour)", lines);
        }

        [Fact]
        public void HorHasALinePerAzimuthStepOfEachImage()
        {
            string[] lines = Export("dlgExportHor", "WriteHorFile", "site.hor");

            var expected = report.Images.SelectMany(i => i.AzimuthDataCollection)
                .Select(a => (int)Math.Round(a.AzimuthAngle) + " " + (int)Math.Round(a.AltitudeAngle)).ToList();
            Assert.Equal(expected, lines);
            Assert.True(report.Images.All(i => i.AzimuthDataCollection.Count > 0));
            Assert.Contains(lines, l => int.Parse(l.Split(' ')[1]) > 20);
        }

        [Fact]
        public void TraceImagesAreWrittenForTheChosenOnes()
        {
            answer = f =>
            {
                var chooser = f as ImageChooser;
                if (chooser != null)
                {
                    // The chooser must open with all 6 entries checked. Unchecking indexes 0, 1, 2
                    // and 5 leaves exactly two entries to export.
                    Assert.Equal(6, chooser.CheckedIndexes.Count);
                    foreach (int i in new[] { 0, 1, 2, 5 })
                    {
                        ((ListView)AllControls(chooser).Single(c => c is ListView)).Items[i].Checked = false;
                    }
                }
                Accept(f);
            };

            Call("ExportImages");

            // Only the two entries left checked may produce files, and no other files may be
            // written.
            Assert.Equal(new[] { "_OriginalImage_1.jpg", "_SunpathImage_1.jpg" },
                Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
        }

        /// <summary>
        /// Compares values with a relative tolerance of 1e-6 × |x| when |x| exceeds 1, and an
        /// absolute tolerance of 1e-6 below that; for x = 500, values up to 5e-4 apart count as
        /// equal.
        /// </summary>
        private class Tolerance : IEqualityComparer<double>
        {
            public bool Equals(double x, double y) { return Math.Abs(x - y) < 1e-6 * Math.Max(1, Math.Abs(x)); }
            /// <summary>
            /// Every value hashes to 0, so all values fall into one bucket and Equals alone decides
            /// whether two values match.
            /// </summary>
            public int GetHashCode(double obj) { return 0; }
        }
    }
}
