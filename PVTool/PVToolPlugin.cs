/*
 * Connects the PV tool to its host application. InitializePlugin stores the host in a static
 * property that the column callbacks also read. It then builds the column list, registers the "PV"
 * report type, creates shared tool data and editor objects, and starts a background update check.
 * Host.UseSystemLosses selects one of two loss models throughout: categorized system losses or
 * derate settings. Loading a PV or CSI report copies its panels, inverters and loss settings into
 * StaticToolData and the editors, converting between the two models so the report keeps only the
 * active one. Editing and closing rebuild the editors, and closing also resets the column data and
 * the tool data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrinoTra.Plugin.Attributes;
using BrinoTra.Plugin.Interfaces;
using PVTool.ColumnCalculations;
using BrinoTra.Plugin.Types;
using System.Threading;
using System.Xml;
using PVTool.Resources;

namespace PVTool
{
	[MELRIREXToolPlugIn("This plug-in implements the PV functionality")]
	public class PVToolPlugin : IPlugin
	{
        /// <summary>
        /// Static so the static column callbacks can reach the current report; it stays null until
        /// InitializePlugin runs.
        /// </summary>
        public static IHost Host { get; private set; }

		public string GetDataName
		{
			get { return "PVToolData"; }
		}

		public string GetPluginName
		{
			get{ return TextMessages.PV; }
		}

		public string GetPluginVersion
		{
			get { return "1.0"; }
		}

		public void RestoreDefaultSettings()
		{
			UserConfiguration.RestoreDefaultFile();
		}

		public void InitializePlugin(IHost host)
		{
            // Host is assigned first because later steps, and any column header built afterwards,
            // read it.
            Host = host;

            // The same five columns serve both PluginColumnData and OnCloseReport, and the list is
            // null until this runs.
            _columnList = new List<BaseColumnCalculation>
            {
                new ACEnergyEfficiencyColumn(),
                new ActualACEnergyColumn(),
                new ActualUnshadedACEnergyColumn(),
                new IdealACEnergyColumn(),
                new ActualCostSavingsColumn()
            };

            host.AddReportType("PV");

			StaticToolData.ToolData = new ToolData();
			StaticReportEditor.InvertersAndPanels = new ReportEditorInvertersAndPanels();

            // Only the editor for the active loss model is created here, and the other static
            // editor keeps whatever value it already had.
            if (Host.UseSystemLosses)
            {
                StaticReportEditor.SystemLosses = new ReportEditorSystemLosses();
            }
            else
            {
                StaticReportEditor.Derate = new ReportEditorDerate();
            }

            var dataPath = Host.GetApplicationDataDirectory();
			EquipmentLists.EquipmentPath( dataPath );

            // The update check runs on its own thread so initialization returns without waiting
            // for it, and nothing joins the thread afterwards.
            var updateThread = ThreadFactory.CreateThread(GetUpdatesThread);
            updateThread.Start();
		}

	    private static void GetUpdatesThread()
		{
			EquipmentLists.CheckSPFWebsiteForUpdate();
		}

        /// <summary>
        /// Always returns two pages: inverters and panels at order 3, and either system losses or
        /// derate settings at order 4. The ?? fallbacks supply a new editor when the static one has
        /// not been created.
        /// </summary>
        public PluginReportEditorPage[] GetPluginReportEditorPages
        {
            get
            {
                var invertersAndPanels = StaticReportEditor.InvertersAndPanels ?? new ReportEditorInvertersAndPanels();
                var text = TextMessages.InvertersAndPanels;
                var invertersAndPanelsOrder = 3;
                var reportEditorPages = new PluginReportEditorPage[2];
                reportEditorPages[0] = new PluginReportEditorPage(invertersAndPanels.GetPanel, text, invertersAndPanelsOrder, invertersAndPanels.GetValidator, invertersAndPanels.GetOnShow);
                PluginReportEditorPage page;

                if (Host.UseSystemLosses)
                {
                    var systemLosses = StaticReportEditor.SystemLosses ?? new ReportEditorSystemLosses();
                    page = new PluginReportEditorPage(systemLosses.GetPanel, "System Losses Categories", 4, systemLosses.GetValidator, systemLosses.GetOnShow);
                }
                else
                {
                    var derate = StaticReportEditor.Derate ?? new ReportEditorDerate();
                    var derateSettings = TextMessages.DerateSettings;
                    page = new PluginReportEditorPage(derate.GetPanel, derateSettings, 4, derate.GetValidator, derate.GetOnShow);
                }

                reportEditorPages[1] = page;
                return reportEditorPages;
            }
        }

		public void SaveReportData(XmlTextWriter xmlWriter)
		{
			//nothing to do
		}

		public void LoadReportData(XmlTextReader xmlReader)
		{
			//do nothing. inverters and panels are stored with the report so that each report can have a different panel selection
		}

		public void OnReportLoadComplete(IReport clonedReport)
		{
			// Report types containing "PV", or exactly equal to "CSI", are handled here, and every
			// other type leaves the global data unchanged.
			if ( clonedReport.ReportType.Contains( "PV" ) || clonedReport.ReportType.Equals( "CSI" ) )
			{
                var panelCharacteristics = clonedReport.PanelCharacteristics;
                var inverterCharacteristics = clonedReport.InverterCharacteristics;

                var globalToolData = StaticToolData.ToolData;
                globalToolData.PanelCharacteristics = panelCharacteristics;
                globalToolData.InverterCharacteristics = inverterCharacteristics;
                globalToolData.ModuleType = clonedReport.ModuleType;
                globalToolData.UseMicroinverters = clonedReport.UseMicroinverters;
                globalToolData.UsePVOptimizers = clonedReport.UsePVOptimizers;
                // The optimizer name is cleared when optimizers are off, so a name from an earlier
                // report does not carry over.
                if (globalToolData.UsePVOptimizers)
                {
                    globalToolData.PVOptimizerName = clonedReport.PVOptimizerName;
                }
                else
                {
                    globalToolData.PVOptimizerName = null;
                }

                // Relies on InitializePlugin having created this editor, since the call is made
                // without a null check.
                StaticReportEditor.InvertersAndPanels.SetEditorControlsFromGlobalData(clonedReport);

                if (Host.UseSystemLosses)
                {
                    var systemLosses = clonedReport.SystemLosses;
                    // In loss mode, a report without categorized losses gets them converted from
                    // its derate settings, or from the user configuration when it has neither. The
                    // result is written back to the report.
                    if (systemLosses == null || !systemLosses.UseCategories)
                    {
                        systemLosses = clonedReport.DerateSettings != null
                                           ? SystemLosses.ConvertFrom(clonedReport.DerateSettings)
                                           : Host.UserConfigSystemLosses;
                        clonedReport.SystemLosses = systemLosses;
                    }
                    globalToolData.SystemLosses = systemLosses;

                    // The derate settings are cleared on both the report and the global data, so
                    // only the system-losses model remains.
                    clonedReport.DerateSettings = null;
                    globalToolData.DerateSettings = null;

                    StaticReportEditor.SystemLosses.SetEditorControlsFromGlobalData();
                }
                else
                {
                    var derateSettings = clonedReport.DerateSettings;
                    // In derate mode, missing settings are built from the stored system loss, or
                    // the default when none is stored, plus the inverter derate.
                    if (derateSettings == null)
                    {
                        var systemLoss = clonedReport.SystemLosses == null
                                             ? SystemLosses.DefaultSystemLosses
                                             : clonedReport.SystemLosses.SystemLoss;
                        var deRate = inverterCharacteristics.DeRate;
                        if (globalToolData.UsePVOptimizers)
                        {
                            // With PV optimizers the inverter factor is cut by 1%, so 0.96 becomes
                            // 0.9504.
                            deRate *= 0.99;
                        }

                        derateSettings = SystemLosses.ConvertToDerateClass(systemLoss, deRate);
                    }
                    globalToolData.DerateSettings = derateSettings;

                    // The opposite clearing applies here, so a derate-mode report carries no
                    // system losses.
                    clonedReport.SystemLosses = null;
                    globalToolData.SystemLosses = null;
                    StaticReportEditor.Derate.SetEditorControlsFromGlobalData();
                }
			}
		}

		private List<BaseColumnCalculation> _columnList;

		public PluginColumnData[] PluginColumnData
		{
			get
			{
                // Each read asks every column for a fresh descriptor, kept in the order of
                // _columnList.
                var columnCalculations = new List<PluginColumnData>();

			    foreach ( var item in _columnList )
			    {
			        columnCalculations.Add(item.PluginColumnData());
			    }

				return columnCalculations.ToArray();
			}
		}

		public void OnReportEditComplete(DialogResult dialogResult)
		{
            var currentReport = PVToolPlugin.Host.CurrentReport;

            // Returns early for non-PV reports, and otherwise runs the same way for every dialog
            // result.
            if (!currentReport.ReportType.Contains("PV") && !currentReport.ReportType.Equals("CSI"))
                return;

            // New editor objects are created and then filled from the current report and the
            // global data, replacing any state left over from the dialog.
            StaticReportEditor.InvertersAndPanels = new ReportEditorInvertersAndPanels();
            StaticReportEditor.InvertersAndPanels.SetEditorControlsFromGlobalData(currentReport);

            if (Host.UseSystemLosses)
            {
                StaticReportEditor.SystemLosses = new ReportEditorSystemLosses();
                StaticReportEditor.SystemLosses.SetEditorControlsFromGlobalData();
            }
            else
            {
                StaticReportEditor.Derate = new ReportEditorDerate();
                StaticReportEditor.Derate.SetEditorControlsFromGlobalData();
            }
		}

		public void OnCloseReport()
		{
			// Each column clears its data first, then the editors for the active loss model and
			// the shared tool data are replaced with fresh instances.
			foreach ( var col in _columnList )
			{
				col.ClearData();
			}

			StaticReportEditor.InvertersAndPanels = new ReportEditorInvertersAndPanels();
            if (Host.UseSystemLosses)
            {
                StaticReportEditor.SystemLosses = new ReportEditorSystemLosses();
            }
            else
            {
                StaticReportEditor.Derate = new ReportEditorDerate();
            }
			StaticToolData.ToolData = new ToolData();
		}

        public string[] GetTitlePageDataPairs(IReport report)
        {
            // Returns null for reports whose type contains neither "PV" nor "CSI".
            if (report.ReportType.Contains("PV") || report.ReportType.Contains("CSI"))
            {
                var titlePairList = BuildTitlePageListPairs(report);
                var titlePairsArray = titlePairList.ToArray();
                return titlePairsArray;
            }
            return null;
        }

        private static ICollection<string> BuildTitlePageListPairs(IReport report)
        {
            // Produces a flat list that alternates label and value, where a pair of empty strings
            // acts as a spacer row. A null report gives an empty list. Electric cost and TSRF come
            // from Host.CurrentReport, while everything else comes from the report passed in.
            var titlePairList = new List<string>();
            // Add Data Pairs here.
            if (report != null)
            {
                var cultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
                var numberFormat = cultureInfo.NumberFormat;

                var electricCost = Host.CurrentReport.ElectricCost + " (" + numberFormat.CurrencySymbol + "/" + TextMessages.kWh + ")";
                var tsrf = Host.CurrentReport.TotalSolarResourceFraction;

                var panelCharacteristics = report.PanelCharacteristics;
                // Sizes are in watts, so 20 panels at 350 W give 7000 W, shown as "7.00 kW". With
                // a TSRF of 0.9, the DC size is 6300 W, shown as "6.30 kW".
                var stcSystemSize = panelCharacteristics.Count*panelCharacteristics.STCRating;
                var dcSystemSize = stcSystemSize * tsrf;

                var panelCharacteristicsCopy = report.PanelCharacteristics;
                titlePairList.Add(TextMessages.ElectricCost);
                titlePairList.Add(electricCost);
                titlePairList.Add("");
                titlePairList.Add("");
                var panelMake = !string.IsNullOrEmpty(panelCharacteristicsCopy.Manufacturer) 
                                    ? panelCharacteristicsCopy.Manufacturer 
                                    : TextMessages.NotSpecifiedWAB;
                titlePairList.Add(TextMessages.PanelMake);
                titlePairList.Add(panelMake);
                var panelModel = !string.IsNullOrEmpty(panelCharacteristicsCopy.Model) 
                                    ? panelCharacteristicsCopy.Model 
                                    : TextMessages.NotSpecifiedWAB;
                titlePairList.Add(TextMessages.PanelModel);
                titlePairList.Add(panelModel);
                titlePairList.Add("Module Type");
                titlePairList.Add(PluginEnumToString.Convert(report.ModuleType));
                titlePairList.Add(TextMessages.PanelCount);
                titlePairList.Add(panelCharacteristicsCopy.Count.ToString(System.Globalization.CultureInfo.CurrentCulture));
                titlePairList.Add(TextMessages.DCRatePP);
                titlePairList.Add(panelCharacteristicsCopy.STCRating.ToString("n1", System.Globalization.CultureInfo.CurrentCulture) + " " + TextMessages.Watts);
                titlePairList.Add("TSRF");
                // TSRF is a fraction shown as a percentage, so 0.9 appears as 90.0 percent.
                titlePairList.Add(tsrf.ToString("p1"));
                titlePairList.Add("");
                titlePairList.Add("");
                titlePairList.Add("STC System Size");
                titlePairList.Add((stcSystemSize/1000).ToString("n2", System.Globalization.CultureInfo.CurrentCulture) + " kW");
                if (Host.DisplayDCSystemSize)
                {
                    titlePairList.Add("DC System Size");
                    titlePairList.Add((dcSystemSize/1000).ToString("n2", System.Globalization.CultureInfo.CurrentCulture) + " kW");
                }

                var inverterCharacteristics = report.InverterCharacteristics;
                double derate;
                // In loss mode the derate comes from CalculateDerate, using the system loss and
                // the inverter efficiency, reduced 1% when optimizers are used. In derate mode it
                // is the stored SystemDerate. Both branches rely on OnReportLoadComplete having
                // filled the settings for the active mode.
                if (Host.UseSystemLosses)
                {
                        var systemLoss = report.SystemLosses.SystemLoss;
                        var efficiency = inverterCharacteristics.DeRate;
                        if (report.UsePVOptimizers)
                        {
                            efficiency *= 0.99;
                        }
                        derate = SystemLosses.CalculateDerate(systemLoss, efficiency);
                }
                else
                {
                    derate = report.DerateSettings.SystemDerate;
                }

                // AC size is the DC size times the derate, so 6300 W times 0.8 gives 5040 W, shown
                // as "5.04 kW". It appears only when the host enables it and the report has at
                // least one inverter.
                if (Host.DisplayACSystemSize && inverterCharacteristics.Count > 0)
                {
                    var acSystemSize = dcSystemSize * derate ;
                    titlePairList.Add("AC System Size");
                    titlePairList.Add((acSystemSize/1000).ToString("n2", System.Globalization.CultureInfo.CurrentCulture) + " kW");
                }

                titlePairList.Add("");
                titlePairList.Add("");

                // The inverter block appears only when the report has at least one inverter.
                if (inverterCharacteristics.Count > 0)
                {
                    var inverterCharacteristicsCopy = report.InverterCharacteristics;
                    var inverterMake = !string.IsNullOrEmpty(inverterCharacteristicsCopy.Manufacturer) 
                                            ? inverterCharacteristicsCopy.Manufacturer 
                                            : TextMessages.NotSpecifiedWAB;
                    titlePairList.Add(TextMessages.InverterMake);
                    titlePairList.Add(inverterMake);
                    var inverterModel = !string.IsNullOrEmpty(inverterCharacteristicsCopy.Model) 
                                            ? inverterCharacteristicsCopy.Model
                                            : TextMessages.NotSpecifiedWAB;
                    if (report.UseMicroinverters)
                    {
                        // A microinverter setup is marked by a suffix on the model, and a blank
                        // optimizer name is shown as an empty value.
                        inverterModel = $"{inverterModel} (Microinverter)";
                    }
                    titlePairList.Add(TextMessages.InverterModel);
                    titlePairList.Add(inverterModel);
                    if (report.UsePVOptimizers)
                    {
                        var pvoName = report.PVOptimizerName;
                        if (string.IsNullOrWhiteSpace(pvoName))
                        {
                            pvoName = string.Empty;
                        }
                        titlePairList.Add("PV Optimizer");
                        titlePairList.Add(pvoName);
                    }
                    titlePairList.Add(TextMessages.InverterCount);
                    titlePairList.Add(inverterCharacteristicsCopy.Count.ToString(System.Globalization.CultureInfo.CurrentCulture));
                    if (Host.UseSystemLosses)
                    {
                        var systemLoss = report.SystemLosses.SystemLoss;
                        // Efficiency is recomputed the same way as for the derate above, so the
                        // two displays agree.
                        var efficiency = inverterCharacteristics.DeRate;
                        if (report.UsePVOptimizers)
                        {
                            efficiency *= 0.99;
                        }
                        titlePairList.Add("Inverter Efficiency");
                        titlePairList.Add(efficiency.ToString("p1", System.Globalization.CultureInfo.CurrentCulture));
                        titlePairList.Add("System Loss Percentage");
                        titlePairList.Add(systemLoss.ToString("p1", System.Globalization.CultureInfo.CurrentCulture));
                    }
                    else
                    {
                        var derateSettings = report.DerateSettings;
                        string derateMethod;
                        // The derate method is chosen in order: components first, then inverter
                        // only, and otherwise the system setting.
                        if (derateSettings.UseComponents)
                        {
                            derateMethod = TextMessages.UsingComponents;
                        }
                        else if (derateSettings.UseInverter)
                        {
                            derateMethod = TextMessages.InverterDerateOnly;
                        }
                        else
                        {
                            derateMethod = TextMessages.SystemSetting;
                        }
                        titlePairList.Add(TextMessages.DerateMethod);
                        titlePairList.Add(derateMethod);
                        titlePairList.Add(TextMessages.DerateFactor);
                        titlePairList.Add(derateSettings.SystemDerate.ToString("n3", System.Globalization.CultureInfo.CurrentCulture));
                    }

                    var plugInResult = report.GetAggregateColumnDataById(ACEnergyEfficiencyColumn.ColumnId);
                    // The thirteenth aggregate entry of the efficiency column is shown, and only
                    // when at least 13 entries exist.
                    if (plugInResult != null && plugInResult.Count >= 13)
                    {
                        titlePairList.Add("AC Energy Efficiency");
                        titlePairList.Add(plugInResult[12]);
                    }
                }
            }
            return titlePairList;
        }
    }
}
