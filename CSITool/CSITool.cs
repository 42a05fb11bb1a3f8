/*
 * Acts as the host plug-in entry point. InitializePlugin stores the host in a static field, adds
 * the tool menu items and registers the "CSI" report type, its report page and three health
 * checks. The host then drives everything else through callbacks. GetPluginReportEditorPages
 * builds the editor. OnReportEditComplete writes the edited choices into
 * StaticGlobalData.ToolData, triggers the web upload and refreshes the report. SaveReportData and
 * LoadReportData move CSIToolData to and from the report file as XML. Menu items are enabled or
 * disabled from StaticGlobalData.IsCSICapable. All shared state lives in StaticGlobalData and the
 * static host.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using BrinoTra.Plugin.Attributes;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;

namespace CSITool
{
    [Localizable(false)]
    [MELRIREXToolPlugIn("This plug-in implements the CSI functionality")]
    public class CSITool:IPlugin
    {
        private const string buttonLabel = @"CSI Data";
        private const string reportTitle = @"CSI Results";
        private const string reportEditPageTitle = @"CSI Tool";

        /// <summary>
        /// Created in InitializePlugin only when the host offers a tool menu. The load, edit and
        /// close callbacks later enable or disable these items.
        /// </summary>
        CSIMenuItems menuItems;
        /// <summary>
        /// Created by GetPluginReportEditorPages, or lazily by OnReportEditComplete. It is disposed
        /// and set back to null at the end of every OnReportEditComplete.
        /// </summary>
        CSIReportEditor reportEditor;

        public string GetPluginName
        {
            get { return "CSI"; }
        }

        public string GetPluginVersion
        {
            get { return "1.0"; }
        }

        public void RestoreDefaultSettings()
        {
        }

        /// <summary>
        /// Set by InitializePlugin. CSIUploadAlternate reaches the host through Host, so
        /// InitializePlugin must run before any upload.
        /// </summary>
        public static IHost host;

        public static IHost Host
        {
            get { return CSITool.host; }
        }

        /// <summary>
        /// Stores the host first, so that the callbacks registered below can reach it through Host
        /// when they run.
        /// </summary>
        public void InitializePlugin(IHost host)
        {
            CSITool.host = host;

            ToolStripMenuItem toolMenu = host.ToolMenu;
            if (toolMenu != null)
            {
                this.menuItems = new CSIMenuItems();
                this.menuItems.AddMenuItems(toolMenu);
            }

            host.AddReportType("CSI");

            List<string> reportTypes = new List<string> { "CSI" };
            host.AddReportPage(buttonLabel, reportTitle, ReportPageData, reportTypes);

            host.AddHealthEntry(ValidateLayoutDatapointCount);
            host.AddHealthEntry(ValidateCustomerType);
            host.AddHealthEntry(ValidateUtilityType);
        }

        /// <summary>
        /// Each health check follows the same pattern. It returns true with null texts when all is
        /// well. It returns false with a page title, text and Warning level when the site is CSI
        /// capable but one prerequisite flag is false. Here the test is the IsCSISurveyPoints flag
        /// itself; the point count quoted in the message is not checked in this method.
        /// </summary>
        private static bool ValidateLayoutDatapointCount(out string pageTitle, out string description, out HealthEntryType type)
        {
            pageTitle = null;
            description = null;
            type = HealthEntryType.Information;

            if (StaticGlobalData.IsCSILocation && !StaticGlobalData.IsCSISurveyPoints)
            {
                pageTitle = "Array";
                description = "Analysis site is CSI capable, but less than four layout points have been defined.";
                type = HealthEntryType.Warning;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fails only when the location is CSI capable and IsCSICustomerType is false.
        /// </summary>
        private static bool ValidateCustomerType(out string pageTitle, out string description, out HealthEntryType type)
        {
            pageTitle = null;
            description = null;
            type = HealthEntryType.Information;

            if (StaticGlobalData.IsCSILocation && !StaticGlobalData.IsCSICustomerType)
            {
                pageTitle = "CSI";
                description = "Analysis site is CSI capable, but a valid customer type has not been selected.";
                type = HealthEntryType.Warning;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fails only when the location is CSI capable and IsCSIUtilityType is false.
        /// </summary>
        private static bool ValidateUtilityType(out string pageTitle, out string description, out HealthEntryType type)
        {
            pageTitle = null;
            description = null;
            type = HealthEntryType.Information;

            if (StaticGlobalData.IsCSILocation && !StaticGlobalData.IsCSIUtilityType)
            {
                pageTitle = "CSI";
                description = "Analysis site is CSI capable, but a valid utility type has not been selected.";
                type = HealthEntryType.Warning;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fills the "CSI Data" report page as alternating label and value lines, with index 0 (the
        /// button label) marked as the header. Values appear only when the web status is Current.
        /// Otherwise a single line explains why none are shown.
        /// </summary>
        private static void ReportPageData(out int[] headerIndexes, out string[] dataLines)
        {
            headerIndexes = new[] { 0 };
            List<string> data = new List<string>();
            WebStatus webStatus = StaticGlobalData.WebStatus;
            if (webStatus == WebStatus.Current)
            {
                CSIToolData toolData = StaticGlobalData.ToolData;
                data.Add(buttonLabel);
                data.Add("Utility");
                // Each enum value cast to int indexes its Options array, so an enum value beyond
                // the array's length would throw here.
                data.Add(CSIUtilityTypeStrings.Options[(int)toolData.UtilityType]);
                data.Add("Customer Type\t\t");
                data.Add(CSICustomerTypeStrings.Options[(int)toolData.CustomerType]);
                data.Add("Incentive Type");
                data.Add(CSIIncentiveTypeStrings.Options[(int)toolData.IncentiveType]);
                data.Add("Mounting Method");
                data.Add(CSIMountingMethodStrings.Options[(int)toolData.MountingMethod]);
                data.Add("CEC Rating");
                // The CEC rating is stored in watts, so 5250 displays as "5.250 kW".
                data.Add((toolData.CECRating / 1000).ToString("n3") + " kW");
                data.Add("Design Factor");
                // The design factor is stored as a fraction, so 0.952 displays as "95.200 %".
                data.Add(toolData.DesignFactor.ToString("p3"));
                data.Add("CSI Rating");
                data.Add((toolData.CSIRating / 1000).ToString("n3") + " kW");
                data.Add("Incentive Rate");
                // The rate is in currency per watt, for example 2.5 displays as "$2.50/Watt" in a
                // US culture.
                data.Add(toolData.IncentiveRate.ToString("c") + "/Watt");
                data.Add("Incentive");
                data.Add(toolData.Incentive.ToString("c0"));
                data.Add("Optimal Tilt");
                data.Add(toolData.OptimalTilt.ToString("n0"));
                data.Add("Optimal Azimuth");
                data.Add(toolData.OptimalAzimuth.ToString("n0"));
            }
            else
            {
                headerIndexes = new[] { 0 };
                // Separates a capable site that has no current results from a site that cannot use
                // CSI at all.
                if (StaticGlobalData.IsCSICapable)
                {
                    data.Add("Data not available. Please upload the report to the CSI site.");
                }
                else
                {
                    data.Add("This location is not CSI capable.");
                }
            }
            dataLines = data.ToArray();
        }

        /// <summary>
        /// Writes the whole CSIToolData as XML; LoadReportData reads it back with the same
        /// serializer type.
        /// </summary>
        public void SaveReportData(XmlTextWriter xmlWriter)
        {
            CSIToolData toolData = StaticGlobalData.ToolData;
            XmlSerializer serializer = new XmlSerializer(typeof (CSIToolData));
            serializer.Serialize(xmlWriter, toolData);
        }

        /// <summary>
        /// The new object carries only the four editor selections. Its ratings are zero and its
        /// WebStatus is Stale from the CSIToolData constructor until UploadCSIDataIfNecessary
        /// copies in results.
        /// </summary>
        private CSIToolData CreateUpdatedToolData()
        {
            return new CSIToolData
                       {
                           CustomerType = this.reportEditor.CustomerType, 
                           UtilityType = this.reportEditor.UtilityType, 
                           IncentiveType = this.reportEditor.IncentiveType, 
                           MountingMethod = this.reportEditor.MountingMethod
                       };
        }

        /// <summary>
        /// Returns the fixed name "CSIToolData" to the host.
        /// </summary>
        public string GetDataName
        {
            get { return "CSIToolData"; }
        }

        /// <summary>
        /// Disables the menu first. This method never re-enables it; OnReportLoadComplete decides
        /// that afterwards from IsCSICapable.
        /// </summary>
        public void LoadReportData(XmlTextReader xmlReader)
        {
            this.menuItems.DisableMenuItems();

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(CSIToolData));
                CSIToolData toolData = (CSIToolData) serializer.Deserialize(xmlReader);

                // See if this data was generated against an older version of the web
                // site    
                if (toolData.WebStatus != WebStatus.Current && toolData.CECRating != 0 && toolData.CSIRating != 0 &&
                    toolData.CustomerType != 0 && toolData.DesignFactor != 0 && toolData.Incentive != 0 &&
                    toolData.IncentiveRate != 0 && toolData.UtilityType != 0)
                    toolData.WebStatus = WebStatus.Current;

                // By this point, a file saved with a non-Current status but with a nonzero CEC
                // rating, CSI rating, customer type, design factor, incentive, incentive rate and
                // utility type has been promoted to Current. Its stored values therefore show on
                // the report page. If reading fails, ToolData stays as it was; the exception is
                // not rethrown, and only a warning box is shown.
                StaticGlobalData.ToolData = toolData;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error while attempting to read CSI data from saved file: " + ex.Message,
                                "CSI Data Read Failure", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Hands the host the column defined in CSIColumnPercentCalculation.
        /// </summary>
        public PluginColumnData[] PluginColumnData
        {
            get { return CSIColumnPercentCalculation.PluginColumnData(); }
        }

        /// <summary>
        /// Ignores reports of other types. If the host never asked for editor pages, it builds an
        /// editor seeded from the current ToolData. On OK it replaces ToolData, uploads, refreshes
        /// the report and updates the menu. The editor is always disposed and cleared at the end,
        /// whatever the dialog result.
        /// </summary>
        public void OnReportEditComplete(DialogResult dialogResult)
        {
            if (!Host.CurrentReport.ReportType.Equals("CSI"))
                return;

            if (this.reportEditor == null)
            {
                this.reportEditor = new CSIReportEditor();
                CSIToolData toolData = StaticGlobalData.ToolData;
                if (toolData != null)
                {
                    this.reportEditor.CustomerType = toolData.CustomerType;
                    this.reportEditor.UtilityType = toolData.UtilityType;
                    this.reportEditor.IncentiveType = toolData.IncentiveType;
                    this.reportEditor.MountingMethod = toolData.MountingMethod;
                }
            }

            if (dialogResult == DialogResult.OK)
            {
                // ToolData must be replaced before the upload, because Upload reads the utility,
                // customer, incentive and mounting choices from it.
                StaticGlobalData.ToolData = this.CreateUpdatedToolData();
                CSIUploadAlternate.UploadCSIDataIfNecessary();
                // The report is refreshed after the upload, so the page reflects the new WebStatus
                // and results.
                Host.CurrentReport.Update();

                if (StaticGlobalData.IsCSICapable)
                    this.menuItems.EnableMenuItems();
                else
                    this.menuItems.DisableMenuItems();
            }

            // Runs for any dialog result. The next edit therefore starts from a new editor built
            // by GetPluginReportEditorPages.
            if (this.reportEditor != null)
            {
                if (!this.reportEditor.IsDisposed)
                    this.reportEditor.Dispose();
                this.reportEditor = null;
            }
        }

        /// <summary>
        /// Applies the same menu rule as after an edit, but only for reports of type "CSI".
        /// </summary>
        public void OnReportLoadComplete(IReport report)
        {
            if (!Host.CurrentReport.ReportType.Equals("CSI"))
                return;

            if (StaticGlobalData.IsCSICapable)
                this.menuItems.EnableMenuItems();
            else
                this.menuItems.DisableMenuItems();
        }

        public void OnCloseReport()
        {
            // Marks the web results as no longer current, so no stale values are presented as
            // current.
            StaticGlobalData.WebStatus = WebStatus.Stale;

            this.menuItems.DisableMenuItems();
        }

        /// <summary>
        /// This getter has side effects. Each read disposes the previous editor and creates a new
        /// one seeded from ToolData. The returned page holds delegates bound to that new editor
        /// instance.
        /// </summary>
        public PluginReportEditorPage[] GetPluginReportEditorPages
        {
            get
            {
                if (this.reportEditor != null)
                {
                    this.reportEditor.Dispose();
                    this.reportEditor = null;
                }

                this.reportEditor = new CSIReportEditor();
                CSIToolData toolData = StaticGlobalData.ToolData;
                if (toolData != null)
                {
                    this.reportEditor.CustomerType = toolData.CustomerType;
                    this.reportEditor.UtilityType = toolData.UtilityType;
                    this.reportEditor.IncentiveType = toolData.IncentiveType;
                    this.reportEditor.MountingMethod = toolData.MountingMethod;
                }
                PluginReportEditorPage reportPage = new PluginReportEditorPage(
                    this.reportEditor.GetPanel, 
                    reportEditPageTitle, 
                    3, 
                    this.reportEditor.GetValidator, 
                    this.reportEditor.GetOnShow);

                return new[] { reportPage };
            }
        }

        /// <summary>
        /// Returns null, so the plug-in contributes no title-page data pairs.
        /// </summary>
        public string[] GetTitlePageDataPairs(IReport report)
        {
            return null;
        }
    }

    /// <summary>
    /// Holds the values scraped from the result page. CECRating and CSIRating are in watts, because
    /// ExtractResults multiplies the page's figures by 1000. DesignFactor is a fraction.
    /// </summary>
    public class WebResults
    {
        public string ReferenceZip { get; set; }
        public double ReferenceTilt { get; set; }
        public double DesignCorr { get; set; }
        public double GeographicCorr { get; set; }
        public double DesignFactor { get; set; }
        public double CECRating { get; set; }
        public double CSIRating { get; set; }
        public double IncentiveRate { get; set; }
        public double Incentive { get; set; }
        public double OptimalTilt { get; set; }
        public double OptimalAzimuth { get; set; }
    }
}
