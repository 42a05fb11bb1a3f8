using System;

namespace CSITool
{
    #region CSIPanel

    /// <summary>
    ///  Represents a PV panel in the California Solar Initiative panel database
    /// </summary>
    public class CSIPanel : IComparable<CSIPanel>
    {
        /// <summary>
        /// Stores the values as given; no range or null checks are made here.
        /// </summary>
        public CSIPanel(string manufacturer, string model, string description, double cECPTCRating, double wattage)
        {
            Manufacturer = manufacturer;
            Model = model;
            Description = description;
            CECPTCRating = cECPTCRating;
            Wattage = wattage;
        }

        public string Manufacturer { get; private set; }
        public string Model { get; private set; }
        public string Description { get; private set; }
        public double CECPTCRating { get; private set; }
        public double Wattage { get; private set; }

        /// <summary>
        /// This method is required by the IComparable interface to allow this class to be sorted.
        /// </summary>
        public int CompareTo(CSIPanel other)
        {
            // Sorting compares manufacturer and model joined into one string, ignoring case, so
            // two panels whose joined text matches compare equal. A null other throws, because its
            // fields are read without a check.
            return string.Compare((Manufacturer + Model), (other.Manufacturer + other.Model),
                                   StringComparison.OrdinalIgnoreCase);
        }
    }
    #endregion
}
