using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;
using BrinoTra.Plugin.Resources;

namespace BrinoTra.Plugin.Types
{

    /// <summary>
    /// This class holds the system losses for each category.  
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "SystemLossesType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public class SystemLosses : ICloneable
    {
        #region - Defaults -

        /// <summary>
        /// The default soiling loss.
        /// </summary>
        public const double SoilingDefault = 0.02;
        /// <summary>
        /// The default shading loss.
        /// </summary>
        public const double ShadingDefault = 0.0;
        /// <summary>
        /// The default snow loss.
        /// </summary>
        public const double SnowDefault = 0.0;
        /// <summary>
        /// The default mismatch loss.
        /// </summary>
        public const double MismatchDefault = 0.02;
        /// <summary>
        /// The default wiring loss.
        /// </summary>
        public const double WiringDefault = 0.02;
        /// <summary>
        /// The default connections loss.
        /// </summary>
        public const double ConnectionsDefault = 0.005;
        /// <summary>
        /// The default light induced degradation loss.
        /// </summary>
        public const double LightInducedDegradationDefault = 0.015;
        /// <summary>
        /// The default nameplate rating loss.
        /// </summary>
        public const double NameplateRatingDefault = 0.01;
        /// <summary>
        /// The default age loss.
        /// </summary>
        public const double AgeDefault = 0.0;
        /// <summary>
        /// The default availability loss.
        /// </summary>
        public const double AvailabilityDefault = 0.03;

        #endregion

        /// <summary>
        /// Single combined loss used when UseCategories is false. Zero means unset, and SystemLoss
        /// replaces it with the default.
        /// </summary>
        private double _systemLosses;

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemLosses"/> class.
        /// </summary>
        public SystemLosses()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemLosses"/> class.
        /// </summary>
        /// <param name="systemLosses">The system losses that represent all categories.</param>
        public SystemLosses(double systemLosses)
        {
            // A single loss value switches the object to whole-system mode and leaves every
            // category at 0.
            _systemLosses = systemLosses;
            UseCategories = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemLosses"/> class.
        /// </summary>
        /// <param name="soiling">The soiling loses.</param>
        /// <param name="shading">The shading losses.</param>
        /// <param name="snow">The snow losses.</param>
        /// <param name="mismatch">The mismatch losses.</param>
        /// <param name="wiring">The wiring losses.</param>
        /// <param name="connections">The connections losses.</param>
        /// <param name="lightInducedDegradation">The light induced degradation losses.</param>
        /// <param name="nameplateRating">The nameplate rating losses.</param>
        /// <param name="age">The age losses.</param>
        /// <param name="availability">The availability losses.</param>
        public SystemLosses(double soiling, double shading, double snow, double mismatch, double wiring, double connections, double lightInducedDegradation, double nameplateRating, double age, double availability)
        {
            Soiling = soiling;
            Shading = shading;
            Snow = snow;
            Mismatch = mismatch;
            Wiring = wiring;
            Connections = connections;
            LightInducedDegradation = lightInducedDegradation;
            NameplateRating = nameplateRating;
            Age = age;
            Availability = availability;
            // Setting all categories switches to category mode. SystemLoss then combines the
            // categories and ignores the single value.
            UseCategories = true;
        }

        /// <summary>
        /// Returns a new <see cref="System.Object" /> that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new <see cref="System.Object" /> that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            // Only the values for the active mode are copied. The clone drops whichever of the
            // single value or the categories is unused.
            return UseCategories ?
                new SystemLosses(Soiling, Shading, Snow, Mismatch, Wiring, Connections, LightInducedDegradation, NameplateRating, Age, Availability)
                : new SystemLosses(_systemLosses);
        }

        /// <summary>
        /// Gets the system loss if all the categories are used.
        /// </summary>
        /// <value>
        /// The system loss.
        /// </value>
        public double SystemLoss
        {
            get
            {
                if (UseCategories)
                {
                    double systemLoss = CalculateSystemLosses();

                    // A combined loss of almost 0 means no category was set. Every category is
                    // overwritten with its default, so reading SystemLoss can modify the object.
                    if (Math.Abs(systemLoss - 0.0) < 1.0E-5)
                    {
                        Soiling = SoilingDefault;
                        Shading = ShadingDefault;
                        Snow = SnowDefault;
                        Mismatch = MismatchDefault;
                        Wiring = WiringDefault;
                        Connections = ConnectionsDefault;
                        LightInducedDegradation = LightInducedDegradationDefault;
                        NameplateRating = NameplateRatingDefault;
                        Age = AgeDefault;
                        Availability = AvailabilityDefault;
                        systemLoss = CalculateSystemLosses();
                    }

                    return systemLoss;
                }

                // Whole-system mode treats an unset 0 the same way and stores the default combined
                // loss, about 0.114.
                if (Math.Abs(_systemLosses - 0.0) < 1.0E-5)
                {
                    _systemLosses = DefaultSystemLosses;
                }

                return _systemLosses;
            }

            set
            {
                _systemLosses = value;
            }
        }

        #region - Calculations -

        private double CalculateSystemLosses()
        {
            return CalculateSystemLosses(Soiling, Snow, Mismatch, Wiring, Connections, LightInducedDegradation, NameplateRating, Age, Availability);
        }

        private static double CalculateSystemLosses(double soiling, double snow, double mismatch, double wiring, double connections,
            double lightInducedDegradation, double nameplateRating, double age, double availability)
        {
            // Losses combine multiplicatively, not by addition: loss = 1 − Π(1 − each). The fixed
            // (1 − 0) factor keeps shading out of the product. The defaults give 1 − 0.98 × 0.98 ×
            // 0.98 × 0.995 × 0.985 × 0.99 × 1 × 0.97 ≈ 0.1142.
            double derateValue = 1 - ((1 - soiling) * (1 - 0) * (1 - snow) * (1 - mismatch) * (1 - wiring) * (1 - connections) *
                                      (1 - lightInducedDegradation) * (1 - nameplateRating) * (1 - age) * (1 - availability));
            return derateValue;
        }
        #endregion

        #region - Properties -

        /// <summary>
        /// Gets the default system losses.
        /// </summary>
        /// <value>
        /// The default system losses.
        /// </value>
        [XmlIgnore]
        public static double DefaultSystemLosses
        {
            get
            {
                // Computed fresh from the constants on every read, so it always matches the
                // category defaults, about 0.1142 or 11.4%.
                return CalculateSystemLosses(SoilingDefault, SnowDefault, MismatchDefault, WiringDefault, ConnectionsDefault,
                    LightInducedDegradationDefault, NameplateRatingDefault, AgeDefault, AvailabilityDefault);

            }
        }

        /// <summary>
        /// Gets the default categories class.
        /// </summary>
        /// <value>
        /// The default categories class.
        /// </value>
        [XmlIgnore]
        public static SystemLosses DefaultCategoriesClass
        {
            get
            {
                // Returns a new instance on every read, so callers may modify it freely.
                return new SystemLosses(SoilingDefault, ShadingDefault, SnowDefault, MismatchDefault, WiringDefault, ConnectionsDefault,
                    LightInducedDegradationDefault, NameplateRatingDefault, AgeDefault, AvailabilityDefault);
            }
        }

        #region Each Category's Loss

        /// <summary>
        /// Gets or sets the soiling.
        /// </summary>
        /// <value>
        /// The soiling.
        /// </value>
        public double Soiling { get; set; }

        /// <summary>
        /// Gets or sets the shading. This value is unused and always returns 0
        /// </summary>
        /// <value>
        /// The shading.
        /// </value>
        public static double Shading
        {
            // Shading is static and always reads 0. Assignments have no effect, and it never
            // enters the combined loss.
            get { return 0; }
            set {  /* This method is not allowed */ }
        }

        /// <summary>
        /// Gets or sets the snow.
        /// </summary>
        /// <value>
        /// The snow.
        /// </value>
        public double Snow { get; set; }

        /// <summary>
        /// Gets or sets the mismatch.
        /// </summary>
        /// <value>
        /// The mismatch.
        /// </value>
        public double Mismatch { get; set; }

        /// <summary>
        /// Gets or sets the wiring.
        /// </summary>
        /// <value>
        /// The wiring.
        /// </value>
        public double Wiring { get; set; }

        /// <summary>
        /// Gets or sets the connections.
        /// </summary>
        /// <value>
        /// The connections.
        /// </value>
        public double Connections { get; set; }

        /// <summary>
        /// Gets or sets the light induced degradation.
        /// </summary>
        /// <value>
        /// The light induced degradation.
        /// </value>
        public double LightInducedDegradation { get; set; }

        /// <summary>
        /// Gets or sets the nameplate rating.
        /// </summary>
        /// <value>
        /// The nameplate rating.
        /// </value>
        public double NameplateRating { get; set; }

        /// <summary>
        /// Gets or sets the age.
        /// </summary>
        /// <value>
        /// The age.
        /// </value>
        public double Age { get; set; }

        /// <summary>
        /// Gets or sets the availability.
        /// </summary>
        /// <value>
        /// The availability.
        /// </value>
        public double Availability { get; set; }

        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether [use categories].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use categories]; otherwise, <c>false</c>.
        /// </value>
        public bool UseCategories { get; set; }

        #endregion

        #region - Converters -

        /// <summary>
        /// Calculates the derate.
        /// </summary>
        /// <param name="systemLosses">The system losses.</param>
        /// <param name="inverterEfficiency">The inverter efficiency.</param>
        /// <returns>The efficiency (1 - loss) * inverter.</returns>
        public static double CalculateDerate(double systemLosses, double inverterEfficiency)
        {
            // For example, losses 0.14 with inverter efficiency 0.96 give 0.86 × 0.96 = 0.8256.
            double systemDerate = (1 - systemLosses) * inverterEfficiency;
            return systemDerate;
        }

        /// <summary>
        /// Converts to derate class.  Use this function to create an instance of the derate class to pass into the analysis library.
        /// </summary>
        /// <param name="systemLosses">The system losses.</param>
        /// <param name="inverterEfficiency">The inverter efficiency.  The inverter efficiency must match the inverter efficiency
        /// used in the rest of the hourly analysis.</param>
        /// <returns>The derate class that can be passed into an analysis library.</returns>
        public static DerateSettings ConvertToDerateClass(double systemLosses, double inverterEfficiency)
        {
            // Only UseSystem and SystemDerate are set. The component derates keep their zero or
            // default values, and UseComponents stays false.
            DerateSettings ds = new DerateSettings();
            ds.UseSystem = true;
            ds.SystemDerate = CalculateDerate(systemLosses, inverterEfficiency);

            return ds;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Reading SystemLoss here can replace unset values with defaults, so calling ToString
            // may change the object.
            string retVal = string.Format("Use Categories: {0}, Losses: {1}",
                UseCategories.ToString(CultureInfo.InvariantCulture), SystemLoss.ToString("p1"));
            return retVal;
        }

        /// <summary>
        /// Converts the derate settings into default system losses.
        /// </summary>
        /// <param name="derateSettings">The derate settings.</param>
        /// <returns></returns>
        public static SystemLosses ConvertFrom(DerateSettings derateSettings)
        {
            // Only UseComponents is read. Every numeric derate is ignored, and the result always
            // holds default losses in the matching mode.
            SystemLosses sl = derateSettings.UseComponents ? DefaultCategoriesClass : new SystemLosses(DefaultSystemLosses);
            return sl;
        }


        #endregion
    }
}
