using System;
using System.Drawing;
using System.Windows.Forms;
using BrinoTra.Main.Resources;
using BrinoTra.Types;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Main.TraceWizard
{
    /// <summary>
    /// Entry of how far the surveyor moved: up/down, forward/backward and right/left, in feet or
    /// meters as the user configuration says. Every change raises PositionChanged.
    /// </summary>
    public class MoveDistanceType2 : UserControl
    {
        public delegate void PositionChangedHandler(double upDown, double forwardBackward, double rightLeft);

        public event PositionChangedHandler PositionChanged;

        private readonly NumericUpDown udUpDown = new NumericUpDown();
        private readonly NumericUpDown udForwardBackward = new NumericUpDown();
        private readonly NumericUpDown udRightLeft = new NumericUpDown();
        private readonly Label lblUnits = new Label();
        private bool settingValues;

        public MoveDistanceType2()
        {
            Size = new Size(250, 110);
            int y = 4;
            foreach (var row in new[] { Tuple.Create(TextMessages.UpDown, udUpDown),
                                        Tuple.Create(TextMessages.ForwardBackward, udForwardBackward),
                                        Tuple.Create(TextMessages.RightLeft, udRightLeft) })
            {
                Controls.Add(new Label { Text = row.Item1, Bounds = new Rectangle(0, y + 3, 130, 20) });
                row.Item2.Tag = row.Item1;
                row.Item2.DecimalPlaces = 1;
                row.Item2.Minimum = -10000;
                row.Item2.Maximum = 10000;
                row.Item2.SetBounds(134, y, 80, 20);
                row.Item2.ValueChanged += (s, e) => OnPositionChanged();
                Controls.Add(row.Item2);
                y += 28;
            }
            lblUnits.SetBounds(134, y, 110, 20);
            Controls.Add(lblUnits);
        }

        /// <summary>
        /// Starts with no move, in the configured units.
        /// </summary>
        public void Init(MultiImageTraceReport report)
        {
            lblUnits.Text = UserConfiguration.GetSingleton().UseMetricUnits ? "(meters)" : "(feet)";
            SetValues(0, 0, 0);
        }

        /// <summary>
        /// Shows the given offsets without raising PositionChanged.
        /// </summary>
        public void SetValues(double upDown, double forwardBackward, double rightLeft)
        {
            settingValues = true;
            try
            {
                udUpDown.Value = Clamp(udUpDown, upDown);
                udForwardBackward.Value = Clamp(udForwardBackward, forwardBackward);
                udRightLeft.Value = Clamp(udRightLeft, rightLeft);
            }
            finally
            {
                settingValues = false;
            }
        }

        /// <summary>
        /// Takes over text still being typed into the boxes (raising PositionChanged with the final
        /// values); false when a box holds no number.
        /// </summary>
        public bool ValidateSurveyLocationAdjustment()
        {
            foreach (NumericUpDown box in new[] { udUpDown, udForwardBackward, udRightLeft })
            {
                double value;
                if (!double.TryParse(box.Text, out value))
                {
                    MessageBox.Show(box.Tag + " " + TextMessages.MustBeANumericValue, TextMessages.MovementError,
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    box.Focus();
                    return false;
                }
                box.Value = Clamp(box, value);
            }
            OnPositionChanged();
            return true;
        }

        private static decimal Clamp(NumericUpDown box, double value)
        {
            return Math.Max(box.Minimum, Math.Min(box.Maximum, (decimal)value));
        }

        private void OnPositionChanged()
        {
            if (!settingValues && PositionChanged != null)
            {
                PositionChanged((double)udUpDown.Value, (double)udForwardBackward.Value, (double)udRightLeft.Value);
            }
        }
    }
}
