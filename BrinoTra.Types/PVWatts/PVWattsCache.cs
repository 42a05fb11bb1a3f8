using System.Collections.Generic;
using System.Globalization;

using BrinoTra.Plugin.Types;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.PVWatts
{
    /// <summary>
    /// Keeps the hourly PVWatts results of a weather station for each array orientation, so that
    /// repeated calculations for the same station, tilt mode, tilt and azimuth are done once.
    /// </summary>
    public class PVWattsCache
    {
        private class Entry
        {
            public Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>> Data;
            public double[][] YearlyTemperature;
        }

        private readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>();
        private readonly object sync = new object();

        private static string MakeKey(string wmo, TiltMode tiltMode, double tiltAngle, double azimuth)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2:R}|{3:R}", wmo, (int)tiltMode, tiltAngle, azimuth);
        }

        /// <summary>
        /// Returns false, with both outputs null, when nothing is stored under the key.
        /// </summary>
        public bool Lookup(string wmo, TiltMode tiltMode, double tiltAngle, double azimuth, out Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>> data, out double[][] yearlyTemperature)
        {
            Entry entry;
            lock (sync)
            {
                entries.TryGetValue(MakeKey(wmo, tiltMode, tiltAngle, azimuth), out entry);
            }

            data = entry == null ? null : entry.Data;
            yearlyTemperature = entry == null ? null : entry.YearlyTemperature;
            return entry != null;
        }

        public void Add(string wmo, Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>> data, double[][] yearlyTemperature, TiltMode tiltMode, double tiltAngle, double azimuth)
        {
            lock (sync)
            {
                entries[MakeKey(wmo, tiltMode, tiltAngle, azimuth)] = new Entry { Data = data, YearlyTemperature = yearlyTemperature };
            }
        }
    }
}
