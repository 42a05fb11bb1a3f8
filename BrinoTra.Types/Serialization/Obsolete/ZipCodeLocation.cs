using System;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.Resources;

namespace BrinoTra.Types.Serialization.Obsolete
{
    /// <summary>
    /// This is for deserializing old zip codes
    /// This class is only meant for backwards-compatibility
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlType(TypeName = "ZipCodeLocationType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public class ZipCodeLocation : CityStateLocation
    {
        /// <summary>
        /// A parameterless constructor is needed for XML deserialisation.
        /// </summary>
        public ZipCodeLocation()
            : base()
        { }

        public ZipCodeLocation(string zipCode, string city, string state, double latitude, double longitude)
            : base(city, state, TextMessages.USA, latitude, longitude)
        {
            ZipCode = zipCode;
        }

        public string ZipCode { get; set; }
    }
}
