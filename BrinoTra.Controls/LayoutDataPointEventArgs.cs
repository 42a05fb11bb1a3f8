using System;
using System.Drawing;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Controls
{
    /// <summary>
    /// Event data pairing a layout point with the unscaled position where the action happened; both
    /// values are fixed at construction.
    /// </summary>
    public class LayoutDataPointEventArgs : EventArgs
    {
        private readonly LayoutDataPoint point;
        private readonly PointF location;

        public LayoutDataPointEventArgs(LayoutDataPoint point, PointF location)
        {
            this.point = point;
            this.location = location;
        }

        public LayoutDataPoint Point
        {
            get { return point; }
        }

        public PointF Location
        {
            get { return location; }
        }
    }
}
