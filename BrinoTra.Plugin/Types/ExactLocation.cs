using System;
using System.Xml.Serialization;

namespace BrinoTra.Plugin.Types
{
    /// <summary>
    /// This class defines the properties we need for matching an array up with the correct weather station.  This is used in place of StationLocation.
    /// You can override or expand this implementation to suit the needs of the file format sent to the SPF Plugin when it queries for TMY data.
    /// </summary>
    [Serializable, XmlInclude(typeof(CodedLocation)), XmlInclude(typeof(CityStateLocation))]
    [XmlType(TypeName = "ExactLocationType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public abstract class ExactLocation : ICloneable
    {
        /// <summary>
        /// Statute miles to kilometres, rounded to three decimals; 100 miles becomes 160.9 km.
        /// </summary>
        private const double MilesToKilometersConstant = 1.609;

        /// <summary>
        /// Constructor for exact location.
        /// </summary>
        protected ExactLocation()
        {
        }

        /// <summary>
        /// Constructor for exact location.
        /// </summary>
        /// <param name="latitude">The latitude of the location</param>
        /// <param name="longitude">The longitude of the location.</param>
        protected ExactLocation(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        /// <summary>
        /// Gets or sets the latitude.
        /// </summary>
        /// <value>The latitude.</value>
        public double Latitude { get; set; }

        /// <summary>
        /// Gets or sets the longitude.
        /// </summary>
        /// <value>The longitude.</value>
        public double Longitude { get; set; }

        /// <summary>
        /// Returns the distance in miles according to the standard spherical earth model.
        /// </summary>
        /// <param name="location">The location to find the distance from.</param>
        /// <returns>The distance from the location.</returns>
        public double MilesFrom(ExactLocation location)
        {
            // Delegates to the static form, so a null argument yields Double.MaxValue rather than
            // throwing.
            return MilesBetweenLocations(this, location);
        }

        /// <summary>
        /// Returns the distance in kilometers according to the standard spherical earth model.
        /// </summary>
        /// <param name="location">The location to find the distance from.</param>
        /// <returns>The distance in kilometers.</returns>
        public double KilometersFrom(ExactLocation location)
        {
            // The kilometre figure is always derived from the mile result. A null location gives
            // Double.MaxValue times 1.609, which is positive infinity.
            double miles = MilesBetweenLocations(this, location);
            return MilesToKilometersConstant * miles;
        }

        /// <summary>
        /// Computes the distance in miles between the two locations specified.
        /// </summary>
        /// <param name="locationA">The first location to measure </param>
        /// <param name="locationB">The second location to measure.</param>
        /// <returns>The distance between the two locations in miles.</returns>
        public static double MilesBetweenLocations(ExactLocation locationA, ExactLocation locationB)
        {
            // A missing location reads as infinitely far away, so callers that pick the nearest
            // station never choose it.
            if ((locationA == null) || (locationB == null))
            {
                return Double.MaxValue;
            }

            // Identical coordinates return exactly zero before any trigonometry runs. This avoids
            // rounding noise in Acos near 1.
            if ((locationA.Latitude == locationB.Latitude) && (locationA.Longitude == locationB.Longitude))
            {
                return 0.0;
            }

            // Mean earth radius in miles. Every distance scales linearly with it.
            const double EarthRadiusMiles = 3963.1;

            //// Convert to radians
            const double RadianCoefficient = Math.PI / 180.0;
            // Latitude and longitude are taken as decimal degrees and converted to radians for the
            // trig calls.
            double a1 = locationA.Latitude * RadianCoefficient;
            double g1 = locationA.Longitude * RadianCoefficient;
            double a2 = locationB.Latitude * RadianCoefficient;
            double g2 = locationB.Longitude * RadianCoefficient;

            //// Do the calculation according to the law of Cosines.
            double dLat = Math.Sin(a1) * Math.Sin(a2) + Math.Cos(a1) * Math.Cos(a2) * Math.Cos(g1 - g2);
            // Rounding can push the cosine slightly above 1 for very close points, and Acos of
            // such a value returns NaN. Clamping to 1 gives 0 instead.
            double miles = EarthRadiusMiles * Math.Acos(Math.Min(dLat, 1.0));
            return miles;
        }

        /// <summary>
        /// Clone the class.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Shallow copy. String members of derived location types are shared with the original,
            // which is harmless because strings are immutable.
            return MemberwiseClone();
        }
    }
}
