using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using BrinoTra.Types.Resources;

namespace BrinoTra.Types.ReportWriter
{
    /// <summary>
    /// Writes the report pages as comma separated values: labeled data as label,value rows, column
    /// tables and the azimuth grid as rows of cells, page breaks as blank lines. Images are
    /// skipped. Heights are counted in rows and widths in characters.
    /// </summary>
    public class CSVReport : IGenerateReport
    {
        /// <summary>
        /// A CSV file has no pages: the height is large enough that nothing is moved to a new
        /// page, the width wide enough for one table of all columns yet a normal bitmap width for
        /// the side-by-side image pair, which is built before WriteImage skips it.
        /// </summary>
        private static readonly Size DocumentSize = new Size(1000, 1000000);
        private const int AzimuthCellsPerRow = 6;

        private readonly IReportWriter _iReportWriter;
        private StreamWriter _writer;
        private int _pageNumber;

        public CSVReport(ReportWriter reportWriter, string filePath)
        {
            _iReportWriter = reportWriter;
            _writer = new StreamWriter(filePath, false, Encoding.UTF8);
        }

        public Size UsableDocumentSize
        {
            get { return DocumentSize; }
        }

        public int PageNumber
        {
            get { return _pageNumber; }
        }

        public void Close()
        {
            if (_writer != null)
            {
                _writer.Close();
                _writer = null;
            }
        }

        public void NewPage()
        {
            _writer.WriteLine();
            ++_pageNumber;
        }

        public void SetBookmark(string label)
        {
            // CSV has no bookmarks.
        }

        public void SetSubBookmark(string label)
        {
            // CSV has no bookmarks.
        }

        public float WriteHeader(BaseReportPageInfo baseReportPageInfo)
        {
            _iReportWriter.StartNewPage(baseReportPageInfo);
            var lines = SplitLines(baseReportPageInfo.HeaderText);
            foreach (var line in lines)
            {
                WriteRow(line);
            }
            return lines.Length;
        }

        public void WriteNotes(string notes)
        {
            WriteRow(TextMessages.NotesWC, string.IsNullOrEmpty(notes) ? TextMessages.NoneWSB : notes);
        }

        public float MeasureNotesHeight(string notes)
        {
            return 1;
        }

        public float BlankLine(int lineCount = 1)
        {
            for (var i = 0; i < lineCount; i++)
            {
                _writer.WriteLine();
            }
            return Math.Max(lineCount, 0);
        }

        public float WriteLabeledData(DataTable dataTable)
        {
            foreach (DataRow dataRow in dataTable.Rows)
            {
                WriteRow(dataRow[0].ToString(), dataRow[1].ToString());
            }
            return dataTable.Rows.Count;
        }

        public SizeF MeasureString(string text, FontType fontType)
        {
            var lines = SplitLines(text);
            return new SizeF(lines.Max(line => line.Length), lines.Length);
        }

        public float WriteLine(string text, FontType fontType)
        {
            WriteRow(text);
            return 1;
        }

        public float WriteDecoratedLine(string text)
        {
            return WriteLine(text, FontType.Title);
        }

        public float MeasureAzimuthTableHeight(DataSet azimuthAltitude)
        {
            var cellRows = (azimuthAltitude.Tables[2].Rows.Count + AzimuthCellsPerRow - 1) / AzimuthCellsPerRow;
            return 2 + cellRows;
        }

        /// <summary>
        /// Title row, note row, then the grid as the other writers lay it out: six azimuth,altitude
        /// pairs per row, padding cells left empty.
        /// </summary>
        public void WriteAzimuthTable(DataSet azimuthAltitude)
        {
            WriteRow(azimuthAltitude.Tables[0].Rows[0][0].ToString());
            WriteRow(azimuthAltitude.Tables[1].Rows[0][0].ToString());

            var cells = new List<string>();
            foreach (DataRow dataRow in azimuthAltitude.Tables[2].Rows)
            {
                cells.Add(dataRow[0].ToString().Trim());
                cells.Add(dataRow[1].ToString().Trim());
                if (cells.Count == AzimuthCellsPerRow * 2)
                {
                    WriteRow(cells.ToArray());
                    cells.Clear();
                }
            }
            if (cells.Count > 0)
            {
                WriteRow(cells.ToArray());
            }
        }

        public float WriteImage(Image image, Size bounds, ImageSize imageSize)
        {
            // Images have no CSV form.
            return 0;
        }

        public float MeasureColumnTableHeight(string tableHeader, DataTable columnTable, IList<int> columnWidths)
        {
            return 1 + columnTable.Rows.Count;
        }

        /// <summary>
        /// The table header, then one row per table row (column headers, months, totals); the
        /// several lines of a header or totals cell are joined with spaces.
        /// </summary>
        public void WriteColumnTable(string tableHeader, DataTable columnTable, IList<int> columnWidths)
        {
            WriteRow(tableHeader);
            foreach (DataRow dataRow in columnTable.Rows)
            {
                WriteRow(dataRow.ItemArray.Select(item => string.Join(" ", SplitLines(item.ToString()))).ToArray());
            }
        }

        public float DrawLayoutIdentifier(int index)
        {
            WriteRow(TextMessages.LayoutPoint, index == -1 ? TextMessages.NA : (index + 1).ToString(System.Globalization.CultureInfo.CurrentCulture));
            return 1;
        }

        private static string[] SplitLines(string text)
        {
            return (text ?? string.Empty).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None)
                .Select(line => line.TrimEnd()).Where((line, i) => i == 0 || line.Length > 0).ToArray();
        }

        /// <summary>
        /// One CSV record; fields holding a comma, quote or line break are quoted (RFC 4180).
        /// </summary>
        private void WriteRow(params string[] fields)
        {
            _writer.WriteLine(string.Join(",", fields.Select(Escape)));
        }

        private static string Escape(string field)
        {
            field = field ?? string.Empty;
            if (field.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
            {
                return field;
            }
            return "\"" + field.Replace("\"", "\"\"") + "\"";
        }
    }
}
