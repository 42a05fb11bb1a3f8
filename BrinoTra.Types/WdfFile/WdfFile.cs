/*
 * Builds an hourly weather file in one of two ways: by reading a stored binary stream looked up by
 * station number, or by spreading NASA daily averages over every hour of a 365-day year. Load
 * reads a WdfHeader and then WdfDSet records until the stream is nearly exhausted.
 * CreateFromDailyData adds 8760 records, weighting each hour's radiation by solar elevation from
 * InsolationPercent and shaping temperature with InterpolateTemperature. Records are kept in a
 * single list, which Data exposes.
 */
namespace BrinoTra.Types.WdfFile
{
    #region Namespaces

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using Serialization;
    using PVWatts;

    #endregion

    public class WdfFile
    {
        #region Constants

        /// <summary>
        /// Hours in a non-leap year (365 × 24), used as the initial capacity of the record list.
        /// </summary>
        private const int WDFDSetCount = 8760;

        #endregion

        #region Properties

        public WdfHeader Header
        {
            get;
            set;
        }

        /// <summary>
        /// Gets Data stored in the weatherfile
        /// </summary>
        public List<WdfDSet> Data
        {
            // Returns the live list rather than a copy, so anything a caller adds becomes part of
            // this file's records.
            get
            {
                return dataValues;
            }
        }

        #endregion

        #region CreateFromNASAData

        /// <summary>
        /// Creates a WdfFile from the NASA weather data by interoplating the monthly data into hourly
        /// </summary>
        public static WdfFile CreateFromNASAData(double latitude, double longitude)
        {
            DailyWeatherData daily = NasaWeather.NasaWeather.GetData(latitude, longitude);
            WdfFile ret = CreateFromDailyData(daily);
            return ret;
        }

        /// <summary>
        /// Create a WdfFile from daily weather data by interoplating the monthly data into hourly
        /// </summary>
        public static WdfFile CreateFromDailyData(DailyWeatherData dailyWeatherData)
        {
            var sf = new WdfFile();
            sf.Header = new WdfHeader();

            // Entries 0 and 1 of DirectNormalInsolation are read as latitude and longitude, and
            // month i's values are read from index i + 2. The int casts drop fractions, so 40.7
            // becomes 40.
            int latitude = (int)dailyWeatherData.DirectNormalInsolation[0];
            int longitude = (int)dailyWeatherData.DirectNormalInsolation[1];
            sf.Header.Latitude = MakeLatitudeType(latitude);
            sf.Header.Longitude = MakeLongitudeType(longitude);
            sf.Header.Source = "NASA SSE";
            // Truncates toward zero: longitude -74 gives -4.93, which is stored as -4.
            sf.Header.TimeZone = (int)(longitude/15.0);
            // 2005 is not a leap year, which matches the 28-day February in Nday, so the loops add
            // exactly 8760 records.
            int year = 2005;
            for (int i = 0; i < 12; i++)
            {
                for (int j = 0; j < Nday[i]; j++)
                {
                    var data = new WdfDSet[24];
                    DateTime timestamp = new DateTime(year, i + 1, j + 1);
                    // The day's 24 weights sum to 1, or are all 0, so multiplying by the daily
                    // total spreads it across the hours.
                    double[] insolationPercent = InsolationPercent(timestamp, latitude, longitude);
                    for (int k = 0; k < 24; k++)
                    {
                        var ds = new WdfDSet();
                        data[k] = ds;
                        ds.Albedo = 0;

                        // Temperature is stored in tenths of a degree, for example 21.37 becomes
                        // 214. Every day of a month gets the same curve, because it is built from
                        // that month's maximum and minimum.
                        ds.AmbientDryBulbTemp = (short)Math.Round(
                            InterpolateTemperature(k,
                                                   dailyWeatherData.MaximumTemperature[i + 2],
                                                   dailyWeatherData.MinimumTemperature[i + 2]) * 10);

                        timestamp = new DateTime(year, i + 1, j + 1, k, 0, 0);
                        ds.Date = timestamp;

                        // For example, a daily value of 5.2 with an hourly weight of 0.12 gives
                        // 5.2 × 1000 × 0.12 = 624.
                        ds.DiffuseRadiation = (short)Math.Round(dailyWeatherData.DiffuseInsolation[i + 2] * 1000 * insolationPercent[k], MidpointRounding.AwayFromZero);
                        ds.DirectRadiation = (short)Math.Round(dailyWeatherData.DirectNormalInsolation[i + 2] * 1000 * insolationPercent[k], MidpointRounding.AwayFromZero);
                        // Wind speed is stored in tenths and is constant for every hour of the
                        // month.
                        ds.WindSpeed = (short)Math.Round(dailyWeatherData.WindSpeed[i + 2] * 10, MidpointRounding.AwayFromZero);

                        sf.Data.Add(ds);
                    }
                }
            }

            return sf;
        }

        #endregion

        #region MakeLongitudeType

        /// <summary>
        /// Days per month in a non-leap year, with index 0 for January; CreateFromDailyData uses it
        /// to bound its day loop.
        /// </summary>
        public static readonly int[] Nday = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

        /// <summary>
        /// Zero and positive values count as east. The fraction of a degree is rounded to whole
        /// minutes: -74.01 gives W, 74 degrees, and 0.6 minutes rounded to 1.
        /// </summary>
        public static LongitudeType MakeLongitudeType(double longitude)
        {
            var ret = new LongitudeType();

            ret.Direction = (longitude >= 0) ? LongitudeDirection.E : LongitudeDirection.W;
            longitude = Math.Abs(longitude);
            var lat = (int)longitude;

            ret.Degrees = (int)longitude;
            ret.Minutes = (int)Math.Round((longitude - lat)*60.0, MidpointRounding.AwayFromZero);
            return ret;
        }

        #endregion

        #region MakeLatitudeType

        /// <summary>
        /// Same split as MakeLongitudeType, with zero and positive values counted as north: -33.5
        /// gives S, 33 degrees, 30 minutes.
        /// </summary>
        public static LatitudeType MakeLatitudeType(double latitude)
        {
            var ret = new LatitudeType();

            ret.Direction = (latitude >= 0) ? LatitudeDirection.N : LatitudeDirection.S;
            latitude = Math.Abs(latitude);
            var lat = (int)latitude;

            ret.Degrees = (int)latitude;
            ret.Minutes = (int)Math.Round((latitude - lat) * 60.0, MidpointRounding.AwayFromZero);
            return ret;
        }

        #endregion

        #region InsolationPercent

        /// <summary>
        /// Determines the percentage that the sun is risen for each hour of the day
        /// </summary>
        public static double[] InsolationPercent(DateTime dateTime, double latitude, double longitude)
        {
            // Hours with the sun at or below the horizon keep a weight of 0.
            double[] ret = new double[24];
            for (int i = 0; i < 24; i++)
            {
                // Samples the solar elevation at minute 0 of hour i of the given date.
                SunData sd = PVWatts.PVWattsHelper.DetermineSolarPosition(dateTime.Year, dateTime.Month, dateTime.Day, i, 0, latitude, longitude, longitude/15.0);
                if (sd.Elevation > 0)
                {
                    ret[i] = sd.Elevation;
                }
            }

            // get sum
            double sum = 0;
            foreach(var i in ret)
            {
                sum += i;
            }

            // normalize
            double[] rets = new double[24];
            // Each weight is the hour's share of the day's summed elevations: elevations 10, 30
            // and 10 give 0.2, 0.6 and 0.2.
            for (int i = 0; i < 24; i++)
            {
                // If the sun never rises that day, as in polar night, the sum is 0 and every entry
                // stays 0.
                rets[i] = sum > 0 ? ret[i]/sum : 0;
            }
            return rets;
        }

        #endregion

        #region InterpolateTemperature

        /// <summary>
        /// Models the day with a minimum at hour 4 and a maximum at hour 16, changing by (high -
        /// low)/12 per hour. With high 30 and low 18, hour 10 gives 24, hour 20 gives 26 and hour 2
        /// gives 20. Only hours of 24 or more are rejected, so negative hours fall through to the
        /// last branch.
        /// </summary>
        public static double InterpolateTemperature(int hour, double high, double low)
        {
            if (hour >= 24)
            {
                throw new ArgumentOutOfRangeException("hour must be from 0 to 24");
            }

            if (hour == 4)
            {
                return low;
            }

            if (hour == 16)
            {
                return high;
            }

            var tdif = high - low;
            var hourlyIncrease = tdif / 12.0;

            if (hour > 4 && hour < 16)
            {
                return low + (hour-4)*hourlyIncrease;
            }

            if (hour > 16)
            {
                return high - (hour - 16)*hourlyIncrease;
            }

            // Hours 0 to 3 keep falling toward the minimum at hour 4.
            return low + (4 - hour)*hourlyIncrease;
        }

        #endregion

        #region Load

        public static WdfFile Load(string wmoNumber)
        {
            //Bootstrap the cache of wBan numbers.
            WbanManager.GetAllWeatherStations();

            // open stream
            var wdf = new WdfFile();
            Stream stream = WbanManager.GetWdfStream(wmoNumber);
            // When no stream exists for the number, the embedded index is searched for a line
            // whose first comma-separated field equals it, and that line's second field is tried
            // instead. Only the first match is used.
            if (stream == null)
            {
                // look up WBAN number and try again
                Stream wbanStream =
                    Assembly.GetExecutingAssembly().GetManifestResourceStream(
                        "BrinoTra.Types.Resources.wban2wmoIndex.txt");
                using (StreamReader reader = new StreamReader(wbanStream))
                {
                    string text = reader.ReadToEnd();
                    char[] delimiter = new char[] { '\n', '\r' };
                    string[] lines = text.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string line in lines)
                    {
                        string[] ids = line.Split(',');
                        // The match is exact and case-sensitive, so surrounding spaces in the
                        // index prevent a match.
                        if (ids[0].Equals(wmoNumber))
                        {
                            wmoNumber = ids[1];
                            stream = WbanManager.GetWdfStream(wmoNumber);
                            break;
                        }
                    }
                }
            }

            if (stream == null)
            {
                // The number logged and thrown is the substitute from the index if a match was
                // found, and otherwise the number passed in.
                Logger.LogMessage("[WdfFile.Load] Invalid WMO number: " + wmoNumber);
                throw new WeatherDataNotAvailableException(wmoNumber);
            }

            wdf.Header = WdfHeader.ReadFromStream(stream);
            // The stream must support Length and Position. Reading stops when fewer than two bytes
            // remain, so one trailing byte is ignored, while a partial record of 2 to 12 bytes
            // makes WdfDSet.ReadFromStream throw.
            while (stream.Position < stream.Length - 1)
            {
                WdfDSet ds = WdfDSet.ReadFromStream(stream);
                wdf.dataValues.Add(ds);
            }

            stream.Dispose();
            return wdf;
        }

        #endregion

        /// <summary>
        /// Sized for a full year up front; Data returns this same list, and Load and
        /// CreateFromDailyData both add to it.
        /// </summary>
        private readonly List<WdfDSet> dataValues = new List<WdfDSet>(WDFDSetCount);
    }
}
