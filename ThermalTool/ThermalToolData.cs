using System;
using System.Linq;
using System.Xml.Serialization;

namespace ThermalTool
{
    /// <summary>
    /// The thermal settings of one report, saved in the report as XML (root "ThermalToolData").
    /// Values are kept in metric units; each English property converts to and from its metric twin
    /// and is not written to the XML.
    /// </summary>
    [Serializable]
    public class ThermalToolData
    {
        private const double LitersPerGallon = 3.785411784;
        private const double SquareFeetPerSquareMeter = 10.764;

        /// <summary>
        /// New reports start with the SRCC OG-300 rating conditions: 243.4 liters a day drawn at
        /// 48.9 °C from 14.4 °C mains water.
        /// </summary>
        public ThermalToolData()
        {
            CollectorCount = 1;
            HotWaterLoadMetric = Enumerable.Repeat(243.4, 12).ToArray();
            WaterSupplyTemperatureCelsius = Enumerable.Repeat(14.4, 12).ToArray();
            TankTemperatureCelsius = 48.9;
            MainTankVolumeLiters = 302.8;
            EnergySourceEnum = EnergySourceEnum.Electricity;
            EnergyEfficiency = EnergySourceInfo.EnergyEfficiency[(int)EnergySourceEnum.Electricity];
        }

        public string CollectorMake { get; set; }
        public string CollectorModel { get; set; }
        public int CollectorCount { get; set; }

        /// <summary>Gross area of one collector.</summary>
        public double CollectorSquareMeters { get; set; }

        public double CollectorSquareFeet
        {
            get { return CollectorSquareMeters * SquareFeetPerSquareMeter; }
        }

        /// <summary>FR(tau alpha)n, the efficiency at zero temperature difference.</summary>
        public double EfficiencyCurveIntercept { get; set; }

        /// <summary>-FRUL in W/(m² °C), so it is negative.</summary>
        public double EfficiencyCurveSlopeMetric { get; set; }

        public bool AirSystem { get; set; }

        /// <summary>0 for water, else the percent of propylene glycol.</summary>
        public byte PropyleneGlycolMixture { get; set; }

        /// <summary>Average daily hot water use for each month, liters.</summary>
        public double[] HotWaterLoadMetric { get; set; }

        [XmlIgnore]
        public double[] HotWaterLoadEnglish
        {
            get { return HotWaterLoadMetric.Select(l => l / LitersPerGallon).ToArray(); }
            set { HotWaterLoadMetric = value.Select(g => g * LitersPerGallon).ToArray(); }
        }

        public double[] WaterSupplyTemperatureCelsius { get; set; }

        [XmlIgnore]
        public double[] WaterSupplyTemperatureFahrenheit
        {
            get { return WaterSupplyTemperatureCelsius.Select(ToFahrenheit).ToArray(); }
            set { WaterSupplyTemperatureCelsius = value.Select(ToCelsius).ToArray(); }
        }

        public double AverageWaterSupplyTemperatureCelsius
        {
            get { return WaterSupplyTemperatureCelsius.Average(); }
        }

        public double AverageWaterSupplyTemperatureFahrenheit
        {
            get { return ToFahrenheit(AverageWaterSupplyTemperatureCelsius); }
        }

        public double TankTemperatureCelsius { get; set; }

        [XmlIgnore]
        public double TankTemperatureFahrenheit
        {
            get { return ToFahrenheit(TankTemperatureCelsius); }
            set { TankTemperatureCelsius = ToCelsius(value); }
        }

        public double MainTankVolumeLiters { get; set; }

        [XmlIgnore]
        public double MainTankVolumeGallons
        {
            get { return MainTankVolumeLiters / LitersPerGallon; }
            set { MainTankVolumeLiters = value * LitersPerGallon; }
        }

        public double SecondTankVolumeLiters { get; set; }

        [XmlIgnore]
        public double SecondTankVolumeGallons
        {
            get { return SecondTankVolumeLiters / LitersPerGallon; }
            set { SecondTankVolumeLiters = value * LitersPerGallon; }
        }

        public EnergySourceEnum EnergySourceEnum { get; set; }

        /// <summary>Backup heater efficiency, 0 to 1; it divides the fuel saved.</summary>
        public double EnergyEfficiency { get; set; }

        /// <summary>Cost per English fuel unit (kWh, therm, gallon or cord).</summary>
        public double EnergyCostEnglish { get; set; }

        /// <summary>
        /// Cost per metric fuel unit: the same cost per BTU as EnergyCostEnglish.
        /// </summary>
        [XmlIgnore]
        public double EnergyCostMetric
        {
            get
            {
                double btuEnglish = EnergySourceInfo.BtuPerEnglish(this);
                return btuEnglish > 0 ? EnergyCostEnglish * EnergySourceInfo.BtuPerMetric(this) / btuEnglish : 0.0;
            }
            set
            {
                double btuMetric = EnergySourceInfo.BtuPerMetric(this);
                EnergyCostEnglish = btuMetric > 0 ? value * EnergySourceInfo.BtuPerEnglish(this) / btuMetric : 0.0;
            }
        }

        public string WoodTypeName { get; set; }

        /// <summary>Million BTU per cord of the chosen wood.</summary>
        public float WoodMMBTU { get; set; }

        private static double ToFahrenheit(double celsius)
        {
            return celsius * 9.0 / 5.0 + 32.0;
        }

        private static double ToCelsius(double fahrenheit)
        {
            return (fahrenheit - 32.0) * 5.0 / 9.0;
        }
    }
}
