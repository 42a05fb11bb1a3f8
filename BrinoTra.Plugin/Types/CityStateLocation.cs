using System.Globalization;
using System.Xml.Serialization;

namespace BrinoTra.Plugin.Types
{
    /// <summary>
    /// Holds the city, state, latitude and longitude.  Overrides the methods found in the ExactLocation Class.
    /// </summary>
    [System.Serializable(), XmlInclude(typeof(CodedLocation))]
    [XmlType(TypeName = "CityStateLocationType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public class CityStateLocation : ExactLocation
    {
        /// <summary>
        /// Initializes a new empty instance of the <see cref="CityStateLocation" /> class.
        /// </summary>
        public CityStateLocation()
        {
        }

        #region - Properties -

        /// <summary>
        /// Gets or sets the city.
        /// </summary>
        /// <value>The city.</value>
        public string City { get; set; }
        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        public string State { get; set; }
        /// <summary>
        /// Gets or sets the country.
        /// </summary>
        /// <value>The country.</value>
        public string Country { get; set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CityStateLocation" /> class.
        /// </summary>
        /// <param name="city">The city.</param>
        /// <param name="state">The state.</param>
        /// <param name="country">The country.</param>
        /// <param name="latitude">The latitude.</param>
        /// <param name="longitude">The longitude.</param>
        public CityStateLocation(string city, string state, string country, double latitude, double longitude)
            : base(latitude, longitude)
        {
            // A lone "-" stands for an absent field and is stored as an empty string. Any other
            // value, including null, is kept as given.
            City = city == "-" ? string.Empty : city;
            State = state == "-" ? string.Empty : state;
            Country = country == "-" ? string.Empty : country;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this CityStateLocation.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this CityStateLocation.
        /// </returns>
        public override string ToString()
        {
            // Only city and state are shown, so two locations in different countries can render
            // the same text. Formatting follows the caller's current culture.
            return string.Format(CultureInfo.CurrentCulture, "{0}, {1}", City, State);
        }
    }
}
