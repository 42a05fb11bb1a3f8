using System;
using System.Xml.Serialization;
using BrinoTra.Plugin.Resources;

namespace BrinoTra.Plugin.Types
{
    /// <summary>
    /// This class represents one panel in a string.  Inheritors of this class should override Clone and ToString and use the PanelCharacterisitcsWithStructures file as an example.
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "PanelCharacteristicsType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public class PanelCharacteristics : ICloneable
    {
        #region - Constants -

        /// <summary>
        /// Ratio of width to the square root of area, used to split an area into width and height.
        /// For the default 0.964 by 1.626 m panel, 0.964 / √1.567 ≈ 0.770.
        /// </summary>
        private const double WidthToSqrtOfAreaRatio = 0.7701;

        // //// 1 meter = 3.2808399 f
        private const double FeetPerMeter = 3.2808399;

        // //// 1 m^2 = 10.7639104 f^2
        private const double SquareFeetPerSquareMeter = 10.7639104;

        #endregion

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>
        /// A new <see cref="T:System.Object" /> that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            // Manufacturer and Model must not be null here, or the string Clone call throws.
            // InstanceGuid and InverterStringGuid are not copied, so the clone starts with
            // Guid.Empty for both.
            PanelCharacteristics panelCharacteristics = new PanelCharacteristics
            {
                Manufacturer = (string)Manufacturer.Clone(),
                Model = (string)Model.Clone(),
                STCRating = STCRating,
                Count = Count,
                WidthMeters = WidthMeters,
                HeightMeters = HeightMeters
            };

            return panelCharacteristics;
        }

        /// <summary>
        /// Returns a string that represents this class.
        /// </summary>
        /// <returns>
        /// A string that represents this class.
        /// </returns>
        public override string ToString()
        {
            // Returns an empty string if either name is missing, rather than showing a half-filled
            // label.
            if (string.IsNullOrEmpty(Manufacturer) || string.IsNullOrEmpty(Model))
            {
                return string.Empty;
            }

            string panelAsString = string.Format("{0}, {1}", Manufacturer, Model);
            return panelAsString;
        }

        #region - Attributes -
        /// <summary>
        /// Gets or sets the manufacturer.
        /// </summary>
        /// <value>
        /// The manufacturer.
        /// </value>
        public string Manufacturer
        {
            get { return _manufacturer; }
            set { _manufacturer = value; }
        }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public string Model
        {
            get { return _model; }
            set { _model = value; }
        }

        /// <summary>
        /// Both names start as the localized "Not Specified" text, so Clone and ToString see
        /// non-null values unless a caller assigns null.
        /// </summary>
        private string _manufacturer = TextMessages.NotSpecifiedWAB;
        private string _model = TextMessages.NotSpecifiedWAB;

        /// <summary>
        /// Gets or sets the STC rating.
        /// </summary>
        /// <value>
        /// The STC rating in Watts.
        /// </value>
        [XmlElement("DCRate")]
        public double STCRating { get; set; }

        /// <summary>
        /// Gets or sets the count - how many of these panels are in the string.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int Count { get; set; }

        /// <summary>
        /// Default panel size in metres. The area is 0.964 × 1.626 = 1.567464 m².
        /// </summary>
        public const double DefaultWidthMeters = 0.964;
        public const double DefaultHeightMeters = 1.626;
        public const double DefaultAreaSquareMeters = DefaultWidthMeters * DefaultHeightMeters;
        private double _heightMeters;
        private double _widthMeters;
        private double _areaSquareMeters;
        /// <summary>
        /// Gets or sets the width in meters.
        /// </summary>
        /// <value>
        /// The width in meters.
        /// </value>
        public double WidthMeters
        {
            get
            {
                // A width of 0.01 m or less counts as unset. Reading it resets width, height and
                // area together to the defaults, so the getter can change the stored height.
                if (_widthMeters <= 0.01)
                {
                    _widthMeters = DefaultWidthMeters;
                    _heightMeters = DefaultHeightMeters;
                    _areaSquareMeters = _widthMeters * _heightMeters;
                }

                return _widthMeters;
            }

            set
            {
                // Area is recomputed from the stored height field, not the HeightMeters getter.
                // Before any height is set, the area stays 0 until a getter fills in defaults.
                _widthMeters = value;
                _areaSquareMeters = _widthMeters * _heightMeters;
            }
        }

        /// <summary>
        /// Gets or sets the height in meters.
        /// </summary>
        /// <value>
        /// The height in meters.
        /// </value>
        public double HeightMeters
        {
            get
            {
                // Same rule as width: 0.01 m or less means unset, and all three dimensions reset
                // as one set.
                if (_heightMeters <= 0.01)
                {
                    _heightMeters = DefaultHeightMeters;
                    _widthMeters = DefaultWidthMeters;
                    _areaSquareMeters = DefaultAreaSquareMeters;
                }

                return _heightMeters;
            }

            set
            {
                _heightMeters = value; 
                _areaSquareMeters =  _heightMeters * _widthMeters;
            }
        }

        /// <summary>
        /// Gets or sets the area in meters squared.
        /// </summary>
        /// <value>
        /// The area square meters.
        /// </value>
        public double AreaSquareMeters
        {
            get
            {
                // An area of 0.01 m² or less is replaced with the defaults, which also overwrites
                // width and height.
                if (_areaSquareMeters <= 0.01)
                {
                    _areaSquareMeters = DefaultAreaSquareMeters;
                    _widthMeters = DefaultWidthMeters;
                    _heightMeters = DefaultHeightMeters;
                }

                return _areaSquareMeters;
            }

            set
            {
                _areaSquareMeters = value;

                // When the condition holds, width and height are derived from the area. For
                // example, 1.6 m² gives width √1.6 × 0.7701 ≈ 0.974 m and height 1.6 / 0.974 ≈
                // 1.643 m.
                if ((_heightMeters <= 0.01) || (_widthMeters <= 0.01))
                {
                    _widthMeters = Math.Sqrt(_areaSquareMeters) * WidthToSqrtOfAreaRatio;
                    _heightMeters = _areaSquareMeters / _widthMeters;
                }
            }
        }

        /// <summary>
        /// Gets or sets the GUID of this panel instance.
        /// </summary>
        /// <value>
        /// The instance GUID.
        /// </value>
        public Guid InstanceGuid { get; set; }

        /// <summary>
        /// Gets or sets the inverter string GUID.
        /// </summary>
        /// <value>
        /// The inverter string GUID.
        /// </value>
        public Guid InverterStringGuid { get; set; }

        /// <summary>
        /// Gets or sets the width in feet.
        /// </summary>
        /// <value>
        /// The width in feet.
        /// </value>
        [XmlIgnore]
        public double WidthFeet
        {
            get
            {
                // Read through WidthMeters, so an unset width reports the default, 0.964 m ≈ 3.163
                // ft.
                return WidthMeters * FeetPerMeter;
            }

            set
            {
                // Stored in metres, so 3.2808399 ft becomes exactly 1 m. The area is recomputed by
                // the metre setter.
                WidthMeters = value / FeetPerMeter;
            }
        }

        /// <summary>
        /// Gets or sets the height in feet.
        /// </summary>
        /// <value>
        /// The height in feet.
        /// </value>
        [XmlIgnore]
        public double HeightFeet
        {
            get
            {
                return HeightMeters * FeetPerMeter;
            }

            set
            {
                HeightMeters = value / FeetPerMeter;
            }
        }

        /// <summary>
        /// Gets or sets the area in square feet.
        /// </summary>
        /// <value>
        /// The area in square feet.
        /// </value>
        [XmlIgnore]
        public double AreaSquareFeet
        {
            get
            {
                // 1 m² is 10.7639104 ft². The default 1.567 m² reads as about 16.87 ft².
                return AreaSquareMeters * SquareFeetPerSquareMeter;
            }

            set
            {
                // Goes through the metre area setter, so width and height may be re-derived from
                // the new area.
                AreaSquareMeters = value / SquareFeetPerSquareMeter;
            }
        }

        #endregion
    }
}
