/*
 * Tests for the PVWatts calculations: sun position, incidence on fixed and tracking arrays, cover
 * transmittance, cell temperature, DC and AC power, the results cache, a yearly run on a packaged
 * weather station, and the optimal orientation tool. Angles come back in radians, so results are
 * divided by Deg before comparing with degree values. Most checks are physical expectations with
 * tolerances rather than exact outputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrinoTra.Plugin.Types;
using BrinoTra.Types;
using BrinoTra.Types.PVWatts;
using BrinoTra.Types.Serialization;
using Xunit;

namespace BrinoTra.Tests
{
    public class PVWattsTests
    {
        /// <summary>
        /// Radians per degree: multiplying degrees by Deg gives radians, and dividing radians by
        /// Deg gives degrees.
        /// </summary>
        private const double Deg = Math.PI / 180.0;

        // Denver, Colorado (39.74 N, 104.99 W, UTC-7) on the June 2021 solstice.
        private static SunData Denver(int hour, double minute)
        {
            // Times are local standard time at UTC−7 and longitudes west are negative.
            return PVWattsHelper.DetermineSolarPosition(2021, 6, 21, hour, minute, 39.74, -104.99, -7);
        }

        [Fact]
        public void SunPositionAtDenverOnTheSolsticeMatchesPublishedValues()
        {
            // Published times: sunrise 5:32, sunset 20:31 MDT (4:32 and 19:31 standard time).
            SunData day = Denver(12, 0);
            Assert.True(day.Sunrise < day.Sunset);
            // Sunrise and sunset are hours of the day; the tolerance 2/60 allows two minutes
            // either way.
            Assert.Equal(4 + 32 / 60.0, day.Sunrise, 2 / 60.0);
            Assert.Equal(19 + 31 / 60.0, day.Sunset, 2 / 60.0);
            Assert.Equal(23.44, day.Declination / Deg, 0.05);

            // At solar noon the sun is due south, its zenith the latitude less the declination.
            double noon = (day.Sunrise + day.Sunset) / 2.0;
            // The midpoint hour is split into hour and minutes: (4.533 + 19.517) / 2 = 12.025
            // gives 12 h and 1.5 min.
            SunData atNoon = Denver((int)noon, (noon - (int)noon) * 60.0);
            Assert.Equal(180.0, atNoon.Azimuth / Deg, 0.1);
            // 39.74 − 23.44 = 16.3 degrees, allowed to differ by 0.05.
            Assert.Equal(39.74 - 23.44, atNoon.Zenith / Deg, 0.05);
            Assert.Equal(Math.PI / 2.0, atNoon.Zenith + atNoon.Elevation, 1e-9);
            Assert.Equal(12.0, atNoon.TrueSolarTime, 0.01);

            // Morning sun in the east above the horizon.
            SunData morning = Denver(8, 0);
            Assert.InRange(morning.Azimuth / Deg, 60.0, 100.0);
            Assert.True(morning.Elevation > 0);
        }

        [Fact]
        public void PolarNightHasNoDaylight()
        {
            // Utqiagvik (Barrow), Alaska, in December.
            SunData sun = PVWattsHelper.DetermineSolarPosition(2021, 12, 17, 12, 0, 71.29, -156.79, -9);
            // With no sunrise, the two times must coincide rather than sunrise coming after
            // sunset.
            Assert.Equal(sun.Sunrise, sun.Sunset, 1e-9);
            Assert.True(sun.Elevation < 0);
        }

        [Fact]
        public void EquatorFacingArrayReceivesMoreThanPoleFacing()
        {
            double south = 0, north = 0;
            // Hourly samples from 8:30 to 16:30 on the equinox are summed for a south-facing
            // (azimuth 180) and a north-facing (azimuth 0) array at 40 degrees tilt.
            for (int hour = 8; hour <= 16; hour++)
            {
                SunData sun = PVWattsHelper.DetermineSolarPosition(2021, 3, 20, hour, 30, 39.74, -104.99, -7);
                double[] angles;
                PVWattsHelper.CalculateIncidentAngle(TiltMode.Fixed, 40, 180, 90, sun.Zenith, sun.Azimuth, out angles);
                // For a fixed array the second returned angle is the surface tilt itself, 40
                // degrees.
                Assert.Equal(40.0, angles[1] / Deg, 1e-6);
                // The irradiance inputs are the same for both arrays, so only the incidence angles
                // make the sums differ.
                south += PVWattsHelper.Perez(800, 100, 0.2, angles[0], angles[1], sun.Zenith);
                PVWattsHelper.CalculateIncidentAngle(TiltMode.Fixed, 40, 0, 90, sun.Zenith, sun.Azimuth, out angles);
                north += PVWattsHelper.Perez(800, 100, 0.2, angles[0], angles[1], sun.Zenith);
            }

            Assert.True(south > 2 * north, $"south {south}, north {north}");
        }

        [Fact]
        public void TrackersFollowTheSun()
        {
            SunData sun = Denver(15, 30);
            double[] angles;

            // A polar-aligned one-axis tracker sees the beam at the declination angle.
            PVWattsHelper.CalculateIncidentAngle(TiltMode.OneAxis, 39.74, 180, 90, sun.Zenith, sun.Azimuth, out angles);
            // The tilt equals the site latitude with azimuth 180, which makes the axis parallel to
            // the earth's, so the incidence angle is expected to equal the declination within 0.1
            // degree.
            Assert.Equal(sun.Declination / Deg, angles[0] / Deg, 0.1);

            // A rotation limit holds the tracker short of the sun.
            double[] limited;
            PVWattsHelper.CalculateIncidentAngle(TiltMode.OneAxis, 39.74, 180, 10, sun.Zenith, sun.Azimuth, out limited);
            // With the limit at 10 instead of 90, incidence must exceed the unlimited case by more
            // than 10 degrees.
            Assert.True(limited[0] > angles[0] + 10 * Deg);

            // A two-axis tracker faces the sun.
            PVWattsHelper.CalculateIncidentAngle(TiltMode.TwoAxis, 0, 180, 90, sun.Zenith, sun.Azimuth, out angles);
            // Zero incidence, and a surface tilt equal to the sun's zenith, show the two-axis
            // surface faces the sun.
            Assert.Equal(0.0, angles[0], 1e-6);
            Assert.Equal(sun.Zenith, angles[1], 1e-9);
        }

        [Fact]
        public void GlassCoverReflectsMoreBeamAtGrazingIncidence()
        {
            // At normal incidence nothing is lost, so the 1000 passed in comes back unchanged.
            Assert.Equal(1000.0, PVWattsHelper.CalculateTransmittedIrradiance(1000, 1000, 0), 1e-9);
            // At 80 degrees the result must fall between 400 and 480.
            double grazing = PVWattsHelper.CalculateTransmittedIrradiance(500, 1000, 80 * Deg);
            Assert.InRange(grazing, 400.0, 480.0);
        }

        [Fact]
        public void CellTemperatureSettlesAtInstalledNominalOperatingTemperature()
        {
            // 800 W/m2, 20 C ambient and 1 m/s at the array, held for a day.
            double[] poa = new double[24], ambient = new double[24], wind = new double[24];
            // Every hour has the same inputs, so the last hour shows where the model settles.
            for (int i = 0; i < 24; i++)
            {
                poa[i] = 800;
                ambient[i] = 20;
                wind[i] = Math.Pow(9.144 / 5.0, 0.2);
            }

            double[] cell;
            // The installed nominal operating temperature is passed in kelvin: 45 °C + 273.15.
            PVWattsHelper.GetCellTemperature(45 + 273.15, 5.0, poa, ambient, wind, out cell);
            Assert.Equal(45.0, cell[23], 0.1);
            // The first hour starting cooler than the last shows the model carries temperature
            // forward from hour to hour instead of reaching steady state at once.
            Assert.True(cell[0] < cell[23]);
        }

        [Fact]
        public void PowerFallsWithCellTemperatureAndIsCappedByTheInverter()
        {
            double[] dc;
            // Worked values: at 1000 and 25 °C, 4000 × (1 − 0.05) = 3800. At 45 °C, 20 degrees
            // over the reference times −0.005 is a 10% drop, giving 3800 × 0.9 = 3420. Zero
            // irradiance gives exactly zero.
            PVWattsHelper.DetermineDCPower(25, 4000, -0.005, 0.05, new double[] { 1000, 1000, 0 }, new double[] { 25, 45, 25 }, out dc);
            Assert.Equal(3800.0, dc[0], 1e-6);
            Assert.Equal(3800.0 * 0.9, dc[1], 1e-6);
            Assert.Equal(0.0, dc[2]);

            double[] ac;
            // 4500 / 0.92 ≈ 4891 DC is the point that yields the rated 4500 AC; 10000 DC is
            // clipped to the same 4500; 2000 DC must convert at an efficiency between 0.90 and
            // 0.93.
            PVWattsHelper.ConvertDCToAC(4500, 0.92, new double[] { 4500 / 0.92, 10000, 2000 }, out ac);
            Assert.Equal(4500.0, ac[0], 1e-3);
            Assert.Equal(4500.0, ac[1], 1e-9);
            Assert.InRange(ac[2] / 2000.0, 0.90, 0.93);
        }

        [Fact]
        public void CacheHitsForTheSameKeyOnly()
        {
            var cache = new PVWattsCache();
            var data = new Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>>();
            var temperature = new double[12][];
            // The entry is keyed by station number, tilt mode, tilt and azimuth.
            cache.Add("724666", data, temperature, TiltMode.Fixed, 30, 180);

            Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>> found;
            double[][] foundTemperature;
            // A hit returns the very objects stored, not copies, which Assert.Same checks.
            Assert.True(cache.Lookup("724666", TiltMode.Fixed, 30, 180, out found, out foundTemperature));
            Assert.Same(data, found);
            Assert.Same(temperature, foundTemperature);
            // Changing any one key part misses, and the final miss leaves the data output null.
            Assert.False(cache.Lookup("724666", TiltMode.Fixed, 30, 0, out found, out foundTemperature));
            Assert.False(cache.Lookup("724666", TiltMode.OneAxis, 30, 180, out found, out foundTemperature));
            Assert.False(cache.Lookup("725650", TiltMode.Fixed, 30, 180, out found, out foundTemperature));
            Assert.Null(found);
        }
            [Fact]
        public void PackagedStationYieldsMoreFacingTheEquatorThanThePole()
        {
            var sacramento = new CityStateLocation("Sacramento", "CA", "USA", 38.58, -121.49);
            // The station nearest the city coordinates is looked up and its weather file is loaded
            // by WMO number.
            Types.WdfFile.WdfFile wdf = Types.WdfFile.WdfFile.Load(WbanManager.DetermineClosestStation(sacramento).WmoNumber);
            // Yearly AC energy is the sum over every month and every sampled hour of the hourly
            // results, at a 30 degree fixed tilt with the other inputs held constant.
            Func<double, ModuleType, double> yearly = (azimuth, moduleType) =>
            {
                double[][] temperature;
                return PVWattsCalculator.CalculateHourly(wdf, 4, 0.77, TiltMode.Fixed, 30, azimuth, moduleType, out temperature)
                    .Values.SelectMany(hours => hours.Values).Sum(hour => hour.ACEnergy);
            };

            double south = yearly(180, ModuleType.Standard), north = yearly(0, ModuleType.Standard);
            Assert.True(north > 0);
            Assert.True(south > 1.3 * north, $"south {south}, north {north}");
            // Thin film loses less to the summer heat than the standard module at the same site.
            Assert.True(yearly(180, ModuleType.ThinFilm) > south);
        }

        [Fact]
        public void OptimalOrientationToolSettlesOnTheEquatorFacingAzimuth()
        {
            // The PV plug-in's report page supplies the array; MainForm opens the tool on the first image.
            MultiImageTraceReport report = ReportFixtures.OneTracedImageReport();
            // The tool reads the array from the report the image belongs to, so panels, inverter,
            // losses and derate are all set before it opens.
            report.PanelCharacteristics = new PanelCharacteristics { STCRating = 250, Count = 16 };
            report.InverterCharacteristics = new InverterCharacteristics { DeRate = 0.96, Count = 1 };
            report.SystemLosses = SystemLosses.DefaultCategoriesClass;
            report.DerateSettings = new DerateSettings { SystemDerate = 0.77 };

            using (var tool = new OptimalAzimuthTiltTool(report.Images[0]))
            {
                tool.Show();
                // The tool's inputs and outputs are private fields, reached by reflection under
                // the names the form declares.
                Func<string, Control> field = name => (Control)typeof(OptimalAzimuthTiltTool)
                    .GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tool);
                // Azimuths 0 (pole), 90 and 180 (equator) at a 30 degree tilt.
                field("txtAzimuthStart").Text = "0";
                field("txtAzimuthEnd").Text = "270";
                field("txtAzimuthIncrement").Text = "90";
                // Equal start and end hold the tilt at 30, so only azimuth varies.
                field("txtTiltStart").Text = "30";
                field("txtTiltEnd").Text = "30";
                ((Button)field("btnCalcuate")).PerformClick();

                // The results are read back as label text.
                Assert.Equal("180", field("lblOptimalAzimuth").Text);
                Assert.Equal("30", field("lblOptimalTilt").Text);
            }
        }
    }
}
