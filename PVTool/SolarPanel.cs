/*
 * Holds descriptive records for solar panels and for panel-inverter combinations. Each type sorts
 * by its manufacturer and model joined into one string and compared ordinally, ignoring case, so a
 * list of them can be ordered with the default comparer. Apart from the inverter's manufacturer
 * and model, the values are fixed once the constructor sets them.
 */
using System;

namespace PVTool
{
    /// <summary>
    /// Solar panel inverter combination
    /// </summary>
    public class SolarPanelInverter : IComparable<SolarPanelInverter>
    {
        public SolarPanelInverter(string manufacturer, string model, string description, double powerInWatts, double weightedEfficiency)
        {
            this.Manufacturer = manufacturer;
            this.Model = model;
            this.Description = description;
            this.PowerInWatts = powerInWatts;
            this.WeightedEfficiency = weightedEfficiency;
        }

        /// <summary>
        /// Unlike the other properties, Manufacturer and Model can be set from outside, which
        /// changes how this object sorts.
        /// </summary>
        public string Manufacturer { get; set; }
        public string Model { get; set; }

        public string Description { get; private set; }
        public double PowerInWatts { get; private set; }
        public double WeightedEfficiency { get; private set; }

        /// <summary>
        /// Case is ignored, so "Acme" + "X1" and "ACME" + "x1" compare as equal and return 0.
        /// </summary>
        public int CompareTo(SolarPanelInverter other)
        {
            // We are manufacturer/model unique so we don't need to look at the other fields
            return string.Compare(Manufacturer + Model, other.Manufacturer + other.Model, StringComparison.OrdinalIgnoreCase);
        }
    }

    public class SolarPanel : IComparable<SolarPanel>
    {
        public SolarPanel(string manufacturer, string model, string description, double STCRating, double area)
        {
            Manufacturer = manufacturer;
            Model = model;
            Description = description;
            // The parameter has the same name as the property, so "this." is needed to assign the
            // property instead of the parameter.
            this.STCRating = STCRating;
            Area = area;
        }

        public string Manufacturer { get; private set; }
        public string Model { get; private set; }

        public string Description { get; private set; }
        public double STCRating { get; private set; }
        public double Area { get; private set; }

        public int CompareTo(SolarPanel other)
        {
            // We are manufacturer/model unique so we don't need to look at the other fields
            return string.Compare(Manufacturer + Model, other.Manufacturer + other.Model, StringComparison.OrdinalIgnoreCase);
        }
    }
}
