/*
 * A Windows Forms base control that shows one region of an image, the clipping rectangle, scaled
 * to fit the drawing bounds and optionally rotated. It also turns mouse and key input into calls
 * to virtual handlers, passing positions already converted into image coordinates. SetImage stores
 * a cloned or rasterized copy in _image and resets the clipping rectangle to the whole image.
 * Painting, bitmap export and coordinate conversion all read the same three fields: _image,
 * _clippingRectangle and _imageAngleInRadians. The constructor calls the virtual InitializeData
 * after setting the paint styles, so a derived override runs before the derived constructor body.
 */
#region
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using BrinoTra.Plugin.Types;
using BrinoTra.Types;
using BrinoTra.Types.Serialization;
#endregion

namespace BrinoTra.Controls
{
	public abstract class BasePathfinderControl : Control
	{
		#region Fields

		private IContainer components;

		/// <summary>
		/// The control owns this copy and releases it in Dispose; images passed to SetImage are
		/// never stored directly.
		/// </summary>
		[NonSerialized]
		protected Image _image;

		/// <summary>
		/// Distance from a dragged item's location to the point where it was grabbed, set by
		/// SetClickModifiedPoint and subtracted by GetClickModifiedPoint.
		/// </summary>
		private PointF _clickedOffset;
		/// <summary>
		/// Set on mouse down and double click, and cleared on mouse up, so subclasses can tell
		/// whether a press began on this control.
		/// </summary>
		private bool _mouseDownOnMe;
		/// <summary>
		/// Region of _image, in image pixels, that is shown and exported; SetImage resets it to the
		/// full image.
		/// </summary>
		private RectangleF _clippingRectangle;
		protected double _imageAngleInRadians;

		#endregion

		#region Class initializations Dispose/init

		protected override void Dispose(bool disposing)
		{
			// The image is released inside this branch, so it is only freed when disposing is true
			// and components has not already been cleared.
			if(disposing
				&& (components != null))
			{
				components.Dispose();
				
				components = null;
				
				// Free the image data
				if(_image != null)
				{
					_image.Dispose();
					
					_image = null;
				}
			}
			
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			components = new Container();
		}
		#endregion

		protected BasePathfinderControl()
		{
			InitializeComponent();

			// Prevent ugly flickering
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);

			// Runs the subclass hook last, after the paint styles are set.
			InitializeData();
		}

		#region Properties

		/// <summary>
		/// When true, GetRasterizedReasonableImage keeps the source pixel size instead of fitting
		/// it to the resolution rectangle.
		/// </summary>
		protected bool SkipImageResize { get; set; }

		#endregion

		#region Virtual functions
		protected virtual void HandleMouseDown(PointF imagePoint, MouseEventArgs e)
		{
			//Not implemented
		}


		protected virtual void HandleMouseDoubleClick(MouseEventArgs e)
		{
			//Not implemented
		}


		protected virtual void HandleMouseUp(PointF imagePoint, MouseEventArgs e)
		{
			//Not implemented
		}


		protected virtual void HandleMouseMove(PointF imagePoint, MouseEventArgs e)
		{
			//Not implemented
		}


		protected virtual void HandleKeyMove(int xChange, int yChange)
		{
			//Not implemented
		}


		protected virtual void HandleTab(bool forwards)
		{
			//Not implemented
		}


		protected virtual void HandleKeyDelete()
		{
			//Not implemented
		}


		protected virtual void HandleKeyControl()
		{
			//Not implemented
		}


		protected virtual void HandleKeyEscape()
		{
			//Not implemented
		}


		/// <summary>
		/// Tests each arrow flag with a bitwise mask rather than plain equality, so any key value
		/// containing those bits also counts.
		/// </summary>
		protected static bool IsArrowKey(Keys keyData)
		{
			return ((keyData & Keys.Up) == Keys.Up)
				|| ((keyData & Keys.Down) == Keys.Down)
				|| ((keyData & Keys.Left) == Keys.Left)
				|| ((keyData & Keys.Right) == Keys.Right);
		}

		#endregion Virtual functions

		#region Properties
		protected bool MouseDownOnMe
		{
			get { return _mouseDownOnMe; }
		}
		#endregion

		#region Overridden Events
		protected override void OnKeyUp(KeyEventArgs e)
		{
			if(e.KeyCode == Keys.ControlKey)
			{
				HandleKeyControl();
			}

			base.OnKeyUp(e);
		}


		/// <summary>
		/// With no image, returns before base.OnKeyDown, so the KeyDown event is not raised either.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if(Image == null)
			{
				return;
			}

			if(e.KeyCode == Keys.Delete)
			{
				HandleKeyDelete();
			}
			else if(e.KeyCode == Keys.ControlKey)
			{
				HandleKeyControl();
			}
			else if(IsArrowKey(e.KeyCode))
			{
				float scale = WinFormScaleFont.FontScale;
				int xChange = 0;
				int yChange = 0;
				// The step grows with the font scale and is five times larger with Shift; at scale
				// 1.5 Shift gives Math.Round(7.5) = 8 and a plain press gives Math.Round(1.5) = 2.
				int distance = (int)Math.Round((e.Modifiers & Keys.Shift) == Keys.Shift ? 5f * scale : 1f * scale);
				switch (e.KeyCode)
				{
					case Keys.Up:
						yChange = -distance;
						break;
					case Keys.Down:
						yChange = distance;
						break;
					case Keys.Left:
						xChange = -distance;
						break;
					case Keys.Right:
						xChange = distance;
						break;
				}

				HandleKeyMove(xChange, yChange);
			}
			else if((e.KeyCode == Keys.Tab)
				&& ((e.KeyCode & Keys.Tab) == Keys.Tab))
			{
				// Shift+Tab moves backwards, a plain Tab moves forwards.
				bool forwards = !((e.Modifiers & Keys.Shift) == Keys.Shift);
				HandleTab(forwards);
			}
			else if(e.KeyCode == Keys.Escape)
			{
				HandleKeyEscape();
			}

			base.OnKeyDown(e);
		}


		protected override bool IsInputKey(Keys keyData)
		{
			// Need to tell base this is an input key or the OnKeyDown will not register the keys
			if((keyData == Keys.Delete)
				|| IsArrowKey(keyData)
				|| ((keyData & Keys.Tab) == Keys.Tab))
			{
				return true;
			}

			return base.IsInputKey(keyData);
		}


		protected override void OnMouseDown(MouseEventArgs e)
		{
			Select();

			_mouseDownOnMe = true;
			if(_image != null)
			{
				// Converts the control-space click into image pixels so handlers can work in image
				// coordinates.
				PointF newPoint = CroppedBoundsPointToImagePoint(e.Location, Bounds);

				HandleMouseDown(newPoint, e);
			}
	
			base.OnMouseDown(e);
		}


		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			Select();

			_mouseDownOnMe = true;
			// Handlers run only while an image is loaded, but the base event always fires.
			if(_image != null)
			{
				HandleMouseDoubleClick(e);
			}
			
			base.OnMouseDoubleClick(e);
		}


		protected override void OnMouseUp(MouseEventArgs e)
		{
			if(_image != null)
			{
				PointF newPoint = CroppedBoundsPointToImagePoint(e.Location, Bounds);

				HandleMouseUp(newPoint, e);
			}

			_mouseDownOnMe = false;
			base.OnMouseUp(e);
		}


		protected override void OnMouseMove(MouseEventArgs e)
		{
			if(_image != null)
			{
				PointF newPoint = CroppedBoundsPointToImagePoint(e.Location, Bounds);

				HandleMouseMove(newPoint, e);
			}

			base.OnMouseMove(e);
		}
		#endregion Overridden Events

		#region Images

		public virtual RectangleF ClippingRectangle
		{
			get { return _clippingRectangle; }
			set
			{
				_clippingRectangle = value;
				Invalidate();
			}
		}


		/// <summary>
		/// Returns the rectangle, placed at the destination's origin, that the clipping region
		/// fills once it is scaled to fit the destination.
		/// </summary>
		protected RectangleF GetScaledClippingRectangle(RectangleF destinationBounds)
		{
			return GetScaledRectangle(destinationBounds, ClippingRectangle);
		}

		private RectangleF GetScaledRectangle(RectangleF destinationBounds, RectangleF currentClippingRectangle)
		{
			float scale = GetScaleFactor(destinationBounds, currentClippingRectangle);

			// A scale of about 1 means no change, and a scale near 0 would overflow the division,
			// so in both cases the destination is used unchanged.
			if((Math.Abs(scale - 1f) < 0.0001)
				|| (Math.Abs(scale) < 0.0001))
			{
				return destinationBounds;
			}

			PointF destinationBoundsLocation = destinationBounds.Location;
			// Example: a 400x300 clip in 200x100 bounds has scale 3, which gives 133.3x100 at the
			// bounds' location.
			return new RectangleF(destinationBoundsLocation.X,
			                      destinationBounds.Location.Y,
			                      currentClippingRectangle.Size.Width / scale,
			                      currentClippingRectangle.Size.Height / scale);
		}


		protected PointF GetClickModifiedPoint(PointF point)
		{
			return new PointF(point.X - _clickedOffset.X,
			                  point.Y - _clickedOffset.Y);
		}
		#endregion Images

		/// <summary>
		/// Renders the clipped region at 1:1 through PaintToGraphics into a new 96 dpi bitmap with
		/// no alpha; the caller must dispose the result.
		/// </summary>
		public Image GetCompositeImage()
		{
			var image = new Bitmap((int)_clippingRectangle.Width,
			                       (int)_clippingRectangle.Height,
			                       PixelFormat.Format24bppRgb);
			image.SetResolution(96, 96);
			using(Graphics graphics = Graphics.FromImage(image))
			{
				PaintToGraphics(graphics, new RectangleF(GeneralHelpers.OriginF, _clippingRectangle.Size));
			}

			return image;
		}


		protected Image GetScaledCompositeImage(RectangleF destBounds)
		{
			// Dividing the clip size by the fit scale gives the size the content takes up inside
			// destBounds, so the bitmap matches what would be painted there.
			float scale = GetScaleFactor(destBounds);

			RectangleF unclippedBounds = new RectangleF(GeneralHelpers.OriginF,
			                                            new SizeF(_clippingRectangle.Width / scale,
			                                                      _clippingRectangle.Height / scale));

			var image = new Bitmap((int)unclippedBounds.Width, (int)unclippedBounds.Height, PixelFormat.Format24bppRgb);
			image.SetResolution(96, 96);
			using(Graphics graphics = Graphics.FromImage(image))
			{
				PaintToGraphics(graphics, unclippedBounds);
			}

			return image;
		}

		/// <summary>
		/// Copies the clipped pixels 1:1 into a new bitmap, applying the current rotation, without
		/// the white frame that PaintToGraphics draws.
		/// </summary>
		public Image GetCroppedImage
		{
			get
			{
				var scaledClippingRectangle = new RectangleF(GeneralHelpers.OriginF,
				                                             new SizeF(_clippingRectangle.Width,
				                                                       _clippingRectangle.Height));

				var image = new Bitmap((int)_clippingRectangle.Width,
				                       (int)_clippingRectangle.Height,
				                       PixelFormat.Format24bppRgb);
				image.SetResolution(96, 96);
				using(Graphics graphics = Graphics.FromImage(image))
				{
					Matrix transformMatrix = null;
					if(Math.Abs(_imageAngleInRadians) > 0.0001)
					{
						transformMatrix = new Matrix();
						// Converts radians to degrees and flips the sign: 0.5236 rad becomes about
						// -30 degrees for RotateAt.
						transformMatrix.RotateAt((float)(-1 * _imageAngleInRadians * 180 / Math.PI),
						                         GetImageRotationPoint(scaledClippingRectangle));
						graphics.Transform = transformMatrix;
					}
					try
					{
						graphics.DrawImage(_image, scaledClippingRectangle, _clippingRectangle, GraphicsUnit.Pixel);
					}
					finally
					{
						if(Math.Abs(_imageAngleInRadians) > 0.0001)
						{
							graphics.ResetTransform();
						}
						if(transformMatrix != null)
						{
							transformMatrix.Dispose();
						}
					}
				}

				return image;
			}
		}

		public double ImageAngleInRadians
		{
			get { return _imageAngleInRadians; }
			set
			{
				_imageAngleInRadians = value;
				Invalidate();
			}
		}

		#region Custom Drawing Functionality
		/// <summary>
		/// Fills the whole client area with white first, so the margin around a letterboxed image
		/// is not left with stale pixels.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// redraw the image and maintain the scale factor to the changing bounds
			RectangleF scaledClippingRectangle = GetScaledClippingRectangle(ClientRectangle);
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			e.Graphics.FillRectangle(Brushes.White, ClientRectangle);
			e.Graphics.DrawRectangle(Pens.White, ClientRectangle);

			PaintToGraphics(e.Graphics, scaledClippingRectangle);

			base.OnPaint(e);
		}


		/// <summary>
		/// Rotation is centred on the scaled clip region rather than on the control, so the image
		/// turns in place; subclasses may pick another pivot.
		/// </summary>
		protected virtual PointF GetImageRotationPoint(RectangleF bounds)
		{
			RectangleF scaledClippingRectangle = GetScaledClippingRectangle(bounds);
			return GeneralHelpers.GetCenterOfRectangle(scaledClippingRectangle);
		}


		/// <summary>
		/// Draws the clip region of _image into bounds, letterboxed by GetScaledClippingRectangle
		/// and rotated by the current angle; with no image, nothing beyond the smoothing mode is
		/// changed.
		/// </summary>
		protected virtual void PaintToGraphics(Graphics graphics, RectangleF bounds)
		{
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			if(_image != null)
			{
				graphics.DrawRectangle(Pens.White, Rectangle.Round(bounds));
				graphics.FillRectangle(Brushes.White, bounds);

				RectangleF scaledClippingRectangle = GetScaledClippingRectangle(bounds);
				Matrix transformMatrix = null;
				// Angles below 0.0001 rad count as zero, so no transform is created for them.
				if(Math.Abs(_imageAngleInRadians) > 0.0001)
				{
					transformMatrix = new Matrix();
					transformMatrix.RotateAt((float)(-1 * _imageAngleInRadians * 180 / Math.PI), GetImageRotationPoint(bounds));
					graphics.Transform = transformMatrix;
				}

				try
				{
					graphics.DrawImage(_image,
						                  scaledClippingRectangle,
						                  ClippingRectangle,
						                  GraphicsUnit.Pixel);
				}
				finally
				{
					// Resetting restores an identity transform so later drawing on the same
					// Graphics, such as subclass overlays, is not rotated.
					if(Math.Abs(_imageAngleInRadians) > 0.0001)
					{
						graphics.ResetTransform();
					}

					if(transformMatrix != null)
					{
						transformMatrix.Dispose();
					}
				}
			}
		}


		/// <summary>
		/// Example: an item at (100,100) clicked at (110,105) stores (10,5); a later point
		/// (200,200) then maps to (190,195), which keeps the grab point under the cursor.
		/// </summary>
		protected void SetClickModifiedPoint(PointF itemLocation, PointF clickLocation)
		{
			_clickedOffset.X = clickLocation.X - itemLocation.X;
			_clickedOffset.Y = clickLocation.Y - itemLocation.Y;
		}
		#endregion Custom Drawing Functionality

		protected virtual void InitializeData()
		{
			// no implementation
		}

		public Image Image
		{
			get { return _image; }
		}

		#region Images
		public virtual void SetImage(Image newImage, float skewFactor, bool skipImageManipulation)
		{
			if(newImage != null)
			{
				// Clone keeps the caller's image independent of the control; otherwise a new
				// bitmap is rasterized and bounded by ImageHelpers.ImageMaxRectangle.
				_image = skipImageManipulation ? (Image)newImage.Clone() : GetRasterizedReasonableImage(newImage, skewFactor, ImageHelpers.ImageMaxRectangle);
				//Previously we were resolving the new image to 0,0. Now we assume that it is already scaled down to size.				
				var newrect = new RectangleF(GeneralHelpers.OriginF, _image.Size);
				_clippingRectangle = newrect;
			}
			else
			{
				// The clipping rectangle keeps its previous value when the image is cleared.
				_image = null;
			}
			
			Invalidate();
		}


		/// <summary>
		/// Same as the other overload, but the caller supplies the rectangle the image is fitted
		/// to.
		/// </summary>
		public void SetImage(Image newImage, float skewFactor, bool skipImageManipulation, RectangleF resolution)
		{
			if(newImage != null)
			{
				_image = skipImageManipulation ? (Image)newImage.Clone() : GetRasterizedReasonableImage(newImage, skewFactor, resolution);
				
				// Previously we were resolving the new image to 0,0. Now we assume that it is already scaled down to size.				
				var newrect = new RectangleF(GeneralHelpers.OriginF, _image.Size);
				
				_clippingRectangle = newrect;
			}
			else
			{
				_image = null;
			}
			
			Invalidate();
		}


		protected Image GetRasterizedReasonableImage(Image imageIn, float skewFactor, RectangleF resolution)
		{
			var imageInBounds = new RectangleF(0, 0, imageIn.Width, imageIn.Height);
			// Example: a 2000x1000 image against a 1000x1000 resolution gives scale max(2,1) = 2,
			// so the result is 1000x500; a smaller image gets a scale below 1 and is enlarged.
			float scaleFactor = SkipImageResize ? 1 : GetScaleFactor(resolution, imageInBounds);
			
			// A skew above 1 widens the image and a skew below 1 makes it taller: skew 2 doubles
			// the width, and skew 0.5 doubles the height.
			float realWidth = (imageIn.Width * Math.Max(1, skewFactor)) / scaleFactor;
			float realHeight = (imageIn.Height / Math.Min(1, skewFactor)) / scaleFactor;
			var finalBounds = new RectangleF(0,
			                                        0,
			                                        realWidth,
			                                        realHeight);

			var start = new Bitmap((int)finalBounds.Width, (int)finalBounds.Height, PixelFormat.Format24bppRgb);
			start.SetResolution(96, 96);
			using(Graphics graphics = Graphics.FromImage(start))
			{
				// The white fill goes under the image because the 24bpp RGB format has no alpha
				// channel.
				graphics.DrawRectangle(Pens.White, Rectangle.Round(finalBounds));
				graphics.FillRectangle(Brushes.White, finalBounds);
				graphics.DrawImage(imageIn, finalBounds, imageInBounds, GraphicsUnit.Pixel);
			}

			return start;
		}

		
		public float GetScaleFactor(RectangleF scaleToRectangle)
		{
			return GetScaleFactor(scaleToRectangle, ClippingRectangle);
		}


		/// <summary>
		/// Returns the larger of the two reference-to-target ratios, so the whole reference fits:
		/// 400x300 into 200x100 gives max(2,3) = 3. A zero-sized target returns 1 to avoid dividing
		/// by zero.
		/// </summary>
		public float GetScaleFactor(RectangleF scaleToRectangle, RectangleF referenceRect)
		{
			if((Math.Abs(scaleToRectangle.Width) < 0.0001)
				|| (Math.Abs(scaleToRectangle.Height) < 0.0001))
			{
				return 1;
			}

			float widthScale = referenceRect.Width / scaleToRectangle.Width;
			float heightScale = referenceRect.Height / scaleToRectangle.Height;

			return Math.Max(widthScale, heightScale);
		}
		#endregion Images


		/// <summary>
		/// Reads Image.Height, so it needs an image to be loaded.
		/// </summary>
		protected OffsetFactor CreateOffsetFactor(PointF pointOfInterest)
		{
			return new OffsetFactor(GeneralHelpers.OriginF, pointOfInterest, Image.Height);
		}


		#region Coordinate Conversion Helpers
		/// <summary>
		/// Scales by the fit factor and then shifts by the clip origin: with scale 3 and clip
		/// origin (50,0), the control point (10,20) maps to (80,60).
		/// </summary>
		protected PointF CroppedBoundsPointToImagePoint(PointF boundsPoint, RectangleF bounds)
		{
			float scale = GetScaleFactor(bounds);
			var originalPoint = new PointF(boundsPoint.X * scale, boundsPoint.Y * scale);
			return new PointF(originalPoint.X + _clippingRectangle.X, originalPoint.Y + _clippingRectangle.Y);
		}


		/// <summary>
		/// Reverses CroppedBoundsPointToImagePoint: it subtracts the clip origin, then divides by
		/// the same fit factor.
		/// </summary>
		protected PointF ImagePointToCroppedBoundsPoint(PointF imagePoint, RectangleF bounds)
		{
			var offsetPoint = new PointF(imagePoint.X - ClippingRectangle.X, imagePoint.Y - ClippingRectangle.Y);
			float scale = GetScaleFactor(bounds);
			return new PointF(offsetPoint.X / scale, offsetPoint.Y / scale);
		}
		#endregion Coordinate Conversion Helpers
	}
}
