/*
 * Supplies two ways of numbering compass directions for azimuth charts and labels. Each scheme
 * keeps two static lookup tables from degree value to direction label, one for the south-facing
 * view and one for the north-facing view. Each scheme also names the degree text shown at its
 * reference direction. DefaultAngleScheme puts south at 0, with east negative and west positive,
 * and north at 180. ReverseAngleScheme puts south at 180, east at 90 and west at 270, and north at
 * 0. Both use the base class's 180-degree shift when turning azimuth lists for the northern
 * hemisphere.
 */
using System;
using System.Collections.Generic;
using BrinoTra.Types.Serialization;
using BrinoTra.Types.Resources;

namespace BrinoTra.Types
{
    public abstract class AngleScheme
    {
        /// <summary>
        /// Returns the angle-to-label table for the south-facing view, keyed in degrees as the
        /// scheme numbers them.
        /// </summary>
        public abstract Dictionary<float, string> GetCompassMappings();
        /// <summary>
        /// Returns the angle-to-label table for the north-facing view, whose keys sit around the
        /// scheme's north value instead of its south value.
        /// </summary>
        public abstract Dictionary<float, string> GetNorthCompassMappings();
        public abstract string GetSouthernDegreeText();
        public abstract string GetNorthernDegreeText();

        /// <summary>
        /// Returns azimuth points ready for charting in the given hemisphere; implementations may
        /// hand back the input list itself.
        /// </summary>
        public abstract List<AzimuthData> CorrectAzimuthDataCollection(List<AzimuthData> dataIn,
                                                                       Hemisphere hemisphere);

        /// <summary>
        /// Rotates an azimuth by half a turn and wraps once, so inputs from -180 up to but not
        /// including 540 land in 0 to under 360. For example, 200 gives 380 and then 20, while -90
        /// gives 90. Values below -180 stay negative because only one wrap is applied.
        /// </summary>
        protected virtual float GetCorrectedValue(float azimuthIn)
        {
            float ret = azimuthIn + 180;
            if (ret >= 360)
            {
                ret -= 360;
            }

            return ret;
        }
    }

    public class DefaultAngleScheme : AngleScheme
    {
        /// <summary>
        /// Shared by all instances and filled once by the static constructor. Callers get this same
        /// dictionary object, so a change made through one caller is seen by every other.
        /// </summary>
        private static readonly Dictionary<float, string> azimuthSpecialAngles;
        private static readonly Dictionary<float, string> northFacingSpecialAngles;

        static DefaultAngleScheme()
        {
            azimuthSpecialAngles = new Dictionary<float, string>();
            northFacingSpecialAngles = new Dictionary<float, string>();

            // Single-letter labels for the cardinal points are the first character of the
            // localized direction word, while intermediate points use their own resource strings.
            // Keys must be distinct within each table because Dictionary.Add throws on a
            // duplicate.
            azimuthSpecialAngles.Add(0, TextMessages.South.Substring(0, 1));
            azimuthSpecialAngles.Add(-30, TextMessages.SSE);
            azimuthSpecialAngles.Add(-45, TextMessages.SE);
            azimuthSpecialAngles.Add(-60, TextMessages.ESE);
            azimuthSpecialAngles.Add(-90, TextMessages.East.Substring(0, 1));
            azimuthSpecialAngles.Add(-120, TextMessages.ENE);
            azimuthSpecialAngles.Add(30, TextMessages.SSW);
            azimuthSpecialAngles.Add(45, TextMessages.SW);
            azimuthSpecialAngles.Add(60, TextMessages.WSW);
            azimuthSpecialAngles.Add(90, TextMessages.West.Substring(0, 1));
            azimuthSpecialAngles.Add(120, TextMessages.WNW);

            northFacingSpecialAngles.Add(180, TextMessages.North.Substring(0, 1));
            northFacingSpecialAngles.Add(150, TextMessages.NNW);
            northFacingSpecialAngles.Add(135, TextMessages.NW);
            northFacingSpecialAngles.Add(120, TextMessages.WNW);
            northFacingSpecialAngles.Add(90, TextMessages.West.Substring(0, 1));
            northFacingSpecialAngles.Add(60, TextMessages.WSW);
            northFacingSpecialAngles.Add(210, TextMessages.NNE);
            northFacingSpecialAngles.Add(225, TextMessages.NE);
            northFacingSpecialAngles.Add(240, TextMessages.ENE);
            northFacingSpecialAngles.Add(270, TextMessages.East.Substring(0, 1));
            northFacingSpecialAngles.Add(300, TextMessages.ESE);
        }

        public override Dictionary<float, string> GetCompassMappings()
        {
            return azimuthSpecialAngles;
        }

        public override Dictionary<float, string> GetNorthCompassMappings()
        {
            return northFacingSpecialAngles;
        }

        public override string GetSouthernDegreeText()
        {
            return TextMessages.South0Degrees;
        }

        public override string GetNorthernDegreeText()
        {
            return TextMessages.North180Degrees;
        }

        public override List<AzimuthData> CorrectAzimuthDataCollection(List<AzimuthData> dataIn,
                                                                       Hemisphere hemisphere)
        {
            // Southern-hemisphere data comes back as the same list object, unchanged and not
            // copied, so later edits to the result also change the caller's input.
            if (hemisphere == Hemisphere.Southern)
            {
                return dataIn;
            }

            List<AzimuthData> ret = new List<AzimuthData>();
            foreach (AzimuthData data in dataIn)
            {
                // Each point becomes a new AzimuthData with the shifted azimuth and the same
                // altitude, leaving the input items untouched.
                float correctedValue = GetCorrectedValue(data.AzimuthAngle);
                AzimuthData newData = new AzimuthData(correctedValue, data.AltitudeAngle);
                ret.Add(newData);
            }

            // The shift breaks the input order around the wrap point; for example, 170 and 190
            // become 350 and 10. The list is therefore re-sorted ascending by azimuth.
            ret.Sort((x, y) => x.AzimuthAngle.CompareTo(y.AzimuthAngle));

            return ret;
        }
    }

    public class ReverseAngleScheme : AngleScheme
    {
        private static readonly Dictionary<float, string> azimuthSpecialAngles;
        private static readonly Dictionary<float, string> northFacingSpecialAngles;

        static ReverseAngleScheme()
        {
            azimuthSpecialAngles = new Dictionary<float, string>();
            northFacingSpecialAngles = new Dictionary<float, string>();

            // These are the same compass points as DefaultAngleScheme moved by 180 degrees, so
            // south is 180, east 90 and west 270 instead of 0, -90 and 90.
            azimuthSpecialAngles.Add(180, TextMessages.South.Substring(0, 1));
            azimuthSpecialAngles.Add(150, TextMessages.SSE);
            azimuthSpecialAngles.Add(135, TextMessages.SE);
            azimuthSpecialAngles.Add(120, TextMessages.ESE);
            azimuthSpecialAngles.Add(90, TextMessages.East.Substring(0, 1));
            azimuthSpecialAngles.Add(60, TextMessages.ENE);
            azimuthSpecialAngles.Add(210, TextMessages.SSW);
            azimuthSpecialAngles.Add(225, TextMessages.SW);
            azimuthSpecialAngles.Add(240, TextMessages.WSW);
            azimuthSpecialAngles.Add(270, TextMessages.West.Substring(0, 1));
            azimuthSpecialAngles.Add(300, TextMessages.WNW);

            // The north-facing table centres on 0 here, with west negative and east positive.
            northFacingSpecialAngles.Add(0, TextMessages.North.Substring(0, 1));
            northFacingSpecialAngles.Add(-30, TextMessages.NNW);
            northFacingSpecialAngles.Add(-45, TextMessages.NW);
            northFacingSpecialAngles.Add(-60, TextMessages.WNW);
            northFacingSpecialAngles.Add(-90, TextMessages.West.Substring(0, 1));
            northFacingSpecialAngles.Add(-120, TextMessages.WSW);
            northFacingSpecialAngles.Add(30, TextMessages.NNE);
            northFacingSpecialAngles.Add(45, TextMessages.NE);
            northFacingSpecialAngles.Add(60, TextMessages.ENE);
            northFacingSpecialAngles.Add(90, TextMessages.East.Substring(0, 1));
            northFacingSpecialAngles.Add(120, TextMessages.ESE);
        }

        public override Dictionary<float, string> GetCompassMappings()
        {
            return azimuthSpecialAngles;
        }

        public override Dictionary<float, string> GetNorthCompassMappings()
        {
            return northFacingSpecialAngles;
        }

        public override string GetSouthernDegreeText()
        {
            return TextMessages.South180Degrees;
        }

        public override string GetNorthernDegreeText()
        {
            return TextMessages.North0Degrees;
        }

        public override List<AzimuthData> CorrectAzimuthDataCollection(List<AzimuthData> dataIn,
                                                                       Hemisphere hemisphere)
        {
            // This body matches DefaultAngleScheme's line for line: southern data passes through
            // as the same list, and otherwise each azimuth is shifted by 180 and the result
            // sorted.
            if (hemisphere == Hemisphere.Southern)
            {
                return dataIn;
            }

            List<AzimuthData> ret = new List<AzimuthData>();
            foreach (AzimuthData data in dataIn)
            {
                float correctedValue = GetCorrectedValue(data.AzimuthAngle);
                AzimuthData newData = new AzimuthData(correctedValue, data.AltitudeAngle);
                ret.Add(newData);
            }

            ret.Sort((x, y) => x.AzimuthAngle.CompareTo(y.AzimuthAngle));

            return ret;
        }
    }
}
