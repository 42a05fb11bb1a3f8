using System;

using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.PVWatts
{
    /// <summary>
    /// The physical steps of the PVWatts (version 2) hourly performance model: solar position
    /// (Michalsky's Astronomical Almanac algorithm), angle of incidence on fixed, one-axis and
    /// two-axis arrays, the Perez 1990 sky diffuse model, cover transmittance, the Fuentes cell
    /// temperature model, PVFORM DC power and an inverter part-load efficiency curve.
    /// Angles passed between these methods are radians; array tilt, azimuth and rotation limit
    /// are given in degrees. Azimuths are measured clockwise from north.
    /// </summary>
    public static class PVWattsHelper
    {
        private const double DegToRad = Math.PI / 180.0;
        private const double TwoPi = 2.0 * Math.PI;

        private static readonly int[] DaysBeforeMonth = { 0, 31, 59, 90, 120, 151, 181, 212, 243, 273, 304, 334 };

        #region Solar position

        /// <summary>
        /// Sun position at the given local standard time (time zone in hours east of UTC, longitude
        /// east positive). Zenith, Elevation (refraction corrected), Azimuth and Declination are in
        /// radians; Sunrise, Sunset and TrueSolarTime are hours of the local standard day (sunrise
        /// may be below 0 and sunset above 24; with no sunrise both equal solar noon, with no
        /// sunset they lie 24 hours apart).
        /// </summary>
        public static SunData DetermineSolarPosition(int year, int month, int day, int hour, double minute, double latitude, double longitude, double timeZone)
        {
            double localTime = hour + minute / 60.0;
            double universalTime = localTime - timeZone;

            int dayOfYear = DaysBeforeMonth[month - 1] + day;
            if (month > 2 && DateTime.IsLeapYear(year))
            {
                dayOfYear++;
            }

            // Julian day less 2400000 and the time from the J2000.0 epoch in days
            int delta = year - 1949;
            int leap = (int)Math.Floor(delta / 4.0);
            double julianDay = 32916.5 + 365.0 * delta + leap + dayOfYear + universalTime / 24.0;
            double time = julianDay - 51545.0;

            // ecliptic coordinates (degrees)
            double meanLongitude = Modulo(280.460 + 0.9856474 * time, 360.0);
            double meanAnomaly = Modulo(357.528 + 0.9856003 * time, 360.0) * DegToRad;
            double eclipticLongitude = Modulo(meanLongitude + 1.915 * Math.Sin(meanAnomaly) + 0.020 * Math.Sin(2.0 * meanAnomaly), 360.0) * DegToRad;
            double obliquity = (23.439 - 0.0000004 * time) * DegToRad;

            // celestial coordinates
            double rightAscension = Modulo(Math.Atan2(Math.Cos(obliquity) * Math.Sin(eclipticLongitude), Math.Cos(eclipticLongitude)), TwoPi);
            double declination = Math.Asin(Math.Sin(obliquity) * Math.Sin(eclipticLongitude));

            // local coordinates
            double greenwichMeanSiderealTime = Modulo(6.697375 + 0.0657098242 * time + universalTime, 24.0);
            double localMeanSiderealTime = Modulo(greenwichMeanSiderealTime + longitude / 15.0, 24.0);
            double hourAngle = Modulo(localMeanSiderealTime * 15.0 * DegToRad - rightAscension + Math.PI, TwoPi) - Math.PI;

            double lat = latitude * DegToRad;
            double sinElevation = Math.Sin(declination) * Math.Sin(lat) + Math.Cos(declination) * Math.Cos(lat) * Math.Cos(hourAngle);
            double elevation = Math.Asin(Math.Max(-1.0, Math.Min(1.0, sinElevation)));

            double azimuth = Modulo(Math.Atan2(-Math.Cos(declination) * Math.Sin(hourAngle),
                Math.Sin(declination) * Math.Cos(lat) - Math.Cos(declination) * Math.Sin(lat) * Math.Cos(hourAngle)), TwoPi);

            // atmospheric refraction (degrees)
            double elevationDegrees = elevation / DegToRad;
            double refraction = 0.56;
            if (elevationDegrees >= -0.56)
            {
                refraction = 3.51561 * (0.1594 + 0.0196 * elevationDegrees + 0.00002 * elevationDegrees * elevationDegrees)
                    / (1.0 + 0.505 * elevationDegrees + 0.0845 * elevationDegrees * elevationDegrees);
            }
            double apparentElevation = Math.Min(90.0, elevationDegrees + refraction) * DegToRad;

            // equation of time: true solar time less local mean time, in hours
            double equationOfTime = Modulo(12.0 + hourAngle / DegToRad / 15.0 - (universalTime + longitude / 15.0) + 12.0, 24.0) - 12.0;
            double solarNoon = 12.0 - equationOfTime - (longitude / 15.0 - timeZone);

            // sunrise hour angle of the upper limb with standard refraction (zenith 90.833 degrees)
            double denominator = Math.Cos(lat) * Math.Cos(declination);
            double numerator = Math.Cos(90.833 * DegToRad) - Math.Sin(lat) * Math.Sin(declination);
            double sunriseHourAngle;
            if (Math.Abs(denominator) < 1e-12 || Math.Abs(numerator / denominator) >= 1.0)
            {
                sunriseHourAngle = numerator > 0 ? 0.0 : 180.0;
            }
            else
            {
                sunriseHourAngle = Math.Acos(numerator / denominator) / DegToRad;
            }

            double solarDistance = 1.00014 - 0.01671 * Math.Cos(meanAnomaly) - 0.00014 * Math.Cos(2.0 * meanAnomaly);

            SunData sunData = new SunData();
            sunData.Azimuth = azimuth;
            sunData.Elevation = apparentElevation;
            sunData.Zenith = Math.PI / 2.0 - apparentElevation;
            sunData.Declination = declination;
            sunData.Sunrise = solarNoon - sunriseHourAngle / 15.0;
            sunData.Sunset = solarNoon + sunriseHourAngle / 15.0;
            sunData.EccentricityCorrectionFactor = 1.0 / (solarDistance * solarDistance);
            sunData.TrueSolarTime = localTime + (longitude / 15.0 - timeZone) + equationOfTime;
            return sunData;
        }

        private static double Modulo(double value, double range)
        {
            double result = value % range;
            return result < 0 ? result + range : result;
        }

        #endregion

        #region Incidence angle

        /// <summary>
        /// Angle of incidence of the beam on the array and the array's resulting orientation.
        /// tilt and surfaceAzimuth (degrees) are those of the array (fixed) or of its rotation axis
        /// (one-axis, rotation limited to +/- rotationLimit degrees); a two-axis array faces the
        /// sun. zenith and azimuth are the sun's, in radians. angles[0] = incidence, angles[1] =
        /// surface tilt, angles[2] = surface azimuth, angles[3] = rotation about the axis, all radians.
        /// </summary>
        public static void CalculateIncidentAngle(TiltMode tiltMode, double tilt, double surfaceAzimuth, double rotationLimit, double zenith, double azimuth, out double[] angles)
        {
            double beta = tilt * DegToRad;
            double gamma = surfaceAzimuth * DegToRad;

            // unit vectors in (east, north, up)
            double sunX = Math.Sin(zenith) * Math.Sin(azimuth);
            double sunY = Math.Sin(zenith) * Math.Cos(azimuth);
            double sunZ = Math.Cos(zenith);

            double normalX = Math.Sin(beta) * Math.Sin(gamma);
            double normalY = Math.Sin(beta) * Math.Cos(gamma);
            double normalZ = Math.Cos(beta);
            double rotation = 0.0;

            if (tiltMode == TiltMode.TwoAxis)
            {
                normalX = sunX;
                normalY = sunY;
                normalZ = sunZ;
            }
            else if (tiltMode == TiltMode.OneAxis)
            {
                // Rotating the surface normal about the axis sweeps it between its rest position
                // and the horizontal direction (cos gamma, -sin gamma, 0) across the axis. The
                // rotation that brings it closest to the sun is then limited.
                double acrossX = Math.Cos(gamma);
                double acrossY = -Math.Sin(gamma);
                rotation = Math.Atan2(sunX * acrossX + sunY * acrossY, sunX * normalX + sunY * normalY + sunZ * normalZ);
                double limit = Math.Abs(rotationLimit) * DegToRad;
                rotation = Math.Max(-limit, Math.Min(limit, rotation));

                normalX = normalX * Math.Cos(rotation) + acrossX * Math.Sin(rotation);
                normalY = normalY * Math.Cos(rotation) + acrossY * Math.Sin(rotation);
                normalZ = normalZ * Math.Cos(rotation);
            }

            double cosIncidence = sunX * normalX + sunY * normalY + sunZ * normalZ;
            angles = new double[4];
            angles[0] = Math.Acos(Math.Max(-1.0, Math.Min(1.0, cosIncidence)));
            angles[1] = Math.Acos(Math.Max(-1.0, Math.Min(1.0, normalZ)));
            angles[2] = Modulo(Math.Atan2(normalX, normalY), TwoPi);
            angles[3] = rotation;
        }

        #endregion

        #region Perez

        // Perez et al. (1990) sky clearness bins and brightness coefficients
        // f11, f12, f13, f21, f22, f23 for each bin.
        private static readonly double[] ClearnessBinLimits = { 1.065, 1.230, 1.500, 1.950, 2.800, 4.500, 6.200 };

        private static readonly double[,] PerezCoefficients =
        {
            { -0.008,  0.588, -0.062, -0.060,  0.072, -0.022 },
            {  0.130,  0.683, -0.151, -0.019,  0.066, -0.029 },
            {  0.330,  0.487, -0.221,  0.055, -0.064, -0.026 },
            {  0.568,  0.187, -0.295,  0.109, -0.152, -0.014 },
            {  0.873, -0.392, -0.362,  0.226, -0.462,  0.001 },
            {  1.132, -1.237, -0.412,  0.288, -0.823,  0.056 },
            {  1.060, -1.600, -0.359,  0.264, -1.127,  0.131 },
            {  0.678, -0.327, -0.250,  0.156, -1.377,  0.251 }
        };

        private const double SolarConstant = 1367.0;

        /// <summary>
        /// Total plane-of-array irradiance (W/m2): beam, Perez 1990 anisotropic sky diffuse and
        /// ground-reflected radiation, from direct normal and diffuse horizontal irradiance (W/m2),
        /// the ground albedo, the incidence angle, surface tilt and sun zenith (radians).
        /// </summary>
        public static double Perez(double directNormal, double diffuseHorizontal, double albedo, double incidence, double surfaceTilt, double zenith)
        {
            directNormal = Math.Max(0.0, directNormal);
            diffuseHorizontal = Math.Max(0.0, diffuseHorizontal);

            double cosZenith = Math.Cos(zenith);
            double cosIncidence = Math.Cos(incidence);
            double cosTilt = Math.Cos(surfaceTilt);

            double beam = directNormal * Math.Max(0.0, cosIncidence);
            double ground = albedo * (directNormal * Math.Max(0.0, cosZenith) + diffuseHorizontal) * (1.0 - cosTilt) / 2.0;

            double sky = 0.0;
            if (diffuseHorizontal > 0.0)
            {
                // relative air mass (Kasten and Young 1989), the sun held at the horizon at most
                double zenithDegrees = Math.Min(90.0, zenith / DegToRad);
                double airMass = 1.0 / (Math.Cos(zenithDegrees * DegToRad) + 0.50572 * Math.Pow(96.07995 - zenithDegrees, -1.6364));

                double brightness = diffuseHorizontal * airMass / SolarConstant;
                double zenithCubed = 1.041 * Math.Pow(zenithDegrees * DegToRad, 3);
                double clearness = ((diffuseHorizontal + directNormal) / diffuseHorizontal + zenithCubed) / (1.0 + zenithCubed);

                int bin = 0;
                while (bin < ClearnessBinLimits.Length && clearness >= ClearnessBinLimits[bin])
                {
                    bin++;
                }

                double z = zenithDegrees * DegToRad;
                double f1 = Math.Max(0.0, PerezCoefficients[bin, 0] + PerezCoefficients[bin, 1] * brightness + PerezCoefficients[bin, 2] * z);
                double f2 = PerezCoefficients[bin, 3] + PerezCoefficients[bin, 4] * brightness + PerezCoefficients[bin, 5] * z;

                // circumsolar share projected by the ratio of incidence to zenith cosines
                double a = Math.Max(0.0, cosIncidence);
                double b = Math.Max(Math.Cos(85.0 * DegToRad), cosZenith);

                sky = diffuseHorizontal * ((1.0 - f1) * (1.0 + cosTilt) / 2.0 + f1 * a / b + f2 * Math.Sin(surfaceTilt));
                sky = Math.Max(0.0, sky);
            }

            return beam + sky + ground;
        }

        #endregion

        #region Cover transmittance

        private const double GlassRefractiveIndex = 1.526;
        private const double GlassExtinctionLength = 4.0 * 0.002; // extinction coefficient 4/m times 2 mm thickness

        /// <summary>
        /// Plane-of-array irradiance (W/m2) that passes the module's glass cover: the beam part
        /// (directNormal * cos(incidence)) is reduced by the cover's transmittance at the incidence
        /// angle (radians) relative to normal incidence (Fresnel reflection and absorption).
        /// </summary>
        public static double CalculateTransmittedIrradiance(double poa, double directNormal, double incidence)
        {
            double cosIncidence = Math.Cos(incidence);
            if (directNormal <= 0.0 || cosIncidence <= 0.0)
            {
                return poa;
            }

            double relative = CoverTransmittance(incidence) / CoverTransmittance(0.0);
            return Math.Max(0.0, poa - directNormal * cosIncidence * (1.0 - relative));
        }

        private static double CoverTransmittance(double incidence)
        {
            double refraction = Math.Asin(Math.Sin(incidence) / GlassRefractiveIndex);
            double absorption = Math.Exp(-GlassExtinctionLength / Math.Cos(refraction));
            if (incidence < 1e-6)
            {
                double r = (GlassRefractiveIndex - 1.0) / (GlassRefractiveIndex + 1.0);
                return absorption * (1.0 - r * r);
            }

            double difference = refraction - incidence;
            double sum = refraction + incidence;
            double reflection = 0.5 * (Math.Pow(Math.Sin(difference) / Math.Sin(sum), 2) + Math.Pow(Math.Tan(difference) / Math.Tan(sum), 2));
            return absorption * (1.0 - reflection);
        }

        #endregion

        #region Cell temperature

        private const double StefanBoltzmann = 5.669e-8;
        private const double Emissivity = 0.84;
        private const double Absorptance = 0.83;
        private const double ModuleLength = 0.5;            // m
        private const double HeatCapacity = 11000.0;        // J/(m2 K)
        private const double WindMeasurementHeight = 9.144; // m
        private const double NoctAmbient = 293.15;         // K
        private const double NoctIrradiance = 800.0;        // W/m2
        private const double TimeStep = 3600.0;             // s

        /// <summary>
        /// Hourly cell temperatures (Celsius) by the Fuentes (1987) transient thermal model, fitted
        /// to the installed nominal operating cell temperature inoct (Kelvin) of an array mounted
        /// arrayHeight metres above the ground, from the plane-of-array irradiance (W/m2),
        /// ambient temperature (Celsius) and wind speed (m/s) of consecutive hours.
        /// </summary>
        public static void GetCellTemperature(double inoct, double arrayHeight, double[] poa, double[] ambient, double[] wind, out double[] cellTemp)
        {
            // Top-surface convection at the nominal conditions (1 m/s wind, 20 C ambient) and the
            // energy balance there give the ground temperature ratio and the ratio of total to
            // top-surface convection.
            double noctRise = inoct - NoctAmbient;
            double noctConvection = Convection((inoct + NoctAmbient) / 2.0, 1.0, noctRise, false);
            double noctSky = SkyTemperature(NoctAmbient);
            double noctGround = Emissivity * StefanBoltzmann * (inoct * inoct + NoctAmbient * NoctAmbient) * (inoct + NoctAmbient);
            double backRatio = (Absorptance * NoctIrradiance - Emissivity * StefanBoltzmann * (Math.Pow(inoct, 4) - Math.Pow(noctSky, 4)) - noctConvection * noctRise)
                / ((noctGround + noctConvection) * noctRise);
            double groundTemperature = Math.Pow(Math.Pow(inoct, 4) - backRatio * (Math.Pow(inoct, 4) - Math.Pow(NoctAmbient, 4)), 0.25);
            groundTemperature = Math.Max(NoctAmbient, Math.Min(inoct, groundTemperature));
            double groundRatio = (groundTemperature - NoctAmbient) / noctRise;
            double convectionRatio = (Absorptance * NoctIrradiance - Emissivity * StefanBoltzmann
                * (2.0 * Math.Pow(inoct, 4) - Math.Pow(noctSky, 4) - Math.Pow(groundTemperature, 4))) / (noctConvection * noctRise);

            // Hotter-running (less ventilated) mountings are coupled to more thermal mass.
            double capacity = HeatCapacity;
            if (inoct > 321.15)
            {
                capacity *= 1.0 + (inoct - 321.15) / 12.0;
            }

            int count = poa.Length;
            cellTemp = new double[count];
            double previousModule = ambient[0] + 273.15;
            double previousSun = 0.0;
            for (int i = 0; i < count; i++)
            {
                double air = ambient[i] + 273.15;
                double sun = Absorptance * Math.Max(0.0, poa[i]);
                double sky = SkyTemperature(air);
                double windAtArray = Math.Max(0.0, wind[i]) * Math.Pow(arrayHeight / WindMeasurementHeight, 0.2) + 1e-4;

                // The heat-loss coefficients depend on the module temperature, so iterate.
                double module = previousModule;
                for (int j = 0; j < 10; j++)
                {
                    double convection = convectionRatio * Convection((module + air) / 2.0, windAtArray, Math.Abs(module - air), true);
                    double skyCoefficient = Emissivity * StefanBoltzmann * (module * module + sky * sky) * (module + sky);
                    double ground = air + groundRatio * (module - air);
                    double groundCoefficient = Emissivity * StefanBoltzmann * (module * module + ground * ground) * (module + ground);
                    double total = convection + skyCoefficient + groundCoefficient;

                    // exact solution over the step for absorbed irradiance varying linearly in time
                    double exponent = -total / capacity * TimeStep;
                    double decay = exponent > -10.0 ? Math.Exp(exponent) : 0.0;
                    double equilibrium = convection * air + skyCoefficient * sky + groundCoefficient * ground + previousSun;
                    module = previousModule * decay
                        + ((1.0 - decay) * (equilibrium + (sun - previousSun) / exponent) + sun - previousSun) / total;
                }

                cellTemp[i] = module - 273.15;
                previousModule = module;
                previousSun = sun;
            }
        }

        // effective sky temperature (K) from air temperature (K)
        private static double SkyTemperature(double air)
        {
            return 0.68 * (0.0552 * Math.Pow(air, 1.5)) + 0.32 * air;
        }

        // Mixed free and forced convection coefficient (W/(m2 K)) of the top surface of a 0.5 m
        // module tilted 30 degrees.
        private static double Convection(double averageTemperature, double windSpeed, double temperatureDifference, bool allowTurbulent)
        {
            const double specificHeat = 1007.0;
            const double prandtl = 0.71;
            double density = 0.003484 * 101325.0 / averageTemperature;
            double kinematicViscosity = 0.24237e-6 * Math.Pow(averageTemperature, 0.76) / density;
            double conductivity = 2.1695e-4 * Math.Pow(averageTemperature, 0.84);
            double reynolds = windSpeed * ModuleLength / kinematicViscosity;

            double forced;
            if (allowTurbulent && reynolds > 1.2e5)
            {
                forced = 0.0282 / Math.Pow(reynolds, 0.2) * density * windSpeed * specificHeat / Math.Pow(prandtl, 0.4);
            }
            else
            {
                forced = 0.8600 / Math.Pow(reynolds, 0.5) * density * windSpeed * specificHeat / Math.Pow(prandtl, 0.67);
            }

            double grashof = 9.8 / averageTemperature * temperatureDifference * Math.Pow(ModuleLength, 3)
                / (kinematicViscosity * kinematicViscosity) * 0.5;
            double free = 0.21 * Math.Pow(grashof * prandtl, 0.32) * conductivity / ModuleLength;

            return Math.Pow(Math.Pow(free, 3) + Math.Pow(forced, 3), 1.0 / 3.0);
        }

        #endregion

        #region DC and AC power

        /// <summary>
        /// Array DC power (W) from the transmitted irradiance (W/m2) and cell temperature (C):
        /// reference power at 1000 W/m2 and referenceTemperature, linear in irradiance above
        /// 125 W/m2 and quadratic below (PVFORM), corrected by powerDegradation (fraction per C,
        /// negative) and reduced by the mismatch loss fraction.
        /// </summary>
        public static void DetermineDCPower(double referenceTemperature, double referencePower, double powerDegradation, double mismatch, double[] transmitted, double[] cellTemp, out double[] dc)
        {
            dc = new double[transmitted.Length];
            for (int i = 0; i < transmitted.Length; i++)
            {
                double irradiance = Math.Max(0.0, transmitted[i]);
                double relative = irradiance > 125.0 ? irradiance / 1000.0 : 0.008 * irradiance * irradiance / 1000.0;
                double power = referencePower * relative * (1.0 + powerDegradation * (cellTemp[i] - referenceTemperature)) * (1.0 - mismatch);
                dc[i] = Math.Max(0.0, power);
            }
        }

        /// <summary>
        /// Inverter AC output (W) from DC input (W): the PVWatts part-load efficiency curve
        /// eta = efficiency / 0.9637 * (0.9858 - 0.0162 z - 0.0059 / z), z = dc / (rating /
        /// efficiency), which equals the full-power efficiency at full load; the output is capped at
        /// the inverter's AC rating.
        /// </summary>
        public static void ConvertDCToAC(double inverterRating, double inverterEfficiency, double[] dc, out double[] ac)
        {
            double dcRating = inverterRating / inverterEfficiency;
            ac = new double[dc.Length];
            for (int i = 0; i < dc.Length; i++)
            {
                if (dc[i] <= 0.0)
                {
                    continue;
                }

                double load = dc[i] / dcRating;
                double efficiency = inverterEfficiency / 0.9637 * (0.9858 - 0.0162 * load - 0.0059 / load);
                ac[i] = Math.Max(0.0, Math.Min(inverterRating, dc[i] * efficiency));
            }
        }

        #endregion
    }
}
