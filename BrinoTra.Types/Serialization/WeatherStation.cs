using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using BrinoTra.Plugin.Types;

namespace BrinoTra.Types.Serialization
{
    /// <summary>
    ///  this becomes 'WeatherStationType'
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "WeatherStationType",
        Namespace = SolpathTemplateWriter.MELRIREXTemplateStandard)]
    public class WeatherStation : CityStateLocation
    {

        public WeatherStation()
        {
            
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Windows generated code")]
        public WeatherStation(string city, string state, string country,
        double latitude, double longitude, string wmoNumber, double elevation, string source)
            : base(city, state, country, latitude, longitude)
        {
            WmoNumber = wmoNumber;
            ElevationMetric = elevation;
            Source = source;
        }


        /// <summary>
        /// The WMO number in the '{xyy, xyy}' format.
        /// </summary>
        public string WmoNumber { get; set; }

        /// <summary>
        /// Elevation at the station, in meters
        /// </summary>
        [XmlElement("Elevation")]
        public double ElevationMetric { get; set; }

        /// <summary>
        /// Elevation at the site, in feet
        /// </summary>
        [XmlIgnore]
        public double ElevationEnglish
        {
            // Feet are derived from the serialized meters value, so only meters round-trip through
            // XML.
            get { return ElevationMetric*Meters2Feet; }
            set { ElevationMetric = value/Meters2Feet; }
        }
        /// <summary>
        /// Source of the data, if known
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Builds "Country - State - City", skipping empty parts; each part must be non-null,
        /// because Length is read without a check.
        /// </summary>
        public override string ToString()
        {
            string s = string.Empty;
            if (Country.Length > 0)
            {
                s = Country;
            }
            if (State.Length > 0)
            {
                if (s.Length > 0)
                {
                    s += " - ";
                }
                // kind of (IMHO) silly but this shows up in the dropdown, so it makes it a bit easier for
                // the user
                s += State;
            }
            if (City.Length > 0)
            {
                if (s.Length > 0)
                {
                    s += " - ";
                }
                s += City;
            }
            return s;
        }
        private const double Meters2Feet = 3.2808399;
    }
}
