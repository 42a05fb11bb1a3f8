/*
 * Orders report images by where each image's associated data point sits in its own report's system
 * picture layout; a lower index sorts first.
 */
using System.Collections.Generic;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types
{
    public class ReportImageComparer : IComparer<ReportImage>
    {
        public int Compare(ReportImage x, ReportImage y)
        {
            int xIndex = x.Report.SystemPictureLayout.GetIndexOfDataPointId(x.AssociatedLayoutDataPoint);
            int yIndex = y.Report.SystemPictureLayout.GetIndexOfDataPointId(y.AssociatedLayoutDataPoint);
            return xIndex.CompareTo(yIndex);
        }
    }
}
