using System;

namespace BrinoTra.Types
{
    /// <summary>
    /// Thrown when no installed weather package holds the data of a weather station.
    /// </summary>
    public class WeatherDataNotAvailableException : Exception
    {
        public WeatherDataNotAvailableException(string wmoNumber)
            : base("Weather data is not available for weather station " + wmoNumber)
        {
            WmoNumber = wmoNumber;
        }

        /// <summary>
        /// The WMO number of the station whose data is missing.
        /// </summary>
        public string WmoNumber { get; private set; }
    }
}
