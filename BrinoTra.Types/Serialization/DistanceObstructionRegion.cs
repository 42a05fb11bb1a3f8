using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Xml.Serialization;
using BrinoTra.Types.ImageProcessing;

namespace BrinoTra.Types.Serialization
{
    /// <summary>
    /// A distance-indicating obstruction region.
    /// </summary>
    [Serializable]
    public class DistanceObstructionRegion : IDisposable, ICloneable
    {
        /// <summary>
        /// Create an empty region, e.g. for deserialization or cloning.
        /// </summary>
        public DistanceObstructionRegion()
        {
        }


        /// <summary>
        /// Alpha out of 255, about 70% opaque, shared by region outlines, editing pens and the
        /// label background.
        /// </summary>
        private const int PenOpacity = 180;
        private const float PenWidth = 10.0f;
        /// <summary>
        /// 14 colours; regions beyond the 14th reuse them in the same order.
        /// </summary>
        private static readonly Color[] RegionColors =
            new[]
                {
                    Color.LightBlue, Color.Firebrick, Color.LightSalmon, Color.Violet, Color.LightGreen,
                    Color.MediumPurple,
                    Color.PeachPuff, Color.LawnGreen, Color.LightCyan, Color.IndianRed, Color.LightGoldenrodYellow,
                    Color.WhiteSmoke, Color.GreenYellow, Color.PapayaWhip
                };
        private bool _alreadyDisposed;
        /// <summary>
        /// GDI objects are not serialized. A deserialized or cloned region recreates its pens and
        /// brushes on its first paint.
        /// </summary>
        [NonSerialized]
        private Pen distancePen;
        [NonSerialized]
        private Brush endMarkerBrush;
        [NonSerialized]
        private Brush distanceBrush;
        [NonSerialized]
        private Brush selectedDistanceBrush;
        [NonSerialized]
        private Region region;
        [NonSerialized]
        private Region unscaledRegion;

        /// <summary>
        /// These pens and text brushes are shared by every instance and are not released by
        /// Dispose, so callers must not dispose EditingPen or ReverseEditingPen.
        /// </summary>
        static DistanceObstructionRegion()
        {
            textRectBrush = new SolidBrush(Color.FromArgb(PenOpacity, Color.WhiteSmoke));
            textRectPen = new Pen(Color.FromArgb(PenOpacity, Color.DarkKhaki));

            // The gradient spans a 30 px diagonal and the brush tiles, so the colour cycle repeats
            // every 30 px along the pen.
            LinearGradientBrush orangeBrush = new LinearGradientBrush(
                Point.Empty, new Point(30, 30), Color.FromArgb(PenOpacity, Color.Orange), Color.FromArgb(PenOpacity, Color.Yellow));
            LinearGradientBrush blueBrush = new LinearGradientBrush(
                Point.Empty, new Point(30, 30), Color.FromArgb(PenOpacity, Color.LightBlue), Color.FromArgb(PenOpacity, Color.Blue));

            EditingPen = new Pen(orangeBrush, PenWidth);
            ReverseEditingPen = new Pen(blueBrush, PenWidth);
        }

        [NonSerialized]
        private static readonly Brush textRectBrush;
        [NonSerialized]
        private static readonly Pen textRectPen;

        /// <summary>
        /// Host is neither serialized nor written to XML, so it must be set again before painting.
        /// Colour choice, point scaling and the label font all come from it.
        /// </summary>
        [NonSerialized]
        private IObstructionRegionHost _host;
        private List<RegionBlocking> _regionBlockingList = new List<RegionBlocking>();

        /// <summary>
        /// Create a new region.
        /// </summary>
        /// <param name="host">Host container managing this region.</param>
        /// <param name="distanceUnits">The distance units in which we are measuring the distance.</param>
        public DistanceObstructionRegion(IObstructionRegionHost host, string distanceUnits)
            : this(host, distanceUnits, Guid.NewGuid())
        {
        }

        /// <summary>
        /// Create/initialize a region, perhaps for a deserialized region.  
        /// We should basically pray that our deserializer starts by calling our no-parameter constructor
        /// and doesn't even bother with this one.
        /// </summary>
        /// <param name="host">Host container managing this region.</param>
        /// <param name="distanceUnits">The distance units in which we are measuring the distance.</param>
        /// <param name="existingRegionId">A distinct ID for this region</param>
        public DistanceObstructionRegion(IObstructionRegionHost host, string distanceUnits, Guid existingRegionId)
        {
            // Unlike the parameterless constructor, this one starts ShadeDataPoints as an empty
            // list rather than null.
            Host = host;
            DistanceUnits = distanceUnits;
            RegionId = existingRegionId;
            ShadeDataPoints = new List<ShadeDataPoint>();
        }

        ~DistanceObstructionRegion()
        {
            // http://msdn.microsoft.com/en-us/library/b1yfkh5e.aspx
            Dispose(false);
        }

        #region IDisposable Members
        /// <summary>
        /// Special clean-up code (including disposal of child objects)
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/system.idisposable.aspx
        /// http://msdn.microsoft.com/en-us/library/b1yfkh5e.aspx
        /// </summary>
        /// <param name="fromDispose">True if called from Dispose, false if called from finalizer</param>
        private void Dispose(bool fromDispose)
        {
            if (!_alreadyDisposed)
            {
                // Setting this boolean BEFORE Disposing of things, so that if this is called
                // again in the middle of the disposing, it will just return
                _alreadyDisposed = true;

                if (region != null)
                {
                    region.Dispose();
                }
                if (unscaledRegion != null)
                {
                    unscaledRegion.Dispose();
                }
                if (distancePen != null)
                {
                    distancePen.Dispose();
                }
                if (distanceBrush != null)
                {
                    distanceBrush.Dispose();
                }
                if (endMarkerBrush != null)
                {
                    endMarkerBrush.Dispose();
                }
                if (selectedDistanceBrush != null)
                {
                    selectedDistanceBrush.Dispose();
                }
            }

            // Prevents ourselves from beeing dealt with by the finalizer queue (since we already did the work,
            // and because touching other bits we maybe disposed could raise Exceptions).
            if (fromDispose)
            {
                GC.SuppressFinalize(this);
            }
        }
        #endregion

        /// <summary>
        /// Gets the pen with which editing outlines are drawn
        /// </summary>
        public static Pen EditingPen { get; private set; }

        /// <summary>
        /// Gets the reverse pen with which editing outlines are drawn
        /// </summary>
        public static Pen ReverseEditingPen { get; private set; }

        /// <summary>
        /// True if this obect has been Disposed.
        /// </summary>
        [XmlIgnore]
        public bool AlreadyDisposed
        {
            get
            {
                return _alreadyDisposed;
            }
        }

        /// <summary>
        /// True only during an active Dispose() operation, working on managed resources.
        /// </summary>
        [XmlIgnore]
        public bool Disposing { get; set; }

        /// <summary>
        /// Container managing this region.
        /// </summary>
        [XmlIgnore]
        public IObstructionRegionHost Host
        {
            get
            {
                return _host;
            }
            set
            {
                _host = value;
            }
        }

        /// <summary>
        /// "Distinct" ID for this obstruction region, as there is the possiblity of having multiple obstruction 
        /// objects with the same contour.
        /// </summary>
        public Guid RegionId { get; set; }

        /// <summary>
        /// Distance units in this distance region.
        /// </summary>
        [XmlIgnore]
        public string DistanceUnits { get; set; }

        /// <summary>
        /// The distance of objects we can see.
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        /// The shade type.
        /// </summary>
        public ShadeType ShadeType { get; set; }

        /// <summary>Gets/sets the point on the canvas of the contour points for the region.</summary>
        [XmlIgnore]
        public List<ShadeDataPoint> ShadeDataPoints { get; set; }

        /// <summary>
        /// Picks a pen correlated with the distance at which the current object is shaded.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        private void PickDistancePen()
        {
            Color newPenColor;
            // A negative distance is the unbounded band, labelled ∞ below. It is the only case
            // that picks a colour without asking Host.
            if (Distance < 0)
            {
                newPenColor = Color.LightSlateGray;
            }
            else
            {
                // pick our color by the position in our obstruction region list.
                int regionColorIdx = Host.IndexOf(this);
                // Colour follows the region's position in the host, wrapping over the 14 palette
                // entries; positions 3 and 17 both get Violet.
                regionColorIdx = regionColorIdx % RegionColors.Length;    // loop around to the beginning again as necessary
                newPenColor = RegionColors[regionColorIdx];
            }

            // if our pen is set to that color already, do nothing.
            if (distancePen != null &&
                (distancePen.Color.R == newPenColor.R && distancePen.Color.G == newPenColor.G && distancePen.Color.B == newPenColor.B))
            {
                // Only RGB is compared because the pen colour is an ARGB colour with alpha 180.
                // Color equality against the named palette entry would never hold, and the pens
                // would be rebuilt on every paint.
                return;
            }

            // Otherwise, if our pen is drawn, dispose of it.
            if (distancePen != null)
            {
                distancePen.Dispose();
            }
            if (endMarkerBrush != null)
            {
                endMarkerBrush.Dispose();
            }
            if (distanceBrush != null)
            {
                distanceBrush.Dispose();
            }

            // And make a new pen
            distancePen = new Pen(Color.FromArgb(PenOpacity, newPenColor), PenWidth);
            // End markers use alpha 200 and fills use alpha 100. The selected brush runs from 100
            // to 200 over a 10 px diagonal and tiles, so it stripes across the fill.
            endMarkerBrush = new SolidBrush(Color.FromArgb(200, newPenColor));
            distanceBrush = new SolidBrush(Color.FromArgb(100, newPenColor));
            // Linear gradient to make it stand out better
            selectedDistanceBrush = new LinearGradientBrush(Point.Empty, new Point(10, 10), Color.FromArgb(100, newPenColor), Color.FromArgb(200, newPenColor));
        }

        /// <summary>
        /// Gets the point at which the distance should appear. 
        /// </summary>
        /// <param name="bounds">The absolute bounds of our image</param>
        /// <param name="boxWidth">Width, in px, of the string box</param>
        /// <param name="boxHeight">Height, in px, of the string box</param>
        /// <returns>Top left corner of the rectangle, or Point.Empty if it cannot be drawn/no points.</returns>
        public Point GetTextPoint(RectangleF bounds, int boxWidth, int boxHeight)
        {
            PointF[] points = GetUniquePoints(bounds);
            // Fewer than two strike angles give no position, and Point.Empty is returned.
            if (points == null || points.Length < 2)
            {
                return Point.Empty;
            }

            // We try to show the text in the middle of the "widest" region.  If we have an c-shaped region that wraps around
            // "behind" some trees, we will try to put it in the middle of wherever there are more points.

            // find the middle X-ish point, and which two points it lies between
            float deltaX = points[points.Length - 1].X - points[0].X;
            int middlePointFloor = 0;
            // Same placement rule as the label in PaintToGraphics, but over one point per strike
            // angle and using the caller's box size.
            float middleX = points[0].X + (deltaX / 2.0f);
            for (int i = 0; i < points.Length; i++)
            {
                if (points[i].X > middleX)
                {
                    middlePointFloor = i;
                    break;
                }
            }

            // we will start halfway between these two points in the bottom half of the region
            float deltaY = bounds.Height - points[middlePointFloor].Y;

            // move left by half a bounding box
            PointF textPoint = new PointF(
                middleX - boxWidth / 2.0f, points[middlePointFloor].Y + (deltaY / 2.0f) - boxHeight / 2.0f);

            return new Point((int)Math.Round(textPoint.X), (int)Math.Round(textPoint.Y));
        }

        /// <summary>
        /// Outline a contour extracted by a contour extractor to a Graphics object.
        /// </summary>
        /// <param name="graphics">The Graphics object to paint on.</param>
        /// <param name="bounds">The full bounds of this image, for scaling our points.</param>
        public void PaintToGraphics(Graphics graphics, RectangleF bounds)
        {
            // With fewer than two points nothing is drawn, and region keeps whatever the last
            // successful paint left, so ContainsPoint still answers from it.
            if (ShadeDataPoints == null || ShadeDataPoints.Count < 2)
            {
                return;
            }

            // Our shared region, cleaned up if it already exists.
            if (region != null)
            {
                region.Dispose();
            }
            // Nulled, not just disposed, so ContainsUnscaledPoint rebuilds it from the current
            // points on its next call.
            if (unscaledRegion != null) // We should recalculate this next time we're asked
            {
                unscaledRegion.Dispose();
                unscaledRegion = null;
            }

            // gets the pen and makes sure it is the right one
            PickDistancePen();

            // Paint by the actual points held.
            if (_alreadyDisposed)
            {
                return;
            }
            PointF[] scaledPoints;
            region = CreateGDIRegion(bounds, out scaledPoints);

            // Fill and outline the region, and output information text
            if (region != null)
            {
                // Neat trick to save off a Region that gives me non-anti-aliased clipping
                using (GraphicsPath clippingPath = new GraphicsPath())
                {
                    // Fill is clipped to the host's outline, built with straight segments (tension
                    // 0). ResetClip follows so the outline, end markers and label are not clipped.
                    PointF[] controlPoints = Host.obstructionRegion(bounds);
                    clippingPath.AddCurve(controlPoints, 0.0f);
                    using (Region clippingRegion = new Region(clippingPath))
                    {
                        graphics.SetClip(clippingRegion, CombineMode.Intersect);
                        // Reference comparison; only the region the host has selected gets the
                        // gradient fill.
                        graphics.FillRegion((Host.SelectedRegion == this) ? selectedDistanceBrush : distanceBrush, region);
                        graphics.ResetClip();
                    }
                }   // Clipping path disposed

                // If Dispose has run while filling, distancePen has been released, so check again
                // before drawing with it.
                if (_alreadyDisposed)
                {
                    return;
                }
                graphics.DrawLines(distancePen, scaledPoints);

                // And over top, draw some little boxes at the beginning and end
                // 5x5 boxes, centered around the extremes, to show our ends 
                graphics.FillRectangle(Brushes.WhiteSmoke, GeneralHelpers.CenterAroundPoint(scaledPoints[0], 5, 5));
                // The first end is marked WhiteSmoke and the last Violet, so the contour's
                // direction can be read on the image.
                graphics.FillRectangle(Brushes.Violet, GeneralHelpers.CenterAroundPoint(scaledPoints[scaledPoints.Length - 1], 5, 5));

                string str;
                if (Distance < 0)
                {
                    str = "∞";
                }
                else
                {
                    // The format has no required digits and two optional decimals: 12.345 gives
                    // "12.35" and 1234.5 gives "1234.5".
                    str = String.Format(CultureInfo.CurrentCulture, "{0} {1}", 
                        Distance.ToString("####.##", CultureInfo.CurrentCulture), DistanceUnits);
                }

                SizeF measure = graphics.MeasureString(str, Host.Font);

                // find the middle X-ish point of the drawn points, and which point it lies past
                float deltaX = scaledPoints[scaledPoints.Length - 1].X - scaledPoints[0].X;
                int middlePointFloor = 0;
                // The label centre X is the midpoint of the two end Xs; ends at 300 and 100 give
                // 200. Its Y comes from the first point whose X exceeds that midpoint, or from
                // point 0 when none does (both ends at the same X).
                float middleX = scaledPoints[0].X + (deltaX / 2.0f);
                for (int i = 0; i < scaledPoints.Length; i++)
                {
                    if (scaledPoints[i].X > middleX)
                    {
                        middlePointFloor = i;
                        break;
                    }
                }

                // halfway down the bottom half of the region, moved left and up by half the text box
                float deltaY = bounds.Height - scaledPoints[middlePointFloor].Y;
                // The label is centred halfway between that point and the bottom of the bounds.
                // With point Y 200 and height 480 the centre is 340, so the top is 340 -
                // textHeight/2.
                PointF textPoint = new PointF(
                    middleX - measure.Width / 2.0f, scaledPoints[middlePointFloor].Y + (deltaY / 2.0f) - measure.Height / 2.0f);

                // Background for it, because of perplexing background fill opacity
                RectangleF backRect = new RectangleF(textPoint, measure);
                // inflate this a bit.
                backRect.Inflate(8.0f, 8.0f);
                graphics.FillEllipse(textRectBrush, backRect);
                graphics.DrawEllipse(textRectPen, backRect);
                // actually draw the text
                graphics.DrawString(str, Host.Font, Brushes.Black, textPoint);
            }
        }


        /// <summary>
        /// Create a GDI region corresponding to this distance region scaled to the bounds, and output the scaled points.
        /// </summary>
        /// <param name="bounds">The bounds to scale to</param>
        /// <param name="points">Returns the scaled points</param>
        /// <returns>A new Region the caller is responsible for disposing</returns>
        private Region CreateGDIRegion(RectangleF bounds, out PointF[] points)
        {
            PointF[] scaledPoints = GetAllPoints(bounds);

            // Identify the corners of the entire diagram.
            int lastPointIdx = scaledPoints.Length - 1;
            // Point 0 and the last point are the two ends of the contour. Each end is dropped
            // straight down to bounds.Height - 1, the last pixel row (479 for a height of 480),
            // which closes the area beneath the contour.
            PointF bottomRightDataPoint = scaledPoints[0];
            PointF bottomRightDataPointWithLeftX = scaledPoints[lastPointIdx];
            PointF bottomRightCorner = new PointF(bottomRightDataPoint.X, bounds.Height - 1);
            PointF bottomLeftCorner = new PointF(bottomRightDataPointWithLeftX.X, bounds.Height - 1);

            // The sequence is p0, p0, p1 … p(n-2), p(n-1). The first point appears twice, so n
            // data points give n + 1 entries; 4 points give 5.
            List<PointF> finalPoints = new List<PointF>();
            finalPoints.Add(bottomRightDataPoint);
            for (int i = 0; i < lastPointIdx; i++)
            {
                finalPoints.Add(scaledPoints[i]);
            }
            finalPoints.Add(bottomRightDataPointWithLeftX);

            // Make sure we don't have an empty GraphicsPath; we cannot deal with it.
            if (finalPoints.Count == 2)
            {
                // Only a single data point gives exactly two entries (1 + 1). No region or points
                // come back, and PaintToGraphics then draws nothing.
                points = null;
                return null;
            }

            Region filledRegion;
            using (GraphicsPath tmpPath = new GraphicsPath())
            {
                List<PointF> closingPoints = new List<PointF>();
                closingPoints.Add(bottomLeftCorner);
                closingPoints.Add(bottomRightCorner);
                closingPoints.AddRange(finalPoints);

                // The closed path runs bottom-left corner, bottom-right corner, then the contour,
                // and back to the start. Tension 0 makes every segment straight, so the fill
                // matches the polyline that DrawLines draws.
                tmpPath.AddClosedCurve(closingPoints.ToArray(), 0.0f);
                filledRegion = new Region(tmpPath);
            }

            points = finalPoints.ToArray();

            // GraphicsPath disposed of.
            return filledRegion;
        }

        /// <summary>
        /// Identify points for use in textual representation of the image
        /// </summary>
        /// <returns>Identified points, as an array</returns>
        private PointF[] GetUniquePoints(RectangleF bounds)
        {
            if (ShadeDataPoints.Count == 0)
            {
                return null;
            }

            List<PointF> sidePoints = new List<PointF>();

            for (int i = 0; i < ShadeDataPoints.Count; i++)
            {
                ShadeDataPoint curPoint = ShadeDataPoints[i];
                // Null entries are skipped here, unlike in GetAllPoints and AllUnscaledPoints.
                if (curPoint == null)
                {
                    continue;
                }

                // scaled point on our image
                PointF scaledPoint = Host.GetDataPointScaled(curPoint, bounds);

                sidePoints.Add(scaledPoint);

                // don't need to do more points of this strike angle even if there are multiple distances
                // at this angle.
                List<int> allHere = curPoint.GetAllPointsHere(ShadeDataPoints);
                if (allHere.Count > 1)
                {
                    // Jump to the last index of this angle's group; the loop's i++ then resumes
                    // just past it, so only the group's first point is kept. This relies on
                    // GetAllPointsHere returning indices in ascending order.
                    i = allHere[allHere.Count - 1];
                }
            }
            if (sidePoints.Count == 0)
            {
                return null;
            }

            return sidePoints.ToArray();
        }

        /// <summary>
        /// Get all of our points scaled to fit an image of a certain size
        /// </summary>
        private PointF[] GetAllPoints(RectangleF bounds)
        {
            if (ShadeDataPoints.Count == 0)
            {
                return null;
            }

            List<PointF> sidePoints = new List<PointF>();

            for (int i = 0; i < ShadeDataPoints.Count; i++)
            {
                ShadeDataPoint curPoint = ShadeDataPoints[i];

                // scaled point on our image
                PointF scaledPoint = Host.GetDataPointScaled(curPoint, bounds);
                sidePoints.Add(scaledPoint);
            }

            if (sidePoints.Count == 0)
            {
                return null;
            }

            return sidePoints.ToArray();
        }

        /// <summary>
        /// Get all of our points un-scaled.
        /// </summary>
        private PointF[] AllUnscaledPoints
        {
            get
            {
                if (ShadeDataPoints.Count == 0)
                {
                    return null;
                }

                List<PointF> sidePoints = new List<PointF>();

                for (int i = 0; i < ShadeDataPoints.Count; i++)
                {
                    ShadeDataPoint curPoint = ShadeDataPoints[i];

                    // unscaled point
                    PointF scaledPoint = Host.GetDataPointUnscaled(curPoint);
                    sidePoints.Add(scaledPoint);
                }

                if (sidePoints.Count == 0)
                {
                    return null;
                }

                return sidePoints.ToArray();
            }

        }

        /// <summary>
        /// Determines whether this contour point extraction contains a point.
        /// </summary>
        /// <param name="controlPoint">The point at which to test location</param>
        /// <returns>True if the contained point of this extract object contains it, otherwise false.</returns>
        public bool ContainsPoint(PointF controlPoint)
        {
            // region exists only after a successful PaintToGraphics and is in the scaled
            // coordinates of that paint's bounds. Before the first paint every test returns false.
            if (region == null)
            {
                return false;
            }
            return region.IsVisible(controlPoint);
        }

        /// <summary>
        /// Determines whether this contour point extraction contains an unscaled point, i.e. one measured 
        /// between 0 and 1 the same as our contour data points without an origin-offset.
        /// </summary>
        /// <param name="unscaledControlPoint">The point at which to test location</param>
        /// <returns>True if the contained point of this extract object contains it, otherwise false.</returns>
        public bool ContainsUnscaledPoint(PointF unscaledControlPoint)
        {
            // Built lazily and cached until the next paint discards it. A null result (one point
            // or none) is not cached, so it is retried on every call.
            if (unscaledRegion == null)
            {
                unscaledRegion = CreateUnscaledGDIRegion;
            }
            if (unscaledRegion == null)
            {
                return false;
            }
            return unscaledRegion.IsVisible(unscaledControlPoint);
        }

        /// <summary>
        /// Create a GDI region corresponding to this distance region in our unscaled coordinates
        /// </summary>
        /// <returns>The new region, for the caller to dispose of</returns>
        public Region CreateUnscaledGDIRegion
        {
            get
            {
                // Each get builds a new Region owned by the caller. ContainsUnscaledPoint keeps
                // its copy in unscaledRegion, which Dispose releases.
                PointF[] allPoints = AllUnscaledPoints;
                // Rejecting one point or fewer excludes the single-point case, so the two-entry
                // path that CreateGDIRegion guards against cannot occur here.
                if (allPoints == null || allPoints.Length <= 1)
                {
                    return null;
                }

                // Identify the corners of the entire diagram.
                int lastPointIdx = allPoints.Length - 1;
                PointF bottomRightDataPoint = allPoints[0];
                PointF bottomRightDataPointWithLeftX = allPoints[lastPointIdx];
                // Same shape as CreateGDIRegion, but closed at Rectilinear.Height - 1 instead of
                // at the paint bounds.
                PointF bottomRightCorner = new PointF(bottomRightDataPoint.X, Rectilinear.Height - 1);
                PointF bottomLeftCorner = new PointF(bottomRightDataPointWithLeftX.X, Rectilinear.Height - 1);

                List<PointF> finalPoints = new List<PointF>();
                finalPoints.Add(bottomRightDataPoint);
                for (int i = 0; i < lastPointIdx; i++)
                {
                    finalPoints.Add(allPoints[i]);
                }
                finalPoints.Add(bottomRightDataPointWithLeftX);

                Region filledRegion;
                using (GraphicsPath tmpPath = new GraphicsPath())
                {
                    List<PointF> closingPoints = new List<PointF>();
                    closingPoints.Add(bottomLeftCorner);
                    closingPoints.Add(bottomRightCorner);
                    closingPoints.AddRange(finalPoints);

                    tmpPath.AddClosedCurve(closingPoints.ToArray(), 0.0f);
                    filledRegion = new Region(tmpPath);
                }
                return filledRegion;
            }
        }

        /// <summary>
        /// Gets/sets the Regions that can't be derived from our inner region.
        /// </summary>
        public List<RegionBlocking> RegionBlockingList
        {
            get
            {
                return _regionBlockingList;
            }
            set
            {
                _regionBlockingList = value;
            }
        }

        /// <summary>
        /// Creates a copy of this region, sharing its host.
        /// </summary>
        /// <returns>The new region</returns>
        public object Clone()
        {
            // The parameterless constructor is used, so RegionId is copied rather than regenerated
            // and the clone shares its source's id. If the source's ShadeDataPoints is null, the
            // clone's stays null. GDI objects and cached regions are not copied.
            DistanceObstructionRegion obj = new DistanceObstructionRegion();

            // ShadeDataPoint is cloneable
            if (ShadeDataPoints != null)
            {
                obj.ShadeDataPoints = new List<ShadeDataPoint>();
                foreach (ShadeDataPoint point in ShadeDataPoints)
                {
                    ShadeDataPoint newPt = (ShadeDataPoint)point.Clone();
                    obj.ShadeDataPoints.Add(newPt);
                }
            }

            // double is a primitive
            obj.Distance = Distance;

            // string is cloneable
            if (DistanceUnits != null)
            {
                // String.Clone returns the same instance; sharing it is harmless because strings
                // are immutable.
                obj.DistanceUnits = (string)DistanceUnits.Clone();
            }

            // IObstructionRegionHost is a reference
            if (Host != null)
            {
                obj.Host = Host;
            }

            // RegionBlocking is cloneable
            if (RegionBlockingList != null)
            {
                obj.RegionBlockingList = new List<RegionBlocking>();
                foreach (RegionBlocking region in RegionBlockingList)
                {
                    RegionBlocking newRegion = (RegionBlocking)region.Clone();
                    obj.RegionBlockingList.Add(newRegion);
                }
            }

            // Guid is a primitive
            obj.RegionId = RegionId;

            obj.ShadeType = this.ShadeType;

            return obj;
        }
    }
}
