using System;
using System.Xml.Serialization;
using BrinoTra.Plugin.Resources;

namespace BrinoTra.Plugin.Types
{
    /// <summary>
    /// This class holds settings about the projected energy output of an array.
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "DerateSettingsType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public class DerateSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DerateSettings"/> class.
        /// </summary>
        public DerateSettings()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DerateSettings"/> class.
        /// </summary>
        /// <param name="useInverter">if set to <c>true</c> the inverter is used to derate the system.</param>
        /// <param name="useSystem">if set to <c>true</c> use the same derate for the entire system, if set to <c>false</c> use derate per component.</param>
        /// <param name="useComponents">if set to <c>true</c> use per-component derates.</param>
        /// <param name="systemDerate">The percentage derate for the system, this gets passed to optimizers and the calculator.</param>
        /// <param name="deratePVModule">The derate pv module.</param>
        /// <param name="derateInverter">The derate inverter.</param>
        /// <param name="derateMismatch">The derate mismatch.</param>
        /// <param name="derateDiodes">The derate diodes.</param>
        /// <param name="derateDCWiring">The derate DC wiring.</param>
        /// <param name="derateACWiring">The derate AC wiring.</param>
        /// <param name="derateSoiling">The derate soiling.</param>
        /// <param name="derateAvailability">The derate availability.</param>
        /// <param name="derateTracking">The derate tracking.</param>
        /// <param name="derateAge">The derate age.</param>
        public DerateSettings(bool useInverter, bool useSystem, bool useComponents, double systemDerate,
                              double deratePVModule, double derateInverter, double derateMismatch, double derateDiodes,
                              double derateDCWiring, double derateACWiring, double derateSoiling,
                              double derateAvailability, double derateTracking, double derateAge)
        {
            // Each value is stored as passed. The three Use flags are independent, and nothing
            // here enforces that exactly one applies.
            UseInverter = useInverter;
            UseSystem = useSystem;
            UseComponents = useComponents;
            // SystemDerate is a fraction, where 0.8 means 80% of output is kept. ToString shows it
            // with a percent format.
            SystemDerate = systemDerate;
            DeratePVModule = deratePVModule;
            DerateInverter = derateInverter;
            // Assigned through the properties, so a zero diode or DC wiring derate turns into its
            // default when first read.
            DerateMismatch = derateMismatch;
            DerateDiodes = derateDiodes;
            DerateDCWiring = derateDCWiring;
            DerateACWiring = derateACWiring;
            DerateSoiling = derateSoiling;
            DerateAvailability = derateAvailability;
            DerateTracking = derateTracking;
            DerateAge = derateAge;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public DerateSettings Clone()
        {
            // Rebuilds from the getters, so a zero diode or DC wiring value comes back as 0.995 or
            // 0.98 in the copy.
            return new DerateSettings(UseInverter, UseSystem, UseComponents, SystemDerate, DeratePVModule,
                                      DerateInverter, DerateMismatch, DerateDiodes, DerateDCWiring, DerateACWiring,
                                      DerateSoiling, DerateAvailability, DerateTracking, DerateAge);
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use inverter].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use inverter]; otherwise, <c>false</c>.
        /// </value>
        public bool UseInverter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use system].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use system]; otherwise, <c>false</c>.
        /// </value>
        public bool UseSystem { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use components].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use components]; otherwise, <c>false</c>.
        /// </value>
        public bool UseComponents { get; set; }

        #region - System -

        /// <summary>
        /// Gets or sets the system percentage derate.
        /// </summary>
        /// <value>
        /// The system derate.
        /// </value>
        public double SystemDerate { get; set; }

        #endregion

        #region - Components -

        /// <summary>
        /// Gets or sets the derate pv module.
        /// </summary>
        /// <value>
        /// The derate pv module.
        /// </value>
        public double DeratePVModule { get; set; }

        /// <summary>
        /// Gets or sets the derate inverter.
        /// </summary>
        /// <value>
        /// The derate inverter.
        /// </value>
        public double DerateInverter { get; set; }

        #region Module Mismatch

        /// <summary>
        /// Gets or sets the derate mismatch for each string.
        /// </summary>
        /// <value>
        /// The derate mismatch.
        /// </value>
        public double DerateMismatch { get; set; }

        #endregion

        #region PV Diodes

        /// <summary>
        /// Zero until set. The getter substitutes 0.995 for any value within ±0.001 of zero.
        /// </summary>
        private double _derateDiodes;
        /// <summary>
        /// Gets or sets the derate diodes.  This number defaults to .995
        /// </summary>
        /// <value>
        /// The derate diodes.
        /// </value>
        public double DerateDiodes
        {
            get
            {
                // Values from −0.001 to 0.001 are treated as unset, such as a deserialized or
                // never-set field, and replaced by 0.995 on first read.
                if (IsNearZero(_derateDiodes, 0.001))
                {
                    _derateDiodes = 0.995;
                }

                return _derateDiodes;
            }
            set
            {
                _derateDiodes = value;
            }
        }
        #endregion

        #region Wiring

        private double _derateDcWiring;
        /// <summary>
        /// Gets or sets the derate DC wiring, this defaults to .98.
        /// </summary>
        /// <value>
        /// The derate DC wiring.
        /// </value>
        public double DerateDCWiring
        {
            get
            {
                // Same rule as diodes: near zero means unset and becomes 0.98, which is then
                // stored in the field.
                if (IsNearZero(_derateDcWiring, 0.001))
                {
                    _derateDcWiring = 0.98;
                }

                return _derateDcWiring;
            }
            set
            {
                _derateDcWiring = value;
            }
        }

        /// <summary>
        /// Gets or sets the derate AC Wiring.
        /// </summary>
        /// <value>
        /// The derate AC wiring.
        /// </value>
        public double DerateACWiring { get; set; }
        #endregion


        /// <summary>
        /// Gets or sets the derate soiling.
        /// </summary>
        /// <value>
        /// The derate soiling.
        /// </value>
        public double DerateSoiling { get; set; }


        #region Availability


        /// <summary>
        /// Gets or sets the derate availability.
        /// </summary>
        /// <value>
        /// The derate availability.
        /// </value>
        public double DerateAvailability{ get; set; }
        #endregion

        #region PV Tracking Error

        /// <summary>
        /// Gets or sets the derate tracking.
        /// </summary>
        /// <value>
        /// The derate tracking.
        /// </value>
        public double DerateTracking { get; set; }
        #endregion

        /// <summary>
        /// Gets or sets the derate age.
        /// </summary>
        /// <value>
        /// The derate age.
        /// </value>
        public double DerateAge { get; set; }
        #endregion

        /// <summary>
        /// Inclusive range check. The sign of d is ignored, so IsNearZero(v, -0.001) behaves like
        /// IsNearZero(v, 0.001).
        /// </summary>
        private static bool IsNearZero(double valueToCheck, double d)
        {
            double realEpsilon = Math.Abs(d);
            double minusEpsilon = -realEpsilon;
            if (valueToCheck >= minusEpsilon && valueToCheck <= realEpsilon)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Format "p1" multiplies by 100 and shows one decimal, so 0.8256 displays as 82.6% in
            // the current culture.
            string value = string.Format("System Derate: {0}", SystemDerate.ToString("p1"));
            return value;
        }
    }
}
