using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;
using BrinoTra.Plugin.Types;
using BrinoTra.Types;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Controls
{
    public class PanelConfigurationControl : BasePathfinderControl
    {
        private const int DefaultDataPointWidth = 3;
        private const int DefaultOpacity = 180;
        private const int DefaultRegionOpacity = 100;
        private const int DefaultUnavailableOpacity = 140;
        private const int DataPointSize = 20;

        private Color _dataPointColor = Color.FromArgb(DefaultOpacity, Color.Blue);

        private readonly Pen _selectedPen = new Pen(Color.FromArgb(DefaultRegionOpacity, Color.White), 4f);
        private readonly Pen _unavailablePen = new Pen(Color.FromArgb(DefaultUnavailableOpacity, Color.Red), 4f);
        private Pen _dataPointPen;
        private SolidBrush _selectedBrush = new SolidBrush(Color.Yellow);

        private int _selectedIndex = -1;
        private int _dataPointLimit = int.MaxValue;
        private PanelEditingOptions _editingOptions = PanelEditingOptions.All;
        private int _movingPointIndex = -1;

        private List<LayoutDataPoint> _layoutDataPoints = new List<LayoutDataPoint>();
        private List<LayoutDataPoint> _unavailableDataPoints = new List<LayoutDataPoint>();

        /// <summary>
        /// Delegate used before a point action, allowing the handler to cancel it
        /// </summary>
        public delegate void BeforeLayoutDataPointActionDelegate(object sender, LayoutDataPointEventArgs eventArgs, out bool allow);

        /// <summary>
        /// Delegate used for point actions
        /// </summary>
        public delegate void LayoutDataPointActionDelegate(object sender, LayoutDataPointEventArgs eventArgs);

        /// <summary>
        /// Event called when the user adds a point
        /// </summary>
        public event LayoutDataPointActionDelegate PointAdded;

        /// <summary>
        /// Fired when a point is requested to be removed, gives the caller a chance to
        /// stop the removal. Set allow to false if the point should not be removed.
        /// </summary>
        public event BeforeLayoutDataPointActionDelegate BeforePointRemoved;

        /// <summary>
        /// Event called when the user removes a point
        /// </summary>
        public event LayoutDataPointActionDelegate PointRemoved;

        /// <summary>
        /// Event called when a point is selected
        /// </summary>
        public event LayoutDataPointActionDelegate PointSelected;

        /// <summary>
        /// Event fired when the points are cleared
        /// </summary>
        public event EventHandler PointsCleared;

        /// <summary>
        /// Event fired when the point limit has been reached and the user tries to add a new point
        /// </summary>
        public event EventHandler PointLimitReached;

        /// <summary>
        /// Fired when the mouse moves over some point
        /// </summary>
        public event LayoutDataPointActionDelegate mouseOverPoint;

        /// <summary>
        /// Gets/sets the limit for how many points the user is allowed to add
        /// </summary>
        public int DataPointLimit
        {
            get { return _dataPointLimit; }
            set { _dataPointLimit = value; }
        }

        /// <summary>
        /// Gets the fill color of the selected data point
        /// </summary>
        public Color SelectedFillColor
        {
            get { return _selectedBrush.Color; }
            set
            {
                // The old brush is disposed before it is replaced, so callers must not keep the
                // brush.
                _selectedBrush.Dispose();
                _selectedBrush = new SolidBrush(value);
            }
        }

        /// <summary>
        /// Gets/sets the list of points that are unavailable
        /// </summary>
        public List<LayoutDataPoint> UnavailableDataPoints
        {
            get { return _unavailableDataPoints; }
            set
            {
                _unavailableDataPoints = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets/sets the selected data point index
        /// </summary>
        private int SelectedDataPointIndex
        {
            get
            {
                // Reading this property clamps a stale index to -1 once the list has shrunk past
                // it, so SelectedDataPoint never indexes out of range after points are removed or
                // the list is replaced.
                if (_selectedIndex >= _layoutDataPoints.Count)
                    _selectedIndex = -1;
                return _selectedIndex;
            }
            set
            {
                _selectedIndex = value;
                // PointSelected fires on every assignment, including -1, so handlers must accept a
                // null SelectedDataPoint; GetDataPoint would then be called with null.
                if (PointSelected != null)
                    PointSelected(this, new LayoutDataPointEventArgs(SelectedDataPoint, GetDataPoint(SelectedDataPoint)));
                Invalidate();
            }
        }

        /// <summary>
        /// Gets a value indicating if the given point is available
        /// </summary>
        /// <param name="dataPoint"></param>
        /// <returns></returns>
        public bool IsDataPointAvailable(LayoutDataPoint dataPoint)
        {
            // A point counts as available only if it is in the list and not marked unavailable;
            // points that are not in the list are reported unavailable.
            return _layoutDataPoints.Contains(dataPoint) && !_unavailableDataPoints.Contains(dataPoint);
        }

        /// <summary>
        /// Gets a value indicating if there are any available data points
        /// </summary>
        /// <returns></returns>
        public bool AreDataPointsAvailable()
        {
            foreach (LayoutDataPoint point in _layoutDataPoints)
            {
                if (!_unavailableDataPoints.Contains(point))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets/sets which editing options are available on the control
        /// </summary>
        public PanelEditingOptions EditingOptions
        {
            get { return _editingOptions; }
            set { _editingOptions = value; }
        }

        /// <summary>
        /// Gets the currently selected data point, or null
        /// </summary>
        public LayoutDataPoint SelectedDataPoint
        {
            get
            {
                return (SelectedDataPointIndex != -1)
                    ? _layoutDataPoints[SelectedDataPointIndex]
                    : null;
            }   
        }

        /// <summary>
        /// Gets a value indicating if the given data point is currently selected
        /// </summary>
        /// <param name="dataPoint"></param>
        /// <returns></returns>
        public bool IsSelected(LayoutDataPoint dataPoint)
        {
            // Points are compared by UniqueId, so a different instance with the same id also
            // counts as selected.
            return (SelectedDataPointIndex != -1) 
                && SelectedDataPoint.UniqueId == dataPoint.UniqueId;
        }

        /// <summary>
        /// The data points to display
        /// </summary>
        public List<LayoutDataPoint> LayoutDataPoints
        {
            get { return _layoutDataPoints; }
            set
            {
                _layoutDataPoints = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The number of points at present
        /// </summary>
        public int DataPointCount
        {
            get { return _layoutDataPoints.Count; }
        }

        /// <summary>
        /// The color to draw the data points
        /// </summary>
        public Color DataPointColor
        {
            get { return _dataPointColor; }
            set
            {
                if (_dataPointColor == value)
                    return;

                _dataPointColor = value;
                // The pen is replaced only when the colour changes; InitializeData must already
                // have created it, or Dispose would be called on null.
                _dataPointPen.Dispose();
                _dataPointPen = new Pen(_dataPointColor, DefaultDataPointWidth);
                Invalidate();
            }
        }

        protected override void InitializeData()
        {
            // The pen is created here, not in a field initialiser, because it depends on
            // DataPointColor.
            _dataPointPen = new Pen(DataPointColor, DefaultDataPointWidth);
            base.InitializeData();
        }

        /// <summary>
        /// Gets the data point corresponding to the given layout data point
        /// </summary>
        /// <param name="dataPoint"></param>
        /// <returns></returns>
        public PointF GetDataPoint(LayoutDataPoint dataPoint)
        {
            // Positions are computed against the image height, so Image must be set before points
            // are queried, added or moved.
            return dataPoint.FisheyePoint(GeneralHelpers.OriginF, Image.Height);
        }

        /// <summary>
        /// Gets the data point corresponding to the given layout data point converted to the cropped bounds
        /// </summary>
        /// <param name="layoutDataPoint"></param>
        /// <param name="bounds"></param>
        /// <returns></returns>
        public PointF GetDataPoint(LayoutDataPoint layoutDataPoint, RectangleF bounds)
        {
            return ImagePointToCroppedBoundsPoint(GetDataPoint(layoutDataPoint), bounds);
        }

        /// <summary>
        /// Gets all the data points, cropped to be the given size
        /// </summary>
        /// <param name="bounds"></param>
        /// <returns></returns>
        public List<PointF> GetDataPoints(RectangleF bounds)
        {
            List<PointF> dataPoints = new List<PointF>();
            foreach (LayoutDataPoint layoutDataPoint in _layoutDataPoints)
            {
                dataPoints.Add(GetDataPoint(layoutDataPoint, bounds));
            }
            return dataPoints;
        }

        /// <summary>
        /// Removes all data points
        /// </summary>
        public void ClearDataPoints()
        {
            // The selection is not reset here; reading SelectedDataPointIndex then clamps it to
            // -1.
            _layoutDataPoints.Clear();
            Invalidate();
            if (PointsCleared != null)
                PointsCleared(this, new EventArgs());
        }

        /// <summary>
        /// Gets the index of the given data point in the list of data points, if it's present
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public int IndexOfDataPoint(PointF point)
        {
            for (int i = 0; i < _layoutDataPoints.Count; i++)
            {
                PointF dataPoint = GetDataPoint(_layoutDataPoints[i]);
                // Matching is exact floating-point equality on computed image positions, so a
                // point found this way must come from the same conversion.
                if (dataPoint == point)
                    return i;
            }
            return -1;
        }

        private bool CanPerform(PanelEditingOptions attemptedOption)
        {
            // Every flag in attemptedOption must be set; a combined option passes only if all of
            // its parts are allowed.
            return((_editingOptions & attemptedOption) == attemptedOption);
        }

        /// <summary>
        /// Adds a data point
        /// </summary>
        /// <param name="pointToAdd"></param>
        /// <returns></returns>
        public int AddDataPoint(PointF pointToAdd)
        {
            // Adding at the exact image position of an existing point selects that point rather
            // than adding a duplicate; only exact equality counts, not nearness.
            int existingIndex = IndexOfDataPoint(pointToAdd);
            if (existingIndex == -1)
            {
                _layoutDataPoints.Add(NewLayoutDataPoint(pointToAdd));
                Invalidate();
                existingIndex = _layoutDataPoints.Count - 1;
            }
            SelectedDataPointIndex = existingIndex;
            return existingIndex;
        }

        protected override void PaintToGraphics(Graphics graphics, RectangleF bounds)
        {
            graphics.FillRectangle(Brushes.White, bounds);
            graphics.DrawRectangle(Pens.White, Rectangle.Round(bounds));
            base.PaintToGraphics(graphics, bounds);

            if (_layoutDataPoints == null)
                return;           

            for (int i = 0; i < _layoutDataPoints.Count; i++)
            {
                LayoutDataPoint layoutDataPoint = _layoutDataPoints[i];
                RectangleF rectangle = GetHitRectangle(GetDataPoint(layoutDataPoint, bounds));
                if (IsSelected(layoutDataPoint))
                {
                    float fontScale = WinFormScaleFont.FontScale;
                    // The selection ring is drawn 5 scaled units outside the point circle, then
                    // the rectangle is shrunk back so the fill, outline and label use the normal
                    // size.
                    rectangle.Inflate(5*fontScale, 5*fontScale);
                    graphics.DrawEllipse(_selectedPen, rectangle);
                    rectangle.Inflate(-5*fontScale, -5*fontScale);
                    graphics.FillEllipse(_selectedBrush, rectangle);
                }
                else
                    graphics.FillEllipse(Brushes.White, rectangle);
                graphics.DrawEllipse(_dataPointPen, rectangle);

                // Labels are 1-based list positions, so deleting a point renumbers all the points
                // after it.
                SizeF dataPointLabelSize = graphics.MeasureString((i+1).ToString(CultureInfo.CurrentCulture), Font);
                rectangle.X += (rectangle.Width - dataPointLabelSize.Width)/2;
                rectangle.Y += (rectangle.Height - dataPointLabelSize.Height)/2;
                graphics.DrawString((i+1).ToString(CultureInfo.CurrentCulture), Font, Brushes.Black, rectangle);

                // Points in the list that are marked unavailable are crossed out, but they are
                // still drawn and numbered.
                if (!IsDataPointAvailable(layoutDataPoint))
                {
                    // The rectangle was shifted to centre the label, so it is rebuilt before the
                    // cross is drawn across the point's full extent.
                    rectangle = GetHitRectangle(GetDataPoint(layoutDataPoint, bounds));
                    graphics.DrawLine(_unavailablePen, rectangle.Location, new Point((int)rectangle.Right, (int)rectangle.Bottom));
                    graphics.DrawLine(_unavailablePen, new Point((int)rectangle.Left, (int)rectangle.Bottom), new Point((int)rectangle.Right, (int)rectangle.Top));
                }
            }
        }

        protected override void HandleMouseDown(PointF unscaledMouseLocation, MouseEventArgs e)
        {
            if(!CanPerform(PanelEditingOptions.CanSelect))
                return;

            if(e.Button == MouseButtons.Left)
            {
                int hitPointIndex = FindPointIndexCloseToExpanded(unscaledMouseLocation);
                // Unavailable points can be neither selected nor dragged; clicking one does
                // nothing and falls through to the base handling.
                if(hitPointIndex != -1 && IsDataPointAvailable(_layoutDataPoints[hitPointIndex]))
                {
                    SelectedDataPointIndex = hitPointIndex;
                    if (!CanPerform(PanelEditingOptions.CanMove))
                        return;

                    PointF pointPosition = GetDataPoint(_layoutDataPoints[hitPointIndex]);
                    // This stores the offset between the click and the point's centre, so the
                    // point keeps that offset during the drag instead of jumping to the cursor.
                    SetClickModifiedPoint(pointPosition, unscaledMouseLocation);

                    StartMove(hitPointIndex);
                }
            }
            base.HandleMouseDown(unscaledMouseLocation, e);
        }

        /// <summary>
        /// Selects the data point with the given id
        /// </summary>
        /// <param name="dataPointId"></param>
        public void SelectDataPoint(Guid dataPointId)
        {
            for (int i = 0; i < _layoutDataPoints.Count; i++)
            {
                if(_layoutDataPoints[i].UniqueId == dataPointId)
                {
                    // The loop does not stop at the first match, so if ids repeat, the last
                    // matching point ends up selected.
                    SelectedDataPointIndex = i;
                    Invalidate();
                }
            }
        }

        private void UpdateLayoutDataPoint(LayoutDataPoint layoutDataPoint, PointF newLocation)
        {
            layoutDataPoint.Update(OffsetReference.Origin, GeneralHelpers.OriginF, newLocation, Image.Height);
        }

        protected override void HandleMouseMove(PointF unscaledMouseLocation, MouseEventArgs e)
        {
            if (!CanPerform(PanelEditingOptions.CanSelect))
                return;

            if (IsDataPointMoving())
            {
                // GetClickModifiedPoint reapplies the offset recorded on mouse down, giving the
                // point's new centre rather than the raw mouse position.
                PointF mouseToPointDelta = GetClickModifiedPoint(unscaledMouseLocation);
                UpdateLayoutDataPoint(_layoutDataPoints[_movingPointIndex], mouseToPointDelta);
                Invalidate();
            }
            else // not moving
            {
                int hitPointIndex = FindPointIndexCloseToExpanded(unscaledMouseLocation);
                if (hitPointIndex != -1)
                {
                    Cursor = IsDataPointAvailable(_layoutDataPoints[hitPointIndex]) 
                        ? Cursors.Hand 
                        : Cursors.No;
                    if (mouseOverPoint != null)
                        mouseOverPoint(this, new LayoutDataPointEventArgs(_layoutDataPoints[hitPointIndex], unscaledMouseLocation));
                }
                else
                    Cursor = Cursors.Default;
            }
        }

        protected override void HandleMouseUp(PointF unscaledMouseLocation, MouseEventArgs e)
        {
            // A drag started on mouse down ends here whatever button is released, and no add or
            // delete takes place on that release.
            if(IsDataPointMoving())
            {
                PointF mouseToPointDelta = GetClickModifiedPoint(unscaledMouseLocation);
                EndMove(mouseToPointDelta);
            }
            else if (MouseDownOnMe)
            {
                if (e.Button == MouseButtons.Right)
                {
                    int hitPointIndex = FindPointIndexCloseToExpanded(unscaledMouseLocation);
                    if (hitPointIndex != -1 && CanPerform(PanelEditingOptions.CanDelete))
                    {
                        if (BeforePointRemoved != null)
                        {
                            bool allow;
                            // Handlers must set allow; removal goes ahead only when it is true,
                            // and nothing is removed when no handler is attached.
                            BeforePointRemoved(this, new LayoutDataPointEventArgs(_layoutDataPoints[hitPointIndex], unscaledMouseLocation), out allow);
                            if (!allow)
                                return;
                        }

                        // The point is found again by location inside DeletePoint; with nothing
                        // changed since the search above, the same index is found.
                        DeletePoint(unscaledMouseLocation);
                    }
                }
                else
                {
                    // The limit is checked before CanAdd, so PointLimitReached is raised even when
                    // adding is turned off. The event is raised with null arguments.
                    if (DataPointCount >= DataPointLimit)
                    {
                        if (PointLimitReached != null)
                            PointLimitReached(this, null);
                    }
                    else if (CanPerform(PanelEditingOptions.CanAdd))
                    {
                        int index = AddDataPoint(unscaledMouseLocation);
                        if (PointAdded != null)
                            PointAdded(this, new LayoutDataPointEventArgs(_layoutDataPoints[index], unscaledMouseLocation));
                    }
                }
                
            }
            base.HandleMouseUp(unscaledMouseLocation, e);
        }

        /// <summary>
        /// Gets the rectangle to use for click detection
        /// </summary>
        /// <param name="referencePoint"></param>
        /// <returns></returns>
        private static RectangleF GetHitRectangle(PointF referencePoint)
        {
            float size = GetDataPointSize();
            return referencePoint.CenterAroundPoint(size, size);
        }

        private static float GetDataPointSize()
        {
            return DataPointSize*WinFormScaleFont.FontScale;
        }

        private static RectangleF GetHitRectangleExpanded(PointF referencePoint)
        {
            // The search square is four data point widths across, so a click counts as a hit when
            // it lands within two widths of a point's centre on each axis; at a scale of 1 that is
            // 80 by 80 pixels, or 40 on each side.
            float size = GetDataPointSize() * 4;
            return referencePoint.CenterAroundPoint(size, size);
        }

        private int FindPointIndexCloseToExpanded(PointF pointToCheck)
        {
            RectangleF expandedHitRectangle = GetHitRectangleExpanded(pointToCheck);
            // Searching from the last point backwards makes the most recently added point win when
            // several fall inside the area, matching the drawing order, where later points are
            // painted on top.
            for(int i = _layoutDataPoints.Count-1; i >= 0; i--)
            {
                PointF dataPoint = GetDataPoint(_layoutDataPoints[i]);
                if (expandedHitRectangle.Contains(dataPoint))
                    return i;
            }
            return -1;
        }


        private LayoutDataPoint DeletePoint(PointF point)
        {
            return DeletePointAt(FindPointIndexCloseToExpanded(point), point);
        }

        private LayoutDataPoint DeletePointAt(int index, PointF point)
        {
            LayoutDataPoint layoutDataPoint = null;
            if(index > -1)
            {
                layoutDataPoint = _layoutDataPoints[index];
                _layoutDataPoints.RemoveAt(index);

                // After a removal the selection moves to the point that took the removed one's
                // place, or to the new last point; removing the only point leaves Count - 1 = -1,
                // which clears the selection.
                if (index >= _layoutDataPoints.Count)
                    index = _layoutDataPoints.Count - 1;

                SelectedDataPointIndex = index;
                // PointRemoved is raised here, so callers do not raise it again.
                if (PointRemoved != null)
                    PointRemoved(this, new LayoutDataPointEventArgs(layoutDataPoint, point));
            }
            Invalidate();
            return layoutDataPoint;
        }

        private LayoutDataPoint NewLayoutDataPoint(PointF here)
        {
            return new LayoutDataPoint(GeneralHelpers.OriginF, here, Image.Height);
        }

        private void StartMove(int pointIndex)
        {
            // Mouse capture keeps move and release events coming to this control while dragging,
            // even when the cursor leaves it.
            _movingPointIndex = pointIndex;
            // Force this form to maintain the focus during the whole move,
            //  even if the cursor moves over another form.
            Capture = true; 
        }

        protected bool IsDataPointMoving()
        {
            return(_movingPointIndex != -1);
        }

        protected void EndMove(PointF destinationPoint)
        {
            if (_movingPointIndex != -1)
            {
                UpdateLayoutDataPoint(_layoutDataPoints[_movingPointIndex], destinationPoint);

                _movingPointIndex = -1;
                // Capture is released only when a move was in progress, matching the StartMove
                // that set it.
                Capture = false; // release focus lock
                Invalidate();
            }
        }


        /// <summary>
        /// Moved a selected data point via an external key
        /// </summary>
        /// <param name="xChange"></param>
        /// <param name="yChange"></param>
        protected override void HandleKeyMove(int xChange, int yChange)
        {
            if (!CanPerform(PanelEditingOptions.CanMove))
                return;

            // Key moves work in display coordinates so that one key step is one displayed pixel,
            // and the result is converted back to image coordinates. With no selection, nothing
            // moves.
            if (SelectedDataPoint == null)
                return;
            PointF dataPoint = GetDataPoint(SelectedDataPoint, Bounds);
            dataPoint.X += xChange;
            dataPoint.Y += yChange;
            PointF newLocation = CroppedBoundsPointToImagePoint(dataPoint, Bounds);
            UpdateLayoutDataPoint(_layoutDataPoints[SelectedDataPointIndex], newLocation);
            Invalidate();
        }

        /// <summary>
        /// Deletes a selected data point if we press delete
        /// </summary>
        protected override void HandleKeyDelete()
        {
            if (!CanPerform(PanelEditingOptions.CanDelete))
                return;


            if (SelectedDataPoint == null)
                return;

            if (BeforePointRemoved != null)
            {
                bool allow;
                BeforePointRemoved(this, new LayoutDataPointEventArgs(SelectedDataPoint, GetDataPoint(SelectedDataPoint, Bounds)), out allow);
                if (!allow)
                    return;
            }

            // The selected point is removed by its index.
            if (SelectedDataPointIndex != -1)
                DeletePointAt(SelectedDataPointIndex, GetDataPoint(SelectedDataPoint));
        }


        /// <summary>
        /// Selecting next or previous data point
        /// </summary>
        /// <param name="forwards"></param>
        protected override void HandleTab(bool forwards)
        {
            if (!CanPerform(PanelEditingOptions.CanSelect))
                return;

            // This guard stops the loop below from running forever; with at least one available
            // point the wrap-around always ends on one.
            if (!AreDataPointsAvailable())
                return;

            // With no selection the index starts at -1, so forwards begins at the first point and
            // backwards wraps to the last.
            int index = SelectedDataPointIndex;
            do
            {
                // The index wraps at both ends and skips unavailable points, cycling through the
                // list.
                index += (forwards) ? 1 : -1;
                if (index >= _layoutDataPoints.Count)
                    index = 0;

                if (index < 0)
                    index = _layoutDataPoints.Count - 1;
            } while (!IsDataPointAvailable(_layoutDataPoints[index]));


            SelectedDataPointIndex = index;
            Invalidate();
        }

        /// <summary>
        /// Converts the control to a SystemPictureLayout
        /// </summary>
        /// <returns></returns>
        public SystemPictureLayout ToSystemPictureLayout()
        {
            SystemPictureLayout systemPictureLayout = new SystemPictureLayout();
            if (Image != null)
            {
                systemPictureLayout.LayoutImage = new ImageInfo(Image);
                // The list is copied so later edits in the control do not change the saved
                // layout's list, though the point objects themselves are shared.
                systemPictureLayout.LayoutDataPoints = new List<LayoutDataPoint>(_layoutDataPoints);
                systemPictureLayout.KnownPictureLayout = KnownPictureLayout.Custom;

                // Clearing the selection before the composite is rendered keeps the highlight ring
                // and fill out of the saved image; this also raises PointSelected.
                SelectedDataPointIndex = -1;

                // The composite is always rendered as a fixed 550 by 550 square, whatever the
                // control's current size.
                const int GENERATED_IMAGE_SIZE = 550;
                RectangleF bounds = new RectangleF(0, 0, GENERATED_IMAGE_SIZE, GENERATED_IMAGE_SIZE);
                Image compositeImage = GetScaledCompositeImage(bounds);
                systemPictureLayout.CompositeLayoutImage = new ImageInfo(compositeImage);
            }

            return systemPictureLayout;
        }

        /// <summary>
        /// Loads the info from the given SystemPictureLayout
        /// </summary>
        /// <param name="layout"></param>
        public void FromSystemPictureLayout(SystemPictureLayout layout)
        {
            // Points are copied into a new list, so later edits do not change the layout's list.
            // The unavailable set and the selection index are kept as they were.
            SetImage(layout.LayoutImage.GetImage(), 1f, true);
            _layoutDataPoints = new List<LayoutDataPoint>(layout.LayoutDataPoints);
            Invalidate();
        }

        #region Windows form boilerplate code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion





    }
}
