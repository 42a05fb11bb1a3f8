namespace BrinoTra.Types.NasaWeather
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using BrinoTra.Plugin.Types;
    using Properties;
    using Serialization;

    /// <summary>
    /// Reads monthly averages from the NASA Surface meteorology and Solar Energy (SSE) service,
    /// whose address is the NasaSseUrl setting.
    /// </summary>
    public static class NasaWeather
    {
        /// <summary>
        /// Fetches the five series for a site. Each array holds the latitude and longitude of the
        /// answer at index 0 and 1, the twelve monthly values from index 2 and the annual value
        /// last, as CreateFromDailyData reads them.
        /// </summary>
        public static DailyWeatherData GetData(double latitude, double longitude)
        {
            var ret = new DailyWeatherData();
            ret.DirectNormalInsolation = GetSeries(NasaDataType.DirectNormalRadiation, latitude, longitude);
            ret.DiffuseInsolation = GetSeries(NasaDataType.DiffuseRadiation, latitude, longitude);
            ret.MaximumTemperature = GetSeries(NasaDataType.MaxTemperature, latitude, longitude);
            ret.MinimumTemperature = GetSeries(NasaDataType.MinTemperature, latitude, longitude);
            ret.WindSpeed = GetSeries(NasaDataType.WindSpeed, latitude, longitude);
            return ret;
        }

        /// <summary>
        /// Text naming the data source of a site, for the report and the report editor.
        /// </summary>
        public static string WeatherDataSourceText(ExactLocation location)
        {
            return string.Format(CultureInfo.CurrentCulture,
                                 "NASA Surface meteorology and Solar Energy (SSE) monthly averages at {0} / {1}",
                                 location.Latitude.ToString("n2", CultureInfo.CurrentCulture),
                                 location.Longitude.ToString("n2", CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// The answer is plain text: header lines starting with '#', a column line starting with
        /// "Lat", then one line "lat lon jan ... dec annual" separated by blanks.
        /// </summary>
        private static double[] GetSeries(NasaDataType dataType, double latitude, double longitude)
        {
            string url = string.Format(CultureInfo.InvariantCulture, "{0}?lat={1}&lon={2}&param={3}",
                                       Settings.Default.NasaSseUrl, latitude, longitude, dataType);
            Logger.LogMessage("[NasaWeather::GetSeries] " + url);
            WebRequest request = WebRequest.Create(new Uri(url));
            using (WebResponse response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith("#") || line.StartsWith("Lat"))
                    {
                        continue;
                    }
                    string[] fields = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    var values = new double[fields.Length];
                    for (int i = 0; i < fields.Length; i++)
                    {
                        values[i] = double.Parse(fields[i], CultureInfo.InvariantCulture);
                    }
                    return values;
                }
            }
            throw new InvalidDataException("No " + dataType + " data in the answer of " + url);
        }
    }
}
