using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using BrinoTra.Types;
using BrinoTra.Types.Serialization;
using Microsoft.VisualBasic.Devices;
using BrinoTra.Plugin.Types;

namespace BrinoTra.Controls
{
    /// <summary>
    /// Allows a user to add, remove, or move data points overlaid on a given image<br/>
    /// This control is meant to create a new data set
    /// </summary>
    public class TemplateReferenceBuilder : BaseReferencePointControl
    {
        private const int DefaultSelectedCircleOpacity = 75;
        private const int DefaultDataPointWidth = 8;

        /// <summary>
        /// Indicates when a new data point has been added
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void DataPointActionDelegate(object sender, DataPointEventArgs e);

        /// <summary>
        /// Indicates when a data point has been added
        /// </summary>
        public event DataPointActionDelegate DataPointAdded;
        /// <summary>
        /// Indicates when a data point has been moved
        /// </summary>
        public event DataPointActionDelegate DataPointMoved;
        /// <summary>
        /// Indicates when a data point has been deleted
        /// </summary>
        public event DataPointActionDelegate DataPointDeleted;
        /// <summary>
        /// Indicates when a new data point has been selected;<br/>
        /// Argument 2 of the event handler will be null when a point has been deselected
        /// </summary>
        public event DataPointActionDelegate DataPointSelected;

        /// <summary>
        /// Notifies when the keyboard has been used to enter numbers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="keyCode"></param>
        public delegate void NumberKeyPressDelegate(object sender, Keys keyCode);
        /// <summary>
        /// Happens when a number keystroke happens
        /// </summary>
        public event NumberKeyPressDelegate NumberKeyPressed;

        /// <summary>
        /// Returns a new data offset that should be added
        /// </summary>
        /// <param name="factor"></param>
        /// <returns></returns>
        public delegate BaseDataOffset GiveMeANewDataOffset(OffsetFactor factor);
        /// <summary>
        /// Returns a new data offset that should be added
        /// </summary>
        public event GiveMeANewDataOffset GiveMeADataOffset;

        private int movingDataPointIndex = -1;
        private int selectedDataPointIndex = -1;

        /// <summary>
        /// The width/height of a data point before scaling bigger/smaller with the image
        /// </summary>
        protected int dataPointWidth = DefaultDataPointWidth;

        /// <summary>
        /// Allow the user to add new points on the image
        /// </summary>
        protected bool allowAdd = true;

        /// <summary>
        /// Allow the user to delete points on the image
        /// </summary>
        protected bool allowDelete = true;

        /// <summary>
        /// Distance to the reference point in feet (if its chosen)
        /// </summary>
        [NonSerialized]
        private int referenceDistance;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Gets or sets the reference point distance in feet
        /// </summary>
        public int ReferenceDistance
        {
            get { return referenceDistance; }
            set
            {
                referenceDistance = value;
            }
        }
        /// <summary>
        /// Gets or sets the width / height of the data points before scaling with the image
        /// </summary>
        public int DataPointWidth
        {
            get { return dataPointWidth; }
            set
            {
                dataPointWidth = value;
                Invalidate();
            }
        }
        /// <summary>
        /// This is all the data points
        /// </summary>
        public List<BaseDataOffset> DataOffsets { get; private set; }
        /// <summary>
        /// Hemisphere for the template
        /// </summary>
        public Hemisphere Hemisphere { get; set; }
        /// <summary>
        /// The usage for the template
        /// </summary>
        public Purpose Purpose { get; set; }
        /// <summary>
        /// Convenience struct for how to convert to/from xml to templates
        /// </summary>
        public TemplateIdentity TemplateIdentity { get; set; }

        private static readonly Color DefaultSelectedCircleOuterColor = Color.BlanchedAlmond;
        private static readonly Color DefaultSelectedCircleColor = Color.FromArgb(DefaultSelectedCircleOpacity, DefaultSelectedCircleOuterColor);
        private Brush selectedCircleBrush;
        private Pen selectedCirclePen;

        private PointType movingPointType;

        /// <summary>
        /// Data point that is currently selected, else null;
        /// </summary>
        public BaseDataOffset SelectedDataPoint
        {
            get
            {
                // The selected point is tracked by index into DataOffsets, so removing or
                // reordering points must keep selectedDataPointIndex in step with the list.
                return selectedDataPointIndex != -1 ? DataOffsets[selectedDataPointIndex] : null;
            }
        }

        /// <summary>
        /// Returns true if the data point passed in is the currently selected one
        /// </summary>
        /// <param name="dataPoint"></param>
        /// <returns></returns>
        public bool IsSelected(BaseDataOffset dataPoint)
        {
            // Points are compared by hash code, so the result matches reference identity only when
            // the point types keep the default GetHashCode.
            return selectedDataPointIndex != -1 && SelectedDataPoint.GetHashCode() == dataPoint.GetHashCode();
        }

        /// <summary>
        /// DEBUG: Used for drawing level lines
        /// </summary>
        private readonly List<PointF> fooList = new List<PointF>();

        /// <summary>
        /// The constructor
        /// </summary>
        public TemplateReferenceBuilder()
        {
            DataOffsets = new List<BaseDataOffset>();
        }

        /// <summary>
        /// Selects a data point by its index in DataOffsets list and fires off a notification event
        /// </summary>
        /// <param name="dataPointIndex"></param>
        private void SelectDataPoint(int dataPointIndex)
        {
            selectedDataPointIndex = dataPointIndex;
            // Deselecting (-1) raises no DataPointSelected event; only a real selection notifies
            // listeners, and the control is repainted either way.
            if (DataPointSelected != null && dataPointIndex != -1)
                DataPointSelected(this, new DataPointEventArgs(DataOffsets[dataPointIndex], true));
            Invalidate();
        }

        /// <summary>
        /// Dispose of unmanaged resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Initialize data used when this control rebuilds (like during resize)
        /// </summary>
        protected override void InitializeData()
        {
            // This runs on every rebuild, such as a resize, so the brush and pen are created again
            // each time.
            referencePointOptions = ReferencePointOptions.Enabled;
            selectedCircleBrush = new SolidBrush(DefaultSelectedCircleColor);
            selectedCirclePen = new Pen(DefaultSelectedCircleOuterColor);
            base.InitializeData();
        }

        /// <summary>
        /// Paints the bitmap and all data points to the graphics object for drawing
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="bounds"></param>
        protected override void PaintToGraphics(Graphics graphics, RectangleF bounds)
        {
            base.PaintToGraphics(graphics, bounds);

            if (Image != null)
            {
                for (int i = 0; i < DataOffsets.Count; i++)
                {
                    BaseDataOffset dataPoint = DataOffsets[i];
                    PointF dataPointLocation = GetDataPoint(dataPoint, bounds);
                    DrawDataPoint(graphics, dataPoint, dataPointLocation, i == selectedDataPointIndex);
                }
            }
        }

        /// <summary>
        /// Draws a single data point
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="dataPoint">Data point being drawn</param>
        /// <param name="dataPointLocation">Where on the image the data point should be drawn</param>
        /// <param name="isSelected">True if the data point is the selected one</param>
        protected virtual void DrawDataPoint(Graphics graphics, BaseDataOffset dataPoint, PointF dataPointLocation, bool isSelected)
        {
            // Draw the selector first so the marker will be drawn over it and not cover it up
            if (isSelected)
            {
                // The selection halo is 10 units wider than the marker, which leaves a 5-unit ring
                // on each side.
                RectangleF r = dataPointLocation.CenterAroundPoint(dataPointWidth + 10, dataPointWidth + 10);
                graphics.FillEllipse(selectedCircleBrush, r);
                graphics.DrawEllipse(selectedCirclePen, r);
            }

            RectangleF dataPointRectangle = GetDataPointHitRectangle(dataPointLocation);
            graphics.DrawEllipse(GetPenForDataPoint(dataPoint), dataPointRectangle);
        }

        /// <summary>
        /// Gets the pen that should be used for the data point
        /// </summary>
        /// <param name="dataPoint"></param>
        /// <returns></returns>
        protected virtual Pen GetPenForDataPoint(BaseDataOffset dataPoint)
        {
            if (dataPoint is DataOffset)
            {
                DataOffset standardDataPoint = (DataOffset)dataPoint;
                // Red means the point has no solar value set (0). Yellow means it has a solar
                // value, but its month or hour is missing or the value is negative. Light green
                // means it is complete.
                if (standardDataPoint.Month == Month.Undefined || standardDataPoint.Time == SampleHour.Undefined
                    || standardDataPoint.SolarValue <= 0.0)
                {
                    if (standardDataPoint.SolarValue != 0.0)
                        return Pens.Yellow;
                    return Pens.Red;
                }

                return Pens.LightGreen;
            }

            // Assume an angle estimator data point
            AngleEstimatorDataOffset angleEstimatorDataPoint = (AngleEstimatorDataOffset)dataPoint;
            // An angle of -1 means the angle has not been set; both angles are needed for the
            // point to count as complete.
            if (angleEstimatorDataPoint.AltitudeAngle != -1 && angleEstimatorDataPoint.AzimuthAngle != -1)
                return Pens.LightGreen;

            return Pens.Red;
        }

        /// <summary>
        /// This handles mouse down action:<br/>
        /// - Pans image / selects data point / starts reference point move<br/>
        /// - Debug data point list
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (Image == null)
                return;

            Select();
            if (e.Button == MouseButtons.Left)
            {
                Microsoft.VisualBasic.Devices.Keyboard keyboard = new Microsoft.VisualBasic.Devices.Keyboard();
                // DEBUG: This debugging tool is used for creating the dashed lines to indicate where vertex level is
                if (keyboard.ShiftKeyDown && keyboard.CtrlKeyDown)
                {
                    // Debug tool: each Ctrl+Shift+click records an image point. After two clicks
                    // the level is set at the first point's X and halfway between the two Y
                    // values. For example, points (100,40) and (300,60) give a level of (100,50).
                    fooList.Add(CroppedBoundsPointToImagePoint(new PointF(e.Location.X, e.Location.Y), Bounds));
                    if (fooList.Count >= 2)
                    {
                        PointF ptLeft = fooList[0];
                        PointF ptRight = fooList[1];
                        // Only the vertical midpoint is used; the X of the second click is
                        // ignored.
                        PointF ptLevel = new PointF(ptLeft.X, ptLeft.Y + ((ptRight.Y - ptLeft.Y) / 2.0f));
                        levelOffset = CreateOffsetFactor(ptLevel);
                        fooList.Clear();
                        Invalidate();
                    }
                }
                else
                {
                    PointF physicalLocation = CroppedBoundsPointToImagePoint(new PointF(e.Location.X, e.Location.Y), Bounds);

                    // Note that this is based on the physical location and not the calculated logical location
                    int dataPointIndex = FindDataPointCloseTo(physicalLocation);
                    SelectDataPoint(dataPointIndex);
                    if (dataPointIndex != -1)
                    {
                        // Set the hit point for moving
                        BaseDataOffset dataPoint = DataOffsets[dataPointIndex];
                        PointF dataPointLocation = GetDataPoint(dataPoint);
                        // This stores the gap between the click and the point's centre, so during
                        // the drag the point keeps that offset instead of jumping to sit under the
                        // cursor.
                        SetClickModifiedPoint(dataPointLocation, physicalLocation);

                        // Returning here keeps the base control from panning or starting a
                        // reference point move while a data point is being dragged.
                        StartDataPointMove(dataPointIndex);
                        return;
                    }
                }
            }
            // Do the base control mouse down
            base.OnMouseDown(e);
        }

        /// <summary>
        /// This handles mouse move action
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (Image == null)
                return;

            PointF physicalMouseLocation = CroppedBoundsPointToImagePoint(new PointF(e.Location.X, e.Location.Y), Bounds);
            if (IsMoving())
            {
                PointF destinationPoint = GetClickModifiedPoint(physicalMouseLocation);
                switch (movingPointType)
                {
                    case PointType.ReferencePoint:
                        SetReferencePoint(movingReferencePoint, destinationPoint);
                        break;
                    case PointType.DataPoint:
                        BaseDataOffset dataPoint = DataOffsets[movingDataPointIndex];
                        SetDataPoint(dataPoint, destinationPoint);
                        break;
                }
                Invalidate();
            }
            else
            {
                if (FindReferencePointCloseTo(physicalMouseLocation) != ReferencePointEnum.None
                    || FindDataPointCloseTo(physicalMouseLocation) != -1)
                    Cursor = Cursors.Hand;
                else
                    Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Gets the data point transformed at the 0 y origin
        /// </summary>
        /// <param name="dataPoint"></param>
        /// <returns></returns>
        protected PointF GetDataPoint(BaseDataOffset dataPoint)
        {
            // Points anchored to the level point are placed relative to the current level and the
            // reference distance. ScreenBottom points are placed from the origin and scaled by the
            // image height, so they do not move when the level changes.
            if (dataPoint.Offset.OffsetReference != OffsetReference.Origin)
                return dataPoint.Offset.FisheyePoint(GetLevelPoint(), GetReferenceDistance());

            // This needs Image to be non-null; the mouse and key handlers return early when there
            // is no image.
            return dataPoint.Offset.FisheyePoint(GeneralHelpers.OriginF, Image.Height);
        }

        /// <summary>
        /// Gets the data point transformed at the 0 y origin on the bounds given
        /// </summary>
        /// <param name="dataPoint"></param>
        /// <param name="bounds"></param>
        /// <returns></returns>
        protected PointF GetDataPoint(BaseDataOffset dataPoint, RectangleF bounds)
        {
            PointF dataPointLocation = GetDataPoint(dataPoint);
            return ImagePointToCroppedBoundsPoint(dataPointLocation, bounds);
        }


        /// <summary>
        /// Moves a data point
        /// </summary>
        /// <param name="dataPoint"></param>
        /// <param name="destinationPoint"></param>
        private void SetDataPoint(BaseDataOffset dataPoint, PointF destinationPoint)
        {
            dataPoint.Offset = CreateOffsetFactor(destinationPoint);
        }

        /// <summary>
        /// Called when a numeric key is pressed (0-9)
        /// </summary>
        /// <param name="keycode"></param>
        private void OnNumberPress(Keys keycode)
        {
            if (NumberKeyPressed != null)
                NumberKeyPressed(this, keycode);
        }

        /// <summary>
        /// This handles keyboard input as well as deleting points if the delete key is pressed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (Image == null)
                return;

            if (e.KeyCode == Keys.Delete)
            {
                if (selectedDataPointIndex != -1 && allowDelete)
                    RemoveDataPoint(selectedDataPointIndex);
            }
            else if ((e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9) || (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9))
            {
                OnNumberPress(e.KeyCode);
            }
            else if (IsArrowKey(e.KeyCode) && SelectedDataPoint != null)
            {
                int modifierX = 0;
                int modifierY = 0;
                // Holding Shift nudges the point by 10 screen pixels instead of 1. The step is
                // applied in view coordinates and then converted back, so its size in image units
                // depends on the zoom.
                int adjustmentValue = (e.Modifiers & Keys.Shift) == Keys.Shift ? 10 : 1;
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        modifierY = -adjustmentValue;
                        break;
                    case Keys.Down:
                        modifierY = adjustmentValue;
                        break;
                    case Keys.Left:
                        modifierX = -adjustmentValue;
                        break;
                    case Keys.Right:
                        modifierX = adjustmentValue;
                        break;
                }

                // The point is moved in view space and then mapped back to an image point, so a
                // nudge looks the same on screen whatever the scale.
                PointF lastLocation = GetDataPoint(SelectedDataPoint, Bounds);
                lastLocation.X += modifierX;
                lastLocation.Y += modifierY;

                PointF physicalLocation = CroppedBoundsPointToImagePoint(lastLocation, Bounds);
                SetDataPoint(SelectedDataPoint, physicalLocation);
                Invalidate();
            }
            else if (e.KeyCode == Keys.Tab && DataOffsets.Count > 0)
            {
                // cheap and dirty way to go select the next item in the list
                int dataPointIndex = selectedDataPointIndex;
                // Tab cycles through the points and wraps at both ends; with nothing selected
                // (-1), Tab selects index 0 and Shift+Tab gives -2, which wraps to the last point.
                dataPointIndex = dataPointIndex += (e.Modifiers & Keys.Shift) == Keys.Shift ? -1 : 1;
                if (dataPointIndex >= DataOffsets.Count) dataPointIndex = 0;
                if (dataPointIndex < 0) dataPointIndex = DataOffsets.Count - 1;

                SelectDataPoint(dataPointIndex);
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Forces this control to handle delete key
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool IsInputKey(Keys keyData)
        {
            // The Tab check is a bitwise test, so Tab combined with modifier keys such as
            // Shift+Tab is also kept by the control instead of moving focus.
            if (keyData == Keys.Delete || IsArrowKey(keyData) || (keyData & Keys.Tab) == Keys.Tab)
                return true;
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// This handles mouse up action, which is Left-Click to add data point, shift-Left-click to delete data point<br/>
        /// This includes being able to cancel a move by downing on the point and up-ing anywhere else on the image
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (Image == null)
                return;

            PointF physicalLocation = CroppedBoundsPointToImagePoint(new PointF(e.Location.X, e.Location.Y), Bounds);
            // A drag always ends on button up, whatever the button, and add/delete is skipped, so
            // finishing a drag never creates or removes a point.
            if (IsMoving())
            {
                PointF destinationPoint = GetClickModifiedPoint(physicalLocation);
                switch (movingPointType)
                {
                    case PointType.ReferencePoint:
                        EndMove(destinationPoint);
                        break;
                    case PointType.DataPoint:
                        EndDataPointMove(destinationPoint);
                        break;
                }
                return;
            }
            else
            {
                Keyboard keyboard = new Keyboard();
                if (e.Button == MouseButtons.Left)
                {
                    // Create a new data point here if shift is down
                    if (selectedDataPointIndex == -1 && keyboard.ShiftKeyDown && allowAdd)
                    {
                        OffsetFactor offsetFactor = CreateOffsetFactor(physicalLocation);
                        // A handler for GiveMeADataOffset must be attached; it decides the
                        // concrete point type. With no handler the call throws
                        // NullReferenceException.
                        BaseDataOffset dataPoint = GiveMeADataOffset(offsetFactor);
                        DataOffsets.Add(dataPoint);
                        if (DataPointAdded != null)
                            DataPointAdded(this, new DataPointEventArgs(dataPoint, false));

                        // The new point is appended to the list, so it is the last index and
                        // becomes the selection.
                        SelectDataPoint(DataOffsets.Count - 1);
                    }
                }
                else if (e.Button == MouseButtons.Right)
                {
                    // Delete whichever data point close to mouse here if shift is down
                    if (keyboard.ShiftKeyDown && allowDelete)
                    {
                        int dataPointIndex = FindDataPointCloseTo(physicalLocation);
                        if (dataPointIndex != -1)
                            RemoveDataPoint(dataPointIndex);
                    }
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Deletes a single data point from the list
        /// </summary>
        /// <param name="dataPointIndex"></param>
        private void RemoveDataPoint(int dataPointIndex)
        {
            BaseDataOffset dataPoint = DataOffsets[dataPointIndex];
            DataOffsets.RemoveAt(dataPointIndex);
            // The selection check runs after the removal, so an index that still equals the
            // selected one means the selected point itself was deleted and is cleared. If a point
            // before the selected one is removed, the stored index is shifted down so it stays on
            // the same point.
            bool isCurrentlySelected = dataPointIndex == selectedDataPointIndex;
            if (isCurrentlySelected) SelectDataPoint(-1);
            else if (dataPointIndex < selectedDataPointIndex) selectedDataPointIndex--;
            if (DataPointDeleted != null)
                DataPointDeleted(this, new DataPointEventArgs(dataPoint, isCurrentlySelected));
        }

        /// <summary>
        /// Finds the data point close to a point; -1 if none found
        /// </summary>
        /// <param name="pointToCheck"></param>
        /// <returns></returns>
        private int FindDataPointCloseTo(PointF pointToCheck)
        {
            for (int i = 0; i < DataOffsets.Count; i++)
            {
                BaseDataOffset dataPoint = DataOffsets[i];
                PointF dataPointLocation = GetDataPoint(dataPoint);
                if (GetDataPointHitRectangle(dataPointLocation).Contains(pointToCheck))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Clears all data points
        /// </summary>
        public void ClearDataPoints()
        {
            // The selection index is cleared along with the list.
            selectedDataPointIndex = -1;
            DataOffsets.Clear();
            Invalidate();
        }

        /// <summary>
        /// Gets the hit testing rectangle of the data point in the bitmap
        /// </summary>
        /// <param name="pointToCheck"></param>
        /// <returns></returns>
        private RectangleF GetDataPointHitRectangle(PointF pointToCheck)
        {
            // The hit area is a square with sides of dataPointWidth, centred on the point. For
            // example, width 8 at (50,50) gives (46,46) to (54,54). The same square is used for
            // drawing.
            int width = dataPointWidth;
            return new RectangleF(pointToCheck.X - width / 2.0f, pointToCheck.Y - width / 2.0f, width, width);
        }

        /// <summary>
        /// Determines whether a point is currently moving
        /// </summary>
        /// <returns></returns>
        protected override bool IsMoving()
        {
            return movingReferencePoint != ReferencePointEnum.None || movingDataPointIndex != -1;
        }

        /// <summary>
        /// Starts a move with the reference point specified
        /// </summary>
        /// <param name="referencePoint"></param>
        protected override void StartMove(ReferencePointEnum referencePoint)
        {
            movingReferencePoint = referencePoint;
            movingPointType = PointType.ReferencePoint;
            Capture = true;
        }
        /// <summary>
        /// Starts a move with a given data point
        /// </summary>
        /// <param name="dataPointIndex"></param>
        private void StartDataPointMove(int dataPointIndex)
        {
            movingPointType = PointType.DataPoint;
            movingDataPointIndex = dataPointIndex;
            Capture = true;
        }

        /// <summary>
        /// Ends a move with a given reference point and destination point
        /// </summary>
        /// <param name="destinationPoint"></param>
        protected override void EndMove(PointF destinationPoint)
        {
            // The enum is copied before it is reset to None, so the notification below still
            // reports which reference point was moved.
            ReferencePointEnum referencePointEnum = movingReferencePoint;
            SetReferencePoint(movingReferencePoint, destinationPoint);

            movingReferencePoint = ReferencePointEnum.None;
            Capture = false;
            Invalidate();

            DoReferencePointMoved(referencePointEnum);
        }

        /// <summary>
        /// Ends a data point move by setting the data point destination
        /// </summary>
        /// <param name="destinationPoint"></param>
        private void EndDataPointMove(PointF destinationPoint)
        {
            BaseDataOffset dataPoint = DataOffsets[movingDataPointIndex];
            SetDataPoint(dataPoint, destinationPoint);

            // Clearing the index ends the move in IsMoving; events are raised only after the move
            // state is reset, so a handler sees the control as idle.
            movingDataPointIndex = -1;
            Capture = false;
            Invalidate();

            if (DataPointMoved != null)
                DataPointMoved(this, new DataPointEventArgs(dataPoint, true));
        }

        /// <summary>
        /// Loads an angle estimator template
        /// </summary>
        /// <param name="fileName"></param>
        public void LoadAETemplateXml(string fileName)
        {
            // Deserialize xml
            AngleEstimatorTemplateReference aeTemplate;
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AngleEstimatorTemplateReference));
                aeTemplate = (AngleEstimatorTemplateReference)serializer.Deserialize(stream);
            }

            SetImage(aeTemplate.ImageInfo.GetImage(), 1.0f, true);
            ReferenceDistance = aeTemplate.ReferenceDistance;
            // The existing points are replaced, not merged. The selection is cleared with them, so
            // it cannot point past the new list.
            ClearDataPoints();
            DataOffsets.AddRange(aeTemplate.AngleEstimatorDataPoints);

            // The reference points are reset after the new image is set so they fit the new image
            // size. A saved level is restored if present; otherwise the level falls back to the
            // image centre.
            ResetReferencePoints();
            if (aeTemplate.LevelOffset != null)
                LevelOffset = aeTemplate.LevelOffset;
            else
                LevelOffset = new OffsetFactor(GeneralHelpers.OriginF, new PointF(Image.Width / 2f, Image.Height / 2f), Image.Height);

            Invalidate();
        }

        /// <summary>
        /// Loads data from a standard template
        /// </summary>
        /// <param name="fileName"></param>
        public void LoadTemplateXml(string fileName)
        {
            // Deserialize xml
            TemplateReference template;
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(TemplateReference));
                template = (TemplateReference)serializer.Deserialize(stream);
            }

            // The image is set first, because the fallback level below uses Image.Width and
            // Image.Height.
            SetImage(template.ImageInfo.GetImage(), 1.0f, true);
            Hemisphere = template.TemplateInfo.Hemisphere;
            Purpose = template.TemplateInfo.Purpose;
            TemplateIdentity = template.TemplateInfo.TemplateIdentity;
            ReferenceDistance = template.ReferenceDistance;
            ClearDataPoints();
            DataOffsets.AddRange(template.DataPoints);

            ResetReferencePoints();
            if (template.LevelOffset != null)
                LevelOffset = template.LevelOffset;
            else
                LevelOffset = new OffsetFactor(GeneralHelpers.OriginF, new PointF(Image.Width / 2f, Image.Height / 2f), Image.Height);

            Invalidate();
        }

        /// <summary>
        /// Creates a standard template XML document from current data
        /// </summary>
        /// <returns></returns>
        public XmlDocument GenerateTemplateXml()
        {
            TemplateInfo templateInfo = new TemplateInfo(TemplateIdentity, Hemisphere, Purpose);
            TemplateReference templateReference = new TemplateReference(templateInfo, Image);
            // Only points of type DataOffset are saved; angle estimator points are written by
            // GenerateAETemplateXml.
            templateReference.DataPoints = GetDataOffsetArray<DataOffset>(DataOffsets);
            templateReference.LevelOffset = LevelOffset;
            templateReference.ReferenceDistance = referenceDistance;

            XmlSerializer serializer = new XmlSerializer(typeof(TemplateReference));
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.Serialize(stream, templateReference);
                XmlDocument retVal = new XmlDocument();
                // The stream is rewound so XmlDocument reads what was just serialized from the
                // start.
                stream.Position = 0;
                retVal.Load(stream);

                return retVal;
            }
        }

        /// <summary>
        /// The standard template will be generated with all the attributes for Angle Estimator as well
        /// </summary>
        /// <returns></returns>
        public XmlDocument GenerateAETemplateXml()
        {
            AngleEstimatorTemplateReference templateReference = new AngleEstimatorTemplateReference(Image);
            templateReference.ReferenceDistance = referenceDistance;
            templateReference.LevelOffset = LevelOffset;
            templateReference.AngleEstimatorDataPoints = GetDataOffsetArray<AngleEstimatorDataOffset>(DataOffsets);

            XmlSerializer serializer = new XmlSerializer(typeof(AngleEstimatorTemplateReference));
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.Serialize(stream, templateReference);
                XmlDocument retVal = new XmlDocument();
                stream.Position = 0;
                retVal.Load(stream);

                return retVal;
            }
        }

        /// <summary>
        /// The points of the list that are of type T, in list order.
        /// </summary>
        private static T[] GetDataOffsetArray<T>(List<BaseDataOffset> offsets) where T : BaseDataOffset
        {
            List<T> result = new List<T>();
            foreach (BaseDataOffset offset in offsets)
            {
                T typedOffset = offset as T;
                if (typedOffset != null)
                    result.Add(typedOffset);
            }
            return result.ToArray();
        }
    }
}
