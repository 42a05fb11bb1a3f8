using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BrinoTra.Plugin.Resources;

namespace BrinoTra.Plugin.Types
{
    /// <summary>
    /// This class holds the characteristics of the inverter.  We need this info to figure out proper string lengths/widths.
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "InverterCharacteristicsType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public class InverterCharacteristics : ICloneable
    {
        #region - Attributes -

        /// <summary>
        /// Gets or sets the manufacture of the inverter.
        /// </summary>
        /// <value>
        /// The manufacturer.
        /// </value>
        public string Manufacturer { get; set; }
        /// <summary>
        /// Gets or sets the model of the inverter.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public string Model { get; set; }

        /// <summary>
        /// Gets or sets the de rate.
        /// </summary>
        /// <value>
        /// The de rate.
        /// 
        /// </value>
        public double DeRate { get; set; }

        /// <summary>
        /// Gets or sets the count - how many of this inverter are installed.
        /// 
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int Count { get; set; }

        /// <summary>
        /// Gets or sets the GUID that identifies this inverter..
        /// </summary>
        /// <value>
        /// The GUID .
        /// </value>
        public Guid Guid { get; set; }

        #endregion
        /// <summary>
        /// Returns a new <see cref="System.Object" /> that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new <see cref="System.Object" /> that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            // Deep copy: names are copied, and each string is cloned along with its panels. Index
            // is not copied and starts at 0.
            var inverter = new InverterCharacteristics();
            inverter.Manufacturer = CloneString(Manufacturer);
            inverter.Model = CloneString(Model);
            // Assigning through the InverterStrings setter clones each string again, so the
            // clone's list is fully separate from this one.
            inverter.InverterStrings = ClonePanelStrings();
            inverter.DeRate = DeRate;
            inverter.Count = Count;
            inverter.Guid = Guid;
            return inverter;
        }

        private List<InverterString> ClonePanelStrings()
        {
            var collection = new List<InverterString>();
            // Each string's Clone keeps the string's Guid and InverterGuid, so the copies still
            // refer to this inverter's Guid.
            foreach (var panelString in InverterStrings)
            {
                collection.Add((InverterString) panelString.Clone());
            }
            return collection;
        }

        /// <summary>
        /// Readonly and never null. The setter clears and refills it rather than replacing it.
        /// </summary>
        private readonly List<InverterString> _inverterStrings = new List<InverterString>();
        private static string CloneString(string text)
        {
            // Null stays null, unlike PanelCharacteristics.Clone, which needs non-null names.
            return text == null ? null : (string)text.Clone();
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Returns an empty string when either name is missing, rather than a half-filled
            // label.
            if (string.IsNullOrEmpty(Manufacturer) || string.IsNullOrEmpty(Model))
            {
                return string.Empty;
            }

            // Index is zero-based and shown one-based. For example, Index 0 reads as Inverter 1
            // followed by the manufacturer and model.
            string retVal = string.Format(TextMessages.Inverter + " {0}: {1} {2}", Index + 1, Manufacturer, Model);
            return retVal;
        }

        /// <summary>
        /// Gets or sets the index of this inverter.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        [XmlIgnore]
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the inverter strings.  Setting the collection stores a copy of each string.
        /// </summary>
        /// <value>
        /// The inverter strings.
        /// </value>
        public List<InverterString> InverterStrings
        {
            get
            {
                return _inverterStrings;
            }

            set
            {
                // The current list is emptied even when value is null, so assigning null clears
                // all strings.
                var source = value == null ? null : new List<InverterString>(value);
                _inverterStrings.Clear();
                if (source != null)
                {
                    foreach (InverterString inverterString in source)
                    {
                        // Stores clones, not the caller's objects. Later changes to the passed
                        // strings do not reach this inverter, and InverterGuid is not reassigned
                        // here.
                        _inverterStrings.Add((InverterString) inverterString.Clone());
                    }
                }
            }
        }
    }
}
