/*
 * Computes each month's 24-hour profile of plane-of-array irradiance and AC output for a PV array
 * from a year of hourly weather records, plus each month's hourly average ambient temperature.
 * CalculateHourly clamps the DC rate and derate and sets the shared static degradation for the
 * module type. It then asks that module type's cache for a result keyed by the file header's WMO
 * value, tilt mode, tilt angle and azimuth. On a miss, CalculateHourlyStep1 walks every day, finds
 * the sun position and sums hourly values over each month; that unscaled result is cached.
 * CalculateHourly then turns the sums into per-day figures in a fresh dictionary, so scaling never
 * alters the cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using BrinoTra.Types.Serialization;
using BrinoTra.Types.WdfFile;
using BrinoTra.Plugin.Types;

namespace BrinoTra.Types.PVWatts
{
    public static class PVWattsCalculator
    {
        public const double DCRateDefault = 10.00;
        public const double DerateDefault = 0.77;
        public const TiltMode TiltModeDefault = TiltMode.Fixed;
        /// <summary>
        /// A tilt of -1 lies below TiltAngleMinimum, so CalculateHourlyStep1 clamps it to 0 if it
        /// reaches the calculation unchanged.
        /// </summary>
        public const double TiltAngleDefault = -1;
        public const double AzimuthDefault = 180;
        
        public static readonly double DCRateMinimum = 0.00999;	// PVWatts code:  0.001
        public static readonly double DCRateMaximum = double.MaxValue;	// No maximum in PVWatts code
        public static readonly double DerateMinimum = 0.1;	// PVWatts code:  0.1
        public static readonly double DerateMaximum = 1.0;	// PVWatts code:  1.0
        public static readonly double TiltAngleMinimum = 0.0;		// PVWatts code:  0.0
        public static readonly double TiltAngleMaximum = 90.0001;	// PVWatts code:  90.0001
        public static readonly double AzimuthMinimum = -0.0001;		// PVWatts code:  -0.0001
        public static readonly double AzimuthMaximum = 360.0001;	// PVWatts code:  360.0001

        /// <summary>
        /// Component derate factors; multiplied together (0.95 × 0.92 × 0.98 × 0.995 × 0.98 × 0.99
        /// × 0.95 × 0.98 × 1 × 1) they give about 0.7698, close to DerateDefault.
        /// </summary>
        public static readonly double DeratePVModule = 0.95;
        public static readonly double DerateInverter = 0.92;
        public static readonly double DerateMismatch = 0.98;
        public static readonly double DerateDiodes = 0.995;
        public static readonly double DerateDCWiring = 0.98;
        public static readonly double DerateACWiring = 0.99;
        public static readonly double DerateSoiling = 0.95;
        public static readonly double DerateAvailability = 0.98;
        public static readonly double DerateTracking = 1.00;
        public static readonly double DerateAge = 1.00;

        /// <summary>
        /// Shared static state: CalculateHourly writes it from the module type and
        /// CalculateHourlyStep1 reads it when deriving DC power, so it must be set before step 1
        /// runs.
        /// </summary>
        private static double _powerDegradation = -0.0047;

        private const double installedNormTemperature = 45 + 273.15;  //Installed Normal Operating Cell Temperature (Kelvin)
        private const double arrayHeight = 5.0; //Array Height (meters)
        private const double referenceModuleTemperature = 25.0; //Reference Module Temperature (C)
        private const double referenceModulePower = 4503.9; //Reference Module Power (Watts)
        private const double mismatchLoss = 0.035; //Mismatch Loss (decimal notation)
        private const double inverterOutput = 4500.0; //Inverter Output Rating (Watts)
        private const double inverterEfficiency = 0.92; //Inverter Efficiency (decimal notation)
        private const double DTOR = 0.01745329; // Degrees to radians


        /// <summary>
        /// Caching mechanism for PV Watts calculations, one cache per module type, since the
        /// module type sets the degradation used in the calculation.
        /// </summary>
        private static readonly ConcurrentDictionary<ModuleType, PVWattsCache> moduleTypeCaches = new ConcurrentDictionary<ModuleType, PVWattsCache>();


        /* DESCRIPTION:  Calculates the hourly A/C output of a pv array arranged as a regular open rack given the solar position, array tilt, and array azimuth     */
        public static Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>> CalculateHourly(WdfFile.WdfFile wdfFile, double dcRate, double derate, TiltMode tiltMode, double tiltAngle, double azimuth, ModuleType moduleType, out double[][] yearlyTemperature)
        {
            // The DC rate is raised to its minimum when below it, e.g. 0 becomes 0.00999.
            if (dcRate < DCRateMinimum)
            {
                //Bounds-check
                dcRate = DCRateMinimum;
            }
            // Derate is held within 0.1 to 1.0, e.g. 0.05 becomes 0.1 and 1.2 becomes 1.0.
            if (derate < DerateMinimum)
            {
                //Bounds-check
                derate = DerateMinimum;
            }
            if (derate > DerateMaximum)
            {
                //Bounds-check
                derate = DerateMaximum;
            }

            // Combined scale factor applied to the AC sums below, e.g. DC rate 10 and derate 0.77
            // give 7.7.
            double totalDecrement = dcRate * derate;

            // Premium and thin-film modules get their own degradation rates, and any other module
            // type gets -0.0047.
            switch (moduleType)
            {
                case ModuleType.Premium: _powerDegradation = -0.0035; break;       // monocrystalline-silicon:  -0.0035 http://www.solarpro.com/issues/sp0809/rev_feldman_sp0809.html
                case ModuleType.ThinFilm: _powerDegradation = -0.0020; break;      // amorphous silicon:  -0.0020 http://www.solarpro.com/issues/sp0809/rev_feldman_sp0809.html
                default: 
                    _powerDegradation = -0.0047;    // used by PVWattsV2 code
                    break;
            }

            Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>> outputData;
            // The cache key leaves out the DC rate and the derate. The module type sets the
            // degradation used inside the calculation, so each module type has its own cache.
            PVWattsCache moduleCache = moduleTypeCaches.GetOrAdd(moduleType, t => new PVWattsCache());
            // On a hit, both the hourly data and yearlyTemperature come from the cache. Lookup
            // uses the tilt angle and azimuth as passed in, while Add stores them after
            // CalculateHourlyStep1 has clamped them through its ref parameters.
            if (moduleCache.Lookup(wdfFile.Header.WMO, tiltMode, tiltAngle, azimuth, out outputData, out yearlyTemperature) == false)
            {
                // data was not cached.  Perform calculation and add to cache.
                outputData = CalculateHourlyStep1(wdfFile, tiltMode, ref tiltAngle, ref azimuth, out yearlyTemperature);

                // add item to the cache
                moduleCache.Add(wdfFile.Header.WMO, outputData, yearlyTemperature, tiltMode, tiltAngle, azimuth);
            }

            // create a new output dictionary, because this one does not appear in the cache
            Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>> outputData2 =
                new Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>>();

            // scale the hour data
            for (Month month = Month.January; month <= Month.December; month++)
            {
                // Cached values are monthly sums per hour, so each entry is converted to a figure
                // for one day of that month.
                Dictionary<SampleHour, PVWattsResultHourly> sortedHourData = outputData[month];
                Dictionary<SampleHour, PVWattsResultHourly> monthHourSummations = new Dictionary<SampleHour, PVWattsResultHourly>();

                foreach (KeyValuePair<SampleHour, PVWattsResultHourly> pair in sortedHourData)
                {
                    SampleHour sampledHour = new SampleHour(pair.Key.Hour, pair.Key.HalfHour);
                    // Radiation is divided by 1000 and by the month's day count, e.g. a sum of
                    // 18600 over a 31-day month gives 0.6.
                    double monthDailySolarRadiation = pair.Value.SolarRadiation / 1000.0 / WdfFile.WdfFile.Nday[(int)month];
                    // AC energy is multiplied by totalDecrement and divided by 4 and by 1000, e.g.
                    // 2000 × 7.7 / 4 / 1000 = 3.85.
                    double monthDailyACEnergy = pair.Value.ACEnergy * totalDecrement / 4.0 / 1000.0;

                    // The diffuse-only radiation and AC values get the same scaling as the full
                    // pair above.
                    double monthDailyDiffuseSolarRadiation = pair.Value.DiffuseSolarRadiation / 1000.0 / WdfFile.WdfFile.Nday[(int)month];
                    double monthDailyDiffuseACEnergy = pair.Value.DiffuseACEnergy * totalDecrement / 4.0 / 1000.0;

                    PVWattsResultHourly item = new PVWattsResultHourly(month, sampledHour, monthDailySolarRadiation, monthDailyACEnergy, monthDailyDiffuseSolarRadiation, monthDailyDiffuseACEnergy);
                    monthHourSummations.Add(sampledHour, item);
                }

                outputData2.Add(month, monthHourSummations);
            }

            return outputData2;
        }

        /// <summary>
        /// Runs the full calculation for one weather file. For each day it reads 24 hourly records,
        /// marks the sunlit hours and computes irradiance and power for each; then it sums each
        /// hour across the month's days. It returns monthly per-hour sums with no DC rate or derate
        /// applied, and fills yearlyTemperature with each month's hourly average ambient
        /// temperature. It clamps tiltAngle and azimuth in place through ref, so the caller sees
        /// the clamped values.
        /// </summary>
        private static Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>> CalculateHourlyStep1(WdfFile.WdfFile wdfFile, TiltMode tiltMode, ref double tiltAngle, ref double azimuth, out double[][] yearlyTemperature)
        {
            // decalre an array that will hold the ambient temperature of each hour of the entire year - used to calculate annual temp of the pv module
            yearlyTemperature = new double[12][];
            // 12 months × 24 hours, starting at zero because ambient temperatures are added into
            // it day by day and divided at the end.
            for (int i = 0; i < yearlyTemperature.Length; i++)
            {
                yearlyTemperature[i] = new double[24];
            }

            // E.g. a tilt of -1 becomes 0 and 95 becomes 90.0001; azimuth below is held between
            // -0.0001 and 360.0001 the same way.
            if (tiltAngle < TiltAngleMinimum)
            {
                //Bounds-check
                tiltAngle = TiltAngleMinimum;
            }
            else if (tiltAngle > TiltAngleMaximum)
            {
                //Bounds-check
                tiltAngle = TiltAngleMaximum;
            }
            
            if (azimuth < AzimuthMinimum)
            {
                //Bounds-check
                azimuth = AzimuthMinimum;
            }
            else if (azimuth > AzimuthMaximum)
            {
                //Bounds-check
                azimuth = AzimuthMaximum;
            }

            // Per-hour scratch arrays reused for every day; the reading loop resets them each day,
            // so hours without sun keep zero irradiance and power.
            Boolean[] sunShines = new Boolean[24];

            double[] dirNor = new double[24];
            double[] difHor = new double[24];

            double[] tPoaSkyDiff = new double[24];
            double[] tPoaSkyDiffUniform = new double[24];

            double[] DCPowerOut = new double[24];
            double[] DCPowerOutDF = new double[24];

            double[] ACPowerOut = new double[24];
            double[] ACPowerOutDF = new double[24];

            double[] ambTemp = new double[24];
            double[] windSpd = new double[24];

            double[] cellTemp = new double[24];
            double[] cellTempDF = new double[24];

            double latitude = wdfFile.Header.Latitude.ToDouble();
            double longitude = wdfFile.Header.Longitude.ToDouble();

            // 0-based index into the hourly weather data
            Int32 totalHours = 0;

            // Create the return value object
            Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>> outputData = new Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>>();

            // iterate each month of the year
            for (int month = 0; month <= 11; month++)
            {
                Dictionary<SampleHour, List<PVWattsResultHourly>> hours = new Dictionary<SampleHour, List<PVWattsResultHourly>>();
                double MonthlyEnvelopeArea = 0;

                // Iterate each day of the month
                for (int day = 1; day <= WdfFile.WdfFile.Nday[month]; day++)
                {
                    // After the reading loop this holds the day's last record, whose albedo and
                    // date stand for the whole day below.
                    WdfDSet wdfDSet = null;

                    //initialize data
                    for (int hour = 0; hour <= 23; hour++)
                    {
                        //read in weather data
                        wdfDSet = wdfFile.Data[totalHours++];
                        // The record index keeps counting across days and months, so wdfFile.Data
                        // must run in month, day, hour order and hold 24 × the sum of Nday
                        // records.
                        dirNor[hour] = wdfDSet.DirectRadiation;
                        difHor[hour] = wdfDSet.DiffuseRadiation;
                        // Stored temperature and wind values are divided by 10, e.g. a stored 235
                        // becomes 23.5.
                        ambTemp[hour] = wdfDSet.AmbientDryBulbTemp / 10.0;
                        windSpd[hour] = wdfDSet.WindSpeed / 10.0;

                        tPoaSkyDiff[hour] = 0;
                        tPoaSkyDiffUniform[hour] = 0;
                        DCPowerOut[hour] = 0;
                        DCPowerOutDF[hour] = 0;
                        ACPowerOut[hour] = 0;
                        ACPowerOutDF[hour] = 0;
                        cellTemp[hour] = 0;
                        cellTempDF[hour] = 0;
                        sunShines[hour] = false;

                        // Calcuate Monthly Total Envelope Area
                        MonthlyEnvelopeArea = MonthlyEnvelopeArea + dirNor[hour] + difHor[hour];
                    }

                    // set albedo to 0.2 or 0.6 based on the albedo value of the weather data
                    int albedo = wdfDSet.Albedo;
                    int year = wdfDSet.Date.Year;
                    int monthOfDay = wdfDSet.Date.Month;
                    int day2 = wdfDSet.Date.Day;
                    
                    double decimalAlbedo;
                    // E.g. a raw albedo of 0 or 200 gives 0.2, and 100 gives 0.6.
                    if ((albedo <= 0) || (albedo > 150))
                    {
                        decimalAlbedo = 0.2f;
                    }
                    else
                    {
                        decimalAlbedo = 0.6f;
                    }
                    
                    // Going to do the sunup test at noon, but need julian time for 24 hours of day
                    SunData sunData = PVWattsHelper.DetermineSolarPosition(year, monthOfDay, day2, 12, 0, latitude, longitude, wdfFile.Header.TimeZone);
                    // Adding 24 keeps the hour positive when sunrise falls before midnight, and
                    // subtracting 0.01 makes an on-the-hour sunset close the previous hour. E.g.
                    // Sunrise 5.7 and Sunset 19.0 give 29 and 42, which mark hours 5 through 18
                    // after the modulo.
                    int sunRise = (int)sunData.Sunrise + 24;
                    int sunSet = (int)(sunData.Sunset - 0.01) + 24;
                    // Days with 0.01 hours of daylight or less mark no hours, so all 24 stay dark.
                    if ((sunData.Sunset - sunData.Sunrise) > 0.01)
                    {
                        for (int hour = sunRise; hour <= sunSet; hour++)
                        {
                            sunShines[hour % 24] = true;
                        }
                    }
                    // Reduced to 0 to 23 so they can be compared with the loop hour below.
                    sunRise = sunRise % 24;
                    sunSet = sunSet % 24;

                    // Sunrise and sunset are moved into a single day's 0 to 24 range before they
                    // are used for the partial-hour minute offsets.
                    if (sunData.Sunrise < 0)
                    {
                        sunData.Sunrise = sunData.Sunrise + 24;
                    }
                    if (sunData.Sunset > 24)
                    {
                        sunData.Sunset = sunData.Sunset - 24;
                    }

                    for (int hour = 0; hour <= 23; hour++)
                    {
                        if (sunShines[hour] == true)
                        {
                            // By default the sun position is sampled at the middle of the hour.
                            double timeMinutes = 30.0f;
                            if (sunRise != sunSet)
                            {
                                if (hour == sunRise)
                                {
                                    // Samples the middle of the sunlit part of the sunrise hour,
                                    // e.g. sunrise 5.7 gives 60 × (1 − 0.5 × 0.3) = 51 minutes,
                                    // halfway between 5:42 and 6:00.
                                    timeMinutes = 60.0 * (1.0 - 0.5 * ((hour + 1.0) - sunData.Sunrise));
                                }
                                else if (hour == sunSet)
                                {
                                    // Samples the middle of the sunlit part of the sunset hour,
                                    // e.g. sunset 18.5 gives 15 minutes.
                                    timeMinutes = 30.0 * (sunData.Sunset - hour);
                                }

                                sunData = PVWattsHelper.DetermineSolarPosition(year, monthOfDay, day2, hour, timeMinutes, latitude, longitude, wdfFile.Header.TimeZone);
                            }
                            else if ((hour == sunRise) && (Math.Abs(sunData.Sunset - sunData.Sunrise) > 0.01))
                            {
                                // Short day: the zenith comes from the quarter point of the
                                // daylight span and the other values from its midpoint, e.g.
                                // sunrise 6.2 and sunset 6.8 give 21 and 30 minutes.
                                if (sunData.Sunset > sunData.Sunrise)
                                {
                                    timeMinutes = 60.0 * ((sunData.Sunrise + 0.25 * (sunData.Sunset - sunData.Sunrise)) - hour);
                                    sunData = PVWattsHelper.DetermineSolarPosition(year, monthOfDay, day2, hour, timeMinutes, latitude, longitude, wdfFile.Header.TimeZone);
                                    double zen1 = sunData.Zenith;
                                    timeMinutes = 60.0 * ((sunData.Sunrise + 0.5 * (sunData.Sunset - sunData.Sunrise)) - hour);
                                    sunData = PVWattsHelper.DetermineSolarPosition(year, monthOfDay, day2, hour, timeMinutes, latitude, longitude, wdfFile.Header.TimeZone);
                                    sunData.Zenith = zen1;
                                }
                                else
                                {
                                    // Sunset before sunrise within the hour: zenith and azimuth
                                    // are averaged over one sample on the sunrise side of the hour
                                    // and one on the sunset side.
                                    double zen1 = 0;
                                    double azi1 = 0;
                                    timeMinutes = 60.0 * (1.0 - 0.5 * ((hour + 1.0) - sunData.Sunrise));
                                    sunData = PVWattsHelper.DetermineSolarPosition(year, monthOfDay, day2, hour, timeMinutes, latitude, longitude, wdfFile.Header.TimeZone);
                                    zen1 += sunData.Zenith;
                                    if ((sunData.Azimuth / DTOR) < 180.0f)
                                    {
                                        // 6.2831844 equals 360 × DTOR, so this adds a full turn
                                        // when the first azimuth is below 180 degrees; after
                                        // averaging, a full turn is removed if the result exceeds
                                        // 360 degrees.
                                        sunData.Azimuth = sunData.Azimuth + 6.2831844;
                                    }
                                    azi1 += sunData.Azimuth;
                                    timeMinutes = 30.0 * (sunData.Sunset - hour);
                                    sunData = PVWattsHelper.DetermineSolarPosition(year, monthOfDay, day2, hour, timeMinutes, latitude, longitude, wdfFile.Header.TimeZone);
                                    zen1 += sunData.Zenith;
                                    azi1 += sunData.Azimuth;
                                    sunData.Zenith = zen1 / 2.0f;
                                    sunData.Azimuth = azi1 / 2.0f;
                                    if ((sunData.Azimuth / DTOR) > 360.0f)
                                    {
                                        sunData.Azimuth = sunData.Azimuth - 6.2831844;
                                    }
                                }
                            }
                            else
                            {
                                // Any other sunlit hour uses the default mid-hour sample.
                                sunData = PVWattsHelper.DetermineSolarPosition(year, monthOfDay, day2, hour, timeMinutes, latitude, longitude, wdfFile.Header.TimeZone);
                            }

                            double[] IncAng;
                            // IncAng[0] and IncAng[1] feed both the sky-model calls and the
                            // transmittance step below.
                            PVWattsHelper.CalculateIncidentAngle(tiltMode, tiltAngle, azimuth, 90.0, sunData.Zenith, sunData.Azimuth, out IncAng);
                            tPoaSkyDiff[hour] = PVWattsHelper.Perez(dirNor[hour], difHor[hour], decimalAlbedo, IncAng[0], IncAng[1], sunData.Zenith);
                            // Passing zero direct-normal radiation gives the diffuse-only
                            // counterpart, kept in the Uniform and DF arrays next to the full
                            // results.
                            tPoaSkyDiffUniform[hour] = PVWattsHelper.Perez(0, difHor[hour], decimalAlbedo, IncAng[0], IncAng[1], sunData.Zenith);
                            DCPowerOut[hour] = PVWattsHelper.CalculateTransmittedIrradiance(tPoaSkyDiff[hour], dirNor[hour], IncAng[0]);
                            DCPowerOutDF[hour] = PVWattsHelper.CalculateTransmittedIrradiance(tPoaSkyDiffUniform[hour], 0, IncAng[0]);
                        }
                    }

                    // Runs once per day over all 24 hours after the sunlit hours are filled, for
                    // both the full and the diffuse-only series. Cell temperature comes from
                    // plane-of-array irradiance, ambient temperature and wind. DC power comes from
                    // the transmitted irradiance and the cell temperature, and AC power from DC.
                    double[] cellTemperature;
                    double[] cellTemperatureUniform;
                    PVWattsHelper.GetCellTemperature(installedNormTemperature, arrayHeight, tPoaSkyDiff, ambTemp, windSpd, out cellTemperature);
                    PVWattsHelper.GetCellTemperature(installedNormTemperature, arrayHeight, tPoaSkyDiffUniform, ambTemp, windSpd, out cellTemperatureUniform);

                    // Uses the static _powerDegradation that CalculateHourly set for the module
                    // type.
                    PVWattsHelper.DetermineDCPower(referenceModuleTemperature, referenceModulePower, _powerDegradation, mismatchLoss, DCPowerOut, cellTemperature, out DCPowerOut);
                    PVWattsHelper.DetermineDCPower(referenceModuleTemperature, referenceModulePower, _powerDegradation, mismatchLoss, DCPowerOutDF, cellTemperatureUniform, out DCPowerOutDF);

                    PVWattsHelper.ConvertDCToAC(inverterOutput, inverterEfficiency, DCPowerOut, out ACPowerOut);
                    PVWattsHelper.ConvertDCToAC(inverterOutput, inverterEfficiency, DCPowerOutDF, out ACPowerOutDF);

                    // Files each hour's result under its SampleHour key, building one list per
                    // hour across the month's days.
                    for (int hour = 0; hour <= 23; hour++)
                    {
                        // define a sampling for this data set
                        SampleHour sample = new SampleHour(hour, false);
                        List<PVWattsResultHourly> series;
                        if (hours.TryGetValue(sample, out series) == false)
                        {
                            // create a new series
                            series = new List<PVWattsResultHourly>();
                            hours.Add(sample, series);
                        }

                        // log the values into this series
                        PVWattsResultHourly item = new PVWattsResultHourly(
                            (Month)month, sample, tPoaSkyDiff[hour], ACPowerOut[hour], tPoaSkyDiffUniform[hour], ACPowerOutDF[hour]);

                        series.Add(item);

                        // add to the yearly average tally for the yearly avg temp
                        yearlyTemperature[month][hour] += ambTemp[hour];
                    }
                }

                // sum the daily values into a size-24 collection
                Dictionary<SampleHour, PVWattsResultHourly> filteredHours = new Dictionary<SampleHour, PVWattsResultHourly>();
                // Every key exists because each day adds all 24 hours; each list collapses into a
                // month total, e.g. 31 January values for hour 12 become one sum.
                for (int hour = 0; hour < 24; hour++)
                {
                    // determine the summed items in this hour
                    SampleHour sample = new SampleHour(hour, false);
                    List<PVWattsResultHourly> series = hours[sample];
                    PVWattsResultHourly item = new PVWattsResultHourly((Month)month, sample, 0, 0, 0, 0);

                    // tally the items in the list
                    foreach(PVWattsResultHourly itemInList in series)
                    {
                        item.SolarRadiation += itemInList.SolarRadiation;
                        item.ACEnergy += itemInList.ACEnergy;
                        item.DiffuseSolarRadiation += itemInList.DiffuseSolarRadiation;
                        item.DiffuseACEnergy += itemInList.DiffuseACEnergy;
                    }

                    // add item to the final return-value
                    filteredHours.Add(sample, item);
                }


                // add daily data to the master collection
                outputData.Add((Month)month, filteredHours);
            }

            // second step:  average the temperature data
            for (Month month = Month.January; month <= Month.December; month++)
            {
                for (int hour = 0; hour < 24; hour++)
                {
                    // Sums become averages, e.g. a total of 310 for one hour over a 31-day month
                    // gives 10.0.
                    yearlyTemperature[(int)month][hour] /= WdfFile.WdfFile.Nday[(int)month];
                }
            }

            return outputData;
        }
    }
}
