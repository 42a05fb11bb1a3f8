/*
 * Writes a report into a Letter-size PDF through iTextSharp, adding content as a series of tables,
 * images, notes and bookmarks to one open document. The constructor loads fonts from the user
 * configuration, builds the company logo, creates the output file, configures the writer, metadata
 * and footer, and then opens the document. Most Write methods build a PdfPTable, add it to
 * _document and return its rendered height. Each matching Measure method builds the same table but
 * adds it to a scratch document in a temporary file, which gives the table a height without
 * changing the real output. Close shuts both documents and deletes the temporary file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using BrinoTra.Types.ReportRendering;
using BrinoTra.Types.Resources;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Drawing;
using Image = iTextSharp.text.Image;
using Rectangle = iTextSharp.text.Rectangle;
using Font = iTextSharp.text.Font;
using Color = iTextSharp.text.BaseColor;
using BrinoTra.Types.Serialization;
using BrinoTra.Types.ImageProcessing;
using TextMessages = BrinoTra.Types.Resources.TextMessages;

namespace BrinoTra.Types.ReportWriter
{
    /// <summary>
    /// Two documents share the fonts and colours: _document is the real output, and _scratchFile
    /// exists only so tables can be laid out and measured.
    /// </summary>
    public class PDFITextReport : IGenerateReport
    {
		#region --- Member Variables ---
        private const int FooterHeight = 30;
        private readonly IReportWriter _iReportWriter;
	    private Company _company;
        private Image _companyLogo;
        /// <summary>
        /// Set by InitializeComanyLogo; WriteHeader uses the width to size the logo column.
        /// </summary>
        private int _scaledCompanyLogoWidth;
        private int _scaledCompanyLogoHeight;
        private readonly PdfContentByte _pdfContentByte;
		private readonly PdfOutline _rootOutline;
		/// <summary>
		/// The last top-level bookmark; SetSubBookmark nests under it and does nothing while it is
		/// null.
		/// </summary>
		private PdfOutline _currentOutline;
        private readonly FileStream _pdfOut;
        private Document _document;
        private readonly IProvideReportData _report;
        private readonly string _genericTitle;
        /// <summary>
        /// Kept so Close can delete the temporary file that backs _scratchFile.
        /// </summary>
        private string _scratchFileName;
        private Document _scratchFile;

        private static readonly Color TableBorder = new Color(81, 125, 192);
        private static readonly Color TableBlue = new Color(235, 240, 249);
        private static readonly Color TableGray = new Color(242, 242, 242);

		#region --- Fonts ---
        private Font _reportTitleFont;
        private Font _defaultFont;
        private Font _boldFont;
		private Font _columnFont;
		private Font _columnBoldFont;

        private Font _footerFont;
        private Font _footerNumberFont;
        #endregion

		#endregion

        #region --- Constructors ---
        /// <summary>
        /// The order matters: _report must be set before InitializeComanyLogo reads its Company,
        /// fonts must exist before the footer is built, and _genericTitle must be set before
        /// AddDocumentMetaData reads it. The Company on _report must be non-null here, because its
        /// ImageInfo and Footer1 are read without a check.
        /// </summary>
        public PDFITextReport(IReportWriter reportWriter, IProvideReportData report, string filePath, string genericTitle)
        {
			_iReportWriter = reportWriter;
            _report = report;
            LoadFonts();
            InitializeComanyLogo();
            _genericTitle = genericTitle;
            _document = new Document(PageSize.Letter);
            _pdfOut = new FileStream(filePath, FileMode.Create);
            
            PdfWriter writer = PdfWriter.GetInstance(_document, _pdfOut);
            writer.SetPdfVersion(PdfWriter.PdfVersion16);
            writer.SetFullCompression();
            writer.ViewerPreferences = PdfWriter.PageModeUseOutlines;
            AddDocumentMetaData();
            InitializeFooter();

            // DirectContent and its RootOutline are read only after the document is open.
            _document.Open();
            _pdfContentByte = writer.DirectContent;
            _rootOutline = _pdfContentByte.RootOutline;
        }
        #endregion

        #region --- Properties ---
        public int PageNumber { get { return -666666; } }
        #endregion

        #region --- Public Methods ---
		/// <summary>
		/// Setting each field to null after closing means a second call to Close does nothing.
		/// </summary>
		public void Close()
		{
            if (_document != null)
            {
                if (_document.IsOpen())
                {
                    _document.Close();
                }
                _document = null;
            }
            if (_scratchFile != null)
            {
                if (_scratchFile.IsOpen())
                {
                    _scratchFile.Close();
                }
                _scratchFile = null;
            }
            if (!string.IsNullOrWhiteSpace(_scratchFileName))
            {
                if (File.Exists(_scratchFileName))
                {
                    // The temporary file is deleted only after _scratchFile is closed.
                    File.Delete(_scratchFileName);
                }
                _scratchFileName = null;
            }
		}

        public void NewPage()
        {
            _document.NewPage();
		}

		public void SetBookmark(string label)
		{
			// FITH shows the bookmarked position scrolled to the top and fitted to the page width.
			var destination = new PdfDestination(PdfDestination.FITH);
			// The outline is created open, and it is kept so later sub-bookmarks nest under it.
			_currentOutline = new PdfOutline(_rootOutline, destination, label, true);
		}

		public void SetSubBookmark(string label)
		{
			// A sub-bookmark requested before any SetBookmark call is dropped.
			if (_currentOutline != null)
			{
				var destination = new PdfDestination(PdfDestination.FITH);
				new PdfOutline(_currentOutline, destination, label);	
			}
		}

        public float WriteHeader(BaseReportPageInfo baseReportPageInfo)
        {
            // The report writer is notified before anything is added for the new page.
            _iReportWriter.StartNewPage(baseReportPageInfo);
            var margins = _document.LeftMargin + _document.RightMargin;
            var undoTheLeftOffset = _document.PageSize.Right - margins;

            var headerTable = new PdfPTable(2);
			// Worked example: iTextSharp's default margins are 36 points each, so a Letter page
			// (612 wide) leaves 540. With a 204-point logo, the columns get 214 and 326.
			float columnOneWidth = _scaledCompanyLogoWidth + 10; // +10 for a little horizontal padding
			headerTable.SetWidthPercentage(new[] {columnOneWidth, undoTheLeftOffset - columnOneWidth}, _document.PageSize);

            // This resets the table to span the full usable width. The column proportions set by
            // the previous call remain.
            headerTable.WidthPercentage = 100;

            var cell = new PdfPCell(_companyLogo);
            cell.Border = Rectangle.NO_BORDER;
            headerTable.AddCell(cell);

            cell = new PdfPCell(new Phrase(baseReportPageInfo.HeaderText, _reportTitleFont));
            cell.Border = PdfPCell.NO_BORDER;
            headerTable.AddCell(cell);

            _document.Add(headerTable);

            // The table has already been added, so it has been laid out at page width and
            // TotalHeight is its rendered height.
            return headerTable.TotalHeight;
        }

        /// <summary>
        /// Each requested line is one borderless row holding a single space. A lineCount of zero or
        /// less adds a table with no rows.
        /// </summary>
        public float BlankLine(int lineCount)
        {
            var emptyTable = new PdfPTable(1);
            emptyTable.WidthPercentage = 100;

            var cell = new PdfPCell();
            cell.Border = PdfPCell.NO_BORDER;
            cell.AddElement(new Phrase(" ", _defaultFont));
            for(int i=0; i<lineCount; i++)
            {
                emptyTable.AddCell(cell);
            }

            _document.Add(emptyTable);

            return emptyTable.TotalHeight;
        }

        /// <summary>
        /// Only the first two columns of each row are read, so the DataTable needs at least two
        /// columns. Column 0 is the bold label and column 1 is the value.
        /// </summary>
        public float WriteLabeledData(DataTable dataTable)
        {
            var insolationTable = new PdfPTable(2);
            insolationTable.SetWidths(new []{25f, 75f}); // Percentages, aggregate of 100
            insolationTable.WidthPercentage = 100;
            foreach (DataRow dataRow in dataTable.Rows)
            {
                var label = dataRow[0].ToString();
                var data = dataRow[1].ToString();

                var cell = new PdfPCell(new Phrase(label, _boldFont));
                cell.Border = Rectangle.NO_BORDER;
                insolationTable.AddCell(cell);

                cell = new PdfPCell(new Phrase(data, _defaultFont));
                cell.Border = Rectangle.NO_BORDER;
                insolationTable.AddCell(cell);
            }

            _document.Add(insolationTable);

            return insolationTable.TotalHeight;
        }

        public void WriteNotes(string notes)
        {
            var notesTable = CreateNotes(notes);
            _document.Add(notesTable);
        }

        /// <summary>
        /// The same CreateNotes call is used here and in WriteNotes, so the measured height matches
        /// what WriteNotes adds.
        /// </summary>
        public float MeasureNotesHeight(string notes)
        {
            var notesTable = CreateNotes(notes);
            return MeasureTableHeight(notesTable);
        }

        private PdfPTable CreateNotes(string notes)
        {
            // The first row holds only a space, which gives the notes a gap above them.
            var notesTable = new PdfPTable(1);
            notesTable.WidthPercentage = 100;

            var cell = new PdfPCell();
            cell.Border = PdfPCell.NO_BORDER;
            cell.AddElement(new Chunk(" ", _defaultFont));
            notesTable.AddCell(cell);

            var value = new Paragraph();
            var label = TextMessages.NotesWC + "  ";
            value.Add(new Phrase(label, _boldFont));
            // A null or empty note prints the "none" resource text after the label.
            if(string.IsNullOrEmpty(notes))
            {
                value.Add(new Phrase(TextMessages.NoneWSB, _defaultFont));
            }
            else
            {
                value.Add(new Phrase(notes, _defaultFont));
            }

            cell = new PdfPCell();
            cell.Border = Rectangle.NO_BORDER;
            cell.AddElement(value);
            notesTable.AddCell(cell);
            return notesTable;
        }

        /// <summary>
        /// Returns the page size minus the margins and a further 38 points of height, truncated to
        /// whole points. With default margins on Letter, this gives 540 wide by 682 high (792 - 72
        /// - 38).
        /// </summary>
        public Size UsableDocumentSize
        {
            get
            {
                Size size = Size.Empty;

                float margins = _document.LeftMargin + _document.RightMargin;
                float topBottomMargins = _document.TopMargin + _document.BottomMargin;
                size.Height = (int)(_document.PageSize.Height - topBottomMargins);
                size.Height -= 38;
                size.Width = (int)(_document.PageSize.Width - margins);

                return size;
            }
        }

        /// <summary>
        /// The table is laid out in the scratch document, so TotalHeight is known without touching
        /// the report.
        /// </summary>
        public float MeasureAzimuthTableHeight(DataSet azimuthAltitude)
        {
            var azimuthAltitudeTable = CreateAzimuthAltitudeTable(azimuthAltitude);
            SetTableHeightForLetterOrientation(azimuthAltitudeTable);
            return azimuthAltitudeTable.TotalHeight;
        }

        public void WriteAzimuthTable(DataSet azimuthAltitude)
        {
            PdfPTable azimuthAltitudeTable = CreateAzimuthAltitudeTable(azimuthAltitude);
            _document.Add(azimuthAltitudeTable);
        }

        /// <summary>
        /// The title goes into its own one-row table spanning every column, and it is added before
        /// the data table.
        /// </summary>
        public void WriteColumnTable(string tableHeader, DataTable columnTable, IList<int> columnWidths)
        {
            var couldBeProblemOnLongReports = new PdfPTable(columnTable.Columns.Count);
            couldBeProblemOnLongReports.WidthPercentage = 100;
            WriteTextToBorderlessCell(couldBeProblemOnLongReports, _reportTitleFont, columnTable.Columns.Count, tableHeader);
            _document.Add(couldBeProblemOnLongReports); // pull the header out into its own table (like Azimuth tables and Notes)

            var pdfPTable = CreateColumnTable(columnTable, columnWidths);
            _document.Add(pdfPTable);
        }

        public float DrawLayoutIdentifier(int pointIndex)
        {
            // Worked example: -1 shows the not-applicable text, and any other index is shown
            // 1-based, so 0 shows as 1.
            var layoutPointNumberText = pointIndex == -1 ? TextMessages.NA : (pointIndex + 1).ToString(CultureInfo.CurrentCulture);
            var text = string.Format("{0} {1}", TextMessages.LayoutPoint, layoutPointNumberText);
            return WriteLine(text, FontType.Bold);
        }

        public float WriteImage(System.Drawing.Image image, Size sizeAvailable, ImageSize imageSize)
        {
            var iTextImage = GetScaledITextImage(image, sizeAvailable, ImageFormat.Png, imageSize);
            _document.Add(iTextImage);
            // PlainHeight is the image height after scaling, in points.
            return iTextImage.PlainHeight;
        }

        /// <summary>
        /// Returns the height of the title table plus the height of the data table, each laid out
        /// in the scratch document in the same way WriteColumnTable builds them.
        /// </summary>
        public float MeasureColumnTableHeight(string tableHeader, DataTable columnTable, IList<int> columnWidths)
        {
            var couldBeProblemOnLongReports = new PdfPTable(columnTable.Columns.Count);
            couldBeProblemOnLongReports.WidthPercentage = 100;
            WriteTextToBorderlessCell(couldBeProblemOnLongReports, _reportTitleFont, columnTable.Columns.Count, tableHeader);
            SetTableHeightForLetterOrientation(couldBeProblemOnLongReports);

            var pdfPTable = CreateColumnTable(columnTable, columnWidths);
            SetTableHeightForLetterOrientation(pdfPTable);

            return couldBeProblemOnLongReports.TotalHeight + pdfPTable.TotalHeight;
        }
        #endregion

        #region --- Private Methods ---
        /// <summary>
        /// In Smaller mode, the bitmap itself is shrunk to fit the bounds, and only when it is
        /// larger, so it is never enlarged. In any other mode, the full-resolution image is
        /// embedded and only its display size is scaled to fit the bounds. Only the resized copy
        /// made here is disposed; the caller's image is left alone.
        /// </summary>
        private static Image GetScaledITextImage(System.Drawing.Image image, Size bounds, ImageFormat imageFormat, ImageSize imageSize)
	    {
            Image newImage;
            System.Drawing.Image workingImage = image;
            bool disposeWorkingImage = false;
	        if (imageSize == ImageSize.Smaller)
	        {
                var reportImageBounds = ImageHelpers.GetScaledRectangle(
                    new RectangleF(0, 0, bounds.Width, bounds.Height),
                    new RectangleF(0, 0, image.Width, image.Height));
                var rectangle = System.Drawing.Rectangle.Round(reportImageBounds);

	           if (image.Width > rectangle.Width || image.Height > rectangle.Height)
	           {
                   workingImage = ImageHelpers.ResizeImage(image, rectangle.Width, rectangle.Height);
                   disposeWorkingImage = true;
	           }
	        }
            using (var stream = new MemoryStream())
            {
                workingImage.Save(stream, imageFormat);
                // The stream is rewound so GetInstance reads the encoded image from its start.
                stream.Seek(0, SeekOrigin.Begin);
                newImage = Image.GetInstance(stream);
            }

	        if (imageSize == ImageSize.Smaller)
	        {
	            if (disposeWorkingImage)
	            {
                    workingImage.Dispose();
	            }
	        }
	        else
	        {
                newImage.ScaleToFit(bounds.Width, bounds.Height);
	        }

            return newImage;
        }

		/// <summary>
		/// The DataSet is read by position. Table 0, row 0 holds the title; table 1, row 0 holds
		/// the header text; and each row of table 2 holds degree text, azimuth text and a
		/// FontStyle. The twelve columns form six degree/azimuth pairs, so each run of six data
		/// rows fills one table row.
		/// </summary>
		private PdfPTable CreateAzimuthAltitudeTable(DataSet azimuthAltitude)
		{
			var azimuthAltitudeTable = new PdfPTable(12);
			// These are relative widths: each narrow 5 column holds a value beside its wider label
			// column.
			azimuthAltitudeTable.SetWidths(new[] { 12, 5, 12, 5, 11, 5, 12, 5, 11, 5, 12, 5 });
			azimuthAltitudeTable.WidthPercentage = 100;

            var table = azimuthAltitude.Tables[0];
            var row = table.Rows[0];
            var title = row.ItemArray[0].ToString();
            WriteTextToBorderlessCell(azimuthAltitudeTable, _reportTitleFont, 12, title);

            table = azimuthAltitude.Tables[1];
            row = table.Rows[0];
            var col1header1 = row.ItemArray[0].ToString();

            var blueCell = new PdfPCell();
            var phrase = new Phrase(col1header1, _boldFont);
            blueCell.AddElement(phrase);
            blueCell.Colspan = 12;
            blueCell.BackgroundColor = TableBlue;
            blueCell.BorderColor = TableBorder;
            azimuthAltitudeTable.AddCell(blueCell);

            var adaptedData = azimuthAltitude.Tables[2];
            foreach (DataRow dataRow in adaptedData.Rows)
            {
                // A row with a blank first column still adds two empty cells, so the following
                // pairs stay aligned in their columns.
                if (string.IsNullOrWhiteSpace(dataRow[0].ToString()))
                {
                    var cell = new PdfPCell(new Phrase(" ", _defaultFont));
                    cell.BorderColor = TableBorder;
                    azimuthAltitudeTable.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", _defaultFont));
                    cell.BorderColor = TableBorder;
                    azimuthAltitudeTable.AddCell(cell);
                    continue;
                }

                // Column 2 must hold a boxed FontStyle, or this cast throws. Bold rows use the
                // bold font for both cells.
                var fontStyle = (FontStyle)dataRow[2];
                var textDegree = dataRow[0].ToString();
                var azimuthFont = fontStyle == FontStyle.Bold ? _boldFont : _defaultFont;

                var textAzimuth = dataRow[1].ToString();

                var degreeCell = new PdfPCell(new Phrase(textDegree, azimuthFont));
                degreeCell.BorderColor = TableBorder;
                degreeCell.BackgroundColor = TableGray;
                azimuthAltitudeTable.AddCell(degreeCell);

                var azimuthCell = new PdfPCell(new Phrase(textAzimuth, azimuthFont));
                azimuthCell.BorderColor = TableBorder;
                azimuthAltitudeTable.AddCell(azimuthCell);
            }

            return azimuthAltitudeTable;
		}
        
		/// <summary>
		/// Row 0 of columnTable becomes the blue header row, so the table needs at least one row.
		/// In each later row, the first cell is gray and left-aligned and the rest are
		/// right-aligned.
		/// </summary>
		private PdfPTable CreateColumnTable(DataTable columnTable, IList<int> columnWidths)
		{
			var tableOut = new PdfPTable(columnTable.Columns.Count);
            tableOut.WidthPercentage = 100;

            var titleRow = columnTable.Rows[0];
            foreach (var item in titleRow.ItemArray)
            {
				var sItem = item.ToString();
                var cell = new PdfPCell(new Phrase(sItem, _columnBoldFont));
                cell.BorderColor = TableBorder;
                cell.BackgroundColor = TableBlue;
                tableOut.AddCell(cell);
            }

            int totalWidth = 0;
            int rowIndex = 1;

            // columnWidths is only summed into a total table width; it does not set each column's
            // width. For example, 100, 80 and 80 give a 260-point table with equal columns.
            if(columnWidths != null)
			{
				for(int i=0;i<columnWidths.Count;i++)
				{
					totalWidth += columnWidths[i];
				}
			}

            for(int i=rowIndex; i<columnTable.Rows.Count; i++)
            {
                DataRow dataRow = columnTable.Rows[rowIndex++];
                bool oddRow = true;
				foreach (var item in dataRow.ItemArray)
				{
                    var sItem = item.ToString();
                    var cell = new PdfPCell(new Phrase(sItem, _columnFont));
                    cell.BorderColor = TableBorder;
                    if (oddRow == true)
                    {
                        oddRow = false;
                        cell.BackgroundColor = TableGray;
                    }
                    else
                    {
                        cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    }
					tableOut.AddCell(cell);
				}
            }

            for(int i=rowIndex; i<columnTable.Rows.Count; i++)
            {
                DataRow dataRow = columnTable.Rows[i];
                bool oddRow = true;
				foreach (var item in dataRow.ItemArray)
				{
                    var sItem = item.ToString();
                    var cell = new PdfPCell(new Phrase(sItem, _columnBoldFont));
                    cell.BorderColor = TableBorder;
                    if (oddRow == true)
                    {
                        oddRow = false;
                        cell.BackgroundColor = TableGray;
                    }
                    else
                    {
                        cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    }
					tableOut.AddCell(cell);
				}
            }

            // Don't let PDF center the table.
			tableOut.HorizontalAlignment = Element.ALIGN_LEFT;

			// A positive total fixes the table at that width in points. Otherwise the table keeps
			// spanning 100% of the usable width.
			if(totalWidth > 0)
			{
				tableOut.TotalWidth = totalWidth;
				tableOut.LockedWidth = true;
			}

            return tableOut;
		}

        /// <summary>
        /// Used for titles: a single borderless cell spanning colSpan columns takes one whole row
        /// when colSpan equals the column count.
        /// </summary>
        private static void WriteTextToBorderlessCell(PdfPTable table, Font font, int colSpan, string text)
        {
            var chunk = new Chunk(text, font);
            var titleCell = new PdfPCell();
            titleCell.AddElement(chunk);
            titleCell.Border = PdfPCell.NO_BORDER;
            titleCell.Colspan = colSpan;
            table.AddCell(titleCell);
        }

        /// <summary>
        /// A blank spacer row comes first, then the text in the title font on a light gray,
        /// bordered row.
        /// </summary>
        public float WriteDecoratedLine(string text)
        {
            var decoratedLineTable = new PdfPTable(1);
            decoratedLineTable.WidthPercentage = 100;

		    var cell = new PdfPCell();
		    cell.AddElement(new Paragraph(" ", _defaultFont));
		    cell.Border = PdfPCell.NO_BORDER;
            decoratedLineTable.AddCell(cell);

		    var chunk = new Chunk(text, _reportTitleFont);
            cell = new PdfPCell();
            cell.AddElement(chunk);
		    cell.BackgroundColor = Color.LightGray;
            decoratedLineTable.AddCell(cell);

            _document.Add(decoratedLineTable);

            return decoratedLineTable.TotalHeight;
        }

		public float WriteLine(string text, FontType fontType)
		{
            var font = GetFont(fontType);

            var table = new PdfPTable(1);
            table.WidthPercentage = 100;

            var cell = new PdfPCell(new Phrase(text, font));
            cell.Border = PdfPCell.NO_BORDER;
            table.AddCell(cell);
            
            _document.Add(table);

            return table.TotalHeight;
        }

        /// <summary>
        /// The cell is rotated 90 degrees, so the laid-out table height equals the length of the
        /// text. That length is returned as the width, and the font size as the height. Null or
        /// empty text returns a zero size and never opens the scratch document.
        /// </summary>
        private SizeF MeasureString(string text, Font font)
        {
            SizeF size = Size.Empty;
            if(!string.IsNullOrEmpty(text))
            {
                var table = new PdfPTable(1);
                var cell = new PdfPCell(new Phrase(text, font));
                cell.Rotation = 90;
                table.AddCell(cell);

                OpenScratchFileAndSetLetterOrientation();
                _scratchFile.Add(table);
                size.Height = font.Size;
                size.Width = table.TotalHeight;
            }
            return size;
		}

        /// <summary>
        /// Adding the table to the scratch document lays it out, so TotalHeight is valid
        /// afterwards.
        /// </summary>
        private float MeasureTableHeight(PdfPTable table)
        {
            OpenScratchFileAndSetLetterOrientation();
            _scratchFile.Add(table);
            return table.TotalHeight;
        }

		public SizeF MeasureString(string text, FontType fontType)
		{
            var font = GetFont(fontType);

		    return MeasureString(text, font);
		}

		/// <summary>
		/// Any FontType not listed falls back to the default font.
		/// </summary>
		private Font GetFont(FontType fontType)
		{
		    switch (fontType)
		    {
		        case FontType.Bold:
		            return _boldFont;
		        case FontType.Title:
		            return _reportTitleFont;
		        case FontType.ColumnHeader:
		            return _columnBoldFont;
                case FontType.ColumnFont:
                    return _columnFont;
                default:
		            return _defaultFont;
		    }
        }
        #endregion

		#region --- Private Methods ---
		private void LoadFonts()
		{
            var configuration = UserConfiguration.GetSingleton();

            // The body, title and column sizes come from the user configuration, while the footer
            // fonts use fixed 6-point and 8-point sizes.
            float baseSize = configuration.PDFDefaultFontSize;
            float titleSize = configuration.PDFTitleFontSize;
            float columnFontSize = configuration.PDFColumnFontSize;

            _columnFont = FontFactory.GetFont("Helvetica", columnFontSize, Font.NORMAL, Color.Black);
            _columnBoldFont = FontFactory.GetFont("Helvetica", columnFontSize, Font.BOLD, Color.Black);

			_defaultFont = FontFactory.GetFont("Helvetica", baseSize, Font.NORMAL, Color.Black);
			_boldFont = FontFactory.GetFont("Helvetica", baseSize, Font.BOLD, Color.Black);
            _reportTitleFont = FontFactory.GetFont("Helvetica", titleSize, Font.BOLD, Color.Black);
            
            _footerFont = FontFactory.GetFont("Helvetica", 6, Font.NORMAL, Color.LightGray);
            _footerNumberFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, Color.Black);
		}

		private void AddDocumentMetaData()
		{
			// The author falls back to the product name when there is no company or its name is
			// blank.
			_document.AddAuthor((_report.Company == null || string.IsNullOrWhiteSpace(_report.Company.Name))
									? "BrinoTra PV Studio"
									: _report.Company.Name);
			_document.AddCreator("BrinoTra PV Studio");
			_document.AddKeywords("PV Studio, solar site assessment, insolation, shading analysis");
			string title = _report.Title;
			// A blank report title falls back to the generic title passed to the constructor.
			if(string.IsNullOrWhiteSpace(title))
			{
				title = _genericTitle;
			}
			_document.AddTitle(title);
			_document.AddSubject("Analyze the amount of solar insolation and PV Energy");
		}

        private void InitializeComanyLogo()
        {
            _company = _report.Company;
            System.Drawing.Image image;
            if (_company.ImageInfo != null)
            {
                image = _company.ImageInfo.GetImage();
            }
            else
            {
                // Without company image data, the built-in Sun resource is used.
                image = Properties.Resources.Sun;
            }

            float scaleHeight = image.Height / 44f;
            float scaleWidth = image.Width / 204f;

            // The larger ratio wins, so the logo fits a 204 by 44 box and keeps its aspect ratio.
            // For example, 408x44 gives ratios 1 and 2, so scale 2 gives 204x22; 102x22 gives 0.5,
            // so it is enlarged to 204x44.
            float scale = Math.Max(scaleHeight, scaleWidth);
            _scaledCompanyLogoWidth = (int)(image.Width / scale);
            _scaledCompanyLogoHeight = (int)(image.Height / scale);
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Bmp);
                stream.Seek(0, SeekOrigin.Begin);
                _companyLogo = Image.GetInstance(stream);
            }
            _companyLogo.ScaleToFit(_scaledCompanyLogoWidth, _scaledCompanyLogoHeight);
            _companyLogo.Alignment = Image.ALIGN_LEFT;
        }

        private void InitializeFooter()
		{
            string footer = null;
            if(!string.IsNullOrEmpty(_company.Footer1))
            {
                footer = _company.Footer1;
            }

            if(!string.IsNullOrEmpty(footer))
            {
                footer += " ";
            }
            // A null footer stays valid here, because C# string concatenation treats null as
            // empty. Without Footer1, the footer is just the default text and a trailing space.
            footer += Company.DefaultSPFFooter + " ";

            var after = new Phrase("  " + footer, _footerFont);
            // The two-phrase HeaderFooter constructor numbers pages, placing the page number
            // between the empty phrase and the footer text.
            _document.Footer = new HeaderFooter(new Phrase("", _footerNumberFont), after);
        }

        /// <summary>
        /// The table is added only for its layout, which fills in TotalHeight for the caller.
        /// </summary>
        private void SetTableHeightForLetterOrientation(PdfPTable table)
        {
            OpenScratchFileAndSetLetterOrientation();
            _scratchFile.Add(table);
        }

	    private void OpenScratchFileAndSetLetterOrientation()
	    {
	        if (_scratchFile == null)
	        {
	            _scratchFile = new Document(PageSize.Letter);
	            // GetTempFileName creates an empty file, which is deleted so the writer starts a
	            // new file under that name.
	            _scratchFileName = Path.GetTempFileName();
                if (File.Exists(_scratchFileName))
                {
                    File.Delete(_scratchFileName);
                }

                // The stream is not stored in a field; it is handed to the PdfWriter together with
                // the scratch document.
                FileStream fileStream = new FileStream(_scratchFileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
	            PdfWriter.GetInstance(_scratchFile, fileStream);

	            _scratchFile.Open();
	        }

            // A tolerance is used because page widths are floats. A new page is started so the
            // Letter size takes effect for the next tables laid out.
            if(Math.Abs(_scratchFile.PageSize.Width - PageSize.Letter.Width) > .001)
            {
                _scratchFile.SetPageSize(PageSize.Letter);
                _scratchFile.NewPage();
            }
	    }
        #endregion
    }
}
