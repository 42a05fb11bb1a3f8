/*
 * Edits the ideal tilt and azimuth. Each is either a number or a localized "use latitude"/"use
 * default" phrase, which is stored as -1. Each edit is checked at once and errors are marked
 * through errorProvider1. Save re-runs the same checks, so only entries that pass are written to
 * the shared UserConfiguration.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using BrinoTra.Main.Resources;
using BrinoTra.Types;

namespace BrinoTra.Main.Options
{
    public partial class IdealOptions : BaseOptionsControl
    {
        #region Constructor

        public IdealOptions()
        {
            InitializeComponent();

            // These phrases are shown in the boxes and later compared with the box text, so a box
            // holding exactly this text means the -1 choice.
            UseLatitudeString = TextMessages.UseLatitudeWB;
            UseDefaultString = TextMessages.UseDefaultWB;

            UserConfiguration uc = UserConfiguration.GetSingleton();

            // A stored -1 stands for the phrase rather than a number.
            if (uc.IdealTilt == -1)
            {
                txtIdealTilt.Text = UseLatitudeString;
            }
            else
            {
                // The sign is kept, so a saved tilt of -30 reloads as "-30.00" in en-US.
                txtIdealTilt.Text = uc.IdealTilt.ToString("n2", System.Globalization.CultureInfo.CurrentCulture);
            }

            if (uc.IdealAzimuth == -1)
            {
                txtIdealAzimuth.Text = UseDefaultString;
            }
            else
            {
                // Uses the same culture as the parsing in Save and validation so the text reads
                // back; for example, 180 shows as "180.00" in en-US.
                txtIdealAzimuth.Text = uc.IdealAzimuth.ToString("n2", System.Globalization.CultureInfo.CurrentCulture);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Set once in the constructor before the boxes are filled, and never changed afterwards.
        /// </summary>
        private readonly string UseLatitudeString;
        private readonly string UseDefaultString;

        /// <summary>
        /// An entry that fails its check leaves the stored value as it was, and the result is still
        /// Ok.
        /// </summary>
        public override OptionsSaveResult Save()
        {
            UserConfiguration uc = UserConfiguration.GetSingleton();

            if (ValidateTilt())
                uc.IdealTilt = txtIdealTilt.Text == UseLatitudeString ? -1 : double.Parse(txtIdealTilt.Text, CultureInfo.CurrentCulture);

            if (ValidateAzimuth())
                uc.IdealAzimuth = txtIdealAzimuth.Text == UseDefaultString ? -1 : double.Parse(txtIdealAzimuth.Text, CultureInfo.CurrentCulture);

            return OptionsSaveResult.Ok;
        }

        #endregion

        /// <summary>
        /// Putting the phrase into the box raises TextChanged, which clears any error shown for
        /// that box.
        /// </summary>
        private void llUseLatitudeTilt_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            txtIdealTilt.Text = UseLatitudeString;
        }

        private void llUseDefaultAzimuth_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            txtIdealAzimuth.Text = UseDefaultString;
        }

        private void txtIdealTilt_TextChanged(object sender, EventArgs e)
        {
            ValidateTilt();
        }

        /// <summary>
        /// Accepts the phrase, or any current-culture number from -90 to 90 inclusive. For example,
        /// "95" fails the range check and "abc" fails parsing, and each sets its own message.
        /// Passing clears the error by setting an empty string.
        /// </summary>
        private bool ValidateTilt()
        { 
            if (txtIdealTilt.Text != UseLatitudeString)
            {
                double val;
                if (!double.TryParse(txtIdealTilt.Text, System.Globalization.NumberStyles.Float, CultureInfo.CurrentCulture, out val))
                {
                    errorProvider1.SetError(txtIdealTilt, TextMessages.InvalidValueForTilt);
                    return false;
                }
                else
                {
                    if (val < -90 || val > 90)
                    {
                        errorProvider1.SetError(txtIdealTilt, TextMessages.TiltMustBeBetweenNeg90And);
                        return false;
                    }
                }
            }

            errorProvider1.SetError(txtIdealTilt, string.Empty);
            return true;
        }

        private void txtIdealAzimuth_TextChanged(object sender, EventArgs e)
        {
            ValidateAzimuth();
        }

        /// <summary>
        /// Follows the same pattern as ValidateTilt, with a range from 0 up to but not including
        /// 360. So "360" is rejected while "359.99" passes.
        /// </summary>
        private bool ValidateAzimuth()
        {
            if (txtIdealAzimuth.Text != UseDefaultString)
            {
                double val;
                if (!double.TryParse(txtIdealAzimuth.Text, System.Globalization.NumberStyles.Float, CultureInfo.CurrentCulture, out val))
                {
                    errorProvider1.SetError(txtIdealAzimuth, TextMessages.InvalidValueForAzimuth);
                    return false;
                }
                else
                {
                    if (val < 0 || val >= 360)
                    {
                        errorProvider1.SetError(txtIdealAzimuth, TextMessages.AzimuthMustBeBetween0And);
                        return false;
                    }
                }
            }

            errorProvider1.SetError(txtIdealAzimuth, string.Empty);
            return true;

        }
    }
}
