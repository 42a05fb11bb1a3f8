/*
 * Holds the per-report CSI state: the four user selections, the numeric results copied from the
 * web page, and a WebStatus flag. XmlSerializer writes and reads it in the report file. That
 * relies on the public parameterless constructor and the public read-write properties.
 */
namespace CSITool
{
    public class CSIToolData
    {
        public CSIUtilityType UtilityType { get; set; }
        public CSICustomerType CustomerType { get; set; }
        public CSIIncentiveType IncentiveType { get; set; }
        public CSIMountingMethod MountingMethod { get; set; }
        public double CECRating { get; set; }
        public double CSIRating { get; set; }
        public double DesignFactor { get; set; }
        public double IncentiveRate { get; set; }
        public double Incentive { get; set; }
        public double OptimalTilt { get; set; }
        public double OptimalAzimuth { get; set; }
        public WebStatus WebStatus { get; set; }

        /// <summary>
        /// New instances start as Stale, so results only count as current once an upload or a load
        /// sets Current.
        /// </summary>
        public CSIToolData()
        {
            WebStatus = WebStatus.Stale;
        }
    }
}
