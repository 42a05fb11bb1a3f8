using System;
using System.Collections.Generic;

namespace ThermalTool
{
    /// <summary>
    /// The fuel table: display names, units, energy content per unit and default heater
    /// efficiencies, indexed by EnergySourceEnum.
    /// </summary>
    public static class EnergySourceInfo
    {
        /// <summary>BTU in one kWh.</summary>
        private const double BtuPerKWh = 3412.14;

        /// <summary>Liters in one US gallon.</summary>
        private const double LitersPerGallon = 3.785411784;

        /// <summary>Cubic feet in one cubic meter.</summary>
        private const double CubicFeetPerCubicMeter = 35.3147;

        /// <summary>A cord is 128 cubic feet of stacked wood, 3.6246 cubic meters.</summary>
        private const double CubicMetersPerCord = 3.6246;

        private static readonly string[] Names =
            {
                "Electricity (Default)",
                "Natural Gas",
                "Propane (LPG)",
                "Fuel Oil (No. 2)",
                "Kerosene",
                "Wood"
            };

        private static readonly string[] EnglishUnits = { "kWh", "therm", "gallon", "gallon", "gallon", "cord" };
        private static readonly string[] EnglishUnitsPlural = { "kWh", "therms", "gallons", "gallons", "gallons", "cords" };
        private static readonly string[] MetricUnits = { "kWh", "cubic meter", "liter", "liter", "liter", "cubic meter" };
        private static readonly string[] MetricUnitsPlural = { "kWh", "cubic meters", "liters", "liters", "liters", "cubic meters" };

        /// <summary>
        /// Energy content in BTU per English unit (EIA heat contents: 100,000 BTU per therm, 91,452
        /// per gallon of propane, 138,500 per gallon of No. 2 fuel oil, 135,000 per gallon of
        /// kerosene). Wood is taken from the report's MMBTU per cord instead.
        /// </summary>
        private static readonly double[] BtuPerEnglishUnit = { BtuPerKWh, 100000.0, 91452.0, 138500.0, 135000.0, 0.0 };

        /// <summary>
        /// Energy content in BTU per metric unit (natural gas at 1,036 BTU per cubic foot).
        /// </summary>
        private static readonly double[] BtuPerMetricUnit =
            {
                BtuPerKWh,
                1036.0 * CubicFeetPerCubicMeter,
                91452.0 / LitersPerGallon,
                138500.0 / LitersPerGallon,
                135000.0 / LitersPerGallon,
                0.0
            };

        /// <summary>
        /// Default water heater efficiency for each source (typical energy factors: electric
        /// resistance 0.90, gas and propane storage 0.60, oil 0.55); the user may change it.
        /// </summary>
        public static double[] EnergyEfficiency = { 0.90, 0.60, 0.60, 0.55, 0.55, 0.50 };

        /// <summary>
        /// Heat content of air-dried (20% moisture) firewood in million BTU per cord.
        /// </summary>
        public static IDictionary<string, double> WoodTypes = new SortedDictionary<string, double>
            {
                { "American Elm", 20.5 },
                { "Beech", 26.3 },
                { "Black Cherry", 20.5 },
                { "Black Locust", 28.3 },
                { "Black Walnut", 22.6 },
                { "Hemlock", 17.3 },
                { "Hickory", 29.3 },
                { "Osage-orange", 30.5 },
                { "Red Oak", 25.9 },
                { "Silver Maple", 19.3 },
                { "Sugar Maple", 25.9 },
                { "White Ash", 24.6 },
                { "White Oak", 27.9 },
                { "White Pine", 15.0 },
                { "Yellow-poplar", 17.3 }
            };

        public static string GetEnergySourceName(EnergySourceEnum source)
        {
            return Names[(int)source];
        }

        public static string UnitMetric(EnergySourceEnum source, bool plural)
        {
            return plural ? MetricUnitsPlural[(int)source] : MetricUnits[(int)source];
        }

        public static string UnitEnglish(EnergySourceEnum source, bool plural)
        {
            return plural ? EnglishUnitsPlural[(int)source] : EnglishUnits[(int)source];
        }

        /// <summary>
        /// Gives the cost suffix for the metric unit (e.g. "/liter") and the BTU in one such unit.
        /// </summary>
        public static void VolumeMetric(ThermalToolData data, out string unitSuffix, out double btuPerUnit)
        {
            unitSuffix = "/" + UnitMetric(data.EnergySourceEnum, false);
            btuPerUnit = BtuPerMetric(data);
        }

        /// <summary>
        /// Gives the cost suffix for the English unit (e.g. "/therm") and the BTU in one such unit.
        /// </summary>
        public static void VolumeEnglish(ThermalToolData data, out string unitSuffix, out double btuPerUnit)
        {
            unitSuffix = "/" + UnitEnglish(data.EnergySourceEnum, false);
            btuPerUnit = BtuPerEnglish(data);
        }

        internal static double BtuPerEnglish(ThermalToolData data)
        {
            return data.EnergySourceEnum == EnergySourceEnum.Wood
                       ? data.WoodMMBTU * 1000000.0
                       : BtuPerEnglishUnit[(int)data.EnergySourceEnum];
        }

        internal static double BtuPerMetric(ThermalToolData data)
        {
            return data.EnergySourceEnum == EnergySourceEnum.Wood
                       ? data.WoodMMBTU * 1000000.0 / CubicMetersPerCord
                       : BtuPerMetricUnit[(int)data.EnergySourceEnum];
        }
    }
}
