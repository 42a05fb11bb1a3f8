/*
 * Shows and edits the general display and startup settings held in the shared UserConfiguration
 * instance. The constructor copies each stored value into a checkbox or the angle-scheme list, and
 * Save copies them back. The azimuth/altitude checkbox decides whether the average-altitude
 * checkbox can be used.
 */
using System.Windows.Forms;
using BrinoTra.Main.Resources;
using BrinoTra.Types;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Main.Options
{
    public partial class GeneralOptions : BaseOptionsControl
    {
        #region Constructor

        public GeneralOptions()
        {
            InitializeComponent();

            UserConfiguration uc = UserConfiguration.GetSingleton();

            // The items are the enum values themselves, so the Format handler supplies their
            // display text and Save can cast SelectedItem straight back.
            cmbAngleScheme.Items.Clear();
            cmbAngleScheme.Items.Add(AngleEstimationScheme.Default);
            cmbAngleScheme.Items.Add(AngleEstimationScheme.Reverse);
            // The stored scheme's integer value is used as the list position, which only holds
            // while the items keep the order in which they are added above.
            cmbAngleScheme.SelectedIndex = (int)uc.AngleEstimatorScheme;

            // This blocks chkAzimuthAltitudeData_CheckedChanged while the stored values are
            // loaded; the Enabled state of chkUseAverageAltitude is set directly below instead.
            _ignoreEvent = true;
            cbShowSplashScreen.Checked = uc.ShowSplash;
            chkQuickStart.Checked = uc.QuickStartOnStartup;
            chkSideBySide.Checked = uc.SideBySideImages;
            chkAzimuthAltitudeData.Checked = uc.ShowAzimuthAltitudeData;
            chkUseAverageAltitude.Checked = uc.UseAverageAltitudeData;
            chkUseAverageAltitude.Enabled = chkAzimuthAltitudeData.Checked;
            chkReverseSunpath.Checked = uc.ReverseSunpath;
            chkUseMetricUnits.Checked = uc.UseMetricUnits;
            cbDisplayDCSystemSize.Checked = uc.DisplayDCSystemSize;
            cbDisplayACSystemSize.Checked = uc.DisplayACSystemSize;
            _ignoreEvent = false;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Writes every control back to the shared configuration and always returns Ok, since
        /// nothing on this page is validated.
        /// </summary>
        public override OptionsSaveResult Save()
        {
            UserConfiguration uc = UserConfiguration.GetSingleton();
            uc.ShowSplash = cbShowSplashScreen.Checked;
            uc.QuickStartOnStartup = chkQuickStart.Checked;
            uc.SideBySideImages = chkSideBySide.Checked;
            uc.ShowAzimuthAltitudeData = chkAzimuthAltitudeData.Checked;
            uc.UseAverageAltitudeData = chkUseAverageAltitude.Checked;
            uc.UseMetricUnits = chkUseMetricUnits.Checked;
            uc.ReverseSunpath = chkReverseSunpath.Checked;
            uc.DisplayDCSystemSize = cbDisplayDCSystemSize.Checked;
            uc.DisplayACSystemSize = cbDisplayACSystemSize.Checked;
            uc.AngleEstimatorScheme = (AngleEstimationScheme)cmbAngleScheme.SelectedItem;

            return OptionsSaveResult.Ok;
        }

        #endregion

        /// <summary>
        /// Turns each enum item into its localized label; any other value keeps the list's default
        /// text.
        /// </summary>
        private void cmbAngleScheme_Format(object sender, ListControlConvertEventArgs e)
        {
            switch ((AngleEstimationScheme)e.ListItem)
            {
                case AngleEstimationScheme.Default:
                    e.Value = TextMessages.DefaultSouth0Deg;
                    break;
                case AngleEstimationScheme.Reverse:
                    e.Value = TextMessages.ReverseSouth180Deg;
                    break;
            }
        }

        private bool _ignoreEvent;

        /// <summary>
        /// Average altitude can only be chosen while azimuth/altitude data is shown. Unticking
        /// disables the box but keeps its checked value, which Save still stores.
        /// </summary>
        private void chkAzimuthAltitudeData_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_ignoreEvent)
                return;

            chkUseAverageAltitude.Enabled = chkAzimuthAltitudeData.Checked;
        }
    }
}
