using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrinoTra.Types;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Main
{
    /// <summary>
    /// Chooses the weather data of a site without a weather station: the NASA SSE monthly
    /// averages fetched for the site, or the user's own monthly averages from a CSV file (twelve
    /// lines, January first: direct normal and diffuse insolation in kWh/m2/day, minimum and
    /// maximum temperature in degrees C, wind speed in m/s).
    /// </summary>
    public class DailyWeatherInput : Form
    {
        private readonly RadioButton rbNasa = new RadioButton();
        private readonly RadioButton rbUserFile = new RadioButton();
        private readonly TextBox txtFile = new TextBox();
        private double latitude;
        private double longitude;

        public DailyWeatherInput()
        {
            Text = "Weather Data";
            ClientSize = new Size(460, 150);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            rbNasa.Text = "NASA Surface meteorology and Solar Energy (SSE) monthly averages";
            rbNasa.SetBounds(12, 10, 440, 22);
            rbNasa.Checked = true;
            rbUserFile.Text = "My own monthly averages (CSV file):";
            rbUserFile.SetBounds(12, 38, 440, 22);
            txtFile.SetBounds(30, 64, 330, 22);
            var btnBrowse = new Button { Text = "Browse...", Bounds = new Rectangle(366, 63, 84, 24) };
            btnBrowse.Click += (s, e) => Browse();
            var btnOk = new Button { Text = "OK", Bounds = new Rectangle(284, 114, 80, 26) };
            btnOk.Click += (s, e) => Accept();
            var btnCancel = new Button { Text = "Cancel", Bounds = new Rectangle(370, 114, 80, 26), DialogResult = DialogResult.Cancel };
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { rbNasa, rbUserFile, txtFile, btnBrowse, btnOk, btnCancel });
        }

        /// <summary>
        /// The site the data is for.
        /// </summary>
        public void InitializeWithNasa(double latitude, double longitude)
        {
            this.latitude = latitude;
            this.longitude = longitude;
        }

        public WeatherDataSource WeatherDataSource
        {
            get { return rbUserFile.Checked ? WeatherDataSource.UserProvided : WeatherDataSource.NASASSE; }
        }

        /// <summary>
        /// The user's data (null for NASA), laid out as NasaWeather.GetData returns it.
        /// </summary>
        public DailyWeatherData DailyWeatherData { get; private set; }

        /// <summary>
        /// The name of the user's data set (the file name).
        /// </summary>
        public string DataSetName { get; private set; }

        private void Browse()
        {
            using (var dialog = new OpenFileDialog { Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    txtFile.Text = dialog.FileName;
                    rbUserFile.Checked = true;
                }
            }
        }

        private void Accept()
        {
            if (rbUserFile.Checked)
            {
                try
                {
                    DailyWeatherData = Read(txtFile.Text, latitude, longitude);
                    DataSetName = Path.GetFileName(txtFile.Text);
                }
                catch (Exception ex)
                {
                    Logger.LogException("[DailyWeatherInput::Accept]", ex);
                    MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Reads twelve lines of five numbers (comma separated, invariant culture); each series
        /// becomes latitude, longitude, the twelve months and their average.
        /// </summary>
        public static DailyWeatherData Read(string fileName, double latitude, double longitude)
        {
            var rows = File.ReadAllLines(fileName)
                .Select(line => line.Trim())
                .Where(line => line.Length > 0 && (char.IsDigit(line[0]) || line[0] == '-' || line[0] == '.'))
                .Select(line => line.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray())
                .ToList();
            if (rows.Count != 12 || rows.Any(r => r.Length != 5))
            {
                throw new InvalidDataException("The file must hold 12 lines of 5 numbers: direct normal, diffuse, minimum temperature, maximum temperature, wind speed.");
            }
            Func<int, double[]> series = column =>
            {
                var values = new List<double> { latitude, longitude };
                values.AddRange(rows.Select(r => r[column]));
                values.Add(rows.Average(r => r[column]));
                return values.ToArray();
            };
            return new DailyWeatherData
            {
                DirectNormalInsolation = series(0),
                DiffuseInsolation = series(1),
                MinimumTemperature = series(2),
                MaximumTemperature = series(3),
                WindSpeed = series(4)
            };
        }
    }
}
