/*
 * Serializable pair of float azimuth and altitude angles. Clone returns a memberwise copy, which
 * is complete here because both members are value types.
 */
using System.Xml.Serialization;
using System;

namespace BrinoTra.Types.Serialization
{
	[Serializable, XmlType(TypeName="AzimuthDataType", Namespace="http://schemas.example/templateReference/1.2")]
	public class AzimuthData : ICloneable
	{
		public AzimuthData()
		{
		}

		public AzimuthData(float azimuthAngle, float altitudeAngle)
		{
			AzimuthAngle = azimuthAngle;
			AltitudeAngle = altitudeAngle;
		}

		public float 
		AzimuthAngle
		{
			get; set;
		}

		public float 
		AltitudeAngle
		{
			get; set;
		}

		public object
		Clone()
		{
			return MemberwiseClone();
		}
	}
}
