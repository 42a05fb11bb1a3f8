/*
 * Longitude as degrees, minutes and direction, converted to signed decimal degrees with west
 * negative, e.g. 122° 30′ W gives -122.5.
 */
using System;
using System.Xml.Serialization;

namespace BrinoTra.Types.WdfFile
{
	[Serializable]
	public class LongitudeType	// need wrapper for xml serialization
	{
		public int Degrees { get; set; }
		public int Minutes { get; set; }
		public LongitudeDirection Direction { get; set; }

		public double ToDouble()
		{
			double value = Degrees + Minutes / 60.0;
			if (Direction == LongitudeDirection.W)
			{
				value *= -1.0;
			}
			return value;
		}
	}
}
