/*
 * Describes an inverter by manufacturer, model, description, power and weighted efficiency.
 * Instances sort by manufacturer and model joined into one string and compared ignoring case.
 */
using System;

namespace CSITool
{
    public class CSIInverter : IComparable<CSIInverter>
    {
        public CSIInverter(string manufacturer, string model, string description, double powerInWatts, double weightedEfficiency)
        {
            this.Manufacturer = manufacturer;
            this.Model = model;
            this.Description = description;
            this.PowerInWatts = powerInWatts;
            this.WeightedEfficiency = weightedEfficiency;
        }

        /// <summary>
        /// Manufacturer and Model have public setters, unlike the other properties. Changing them
        /// after construction changes where the instance sorts.
        /// </summary>
        public string Manufacturer {get; set;}

        public string Model { get; set; }

        public string Description { get; private set; }

        public double PowerInWatts { get; private set; }

        public double WeightedEfficiency { get; private set; }

        /// <summary>
        /// The two names are concatenated before the ordinal, case-insensitive comparison. For
        /// example, "AB" + "C" and "a" + "bc" both become "ABC" in effect and compare as 0.
        /// </summary>
        public int CompareTo(CSIInverter other)
        {
            return String.Compare(this.Manufacturer + this.Model, other.Manufacturer + other.Model, StringComparison.OrdinalIgnoreCase);
        }
    }
}
