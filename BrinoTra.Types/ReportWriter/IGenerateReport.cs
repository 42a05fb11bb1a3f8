using System.Data;
using System.Drawing;

namespace BrinoTra.Types.ReportWriter
{
	/// <summary>
	/// Determines the type of report to generate.
	/// </summary>
	public enum GenerateReportType
	{
		/// <summary>
		/// One output format per value; Graphics is neither PDF nor CSV.
		/// </summary>
		PDF,
		CSV,
		Graphics
	}

	/// <summary>
	/// Determines which font type to use.
	/// </summary>
	public enum FontType
	{
		/// <summary>
		/// Logical font roles that each writer maps to its own fonts.
		/// </summary>
		Default,
		Bold,
		Title,
		ColumnHeader,
		ColumnFont
	}
    
    /// <summary>
    /// Determines whether the image is to be small or regular.
    /// </summary>
    public enum ImageSize
    {
        /// <summary>
        /// Smaller asks the writer for a reduced rendering.
        /// </summary>
        Normal,
        Smaller
    }

    /// <summary>
    /// Default keeps the writer's normal placement.
    /// </summary>
    public enum ImageAlignment
	{
		Default,
		Center
	}
	
	/// <summary>
	/// Interface used for writing a report header, table data, and 
	/// azimuth data to a report generation file.
	/// </summary>
	public interface IGenerateReport
    {
        #region Dimensional properties
        /// <summary>
        /// Gets the usable area of the document to be written based on all margins.
        /// </summary>
        Size UsableDocumentSize
        {
            // Measure methods return heights in the same units, so callers check them against this
            // size before writing.
            get;
        }

        /// <summary>
        /// Gets the zero biased index of the current page.
        /// </summary>
        int PageNumber
        {
            // Zero-based, so the first page is 0.
            get;
        }
        #endregion

        #region Document handling
        /// <summary>
		/// Closes the report.
		/// </summary>
		void Close();

		/// <summary>
		/// Terminates the current page and starts a new page.
		/// </summary>
		void NewPage();

		/// <summary>
		/// Sets a bookmark for file formats that support bookmarking.
		/// </summary>
		/// <param name="label">Text displayed to the user.</param>
		void SetBookmark(string label);

		/// <summary>
		///	Sets a bookmark that is a child of the last devel 0 bookmark
		/// for file-formats that cupport bookmarking.
		/// </summary>
		/// <param name="label">Text displayed to the user.</param>
		void SetSubBookmark(string label);
		#endregion

		#region Content writing methods
		/// <summary>
		/// Writes a header to the next line of the report.
		/// </summary>
		/// <param name="baseReportPageInfo"></param>
		/// <returns>The number of units of height the function consumed.</returns>
		float WriteHeader(BaseReportPageInfo baseReportPageInfo);

		/// <summary>
		/// Writes the text in the notes subsection of the report file.
		/// </summary>
		/// <param name="notes"></param>
		void WriteNotes(string notes);

        /// <summary>
        /// Determines the expected height of the notes at the current
        /// configured settings for the report writer.
        /// </summary>
        /// <param name="notes"></param>
        float MeasureNotesHeight(string notes);

        /// <summary>
		/// Writes a blank line to the report file.
		/// </summary>
		/// <param name="lineCount">The number of lines to skip.</param>
		/// <returns>The number of units of height the function consumed.</returns>
		float BlankLine(int lineCount = 1);

		/// <summary>
		/// Writes a table of label:data pairs to the report file.
		/// </summary>
		/// <returns>The number of units of height the function consumed.</returns>
		float WriteLabeledData(DataTable dataTable);

        /// <summary>
        /// Measures the width and proposed height of a string prior to writing it.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="fontType"></param>
        /// <returns></returns>
        SizeF MeasureString(string text, FontType fontType);

		/// <summary>
		/// Writes a single line of text to the file.
		/// </summary>
		/// <returns>The number of units of height the function consumed.</returns>
		float WriteLine(string text, FontType fontType);

		/// <summary>
		/// Writes a decorated line of text to the file (highlighted)
		/// </summary>
		float WriteDecoratedLine(string text);

		/// <summary>
		/// Measures the height of the table we want to write without actually writing it.
		/// </summary>
		float MeasureAzimuthTableHeight(DataSet azimuthAltitude);

		/// <summary>
		/// Writes the azimuth data in a table format.
		/// </summary>
		/// <param name="azimuthAltitude"></param>
		void WriteAzimuthTable(DataSet azimuthAltitude);

		/// <summary>
		/// Gets the height of an image for use when the user wants to write it.
		/// </summary>
		float WriteImage(Image image, Size bounds, ImageSize imageSize);
		
		/// <summary>
		/// Measures the height of a table we want to write without actually writing it.
		/// </summary>
		/// <param name="tableHeader"></param>
		/// <param name="columnTable"></param>
		/// <param name="columnWidths"></param>
		/// <returns>Height consumed, in page units.</returns>
		float MeasureColumnTableHeight(string tableHeader, DataTable columnTable, System.Collections.Generic.IList<int> columnWidths);

		/// <summary>
		/// Writes the column data in a formatted table.
		/// </summary>
		/// <param name="tableHeader"></param>
		/// <param name="columnTable"></param>
		void WriteColumnTable(string tableHeader, DataTable columnTable, System.Collections.Generic.IList<int> columnWidths);
		#endregion

        #region Graphics
        /// <summary>
        /// Draws the layout marker for the given index and returns the height used.
        /// </summary>
        float DrawLayoutIdentifier(int index);
        #endregion
    }

    /// <summary>
    /// Represents an interface for an object that can write the report using the IGenerateReport's
    /// abstract methods.
    /// </summary>
    public interface IReportWriter
    {
		/// <summary>
		/// Starts a page and writes its header from the page info.
		/// </summary>
		void StartNewPage(BaseReportPageInfo baseReportPageInfo);
    }
}
