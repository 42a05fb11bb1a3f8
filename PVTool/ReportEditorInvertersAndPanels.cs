/*
 * Binds this form's equipment panel into a host report editor, which gets the panel, a show
 * callback and a validation callback through three properties. When the page is shown, the show
 * callback reloads the equipment lists for PV or CSI report types. It then restores the panel and
 * inverter choices from the shared ToolData or, failing that, from the saved user configuration.
 * The validator reads the controls back, checks the numeric fields and writes the results into
 * ToolData, the user configuration and the report. Bulk updates set _ignoreEvent so that the
 * change handlers stay quiet. Because those handlers are skipped, each bulk path calls
 * FillPanelModels, UpdateTotalWattage and UpdateEquipmentControls itself, in the order the combos
 * depend on.
 */
using PVTool.Resources;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;

namespace PVTool
{
    public partial class ReportEditorInvertersAndPanels : Form
    {
        #region Constants
        /// <summary>
        /// Tolerance for double comparisons. It detects the -1 STC rating in UpdateTotalWattage and
        /// tells whether a CheckDouble bound equals Double.MinValue or Double.MaxValue, which turns
        /// that side of the check off.
        /// </summary>
        const double EPSILON = 0.0001;
        /// <summary>
        /// Placeholder shown in the optimizer name box. Entering the box clears it and leaving it
        /// blank restores it. Validation treats it as no name and stores NameNotProvided instead.
        /// </summary>
        const string PVOptimizerNameLabel = "[PV Optimizer Name]";
        /// <summary>
        /// Stored in the report when the placeholder was left in place.
        /// SetEditorControlsFromGlobalData turns it back into the placeholder when it restores the
        /// page.
        /// </summary>
        const string NameNotProvided = "Name not provided";
        #endregion Constants

        #region Class Variables
        /// <summary>
        /// While true, the change handlers return at once and CheckDouble and validation skip
        /// setting error icons. Callers save the old value and restore it in a finally block, so a
        /// nested call (SetEditorControlsFromGlobalData into CommonInit) does not clear it too
        /// early.
        /// </summary>
        private bool _ignoreEvent;
        /// <summary>
        /// Together with _currentReportType, lets a repeat show of the same report type skip
        /// re-initializing, so edits made on the page survive.
        /// </summary>
        private bool _initializedEquipment;
        /// <summary>
        /// Panel area in square meters. It comes from the saved characteristics or the selected
        /// panel's Area, and CommonInit resets it to 0. It is passed through unchanged into every
        /// PanelCharacteristics this form builds.
        /// </summary>
        private double _moduleArea;
        /// <summary>
        /// Report type last initialized; reset to TextMessages.none when a shown type is neither PV
        /// nor CSI.
        /// </summary>
        private String _currentReportType = TextMessages.none;
        #endregion Class Variables

        #region Constructor
        /// <summary>
        /// After the controls are built, turns the microinverter/optimizer section off and fills
        /// the module type list.
        /// </summary>
        public ReportEditorInvertersAndPanels()
        {
            InitializeComponent();

            //Hide PVOptimizer
            ckbUseMicroinvertersOrPVOptimizers.Checked = false;
            // Preselects microinverter so that one of the two radio buttons is already checked
            // when the section is enabled.
            rbMicroinverter.Checked = true;
            rbMicroinverter.Enabled = false;
            rbPVOptimizer.Enabled = false;
            txtPVOptimizerName.Enabled = false;
            txtPVOptimizerName.Text = PVOptimizerNameLabel;

            //Module Type
            cmbModuleType.Items.Add(ModuleType.Standard);
            // Entry order matters: GetModuleTypeIndex and GetModuleType cast straight between this
            // list's index and ModuleType, so positions 0, 1 and 2 must line up with the enum
            // values.
            cmbModuleType.Items.Add(ModuleType.Premium);
            cmbModuleType.Items.Add("Thin Film");
            cmbModuleType.SelectedIndex = 0;
        }
        #endregion Constructor

        /// <summary>
        /// Lets other code reach the derate box directly.
        /// </summary>
        public TextBox TxtInverterDerate
        { get { return txtInverterDerate; } }

        #region Report Editor Methods & Fields
        /// <summary>
        /// The host embeds this panel in its own page rather than showing the form itself.
        /// </summary>
        public Panel GetPanel
        {
            get
            {
                return panPanelsAndInverters;
            }
        }

        /// <summary>
        /// Method group converted to the host's validator delegate; returning false keeps the user
        /// on this page.
        /// </summary>
        public ReportPageValidate GetValidator
        {
            get
            {
                return ValidatePanelsAndInverters;
            }
        }

        public ReportPageShow GetOnShow
        {
            get
            {
                return new ReportPageShow(OnPageShow);
            }
        }

        /// <summary>
        /// Returns true for any report type containing "PV" or "CSI", which makes the page apply,
        /// and false for any other type. When the same type is already initialized, it returns true
        /// without touching the controls.
        /// </summary>
        private bool OnPageShow(IReport report)
        {
            String reportType = report.ReportType;

            if (_initializedEquipment && reportType.Equals(_currentReportType)) { return true; }

            // Substring tests: a type containing both strings is handled by the PV branch of
            // SetEditorControlsFromGlobalData, which tests "PV" first.
            if (reportType.Contains("PV") || reportType.Contains("CSI"))
            {
                SetEditorControlsFromGlobalData(report);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resets the page from the saved user configuration: reloads the make lists, sets the
        /// checkboxes, rating, derate and module type, and resets both counts to 1 and the area to
        /// 0. Events are suppressed, so model lists are filled explicitly after each make is
        /// chosen.
        /// </summary>
        [Localizable(false)]
        private void CommonInit(IReport report)
        {
            bool _oldIgnoreEventValue = _ignoreEvent;
            _ignoreEvent = true;
            try
            {
                // Must run first, because the make selections below look up items in the lists it
                // fills.
                LoadInvertersAndPanels();
                UserConfiguration config = UserConfiguration.GetSingleton();

                //Checkboxes
                ckbKnownPanels.Checked = config.UseKnownPanel;
                ckbKnownInverters.Checked = config.UseKnownInverter;

                //Handle Panel rating
                txtSTCRating.Text = config.DCRate.ToString(CultureInfo.CurrentCulture);
                txtInverterDerate.Text = config.Derate.ToString(CultureInfo.CurrentCulture);

                //Handle Panel area
                _moduleArea = 0;

                // reset panel and inverter counts
                udInverterCount.Value = 1;
                udPanelCount.Value = 1;

                // The rating and derate boxes are locked while a catalog item supplies those
                // values.
                txtInverterDerate.ReadOnly = ckbKnownInverters.Checked;
                txtSTCRating.ReadOnly = ckbKnownPanels.Checked;

                if (ckbKnownPanels.Checked)
                {
                    // IndexOf gives -1 when the saved make is missing, which clears the selection.
                    // cmbPanelMake.Text is then empty when it is passed to FillPanelModels.
                    cmbPanelMake.SelectedIndex = cmbPanelMake.Items.IndexOf(config.PanelMake);
                    FillPanelModels(cmbPanelMake.Text);
                    // Looks up the model among the items FillPanelModels has just added, so the
                    // call order above is required.
                    cmbPanelModel.SelectedIndex = GetPanelModelIndex(config.PanelModel);

                    cmbInverterMake.SelectedIndex = cmbInverterMake.Items.IndexOf(config.InverterMake);
                    FillInverterModels(cmbInverterMake.Text);
                    cmbInverterModel.SelectedIndex = GetInverterModelIndex(config.InverterModel);
                }

                cmbModuleType.SelectedIndex = GetModuleTypeIndex(config.ModuleType);

                // A negative cost means the report has none yet, so the configured default is
                // used.
                if (report.ElectricCost < 0)
                {
                    report.ElectricCost = config.Cost;
                }
                // The label takes the current thread culture's currency symbol; under en-US it
                // reads "($/" followed by TextMessages.kWh and ")".
                CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                System.Globalization.NumberFormatInfo formatInfo = culture.NumberFormat;
                lblCost.Text = "(" + formatInfo.CurrencySymbol + "/" + TextMessages.kWh + ")";
            }
            finally
            {
                _ignoreEvent = _oldIgnoreEventValue;
            }
        }

        /// <summary>
        /// Plain cast; only valid while the combo entries stay in enum order.
        /// </summary>
        private int GetModuleTypeIndex(ModuleType moduleType)
        {
            return (int)moduleType;
        }

        /// <summary>
        /// Returns the index of the first make whose normalized text equals the normalized
        /// makeName, or -1 if none does. Items that are not strings, or are empty, are skipped.
        /// </summary>
        private int GetFuzzyPanelMakeIndex(string makeName)
        {
            for (int i = 0; i < this.cmbPanelMake.Items.Count; i++)
            {
                string comboMake = this.cmbPanelMake.Items[i] as string;

                if (!string.IsNullOrEmpty(comboMake))
                {
                    if (FuzzyMatch(makeName, comboMake))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Same lookup as GetFuzzyPanelMakeIndex, run against the inverter make list.
        /// </summary>
        private int GetFuzzyInverterMakeIndex(string makeName)
        {
            for (int i = 0; i < this.cmbInverterMake.Items.Count; i++)
            {
                string comboMake = this.cmbInverterMake.Items[i] as string;

                if (!string.IsNullOrEmpty(comboMake))
                {
                    if (FuzzyMatch(makeName, comboMake))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Each item is tried first by exact model match, then by normalized match. The first hit
        /// in list order wins, so after sorting an earlier fuzzy hit can beat a later exact one.
        /// Items that are not SolarPanel are skipped, and -1 means no match.
        /// </summary>
        private int GetPanelModelIndex(string modelName)
        {
            for (int i = 0; i < cmbPanelModel.Items.Count; i++)
            {
                SolarPanel panel = cmbPanelModel.Items[i] as SolarPanel;
                if (panel != null)
                {
                    if (modelName == panel.Model)
                    {
                        return i;
                    }
                    else if (FuzzyMatch(modelName, panel.Model))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Same two-stage search as GetPanelModelIndex, run over SolarPanelInverter items.
        /// </summary>
        private int GetInverterModelIndex(string modelName)
        {
            for (int i = 0; i < cmbInverterModel.Items.Count; i++)
            {
                SolarPanelInverter inverter = cmbInverterModel.Items[i] as SolarPanelInverter;
                if (inverter != null)
                {
                    if (modelName == inverter.Model)
                    {
                        return i;
                    }
                    else if (FuzzyMatch(modelName, inverter.Model))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Two names match when their normalized forms are equal ordinal strings.
        /// </summary>
        private static bool FuzzyMatch(string str1, string str2)
        {
            if (Normalize(str1).Equals(Normalize(str2)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uppercases invariantly, then deletes company suffixes and punctuation in a fixed order;
        /// spaces are kept. "SHARP CORPORATION" is shortened before " CORPORATION" is removed, so
        /// it still leaves "SHARP CORP". For example, "Acme-Solar" and "ACME_SOLAR" both become
        /// "ACMESOLAR" and match.
        /// </summary>
        private static string Normalize(string param)
        {
            string normalizedString = param.ToUpperInvariant();
            normalizedString = normalizedString.Replace("SHARP CORPORATION", "SHARP CORP");
            normalizedString = normalizedString.Replace("SCIENCE AND TECHNOLOGY CO.,", "");
            normalizedString = normalizedString.Replace("INDUSTRY, LTD.", "");
            normalizedString = normalizedString.Replace(" CORPORATION", "");
            normalizedString = normalizedString.Replace(" LLC,", "");
            normalizedString = normalizedString.Replace(", LLC", "");
            normalizedString = normalizedString.Replace("INC,", "");
            normalizedString = normalizedString.Replace("INC.,", "");
            normalizedString = normalizedString.Replace("INC.", "");
            normalizedString = normalizedString.Replace(" INC", "");
            normalizedString = normalizedString.Replace("CO.", "");
            normalizedString = normalizedString.Replace("LTD.", "");
            normalizedString = normalizedString.Replace("@", "");
            normalizedString = normalizedString.Replace(".", "");
            normalizedString = normalizedString.Replace("_", "");
            normalizedString = normalizedString.Replace("-", "");
            normalizedString = normalizedString.Replace(",", "");
            return normalizedString;
        }

        /// <summary>
        /// Refills both make lists from EquipmentLists and empties the model lists, which belong to
        /// the previous make. BeginUpdate and EndUpdate sit in try/finally, so redrawing resumes
        /// even if the enumeration throws.
        /// </summary>
        [Localizable(false)]
        private void LoadInvertersAndPanels()
        {
            //Make Combo
            cmbPanelMake.BeginUpdate();
            try
            {
                cmbPanelMake.Items.Clear();
                cmbPanelModel.Items.Clear();
                //Adding "Make" objects
                foreach (string make in EquipmentLists.PanelManufacturers)
                {
                    cmbPanelMake.Items.Add(make);
                }
            }
            finally
            {
                cmbPanelMake.EndUpdate();
            }

            cmbInverterMake.BeginUpdate();
            try
            {
                cmbInverterMake.Items.Clear();
                cmbInverterModel.Items.Clear();
                //Adding "Make" objects
                foreach (string make in EquipmentLists.InverterManufacturers)
                {
                    cmbInverterMake.Items.Add(make);
                }
            }
            finally
            {
                cmbInverterMake.EndUpdate();
            }
            // Counts come from EquipmentLists totals, not from the number of combo items.
            lblPanelMakeCount.Text = EquipmentLists.GetPanelMakeCount.ToString(CultureInfo.CurrentCulture) + " " + TextMessages.Manufacturers;
            lblPanelModelCount.Text = EquipmentLists.GetPanelModelCount.ToString(CultureInfo.CurrentCulture) + " " + TextMessages.Models;
            lblInverterMakeCount.Text = EquipmentLists.GetInverterMakeCount.ToString(CultureInfo.CurrentCulture) + " " + TextMessages.Manufacturers;
            lblInverterModelCount.Text = EquipmentLists.GetInverterModelCount.ToString(CultureInfo.CurrentCulture) + " " + TextMessages.Models;
        }

        /// <summary>
        /// Pulls data from the globally available to set the values in the form
        /// </summary>
        /// <param name="report"></param>
        public void SetEditorControlsFromGlobalData(IReport report)
        {
            // Runs with events suppressed for the whole body; the finally block restores the
            // caller's flag on every return path.
            bool oldIgnoreEventValue = _ignoreEvent;
            _ignoreEvent = true;
            try
            {
                ToolData toolData = StaticToolData.ToolData;
                String reportType = report.ReportType;

                if ((_initializedEquipment && reportType.Equals(_currentReportType)))
                {
                    return;
                }
                // PV loads the lists through InitializeAll, leaves the known-equipment boxes
                // editable and shows the custom equipment group. CSI instead uses
                // InitializeNoUser, locks both boxes checked and hides the group.
                if (reportType.Contains("PV"))
                {
                    _currentReportType = reportType;
                    _initializedEquipment = true;
                    EquipmentLists.InitializeAll();
                    CommonInit(report);
                    // Checking both boxes after CommonInit overrides the configured values.
                    // UpdateEquipmentControls then applies the visibility and layout that the
                    // suppressed handlers would have set.
                    ckbKnownPanels.Checked = true;
                    ckbKnownInverters.Checked = true;
                    ckbKnownInverters.Enabled = true;
                    ckbKnownPanels.Enabled = true;
                    gbCustomEquipment.Visible = true;
                    UpdateEquipmentControls();
                }
                else if (reportType.Contains("CSI"))
                {
                    _currentReportType = reportType;
                    _initializedEquipment = true;
                    EquipmentLists.InitializeNoUser();
                    CommonInit(report);
                    ckbKnownPanels.Checked = true;
                    ckbKnownInverters.Checked = true;
                    ckbKnownInverters.Enabled = false;
                    ckbKnownPanels.Enabled = false;
                    gbCustomEquipment.Visible = false;
                    UpdateEquipmentControls();
                }
                else
                {
                    //We are going to do nothing!
                    _initializedEquipment = false;
                    _currentReportType = TextMessages.none;
                    return;
                }

                UserConfiguration config = UserConfiguration.GetSingleton();
                cmbModuleType.SelectedIndex = GetModuleTypeIndex(toolData.ModuleType);
                // Saved ToolData wins and supplies count, rating and area. Otherwise only make and
                // model come from the configuration, and the count and rating that CommonInit set
                // stay in place.
                PanelCharacteristics panelChar = toolData.PanelCharacteristics;
                if (null != panelChar)
                {
                    udPanelCount.Value = panelChar.Count;
                    txtSTCRating.Text = panelChar.STCRating.ToString("n1", CultureInfo.CurrentCulture);
                    _moduleArea = panelChar.AreaSquareMeters;
                }
                else if (!string.IsNullOrEmpty(config.PanelMake) && !string.IsNullOrEmpty(config.PanelModel))
                {
                    panelChar = new PanelCharacteristics { Manufacturer = config.PanelMake, Model = config.PanelModel };
                }

                if (null != panelChar && !string.IsNullOrEmpty(panelChar.Manufacturer) && !string.IsNullOrEmpty(panelChar.Model))
                {
                    ckbKnownPanels.Checked = true;
                    txtSTCRating.ReadOnly = ckbKnownPanels.Checked;
                    int parMakeIndex;
                    // Exact text first, then the normalized lookup, so list entries with a
                    // different suffix or punctuation are still found.
                    parMakeIndex = cmbPanelMake.Items.IndexOf(panelChar.Manufacturer);
                    if (-1 == parMakeIndex)
                    {
                        parMakeIndex = GetFuzzyPanelMakeIndex(panelChar.Manufacturer);
                    }
                    // A missing make unchecks the catalog option, logs through the host and tells
                    // the user. Selecting -1 below then leaves Text empty, and the model list is
                    // filled for an empty make.
                    if (-1 == parMakeIndex)
                    {
                        ckbKnownPanels.Checked = false;
                        ckbKnownPanels.Enabled = true;
                        string msg = string.Format(CultureInfo.CurrentCulture, TextMessages.PanelManufacturerNotFound, panelChar.Manufacturer);
                        PVToolPlugin.Host.LogError(msg);
                        MessageBox.Show(msg, TextMessages.EquipmentListHasChanged, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    cmbPanelMake.SelectedIndex = parMakeIndex;
                    FillPanelModels(cmbPanelMake.Text);

                    int panelModelIndex;
                    panelModelIndex = GetPanelModelIndex(panelChar.Model);
                    // Warns about the model only when the make was found, so each panel produces
                    // at most one message.
                    if (panelModelIndex == -1 && parMakeIndex != -1)
                    {
                        ckbKnownPanels.Checked = false;
                        ckbKnownPanels.Enabled = true;
                        string msg = string.Format(CultureInfo.CurrentCulture, TextMessages.PanelModelNotFound, panelChar.Model, panelChar.Manufacturer);
                        PVToolPlugin.Host.LogError(msg);
                        MessageBox.Show(msg, TextMessages.EquipmentListHasChanged, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    cmbPanelModel.SelectedIndex = panelModelIndex;
                    // Needed because the model's change handler is suppressed. When a catalog
                    // panel is selected, it also overwrites the rating box with that panel's
                    // rating.
                    UpdateTotalWattage();
                }
                else
                {
                    ckbKnownPanels.Checked = false;
                    ckbKnownPanels.Enabled = true;
                    cmbPanelMake.SelectedIndex = -1;
                    cmbPanelModel.SelectedIndex = -1;
                }

                // Always shown, since CommonInit has already replaced a negative cost with the
                // configured one.
                txtCost.Text = report.ElectricCost.ToString(CultureInfo.CurrentCulture);

                InverterCharacteristics inverterChar = toolData.InverterCharacteristics;
                if (null != inverterChar)
                {
                    udInverterCount.Value = inverterChar.Count;
                    double deRate = inverterChar.DeRate;
                    // "0.0##" keeps at least one decimal: 0.96 shows as "0.96" and 1 as "1.0".
                    txtInverterDerate.Text = deRate.ToString("0.0##", CultureInfo.CurrentCulture);
                }
                else if (!string.IsNullOrEmpty(config.InverterMake) && !string.IsNullOrEmpty(config.InverterModel))
                {
                    inverterChar = new InverterCharacteristics { Manufacturer = config.InverterMake, Model = config.InverterModel };
                }

                if (null != inverterChar && !string.IsNullOrEmpty(inverterChar.Manufacturer) && !string.IsNullOrEmpty(inverterChar.Model))
                {
                    ckbKnownInverters.Checked = true;
                    // Derate is locked for catalog inverters, and also when the inverter count is
                    // zero.
                    txtInverterDerate.ReadOnly = ckbKnownInverters.Checked || udInverterCount.Value == 0;
                    int parMakeIndex;
                    parMakeIndex = cmbInverterMake.Items.IndexOf(inverterChar.Manufacturer);
                    if (-1 == parMakeIndex)
                    {
                        parMakeIndex = GetFuzzyInverterMakeIndex(inverterChar.Manufacturer);
                    }
                    if (-1 == parMakeIndex)
                    {
                        ckbKnownInverters.Checked = false;
                        ckbKnownInverters.Enabled = true;
                        string msg = string.Format(CultureInfo.CurrentCulture, TextMessages.InverterManufacturerNotFound, inverterChar.Manufacturer);
                        PVToolPlugin.Host.LogError(msg);
                        MessageBox.Show(msg, TextMessages.EquipmentListHasChanged, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    }
                    // Same fallback as for panels: a missing make leaves the selection at -1 and
                    // fills the models for an empty make.
                    cmbInverterMake.SelectedIndex = parMakeIndex;
                    FillInverterModels(cmbInverterMake.Text);

                    int inverterModelIndex;
                    inverterModelIndex = GetInverterModelIndex(inverterChar.Model);
                    if (inverterModelIndex == -1 && parMakeIndex != -1)
                    {
                        ckbKnownInverters.Checked = false;
                        ckbKnownInverters.Enabled = true;
                        string msg = string.Format(CultureInfo.CurrentCulture, TextMessages.InverterModelNotFound, inverterChar.Model, inverterChar.Manufacturer);
                        PVToolPlugin.Host.LogError(msg);
                        MessageBox.Show(msg, TextMessages.EquipmentListHasChanged, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    }
                    cmbInverterModel.SelectedIndex = inverterModelIndex;
                    // Also overwrites the derate box with the selected inverter's weighted
                    // efficiency, replacing the value restored above.
                    UpdateInverterDescriptionFromSelected();
                }
                else
                {
                    ckbKnownInverters.Checked = false;
                    ckbKnownInverters.Enabled = true;
                    cmbInverterMake.SelectedIndex = -1;
                    cmbInverterModel.SelectedIndex = -1;
                }

                // fill in microinverters or PV optimizers
                ckbUseMicroinvertersOrPVOptimizers.Checked = toolData.UseMicroinverters || toolData.UsePVOptimizers;

                if (toolData.UsePVOptimizers)
                {
                    // The stored "no name" marker goes back to showing the placeholder.
                    if (NameNotProvided.Equals(toolData.PVOptimizerName))
                    {
                        txtPVOptimizerName.Text = PVOptimizerNameLabel;
                    }
                    else
                    {
                        txtPVOptimizerName.Text = toolData.PVOptimizerName;
                    }
                }
                else
                {
                    txtPVOptimizerName.Text = PVOptimizerNameLabel;
                }

                // If both flags are set, microinverter wins. Checking a radio fires
                // rbMicroinverter_CheckedChanged, which enables the name box only for the
                // optimizer.
                if (toolData.UseMicroinverters)
                {
                    rbMicroinverter.Checked = true;
                }
                else if (toolData.UsePVOptimizers)
                {
                    rbPVOptimizer.Checked = true;
                }
                // Runs again because the not-found paths above may have unchecked a
                // known-equipment box since the first refresh.
                UpdateEquipmentControls();
            }
            finally
            {
                _ignoreEvent = oldIgnoreEventValue;
            }
        }

        /// <summary>
        /// This is the core report editor work.  Prevents moving to this page with incorrect values.  
        /// If values are correct, places them in the globally available variables.
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private bool ValidatePanelsAndInverters(IReport report)
        {
            // Creates the shared ToolData on first use, so later pages always find one.
            ToolData toolData = StaticToolData.ToolData;
            if (toolData == null)
            {
                toolData = new ToolData();
                StaticToolData.ToolData = toolData;
            }

            // Validate Panel Wattage & Inverter Derate
            errorAnalysis.SetError(txtSTCRating, null);
            // The rating must be at least 9.99 with no finite upper limit. PositiveInfinity keeps
            // the upper check active, but no parsed finite value exceeds it. For example, "9.5"
            // fails with the "less than 9.99" message.
            if (!CheckDouble(txtSTCRating, errorAnalysis, 9.99, double.PositiveInfinity, TextMessages.DCRate))
            {
                return false;
            }

            errorAnalysis.SetError(txtInverterDerate, null);
            // The derate must lie between 0.1 and 1.0 inclusive.
            if (!CheckDouble(txtInverterDerate, errorAnalysis, 0.1, 1.0, TextMessages.Derate))
            {
                return false;
            }

            //Verify user has selected a panel
            if (ckbKnownPanels.Checked)
            {
                errorAnalysis.SetError(cmbPanelMake, null);
                // Each check returns at the first failure; nothing is written to the configuration
                // or the report until all of them pass.
                if (cmbPanelMake.SelectedIndex == -1)
                {
                    // Only the error icon is skipped while events are suppressed; the page still
                    // fails validation.
                    if (!_ignoreEvent)
                    {
                        errorAnalysis.SetError(cmbPanelMake, TextMessages.SelectAPanelManufacturer);
                    }
                    return false;
                }
                errorAnalysis.SetError(cmbPanelModel, null);
                if (cmbPanelModel.SelectedIndex == -1)
                {
                    if (!_ignoreEvent)
                    {
                        errorAnalysis.SetError(cmbPanelModel, TextMessages.SelectAPanelModel);
                    }
                    return false;
                }
            }

            //Verify user has selected an inverter
            if (ckbKnownInverters.Checked)
            {
                errorAnalysis.SetError(cmbInverterMake, null);
                if (cmbInverterMake.SelectedIndex == -1)
                {
                    if (!_ignoreEvent)
                    {
                        errorAnalysis.SetError(cmbInverterMake, TextMessages.SelectAnInverterManufact);
                    }
                    return false;
                }
                errorAnalysis.SetError(cmbInverterModel, null);
                if (cmbInverterModel.SelectedIndex == -1)
                {
                    if (!_ignoreEvent)
                    {
                        errorAnalysis.SetError(cmbInverterModel, TextMessages.SelectAnInverterModel);
                    }
                    return false;
                }
            }

            // The cost must be 0 or more. Passing double.MaxValue turns the upper check off.
            if (!CheckDouble(txtCost, errorAnalysis, 0, double.MaxValue, TextMessages.Cost))
            {
                return false;
            }
            UserConfiguration config = UserConfiguration.GetSingleton();
            // Safe to parse after CheckDouble succeeded, since both use the current culture.
            double cost = double.Parse(txtCost.Text, CultureInfo.CurrentCulture);
            config.Cost = cost;
            report.ElectricCost = cost;

            PanelCharacteristics panel;
            if (ckbKnownPanels.Checked)
            {
                // For a catalog panel, make and model come from the combo text, which the Format
                // handler sets to the model name, and are saved as the new defaults. A custom
                // panel keeps the previously saved make and model in the configuration.
                PanelCharacteristics panelCharacteristics = new PanelCharacteristics()
                {
                    Manufacturer = cmbPanelMake.Text,
                    Model = cmbPanelModel.Text
                };
                config.PanelMake = panelCharacteristics.Manufacturer;
                config.PanelModel = panelCharacteristics.Model;
                panel = panelCharacteristics;
            }
            else
            {
                panel = new PanelCharacteristics();
            }

            // Count, rating and area always come from the controls, whether or not a catalog panel
            // is chosen.
            panel.Count = (int)udPanelCount.Value;
            panel.STCRating = double.Parse(txtSTCRating.Text, CultureInfo.CurrentCulture);
            panel.AreaSquareMeters = _moduleArea;
            config.DCRate = panel.STCRating;
            toolData.PanelCharacteristics = panel;
            ModuleType moduleType = GetModuleType();
            toolData.ModuleType = moduleType;
            config.ModuleType = moduleType;

            InverterCharacteristics inverter = new InverterCharacteristics();
            if (ckbKnownInverters.Checked)
            {
                inverter.Manufacturer = cmbInverterMake.Text;
                inverter.Model = cmbInverterModel.Text;
                config.InverterMake = inverter.Manufacturer;
                config.InverterModel = inverter.Model;
            }
            inverter.Count = (int)udInverterCount.Value;
            inverter.DeRate = double.Parse(txtInverterDerate.Text, CultureInfo.CurrentCulture);
            // DerateInverter is updated only for a custom inverter, while Derate is updated every
            // time.
            if (!ckbKnownInverters.Checked)
            {
                config.DerateInverter = inverter.DeRate;
            }
            config.Derate = inverter.DeRate;
            // Saved once, after every configuration field has been set.
            config.Save();
            toolData.InverterCharacteristics = inverter;
            report.InverterCharacteristics = toolData.InverterCharacteristics;
            report.PanelCharacteristics = toolData.PanelCharacteristics;
            report.ModuleType = toolData.ModuleType;
            // add microinverters or PV optimizers
            if (ckbUseMicroinvertersOrPVOptimizers.Checked)
            {
                report.UseMicroinverters = rbMicroinverter.Checked;
                report.UsePVOptimizers = rbPVOptimizer.Checked;

                if (report.UsePVOptimizers)
                {
                    // The placeholder means no name was typed.
                    if (PVOptimizerNameLabel.Equals(txtPVOptimizerName.Text))
                    {
                        report.PVOptimizerName = NameNotProvided;
                    }
                    else
                    {
                        report.PVOptimizerName = txtPVOptimizerName.Text;
                    }
                }
                else
                {
                    report.PVOptimizerName = null;
                }
            }
            else
            {
                report.UseMicroinverters = false;
                report.UsePVOptimizers = false;
                report.PVOptimizerName = null;
            }

            toolData.UseMicroinverters = report.UseMicroinverters;
            toolData.UsePVOptimizers = report.UsePVOptimizers;
            // A blank name, including the null set for microinverters or for no device, is stored
            // as the placeholder. The next restore therefore shows the placeholder text.
            toolData.PVOptimizerName = string.IsNullOrWhiteSpace(report.PVOptimizerName) ? PVOptimizerNameLabel : report.PVOptimizerName;

            return true;
        }

        /// <summary>
        /// Positions 0 to 2 map directly onto ModuleType. No selection (-1) or any other index
        /// gives Standard.
        /// </summary>
        private ModuleType GetModuleType()
        {
            int index = cmbModuleType.SelectedIndex;
            if ((index < 0) || (index > 2))
            {
                return ModuleType.Standard;
            }
            else
            {
                return (ModuleType)index;
            }
        }


        /// <summary>
        /// Parses with the current culture; both bounds are inclusive. A bound equal to
        /// Double.MinValue or Double.MaxValue (within EPSILON) turns that side off. For example,
        /// with bounds 0.1 and 1.0, "1.2" fails with the greater-than message and "0.1" passes.
        /// Error text is set only when events are not suppressed, but the result is returned either
        /// way.
        /// </summary>
        private bool CheckDouble(TextBox textBox, ErrorProvider errorProvider, double minValue, double maxValue, string fieldName)
        {
            double value;

            if (!Double.TryParse(textBox.Text, out value))
            {
                if (!_ignoreEvent)
                {
                    errorProvider.SetError(textBox, string.Format(CultureInfo.CurrentCulture, TextMessages.ParIsInvalid, fieldName));
                }
                return false;
            }


            if ((Math.Abs(minValue - Double.MinValue) > EPSILON) && (value < minValue))
            {
                if (!_ignoreEvent)
                {
                    errorProvider.SetError(textBox, TextMessages.ValueCannotBeLessThan + " " + minValue.ToString(CultureInfo.CurrentCulture));
                }
                return false;
            }
            else if ((Math.Abs(maxValue - Double.MaxValue) > EPSILON) && (value > maxValue))
            {
                if (!_ignoreEvent)
                {
                    errorProvider.SetError(textBox, TextMessages.ValueCannotBeGreaterThan + " " + maxValue.ToString(CultureInfo.CurrentCulture));
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shared by both known-equipment checkboxes. A zero inverter count is raised to 1, which
        /// runs udInverterCount_ValueChanged, before the layout is rebuilt.
        /// </summary>
        private void KnownPanelsOrInvertersCheckedChanged(object sender, EventArgs e)
        {
            if (_ignoreEvent)
            {
                return;
            }
            if (udInverterCount.Value == 0)
            {
                udInverterCount.Value = 1;
            }
            UpdateEquipmentControls();
        }

        /// <summary>
        /// Shows or hides the catalog panels and refreshes the wattage and inverter text. It then
        /// rebuilds the docker children from scratch, so only visible panels take up space.
        /// </summary>
        private void UpdateEquipmentControls()
        {
            panKnownInverters.Visible = this.ckbKnownInverters.Checked;
            panKnownPanels.Visible = this.ckbKnownPanels.Checked;

            UpdateTotalWattage();
            UpdateInverterDescriptionFromSelected();

            txtInverterDerate.ReadOnly = ckbKnownInverters.Checked || udInverterCount.Value == 0;
            txtSTCRating.ReadOnly = ckbKnownPanels.Checked;

            // Clear only detaches the panels; they stay alive in their fields and are added back
            // when visible again.
            panPanelInverterDocker.Controls.Clear();
            // Top-docked controls dock from the back of the z-order. Each BringToFront moves a
            // panel to the front, so it docks last, giving the order known inverters, known
            // panels, then settings, from top to bottom.
            if (panKnownInverters.Visible)
            {
                panPanelInverterDocker.Controls.Add(panKnownInverters);
                panKnownInverters.Parent = panPanelInverterDocker;
                panKnownInverters.Dock = DockStyle.Top;
                panKnownInverters.BringToFront();
            }
            if (panKnownPanels.Visible)
            {
                panPanelInverterDocker.Controls.Add(panKnownPanels);
                panKnownPanels.Parent = panPanelInverterDocker;
                panKnownPanels.Dock = DockStyle.Top;
                panKnownPanels.BringToFront();
            }
            panPanelInverterDocker.Controls.Add(panInverterAndPanelSettings);
            panInverterAndPanelSettings.Parent = panPanelInverterDocker;
            panInverterAndPanelSettings.Dock = DockStyle.Top;
            panInverterAndPanelSettings.BringToFront();
        }

        /// <summary>
        /// A new make refills the model list, which clears the model selection and its description.
        /// </summary>
        private void cmbInverterMake_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_ignoreEvent)
            {
                return;
            }
            errorAnalysis.SetError(cmbInverterMake, null);
            FillInverterModels(cmbInverterMake.Text);
        }

        /// <summary>
        /// Shows each inverter item by its Model, which also makes cmbInverterModel.Text the model
        /// name that validation stores. Items of other types show as blank.
        /// </summary>
        private void cmbInverterModel_Format(object sender, ListControlConvertEventArgs e)
        {
            SolarPanelInverter inv = e.ListItem as SolarPanelInverter;
            e.Value = inv == null ? String.Empty : inv.Model;
        }

        /// <summary>
        /// A new model selection updates the description and overwrites the derate box.
        /// </summary>
        private void cmbInverterModel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_ignoreEvent)
            {
                return;
            }
            errorAnalysis.SetError(cmbInverterModel, null);
            UpdateInverterDescriptionFromSelected();
        }

        /// <summary>
        /// A new panel make refills the model list and clears the wattage labels until a model is
        /// chosen.
        /// </summary>
        private void cmbPanelMake_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_ignoreEvent)
            {
                return;
            }
            errorAnalysis.SetError(cmbPanelMake, null);
            FillPanelModels(cmbPanelMake.Text);
        }

        /// <summary>
        /// Shows each panel item by its Model, in the same way as cmbInverterModel_Format.
        /// </summary>
        private void cmbPanelModel_Format(object sender, ListControlConvertEventArgs e)
        {
            SolarPanel panel = e.ListItem as SolarPanel;
            e.Value = panel == null ? String.Empty : panel.Model;
        }

        /// <summary>
        /// A new panel model copies its rating into the box and recomputes the total.
        /// </summary>
        private void cmbPanelModel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_ignoreEvent)
            {
                return;
            }
            errorAnalysis.SetError(cmbPanelModel, null);
            UpdateTotalWattage();
        }

        /// <summary>
        /// The panel count's minimum is 1, so the total is never computed for zero panels.
        /// </summary>
        private void udPanelCount_ValueChanged(object sender, System.EventArgs e)
        {
            if (_ignoreEvent)
            {
                return;
            }

            lock (udPanelCount)
            {
                UpdateTotalWattage();
            }
        }

        /// <summary>
        /// While the derate is valid, copies it to the separate derate editor if one exists. If the
        /// text no longer equals the selected inverter's derate string, the make and model are
        /// cleared. For example, an inverter at 96.5 gives "0.965", and typing "0.95" clears the
        /// selection. The comparison is on strings, so "0.9650" also clears it.
        /// </summary>
        private void txtInverterDerate_changed(object sender, System.EventArgs e)
        {
            if (_ignoreEvent)
            {
                return;
            }
            errorAnalysis.SetError(txtInverterDerate, null);
            if (CheckDouble(txtInverterDerate, errorAnalysis, 0.1, 1.0, TextMessages.Derate))
            {
                if (StaticReportEditor.Derate != null)
                {
                    StaticReportEditor.Derate.TxtDerateInverter = txtInverterDerate.Text;
                }
                if (cmbInverterModel.SelectedItem != null)
                {
                    SolarPanelInverter selectedInv = cmbInverterModel.SelectedItem as SolarPanelInverter;
                    if (!txtInverterDerate.Text.Equals(InverterDerateStr(selectedInv)))
                    {
                        // These assignments fire the combo handlers, which refill the models for
                        // an empty make.
                        cmbInverterMake.SelectedIndex = -1;
                        cmbInverterModel.SelectedIndex = -1;
                        UpdateInverterDescriptionFromSelected();
                    }
                }
            }
        }

        /// <summary>
        /// Accepts any rating of 0 or more while typing, which is looser than the 9.99 minimum
        /// enforced by validation.
        /// </summary>
        private void txtDCRate_TextChanged(object sender, System.EventArgs e)
        {
            if (_ignoreEvent)
            {
                return;
            }
            errorAnalysis.SetError(txtSTCRating, null);
            if (CheckDouble(txtSTCRating, errorAnalysis, 0, double.MaxValue, TextMessages.DCRate))
            {
                UpdateTotalWattage();
            }
        }

        /// <summary>
        /// Clears both labels first, so they stay blank unless a total can be computed. With
        /// catalog panels, the selected panel's rating is copied into the rating box (re-entering
        /// txtDCRate_TextChanged unless suppressed), and its area is recorded. For example, 250 W
        /// times 20 panels shows 5,000.0 W in the "n1" format. A rating of -1 leaves both labels
        /// blank. For custom panels, the total is computed only if the box parses.
        /// </summary>
        [Localizable(false)]
        private void UpdateTotalWattage()
        {
            lblPanelDescription.Text = string.Empty;
            lblPanelSystemTotal.Text = string.Empty;
            if (ckbKnownPanels.Checked)
            {
                SolarPanel p = cmbPanelModel.SelectedItem as SolarPanel;
                if (p != null)
                {
                    lblPanelDescription.Text = p.Description;
                    if (Math.Abs(p.STCRating - -1) > EPSILON)
                    {
                        txtSTCRating.Text = p.STCRating.ToString("n1", CultureInfo.CurrentCulture);
                        double systemTotal = p.STCRating * (int)this.udPanelCount.Value;
                        this.lblPanelSystemTotal.Text = TextMessages.SystemTotalWC + " " + systemTotal.ToString("n1", CultureInfo.CurrentCulture) + " " + TextMessages.Watts;
                   
                        _moduleArea = p.Area;
                        return;
                    }
                }
            }
            else
            {
                double overrideRating;
                if (double.TryParse(this.txtSTCRating.Text, out overrideRating))
                {
                    double systemTotal = overrideRating * (int)this.udPanelCount.Value;
                    lblPanelSystemTotal.Text = TextMessages.SystemTotalWC + " " + systemTotal.ToString("n1", CultureInfo.CurrentCulture) + " " + TextMessages.Watts;
                }
            }
        }

        /// <summary>
        /// A zero inverter count ignores the selection and blanks the description. Otherwise the
        /// selected inverter's description and derate are shown. With no selection, the derate box
        /// is left as it is.
        /// </summary>
        private void UpdateInverterDescriptionFromSelected()
        {
            SolarPanelInverter inverter = null;
            if (udInverterCount.Value > 0)
            {
                inverter = this.cmbInverterModel.SelectedItem as SolarPanelInverter;
            }
            if (null != inverter)
            {
                this.lblInverterDescription.Text = inverter.Description;
                this.txtInverterDerate.Text = InverterDerateStr(inverter);
            }
            else
            {
                this.lblInverterDescription.Text = String.Empty;
            }
        }

        /// <summary>
        /// Converts the percent efficiency to a fraction with at most three decimals: 96.5 gives
        /// "0.965" and 97 gives "0.97".
        /// </summary>
        private static string InverterDerateStr(SolarPanelInverter selectedInverter)
        {
            return (selectedInverter.WeightedEfficiency / 100).ToString("0.###", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A null list leaves the model combo empty. Clearing the items also clears the selection,
        /// so the description refresh at the end blanks it.
        /// </summary>
        private void FillInverterModels(string make)
        {
            List<SolarPanelInverter> modelList = EquipmentLists.GetInverters(make);
            cmbInverterModel.Items.Clear();
            cmbInverterModel.Text = String.Empty;
            cmbInverterModel.BeginUpdate();
            try
            {
                if (modelList != null)
                {
                    foreach (SolarPanelInverter inv in modelList)
                    {
                        cmbInverterModel.Items.Add(inv);
                    }
                }
                // Sorting applies to the items already added and to later additions.
                cmbInverterModel.Sorted = true;
            }
            finally
            {
                cmbInverterModel.EndUpdate();
            }
            UpdateInverterDescriptionFromSelected();
        }

        /// <summary>
        /// Same as FillInverterModels, except that sorting is turned on only when a list was
        /// returned, and the wattage labels are refreshed instead.
        /// </summary>
        private void FillPanelModels(string make)
        {
            List<SolarPanel> modelList = EquipmentLists.GetPanels(make);
            cmbPanelModel.Items.Clear();
            cmbPanelModel.Text = String.Empty;
            cmbPanelModel.BeginUpdate();
            try
            {
                if (modelList != null)
                {
                    foreach (SolarPanel p in modelList)
                    {
                        cmbPanelModel.Items.Add(p);
                    }
                    cmbPanelModel.Sorted = true;
                }
            }
            finally
            {
                cmbPanelModel.EndUpdate();
            }
            UpdateTotalWattage();
        }

        /// <summary>
        /// Snapshot of the current controls, without validation. Make and model are included even
        /// when the catalog option is off, and an unparsable rating becomes 0.
        /// </summary>
        public PanelCharacteristics PanelCharacteristics
        {
            get
            {
                return new PanelCharacteristics()
                           {
                               Manufacturer = this.cmbPanelMake.Text,
                               Model = this.cmbPanelModel.Text,
                               Count = (int)this.udPanelCount.Value,
                               STCRating = verifyAndParse(this.txtSTCRating.Text),
                               AreaSquareMeters = _moduleArea
                           };
            }
        }

        /// <summary>
        /// Snapshot of the inverter controls on the same terms; an unparsable derate becomes 0.
        /// </summary>
        public InverterCharacteristics InverterCharacteristics
        {
            get
            {
                return new InverterCharacteristics()
                           {
                               Manufacturer = this.cmbInverterMake.Text,
                               Model = this.cmbInverterModel.Text,
                               Count = (int)this.udInverterCount.Value,
                               DeRate = verifyAndParse(this.txtInverterDerate.Text)
                           };
            }
        }


        /// <summary>
        /// Current-culture parse that returns 0 instead of failing on bad text.
        /// </summary>
        private static double verifyAndParse(string p)
        {
            double result;
            if (double.TryParse(p, out result))
            {
                return result;
            }
            return 0;
        }
        #endregion // Report Editor Methods & Fields

        /// <summary>
        /// After the modal editor closes, the lists are reloaded and CommonInit runs against the
        /// host's current report. This resets both counts to 1, clears the area and restores
        /// selections from the configuration.
        /// </summary>
        private void btnAddEquipment_Click(object sender, EventArgs e)
        {
            string appDataPath = GeneralHelpers.GetApplicationDataDirectory();
            using (EditUserEquipmentLists _editUserEquipment = new EditUserEquipmentLists(appDataPath))
            {
                _editUserEquipment.ShowDialog();

                //Reload the equipment lists
                EquipmentLists.InitializeAll();
                IReport report = PVToolPlugin.Host.CurrentReport;
                CommonInit(report);
                UpdateEquipmentControls();
            }
        }

        /// <summary>
        /// The inverter count's minimum is 0, and zero means no inverter is used. The catalog
        /// inverter is unchecked, the derate is set to "1.0", and UpdateEquipmentControls locks the
        /// box because the count is zero. Any other count makes the derate box editable.
        /// </summary>
        private void udInverterCount_ValueChanged(object sender, EventArgs e)
        {
            if (_ignoreEvent)
            {
                return;
            }
            if (udInverterCount.Value == 0)
            {
                // Suppressed so that the checkbox and derate handlers do not react to these
                // programmatic changes.
                _ignoreEvent = true;
                ckbKnownInverters.Checked = false;
                txtInverterDerate.Text = (1.0).ToString("0.0##", CultureInfo.CurrentCulture);

                UpdateEquipmentControls();
                _ignoreEvent = false;
            }
            else
            {
                txtInverterDerate.ReadOnly = false;
            }
        }

        /// <summary>
        /// Runs whether or not events are suppressed. Turning the option on enables both radio
        /// buttons and selects microinverter. The name box is left disabled with the placeholder
        /// until PV optimizer is chosen. Turning it off disables everything and restores the
        /// placeholder.
        /// </summary>
        private void ckbUseMicroinvertersOrPVOptimizers_CheckedChanged(object sender, EventArgs e)
        {
            if (ckbUseMicroinvertersOrPVOptimizers.Checked)
            {
                rbMicroinverter.Enabled = true;
                rbPVOptimizer.Enabled = true;
                txtPVOptimizerName.Enabled = true;
                rbMicroinverter.Checked = true;

                // clear the name and text box
                txtPVOptimizerName.Enabled = false;
                txtPVOptimizerName.Text = PVOptimizerNameLabel;
            }
            else
            {
                rbMicroinverter.Enabled = false;
                rbPVOptimizer.Enabled = false;
                txtPVOptimizerName.Enabled = false;
                txtPVOptimizerName.Text = PVOptimizerNameLabel;
            }
        }

        /// <summary>
        /// Clears the placeholder so the user types into an empty box; a real name is left alone.
        /// </summary>
        private void txtPVOptimizerName_Enter(object sender, EventArgs e)
        {
            if (txtPVOptimizerName.Text.Equals(PVOptimizerNameLabel))
            {
                txtPVOptimizerName.Text = string.Empty;
            }
        }

        /// <summary>
        /// An empty or whitespace-only name reverts to the placeholder, which validation reads as
        /// no name.
        /// </summary>
        private void txtPVOptimizerName_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtPVOptimizerName.Text))
            {
                txtPVOptimizerName.Text = PVOptimizerNameLabel;
            }
        }

        /// <summary>
        /// The two radio buttons share a container and are mutually exclusive. The name box is
        /// therefore enabled exactly when PV optimizer is selected.
        /// </summary>
        private void rbMicroinverter_CheckedChanged(object sender, EventArgs e)
        {
            txtPVOptimizerName.Enabled = !rbMicroinverter.Checked;
        }
    }
}
