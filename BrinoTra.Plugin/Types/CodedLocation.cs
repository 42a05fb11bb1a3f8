using System.Xml.Serialization;

namespace BrinoTra.Plugin.Types
{
    /// <summary>
    /// Holds a code as well as a city, state, latitude, and longitude.
    /// </summary>
    [System.Serializable]
    [XmlType( TypeName="CodedLocationType", Namespace="http://schemas.brinotra.com/templateReference/1.2")]
    public class CodedLocation: CityStateLocation
    {
        /// <summary>
        /// Initializes a new empty instance of the <see cref="CodedLocation"/> class.
        /// </summary>
        public CodedLocation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CodedLocation"/> class.
        /// </summary>
        /// <param name="code">The coded location.</param>
        /// <param name="codeType">Type of the code.</param>
        /// <param name="city">The city.</param>
        /// <param name="state">The state.</param>
        /// <param name="country">The country.</param>
        /// <param name="latitude">The latitude.</param>
        /// <param name="longitude">The longitude.</param>
        public CodedLocation(string code, string codeType, string city, string state, string country, double latitude, double longitude) : base(city, state, country, latitude, longitude)
        {
            // Code and CodeType are stored as given. Unlike city, state and country, a "-" value
            // is not blanked.
            Code = code;
            CodeType = codeType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CodedLocation" /> class.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="codeType">Type of the code.</param>
        /// <param name="loc">The loc.</param>
        public CodedLocation(string code, string codeType, CityStateLocation loc) :
            base(loc.City, loc.State, loc.Country, loc.Latitude, loc.Longitude)
        {
            Code = code;
            CodeType = codeType;
        }

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets the type of the code.
        /// </summary>
        /// <value>
        /// The type of the code.
        /// </value>
        public string CodeType { get; set; }
    }
}
