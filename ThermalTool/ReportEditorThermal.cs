/*
 * Runs a solar hot water settings page that a host shows for reports whose type contains
 * "Thermal". The constructor fills the collector manufacturer and model lists, then loads the
 * shared ThermalTool.ToolData into the controls in the host's metric or US units. Selection
 * changes cascade: picking a manufacturer refills the models, and picking a model updates the area
 * text and the custom-collector label. Collector count and tank volume edits write straight into
 * ToolData and refresh the storage-per-area guidance. Monthly arrays, tank temperature, make and
 * model are committed only when the host calls the validator, and user-defined collectors live in
 * a file that is read and rewritten whole.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using ThermalTool.Resources;

namespace ThermalTool
{
    public partial class ReportEditorThermal : Form
    {
        #region Member Variables

        /// <summary>
        /// Collector lookups by manufacturer and model go through this list; it is replaced with a
        /// new instance every time the dropdowns are rebuilt.
        /// </summary>
        private CollectorList _collectorList;

        #endregion

        #region Constructor

        public ReportEditorThermal()
        {
            InitializeComponent();
            // The lists must be filled before InitializeControlData, which restores the stored
            // make and model by searching the combo items.
            InitializeCollectorDropDownBoxes();
            InitializeControlData();
        }

        private void InitializeCollectorDropDownBoxes()
        {
            _collectorList = new CollectorList();

            var collectors = _collectorList.CollectorManufacturers;
            // Both lists are emptied; the models are refilled by the manufacturer selection
            // handler, which is triggered at the end of this method.
            cmbManufacturer.Items.Clear();
            cmbModel.Items.Clear();

            cmbManufacturer.BeginUpdate();
            try
            {
                foreach (string s in collectors)
                {
                    cmbManufacturer.Items.Add(s);
                }
            }
            finally
            {
                cmbManufacturer.EndUpdate();
            }

            // Setting the index raises SelectedIndexChanged, which fills cmbModel for the first
            // manufacturer and selects its first model, which in turn runs
            // cmbModel_SelectedIndexChanged.
            cmbManufacturer.SelectedIndex = 0;
        }

        private void InitializeControlData()
        {
            var toolData = ThermalTool.ToolData;
            bool useMetricUnits = ThermalTool.Host.UseMetricUnits;

            // A selection is restored only when both make and model are stored; otherwise the
            // first entries chosen by the rebuild stay selected.
            if (!string.IsNullOrEmpty(toolData.CollectorMake) && !string.IsNullOrEmpty(toolData.CollectorModel))
            {
                // A make missing from the list is saved as a user collector, which rebuilds the
                // lists, so the index is searched again.
                int index = cmbManufacturer.Items.IndexOf(toolData.CollectorMake);
                if ((index == -1) && (!string.IsNullOrEmpty(toolData.CollectorMake)))
                {
                    // Collector is user defined
                    AddUserCollector(toolData);
                    index = cmbManufacturer.Items.IndexOf(toolData.CollectorMake);
                }
                // Selecting the manufacturer fills cmbModel with that maker's models before the
                // model search below.
                cmbManufacturer.SelectedIndex = index;

                index = cmbModel.Items.IndexOf(toolData.CollectorModel);
                // A known make with an unknown model is also saved as a user collector, and the
                // rebuild resets the manufacturer to index 0.
                if ((index == -1) && (!string.IsNullOrEmpty(toolData.CollectorModel)))
                {
                    // Collector is user defined
                    AddUserCollector(toolData);
                    // The stored make is reselected so that cmbModel is reloaded before the model
                    // is searched again.
                    cmbManufacturer.SelectedIndex = cmbManufacturer.Items.IndexOf(toolData.CollectorMake);
                    index = cmbModel.Items.IndexOf(toolData.CollectorModel);
                }
                cmbModel.SelectedIndex = index;
            }

            //  These should have already been set when the collector name was changed
            //  but we set them here to try and catch case when NumericUpDown.Value 
            //  does not change
            udSHWCollectorCount.Value = toolData.CollectorCount;
            // The area text is built from the stored area and count, not from the collector entry
            // in the list.
            lblSHWCollectorArea.Text = GetCollectorAreaText(toolData.CollectorSquareMeters, toolData.CollectorCount);

            monthlyLoadControl1.Units  = useMetricUnits 
                ? TextMessages.LitersPerDayLC 
                : TextMessages.GallonsPerDayLC;
            monthlyWaterTempControl1.Units = useMetricUnits ? "°C" : "°F";

            lblTankTempUnits.Text = useMetricUnits ? "°C" : "°F";
            lblMainTankVolumeUnits.Text = useMetricUnits
                ? TextMessages.Liters
                : TextMessages.Gallons;
            lblSecondTankVolumeUnits.Text = useMetricUnits
                ? TextMessages.Liters
                : TextMessages.Gallons;

            collectorFluid1.GlycolMixture = toolData.PropyleneGlycolMixture;

            // Setting these texts raises the TextChanged handlers; the two volume handlers parse
            // the one-decimal text back into ToolData and refresh the guidance.
            if (useMetricUnits)
            {
                txtTankTemperature.Text = toolData.TankTemperatureCelsius.ToString(
                    "n1", CultureInfo.CurrentCulture);
                txtMainTankVolume.Text = toolData.MainTankVolumeLiters.ToString(
                    "n1", CultureInfo.CurrentCulture);
                txtSecondTankVolume.Text = toolData.SecondTankVolumeLiters.ToString(
                    "n1", CultureInfo.CurrentCulture);
                monthlyWaterTempControl1.MonthData = toolData.WaterSupplyTemperatureCelsius;
            }
            else
            {
                txtTankTemperature.Text = toolData.TankTemperatureFahrenheit.ToString(
                    "n1", CultureInfo.CurrentCulture);
                txtMainTankVolume.Text = toolData.MainTankVolumeGallons.ToString(
                    "n1", CultureInfo.CurrentCulture);
                txtSecondTankVolume.Text = toolData.SecondTankVolumeGallons.ToString(
                    "n1", CultureInfo.CurrentCulture);
                monthlyWaterTempControl1.MonthData = toolData.WaterSupplyTemperatureFahrenheit;
            }

            // The load array is taken in the same unit system as the labels set above, so it
            // matches the displayed units.
            double[] loadArray = useMetricUnits ? toolData.HotWaterLoadMetric : toolData.HotWaterLoadEnglish;
            monthlyLoadControl1.SetTitles("For each month, provide an average daily hot water usage",
                "Use same load for each month");
            monthlyLoadControl1.MonthData = loadArray;

            monthlyWaterTempControl1.SetTitles("For each month, provide the water supply temperature",
                "Use same temperature for each month");

            // Update the storage size recommendation display.
            double combinedStorageVolumeInLiters = toolData.MainTankVolumeLiters + toolData.SecondTankVolumeLiters;
            // The guidance always works in liters and square meters, whatever the display units;
            // for example, 200 L + 100 L with two 2 m² collectors gives 300 and 4.
            double totalCollectorArea = toolData.CollectorSquareMeters * toolData.CollectorCount;
            UpdateStorageVsCollectorArea(combinedStorageVolumeInLiters, totalCollectorArea);
        }

        /// <summary>
        /// Fills the two guidance labels from total storage in liters and total collector area in
        /// square meters; if either is below 0.1, both labels are blanked and nothing else is done.
        /// </summary>
        private void UpdateStorageVsCollectorArea(double volumeInLiters, double squareMeters)
        {
            if ((volumeInLiters < 0.1) || (squareMeters < 0.1))
            {
                lblStorageVsCollectorArea.Text = string.Empty;
                lblRecommendedStorageSize.Text = string.Empty;
                return;
            }

            bool useMetricUnits = ThermalTool.Host.UseMetricUnits;

            // Compute the 'gallons per square' metric.
            string unitsOfMaterial;
            string unitsOfArea;
            double ratioMaterialToArea;
            double recommendedMaterialLow;
            double recommendedMaterialHigh;
            if (useMetricUnits)
            {
                unitsOfMaterial = TextMessages.Liters;
                unitsOfArea = "Meter";
                ratioMaterialToArea = volumeInLiters / squareMeters;
                // The bounds are 37.5 to 300 liters per square meter, rounded inward: 4 m² gives
                // 150 to 1200 liters, and 300 L over 4 m² shows a ratio of 75.0.
                recommendedMaterialLow = Math.Ceiling(37.5d * squareMeters);
                recommendedMaterialHigh = Math.Floor(300d * squareMeters);
            }
            else
            {
                unitsOfMaterial = TextMessages.Gallons;
                unitsOfArea = "Foot";
                // Liters are converted to US gallons and square meters to square feet, so the
                // ratio is gallons per square foot; for example, 300 L on 4 m² gives 79.25 /
                // 43.056 ≈ 1.8.
                double volumeInGallons = volumeInLiters * 0.2641728747292228;
                double squareFeet = squareMeters * 10.764;
                ratioMaterialToArea = volumeInGallons / squareFeet;
                // The range reuses the per-square-meter liter bounds, converted to gallons: 4 m²
                // gives ceil(39.63) = 40 to floor(317.01) = 317 gallons.
                recommendedMaterialLow = Math.Ceiling(37.5d * squareMeters * 0.2641728747292228);
                recommendedMaterialHigh = Math.Floor(300d * squareMeters * 0.2641728747292228);
            }

            // These numbers are formatted with CurrentUICulture, while the text boxes use
            // CurrentCulture.
            string sGuidance = string.Format("Recommended total storage: {0} to {1} {2}",
                recommendedMaterialLow.ToString("n0", CultureInfo.CurrentUICulture),
                recommendedMaterialHigh.ToString("n0", CultureInfo.CurrentUICulture),
                unitsOfMaterial);
            lblRecommendedStorageSize.Text = sGuidance;

            sGuidance = string.Format("{0} of water per square {1} of collector: {2}",
                unitsOfMaterial, unitsOfArea, ratioMaterialToArea.ToString("n1", CultureInfo.CurrentUICulture));
            lblStorageVsCollectorArea.Text = sGuidance;
        }

        /// <summary>
        /// Appends the collector described by toolData to the user collector list, writes the whole
        /// list back and rebuilds the dropdowns; every call adds one entry.
        /// </summary>
        private void AddUserCollector(ThermalToolData toolData)
        {
            List<CollectorData> collectors;
            // The stream is requested with OpenOrCreate for reading and later with Truncate for
            // writing, so the written list is the list that was read plus the new entry.
            using (FileStream f = GeneralHelpers.GetUserCollectorStream(FileMode.OpenOrCreate, FileAccess.Read))
            {
                using (StreamReader s = new StreamReader(f))
                {
                    collectors = CollectorList.GetAllCollectors(s);
                }
            }

            CollectorData cd = new CollectorData
                                   {
                                       Manufacturer = toolData.CollectorMake,
                                       Model = toolData.CollectorModel,
                                       SquareMeters = toolData.CollectorSquareMeters,
                                       Intercept = toolData.EfficiencyCurveIntercept,
                                       SlopeMetric = toolData.EfficiencyCurveSlopeMetric
                                   };
            collectors.Add(cd);

            using (FileStream f = GeneralHelpers.GetUserCollectorStream(FileMode.Truncate, FileAccess.Write))
            {
                using (StreamWriter sw = new StreamWriter(f))
                {
                    CollectorList.WriteAllCollectors(sw, collectors);
                }
            }

            // This is to update collectors displayed in the dropdown box
            InitializeCollectorDropDownBoxes();
        }

        #endregion

        #region Implementation - ThermalTool

        ///<summary>Panel that is added to host to display our user control</summary>
        public Panel GetPanel
        {
            // The host places this panel on its page; the form itself only owns it.
            get { return panSolarHotWater; }
        }

        public ReportPageValidate GetValidator
        {
            // The host can call this delegate to commit the page; it returns the result of
            // ValidateSolarHotWaterSettings.
            get { return ThermalValidator; }
        }

        public ReportPageShow GetOnShow
        {
            get { return OnPageShow; }
        }

        /// <summary>
        /// String.Contains is ordinal and case-sensitive: a report type of "SolarThermal" shows the
        /// page, but "thermal" does not.
        /// </summary>
        private static bool OnPageShow(IReport report)
        {
            var rt = report.ReportType;
            return rt.Contains("Thermal");
        }

        private bool ThermalValidator(IReport report)
        {
            return ValidateSolarHotWaterSettings();
        }

        /// <summary>
        /// Checks every input and copies it into ThermalTool.ToolData, returning false at the first
        /// failure. The monthly arrays are stored before the tank fields are checked, so they stay
        /// stored even when a later check fails.
        /// </summary>
        private bool ValidateSolarHotWaterSettings()
        {
            ThermalToolData data = ThermalTool.ToolData;
            bool useMetricUnits = ThermalTool.Host.UseMetricUnits;

            double[] loadArray = new double[12];
            for (int i = 0; i < 12; i++)
            {
                double val;
                // Month i must hold a value from 0 to Double.MaxValue; the first bad month stops
                // validation.
                if (!monthlyLoadControl1.VerifyMonthDouble(i, 0, Double.MaxValue, out val))
                {
                    return false;
                }
                loadArray[i] = val;
            }

            double[] waterArray = new double[12];
            for (int i = 0; i < 12; i++)
            {
                double val;
                if (!monthlyWaterTempControl1.VerifyMonthDouble(i, 0, Double.MaxValue, out val))
                {
                    return false;
                }
                waterArray[i] = val;
            }

            if (useMetricUnits)
            {
                data.HotWaterLoadMetric = loadArray;
                data.WaterSupplyTemperatureCelsius = waterArray;
            }
            else
            {
                data.HotWaterLoadEnglish = loadArray;
                data.WaterSupplyTemperatureFahrenheit = waterArray;
            }

            double tankTemperature;
            // The tank temperature must be at least 0.01 in the display unit, while both volumes
            // may be zero.
            if (!VerifyTextBoxDouble(txtTankTemperature, .01, Double.MaxValue, out tankTemperature))
            {
                return false;
            }

            double mainTankVolume;
            if (!VerifyTextBoxDouble(txtMainTankVolume, 0, Double.MaxValue, out mainTankVolume))
            {
                return false;
            }

            double secondTankVolume;
            if (!VerifyTextBoxDouble(txtSecondTankVolume, 0, Double.MaxValue, out secondTankVolume))
            {
                return false;
            }

            // An empty selection leaves the stored make or model unchanged.
            string manufacturer = (string)cmbManufacturer.SelectedItem;
            if (!String.IsNullOrEmpty(manufacturer))
            {
                data.CollectorMake = manufacturer;
            }

            string model = (string)cmbModel.SelectedItem;
            if (!String.IsNullOrEmpty(model))
            {
                data.CollectorModel = model;
            }

            // The designer caps the up-down control at 9999999, so the cast from decimal fits in
            // an int.
            data.CollectorCount = (int)(udSHWCollectorCount.Value);
            data.AirSystem = false;

            if (useMetricUnits)
            {
                data.TankTemperatureCelsius = tankTemperature;
                data.WaterSupplyTemperatureCelsius = waterArray;
                data.MainTankVolumeLiters = mainTankVolume;
                data.SecondTankVolumeLiters = secondTankVolume;
            }
            else
            {
                data.TankTemperatureFahrenheit = tankTemperature;
                data.WaterSupplyTemperatureFahrenheit = waterArray;
                data.MainTankVolumeGallons = mainTankVolume;
                data.SecondTankVolumeGallons = secondTankVolume;
            }

            data.PropyleneGlycolMixture = collectorFluid1.GlycolMixture;

            string cmbManufacturerText = (string)cmbManufacturer.SelectedItem;
            string cmbModelText = (string)cmbModel.SelectedItem;

            // Intercept, area and slope come from the list entry; if the pair is not found, the
            // earlier values in ToolData are kept.
            CollectorData collector = _collectorList.GetCollectorModel(cmbManufacturerText, cmbModelText);
            if (collector != null)
            {
                data.EfficiencyCurveIntercept = collector.Intercept;
                data.CollectorSquareMeters = collector.SquareMeters;
                data.EfficiencyCurveSlopeMetric = collector.SlopeMetric;
            }

            return true;
        }

        /// <summary>
        /// Parses tb with the current culture and checks low &lt;= value &lt;= high, putting an
        /// error icon on tb otherwise. value is 0 only when the text is not numeric; an
        /// out-of-range number is still returned in value.
        /// </summary>
        private bool VerifyTextBoxDouble(TextBox tb, double low, double high, out double value)
        {
            value = 0;
            // Clear removes every error on the provider, not just the one on tb, so checking one
            // box hides icons shown on the others.
            errorProvider1.Clear();

            try
            {
                value = Double.Parse(tb.Text, CultureInfo.CurrentCulture);
                if (value >= low && value <= high)
                {
                    return true;
                }

                string sHigh;
                // With no upper bound, only the lower limit is shown; "0.##" prints 0.01 as "0.01"
                // and 0 as "0".
                if (Equals(high, double.MaxValue))
                {
                    sHigh = string.Format(CultureInfo.CurrentCulture, TextMessages.ValueMustBeGreaterOrEqual,
                        low.ToString("0.##", CultureInfo.CurrentCulture));
                }
                else
                {
                    sHigh = string.Format(CultureInfo.CurrentCulture, TextMessages.ValidValuesRangeFromP1toP2,
                        low.ToString("0.##", CultureInfo.CurrentCulture),
                        high.ToString("0.##", CultureInfo.CurrentCulture));
                }
                errorProvider1.SetError(tb, sHigh);
            }
            catch (FormatException)
            {
                errorProvider1.SetError(tb, TextMessages.MustContainANumericValue);
            }
            return false;
        }

        private void cmbManufacturer_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = cmbManufacturer.SelectedIndex;

            if ((index != -1) && (cmbManufacturer.Items.Count > 0))
            {
                string manufacturer = (string)cmbManufacturer.SelectedItem;
                // GetCollectors returns the entries for this manufacturer, and their model names
                // fill cmbModel in list order.
                List<CollectorData> collectors = _collectorList.GetCollectors(manufacturer);

                cmbModel.Items.Clear();

                cmbModel.BeginUpdate();
                try
                {
                    foreach (CollectorData cd in collectors)
                    {
                        cmbModel.Items.Add(cd.Model);
                    }
                }
                finally
                {
                    cmbModel.EndUpdate();
                }
            }

            // Selecting the first model raises cmbModel_SelectedIndexChanged.
            cmbModel.SelectedIndex = 0;
        }

        /// <summary>
        /// Returns true when the exact make and model pair, compared case-sensitively, appears in
        /// the user collector file; the file is read again on every call.
        /// </summary>
        private static bool IsCustomCollector(string make, string model)
        {
            List<CollectorData> collectors;
            using (FileStream f = GeneralHelpers.GetUserCollectorStream(FileMode.OpenOrCreate, FileAccess.Read))
            {
                using (StreamReader s = new StreamReader(f))
                {
                    collectors = CollectorList.GetAllCollectors(s);
                }
            }

            foreach (CollectorData cd in collectors)
            {
                if (cd.Manufacturer.Equals(make) && cd.Model.Equals(model))
                {
                    return true;
                }
            }
            return false;
        }

        private void cmbModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            var strCmbMake = (string)cmbManufacturer.SelectedItem;
            var strCmbModel = (string)cmbModel.SelectedItem;
            // The manufacturer label switches to its custom wording for collectors that come from
            // the user file.
            lblManufacturer.Text = IsCustomCollector(strCmbMake, strCmbModel)
                                        ? TextMessages.ManufacturerCustom
                                        : TextMessages.Manufacturer;

            // The guidance uses the selected collector's area, not ToolData.CollectorSquareMeters,
            // which this handler leaves unchanged until validation.
            CollectorData collector = _collectorList.GetCollectorModel(strCmbMake, strCmbModel);
            if (collector != null)
            {
                int count = (int)udSHWCollectorCount.Value;
                lblSHWCollectorArea.Text = GetCollectorAreaText(collector.SquareMeters, count);

                ThermalToolData toolData = ThermalTool.ToolData;

                double combinedStorageVolume = toolData.MainTankVolumeLiters + toolData.SecondTankVolumeLiters;
                double totalCollectorArea = collector.SquareMeters * count;
                UpdateStorageVsCollectorArea(combinedStorageVolume, totalCollectorArea);
            }
        }

        /// <summary>
        /// Given the collectors square meters and count, produce a message to show in the collector GUI.
        /// </summary>
        /// <param name="squareMeters">Size in square meters.</param>
        /// <param name="collectorCount">Count of panels in the array.</param>
        /// <returns></returns>
        private static string GetCollectorAreaText(double squareMeters, int collectorCount)
        {
            // For example, 2.5 m² and a count of 3 in metric shows a single area of 2.500 and a
            // total of 7.500 square meters.
            string fmt = TextMessages.Single + ": {0} {1}     " + TextMessages.Total + ": {2} {1}";

            string msg;
            bool bMetricUnits = ThermalTool.Host.UseMetricUnits;
            if (bMetricUnits)
            {
                double totalSquareArea = squareMeters * collectorCount;
                msg = string.Format(CultureInfo.CurrentCulture, fmt,
                    squareMeters.ToString("0.000", CultureInfo.CurrentCulture),
                    TextMessages.SquareMeters,
                    totalSquareArea.ToString("0.000", CultureInfo.CurrentCulture));
            }
            else
            {
                // A temporary ThermalToolData turns square meters into its CollectorSquareFeet
                // value; only that property is read.
                var td = new ThermalToolData { CollectorSquareMeters = squareMeters };
                double totalSquareFeet = td.CollectorSquareFeet * collectorCount;
                msg = string.Format(CultureInfo.CurrentCulture, fmt,
                    td.CollectorSquareFeet.ToString("0.00", CultureInfo.CurrentCulture),
                    TextMessages.SquareFeet,
                    totalSquareFeet.ToString("0.00", CultureInfo.CurrentCulture));
            }
            return msg;
        }

        private void btnAddCollectors_Click(object sender, EventArgs e)
        {
            UserCollectorEditor ue = new UserCollectorEditor();
            // On OK the lists are rebuilt and every control is reloaded from ToolData, so the
            // stored make and model are reselected instead of the first entries the rebuild picks.
            if (ue.ShowDialog() == DialogResult.OK)
            {
                InitializeCollectorDropDownBoxes();
                InitializeControlData();
            }
        }

        private void udSHWCollectorCount_ValueChanged(object sender, EventArgs e)
        {
            int count = (int)udSHWCollectorCount.Value;
            string strMake = (string)cmbManufacturer.SelectedItem;
            string strModel = (string)cmbModel.SelectedItem;
            CollectorData collector = _collectorList.GetCollectorModel(strMake, strModel);
            if (collector != null)
            {
                lblSHWCollectorArea.Text = GetCollectorAreaText(collector.SquareMeters, count);

                ThermalToolData data = ThermalTool.ToolData;
                // The count is written to ToolData at once because the tank volume handlers read
                // CollectorCount; with no matching collector it is not stored and the area text is
                // cleared.
                data.CollectorCount = count;

                double combinedStorageVolume = data.MainTankVolumeLiters + data.SecondTankVolumeLiters;
                double totalCollectorArea = collector.SquareMeters * count;
                UpdateStorageVsCollectorArea(combinedStorageVolume, totalCollectorArea);
            }
            else
            {
                lblSHWCollectorArea.Text = "";

            }

        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Process.Start with a web address hands it to the system's default handler.
            System.Diagnostics.Process.Start("http://www.solar-rating.org/RATINGS/RATINGS.HTM");
        }

        private void txtTankTemperature_TextChanged(object sender, EventArgs e)
        {
            double d;
            // This only shows or clears the error icon; the temperature is stored at validation.
            VerifyTextBoxDouble(txtTankTemperature, .01, Double.MaxValue, out d);
        }

        private void txtMainTankVolume_TextChanged(object sender, EventArgs e)
        {
            double d;
            // d is stored even when the text is invalid: 0 for non-numeric text, or the typed
            // number when it is out of range.
            VerifyTextBoxDouble(txtMainTankVolume, 0, Double.MaxValue, out d);

            bool useMetricUnits = ThermalTool.Host.UseMetricUnits;

            var toolData = ThermalTool.ToolData;
            if (useMetricUnits)
            {
                toolData.MainTankVolumeLiters = d;
            }
            else
            {
                toolData.MainTankVolumeGallons = d;
            }

            // The sum reads the liter properties in both unit modes.
            double combinedStorageVolume = toolData.MainTankVolumeLiters + toolData.SecondTankVolumeLiters;
            double totalCollectorArea = toolData.CollectorSquareMeters * toolData.CollectorCount;
            UpdateStorageVsCollectorArea(combinedStorageVolume, totalCollectorArea);
        }

        private void txtSecondTankVolume_TextChanged(object sender, EventArgs e)
        {
            double d;
            // Works like the main tank handler: d is stored unchecked and the guidance is
            // recomputed in liters and square meters.
            VerifyTextBoxDouble(txtSecondTankVolume, 0, Double.MaxValue, out d);

            bool useMetricUnits = ThermalTool.Host.UseMetricUnits;

            var toolData = ThermalTool.ToolData;
            if (useMetricUnits)
            {
                toolData.SecondTankVolumeLiters = d;
            }
            else
            {
                toolData.SecondTankVolumeGallons = d;
            }

            double combinedStorageVolume = toolData.MainTankVolumeLiters + toolData.SecondTankVolumeLiters;
            double totalCollectorArea = toolData.CollectorSquareMeters * toolData.CollectorCount;
            UpdateStorageVsCollectorArea(combinedStorageVolume, totalCollectorArea);
        }
        #endregion
    }
}
