using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;
using OpenCvSharp;
using BrinoTra.Controls.Resources;
using BrinoTra.Plugin.Types;
using BrinoTra.Types;
using BrinoTra.Types.ImageProcessing;
using BrinoTra.Types.Serialization;
using Math=System.Math;

namespace BrinoTra.Controls
{
    public class CroppingControl : BasePathfinderControl
    {
        private const int DeltaThreshold = 8;
        private const int MaxStdDev = 20;


        #region Data members

        private OffsetFactor _leftCropMark;
        private OffsetFactor _rightCropMark;
        private OffsetFactor _topCropMark;
        private OffsetFactor _bottomCropMark;
        private readonly List<OffsetFactor> _cropMarks;

        private System.ComponentModel.IContainer components;

        private Size _verticalCropSize = Size.Empty;
        private Size _horizontalCropSize = Size.Empty;

        private CropMark _movingCropMark = CropMark.None;
        private readonly Brush _translucentBrush = new SolidBrush(Color.FromArgb(180, Color.White));

        private bool _drawSkewFactor = true;

        private CropMark _selectedCropMark = CropMark.Left;

        private PointF _levelCenter = new PointF(0, 0);


        /// <summary>
        /// Event for when a crop mark is changed.
        /// </summary>
        public event EventHandler OnCropChanged;

        #endregion // Data members

        #region Helper Enumerations

        /// <summary>
        /// Cropping marks
        /// </summary>
        protected enum CropMark
        {
            /// <summary> Top cropping marker </summary>
            Top,
            /// <summary> Right cropping marker </summary>
            Right,
            /// <summary> Bottom cropping marker </summary>
            Bottom,
            /// <summary> Left cropping marker </summary>
            Left,
            /// <summary> Point is empty </summary>
            None,
        }

        #endregion //Helper Enumerations

        /// <summary>
        /// Standard constructor.
        /// </summary>
        public CroppingControl()
        {
            InitializeComponent();
            _cropMarks = new List<OffsetFactor>();
        }

        /// <summary> Indicates to show the skew factor on the crop screen </summary>
        public bool DrawSkewFactor
        {
            get { return _drawSkewFactor; }
            set
            {
                _drawSkewFactor = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Pad the image for scanning the sky below horizon
        /// </summary>
        /// <param name="pixelBoundary"> The number of pixels to add to the edge of the image</param>
        public void PadImage(int pixelBoundary)
        {
            if (_image == null)
            {
                return;
            }
            
            int width = Image.Width + (pixelBoundary * 2);
            int height = Image.Height + (pixelBoundary * 2);

            // The new bitmap is cleared to white before the original is drawn unscaled at the
            // offset, so the border stays white.
            Bitmap largerImage = new Bitmap(Image, new Size(width, height));

            int left =  pixelBoundary;
            int top = pixelBoundary;

            // redraw the image
            using (Graphics g = Graphics.FromImage(largerImage))
            {
                g.FillRectangle(Brushes.White, new Rectangle(0, 0, width, height));
                g.DrawImageUnscaled(Image, new Point(left, top));
            }

            // Passing true skips image manipulation, and SetImage resets the crop marks to the
            // padded image.
            SetImage(largerImage, 1, true);
            Invalidate();
        }

        #region Overridden methods

        /// <summary>
        /// Method executed when the control is resized.
        /// Used to adjust the size of the crop marks.
        /// </summary>
        /// <param name="e">Event information</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            
            // The handles are 5% of the control height, scaled by the font. The thin side is a
            // quarter of that. For example, a height of 400 at scale 1 gives 20 by 5.
            double calc = ClientRectangle.Height * 0.05 * WinFormScaleFont.FontScale;
            
            int size = (int)Math.Round(calc);
            int halfSize = (int)Math.Round(calc * 0.25);

            _verticalCropSize = new Size(halfSize, size);
            _horizontalCropSize = new Size(size, halfSize);
        }

        /// <summary>
        /// Method to draw the control onto a graphics object.
        /// Used for drawing and saving to files.
        /// </summary>
        /// <param name="graphics">Graphics object to draw to</param>
        /// <param name="bounds">Bounds in which drawing occurrs (and scaled if needed)</param>
        protected override void PaintToGraphics(Graphics graphics, RectangleF bounds)
        {
            // Draw background (provides black borders if needed)
            base.PaintToGraphics(graphics, bounds);

            if (_leftCropMark == null)
            {
                // No image, don't draw the cropping markers
                return;
            }
            
            DrawCropBox(graphics, bounds);
            DrawCropMark(graphics, bounds, CropMark.Left);
            DrawCropMark(graphics, bounds, CropMark.Right);
            DrawCropMark(graphics, bounds, CropMark.Top);
            DrawCropMark(graphics, bounds, CropMark.Bottom);

            if (_drawSkewFactor)
            {
                var heightToWidthText = String.Format(CultureInfo.CurrentCulture, TextMessages.HeightToWidthFactorIdeal +
                                GetSkewFactor().ToString("0.0000", CultureInfo.CurrentCulture));

                SizeF calculatedSize = graphics.MeasureString(heightToWidthText, Font);

                // The skew text is placed on the control's own bottom edge, not the drawing
                // bounds.
                Point textRectLocation = new Point(0, (int)(Bounds.Height-calculatedSize.Height));

                graphics.FillRectangle(_translucentBrush, new Rectangle(textRectLocation, calculatedSize.ToSize()));

                graphics.DrawString(heightToWidthText, Font, Brushes.Black, textRectLocation);
            }
        }
        #endregion

        #region Cropping structures

        /// <summary>
        /// Draws a cropping structure onto the graphics object.
        /// </summary>
        /// <param name="graphics">Graphics object to draw the marks onto</param>
        /// <param name="destinationBounds">Size of the modified image after being placed into the graphics surface</param>
        /// <param name="cropMark">Cropping mark to draw</param>
        /// <remarks>Cropping teardrops are drawn at the end of each cropping line, and have a size relative to the control.</remarks>
        private void DrawCropMark(Graphics graphics, RectangleF destinationBounds, CropMark cropMark)
        {
            Rectangle hitRectangle = Rectangle.Round(GetHitRectangle(destinationBounds, cropMark, false));

            graphics.FillRectangle(((cropMark == _selectedCropMark) ? Brushes.Orange : Brushes.Black), hitRectangle);
            graphics.DrawRectangle(Pens.White, hitRectangle);

            hitRectangle.Inflate(-2, -2);
            graphics.DrawRectangle(Pens.Gray, hitRectangle);
        }

        /// <summary>
        /// Gets the bounding box to the cropping structure with the given direction
        /// </summary>
        /// <param name="destinationBounds">the reference bounds to get the rectangle within</param>
        /// <param name="cropMark">The cropping mark type to get the bounding box for</param>
        /// <param name="mouseInept">indicates to use a bounding box made just for mouse hits</param>
        /// <returns>Bounding rectangle</returns>
        private RectangleF GetHitRectangle(RectangleF destinationBounds, CropMark cropMark, bool mouseInept)
        {
            PointF cropHandle = GetCropHandlePoint(cropMark, destinationBounds);

            SizeF choiceRect;
            switch (cropMark)
            {
                case CropMark.Left:
                case CropMark.Right:
                    choiceRect = _verticalCropSize;
                    break;
                case CropMark.Top:
                case CropMark.Bottom:
                    choiceRect = _horizontalCropSize;
                    break;
                default:
                    Debug.Fail("Invalid cropping type");
                    return RectangleF.Empty;
            }

            RectangleF hitRect = cropHandle.CenterAroundPoint(choiceRect.Width, choiceRect.Height);

            if (mouseInept)
            {
                // Mouse dragging both crops on a close up image
                var mouseDragging = 20*WinFormScaleFont.FontScale;

                // Inflate grows every side, so the shift of half the amount moves the box up and
                // left instead of centring it.
                hitRect.Inflate(mouseDragging, mouseDragging);

                // re-center after the inflation
                hitRect.X -= mouseDragging/2;
                hitRect.Y -= mouseDragging/2;
            }

            return hitRect;
        }

        /// <summary>
        /// Gets the bounding box to the cropping structure with the given direction
        /// </summary>
        /// <param name="cropMark">The cropping mark type to get the bounding box for</param>
        /// <param name="mouseInept">indicates to use a bounding box made just for mouse hits</param>
        /// <returns>Bounding rectangle</returns>
        private RectangleF GetHitRectangle(CropMark cropMark, bool mouseInept)
        {
            return GetHitRectangle(ClippingRectangle, cropMark, mouseInept);
        }

        /// <summary>
        /// Method to get a cropping mark point
        /// </summary>
        /// <param name="cropMark">Cropping Mark to get the coordinate of</param>
        /// <param name="destinationBounds">Drawable bounds to scale the cropping mark to</param>
        /// <returns>Point where the cropping mark is at</returns>
        private PointF GetCropMarkPoint(CropMark cropMark, RectangleF destinationBounds)
        {
            PointF imageBoundsPoint = GetCropMarkPoint(cropMark);

            return ImagePointToCroppedBoundsPoint(imageBoundsPoint, destinationBounds);
        }

        /// <summary>
        /// Method to get a cropping mark point
        /// </summary>
        /// <param name="cropMark">Cropping Mark to get the coordinate of</param>
        /// <returns>Gets the point where the cropping mark is at</returns>
        private PointF GetCropMarkPoint(CropMark cropMark)
        {
            return GetCropMark(cropMark).FisheyePoint(GeneralHelpers.OriginF, Image.Height);
        }

        /// <summary>
        /// Method to get a cropping handle point
        /// </summary>
        /// <param name="cropMark">Cropping handle to get the coordinate of</param>
        /// <param name="destinationBounds">Rectangle representing the bounds to draw on</param>
        /// <returns>Point where the cropping mark is at</returns>
        private PointF GetCropHandlePoint(CropMark cropMark, RectangleF destinationBounds)
        {
            PointF imageBoundsPoint = GetCropHandlePoint(cropMark);

            return ImagePointToCroppedBoundsPoint(imageBoundsPoint, destinationBounds);
        }

        /// <summary>
        /// Method to get a cropping handle point
        /// </summary>
        /// <param name="cropMark">Cropping handle to get the coordinate of</param>
        /// <returns>Gets the point where the cropping mark is at</returns>
        private PointF GetCropHandlePoint(CropMark cropMark)
        {
            PointF imagePoint = GetCropMarkPoint(cropMark);

            float xChange = 0;
            float yChange = 0;
            
            switch (cropMark)
            {
                case CropMark.Left:
                    // The handle sits beside the crop line. It is moved one handle-width inward
                    // when the mark is near the image edge, and two widths outward otherwise, so
                    // it stays visible.
                    xChange = (imagePoint.X <= 2 * _verticalCropSize.Width) ? _verticalCropSize.Width : -2 * _verticalCropSize.Width;
                    break;
                case CropMark.Right:
                    xChange = (imagePoint.X >= ClippingRectangle.Width - 2 * _verticalCropSize.Width) ? -_verticalCropSize.Width : 2 * _verticalCropSize.Width;
                    break;
                case CropMark.Top:
                    yChange = (imagePoint.Y <= 2 * _horizontalCropSize.Height) ? _horizontalCropSize.Height : -2 * _horizontalCropSize.Height;
                    break;
                case CropMark.Bottom:
                    yChange = (imagePoint.Y >= ClippingRectangle.Height - 2 * _horizontalCropSize.Height) ? -_horizontalCropSize.Height : 2 * _horizontalCropSize.Height;
                    break;
                default:
                    return PointF.Empty;
            }
            imagePoint.X += xChange;
            imagePoint.Y += yChange;

            return imagePoint;
        }

        /// <summary>
        /// Method to get a cropping mark offset factor
        /// </summary>
        /// <param name="cropMark">Cropping Mark to get the coordinate of</param>
        /// <returns>Gets the offset factor where the mark is at</returns>
        protected OffsetFactor GetCropMark(CropMark cropMark)
        {
            // The list is indexed by the enum value. ResetCropMarks adds the marks in Top, Right,
            // Bottom, Left order to match.
            return _cropMarks[(int) cropMark];
        }

        /// <summary>
        /// Begins to attempt to move the control.
        /// </summary>
        /// <param name="unscaledLocation">Current unscaled point of click</param>
        /// <param name="e">Event Information</param>
        protected override void HandleMouseDown(PointF unscaledLocation, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                CropMark clickCloseToCrop = FindCropMarkCloseTo(unscaledLocation);
                if (clickCloseToCrop != CropMark.None)
                {
                    _selectedCropMark = clickCloseToCrop;
                    SetClickModifiedPoint(GetCropMarkPoint(clickCloseToCrop), unscaledLocation);
                    StartMove(clickCloseToCrop);
                }
            }
        }

        /// <summary>
        /// Gets the image cropped to the bounds of the cropping rectangles.
        /// </summary>
        /// <returns>Cropped image</returns>
        public Image GetCroppedImage()
        {
            using (Graphics graphics = Graphics.FromImage(_image))
            {
                RectangleF cropRectangle = GetCropMarkRectangle();
                // The cropped bitmap keeps the source image's resolution. Its size is truncated
                // from the float rectangle.
                Bitmap croppedImage = new Bitmap((int)cropRectangle.Width, (int)cropRectangle.Height, graphics);
                using (Graphics croppingGraphics = Graphics.FromImage(croppedImage))
                {
                    // Put a white backdrop just in case
                    croppingGraphics.FillRectangle(Brushes.White, cropRectangle);
                    
                    // Copy the image from the cropping rectangle to the new image
                    croppingGraphics.DrawImage(Image, new RectangleF(0, 0, cropRectangle.Width, cropRectangle.Height), cropRectangle, GraphicsUnit.Pixel);
                }
                return croppedImage;
            }
        }

        /// <summary>
        /// Get the current position of the cropping rectangle, relative to the current image.
        /// </summary>
        /// <returns>The cropping rectangle.</returns>
        public RectangleF GetCropMarkRectangle()
        {
            // Just find the points that create the rectangle.
            PointF left = GetCropMarkPoint(CropMark.Left);
            PointF right = GetCropMarkPoint(CropMark.Right);
            PointF top = GetCropMarkPoint(CropMark.Top);
            PointF bottom = GetCropMarkPoint(CropMark.Bottom);

            return new RectangleF(left.X, top.Y, right.X - left.X, bottom.Y - top.Y);
        }

        /// <summary>
        /// Get the current position of the cropping rectangle, relative to the current image.
        /// Note: this rectangle accounts for the skew factor, and so won't utilize the original four markers
        /// </summary>
        /// <returns>The cropping rectangle.</returns>
        public RectangleF GetSkewAdjustedCropMarkRectangle()
        {
            // Just find the points that create the rectangle.
            var skewFactor = GetSkewFactor();
            // The shorter side is stretched by the skew factor so the rectangle becomes square.
            // For example, a 100 by 150 crop with skew 1.5 becomes 150 by 150.
            var scalingX = (skewFactor >= 1 ? skewFactor : 1);
            var scalingY = (skewFactor < 1 ? (1 / skewFactor) : 1);

            var normalRectangle = GetCropMarkRectangle();
            // These are the position-to-size ratios, not midpoints. The growth is first centred
            // and then shifted by that ratio.
            var normalMidPointX = normalRectangle.X / normalRectangle.Width;
            var normalMidPointY = normalRectangle.Y / normalRectangle.Height;
            var rect = new RectangleF(normalRectangle.Location,
                                      new SizeF(normalRectangle.Width * scalingX,
                                                normalRectangle.Height * scalingY));
            // The rectangle is first grown evenly about its centre.
            rect.X -= (rect.Width - normalRectangle.Width) / 2f;
            rect.Y -= (rect.Height - normalRectangle.Height) / 2f;

            var moveX = (rect.Width - normalRectangle.Width) * normalMidPointX;
            var moveY = (rect.Height - normalRectangle.Height) * normalMidPointY;
            rect.X += moveX;
            rect.Y += moveY;
            return rect;
        }

        /// <summary>
        /// Sets the cropping markers to fit the given rectangle.
        /// </summary>
        /// <param name="rectangle">Rectangle to fit the markers to</param>
        public void SetCropMarkRectangle(RectangleF rectangle)
        {
            float centerX = rectangle.X + rectangle.Width / 2;
            float centerY = rectangle.Y + rectangle.Height / 2;

            // No side-to-side correction is applied here, because each mark is already placed on
            // the rectangle's centre lines.
            SetCropMarkPointNoAdjustment(CropMark.Left, new PointF(rectangle.X, centerY));
            SetCropMarkPointNoAdjustment(CropMark.Right, new PointF(rectangle.X + rectangle.Width, centerY));
            SetCropMarkPointNoAdjustment(CropMark.Top, new PointF(centerX, rectangle.Y));
            SetCropMarkPointNoAdjustment(CropMark.Bottom, new PointF(centerX, rectangle.Y + rectangle.Height));

            Invalidate();
        }

        /// <summary>
        /// Fires the event when a cropmark was changed
        /// </summary>
        private void DoOnCropMarkChanged()
        {
            if (OnCropChanged != null)
            {
                OnCropChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Starts the process of moving a  cropping marker
        /// </summary>
        /// <param name="cropMark">Mark to move</param>
        protected void StartMove(CropMark cropMark)
        {
            _movingCropMark = cropMark;
            Capture = true;
        }

        public float GetSkewFactor()
        {
            var rect = GetCropMarkRectangle();
            // Height divided by width gives Infinity or NaN when the marks meet horizontally.
            return rect.Height / rect.Width;
        }

        /// <summary>
        /// Ends the process of moving a cropping marker
        /// </summary>
        /// <param name="destinationPoint">Clamped point of destination</param>
        protected void EndMove(PointF destinationPoint)
        {
            // A released mark keeps only its own axis. The other axis is pinned to the centre of
            // the current box.
            destinationPoint = GetCorrectedLocationForCropMark(_movingCropMark, destinationPoint);

            SetCropMarkPoint(_movingCropMark, destinationPoint);

            _movingCropMark = CropMark.None;
            Capture = false;
            DoOnCropMarkChanged();
            Invalidate();
        }

        /// <summary>
        /// Completes the move of the cropping marks
        /// </summary>
        /// <param name="unscaledMouseLocation">Last unscaled mouse-up location</param>
        /// <param name="e">Event information</param>
        protected override void HandleMouseUp(PointF unscaledMouseLocation, MouseEventArgs e)
        {
            if (IsMoving())
            {
                EndMove(GetClickModifiedPoint(unscaledMouseLocation));
            }
        }

        /// <summary>
        /// Moves the currently moving cropping mark along the mouse pointer
        /// </summary>
        /// <param name="unscaledLocation">Current unscaled location of the mouse pointer</param>
        /// <param name="e">Event information</param>
        protected override void HandleMouseMove(PointF unscaledLocation, MouseEventArgs e)
        {
            if (IsMoving())
            {
                PointF clickModifiedPoint = GetClickModifiedPoint(unscaledLocation);
                clickModifiedPoint = GetCorrectedLocationForCropMark(_movingCropMark, clickModifiedPoint);

                SetCropMarkPoint(_movingCropMark, clickModifiedPoint);

                Invalidate();
            }
            else
            {
                CropMark closeCropMark = FindCropMarkCloseTo(unscaledLocation);
                Cursor = (closeCropMark != CropMark.None) ? GetResizeCursorForCropMark(closeCropMark) : Cursors.Default;
            }
        }

        /// <summary>
        /// Gets the best location for the given crop mark
        /// </summary>
        /// <param name="cropMark">The crop mark that would be moved</param>
        /// <param name="proposedLocation">The proposed location to put the marker</param>
        /// <returns>Corrected location to put the marker</returns>
        private PointF GetCorrectedLocationForCropMark(CropMark cropMark, PointF proposedLocation)
        {
            // Get bounds of other cropping markers
            PointF top = GetCropMarkPoint(CropMark.Top);
            PointF bottom = GetCropMarkPoint(CropMark.Bottom);
            PointF left = GetCropMarkPoint(CropMark.Left);
            PointF right = GetCropMarkPoint(CropMark.Right);

            // Get center of bounds
            float centerY = top.Y + ((bottom.Y - top.Y) / 2);
            float centerX = left.X + ((right.X - left.X) / 2);

            // Set where to assure its at
            switch (cropMark)
            {
                case CropMark.Left:
                    return new PointF(proposedLocation.X, centerY);
                case CropMark.Right:
                    return new PointF(proposedLocation.X, centerY);
                case CropMark.Top:
                    return new PointF(centerX, proposedLocation.Y);
                case CropMark.Bottom:
                    return new PointF(centerX, proposedLocation.Y);
                default:
                    Debug.Fail("Invalid cropping type");
                    return PointF.Empty;
            }
        }

        #endregion

        /// <summary>
        /// Method that draws the box covering the area not to be cropped, as well
        /// as the box surrounding the good section.
        /// </summary>
        /// <param name="g">Graphics object to draw the box with</param>
        /// <param name="destinationBounds">Bounds to draw on top of</param>
        private void DrawCropBox(Graphics g, RectangleF destinationBounds)
        {
            // Find the setup of the cropping
            PointF top = GetCropMarkPoint(CropMark.Top, destinationBounds);
            PointF bottom = GetCropMarkPoint(CropMark.Bottom, destinationBounds);
            PointF left = GetCropMarkPoint(CropMark.Left, destinationBounds);
            PointF right = GetCropMarkPoint(CropMark.Right, destinationBounds);

            RectangleF cropRectangle = new RectangleF(left.X, top.Y, right.X - left.X, bottom.Y - top.Y);

            using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
            {
                path.AddRectangle(cropRectangle);

                using (Region rg = new Region())
                {
                    // Fill the translucent box around the cropping rectangle
                    rg.Exclude(path);
                    g.SetClip(rg, System.Drawing.Drawing2D.CombineMode.Replace);
                    try
                    {
                        g.FillRectangle(_translucentBrush, ClientRectangle);
                    }
                    finally
                    {
                        //make sure we reset our rendering region, since it's a graphics property
                        g.ResetClip();
                    }
                }
            }

            {
                // Don't use the round included in the rectangle because it skews the rectangle off.
                // It changes a 721 sized rectangle into a 722 rectangle
                Rectangle round = Rectangle.Round(cropRectangle);

                g.DrawRectangle(Pens.Gray, round);

                round.Inflate(1, 1);
                g.DrawRectangle(Pens.White, round);
            }
        }

        /// <summary>
        /// Adjusts the location where a crop marker is at
        /// </summary>
        /// <param name="cropMarkBeingMoved">Marker that is being moved/changed</param>
        /// <param name="newPoint">Point where the marker belongs</param>
        /// <remarks>Although the method accepts a point that can be anywhere within the control, it is adjusted to be orthogonal to the cropping type.</remarks>
        private void SetCropMarkPoint(CropMark cropMarkBeingMoved, PointF newPoint)
        {
            // Moving one pair re-centres the other pair, so the four marks always form a cross
            // through the box centre.
            SetCropMarkPointNoAdjustment(cropMarkBeingMoved, newPoint);
            switch (cropMarkBeingMoved)
            {
                case CropMark.Top:
                case CropMark.Bottom:
                    CorrectLeftRightCropMarks();
                    break;
                case CropMark.Left:
                case CropMark.Right:
                    CorrectTopBottomCropMarks();
                    break;
            }
            Invalidate();
        }

        private void SetCropMarkPointNoAdjustment(CropMark cropMarkBeingMoved, PointF newPoint)
        {
            // Make sure we don't go bigger than the image
            if (newPoint.X > _image.Width)
            {
                newPoint.X = _image.Width;
            }
            // Make sure we don't go below zero
            if (newPoint.X < 0)
            {
                newPoint.X = 0;
            }
            // Make sure we don't go bigger than the image
            if (newPoint.Y > _image.Height)
            {
                newPoint.Y = _image.Height;
            }
            // Make sure we don't go below zero
            if (newPoint.Y < 0)
            {
                newPoint.Y = 0;
            }

            // This replaces only the list entry, so the _leftCropMark and other fields keep their
            // values from the last reset.
            _cropMarks[(int) cropMarkBeingMoved] = CreateOffsetFactor(newPoint);
        }

        /// <summary>
        /// Gets a resizing cursor based on the cropping mark
        /// </summary>
        /// <param name="cropMark">Mark to get the cursor of</param>
        /// <returns>Horizontal or vertical resize cursor</returns>
        private static Cursor GetResizeCursorForCropMark(CropMark cropMark)
        {
            if (cropMark == CropMark.Left || cropMark == CropMark.Right)
            {
                return Cursors.SizeWE;
            }
            if (cropMark == CropMark.Top || cropMark == CropMark.Bottom)
            {
                return Cursors.SizeNS;
            }

            // Should never reach this point. All markers should be
            // vertical or horizontal
            return Cursors.Default;
        }

        /// <summary>
        /// Indicates if a crop mark is beingg moved
        /// </summary>
        /// <returns>If a marker is being moved</returns>
        protected bool IsMoving()
        {
            return _movingCropMark != CropMark.None;
        }

        /// <summary>
        /// Method to correct the two left/right cropping markers to have the same Y coordinate (horizontal line)
        /// </summary>
        private void CorrectLeftRightCropMarks()
        {
            // find the center of the top-bottom
            PointF top = GetCropMarkPoint(CropMark.Top);
            PointF bottom = GetCropMarkPoint(CropMark.Bottom);
            float centerY = top.Y + ((bottom.Y - top.Y)/2);

            PointF left = GetCropMarkPoint(CropMark.Left);
            PointF right = GetCropMarkPoint(CropMark.Right);
            SetCropMarkPointNoAdjustment(CropMark.Left, new PointF(left.X, centerY));
            SetCropMarkPointNoAdjustment(CropMark.Right, new PointF(right.X, centerY));
        }

        /// <summary>
        /// Method to correct the two top/bottom cropping markers to have the same X coordinate (vertical line)
        /// </summary>
        private void CorrectTopBottomCropMarks()
        {
            // find the center of the left-right
            PointF left = GetCropMarkPoint(CropMark.Left);
            PointF right = GetCropMarkPoint(CropMark.Right);
            float centerX = left.X + ((right.X - left.X)/2);

            PointF top = GetCropMarkPoint(CropMark.Top);
            PointF bottom = GetCropMarkPoint(CropMark.Bottom);
            SetCropMarkPointNoAdjustment(CropMark.Top, new PointF(centerX, top.Y));
            SetCropMarkPointNoAdjustment(CropMark.Bottom, new PointF(centerX, bottom.Y));
        }

        /// <summary>
        /// Method to find the closest cropping marker to the given coordinate
        /// </summary>
        /// <param name="point">Point to compare against</param>
        /// <returns>Closest cropping marker</returns>
        private CropMark FindCropMarkCloseTo(PointF point)
        {
            RectangleF leftHitRect = GetHitRectangle(CropMark.Left, true);
            RectangleF rightHitRect = GetHitRectangle(CropMark.Right, true);
            RectangleF topHitRect = GetHitRectangle(CropMark.Top, true);
            RectangleF bottomHitRect = GetHitRectangle(CropMark.Bottom, true);
            
            // When hit boxes overlap, the order Left, Right, Top, Bottom decides which mark wins.
            if (leftHitRect.Contains(point))
            {
                return CropMark.Left;
            }
            if (rightHitRect.Contains(point))
            {
                return CropMark.Right;
            }
            if (topHitRect.Contains(point))
            {
                return CropMark.Top;
            }
            if (bottomHitRect.Contains(point))
            {
                return CropMark.Bottom;
            }

            // No point found
            return CropMark.None;
        }

        public PointF LevelCenter
        {
            get { return _levelCenter; }
        }

        public override void SetImage(Image imageToSet, float skewFactor, bool skipImageManipulation)
        {
            if (imageToSet == null)
            {
                return;
            }

            // The marks are reset before detection so a failed detection leaves the full image
            // selected.
            base.SetImage(imageToSet, skewFactor, skipImageManipulation);
            ResetCropMarks();

            UserConfiguration configuration = UserConfiguration.GetSingleton();
            // Automatic cropping can be turned off by configuration, and then the marks stay on
            // the image edges.
            if (!configuration.DisableOpenCv)
            {
                FindLevelAndCropUnit();
            }

            Invalidate();
        }

        /// <summary>
        /// Crop to the image to only the part with the brinotra unit
        /// </summary>
        private void FindLevelAndCropUnit()
        {
            // The image that was sent in could be manipulated by other methods
            // create a new image from scratch in the manner expected
            using (Bitmap convertedInput = new Bitmap(_image.Width, _image.Height, 
                                                      PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(convertedInput))
                {
                    // the input image must be cloned else unmanaged memory errors
                    Rectangle currentImageBounds = new Rectangle(0, 0, _image.Width, _image.Height);
                    g.DrawImage(_image, currentImageBounds, currentImageBounds, 
                                GraphicsUnit.Pixel);
                }

                using (IplImage img = BitmapConverter.ToIplImage(convertedInput))
                {
                    // Candidates are tried in the order the detector returns them. The first one
                    // that yields a large enough unit crop wins, and the rest are ignored.
                    List<CvRect> foundLevels = HaarDetect.LevelDetect(img);
                    for (int i = 0; i < foundLevels.Count; i++)
                    {
                        CvRect level = foundLevels[i];
                        CvPoint levelCenter = new CvPoint(level.X + level.Width/2, level.Y + level.Height/2);
                    
                        // In the rare condition when there is no level, ensure there is a level
                        // Found many times that that levels are the only square shapes when set to portrait
                        // and will always have a width/height, but this is backup
                        if (level.Width > 0 && level.Height > 0)
                        {
                            // the unit is about 5.1 centimeters long 
                            int width = (int)((level.Width + level.Height)/(float)2/0.051f);
                            // The vertical slice is centred on the level horizontally. It runs
                            // from 3/4 of a level height above the centre to 1/2 below, giving
                            // 1.25 level heights.
                            int top = levelCenter.Y - 3*(level.Height/4);
                            int height = level.Height + level.Height/4;
                            CvRect sliceVertical = new CvRect(levelCenter.X - width/2, top, width, height);
                            if (sliceVertical.X < 0)
                            {
                                sliceVertical.X = 0;
                            }
                            // The edges are clamped so the ROI stays inside the image. Setting
                            // Right and Bottom shrinks the width and height.
                            if (sliceVertical.Right >= img.Width)
                            {
                                sliceVertical.Right = img.Width - 1;
                            }
                            if (sliceVertical.Y < 0)
                            {
                                sliceVertical.Y = 0;
                            }
                            if (sliceVertical.Bottom >= img.Height)
                            {
                                sliceVertical.Bottom = img.Height - 1;
                            }
                            IplImage imgSlice = ImageSlice(img, sliceVertical);

                            CvRect unitHorz = FindUnitEdges(imgSlice);
                            // FindUnitEdges works in slice coordinates, so the slice origin is
                            // added back. Only Left is shifted, which keeps the width.
                            unitHorz.Left += sliceVertical.Left;
                    
                            imgSlice.Dispose();
                    
                            // This is the same construction turned 90 degrees: a band 1.25 level
                            // widths wide and the estimated unit length tall.
                            top = levelCenter.X - 3*(level.Width/4);
                            height = level.Width + level.Width/4;
                            CvRect sliceHorizontal = new CvRect(top, levelCenter.Y - width/2, height, width);
                            if (sliceHorizontal.X < 0)
                            {
                                sliceHorizontal.X = 0;
                            }
                            if (sliceHorizontal.Right >= img.Width)
                            {
                                sliceHorizontal.Right = img.Width - 1;
                            }
                            if (sliceHorizontal.Y < 0)
                            {
                                sliceHorizontal.Y = 0;
                            }
                            if (sliceHorizontal.Bottom >= img.Height)
                            {
                                sliceHorizontal.Bottom = img.Height - 1;
                            }    
                            imgSlice = ImageSlice(img, sliceHorizontal);                
                    
                            CvRect unitVert = FindUnitEdges(imgSlice);
                            unitVert.Top += sliceHorizontal.Top;
                    
                            imgSlice.Dispose();
                    
                            // form the cropping rectangle
                            CvRect crop = new CvRect(unitHorz.Left, unitVert.Top, unitHorz.Width, unitVert.Height);
                            // crop down to nothing, go onto next level candidate
                            if (crop.Width > 0 && crop.Height > 0 && 
                                crop.Width > 13*level.Width && crop.Height > 13*level.Height)
                            {
                                // The ROI is set just before the loop breaks, and the image is
                                // disposed afterwards.
                                img.SetROI(crop);

                                // set crop markers
                                // the unit is just a band across the center of the image
                                // in other words, we don't want the corners of the image to be removed in the cropping
                                SetCropMarkPoint(CropMark.Left, new PointF(crop.Left, 0));
                                SetCropMarkPoint(CropMark.Right, new PointF(crop.Right, 0));
                                SetCropMarkPoint(CropMark.Top, new PointF(0, crop.Top));
                                SetCropMarkPoint(CropMark.Bottom, new PointF(0, crop.Bottom));
                                CorrectLeftRightCropMarks();
                                CorrectTopBottomCropMarks();

                                _levelCenter = new PointF(levelCenter.X, levelCenter.Y);

                                DoOnCropMarkChanged();
                                Invalidate();
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// This copies the ROI into a new image that the caller must dispose. The source ROI is
        /// reset afterwards so later slices start from the full image.
        /// </summary>
        private static IplImage ImageSlice(IplImage img, CvRect sliceRect)
        {
            img.SetROI(sliceRect);
            IplImage imgSlice = Cv.CreateImage(sliceRect.Size, img.Depth, img.NChannels);
            Cv.Copy(img, imgSlice);
            img.ResetROI();
            return imgSlice;
        }
        private static CvRect FindUnitEdges(IplImage img)
        {
            // There is one ImageSliceStats for each position along the long axis, in index order.
            // Later code indexes it directly by that position.
            List<ImageSliceStats> sliceList = new List<ImageSliceStats>();

            // get blue mask and data regarding the colors
            using (IplImage imgColorBits = ExtractBlueColorMask(img))
            {
                using (IplImage imgGrey = new IplImage(img.Width, img.Height, BitDepth.U8, 1))
                {
                    Cv.CvtColor(img, imgGrey, ColorConversion.BgrToGray);
                    
                    int samplingRange;
                    int scalar;
                    bool skipRow;
                    // The statistics are taken across the short side, one line per position along
                    // the long side. A square slice is read as wide, along its columns.
                    if (imgGrey.Height > imgGrey.Width)
                    {
                        samplingRange = imgGrey.Height;
                        scalar = imgGrey.Width;
                        skipRow = false;
                    }
                    else
                    {
                        samplingRange = imgGrey.Width;
                        scalar = imgGrey.Height;
                        skipRow = true;                        
                    }
                    for (int rowIdx = 0; rowIdx < samplingRange; rowIdx++)
                    {
                        int sum = 0;
                        int[] vals = new int[scalar];
                        for (int colIdx = 0; colIdx < scalar; colIdx++)
                        {
                            CvScalar val;
                            if (skipRow)
                            {
                                val = Cv.Get2D(imgGrey, colIdx, rowIdx);
                            }
                            else
                            {
                                val = Cv.Get2D(imgGrey, rowIdx, colIdx);
                            }
                            int iVal = (int) Math.Round(val.Val0);
                            vals[colIdx] = iVal;
                            sum += iVal;
                        }
                        // Integer division truncates the mean. The spread below is also truncated
                        // to an int.
                        int mean = sum/scalar;

                        // This is the sum of squared deviations in an int. For example, 640 pixels
                        // of at most 255 squared is well inside the int range.
                        int runningSqrSum = 0;
                        for (int i = 0; i < scalar; i++)
                        {
                            int sqrSum = (vals[i] - mean)*(vals[i] - mean);
                            runningSqrSum += sqrSum;
                        }

                        int stdDev = (int) Math.Sqrt((float) runningSqrSum/(float) scalar);

                        // evaluate contiguous colors
                        int maxColorRun;
                        // While the previous row still has blue rows left, the count is carried
                        // down by one instead of walking the mask again. Each row's mask walk is
                        // only done once the earlier run has ended.
                        if (rowIdx > 0)
                        {
                            int maxPrevRun = sliceList[rowIdx - 1].ColorRunLeft;
                            if (maxPrevRun > 0)
                            {
                                maxColorRun = maxPrevRun - 1;
                            }
                            else
                            {
                                // only bother evaluating the next colors if previous colors had threshold
                                maxColorRun = FindMaxColorRun(imgColorBits, rowIdx);
                            }
                        }
                        else
                        {
                            maxColorRun = FindMaxColorRun(imgColorBits, rowIdx);
                        }
                        bool colorFullWidth = IsColorFullWidth(imgColorBits, rowIdx);

                        ImageSliceStats stats = new ImageSliceStats
                        {
                            Mean = mean,
                            StandardDev = stdDev,
                            DeltaAbs = 0,
                            ColorRunLeft = maxColorRun,
                            IsColorFullWidth = colorFullWidth,
                        };
                        sliceList.Add(stats);
                    }

                    // calculate stdDevs, deltas
                    for (int i = 0; i < samplingRange; i++)
                    {
                        // Each row's delta is its mean's difference to the next row. The last row
                        // keeps 0.
                        if (i <= samplingRange - 2)// two below        
                        {
                            sliceList[i].DeltaAbs = Math.Abs(sliceList[i].Mean - sliceList[i + 1].Mean);
                        }
                    }

                    // valid edge ends must have valid edge beginnings
                    // only check from high to low
                    {
                        // The run counts are rebuilt bottom-up, so each row's count is one more
                        // than the count below it. A single gap row between two blue rows is
                        // bridged. Row 0 and the last row are not rewritten.
                        for (int i = sliceList.Count - 2; i > 0; i--)
                        {
                            // solid color indicates a potential edge
                            if (sliceList[i].ColorRunLeft != 0)
                            {
                                sliceList[i].ColorRunLeft = sliceList[i + 1].ColorRunLeft + 1;
                            }
                            else if (sliceList[i + 1].ColorRunLeft != 0
                                     && sliceList[i - 1].ColorRunLeft != 0)
                            {
                                sliceList[i].ColorRunLeft = sliceList[i + 1].ColorRunLeft + 1;
                            }
                        }
                    }
                    {
                        // discard if not enough contiguous colors, or if there is an emergence of contiguous colors
                        int colorRunThreshold = ColorRunThresholdHigh(sliceList);
                        for(int i = 0; i < sliceList.Count; ++i)
                        {
                            if (sliceList[i].ColorRunLeft > 0)
                            {
                                int colorRunLength = sliceList[i].ColorRunLeft;
                                // A run shorter than 1/50 of the rows is treated as noise and
                                // wiped out.
                                if (colorRunLength < colorRunThreshold)
                                {
                                    // fall below threshold, discard the color run
                                    for (int j = i; j < i + colorRunLength && j < sliceList.Count; j++)
                                    {
                                        sliceList[j].ColorRunLeft = 0;
                                    }
                                }
                                else
                                {
                                    // prevent discover of color edges like the two curved bulbs between the two straight edges
                                    Queue<int> highColorEdges = new Queue<int>();
                                    // Only deltas of at least DeltaThreshold count toward the
                                    // steepest point of the run. A drop after a peak marks the row
                                    // before it as a steep color end.
                                    int colorHighestDelta = sliceList[i].DeltaAbs >= DeltaThreshold ? sliceList[i].DeltaAbs : 0;
                                    int colorRunLeft = sliceList[i].ColorRunLeft;

                                    // update first in case size == 1
                                    sliceList[i].ColorRunStartIndex = i;
                                    sliceList[i].ColorRunSize = colorRunLeft;

                                    if (sliceList[i].ColorRunLeft == 1 && (i + 1) < sliceList.Count)
                                    {
                                        sliceList[i + 1].ColorRunSize = colorRunLeft;
                                    }
                                    int j;
                                    for (j = i + 1; j < i + colorRunLength; j++)
                                    {
                                        sliceList[j].ColorRunSize = colorRunLeft;
                                        sliceList[j].ColorRunStartIndex = i;
                                        if (colorHighestDelta >= DeltaThreshold
                                            || sliceList[j].DeltaAbs >= DeltaThreshold)
                                        {
                                            if (sliceList[j].DeltaAbs > colorHighestDelta)
                                            {
                                                colorHighestDelta = sliceList[j].DeltaAbs;
                                            }
                                            else if (colorHighestDelta > sliceList[i].DeltaAbs)
                                            {
                                                highColorEdges.Enqueue(j - 1); // found a steep color end, don't look for more
                                                colorHighestDelta = 0;
                                            }
                                        }
                                    }
                                    int iColorStart = i;
                                    int colorHighestIdx = 0;
                                    // Every row from the run start up to each queued steep end
                                    // records that end as its next edge and the previous end as
                                    // its prior edge. The first prior edge is 0.
                                    while (highColorEdges.Count > 0)
                                    {
                                        int lastColorEdge = colorHighestIdx;
                                        // if highest edge is actually the right, redo the left
                                        colorHighestIdx = highColorEdges.Dequeue();
                                        for (; iColorStart <= colorHighestIdx; iColorStart++)
                                        {
                                            sliceList[iColorStart].ColorNextEdgeIndex = colorHighestIdx;
                                            sliceList[iColorStart].ColorPrevEdgeIndex = lastColorEdge;
                                        }
                                    }
                                }
                                // This skips past the whole run, so the next row looked at is the
                                // first one after it. The loop's own ++ adds one more, so the row
                                // right after the run is never looked at.
                                i += colorRunLength; // the loop's own increment adds the last step past the color run
                            }
                        }
                    }
                    {
                        // find steep edges
                        CvRect unit = FindSteepEdges(img, sliceList);
                        return unit;
                    }
                }
            }
        }
        private static int FindMaxColorRun(IplImage colorBitImage, int longIdx)
        {
            int maxColorRun;
            // For a wide mask, a row's run is how far blue continues rightward from column longIdx
            // along the top pixel row and along the bottom pixel row. The longer of the two is
            // used. A tall mask is walked down its leftmost and rightmost columns.
            bool nWay = colorBitImage.Width >= colorBitImage.Height;
            if (nWay)
            {
                int headRun = 0;
                int footRun = 0;
                int shortIdx = 0;

                // walk from head to left
                for (int i = longIdx; i < colorBitImage.Width; i++)
                {
                    CvColor colorVal = (CvColor)colorBitImage[shortIdx, i];
                    // Only the blue byte is tested, which is enough because the mask pixels are
                    // pure white or pure black.
                    if (colorVal.B == 0)
                    {
                        break;
                    }
                    headRun++;
                }
                shortIdx = colorBitImage.Height - 1;

                // similarly find the longest color run in 1. the width - longitude & 2. the height - latitude
                // walk from foot to left
                for (int i = longIdx; i < colorBitImage.Width; i++)
                {
                    CvColor colorVal = (CvColor)colorBitImage[shortIdx, i];
                    if (colorVal.B == 0)
                    {
                        break;
                    }
                    footRun++;
                }
                maxColorRun = headRun > footRun ? headRun : footRun;
            }
            else
            // height>width
            {
                int headRun = 0;
                int footRun = 0;
                int shortIdx = 0;

                // walk from top to down
                for (int i = longIdx; i < colorBitImage.Height; i++)
                {
                    CvColor colorVal = (CvColor)colorBitImage[i, shortIdx];
                    if (colorVal.B == 0)
                    {
                        break;
                    }
                    headRun++;
                }
                shortIdx = colorBitImage.Width - 1;

                // similarly find the longest color run in 1. the width - longitude & 2. the height - latitude
                // walk from bottom to down
                for (int i = longIdx; i < colorBitImage.Height; i++)
                {
                    CvColor colorVal = (CvColor)colorBitImage[i, shortIdx];
                    if (colorVal.B == 0)
                    {
                        break;
                    }
                    footRun++;
                }
                maxColorRun = headRun > footRun ? headRun : footRun;
            }
            return maxColorRun;
        }
        private static bool IsColorFullWidth(IplImage colorBitImage, int longIdx)
        {
            bool nWay = colorBitImage.Width >= colorBitImage.Height;
            if (nWay)
            {
                // This is true only if every mask pixel at longIdx is white, across the whole
                // short side.
                for (int shortIdx = 0; shortIdx < colorBitImage.Height; shortIdx++)
                {
                    CvColor colorVal = (CvColor)colorBitImage[shortIdx, longIdx];
                    if (colorVal.B == 0)
                    {
                        return false;
                    }
                }
            }
            else
            // height>width
            {
                for (int shortIdx = 0; shortIdx < colorBitImage.Width; shortIdx++)
                {
                    CvColor colorVal = (CvColor)colorBitImage[longIdx, shortIdx];
                    if (colorVal.B == 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        private static IplImage ExtractBlueColorMask(IplImage img)
        {
            // The blue band is hue 160 to 225 degrees, saturation 0.15 to 1 and value 0.3 to 1.
            // The caller must dispose the mask it returns.
            IplImage mask = ExtractHSVFromImage(img, 160, 225, 0.15f, 1.0f, 0.3f, 1.0f);
            return mask;
        }
        private static IplImage ExtractHSVFromImage(IplImage image,
                                                    int minH, int maxH, float minS, float maxS, float minV, float maxV)
        {
            int height = image.Height;
            int width = image.Width;
            // The HSV test reads 8-bit, 3-channel pixels, so any other format is rejected instead
            // of being misread.
            if (image.NChannels != 3 || image.Depth != BitDepth.U8)
            {
                throw new Exception("Unexpected Image");
            }
            IplImage dstImage = new IplImage(image.Size, image.Depth, image.NChannels);

            CvColor white = new CvColor(255, 255, 255);
            CvColor black = new CvColor(0, 0, 0);
            for (int h = 0; h < height; h++)
            {
                for (int w = 0; w < width; w++)
                {
                    CvColor colors = image[h, w];
                    float hue, saturation, volume;
                    ColorConvert.RGBtoHSV(colors.R, colors.G, colors.B, out hue, out saturation, out volume);

                    CvColor newc = black;
                    if (InHueRange(hue, minH, maxH) &&
                        saturation >= minS && saturation <= maxS &&
                        volume >= minV && volume <= maxV)
                    {
                        newc = white;
                    }
                    dstImage[h, w] = newc;
                }
            }
            return dstImage;
        }
        private static bool InHueRange(float h, int minH, int maxH)
        {
            if (minH <= maxH)
            {
                if (h >= minH && h <= maxH)
                {
                    return true;
                }
            }
            else
                if ((h >= maxH && h <= 360f) || (h <= minH && h >= 0f))
                {
                    return true;
                }
            return false;
        }
        private static CvRect FindSteepEdges(IplImage img, List<ImageSliceStats> rowData)
        {
            // The scan runs along the longer side of the slice. Here skipRow is the opposite of
            // the one in FindUnitEdges for the same shape, so a square slice gives a top and
            // bottom here but columns there.
            int edgeCount;
            bool skipRow;
            if (img.Width > img.Height)
            {
                edgeCount = img.Width;
                skipRow = false;
            }
            else
            {
                edgeCount = img.Height;
                skipRow = true;
            }

            // find left-top, right-bottom corners
            CvRect unit = new CvRect();
            int idx;
            for (idx = 0; idx < edgeCount; idx++)
            {
                bool edgeFound = SelectRingEdge(idx, rowData, true);
                if (edgeFound)
                {
                    if (skipRow)
                    {
                        // The found index is moved back one row so the edge row itself falls
                        // inside the crop.
                        unit.Top = idx - 1;
                    }
                    else
                    {
                        unit.Left = idx - 1;
                    }
                    break;
                }
            }

            // The closing edge is moved out by 1, or by 2 once the scan is more than two rows from
            // the far end.
            int stepOverClose = 1; // For some reason the end of the level ring on "Cloudy" image has threshold=9
            for (int ii = edgeCount - 1; ii >= 0; ii--)
            {
                bool edgeFound = SelectRingEdge(ii, rowData, false);
                if (edgeFound)
                {
                    if (skipRow)
                    {
                        unit.Bottom = ii + stepOverClose;
                    }
                    else
                    {
                        unit.Right = ii + stepOverClose;
                    }
                    break;
                }
                // This test runs after the edge check for row edgeCount - 3, so the wider step
                // only applies from edgeCount - 4 downward.
                if (ii == edgeCount - 3)
                {
                    stepOverClose = 2;
                }
            }
            return unit;
        }
        private static bool SelectRingEdge(int longIdx, List<ImageSliceStats> rowData, bool increasing)
        {
            int colorRunThreshold = ColorRunThresholdHigh(rowData);
            int colorRunLow = ColorRunThresholdLow(rowData);

            int runIdx;
            int colorIdx;
            int nextIdx;
            if (increasing)
            {
                runIdx = longIdx;
                colorIdx = longIdx;
                nextIdx = colorIdx + 1;
                // On the last row there is no next row, so the comparison row falls back to the
                // row itself.
                if (nextIdx == rowData.Count)
                {
                    nextIdx--;
                }
            }
            else
            {
                // give a little wiggle room on left edge
                // for some reason, the eighth bulb runs into the ninth bulb, causing the unit's edge to look like
                // an extended grid
                // resulting in no color edge detection (runthreshold exceeds), but a delta edge detected 
                // better actually to find the color run before and combine the two      
                runIdx = longIdx - colorRunThreshold - 1;
                if (runIdx < 0)
                {
                    runIdx = 0;
                }
                colorIdx = longIdx - 1;
                if (colorIdx < 0)
                {
                    colorIdx = 0;
                }
                nextIdx = colorIdx - 1;
                // When colorIdx is 0 the next index is also 0, so the duplicate-delta test below
                // compares a row with itself and always declines the delta edge.
                if (nextIdx < 0)
                {
                    nextIdx++;
                }
            }

            // Rows whose grey spread is MaxStdDev or more are never accepted by the two
            // standard-deviation tests below.
            bool standardEdgeMatch = rowData[longIdx].StandardDev < MaxStdDev;

            // change detected, we're in
            if (standardEdgeMatch)
            {
                // left hand corner
                if (longIdx == 0 || longIdx == rowData.Count - 1)
                {
                    if (rowData[runIdx].ColorRunLeft >= colorRunThreshold)
                    {
                        return true;
                    }
                }
            }

            // A delta edge needs four things together: a mean jump of at least DeltaThreshold at
            // colorIdx, low spread and an all-blue mask at longIdx, and a long enough blue run at
            // runIdx.
            bool isDeltaEdge = rowData[colorIdx ].DeltaAbs >= DeltaThreshold
                                          && rowData[longIdx].StandardDev < MaxStdDev
                                          && rowData[longIdx].IsColorFullWidth
                                          && rowData[runIdx].ColorRunLeft >= colorRunThreshold;
            // strong delta edge
            if (isDeltaEdge)
            {
                // next delta edge has the same blue value; choose highest delta
                if (rowData[colorIdx].DeltaAbs <= rowData[nextIdx].DeltaAbs)
                {
                    // if delta edge has dup, try the next one, unless it's at the turning point
                    return false;
                }
                return true;
            }

            // spotty delta edge, but strong color edge
            // decline on turning point because the slice edge has at least two color groups

            bool isColorEdge = ( rowData[colorIdx].DeltaAbs < DeltaThreshold
                                    // so don't get mixed up with color edge
                                    &&  !EdgeStartInRange(longIdx, rowData, colorRunLow, increasing)
                                    && rowData[runIdx].ColorRunLeft >= colorRunLow);
            if (isColorEdge)
            {
                // lower threshold to take care of "too close to bulb" slices
                return true;
            }
            return false;
        }
        private static bool EdgeStartInRange(int startIdx, List<ImageSliceStats> rowData, int minRun, bool increasing)
        {
            if (increasing)
            {
                // ColorNextEdgeIndex holds the row where the steep color end of this run was
                // found. An index of 0 is treated as unset.
                int colorStart = rowData[startIdx].ColorNextEdgeIndex;
                if (colorStart > 0 && colorStart > startIdx
                    && rowData[colorStart].ColorRunLeft >= minRun
                    && rowData[colorStart].StandardDev < MaxStdDev)
                {
                    return true;
                }
            }
            else
            {
                int colorStart = rowData[startIdx].ColorPrevEdgeIndex;
                if (colorStart > 0 && colorStart < startIdx
                    && (rowData[colorStart].ColorRunSize - rowData[colorStart].ColorRunLeft + 1) >= minRun
                    && rowData[colorStart].StandardDev < MaxStdDev)
                {
                    return true;
                }
            }
            return false;
        }
        private static int ColorRunThresholdHigh(List<ImageSliceStats> rowData)
        {
            // This is the run length needed for a strong edge, 1/50 of the rows. For example, 600
            // rows need a run of 12 rows.
            return rowData.Count/50;
        }
        private static int ColorRunThresholdLow(List<ImageSliceStats> rowData)
        {
            // This is the looser run length, 1/60 of the rows. For example, 600 rows need 10. It
            // is 0 when there are fewer than 60 rows, and then any run passes.
            return rowData.Count/60;
        }

        #region Helpers                            
        /// <summary>
        /// Sets the cropping markers to the tips of the image
        /// </summary>
        public void ResetCropMarks()
        {
            if (Image != null)
            {
                _leftCropMark = CreateOffsetFactor(new System.Drawing.PointF(0, Image.Height / 2f));
                _topCropMark = CreateOffsetFactor(new System.Drawing.PointF(Image.Width / 2f, 0));
                _rightCropMark = CreateOffsetFactor(new System.Drawing.PointF(Image.Width, Image.Height / 2f));
                _bottomCropMark = CreateOffsetFactor(new System.Drawing.PointF(Image.Width / 2f, Image.Height));
                _cropMarks.Clear();
                _cropMarks.Add(_topCropMark);
                _cropMarks.Add(_rightCropMark);
                _cropMarks.Add(_bottomCropMark);
                _cropMarks.Add(_leftCropMark);
                
                Invalidate();
            }
        }

        /// <summary>
        /// Handle the moving of a logger's coordinates
        /// </summary>
        /// <param name="xChange">Amount of horizontal distance to move</param>
        /// <param name="yChange">Amount of vertical distance to move</param>
        protected override void HandleKeyMove(int xChange, int yChange)
        {
            // The key step is applied in control coordinates, so one step moves one screen pixel
            // whatever the zoom, and the result is then mapped back to image pixels.
            PointF loc = GetCropMarkPoint(_selectedCropMark, Bounds);
            loc.X += xChange;
            loc.Y += yChange;
            loc = CroppedBoundsPointToImagePoint(loc, Bounds);

            loc = GetCorrectedLocationForCropMark(_selectedCropMark, loc);
            SetCropMarkPoint(_selectedCropMark, loc);
            DoOnCropMarkChanged();
        }

        /// <summary>
        /// Handles the tab button to navigate between cropping markers
        /// </summary>
        /// <param name="forwards">Indicates if to go forwards in the list, otherwise the list is cycled backwards</param>
        protected override void HandleTab(bool forwards)
        {
            // Find next in list
            int valueToNavigate = (int) _selectedCropMark;
            valueToNavigate += (forwards) ? 1 : -1;
            // Tab cycles through the enum values Top to Left and wraps at both ends. None is never
            // selected.
            if (valueToNavigate < 0)
            {
                // Loop to the end of the list if we don't have
                // a valid index.
                valueToNavigate = (int) CropMark.Left;
            }
            if (valueToNavigate > (int) CropMark.Left)
            {
                // Loop to the start of the list if we don't have
                // a valid index.
                valueToNavigate = (int) CropMark.Top;
            }

            _selectedCropMark = (CropMark)valueToNavigate;
            Invalidate();
        }

        #endregion

        #region Windows Designer Generated Code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Indicates if to dispose, along with encapsulated objects.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Method to initialize the component
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion // Windows Designer Generated Code
    }
}
