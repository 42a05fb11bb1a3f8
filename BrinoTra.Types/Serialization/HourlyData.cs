namespace BrinoTra.Types.Serialization {

    using System;
    using System.Xml.Serialization;
    using BrinoTra.Plugin.Types;

    /// <summary>
    /// Real world solar radiation data for a specific hour.
    /// This class records (for each half hour in the hour) the unobstructed
    /// percent data.  It also records unshaded solar radiation data
    /// summaries, for the entire hour.
    ///
    /// The key concept here, is percent unobstructed gives us obstacle
    /// causing data.  Solar radiation gives us the total amount of solar
    /// power theoretically available to the point on earth.
    ///
    /// If we know what is shadowing (percent unobstructed) a point for any
    /// given hour, we multiply the percent unobstructed (and other data in
    /// this class) by the total amount of solar radiation data available.
    /// (And the important result!!!) Is the amount of solar energy
    /// available under the new circumstances.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = VersionConstants.BrinoTraNamespace, TypeName = "HourDataType")]
    public class HourlyData : ICloneable {

        /// <summary>
        /// Fraction of this hour's possible sun that is not blocked, from the two half-hour
        /// samples; 0 when the maximum is about zero, to avoid dividing by zero at night.
        /// </summary>
        [XmlIgnore]
        private double UnshadedFactor {
            get {
                double maxTotal = HourlyMaxSolarValue;
                double solarTotal = HourlySolarValue;

                double unshadedFactor = 0;
                if (maxTotal > 1e-05) {
                    unshadedFactor = solarTotal / maxTotal;
                }
                return unshadedFactor;
            }
        }

        /// <summary>
        /// Gets the total possible solar value for this hour (that it can
        /// possibly be blocked while obstructing).
        /// </summary>
        [XmlIgnore]
        public double HourlyMaxSolarValue {
            get {
                double maxTotal = 0;
                // Negative values are skipped, so a half hour with no reading adds nothing to the
                // sum.
                if (UnobstructedPercentAtHour.MaxSolarValue >= 0) {
                    maxTotal += UnobstructedPercentAtHour.MaxSolarValue;
                }
                if (UnobstructedPercentAtHalfPast.MaxSolarValue >= 0) {
                    maxTotal += UnobstructedPercentAtHalfPast.MaxSolarValue;
                }
                return maxTotal;
            }
        }

        /// <summary>
        /// Gets the total solar value for this hour (that is actually being
        /// used, given the current set of obstructions).
        /// </summary>
        [XmlIgnore]
        public double HourlySolarValue {
            get {
                double solarTotal = 0;
                if (UnobstructedPercentAtHour.SolarValue >= 0) {
                    solarTotal += UnobstructedPercentAtHour.SolarValue;
                }
                if (UnobstructedPercentAtHalfPast.SolarValue >= 0) {
                    solarTotal += UnobstructedPercentAtHalfPast.SolarValue;
                }
                return solarTotal;
            }
        }

        /// <summary>
        /// Adds the "mitigation treatment" to the given unshadedFactor.
        /// </summary>
        /// <param name="unshadedFactor">The percentage of unshaded sun.</param>
        /// <returns></returns>
        public static double AddShadeMitigationFactor(double unshadedFactor) {
            // Mitigation removes two thirds of the shading loss: a factor of 0.4 becomes 1 - 0.6 ×
            // 0.67 = 0.598.
            return 1 - ((1 - unshadedFactor) * 0.6699999999999999);
        }

        /// <summary>
        /// Gets the unshaded solar radiation
        /// </summary>
        [XmlIgnore]
        public double UnshadedSolarRadiation {
            get {
                double unshadedFactor = UnshadedFactor;
                double value = SolarRadiation * unshadedFactor;

                // With shaded diffuse production on, the shaded fraction still collects diffuse
                // light: factor 0.5, radiation 4 and diffuse 1 give 2 + 0.5 = 2.5.
                if (UserConfiguration.GetSingleton().EnableShadedDiffuseProduction) {
                    value += DiffuseSolarRadiation * (1 - unshadedFactor);
                }
                return value;
            }
        }

        /// <summary>
        /// Gets the unshaded deciduous solar radiation
        /// </summary>
        [XmlIgnore]
        public double UnshadedDeciduousSolarRadiation {
            get {
                double maxTotal = HourlyMaxSolarValue;
                // Unlike the other factors, negative deciduous values are not filtered out here,
                // so they reduce the total.
                double deciduousTotal = (UnobstructedPercentAtHour.DeciduousValue) +
                                        (UnobstructedPercentAtHalfPast.DeciduousValue);

                // Same near-zero guard as UnshadedFactor, with deciduous blocking in place of
                // solid obstruction.
                double unshadedFactor = maxTotal < 1e-05 ? 0 : deciduousTotal / maxTotal;
                double value = SolarRadiation * unshadedFactor;

                if (UserConfiguration.GetSingleton().EnableShadedDiffuseProduction) {
                    value += DiffuseSolarRadiation * (1 - unshadedFactor);
                }

                return value;
            }
        }

        /// <summary>
        /// Gets the unshaded ideal solar radiation
        /// </summary>
        [XmlIgnore]
        public double UnshadedIdealSolarRadiation {
            get {
                double unshadedFactor = UnshadedFactor;
                double value = IdealSolarRadiation * unshadedFactor;

                if (UserConfiguration.GetSingleton().EnableShadedDiffuseProduction) {
                    value += DiffuseSolarRadiation * (1 - unshadedFactor);
                }

                return value;
            }
        }

        /// <summary>Describes half-an-hour worth of unobstructed percentage data</summary>
        public HalfHourPercentage UnobstructedPercentAtHour { get; set; }

        /// <summary>Describes half-an-hour worth of unobstructed percentage data</summary>
        public HalfHourPercentage UnobstructedPercentAtHalfPast { get; set; }

        ///<summary>The possible amount of solar radiation without obstruction (kWh/m^2)</summary>
        public double SolarRadiation { get; set; }

        ///<summary>The possible amount of diffuse solar radiation without obstruction (kWh/m^2)</summary>
        public double DiffuseSolarRadiation { get; set; }

        ///<summary>Gets or sets the AC energy produced by a PV panel (kWh/m^2)</summary>
        public double ACEnergy { get; set; }

        ///<summary>Gets or sets the diffuse AC energy produced by a PV panel (kWh/m^2)</summary>
        public double DiffuseACEnergy { get; set; }

        ///<summary>Gets or sets the AC energy if this PV panel was perfectly positioned for the sun (kWh/m^2)</summary>
        public double IdealACEnergy { get; set; }

        /// <summary>Gets or sets the ideal solar radiation if the panel was perfectly positioned for the sun (kWh/m^2)</summary>
        public double IdealSolarRadiation { get; set; }

        /// <summary>
        /// The only figure here that applies shade mitigation; the diffuse share shrinks with it
        /// because it uses the mitigated factor.
        /// </summary>
        public double UnshadedACEnergy(ShadeMitigationType shadeMitigation) {
            double unshadedFactor = UnshadedFactor;
            if (shadeMitigation != ShadeMitigationType.None) {
                unshadedFactor = AddShadeMitigationFactor(unshadedFactor);
            }
            double returnMe = ACEnergy * unshadedFactor;

            if (UserConfiguration.GetSingleton().EnableShadedDiffuseProduction) {
                returnMe += DiffuseACEnergy * (1 - unshadedFactor);
            }

            return returnMe;
        }

        /// <summary>
        /// Both half-hour samples are cloned, so a null sample throws here.
        /// </summary>
        public object Clone() {
            return new HourlyData {
                                      UnobstructedPercentAtHalfPast = (HalfHourPercentage)UnobstructedPercentAtHalfPast.Clone(),
                                      UnobstructedPercentAtHour = (HalfHourPercentage)UnobstructedPercentAtHour.Clone(),
                                      SolarRadiation = SolarRadiation,
                                      DiffuseSolarRadiation = DiffuseSolarRadiation,
                                      ACEnergy = ACEnergy,
                                      DiffuseACEnergy = DiffuseACEnergy,
                                      IdealSolarRadiation = IdealSolarRadiation,
                                      IdealACEnergy = IdealACEnergy,
                                  };
        }
    }
}
