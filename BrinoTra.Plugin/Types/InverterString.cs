using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using BrinoTra.Plugin.Resources;

namespace BrinoTra.Plugin.Types
{
    /// <summary>
    /// This class represents a group of panels that are all wired in series.  This is called a string.
    /// </summary>
    [Serializable]
    public class InverterString : ICloneable
    {
        #region - Public Properties -

        /// <summary>
        /// Gets or sets the GUI that identifies this inverter string.  This must be unique.
        /// </summary>
        /// <value>
        /// The GUI.
        /// </value>
        public Guid Guid { get; set; }

        /// <summary>
        /// Gets or sets the GUID of the inverter that this string feeds into.
        /// </summary>
        /// <value>
        /// The inverter GUID.
        /// </value>
        public Guid InverterGuid { get; set; }

        /// <summary>
        /// Gets or sets the panel collection.
        /// </summary>
        /// <value>
        /// The panel collection.
        /// </value>
        public List<PanelCharacteristics> PanelCollection
        {
            // Returns the live list. Panels added through it keep their own InverterStringGuid,
            // unlike panels passed to the setter.
            get
            {
                return _collection;
            }

            set
            {
                // The backing list is reused, never replaced, so a reference obtained from the
                // getter stays valid.
                PanelCharacteristics[] incoming = value != null ? value.ToArray() : null;
                _collection.Clear();
                if (incoming != null)
                {
                    foreach (PanelCharacteristics panel in incoming)
                    {
                        // Each incoming panel is stamped with this string's Guid and stored by
                        // reference, not copied. Set Guid before assigning panels, or they carry
                        // the old value.
                        panel.InverterStringGuid = Guid;
                        _collection.Add(panel);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns a new <see cref="System.Object" /> that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new <see cref="System.Object" /> that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            // Deep copy: each panel is cloned and the Guid is kept, so the copy and original share
            // identity but not panel objects.
            InverterString inverterString = new InverterString();
            inverterString.Guid = Guid;
            inverterString.InverterGuid = InverterGuid;
            foreach (PanelCharacteristics panelCharacteristics in _collection)
            {
                // Added through the getter, so the cloned panels keep whatever InverterStringGuid
                // PanelCharacteristics.Clone leaves them.
                inverterString.PanelCollection.Add((PanelCharacteristics) panelCharacteristics.Clone());
            }

            return inverterString;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            //// I10N - This string may be an issue in different languages
            string format = TextMessages.StringLC + " {0} ({1} {2})";
            // Index is zero-based and displayed one-based. For example, Index 2 with 3 panels
            // reads as string 3 (3 panels).
            string stringStr = string.Format(
                CultureInfo.CurrentCulture, format, Index + 1, PanelCollection.Count,
                PanelCollection.Count == 1 ? TextMessages.PanelLC : TextMessages.PanelsLC);
            return stringStr;
        }

        /// <summary>
        /// Gets or sets the index of the inverter string.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        [XmlIgnore]
        public int Index { get; set; }

        /// <summary>
        /// Readonly and never null. The PanelCollection setter only refills it.
        /// </summary>
        private readonly List<PanelCharacteristics> _collection = new List<PanelCharacteristics>();
    }
}
