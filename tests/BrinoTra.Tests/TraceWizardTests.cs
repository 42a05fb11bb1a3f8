/*
 * Drives the real main window through creating and editing a trace with its wizard, then checks
 * the obstruction and monthly solar access the report derives. The constructor saves the
 * configuration values it changes, writes a news-URL file, shows the form and makes the fixture
 * report current; Dispose undoes each of these and removes any calculations the test registered. A
 * 50 ms timer polls for modal dialogs. Other dialogs are recorded and answered Yes, while the
 * wizard is advanced one page per tick through the wizardStep a test sets before calling
 * CreateTrace or EditTrace. TraceBand builds such steps by clicking points, placed by ScreenPoint,
 * on the tracer page.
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
using BrinoTra.Main.TraceWizard;
using BrinoTra.Types;
using BrinoTra.Types.ColumnCalculations;
using BrinoTra.Types.ImageProcessing;
using BrinoTra.Types.Serialization;
using Xunit;
using static BrinoTra.Tests.FormDriver;

namespace BrinoTra.Tests
{
    /// <summary>
    /// Jobs 22 and 23: the main window (evaluation mode) adds a trace to the free layout point of a
    /// report through the trace wizard's pages, and edits it, each time reanalysing the report.
    /// </summary>
    [Collection("MainForm")]
    public class TraceWizardTests : IDisposable
    {
        /// <summary>
        /// Reflection flags for non-public instance members such as BtnNextClick and Control's
        /// OnMouseDown.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
        private readonly MainForm form;
        private readonly MultiImageTraceReport report = ReportFixtures.TracedReport();
        private readonly Timer dialogWatch = new Timer { Interval = 50 };
        private readonly List<string> messages = new List<string>();
        private readonly string newsUrlFile = Path.Combine(GeneralHelpers.GetMachineWideAppDataDirectory(), "MELRIREXNewsUrl.txt");
        /// <summary>
        /// Snapshot of the global calculation list, so Dispose removes only the calculations added
        /// during a test.
        /// </summary>
        private readonly List<BaseCalculation> calculationsBefore = CalculationManager.Calculations.ToList();
        /// <summary>
        /// The constructor changes these on the shared configuration singleton, and Dispose
        /// restores and saves them.
        /// </summary>
        private readonly bool savedDeciduous, savedRectilinear, savedSplash, savedQuickStart;
        /// <summary>
        /// Set by each test before a wizard opens; it is called once per page and returns false to
        /// cancel the wizard.
        /// </summary>
        private Func<CreateTraceForm, bool> wizardStep;
        /// <summary>
        /// True while a queued step has not yet finished, so later ticks do not queue a second step
        /// for the same page.
        /// </summary>
        private bool stepping;
        /// <summary>
        /// Counts across the whole test, including every wizard it opens; once past 30, the next
        /// wizard page is cancelled.
        /// </summary>
        private int steps;

        public TraceWizardTests()
        {
            UserConfiguration config = UserConfiguration.GetSingleton();
            savedDeciduous = config.EnableDeciduousShadingForPV;
            savedRectilinear = config.UseRectilinear;
            savedSplash = config.ShowSplash;
            savedQuickStart = config.QuickStartOnStartup;
            // every page: the Deciduous and Distance pages are shown when these are on
            config.EnableDeciduousShadingForPV = true;
            config.UseRectilinear = true;
            config.ShowSplash = false;
            config.QuickStartOnStartup = false;
            config.FontScale = 1.0f;
            // Gives the news-URL file a file URI under the temp folder; Dispose deletes the file
            // again.
            File.WriteAllText(newsUrlFile, new Uri(Path.Combine(Path.GetTempPath(), "no-news.xml")).AbsoluteUri);
            form = new MainForm();
            // The watcher starts before Show, so dialogs raised while the form loads are answered
            // too; as a WinForms timer it ticks on the UI thread.
            dialogWatch.Tick += WatchDialogs;
            dialogWatch.Start();
            form.Show();
            // Pumps pending messages so the shown form finishes loading before the report is
            // added.
            Application.DoEvents();
            LoadedReports.AddReport(report, true);
            // The CreateTrace and EditTrace calls in the tests act on the report made current
            // here, and the assertions read that same report.
            Call("SetCurrentReport", report, false, true);
        }

        public void Dispose()
        {
            dialogWatch.Dispose();
            // ToList copies the difference first, so the removals do not change the collection
            // while it is being enumerated.
            foreach (var added in CalculationManager.Calculations.Except(calculationsBefore).ToList())
            {
                CalculationManager.RemoveCalculation(added);
            }
            LoadedReports.UnloadAll();
            form.Dispose();
            UserConfiguration config = UserConfiguration.GetSingleton();
            config.EnableDeciduousShadingForPV = savedDeciduous;
            config.UseRectilinear = savedRectilinear;
            config.ShowSplash = savedSplash;
            config.QuickStartOnStartup = savedQuickStart;
            // Saves after restoring, so the stored configuration ends with the saved values rather
            // than the test's.
            config.Save();
            File.Delete(newsUrlFile);
        }

        private object Call(string method, params object[] args) => FormDriver.Call(form, method, args);

        /// <summary>
        /// The wizard is driven one step at a time from the message loop (so that the reminders it
        /// raises are answered Yes here); a step returns false when the wizard is to be cancelled.
        /// </summary>
        private void WatchDialogs(object sender, EventArgs e)
        {
            // ToList takes a snapshot, because answering a dialog closes it and changes OpenForms
            // during the loop; only visible modal forms are handled.
            foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
            {
                var wizard = open as CreateTraceForm;
                if (wizard == null)
                {
                    messages.Add(open.Text);
                    // Setting DialogResult on a modal form closes it; its title is kept for the
                    // message count asserted later.
                    open.DialogResult = DialogResult.Yes;
                }
                else if (!stepping && wizard.DialogResult == DialogResult.None)
                {
                    stepping = true;
                    // Queues the step instead of running it inside the tick. A reminder that the
                    // step opens is then answered by later ticks while the step is still running,
                    // and stepping stays true until the step returns.
                    wizard.BeginInvoke(() =>
                    {
                        try
                        {
                            // a wizard that does not finish within its pages fails the test instead of hanging it
                            if (++steps <= 30 && wizardStep(wizard))
                            {
                                // Calls the wizard's Next handler directly, with a null sender, to
                                // move to the following page or finish.
                                typeof(CreateTraceForm).GetMethod("BtnNextClick", Private).Invoke(wizard, new object[] { null, EventArgs.Empty });
                            }
                            else
                            {
                                // Cancelling makes the wizard's call return Cancel, so AddTrace's
                                // OK assertion fails rather than the test hanging.
                                wizard.DialogResult = DialogResult.Cancel;
                            }
                        }
                        finally
                        {
                            // Reset in finally, so a step that throws still lets later ticks drive
                            // the wizard.
                            stepping = false;
                        }
                    });
                }
            }
        }

        /// <summary>On the Tracer page, the outline of an obstruction band up to the given elevation is clicked across the south.</summary>
        private static Func<CreateTraceForm, bool> TraceBand(double elevation, bool finish = true)
        {
            // Each returned step captures its own flag, so the band is clicked only on its first
            // visit to the Tracer page.
            bool traced = false;
            return wizard =>
            {
                // The current page type comes from the wizard's private page list, indexed by its
                // current page number.
                var page = Field<List<PageData>>(wizard, "pageDataList")[Field<int>(wizard, "currentPage")].CreateTracePage;
                var tracer = Field<DiagramTracer>(wizard, "diagramTracer");
                if (page == CreateTracePage.Tracer && !traced)
                {
                    traced = true;
                    // Starts from no points, so the clicked band is the whole outline.
                    tracer.ClearDataPoints();
                    var bounds = new RectangleF(PointF.Empty, tracer.ClientSize);
                    // Seven clicks from azimuth -60 to 60 in steps of 20, all at one elevation,
                    // give a flat band centred on azimuth 0.
                    for (int azimuth = -60; azimuth <= 60; azimuth += 20)
                    {
                        PointF point = ScreenPoint(tracer, bounds, azimuth, elevation);
                        foreach (string action in new[] { "Down", "Up" })
                        {
                            // Each point gets a left-button down and then an up through the
                            // control's protected mouse handlers, with coordinates rounded to
                            // whole pixels.
                            typeof(Control).GetMethod("OnMouse" + action, Private).Invoke(tracer,
                                new object[] { new MouseEventArgs(MouseButtons.Left, 1, (int)Math.Round(point.X), (int)Math.Round(point.Y), 0) });
                        }
                    }
                    // With finish false the step returns false here, so the wizard is cancelled on
                    // the Tracer page right after the clicks.
                    return finish;
                }
                // Every other page, and the Tracer page on a later visit, just moves on with Next.
                return true;
            };
        }

        /// <summary>Where the tracer shows a sky direction: the rectilinear image's grid point, scaled and clipped as shown.</summary>
        private static PointF ScreenPoint(DiagramTracer tracer, RectangleF bounds, double azimuth, double elevation)
        {
            // The mapping below only holds for the rectilinear image type, so the test fails here
            // for any other type.
            Assert.Equal(ImageType.Rectilinear, tracer.ImageType);
            PointF grid = Rectilinear.Point(azimuth, elevation);
            RectangleF clip = tracer.ClippingRectangle;
            float scale = tracer.GetScaleFactor(bounds);
            // Scales the grid point to image pixels, subtracts the clip offset and divides by the
            // display scale. For example, grid X 100 on a grid 200 wide, with an image 800 wide,
            // clip X 50 and scale 2, gives (100 * 800 / 200 - 50) / 2 = 175.
            return new PointF((grid.X * tracer.Image.Width / Rectilinear.Width - clip.X) / scale,
                              (grid.Y * tracer.Image.Height / Rectilinear.Height - clip.Y) / scale);
        }

        private static double[] SolarAccess(MultiImageTraceReport report)
        {
            // Each month's actual-to-unshaded fraction from the aggregate column of
            // ActualVsUnshadedPercentageCalculation; Single fails unless that column appears
            // exactly once.
            Guid id = CalculationManager.GetCalculation<ActualVsUnshadedPercentageCalculation>().Id;
            return report.AggregateColumnData.Single(c => c.ColumnId == id).Data
                .Cast<ColumnSingleMonthDataFraction>().Select(c => c.Numerator / c.Denominator).ToArray();
        }

        private static float SouthObstruction(MultiImageTraceReport report)
        {
            // The obstruction altitude of the aggregate azimuth entry at 0, which is the centre of
            // the traced band.
            return report.AggregateAzimuthData.Single(a => a.AzimuthAngle == 0).AltitudeAngle;
        }

        private void AddTrace(double elevation)
        {
            wizardStep = TraceBand(elevation);
            // The band step lets the wizard finish, so CreateTrace is expected to return OK.
            Assert.Equal(DialogResult.OK, Call("CreateTrace"));
        }

        [Fact]
        public void SamplePhotoTakenThroughEveryPageGivesObstructionAndSolarAccess()
        {
            AddTrace(20);

            ReportImage image = Assert.Single(report.Images);
            Assert.Equal(report.SystemPictureLayout.LayoutDataPoints[0].UniqueId, image.AssociatedLayoutDataPoint);
            Assert.Equal("SampleSitePhoto.png", image.OriginalFileName);
            Assert.NotNull(image.TracedImage);
            Assert.NotNull(image.RectilinearData);
            Assert.NotNull(image.DeciduousShadeArea);
            // A band clicked at 20 reads back within 3 of 20, which leaves room for the pixel
            // rounding of the clicks.
            Assert.InRange(SouthObstruction(report), 17, 23);
            double[] access = SolarAccess(report);
            Assert.Equal(12, access.Length);
            // The twelfth month's access must fall below 0.9 while the sixth stays above 0.95, so
            // the band shades the former far more.
            Assert.True(access[11] < 0.9 && access[5] > 0.95, access[11] + " / " + access[5]);
            Assert.True(report.IsDirty);
            // the crop and calibrate reminders, each answered Yes
            Assert.Equal(2, messages.Count);
        }

        [Fact]
        public void EditingTheTraceReanalysesTheReportAndCancellingLeavesIt()
        {
            AddTrace(10);
            ReportImage image = report.Images[0];
            double[] before = SolarAccess(report);
            // Turns each shade point's angle and distance into text, so two outlines can be
            // compared as strings.
            Func<string> outline = () => string.Join(";", image.ShadeDistanceInfo.ShadeDataPoints.Select(p => p.Coordinates.AngleInRadians + "," + p.Coordinates.Distance));
            string traced = outline();

            wizardStep = TraceBand(35, false);
            // This edit clicks a band at 35 and is then cancelled on the Tracer page, so the
            // outline, obstruction and access must be unchanged.
            Call("EditTrace", image);
            Assert.Equal(traced, outline());
            // Reanalysing after the cancelled edit must still give the first trace's obstruction.
            report.ReanalyzeAllTraces();
            Assert.InRange(SouthObstruction(report), 7, 13);
            Assert.Equal(before, SolarAccess(report));

            // this time the report shows the sun path diagram only (drawn on the angle estimator grid)
            Func<CreateTraceForm, bool> traceHigher = TraceBand(35);
            // Selects diagram-only in the template combo box before every page's step, then traces
            // and finishes the band at 35.
            wizardStep = wizard => { Field<ComboBox>(wizard, "cmbTemplateDiagram").SelectedIndex = (int)TraceSelectionType.DiagramOnly; return traceHigher(wizard); };
            Call("EditTrace", image);
            Assert.Equal(TraceSelectionType.DiagramOnly, image.TraceToShow);
            Assert.InRange(SouthObstruction(report), 32, 38);
            double[] after = SolarAccess(report);
            // The higher band must cut the twelfth month's access by more than 0.1.
            Assert.True(after[11] < before[11] - 0.1, before[11] + " -> " + after[11]);
        }
    }
}
