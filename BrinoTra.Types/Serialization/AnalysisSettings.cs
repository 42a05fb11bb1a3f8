/*
 * Holds the XML-serializable settings for one analysis: electric cost, tilt and azimuth choices,
 * the customer's ideal orientation, and the weather source with its station and distance. Distance
 * is stored only in miles, under the element name DistanceFromSite. KilometersFromSite converts on
 * each get and set and is not written to XML. The parameterless constructor leaves WeatherStation
 * null, while the full constructor starts it at a placeholder station filled with Unknown values.
 */
using System;
using System.Xml.Serialization;
using BrinoTra.Types.Resources;

namespace BrinoTra.Types.Serialization
{
	[Serializable, XmlType(TypeName = "AnalysisSettingsType", Namespace = "http://schemas.example/templateReference/1.2")]
	[System.ComponentModel.Localizable(false)]
	public class AnalysisSettings
	{
	    /// <summary>
	    /// Kilometres per mile: 10 miles reads back as 16.09 km, and setting 16.09 km stores 10
	    /// miles.
	    /// </summary>
	    private const double Miles2Km = 1.609;
        private WeatherStation _weatherStation;
	    private readonly WeatherStation _dummyWeatherStation = new WeatherStation(TextMessages.Unknown, TextMessages.Unknown, TextMessages.Unknown, 0, 0, "0", 0, TextMessages.Unknown);

		public
		AnalysisSettings()
		{
		}

	    public AnalysisSettings(double electricCost, TiltMode tiltMode, TiltAngle tiltAngle, double azimuth, double customerIdealTilt, double customerIdealAzimuth)
		{
		    // Callers of this constructor get a non-null station until one is assigned.
		    _weatherStation = _dummyWeatherStation;

			ElectricCost = electricCost;
			TiltMode = tiltMode;
			TiltAngle = tiltAngle;
			Azimuth = azimuth;
			CustomerIdealTiltAngle = customerIdealTilt;
			CustomerIdealAzimuth = customerIdealAzimuth;
		}

        public WeatherDataSource WeatherDataSource { get; set; }        
        public DailyWeatherData UserProvidedDailyWeatherData { get; set; }
        public String UserProvidedDataDescription { get; set; }

        public WeatherStation 
        WeatherStation
        {
            get
            {
                return _weatherStation;
            }
            set
            {
                _weatherStation = value;
            }
        }

        public bool WeatherStationOverridden { get; set; }

        [XmlElement("DistanceFromSite")]
        public double MilesFromSite { get; set; }

		[XmlIgnore]
        public double KilometersFromSite { 
            get
            {
                return (Miles2Km*MilesFromSite);
            }
            set
            {
                MilesFromSite = (value/Miles2Km);
            }
        }

        [XmlElement("Cost")]
        public double ElectricCost { get; set; }

		public TiltMode TiltMode { get; set; }
		public TiltAngle TiltAngle { get; set; }
		public double Azimuth { get; set; }

		public double CustomerIdealTiltAngle { get; set; }
		public double CustomerIdealAzimuth { get; set; }
	}
}
