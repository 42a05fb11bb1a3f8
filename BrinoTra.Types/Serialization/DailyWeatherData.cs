/*
 * Holds daily weather series as double arrays for direct normal and diffuse insolation, minimum
 * and maximum temperature and wind speed, serialized to XML under the DailyWeatherDataType name.
 */
using System.Xml.Serialization;
using System;

namespace BrinoTra.Types.Serialization
{
	[Serializable, XmlType(TypeName = "DailyWeatherDataType", Namespace = "http://schemas.example/templateReference/1.2")]
	public class DailyWeatherData
	{
		public double[]
		DirectNormalInsolation
		{
			get; set;
		}

		public double[]
		DiffuseInsolation
		{
			get; set;
		}

		public double[]
		MinimumTemperature
		{
			get; set;
		}

		public double[]
		MaximumTemperature
		{
			get; set;
		}

		public double[]
		WindSpeed
		{
			get; set;
		}
	}
}
