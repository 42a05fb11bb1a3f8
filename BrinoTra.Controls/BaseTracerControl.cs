/*
 * Lets the user trace obstruction points and deciduous shade areas over a sky image, and switches
 * that image between fisheye and rectilinear projections while keeping the traced data aligned.
 * ConvertFisheyeToRectilinear rewrites every traced point as an azimuth and elevation. It stores
 * the fisheye image and its calibration in RectilinearData, then shows a rectilinear image.
 * ConvertRectilinearToFisheye restores that stored fisheye state and turns the angles back into
 * image positions around the level point. ResizeRectilinear rebuilds the rectilinear image from
 * the stored fisheye for another latitude. GetRegion and GetPointsDefiningRegion turn a traced
 * area into a closed outline reaching an image edge.
 */
namespace BrinoTra.Controls
{
    using BrinoTra.Types;
    using BrinoTra.Types.ImageProcessing;
    using BrinoTra.Types.Serialization;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;

    public class BaseTracerControl : BaseReferencePointControl
    {
        /// <summary>
        /// Created by InitializeComponent and released in Dispose.
        /// </summary>
        private IContainer components;

        // events
        public event EventHandler PointsCleared;

        // member variables
        protected List<ShadeDataPoint> _obstructionArea = new List<ShadeDataPoint>();
        /// <summary>
        /// Not assigned in this class, yet both conversions and ClearDataPoints read it without a
        /// null check, so it must be set before they run.
        /// </summary>
        protected DeciduousAreas _deciduousAreas;
        protected bool _applyCircularMask = true;
        /// <summary>
        /// -1 means no point is selected; ClearDataPoints restores this value.
        /// </summary>
        protected int _selectedIndex = -1;
        /// <summary>
        /// Passed to Fisheye.Elevation when fisheye positions are turned into elevation angles.
        /// </summary>
        protected SunpathType _sunpathType;

        protected override void Dispose(bool disposing)
        {
            // The saved RectilinearData is released only inside this branch, together with the
            // container.
            if (disposing && components != null)
            {
                components.Dispose();
                components = null;

                if (RectilinearData != null)
                {
                    RectilinearData.Dispose();
                    RectilinearData = null;
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

        // properties
        public RectilinearData RectilinearData { get; set; }
        public ImageType ImageType { get; set; }

        /// <summary>
        /// Does nothing unless the rectilinear view is active. Traced points are left alone because
        /// they already hold angles, which do not depend on latitude.
        /// </summary>
        public void ResizeRectilinear(double latitude)
        {
            if (ImageType != ImageType.Rectilinear)
            {
                return;
            }

            // Drops the current rectilinear state before a new image is projected into it.
            RectilinearData.ClearRectilinearData();

            SetImage(RectilinearData.SavedFisheyeImage.GetImage(), 1.0f, true);
            ClippingRectangle = RectilinearData.SavedFisheyeClippingRectangle;
            SetReferenceDistance(ClippingRectangle.Height);
            LevelOffset = RectilinearData.SavedFisheyeLevelOffset;
            CompassOffset = RectilinearData.SavedFisheyeCompassOffset;

            ShowNoTraceZone = false;
            _applyCircularMask = true;
            // Every stored fisheye setting is put back before GetCroppedImage is read, so the
            // projection starts from the same fisheye state that ConvertFisheyeToRectilinear
            // captured.
            _imageAngleInRadians = RectilinearData.SavedFisheyeRotation;

            Image rectilinearImage;
            // Both intermediate images are disposed here, and only the projected image outlives
            // the block.
            using (Image fisheyeImage = GetCroppedImage)
            using (Image clippedFisheyeImage = Fisheye.ClipCroppedFisheyeToElevationZero(fisheyeImage))
            {
                rectilinearImage = Rectilinear.FisheyeToRectilinear(clippedFisheyeImage, latitude);
            }

            SetImage(rectilinearImage, 1.0f, true);
            // The rectilinear image is shown at full height, unrotated and without the circular
            // mask.
            SetReferenceDistance(_image.Height);
            ResetReferencePoints();
            _imageAngleInRadians = 0.0;
            ApplyCircularMask = false;

            Invalidate();
        }

        /// <summary>
        /// The current rectilinear image is stored first, so a later ConvertFisheyeToRectilinear
        /// can reuse it instead of projecting again.
        /// </summary>
        public void ConvertRectilinearToFisheye()
        {
            RectilinearData.SavedRectilinearImage = new ImageInfo(Image);
            SetImage(RectilinearData.SavedFisheyeImage.GetImage(), 1.0f, true);
            ClippingRectangle = RectilinearData.SavedFisheyeClippingRectangle;
            SetReferenceDistance(ClippingRectangle.Height);
            LevelOffset = RectilinearData.SavedFisheyeLevelOffset;
            CompassOffset = RectilinearData.SavedFisheyeCompassOffset;
            ShowNoTraceZone = true;
            _applyCircularMask = true;
            _imageAngleInRadians = RectilinearData.SavedFisheyeRotation;
            
            // adjust offset factors
            PointF unscaledLevelPoint = GetLevelPoint();
            List<ShadeDataPoint> modifiedOffsetFactors = new List<ShadeDataPoint>();
            foreach (ShadeDataPoint offset in _obstructionArea)
            {
                // The offset from the level point has Y pointing up, while image Y grows downward.
                // With level (400, 300) and offset (50, 20), the point becomes (450, 280).
                PointF point = Fisheye.PointWRTLevel(offset.Azimuth, offset.Elevation, ClippingRectangle.Height);
                point.X = unscaledLevelPoint.X + point.X;
                point.Y = unscaledLevelPoint.Y - point.Y;
                // New points replace the list, whereas the opposite conversion edits the existing
                // points in place.
                ShadeDataPoint scaledOffset = CreateOffsetFactorWRTLevel(ImageType.Fisheye, point);
                modifiedOffsetFactors.Add(scaledOffset);
            }

            _obstructionArea = modifiedOffsetFactors;

            if (_deciduousAreas.ShadeAreaInfo.Areas.Count > 0)
            {
                List<List<ShadeDataPoint>> modifiedDeciduousAreas = new List<List<ShadeDataPoint>>();
                // Each deciduous area is mapped the same way as the obstruction points and rebuilt
                // as a new list.
                foreach (List<ShadeDataPoint> deciduousArea in _deciduousAreas.ShadeAreaInfo.Areas)
                {
                    List<ShadeDataPoint> modifiedArea = new List<ShadeDataPoint>();
                    foreach (ShadeDataPoint area in deciduousArea)
                    {
                        double azimuth = area.Azimuth;
                        double elevation = area.Elevation;
                        PointF point = Fisheye.PointWRTLevel(azimuth, elevation, ClippingRectangle.Height);
                        point.X = unscaledLevelPoint.X + point.X;
                        point.Y = unscaledLevelPoint.Y - point.Y;
                        ShadeDataPoint scaledOffset = CreateOffsetFactorWRTLevel(ImageType.Fisheye, point);
                        modifiedArea.Add(scaledOffset);
                    }

                    modifiedDeciduousAreas.Add(modifiedArea);
                }

                _deciduousAreas.ShadeAreaInfo.Areas = modifiedDeciduousAreas;
            }

            // reset member variables
            RectilinearData.ClearFisheyeData();
            ImageType = ImageType.Fisheye;

            Invalidate();
        }

        /// <summary>
        /// Points are converted while ImageType is still Fisheye, so GetDataPointScaled reads them
        /// as fisheye positions. ImageType changes only at the end, and running these steps after
        /// it changed would misread the points.
        /// </summary>
        public void ConvertFisheyeToRectilinear(double latitude)
        {
            PointF unscaledLevelPoint = GetLevelPoint(ClippingRectangle);

            // modify offset factors
            foreach (ShadeDataPoint offset in _obstructionArea)
            {
                PointF dataPoint = GetDataPointScaled(offset, ClippingRectangle);
                float azimuth = (float)Fisheye.Azimuth(unscaledLevelPoint, dataPoint);
                float elevation = (float)Fisheye.Elevation(unscaledLevelPoint, dataPoint, _sunpathType);

                offset.ImageType = ImageType.Rectilinear;
                offset.Azimuth = azimuth;
                offset.Elevation = elevation;

                // The original copy gets the same angles and type, so both stay in step.
                if (offset.OriginalOffsetFactor != null)
                {
                    offset.OriginalOffsetFactor.ImageType = ImageType.Rectilinear;
                    offset.OriginalOffsetFactor.Azimuth = azimuth;
                    offset.OriginalOffsetFactor.Elevation = elevation;
                }
            }

            foreach (List<ShadeDataPoint> deciduousArea in _deciduousAreas.ShadeAreaInfo.Areas)
            {
                foreach (ShadeDataPoint area in deciduousArea)
                {
                    PointF dataPoint = GetDataPointScaled(area, ClippingRectangle);
                    float azimuth = (float)Fisheye.Azimuth(unscaledLevelPoint, dataPoint);
                    float elevation = (float)Fisheye.Elevation(unscaledLevelPoint, dataPoint, _sunpathType);

                    area.ImageType = ImageType.Rectilinear;
                    area.Azimuth = azimuth;
                    area.Elevation = elevation;

                    if (area.OriginalOffsetFactor != null)
                    {
                        area.OriginalOffsetFactor.ImageType = ImageType.Rectilinear;
                        area.OriginalOffsetFactor.Azimuth = azimuth;
                        area.OriginalOffsetFactor.Elevation = elevation;
                    }
                }
            }

            // create required rectilinear image if uninitialized
            Image rectilinearImage;
            // Only the first conversion projects an image and uses latitude. Later conversions
            // reuse the image stored by ConvertRectilinearToFisheye, so the latitude passed in is
            // ignored then.
            if (RectilinearData == null)
            {
                // transform obstruction image from fisheye to rectilinear
                using (Image fisheyeImage = GetCroppedImage)
                using (Image clippedFisheyeImage = Fisheye.ClipCroppedFisheyeToElevationZero(fisheyeImage))
                {
                    rectilinearImage = Rectilinear.FisheyeToRectilinear(clippedFisheyeImage, latitude);
                }

                RectilinearData = new RectilinearData();
            }
            else
            {
                rectilinearImage = RectilinearData.SavedRectilinearImage.GetImage();
                RectilinearData.ClearRectilinearData();
            }

            // set member variables
            ShowNoTraceZone = false;
            // The fisheye image and calibration are captured before SetImage replaces the image.
            RectilinearData.SavedFisheyeImage = new ImageInfo(Image);
            RectilinearData.SavedFisheyeClippingRectangle = ClippingRectangle;
            RectilinearData.SavedFisheyeLevelOffset = LevelOffset;
            RectilinearData.SavedFisheyeCompassOffset = CompassOffset;

            SetImage(rectilinearImage, 1.0f, true);
            SetReferenceDistance(_image.Height);
            ResetReferencePoints();
            // The rotation is stored before it is zeroed, so ConvertRectilinearToFisheye and
            // ResizeRectilinear can restore it.
            RectilinearData.SavedFisheyeRotation = _imageAngleInRadians;
            _imageAngleInRadians = 0;
            ApplyCircularMask = false;
            ImageType = ImageType.Rectilinear;

            Invalidate();
        }

        /// <summary>
        /// In fisheye mode the position is built from the level point and reference distance for
        /// these bounds. In rectilinear mode the stored angles are mapped into the bounds.
        /// </summary>
        public PointF GetDataPointScaled(OffsetFactor offsetFactor, RectangleF bounds)
        {
            if (ImageType == ImageType.Fisheye)
            {
                return offsetFactor.FisheyePoint(GetLevelPoint(bounds), GetReferenceDistance(bounds));
            }

            return offsetFactor.RectilinearPoint(bounds);
        }

        /// <summary>
        /// Same as GetDataPointScaled, but uses the control's own level point and reference
        /// distance instead of given bounds.
        /// </summary>
        public PointF GetDataPointUnscaled(OffsetFactor offsetFactor)
        {
            if (ImageType == ImageType.Fisheye)
            {
                return offsetFactor.FisheyePoint(GetLevelPoint(), GetReferenceDistance());
            }

            return offsetFactor.RectilinearPoint();
        }

        // get datapoints scaled to the given bounds
        public List<PointF> GetDataPointsScaled(List<ShadeDataPoint> area, RectangleF bounds)
        {
            return area.Select(delegate(ShadeDataPoint offset)
            {
                return GetDataPointScaled(offset, bounds);
            }).ToList();
        }

        /// <summary>
        /// Returns null when the area has fewer than two points, so callers must handle null. A
        /// tension of 0 makes AddCurve draw straight segments between the points.
        /// </summary>
        public Region GetRegion(RectangleF bounds, List<ShadeDataPoint> area)
        {
            Region region = null;
            if (area.Count > 1)
            {
                // define boundary
                PointF[] boundaryPoints = GetPointsDefiningRegion(bounds, area);

                // define region
                GraphicsPath path = new GraphicsPath();
                path.AddCurve(boundaryPoints, 0f);
                region = new Region(path);
            }

            return region;
        }

        /// <summary>
        /// The array holds Count + 4 points: two edge anchors, then the traced points, then two
        /// more anchors. With 3 traced points the array has 7 entries, the traced points fill
        /// indices 2 to 4, and indices 0, 1, 5 and 6 are anchors.
        /// </summary>
        protected PointF[] GetPointsDefiningRegion(RectangleF bounds, List<ShadeDataPoint> area)
        {
            if (area.Count == 0)
            {
                return new PointF[0];
            }

            // initialize data
            RectangleF selectionBounds = GetScaledClippingRectangle(bounds);
            PointF[] boundaryPoints = new PointF[area.Count + 4];
            List<PointF> drawArea = GetDataPointsScaled(area, bounds);

            // A fisheye area is closed against the top edge (Y = 0). The end heights come from the
            // scaled clipping rectangle.
            if (ImageType == ImageType.Fisheye)
            {
                float firstElevation = GetDataPointScaled(area[0], selectionBounds).Y;
                float lastElevation = GetDataPointScaled(area[area.Count - 1], selectionBounds).Y;

                boundaryPoints[0] = new PointF(0, 0);
                boundaryPoints[1] = new PointF(0, firstElevation);
                boundaryPoints[boundaryPoints.Length - 1] = new PointF(selectionBounds.Width, 0);
                boundaryPoints[boundaryPoints.Length - 2] = new PointF(selectionBounds.Width - 1, lastElevation);
            }
            else
            {
                boundaryPoints[0] = new PointF(0, selectionBounds.Height - 1);
                boundaryPoints[1] = new PointF(0, GetDataPointScaled(area[0], bounds).Y);
                boundaryPoints[boundaryPoints.Length - 2] = new PointF(selectionBounds.Width - 1, GetDataPointScaled((area[area.Count - 1]), bounds).Y);
                boundaryPoints[boundaryPoints.Length - 1] = new PointF(selectionBounds.Width - 1, selectionBounds.Height - 1);
            }
            
            // add all of the boundary points
            for (int i = 0; i < drawArea.Count; i++)
            {
                boundaryPoints[i + 2] = drawArea[i];
            }

            return boundaryPoints;
        }

        /// <summary>
        /// Resets the selection, empties both collections, repaints and then raises PointsCleared.
        /// </summary>
        public virtual void ClearDataPoints()
        {
            _selectedIndex = -1;
            _obstructionArea.Clear();
            _deciduousAreas.ShadeAreaInfo.Clear();
            Invalidate();

            if (PointsCleared != null)
            {
                PointsCleared(this, new EventArgs());
            }
        }

        public bool ApplyCircularMask
        {
            get
            {
                return _applyCircularMask;
            }

            // Assigning through the property repaints the control, while assigning to the field
            // directly does not.
            set
            {
                _applyCircularMask = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Loads a saved rectilinear state, including its stored fisheye data, so
        /// ConvertRectilinearToFisheye can run later. The mask flag is set on the field, so nothing
        /// is repainted here.
        /// </summary>
        public void InitRectilinearData(RectilinearData rectilinearData)
        {
            _applyCircularMask = false;

            RectilinearData = rectilinearData;
            SetImage(rectilinearData.SavedRectilinearImage.GetImage(), 1.0f, true);
            SetReferenceDistance(Image.Height);
            ImageType = ImageType.Rectilinear;
        }
    }
}
