/*
 * Tests for the PV plug-in, each loaded fresh against a test host with its own temporary data
 * directory. Most tests drive the plug-in's report editor pages by putting them on a shown form,
 * finding controls by name and setting them as a user would. The page's validator is then called
 * to copy the choices into the host's current report, and the report, columns or title-page pairs
 * are checked. One test serves equipment lists from a local HTTP listener and points the plug-in's
 * update address at it for the duration of the update call.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.Serialization;
using Xunit;
using static BrinoTra.Tests.FormDriver;

namespace BrinoTra.Tests
{
    public class PVToolTests
    {
        /// <summary>
        /// Each call gets a new GUID-named folder under the temp path, so lists or settings saved
        /// by one test are not read by another. The report type is set to "PV" before
        /// InitializePlugin, and the plug-in is loaded from its DLL by the test loader.
        /// </summary>
        private static IPlugin LoadPV(TestHost host)
        {
            host.DataDirectory = Path.Combine(Path.GetTempPath(), "brinotra-pv-" + Guid.NewGuid().ToString("N"));
            host.CurrentReport = new TestReport { ReportType = "PV" };
            IPlugin pv = PluginLoader.Load<IPlugin>("PVTool.dll");
            pv.InitializePlugin(host);
            // "Restore defaults": no panel or inverter remembered from an earlier test.
            pv.RestoreDefaultSettings();
            return pv;
        }

        /// <summary>Puts the page on a shown form, as the host's report editor holds its pages.</summary>
        private static Form ShowPage(PluginReportEditorPage page)
        {
            var editor = new Form { ClientSize = new System.Drawing.Size(600, 600) };
            page.Panel.Dock = DockStyle.Fill;
            editor.Controls.Add(page.Panel);
            editor.Show();
            return editor;
        }

        /// <summary>Selects the combo item shown as text (models are shown by their Model property).</summary>
        private static void Select(ComboBox combo, string text)
        {
            // Items are either plain strings or model objects read through a "Model" property by
            // reflection. If no item matches, FindIndex gives -1, SelectedIndex becomes -1, and
            // the assert below fails the test with the name still unmatched.
            combo.SelectedIndex = combo.Items.Cast<object>().ToList().FindIndex(item =>
                (item as string ?? (string)item.GetType().GetProperty("Model").GetValue(item, null)) == text);
            Assert.NotEqual(-1, combo.SelectedIndex);
        }

        [Fact]
        public void HostFindsPluginWithReportTypePagesAndColumns()
        {
            var host = new TestHost();
            IPlugin pv = LoadPV(host);
            Assert.Equal("PV", pv.GetPluginName);
            Assert.Contains("PV", host.ReportTypes);

            var pages = pv.GetPluginReportEditorPages;
            Assert.Equal(new[] { "Inverters and Panels", "Derate Settings" }, pages.Select(p => p.PageTitle).ToArray());
            Assert.Equal(new[] { 3, 4 }, pages.Select(p => p.Index).ToArray());

            var ids = new[] { ColumnIds.ACEnergyEfficiencyColumnId, ColumnIds.ActualACEnergyColumnId, ColumnIds.ActualUnshadedACEnergyColumnId,
                              ColumnIds.IdealACEnergyColumnId, ColumnIds.ActualPVCostSavingsColumnId };
            Assert.Equal(ids, pv.PluginColumnData.Select(c => c.ColumnGuid).ToArray());

            // Initializing again with system losses turned on must swap the second page for the
            // losses page, so page choice depends on the host flag read at InitializePlugin.
            host.UseSystemLosses = true;
            pv.InitializePlugin(host);
            Assert.Equal("System Losses Categories", pv.GetPluginReportEditorPages[1].PageTitle);
        }

        [Fact]
        public void ChoosingCatalogPanelAndInverterSetsCharacteristicsAndSystemSize()
        {
            var host = new TestHost { DisplayDCSystemSize = true, DisplayACSystemSize = true };
            IPlugin pv = LoadPV(host);
            IReport report = host.CurrentReport;
            var pages = pv.GetPluginReportEditorPages;
            Panel page = pages[0].Panel;

            using (ShowPage(pages[0]))
            {
                // GetOnShow must run before the controls are set, and GetValidator after, because
                // the validator is what writes the selections into the report.
                Assert.True(pages[0].GetOnShow(report));
                Find<CheckBox>(page, "ckbKnownPanels").Checked = true;
                Find<CheckBox>(page, "ckbKnownInverters").Checked = true;
                // Make is chosen before model because the model list is filled from the selected
                // make.
                Select(Find<ComboBox>(page, "cmbPanelMake"), "Canadian Solar");
                Select(Find<ComboBox>(page, "cmbPanelModel"), "CS6K-300MS");
                Find<NumericUpDown>(page, "udPanelCount").Value = 20;
                Select(Find<ComboBox>(page, "cmbInverterMake"), "SMA America");
                Select(Find<ComboBox>(page, "cmbInverterModel"), "SB5000TL-US-22");
                Assert.True(pages[0].GetValidator(report));
            }

            Assert.Equal("Canadian Solar", report.PanelCharacteristics.Manufacturer);
            Assert.Equal("CS6K-300MS", report.PanelCharacteristics.Model);
            Assert.Equal(300, report.PanelCharacteristics.STCRating, 6);
            Assert.Equal(20, report.PanelCharacteristics.Count);
            Assert.Equal("SB5000TL-US-22", report.InverterCharacteristics.Model);
            Assert.Equal(0.975, report.InverterCharacteristics.DeRate, 6);

            // The derate page is shown and validated too, so DerateSettings is set before the AC
            // size is derived from it.
            Assert.True(pages[1].GetOnShow(report));
            Assert.True(pages[1].GetValidator(report));
            // The pairs list alternates label and value, so each value is read one place after its
            // label.
            var pairs = pv.GetTitlePageDataPairs(report).ToList();
            // 20 panels at 300 W give 6.0 kW STC. The expected DC size, 4.8 kW, is 0.8 of that,
            // and the AC size is the DC size times the report's SystemDerate. Each is formatted
            // with "n2" in the current culture plus " kW".
            Assert.Equal(6.0.ToString("n2") + " kW", pairs[pairs.IndexOf("STC System Size") + 1]);
            Assert.Equal(4.8.ToString("n2") + " kW", pairs[pairs.IndexOf("DC System Size") + 1]);
            Assert.Equal((4.8 * report.DerateSettings.SystemDerate).ToString("n2") + " kW", pairs[pairs.IndexOf("AC System Size") + 1]);
        }

        [Fact]
        public void UserAddedPanelAppearsInTheLists()
        {
            var host = new TestHost();
            IPlugin pv = LoadPV(host);
            // The list editor is a non-public form type, so it is found by name in the plug-in
            // assembly and created with the application data directory as its constructor
            // argument.
            Type editorType = pv.GetType().Assembly.GetType("PVTool.EditUserEquipmentLists");
            using (var editor = (Form)Activator.CreateInstance(editorType, host.GetApplicationDataDirectory()))
            {
                editor.Show();
                Find<TextBox>(editor, "txtPanelMake").Text = "Acme Solar";
                Find<TextBox>(editor, "txtPanelModel").Text = "AS-410";
                // Numbers are typed with the current culture's ToString so the decimal separator
                // matches what the form parses.
                Find<TextBox>(editor, "txtPanelRating").Text = 410.ToString();
                Find<TextBox>(editor, "txtPanelArea").Text = 1.9.ToString();
                Find<Button>(editor, "btnAddPanel").PerformClick();
                // OK must leave DialogResult as OK, which is what the later page relies on to see
                // the added panel.
                Find<Button>(editor, "btnOK").PerformClick();
                Assert.Equal(DialogResult.OK, editor.DialogResult);
            }

            var page = pv.GetPluginReportEditorPages[0];
            using (ShowPage(page))
            {
                Assert.True(page.GetOnShow(host.CurrentReport));
                Find<CheckBox>(page.Panel, "ckbKnownPanels").Checked = true;
                Select(Find<ComboBox>(page.Panel, "cmbPanelMake"), "Acme Solar");
                Select(Find<ComboBox>(page.Panel, "cmbPanelModel"), "AS-410");
            }
        }

        [Fact]
        public void EquipmentUpdateReplacesAListWithAMatchingHashAndKeepsTheOtherWhenItsDownloadFails()
        {
            var host = new TestHost();
            IPlugin pv = LoadPV(host);
            byte[] panels = Encoding.UTF8.GetBytes("Version Date: 2027-01-01\nTest Solar\tTS-1\tTest panel\t400\t1.9\n");
            // The hash is the lowercase hex MD5 of the exact served bytes, so a list whose content
            // or hash text differs would not match.
            string hash = string.Concat(MD5.Create().ComputeHash(panels).Select(b => b.ToString("x2")));

            // Binding a TcpListener to port 0 lets the OS pick a free port; it is stopped at once
            // so HttpListener can take that port.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string url = "http://localhost:" + ((IPEndPoint)port.LocalEndpoint).Port + "/lists/";
            port.Stop();
            var server = new HttpListener();
            server.Prefixes.Add(url);
            server.Start();
            Task.Run(() =>
            {
                // GetContext throws once the listener is closed in the finally below, which ends
                // this loop and the task.
                while (server.IsListening)
                {
                    HttpListenerContext context;
                    try { context = server.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
                    string file = context.Request.Url.AbsolutePath.Split('/').Last();
                    // Only PanelsMD5.txt and Panels.txt get a body. Every other file, including
                    // any inverter list, gets 404, which is the failed download the test expects
                    // the update to survive.
                    byte[] body = file == "PanelsMD5.txt" ? Encoding.UTF8.GetBytes(hash + "\n") : file == "Panels.txt" ? panels : null;
                    context.Response.StatusCode = body == null ? 404 : 200;
                    if (body != null) context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });

            var assembly = pv.GetType().Assembly;
            // The configuration is a process-wide singleton, so the update address is saved here
            // and restored in finally even if the update call throws.
            object config = assembly.GetType("PVTool.UserConfiguration").GetMethod("GetSingleton").Invoke(null, null);
            var urlSetting = config.GetType().GetProperty("EquipmentUpdateUrl");
            object savedUrl = urlSetting.GetValue(config, null);
            try
            {
                urlSetting.SetValue(config, url, null);
                assembly.GetType("PVTool.EquipmentLists").GetMethod("CheckSPFWebsiteForUpdate").Invoke(null, null);
            }
            finally
            {
                urlSetting.SetValue(config, savedUrl, null);
                server.Close();
            }

            var page = pv.GetPluginReportEditorPages[0];
            using (ShowPage(page))
            {
                Assert.True(page.GetOnShow(host.CurrentReport));
                Find<CheckBox>(page.Panel, "ckbKnownPanels").Checked = true;
                Find<CheckBox>(page.Panel, "ckbKnownInverters").Checked = true;
                // The panel makes must be exactly the one served make, showing the downloaded list
                // replaced the catalog one.
                Assert.Equal(new object[] { "Test Solar" }, Find<ComboBox>(page.Panel, "cmbPanelMake").Items.Cast<object>().ToArray());
                Assert.Contains("SMA America", Find<ComboBox>(page.Panel, "cmbInverterMake").Items.Cast<object>());
            }
        }

        [Fact]
        public void SystemLossesPageSetsTheReportLossesAndRejectsText()
        {
            var host = new TestHost { UseSystemLosses = true };
            IPlugin pv = LoadPV(host);
            var page = pv.GetPluginReportEditorPages[1];
            TextBox soiling = Find<TextBox>(page.Panel, "txtLossSoiling");

            // The user types 5 meaning percent; the report and the host's user configuration both
            // receive the fraction 0.05.
            soiling.Text = "5";
            Assert.True(page.GetValidator(host.CurrentReport));
            Assert.True(host.CurrentReport.SystemLosses.UseCategories);
            Assert.Equal(0.05, host.CurrentReport.SystemLosses.Soiling, 6);
            Assert.Equal(0.05, host.UserConfigSystemLosses.Soiling, 6);

            // Non-numeric text must make the validator return false.
            soiling.Text = "five";
            Assert.False(page.GetValidator(host.CurrentReport));
        }

        [Fact]
        public void CostSavingsColumnIsShadedEnergyTimesElectricCost()
        {
            var host = new TestHost();
            IPlugin pv = LoadPV(host);
            ((TestReport)host.CurrentReport).ElectricCost = 0.15;
            PluginColumnData column = pv.PluginColumnData.Single(c => c.ColumnGuid == ColumnIds.ActualPVCostSavingsColumnId);
            ColumnValueData value = column.ColumnDataDelegate(Month.June, new TestTrace { ShadedFraction = 0.25 }, ShadeMitigationType.None, new WindowedAccess());
            Assert.Equal(400 * 0.75 * 0.15, value.Value, 6);
        }
            [Fact]
        public void TracedReportHasPositiveACEnergyWithShadedBelowUnshaded()
        {
            MultiImageTraceReport report = ReportFixtures.TracedReport(30);
            report.ReportType = new ReportType("PV");
            ReportFixtures.WithPluginColumns(new TestHost { CurrentReport = report, UseSystemLosses = true }, plugins =>
            {
                // The array the "Inverters and Panels" page sets, then MainForm.UpdateReport's reanalysis.
                report.PanelCharacteristics = new PanelCharacteristics { STCRating = 300, Count = 20 };
                // Reanalysis must follow setting the panels, or the aggregate columns would not
                // reflect the array.
                report.ReanalyzeAllTraces();

                // Reads a column's twelve monthly values by column id from the report's aggregate
                // data.
                Func<Guid, double[]> column = id => report.AggregateColumnData.Single(c => c.ColumnId == id).Data
                    .Cast<ColumnSingleMonthDataDouble>().Select(d => d.Value).ToArray();
                double[] shaded = column(ColumnIds.ActualACEnergyColumnId), unshaded = column(ColumnIds.ActualUnshadedACEnergyColumnId);
                Assert.Equal(12, shaded.Length);
                Assert.All(shaded, energy => Assert.True(energy > 0));
                // The 1e-9 allowance lets shaded equal unshaded in months with no shade despite
                // floating-point rounding.
                Assert.All(Enumerable.Range(0, 12), m => Assert.True(shaded[m] <= unshaded[m] + 1e-9, "month " + m));
                // The band takes the low December sun.
                Assert.True(shaded[11] < 0.9 * unshaded[11], shaded[11] + " / " + unshaded[11]);
            });
        }
    }
}
