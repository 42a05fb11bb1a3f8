using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

namespace BrinoTra.Types.Serialization
{
    /// <summary>
    /// A point of the traced obstruction curve (or a deciduous area), with the distance to the
    /// obstruction it marks. On a rectilinear image the point is located by Azimuth (degrees,
    /// 0 = straight ahead, positive to the right) and Elevation (degrees above the horizon), so
    /// with a known horizontal Distance the obstruction has a place in space and moving the survey
    /// point moves it in the image. Start and End markers bound a distance region.
    /// </summary>
    [Serializable]
    public class ShadeDataPoint : OffsetFactor
    {
        [NonSerialized]
        private DistanceObstructionRegion _distanceObstructionRegion;
        [NonSerialized]
        private ShadeDataPoint _markerBuddy;
        [NonSerialized]
        private PointF _cachedUnscaledPointF;
        [NonSerialized]
        private bool _hasCachedUnscaledPointF;

        /// <summary>
        /// Needed by XmlSerializer. A new point has no distance (-1) and belongs to no region.
        /// </summary>
        public ShadeDataPoint()
        {
            Distance = -1;
            OriginalDistance = -1;
        }

        /// <summary>
        /// A point at the location of source. When source is a ShadeDataPoint its distances,
        /// original index and pre-move location come along too; marker type, region and blocked
        /// state do not.
        /// </summary>
        public ShadeDataPoint(OffsetFactor source)
            : base(source)
        {
            Distance = -1;
            OriginalDistance = -1;
            ShadeDataPoint sourcePoint = source as ShadeDataPoint;
            if (sourcePoint != null)
            {
                Distance = sourcePoint.Distance;
                OriginalDistance = sourcePoint.OriginalDistance;
                OriginalIndex = sourcePoint.OriginalIndex;
                if (sourcePoint.OriginalOffsetFactor != null)
                {
                    OriginalOffsetFactor = (OffsetFactor)sourcePoint.OriginalOffsetFactor.Clone();
                }
            }
        }

        #region Serializable Parameters

        public MarkerType MarkerType { get; set; }

        /// <summary>
        /// Horizontal distance from the survey point to the obstruction; below 0 when unknown.
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        /// The distance the user entered, before any survey move; below 0 when unknown.
        /// </summary>
        public double OriginalDistance { get; set; }

        /// <summary>
        /// The region this point belongs to; Guid.Empty for none.
        /// </summary>
        public Guid RegionId { get; set; }

        /// <summary>
        /// Hidden behind a closer region after a survey move.
        /// </summary>
        public bool Blocked { get; set; }

        /// <summary>
        /// Position in the curve before the first survey move.
        /// </summary>
        public int OriginalIndex { get; set; }

        /// <summary>
        /// The location before the first survey move; null while the point has not been moved.
        /// </summary>
        public OffsetFactor OriginalOffsetFactor { get; set; }

        #endregion

        /// <summary>
        /// The region this point belongs to (not serialized; ShadeDistanceInfo.FixUpReferences
        /// restores it from RegionId).
        /// </summary>
        [XmlIgnore]
        public DistanceObstructionRegion DistanceObstructionRegion
        {
            get { return _distanceObstructionRegion; }
            set { _distanceObstructionRegion = value; }
        }

        /// <summary>
        /// Height of the obstruction above the survey point: Distance * tan(Elevation).
        /// </summary>
        [XmlIgnore]
        public double CalculateHeight
        {
            get { return Distance * Math.Tan(Elevation * Math.PI / 180.0); }
        }

        #region Survey moves

        /// <summary>
        /// Moves the survey point up by the given amount (down when negative): the obstruction
        /// appears lower.
        /// </summary>
        public void MoveUpDown(double upDown)
        {
            Move(upDown, 0, 0);
        }

        /// <summary>
        /// Moves the survey point forward (toward azimuth 0) by the given amount, backward when
        /// negative.
        /// </summary>
        public void MoveForwardBackward(double forwardBackward)
        {
            Move(0, forwardBackward, 0);
        }

        /// <summary>
        /// Moves the survey point right (toward azimuth 90) by the given amount, left when negative.
        /// </summary>
        public void MoveRightLeft(double rightLeft)
        {
            Move(0, 0, rightLeft);
        }

        /// <summary>
        /// The location, azimuth, elevation and distance seen from the moved survey point. The
        /// first move keeps the unmoved location in OriginalOffsetFactor. Points without a distance
        /// cannot be placed in space and stay where they are.
        /// </summary>
        private void Move(double up, double forward, double right)
        {
            if (OriginalOffsetFactor == null)
            {
                OriginalOffsetFactor = (OffsetFactor)base.Clone();
                if (OriginalDistance < 0)
                {
                    OriginalDistance = Distance;
                }
            }

            if (Distance <= 0)
            {
                return;
            }

            double azimuthRadians = Azimuth * Math.PI / 180.0;
            double height = CalculateHeight - up;
            double x = Distance * Math.Sin(azimuthRadians) - right;
            double y = Distance * Math.Cos(azimuthRadians) - forward;

            double distance = Math.Sqrt(x * x + y * y);
            if (distance > 0)
            {
                Azimuth = Math.Atan2(x, y) * 180.0 / Math.PI;
            }
            Elevation = Math.Atan2(height, distance) * 180.0 / Math.PI;
            Distance = distance;
            ClearCachedUnscaledPointF();
        }

        /// <summary>
        /// Puts the point back where it was before the survey moves and unblocks it. The unmoved
        /// location is kept, so it can be kept in step with later conversions. A marker that was
        /// made after the move goes back with the data point it marks.
        /// </summary>
        public void MoveReset()
        {
            ShadeDataPoint original = this;
            if (OriginalOffsetFactor == null && _markerBuddy != null)
            {
                original = _markerBuddy;
            }

            if (original.OriginalOffsetFactor != null)
            {
                Update(original.OriginalOffsetFactor);
                if (original.OriginalDistance >= 0)
                {
                    Distance = original.OriginalDistance;
                }
            }
            Blocked = false;
            ClearCachedUnscaledPointF();
        }

        #endregion

        #region Markers

        /// <summary>
        /// For a Start or End marker: remembers the plain data point at the marker's location in
        /// the curve, which the marker marks.
        /// </summary>
        public void InitMarkerBuddy(List<ShadeDataPoint> points)
        {
            _markerBuddy = null;
            if (MarkerType == MarkerType.NoMarker)
            {
                return;
            }

            foreach (int index in GetAllPointsHere(points))
            {
                ShadeDataPoint point = points[index];
                if (!ReferenceEquals(point, this) && point.MarkerType == MarkerType.NoMarker)
                {
                    _markerBuddy = point;
                    break;
                }
            }
        }

        public void ClearMarkerBuddy()
        {
            _markerBuddy = null;
        }

        #endregion

        /// <summary>
        /// The point in the unscaled image, computed by the tracer once and kept until the point
        /// moves or ClearCachedUnscaledPointF is called.
        /// </summary>
        public PointF GetCachedUnscaledPointF(IDiagramTracerAdjustor diagramTracerAdjustor)
        {
            if (!_hasCachedUnscaledPointF)
            {
                _cachedUnscaledPointF = diagramTracerAdjustor.GetDataPointUnscaled(this);
                _hasCachedUnscaledPointF = true;
            }
            return _cachedUnscaledPointF;
        }

        public void ClearCachedUnscaledPointF()
        {
            _hasCachedUnscaledPointF = false;
        }

        /// <summary>
        /// Indexes, in ascending order, of the points in the list at this point's location (this
        /// point included when it is in the list): a data point and the markers on it.
        /// </summary>
        public List<int> GetAllPointsHere(List<ShadeDataPoint> points)
        {
            List<int> indexes = new List<int>();
            for (int index = 0; index < points.Count; index++)
            {
                ShadeDataPoint point = points[index];
                if (point != null && (ReferenceEquals(point, this) || SameLocation(point)))
                {
                    indexes.Add(index);
                }
            }
            return indexes;
        }

        /// <summary>
        /// A copy with the same location, marker, distances, region and cached position.
        /// </summary>
        public override object Clone()
        {
            ShadeDataPoint clone = new ShadeDataPoint(this)
                                       {
                                           MarkerType = MarkerType,
                                           RegionId = RegionId,
                                           Blocked = Blocked,
                                           DistanceObstructionRegion = DistanceObstructionRegion
                                       };
            clone._markerBuddy = _markerBuddy;
            clone._cachedUnscaledPointF = _cachedUnscaledPointF;
            clone._hasCachedUnscaledPointF = _hasCachedUnscaledPointF;
            return clone;
        }
    }
}
