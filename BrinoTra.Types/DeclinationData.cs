using System;
using System.Text.RegularExpressions;

namespace BrinoTra.Types
{
    /// <summary>
    /// Magnetic declination held as signed decimal degrees; negative means West.
    /// </summary>
    [Serializable]
    public class DeclinationData
    {
        /// <summary>
        /// Matches forms such as "-12d 30m"; the match may sit anywhere in the string, and parsing
        /// below splits only the matched part.
        /// </summary>
        private const String DeclinationStringPattern = @"-?[0-9]{1,3}d\s*-?[0-9]{1,2}m";
        private readonly double degrees;

        private static double DetermineDecimalDegrees(int degrees, int minutes)
        {
            // Minutes become a fraction of a degree: 30m gives 30 * 100 / 6000.0 = 0.5.
            double decimalDegrees = Math.Abs(degrees) + (Math.Abs(minutes) * 100 / 6000.0);
            // A negative minute with a positive degree has no single sign, so it is rejected.
            if (minutes < 0 && degrees > 0)
            {
                throw new InvalidOperationException(String.Format(System.Globalization.CultureInfo.CurrentCulture, "Declination data had invalid format: {0}d {1}m", degrees, minutes));
            }
            // A sign on either part negates the whole value, so "-0d 30m" and "0d -30m" both give
            // -0.5.
            if (minutes < 0 || degrees < 0)
            {
                decimalDegrees = -decimalDegrees;
            }
            return decimalDegrees;
        }

        public static Boolean TryParse(String declinationString, out DeclinationData declinationData)
        {
            declinationData = null;
            Match match = Regex.Match(declinationString, DeclinationStringPattern);
            if (!match.Success)
            {
                return false;
            }
            // Splitting uses the first 'd' and 'm' in the matched part, so text around it is
            // ignored.
            int dIndex = match.Value.IndexOf('d');
            int mIndex = match.Value.IndexOf('m');
            String degreeString = match.Value.Substring(0, dIndex);
            String minuteString = match.Value.Substring(dIndex + 1, mIndex - dIndex - 1);
            int degrees = Int32.Parse(degreeString, System.Globalization.CultureInfo.CurrentCulture);
            int minutes = Int32.Parse(minuteString, System.Globalization.CultureInfo.CurrentCulture);
            declinationData = new DeclinationData(DetermineDecimalDegrees(degrees, minutes));
            return true;
        }

        public Double InRadians()
        {
            return (degrees * Math.PI / 180.0);
        }

        public Double InDegrees()
        {
            return degrees;
        }

        public DeclinationData(Double degrees)
        {
            this.degrees = degrees;
        }

        public Int32 Degrees
        {
            get
            {
                // Truncation keeps the sign, so -12.5 gives -12 degrees.
                return (Int32)Math.Truncate(this.degrees);
            }
        }

        public Int32 Minutes
        {
            get
            {
                // Minutes are always non-negative; -12.5 gives 30.
                double minutes = Math.Abs(this.degrees - this.Degrees);
                // Rounding can yield 60, so 12.999 shows as 12 degrees 60 minutes.
                return (Int32)Math.Round(60 * minutes);
            }
        }

        /// <summary>
        /// The minutes as written after the degrees: negative for a westerly declination under one
        /// degree, whose degrees read 0 and cannot carry the sign.
        /// </summary>
        private Int32 SignedMinutes
        {
            get { return this.degrees < 0 && this.Degrees == 0 ? -this.Minutes : this.Minutes; }
        }

        public DeclinationDirection Direction
        {
            get
            {
                return this.degrees < 0 ? DeclinationDirection.West : DeclinationDirection.East;
            }
        }

        public String ToInvariantString()
        {
            // The resource culture is switched to invariant so the DegreesAndMinutes format string
            // is looked up invariantly, then restored in finally even if formatting throws.
            System.Globalization.CultureInfo current = Resources.TextMessages.Culture;
            Resources.TextMessages.Culture = System.Globalization.CultureInfo.InvariantCulture;
            try
            {
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, Resources.TextMessages.DegreesAndMinutes, this.Degrees, this.SignedMinutes.ToString("00", System.Globalization.CultureInfo.InvariantCulture));
            }
            finally
            {
                Resources.TextMessages.Culture = current;
            }
        }

        public String ToCurrentCultureString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.TextMessages.DegreesAndMinutes, this.Degrees, this.SignedMinutes.ToString("00", System.Globalization.CultureInfo.CurrentCulture));
        }

        public override String ToString()
        {
            // Always throws, so each caller must pick invariant or current-culture formatting
            // explicitly.
            throw new Exception("Do not use this function. Use ToInvariantString() or ToCurrentCultureString()");
        }
    }
}
