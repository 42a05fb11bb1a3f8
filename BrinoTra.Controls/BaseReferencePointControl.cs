namespace BrinoTra.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using BrinoTra.Controls.Resources;
    using BrinoTra.Plugin.Types;
    using BrinoTra.Types;
    using BrinoTra.Types.ImageProcessing;
    using BrinoTra.Types.Serialization;
    using Month = BrinoTra.Plugin.Types.Month;

    public class BaseReferencePointControl : BasePathfinderControl
    {
        #region Fields and Settings Properties

        private IContainer components = null;
        protected static readonly Color DefaultCrossHairColor = Color.Red;
        protected static readonly Color DefaultCircleColor = Color.FromArgb(DefaultCircleOpacity, Color.Yellow);
        protected static readonly Color DefaultTextBackgroundColor = Color.FromArgb(DefaultTextBackgroundOpacity, Color.White);
        public static readonly Color DefaultAngleConnectorColor = Color.Red;
        protected static readonly Color NoTraceZoneBrushColor = Color.FromArgb(DefaultTextBackgroundOpacity, Color.LightGreen);
        protected const int DefaultCircleRadius = 15;
        protected const int DefaultCircleOpacity = 120;
        protected const int DefaultTextBackgroundOpacity = 150;
        protected const int TextBoxPadding = 3;


        protected Pen circlePen;
        protected Pen crossHairPen;
        protected Brush textBackgroundBrush;
        protected Brush noTraceZoneBrush;
        private Pen selectedPen;
        protected Pen connectingLinesPen;

        protected ReferencePointOptions referencePointOptions = ReferencePointOptions.Enabled;
        private ReferencePointEnum selectedReferencePoint = ReferencePointEnum.None;
        private bool showNoTraceZone = false;
        private DataOffset _lowestDataOffset = null;

        protected OffsetFactor levelOffset = new OffsetFactor(); // where is the level?
        protected OffsetFactor compassOffset = new OffsetFactor();
        protected OffsetFactor contrivedTopOffset = new OffsetFactor();
        protected OffsetFactor contrivedBottomOffset = new OffsetFactor();
        protected ReferencePointEnum movingReferencePoint = ReferencePointEnum.None;

        #endregion

        #region Events

        public delegate void ReferencePointMovedEventHandler(object sender, ReferencePointEnum referencePoint, bool wasReset);
        public event ReferencePointMovedEventHandler ReferencePointMoved;
        public event ReferencePointMovedEventHandler ReferencePointMoving;

        #endregion

        #region Disposal

        /// <summary>
        /// Pens and brushes are freed even when disposing is false. Each field is set to null so
        /// that calling this again does nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            if (circlePen != null)
            {
                circlePen.Dispose();
                circlePen = null;
            }

            if (connectingLinesPen != null)
            {
                connectingLinesPen.Dispose();
                connectingLinesPen = null;
            }

            if (crossHairPen != null)
            {
                crossHairPen.Dispose();
                crossHairPen = null;
            }

            if (noTraceZoneBrush != null)
            {
                noTraceZoneBrush.Dispose();
                noTraceZoneBrush = null;
            }

            if (selectedPen != null)
            {
                selectedPen.Dispose();
                selectedPen = null;
            }

            if (textBackgroundBrush != null)
            {
                textBackgroundBrush.Dispose();
                textBackgroundBrush = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer Generated Code

        private void InitializeComponent()
        {
            this.components = new Container();
        }

        #endregion

        protected override PointF GetImageRotationPoint(RectangleF bounds)
        {
            // The image turns around the level point, so the level point stays fixed on screen
            // when the image is rotated.
            return this.GetLevelPoint(bounds);
        }

        #region Properties

        public Color ConnectingLineColor
        {
            get { return connectingLinesPen.Color; }
            set { connectingLinesPen.Color = value; }
        }

        public int ConnectingLineWidth
        {
            get { return (int)connectingLinesPen.Width; }
            set { connectingLinesPen.Width = value; }
        }


        /// <summary>
        /// This method is used when a template is being created manually, in camera control mode, or when the sizing method is "specify distance between points".
        /// </summary>
        /// <param name="refDistance">The reference distance in millimeters.</param>
        public void SetReferenceDistance(float refDistance)
        {
            // These offsets are only ever read through CreateOffsetFactor and FisheyePoint, so the
            // points have to be set up first or the offsets stay at their defaults.
            this.contrivedTopOffset = this.CreateOffsetFactor(GeneralHelpers.OriginF);
            // The reference distance is the gap from the origin down to refDistance along Y.
            // GetReferenceDistance measures it back through the fisheye mapping.
            this.contrivedBottomOffset = this.CreateOffsetFactor(new PointF(0, refDistance)); //On the y-axis below the origin.  NOTE THAT THIS IS RELATIVE TO THE ORIGIN/LEVEL POINT.
            this.Invalidate();
        }

        public bool ShowNoTraceZone
        {
            get { return showNoTraceZone; }
            set
            {
                showNoTraceZone = value;
                this.Invalidate();
            }
        }

        public override RectangleF ClippingRectangle
        {
            get
            {
                return base.ClippingRectangle;
            }
            set
            {
                // Only a real change of the clip resets the points and raises the reset events.
                // Assigning the same rectangle again still passes it to the base class but leaves
                // the points where they are.
                if (value != this.ClippingRectangle)
                {
                    base.ClippingRectangle = value;
                    ResetReferencePoints();
                }
                else
                {
                    base.ClippingRectangle = value;
                }
            }
        }

        /// <summary>
        /// This changes the clip without calling ResetReferencePoints. Use it when the points are
        /// set on their own afterwards, for example from
        /// GetCorrectedReferencesBasedOnClippingRectangle.
        /// </summary>
        protected void SetClippingRectangleNoPointChanges(RectangleF newRectangle)
        {
            base.ClippingRectangle = newRectangle;
        }

        public void SetNoTraceRegionFromTemplate(TemplateReference templateReference)
        {
            // we take the lowest point (alt) of the shade line over all sample areas.
            // On the reference lines, that's south in the northern hemisphere and north of the southern hemisphere.
            Month northernOrSouthernMostMonth = templateReference.TemplateInfo.Hemisphere == Hemisphere.Northern ? Month.June : Month.December;

            Dictionary<Month, Dictionary<SampleHour, DataOffset>> offsetsOuter = templateReference.GetOrderedDataPoints(templateReference.LevelOffset.FisheyePoint(GeneralHelpers.OriginF, templateReference.ImageInfo.GetImage().Height), templateReference.ReferenceDistance);
            // This throws if the chosen month has no entry in the ordered data.
            Dictionary<SampleHour, DataOffset> offsetsOfLine = offsetsOuter[northernOrSouthernMostMonth];
            PointF levelPoint = this.GetLevelPoint();
            double referenceDistance = this.GetReferenceDistance();

            DataOffset lowestOffset = null;
            PointF lowestPoint = Point.Empty;

            foreach (KeyValuePair<SampleHour, DataOffset> kvp in offsetsOfLine)
            {
                DataOffset dataOffset = kvp.Value;
                if (dataOffset != null)
                {
                    PointF transformedPoint = dataOffset.Offset.FisheyePoint(levelPoint, referenceDistance);
                    // A larger Y is lower on screen, so this keeps the lowest point of the path.
                    // Null samples are skipped, and if every sample is null the earlier zone is
                    // kept.
                    if (lowestOffset == null || transformedPoint.Y > lowestPoint.Y)
                    {
                        lowestOffset = dataOffset;
                        lowestPoint = transformedPoint;
                    }
                }
            }

            if (lowestOffset != null)
            {
                // The lowest offset is rebuilt against this control's level point and reference
                // distance, so later painting maps it with this control's geometry rather than the
                // template's. This also changes the template's DataOffset object itself.
                lowestOffset.Offset = this.CreateOffsetFactorWRTLevel(ImageType.Fisheye, lowestPoint);
                _lowestDataOffset = lowestOffset;
            }
        }

        /// <summary>Normally, to create a new offset factor, you call CreateOffsetFactor(Point) on the BaseTemplateView class instance to compute it in templ, non-rect coordinates (i.e. everything is referenced to the origin, the center of the image).  Sometimes, however, you want to create an offset factor in rectilinear space.  In this case you call this method with the image type.</summary>
        /// <param name="imageType">Is the image in fisheye or rectilinear form?</param>
        /// <param name="pointOfInterest">The point that will be included in the returned data point.</param>
        /// <returns>An OffsetFactor containing the requested point, the camera points, and other applicable details.</returns>
        protected ShadeDataPoint CreateOffsetFactorWRTLevel(ImageType imageType, PointF pointOfInterest)
        {
            PointF level = this.GetLevelPoint();
            double refDistance = this.GetReferenceDistance( /* each line will have the same ref distance mapping */);

            OffsetFactor offsetFactor = new OffsetFactor(level, pointOfInterest, refDistance);
            offsetFactor.ImageType = imageType;
            // Only rectilinear images get azimuth and elevation read straight from the point.
            // Fisheye offsets keep what the constructor set.
            if (imageType == ImageType.Rectilinear)
            {
                double elevation = Rectilinear.GetRectElevation(pointOfInterest);
                double azimuth = Rectilinear.GetRectAzimuth(pointOfInterest);
                offsetFactor.Azimuth = azimuth;
                offsetFactor.Elevation = elevation;
            }

            ShadeDataPoint dataPoint = new ShadeDataPoint(offsetFactor);
            return dataPoint;
        }

        /// <remarks>This class assumes that the given dataOffset already has an offset factor with a destination point, and just changes it without destroying the other values of this data offset.</remarks>
        internal void MoveOffsetFactorWRTLevel(ShadeDataPoint dataPoint, PointF destinationPoint)
        {
            PointF level = this.GetLevelPoint();
            double refDistance = this.GetReferenceDistance( /* each line will have the same ref distance mapping */);

            // Only the destination and the level reference change. The data point's other fields
            // are kept.
            dataPoint.Update(OffsetReference.Level, level, destinationPoint, refDistance);
            if (dataPoint.ImageType == ImageType.Rectilinear)
            {
                double elevation = Rectilinear.GetRectElevation(destinationPoint);
                double azimuth = Rectilinear.GetRectAzimuth(destinationPoint);
                dataPoint.Azimuth = azimuth;
                dataPoint.Elevation = elevation;
            }
        }

        public ReferencePointOptions ReferencePointOptions
        {
            get { return referencePointOptions; }
            set
            {
                referencePointOptions = value;
                Invalidate();
            }
        }

        protected override void InitializeData()
        {
            // these objects need disposing in the dispose method
            float scale = WinFormScaleFont.FontScale;
            circlePen = new Pen(DefaultCircleColor, 4 * scale);
            crossHairPen = new Pen(DefaultCrossHairColor, scale);
            connectingLinesPen = new Pen(DefaultAngleConnectorColor, scale);
            textBackgroundBrush = new SolidBrush(DefaultTextBackgroundColor);
            noTraceZoneBrush = new SolidBrush(NoTraceZoneBrushColor);

            LinearGradientBrush brush = new LinearGradientBrush(new RectangleF(0, 0, 20 * scale, 20 * scale), Color.Orange, Color.Yellow, LinearGradientMode.ForwardDiagonal);
            // The pen owns this brush. Dispose only frees the pen.
            selectedPen = new Pen(brush, 5 * scale);
            // This is set before the Size and reset calls, so the level point starts out selected.
            this.SelectedReferencePoint = ReferencePointEnum.Level;
            this.Size = new Size(200, 200);
            this.ResetReferencePoints();
        }

        public OffsetFactor LevelOffset
        {
            get { return levelOffset; }
            set { levelOffset = value; }
        }

        public OffsetFactor CompassOffset
        {
            get { return compassOffset; }
            set { compassOffset = value; }
        }
        #endregion

        public void ResetReferencePoints()
        {
            // No image means no geometry to anchor to. The points keep their old offsets and no
            // events are raised.
            if (this._image == null)
            {
                return;
            }

            PointF centerOfFormScreen = GeneralHelpers.GetCenterOfRectangle(this.ClippingRectangle);

            // The starting spot lies far below the clip, 3.125 clip heights under the centre, so
            // it only sets the direction to straight down. FixCompassLocation then pulls it onto
            // the scene circle.
            PointF compassPoint = new PointF(centerOfFormScreen.X, centerOfFormScreen.Y + (3.125f * this.ClippingRectangle.Height));

            // Both offsets are rebuilt from fresh image points. Any earlier level or compass
            // placement is lost whenever the clipping rectangle changes. The level comes first,
            // so the compass circle is centred on the new level point.
            this.levelOffset = this.CreateOffsetFactor(centerOfFormScreen);
            compassPoint = this.FixCompassLocation(compassPoint);
            this.compassOffset = this.CreateOffsetFactor(compassPoint);

            // this tells the controlers to "cache" their reference distance and angle lines instead of using these from the settings dialog.
            this.DoReferencePointMoved(ReferencePointEnum.Level, true);
            this.DoReferencePointMoved(ReferencePointEnum.Compass, true);

            Invalidate();
        }

        #region Computational methods

        #endregion
        
        #region Drawing

        protected override void PaintToGraphics(Graphics graphics, RectangleF bounds)
        {
            base.PaintToGraphics(graphics, bounds);

            // The points are drawn only when both offsets exist and both have a sizing reference
            // distance that is not zero. Offsets that were never computed stay hidden instead of
            // being drawn at a false origin.
            if (this._image != null && this.referencePointOptions != ReferencePointOptions.Invisible && this.compassOffset != null && Math.Abs(compassOffset.SizingReferenceDistance - 0.0) > 0.00001 && this.levelOffset != null && Math.Abs(levelOffset.SizingReferenceDistance - 0.0) > 0.00001)
            {
                DrawReferencePoint(graphics, ReferencePointEnum.Level, bounds);
                DrawReferencePoint(graphics, ReferencePointEnum.Compass, bounds);
                ConnectReferencePoints(graphics, bounds);
            }

            if (this._lowestDataOffset != null && this.showNoTraceZone)
            {
                float lowestTop = this._lowestDataOffset.Offset.FisheyePoint(this.GetLevelPoint(bounds), this.GetReferenceDistance(bounds)).Y;
                // The zone starts 20 pixels below the lowest sun-path point, so the shading does
                // not cover the path itself.
                lowestTop += 20.0f;

                PointF topLeft = new PointF(0, lowestTop);
                // The shape runs to twice the control's width and height so it always reaches past
                // the visible edges, whatever the scale. The graphics clip trims what lies
                // outside.
                PointF topRight = new PointF(2 * Width, lowestTop);
                PointF bottomLeft = new PointF(0, 2 * Height);
                PointF bottomRight = new PointF(2 * Width, 2 * Height);

                using (GraphicsPath path = new GraphicsPath())
                {
                    path.AddLine(topLeft, topRight);
                    path.AddLine(topRight, bottomRight);
                    path.AddLine(bottomRight, bottomLeft);
                    path.AddLine(bottomLeft, topLeft);
                    using (Region area = new Region(path))
                    {
                        graphics.FillRegion(noTraceZoneBrush, area);
                    }
                }

                Size textSize = graphics.MeasureString(TextMessages.TracingIsNotNecessaryInT, this.Font).ToSize();
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                // The text is centred on the scaled clip width and placed 50 pixels under the
                // zone's top edge.
                PointF textLocation = new PointF((this.GetScaledClippingRectangle(bounds).Width - textSize.Width) / 2, topLeft.Y + 50);
                graphics.DrawString(TextMessages.TracingIsNotNecessaryInT, this.Font, Brushes.Black, textLocation);
            }
        }

        /// <summary>Connect the two reference points with a line</summary>
        protected void ConnectReferencePoints(Graphics destinationGraphics, RectangleF bounds)
        {
            destinationGraphics.DrawLine(connectingLinesPen, this.GetLevelPoint(bounds), this.GetCompassPoint(bounds));
        }

        #endregion

        #region Handling User Events

        protected override void HandleMouseDown(PointF mouseLocationUnscaled, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ReferencePointEnum type = FindReferencePointCloseTo(mouseLocationUnscaled);
                // Unless the option lets this point move, clicks on the points are ignored. Painting
                // still shows them unless the option is Invisible.
                if (type != ReferencePointEnum.None && this.IsMoveable(type))
                {
                    this.SelectedReferencePoint = type;
                    // The gap between the click and the point's centre is kept, so dragging does
                    // not make the point jump under the cursor.
                    this.SetClickModifiedPoint(this.GetReferencePoint(type), mouseLocationUnscaled);
                    this.StartMove(type);
                }
            }
        }

        protected override void HandleMouseMove(PointF mouseLocationUnscaled, MouseEventArgs e)
        {
            if (this.IsMoving())
            {
                PointF movingPoint = this.GetClickModifiedPoint(mouseLocationUnscaled);
                // Each mouse move replaces the offset, and a compass point being dragged is pulled
                // onto the scene circle. Moving is raised on each step and Moved only on release.
                this.SetReferencePoint(movingReferencePoint, movingPoint);
                this.DoReferencePointMoving(movingReferencePoint);
                Invalidate();
            }
            else
            {
                ReferencePointEnum type = FindReferencePointCloseTo(mouseLocationUnscaled);
                this.Cursor = (type != ReferencePointEnum.None && this.IsMoveable(type)) ? Cursors.Hand : Cursors.Default;
            }
        }

        protected override void HandleMouseUp(PointF mouseLocationUnscaled, MouseEventArgs e)
        {
            if (this.IsMoving())
            {
                // This is stored before EndMove, because EndMove resets movingReferencePoint to
                // None.
                ReferencePointEnum movedPoint = this.movingReferencePoint;
                PointF finalDestination = this.GetClickModifiedPoint(mouseLocationUnscaled);
                this.EndMove(finalDestination);
                this.DoReferencePointMoved(movedPoint);
            }
        }

        /// <summary>Enabled lets both points be dragged, CompassMoveable only the compass.</summary>
        private bool IsMoveable(ReferencePointEnum type)
        {
            return this.referencePointOptions == ReferencePointOptions.Enabled
                || (this.referencePointOptions == ReferencePointOptions.CompassMoveable && type == ReferencePointEnum.Compass);
        }

        public double GetReferenceDistance()
        {
            if (this.Image == null)
            {
                // Without an image this returns 1, so callers that divide by it do not divide by
                // zero.
                return 1;
            }
            double dist = GeneralHelpers.DistanceBetweenOffsets(this.contrivedTopOffset, this.contrivedBottomOffset, GeneralHelpers.OriginF, this.Image.Height);
            return dist;
        }

        protected double GetReferenceDistance(RectangleF bounds)
        {
            // This uses Image directly and has no check for null, so it must only be called while
            // an image is loaded.
            PointF point1 = this.ImagePointToCroppedBoundsPoint(this.contrivedTopOffset.FisheyePoint(GeneralHelpers.OriginF, this.Image.Height), bounds);
            PointF point2 = this.ImagePointToCroppedBoundsPoint(this.contrivedBottomOffset.FisheyePoint(GeneralHelpers.OriginF, this.Image.Height), bounds);
            return GeneralHelpers.DistanceBetweenPoints(point1, point2);
        }

        #region Supporting Methods

        private void DrawReferencePoint(Graphics graphics, ReferencePointEnum referencePoint, RectangleF bounds)
        {
            RectangleF boundingRectangle = this.GetBoundingRectangleForCircle(referencePoint, bounds);
            PointF centerPoint = this.GetReferencePoint(referencePoint, bounds);

            graphics.DrawEllipse(this.GetCirclePen(referencePoint), boundingRectangle);
            if (referencePoint == ReferencePointEnum.Level)
            {
                graphics.DrawLine(crossHairPen, new PointF(centerPoint.X, centerPoint.Y - DefaultCircleRadius), new PointF(centerPoint.X, centerPoint.Y + DefaultCircleRadius));
                graphics.DrawLine(crossHairPen, new PointF(centerPoint.X - DefaultCircleRadius, centerPoint.Y), new PointF(centerPoint.X + DefaultCircleRadius, centerPoint.Y));
            }

            string text = referencePoint == ReferencePointEnum.Level ? TextMessages.Level : TextMessages.BelowCompass;
            Size textSize = graphics.MeasureString(text, this.Font).ToSize();
            // The label sits to the upper right of the circle, at the unscaled radius plus the
            // padding.
            PointF upperLeftOfText = new PointF(centerPoint.X + DefaultCircleRadius + TextBoxPadding, centerPoint.Y - DefaultCircleRadius - TextBoxPadding);
            RectangleF textRect = new RectangleF(upperLeftOfText, textSize);
            graphics.FillRectangle(textBackgroundBrush, textRect);
            graphics.DrawString(text, this.Font, Brushes.Black, upperLeftOfText);
        }

        private Pen GetCirclePen(ReferencePointEnum referencePoint)
        {
            if (this.SelectedReferencePoint != referencePoint)
            {
                return circlePen;
            }
            else
            {
                return selectedPen;
            }
        }

        protected RectangleF GetBoundingRectangleForCircle(ReferencePointEnum referencePoint, RectangleF bounds)
        {
            PointF centerPoint = this.GetReferencePoint(referencePoint, bounds);
            RectangleF boundingRectangle = new RectangleF(centerPoint.X - DefaultCircleRadius, centerPoint.Y - DefaultCircleRadius, 2 * DefaultCircleRadius, 2 * DefaultCircleRadius);
            return boundingRectangle;
        }

        protected void SetReferencePointOffset(ReferencePointEnum referencePointEnum, OffsetFactor newOffset)
        {
            switch (referencePointEnum)
            {
                case ReferencePointEnum.Level: LevelOffset = newOffset; break;
                case ReferencePointEnum.Compass: CompassOffset = newOffset; break;
            }
        }

        protected PointF GetReferencePoint(ReferencePointEnum referencePointEnum)
        {
            switch (referencePointEnum)
            {
                case ReferencePointEnum.Level:
                    return this.GetLevelPoint();
                case ReferencePointEnum.Compass:
                    return this.GetCompassPoint();
                default:
                    return PointF.Empty;
            }
        }

        protected PointF GetReferencePoint(ReferencePointEnum referencePointEnum, RectangleF bounds)
        {
            switch (referencePointEnum)
            {
                case ReferencePointEnum.Level:
                    return this.GetLevelPoint(bounds);
                case ReferencePointEnum.Compass:
                    return this.GetCompassPoint(bounds);
                default:
                    return PointF.Empty;
            }
        }

        /// <summary>Don't call this, call <see cref="EndMove"/>.  This is a helper method for that method.</summary>
        protected void SetReferencePoint(ReferencePointEnum referencePointEnum, PointF point)
        {
            if (referencePointEnum == ReferencePointEnum.Compass)
            {
                point = FixCompassLocation(point);
            }

            this.SetReferencePointOffset(referencePointEnum, CreateOffsetFactor(point));
        }

        public PointF GetLevelPoint()
        {
            PointF levelPoint = GeneralHelpers.OriginF;
            // A level offset without a sizing distance falls back to the image centre. An image of
            // zero height falls back to the origin.
            if (levelOffset.SizingReferenceDistance > 0.0 && this.Image.Height > 0)
            {
                levelPoint = levelOffset.FisheyePoint(GeneralHelpers.OriginF, Image.Height);
            }
            else if (Image.Height > 0)
            {
                levelPoint = new PointF(Image.Width / 2f, Image.Height / 2f);
            }

            return levelPoint;
        }

        public PointF GetLevelPoint(RectangleF bounds)
        {
            return ImagePointToCroppedBoundsPoint(this.GetLevelPoint(), bounds);
        }

        public PointF GetCompassPoint()
        {
            // Unlike the level point, this has no fallback, so the compass offset must already be
            // set.
            return compassOffset.FisheyePoint(GeneralHelpers.OriginF, Image.Height);
        }

        public PointF GetCompassPoint(RectangleF bounds)
        {
            return ImagePointToCroppedBoundsPoint(this.GetCompassPoint(), bounds);
        }

        protected ReferencePointEnum FindReferencePointCloseTo(PointF pointToCheck)
        {
            // The level point reacts within 4 times the circle radius, but the compass only within
            // 1 times, and level is checked first. Where the two zones overlap, the level point
            // wins.
            RectangleF levelHit = GetLevelHitRectangle(pointToCheck);
            RectangleF compassHit = GetHitRectangle(pointToCheck);

            if (levelHit.Contains(this.GetReferencePoint(ReferencePointEnum.Level)))
            {
                return ReferencePointEnum.Level;
            }
            else if (compassHit.Contains(this.GetReferencePoint(ReferencePointEnum.Compass)))
            {
                return ReferencePointEnum.Compass;
            }

            return ReferencePointEnum.None;
        }

        protected virtual RectangleF GetHitRectangle(PointF referencePoint)
        {
            float radius = DefaultCircleRadius * WinFormScaleFont.FontScale;
            RectangleF hitRectangle = new RectangleF(referencePoint.X - radius, referencePoint.Y - radius, radius * 2, radius * 2);
            return hitRectangle;
        }

        protected RectangleF GetLevelHitRectangle(PointF referencePoint)
        {
            float radius = DefaultCircleRadius * 4 * WinFormScaleFont.FontScale;
            RectangleF hitRectangle = new RectangleF(referencePoint.X - radius, referencePoint.Y - radius, radius * 2, radius * 2);
            return hitRectangle;
        }

        protected virtual bool IsMoving()
        {
            return movingReferencePoint != ReferencePointEnum.None;
        }

        protected virtual void StartMove(ReferencePointEnum referencePoint)
        {
            movingReferencePoint = referencePoint;
            // Capturing the mouse keeps the move and release events coming to this control even
            // after the cursor leaves it.
            this.Capture = true;
        }

        protected virtual void EndMove(PointF destinationPoint)
        {
            this.SetReferencePoint(movingReferencePoint, destinationPoint);
            movingReferencePoint = ReferencePointEnum.None;
            this.Capture = false;
            Invalidate();
        }

        /// <summary>Call this to announce that the reference point was just moved.  Classes which are instances of this class can offer public or internal mechanisms for setting the compass and level points manually and should call this method after they've been set.  This class itself calls this method in <see cref="HandleMouseUp"/>, the method that responds to the user manually placing either reference point.</summary>
        protected void DoReferencePointMoved(ReferencePointEnum referencePoint)
        {
            this.DoReferencePointMoved(referencePoint, false);
        }

        /// <summary>Call this to announce that the reference point was just moved.  Classes which are instances of this class can offer public or internal mechanisms for setting the compass and level points manually and should call this method after they've been set.  This class itself calls this method in <see cref="HandleMouseUp"/>, the method that responds to the user manually placing either reference point.</summary>
        protected void DoReferencePointMoved(ReferencePointEnum referencePoint, bool wasReset)
        {
            if (this.ReferencePointMoved != null)
            {
                this.ReferencePointMoved(this, referencePoint, wasReset);
            }
        }

        protected void DoReferencePointMoving(ReferencePointEnum referencePoint)
        {
            if (this.ReferencePointMoving != null)
            {
                this.ReferencePointMoving(this, referencePoint, false);
            }
        }

        /// <summary>When the user adjusts the clipping rectangle, we want to keep the reference distance for points consistent.  This method based off the existing level reference points, determines its distance from the center and then computes a new reference point, offset by that distance.  This assumes that we're dealing with an image which still has a small amount of overhang on its sides and only changes the cropping rectangle slightly.</summary>
        /// <param name="newLevelOffset">The computed new level reference point.</param>
        /// <param name="newCompassOffset">The computed new compass reference point (calculated by running movement factors over the existing).</param>
        public void GetCorrectedReferencesBasedOnClippingRectangle(out OffsetFactor newLevelOffset, out OffsetFactor newCompassOffset)
        {
            PointF center = GeneralHelpers.GetCenterOfRectangle(this.ClippingRectangle);
            PointF levelPoint = this.GetLevelPoint();
            // Each point moves only half the way from the level point to the new clip centre, and
            // the compass moves by the same amount, so the line between them keeps its length and
            // angle. For example, a centre at (500,400) and a level point at (480,380) move both
            // points by (10,10).
            float xChange = ((center.X - levelPoint.X) / 2.0f);
            float yChange = ((center.Y - levelPoint.Y) / 2.0f);
            PointF compassPoint = this.GetCompassPoint();
            compassPoint.X += xChange;
            compassPoint.Y += yChange;

            levelPoint.X += xChange;
            levelPoint.Y += yChange;

            newLevelOffset = CreateOffsetFactor(levelPoint);
            // The compass is not passed through FixCompassLocation here, so it may sit off the new
            // scene circle until it is next moved.
            newCompassOffset = CreateOffsetFactor(compassPoint);
        }

        private ReferencePointEnum SelectedReferencePoint
        {
            get { return selectedReferencePoint; }
            set
            {
                selectedReferencePoint = value;
                Invalidate();
            }
        }

        protected override void HandleKeyMove(int xChange, int yChange)
        {
            // The move is worked out in Bounds space and converted back to image space, so a key
            // step is a screen pixel whatever the zoom.
            PointF referencePoint = this.GetReferencePoint(SelectedReferencePoint, this.Bounds);
            if (SelectedReferencePoint == ReferencePointEnum.Level)
            {
                referencePoint.X += xChange;
                referencePoint.Y += yChange;
            }
            else
            {
                // The angle is taken from the unscaled image points. Only the direction is used,
                // and a uniform scale keeps it unchanged, so it fits with the scaled radius and
                // level point below.
                float angleToMove = (float)GeneralHelpers.AngleForLine(this.GetLevelPoint(), this.GetCompassPoint(), Axis.PositiveY);
                // Holding a nudge of magnitude 5 on either axis steps the compass one degree
                // (2π/360 ≈ 0.01745 rad); any other step moves it an eighth of a degree (2π/2880 ≈
                // 0.00218 rad). Only the size 5 is tested, so other large steps still move by the
                // fine amount.
                float smallestAngle = Math.Abs(xChange) == 5 || Math.Abs(yChange) == 5 ? (1.0f / 360.0f) * 2.0f * (float)Math.PI : (1.0f / (360.0f * 8.0f)) * 2.0f * (float)Math.PI;
                // Right or up turns the compass one way and left or down the other. The direction
                // comes from the sign alone, so the size of the nudge never changes the step
                // beyond the one-degree or eighth-degree choice above.
                angleToMove += xChange > 0 || yChange < 0 ? smallestAngle : -1 * smallestAngle;

                RectangleF clippingRectangleScaled = this.GetScaledClippingRectangle(this.Bounds);
                float minDimension = Math.Min(clippingRectangleScaled.Width, clippingRectangleScaled.Height);
                // Radius of the scene circle: 45% of the smaller clipping side, measured here in
                // scaled bounds space. For example, a 400 x 300 clip gives 0.45 * 300 = 135.
                // FixCompassLocation uses the same 0.45 factor in image space, so a keyed move
                // lands on the same circle.
                float radius = minDimension * 0.45f;
                // The angle is measured from north, so the sine gives the X leg and the cosine
                // gives the Y leg. At an angle of 0 the point sits directly below the level point,
                // because image Y grows downward.
                float xLegOfTriangle = (float)(radius * Math.Sin(angleToMove));
                float yLegOfTriangle = (float)(radius * Math.Cos(angleToMove));
                PointF levelPointScaled = this.GetLevelPoint(this.Bounds);
                referencePoint = new PointF(xLegOfTriangle + levelPointScaled.X, yLegOfTriangle + levelPointScaled.Y);
            }

            PointF unscaled = this.CroppedBoundsPointToImagePoint(referencePoint, this.Bounds);
            this.SetReferencePoint(this.SelectedReferencePoint, unscaled);
            // Every keyed nudge raises Moved right away. No Moving event is raised first.
            this.DoReferencePointMoved(selectedReferencePoint, false);
            Invalidate();
        }

        protected override void HandleTab(bool forwards)
        {
            // Any selection other than Level, None included, moves to Level. The forwards flag is
            // not used, since there are only two points.
            ReferencePointEnum nextSelected = (this.SelectedReferencePoint == ReferencePointEnum.Level ? ReferencePointEnum.Compass : ReferencePointEnum.Level);
            this.SelectedReferencePoint = nextSelected;
        }

        /// <summary>Fixes the location of the compass point to be on the circle of the scene.  Changes it if it is not.  Does not correct its height above or below the level point.  The reason this takes a point as the argument instead of referencing compassPoint is because we want this method to work before assigning the location to the compass point in the constructor.</summary>
        /// <param name="suggestedLocationUnscaled">The unscaled location of where ideally the compass point should live.</param>
        /// <returns>A location resulting from <paramref name="suggestedLocationUnscaled"/> after being forced onto the scene circle.</returns>
        protected PointF FixCompassLocation(PointF suggestedLocationUnscaled)
        {
            // This reads the level point as it is now. The level offset therefore has to be set
            // before the compass is fixed to it, otherwise the compass lands on a circle around
            // the old level point.
            PointF scaledLevelPoint = this.GetLevelPoint();
            // Only the direction from the level point to the suggested spot survives. Its distance
            // is thrown away, so any point at all, even one far off the image, is pulled back onto
            // the circle of radius 0.45 * min(clip width, clip height) around the level point.
            float angleToMove = (float)GeneralHelpers.AngleForLine(scaledLevelPoint, suggestedLocationUnscaled, Axis.PositiveY);
            float minDimension = Math.Min(this.ClippingRectangle.Width, this.ClippingRectangle.Height);
            float radius = minDimension * 0.45f;
            float xLegOfTriangle = (float)(radius * Math.Sin(angleToMove));
            float yLegOfTriangle = (float)(radius * Math.Cos(angleToMove));
            return new PointF(xLegOfTriangle + scaledLevelPoint.X, yLegOfTriangle + scaledLevelPoint.Y);
        }
        #endregion

        #endregion
    }
}
