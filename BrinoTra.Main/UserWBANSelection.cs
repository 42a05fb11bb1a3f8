using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BrinoTra.Main.Resources;
using BrinoTra.Plugin.Types;
using BrinoTra.Types;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Main
{
    /// <summary>
    /// Lets the user override the weather station: every installed station, nearest to the site
    /// first, with its distance.
    /// </summary>
    public static class UserWBANSelection
    {
        /// <summary>
        /// The chosen station, or null when cancelled.
        /// </summary>
        public static WeatherStation Execute(ExactLocation location)
        {
            bool metric = UserConfiguration.GetSingleton().UseMetricUnits;
            List<WeatherStation> stations = WbanManager.GetAllWeatherStations();
            if (location != null)
            {
                stations = stations.OrderBy(s => s.MilesFrom(location)).ToList();
            }
            using (var form = new Form())
            using (var lvStations = new ListView())
            {
                form.Text = TextMessages.OverrideWeatherStationSe;
                form.ClientSize = new Size(520, 360);
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = false;
                form.ShowInTaskbar = false;
                lvStations.View = View.Details;
                lvStations.FullRowSelect = true;
                lvStations.MultiSelect = false;
                lvStations.HideSelection = false;
                lvStations.Columns.Add("Station", 300);
                lvStations.Columns.Add("WMO", 70);
                lvStations.Columns.Add(TextMessages.Distance + " " + (metric ? TextMessages.DistanceKM : TextMessages.DistanceMiles), 120);
                lvStations.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                lvStations.SetBounds(8, 8, 504, 306);
                foreach (WeatherStation station in stations)
                {
                    string distance = location == null ? string.Empty :
                        (metric ? station.KilometersFrom(location) : station.MilesFrom(location)).ToString("n0", CultureInfo.CurrentCulture);
                    lvStations.Items.Add(new ListViewItem(new[] { station.ToString(), station.WmoNumber, distance }) { Tag = station });
                }
                if (lvStations.Items.Count > 0)
                {
                    lvStations.Items[0].Selected = true;
                }
                var btnOk = new Button { Text = TextMessages.OK, Bounds = new Rectangle(346, 324, 80, 26), DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
                var btnCancel = new Button { Text = "Cancel", Bounds = new Rectangle(432, 324, 80, 26), DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
                lvStations.DoubleClick += (s, e) => form.DialogResult = DialogResult.OK;
                form.AcceptButton = btnOk;
                form.CancelButton = btnCancel;
                form.Controls.AddRange(new Control[] { lvStations, btnOk, btnCancel });
                if (form.ShowDialog() != DialogResult.OK || lvStations.SelectedItems.Count == 0)
                {
                    return null;
                }
                return (WeatherStation)lvStations.SelectedItems[0].Tag;
            }
        }
    }
}
