/*
 * Tests drive the thermal plug-in through a test host. LoadThermal puts a Thermal report on the
 * host and initializes the plug-in against it. The tests then read the host's page callbacks,
 * editor controls looked up by name, and column data delegates. Edits only take effect after an
 * editor page validator runs, and some tests then also call OnReportEditComplete. One test saves,
 * closes and reloads report data as XML. Another drives a dialog with a timer and restores a user
 * data file afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.Serialization;
using Xunit;
using static BrinoTra.Tests.FormDriver;

namespace BrinoTra.Tests
{
    public class ThermalToolTests
    {
        /// <summary>
        /// Key that picks the solar-fraction entry out of PluginColumnData and AggregateColumnData.
        /// </summary>
        private static readonly Guid SolarFractionColumn = new Guid("{3B19A205-EAF3-4fda-BF39-535B4C24ABBB}");

        private static IPlugin LoadThermal(TestHost host)
        {
            // The report, with one trace of 5 unshaded sun hours per month, is on the host before
            // InitializePlugin runs.
            host.CurrentReport = new TestReport { ReportType = "Thermal", Traces = new ITrace[] { new TestTrace { UnshadedSunHoursPerMonth = 5 } } };
            IPlugin thermal = PluginLoader.Load<IPlugin>("ThermalTool.dll");
            thermal.InitializePlugin(host);
            return thermal;
        }

        private static string InputsPage(TestHost host)
        {
            int[] headers;
            string[] lines;
            // The page delegate fills headers and lines through out parameters. Headers are
            // ignored, and lines are joined with "|" so a whole page compares as one string.
            host.PageData["Thermal Inputs"](out headers, out lines);
            return string.Join("|", lines);
        }

        [Fact]
        public void HostFindsAndInitializesTheThermalPlugin()
        {
            var host = new TestHost();
            IPlugin thermal = LoadThermal(host);
            Assert.Equal("Thermal", thermal.GetPluginName);
            Assert.Equal(new[] { "Thermal" }, host.ReportTypes);
            // These host lists are checked right after initialization, so they reflect what the
            // plug-in registered there.
            Assert.Equal(new[] { "Thermal Inputs", "Thermal Savings" }, host.ReportPages);

            PluginReportEditorPage[] pages = thermal.GetPluginReportEditorPages;
            Assert.Equal(new[] { "Hot Water Settings", "Energy Savings" }, pages.Select(p => p.PageTitle));
            // Page indexes follow the titles asserted above: 0 is Hot Water Settings and 1 is
            // Energy Savings.
            Assert.NotEmpty(Find<ComboBox>(pages[0].Panel, "cmbManufacturer").Items);
            Button addCollectors = Find<Button>(pages[0].Panel, "btnAddCollectors");
            Assert.Equal("Add collectors...", addCollectors.Text);
            // Positive width and left offset show that the button was laid out rather than left at
            // zero size.
            Assert.True(addCollectors.Width > 50 && addCollectors.Left > 0);
            Assert.NotEmpty(Find<ComboBox>(pages[1].Panel, "cmbEnergySource").Items);
        }

        [Fact]
        public void SolarFractionIsBetweenZeroAndOneAndFallsWithShading()
        {
            var host = new TestHost();
            IPlugin thermal = LoadThermal(host);
            // The validator must accept the default settings before OnReportEditComplete commits
            // them and column data is read.
            Assert.True(thermal.GetPluginReportEditorPages[0].GetValidator(host.CurrentReport));
            thermal.OnReportEditComplete(DialogResult.OK);

            ColumnDataDelegate fraction = thermal.PluginColumnData.Single(c => c.ColumnGuid == SolarFractionColumn).ColumnDataDelegate;
            // Each call builds a fresh July trace with no mitigation, where only ShadedFraction
            // varies. The fraction is Numerator / Denominator.
            Func<double, double> fractionWithShade = shaded =>
            {
                ColumnValueData value = fraction(Month.July, new TestTrace { UnshadedSunHoursPerMonth = 5, ShadedFraction = shaded },
                                                 ShadeMitigationType.None, new WindowedAccess());
                return value.Numerator / value.Denominator;
            };
            double open = fractionWithShade(0.0);
            double shaded = fractionWithShade(0.5);
            Assert.InRange(open, 0.05, 0.99);
            // If the open fraction is 0.6, the half-shaded fraction must lie between 0 and 0.55,
            // so shading must cut it by at least 0.05.
            Assert.InRange(shaded, 0.0, open - 0.05);
        }

        [Fact]
        public void ThermalDataSavedWithTheReportReadsBack()
        {
            var host = new TestHost();
            IPlugin thermal = LoadThermal(host);
            PluginReportEditorPage page = thermal.GetPluginReportEditorPages[0];
            // Setting the text alone changes nothing until the validator on the next line runs.
            // After that the inputs page shows the value with one decimal, as "130.0 °F".
            Find<TextBox>(page.Panel, "txtTankTemperature").Text = "130";
            Assert.True(page.GetValidator(host.CurrentReport));
            string edited = InputsPage(host);
            Assert.Contains("130.0 °F", edited);
            // with no production total from the host, the savings page shows it as unknown
            host.PageData["Thermal Savings"](out _, out string[] savings);
            Assert.Contains("<Unknown>", savings);

            var xml = new StringWriter();
            // The writer is disposed before xml is read back, so all of its output is in the
            // StringWriter.
            using (var writer = new XmlTextWriter(xml))
            {
                thermal.SaveReportData(writer);
            }
            // Closing the report clears the value, which proves the later match comes from
            // LoadReportData and not from leftover state.
            thermal.OnCloseReport();
            Assert.DoesNotContain("130.0", InputsPage(host));

            using (var reader = new XmlTextReader(new StringReader(xml.ToString())))
            {
                // MoveToContent skips the XML declaration to the root element. That element's name
                // must equal GetDataName, and loading starts from it.
                reader.MoveToContent();
                Assert.Equal(thermal.GetDataName, reader.Name);
                thermal.LoadReportData(reader);
            }
            Assert.Equal(edited, InputsPage(host));
        }

        [Fact]
        public void CollectorAddedInTheEditorIsInTheList()
        {
            var host = new TestHost();
            IPlugin thermal = LoadThermal(host);
            Assembly plugin = thermal.GetType().Assembly;
            // The directory comes from a public static method on a plug-in type reached by
            // reflection, so Invoke takes no target and no arguments.
            string dataDirectory = (string)plugin.GetType("ThermalTool.GeneralHelpers").GetMethod("GetApplicationDataDirectory").Invoke(null, null);
            string userFile = Path.Combine(dataDirectory, "UserCollectors.dat");
            // The existing file's bytes, or null when it is absent, are kept so that the finally
            // block can put the file back as it was.
            byte[] saved = File.Exists(userFile) ? File.ReadAllBytes(userFile) : null;
            try
            {
                var editor = (Form)Activator.CreateInstance(plugin.GetType("ThermalTool.UserCollectorEditor"));
                // A Windows Forms timer ticks through the message loop, so it can fire while the
                // Add handler waits on the EditCollector form. It polls every 100 ms for up to 100
                // ticks.
                var timer = new Timer { Interval = 100 };
                int ticks = 0;
                timer.Tick += (sender, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "EditCollector");
                    if (dialog == null && ++ticks < 100)
                    {
                        return;
                    }
                    timer.Stop();
                    Find<TextBox>(dialog, "txtManufacturer").Text = "Test Solar Works";
                    Find<TextBox>(dialog, "txtModel").Text = "TSW-1";
                    Find<TextBox>(dialog, "txtSquareMeters").Text = "2.5";
                    Find<TextBox>(dialog, "txtIntercept").Text = "0.7";
                    Find<TextBox>(dialog, "txtSlope").Text = "-4";
                    // The dialog's accept button submits the five filled-in fields.
                    dialog.AcceptButton.PerformClick();
                };
                timer.Start();
                // Handlers run in order: Add creates the collector through the dialog, then OK.
                Click(editor, "btnAdd_Click");
                Click(editor, "btnOK_Click");

                ComboBox manufacturers = Find<ComboBox>(thermal.GetPluginReportEditorPages[0].Panel, "cmbManufacturer");
                Assert.Contains("Test Solar Works", manufacturers.Items.Cast<string>());
            }
            finally
            {
                // Restore the saved bytes, or delete the file if there was none before the test.
                if (saved != null)
                {
                    File.WriteAllBytes(userFile, saved);
                }
                else
                {
                    File.Delete(userFile);
                }
            }
        }

        private static void Click(Form form, string handler)
        {
            // Event handlers are private instance methods, called with a null sender and empty
            // event args.
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }
            [Fact]
        public void FChartOnATracedReportFallsWithShading()
        {
            // Builds a traced report at the given band elevation. It returns one fraction per
            // aggregate entry, each as Numerator / Denominator.
            Func<double, double[]> solarFraction = bandElevation =>
            {
                MultiImageTraceReport report = ReportFixtures.TracedReport(bandElevation);
                report.ReportType = new ReportType("Thermal");
                double[] fraction = null;
                ReportFixtures.WithPluginColumns(new TestHost { CurrentReport = report }, plugins =>
                {
                    // The report editor accepts the Hot Water Settings page with its defaults.
                    IPlugin thermal = plugins.Single(p => p.GetPluginName == "Thermal");
                    Assert.True(thermal.GetPluginReportEditorPages[0].GetValidator(report));
                    thermal.OnReportEditComplete(DialogResult.OK);
                    // Traces are reanalyzed after the edit is committed, so the aggregate columns
                    // reflect the accepted settings.
                    report.ReanalyzeAllTraces();
                    fraction = report.AggregateColumnData.Single(c => c.ColumnId == SolarFractionColumn).Data
                        .Cast<ColumnSingleMonthDataFraction>().Select(c => c.Numerator / c.Denominator).ToArray();
                });
                return fraction;
            };

            // Elevation 30 is the shaded case, compared against 10.
            double[] open = solarFraction(10), shaded = solarFraction(30);
            Assert.All(open, f => Assert.InRange(f, 0.0, 1.0));
            Assert.True(open[6] > 0.05);
            // Entry 11 must drop by more than 0.02. The message prints both values when it fails.
            Assert.True(shaded[11] < open[11] - 0.02, shaded[11] + " / " + open[11]);
            Assert.True(shaded.Sum() < open.Sum());
        }
    }
}
