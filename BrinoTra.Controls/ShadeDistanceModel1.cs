/*
 * Keeps a shade obstruction curve in order: one ordered list of shade data points in
 * shadeDistanceInfo, in which Start and End marker points bracket the points of each
 * DistanceObstructionRegion, while each region also holds its own list of points. PaintToGraphics
 * draws the points, a hover label, an optional fill for the unmoved outline and then each region.
 * MoveSurvey checks for collisions and shifts every point. MoveAllRegions then re-sorts the
 * regions and marks points that lie behind nearer regions as blocked, parking them in
 * BlockedShadeDataPoints. NotifyOfRegionUpdate re-links region membership and fills uncovered
 * stretches with default regions of distance -1. ResetSurvey restores the blocked points, zeroes
 * the offsets and re-sorts by OriginalIndex, while InsertNewRegion and DeleteRegion update the
 * curve list, the region list, each point's region link and the marker links together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using BrinoTra.Types;
using BrinoTra.Types.ImageProcessing;
using BrinoTra.Types.Resources;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Controls
{
    /// <summary cref='ShadeDistanceModel1'>
    /// Convert the old 4.5.X DataPoint and DistanceRange containing
    /// data points into the new Modle where all data points are in
    /// list with marker identifiers for the start and end of data points
    /// that used to be a DistanceRange.
    /// </summary>
    public class ShadeDistanceModel1 : IShadeDistanceManager
    {
        //-----------------------------------------------------------------------
        public ShadeDistanceModel1(IObstructionRegionHost obstructionRegionHost,
                                   IDiagramTracerAdjustor diagramTracerAdjustor,
                                   ShadeDistanceInfo shadeDistanceInfo)
        {
            // The model keeps no point data of its own; every method reads and edits the lists and
            // offsets held by shadeDistanceInfo, and uses the adjustor for scaling, hit sizes and
            // insert positions.
            this.shadeDistanceInfo = shadeDistanceInfo;
            this.obstructionRegionHost = obstructionRegionHost;
            this.diagramTracerAdjustor = diagramTracerAdjustor;
        } // constructor

        //-----------------------------------------------------------------------
        #region PaintToGraphics
        public void PaintToGraphics(Graphics graphics, RectangleF bounds)
        {
            // Only the rectilinear projection is drawn. For any other image type nothing is
            // painted, not even the regions at the end of this method.
            if (diagramTracerAdjustor.ImageType != ImageType.Rectilinear)
                return;

            List<ShadeDataPoint> dataPoints = shadeDistanceInfo.ShadeDataPoints;

            if (dataPoints == null || dataPoints.Count == 0)
                return;

            foreach (ShadeDataPoint dataPoint in dataPoints)
            {
                // The hit rectangle is built around the point's scaled position, so the drawn size
                // follows the adjustor's sizing for the current bounds.
                RectangleF hitRect = diagramTracerAdjustor.GetHitRectangle(diagramTracerAdjustor.GetDataPointScaled(dataPoint, bounds), bounds);
                // Plain points are drawn as circles: light blue when their distance is negative
                // (not in a region with a set distance), otherwise with the adjustor's pen. Marker
                // points are drawn as blue-violet squares only when they have lost their region;
                // markers that still belong to a region are not drawn here.
                if (dataPoint.MarkerType == MarkerType.NoMarker)
                    graphics.DrawEllipse(dataPoint.Distance < 0.0 ? Pens.LightBlue : diagramTracerAdjustor.DataPointPen, hitRect);
                else if (dataPoint.DistanceObstructionRegion == null)
                    graphics.DrawRectangle(Pens.BlueViolet, Rectangle.Round(hitRect));
            }

            // PointF.Empty means no mouse position is set, so no label is drawn. As a consequence,
            // a mouse exactly at the unscaled origin also shows no label.
            if (diagramTracerAdjustor.UnscaledMousePoint != PointF.Empty)
            {
                List<ShadeDataPoint> curveOnly = GetObstructionPoints();
                // The search compares unscaled positions and walks the list backwards, so when
                // several points fall inside the hit box, the one latest in the curve is chosen.
                int selectedDataPointIndex = FindPointIndexCloseToExpanded(curveOnly, diagramTracerAdjustor.UnscaledMousePoint);
                if ((selectedDataPointIndex >= 0) && (selectedDataPointIndex < curveOnly.Count))
                {
                    ShadeDataPoint point = curveOnly[selectedDataPointIndex];
                    PointF pointScaled = diagramTracerAdjustor.GetDataPointScaled(point, bounds);
                    // display shade data point info
                    string heightText = string.Empty;
                    // The height is only shown for a positive distance. Default regions (-1) and a
                    // zero distance show only the azimuth and elevation.
                    if (point.Distance > 0.0)
                    {
                        double height = point.CalculateHeight;
                        heightText = TextMessages.Height + " = " + height.ToString("n1", CultureInfo.CurrentCulture) + ", ";
                    }
                    string toStringElevation = TextMessages.ElevationWC;
                    // Drops the final character of the ElevationWC resource text before using it
                    // as the elevation label.
                    toStringElevation = toStringElevation.Substring(0, toStringElevation.Length - 1);
                    heightText += TextMessages.Azimuth + " = " + point.Azimuth.ToString("n1", CultureInfo.CurrentCulture) + ", " + toStringElevation + " = " + point.Elevation.ToString("n1", CultureInfo.CurrentCulture);
                    SizeF measured = graphics.MeasureString(heightText, diagramTracerAdjustor.Font);
                    Size imageSize = measured.ToSize();

                    // The label starts 20 px right of and 20 px above the point. A positive
                    // azimuth moves it to the left by its own width plus 20: for a label 150 px
                    // wide, x becomes -170, so its right edge ends 20 px left of the point.
                    float x = 20;
                    float y = -20;
                    if (point.Azimuth > 0) x = -(imageSize.Width + x);
                    // The label flips below the point when there is no room above. For a label 14
                    // px high, a point at Y = 30 gives 30 < 14 + 20, so y becomes +20.
                    if (pointScaled.Y < imageSize.Height - y) y = 20;

                    PointF location = new PointF(pointScaled.X + x, pointScaled.Y + y);
                    // The background box is padded by 3 px on every side of the measured text, so
                    // it is filled before the string is drawn over it.
                    RectangleF rectBounds = new RectangleF(location.X - 3, location.Y - 3, imageSize.Width + 6, imageSize.Height + 6);
                    graphics.FillRectangle(Brushes.WhiteSmoke, rectBounds);
                    graphics.DrawString(heightText, diagramTracerAdjustor.Font, Brushes.Black, location);
                }
            }

            // The outline of the unmoved curve is only filled after the survey has been moved,
            // when there is more than one point and curve drawing is on.
            if (shadeDistanceInfo.MovedDataPoints && shadeDistanceInfo.ShadeDataPoints.Count > 1 && diagramTracerAdjustor.DrawCurve)
            {
                // When moving data points, retaining the distance range region colors is useful because it allows you to tell which data points are being changed relative to an obstruction.
                // But if there is only 4 data points which doesn't match the minimum go through the algorithm that create regions, would add the region boundary points to the list of
                // ShadeDataPoints, so convert the boundaries to data points themselves, so the region boundary points don't get included in the unmoved region points. Results in the curve line being drawn
                // without the center blue points
                List<ShadeDataPoint> unmovedRegionPoints = new List<ShadeDataPoint>();
                // Marker points are left out, so the outline is built only from real curve points
                // and no region boundary copies end up in it.
                foreach (ShadeDataPoint currentMoveablePoint in shadeDistanceInfo.ShadeDataPoints)
                {
                    if (currentMoveablePoint.MarkerType == MarkerType.NoMarker)
                    {
                        // Each copy is built from the point's OriginalOffsetFactor and carries its
                        // OriginalIndex, so the live, moved points are not touched by drawing.
                        ShadeDataPoint currentUnmovedPoint = new ShadeDataPoint(currentMoveablePoint.OriginalOffsetFactor);
                        currentUnmovedPoint.OriginalIndex = currentMoveablePoint.OriginalIndex;
                        unmovedRegionPoints.Add(currentUnmovedPoint);
                    }
                }
                // Sorting with ShadeDataPointIndexComparer puts the copies back in index order
                // before GetRegion turns them into a shape.
                unmovedRegionPoints.Sort(new ShadeDataPointIndexComparer());

                // At least three points are needed for the outline to enclose an area to fill.
                if (unmovedRegionPoints.Count > 2 && diagramTracerAdjustor.DrawRegion)
                {
                    Region region = diagramTracerAdjustor.GetRegion(bounds, unmovedRegionPoints);
                    // The GDI region is disposed in the finally block, so it is released even when
                    // FillRegion throws.
                    try
                    {
                        graphics.FillRegion(unmovedRegionBrush, region);
                    }
                    finally
                    {
                        if (region != null) region.Dispose();
                    }
                }
            }

            // Regions are painted last, so they lie over the points and the unmoved fill.
            for (int regionIndex = 0; regionIndex < shadeDistanceInfo.DistanceObstructionRegions.Count; ++regionIndex)
            {
                DistanceObstructionRegion region = shadeDistanceInfo.DistanceObstructionRegions[regionIndex];
                // DeleteRegion sets Disposing before it removes a region from this list. Meeting
                // such a region ends the loop instead of painting one that is being torn down, and
                // a region that is already disposed ends the whole method.
                if (region.Disposing)
                    break;
                if (region.AlreadyDisposed)
                    return; // Disposed so exit
                region.PaintToGraphics(graphics, bounds);
            }
        } // PaintToGraphics

        #endregion

        //-----------------------------------------------------------------------
        #region ManageRegions

        //-----------------------------------------------------------------------
        public MoveSurveyStatus MoveSurvey(double upDown, double forwardBackward, double rightLeft)
        {
            // Nothing is changed when there are no points, no regions or no movement at all. All
            // three cases report AllDistancesAreZero.
            if (shadeDistanceInfo.ShadeDataPoints.Count == 0 || shadeDistanceInfo.DistanceObstructionRegions.Count == 0 || (upDown == 0.0 && forwardBackward == 0.0 && rightLeft == 0.0))
                return MoveSurveyStatus.AllDistancesAreZero;

            try
            {
                // Default regions (distance -1) are dropped before moving, so only regions with a
                // real distance take part in the blocking logic. NotifyOfRegionUpdate rebuilds the
                // defaults after a successful move.
                RemoveDefaultDistanceObstructionRegions();

                // OriginalIndex is only written while MovedDataPoints is false, so each point
                // keeps its position from before the first move. ResetSurvey sorts on this number
                // to restore the original order.
                if (!shadeDistanceInfo.MovedDataPoints)
                {
                    // store the original indexes before any moving takes place
                    for (int pointIndex = 0; pointIndex < shadeDistanceInfo.ShadeDataPoints.Count; pointIndex++)
                    {
                        // Example: a curve of five points gets OriginalIndex 0 to 4 in list order,
                        // markers included.
                        shadeDistanceInfo.ShadeDataPoints[pointIndex].OriginalIndex = pointIndex;
                    }
                }

                // Collisions are only tested for forward movement (azimuth 0), right movement (90)
                // and left movement (-90, using the positive amount). For example, forwardBackward
                // = 5 with the nearest positive distance around azimuth 0 at 4 throws, and the
                // catch returns CollisionForward before any offset or point changes.
                if (forwardBackward > 0.0 && ObstructionCollision(0.0, forwardBackward))
                    throw new ForwardBackwardCollision(); // back up if a collision occurs. ForwardBackward movement only
                if (rightLeft > 0.0 && ObstructionCollision(90.0, rightLeft))
                    throw new RightLeftCollision(); // back up if a collision occurs. Right movement only.
                if (rightLeft < 0.0 && ObstructionCollision(-90.0, -rightLeft))
                    throw new RightLeftCollision(); // back up if a collision occurs. Left movement only.

                // The accumulated offsets are updated only after the collision checks pass.
                shadeDistanceInfo.UpDown += upDown;
                // This line is reached only when no collision exception was thrown, so a failed
                // move leaves UpDown, ForwardBackward and RightLeft as they were.
                shadeDistanceInfo.ForwardBackward += forwardBackward;
                shadeDistanceInfo.RightLeft += rightLeft;

                // Every point, markers included, is moved by the same amounts, so markers stay at
                // the same place relative to the points they bracket.
                foreach (ShadeDataPoint dataPoint in shadeDistanceInfo.ShadeDataPoints)
                {
                    if (upDown != 0.0) dataPoint.MoveUpDown(upDown);
                    if (forwardBackward != 0.0) dataPoint.MoveForwardBackward(forwardBackward);
                    if (rightLeft != 0.0) dataPoint.MoveRightLeft(rightLeft);

                    // A Start marker's new distance is copied to its region. MoveAllRegions
                    // compares region distances to decide which region is nearer and can block
                    // another.
                    if (dataPoint.MarkerType == MarkerType.Start && dataPoint.Distance >= 0)
                    {
                        foreach (DistanceObstructionRegion currentRegion in shadeDistanceInfo.DistanceObstructionRegions)
                        {
                            if (currentRegion.RegionId == dataPoint.RegionId)
                            {
                                currentRegion.Distance = dataPoint.Distance;
                                break;
                            }
                        }
                    }
                }

                // Order matters here: the regions are re-sorted and blocked points removed first,
                // then NotifyOfRegionUpdate re-links membership and fills any gaps with default
                // regions.
                UpdateRegionsAfterMove();
                NotifyOfRegionUpdate();
            }
            catch (ForwardBackwardCollision)
            {
                return MoveSurveyStatus.CollisionForward;
            }
            catch (RightLeftCollision)
            {
                // The sign of rightLeft tells which of the two right/left collision tests threw.
                if (rightLeft > 0.0)
                    return MoveSurveyStatus.CollisionRight;
                else
                    return MoveSurveyStatus.CollisionLeft;
            }

            return MoveSurveyStatus.OK;
        } // MoveSurvey

        #endregion

        //-----------------------------------------------------------------------
        /// <summary cref='IShadeDistanceManager.ResetSurvey'>
        /// Call this when re-clicking analyse to return the <see cref="BrinoTra.Types.Serialization.ShadeDistanceInfo"/> back to its original unmoved state.
        /// </summary>
        public void ResetSurvey()
        {
            // Default regions are dropped first; NotifyOfRegionUpdate at the end rebuilds them for
            // the restored curve.
            shadeDistanceInfo.AdjustedDistance = null;
            RemoveDefaultDistanceObstructionRegions();

            // Each blocked point is appended to the curve; its place is fixed by the sort below.
            // If its region still exists, the point also goes back into that region's list, before
            // the first point with a larger OriginalIndex.
            foreach (ShadeDataPoint blockedDataPoint in shadeDistanceInfo.BlockedShadeDataPoints)
            {
                shadeDistanceInfo.ShadeDataPoints.Add(blockedDataPoint);
                DistanceObstructionRegion region = blockedDataPoint.DistanceObstructionRegion;
                if (region != null && shadeDistanceInfo.DistanceObstructionRegions.Contains(region))
                {
                    List<ShadeDataPoint> dataPoints = region.ShadeDataPoints;
                    bool inserted = false;
                    for (int index = 0; index < dataPoints.Count; index++)
                    {
                        // Example: a region holding OriginalIndex 3, 4 and 7 gets a restored point
                        // with index 5 inserted just before 7. If no point has a larger index, the
                        // point is appended after the loop.
                        if (blockedDataPoint.OriginalIndex < dataPoints[index].OriginalIndex)
                        {
                            inserted = true;
                            dataPoints.Insert(index, blockedDataPoint);
                            break;
                        }
                    }
                    if (!inserted)
                    {
                        dataPoints.Add(blockedDataPoint);
                    }
                }
            }
            // Every parked point is now back on the curve, so the parking list is emptied.
            shadeDistanceInfo.BlockedShadeDataPoints.Clear();

            // RegionBlockingList is cleared on every region.
            foreach (DistanceObstructionRegion currentRegion in shadeDistanceInfo.DistanceObstructionRegions)
            {
                // MoveAllRegions only ever adds to these lists, so in this class this is where
                // they are emptied.
                currentRegion.RegionBlockingList.Clear();
            }

            // cleanup from previous 'analyze' sessions.
            foreach (ShadeDataPoint dataPoint in shadeDistanceInfo.ShadeDataPoints)
            {
                // MoveReset puts each point back to its unmoved values. As in MoveSurvey, a Start
                // marker then hands its distance to its region so region comparisons use the reset
                // values.
                dataPoint.MoveReset();
                if (dataPoint.MarkerType == MarkerType.Start && dataPoint.Distance >= 0)
                {
                    foreach (DistanceObstructionRegion currentRegion in shadeDistanceInfo.DistanceObstructionRegions)
                    {
                        if (currentRegion.RegionId == dataPoint.RegionId)
                        {
                            currentRegion.Distance = dataPoint.Distance;
                            break;
                        }
                    }
                }
            }

            // Ensure original data points are sorted in the correct order.
            {
                // Sorting only runs when at most one point has OriginalIndex 0, which is the
                // pattern MoveSurvey's 0 to n-1 numbering produces. Several zeros mean the points
                // were not numbered that way, and the current order is kept. The count stops at
                // the second zero since that already decides the case.
                int originalZeroCount = 0;
                foreach (ShadeDataPoint dataPoint in shadeDistanceInfo.ShadeDataPoints)
                {
                    if (dataPoint.OriginalIndex == 0)
                    {
                        originalZeroCount++;
                        if (originalZeroCount > 1) break;
                    }
                }
                if (originalZeroCount <= 1)
                {
                    shadeDistanceInfo.ShadeDataPoints.Sort(new ShadeDataPointIndexComparer());
                }

                // The accumulated offsets are zeroed to match the reset points, so the next
                // MoveSurvey starts counting from the unmoved state.
                shadeDistanceInfo.UpDown = 0.0;
                shadeDistanceInfo.RightLeft = 0.0;
                shadeDistanceInfo.ForwardBackward = 0.0;
                
                // NotifyOfRegionUpdate re-links points to regions and recreates the default
                // regions removed above.
                NotifyOfRegionUpdate();
            }
        }

        //-----------------------------------------------------------------------
        /// <summary>
        /// Detect if a collision will occur when moving for multiple dataPoints
        /// Test if the movement reaches the closest obstruction on either side of the azimuth.
        /// </summary>
        private bool ObstructionCollision(double azimuth, double movement)
        {
            // The scan assumes the curve is in azimuth order. lowerIndex ends as the last point
            // below the azimuth, and higherIndex as the first point above it; a point exactly at
            // the azimuth is neither. Example: azimuths -10, -2, 0, 3 with a target of 0 give
            // lowerIndex 1 and higherIndex 3.
            int lowerIndex = -1;
            int higherIndex = -1;
            List<ShadeDataPoint> currentDataPoints = shadeDistanceInfo.ShadeDataPoints;
            int index;
            for (index = 0; index < currentDataPoints.Count; index++)
            {
                if (currentDataPoints[index].Azimuth < azimuth)
                    lowerIndex = index;
                else if (currentDataPoints[index].Azimuth > azimuth)
                {
                    higherIndex = index;
                    break;
                }
            }

            // if a 0 or 360 azimuth not found skip
            if (lowerIndex < 0 || higherIndex < 0)
                return false;

            // Each neighbour is widened to the index group that GetAllPointsHere reports for it,
            // so markers and points sharing that position are also considered.
            List<int> lowerIndexes = currentDataPoints[lowerIndex].GetAllPointsHere(currentDataPoints);
            List<int> higherIndexes = currentDataPoints[higherIndex].GetAllPointsHere(currentDataPoints);
            if (lowerIndexes.Count == 0 || higherIndexes.Count == 0)
                return false;

            // Only positive distances count, so default regions (-1) and zero distances never
            // block. If no group has a positive distance, closestObstruction stays at MaxValue and
            // no collision is found.
            double closestObstruction = double.MaxValue;
            foreach (int currentIndex in lowerIndexes)
            {
                double distance = currentDataPoints[currentIndex].Distance;
                if (distance > 0.0 && distance < closestObstruction)
                    closestObstruction = distance;
            }
            foreach (int currentIndex in higherIndexes)
            {
                double distance = currentDataPoints[currentIndex].Distance;
                if (distance > 0.0 && distance < closestObstruction)
                    closestObstruction = distance;
            }

            // Reaching the obstruction counts as a collision: a movement of 4.0 against a closest
            // distance of 4.0 returns true.
            if (movement >= closestObstruction)
                return true;

            return false;
        } // ObstructionCollision

        //-----------------------------------------------------------------------
        public void InsertNewRegion(DistanceObstructionRegion newRegion)
        {
            // The region list is kept sorted by ObstructionRegionComparer before the markers go
            // into the curve. newRegion.ShadeDataPoints must already hold its start point first
            // and its end point last, because InsertMarkersIntoObstructionCurve reads both ends.
            shadeDistanceInfo.DistanceObstructionRegions.Add(newRegion);
            shadeDistanceInfo.DistanceObstructionRegions.Sort(new ObstructionRegionComparer());
            InsertMarkersIntoObstructionCurve(newRegion);
        } // InsertNewRegion

        //-----------------------------------------------------------------------
        /// <summary cref='ShadeDistanceModel1.cs:NotifyOfRegionUpdate'/>
        /// <remarks>
        ///	This model allows multiple DistanceRegions to be open at once. Clicking on a DistanceRange
        /// horizon marker only results in that ShadeDistanceRange being updated.
        /// This means that to auto run all regions you must loop over the existing ShadeDataPoints list, find any that have the default region ID, gather them together and
        /// create a new region from them without any OverlapRegionWarningException being thrown.
        /// </remarks>
        public void NotifyOfRegionUpdate()
        {
            // Cleanup must run first. It resets points that fall outside every region to
            // Guid.Empty and distance -1, and those are exactly the points GetDefaultDistanceRange
            // gathers into new default regions.
            CleanupInfiniteRegionPoints();
            AddDefaultDistanceObstructionRegions();
        } // NotifyOfRegionUpdate

        //-----------------------------------------------------------------------
        public void UpdateRegionsAfterMove()
        {
            // Moving only re-sorts the regions and blocks points; it does not rebuild default
            // regions, so callers follow it with NotifyOfRegionUpdate, as MoveSurvey does.
            MoveAllRegions();
        } // UpdateRegionsAfterMove

        //-----------------------------------------------------------------------
        /// <summary>
        /// Point Could possibly have become default since last update due to change of obstruction minimum. Remove distance regions.
        /// </summary>
        private void CleanupInfiniteRegionPoints() //v.5.0.0
        {
            // The walk keeps track of which region the current position lies in, then makes each
            // plain point's region link agree with that.
            List<ShadeDataPoint> currentRegion = shadeDistanceInfo.ShadeDataPoints;

            bool currentlyInRegion = false;
            DistanceObstructionRegion currentDistanceRegion = null;

            for (int dataPointIndex = 0; dataPointIndex < currentRegion.Count; dataPointIndex++)
            {
                ShadeDataPoint dataPoint = currentRegion[dataPointIndex];
                // After a move, markers may no longer be in bracket order, so membership is taken
                // from each point's own region link and markers are skipped. Before any move, a
                // Start marker opens its region and an End marker closes it.
                if (shadeDistanceInfo.MovedDataPoints)
                {
                    currentDistanceRegion = dataPoint.DistanceObstructionRegion;
                    currentlyInRegion = (currentDistanceRegion != null);
                    switch (dataPoint.MarkerType)
                    {
                        case MarkerType.Start:
                        case MarkerType.End:
                            continue;
                    }
                }
                else
                {
                    if (dataPoint.MarkerType == MarkerType.Start)
                    {
                        currentDistanceRegion = dataPoint.DistanceObstructionRegion;
                        currentlyInRegion = (currentDistanceRegion != null);
                        continue;
                    }
                    else if (dataPoint.MarkerType == MarkerType.End)
                    {
                        currentDistanceRegion = null;
                        currentlyInRegion = false;
                        continue;
                    }
                }

                if (currentlyInRegion)
                {
                    // A point inside one region but linked to another is taken out of the old
                    // region's list, placed in the current region's list before the first point
                    // with an equal or larger OriginalIndex, and given that region's id and
                    // distance.
                    if (currentDistanceRegion != dataPoint.DistanceObstructionRegion)
                    {
                        // still being blocked by the current region, so update its point to the current region.
                        DistanceObstructionRegion oldRegion = dataPoint.DistanceObstructionRegion;
                        oldRegion.ShadeDataPoints.Remove(dataPoint);
                        for (int index = 0; index < currentDistanceRegion.ShadeDataPoints.Count; index++)
                        {
                            ShadeDataPoint currentPoint = currentDistanceRegion.ShadeDataPoints[index];
                            if (dataPoint.OriginalIndex <= currentPoint.OriginalIndex)
                            {
                                currentDistanceRegion.ShadeDataPoints.Insert(index, dataPoint);
                                break;
                            }
                        }
                        dataPoint.DistanceObstructionRegion = currentDistanceRegion;
                        dataPoint.RegionId = currentDistanceRegion.RegionId;
                        dataPoint.Distance = currentDistanceRegion.Distance;
                    }
                }
                else
                {
                    // A point outside every region is detached. It leaves its old region's list
                    // only if that region is still registered; its id becomes Guid.Empty and its
                    // distance -1, which marks it for a default region.
                    DistanceObstructionRegion associatedRegion = dataPoint.DistanceObstructionRegion;
                    if (associatedRegion != null)
                    {
                        // doesn't associate with a region, so remove from the region it associates with, clear all region values.
                        if (shadeDistanceInfo.DistanceObstructionRegions.Contains(associatedRegion))
                        {
                            associatedRegion.ShadeDataPoints.Remove(dataPoint);
                        }
                        dataPoint.DistanceObstructionRegion = null;
                        dataPoint.RegionId = Guid.Empty;
                        dataPoint.Distance = -1;
                    }
                }
            }
        } // CleanupInfiniteRegionPoints

        //-----------------------------------------------------------------------
        private void MoveAllRegions() //v.5.0.0
        {
            // The first pass records, for each region, every nearer region (smaller Distance)
            // whose azimuth span overlaps it; regions at equal or greater distance are skipped. A
            // span runs from the region's first point to its last point.
            List<DistanceObstructionRegion> currentRegions = shadeDistanceInfo.DistanceObstructionRegions;
            int index;
            for (index = 0; index < currentRegions.Count; index++)
            {
                DistanceObstructionRegion currentRegion = currentRegions[index];
                List<ShadeDataPoint> currentPointsInRegion = currentRegion.ShadeDataPoints;
                double regionLeftAzi = currentPointsInRegion[0].Azimuth;
                double regionRightAzi = currentPointsInRegion[currentPointsInRegion.Count - 1].Azimuth;

                int otherIndex;
                for (otherIndex = 0; otherIndex < currentRegions.Count; otherIndex++)
                {
                    DistanceObstructionRegion otherRegion;
                    if (index == otherIndex) continue;
                    otherRegion = currentRegions[otherIndex];
                    if (otherRegion.Distance >= currentRegion.Distance) continue;

                    List<ShadeDataPoint> otherPointsInRegion = otherRegion.ShadeDataPoints;
                    double otherLeftAzi = otherPointsInRegion[0].Azimuth;
                    double otherRightAzi = otherPointsInRegion[otherPointsInRegion.Count - 1].Azimuth;

                    RegionBlockingType regionBlockingType = RegionBlockingType.None;
                    // Example for a region spanning -30 to 30: a nearer span of -40 to 40 is
                    // Complete, -10 to 10 is Middle, -50 to 0 is Beginning, 0 to 50 is End, and 40
                    // to 60 is None and is not recorded.
                    if (otherLeftAzi <= regionLeftAzi && otherRightAzi >= regionRightAzi)
                        regionBlockingType = RegionBlockingType.Complete;
                    else if (otherLeftAzi > regionLeftAzi && otherRightAzi < regionRightAzi)
                        regionBlockingType = RegionBlockingType.Middle;
                    else if (otherLeftAzi <= regionLeftAzi && otherRightAzi > regionLeftAzi)
                        regionBlockingType = RegionBlockingType.Beginning;
                    else if (otherLeftAzi < regionRightAzi && otherRightAzi >= regionRightAzi)
                        regionBlockingType = RegionBlockingType.End;

                    if (regionBlockingType != RegionBlockingType.None)
                    {
                        RegionBlocking obstruction = new RegionBlocking(otherRegion, regionBlockingType);
                        currentRegion.RegionBlockingList.Add(obstruction);
                    }
                }
            }

            // remainingDataPoints is the same list as ShadeDataPoints, so every edit below changes
            // the curve in place. Region points are taken out, the regions are re-sorted, and each
            // region's points are put back in the new region order.
            List<ShadeDataPoint> remainingDataPoints = shadeDistanceInfo.ShadeDataPoints;
            foreach (DistanceObstructionRegion currentRegion in currentRegions)
            {
                RemoveAllRegionPoints(remainingDataPoints, currentRegion);
            }

            currentRegions.Sort(new ObstructionRegionComparer());
            foreach (DistanceObstructionRegion currentRegion in currentRegions)
            {
                InsertAllRegionPoints(remainingDataPoints, currentRegion); 
            }

            // One GDI region per obstruction region, built from its unscaled outline. paths is
            // filled in the sorted order, so paths[i] matches currentRegions[i], and the finally
            // block disposes all of them.
            List<Region> paths = new List<Region>(currentRegions.Count);
            try
            {
                for (int currentRegionIndex = 0; currentRegionIndex < currentRegions.Count; currentRegionIndex++)
                {
                    Region region = currentRegions[currentRegionIndex].CreateUnscaledGDIRegion;
                    paths.Add(region);
                }

                for (int currentRegionIndex = 0; currentRegionIndex < currentRegions.Count; currentRegionIndex++)
                {
                    DistanceObstructionRegion currentRegion = currentRegions[currentRegionIndex];

                    foreach (RegionBlocking blocking in currentRegion.RegionBlockingList)
                    {
                        // RegionBlockingList was filled before the sort above, so the blocker's
                        // current position is looked up with IndexOf to find its shape in paths.
                        int regionBlockingIndex = currentRegions.IndexOf(blocking.Region);
                        if (regionBlockingIndex < 0 || regionBlockingIndex >= currentRegions.Count) continue;

                        foreach (ShadeDataPoint dataPoint in currentRegion.ShadeDataPoints)
                        {
                            PointF unscaledPoint = diagramTracerAdjustor.GetDataPointUnscaled(dataPoint);
                            // A point of this region that lies inside a nearer blocking region's
                            // shape is marked Blocked. A missing shape counts as covering every
                            // point.
                            if (paths[regionBlockingIndex] == null || paths[regionBlockingIndex].IsVisible(unscaledPoint))
                            {
                                dataPoint.Blocked = true;
                            }
                        }
                    }
                }

                // Within each region, points where the walk crosses between unblocked and blocked
                // are moved onto the edge of the blocking shape and unblocked. This keeps the
                // visible part of the region reaching exactly to the edge of the nearer region.
                // Regions with one point or none are skipped.
                foreach (DistanceObstructionRegion distanceRegion in shadeDistanceInfo.DistanceObstructionRegions)
                {
                    List<ShadeDataPoint> pointsInRegion = distanceRegion.ShadeDataPoints;
                    if (pointsInRegion.Count <= 1) continue;

                    ShadeDataPoint point = null;
                    PointF currentUnscaledPoint = PointF.Empty;
                    for (int dataIndex = 0; dataIndex < pointsInRegion.Count; dataIndex++)
                    {
                        // previous and previousUnscaledPoint carry the prior step's point and
                        // position, so each pass compares neighbouring points in region order.
                        ShadeDataPoint previous = point;
                        point = pointsInRegion[dataIndex];
                        PointF previousUnscaledPoint = currentUnscaledPoint;
                        currentUnscaledPoint = diagramTracerAdjustor.GetDataPointUnscaled(point);

                        if (point == null) continue;

                        if (point.Blocked && (previous != null) && !previous.Blocked)
                        {
                            // Entering a blocked stretch: the blocked point is moved from its own
                            // position towards the previous, unblocked one until it leaves the
                            // blocking shape, then it stays visible.
                            PointF boundaryPoint = FindBoundaryPoint(distanceRegion.RegionBlockingList, currentUnscaledPoint, previousUnscaledPoint);
                            double azi = Rectilinear.GetRectAzimuth(boundaryPoint);
                            double ele = Rectilinear.GetRectElevation(boundaryPoint);
                            point.Azimuth = azi;
                            point.Elevation = ele;
                            // The cached unscaled position must be cleared after changing azimuth
                            // and elevation, or later hit tests and insert positions would use the
                            // old place.
                            point.ClearCachedUnscaledPointF();
                            point.Blocked = false;
                        }
                        else if ((previous != null) && (previous.Blocked) && (!point.Blocked))
                        {
                            // Leaving a blocked stretch: the edge is searched from the blocked
                            // previous point towards this point, and this point is moved onto the
                            // edge.
                            PointF boundaryPoint = FindBoundaryPoint(distanceRegion.RegionBlockingList, previousUnscaledPoint, currentUnscaledPoint);
                            double azi = Rectilinear.GetRectAzimuth(boundaryPoint);
                            double ele = Rectilinear.GetRectElevation(boundaryPoint);
                            point.Azimuth = azi;
                            point.Elevation = ele;
                            point.ClearCachedUnscaledPointF();
                            point.Blocked = false;
                        }
                    }
                }

                // The walk runs backwards, so removing a point does not shift the indexes still to
                // be visited. Blocked plain points move from the curve to BlockedShadeDataPoints,
                // where ResetSurvey finds them, and leave their region's list.
                int lastIndex = remainingDataPoints.Count - 1;
                for (int index2 = lastIndex; index2 >= 0; index2--)
                {
                    ShadeDataPoint point = remainingDataPoints[index2];
                    if (point.Blocked)
                    {
                        if (point.MarkerType != MarkerType.Start && point.MarkerType != MarkerType.End)
                        {
                            remainingDataPoints.Remove(point);
                            shadeDistanceInfo.BlockedShadeDataPoints.Add(point);

                            DistanceObstructionRegion distanceRegion = point.DistanceObstructionRegion;
                            if (distanceRegion != null)
                            {
                                List<ShadeDataPoint> pointsInRegion = distanceRegion.ShadeDataPoints;
                                if (pointsInRegion.Count >= 1)
                                {
                                    distanceRegion.ShadeDataPoints.Remove(point);
                                }
                            }
                        }
                    }
                }

                // Blocked markers stay on the curve and are snapped to their region's outermost
                // visible point. For a region [Start, p1, p2, End], the Start marker takes p1's
                // azimuth and elevation, and the End marker takes p2's.
                lastIndex = remainingDataPoints.Count - 1;
                for (int index2 = lastIndex; index2 >= 0; index2--)
                {
                    ShadeDataPoint point = remainingDataPoints[index2];
                    if (point.Blocked)
                    {
                        DistanceObstructionRegion distanceRegion = point.DistanceObstructionRegion;
                        if (distanceRegion != null)
                        {
                            List<ShadeDataPoint> pointsInRegion = distanceRegion.ShadeDataPoints;
                            if (pointsInRegion.Count >= 1)
                            {
                                if (point.MarkerType == MarkerType.Start)
                                {
                                    point.Azimuth = pointsInRegion[1].Azimuth;
                                    point.Elevation = pointsInRegion[1].Elevation;
                                    point.ClearCachedUnscaledPointF();
                                    point.Blocked = false;
                                }
                                else if (point.MarkerType == MarkerType.End)
                                {
                                    int endIndex = pointsInRegion.Count - 2;
                                    point.Azimuth = pointsInRegion[endIndex].Azimuth;
                                    point.Elevation = pointsInRegion[endIndex].Elevation;
                                    point.ClearCachedUnscaledPointF();
                                    point.Blocked = false;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                foreach (Region path in paths)
                {
                    if (path != null)
                        path.Dispose();
                }
            }
        } // MoveAllRegions

        //-----------------------------------------------------------------------
        private static PointF FindBoundaryPoint(List<RegionBlocking> regionBlockingList, PointF blockedPointF, PointF unblockedPointF)
        {
            // The walk starts at the blocked point and steps towards the unblocked one, adding 1 /
            // length to the position passed to GetPointAlongLine until the point leaves the
            // blocking region. A segment 50 units long gives a step of 0.02.
            double distanceBetweenPoints = GeneralHelpers.DistanceBetweenPoints(blockedPointF, unblockedPointF);
            
            PointF boundaryPoint = blockedPointF;
            foreach (RegionBlocking regionBlocking in regionBlockingList)
            {
                // Only blocking regions that contain the blocked point are walked. If none does,
                // the blocked point itself is returned. Each walk starts again from blockedPointF,
                // so a later matching region's result replaces an earlier one's.
                if (regionBlocking.Region.ContainsUnscaledPoint(blockedPointF))
                {
                    double moveAmount = 1 / distanceBetweenPoints;
                    double currentDistance = 0.0;
                    do
                    {
                        currentDistance += moveAmount;
                        boundaryPoint = GeneralHelpers.GetPointAlongLine(blockedPointF, unblockedPointF, currentDistance);
                    } while (regionBlocking.Region.ContainsUnscaledPoint(boundaryPoint));
                }
            }

            return boundaryPoint;
        } //  FindBoundaryPoint

        //-----------------------------------------------------------------------
        /// <summary>
        /// Remove all points for a region before moving other regions.
        /// </summary>
        private static void RemoveAllRegionPoints(List<ShadeDataPoint> obstructionCurve, DistanceObstructionRegion region)
        {
            // List.Remove drops only the first equal entry and ignores points that are not on the
            // curve, so a region point already gone from the curve is harmless.
            List<ShadeDataPoint> regionPoints = region.ShadeDataPoints;
            foreach (ShadeDataPoint currentDataPoint in regionPoints)
            {
                obstructionCurve.Remove(currentDataPoint);
            }
        }

        //-----------------------------------------------------------------------
        /// <summary>
        /// Insert All the points for a region after moving other regions.
        /// </summary>
        private static void InsertAllRegionPoints(List<ShadeDataPoint> obstructionCurve, DistanceObstructionRegion region)
        {
            // The region's block goes in front of the first curve point that is unassigned or a
            // Start marker and has an azimuth greater than the region's first point, so the region
            // lands between the stretches around it.
            bool inserted = false;
            for (int pointIndex = 0; pointIndex < obstructionCurve.Count; pointIndex++)
            {
                ShadeDataPoint dataPoint = obstructionCurve[pointIndex];
                if (dataPoint.RegionId == Guid.Empty || dataPoint.MarkerType == MarkerType.Start)
                {
                    if (region.ShadeDataPoints[0].Azimuth < dataPoint.Azimuth)
                    {
                        inserted = true;
                        foreach (ShadeDataPoint pointInRegion in region.ShadeDataPoints)
                        {
                            // pointIndex is advanced with every insert, so afterwards it points
                            // just past the inserted block.
                            obstructionCurve.Insert(pointIndex++, pointInRegion);
                        }

                        // remove existing points of greater azimuth and readd them so they will be blocked when moving back.
                        List<ShadeDataPoint> toRemove = new List<ShadeDataPoint>();
                        // Points after the block whose azimuth is still below the region's end lie
                        // under the region. They are marked Blocked, taken out, and each is put
                        // back before the first curve point with a larger azimuth.
                        ShadeDataPoint endPoint = region.ShadeDataPoints[region.ShadeDataPoints.Count - 1];
                        while (pointIndex < obstructionCurve.Count)
                        {
                            ShadeDataPoint remainingPoint = obstructionCurve[pointIndex];
                            if (remainingPoint.Azimuth < endPoint.Azimuth)
                            {
                                remainingPoint.Blocked = true;
                                toRemove.Add(remainingPoint);
                            }
                            pointIndex++;
                        }
                        foreach (ShadeDataPoint removePoint in toRemove)
                        {
                            obstructionCurve.Remove(removePoint);
                        }
                        // Need to readd points at correct indexes so movement will work
                        foreach (ShadeDataPoint blockedPoint in toRemove)
                        {
                            for (int index2 = 0; index2 < obstructionCurve.Count; index2++)
                            {
                                if (blockedPoint.Azimuth < obstructionCurve[index2].Azimuth)
                                {
                                    obstructionCurve.Insert(index2, blockedPoint);
                                    break;
                                }
                            }
                        }

                        break;
                    }
                }
            }

            // If no position was found, the region lies beyond every candidate point and its block
            // is appended at the end of the curve.
            if (!inserted)
            {
                foreach (ShadeDataPoint pointInRegion in region.ShadeDataPoints)
                {
                    obstructionCurve.Add(pointInRegion);
                }
            }

            // Once the block is in place, points sharing the marker positions are pulled inside
            // the markers, start side first, then end side.
            PullPointsAtStart(obstructionCurve, region);
            PullPointsAtEnd(obstructionCurve, region);
        } // InsertAllRegionPoints

        private static void PullPointsAtEnd(List<ShadeDataPoint> obstructionCurve, DistanceObstructionRegion region) //v.5.0.0
        {
            // This only applies when the region ends in an End marker. Each pass looks at the
            // group GetAllPointsHere reports for the marker; while its last entry is some other
            // point, that point is taken from the curve and its old region, linked to this region,
            // placed just before End in the region's list, and put on the curve at the marker's
            // index.
            ShadeDataPoint endPoint = region.ShadeDataPoints[region.ShadeDataPoints.Count - 1];
            if (endPoint.MarkerType == MarkerType.End)
            {
                while (true)
                {
                    int endPointIndex = obstructionCurve.IndexOf(endPoint);
                    List<int> indexes = endPoint.GetAllPointsHere(obstructionCurve);
                    if (indexes.Count <= 0) break;
                    int lastIndex = indexes[indexes.Count - 1];
                    // The loop ends once the marker itself is the last entry of its group.
                    // Example: the curve holds End at 5 and q at 6 in the same group; q is removed
                    // and inserted at 5, End moves to 6, and the next pass stops.
                    if (endPoint.Equals(obstructionCurve[lastIndex])) break;
                    ShadeDataPoint movePoint = obstructionCurve[lastIndex];
                    obstructionCurve.RemoveAt(lastIndex);
                    DistanceObstructionRegion removePointRegion = movePoint.DistanceObstructionRegion;
                    if (removePointRegion != null)
                    {
                        removePointRegion.ShadeDataPoints.Remove(movePoint);
                    }
                    movePoint.RegionId = region.RegionId;
                    movePoint.DistanceObstructionRegion = region;
                    region.ShadeDataPoints.Insert(region.ShadeDataPoints.Count - 1, movePoint);
                    obstructionCurve.Insert(endPointIndex, movePoint);
                }
            }
        }

        private static void PullPointsAtStart(List<ShadeDataPoint> obstructionCurve, DistanceObstructionRegion region) //v.5.0.0
        {
            // This mirrors PullPointsAtEnd for the Start marker. Example: q at 3 and Start at 4 in
            // the same group; q is removed, Start drops to 3, q is inserted at 4 after it, and the
            // next pass stops because Start now leads its group.
            ShadeDataPoint startPoint = region.ShadeDataPoints[0];
            if (startPoint.MarkerType == MarkerType.Start)
            {
                while (true)
                {
                    int startPointIndex = obstructionCurve.IndexOf(startPoint);
                    List<int> indexes = startPoint.GetAllPointsHere(obstructionCurve);
                    if (indexes.Count <= 0) break;
                    int firstIndex = indexes[0];
                    if (startPoint.Equals(obstructionCurve[firstIndex])) break;
                    ShadeDataPoint movePoint = obstructionCurve[firstIndex];
                    obstructionCurve.RemoveAt(firstIndex);
                    DistanceObstructionRegion removePointRegion = movePoint.DistanceObstructionRegion;
                    if (removePointRegion != null)
                    {
                        removePointRegion.ShadeDataPoints.Remove(movePoint);
                    }
                    movePoint.RegionId = region.RegionId;
                    movePoint.DistanceObstructionRegion = region;
                    // Points pulled at the start go right after the start marker, at index 1 in
                    // the region and one past the marker on the curve. The removal above moved the
                    // marker down one place, so that is its old index.
                    region.ShadeDataPoints.Insert(1, movePoint);
                    obstructionCurve.Insert(startPointIndex, movePoint);
                }
            }

        }

        /// <summary>
        /// Return the index of the point in the curvedata points that is currently
        /// closest to the pointToCheck, or -1 if not within range.
        /// </summary>
        /// <returns>index of ShadeDataPoint that is closest to pointToCheck.</returns>
        private int FindPointIndexCloseToExpanded(List<ShadeDataPoint> currentRegion, PointF pointToCheck)
        {
            // The hit box is sized from the adjustor's clipping rectangle and centred on the
            // unscaled mouse point. The scan runs from the end, so the point latest in the list
            // wins; -1 means nothing is in range.
            RectangleF hitRectangle = GetHitRectangleExpanded(pointToCheck, diagramTracerAdjustor.ClippingRectangle);
            for (int i = currentRegion.Count - 1; i >= 0; i--)
            {
                PointF unscaledPoint = diagramTracerAdjustor.GetDataPointUnscaled(currentRegion[i]);
                if (hitRectangle.Contains(unscaledPoint))
                    return i;
            }
            return -1;
        }

        private RectangleF GetHitRectangleExpanded(PointF referencePoint, RectangleF bounds)
        {
            const float mousePointExpandFactor = 1.5f;
            // The data point size is scaled by 1.5 to give an easier mouse target. A size of 6
            // gives 9 for both dimensions passed to CenterAroundPoint.
            float dataPointHalfSize = diagramTracerAdjustor.GetDataPointSize(bounds) * mousePointExpandFactor;
            return GeneralHelpers.CenterAroundPoint(referencePoint, dataPointHalfSize, dataPointHalfSize);
        } // GetHitRectangleExpanded

        /// <summary>
        /// Loop to remove all distance ranges that have a distance of -1
        /// </summary>
        private void RemoveDefaultDistanceObstructionRegions()
        {
            // A negative Distance is what marks a default region. The loop runs backwards because
            // DeleteRegion removes entries from this same list.
            List<DistanceObstructionRegion> regions = shadeDistanceInfo.DistanceObstructionRegions;

            for (int regionIndex = regions.Count - 1; regionIndex >= 0; regionIndex--)
            {
                if (regions[regionIndex].Distance < 0)
                {
                    DeleteRegion(regions[regionIndex]);
                }
            }
        } // RemoveDefaultDistanceRanges

        /// <summary>
        /// insert and detect if data point needs to have another marker or marker needs to be removed.
        /// </summary>
        /// <param name="newRegion">Every point must have this object associated with it.</param>
        private void InsertMarkersIntoObstructionCurve(DistanceObstructionRegion newRegion)
        {
            // Before any marker goes in, the curve must hold plain points at both ends of the new
            // region; CreateInitialAndFinalPairs adds copies where none exist.
            List<ShadeDataPoint> dataPoints = shadeDistanceInfo.ShadeDataPoints;
            ShadeDataPoint firstObstructionPoint = newRegion.ShadeDataPoints[0];
            ShadeDataPoint lastObstructionPoint = newRegion.ShadeDataPoints[newRegion.ShadeDataPoints.Count - 1];

            CreateInitialAndFinalPairs(firstObstructionPoint, lastObstructionPoint);

            // The adjustor gives a first guess for where the start marker goes. indexes is the
            // group of curve points sharing the start point's position.
            int firstObstructionsIndex = DetermineInsertIndex(firstObstructionPoint);
            List<int> indexes = firstObstructionPoint.GetAllPointsHere(dataPoints);
            // With an index of 2 or more, the group is searched for an existing Start marker. The
            // region it opens is deleted if it is another region, and its position becomes the
            // insert point; the group is fetched again because the deletion changed the list.
            if (firstObstructionsIndex >= 2)
            {
                // if new start marker covers an existing start marker, delete that region and use its position
                {
                    // find the start marker that the first point falls inside
                    bool isFirstDataPoint = false;
                    foreach (int index in indexes)
                    {
                        if (dataPoints[index].MarkerType == MarkerType.Start)
                        {
                            if (index == 0) isFirstDataPoint = true;

                            ShadeDataPoint startMarker = dataPoints[index];
                            DistanceObstructionRegion removeRegion = startMarker.DistanceObstructionRegion;
                            if (removeRegion != null && removeRegion.RegionId != newRegion.RegionId)
                            {
                                DeleteRegion(removeRegion);
                            }
                            firstObstructionsIndex = index;
                            indexes = firstObstructionPoint.GetAllPointsHere(dataPoints);
                            break;
                        }
                    }

                    // When the replaced Start was at the head of the curve, the point now at that
                    // index is taken into the new region, right after its start marker.
                    if (isFirstDataPoint)
                    {
                        ShadeDataPoint getPoint = dataPoints[firstObstructionsIndex];
                        newRegion.ShadeDataPoints.Insert(1, getPoint);
                    }
                    else
                    {
                        // Find end of unblocked distance range
                        bool endRegionDetected = false;
                        // Otherwise the last End marker in the group is found, and the new start
                        // goes just after it, so it follows the region that ends there.
                        for (int index = indexes.Count - 1; index >= 0; index--)
                        {
                            int indexValue = indexes[index];
                            if (dataPoints[indexValue].MarkerType == MarkerType.End)
                            {
                                // insert after the end region marker
                                endRegionDetected = true;
                                firstObstructionsIndex = indexValue + 1;
                                break;
                            }
                        }

                        // The group is walked backwards until that End marker. Each non-Start
                        // point after it joins the new region at position 1; walking backwards
                        // keeps them in curve order, e.g. points at 7, 8, 9 are inserted as 9,
                        // then 8, then 7, leaving 7, 8, 9. A default region they belonged to is
                        // deleted, while a region with a real distance is kept.
                        for (int index = indexes.Count - 1; index >= 0; index--)
                        {
                            int indexValue = indexes[index];
                            if (dataPoints[indexValue].MarkerType == MarkerType.End) break;
                            if (endRegionDetected && dataPoints[indexValue].MarkerType != MarkerType.Start)
                            {
                                ShadeDataPoint point = dataPoints[indexValue];
                                DistanceObstructionRegion pointRegion = point.DistanceObstructionRegion;
                                if (pointRegion != null && pointRegion.RegionId != newRegion.RegionId)
                                {
                                    if (pointRegion.Distance < 0.0)
                                    {
                                        DeleteRegion(pointRegion);
                                    }
                                }
                                newRegion.ShadeDataPoints.Insert(1, point);
                            }
                        }
                    }
                }
            }
            else if (firstObstructionsIndex == 1 && indexes.Contains(0))
            {
                // At index 1, with the curve head in the same group, the head point is taken into
                // the new region, any other region it belonged to is deleted, and the start marker
                // goes in at 0.
                ShadeDataPoint getPoint = dataPoints[firstObstructionsIndex - 1];
                DistanceObstructionRegion distanceRegion = getPoint.DistanceObstructionRegion;
                if (distanceRegion != null && distanceRegion.RegionId != newRegion.RegionId)
                {
                    DeleteRegion(distanceRegion);
                }
                newRegion.ShadeDataPoints.Insert(1, getPoint);
                firstObstructionsIndex--;
            }

            // If index is == count it means that it can be added without causing any overlap regions.
            if (firstObstructionsIndex == dataPoints.Count)
            {
                // InitMarkerBuddy is called only after the marker is on the curve, since it is
                // given the updated list.
                dataPoints.Add(firstObstructionPoint);
                firstObstructionPoint.InitMarkerBuddy(dataPoints);
            }
            else
            {
                dataPoints.Insert(firstObstructionsIndex, firstObstructionPoint);
                firstObstructionPoint.InitMarkerBuddy(dataPoints);
            }

            // find index to insert last data point
            int lastObstructionsIndex = DetermineInsertIndex(lastObstructionPoint);
            indexes = lastObstructionPoint.GetAllPointsHere(dataPoints);
            bool usedIntermediate = false;
            {
                // if any start markers are in the way of the insert point, delete the region containing it. continue until no region start or last intermediate index
                bool startMarkerDetected = false;
                {
                    // find first start marker the index falls inside
                    foreach (int index in indexes)
                    {
                        if (dataPoints[index].MarkerType == MarkerType.Start)
                        {
                            startMarkerDetected = true;
                            break;
                        }
                    }
                    {
                        // loop until at the end of existing obstruction curve or until no start marker is blocking the insert point
                        for (int index = 0; index < indexes.Count; index++)
                        {
                            int indexValue = indexes[index];
                            // With no Start in the group, the first group entry is used. With a
                            // Start present, plain entries are skipped until that Start is
                            // reached, so the end marker goes in front of it. Landing on the last
                            // curve point, or running off the end while skipping, means appending.
                            if (!(startMarkerDetected && dataPoints[indexValue].MarkerType != MarkerType.Start))
                            {
                                lastObstructionsIndex = indexValue;
                                if (lastObstructionsIndex == (dataPoints.Count - 1))
                                {
                                    usedIntermediate = true;
                                    lastObstructionsIndex = dataPoints.Count;
                                }
                                if (index > 0)
                                {
                                    usedIntermediate = true;
                                }
                                break;
                            }
                            else
                            {
                                if (indexValue == dataPoints.Count - 1)
                                {
                                    usedIntermediate = true;
                                    lastObstructionsIndex = dataPoints.Count;
                                    break;
                                }
                            }
                        }

                        // usedIntermediate is set when the chosen spot is past the first group
                        // entry or at the end of the curve. The plain points at the front of the
                        // group are then added before the new region's End in its list, stopping
                        // at the first marker; any other region they held is deleted and the
                        // insert index recomputed.
                        if (usedIntermediate)
                        {
                            // if we went past an existing end marker that won't be overwritten, stop adding points to the region. don't delete any more existing regions
                            foreach (int index in indexes)
                            {
                                ShadeDataPoint point = dataPoints[index];
                                if (point.MarkerType != MarkerType.NoMarker) break;

                                DistanceObstructionRegion pointRegion = point.DistanceObstructionRegion;
                                if (pointRegion != null && pointRegion.RegionId != newRegion.RegionId)
                                {
                                    DeleteRegion(pointRegion);
                                    lastObstructionsIndex = DetermineInsertIndex(lastObstructionPoint);
                                }

                                newRegion.ShadeDataPoints.Insert(newRegion.ShadeDataPoints.Count - 1, point);
                            }
                        }
                        else if (indexes.Count == 1 && newRegion.ShadeDataPoints.Contains(dataPoints[indexes[0]]))
                        {
                            // A lone group entry already inside the new region would sit outside
                            // its end marker, so it is taken out of the region and reset to an
                            // unassigned -1 point.
                            ShadeDataPoint pointToRemove = dataPoints[indexes[0]];
                            newRegion.ShadeDataPoints.Remove(pointToRemove);
                            pointToRemove.RegionId = Guid.Empty;
                            pointToRemove.DistanceObstructionRegion = null;
                            pointToRemove.Distance = -1;
                            pointToRemove.OriginalDistance = -1;
                        }
                    }
                }
            }

            if (lastObstructionsIndex >= dataPoints.Count)
            {
                dataPoints.Add(lastObstructionPoint);
                lastObstructionPoint.InitMarkerBuddy(dataPoints);
            }
            else
            {
                dataPoints.Insert(lastObstructionsIndex, lastObstructionPoint);
                lastObstructionPoint.InitMarkerBuddy(dataPoints);
            }

            // Every point in the region, including those pulled in above, is linked to it and
            // takes its distance. For a new default region that distance is -1.
            foreach (ShadeDataPoint insertedPoint in newRegion.ShadeDataPoints)
            {
                insertedPoint.DistanceObstructionRegion = newRegion;
                insertedPoint.RegionId = newRegion.RegionId;
                insertedPoint.Distance = newRegion.Distance;
            }
        } // InsertMarkersIntoObstructionCurve

        private int DetermineInsertIndex(ShadeDataPoint point)
        {
            // The point's cached unscaled position is passed to the adjustor, which chooses the
            // curve index; callers treat -1 as no valid position.
            PointF unscaledPoint = point.GetCachedUnscaledPointF(diagramTracerAdjustor);
            int firstObstructionsIndex = diagramTracerAdjustor.DetermineInsertIndex(unscaledPoint);
            return firstObstructionsIndex;
        }

        /// <summary>
        /// Create initial and final pairs required for insertion of a new RangePoint
        /// </summary>
        private void CreateInitialAndFinalPairs(ShadeDataPoint initialPoint, ShadeDataPoint finalPoint)
        {
            List<ShadeDataPoint> dataPoints = shadeDistanceInfo.ShadeDataPoints;

            // Verify two adjacent DataPoints exist for fist DataPoint, create two DataPoints if not
            List<int> initialPoints = initialPoint.GetAllPointsHere(dataPoints);

            if (initialPoints.Count == 0)
            {
                int initialPointsIndex = DetermineInsertIndex(initialPoint);
                // A result of -1 ends the whole method, so the final point is not handled either.
                if (initialPointsIndex == -1) return;

                List<int> indexes = new List<int>();
                indexes.Add(initialPointsIndex - 1);
                indexes.Add(initialPointsIndex + 1);
                if (DeleteDefaultRegions(indexes))
                {
                    initialPointsIndex = DetermineInsertIndex(initialPoint);
                    if (initialPointsIndex == -1) return;
                }

                // The copy drops marker type, region link and cached position, so it is a plain
                // unassigned curve point, while the original stays the region's marker.
                ShadeDataPoint copyOfPoint = (ShadeDataPoint)initialPoint.Clone();
                copyOfPoint.MarkerType = MarkerType.NoMarker;
                copyOfPoint.RegionId = Guid.Empty;
                copyOfPoint.DistanceObstructionRegion = null;
                copyOfPoint.ClearCachedUnscaledPointF();
                dataPoints.Insert(initialPointsIndex, copyOfPoint);
            }

            // The same check and insert are repeated for the final point of the region.
            initialPoints = finalPoint.GetAllPointsHere(dataPoints);
            if (initialPoints.Count == 0)
            {
                int finalPointsIndex = DetermineInsertIndex(finalPoint);
                if (finalPointsIndex == -1) return;

                List<int> indexes = new List<int>();
                indexes.Add(finalPointsIndex - 1);
                indexes.Add(finalPointsIndex + 1);
                if (DeleteDefaultRegions(indexes))
                {
                    finalPointsIndex = DetermineInsertIndex(finalPoint);
                    if (finalPointsIndex == -1) return;
                }

                ShadeDataPoint copyOfPoint = (ShadeDataPoint)finalPoint.Clone();
                copyOfPoint.MarkerType = MarkerType.NoMarker;
                copyOfPoint.RegionId = Guid.Empty;
                copyOfPoint.DistanceObstructionRegion = null;
                copyOfPoint.ClearCachedUnscaledPointF();
                dataPoints.Insert(finalPointsIndex, copyOfPoint);
            }
        } // CreateInitialAndFinalPairs

        /// <summary>
        /// Only regions with a negative distance (defaults) are deleted; indexes outside the curve
        /// are ignored. The return value tells callers to recompute any index taken before the
        /// deletion.
        /// </summary>
        private bool DeleteDefaultRegions(List<int> indexes)
        {
            bool deleted = false;
            List<ShadeDataPoint> dataPoints = shadeDistanceInfo.ShadeDataPoints;
            foreach (int index in indexes)
            {
                if (index >= 0 && index < dataPoints.Count)
                {
                    DistanceObstructionRegion distanceRegion = dataPoints[index].DistanceObstructionRegion;
                    if (distanceRegion != null && distanceRegion.Distance < 0.0)
                    {
                        DeleteRegion(distanceRegion);
                        deleted = true;
                    }
                }
            }
            return deleted;
        }

        [Localizable(false)]
        public void DeleteRegion(DistanceObstructionRegion regionToDelete)
        {
            // Disposing is tested and set under a lock on the region, so each region is torn down
            // once. Repeat calls, including the recursive ones below, return at once, and
            // PaintToGraphics stops when it meets the flag.
            lock (regionToDelete)
            {
                if (regionToDelete.Disposing) return;
                regionToDelete.Disposing = true;
            }
            if (regionToDelete.AlreadyDisposed) return;

            List<DistanceObstructionRegion> regions = shadeDistanceInfo.DistanceObstructionRegions;
            bool regionFound = false;
            foreach (DistanceObstructionRegion region in regions)
            {
                // The match is by RegionId. If the list holds a different object with the same id,
                // the deletion is carried out on the listed object.
                if (region.RegionId == regionToDelete.RegionId)
                {
                    // Swap delete request over to the real region in the list.
                    if (!region.Equals(regionToDelete))
                    {
                        regionToDelete = region;
                    }
                    regionFound = true;
                    break;
                }
            }

            if (!regionFound)
                return;

            List<ShadeDataPoint> dataPoints = shadeDistanceInfo.ShadeDataPoints;

            // For each marker of this region, a default region whose opposite marker shares the
            // same position is deleted too. For example, deleting A, whose End sits with default
            // region B's Start, also deletes B.
            foreach (ShadeDataPoint point in regionToDelete.ShadeDataPoints)
            {
                if (point.MarkerType == MarkerType.Start || point.MarkerType == MarkerType.End)
                {
                    List<int> indexes = point.GetAllPointsHere(dataPoints);
                    MarkerType markerTypeToCheck = (point.MarkerType == MarkerType.Start) ? MarkerType.End : MarkerType.Start;
                    foreach (int index in indexes)
                    {
                        if (dataPoints[index].MarkerType == markerTypeToCheck)
                        {
                            DistanceObstructionRegion distanceObstructionRegion = dataPoints[index].DistanceObstructionRegion;
                            if (distanceObstructionRegion != null && distanceObstructionRegion.Distance < 0.0 && distanceObstructionRegion.RegionId != regionToDelete.RegionId)
                            {
                                DeleteRegion(distanceObstructionRegion);
                            }
                        }
                    }
                }
            }

            // Every point is reset and unlinked, ending with Guid.Empty and distance -1. Only
            // markers leave the curve, after their buddy link is cleared; plain points stay on the
            // curve, where NotifyOfRegionUpdate can gather them into a default region.
            foreach (ShadeDataPoint point in regionToDelete.ShadeDataPoints)
            {
                point.MoveReset();
                if (point.MarkerType == MarkerType.Start || point.MarkerType == MarkerType.End)
                {
                    point.ClearMarkerBuddy();
                    dataPoints.Remove(point);
                }
                point.DistanceObstructionRegion = null;
                point.RegionId = Guid.Empty;
                point.Distance = -1.0;
                point.OriginalDistance = -1.0;
            }
            regions.Remove(regionToDelete);
            regionToDelete.Dispose();
        } // RemoveDistanceRegion

        /// <summary>
        /// Insert the default distance regions with a distance of -1 where no other
        /// distance shade range exists, or expands the existing distance range.
        /// </summary>
        [Localizable(false)]
        [Obfuscation(Feature = "renaming")]
        private void AddDefaultDistanceObstructionRegions()
        {
            // Default regions are only built in the rectilinear view with at least two curve
            // points.
            if (diagramTracerAdjustor.ImageType == ImageType.Rectilinear && shadeDistanceInfo.ShadeDataPoints.Count > 1)
            {
                List<DistanceObstructionRegion> regions = shadeDistanceInfo.DistanceObstructionRegions;

                if (regions.Count == 0)
                {
                    // With no regions at all, one default region covers the whole curve: copies of
                    // the first and last points become its Start and End markers around every
                    // existing point.
                    List<ShadeDataPoint> dataPoints = shadeDistanceInfo.ShadeDataPoints;
                    List<ShadeDataPoint> dataPointsInRegion = new List<ShadeDataPoint>();

                    ShadeDataPoint firstPoint = new ShadeDataPoint(dataPoints[0]);
                    firstPoint.MarkerType = MarkerType.Start;

                    ShadeDataPoint lastPoint = new ShadeDataPoint(dataPoints[dataPoints.Count - 1]);
                    lastPoint.MarkerType = MarkerType.End;

                    dataPointsInRegion.Add(firstPoint);
                    dataPointsInRegion.AddRange(dataPoints);
                    dataPointsInRegion.Add(lastPoint);
                    CreateDistanceRegion(dataPointsInRegion);
                }
                else
                {
                    // Each pass asks for the next uncovered stretch and turns it into a default
                    // region, which changes the curve for the next pass. The loop ends when
                    // GetDefaultDistanceRange returns null.
                    while (true)
                    {
                        List<ShadeDataPoint> dataPointsInRegion = GetDefaultDistanceRange();
                        if (dataPointsInRegion == null) return;
                        CreateDistanceRegion(dataPointsInRegion);
                    }
                }
            }
        } // AddDefaultDistanceRanges

        private List<ShadeDataPoint> GetDefaultDistanceRange() //v.5.0.0
        {
            List<ShadeDataPoint> dataPointsInRegion = new List<ShadeDataPoint>();
            List<ShadeDataPoint> dataPoints = shadeDistanceInfo.ShadeDataPoints;

            ShadeDataPoint regionStart = null;
            ShadeDataPoint regionEnd = null;

            int index;
            for (index = 0; index < dataPoints.Count; index++)
            {
                ShadeDataPoint point = dataPoints[index];
                // Blocked points are skipped; they are about to leave the curve, or are markers
                // that MoveAllRegions snaps into place.
                if (point.Blocked) continue;

                // For each position, the group of points sharing it is checked for Start and End
                // markers, which tell whether the position opens or closes an existing region.
                List<int> indexes = point.GetAllPointsHere(dataPoints);
                bool first = false;
                bool last = false;
                bool avoidDefaultRegion = false;
                foreach (int currentIndex in indexes)
                {
                    if (dataPoints[currentIndex].MarkerType == MarkerType.Start)
                    {
                        first = true;
                    }
                    else if (dataPoints[currentIndex].MarkerType == MarkerType.End)
                    {
                        last = true;
                    }
                }

                // Before anything is gathered, a position that opens a region is jumped over by
                // moving the index to the last entry of its group.
                if (dataPointsInRegion.Count == 0 && regionStart == null && first)
                {
                    index = indexes[indexes.Count - 1];
                }
                else
                {
                    // The group is walked in order, and the outer index is advanced to each later
                    // entry, so those points are not visited again by the outer loop.
                    for (int subIndex = 0; subIndex < indexes.Count; subIndex++)
                    {
                        if (indexes[subIndex] > index)
                        {
                            index = indexes[subIndex];
                            point = dataPoints[index];
                        }

                        if (!point.Blocked)
                        {
                            // Nothing is gathered when the first group of a new stretch already
                            // reaches the last point of the curve.
                            if (subIndex == 0 && dataPointsInRegion.Count == 0 && regionStart == null && indexes[indexes.Count - 1] == dataPoints.Count - 1)
                            {
                                // Prevent a region start from being created if the first one is close to an existing region
                                return null;
                            }

                            // A position that only closes a region marks the start of a gap: a
                            // copy of that point becomes the candidate start, and the index skips
                            // forward to the End marker entry.
                            if (dataPointsInRegion.Count == 0 && regionStart == null && (!first) && last)
                            {
                                regionStart = new ShadeDataPoint(point);
                                while (dataPoints[indexes[subIndex]].MarkerType != MarkerType.End)
                                {
                                    index = indexes[subIndex++];
                                    if (subIndex < indexes.Count)
                                        index = indexes[subIndex];
                                    else
                                        break;
                                }
                                continue;
                            }

                            // Unassigned points with distance -1 are the points that belong in a
                            // default region, so they are gathered.
                            if ((point.Distance < 0.0)
                            && (point.RegionId == Guid.Empty))
                            {
                                // range length is zero distance, record point to use as a new range
                                dataPointsInRegion.Add(point);
                                continue;
                            }

                            // Once gathering has begun, a Start marker closes the gap and a copy
                            // of it becomes the candidate end. Any other assigned point also ends
                            // the scan.
                            if (((dataPointsInRegion.Count > 0) || (regionStart != null)) && point.MarkerType == MarkerType.Start)
                            {
                                regionEnd = new ShadeDataPoint(point);
                                avoidDefaultRegion = true;
                            }
                            else if (dataPointsInRegion.Count > 0)
                                avoidDefaultRegion = true;

                            if (avoidDefaultRegion) break;
                        }
                    }

                    if (avoidDefaultRegion) break;
                }
            }

            if (dataPointsInRegion.Count == 0)
            {
                // If the curve gave no gap, consecutive regions in the list are checked for a
                // space between one's last point and the next one's first point of at least
                // MinimumRegionRoadFrontage. Example: ends at (100, 50) and (130, 90) are 50 units
                // apart, so with a minimum of 40, a two-marker region spanning that gap is
                // returned.
                if (regionStart == null || regionEnd == null)
                {
                    List<DistanceObstructionRegion> currentRegions = shadeDistanceInfo.DistanceObstructionRegions;
                    for (int index2 = 0; index2 < currentRegions.Count - 1; index2++)
                    {
                        List<ShadeDataPoint> currentRegionPoints = currentRegions[index2].ShadeDataPoints;
                        List<ShadeDataPoint> nextRegionPoints = currentRegions[index2 + 1].ShadeDataPoints;
                        ShadeDataPoint currentRegionEndPoint = currentRegionPoints[currentRegionPoints.Count - 1];
                        ShadeDataPoint nextRegionStartPoint = nextRegionPoints[0];
                        PointF unscaledCurrentRegionEnd = diagramTracerAdjustor.GetDataPointUnscaled(currentRegionEndPoint);
                        PointF unscaledNextRegionStart = diagramTracerAdjustor.GetDataPointUnscaled(nextRegionStartPoint);
                        double distance = GeneralHelpers.DistanceBetweenPoints(unscaledCurrentRegionEnd, unscaledNextRegionStart);
                        if (distance >= diagramTracerAdjustor.MinimumRegionRoadFrontage)
                        {
                            ShadeDataPoint startDataPoint = new ShadeDataPoint(currentRegionEndPoint);
                            startDataPoint.MarkerType = MarkerType.Start;
                            ShadeDataPoint endDataPoint = new ShadeDataPoint(nextRegionStartPoint);
                            endDataPoint.MarkerType = MarkerType.End;
                            dataPointsInRegion.Add(startDataPoint);
                            dataPointsInRegion.Add(endDataPoint);
                            break;
                        }
                    }

                    if (dataPointsInRegion.Count == 0)
                        return null;
                    return dataPointsInRegion;
                }
            }

            // A single gathered point with no bounding markers is not enough for a region.
            if (dataPointsInRegion.Count == 1 && regionStart == null && regionEnd == null)
                return null;

            {
                // Missing bounds default to the first and last gathered points, and copies of the
                // bounds become the markers. Example: gathered p5, p6, p7 between an End copy X
                // and a Start copy Y give [Start(X), p5, p6, p7, End(Y)].
                if (regionStart == null)
                    regionStart = dataPointsInRegion[0];
                if (regionEnd == null)
                    regionEnd = dataPointsInRegion[dataPointsInRegion.Count - 1];

                ShadeDataPoint startDataPoint = new ShadeDataPoint(regionStart);
                startDataPoint.MarkerType = MarkerType.Start;
                ShadeDataPoint endDataPoint = new ShadeDataPoint(regionEnd);
                endDataPoint.MarkerType = MarkerType.End;
                dataPointsInRegion.Add(endDataPoint);
                dataPointsInRegion.Insert(0, startDataPoint);
            }
            return dataPointsInRegion;
        } // GetDefaultDistanceRange

        /// <summary cref='IShadeDistanceManager.GetObstructionPoints'>
        /// Returns the data points of the obstruction curve, including the distance markers.
        /// </summary>
        public List<ShadeDataPoint> GetObstructionPoints() //v.5.0.0
        {
            // The live list is returned, not a copy, so a caller's edits change the curve
            // directly.
            return shadeDistanceInfo.ShadeDataPoints;
        }

        [Localizable(false)]
        private void CreateDistanceRegion(List<ShadeDataPoint> dataPoints)
        {
            // Each default region gets a fresh id and distance -1.
            DistanceObstructionRegion newRegion = new DistanceObstructionRegion(obstructionRegionHost, diagramTracerAdjustor.DistanceUnits, Guid.NewGuid());
            ShadeDataPoint regionStart = dataPoints[0];
            ShadeDataPoint regionEnd = dataPoints[dataPoints.Count - 1];
            newRegion.Distance = -1.0;

            // Before modifying every intermediate data point that has an end marker which might cause a second start marker to
            // be inserted and thus not be ordered correctly, do a pre-loop and remove that second end marker.
            foreach (ShadeDataPoint dataPoint in dataPoints)
            {
                // Default regions owning any of the given points are deleted before the new region
                // claims those points.
                DistanceObstructionRegion distanceObstructionRegion = dataPoint.DistanceObstructionRegion;
                if (distanceObstructionRegion != null && distanceObstructionRegion.RegionId != newRegion.RegionId && distanceObstructionRegion.Distance < 0)
                {
                    DeleteRegion(distanceObstructionRegion);
                }
            }

            // Only the two end points are linked here; InsertMarkersIntoObstructionCurve links
            // every point of the region at its end.
            regionStart.RegionId = newRegion.RegionId;
            regionStart.DistanceObstructionRegion = newRegion;
            regionStart.Distance = -1.0;

            regionEnd.RegionId = newRegion.RegionId;
            regionEnd.DistanceObstructionRegion = newRegion;
            regionEnd.Distance = -1.0;

            // The new region takes the points in the order given, so the first and last entries
            // become its start and end markers for InsertNewRegion.
            newRegion.ShadeDataPoints.AddRange(dataPoints);
            InsertNewRegion(newRegion);
        } // CreateDistanceRegion

        //-----------------------------------------------------------------------
        //-----------------------------------------------------------------------
        #region SwitchMethod

        public void SetMaxShade()
        {
            // Every point is raised to elevation 90. Regions are not rebuilt here; a caller
            // wanting them refreshed uses NotifyOfRegionUpdate.
            foreach (ShadeDataPoint dataPoint in shadeDistanceInfo.ShadeDataPoints)
            {
                dataPoint.Elevation = 90.0;
            }
        }

        #endregion

        //-----------------------------------------------------------------------
        #region Fields

        private const int UnmovedRegionOpacity = 60; // 0 to 255
        /// <summary>
        /// All curve, region and offset state lives in this object and is edited in place by the
        /// methods of this class.
        /// </summary>
        private readonly ShadeDistanceInfo shadeDistanceInfo;
        private readonly IObstructionRegionHost obstructionRegionHost;
        private readonly IDiagramTracerAdjustor diagramTracerAdjustor;
        /// <summary>
        /// Alpha 60 out of 255 makes the unmoved-outline fill about 24 percent opaque over the
        /// diagram.
        /// </summary>
        private readonly Brush unmovedRegionBrush = new SolidBrush(Color.FromArgb(UnmovedRegionOpacity, Color.WhiteSmoke));
        #endregion
    } // class ShadeDistanceModel1
} // namespace
