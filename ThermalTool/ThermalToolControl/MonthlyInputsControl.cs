/*
 * Lays out twelve monthly text boxes in two rows of six, under a title, with a units label and a
 * "same for all" check box. While that box is checked, February to December are disabled and
 * mirror January's text: checking it copies January once, and each later edit to January copies
 * again. MonthData parses the boxes in the current culture and writes them with one decimal.
 * VerifyMonthDouble checks one month at a time and marks a bad box through the ErrorProvider.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ThermalTool.Resources;

namespace ThermalToolControl
{
    /// <summary>
    /// Twelve monthly number boxes under a title, with a units label and a check box that copies
    /// January to every month.
    /// </summary>
    public class MonthlyInputsControl : UserControl
    {
        /// <summary>
        /// The array has 13 entries with an empty last one, so indices 0 to 11 are January to
        /// December. They are English abbreviations whatever the UI culture.
        /// </summary>
        private static readonly string[] MonthNames = CultureInfo.InvariantCulture.DateTimeFormat.AbbreviatedMonthNames;

        private readonly Label lblTitle = new Label();
        private readonly Label lblUnits = new Label();
        private readonly CheckBox chkSameForAll = new CheckBox();
        private readonly TextBox[] txtMonths = new TextBox[12];
        private readonly ErrorProvider errorProvider = new ErrorProvider();

        public MonthlyInputsControl()
        {
            SuspendLayout();
            lblTitle.SetBounds(3, 3, 420, 16);
            chkSameForAll.SetBounds(3, 21, 260, 20);
            chkSameForAll.CheckedChanged += chkSameForAll_CheckedChanged;
            lblUnits.SetBounds(270, 23, 150, 16);
            Controls.Add(lblTitle);
            Controls.Add(chkSameForAll);
            Controls.Add(lblUnits);

            for (int m = 0; m < 12; m++)
            {
                // For index 7 (August), column 1 and row 1 place the box at x = 35 + 72 = 107 and
                // y = 46 + 26 = 72.
                int column = m % 6;
                int row = m / 6;
                var label = new Label { Text = MonthNames[m], TextAlign = ContentAlignment.MiddleRight };
                label.SetBounds(3 + column * 72, 46 + row * 26, 30, 20);
                txtMonths[m] = new TextBox();
                txtMonths[m].SetBounds(35 + column * 72, 46 + row * 26, 38, 20);
                txtMonths[m].TextChanged += txtMonth_TextChanged;
                Controls.Add(label);
                Controls.Add(txtMonths[m]);
            }
            errorProvider.ContainerControl = this;
            Size = new Size(440, 100);
            ResumeLayout(false);
        }

        public string Units
        {
            set { lblUnits.Text = value; }
        }

        /// <summary>
        /// The twelve monthly values; setting them checks "same for all" when they are all equal.
        /// </summary>
        public double[] MonthData
        {
            get
            {
                var data = new double[12];
                for (int m = 0; m < 12; m++)
                {
                    // TryParse leaves 0 in the slot on failure, so text that is not a number reads
                    // as 0 here. Only VerifyMonthDouble reports it.
                    double.TryParse(txtMonths[m].Text, NumberStyles.Float | NumberStyles.AllowThousands,
                                    CultureInfo.CurrentCulture, out data[m]);
                }
                return data;
            }
            set
            {
                bool same = true;
                for (int m = 0; m < 12; m++)
                {
                    // The array must hold at least 12 values. If the check box is already checked,
                    // writing January copies it over the rest, but later iterations put each
                    // month's own text back.
                    txtMonths[m].Text = value[m].ToString("n1", CultureInfo.CurrentCulture);
                    // Equals compares exactly, so 10.04 and 10.0 differ although both show as
                    // 10.0.
                    same &= value[m].Equals(value[0]);
                }
                // This fires chkSameForAll_CheckedChanged only when the state actually changes.
                chkSameForAll.Checked = same;
            }
        }

        public void SetTitles(string title, string sameForAllCaption)
        {
            lblTitle.Text = title;
            chkSameForAll.Text = sameForAllCaption;
        }

        /// <summary>
        /// Parses month m (0 to 11) and checks it against the inclusive range; on failure the box
        /// shows the error and false is returned.
        /// </summary>
        public bool VerifyMonthDouble(int month, double low, double high, out double value)
        {
            TextBox box = txtMonths[month];
            // Clears an earlier error on this box before the new check.
            errorProvider.SetError(box, "");
            if (!double.TryParse(box.Text, NumberStyles.Float | NumberStyles.AllowThousands,
                                 CultureInfo.CurrentCulture, out value))
            {
                errorProvider.SetError(box, TextMessages.MustContainANumericValue);
                return false;
            }
            // Both ends are inclusive: with low 0 and high 100, 100 passes and 100.1 fails.
            if (value < low || value > high)
            {
                // A high of double.MaxValue means no upper bound, so only the lower limit is shown
                // in the message.
                errorProvider.SetError(box, high.Equals(double.MaxValue)
                    ? string.Format(CultureInfo.CurrentCulture, TextMessages.ValueMustBeGreaterOrEqual, low)
                    : string.Format(CultureInfo.CurrentCulture, TextMessages.ValidValuesRangeFromP1toP2, low, high));
                return false;
            }
            return true;
        }

        private void chkSameForAll_CheckedChanged(object sender, EventArgs e)
        {
            // The loop starts at 1, so January stays editable as the source for the others.
            for (int m = 1; m < 12; m++)
            {
                txtMonths[m].Enabled = !chkSameForAll.Checked;
            }
            // Unchecking leaves each month's copied text in place, now editable.
            CopyFirstMonth();
        }

        private void txtMonth_TextChanged(object sender, EventArgs e)
        {
            // CopyFirstMonth's writes to the other boxes also raise TextChanged, but this check
            // stops them from copying again.
            if (sender == txtMonths[0])
            {
                CopyFirstMonth();
            }
        }

        private void CopyFirstMonth()
        {
            if (chkSameForAll.Checked)
            {
                for (int m = 1; m < 12; m++)
                {
                    txtMonths[m].Text = txtMonths[0].Text;
                }
            }
        }
    }
}
