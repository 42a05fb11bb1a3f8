/*
 * Runs Tools > Options against a live main window that holds a traced report. The constructor
 * saves the user configuration file's bytes and the remembered page, sets start-up flags, starts a
 * timer that answers any visible modal form, then shows the window and loads the report. Dispose
 * puts all of that back. Each test passes an action to ShowOptions. ShowOptions sets it as the
 * timer's answer and then fires the entry, and the action must close the dialog or the entry never
 * returns.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrinoTra.Main;
using BrinoTra.Main.Options;
using BrinoTra.Types;
using BrinoTra.Types.ReportHealth;
using BrinoTra.Types.Serialization;
using Xunit;
using static BrinoTra.Tests.FormDriver;

namespace BrinoTra.Tests
{
    /// <summary>
    /// Tools > Options on the main window holding a traced report. The user configuration file
    /// and the remembered page are put back afterwards.
    /// </summary>
    [Collection("MainForm")]
    public class OptionsTests : IDisposable
    {
        private readonly MainForm form;
        private readonly MultiImageTraceReport report = ReportFixtures.OneTracedImageReport();
        private readonly string configFile = UserConfiguration.GetConfigFileName();
        private readonly byte[] savedConfig;
        /// <summary>
        /// The Settings class is internal to the main assembly, so it is reached by reflection. Its
        /// OptionsLastPageName is saved below and written back and saved in Dispose, so the page
        /// one test leaves shown does not become the first page of the next run.
        /// </summary>
        private static readonly System.Configuration.ApplicationSettingsBase Settings = (System.Configuration.ApplicationSettingsBase)
            typeof(MainForm).Assembly.GetType("BrinoTra.Main.Properties.Settings").GetProperty("Default").GetValue(null);
        private readonly object savedLastPage = Settings["OptionsLastPageName"];
        /// <summary>
        /// The dialog runs its own message loop, and this timer ticks on that loop every 50 ms.
        /// That is what lets a test work on the dialog while the call that opened it is still
        /// blocked.
        /// </summary>
        private readonly Timer dialogWatch = new Timer { Interval = 50 };
        /// <summary>
        /// The default answer cancels, so an Options2 opened outside ShowOptions still closes.
        /// </summary>
        private Action<Options2> answer = f => f.DialogResult = DialogResult.Cancel;

        public OptionsTests()
        {
            // Null means no file existed, and Dispose then deletes the file instead of rewriting
            // it.
            savedConfig = File.Exists(configFile) ? File.ReadAllBytes(configFile) : null;
            var config = UserConfiguration.GetSingleton();
            config.ShowSplash = false;
            config.QuickStartOnStartup = false;
            // English units are the starting state that the metric test checks for first.
            config.UseMetricUnits = false;
            dialogWatch.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    // Any other modal form, such as a message box, is cancelled so it cannot hold
                    // up the test.
                    if (open is Options2 options) answer(options); else open.DialogResult = DialogResult.Cancel;
                }
            };
            dialogWatch.Start();
            form = new MainForm();
            form.Show();
            // Lets the newly shown window process its pending messages before the report is set on
            // it.
            Application.DoEvents();
            typeof(MainForm).GetMethod("SetCurrentReport", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { report, false, true });
        }

        public void Dispose()
        {
            dialogWatch.Dispose();
            LoadedReports.UnloadAll();
            form.Dispose();
            // Restores the file, and clearing the singleton next makes the next GetSingleton read
            // the restored file.
            if (savedConfig == null) File.Delete(configFile); else File.WriteAllBytes(configFile, savedConfig);
            // the next GetSingleton reads the restored file
            typeof(UserConfiguration).GetField("_singleton", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            Settings["OptionsLastPageName"] = savedLastPage;
            Settings.Save();
        }

        private static void PressOk(Options2 options)
        {
            options.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
        }

        /// <summary>Opens the dialog through entry; onPage changes it and closes it. Returns the page shown first.</summary>
        private string ShowOptions(Action entry, Action<Options2> onPage)
        {
            string shown = null;
            answer = f =>
            {
                // The dialog's one Panel holds a control per page, and the visible one is the page
                // shown on opening. It is read before onPage changes the page.
                shown = f.Controls.OfType<Panel>().Single().Controls.Cast<Control>().Single(c => c.Visible).Name;
                onPage(f);
            };
            // Blocks until onPage closes the dialog, so shown is set by the time it is returned.
            entry();
            return shown;
        }

        /// <summary>Tools > Options.</summary>
        private string OpenOptions(Action<Options2> onPage)
        {
            return ShowOptions(() => typeof(MainForm).GetMethod("mniOptions_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { null, EventArgs.Empty }), onPage);
        }

        [Fact]
        public void OkSavesThePagesIntoTheConfigurationFileAndCancelDoesNot()
        {
            UserConfiguration.GetSingleton().IdealTilt = -30;
            OpenOptions(f =>
            {
                // Index 6 selects the Column Appearance page in the list.
                f.Controls.OfType<ListBox>().Single().SelectedIndex = 6;   // Column Appearance
                Find<NumericUpDown>(f, "udMaxReportColumns").Value = 3;
                Find<CheckBox>(f, "cbUseDeciduousShadingForPV").Checked = true;
                PressOk(f);
            });
            // OK has already written the file by this point.
            string saved = File.ReadAllText(configFile);
            Assert.Contains("<MaxReportColumnsPerPage>3</MaxReportColumnsPerPage>", saved);
            Assert.Contains("<EnableDeciduousShadingForPV>True</EnableDeciduousShadingForPV>", saved, StringComparison.OrdinalIgnoreCase);
            // The ideal orientation page kept the negative tilt it was opened with.
            Assert.Equal(-30, UserConfiguration.GetSingleton().IdealTilt);

            // the page shown last opens first; Cancel keeps the saved value
            string shown = OpenOptions(f =>
            {
                Find<NumericUpDown>(f, "udMaxReportColumns").Value = 5;
                f.DialogResult = DialogResult.Cancel;
            });
            // The page chosen in the first run comes back through OptionsLastPageName.
            Assert.Equal("ColumnAppearance", shown);
            Assert.Equal(3, UserConfiguration.GetSingleton().MaxReportColumnsPerPage);
            // Cancel leaves the file byte for byte as OK wrote it.
            Assert.Equal(saved, File.ReadAllText(configFile));

            // a plug-in's single overall system loss is saved as the user's losses
            ((BrinoTra.Plugin.Interfaces.IHost)form).UserConfigSystemLosses = new BrinoTra.Plugin.Types.SystemLosses(0.2);
            // The host property writes the file itself, without any dialog.
            Assert.Contains("<SystemLosses>0.2</SystemLosses>", File.ReadAllText(configFile));
            Assert.Equal(0.2, ((BrinoTra.Plugin.Interfaces.IHost)form).UserConfigSystemLosses.SystemLoss);
        }

        /// <summary>The report's table as File > Export > CSV writes it.</summary>
        private string Csv()
        {
            string csv = Path.GetTempFileName();
            // The file is written by the ReportWriter constructor, and the empty using body only
            // disposes it. The error and exception outputs are not checked.
            using (new BrinoTra.Types.ReportWriter.ReportWriter(report, BrinoTra.Types.ReportWriter.GenerateReportType.CSV, csv, null, out string error, out Exception exception))
            {
            }
            string text = File.ReadAllText(csv);
            File.Delete(csv);
            return text;
        }

        [Fact]
        public void SwitchingToMetricUnitsReanalysesAndRelabelsTheOpenReport()
        {
            // Before the switch, the report is in feet and unmodified.
            Assert.Contains(" feet", Csv());
            Assert.False(report.IsDirty);

            OpenOptions(f =>
            {
                Find<CheckBox>(f, "chkUseMetricUnits").Checked = true;
                PressOk(f);
            });

            Assert.True(UserConfiguration.GetSingleton().UseMetricUnits);
            // After the units change, the open report is reanalysed and marked dirty.
            Assert.True(report.IsDirty);
            string metric = Csv();
            Assert.Contains(" meters", metric);
            Assert.DoesNotContain(" feet", metric);
        }

        [Fact]
        public void CompanyPageAppliesItsNameAndLogoToTheReport()
        {
            // This 40 × 20 logo is what the report should receive.
            UserConfiguration.GetSingleton().Company = new Company { Name = "Old", ImageInfo = new ImageInfo(new Bitmap(40, 20)) };

            string shown = ShowOptions(() => ((IBrinoTraHost)form).ShowOptionsCompanyPage(), f =>
            {
                Find<TextBox>(f, "txtCompanyName").Text = "Sunny Roofs";
                var apply = Find<LinkLabel>(f, "llApplyToCurrentReport");
                // Invokes the non-public OnLinkClicked, as a click on the label's first link
                // would.
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(apply, new object[] { new LinkLabelLinkClickedEventArgs(apply.Links[0]) });
                // Cancel runs after apply, so the company name and logo on the report must not
                // depend on pressing OK.
                f.DialogResult = DialogResult.Cancel;
            });

            Assert.Equal("CompanyOptions", shown);
            Assert.Equal("Sunny Roofs", report.Company.Name);
            Assert.Equal(new Size(40, 20), report.Company.ImageInfo.GetImage().Size);
            Assert.True(report.IsDirty);
            // applying leaves the user's own company alone
            Assert.Equal("Old", UserConfiguration.GetSingleton().Company.Name);
        }
    }
}
