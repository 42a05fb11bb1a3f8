using BrinoTra.Plugin.Types;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.ReportHealth
{
    /// <summary>
    /// Permits a HealthEntry to associate 1 or more data points
    /// with it since the derived Health can determine the portion
    /// of the components it considers are unhealthy.
    /// </summary>
    public abstract class LayoutDataPointHealthEntry : HealthEntry
    {
        /// <summary>
        /// Stores the referenced point together with its index in its layout's point list, so a
        /// health report can locate it.
        /// </summary>
        private readonly LayoutDataPoint dataPoint;

        private readonly int dataPointIndex;

        protected LayoutDataPointHealthEntry(MultiImageTraceReport report,
            HealthEntryType healthEntryType, string description,
            LayoutDataPoint dataPoint, int dataPointIndex)
            : base(report, healthEntryType, description)
        {
            this.dataPoint = dataPoint;
            this.dataPointIndex = dataPointIndex;
        }
        public LayoutDataPoint LayoutDataPoint
        {
            get { return dataPoint; }
        }

        public int PointIndex
        {
            get { return dataPointIndex;}
        }
    }
}
