/*
 * Declares the result codes of a survey move and the host contract that supplies coordinate
 * scaling, hit rectangles, selection state, the obstruction outline and an image type.
 */
using System.Drawing;
using System.Windows.Forms;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Controls
{
    public enum MoveSurveyStatus
    {
        OK,
        AllDistancesAreZero,
        CollisionForward,
        CollisionRight,
        CollisionLeft,
        ImageIsNotRectilinear
    }

    public interface IDeciduousAreasHost
    {
        PointF GetDataPointScaled(OffsetFactor factor, RectangleF bounds);
        RectangleF GetHitRectangle(PointF pointF, RectangleF bounds);
        bool IsSelected(OffsetFactor dataPoint);
        PointF[] GetPointsDefiningObstructionRegion(RectangleF bounds);
        BrinoTra.Types.ImageProcessing.ImageType ImageType { get; set; }
    }
}
