/*
 * Holds one sample hour's solar value, its maximum and a deciduous value as an XML-serializable
 * record. The parameterless constructor is the one XmlSerializer needs, and Clone copies all four
 * properties into a new instance.
 */
using System.Xml.Serialization;

namespace BrinoTra.Types.Serialization
{
    [System.Serializable]
    [XmlType(TypeName = "HalfHourPercentageType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public class HalfHourPercentage : System.ICloneable
    {
        public HalfHourPercentage() { }
        public HalfHourPercentage(SampleHour sampleHour, double maxSolarValue, double solarValue)
        {
            SampleHour = sampleHour;
            MaxSolarValue = maxSolarValue;
            SolarValue = solarValue;
        }

        public SampleHour SampleHour { get; set; }

        [XmlElement("MaxValue")]
        public double MaxSolarValue { get; set; }

        [XmlElement("Value")]
        public double SolarValue { get; set; }

        [XmlElement("DeciduousValue")]
        public double DeciduousValue { get; set; }

        public object Clone()
        {
            // The three-argument constructor does not take DeciduousValue, so the initializer
            // copies it; without it the clone would hold zero there.
            return new HalfHourPercentage(SampleHour, MaxSolarValue, SolarValue) { DeciduousValue = DeciduousValue };
        }
    }
}
