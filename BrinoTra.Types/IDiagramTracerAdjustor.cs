using System.Collections.Generic;
using System.Drawing;

using BrinoTra.Types.ImageProcessing;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types
{
	/// <summary>
	/// Represents a line segment used to trace a shade response.
	/// </summary>
	public interface IDiagramTracerAdjustor
	{
		/// <summary>
		/// Font used when drawing labels on the trace.
		/// </summary>
		Font Font{ get; set; }

		/// <summary>
		/// Gets the datapoint represented by the offsetFactor at the unscaled bounds
		/// </summary>
		PointF GetDataPointUnscaled(OffsetFactor offsetFactor);
		
		/// <summary>
		/// Gets the datapoint represented by the offsetFactor at the scaled bounds provided.
		/// </summary>
		PointF GetDataPointScaled(OffsetFactor factor, RectangleF bounds);

		/// <summary>
		/// Gets the datapoints represented by the areas at the scaled bounds provided
		/// </summary>
		List<PointF> GetDataPointsScaled(List<ShadeDataPoint> area, RectangleF bounds);

		/// <summary>
		/// Gets the rectangle containing a visible segment of the traced line.  This rectangle is used to determine which segment was clicked.
		/// </summary>
		RectangleF GetHitRectangle(PointF referencePoint, RectangleF bounds);

		/// <summary>
		/// Determines where within a list of line segments a datapoint should be inserted if appending to the tail is unable to be determined otherwise.
		/// </summary>	
		int DetermineInsertIndex(PointF unscaledPointOfInterest);
		
		/// <summary>
		/// The projection of the image being traced, which changes how offsets map to points.
		/// </summary>
		ImageType ImageType{ get; set; }

		/// <summary>
		/// Smallest road frontage a region may have; read-only for callers.
		/// </summary>
		int MinimumRegionRoadFrontage{ get; }

		string DistanceUnits{ get; set; }

		/// <summary>
		/// Gets the location of the mouse unscaled
		/// </summary>
		PointF UnscaledMousePoint{ get; }

		/// <summary>
		/// Pen used for data points; the implementer owns it, so callers should not dispose it.
		/// </summary>
		Pen DataPointPen{ get; }
		bool DrawCurve{ get; set; }
		bool DrawRegion{ get; set; }
		
		/// <summary>
		/// Returns the region created by using all visible datapoints.  When the user clicks inside this region, the distance will be estimated or 
		/// zeroed.
		/// </summary>
		/// <param name="bounds"></param>
		/// <param name="area"></param>
		/// <returns></returns>
		Region GetRegion(RectangleF bounds, List<ShadeDataPoint> area);
		/// <summary>
		/// Pen used for the trace line, with the same ownership as DataPointPen.
		/// </summary>
		Pen TracePen{ get; }

		/// <summary>
		/// Returns a width to use for drawing datapoints that is relative to the available display space.
		/// </summary>
		/// <param name="bounds"></param>
		/// <returns></returns>
		float GetDataPointSize(RectangleF bounds);

		/// <summary>
		/// Gets if within the clipping area, the level point should be clipped
		/// </summary>
		RectangleF ClippingRectangle{ get; set; }

		/// <summary>
		/// Sets the adjustor to its maximum-shade state.
		/// </summary>
		void SetMaxShade();
	}
}
