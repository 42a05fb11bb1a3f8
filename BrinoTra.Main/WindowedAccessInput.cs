using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using BrinoTra.Plugin.Types;

namespace BrinoTra.Main
{
    /// <summary>
    /// Entry of a windowed access period: first and last month, first and last solar hour.
    /// </summary>
    public class WindowedAccessInput : UserControl
    {
        private readonly ComboBox cmbStartMonth = new ComboBox();
        private readonly ComboBox cmbEndMonth = new ComboBox();
        private readonly ComboBox cmbStartHour = new ComboBox();
        private readonly ComboBox cmbEndHour = new ComboBox();

        public WindowedAccessInput()
        {
            Size = new Size(330, 70);
            string[] months = CultureInfo.CurrentCulture.DateTimeFormat.MonthNames;
            var hours = new string[24];
            for (int hour = 0; hour < 24; hour++)
            {
                hours[hour] = string.Format(CultureInfo.CurrentCulture, "{0:t} - {1:t}",
                                            DateTime.Today.AddHours(hour), DateTime.Today.AddHours(hour + 1));
            }
            int y = 4;
            foreach (var row in new[] { new { Label = "Months:", From = cmbStartMonth, To = cmbEndMonth, Items = (object[])months },
                                        new { Label = "Hours:", From = cmbStartHour, To = cmbEndHour, Items = (object[])hours } })
            {
                Controls.Add(new Label { Text = row.Label, AutoSize = true, Location = new Point(0, y + 3) });
                foreach (ComboBox combo in new[] { row.From, row.To })
                {
                    combo.DropDownStyle = ComboBoxStyle.DropDownList;
                    combo.Items.AddRange(row.Items);
                    if (combo.Items.Count == 13) combo.Items.RemoveAt(12); // the calendar's empty 13th month
                    combo.SetBounds(combo == row.From ? 70 : 200, y, 120, 21);
                    Controls.Add(combo);
                }
                Controls.Add(new Label { Text = "-", AutoSize = true, Location = new Point(192, y + 3) });
                y += 30;
            }
            WindowedAccess = null;
        }

        /// <summary>
        /// The period shown; null shows the whole year and day.
        /// </summary>
        public WindowedAccess WindowedAccess
        {
            get
            {
                return new WindowedAccess((Month)cmbStartMonth.SelectedIndex, (Month)cmbEndMonth.SelectedIndex,
                                          (SolarHourTime)cmbStartHour.SelectedIndex, (SolarHourTime)cmbEndHour.SelectedIndex);
            }
            set
            {
                WindowedAccess access = value ?? new WindowedAccess();
                cmbStartMonth.SelectedIndex = (int)access.StartMonth;
                cmbEndMonth.SelectedIndex = (int)access.EndMonth;
                cmbStartHour.SelectedIndex = (int)access.StartHour;
                cmbEndHour.SelectedIndex = (int)access.EndHour;
            }
        }
    }
}
