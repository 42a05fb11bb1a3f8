using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using BrinoTra.Types;

namespace BrinoTra.Main
{
    /// <summary>
    /// Magnetic declination from the World Magnetic Model, evaluated the way the geomag 7.0
    /// program does: the model's published coefficients (Resources/WMM.COF, Schmidt
    /// semi-normalised, with linear secular variation) summed to degree 12 at the geocentric
    /// position of a point on the WGS84 ellipsoid.
    /// </summary>
    public static class Geomag70
    {
        private const double ReferenceRadius = 6371.2;
        private const double EquatorialRadius = 6378.137;
        private const double Flattening = 1 / 298.257223563;

        private static double epoch;
        private static List<double[]> coefficients;

        /// <summary>
        /// The declination (degrees, east positive) at sea level at a place and date; null when
        /// the place is not a valid latitude/longitude pair.
        /// </summary>
        public static DeclinationData GetDeclination(DateTime date, double latitude, double longitude)
        {
            if (double.IsNaN(latitude) || double.IsNaN(longitude) || Math.Abs(latitude) > 90 || Math.Abs(longitude) > 180)
            {
                return null;
            }
            LoadCoefficients();
            double years = date.Year + (date.DayOfYear - 1) / (DateTime.IsLeapYear(date.Year) ? 366.0 : 365.0) - epoch;

            // Keep off the poles, where the east component divides by the cosine of the latitude.
            double geodetic = Math.Max(-89.999, Math.Min(89.999, latitude)) * Math.PI / 180.0;
            double e2 = Flattening * (2 - Flattening);
            double rc = EquatorialRadius / Math.Sqrt(1 - e2 * Math.Sin(geodetic) * Math.Sin(geodetic));
            double p = rc * Math.Cos(geodetic);
            double z = rc * (1 - e2) * Math.Sin(geodetic);
            double r = Math.Sqrt(p * p + z * z);
            double geocentric = Math.Asin(z / r);
            double theta = Math.PI / 2 - geocentric;
            double phi = longitude * Math.PI / 180.0;

            double north = 0, east = 0, down = 0;
            foreach (double[] c in coefficients)
            {
                int n = (int)c[0];
                int m = (int)c[1];
                double g = c[2] + years * c[4];
                double h = c[3] + years * c[5];
                double scale = Math.Pow(ReferenceRadius / r, n + 2);
                double pnm = Legendre(n, m, theta);
                const double step = 1e-6;
                double dp = (Legendre(n, m, theta + step) - Legendre(n, m, theta - step)) / (2 * step);
                double cos = Math.Cos(m * phi), sin = Math.Sin(m * phi);
                north += scale * (g * cos + h * sin) * dp;
                east += scale * m * (g * sin - h * cos) * pnm / Math.Sin(theta);
                down -= scale * (n + 1) * (g * cos + h * sin) * pnm;
            }
            // From the geocentric to the geodetic north.
            double psi = geocentric - geodetic;
            double geodeticNorth = north * Math.Cos(psi) - down * Math.Sin(psi);
            return new DeclinationData(Math.Atan2(east, geodeticNorth) * 180.0 / Math.PI);
        }

        /// <summary>
        /// Reads the embedded coefficient file: a header line with the epoch, then lines of
        /// n m g h dg/dt dh/dt (nT, nT/year) up to a line of nines.
        /// </summary>
        private static void LoadCoefficients()
        {
            if (coefficients != null)
            {
                return;
            }
            var list = new List<double[]>();
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("BrinoTra.Main.Resources.WMM.COF"))
            using (var reader = new StreamReader(stream))
            {
                string[] header = reader.ReadLine().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                epoch = double.Parse(header[0], CultureInfo.InvariantCulture);
                string line;
                while ((line = reader.ReadLine()) != null && !line.StartsWith("9999", StringComparison.Ordinal))
                {
                    string[] fields = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    var values = new double[6];
                    for (int i = 0; i < 6; i++)
                    {
                        values[i] = double.Parse(fields[i], CultureInfo.InvariantCulture);
                    }
                    list.Add(values);
                }
            }
            coefficients = list;
        }

        /// <summary>
        /// Schmidt semi-normalised associated Legendre function P(n,m) of cos(theta).
        /// </summary>
        private static double Legendre(int n, int m, double theta)
        {
            double x = Math.Cos(theta), s = Math.Sin(theta);
            double pmm = 1.0;
            for (int k = 1; k <= m; k++)
            {
                pmm *= (2 * k - 1) * s;
            }
            double p = pmm;
            if (n > m)
            {
                double pPrev = pmm;
                p = (2 * m + 1) * x * pmm;
                for (int k = m + 2; k <= n; k++)
                {
                    double next = ((2 * k - 1) * x * p - (k + m - 1) * pPrev) / (k - m);
                    pPrev = p;
                    p = next;
                }
            }
            double ratio = 1.0;
            for (int k = n - m + 1; k <= n + m; k++)
            {
                ratio /= k;
            }
            return p * Math.Sqrt((m == 0 ? 1.0 : 2.0) * ratio);
        }
    }
}
