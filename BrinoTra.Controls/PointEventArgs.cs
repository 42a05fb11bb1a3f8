/*
 * Event data carrying one floating-point location, set once in the constructor and read through
 * Point.
 */
using System;
using System.Drawing;

namespace BrinoTra.Controls
{
    public class PointEventArgs : EventArgs
    {
        private readonly PointF point;

        public PointEventArgs(PointF point)
        {
            this.point = point;
        }

        public PointF Point
        {
            get { return point; }
        }
    }
}
