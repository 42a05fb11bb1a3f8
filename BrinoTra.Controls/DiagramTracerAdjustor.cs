/*
 * Lets a user drag along a traced curve of shade data points to mark stretches of it as distance
 * obstruction regions, then type each region's distance into a pop-up text box. Mouse down picks a
 * Start point on the curve. Each mouse move rebuilds potentialRegionPoints as a preview and
 * chooses a cursor. Mouse up turns the preview into a new region and hands it to
 * shadeDistanceManager. The control and that manager share one ShadeDistanceInfo instance, which
 * holds the points and regions both of them read and change. Painting, survey moves and
 * reference-image export are passed on to the manager and the deciduous-area helper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.VisualBasic.Devices;
using BrinoTra.Controls.Resources;
using BrinoTra.Plugin.Types;
using BrinoTra.Types;
using BrinoTra.Types.ImageProcessing;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Controls
{
	/// <summary>
	/// A control that allows the user to trace data points on an image.
	/// Passing the mouse over the control will cause an _unscaledMousePoint to show.
	/// There will also be a line that goes from the previous point to the _unscaledMousePoint.
	/// </summary>
	public class DiagramTracerAdjustor : BaseTracerControl,
	                                              IObstructionRegionHost, IDeciduousAreasHost, IDiagramTracerAdjustor
	{
		private const int TraceWidth = 2;
		private const int DataPointWidth = 2;
		private const int DefaultOpacity = 180;
		/// <summary>
		/// Alpha used for the angle-label brush below and exposed for region fills.
		/// </summary>
		public const int DefaultRegionOpacity = 100;
        /// <summary>
        /// Pixel radius within which a mouse position on the curve snaps to an existing vertex of
        /// the segment it is nearest to (see DetermineOnLineLocation).
        /// </summary>
        private const int LineSegmentSnapDistance = 20;
        /// <summary>
        /// Minimum total path length, in unscaled pixels, that a new region's points must exceed
        /// before mouse up accepts it.
        /// </summary>
        private const int _minimumRegionRoadFrontage = 30;

		private Color traceColor = Color.FromArgb(DefaultOpacity, Color.Yellow);
        /// <summary>
        /// Static, so one value is shared by every instance of the control.
        /// </summary>
        private static Color dataPointColor = Color.FromArgb(DefaultOpacity, Color.Red);
        private Pen tracePen;
        private Pen dataPointPen;
        /// <summary>
        /// Fills the circle drawn behind each azimuth label in DrawAzimuthAngles.
        /// </summary>
        private readonly Brush angleBrush = new SolidBrush(Color.FromArgb(DefaultRegionOpacity, Color.Black));
		private Brush dataPointBrush;
		private readonly Cursor pencilCursor;
        private readonly IShadeDistanceManager shadeDistanceManager;
        /// <summary>
        /// Region that Tab, Delete and the distance text box act on; null when none is selected.
        /// </summary>
        private DistanceObstructionRegion selectedRegion;
		/// <summary>
		/// Pop-up box for entering the selected region's distance; CreateTextBox replaces it and
		/// PaintToGraphics keeps it placed beside the region.
		/// </summary>
		private TextBox selectedRegionDistanceTextBox;
		/// <summary>
		/// Start point chosen on mouse down; a non-null value means a region drag is in progress.
		/// </summary>
		private ShadeDataPoint initialMouseOffset;
		/// <summary>
		/// Cursor chosen by the mouse handlers; PaintToGraphics applies it, so it only shows up
		/// after a repaint.
		/// </summary>
		private Cursor moveSuggestedCursor;
		/// <summary>
		/// Index on the curve where the drag started, or -1 when there is no drag.
		/// </summary>
		private int initialMouseIndex = -1;
		private bool drawCurve = true;
		private bool drawRegion = true;
		/// <summary>
		/// True when the current drag runs against curve order; it picks the reverse editing pen
		/// for the preview.
		/// </summary>
		private bool reverseDrawing;
		/// <summary>
		/// Re-entrancy guard so a paint started while painting returns at once.
		/// </summary>
		private bool _paintToGraphicsActive;
		/// <summary>
		/// Shared by mouse down, mouse up and double click, so none of them runs inside another; it
		/// also makes mouse moves return early.
		/// </summary>
		private bool mouseClickEventActive;
		/// <summary>
		/// Read in HandleMouseMove; holding Ctrl turns off vertex snapping while dragging.
		/// </summary>
		private readonly Keyboard keyboard = new Keyboard();
        private bool mouseMoveEventActive;
		private IContainer components;
		private readonly ShadeDistanceInfo shadeDistanceInfo = new ShadeDistanceInfo();
		/// <summary>
		/// Preview of the region being dragged. It is cleared and rebuilt on every mouse move and
		/// turned into a region on mouse up.
		/// </summary>
		private readonly List<ShadeDataPoint> potentialRegionPoints = new List<ShadeDataPoint>();
        /// <summary>
        /// Last mouse position in unscaled image coordinates, updated on each mouse move that gets
        /// past the guards.
        /// </summary>
        private PointF _unscaledMousePoint = PointF.Empty;
        public PointF UnscaledMousePoint { get { return _unscaledMousePoint; } }
        #region contructors, initialization ************************************

        public DiagramTracerAdjustor()
        {
            // Loads the pencil cursor from resources; it is disposed in Dispose.
            pencilCursor = CustomCursorManager.CreateCursor(BrinoTra.Controls.Properties.Resources.pencilCursor, 5, 5);
            _deciduousAreas = new DeciduousAreas(this);
            // The manager is given this control and the same shadeDistanceInfo instance. That is
            // why the ShadeDistanceInfo setter copies values into this object instead of replacing
            // it.
            shadeDistanceManager = new ShadeDistanceModel1(this, this, shadeDistanceInfo);
        }

        public int MinimumRegionRoadFrontage { get { return _minimumRegionRoadFrontage; } }
        public string DistanceUnits { get; set; }

        public override void SetImage(Image newImage, float skewFactor, bool skipImageManipulation)
        {
            base.SetImage(newImage, skewFactor, skipImageManipulation);
            // The reference distance defaults to the image height. Callers such as Initializer
            // override it afterwards, so the order matters.
            SetReferenceDistance(newImage.Height);
        }

        public ShadeAreaInfo DeciduousAreas
        {
            get
            {
                return _deciduousAreas.ShadeAreaInfo;
            }

            set
            {
                _deciduousAreas.ShadeAreaInfo = value;
                // Repaints so the new areas show up right away.
                Invalidate();
            }
        }

        /// <summary>
        /// Empty on purpose: keyboard moves passed up by the base class have no effect in this
        /// control.
        /// </summary>
        protected override void HandleKeyMove(int xChange, int yChange)
        {
        }

        /// <summary>
        /// Copies image, points, offsets, reference distance, rotation, clipping and image type
        /// from a DiagramTracer. The image is set with a skew factor of 1 and without manipulation.
        /// </summary>
        public void Initializer(DiagramTracer diagramTracer)
        {
            SetImage(diagramTracer.Image, 1, true);
            ShadeDistanceInfo.ShadeDataPoints = diagramTracer.ShadeDataPoints;
            ShadeDistanceInfo.LevelOffset = diagramTracer.LevelOffset;
            ShadeDistanceInfo.CompassOffset = diagramTracer.CompassOffset;
            // Must follow SetImage, because SetImage resets the reference distance to the image
            // height.
            SetReferenceDistance((float)diagramTracer.GetReferenceDistance());
            ImageAngleInRadians = diagramTracer.ImageAngleInRadians;
            ClippingRectangle = diagramTracer.ClippingRectangle;
            LevelOffset = diagramTracer.LevelOffset;
            CompassOffset = diagramTracer.CompassOffset;
            ApplyCircularMask = diagramTracer.ApplyCircularMask;
            ImageType = diagramTracer.ImageType;


            // Runs after the points are loaded, so points without a region id can be attached to
            // the region whose Start marker comes before them.
            AdoptOrphanPoints();

            // Tells the manager that regions changed after orphans have been attached.
            shadeDistanceManager.NotifyOfRegionUpdate();
            if (diagramTracer.RectilinearData != null)
            {
                // Cloned so later edits here do not change the source tracer's rectilinear data.
                var clone = (RectilinearData)diagramTracer.RectilinearData.Clone();
                RectilinearData = clone;
            }
        }
        /// <summary>
        /// Attaches each point that has an empty RegionId to the region that opens before it. It
        /// scans backward from the point: an End marker first means the point lies outside any
        /// region, and a Start marker first gives the boundary index. Nothing happens when no
        /// regions exist.
        /// </summary>
        private void AdoptOrphanPoints()
        {
            if (shadeDistanceInfo.DistanceObstructionRegions.Count > 0)
            {
                // Indices are gathered first and handled in a second pass, so the points list is
                // not changed while it is being scanned for orphans.
                var orphanPointIndecies = new List<int>();
                var shadeDataPoints = shadeDistanceInfo.ShadeDataPoints;
                for (int index = 0; index < shadeDataPoints.Count; index++)
                {
                    ShadeDataPoint dataPoint = shadeDataPoints[index];
                    if (dataPoint.RegionId == Guid.Empty)
                        orphanPointIndecies.Add(index);
                }
                foreach (int pointIndex in orphanPointIndecies)
                {
                    int lastBoundary = -1;
                    for (int indexToList = pointIndex - 1; indexToList >= 0; indexToList--)
                    {
                        ShadeDataPoint shadeDataPointToList = shadeDataPoints[indexToList];
                        if (shadeDataPointToList.MarkerType == MarkerType.End)
                            break;
                        if (shadeDataPointToList.MarkerType == MarkerType.Start)
                        {
                            lastBoundary = indexToList;
                            break;
                        }
                    }
                    // An orphan with no Inside point before it is skipped; later orphans are still
                    // checked.
                    if (lastBoundary == -1)
                        continue;

                    AddPointToDistanceRegion(lastBoundary, pointIndex);
                }
            }
        }
        /// <summary>
        /// Puts the point at pointIndex into the region owned by the Start point at startIndex. The
        /// point takes the region's id, the region reference and the distances of the region's
        /// first point. Its position in the region list equals its distance from the Start in the
        /// curve. For example, a Start at 3 and a point at 5 give indexChange 2, so the point is
        /// inserted at position 2 of the region's points.
        /// </summary>
        private void AddPointToDistanceRegion(int startIndex, int pointIndex)
        {
            int indexChange = pointIndex - startIndex;
            if (indexChange <= 0)
                return;
            var points = shadeDistanceInfo.ShadeDataPoints;
            var startPoint = points[startIndex];
            DistanceObstructionRegion region = startPoint.DistanceObstructionRegion;
            if (region == null)
                return;    // oops we shouldn't have been called for this
            ShadeDataPoint point = points[pointIndex];
            point.RegionId = region.RegionId;
            point.DistanceObstructionRegion = region;
            point.Distance = region.ShadeDataPoints[0].Distance;
            point.OriginalDistance = region.ShadeDataPoints[0].OriginalDistance;

            if (indexChange >= region.ShadeDataPoints.Count)
                return; // oops we shouldn't have been called for this

            region.ShadeDataPoints.Insert(indexChange, point);
        }

        #endregion

		#region MoveSurvey ******************************************************

		/// <summary>
		/// Only rectilinear images can be moved. Each deciduous-area point is shifted on each axis
		/// whose amount is non-zero, and then the manager moves the regions. The area points are
		/// shifted before the manager's status is known, so they move even when that status is not
		/// OK.
		/// </summary>
		public MoveSurveyStatus MoveSurvey(double upDown, double forwardBackward, double rightLeft)
		{
		    if (ImageType != ImageType.Rectilinear)
		        return MoveSurveyStatus.ImageIsNotRectilinear;

            foreach (var areaList in _deciduousAreas.ShadeAreaInfo.Areas)
            {
                foreach (var dataPoint in areaList)
                {
                    if (upDown != 0)
                        dataPoint.MoveUpDown(upDown);
                    if (forwardBackward != 0)
                        dataPoint.MoveForwardBackward(forwardBackward);
                    if (rightLeft != 0)
                        dataPoint.MoveRightLeft(rightLeft);
                }
            }

            var status = shadeDistanceManager.MoveSurvey(upDown, forwardBackward, rightLeft);
            if (status == MoveSurveyStatus.OK)
            {
                // the masks have moved
                Invalidate();
            }
		    return status;
		}

		/// <summary>
		/// Does nothing when the curve has no points, even if deciduous areas exist. Otherwise it
		/// resets every area point and the manager's survey offsets.
		/// </summary>
		public void ResetSurvey()
		{
		    if (shadeDistanceInfo.ShadeDataPoints.Count == 0)
		        return;

            foreach (var areaList in _deciduousAreas.ShadeAreaInfo.Areas)
            {
                foreach (var dataPoint in areaList)
                    dataPoint.MoveReset();
            }

            shadeDistanceManager.ResetSurvey();

			Invalidate();
		}

		#endregion

		#region drawing *********************************************************

		public DistanceObstructionRegion SelectedRegion { get { return selectedRegion; } }

		public bool DrawCurve
		{
			get { return drawCurve; }
			set
			{
				drawCurve = value;
				Invalidate();
			}
		} 

		/// <summary>
		/// Marker size in scaled units, grown by the font scale. For example, FontScale 1, a
		/// reference distance of 500 and a bounds height of 1000 give 8 × 500 / 1000 = 4.
		/// </summary>
		public float GetDataPointSize(RectangleF bounds)
		{
            float refDistance = (float)GetReferenceDistance(bounds);
			return WinFormScaleFont.FontScale * 8 * refDistance / bounds.Height;
		}

		public bool DrawRegion
		{
			get { return drawRegion; }
			set
			{
				drawRegion = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Builds a hidden throw-away adjustor from the template's image and reference distance and
		/// gives it clones of this control's deciduous areas and shade info. It may draw azimuth
		/// labels onto its image and returns its composite image together with level point,
		/// reference distance and region outline. The using block disposes the temporary control
		/// when the data is returned.
		/// </summary>
		public ReferenceImageData GetReferenceImageData(BaseTemplateReference templateReference, AngleEstimationScheme scheme, Hemisphere hemisphere, Color lineColor)
		{
			using (var adjustor = new DiagramTracerAdjustor())
			{
				adjustor.DistanceUnits = DistanceUnits;
				adjustor.TraceColor = lineColor;
				adjustor.Visible = false;
				adjustor.Parent = Parent;
				adjustor.ReferencePointOptions = ReferencePointOptions.Invisible;
				adjustor.SkipImageResize = true;
				adjustor.SetImage(templateReference.ImageInfo.GetImage(), 1, true);
				adjustor.SetReferenceDistance(templateReference.ReferenceDistance);
				adjustor.LevelOffset = templateReference.LevelOffset;
                PointF levelPnt = adjustor.LevelOffset.FisheyePoint(GeneralHelpers.OriginF, adjustor.Image.Height);
                // The compass point is placed half a reference distance below the level point in
                // image coordinates, and the compass offset is derived from it.
                PointF compassPnt = new PointF(levelPnt.X, levelPnt.Y + (templateReference.ReferenceDistance / 2.0F));
                adjustor.CompassOffset = adjustor.CreateOffsetFactor(compassPnt);
				adjustor.DrawCurve = true;
				adjustor.DrawRegion = true;
				// Cloned so changes made by the temporary control do not reach this control's
				// areas.
				adjustor.DeciduousAreas = (ShadeAreaInfo)(DeciduousAreas.Clone());
				adjustor.DisplayDeciduousAreas = true;
				adjustor.ApplyCircularMask = false;
				adjustor._deciduousAreas.ApplyDeciduousBrushMask = true;
	            adjustor.ShadeDistanceInfo = (ShadeDistanceInfo)shadeDistanceInfo.Clone();

				// let's draw the azimuth angles
				if (templateReference is AngleEstimatorTemplateReference)
                    adjustor.DrawAzimuthAngles((templateReference as AngleEstimatorTemplateReference), adjustor.GetLevelPoint(), adjustor.GetReferenceDistance(), scheme, hemisphere);


			    adjustor.ImageType = ImageType;
                // The region outline is computed from this control's ClippingRectangle and
                // shadeDistanceInfo points, not from the temporary control's clone.
                return new ReferenceImageData(adjustor.GetLevelPoint(), adjustor.GetReferenceDistance(),  adjustor.GetScaledCompositeImage(ImageHelpers.ImageMaxRectangle), adjustor.GetPointsDefiningRegion(ClippingRectangle, shadeDistanceInfo.ShadeDataPoints), adjustor.ImageType);
			}
		}

        /// <summary>
        /// Writes azimuth labels straight onto Image through Graphics.FromImage, so the bitmap
        /// itself is changed. There are 25 labels, for angles −120 to 120 in steps of 10. Each one
        /// is a filled circle with white text, placed on the line from the level point to the
        /// template's data point for that angle.
        /// </summary>
        private void DrawAzimuthAngles(AngleEstimatorTemplateReference angleTemplateReferencePar, PointF userImageLevelPoint, double userImageReferenceDistance, AngleEstimationScheme scheme, Hemisphere hemisphere)
        {
            using (var fnt = new Font("Arial", 20.0f, FontStyle.Bold))
            {
                using (var g = Graphics.FromImage(Image))
                {
                    for (int angle = -120; angle <= 120; angle += 10)
                    {
                        string strAngle;

                        // The label text is the angle itself or the angle plus 180, depending on
                        // hemisphere and scheme. For example, −30 shows as −30 for Northern with
                        // Default, or as 150 for Northern with any other scheme; Southern is the
                        // other way round.
                        if (hemisphere == Hemisphere.Northern)
                        {
                            strAngle = scheme == AngleEstimationScheme.Default ?
                                           angle.ToString(System.Globalization.CultureInfo.CurrentCulture) :
                                           (angle + 180).ToString(System.Globalization.CultureInfo.CurrentCulture);
                        }
                        else
                            // hemisephere = Southern
                        {
                            strAngle = scheme == AngleEstimationScheme.Default ?
                                           (angle + 180).ToString(System.Globalization.CultureInfo.CurrentCulture) :
                                            angle.ToString(System.Globalization.CultureInfo.CurrentCulture);
                        }

                        Size szText = g.MeasureString(strAngle, fnt).ToSize();

                        AngleEstimatorDataOffset dataOffset = angleTemplateReferencePar.GetDataPoint(
                            angle,
                            0);

                        // The template's data point is mapped into this image's level point and
                        // reference distance before it is turned into a pixel position.
                        dataOffset = angleTemplateReferencePar.ConvertDataOffset(
                            dataOffset,
                            userImageLevelPoint,
                            userImageReferenceDistance);	// template2

                        PointF pntDataPoint = dataOffset.Offset.FisheyePoint(
                            userImageLevelPoint,
                            userImageReferenceDistance);	// now in user terms

                        double angleOfLinePnt2ToPnt1 = GeneralHelpers.AngleForLine(
                            userImageLevelPoint,
                            pntDataPoint,
                            Axis.NegativeY);

                        double hypotenuseOfLinePnt2ToPnt1 = GeneralHelpers.DistanceBetweenPoints(
                            pntDataPoint,
                            userImageLevelPoint);	// now in user terms
                        hypotenuseOfLinePnt2ToPnt1 -= 15; // 15 = circle radius

                        // Moves back from the level point by the shortened distance along the
                        // line's angle. The result is the label's centre, which the next lines
                        // turn into its top-left corner.
                        double x = userImageLevelPoint.X - hypotenuseOfLinePnt2ToPnt1 * Math.Sin(angleOfLinePnt2ToPnt1);
                        double y = userImageLevelPoint.Y - hypotenuseOfLinePnt2ToPnt1 * Math.Cos(angleOfLinePnt2ToPnt1);

                        PointF pntText = new PointF((float)x, (float)y);

                        pntText.X -= szText.Width / 2f;
                        pntText.Y -= szText.Height / 2f;

                        RectangleF rectF = new RectangleF(pntText.X, pntText.Y, szText.Width, szText.Height);
                        g.FillEllipse(angleBrush, rectF);
                        g.DrawString(
                            strAngle,
                            fnt,
                            Brushes.White,
                            pntText);
                    }
                }
            }
        }
		#endregion // drawing

		#region shading distance ************************************************
		/// <summary>
		/// Builds the pens and brush from the current colours. The TraceColor and DataPointColor
		/// setters dispose these objects, so they rely on this having run first.
		/// </summary>
		protected override void InitializeData()
		{
			dataPointPen = new Pen(DataPointColor, DataPointWidth);
			dataPointBrush = new SolidBrush(DataPointColor);
			tracePen = new Pen(TraceColor, TraceWidth);
			base.InitializeData();
		}

		public Pen DataPointPen { get { return dataPointPen; } }

		public PointF GetDataPointUnscaled(int index)
		{
			return GetDataPointUnscaled(shadeDistanceInfo.ShadeDataPoints[index]);
		}

		/// <summary>
		/// The setter ignores null. It copies each property of the value into the existing
		/// instance, so shadeDistanceManager, which was built with that instance, keeps seeing the
		/// current data.
		/// </summary>
		public ShadeDistanceInfo ShadeDistanceInfo
		{
			get { return shadeDistanceInfo; }
			set
			{
				if (value != null)
				{
					shadeDistanceInfo.AdjustedDistance = value.AdjustedDistance;
					shadeDistanceInfo.CompassOffset = value.CompassOffset;
					shadeDistanceInfo.DistanceObstructionRegions = value.DistanceObstructionRegions;
					shadeDistanceInfo.ForwardBackward = value.ForwardBackward;
					shadeDistanceInfo.LevelOffset = value.LevelOffset;
					shadeDistanceInfo.RightLeft = value.RightLeft;
					shadeDistanceInfo.ShadeDataPoints = value.ShadeDataPoints;
					shadeDistanceInfo.UpDown = value.UpDown;
                    if (shadeDistanceInfo != null)
                    {
                        foreach (DistanceObstructionRegion region in shadeDistanceInfo.DistanceObstructionRegions)
                        {
                            // Regions coming from another control are pointed back at this one as
                            // their host.
                            region.Host = this;
                        }
                    }
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Clears the selection and regions before the base clears the points, so no selected
		/// region is left pointing at removed data.
		/// </summary>
		public override void ClearDataPoints()
		{
			selectedRegion = null;
			shadeDistanceInfo.ClearDistanceObstructionRegions();
			base.ClearDataPoints();
		}

		/// <summary>
		/// The colour belongs to this instance, so setting it does not change other instances.
		/// Each instance's pen is only rebuilt in its own setter.
		/// </summary>
		public Color TraceColor
		{
			get { return traceColor; }
			set
			{
				if (traceColor != value)
				{
					traceColor = value;
					tracePen.Dispose();
					// The old pen is disposed before it is replaced, so the paint code must always
					// read TracePen again rather than keep a copy.
					tracePen = new Pen(traceColor, TraceWidth);
					Invalidate();
				}
			}
		}

		public Pen TracePen { get { return tracePen; } }

		public Color DataPointColor
		{
			get { return dataPointColor; }
			set
			{
				if (dataPointColor != value)
				{
					dataPointColor = value;
					// Pen and brush are both rebuilt, because markers use one for outlines and the
					// other for fills.
					dataPointPen.Dispose();
					dataPointPen = new Pen(dataPointColor, DataPointWidth);
					dataPointBrush.Dispose();
					dataPointBrush = new SolidBrush(dataPointColor);
					Invalidate();
				}
			}
		}

		/// <summary>
		/// The image rotates about the level point.
		/// </summary>
		protected override PointF GetImageRotationPoint(RectangleF bounds)
		{
			return GetLevelPoint(bounds);
		}

		/// <summary>
		/// Draws the data and background.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="bounds"></param>
		protected override void PaintToGraphics(Graphics graphics, RectangleF bounds)
		{
			// Returns at once if a paint is already in progress on this control.
			if (_paintToGraphicsActive)
				return;
			_paintToGraphicsActive = true;
		    GraphicsPath clippingPath = null;
			try
			{
                // initially fill the background with white
                graphics.FillRectangle(Brushes.White, bounds);
                // White fill and outline come first, so any area outside the circular mask shows
                // white.
                graphics.DrawRectangle(Pens.White, Rectangle.Round(bounds));

				if (_applyCircularMask)
                {
                    clippingPath = new GraphicsPath();
					clippingPath.AddEllipse(GetScaledClippingRectangle(bounds));
					// Replace mode discards any clip the caller set. The finally block resets the
					// clip again.
					graphics.SetClip(clippingPath, CombineMode.Replace);
				}

				base.PaintToGraphics(graphics, bounds);

				// Order sets the layers: base image and curve, then the regions drawn by the
				// manager, then the drag preview, then deciduous areas on top.
				shadeDistanceManager.PaintToGraphics(graphics, bounds);

				// Needs at least two points, because DrawLines cannot draw a single point.
				if (potentialRegionPoints.Count > 1)
				{
					var points = new PointF[potentialRegionPoints.Count];
					var pen = reverseDrawing ?
			                DistanceObstructionRegion.ReverseEditingPen:
							DistanceObstructionRegion.EditingPen;
					int index = 0;
					foreach (ShadeDataPoint location in potentialRegionPoints)
						points[index++] = GetDataPointScaled(location, bounds);

					graphics.DrawLines(pen, points);
				}

                _deciduousAreas.PaintToGraphics(graphics, bounds);

				// This is where the cursor chosen by the mouse handlers takes effect.
				if (Cursor != moveSuggestedCursor)
					Cursor = moveSuggestedCursor;

				if (selectedRegionDistanceTextBox != null && selectedRegion != null)
				{
					RectangleF clientRectangle = GetScaledClippingRectangle(bounds);
					// Moves the distance box next to the selected region on every paint, so it
					// follows zooming and resizing.
					selectedRegionDistanceTextBox.Location = selectedRegion.GetTextPoint(clientRectangle, selectedRegionDistanceTextBox.Width, selectedRegionDistanceTextBox.Height);
				}
			}
			finally
			{
				if (_applyCircularMask)
					graphics.ResetClip();
			    if (clippingPath != null)
			        clippingPath.Dispose();

				_paintToGraphicsActive = false;
			}
		}
		#endregion

        #region mouse manipulation ********************************************

        /// <summary>
        /// Opens the distance box for the first region under the mouse, filled with its current
        /// distance. Regions with a negative distance are not editable, but hitting one still stops
        /// the search, so regions beneath it are never tried.
        /// </summary>
        protected override void HandleMouseDoubleClick(MouseEventArgs e)
        {
            if (mouseClickEventActive)
                return;
            mouseClickEventActive = true;

            try
            {
                foreach (var region in shadeDistanceInfo.DistanceObstructionRegions)
                {
                    if (region.ContainsPoint(e.Location))
                    {
                        if (region.Distance >= 0)
                        {
                            selectedRegion = region;
                            CreateTextBox(selectedRegion,
                                          selectedRegion.Distance.ToString(
                                              System.Globalization.CultureInfo.CurrentCulture));
                        }
                        break;
                    }
                }
            }
            finally
            {
                mouseClickEventActive = false;
            }
        }

		/// <summary>
		/// For a left click on a region with a non-negative distance, selects that region and
		/// returns early, which skips the base handler. Otherwise it clears the selection and, if
		/// the click is near the curve, records a Start point and its index to begin a drag.
		/// </summary>
		protected override void HandleMouseDown(PointF unscaledMouseLocation, MouseEventArgs e)
		{
			if (mouseClickEventActive)
				return;

			mouseClickEventActive = true;

			try
			{
			    Cursor = Cursors.Default;
				if (e.Button == MouseButtons.Left)
				{
					foreach (var region in shadeDistanceInfo.DistanceObstructionRegions)
					{
						if (region.Distance >= 0 && region.ContainsPoint(e.Location))
						{
							selectedRegion = region;
							Invalidate();
							return;
						}
					}

					selectedRegion = null;

					initialMouseIndex = DetermineInsertIndex(unscaledMouseLocation);
					if (initialMouseIndex != -1)
					{
						ShadeDataPoint snappedPoint = null;
						// Insert index 1 means the nearest segment is the first one. A click
						// within 50 pixels of the first curve point snaps to it and moves the
						// start index to 0, so a region can begin at the curve's very start.
						if (initialMouseIndex == 1)
						{
							PointF loc0 = FirstShadeDataPointLocation;
							if (GeneralHelpers.DistanceBetweenPoints(loc0, unscaledMouseLocation) < 50)
							{
								unscaledMouseLocation = loc0;
								snappedPoint = new ShadeDataPoint(FirstShadeDataPoint) { MarkerType = MarkerType.Start };
								initialMouseIndex = 0;
							}
						}
						else if (initialMouseIndex == shadeDistanceInfo.ShadeDataPoints.Count - 1)
						{
							PointF locN = LastShadeDataPointLocation;
							if (GeneralHelpers.DistanceBetweenPoints(locN, unscaledMouseLocation) < 50)
							{
								unscaledMouseLocation = locN;
								snappedPoint = new ShadeDataPoint(LastShadeDataPoint) { MarkerType = MarkerType.Start };
							}
						}

						if (snappedPoint == null)
						{
							PointF loc = DetermineOnLineLocation(unscaledMouseLocation, true, LineSegmentSnapDistance, out snappedPoint);
							// The snapped curve point or a new point at the projected location is
							// always copied, so marker changes made during the drag never touch
							// the curve's own points.
							snappedPoint = new ShadeDataPoint(snappedPoint ?? CreateOffsetFactorWRTLevel(ImageType, loc))
							{
								MarkerType = MarkerType.Start
							};
						}
						
					    initialMouseOffset = snappedPoint;
						Invalidate();
					}
				}
				base.HandleMouseDown(unscaledMouseLocation, e);
			}
			finally
			{
				mouseClickEventActive = false;
			}
		}

		private ShadeDataPoint FirstShadeDataPoint
		{
			get
			{
				if (shadeDistanceInfo.ShadeDataPoints.Count <= 0)
					return null;
				return shadeDistanceInfo.ShadeDataPoints[0];
			}
		}

		private PointF FirstShadeDataPointLocation
		{
			get { return GetDataPointUnscaled(0); }
		}

		private ShadeDataPoint LastShadeDataPoint
		{
			get
			{
				if (shadeDistanceInfo.ShadeDataPoints.Count <= 0)
					return null;
				return shadeDistanceInfo.ShadeDataPoints[shadeDistanceInfo.ShadeDataPoints.Count-1];
			}
		}

		private PointF LastShadeDataPointLocation
		{
			get { return GetDataPointUnscaled(LastShadeDataPoint); }
		}
       
		/// <summary>
		/// Runs the base handler first, and then acts only if the press started on this control.
		/// Too few points or too short a path returns early, and the inner finally still clears the
		/// drag state. Otherwise it merges the preview into a new region, hands it to the manager,
		/// selects it and opens an empty distance box. Pressing Escape in that box deletes the new
		/// region.
		/// </summary>
		protected override void HandleMouseUp(PointF unscaledMouseLocation, MouseEventArgs e)
		{
			if (mouseClickEventActive)
				return;

			mouseClickEventActive = true;

			try
			{
				base.HandleMouseUp(unscaledMouseLocation, e);

			    if (!MouseDownOnMe)
                    return;

                DistanceObstructionRegion region;

                try
                {
                    if (potentialRegionPoints.Count == 0)
                        return;
                    if (!VerifyPotentialRegionPointDistance())
                        return;

                    // remove old intersections that were valid
                    var toBeDeleted = new Stack<int>();
                    for (int i = 0; i < potentialRegionPoints.Count; i++)
                    {
                        var possiblyRegionPoint = potentialRegionPoints[i];
                        if (possiblyRegionPoint.MarkerType == MarkerType.Start 
                            || possiblyRegionPoint.MarkerType == MarkerType.End)
                        {
                            if (possiblyRegionPoint.RegionId != Guid.Empty)
                                toBeDeleted.Push(i);
                        }
                    }
                    while (toBeDeleted.Count > 0)
                    {
                        int i = toBeDeleted.Pop();
                        potentialRegionPoints.RemoveAt(i);
                    }
                    // now remove any regions owning the points that are no longer valid until they're gone
                    for (int i = 0; i < potentialRegionPoints.Count; i++)
                    {
                        var possiblyRegionPoint = potentialRegionPoints[i];
                        DistanceObstructionRegion obstruction = possiblyRegionPoint.DistanceObstructionRegion;
                        // Regions that still have a negative distance and own one of the remaining
                        // points are deleted, so their points can belong to the new region
                        // instead.
                        if (obstruction != null && obstruction.RegionId != Guid.Empty && obstruction.Distance < 0)
                            shadeDistanceManager.DeleteRegion(obstruction);
                    }

                    region = new DistanceObstructionRegion(
                        this,
                        DistanceUnits,
                        Guid.NewGuid());

                    var firstPoint = potentialRegionPoints[0];
                    var lastPoint = potentialRegionPoints[potentialRegionPoints.Count - 1];
                    float minX = float.MaxValue;
                    float maxX = float.MinValue;
                    for (int i = 0; i < potentialRegionPoints.Count; i++)
                    {
                        var point1 = potentialRegionPoints[i];
                        if (point1.MarkerType == default(MarkerType))
                        {
                            // A default-marker point lying exactly on the first or last preview
                            // point is left out of the region, because the Start or End marker
                            // already sits there. On non-fisheye images such a point is kept when
                            // it also lies on the curve's first or last point.
                            if ((point1.SameLocation(firstPoint) || point1.SameLocation(lastPoint))
                                && (ImageType == ImageType.Fisheye
                                 || !point1.SameLocation(FirstShadeDataPoint) && !point1.SameLocation(LastShadeDataPoint)))
                                continue;

                            PointF unscaledPoint = GetDataPointUnscaled(point1);
                            minX = Math.Min(minX, unscaledPoint.X);
                            maxX = Math.Max(maxX, unscaledPoint.X);
                        }
                        region.ShadeDataPoints.Add(point1);
                    }

                    shadeDistanceManager.InsertNewRegion(region);
                    shadeDistanceManager.NotifyOfRegionUpdate();
                }
                finally
				{
                    ClearPotentialRegionsPoints();
					initialMouseOffset = null;
					initialMouseIndex = -1;
				    Cursor = Cursors.Default;
					Invalidate();
				}

				// Reached only when a region was built. The early returns above leave the method
				// before this point.
				selectedRegion = region;
				CreateTextBox(region, null);
			}
			finally
			{
				mouseClickEventActive = false;
			}
		}

		/// <summary>
		/// Clears only when there is something to clear.
		/// </summary>
		private void ClearPotentialRegionsPoints()
		{
			if (potentialRegionPoints.Count > 0)
				potentialRegionPoints.Clear();
		}

		/// <summary>
		/// Adds up the segment lengths of the preview and accepts as soon as the total exceeds
		/// MinimumRegionRoadFrontage. For example, segments of 12, 10 and 9 reach 31 on the third
		/// segment and pass. Fewer than two points fail without a message; a longer path that never
		/// exceeds the limit shows an error box.
		/// </summary>
		private bool VerifyPotentialRegionPointDistance()
		{
			if (potentialRegionPoints.Count < 2)
				return false;

			double distance = 0;
			for (int index0 = 0, index1 = 1; index1 < potentialRegionPoints.Count; index0++, index1++)
			{
				var loc0 = GetDataPointUnscaled(potentialRegionPoints[index0]);
				var loc1 = GetDataPointUnscaled(potentialRegionPoints[index1]);
				distance += GeneralHelpers.DistanceBetweenPoints(loc0, loc1);
				if (distance > MinimumRegionRoadFrontage)
					return true;
			}

			MessageBox.Show(
                TextMessages.ShadeDistanceAreaIsTooNarrow,
                TextMessages.Shade_Distance_Area_Rule_Violation,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error,
				MessageBoxDefaultButton.Button1);
			return false;
		}

		/// <summary>
		/// Replaces any open box with a new 75-pixel box for newRegion. Its text is the given text,
		/// or the region's distance when the text is null. Return checks the input and applies it,
		/// losing focus checks it the same way, and Escape closes the box without applying
		/// anything.
		/// </summary>
		private void CreateTextBox(DistanceObstructionRegion newRegion, string text)
		{
		    if (newRegion == null)
		        return;

		    if (selectedRegionDistanceTextBox != null)
		    {
		        selectedRegionDistanceTextBox.Dispose();
		        selectedRegionDistanceTextBox = null;
		    }

		    Cursor = Cursors.Default;

            selectedRegionDistanceTextBox = new TextBox
            {
                Parent = this,
                Text = text ?? newRegion.Distance.ToString(System.Globalization.CultureInfo.CurrentCulture)
            };
            selectedRegionDistanceTextBox.SelectAll();
            selectedRegionDistanceTextBox.Width = 75;
            // Captured by both handlers. After an invalid entry it is false, so losing focus does
            // nothing until a valid Return sets it true again.
            bool disposeTextBox = true;
            bool escaped = false;
		    selectedRegionDistanceTextBox.KeyDown += (sender, args) =>
		    {
		        if (args.KeyCode == Keys.Escape)
		        {
		            escaped = true;
                    // An empty text means the box was opened for a region just created on mouse
                    // up. Escaping then deletes that region, which is still the selected one.
                    if (string.IsNullOrEmpty(text))
                        HandleKeyDelete();
		            selectedRegionDistanceTextBox.Parent = null;
		        }
		        else if (args.KeyCode == Keys.Return)
		        {
		            if (selectedRegionDistanceTextBox != null)
		            {
		                float distance;
		                // float.TryParse with no culture uses the current culture, which matches
		                // how the distance is formatted into the box. Zero and negative values are
		                // rejected.
		                if (!float.TryParse(selectedRegionDistanceTextBox.Text, out distance) || distance <= 0)
		                {
		                    disposeTextBox = false;
		                    MessageBox.Show(TextMessages.Distance_is_invalid, TextMessages.InvalidDistance,
		                                    MessageBoxButtons.OK, MessageBoxIcon.Error,
		                                    MessageBoxDefaultButton.Button1);
		                    selectedRegionDistanceTextBox.SelectAll();
		                    selectedRegionDistanceTextBox.Focus();
		                }
		                else
		                {
		                    disposeTextBox = true;
		                    // The region and every one of its points get the new value as both
		                    // Distance and OriginalDistance.
		                    newRegion.Distance = distance;
		                    foreach (var dataPoint in newRegion.ShadeDataPoints)
		                    {
		                        dataPoint.Distance = distance;
		                        dataPoint.OriginalDistance = distance;
		                    }
		                    selectedRegionDistanceTextBox.Parent = null;
		                }
		            }
		        }
		    };
		    // Checks the text the same way as Return, but only when the box is not waiting on an
		    // invalid entry and was not escaped. Both handlers read the field, so they act on
		    // whichever box is current when the event fires.
		    selectedRegionDistanceTextBox.LostFocus += (sender, args) =>
		    {
		        if (selectedRegionDistanceTextBox != null)
		        {
                    if (disposeTextBox && !escaped)
                    {
                        float distance;
                        if (!float.TryParse(selectedRegionDistanceTextBox.Text, out distance) || distance <= 0)
                        {
                            disposeTextBox = false;
                            MessageBox.Show(TextMessages.Distance_is_invalid, TextMessages.InvalidDistance,
                                            MessageBoxButtons.OK, MessageBoxIcon.Error,
                                            MessageBoxDefaultButton.Button1);
                            selectedRegionDistanceTextBox.SelectAll();
                            selectedRegionDistanceTextBox.Focus();
                        }
                        else
                        {
                            // Values are only written when the distance changed. Only this path
                            // disposes the box and clears the field.
                            if (newRegion.Distance != distance && distance > 0)
                            {
                                newRegion.Distance = distance;
                                foreach (var dataPoint in newRegion.ShadeDataPoints)
                                {
                                    dataPoint.Distance = distance;
                                    dataPoint.OriginalDistance = distance;
                                }
                            }
                            selectedRegionDistanceTextBox.Parent = null;
                            selectedRegionDistanceTextBox.Dispose();
                            selectedRegionDistanceTextBox = null;
                        }
                    }
		        }
		    };
            selectedRegionDistanceTextBox.Focus();
			Invalidate();
		}

		/// <summary>
		/// Returns early while a click handler or another move is running. The preview is cleared
		/// every time. While dragging it is rebuilt from the Start point up to the mouse position
		/// on the curve. When not dragging, only the cursor is chosen: hand over a region with a
		/// positive distance, pencil near unassigned curve points, otherwise No.
		/// </summary>
		protected override void HandleMouseMove(PointF unscaledMouseLocation, MouseEventArgs e)
        {
            if (mouseClickEventActive)
				return;

            if (mouseMoveEventActive)
                return;
            mouseMoveEventActive = true;
            _unscaledMousePoint = unscaledMouseLocation;

			try
			{
				ClearPotentialRegionsPoints();
				
				if (MouseDownOnMe && initialMouseOffset != null)
				{
					ShadeDataPoint newOffsetPoint;
					// Holding Ctrl turns off vertex snapping. An empty or NaN location means the
					// mouse is off the curve, and the move then leaves the preview empty.
					PointF mouseMovePoint = DetermineOnLineLocation(unscaledMouseLocation, !keyboard.CtrlKeyDown, LineSegmentSnapDistance, out newOffsetPoint);

                    if (mouseMovePoint != PointF.Empty && !float.IsNaN(mouseMovePoint.X) && !float.IsNaN(mouseMovePoint.Y))
                    {
                        var mouseMoveOffset = new ShadeDataPoint(newOffsetPoint ?? CreateOffsetFactorWRTLevel(ImageType, mouseMovePoint))
                        {
                            MarkerType = MarkerType.End
                        };

                        moveSuggestedCursor = pencilCursor;
                        var localInitialMouseOffset = initialMouseOffset;
                        var localMouseMoveOffset = mouseMoveOffset;
                        var localInitialMouseIndex = initialMouseIndex;
                        // Where the End point falls on the curve. If it cannot be placed, the
                        // preview stays empty.
                        var localFinalMouseIndex = GetIndexForOffset(mouseMoveOffset);
                        if (localFinalMouseIndex == -1)
                        {
                            ClearPotentialRegionsPoints();
                            return;
                        }

                        // For a backward drag the two ends and their indices are swapped, so the
                        // walk below always moves forward through the curve.
                        reverseDrawing = IsReverseOrder(initialMouseOffset, mouseMoveOffset);
                        if (reverseDrawing)
                        {
                            var tempOffset = localInitialMouseOffset;
                            localInitialMouseOffset = localMouseMoveOffset;
                            localMouseMoveOffset = tempOffset;
                            int tempIndex = localInitialMouseIndex;
                            localInitialMouseIndex = localFinalMouseIndex;
                            localFinalMouseIndex = tempIndex;
                        }

                        // Markers are set after the swap, so the point passed in as
                        // initialMouseOffset becomes End during backward drags and returns to
                        // Start on the next forward move.
                        if (localInitialMouseOffset.MarkerType != MarkerType.Start)
                            localInitialMouseOffset.MarkerType = MarkerType.Start;
                        if (localMouseMoveOffset.MarkerType != MarkerType.End)
                            localMouseMoveOffset.MarkerType = MarkerType.End;

                        potentialRegionPoints.Add(localInitialMouseOffset);

                        // Curve points with a negative distance join the preview. The first point
                        // that already has a distance stops the walk. It is allowed only when it
                        // is a Start or End marker at the mouse End position, so a new region may
                        // touch a neighbour but not cross it; any other case sets the No cursor.
                        for (int i = localInitialMouseIndex; i < localFinalMouseIndex; i++)
                        {
                            var point = shadeDistanceInfo.ShadeDataPoints[i];
                            if (point.Distance < 0)
                            {
                                if (!potentialRegionPoints.Contains(point))
                                    potentialRegionPoints.Add(point);
                            }
                            else
                            {
                                if (point.MarkerType == MarkerType.Start || point.MarkerType == MarkerType.End)
                                {
                                    if (point.SameLocation(localMouseMoveOffset))
                                        break;
                                }
                                moveSuggestedCursor = Cursors.No;
                                break;
                            }
                        }

                        if (moveSuggestedCursor != Cursors.No)
                        {
                            if (!potentialRegionPoints.Contains(localMouseMoveOffset))
                                potentialRegionPoints.Add(localMouseMoveOffset);
                        }
                        else
                        {
                            // A blocked drag shows no preview, and mouse up then finds no points.
                            potentialRegionPoints.Clear();
                        }
                    }
				}
				else
				{
					moveSuggestedCursor = Cursors.No;
					foreach (var region in shadeDistanceInfo.DistanceObstructionRegions)
					{
						if (region.Distance > 0 && region.ContainsPoint(e.Location))
						{
							moveSuggestedCursor = Cursors.Hand;
							break;
						}
					}
					// The pencil check runs after the hand check and can replace it when an
					// unassigned curve point is nearby.
					if (moveSuggestedCursor != pencilCursor)
					{
						int index = DetermineInsertIndex(unscaledMouseLocation);
						if (index != -1)
						{
							var hoverPoint = shadeDistanceInfo.ShadeDataPoints[index];
						    var shadeDataPoints = shadeDistanceInfo.ShadeDataPoints;
						    // Every curve point at the hover location is checked, so a shared
						    // vertex counts as unassigned if any of its copies is.
						    var hoverIndecies = hoverPoint.GetAllPointsHere(shadeDataPoints);
							foreach (var hoverIndex in hoverIndecies)
							{
							    var dataPoint = shadeDataPoints[hoverIndex];
                                if (dataPoint.Distance < 0)
								{
									moveSuggestedCursor = pencilCursor;
									break;
								}
							}
						}
					}
				}
				Invalidate();
			}
			finally
			{
				mouseMoveEventActive = false;
			}
		}

		/// <summary>
		/// Uses the offset's position in the curve if it is a curve point itself; otherwise uses
		/// the index of the nearest segment's end point.
		/// </summary>
		private int GetIndexForOffset(ShadeDataPoint offset)
		{
			int index = shadeDistanceInfo.ShadeDataPoints.IndexOf(offset);
			if (index != -1)
				return index;
			return DetermineInsertIndex(GetDataPointUnscaled(offset));
		}


        /// <summary>
        /// True when finalOffset comes before initialOffset along the curve. Different segment
        /// indices decide it directly. On the same segment, the point farther from an anchor before
        /// the segment comes later. For example, with the anchor at (0,0), a start at (10,0) and an
        /// end at (4,0), the drag is reversed. Identical points or coordinates and unplaceable
        /// points give false.
        /// </summary>
        private bool IsReverseOrder(ShadeDataPoint initialOffset, ShadeDataPoint finalOffset)
        {
            if (ReferenceEquals(initialOffset, finalOffset) || initialOffset.Coordinates.Equals(finalOffset.Coordinates))
                return false;

            // PointF.Empty marks a location that has not been computed yet. A point that really
            // lies at the origin is simply computed again below.
            PointF unscaledInitialLocation = PointF.Empty;
            PointF unscaledFinalLocation = PointF.Empty;

            int initialIndex = shadeDistanceInfo.ShadeDataPoints.IndexOf(initialOffset);
            if (initialIndex == -1)
            {
                unscaledInitialLocation = GetDataPointUnscaled(initialOffset);
                initialIndex = DetermineInsertIndex(unscaledInitialLocation);
            }
            int finalIndex = shadeDistanceInfo.ShadeDataPoints.IndexOf(finalOffset);
            if (finalIndex == -1)
            {
                unscaledFinalLocation = GetDataPointUnscaled(finalOffset);
                finalIndex = DetermineInsertIndex(unscaledFinalLocation);
            }

            if (initialIndex == -1)
                return false;

            if (finalIndex == -1)
                return false;

            if (initialIndex > finalIndex)
                return true;
            
            if (initialIndex == finalIndex)
            {
                if (unscaledInitialLocation == PointF.Empty)
                    unscaledInitialLocation = GetDataPointUnscaled(initialOffset);
                if (unscaledFinalLocation == PointF.Empty)
                    unscaledFinalLocation = GetDataPointUnscaled(finalOffset);
                
                // find a point near the initial and final
                // we don't trust the location will stay the same for initialPoint and finalPoint when we calculate distances
                int insertIndex = initialIndex;
                // use the insert point as the point far away first
                int farAwayIndex = insertIndex - 1;
                PointF insertPointUnscaled = GetDataPointUnscaled(insertIndex);
                PointF farAwayPointUnscaled = GetDataPointUnscaled(farAwayIndex);
                // Steps the anchor back past points within 0.001 of the segment end, so a repeated
                // vertex does not serve as the anchor. At index 0 it stops with the last point it
                // tried.
                while (true)
                {
                    double distanceBetweenFarAwayPointAndInsertPoint = GeneralHelpers.DistanceBetweenPoints(insertPointUnscaled, farAwayPointUnscaled);
                    if (distanceBetweenFarAwayPointAndInsertPoint > 0.001)
                        break;
                    if (--farAwayIndex < 0)
                        break;
                    farAwayPointUnscaled = GetDataPointUnscaled(farAwayIndex);
                }
                double distanceBetweenInitialToFarAway = GeneralHelpers.DistanceBetweenPoints(farAwayPointUnscaled, unscaledInitialLocation);
                double distanceBetweenFinalToFarAway = GeneralHelpers.DistanceBetweenPoints(farAwayPointUnscaled, unscaledFinalLocation);
                bool reverseDrawing = distanceBetweenInitialToFarAway > distanceBetweenFinalToFarAway;
                return reverseDrawing;
            }
            return false;
        }

		/// <summary>
		/// Returns the index of the end point of the segment nearest to the given point, that is,
		/// where a new point would be inserted. It returns −1 with fewer than two curve points or
		/// when the nearest segment is not closer than MaxNormalDistance. For example, with points
		/// A, B, C and the mouse 5 pixels from B–C, the result is 2. Zero-length segments are
		/// skipped, and ties within 0.0001 go to the later segment.
		/// </summary>
		public int DetermineInsertIndex(PointF unscaledPointOfInterest)
		{
			if (shadeDistanceInfo.ShadeDataPoints.Count < 2)
				return -1;

			int insertIndex = -1;
			var smallestNormalDistance = double.MaxValue;

			for (int i = 0; i < shadeDistanceInfo.ShadeDataPoints.Count - 1; i++)
			{
				var unscaledPoint0 = shadeDistanceInfo.ShadeDataPoints[i];
				var unscaledPoint1 = shadeDistanceInfo.ShadeDataPoints[i + 1];

                PointF point0UnscaledPointF = unscaledPoint0.GetCachedUnscaledPointF(this);
                PointF point1UnscaledPointF = unscaledPoint1.GetCachedUnscaledPointF(this);

			    if (point0UnscaledPointF == point1UnscaledPointF)
			        continue; // overlapping line segments
				var normalDistance = GeneralHelpers.NormalDistanceToLineSegmentOrEndPoint(unscaledPointOfInterest,
											point0UnscaledPointF,
											point1UnscaledPointF);

				// prefer further distances
				if (normalDistance < smallestNormalDistance ||
					GeneralHelpers.WithinTolerance(normalDistance, smallestNormalDistance, 0.0001))
				{
					insertIndex = i + 1;
					smallestNormalDistance = normalDistance;
				}
			}
            
            if (smallestNormalDistance < MaxNormalDistance)
                return insertIndex;

			return -1;
		}
        
        /// <summary>
        /// Is 20 unless the clipping height divided by 58 exceeds 10. For example, a height of 2900
        /// gives 50, 580 gives exactly 10 and so 20, and 870 gives 15, which is below the default.
        /// </summary>
        private double MaxNormalDistance 
        { 
            get
            {
                double maxNormalDistance = 20; // 20 pixels

                double minimumAllowablePointByRectangleHeight = ClippingRectangle.Height / 58.0f;
                if (minimumAllowablePointByRectangleHeight > 10)
                    maxNormalDistance = minimumAllowablePointByRectangleHeight;
                
                return maxNormalDistance;
            }
        }

		/// <summary>
		/// Maps a point onto the nearest segment. With snapping on, it returns a segment endpoint
		/// closer than snapThreshold and outputs that curve point itself (ties go to the start
		/// point). Otherwise it returns the perpendicular foot, clamped to an endpoint when the
		/// angle there is obtuse. Empty means no nearby segment or a degenerate triangle.
		/// </summary>
		private PointF DetermineOnLineLocation(PointF unscaledPointOfInterest, 
			bool shouldSnap, int snapThreshold, out ShadeDataPoint snappedPoint)
		{
			snappedPoint = null;
			int insertIndex = DetermineInsertIndex(unscaledPointOfInterest);
			if (insertIndex == -1)
				return PointF.Empty;

			var unscaledPoint0 = GetDataPointUnscaled(insertIndex - 1);
			var unscaledPoint1 = GetDataPointUnscaled(insertIndex);

			if (shouldSnap)
			{
				var distance0 = GeneralHelpers.DistanceBetweenPoints(unscaledPoint0, unscaledPointOfInterest);
				var distance1 = GeneralHelpers.DistanceBetweenPoints(unscaledPoint1, unscaledPointOfInterest);
				if (distance0 <= distance1 && distance0 < snapThreshold)
				{
					snappedPoint = shadeDistanceInfo.ShadeDataPoints[insertIndex - 1];
					return unscaledPoint0;
				}

				if (distance1 < distance0 && distance1 < snapThreshold)
				{
					snappedPoint = shadeDistanceInfo.ShadeDataPoints[insertIndex];
					return unscaledPoint1;
				}
			}

			if (unscaledPoint0 == unscaledPoint1)
				return unscaledPoint0; // overlapping line segments

			var anglesOfTriangle = GeneralHelpers.DetermineAnglesOfTriangle(unscaledPoint0, unscaledPoint1, unscaledPointOfInterest);
			var angle0 = anglesOfTriangle.angleAB_CA;
			if (double.IsNaN(angle0))
				return PointF.Empty;

			var angle1 = anglesOfTriangle.angleAB_BC;
			if (double.IsNaN(angle1))
				return PointF.Empty;


			if (angle0 > Math.PI / 2)
				return unscaledPoint0; 

			if (angle1 > Math.PI / 2)
				return unscaledPoint1; 

			// r = length of AC
			// distance to _unscaledMousePoint from pnt0
			var r = GeneralHelpers.DistanceBetweenPoints(unscaledPoint0, unscaledPointOfInterest);

			// since we know what angle0 is, we can use trig to find the shortest distance from mouse xy to line
			var s = Math.Abs(r * Math.Cos(angle0));

			// use the distance we found and devide by the total length of the line to get the percentage of the distance the line is along the entire length
			var t = s / GeneralHelpers.DistanceBetweenPoints(unscaledPoint0, unscaledPoint1);

			// apply the percentage and length of the line to get the point along the line to draw
			return GeneralHelpers.GetPointAlongLine(unscaledPoint0, unscaledPoint1, (float)t);

		}

        /// <summary>
        /// Square hit box, one marker size on each side, centred on the point.
        /// </summary>
        public RectangleF GetHitRectangle(PointF referencePoint, RectangleF bounds)
        {
            var adjustedDataPointSize = GetDataPointSize(bounds);
            return GeneralHelpers.CenterAroundPoint(referencePoint, adjustedDataPointSize, adjustedDataPointSize);
        }

		protected override RectangleF GetHitRectangle(PointF referencePoint)
		{
			// The protected overload measures against the clipping rectangle rather than the
			// current paint bounds.
			return GetHitRectangle(referencePoint, ClippingRectangle);
		}
        
		/// <summary>
		/// Moves the selection to the next or previous region, skipping regions with a negative
		/// distance and wrapping around the ends. Wrapping a second time means no region qualifies,
		/// and the selection is kept. For example, with three regions and index 2 selected, forward
		/// wraps to 0. With nothing selected, forward starts at 0 and backward at the last region.
		/// </summary>
		protected override void HandleTab(bool forwards)
		{
			if (shadeDistanceInfo.DistanceObstructionRegions.Count == 0)
				return;
            
			int value = -1;
			var alreadyLooped = false;
			if (selectedRegion != null)
				value = shadeDistanceInfo.DistanceObstructionRegions.IndexOf(selectedRegion);

			do
			{
				value += forwards ? 1 : -1;

				if (value >= shadeDistanceInfo.DistanceObstructionRegions.Count)
				{
					value = 0;
					if (alreadyLooped)
					{
						value = -1;
						break;
					}
					alreadyLooped = true;
				}
				else if (value < 0)
				{
					value = shadeDistanceInfo.DistanceObstructionRegions.Count - 1;
					if (alreadyLooped)
					{
						value = -1;
						break;
					}
					alreadyLooped = true;
				}
			} while (shadeDistanceInfo.DistanceObstructionRegions[value].Distance < 0);

			if (value >= 0)
				selectedRegion = shadeDistanceInfo.DistanceObstructionRegions[value];
			
			Invalidate();
		}

		/// <summary>
		/// Cancels any drag in progress and clears the preview and the selection.
		/// </summary>
		protected override void HandleKeyEscape()
		{
			initialMouseOffset = null;
			initialMouseIndex = -1;
			ClearPotentialRegionsPoints();
            Cursor = Cursors.Default;
			selectedRegion = null;
			Invalidate();
		}

		protected override void HandleKeyDelete()
		{
			if (selectedRegion != null)
			{
				var region = selectedRegion;
				// The selection is cleared before deleting, so nothing refers to the removed
				// region while the manager updates.
				selectedRegion = null;
				shadeDistanceManager.DeleteRegion(region);
				shadeDistanceManager.NotifyOfRegionUpdate();
				Invalidate();
			}
		}

		#endregion

		#region IObstructionRegionHost Members

		int IObstructionRegionHost.IndexOf(DistanceObstructionRegion region)
		{
			return shadeDistanceInfo.DistanceObstructionRegions.IndexOf(region);
		}

		PointF IObstructionRegionHost.GetLevelPointScaled(RectangleF bounds)
		{
			return GetLevelPoint(bounds);
		}

		double IObstructionRegionHost.GetControlReferenceDistance(RectangleF bounds)
		{
			return GetReferenceDistance(bounds);
		}

		/// <summary>
		/// Returns the manager's obstruction points mapped into the given bounds.
		/// </summary>
		PointF[] IObstructionRegionHost.obstructionRegion(RectangleF bounds)
		{
			var dataPoints = shadeDistanceManager.GetObstructionPoints();
			return GetPointsDefiningRegion(bounds, dataPoints);
		}

		#endregion

		#region IDeciduousAreasHost Members

		bool IDeciduousAreasHost.IsSelected(OffsetFactor dataPoint)
		{
			// Deciduous-area points are never shown as selected in this control.
			return false;
		}

		PointF[] IDeciduousAreasHost.GetPointsDefiningObstructionRegion(RectangleF bounds)
		{
			// Deciduous areas are outlined from the whole curve, not from individual regions.
			return GetPointsDefiningRegion(bounds, shadeDistanceInfo.ShadeDataPoints);
		}

        public bool DisplayDeciduousAreas
        {
            get { return _deciduousAreas.DisplayAreas; }
            set { _deciduousAreas.DisplayAreas = value; }
        }
		#endregion

        public void SetMaxShade()
        {
            // The manager does the work; this control only repaints afterwards.
            shadeDistanceManager.SetMaxShade();
            Invalidate();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }
                // The control created shadeDistanceInfo in its field initializer, so it disposes
                // it here along with the pencil cursor.
                shadeDistanceInfo.Dispose();
                pencilCursor.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only creates the container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }

    }
}
