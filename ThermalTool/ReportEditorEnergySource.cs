using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using ThermalTool.Properties;
using ThermalTool.Resources;

namespace ThermalTool
{
    /// <summary>
    /// Energy source settings section of thermal report editor
    /// </summary>
    public partial class ReportEditorEnergySource : Form
    {
        public ReportEditorEnergySource()
        {
            InitializeComponent();
            // Both combos must be filled before InitializeControlData sets SelectedIndex from
            // saved data. Setting an index on an empty combo throws ArgumentOutOfRangeException.
            InitializeEnergySourceDropDownBox();
            InitializeWoodTypeDropDownBox();
            InitializeControlData();
        }

        /// <summary>
        /// Initializes the wood type combo box.
        /// </summary>
        private void InitializeWoodTypeDropDownBox()
        {
            cmbWoodType.Items.Clear();
            cmbWoodType.BeginUpdate();
            try
            {
                foreach ( var pair in EnergySourceInfo.WoodTypes )
                {
                    cmbWoodType.Items.Add( pair.Key );
                }
            }
            finally
            {
                cmbWoodType.EndUpdate();
            }
            cmbWoodType.SelectedIndex = 0;
        }

        /// <summary>
        /// Load the combo-box with all the energy sources defined
        /// Note: these must match the list of definitions in the EnergySourceEnum enumeration.
        /// </summary>
        private void InitializeEnergySourceDropDownBox()
        {
            cmbEnergySource.Items.Clear();
            cmbEnergySource.BeginUpdate();
            try
            {
                // Each combo position must equal the numeric value of its enum member. Other
                // methods cast SelectedIndex straight to EnergySourceEnum and use it to index
                // EnergySourceInfo.EnergyEfficiency. This holds only while the enum values run 0,
                // 1, 2… in declared order.
                foreach ( EnergySourceEnum val in Enum.GetValues( typeof( EnergySourceEnum ) ) )
                {
                    cmbEnergySource.Items.Add( EnergySourceInfo.GetEnergySourceName( val ) );
                }
            }
            finally
            {
                cmbEnergySource.EndUpdate();
            }
            cmbEnergySource.SelectedIndex = 0;
            gbWoodType.Visible = false;
        }

        /// <summary>
        /// Initializes the control data.
        /// </summary>
        private void InitializeControlData()
        {
            var data = ThermalTool.ToolData;
            // The combo index is the enum value cast to int. Changing it raises
            // SelectedIndexChanged, so UpdateUnitsLabel runs while the saved source still matches
            // and shows the saved efficiency.
            cmbEnergySource.SelectedIndex = (int)data.EnergySourceEnum;
            gbWoodType.Visible = (data.EnergySourceEnum == EnergySourceEnum.Wood);
            // With no wood type selected, the text boxes keep the saved values. An empty combo
            // Text makes cmbWoodType_SelectedIndexChanged do nothing.
            cmbWoodType.SelectedIndex = -1;
            float mmbtu;
            // The last wood choice is restored from app settings only when the current name is
            // blank or the heat content is near zero. Both stored values must be usable, or the
            // data is left as it is.
            if ( IsNearZero( data.WoodMMBTU ) 
                || string.IsNullOrWhiteSpace( data.WoodTypeName ) )
            {
                //
                // restore last wood setting if the current settings are for other
                // than wood energy source
                //
                if ( float.TryParse( Settings.Default.WoodMMBTU, out mmbtu )
                    && !string.IsNullOrWhiteSpace( Settings.Default.WoodName ) )
                {
                    data.WoodMMBTU = mmbtu;
                    data.WoodTypeName = Settings.Default.WoodName;
                }
            }
            txtWoodType.Text = data.WoodTypeName;
            // With "#.#", zero shows as an empty box and 0.5 shows as ".5".
            txtMMBTUperCoord.Text = data.WoodMMBTU.ToString( "#.#", CultureInfo.CurrentCulture );
            //
            // fill in remaining GUI controls
            //
            txtEfficiency.Text = data.EnergyEfficiency.ToString( "0.00#", CultureInfo.CurrentCulture );
            bool metric = ThermalTool.Host.UseMetricUnits;
            string format;
            string display;
            if ( metric )
            {
                format = GetDisplayFormat( data.EnergyCostMetric );
                display = data.EnergyCostMetric.ToString( format, CultureInfo.CurrentCulture );
            }
            else
            {
                format = GetDisplayFormat( data.EnergyCostEnglish );
                display = data.EnergyCostEnglish.ToString( format, CultureInfo.CurrentCulture );
            }
            // The check uses the English cost even when metric units are shown. When the stored
            // cost is near zero, the last cost saved in app settings is shown instead. It uses the
            // format already picked from the stored cost.
            if ( IsNearZero( data.EnergyCostEnglish ) )
            {
                //
                // no target energy cost was saved, possibly because tool checkbox
                // "save settings" was unselected.  See if app setting has been saved
                // for a target energy cost
                //
                var setting = Settings.Default.EnergyCost;
                if ( !IsNearZero( setting ) )
                {
                    display = setting.ToString( format, CultureInfo.CurrentCulture );
                }
            }
            txtEnergyCost.Text = display;
            // This also rewrites txtEfficiency. The value is the same saved efficiency, because
            // the combo now matches the saved source.
            UpdateUnitsLabel();
        }

        /// <summary>
        /// Determines whether [is near zero] [the specified number].
        /// </summary>
        /// <param name="number">The number.</param>
        /// <returns><c>true</c> if [is near zero] [the specified number]; otherwise, <c>false</c>.</returns>
        private static bool IsNearZero( double number )
        {
            // The bounds are inclusive. Example: 0.001 and -0.0009 count as zero, and 0.0011 does
            // not.
            return ((number >= -0.001) && (number <= 0.001));
        }

        /// <summary>
        /// reset the display to express the value as needed
        /// </summary>
        /// <param name="p">The input number</param>
        /// <returns>Format for number.ToString</returns>
        private static string GetDisplayFormat( double p )
        {
            string display;
            // Example: 0.00005 gets "n", which uses the culture's default decimals. 0.005 gets
            // "n4", giving 0.0050. 0.12 gets "n2", giving 0.12. Negative values fall into "n".
            if ( p < 0.0001 )
            {
                display = "n";
            }
            else if ( p < 0.01 )
            {
                display = "n4";
            }
            else
            {
                display = "n2";
            }
            return display;
        }

        /// <summary>
        /// Updates the unit labels when cost units change.
        /// </summary>
        private void UpdateUnitsLabel()
        {
            bool metric = ThermalTool.Host.UseMetricUnits;
            var ci = Thread.CurrentThread.CurrentCulture;
            var nf = ci.NumberFormat;
            string unit;
            var index = cmbEnergySource.SelectedIndex;
            if ( index >= 0 )
            {
                unit = metric
                    ? EnergySourceInfo.UnitMetric( (EnergySourceEnum)index, false )
                    : EnergySourceInfo.UnitEnglish( (EnergySourceEnum)index, false );
                double efficiency;
                // The stored efficiency is kept only for the saved source. Any other source shows
                // its default, so an efficiency typed before switching source is replaced.
                if ( (int)ThermalTool.ToolData.EnergySourceEnum == index )
                {
                    efficiency = ThermalTool.ToolData.EnergyEfficiency;
                }
                else
                {
                    efficiency = EnergySourceInfo.EnergyEfficiency[index];
                }
                txtEfficiency.Text = efficiency.ToString( "0.00#", CultureInfo.CurrentCulture );
                // Visibility of the wood group changes only when an entry is selected.
                gbWoodType.Visible = (index == ((int)EnergySourceEnum.Wood));
            }
            else
            {
                unit = TextMessages.UnspecifiedEnergySourceWAB;
                txtEfficiency.Text = 0.0.ToString( "0.0", CultureInfo.CurrentCulture );
            }
            lblCostUnit.Text = string.Concat( nf.CurrencySymbol, " ",
                                              TextMessages.PerAsInCostPerUnit,
                                              " ", unit );
        }

        /// <summary>
        /// Gets the panel.
        /// </summary>
        /// <value>The panel.</value>
        [SuppressMessage( "Microsoft.Naming",
            "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object" )]
        public Panel GetPanel
        {
            get { return panThermalSettings; }
        }

        /// <summary>
        /// Gets the validator.
        /// </summary>
        /// <value>The validator.</value>
        public ReportPageValidate GetValidator
        {
            get { return ThermalValidator; }
        }

        /// <summary>
        /// Gets the on show.
        /// </summary>
        /// <value>The on show.</value>
        public ReportPageShow GetOnShow
        {
            get { return OnPageShow; }
        }

        /// <summary>
        /// Called when [page show].
        /// </summary>
        /// <param name="report">The report.</param>
        /// <returns><c>true</c> if [page show] [the specified report]; otherwise, <c>false</c>.</returns>
        private static bool OnPageShow( IReport report )
        {
            var type = report.ReportType;
            // The match is ordinal and case-sensitive, so a type containing "thermal" in lower
            // case does not show this page.
            return (type.Contains( "Thermal" ));
        }

        /// <summary>
        /// Called to validate the user input on this page.
        /// </summary>
        /// <param name="report">The report instance.</param>
        /// <returns>True if the input is valid.</returns>
        private bool ThermalValidator( IReport report )
        {
            return ValidateEnergySourceSettings();
        }

        /// <summary>
        /// Validates the energy source settings.
        /// </summary>
        /// <returns></returns>
        private bool ValidateEnergySourceSettings()
        {
            var data = ThermalTool.ToolData;
            bool metric = ThermalTool.Host.UseMetricUnits;
            double eff, cost;
            if ( !VerifyTextBoxDouble( txtEfficiency, 0.0, 1.0, out eff ) )
            {
                return false;
            }
            if ( !VerifyTextBoxDouble( txtEnergyCost, 0.0, double.MaxValue, out cost ) )
            {
                return false;
            }
            data.EnergySourceEnum = (EnergySourceEnum)cmbEnergySource.SelectedIndex;
            data.EnergyEfficiency = eff;
            // Source and efficiency are written to the tool data before the wood fields are
            // checked, so they stay updated if the wood check fails.
            if ( data.EnergySourceEnum == EnergySourceEnum.Wood )
            {
                double mmbtu;
                if ( !VerifyTextBoxDouble( txtMMBTUperCoord, 0, 39, out mmbtu )
                    || !VerifyTextBoxString( txtWoodType, out string woodType ) )
                {
                    return false;
                }
                data.WoodTypeName = woodType;
                data.WoodMMBTU = (float)mmbtu;
                Settings.Default.WoodName = woodType;
                // The raw text is stored. It is parsed back with float.TryParse under the current
                // culture when the page is next built.
                Settings.Default.WoodMMBTU = txtMMBTUperCoord.Text;
            }
            if ( metric )
                data.EnergyCostMetric = cost;
            else
                data.EnergyCostEnglish = cost;
            // The setting holds the last cost entered, in whichever unit system was active.
            Settings.Default.EnergyCost = cost;
            Settings.Default.Save();
            return true;
        }

        /// <summary>
        /// Verifies the text box double.
        /// </summary>
        /// <param name="tb">The tb.</param>
        /// <param name="low">The low.</param>
        /// <param name="high">The high.</param>
        /// <returns></returns>
        private bool VerifyTextBoxDouble( TextBox tb, double low, double high, out double value )
        {
            value = 0.0;
            // Clearing removes errors from every control, so only the box that failed last shows
            // an error.
            errorProvider1.Clear();
            try
            {
                value = double.Parse( tb.Text, CultureInfo.CurrentCulture );
                // The range is inclusive on both ends. Example: efficiency 1.0 passes and 1.01
                // fails with the range "0" to "1".
                if ( (value >= low) && (value <= high) )
                {
                    return true;
                }
                string error = string.Format( CultureInfo.CurrentCulture,
                                              TextMessages.ValidValuesRangeFromP1toP2,
                                              low.ToString( "0.##", CultureInfo.CurrentCulture ),
                                              high.ToString( "0.##", CultureInfo.CurrentCulture ) );
                errorProvider1.SetError( tb, error );
            }
            catch ( FormatException )
            {
                errorProvider1.SetError( tb, TextMessages.MustContainANumericValue );
            }
            return false;
        }

        private bool VerifyTextBoxString(TextBox tb, out string text )
        {
            text = string.Empty;
            errorProvider1.Clear();
            try
            {
                text = tb.Text;
                // Whitespace-only text is rejected. Accepted text is returned untrimmed.
                if( !string.IsNullOrWhiteSpace( text ) )
                {
                    return true;
                }
                errorProvider1.SetError( tb, "Must contain a text string" );
            }
            catch( FormatException )
            {
                errorProvider1.SetError( tb, "Must contain a text string." );
            }
            return false;
        }

        /// <summary>
        /// Handles the TextChanged event of the txtEnergyCost control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void txtEnergyCost_TextChanged( object sender, EventArgs e )
        {
            errorProvider1.Clear();
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the cmbEnergySource control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cmbEnergySource_SelectedIndexChanged( object sender, EventArgs e )
        {
            UpdateUnitsLabel();
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the cmbWoodType control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cmbWoodType_SelectedIndexChanged( object sender, EventArgs e )
        {
            // In a drop-down list, Text is the selected key, or empty when nothing is selected.
            // Validation reads only the two text boxes, never the combo.
            var woodType = cmbWoodType.Text;
            if ( !string.IsNullOrWhiteSpace( woodType )
                && EnergySourceInfo.WoodTypes.ContainsKey( woodType ) )
            {
                var mmbtu = EnergySourceInfo.WoodTypes[woodType];
                txtWoodType.Text = woodType;
                txtMMBTUperCoord.Text = mmbtu.ToString( "#.#", CultureInfo.CurrentCulture );
            }
        }
    }

}
