using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using BrinoTra.Types;
using BrinoTra.Types.ImageProcessing;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Controls
{
    /// <summary>
    /// Manages obstruction regions and the survey position used to compute shade distances.
    /// </summary>
    public interface IShadeDistanceManager
    {
        /// <summary>
        /// Offsets the survey position along three axes; the status reports whether the move was
        /// accepted.
        /// </summary>
        MoveSurveyStatus MoveSurvey(double upDown, double forwardBackward, double rightLeft);
        void ResetSurvey();
        void InsertNewRegion(DistanceObstructionRegion newRegion);
        void DeleteRegion(DistanceObstructionRegion regionToDelete);

        /// <summary>
        /// Scales polygon regions after surveyors have moved (forward/back or left/right) and 
        /// extends the distance if the distance was too close (negative)
        /// </summary>
        void UpdateRegionsAfterMove();
        /// <summary>
        /// Returns the points that make up the obstruction outline.
        /// </summary>
        List<ShadeDataPoint> GetObstructionPoints();
        void PaintToGraphics(Graphics graphics, RectangleF bounds);
        void NotifyOfRegionUpdate();
        void SetMaxShade();
    }
}
