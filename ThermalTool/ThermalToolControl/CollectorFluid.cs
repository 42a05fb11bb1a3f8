/*
 * Lets the user pick the collector loop fluid with two radio buttons and a percent box that is
 * enabled only while glycol is chosen. GlycolMixture packs the choice into one byte, 0 for water.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ThermalToolControl
{
    /// <summary>
    /// Choice of the collector loop fluid: water, or a propylene glycol mixture of a given percent.
    /// </summary>
    public class CollectorFluid : UserControl
    {
        private readonly RadioButton rbWater = new RadioButton { Text = "Water", Checked = true };
        private readonly RadioButton rbGlycol = new RadioButton { Text = "Propylene glycol" };
        private readonly NumericUpDown udPercent = new NumericUpDown { Minimum = 1, Maximum = 100, Value = 50, Enabled = false };
        private readonly Label lblPercent = new Label { Text = "%" };

        public CollectorFluid()
        {
            SuspendLayout();
            rbWater.SetBounds(3, 3, 70, 20);
            rbGlycol.SetBounds(80, 3, 120, 20);
            udPercent.SetBounds(205, 3, 50, 20);
            lblPercent.SetBounds(258, 5, 20, 16);
            // The percent box follows the glycol button, so it starts disabled because water is
            // checked at first.
            rbGlycol.CheckedChanged += (sender, e) => udPercent.Enabled = rbGlycol.Checked;
            Controls.AddRange(new Control[] { rbWater, rbGlycol, udPercent, lblPercent });
            Size = new Size(280, 28);
            ResumeLayout(false);
        }

        /// <summary>
        /// 0 for water, else the percent of propylene glycol.
        /// </summary>
        public byte GlycolMixture
        {
            // The percent is read only while glycol is checked, so a number left in the disabled
            // box reads as 0. The box's range of 1 to 100 keeps the byte cast in range.
            get { return rbGlycol.Checked ? (byte)udPercent.Value : (byte)0; }
            set
            {
                // Changing the glycol button fires its CheckedChanged handler, which enables or
                // disables the percent box to match.
                rbGlycol.Checked = value != 0;
                rbWater.Checked = value == 0;
                if (value != 0)
                {
                    // A value above 100 is clamped to the box's Maximum, since NumericUpDown.Value
                    // throws ArgumentOutOfRangeException outside its range. A nonzero byte already
                    // meets the Minimum of 1.
                    udPercent.Value = Math.Min(value, (byte)100);
                }
            }
        }
    }
}
