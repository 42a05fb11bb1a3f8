/*
 * Drives the program's main window through its menu handlers and private methods by reflection,
 * while a polling timer answers or cancels modal dialogs so no call blocks. The constructor saves
 * and overrides the splash and quick-start settings, points the news URL file at a per-test
 * folder, snapshots the registered column calculations, and then builds the form; Dispose undoes
 * each of these. Reports are built in memory by NewReport, written to that folder through the
 * form's own SaveReport, and reopened by Start. Answering routes each modal dialog raised during
 * an action to a supplied answer and returns their descriptions, and any dialog outside it is
 * cancelled and recorded in unexpected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrinoTra.Controls;
using BrinoTra.Main;
using BrinoTra.Plugin.Types;
using BrinoTra.Types;
using BrinoTra.Types.Serialization;
using Xunit;
using static BrinoTra.Tests.FormDriver;

namespace BrinoTra.Tests
{
    /// <summary>The main window registers plug-in columns, reports and settings globally: run alone.</summary>
    [CollectionDefinition("MainForm", DisableParallelization = true)]
    public class MainFormCollection
    {
    }

    /// <summary>
    /// The program's main window as Program.Main builds it once the licence check has let it
    /// through (evaluation mode here), driven through its menu handlers.
    /// </summary>
    [Collection("MainForm")]
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// The window under test, built in the constructor and disposed in Dispose. Get, Call and
        /// Click all act on it.
        /// </summary>
        private readonly MainForm form;
        /// <summary>
        /// A unique folder per test instance for saved reports and feed files. Dispose deletes it
        /// recursively.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "brinotra-mainform-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The user's own values, kept so Dispose can write them back after this test forces both
        /// off.
        /// </summary>
        private readonly bool savedShowSplash, savedQuickStart;
        /// <summary>
        /// The calculations registered before MainForm adds its plug-in columns. Dispose removes
        /// only those added since.
        /// </summary>
        private readonly List<BrinoTra.Types.ColumnCalculations.BaseCalculation> calculationsBefore;
        /// <summary>
        /// Lives in the machine-wide app data folder rather than in the temp folder, so Dispose
        /// deletes it explicitly.
        /// </summary>
        private readonly string newsUrlFile = Path.Combine(GeneralHelpers.GetMachineWideAppDataDirectory(), "MELRIREXNewsUrl.txt");

        public MainFormTests()
        {
            // The folder must exist before the news URL and any report file points into it.
            Directory.CreateDirectory(folder);
            var config = UserConfiguration.GetSingleton();
            savedShowSplash = config.ShowSplash;
            savedQuickStart = config.QuickStartOnStartup;
            // Both are forced off for the test's life, and Start asserts that showing the form
            // raises no dialog.
            config.ShowSplash = false;
            config.QuickStartOnStartup = false;
            // The font tests compare against a scale of 1.0, so each test starts from it.
            config.FontScale = 1.0f;
            // the start-up news check reads a news file of this machine (absent: no news)
            File.WriteAllText(newsUrlFile, new Uri(Path.Combine(folder, "news.xml")).AbsoluteUri);
            // ToList copies the list, so later registrations do not change the snapshot.
            calculationsBefore = BrinoTra.Types.ColumnCalculations.CalculationManager.Calculations.ToList();
            // Built after the configuration changes above so that it reads the forced values.
            form = new MainForm();
            // A Windows Forms timer ticks through the message loop, so it also fires inside a
            // modal dialog's own loop and can close that dialog.
            dialogWatch.Tick += WatchDialogs;
            dialogWatch.Start();
        }

        /// <summary>Shows the window as Application.Run does; a report named on the command line opens.</summary>
        private void Start(string reportToOpen = null)
        {
            // Set before Show, because the form acts on it while it is being shown.
            form.ReportToOpen = reportToOpen;
            // DoEvents pumps the load and paint messages that Show queues. Any dialog raised
            // meanwhile is answered OK and recorded.
            List<string> dialogs = Answering(() => { form.Show(); Application.DoEvents(); }, DialogResult.OK);
            Assert.Empty(dialogs);
        }

        public void Dispose()
        {
            // the plug-in columns registered at start go again
            foreach (var added in BrinoTra.Types.ColumnCalculations.CalculationManager.Calculations.Except(calculationsBefore).ToList())
            {
                BrinoTra.Types.ColumnCalculations.CalculationManager.RemoveCalculation(added);
            }
            dialogWatch.Dispose();
            LoadedReports.UnloadAll();
            var config = UserConfiguration.GetSingleton();
            config.ShowSplash = savedShowSplash;
            config.QuickStartOnStartup = savedQuickStart;
            // Writes the restored values, so the forced settings do not outlast the test.
            config.Save();
            form.Dispose();
            File.Delete(newsUrlFile);
            Directory.Delete(folder, true);
        }

        private object Call(string method, params object[] args) => FormDriver.Call(form, method, args);

        private T Get<T>(string field) => Field<T>(form, field);

        private void Click(string menuField)
        {
            // PerformClick runs the Click handler synchronously. A dialog it opens blocks here
            // until the timer answers it.
            Get<ToolStripItem>(menuField).PerformClick();
        }

        /// <summary>
        /// While the action runs, every dialog that opens is handed to answer (which closes it);
        /// outside of it, dialogs are cancelled and recorded in unexpected, so no test hangs.
        /// </summary>
        private List<string> Answering(Action action, Action<Form> answer)
        {
            var seen = new List<string>();
            // Describe runs before the answer, so the text reflects the dialog as it opened.
            currentAnswer = f => { seen.Add(Describe(f)); answer(f); };
            try
            {
                action();
            }
            finally
            {
                // Cleared even when the action throws, so later dialogs count as unexpected
                // instead of reaching a stale answer.
                currentAnswer = null;
            }
            return seen;
        }

        /// <summary>
        /// Polls for open dialogs every 50 ms.
        /// </summary>
        private readonly Timer dialogWatch = new Timer { Interval = 50 };
        /// <summary>
        /// Tests that expect no prompt assert that this stays empty.
        /// </summary>
        private readonly List<string> unexpected = new List<string>();
        private Action<Form> currentAnswer;

        private void WatchDialogs(object sender, EventArgs e)
        {
            // Copied first, because answering a dialog can close it and change OpenForms during
            // the loop.
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
            {
                // Only modal, visible forms are treated as dialogs. Modeless windows such as the
                // news or health windows stay open.
                if (open.Modal && open.Visible)
                {
                    if (currentAnswer != null)
                    {
                        currentAnswer(open);
                    }
                    else
                    {
                        unexpected.Add(Describe(open));
                        // Setting DialogResult on a modal form ends its ShowDialog with that
                        // result.
                        open.DialogResult = DialogResult.Cancel;
                    }
                }
            }
        }

        private static string Describe(Form f)
        {
            // Gives the title, a colon, then each non-empty control text in tree order joined by "
            // | ". The print test relies on the "Print:" prefix.
            return f.Text + ": " + string.Join(" | ", AllControls(f).Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t)));
        }

        private List<string> Answering(Action action, DialogResult result)
        {
            return Answering(action, f => f.DialogResult = result);
        }

        /// <summary>A PV report at San Jose with a four-corner layout and nothing traced yet.</summary>
        private static MultiImageTraceReport NewReport(string title)
        {
            var location = new CityStateLocation("San Jose", "CA", "USA", 37.34, -121.89);
            return new MultiImageTraceReport
            {
                Title = title,
                // as the report editor sets it from the site location
                InvariantDeclination = Geomag70.GetDeclination(new DateTime(2026, 6, 1), location.Latitude, location.Longitude).ToInvariantString(),
                ReportDate = new DateTime(2026, 6, 1),
                Location = location,
                TemplateInfo = new TemplateInfo(TemplateIdentity.Latitude37_43, Hemisphere.Northern, Purpose.SolarIndustry),
                ReportType = new ReportType("PV"),
                SystemPictureLayout = new SystemPictureLayout
                {
                    KnownPictureLayout = KnownPictureLayout.Custom,
                    LayoutImage = new ImageInfo(new Bitmap(400, 300)),
                    LayoutDataPoints = Enumerable.Range(0, 4).Select(i => new LayoutDataPoint(GeneralHelpers.OriginF, new PointF(50 + 100 * i, 150), 300)).ToList()
                },
                AnalysisSettings = new AnalysisSettings(0.15, TiltMode.Fixed, new TiltAngle(WellKnownTiltUse.UseLatitude, 37.34), 180, 37.34, 180)
                {
                    WeatherDataSource = WeatherDataSource.EnergyPlusWeatherStation,
                    WeatherStation = WbanManager.DetermineClosestStation(location)
                },
            };
        }

        /// <summary>Saves the report the way File > Save does, to the given file.</summary>
        private string Save(MultiImageTraceReport report, string name)
        {
            string file = Path.Combine(folder, name);
            File.WriteAllText(file, string.Empty);
            // The form's own save dialog is preset to this folder and name, so the save lands in
            // the file returned below.
            var dialog = Get<SaveFileDialog>("dlgSaveReport");
            dialog.InitialDirectory = folder;
            dialog.FileName = name;
            // Loaded only so SaveReport has an open report to write. It is unloaded straight
            // after, so Start begins with nothing loaded.
            LoadedReports.AddReport(report, true);
            Assert.Equal(DialogResult.OK, Call("SaveReport", report, false, true));
            LoadedReports.UnloadAll();
            return file;
        }

        [Fact]
        public void StartsInEvaluationModeWithThePlugInsLoaded()
        {
            Start();
            var names = MELRIREXPluginProvider.Tools.Select(t => t.GetPluginName).ToList();
            Assert.Contains(names, n => n.Contains("PV"));
            Assert.Contains(names, n => n.Contains("Thermal"));
            Assert.Contains(names, n => n.Contains("CSI"));
            Assert.Contains(names, n => n.Contains("ZipCode"));
            Assert.False(ValidInstall.IsValidInstall());
            Assert.Contains("evaluation", form.Text.ToLowerInvariant());
            // Exactly one zoom choice is marked: fit page, fit width or a single zoom item.
            Assert.True(Get<ToolStripMenuItem>("mniFit").Checked || Get<ToolStripMenuItem>("mniWidth").Checked
                        || Get<ToolStripMenuItem[]>("_zoomItems").Count(i => i.Checked) == 1);
        }

        [Fact]
        public void SavedReportOpensWithItsPagesAndAThumbnailPerLayoutPoint()
        {
            string file = Save(NewReport("Roof east"), "roof.spr");
            Start(file);

            MultiImageTraceReport report = LoadedReports.CurrentReport;
            Assert.Equal("Roof east", report.Title);
            Assert.Equal(4, report.SystemPictureLayout.LayoutDataPoints.Count);
            var surface = Get<ReportSurface>("_reportSurface");
            Assert.True(surface.TotalPages >= 3, "pages: " + surface.TotalPages);
            // nothing is traced yet: each layout point shows the "click to add" thumbnail
            var thumbnails = Get<ListView>("lvReportManagerImages");
            // One thumbnail per layout point; NewReport makes four.
            Assert.Equal(4, thumbnails.Items.Count);
            // Opening a report does not mark it changed.
            Assert.False(report.IsDirty);
        }

        [Fact]
        public void SaveWritesTheReportBackToItsFile()
        {
            string file = Save(NewReport("Garage"), "garage.spr");
            // reopened from the folder the program used last, so Save needs no dialog
            UserConfiguration.GetSingleton().MainFormOpenReportFolder = folder;
            Start(file);
            LoadedReports.CurrentReport.Title = "Garage roof";
            LoadedReports.CurrentReport.IsDirty = true;
            // Refreshes the window from the edited report before saving.
            Call("UpdateUIFromReport");

            Click("mniSaveCurrentReport");

            // The save used the remembered folder and raised no dialog.
            Assert.Empty(unexpected);
            Assert.False(LoadedReports.CurrentReport.IsDirty);
            // Reading the file again shows the new title reached disk.
            Assert.Equal("Garage roof", MultiImageTraceReport.Open(file).Title);
        }

        [Fact]
        public void ClosingADirtyReportAsksAndNoDropsTheChanges()
        {
            Start(Save(NewReport("Barn"), "barn.spr"));
            LoadedReports.CurrentReport.IsDirty = true;

            // Answering No to the save prompt closes the report without writing it.
            List<string> asked = Answering(() => Click("mniCloseReport"), DialogResult.No);

            Assert.Single(asked);
            Assert.Null(LoadedReports.CurrentReport);
            // Closing also empties the thumbnail list.
            Assert.Equal(0, Get<ListView>("lvReportManagerImages").Items.Count);
        }

        /// <summary>Traces a blank dome photo at the first layout point through the trace wizard's pages.</summary>
        private static List<string> TraceFirstPoint(MultiImageTraceReport report, Func<Action, List<string>> answering)
        {
            var dialogs = new List<string>();
            using (var photo = new Bitmap(640, 480))
            using (var wizard = new BrinoTra.Main.TraceWizard.CreateTraceForm(report, photo, ImageSourceType.BrinoTraDomeUnit))
            {
                wizard.Show();
                var type = wizard.GetType();
                var panel = (PanelConfigurationControl)type.GetField("panelConfig", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wizard);
                // Selects the layout point that the trace will belong to.
                panel.SelectDataPoint(report.SystemPictureLayout.LayoutDataPoints[0].UniqueId);
                MethodInfo next = type.GetMethod("BtnNextClick", BindingFlags.Instance | BindingFlags.NonPublic);
                var tracer = (DiagramTracer)type.GetField("diagramTracer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wizard);
                // Bounded at eight Next clicks. The loop stops early once the wizard sets
                // DialogResult OK, and the assert below reports the page where it stopped.
                for (int page = 0; page < 8 && wizard.DialogResult != DialogResult.OK; page++)
                {
                    // On the tracer page, fewer than two points would leave the skyline
                    // incomplete, so two are added.
                    if (tracer.Visible && tracer.DataPointCount < 2)
                    {
                        // two skyline points inside the dome
                        foreach (int dx in new[] { -30, 30 })
                        {
                            foreach (string action in new[] { "Down", "Up" })
                            {
                                // The protected OnMouseDown and OnMouseUp are invoked by
                                // reflection to click 30 px either side of centre, 40 px above it.
                                // For a 400×300 tracer that is (170, 110) and (230, 110).
                                typeof(Control).GetMethod("OnMouse" + action, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tracer,
                                    new object[] { new MouseEventArgs(MouseButtons.Left, 1, tracer.Width / 2 + dx, tracer.Height / 2 - 40, 0) });
                            }
                        }
                    }
                    // Each Next goes through the caller's answering, so the wizard's prompts get
                    // the caller's rule.
                    dialogs.AddRange(answering(() => next.Invoke(wizard, new object[] { null, EventArgs.Empty })));
                }
                // On failure, the message names the current page and every dialog seen.
                Assert.True(wizard.DialogResult == DialogResult.OK, "page " + type.GetField("currentPage", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wizard) + ": " + string.Join(" / ", dialogs));
            }
            return dialogs;
        }

        [Fact]
        public void DeletingATraceAsksAndThenRemovesItsImage()
        {
            MultiImageTraceReport report = NewReport("Traced");
            LoadedReports.AddReport(report, true);
            TraceFirstPoint(report, a => Answering(a, DialogResult.Yes));
            Assert.Single(report.Images);
            // Unloaded because Save adds the report again before writing it.
            LoadedReports.UnloadAll();
            string file = Save(report, "traced.spr");
            Start(file);
            var thumbnails = Get<ListView>("lvReportManagerImages");
            Assert.Equal(4, thumbnails.Items.Count);
            // A traced point's thumbnail carries its ReportImage as Tag; untraced ones carry null,
            // as checked after the delete.
            Assert.IsType<ReportImage>(thumbnails.Items[0].Tag);

            var surface = Get<ReportSurface>("_reportSurface");
            int pagesBefore = surface.TotalPages;
            // Selecting the thumbnail picks which trace the delete acts on.
            thumbnails.Items[0].Selected = true;
            List<string> asked = Answering(() => Click("mniDeleteTrace"), DialogResult.Yes);

            Assert.Single(asked);
            Assert.Empty(LoadedReports.CurrentReport.Images);
            Assert.True(LoadedReports.CurrentReport.IsDirty);
            Assert.All(thumbnails.Items.Cast<ListViewItem>(), item => Assert.Null(item.Tag));
            // After the delete the surface returns to the first page.
            Assert.Equal(0, surface.CurrentPage);
            // the trace's one image page goes from the surface (and so from printing and JPEG export)
            Assert.Equal(pagesBefore - 1, surface.TotalPages);
        }

        [Fact]
        public void ExitWithAnUnsavedReportCanBeCancelled()
        {
            Start(Save(NewReport("Shed"), "shed.spr"));
            LoadedReports.CurrentReport.IsDirty = true;
            // A user close that is not yet cancelled. The handler's answer shows up in Cancel.
            var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);

            // Cancelling the save prompt keeps the window open and the report loaded.
            Answering(() => Call("MainForm_FormClosing", form, closing), DialogResult.Cancel);

            Assert.True(closing.Cancel);
            Assert.NotNull(LoadedReports.CurrentReport);
        }

        [Fact]
        public void ZoomMenuSetsTheSurfaceZoomAndRemembersIt()
        {
            Start(Save(NewReport("Zoom"), "zoom.spr"));

            Click("mni50");

            Assert.True(Get<ToolStripMenuItem>("mni50").Checked);
            Assert.Equal(1, Get<ToolStripMenuItem[]>("_zoomItems").Count(i => i.Checked));
            Assert.Equal(50f, Get<ReportSurface>("_reportSurface").ZoomPercent);
            // The settings class is internal to the program, so it is reached by reflection.
            var settings = typeof(MainForm).Assembly.GetType("BrinoTra.Main.Properties.Settings");
            object defaults = settings.GetProperty("Default").GetValue(null);
            Assert.Equal(50, settings.GetProperty("MenuZoomValue").GetValue(defaults));
            // a fresh load of the saved settings, as at the next start, reads the zoom back
            settings.GetMethod("Reload").Invoke(defaults, null);
            Assert.Equal(50, settings.GetProperty("MenuZoomValue").GetValue(defaults));
        }

        [Fact]
        public void GermanUiCultureShowsTheMenusInGerman()
        {
            var saved = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // A form built under this culture loads German resources. It is only constructed,
            // never shown.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                using (var german = new MainForm())
                {
                    Assert.Equal("&Datei", Field<ToolStripMenuItem>(german, "mniFile").Text);
                    Assert.Equal("&Neuer Bericht...", Field<ToolStripMenuItem>(german, "mniNewReport").Text);
                    Assert.Equal("Ganze Seite", Field<ToolStripMenuItem>(german, "mniFit").Text);
                }
            }
            finally
            {
                // Restored in finally, so later tests keep their culture even when an assert
                // fails.
                System.Threading.Thread.CurrentThread.CurrentUICulture = saved;
            }
        }

        [Fact]
        public void BiggerScreenFontScalesTheWindowFont()
        {
            Start();
            float before = form.Font.SizeInPoints;
            Click("biggerToolStripMenuItem");
            // Compared to one decimal place. For example, an 8.25 pt font should become 10.3125
            // pt.
            Assert.Equal(before * 1.25f, form.Font.SizeInPoints, 1);
            Click("defaultToolStripMenuItem");
            Assert.Equal(1.0f, WinFormScaleFont.FontScale);
        }

        [Fact]
        public void PageButtonsMoveBetweenTitleAndSummaryPages()
        {
            Start(Save(NewReport("Pages"), "pages.spr"));
            var surface = Get<ReportSurface>("_reportSurface");

            // The handlers are called directly with a null sender.
            Call("btnSummaryPage_Click", null, EventArgs.Empty);
            // The summary is the last page of the surface.
            Assert.Equal(surface.TotalPages - 1, surface.CurrentPage);
            Assert.Equal("Summary Results", surface.GetPageTitle(surface.CurrentPage));
            Call("btnTitlePage_Click", null, EventArgs.Empty);
            Assert.Equal(0, surface.CurrentPage);
        }

        [Fact]
        public void ThermalReportDroppedOverAnotherShowsBothPlugInPageButtonsAndEachOpensItsPage()
        {
            MultiImageTraceReport thermal = NewReport("Water heater");
            thermal.ReportType = new ReportType("Thermal");
            // Both files are saved before Start; Save loads and unloads each in turn.
            string[] files = { Save(NewReport("Roof"), "roof.spr"), Save(thermal, "water.spr") };
            Start();
            // the Thermal report is dropped on the window after a PV one: closing that one first
            // folds the report manager away
            foreach (string file in files)
            {
                // FileNameW is the data format of a file drop that carries an array of paths.
                var drop = new DataObject("FileNameW", new[] { file });
                Answering(() => Call("MainForm_DragDrop", form, new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy)), DialogResult.No);
            }
            // Lets layout and painting finish before the buttons are captured from the screen.
            Application.DoEvents();

            var surface = Get<ReportSurface>("_reportSurface");
            // Sorted by Top, so each index matches the order of the expected titles.
            var buttons = Get<Panel>("panPluginPageButtons").Controls.Cast<Button>().OrderBy(b => b.Top).ToList();
            Assert.Equal(new[] { "Thermal Inputs", "Thermal Savings" }, buttons.Select(b => b.Text));
            var titles = new[] { "Thermal Data Input Assumptions", "Thermal Energy Cost Savings" };
            for (int i = 0; i < buttons.Count; i++)
            {
                // on the screen: a button whose window is not mapped leaves one flat colour
                Rectangle area = buttons[i].RectangleToScreen(buttons[i].ClientRectangle);
                using (var shot = new Bitmap(area.Width, area.Height))
                {
                    using (Graphics g = Graphics.FromImage(shot))
                    {
                        g.CopyFromScreen(area.Location, Point.Empty, area.Size);
                    }
                    var colours = new HashSet<Color>();
                    for (int x = 0; x < shot.Width; x++)
                    {
                        // Only the row at half height is sampled. A painted button shows more than
                        // one colour along it.
                        colours.Add(shot.GetPixel(x, shot.Height / 2));
                    }
                    Assert.True(colours.Count > 1, buttons[i].Text + " is a blank slot");
                }
                // Clicked after the capture, so the page shown is the one this button opens.
                buttons[i].PerformClick();
                Assert.Equal(titles[i], surface.GetPageTitle(surface.CurrentPage));
            }
        }

        [Fact]
        public void ReportHealthListsWhatAnIncompleteReportLacks()
        {
            // An empty title leaves the report incomplete.
            Start(Save(NewReport(string.Empty), "untitled.spr"));

            Click("mniReportHealth");

            // The health window is kept in a field of the form, so it is read after the click.
            var health = Get<ReportHealth>("_reportHealthForm");
            Assert.NotNull(health);
            Assert.Contains(health.Entries, e => e is BrinoTra.Types.ReportHealth.MissingReportTitleHealthEntry);
            // traced points are missing too: the worst entries come first
            Assert.Equal(health.Entries.Max(e => e.HealthEntryType), health.Entries[0].HealthEntryType);
            health.Close();
        }

        [Fact]
        public void PrintAsksForThePagesToPrint()
        {
            Start(Save(NewReport("Print"), "print.spr"));
            int pages = Get<ReportSurface>("_reportSurface").TotalPages;

            List<string> dialogs = Answering(() => Click("mniPrintReport"), f =>
            {
                // The page chooser unchecks item 0 and confirms. Any other dialog is cancelled.
                var chooser = f as ItemChooser;
                if (chooser != null)
                {
                    chooser.SetChecked(0, false);
                    chooser.DialogResult = DialogResult.OK;
                }
                else
                {
                    f.DialogResult = DialogResult.Cancel;   // the printer dialog
                }
            });

            // The chooser is the first dialog and its title is "Print".
            Assert.StartsWith("Print:", dialogs[0]);
            // Every page but page 0 remains. For example, 5 pages give 1, 2, 3 and 4.
            Assert.Equal(Enumerable.Range(1, pages - 1), Get<List<int>>("_pagesToPrint"));
        }

        [Fact]
        public void CopyReportDataIsRefusedInEvaluationMode()
        {
            Start(Save(NewReport("Copy"), "copy.spr"));
            // Seeded, so unchanged text shows nothing was copied.
            Clipboard.SetText("before");

            List<string> dialogs = Answering(() => Click("mniCopyReportData"), DialogResult.OK);

            // The single dialog is the refusal.
            Assert.Single(dialogs);
            Assert.Equal("before", Clipboard.GetText());
        }

        [Fact]
        public void UpdateCheckOffersANewerVersionFromTheFeed()
        {
            File.WriteAllText(Path.Combine(folder, "update.xml"), "<UpdateInfo><version>99.0.0.0</version><date>2026-12-01</date><comments>Fixes</comments><url></url></UpdateInfo>");
            var settings = typeof(MainForm).Assembly.GetType("BrinoTra.Main.Properties.Settings");
            // Cast to ApplicationSettingsBase to use its string indexer.
            var defaults = (System.Configuration.ApplicationSettingsBase)settings.GetProperty("Default").GetValue(null);
            // Kept so the finally block can put the original URL back.
            object feedUrl = defaults["UpdateFeedUrl"];
            using (var feed = new StandIn("UpdateFeed/feed_service.py", "\"" + folder + "\""))
            {
                defaults["UpdateFeedUrl"] = feed.Url("update.xml");
                try
                {
                    bool shown = false;
                    // The explicit array passes one null argument. A bare null would become a null
                    // params array instead.
                    List<string> dialogs = Answering(() => shown = (bool)Call("CheckForUpdates", new object[] { null }), DialogResult.No);

                    Assert.True(shown);
                    // Exactly one offer is shown, and it is declined with No.
                    Assert.StartsWith("Update Available", Assert.Single(dialogs));
                    // The version found is recorded even though the offer was declined.
                    Assert.Equal(new Version(99, 0, 0, 0), UpdateChecker.GetLatestVersionChecked());
                }
                finally
                {
                    defaults["UpdateFeedUrl"] = feedUrl;
                    // Removes the record that the check leaves in the machine-wide folder.
                    File.Delete(Path.Combine(GeneralHelpers.GetMachineWideAppDataDirectory(), "LastUpdateCheck.txt"));
                }
            }
        }

        [Fact]
        public void NewsCheckShowsNewerNewsAndRecordsItsDate()
        {
            File.WriteAllText(Path.Combine(folder, "news.xml"), "<NewsList><News DateTime=\"2026-12-10T09:30:00\">Site survey webinar</News></NewsList>");
            string lastNews = Path.Combine(GeneralHelpers.GetMachineWideAppDataDirectory(), "LastNews.txt");
            using (var feed = new StandIn("UpdateFeed/feed_service.py", "\"" + folder + "\""))
            {
                // Replaces the constructor's file URI with the feed's address. Dispose still
                // deletes the file.
                File.WriteAllText(newsUrlFile, feed.Url("news.xml"));
                try
                {
                    Click("checkForNewsToolStripMenuItem");

                    // News opens in a NewsDisplayer window that the dialog watch does not close.
                    Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is NewsDisplayer);
                    // The recorded read date is the news item's own timestamp.
                    Assert.Equal(new DateTime(2026, 12, 10, 9, 30, 0), NewsChecker.GetReadDate());
                }
                finally
                {
                    // Copied first, because closing a window changes OpenForms.
                    foreach (Form news in Application.OpenForms.OfType<NewsDisplayer>().ToList()) news.Close();
                    File.Delete(lastNews);
                }
            }
        }

        [Fact]
        public void DiagnosticsAndPlugInManagerListTheLoadedPlugIns()
        {
            Start();
            List<string> dialogs = Answering(() => Click("diagnosticsToolStripMenuItem"), DialogResult.OK);
            Assert.Contains("Plug-in: ", dialogs.Single());

            dialogs = Answering(() => Click("pluginsToolStripMenuItem"), DialogResult.Cancel);
            // The plug-in manager lists the first loaded plug-in by name.
            Assert.Contains(MELRIREXPluginProvider.Tools[0].GetPluginName, dialogs.Single());
        }

        [Fact]
        public void AboutShowsTheLicenceAgreementAndVersion()
        {
            Start();
            List<string> dialogs = Answering(() => Click("aboutToolStripMenuItem"), DialogResult.OK);

            Assert.Contains("End User Licence Agreement", dialogs.Single());
            // The version comes from the program assembly's metadata.
            Assert.Contains(typeof(MainForm).Assembly.GetName().Version.ToString(), dialogs.Single());
        }

        [Fact]
        public void HelpAndManualAreShippedBesideTheProgram()
        {
            // Needs no window; it checks only the files shipped beside the program.
            Assert.True(File.Exists(GeneralHelpers.HelpFile));
            string help = Path.GetDirectoryName(GeneralHelpers.HelpFile);
            Assert.True(File.Exists(Path.Combine(help, "The_Main_Form.html")));
            Assert.True(File.Exists(Path.Combine(help, "Manual.html")));
        }

        [Fact]
        public void ResetUserConfigurationRestoresTheDefaultsAfterConfirming()
        {
            Start();
            // Changes a column limit and the font scale, so the reset has something to undo.
            UserConfiguration.GetSingleton().MaxReportColumnsPerPage = 3;
            Click("biggerToolStripMenuItem");

            // The confirmation is answered OK.
            List<string> asked = Answering(() => Click("resetUserConfigurationToolStripMenuItem"), DialogResult.OK);

            Assert.Single(asked);
            Assert.NotEqual(3, UserConfiguration.GetSingleton().MaxReportColumnsPerPage);
            Assert.Equal(1.0f, WinFormScaleFont.FontScale);
            Assert.True(Get<ToolStripMenuItem>("defaultToolStripMenuItem").Checked);
        }

        [Fact]
        public void QuickStartRemembersNotToShowAtStart()
        {
            Start();
            UserConfiguration.GetSingleton().QuickStartOnStartup = true;

            Answering(() => Click("mniQuickStart"), f =>
            {
                // The quick-start window's only checkbox is cleared before cancelling, and the
                // setting is still kept.
                AllControls(f).OfType<CheckBox>().Single().Checked = false;
                f.DialogResult = DialogResult.Cancel;
            });

            Assert.False(UserConfiguration.GetSingleton().QuickStartOnStartup);
        }
    }
}
