/*
 * Holds one solar collector's manufacturer, model, area and two performance coefficients, and
 * orders collectors by manufacturer and then by model, ignoring case, so that collections of them
 * can be sorted for display.
 */
using System;

namespace ThermalTool
{
    public class CollectorData : IComparable
    {
        private String manufacturer;
        private String model;
        private double squareMeters;
        private double intercept;
        private double slopeMetric;

        public String Manufacturer
        {
            get
            {
                return manufacturer;
            }
            set
            {
                manufacturer = value;
            }
        }

        public String Model
        {
            get
            {
                return model;
            }
            set
            {
                model = value;
            }
        }

        public double SquareMeters
        {
            get
            {
                return squareMeters;
            }
            set
            {
                squareMeters = value;
            }
        }

        public double Intercept
        {
            get
            {
                return intercept;
            }
            set
            {
                intercept = value;
            }
        }

        public double SlopeMetric
        {
            get
            {
                return slopeMetric;
            }
            set
            {
                slopeMetric = value;
            }
        }

        /// <summary>
        /// Display text is the manufacturer and model joined by a space; a null part concatenates
        /// as an empty string, leaving a bare space.
        /// </summary>
        public override String ToString()
        {
            return Manufacturer + " " + Model;
        }

        /// <summary>
        /// Implemented explicitly, so it is reached only through an IComparable reference, as
        /// default sorting uses. For example, "acme"/"X" against "ACME"/"y" ties on manufacturer,
        /// so the models decide and the result is negative.
        /// </summary>
        int IComparable.CompareTo(Object obj)
        {
            if (obj is CollectorData)
            {
                CollectorData other = (CollectorData)obj;
                int result = String.Compare(this.Manufacturer, other.Manufacturer, StringComparison.OrdinalIgnoreCase);
                if (result == 0)
                {
                    return String.Compare(this.Model, other.Model, StringComparison.OrdinalIgnoreCase);
                }
                else
                {
                    return result;
                }
            }
            else
            {
                // A null argument also lands here, since null is not a CollectorData.
                throw new ArgumentException("object is not a CollectorData");
            }
        }
    }
}
