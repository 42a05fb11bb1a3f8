using System.Data;
using System.Drawing;

namespace BrinoTra.Types.ReportWriter
{
    /// <summary>
    /// Shared helpers of the classes that lay report pages out through an IGenerateReport.
    /// </summary>
    public abstract class BaseReportPage
    {
        /// <summary>
        /// A table of two string columns, label then value, as IGenerateReport.WriteLabeledData reads it.
        /// </summary>
        protected static DataTable CreateLabeledDataTable()
        {
            var dataTable = new DataTable("LabeledData");
            dataTable.Columns.Add("label", typeof(string));
            dataTable.Columns.Add("value", typeof(string));
            return dataTable;
        }

        /// <summary>
        /// Writes the image within the usable page width and the given vertical space; returns the
        /// height the writer used.
        /// </summary>
        protected static float WriteImage(IGenerateReport generateReport, Image image, float verticalSpace, ImageSize size)
        {
            var bounds = new Size(generateReport.UsableDocumentSize.Width, (int)verticalSpace);
            return generateReport.WriteImage(image, bounds, size);
        }
    }
}
