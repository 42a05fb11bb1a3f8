using System;

namespace BrinoTra.Controls
{
    /// <summary>
    /// Statistics for sides of an image.
    /// </summary>
    public class ImageSliceStats
    {
        /// <summary>
        /// The average signed color differences of the image slice.
        /// </summary>
        public int Mean;
        /// <summary>
        /// The standard deviation of the average signed color differences of the image slice.
        /// </summary>
        public int StandardDev;
        /// <summary>
        /// The mean of the absolute values of the signed color differences of the image slice.
        /// This is used to determine how different colors are from the slice mean,
        /// without having small or large color differences from the mean cancel each other
        /// out.
        /// </summary>
        public int DeltaAbs;
        /// <summary>
        /// The left most boundary of the biggest contiguous solid color run in the slice.
        /// </summary>
        public int ColorRunLeft;
        /// <summary>
        /// The index of the first pixel of the biggest contiguous solid color run in the
        /// slice.
        /// </summary>
        public int ColorRunStartIndex;
        /// <summary>
        /// The size of the biggest contiguous solid color run in the slice.
        /// </summary>
        public int ColorRunSize;
        /// <summary>
        /// The index of the next edge after the image slice's biggest contiguous
        /// solid color run.
        /// </summary>
        public int ColorNextEdgeIndex;
        /// <summary>
        /// The index of the previous edge before the image slice's biggest contiguous
        /// solid color run.
        /// </summary>
        public int ColorPrevEdgeIndex;
        /// <summary>
        /// Boolean indicating whether the image slice is the same color throughout or not.
        /// </summary>
        public bool IsColorFullWidth;
    }
}
