/*
 * Displays an image and lets the user build, over it, an ordered list of shade data points that
 * form an obstruction curve, plus separate closed deciduous polygons. Mouse input is routed by
 * state: reference-point moves go to the base class, and pressing on an existing point starts a
 * drag that mouse move updates and mouse up commits. Otherwise mouse up appends, inserts or
 * deletes curve points, or, while the deciduous areas have input focus, adds, removes or closes
 * polygon vertices. Keyboard handlers nudge, delete or cycle the selection and discard an
 * unfinished polygon. Painting clears to white and optionally clips to an ellipse, then lets the
 * base draw before drawing the point circles, the curve, its filled region and finally the
 * deciduous areas. GetReferenceImageData repeats that drawing on a hidden second instance to
 * produce a composite image.
 */
namespace BrinoTra.Controls
{
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Drawing;
   using System.Drawing.Drawing2D;
   using System.Globalization;
   using System.Linq;
   using System.Threading;
   using System.Windows.Forms;

   using Microsoft.VisualBasic.Devices;

   using BrinoTra.Controls.Resources;
   using BrinoTra.Plugin.Types;
   using BrinoTra.Types;
   using BrinoTra.Types.ImageProcessing;
   using BrinoTra.Types.Serialization;

   /// <summary>
   /// PictureBox with a new line drawing.
   /// </summary>
   public class DiagramTracer : BaseTracerControl, IDeciduousAreasHost
   {
      private const int DefaultTraceWidth = 2;
      private const int DefaultDataPointLength = 7;
      private const int DefaultDataPointWidth = 2;
      /// <summary>
      /// Alpha values on the 0 to 255 scale: 180 for the trace and data point colors, and 130 for
      /// the region fill, the angle label backing and the selection ring.
      /// </summary>
      private const int DefaultOpacity = 180;
      private const int DefaultRegionOpacity = 130;
      /// <summary>
      /// A tension of 0 makes DrawCurve and AddCurve join the points with straight segments instead
      /// of splines, so the drawn outline and the hit-test regions follow the same polygon.
      /// </summary>
      private const float LineTension = 0.0f;
      #region Fields

      /// <summary>
      /// When this is Insert, a left click inserts the point into the nearest segment instead of
      /// appending it; holding Ctrl has the same effect.
      /// </summary>
      private DataPointMode dataPointMode;
      private Pen tracePen;
      private Pen dataPointPen;
      private bool drawCurve = true;
      private bool drawRegion = true;
      /// <summary>
      /// Queried live for the Ctrl key state during mouse and key handling, because those handlers
      /// do not receive modifier flags for this purpose.
      /// </summary>
      private Keyboard keyboard = new Keyboard();

      private Color traceColor = Color.FromArgb(DefaultOpacity, Color.Yellow);
      private Color dataPointColor = Color.FromArgb(DefaultOpacity, Color.Red);
      /// <summary>
      /// Semi-transparent white fill for the area enclosed by the obstruction curve when DrawRegion
      /// is on.
      /// </summary>
      private Brush regionBrush = new SolidBrush(Color.FromArgb(DefaultRegionOpacity, Color.White));
      private Brush angleBrush = new SolidBrush(Color.FromArgb(DefaultRegionOpacity, Color.Black));
      /// <summary>
      /// Four-pixel ring drawn around the selected data point, outside its normal circle.
      /// </summary>
      private Pen selectedPen = new Pen(Color.FromArgb(DefaultRegionOpacity, Color.White), 4.0f);

      /// <summary>
      /// Index of the point being dragged, or -1 when no drag is in progress; GetCurrentDataPoint
      /// resolves it against the deciduous input list while that has focus, otherwise against the
      /// obstruction list.
      /// </summary>
      private int movingPointIndex = -1;
      private int traceWidth = DefaultTraceWidth;
      private int dataPointLength = DefaultDataPointLength;

      private PointActionDelegate pointAdded;
      
      private PointActionDelegate pointRemoved;
      
      private MouseOverPointDelegate mouseOverPoint;

      /// <summary>
      /// Cursor in effect before Ctrl switched it to the up arrow; restored and cleared when Ctrl
      /// is released.
      /// </summary>
      private Cursor savedControlCursor;
      /// <summary>
      /// Refreshed on every mouse move so HandleKeyControl, which gets no mouse position, can test
      /// whether the pointer is inside the image.
      /// </summary>
      private PointF lastUnscaledMouseLocation;
      #endregion

      /// <summary>
      /// Occurs when user shade a point on the image shade curve.
      /// </summary>
      public event PointActionDelegate PointAdded
      {
         // Lock-free subscribe: combine the handler into a snapshot, and CompareExchange installs
         // it only if the field still holds that snapshot; if another thread changed it meanwhile,
         // the returned value differs and the loop retries with the newer list, so no subscription
         // is lost.
         add
         {
            PointActionDelegate fieldOrig;
            PointActionDelegate fieldSwap = this.pointAdded;
            do
            {
               fieldOrig = fieldSwap;
               PointActionDelegate fieldNew = (PointActionDelegate)Delegate.Combine(fieldOrig, value);
               fieldSwap = Interlocked.CompareExchange(ref this.pointAdded, fieldNew, fieldOrig);
            } while (fieldSwap != fieldOrig);
         }

         // Same compare-and-swap loop with Delegate.Remove; removing a handler that is not
         // subscribed leaves the list as it was, and the loop exits on its first pass.
         remove
         {
            PointActionDelegate fieldOrig;
            PointActionDelegate fieldSwap = this.pointAdded;
            do
            {
               fieldOrig = fieldSwap;
               PointActionDelegate fieldNew = (PointActionDelegate)Delegate.Remove(fieldOrig, value);
               fieldSwap = Interlocked.CompareExchange(ref this.pointAdded, fieldNew, fieldOrig);
            } while (fieldSwap != fieldOrig);
         }
      }
      /// <summary>
      /// Occurs when user removes a point from the image shade curve.
      /// </summary>
      public event PointActionDelegate PointRemoved
      {
         // Same compare-and-swap subscribe loop as PointAdded, applied to the pointRemoved field.
         add
         {
            PointActionDelegate fieldOrig;
            PointActionDelegate fieldSwap = this.pointRemoved;
            do
            {
               fieldOrig = fieldSwap;
               PointActionDelegate fieldNew = (PointActionDelegate)Delegate.Combine(fieldOrig, value);
               fieldSwap = Interlocked.CompareExchange(ref this.pointRemoved, fieldNew, fieldOrig);
            } while (fieldSwap != fieldOrig);
         }
         // Same compare-and-swap unsubscribe loop as PointAdded, applied to the pointRemoved
         // field.
         remove
         {
            PointActionDelegate fieldOrig;
            PointActionDelegate fieldSwap = this.pointRemoved;
            do
            {
               fieldOrig = fieldSwap;
               PointActionDelegate fieldNew = (PointActionDelegate)Delegate.Remove(fieldOrig, value);
               fieldSwap = Interlocked.CompareExchange(ref this.pointRemoved, fieldNew, fieldOrig);
            } while (fieldSwap != fieldOrig);
         }
      }

      /// <summary>
      /// Occurs when user mouses over an existing data point.
      /// </summary>
      public event MouseOverPointDelegate MouseOverPoint
      {
         // Same compare-and-swap subscribe loop, applied to the mouseOverPoint field.
         add
         {
            MouseOverPointDelegate fieldOrig;
            MouseOverPointDelegate fieldSwap = this.mouseOverPoint;
            do
            {
               fieldOrig = fieldSwap;
               MouseOverPointDelegate fieldNew = (MouseOverPointDelegate)Delegate.Combine(fieldOrig, value);
               fieldSwap = Interlocked.CompareExchange(ref this.mouseOverPoint, fieldNew, fieldOrig);
            } while (fieldSwap != fieldOrig);
         }
         // Same compare-and-swap unsubscribe loop, applied to the mouseOverPoint field.
         remove
         {
            MouseOverPointDelegate fieldOrig;
            MouseOverPointDelegate fieldSwap = this.mouseOverPoint;
            do
            {
               fieldOrig = fieldSwap;
               MouseOverPointDelegate fieldNew = (MouseOverPointDelegate)Delegate.Remove(fieldOrig, value);
               fieldSwap = Interlocked.CompareExchange(ref this.mouseOverPoint, fieldNew, fieldOrig);
            } while (fieldSwap != fieldOrig);
         }
      }


      /// <summary>
      /// Initializes a new instance of the <see cref="DiagramTracer" /> class.
      /// </summary>
      public DiagramTracer()
      {
         // The helper gets this control as its IDeciduousAreasHost, so its painting calls back
         // into the explicit interface methods at the end of the class for scaling, hit rectangles
         // and selection tests.
         this._deciduousAreas = new DeciduousAreas(this);
      }

      #region Properties
      /// <summary>
      /// Index into the obstruction list, or -1 for no selection; the setter repaints so the
      /// selection ring follows the change.
      /// </summary>
      private int SelectedDataPointIndex
      {
         get
         {
            return _selectedIndex;
         }
         set
         {
            _selectedIndex = value;
            Invalidate();
         }
      }

      /// <summary>
      /// Gets the data point offset for the shade point currently selected in the view.
      /// </summary>
      /// <value>The selected data point.</value>
      public ShadeDataPoint SelectedDataPoint
      {
         get
         {
            var sdp = (ShadeDataPoint)null;

            // The index can outrun the list, for example after ShadeDataPoints assigns a shorter
            // list, and then null is returned instead of throwing.
            if (this._selectedIndex != -1 && this._obstructionArea.Count > _selectedIndex)
            {
               sdp = this._obstructionArea[_selectedIndex];
            }

            return sdp;
         }
      }

      /// <summary>
      /// Testing method to see if data point is currently selected in OSD
      /// </summary>
      /// <param name="dataPoint"></param>
      /// <returns></returns>
      public bool IsSelected(OffsetFactor dataPoint)
      {
         var selected = SelectedDataPoint;
         // Matches by comparing GetHashCode of the selected point and the argument, not by index;
         // with no selection, or with an index past the end of the list, the result is false.
         return _selectedIndex != -1 && selected != null && selected.GetHashCode() == dataPoint.GetHashCode();
      }

      /// <summary>
      /// Gets or sets a value indicating whether curve should be
      /// drawn connecting each data point.
      /// </summary>
      /// <value>If curve is drawn, <c>true</c>, otherwise <c>false</c>.</value>
      public bool DrawCurve
      {
         get
         {
            return this.drawCurve;
         }
         set
         {
            this.drawCurve = value;
            Invalidate();
         }
      }

      private float GetDataPointSize(RectangleF bounds)
      {
         // Data point size scales with the reference distance relative to the painted height.
         float refDistance = (float)GetReferenceDistance(bounds);
         // Worked example: FontScale 1, reference distance 500 and bounds height 1000 give 1 × 8 ×
         // 500 / 1000 = 4 pixels; a larger display scale factor enlarges the circles
         // proportionally.
         var pointSize = WinFormScaleFont.FontScale * 8.0f * refDistance / bounds.Height;

         return pointSize;
      }

      /// <summary>
      /// Gets or sets a value indicating whether region should be
      /// drawn to delineate the obstruction.
      /// </summary>
      /// <value>If region is drawn, <c>true</c>, otherwise <c>false</c>.</value>
      public bool DrawRegion
      {
         get
         {
            return drawRegion;
         }
         set
         {
            drawRegion = value;
            Invalidate();
         }
      }
      #endregion

      /// <summary>
      /// Gets the reference image data.
      /// </summary>
      /// <param name="templateReference">The template reference.</param>
      /// <param name="scheme">The scheme.</param>
      /// <param name="hemisphere">Hemisphere</param>
      /// <param name="lineColor">Color of the line.</param>
      /// <returns></returns>
      public ReferenceImageData GetReferenceImageData(
         BaseTemplateReference templateReference,
         AngleEstimationScheme scheme,
         Hemisphere hemisphere,
         Color lineColor)
      {
         // A hidden second instance receives the overlays so that they are drawn onto its own
         // image; the using block disposes it after the result is built.
         using (var diagramTracer = new DiagramTracer())
         {
            diagramTracer.TraceColor = lineColor;
            diagramTracer.Visible = false;
            diagramTracer.Parent = this.Parent;
            diagramTracer.ReferencePointOptions = ReferencePointOptions.Invisible;
            diagramTracer.SkipImageResize = true;

            // Loads the template's image into the hidden tracer at a scale argument of 1.0.
            diagramTracer.SetImage(templateReference.ImageInfo.GetImage(), 1.0f, true);

            diagramTracer.SetReferenceDistance(templateReference.ReferenceDistance);
            diagramTracer.LevelOffset = templateReference.LevelOffset;

            // Level point in image coordinates, derived from the template's level offset relative
            // to the origin and the image height.
            var levelPoint = diagramTracer.LevelOffset.FisheyePoint(GeneralHelpers.OriginF, diagramTracer.Image.Height);

            // Places the compass directly below the level point at half the reference distance;
            // for a level point at (400, 300) and a distance of 600, it lands at (400, 600).
            var compassLocation = new PointF(
               levelPoint.X,
               levelPoint.Y + (templateReference.ReferenceDistance / 2.0f));
            diagramTracer.CompassOffset = diagramTracer.CreateOffsetFactor(compassLocation);

            diagramTracer.DrawCurve = true;
            diagramTracer.DrawRegion = true;
            // Assigns the result of Clone rather than this control's instance, so the brush-mask
            // flag set two lines below goes onto the hidden tracer's object.
            diagramTracer.DeciduousAreas = (ShadeAreaInfo)this.DeciduousAreas.Clone();
            diagramTracer.DisplayDeciduousAreas = true;
            diagramTracer.ApplyCircularMask = false;
            diagramTracer._deciduousAreas.ApplyDeciduousBrushMask = true;
            // The setter stores the list reference, so both tracers read the same obstruction
            // points.
            diagramTracer.ShadeDataPoints = this.ShadeDataPoints;

            // Only angle-estimator templates get azimuth labels; other templates produce the
            // composite without them.
            var angle = templateReference as AngleEstimatorTemplateReference;
            if (angle != null)
            {
               // The labels are drawn with Graphics.FromImage into the hidden tracer's Image
               // bitmap, so they become part of that image's pixels before the composite is taken.
               diagramTracer.DrawAzimuthAngles(
                  angle,
                  diagramTracer.GetLevelPoint(),
                  diagramTracer.GetReferenceDistance(),
                  scheme,
                  hemisphere);
            }

            diagramTracer.ImageType = this.ImageType;
            diagramTracer._sunpathType = SunpathType.Template;

            // The region points are computed from this control's obstruction list, clipped by the
            // hidden tracer's ClippingRectangle.
            return new ReferenceImageData(
               diagramTracer.GetLevelPoint(), 
               diagramTracer.GetReferenceDistance(), 
               diagramTracer.GetScaledCompositeImage(ImageHelpers.ImageMaxRectangle),
               diagramTracer.GetPointsDefiningRegion(diagramTracer.ClippingRectangle, this._obstructionArea),
               diagramTracer.ImageType);
         }
      }

      /// <summary>
      /// Writes 25 labels, for angles −120 to 120 in steps of 10, directly into this.Image; each is
      /// centred on a dark ellipse placed on the ray from the level point toward the template's
      /// point for that angle, 15 pixels short of it.
      /// </summary>
      private void DrawAzimuthAngles(
         AngleEstimatorTemplateReference angleTemplateReference, 
         PointF userImageLevelPoint, 
         double userImageReferenceDistance, 
         AngleEstimationScheme scheme, 
         Hemisphere hemisphere)
      {
         using (var font = new Font("Arial", 20.0f, FontStyle.Bold))
         {
            using (var graphics = Graphics.FromImage(this.Image))
            {
               for (var angle = -120; angle <= 120; angle += 10)
               {
                  // The 180-degree shift applies to Northern with Reverse, or to any other
                  // hemisphere without Reverse; otherwise the raw angle is shown. For angle −30, a
                  // shifted label reads 150 and an unshifted one reads −30.
                  var title = hemisphere == Hemisphere.Northern
                      ? (scheme == AngleEstimationScheme.Reverse
                             ? ((double)(angle + 180)).ToString(CultureInfo.CurrentCulture)
                             : angle.ToString(CultureInfo.CurrentCulture))
                      : (scheme != AngleEstimationScheme.Reverse
                             ? ((double)(angle + 180)).ToString(CultureInfo.CurrentCulture)
                             : angle.ToString(CultureInfo.CurrentCulture));

                  var titleSize = graphics.MeasureString(title, font).ToSize();

                  // Asks the template for the data point at this angle with a second argument of
                  // 0, then maps it into the user image's frame using its level point and
                  // reference distance.
                  var offset = angleTemplateReference.GetDataPoint(angle, 0);
                  offset = angleTemplateReference.ConvertDataOffset(
                     offset,
                     userImageLevelPoint,
                     userImageReferenceDistance);

                  var pointForAngle = offset.Offset.FisheyePoint(userImageLevelPoint, userImageReferenceDistance);
                  // The azimuth is measured from the negative Y axis, and the sine and cosine
                  // below rebuild a point along the same ray at a shorter distance.
                  var azimuthAngle = GeneralHelpers.AngleForLine(userImageLevelPoint, pointForAngle, Axis.NegativeY);
                  var sizeBetweenAzimuthPointandUserImageLevel = GeneralHelpers.DistanceBetweenPoints(pointForAngle, userImageLevelPoint);
                  // Pulls the label 15 pixels toward the level point; a point 215 pixels out puts
                  // the label centre at 200.
                  sizeBetweenAzimuthPointandUserImageLevel -= 15;
                  // X = level.X − d·sin(a) and Y = level.Y − d·cos(a); for an azimuth of 0, X
                  // stays at the level point and Y = level.Y − d, so the label sits straight above
                  // it.
                  var calculatedX = userImageLevelPoint.X - (sizeBetweenAzimuthPointandUserImageLevel * Math.Sin(azimuthAngle));
                  var calculatedY = userImageLevelPoint.Y - (sizeBetweenAzimuthPointandUserImageLevel * Math.Cos(azimuthAngle));

                  var location = new PointF((float)calculatedX, (float)calculatedY);
                  // Shifting by half the measured text size centres the label on the computed
                  // point rather than putting its top-left corner there.
                  location.X -= titleSize.Width / 2.0f;
                  location.Y -= titleSize.Height / 2.0f;

                  // The ellipse is exactly the text box, giving the white text a semi-transparent
                  // dark backing.
                  var fillRect = new RectangleF(location.X, location.Y, titleSize.Width, titleSize.Height);
                  graphics.FillEllipse(
                     this.angleBrush,
                     fillRect);

                  graphics.DrawString(
                     title,
                     font,
                     Brushes.White,
                     location);
               }
            }
         }
      }

      /// <summary>
      /// Initializes the data.
      /// </summary>
      protected override void InitializeData()
      {
         // Pens are built from the current colors with the default widths; the TraceColor,
         // DataPointColor and TraceWidth setters later dispose and replace them.
         this.dataPointPen = new Pen(this.DataPointColor, DefaultDataPointWidth);
         this.tracePen = new Pen(this.TraceColor, DefaultTraceWidth);

         // Must be called last since it will call the overridden method GetLevelPoint
         base.InitializeData();
      }

      /// <summary>
      /// Linear scan that converts each stored point to unscaled image coordinates and tests exact
      /// equality, returning the first match or -1; unlike FindPointIndexCloseToExpanded, only an
      /// identical location counts.
      /// </summary>
      private int IndexOfDataPoint(List<ShadeDataPoint> currentRegion, PointF point)
      {
         for (int i = 0; i < currentRegion.Count; i++)
         {
            var potentiallyMatchingPoint = GetDataPointUnscaled(currentRegion[i]);
            if (potentiallyMatchingPoint == point)
            {
               return i;
            }
         }
         return -1;
      }

      /// <summary>
      /// Appends the point unless an identical location already exists; in both cases the resulting
      /// index becomes the selection when the deciduous areas lack focus. Example: with 3 points
      /// and a new location, index 3 is selected.
      /// </summary>
      private void AddDataPoint(PointF pointToAdd)
      {
         var list = this._obstructionArea;

         var index = IndexOfDataPoint(list, pointToAdd);
         if (index == -1)
         {
            list.Add(CreateOffsetFactorWRTLevel(ImageType, pointToAdd));

            Invalidate();

            index = list.Count - 1;
         }

         //// InputFocus means deciduous areas currently have focus
         if (this._deciduousAreas.ShadeAreaInfo.InputFocus == false)
         {
            SelectedDataPointIndex = index;
         }
      }

      /// <summary>
      /// Same duplicate-or-append rule as AddDataPoint, but it targets the in-progress deciduous
      /// polygon and always sets the deciduous input selection.
      /// </summary>
      private void AddDeciduousDataPoint(PointF pointToAdd)
      {
         var deciduous = this._deciduousAreas.ShadeAreaInfo;
         var list = deciduous.InputArea;

         var index = IndexOfDataPoint(list, pointToAdd);
         if (index == -1)
         {
            list.Add(CreateOffsetFactorWRTLevel(ImageType, pointToAdd));

            Invalidate();

            index = list.Count - 1;
         }

         deciduous.SelectedInputAreaIndex = index;
      }

      #region DiagramTracer Properties

      /// <summary>
      /// Gets the number of shade data points.
      /// </summary>
      public int DataPointCount
      {
         get
         {
            return this._obstructionArea.Count;
         }
      }

      /// <remarks>The shade data points. When not set, no shade curve is drawn.</remarks>
      public List<ShadeDataPoint> ShadeDataPoints
      {
         // Exposes and replaces the list object itself with no copy; the selection index is not
         // reset here, which is why SelectedDataPoint checks the range.
         get
         {
            return this._obstructionArea;
         }
         set
         {
            this._obstructionArea = value;
            Invalidate();
         }
      }

      /// <summary>
      /// Gets or sets the mode of data point shading.
      /// </summary>
      public DataPointMode DataPointMode
      {
         get
         {
            return this.dataPointMode;
         }
         // No repaint, because the mode only affects how the next mouse up places a point.
         set
         {
            this.dataPointMode = value;
         }
      }

      /// <summary>
      /// Gets or sets the color of the trace.
      /// </summary>
      public Color TraceColor
      {
         get
         {
            return this.traceColor;
         }
         set
         {
            // Skips the pen rebuild and repaint when the color is unchanged.
            if (this.traceColor != value)
            {
               this.traceColor = value;
               this.tracePen.Dispose();
               this.tracePen = new Pen(this.traceColor, this.traceWidth);
               Invalidate();
            }
         }
      }

      /// <summary>
      /// Gets or sets the length of the data point pen.
      /// </summary>
      /// <value>The data point length.</value>
      public int DataPointLength
      {
         get
         {
            return this.dataPointLength;
         }
         set
         {
            if (value != this.dataPointLength)
            {
               this.dataPointLength = value;
               Invalidate();
            }
         }
      }

      /// <summary>
      /// Gets or sets the color of the data point.
      /// </summary>
      public Color DataPointColor
      {
         get
         {
            return this.dataPointColor;
         }
         set
         {
            if (this.dataPointColor != value)
            {
               this.dataPointColor = value;
               this.dataPointPen.Dispose();
               this.dataPointPen = new Pen(this.dataPointColor, 2.0f);
               Invalidate();
            }
         }
      }

      /// <summary>
      /// Gets or sets the width of the trace in pixels.
      /// </summary>
      public int TraceWidth
      {
         get
         {
            return this.traceWidth;
         }
         set
         {
            if (value != this.traceWidth)
            {
               // The trace pen is rebuilt with the current color and the new width, and the old
               // pen is disposed.
               this.traceWidth = value;
               this.tracePen.Dispose();
               this.tracePen = new Pen(this.traceColor, this.traceWidth);
               Invalidate();
            }
         }
      }

      #endregion

      #region BaseTracerControl Methods

      /// <summary>
      /// Gets the point around which an image will be allowed to rotate.
      /// </summary>
      /// <param name="bounds">Area of paint bounds.</param>
      /// <returns>Image rotation point.</returns>
      protected override PointF GetImageRotationPoint(RectangleF bounds)
      {
         // The image rotates about the level point, so the level point stays fixed on screen
         // during rotation.
         return GetLevelPoint(bounds);
      }

      /// <summary>
      /// Paints the graphics.
      /// </summary>
      /// <param name="graphics">Graphics to use while painting.</param>
      /// <param name="bounds">Area of paint bounds.</param>
      protected override void PaintToGraphics(Graphics graphics, RectangleF bounds)
      {
         // clear
         graphics.FillRectangle(Brushes.White, bounds);

         graphics.DrawRectangle(Pens.White, Rectangle.Round(bounds));

         // The clip is the ellipse inscribed in the scaled clipping rectangle and is set before
         // the base draws, so the image and all overlays are confined to that circle.
         if (this._applyCircularMask)
         {
            var clipPath = new GraphicsPath();
            clipPath.AddEllipse(GetScaledClippingRectangle(bounds));
            graphics.SetClip(clipPath, CombineMode.Replace);
         }

         // Draw
         base.PaintToGraphics(graphics, bounds);

         // Without an image or a point list, only the background and the base drawing appear, and
         // the deciduous areas are not painted either.
         if (Image == null)
         {
            return;
         }

         if (this._obstructionArea == null)
         {
            return;
         }

         // if in Deciduous mode the dataPoints are not needed
         if (!this.DisplayDeciduousAreas)
         {
            // Point circles are drawn only while deciduous areas are not displayed.
            foreach (var dataPoint in this._obstructionArea)
            {
               var clickedPointScaled = GetDataPointScaled(dataPoint, bounds);
               var circle = GetHitRectangle(clickedPointScaled, bounds);

               if (this.IsSelected(dataPoint))
               {
                  // The ring grows by 5 × scale on each side; a 4-pixel circle at scale 1 gets a
                  // 14-pixel ring. The circle is then shrunk back so the normal circle is drawn at
                  // its original size.
                  var size = WinFormScaleFont.FontScale;
                  circle.Inflate(5.0f * size, 5.0f * size);
                  graphics.DrawEllipse(this.selectedPen, circle);
                  circle.Inflate(-5.0f * size, -5.0f * size);
               }

               graphics.DrawEllipse(this.dataPointPen, circle);
            }
         }

         // Must draw the region before the curve or else any point outside
         // the curve will not be drawn, creating white areas in what should
         // be drawn.  This occurs when the azimuth left point is too
         // far to the left of the azimuth.
         if (this._obstructionArea.Count > 1 && this.drawCurve)
         {
            // Converted to control coordinates for these bounds; a curve needs at least two points
            // and a filled region at least three.
            var scaledPoints = GetDataPointsScaled(this._obstructionArea, bounds);

            graphics.DrawCurve(this.tracePen, scaledPoints.ToArray(), LineTension);

            if (scaledPoints.Count > 2 && this.drawRegion)
            {
               // Valid 3-point region.
               using (var region = GetRegion(bounds, this._obstructionArea))
               {
                  graphics.FillRegion(this.regionBrush, region);
               }
            }
         }

         // Deciduous areas are painted last, over the curve and region, and still inside the
         // circular clip when one is set.
         this._deciduousAreas.PaintToGraphics(graphics, bounds);

         if (this._applyCircularMask || this.DisplayDeciduousAreas)
         {
            graphics.ResetClip();
         }
      }

      /// <summary>
      /// Pass on the MouseDown event which triggered distance mark moves.
      /// </summary>
      /// <param name="unscaledMouseLocation">Location mouse clicked on the image, converted to unscaled coordinates.</param>
      /// <param name="e">Event information.</param>
      protected override void HandleMouseDown(PointF unscaledMouseLocation, MouseEventArgs e)
      {
         // Only a left press inside the visible area counts: an ellipse when the circular mask is
         // on, otherwise the clipping rectangle.
         if (e.Button == MouseButtons.Left && this.IsVisible(unscaledMouseLocation))
         {
            var deciduousInfo = this._deciduousAreas.ShadeAreaInfo;
            if (deciduousInfo.InputFocus)
            {
               // Clicking while entering a polygon drops the highlight from any finished area.
               if (deciduousInfo.SelectedArea != -1)
               {
                  deciduousInfo.SelectedArea = -1;
                  Invalidate();
               }

               // A hit on vertex 0, the polygon's starting point, closes the polygon; a hit on any
               // other vertex shows the message; no hit leaves the vertex to be added on mouse up.
               var index = FindPointIndexCloseToExpanded(deciduousInfo.InputArea, unscaledMouseLocation);
               if (index == 0)
               {
                  // move into move point mode
                  deciduousInfo.SelectedInputAreaIndex = -1;
                  Invalidate();
                  // Closing sets ClosedArea, which makes the matching mouse up swallow this click
                  // instead of starting a new polygon.
                  CloseDeciduousRegion();
               }
               else if (index != -1)
               {
                     DeciduousRegionErrorMessage(TextMessages.YouMayOnlySelectTheStart);
               }
            }
            else
            {
               // find any points close to what was clicked.
               var indexFound = FindPointIndexCloseToExpanded(this._obstructionArea, unscaledMouseLocation);

               // The last point in the list within the expanded hit rectangle becomes selected and
               // dragged.
               if (indexFound != -1)
               {
                  SelectedDataPointIndex = indexFound;
                  var pointFound = GetDataPointUnscaled(this._obstructionArea[indexFound]);
                  // Records the found point and the click location so that later
                  // GetClickModifiedPoint calls derive drag destinations from them.
                  SetClickModifiedPoint(pointFound, unscaledMouseLocation);

                  // move into move point mode
                  StartMove(indexFound);
               }
            }
         }

         // The base class receives every press, including those handled above, for its own
         // reference-point handling.
         base.HandleMouseDown(unscaledMouseLocation, e);
      }

      /// <summary>
      /// Pass on the MouseUp event for distance marks to handle.
      /// </summary>
      /// <param name="unscaledMouseLocation">Location mouse clicked on the image, converted to unscaled coordinates.</param>
      /// <param name="e">Event information.</param>
      protected override void HandleMouseUp(PointF unscaledMouseLocation, MouseEventArgs e)
      {
         // If reference point editing is on, pass the event to the base
         // If reference point editing is off, only handle shade line or deciduous clicks.
         if (this.movingReferencePoint != ReferencePointEnum.None)
         {
            // While a reference point is being moved, the base class alone handles the release.
            base.HandleMouseUp(unscaledMouseLocation, e);
            return;
         }
         
         // Ending a drag commits the final position and does nothing else, so this release never
         // adds or deletes a point.
         if (IsDataPointMoving())
         {
            var destinationPoint = GetClickModifiedPoint(unscaledMouseLocation);

            EndMove(destinationPoint);
         }
         else if (this.MouseDownOnMe && this.IsVisible(unscaledMouseLocation))
         {
            var deciduousInfo = this._deciduousAreas.ShadeAreaInfo;

            // InputFocus in deciduousInfo means editing the deciduous shade area.
            if (deciduousInfo.InputFocus)
            {
               // A right click removes the most recent vertex of the polygon in progress.
               if (e.Button == MouseButtons.Right)
               {
                  // remove last input
                  var cnt = deciduousInfo.InputArea.Count;
                  if (cnt > 0)
                  {
                     // InputArea can be empty if start clicking is missed and we want to ignore the end clicking
                     deciduousInfo.InputArea.RemoveAt(cnt - 1);
                     deciduousInfo.SelectedInputAreaIndex = -1;
                     Invalidate();
                  }
               }
               else
               {
                  // click closes our current polygon and is ignored
                  if (deciduousInfo.ClosedArea)
                  {
                     deciduousInfo.ClosedArea = false;
                  }
                  else 
                  {
                     // unhighlight any deciduous area, we are starting a new one or editing...
                     var index = -1;
                     // Existing areas are hit-tested only when no polygon is in progress; once
                     // vertices are pending, each click adds a vertex, even inside an existing
                     // area.
                     if (deciduousInfo.InputArea.Count == 0)
                     {
                        index = DeciduousRegionHit(unscaledMouseLocation);
                     }

                     if (index != -1)
                     {
                        deciduousInfo.SelectedArea = index;
                        Invalidate(); 
                     }
                     else
                     {
                        AddDeciduousDataPoint(unscaledMouseLocation);
                     }
                  }
               }
            }
            else if (e.Button == MouseButtons.Right)
            {
               // A right click deletes the last-listed point within the expanded hit rectangle, if
               // there is one.
               DeletePoint(unscaledMouseLocation);
               if (this.pointRemoved != null)
               {
                  this.pointRemoved(this, new PointEventArgs(unscaledMouseLocation));
               }
            }
            else
            {
               // A left click inserts into the nearest segment in Insert mode or while Ctrl is
               // held; otherwise it appends. PointAdded is raised even when AddDataPoint found an
               // identical point and added nothing.
               if (this.DataPointMode == DataPointMode.Insert || this.keyboard.CtrlKeyDown)
               {
                  InsertPoint(unscaledMouseLocation);
               }
               else
               {
                  AddDataPoint(unscaledMouseLocation);
               }

               if (this.pointAdded != null)
               {
                  this.pointAdded(this, new PointEventArgs(unscaledMouseLocation));
               }
            }
         }

         base.HandleMouseUp(unscaledMouseLocation, e);
      }

      /// <summary>
      /// Pass on the MouseMove event for distance marks to handle.
      /// </summary>
      /// <param name="unscaledMouseLocation">Location mouse clicked on the image, converted to unscaled coordinates.</param>
      /// <param name="e">Event information.</param>
      protected override void HandleMouseMove(PointF unscaledMouseLocation, MouseEventArgs e)
      {
         // Stored before any early return so the Ctrl cursor logic always sees the latest pointer
         // position.
         this.lastUnscaledMouseLocation = unscaledMouseLocation;

         var deciduousInfo = this._deciduousAreas.ShadeAreaInfo;

         if (deciduousInfo.InputFocus)
         {
            // Switch to deciduous point mode and our mouse has moved, then it is time to draw a rubber band line.
            this._deciduousAreas.CurrentMousePoint = new Point(e.X, e.Y);
            Invalidate();
         }

         // If reference point editing is on, pass the event to the base
         // If reference point editing is off, only handle shade line or deciduous clicks.
         if (this.movingReferencePoint != ReferencePointEnum.None)
         {
            base.HandleMouseMove(unscaledMouseLocation, e);
            return;
         }

         // The dragged point follows the pointer on each move; EndMove applies the same conversion
         // once more on release.
         if (IsDataPointMoving())
         {
            var destinationPoint = GetClickModifiedPoint(unscaledMouseLocation);
            var dataPoint = GetCurrentDataPoint(this.movingPointIndex);

            MoveOffsetFactorWRTLevel(dataPoint, destinationPoint);
            Invalidate();
         }
         else if (!deciduousInfo.InputFocus) // no sense checking if in deciduous focus
         {
            var indexFound = FindPointIndexCloseToExpanded(this._obstructionArea, unscaledMouseLocation);
            // Hovering over a point without Ctrl shows the hand cursor and raises MouseOverPoint
            // with that point on every move while over it.
            if (indexFound != -1 && this.keyboard.CtrlKeyDown == false)
            {
               Cursor = Cursors.Hand;
               if (this.mouseOverPoint != null)
               {
                  this.mouseOverPoint(this._obstructionArea[indexFound]);
               }
            }
            else
            {
               // Reset cursor if we are trying to Place point below the ground 
               // region(is having Y co-ordinate greater than image Y co-ordinate)
               if (ImageType == ImageType.Fisheye)
               {
                  // For fisheye images, a pointer at or beyond the image's right or bottom edge
                  // shows the No cursor and stops here.
                  if (unscaledMouseLocation.Y >= this.Image.Height || unscaledMouseLocation.X >= this.Image.Width)
                  {
                     Cursor = Cursors.No;
                     return;
                  }
               }

               // Set new cursor if move in progress
               Cursor = this.keyboard.CtrlKeyDown ? Cursors.UpArrow : Cursors.Cross;
            }
         }
         else
         {
            // If we are in Deciduous Area creation then use different cursor
            Cursor = Cursors.Cross;
         }
      }

      /// <summary>
      /// A square whose side is GetDataPointSize, centred on the point; painting draws it as a
      /// circle.
      /// </summary>
      private RectangleF GetHitRectangle(PointF referencePoint, RectangleF bounds)
      {
         var pointLength = GetDataPointSize(bounds);
         return GeneralHelpers.CenterAroundPoint(referencePoint, pointLength, pointLength);
      }

      /// <summary>
      /// 1.8 times larger than the drawn circle for easier hitting; a 4-pixel circle gives a
      /// 7.2-pixel target.
      /// </summary>
      private RectangleF GetHitRectangleExpanded(PointF referencePoint, RectangleF bounds)
      {
         var pointLength = GetDataPointSize(bounds) * 1.8f;
         return GeneralHelpers.CenterAroundPoint(referencePoint, pointLength, pointLength);
      }

      /// <summary>
      /// Gets the hit rectangle.
      /// </summary>
      /// <param name="referencePoint">The reference point.</param>
      protected override RectangleF GetHitRectangle(PointF referencePoint)
      {
         // The base-class overload sizes hit rectangles against ClippingRectangle.
         return GetHitRectangle(referencePoint, this.ClippingRectangle);
      }

      #endregion
      #region Methods

      /// <summary>
      /// The expanded rectangle is centred on the mouse and tested against each point's unscaled
      /// location. An empty list returns -1; if indices 2 and 5 both fall inside, 5 is returned.
      /// </summary>
      private int FindPointIndexCloseToExpanded(List<ShadeDataPoint> currentRegion, PointF pointToCheck)
      {
         var hitArea = GetHitRectangleExpanded(pointToCheck, this.ClippingRectangle);

         //// Reverse loop order thru the list and alway return the last index hit
         //// This will allow us to hit the curve near where the mouse is last clicked if multiple point fall inside the rectangle.
         for (var index = currentRegion.Count - 1; index >= 0; index--)
         {
            var point = GetDataPointUnscaled(currentRegion[index]);
            if (hitArea.Contains(point))
            {
               return index;
            }
         }

         return -1;
      }

      /// <summary>
      /// Removes the hit point and selects whichever point took its index, or the new last one.
      /// With 3 points, removing index 2 selects index 1; removing the only point leaves -1. The
      /// control repaints even when nothing was hit.
      /// </summary>
      private void DeletePoint(PointF point)
      {
         var list = this._obstructionArea;

         var indexOfPoint = FindPointIndexCloseToExpanded(list, point);
         if (indexOfPoint > -1)
         {
            list.RemoveAt(indexOfPoint);
            if (indexOfPoint >= list.Count)
            {
               indexOfPoint = list.Count - 1;
            }

            SelectedDataPointIndex = indexOfPoint;

            if (this.pointRemoved != null)
            {
               this.pointRemoved(this, new PointEventArgs(point));
            }
         }

         Invalidate();
      }

      /// <summary>
      /// With fewer than two points no segment exists, the location comes back -1, and the point is
      /// appended and selected.
      /// </summary>
      private void InsertPoint(PointF unscaledPointToInsert)
      {
         var list = this._obstructionArea;

         // determine between which connection the data point should be shaded
         var index = DetermineInsertLocation(list, unscaledPointToInsert);

         if (index == -1)
         {
            // add to end
            list.Add(CreateOffsetFactorWRTLevel(ImageType, unscaledPointToInsert));

            SelectedDataPointIndex = list.Count - 1;
         }
         else
         {
            // insert 
            list.Insert(index, CreateOffsetFactorWRTLevel(ImageType, unscaledPointToInsert));

            SelectedDataPointIndex = index;
         }

         Invalidate();
      }
      /// <summary>
      /// Measures the distance from the point to each segment between consecutive points and
      /// returns the index after the nearest segment's start, so the new point lands between that
      /// segment's two ends. If segment 0–1 is 10 away and segment 1–2 is 3 away, it returns 2;
      /// ties keep the earlier segment, and fewer than two points give -1.
      /// </summary>
      private int DetermineInsertLocation(List<ShadeDataPoint> currentRegion, PointF pointToInsert)
      {
         var index = -1;
         var indexToReturn = -1;
         var lowestDistance = double.MaxValue;

         for (var i = 0; i < currentRegion.Count - 1; i++)
         {
            var unscaledPoint = GetDataPointUnscaled(currentRegion[i]);
            var unscaledNextPoint = GetDataPointUnscaled(currentRegion[i + 1]);

            var distance = GeneralHelpers.NormalDistanceToLineSegment(
               pointToInsert,
               unscaledPoint,
               unscaledNextPoint);
            if (distance < lowestDistance)
            {
               index = i;
               indexToReturn = i + 1;
               lowestDistance = distance;
            }
         }

         if (index > -1)
         {
            return indexToReturn;
         }

         return -1;
      }
      /// <summary>
      /// Capturing the mouse keeps move and up events coming to this control when the pointer
      /// leaves it during a drag.
      /// </summary>
      private void StartMove(int pointIndex)
      {
         this.movingPointIndex = pointIndex;
         Capture = true;
      }

      protected bool IsDataPointMoving()
      {
         return this.movingPointIndex != -1;
      }

      /// <summary>
      /// Without a data-point drag, the base handles the move; otherwise the final position is
      /// applied, the drag state is cleared and capture is released.
      /// </summary>
      protected override void EndMove(PointF destinationPoint)
      {
         if (this.movingPointIndex == -1)
         {
            base.EndMove(destinationPoint);
            return;
         }

         var dataPoint = GetCurrentDataPoint(this.movingPointIndex);
         MoveOffsetFactorWRTLevel(dataPoint, destinationPoint);

         this.movingPointIndex = -1;
         Capture = false;

         Invalidate();
      }

      /// <summary>
      /// Resolves the index against the deciduous input polygon while it has focus, otherwise
      /// against the obstruction list.
      /// </summary>
      private ShadeDataPoint GetCurrentDataPoint(int index)
      {
         var deciduousInfo = this._deciduousAreas.ShadeAreaInfo;
         if (deciduousInfo.InputFocus)
         {
            return deciduousInfo.InputArea[index];
         }
         return this._obstructionArea[index];
      }

      /// <summary>
      /// Shifts the selected point by the key delta in display pixels using the control bounds,
      /// then converts back to image coordinates, so one step is one screen pixel at any zoom.
      /// </summary>
      protected override void HandleKeyMove(int xChange, int yChange)
      {
         if (this.SelectedDataPoint != null)
         {
            var displayPoint = GetDataPointScaled(this.SelectedDataPoint, this.Bounds);
            displayPoint.X += xChange;
            displayPoint.Y += yChange;

            var location = CroppedBoundsPointToImagePoint(displayPoint, this.Bounds);

            MoveOffsetFactorWRTLevel(this.SelectedDataPoint, location);

            Invalidate();
         }
      }

      /// <summary>
      /// When Ctrl goes down, the current cursor is saved only if it is not already the up arrow,
      /// so repeated key-down events do not overwrite the saved cursor. Releasing Ctrl restores it,
      /// or falls back to Cross if nothing was saved.
      /// </summary>
      protected override void HandleKeyControl()
      {
         if (this.keyboard.CtrlKeyDown)
         {
            // Only change cursor if mouse move is on any image type with unscaled mouse location inside image boundry 
            if ((ImageType == ImageType.Rectilinear) || ((ImageType == ImageType.Fisheye) && (this.lastUnscaledMouseLocation.Y < this.Image.Height && this.lastUnscaledMouseLocation.X < this.Image.Width)))
            {
               // set cursor up arrow if not set yet
               if (Cursor != Cursors.UpArrow)
               {
                  this.savedControlCursor = Cursor;
               }

               Cursor = Cursors.UpArrow;
            }
         }
         else
         {
            if (savedControlCursor != null)
            {
               Cursor = savedControlCursor;
               savedControlCursor = null;
            }
            else if (Cursor == Cursors.UpArrow)
            {
               Cursor = Cursors.Cross;
            }
         }
      }

      /// <summary>
      /// With deciduous focus, deleting a selected finished area takes precedence over deleting a
      /// selected vertex.
      /// </summary>
      protected override void HandleKeyDelete()
      {
         var deciduousInfo = this._deciduousAreas.ShadeAreaInfo;
         if (deciduousInfo.InputFocus)
         {
            if (deciduousInfo.SelectedArea != -1)
            {
               deciduousInfo.Areas.RemoveAt(deciduousInfo.SelectedArea);
               // Selection moves to the previous area and wraps to the last one: with 3 areas and
               // area 0 selected, removal gives -1, then index 1 of the 2 remaining.
               deciduousInfo.SelectedArea -= 1;

               if (deciduousInfo.SelectedArea == -1 && deciduousInfo.Areas.Count > 0)
               {
                  deciduousInfo.SelectedArea = deciduousInfo.Areas.Count - 1;
               }

               Invalidate();
            }
            else if (deciduousInfo.SelectedInputAreaIndex != -1)
            {
               deciduousInfo.InputArea.RemoveAt(deciduousInfo.SelectedInputAreaIndex);
               // Selection moves to the previous vertex, and removing vertex 0 leaves no vertex
               // selected.
               deciduousInfo.SelectedInputAreaIndex -= 1;
               Invalidate();
            }
         }
         else
         {
            // Delete currently selected pointed...
            if (this.SelectedDataPointIndex != -1)
            {
               // Removal goes through DeletePoint with the selected point's location, so it
               // follows the same last-in-list hit search as a right click.
               DeletePoint(GetDataPointUnscaled(this.SelectedDataPoint));
            }
         }
      }

      /// <summary>
      /// With deciduous focus and no polygon in progress, selection steps forward through the
      /// finished areas whatever the direction; with 3 areas, 2 wraps to 0, and no selection starts
      /// at 0.
      /// </summary>
      protected override void HandleTab(bool forwards)
      {
         var deciduousInfo = this._deciduousAreas.ShadeAreaInfo;
         if (deciduousInfo.InputFocus)
         {
            var places = deciduousInfo.Areas.Count;
            if (deciduousInfo.InputArea.Count == 0 && places > 0)
            {
               var nextPlace = 0;

               var currentSelectedPlace = deciduousInfo.SelectedArea;
               if (currentSelectedPlace == -1)
               {
                  nextPlace = 0;
               }
               else
               {
                  nextPlace = currentSelectedPlace + 1;
                  if (nextPlace >= places)
                  {
                     nextPlace = 0;
                  }
               }

               // With a single area already selected, the next index equals the current one and
               // nothing changes.
               if (nextPlace != currentSelectedPlace)
               {
                  deciduousInfo.SelectedArea = nextPlace;
                  Invalidate();
               }
            }
         }
         else
         {
            var points = this._obstructionArea;
            var dataPointIndex = this.SelectedDataPointIndex;

            // find next index
            dataPointIndex += forwards ? 1 : -1;

            // Steps one way and wraps: forwards from the last point goes to 0, and backwards from
            // 0 or from no selection goes to the last point. On an empty list the index becomes 0,
            // which SelectedDataPoint treats as no point.
            if (dataPointIndex >= points.Count)
            {
               dataPointIndex = 0;
            }

            if (dataPointIndex < 0)
            {
               dataPointIndex = points.Count - 1;
            }

            this.SelectedDataPointIndex = dataPointIndex;
            Invalidate();
         }

         base.HandleTab(forwards);
      }

      /// <summary>
      /// Discards the vertices of the polygon in progress and keeps finished areas.
      /// </summary>
      protected override void HandleKeyEscape()
      {
         var deciduousInfo = this._deciduousAreas.ShadeAreaInfo;
         if (deciduousInfo.InputFocus)
         {
            deciduousInfo.InputArea.Clear();
            deciduousInfo.SelectedInputAreaIndex = -1;
            Invalidate();
         }

         base.HandleKeyEscape();
      }
      #endregion

      /// <summary>
      /// Switches deciduous editing on or off and clears all three selections so none carries into
      /// the other mode.
      /// </summary>
      public void DeciduousRegionState(bool p)
      {
         var deciduousInfo = this._deciduousAreas.ShadeAreaInfo;
         deciduousInfo.InputFocus = p;
         deciduousInfo.SelectedInputAreaIndex = -1;
         deciduousInfo.SelectedArea = -1;
         this.SelectedDataPointIndex = -1;
         Invalidate();
      }

      /// <summary>
      /// Reads and replaces the helper's area data; replacing it repaints.
      /// </summary>
      public ShadeAreaInfo DeciduousAreas
      {
         get
         {
            return this._deciduousAreas.ShadeAreaInfo;
         }

         set
         {
            this._deciduousAreas.ShadeAreaInfo = value;
            Invalidate();
         }
      }

      /// <summary>
      /// Clears the highlight without repainting.
      /// </summary>
      public void UnHighlightDeciduousArea()
      {
         this._deciduousAreas.ShadeAreaInfo.SelectedArea = -1;
      }

      /// <summary>
      /// Shows the text in a plain OK box with an empty caption.
      /// </summary>
      private static void DeciduousRegionErrorMessage(string p)
      {
         MessageBox.Show(
                        p,
                        string.Empty,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.None,
                        MessageBoxDefaultButton.Button1);
      }

      /// <summary>
      /// Requires at least one pending vertex, which holds when mouse down found vertex 0. A copy
      /// of the first vertex closes the outline, the list moves into Areas and is replaced with a
      /// fresh one, and the new area is selected at the index it receives.
      /// </summary>
      private void CloseDeciduousRegion()
      {
         var deciduousInfo = this._deciduousAreas.ShadeAreaInfo;

         var firstPoint = deciduousInfo.InputArea[0];

         // gotta copy or we get closed forever
         var lastPoint = (ShadeDataPoint)firstPoint.Clone();

         deciduousInfo.InputArea.Add(lastPoint);

         // new one so set selection to end of list..
         deciduousInfo.SelectedArea = deciduousInfo.Areas.Count;
         deciduousInfo.Areas.Add(deciduousInfo.InputArea);
         deciduousInfo.InputArea = new List<ShadeDataPoint>();
         deciduousInfo.ClosedArea = true;
      }

      /// <summary>
      /// Maps the mouse into scaled coordinates within a box of ClippingRectangle's size at the
      /// origin, then tests it against each area's straight-segment outline; the first area
      /// containing it wins, otherwise -1.
      /// </summary>
      private int DeciduousRegionHit(PointF unscaledMouseLocation)
      {
         var bounds = new RectangleF(GeneralHelpers.OriginF, this.ClippingRectangle.Size);

         var unscaledOffsetFactor = CreateOffsetFactorWRTLevel(ImageType, unscaledMouseLocation);
         var point = GetDataPointScaled(unscaledOffsetFactor, bounds);
         var deciduousInfo = this._deciduousAreas.ShadeAreaInfo;

         for (var areaIndex = 0; areaIndex < deciduousInfo.Areas.Count; areaIndex++)
         {
            var pointsScaled = GetDataPointsScaled(deciduousInfo.Areas[areaIndex], bounds);

            using (var gp = new GraphicsPath())
            {
               gp.AddCurve(pointsScaled.ToArray(), LineTension);

               using (var region = new Region(gp))
               {
                  if (region.IsVisible(point))
                  {
                     return areaIndex;
                  }
               }
            }
         }

         return -1;
      }

      /// <summary>
      /// Uses the same mapping as DeciduousRegionHit and tests against an ellipse when the circular
      /// mask is on, otherwise a rectangle, matching the clip used in painting.
      /// </summary>
      private bool IsVisible(PointF unscaledMouseLocation)
      {
         var bounds = new RectangleF(GeneralHelpers.OriginF, this.ClippingRectangle.Size);

         var unscaledOffsetFactor = CreateOffsetFactorWRTLevel(ImageType, unscaledMouseLocation);
         var point = GetDataPointScaled(unscaledOffsetFactor, bounds);

         using (var gp = new GraphicsPath())
         {
            if (this._applyCircularMask)
            {
               gp.AddEllipse(GetScaledClippingRectangle(bounds));
            }
            else
            {
               gp.AddRectangle(GetScaledClippingRectangle(bounds));
            }

            using (var region = new Region(gp))
            {
               return region.IsVisible(point);
            }
         }
      }
      /// <summary>
      /// Switches whether the helper paints the areas, which also hides the point circles; there is
      /// no repaint here.
      /// </summary>
      public bool DisplayDeciduousAreas
      {
         get { return this._deciduousAreas.DisplayAreas; }
         set { this._deciduousAreas.DisplayAreas = value; }
      }

      public void SelectLastDataPoint() 
      {
         // Does nothing when the list is empty.
         if (_obstructionArea.Count > 0) 
         {
            SelectedDataPointIndex = _obstructionArea.Count - 1;

            //  because our list could be behind the data offset list, this could leave us with a null here..
            if (SelectedDataPoint == null) 
            {
               SelectedDataPointIndex = -1;
            }

            Invalidate();
         }
         
      }

      /// <summary>
      /// Deletes the selected point rather than just deselecting it, by the same path as the Delete
      /// key.
      /// </summary>
      public void ClearSelectedDataPoint() 
      {
         if (SelectedDataPointIndex != -1) 
         {
            DeletePoint(GetDataPointUnscaled(SelectedDataPoint));
         }
      }

      #region IDeciduousAreasHost Methods

      /// <summary>
      /// These explicit implementations forward to the private overloads so the deciduous painting
      /// uses the same scaling, hit sizes and selection test as the obstruction points.
      /// </summary>
      System.Drawing.PointF IDeciduousAreasHost.GetDataPointScaled(BrinoTra.Types.Serialization.OffsetFactor factor, System.Drawing.RectangleF bounds)
      {
         return GetDataPointScaled(factor, bounds);
      }

      System.Drawing.RectangleF IDeciduousAreasHost.GetHitRectangle(System.Drawing.PointF pointF, System.Drawing.RectangleF bounds)
      {
         return GetHitRectangle(pointF, bounds);
      }

      bool IDeciduousAreasHost.IsSelected(BrinoTra.Types.Serialization.OffsetFactor dataPoint)
      {
         return IsSelected(dataPoint);
      }

      /// <summary>
      /// The obstruction region handed to the helper comes from this control's own point list.
      /// </summary>
      System.Drawing.PointF[] IDeciduousAreasHost.GetPointsDefiningObstructionRegion(System.Drawing.RectangleF bounds)
      {
         return GetPointsDefiningRegion(bounds, _obstructionArea);
      }

      #endregion

      #region IDisposable Methods
      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         // Disposes the designer container when disposing, then lets the base release its
         // resources.
         if (disposing && (this.components != null))
         {
            this.components.Dispose();
         }

         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private IContainer components;

      /// <summary>
      /// Initializes the component.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
      }
      #endregion

      #endregion

      #region Custom delegates

      /// <summary>
      /// At the raise sites in this class, the event data carries the unscaled click location.
      /// </summary>
      public delegate void PointActionDelegate(object sender, PointEventArgs e);
      /// <summary>
      /// Receives the hovered point from the obstruction list.
      /// </summary>
      public delegate void MouseOverPointDelegate(OffsetFactor offset);

      #endregion
   }
}
