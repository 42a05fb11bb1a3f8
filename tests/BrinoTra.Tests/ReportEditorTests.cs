/*
 * Drives the real main window's New Report and Edit Report commands. A WinForms timer polls every
 * 50 ms for modal dialogs while the command runs, and the report editor is handed to each test's
 * drive delegate through the message loop. Other dialogs are logged and answered automatically.
 * The constructor snapshots the user configuration file and the registered column calculations,
 * and Dispose puts both back, so tests in the shared "MainForm" collection start from the same
 * state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrinoTra.Main;
using BrinoTra.Plugin.Types;
using BrinoTra.Types;
using BrinoTra.Types.Serialization;
using Xunit;
using static BrinoTra.Tests.FormDriver;

namespace BrinoTra.Tests
{
    /// <summary>
    /// File > New and Edit report settings through the main window as the program builds it; the
    /// report editor is driven as a user does: controls set, Next pressed page by page.
    /// </summary>
    [Collection("MainForm")]
    public class ReportEditorTests : IDisposable
    {
        private readonly MainForm form;
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so it keeps firing inside the modal loops
        /// that NewReport and the editor run.
        /// </summary>
        private readonly Timer dialogWatch = new Timer { Interval = 50 };
        /// <summary>
        /// Text of every auto-answered dialog and any exception from drive, used in assertion
        /// messages and checks.
        /// </summary>
        private readonly List<string> dialogs = new List<string>();
        private readonly List<BrinoTra.Types.ColumnCalculations.BaseCalculation> calculationsBefore;
        private readonly string savedConfig;
        /// <summary>
        /// Set by each test before it opens the editor, and called once per test instance.
        /// </summary>
        private Action<ReportEditor> drive;
        private bool driving;

        public ReportEditorTests()
        {
            var config = UserConfiguration.GetSingleton();
            // Splash and quick-start are turned off and saved first, so the snapshot taken next
            // already has them off and MainForm opens no extra window.
            config.ShowSplash = false;
            config.QuickStartOnStartup = false;
            config.Save();
            savedConfig = File.ReadAllText(UserConfiguration.GetConfigFileName());
            calculationsBefore = BrinoTra.Types.ColumnCalculations.CalculationManager.Calculations.ToList();
            form = new MainForm();
            dialogWatch.Tick += WatchDialogs;
            dialogWatch.Start();
            form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            // Calculations registered while the test ran are removed; the ToList lets removal
            // happen without enumerating the live collection.
            foreach (var added in BrinoTra.Types.ColumnCalculations.CalculationManager.Calculations.Except(calculationsBefore).ToList())
            {
                BrinoTra.Types.ColumnCalculations.CalculationManager.RemoveCalculation(added);
            }
            dialogWatch.Dispose();
            LoadedReports.UnloadAll();
            form.Dispose();
            // the editor saves the site, layout and report type it was given as the user's defaults
            File.WriteAllText(UserConfiguration.GetConfigFileName(), savedConfig);
            // Clearing the static singleton field means the next test does not reuse this
            // instance's in-memory settings over the restored file.
            typeof(UserConfiguration).GetField("_singleton", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        /// <summary>
        /// The editor is handed to drive (once); the weather station list picks its second station;
        /// any other dialog is recorded and cancelled.
        /// </summary>
        private void WatchDialogs(object sender, EventArgs e)
        {
            // ToList copies the open forms because setting DialogResult closes them, which changes
            // Application.OpenForms during the loop.
            foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
            {
                var editor = open as ReportEditor;
                if (editor != null)
                {
                    if (!driving)
                    {
                        // driven from the message loop, not this tick, so the dialogs it opens are answered
                        driving = true;
                        // BeginInvoke queues drive on the message loop, so the dialogs it raises
                        // are answered by later ticks instead of blocking this one. Afterwards, if
                        // drive left no result, Cancel closes the editor so the test's command
                        // returns.
                        editor.BeginInvoke(() =>
                        {
                            try
                            {
                                drive(editor);
                            }
                            catch (Exception ex)
                            {
                                dialogs.Add(ex.ToString());
                            }
                            if (editor.DialogResult == DialogResult.None)
                            {
                                editor.DialogResult = DialogResult.Cancel;
                            }
                        });
                    }
                    // An editor already being driven is left alone on later ticks.
                    continue;
                }
                var stations = AllControls(open).OfType<ListView>().FirstOrDefault();
                dialogs.Add(open.Text + ": " + string.Join(" | ", AllControls(open).Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t))));
                // A dialog with a list of more than one item is taken to be the station chooser:
                // the second entry is picked and confirmed, which the new-report test expects as
                // the overridden station.
                if (stations != null && stations.Items.Count > 1)
                {
                    stations.Items[1].Selected = true;
                    open.DialogResult = DialogResult.OK;
                }
                else
                {
                    open.DialogResult = DialogResult.Cancel;
                }
            }
        }

        private static string PageTitle(ReportEditor editor)
        {
            // The page caption label tells which editor page is current.
            return Field<Label>(editor, "lblCurrentPage").Text;
        }

        /// <summary>Picks the ZIP code plug-in as the location finder and types the code into its panel.</summary>
        private static void EnterZipCode(ReportEditor editor, string zip)
        {
            var finder = Field<ComboBox>(editor, "cmbLocationFinder");
            // The finder is chosen by item text containing "Zip" or "ZIP"; with no such item,
            // SelectedIndex becomes −1.
            finder.SelectedIndex = finder.Items.Cast<string>().ToList().FindIndex(i => i.Contains("Zip") || i.Contains("ZIP"));
            var panel = Field<Panel>(editor, "panLocation");
            // The first visible text box in the location panel receives the code; if none is
            // visible, First throws, and the watcher records the exception.
            AllControls(panel).OfType<TextBox>().First(t => t.Visible).Text = zip;
        }

        private static void Next(ReportEditor editor)
        {
            Field<Button>(editor, "btnNext").PerformClick();
            // DoEvents lets the page change and any dialog it opens be processed before the next
            // step reads the page.
            Application.DoEvents();
        }

        [Fact]
        public void NewReportFromTheEditorPagesHoldsTheSiteStationAndLayoutPoints()
        {
            var pages = new List<string>();
            drive = editor =>
            {
                Field<TextBox>(editor, "txtReportName").Text = "Capitol roof";
                Field<ComboBox>(editor, "cmbReportType").SelectedItem = "PV";
                EnterZipCode(editor, "95814");
                Field<CheckBox>(editor, "cbOverrideWeatherStation").Checked = true;
                // At most 12 Next presses, stopping early once the editor closes with a result.
                // This bounds the loop if a page never advances.
                for (int i = 0; i < 12 && editor.DialogResult == DialogResult.None; i++)
                {
                    pages.Add(PageTitle(editor));
                    if (PageTitle(editor).Contains("Array"))
                    {
                        // The four-corner layout gives four layout points, checked below.
                        Field<RadioButton>(editor, "radFourCorners").PerformClick();
                    }
                    Next(editor);
                }
            };

            form.NewReport();

            MultiImageTraceReport report = LoadedReports.CurrentReport;
            // On failure the message lists the pages visited and every dialog seen.
            Assert.True(report != null, string.Join(" / ", pages.Concat(dialogs)));
            Assert.Equal("Capitol roof", report.Title);
            Assert.Equal("95814", ((CodedLocation)report.Location).Code);
            Assert.Equal(38.58, report.Location.Latitude, 2);
            DeclinationData declination;
            Assert.True(DeclinationData.TryParse(report.InvariantDeclination, out declination));
            // Declination is compared with the magnetic model for the site at today's date, within
            // one degree.
            Assert.Equal(Geomag70.GetDeclination(DateTime.Now, 38.5816, -121.4944).InDegrees(), declination.InDegrees(), 1);
            // Stations are sorted by distance from the report site, so index 1 is the second
            // nearest, matching the list entry the watcher selects.
            var stations = WbanManager.GetAllWeatherStations().OrderBy(s => s.MilesFrom(report.Location)).ToList();
            Assert.True(report.AnalysisSettings.WeatherStationOverridden);
            Assert.Equal(stations[1].ToString(), report.AnalysisSettings.WeatherStation.ToString());
            Assert.Equal(KnownPictureLayout.FourCorner, report.SystemPictureLayout.KnownPictureLayout);
            Assert.Equal(4, report.SystemPictureLayout.LayoutDataPoints.Count);
            Assert.Contains("Windowed Access", pages);
            Assert.Contains("Inverters and Panels", pages);   // the PV plug-in's page
            Assert.Contains(dialogs, d => d.StartsWith("Create Trace"));   // then a trace per layout point
        }

        [Fact]
        public void AnInvalidZipCodeShowsTheEditorsErrorAndKeepsThePage()
        {
            string page = null;
            drive = editor =>
            {
                EnterZipCode(editor, "00000");
                Next(editor);
                // Read after Next, so it shows the editor stayed on the first page.
                page = PageTitle(editor);
            };

            form.NewReport();

            Assert.Equal("General", page);
            Assert.Contains(dialogs, d => d.StartsWith("Invalid Location Code"));
            Assert.Null(LoadedReports.CurrentReport);
        }

        [Fact]
        public void EditReportSettingsThenCancelKeepsTheOriginal()
        {
            MultiImageTraceReport original = ReportFixtures.OneTracedImageReport();
            LoadedReports.AddReport(original, true);
            string editedTitle = null;
            drive = editor =>
            {
                Field<TextBox>(editor, "txtReportName").Text = "Changed";
                Next(editor);
                // The check relies on the second page being where the editor copies the name into
                // its working report.
                Next(editor);   // the analysis settings page copies the title into the edited copy
                editedTitle = editor.Report.Title;
                Field<Button>(editor, "btnCancel").PerformClick();
            };

            // The menu handler is private, so it is invoked by reflection with a null sender.
            typeof(MainForm).GetMethod("editCurrentReportToolStripMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { null, EventArgs.Empty });

            Assert.Equal("Changed", editedTitle);
            // After Cancel the loaded report is the same instance, with its title and single image
            // unchanged.
            Assert.Same(original, LoadedReports.CurrentReport);
            Assert.Equal("Fixture site", original.Title);
            Assert.Single(original.Images);
        }

        [Fact]
        public void ZipCodeModeShowsNoLatitudeLongitudeBoxOverTheTitle()
        {
            // as a report made with a ZIP code leaves the user's defaults
            UserConfiguration.GetSingleton().LocationInputType = "ZipCode";
            List<string> shown = null;
            drive = editor =>
            {
                // Names of visible controls are captured before cancelling, so only the initial
                // page state is checked.
                shown = AllControls(editor).Where(c => c.Visible).Select(c => c.Name).ToList();
                Field<Button>(editor, "btnCancel").PerformClick();
            };

            form.NewReport();

            Assert.Contains("panZipCode", shown);
            Assert.DoesNotContain("panLatLong", shown);
        }

        [Fact]
        public void DeclinationMatchesThePublishedWorldMagneticModelTestValue()
        {
            // WMM2025 test value: 2027.5, sea level, 13 S 59 W: declination -17.49 degrees.
            double declination = Geomag70.GetDeclination(new DateTime(2027, 7, 2), -13, -59).InDegrees();
            // One decimal of tolerance on the model's declination in degrees.
            Assert.Equal(-17.49, declination, 1);

            // A westerly declination under one degree keeps its sign in the text the report stores.
            DeclinationData stored;
            // A −0.5 degree value must round-trip through the stored invariant text with its sign,
            // to within 1e-6.
            Assert.True(DeclinationData.TryParse(new DeclinationData(-0.5).ToInvariantString(), out stored));
            Assert.Equal(-0.5, stored.InDegrees(), 6);
        }
    }
}
