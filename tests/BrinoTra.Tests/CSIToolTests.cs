/*
 * Checks that the CSI plugin, loaded from CSITool.dll against a fresh TestHost, registers its
 * report type, editor page and menu entry, adds health checks and supplies a derate column.
 * LoadCsi sets this up in a fixed order: the zip-code plugin is initialized first, a report
 * carrying that plugin's coded location is placed on the host, and only then is the CSI plugin
 * initialized against the host.
 */
using System.Linq;
using System.Windows.Forms;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using Xunit;

namespace BrinoTra.Tests
{
    public class CSIToolTests
    {
        private static IPlugin LoadCsi(TestHost host, string zipCode)
        {
            ILocationPlugin zip = new ZipCodeTool.ZipCodeTool();
            zip.InitializePlugin(host);
            // The report, with its location already coded, must be on the host before
            // csi.InitializePlugin runs, because the tests expect the plugin's registrations and
            // checks to follow that location.
            host.CurrentReport = new TestReport { ReportType = "CSI", CodedLocation = zip.GetCodedLocation(zipCode) };
            IPlugin csi = PluginLoader.Load<IPlugin>("CSITool.dll");
            csi.InitializePlugin(host);
            return csi;
        }

        [Fact]
        public void CaliforniaZipCodeMakesTheReportCsiCapableAndListsItsUtility()
        {
            var host = new TestHost();
            IPlugin csi = LoadCsi(host, "92101");
            Assert.Equal("CSI", csi.GetPluginName);
            Assert.Contains("CSI", host.ReportTypes);
            Assert.Contains("CSI Data", host.ReportPages);
            Assert.Contains(host.ToolMenu.DropDownItems.OfType<ToolStripMenuItem>(), i => i.Text.Contains("CSI"));

            // For zip 92101 the page agrees to show for the report, and the utility list holds
            // exactly two items, in this order.
            PluginReportEditorPage page = csi.GetPluginReportEditorPages.Single();
            Assert.True(page.GetOnShow(host.CurrentReport));
            var utilities = page.Panel.Controls.Find("cmbUtilityType", true).OfType<ComboBox>().Single();
            Assert.Equal(new object[] { "Undefined", "SDG_AND_E" }, utilities.Items.Cast<object>().Select(o => (object)o.ToString()).ToArray());
        }

        [Fact]
        public void HealthChecksFlagACsiReportWithoutCustomerTypeOrUtility()
        {
            var host = new TestHost();
            LoadCsi(host, "94103");
            // Each health entry is a delegate with three out parameters that returns false when
            // its check fails; a failing check yields its description, a passing one yields null,
            // and the Where drops the nulls.
            var warnings = host.HealthEntries.Select(check =>
            {
                string title, description; HealthEntryType type;
                return check(out title, out description, out type) ? null : description;
            }).Where(d => d != null).ToList();
            Assert.Contains(warnings, d => d.Contains("customer type"));
            Assert.Contains(warnings, d => d.Contains("utility type"));

            // A report coded from zip 10001 must pass every health check, so none of the CSI
            // warnings appear there.
            var outside = new TestHost();
            LoadCsi(outside, "10001");
            Assert.All(outside.HealthEntries, check => { string t, d; HealthEntryType ty; Assert.True(check(out t, out d, out ty)); });
        }

        [Fact]
        public void DerateColumnGivesTheShadedToUnshadedRatio()
        {
            var host = new TestHost();
            IPlugin csi = LoadCsi(host, "92101");
            PluginColumnData column = csi.PluginColumnData.Single();
            // With a shaded fraction of 0.25, the column's ratio Numerator / Denominator must be 1
            // − 0.25 = 0.75, compared to 6 decimal places.
            ColumnValueData value = column.ColumnDataDelegate(Month.June, new TestTrace { ShadedFraction = 0.25 }, ShadeMitigationType.None, new WindowedAccess());
            Assert.Equal(0.75, value.Numerator / value.Denominator, 6);
        }
    }
}
