using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrinoTra.Types.Serialization
{
    /// <summary>
    /// The traced obstruction curve of an image with its distance regions, and how far the survey
    /// point has been moved (up/down, forward/backward, right/left, accumulated).
    /// Regions do not serialize their point lists; FixUpReferences rebuilds them after loading.
    /// </summary>
    [Serializable]
    public class ShadeDistanceInfo : IDisposable, ICloneable
    {
        private bool _alreadyDisposed;

        public ShadeDistanceInfo()
        {
            ShadeDataPoints = new List<ShadeDataPoint>();
            BlockedShadeDataPoints = new List<ShadeDataPoint>();
            DistanceObstructionRegions = new List<DistanceObstructionRegion>();
        }

        /// <summary>
        /// The obstruction curve in order, region markers included.
        /// </summary>
        public List<ShadeDataPoint> ShadeDataPoints { get; set; }

        /// <summary>
        /// Points taken off the curve because a closer region hides them after a survey move.
        /// </summary>
        public List<ShadeDataPoint> BlockedShadeDataPoints { get; set; }

        public List<DistanceObstructionRegion> DistanceObstructionRegions { get; set; }

        public OffsetFactor LevelOffset { get; set; }

        public OffsetFactor CompassOffset { get; set; }

        /// <summary>
        /// Text describing the survey move for the report; null when not adjusted.
        /// </summary>
        public string AdjustedDistance { get; set; }

        public double UpDown { get; set; }

        public double ForwardBackward { get; set; }

        public double RightLeft { get; set; }

        /// <summary>
        /// True while the curve shows a moved survey point: a move is applied and the points
        /// hold their unmoved locations.
        /// </summary>
        [XmlIgnore]
        public bool MovedDataPoints
        {
            get
            {
                if (UpDown == 0 && ForwardBackward == 0 && RightLeft == 0)
                {
                    return false;
                }
                return ShadeDataPoints != null && ShadeDataPoints.Exists(point => point.OriginalOffsetFactor != null);
            }
        }

        /// <summary>
        /// Removes every distance region; the points no longer belong to one and lose their
        /// distance.
        /// </summary>
        public void ClearDistanceObstructionRegions()
        {
            foreach (ShadeDataPoint point in ShadeDataPoints)
            {
                point.DistanceObstructionRegion = null;
                point.RegionId = Guid.Empty;
                point.Distance = -1;
                point.OriginalDistance = -1;
            }
            foreach (DistanceObstructionRegion region in DistanceObstructionRegions)
            {
                region.Dispose();
            }
            DistanceObstructionRegions.Clear();
        }

        /// <summary>
        /// Restores the links that are not serialized: each region's point list (the curve points
        /// with its RegionId, in curve order), each point's region, and the regions that block a
        /// region.
        /// </summary>
        public void FixUpReferences()
        {
            if (ShadeDataPoints == null)
            {
                ShadeDataPoints = new List<ShadeDataPoint>();
            }
            if (BlockedShadeDataPoints == null)
            {
                BlockedShadeDataPoints = new List<ShadeDataPoint>();
            }
            if (DistanceObstructionRegions == null)
            {
                DistanceObstructionRegions = new List<DistanceObstructionRegion>();
            }

            Dictionary<Guid, DistanceObstructionRegion> regionsById = new Dictionary<Guid, DistanceObstructionRegion>();
            foreach (DistanceObstructionRegion region in DistanceObstructionRegions)
            {
                region.ShadeDataPoints = new List<ShadeDataPoint>();
                regionsById[region.RegionId] = region;
            }

            foreach (ShadeDataPoint point in ShadeDataPoints)
            {
                DistanceObstructionRegion region;
                if (regionsById.TryGetValue(point.RegionId, out region))
                {
                    point.DistanceObstructionRegion = region;
                    region.ShadeDataPoints.Add(point);
                }
                else
                {
                    point.DistanceObstructionRegion = null;
                }
            }

            foreach (ShadeDataPoint point in BlockedShadeDataPoints)
            {
                DistanceObstructionRegion region;
                point.DistanceObstructionRegion = regionsById.TryGetValue(point.RegionId, out region) ? region : null;
            }

            foreach (DistanceObstructionRegion region in DistanceObstructionRegions)
            {
                if (region.RegionBlockingList == null)
                {
                    continue;
                }
                foreach (RegionBlocking blocking in region.RegionBlockingList)
                {
                    DistanceObstructionRegion blockingRegion;
                    if (regionsById.TryGetValue(blocking.Guid, out blockingRegion))
                    {
                        blocking.Region = blockingRegion;
                    }
                }
            }
        }

        /// <summary>
        /// A deep copy: new points and regions, linked to each other as in this object.
        /// </summary>
        public object Clone()
        {
            ShadeDistanceInfo clone = new ShadeDistanceInfo
                                          {
                                              LevelOffset = LevelOffset == null ? null : (OffsetFactor)LevelOffset.Clone(),
                                              CompassOffset = CompassOffset == null ? null : (OffsetFactor)CompassOffset.Clone(),
                                              AdjustedDistance = AdjustedDistance,
                                              UpDown = UpDown,
                                              ForwardBackward = ForwardBackward,
                                              RightLeft = RightLeft
                                          };

            Dictionary<ShadeDataPoint, ShadeDataPoint> pointMap = new Dictionary<ShadeDataPoint, ShadeDataPoint>();
            clone.ShadeDataPoints = ClonePoints(ShadeDataPoints, pointMap);
            clone.BlockedShadeDataPoints = ClonePoints(BlockedShadeDataPoints, pointMap);

            Dictionary<DistanceObstructionRegion, DistanceObstructionRegion> regionMap = new Dictionary<DistanceObstructionRegion, DistanceObstructionRegion>();
            foreach (DistanceObstructionRegion region in DistanceObstructionRegions)
            {
                DistanceObstructionRegion regionClone = (DistanceObstructionRegion)region.Clone();
                // The region's own clone copies its points; the curve's copies are used instead so
                // the region and the curve share the same point objects.
                if (region.ShadeDataPoints != null)
                {
                    regionClone.ShadeDataPoints = new List<ShadeDataPoint>();
                    foreach (ShadeDataPoint point in region.ShadeDataPoints)
                    {
                        regionClone.ShadeDataPoints.Add(MapPoint(point, pointMap));
                    }
                }
                regionMap[region] = regionClone;
                clone.DistanceObstructionRegions.Add(regionClone);
            }

            foreach (KeyValuePair<ShadeDataPoint, ShadeDataPoint> pair in pointMap)
            {
                DistanceObstructionRegion region = pair.Key.DistanceObstructionRegion;
                DistanceObstructionRegion regionClone;
                pair.Value.DistanceObstructionRegion = region != null && regionMap.TryGetValue(region, out regionClone) ? regionClone : null;
            }

            foreach (KeyValuePair<DistanceObstructionRegion, DistanceObstructionRegion> pair in regionMap)
            {
                if (pair.Key.RegionBlockingList == null)
                {
                    continue;
                }
                for (int index = 0; index < pair.Key.RegionBlockingList.Count; index++)
                {
                    DistanceObstructionRegion blockingRegion = pair.Key.RegionBlockingList[index].Region;
                    DistanceObstructionRegion blockingClone;
                    if (blockingRegion != null && regionMap.TryGetValue(blockingRegion, out blockingClone))
                    {
                        pair.Value.RegionBlockingList[index].Region = blockingClone;
                    }
                }
            }

            return clone;
        }

        private static List<ShadeDataPoint> ClonePoints(List<ShadeDataPoint> points, Dictionary<ShadeDataPoint, ShadeDataPoint> pointMap)
        {
            List<ShadeDataPoint> clones = new List<ShadeDataPoint>();
            if (points != null)
            {
                foreach (ShadeDataPoint point in points)
                {
                    clones.Add(MapPoint(point, pointMap));
                }
            }
            return clones;
        }

        private static ShadeDataPoint MapPoint(ShadeDataPoint point, Dictionary<ShadeDataPoint, ShadeDataPoint> pointMap)
        {
            if (point == null)
            {
                return null;
            }
            ShadeDataPoint clone;
            if (!pointMap.TryGetValue(point, out clone))
            {
                clone = (ShadeDataPoint)point.Clone();
                pointMap.Add(point, clone);
            }
            return clone;
        }

        public void Dispose()
        {
            if (_alreadyDisposed)
            {
                return;
            }
            _alreadyDisposed = true;
            if (DistanceObstructionRegions != null)
            {
                foreach (DistanceObstructionRegion region in DistanceObstructionRegions)
                {
                    region.Dispose();
                }
            }
        }
    }
}
