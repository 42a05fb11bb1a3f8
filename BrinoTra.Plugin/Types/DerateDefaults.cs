/*
 * Default and limit constants for derate factors, electricity cost and DC rated system size.
 */
using System;

namespace BrinoTra.Plugin.Types
{
    public static class DerateDefaults
    {
        public const Double DeratePVModule = 0.95;
        public const Double DerateInverter = 0.92;
        public const Double DerateMismatch = 0.98;
        public const Double DerateDiodes = 0.995;
        public const Double DerateDCWiring = 0.98;
        public const Double DerateACWiring = 0.99;
        public const Double DerateSoiling = 0.95;
        public const Double DerateAvailability = 0.98;
        public const Double DerateTracking = 1.0;
        public const Double DerateAge = 1.0;

        public const Double CostDefault = 0.05; // Default cost of electricity.

        /// <summary>
        /// The ten component factors above multiply to about 0.7698, which rounds to this value.
        /// DerateMinimum and DerateMaximum span 0.1 to 1.0.
        /// </summary>
        public const Double DerateDefault = 0.77;
        public const Double DerateMinimum = 0.1;
        public const Double DerateMaximum = 1.0;

        public const Double DCRateDefault = 10; // DC Rated System Size, in Kilo-watts.
        /// <summary>
        /// Sits just below 0.01 kW, so 0.01 itself is above the minimum.
        /// </summary>
        public const Double DCRateMinimum = 0.00999;
        public const Double DCRateMaximum = Double.MaxValue;
    }
}
