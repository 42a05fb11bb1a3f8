/*
 * Immutable event data that carries one data point and whether it is selected; both values are
 * fixed in the constructor and exposed through read-only properties.
 */
using System;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Controls
{
    public class DataPointEventArgs : EventArgs
    {
        private readonly BaseDataOffset dataPoint;
        private readonly bool selected;

        public DataPointEventArgs(BaseDataOffset dataPoint, bool selected)
        {
            this.dataPoint = dataPoint;
            this.selected = selected;
        }

        public BaseDataOffset DataPoint
        {
            get { return dataPoint; }
        }

        public bool IsSelected
        {
            get { return selected; }
        }
    }
}
