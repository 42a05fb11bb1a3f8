using System;

namespace BrinoTra.Types.ImageProcessing.Exif
{
    /// <summary>
    /// Rational value type used in Exif apps.
    /// </summary>
    internal sealed class Rational
    {
        private Int32 _num;
        private Int32 _denom;

        /// <summary>
        /// Accepts an array of 8 bytes representing the Rational value.
        /// </summary>
        /// <param name="bytes">Array of 8 bytes.</param>
        public Rational(byte[] bytes)
        {
            // Bytes 0 to 3 are the numerator and bytes 4 to 7 the denominator. Fewer than 8 bytes
            // makes Array.Copy throw.
            byte[] numerator = new byte[4];
            byte[] denominator = new byte[4];

            Array.Copy(bytes, 0, numerator, 0, 4);
            Array.Copy(bytes, 4, denominator, 0, 4);

            // BitConverter reads in the machine's byte order, so the data must already be in that
            // order.
            _num = BitConverter.ToInt32(numerator, 0);
            _denom = BitConverter.ToInt32(denominator, 0);
        }

        /// <summary>
        /// Returns the Rational value as a formatted string separated by '/'.
        /// </summary>
        /// <returns>Rational value as a string: {Numerator}/{Denominator}.</returns>
        /// <returns>string</returns>
        public override string ToString()
        {
            return this.ToString("/");
        }

        /// <summary>
        /// Returns the Rational value as a formatted string using the
        /// specified separator.
        /// </summary>
        /// <param name="separator">The character (or characters) to separate
        /// the numerator and denominator.</param>
        /// <returns>Rational value as a string: {Numerator}{Separator}{Denominator}.</returns>
        /// <returns>string</returns>
        public string ToString(string separator)
        {
            return _num.ToString() + separator + _denom.ToString();
        }

        public double ToDouble()
        {
            // Floating division means a zero denominator gives Infinity or NaN rather than an
            // exception. The result is rounded to 2 decimals, e.g. 4638/100 gives 46.38 and 1/3
            // gives 0.33.
            return Math.Round(Convert.ToDouble(_num) / Convert.ToDouble(_denom), 2);
        }
    }

    /// <summary>
    /// Rational value type used in Exif apps.
    /// </summary>
    internal sealed class URational
    {
        private UInt32 _num;
        private UInt32 _denom;

        /// <summary>
        /// Accepts an array of 8 bytes representing the Rational value.
        /// </summary>
        /// <param name="bytes">Array of 8 bytes.</param>
        public URational(byte[] bytes)
        {
            // The same layout as Rational, but both halves are read as unsigned 32-bit values.
            byte[] numerator = new byte[4];
            byte[] denominator = new byte[4];

            Array.Copy(bytes, 0, numerator, 0, 4);
            Array.Copy(bytes, 4, denominator, 0, 4);

            _num = BitConverter.ToUInt32(numerator, 0);
            _denom = BitConverter.ToUInt32(denominator, 0);
        }

        /// <summary>
        /// Returns the Rational value as a formatted string separated by '/'.
        /// </summary>
        /// <returns>Rational value as a string: {Numerator}/{Denominator}.</returns>
        /// <returns>string</returns>
        public override string ToString()
        {
            return this.ToString("/");
        }

        /// <summary>
        /// Returns the Rational value as a formatted string using the
        /// specified separator.
        /// </summary>
        /// <param name="separator">The character (or characters) to separate
        /// the numerator and denominator.</param>
        /// <returns>Rational value as a string: {Numerator}{Separator}{Denominator}.</returns>
        /// <returns>string</returns>
        public string ToString(string separator)
        {
            return _num.ToString() + separator + _denom.ToString();
        }

        public double ToDouble()
        {
            // A zero denominator gives Infinity or NaN here too, and the result is rounded to 2
            // decimals.
            return Math.Round(Convert.ToDouble(_num) / Convert.ToDouble(_denom), 2);
        }
    }

    /// <summary>
    /// GPS Rational value type used in Exif apps.
    /// </summary>
    internal sealed class GPSRational
    {
        private Rational _hours;
        private Rational _minutes;
        private Rational _seconds;

        /// <summary>
        /// Properties that store the 3 Rational structures used in GPS coordinates.
        /// </summary>
        public Rational Hours
        {
            get { return _hours; }
            set { _hours = value; }
        }

        public Rational Minutes
        {
            get { return _minutes; }
            set { _minutes = value; }
        }

        public Rational Seconds
        {
            get { return _seconds; }
            set { _seconds = value; }
        }

        /// <summary>
        /// Accepts an array of 24 bytes representing the GPS Rational structure.
        /// </summary>
        /// <param name="bytes">Array of 24 bytes.</param>
        public GPSRational(byte[] bytes)
        {
            // Three consecutive 8-byte rationals for degrees, minutes and seconds at offsets 0, 8
            // and 16, so at least 24 bytes are needed.
            byte[] a = new byte[8];
            byte[] b = new byte[8];
            byte[] c = new byte[8];

            Array.Copy(bytes, 0, a, 0, 8);
            Array.Copy(bytes, 8, b, 0, 8);
            Array.Copy(bytes, 16, c, 0, 8);

            _hours = new Rational(a);
            _minutes = new Rational(b);
            _seconds = new Rational(c);
        }

        /// <summary>
        /// Returns the decimal GPSRational value as an invariant-culture string.
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            return ToDouble().ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts the lat/lon rationals to the double value...
        /// </summary>
        /// <returns>Returns a decimal representation of the latitude or longitude triplet.</returns>
        /// <returns>double</returns>
        public double ToDouble()
        {
            // Each part is rounded to 2 decimals before it is combined, so precision is lost on
            // the seconds.
            double hours = _hours.ToDouble();
            double minutes = _minutes.ToDouble();
            double seconds = _seconds.ToDouble();

            // For example, 40, 26 and 46.38 give 40 + 0.43333 + 0.01288, about 40.44622. No
            // hemisphere sign is applied here.
            double returnVal = hours + (minutes / 60) + (seconds / 3600);
            return returnVal;
        }

        public string ToString(string separator)
        {
            // The parts are concatenated with the current culture, so the decimal mark can differ
            // from the invariant ToString().
            return _hours.ToDouble() + separator + _minutes.ToDouble() + separator + _seconds.ToDouble();
        }
    }
}
