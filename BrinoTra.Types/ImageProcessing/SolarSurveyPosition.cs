using System.Drawing;

namespace BrinoTra.Types.ImageProcessing
{
    public class SolarSurveyPosition
    {
        /// <summary>
        /// Position is in bitmap pixel coordinates, matching the x and y that the heat map compares
        /// against it.
        /// </summary>
        internal Point Position { get; private set; }

        /// <summary>
        /// Gets the percent of the solarscape unshaded.
        /// </summary>
        /// <value>The percent unshaded.</value>
        internal double UnshadedPercent { get; private set; }

        public SolarSurveyPosition(Point pos, double unshadedPercent)
        {
            Position = pos;
            UnshadedPercent = unshadedPercent;
        }
    }
}
