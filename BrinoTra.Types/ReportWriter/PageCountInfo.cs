namespace BrinoTra.Types.ReportWriter
{
    /// <summary>
    /// Simple encapsulation of number of pages used to write the data
    /// </summary>
    public class PageCountInfo
    {
        /// <summary>
        /// Total pages written for the whole report.
        /// </summary>
        public int TotalPages { get; set; }
        public int SummaryPages { get; set; }
        /// <summary>
        /// Pages used by each image section.
        /// </summary>
        public int PagesPerImage { get; set; }
    }
}
