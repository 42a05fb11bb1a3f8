/*
 * Renders a report into in-memory 24-bit page bitmaps, using a vertical cursor (_yLocation) that
 * each Write method draws at and then moves down. The constructor loads fonts and the logo, sets
 * the page geometry from the shared configuration, opens page one and measures the footer without
 * drawing it. Callers then write a header, data, notes, tables or images, and call NewPage or
 * Close to finish a page with its footer and, when the install check fails, a watermark. Named
 * ReportSection bounds carry sizes from earlier steps into later layout. Page size and font scale
 * are static and follow the configured export resolution.
 */
namespace BrinoTra.Types.ReportWriter
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.Linq;
    using Properties;
    using ReportRendering;
    using Serialization;
    using Resources;
    using System.Drawing.Text;

    /// <summary>
    /// Draws report pages as one 24-bit RGB bitmap per page. It tracks a running Y position and named
    /// sections whose bounds drive later layout.
    /// </summary>
    public class GraphicsReport : IGenerateReport, IDisposable
    {
        /// <summary>
        /// Set once by Dispose, so a second call, or the finalizer after an explicit Dispose, does
        /// nothing.
        /// </summary>
        bool _alreadyDisposed;

        /// <summary>
        /// Pixel gap used as the left margin of tables and between the logo and the title; half of
        /// it (5 px) offsets the logo from the page corner.
        /// </summary>
        protected const int ColumnPadding = 10;
        /// <summary>
        /// Source of the Company whose footer lines and logo are drawn; it is read only in the
        /// constructor.
        /// </summary>
        private readonly IProvideReportData report;
        private const float PageAspectRatio = 1.2941f; // 11 inches by 8.5 inches.

        /// <summary>
        /// GetSection looks these names up case-insensitively, so each name maps to one
        /// ReportSection shared by all pages of this instance.
        /// </summary>
        private const string TitleAndLogoSection = "TitleAndLogo";
        private const string EntireReportSection = "EntireReport"; // Returns bounds of whole report, not just within a page.
        protected const string FooterSection = "Footer";
        protected const string NotesSection = "Notes";
        protected const string DataSection = "Data";
        protected const string ImageSection = "Image";
        private const string GeneralSection = "GeneralSection";
        /// <summary>
        /// Watermark text is black at alpha 100 over a white box at alpha 120; pages have no alpha
        /// channel, so both blend straight into the page pixels.
        /// </summary>
        private readonly Color WatermarkColor = Color.FromArgb(100, 0, 0, 0);
        private readonly Color WatermarkBackColor = Color.FromArgb(120, 255, 255, 255);
        /// <summary>
        /// Tolerance for comparing the stored report height, a floating value, with the integer
        /// MaxReportHeight.
        /// </summary>
        private const double EPSILON = 0.00001;

        /// <summary>
        /// Holds every section created through GetSection; entries are never removed, so bounds
        /// carry over from one page to the next.
        /// </summary>
        private readonly List<ReportSection> _sections = new List<ReportSection>();
        /// <summary>
        /// Top-left point from which the footer, the notes and the cursor reset are measured;
        /// InitializeReportSection sets it to (0,0) and nothing here changes it afterwards.
        /// </summary>
        private Point _origin;
        private readonly Company _company;
        /// <summary>
        /// Section whose width sets the wrap width of notes; WriteHeader and WriteLabeledData set
        /// it, so WriteNotes and MeasureNotesHeight need one of them to run first.
        /// </summary>
        private ReportSection _lastSection;
        
        /// <summary>
        /// NaN until first use, which makes SetImageScaleIfNecessary compute the scale; it is
        /// static, so every instance shares it, along with the page size fields.
        /// </summary>
        private static float _fontScale = float.NaN;

        // graphics objects:
        private Image _companyLogo;
        /// <summary>
        /// Drawing surface of the current (last) page bitmap; NewGraphicsPage replaces it and
        /// disposes the previous one.
        /// </summary>
        private Graphics _graphics;
        private Font _reportTitleFont;
        private Font _defaultFont;
        private Font _boldFont;
        private Font _columnFont;
        private Font _columnBoldFont;
        private Font _watermarkFont;
        private Brush _watermarkBrush;
        private Brush _watermarkBackBrush;

        // Height of drawing in pixels:
        private int _yLocation;
        /// <summary>
        /// Height in pixels of "M" in the default font, used as the standard line step; it is
        /// re-measured for each new page and changed temporarily by WriteLabeledData.
        /// </summary>
        private int _defaultLineInc;
        /// <summary>
        /// Stripe colors for table cells. Dark gray at alpha 25 and alpha 5 drawn over white gives
        /// roughly 235 and 251 per channel; for example 255 + (55 − 255) × 25 / 255 ≈ 235.
        /// </summary>
        private readonly Color tableBackgroundColor = Color.FromArgb(25, 55, 55, 55);
        private readonly Color tableBackgroundColorAlternate = Color.FromArgb(5, 55, 55, 55);
        /// <summary>
        /// Header fill at alpha 50, about 216 per channel over white; used for the identifier
        /// circle.
        /// </summary>
        private readonly Color reportHeaderBackgroundColor = Color.FromArgb(50, 55, 55, 55);
        private Brush _tableBackgroundBrush;
        private Brush _tableBackgroundBrushAlternate;
        private Brush _reportHeaderBackgroundBrush;
        /// <summary>
        /// Resolution the static scale was last computed for; it is compared with the configured
        /// value to detect a change.
        /// </summary>
        private static JpegExportResolutions _lastResolution = JpegExportResolutions.Screen;
        private readonly IReportWriter _iReportWriter;
        /// <summary>
        /// Page bitmap size in pixels, derived in SetImageScale; a value of zero also triggers the
        /// computation.
        /// </summary>
        private static int _maxReportWidth;
        private static int _maxReportHeight;
        /// <summary>
        /// Rectangle of the full page at (0,0), MaxReportWidth by MaxReportHeight; it is filled
        /// white on every new page and serves as the watermark wrap width and the base for logo
        /// scaling.
        /// </summary>
        private Rectangle _reportBounds;
        /// <summary>
        /// One-based number of the current page, shown in the footer; it is 1 for the first page
        /// and grows by one on each later page.
        /// </summary>
        private int _thisPage;
        /// <summary>
        /// Configured column font size in points, before scaling.
        /// </summary>
        private float _columnFontSize;
        /// <summary>
        /// One flag per page, parallel to _pages; a page's flag becomes true when WriteHeader
        /// receives a SummaryPageInfo or an ImagePageInfo on it.
        /// </summary>
        private readonly List<bool> _columnPages = new List<bool>();
        /// <summary>
        /// Page bitmaps in order, the current one last; this instance owns them and disposes them.
        /// </summary>
        private List<Image> _pages = new List<Image>();

        /// <summary>
        /// The order of these calls matters. LoadFonts reads FontScale, which fixes the static page
        /// size before InitializeReportSection uses it. NewGraphicsPage needs the default font to
        /// measure the line step. The final non-drawing WriteFooter creates the Footer section with
        /// its height, so EndGraphicsPage, WriteImage and UsableDocumentSize can find it. A null
        /// Company from the data provider is replaced by a new empty one.
        /// </summary>
        public GraphicsReport(IReportWriter reportWriter, IProvideReportData report, PageCountInfo pageCountInfo)
        {
            this.PageCountInfo = pageCountInfo;
            _iReportWriter = reportWriter;
            this.report = report;
            this.IsValidInstall = ValidInstall.IsValidInstall();
            this._company = this.report.Company ?? new Company();
            LoadFonts();
            this.InitializeComanyLogo();
            this.InitializeReportSection();
            this.NewGraphicsPage();
            this.WriteFooter(this._graphics, false, false);
        }

        /// <summary>
        /// Creates the EntireReport section at (0,0) and gives it the full page size when its
        /// height differs from MaxReportHeight; _reportBounds gets the same page rectangle.
        /// </summary>
        private void InitializeReportSection()
        {
            this._origin = Point.Empty;
            var offset = Point.Empty;

            var entireReportSection = this.GetSection(GraphicsReport.EntireReportSection, true);
            entireReportSection.Bounds.X = offset.X;
            entireReportSection.Bounds.Y = offset.Y;

            // The tolerance avoids resetting the size when the stored floating height already
            // equals the integer maximum.
            if (Math.Abs(entireReportSection.Bounds.Height - GraphicsReport.MaxReportHeight) > EPSILON)
            {
                entireReportSection.Bounds.Height = GraphicsReport.MaxReportHeight;
                entireReportSection.Bounds.Width = GraphicsReport.MaxReportWidth;
            }

            this._reportBounds = new Rectangle(offset, new Size(GraphicsReport.MaxReportWidth, GraphicsReport.MaxReportHeight));
        }

        /// <summary>
        /// Finishes the previous page, if there is one, before starting a new one. EndGraphicsPage
        /// draws that page's footer and watermark while its Graphics is still alive; then the
        /// Graphics is disposed, but its bitmap stays in _pages. The first call, from the
        /// constructor, only sets the page number to 1.
        /// </summary>
        private void NewGraphicsPage()
        {
            if (_graphics != null)
            {
                EndGraphicsPage();
                this._graphics.Dispose();

                this._thisPage++;
            }
            else
            {
                this._thisPage = 1;
            }

            // Each page bitmap takes its size from the static maximums at the moment it is
            // created.
            var image = NewPageImage();

            _graphics = Graphics.FromImage(image);
            // Antialiased text with zero contrast and high-quality compositing for the translucent
            // fills; the other modes stay at their defaults.
            _graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
            _graphics.SmoothingMode = SmoothingMode.Default;
            _graphics.TextContrast = 0;
            _graphics.PixelOffsetMode = PixelOffsetMode.Default;
            _graphics.CompositingQuality = CompositingQuality.HighQuality;
            _graphics.InterpolationMode = InterpolationMode.Default;

            // Paints the whole page white, the background that every later translucent fill blends
            // with.
            this._graphics.FillRectangle(Brushes.White, this._reportBounds);
            _graphics.DrawRectangle(Pens.White, this._reportBounds);

            // Measured only after the Graphics exists, because the pixel height of an inch-based
            // font depends on the Graphics resolution.
            this._defaultLineInc = _graphics.MeasureString("M", _defaultFont).ToSize().Height;

            // The cursor restarts at the page top, where WriteHeader then draws.
            this._yLocation = this._origin.Y;
            // _pages and _columnPages grow together, so each page has the same index in both, its
            // page number minus one.
            _pages.Add(image);
            _columnPages.Add(false);
        }

        /// <summary>
        /// Used for real pages and for the throwaway surfaces of the Measure methods, so measured
        /// sizes match drawn sizes.
        /// </summary>
        private static Bitmap NewPageImage()
        {
            // A page takes width x height x 3 bytes in 24-bit RGB (libgdiplus cannot draw on RGB565),
            // so a Print page is about 74 MB, and every page stays in memory until Dispose. No alpha
            // channel, so translucent brushes blend into whatever is already drawn underneath.
            var image = new Bitmap(GraphicsReport._maxReportWidth, GraphicsReport._maxReportHeight, PixelFormat.Format24bppRgb);
            // Fixing 96 DPI makes the inch-based fonts map to fixed pixel sizes, whatever the
            // machine's display settings are.
            image.SetResolution(96, 96);
            return image;
        }

        /// <summary>
        /// Called when a page is finished, from NewGraphicsPage and from Close; it returns at once
        /// if no page has been opened.
        /// </summary>
        private void EndGraphicsPage()
        {
            if (this._graphics == null)
            {
                return;
            }

            var entireReport = this.GetSection(GraphicsReport.EntireReportSection, true);
            var footerSection = this.GetSection(GraphicsReport.FooterSection);

            // Moves the cursor to the footer's top. WriteFooter with useYLocationAsTop then starts
            // from _yLocation + footer height, which is the EntireReport height, so the footer
            // ends at the report bottom.
            this._yLocation = (int) (entireReport.Bounds.Height - footerSection.Bounds.Height);

            this.WriteFooter(this._graphics, true, true);

            if (!IsValidInstall) // we do not have a valid license, add watermark
            {
                // The 30-degree rotation turns about the page origin, so the box placed one sixth
                // of the report width along the rotated X axis runs down and to the right across
                // the page.
                _graphics.RotateTransform(30);

                try
                {
                    var message = TextMessages.EvaluationVersionContac;
                    // Measuring with the page width as the limit wraps a long message onto several
                    // lines; the white box is filled first so the text stays readable over page
                    // content.
                    var watermarkSize = _graphics.MeasureString(message, this._watermarkFont, this._reportBounds.Width).ToSize();
                    Point watermarkTopLeft = new Point((int)(entireReport.Bounds.X + (entireReport.Bounds.Width / 6d)), 0);
                    _graphics.FillRectangle(_watermarkBackBrush, new Rectangle(watermarkTopLeft, watermarkSize));
                    _graphics.DrawString(message, this._watermarkFont, this._watermarkBrush, new RectangleF(watermarkTopLeft, watermarkSize));
                }
                finally
                {
                    // Removes the rotation even if drawing throws, so the transform does not carry
                    // over into later use of this Graphics.
                    _graphics.ResetTransform();
                }
            }
        }

        private void WriteFooter(Graphics g, bool performDraw, bool useYLocationAsTop)
        {
            var footerSection = this.GetSection(GraphicsReport.FooterSection, true);
            int totalFooterHeight = 0;

            var footer = useYLocationAsTop ? new PointF(this._origin.X, this._yLocation + (float)footerSection.Bounds.Height) : new PointF(this._origin.X, this._reportBounds.Bottom);

            string pageNumText;

            // With a positive total, the page label is followed by text such as "3/7"; with
            // TotalPages zero or less, only the current number follows.
            if (this.PageCountInfo.TotalPages > 0)
            {
                pageNumText = string.Format(CultureInfo.CurrentCulture, TextMessages.PageWC + " {0}/{1}", this._thisPage, this.PageCountInfo.TotalPages);
            }
            else
            {
                pageNumText = string.Format(CultureInfo.CurrentCulture, TextMessages.PageWC + " {0}", this._thisPage);
            }

            var pageNumSize = g.MeasureString(pageNumText, this._defaultFont).ToSize();
            // Reserves three page-number line heights; the number sits at the top of this band,
            // leaving two blank lines beneath it.
            totalFooterHeight += pageNumSize.Height * 3;
            footer.Y -= pageNumSize.Height*3;

            if (performDraw)
            {
                g.DrawString(pageNumText, this._defaultFont, Brushes.Black, footer);
            }

            var footerSize2 = Size.Empty;
            // A null or empty company line takes no space and keeps its size at zero, so it does
            // not affect the footer width.
            if (!string.IsNullOrEmpty(this._company.Footer2))
            {
                var footerSize2F = g.MeasureString(this._company.Footer2, this._defaultFont);
                footerSize2 = footerSize2F.ToSize();
                totalFooterHeight += footerSize2.Height;
                footer.Y -= footerSize2.Height;

                if (performDraw)
                {
                    g.DrawString(this._company.Footer2, this._defaultFont, Brushes.Black, footer);
                }
            }

            var footerSize1 = Size.Empty;
            if (!string.IsNullOrEmpty(this._company.Footer1))
            {
                footerSize1 = g.MeasureString(this._company.Footer1, this._defaultFont).ToSize();
                totalFooterHeight += footerSize1.Height;
                footer.Y -= footerSize1.Height;

                if (performDraw)
                {
                    g.DrawString(this._company.Footer1, this._defaultFont, Brushes.Black, footer);
                }
            }

            // One more line height of space above the first footer line completes the total height
            // stored on the section.
            totalFooterHeight += pageNumSize.Height;
            footer.Y -= pageNumSize.Height;

            footerSection.Bounds.X = this._origin.X;
            footerSection.Bounds.Y = footer.Y;
            // The section is as wide as the widest of the three footer lines.
            footerSection.Bounds.Width = Math.Max(footerSize1.Width, footerSize2.Width);
            footerSection.Bounds.Width = Math.Max(footerSection.Bounds.Width, pageNumSize.Width);
            footerSection.Bounds.Height = totalFooterHeight;

            // When drawing at page end, the section's top is recorded at the cursor position
            // EndGraphicsPage set, instead of at the computed point.
            if (useYLocationAsTop)
            {
                footerSection.Bounds.Y = this._yLocation;
            }

            // Every footer layout also grows EntireReport to include the footer.
            this.UpdateReportBounds(footerSection);
        }

        /// <summary>
        /// Grows EntireReport to cover the given section on its top, bottom and right, then clamps
        /// its size: the height stays between 850 and MaxReportHeight, and the width is set to
        /// MaxReportWidth every time. For example, at screen scale a section reaching 1400 px
        /// pushes the bottom down, and the height is then cut back to 1356.
        /// </summary>
        private void UpdateReportBounds(ReportSection section)
        {
            var reportSection = this.GetSection(GraphicsReport.EntireReportSection, true);
            if (reportSection.Bounds.X < section.Bounds.X)
            {
                reportSection.Bounds.X = section.Bounds.X;
            }
            if (reportSection.Bounds.Y > section.Bounds.Y)
            {
                reportSection.Bounds.Y = section.Bounds.Y;
            }
            if (reportSection.Bounds.Bottom < section.Bounds.Bottom)
            {
                reportSection.Bounds.Bottom = section.Bounds.Bottom;
            }
            if (reportSection.Bounds.Right < section.Bounds.Right)
            {
                reportSection.Bounds.Right = section.Bounds.Right;
            }

            // Limit sizes to minimum page size:
            if (reportSection.Bounds.Width < 650)
            {
                reportSection.Bounds.Width = 650;
            }
            if (reportSection.Bounds.Height < 850)
            {
                reportSection.Bounds.Height = 850;
            }

            // Limit maximums to the printable area:
            reportSection.Bounds.Width = MaxReportWidth;
            if (reportSection.Bounds.Height > MaxReportHeight)
            {
                reportSection.Bounds.Height = MaxReportHeight;
            }
        }

        /// <summary>
        /// Uses the company's image when it has one, otherwise the built-in resource image; the
        /// chosen image is reused by every WriteHeader call.
        /// </summary>
        private void InitializeComanyLogo()
        {
            if (this._company.ImageInfo != null)
            {
                this._companyLogo = this._company.ImageInfo.GetImage();
            }
            else
            {
                this._companyLogo = Resources.Sun;
            }
        }

        /// <summary>
        /// Fonts are sized in inches as points / (72 / FontScale), so they grow with the export
        /// resolution. A 12-point font is 12/72 ≈ 0.167 in, or 16 px at 96 DPI on a screen page. At
        /// Print scale (≈ 4.167) it is 12/17.28 ≈ 0.694 in, about 67 px, keeping the same share of
        /// a 4366 px wide page.
        /// </summary>
        private void LoadFonts()
        {
            var configuration = UserConfiguration.GetSingleton();

            this.InitializeColumnFontSize();

            this._defaultFont = new Font(
                configuration.ReportFontName, configuration.ReportFontSize/(72.0f/GraphicsReport.FontScale),
                                        FontStyle.Regular, GraphicsUnit.Inch);
            this._boldFont = new Font(
                configuration.ReportFontName, configuration.ReportFontSize/(72.0f/GraphicsReport.FontScale), FontStyle.Bold,
                GraphicsUnit.Inch);
            this._reportTitleFont = new Font(
                configuration.ReportTitleFontName, configuration.ReportTitleFontSize/(72.0f/GraphicsReport.FontScale),
                FontStyle.Bold, GraphicsUnit.Inch);

            // The watermark font is FontScale inches tall: one inch, or 96 px, at screen scale.
            this._watermarkFont = new Font(configuration.ReportFontName, GraphicsReport.FontScale, FontStyle.Bold, GraphicsUnit.Inch);
            this._watermarkBrush = new SolidBrush(this.WatermarkColor);
            this._watermarkBackBrush = new SolidBrush(this.WatermarkBackColor);

            // The brushes are built once from the color fields and reused on every page.
            this._tableBackgroundBrush = new SolidBrush(this.tableBackgroundColor);
            this._tableBackgroundBrushAlternate = new SolidBrush(this.tableBackgroundColorAlternate);
            this._reportHeaderBackgroundBrush = new SolidBrush(this.reportHeaderBackgroundColor);
        }

        /// <summary>
        /// Reads the column font size from configuration again and rebuilds both column fonts,
        /// disposing the previous ones first, so it can be called again after the setting changes.
        /// It uses the same inch scaling as LoadFonts.
        /// </summary>
        protected void InitializeColumnFontSize()
        {
            var configuration = UserConfiguration.GetSingleton();

            this._columnFontSize = configuration.ColumnFontSize;

            if (null != this._columnFont)
            {
                this._columnFont.Dispose();
            }

            if (null != this._columnBoldFont)
            {
                this._columnBoldFont.Dispose();
            }

            this._columnFont = new Font(
                configuration.ReportFontName, this._columnFontSize/(72.0f/GraphicsReport.FontScale),
                                        FontStyle.Regular, GraphicsUnit.Inch);

            this._columnBoldFont = new Font(
                configuration.ReportFontName, this._columnFontSize/(72.0f/GraphicsReport.FontScale), FontStyle.Bold,
                GraphicsUnit.Inch);

        }

        /// <summary>
        /// Maps the resolution to a font scale and derives the page size: width = (int)(1048 ×
        /// scale) and height = (int)(width × PageAspectRatio). Screen gives 1048 × 1356 pixels,
        /// Better 2183 × 2825, and Print 4366 × 5650. Any other value falls back to Screen.
        /// </summary>
        private static void SetImageScale(JpegExportResolutions resolutions)
        {
            switch (resolutions)
            {
                case JpegExportResolutions.Better:
                    _fontScale = 25.0f/12; // Approx 2.083333
                    _lastResolution = JpegExportResolutions.Better;
                    break;
                case JpegExportResolutions.Print:
                    _fontScale = 50.0f / 12; // Approx 4.16666
                    _lastResolution = JpegExportResolutions.Print;
                    break;
                default:
                    _fontScale = 1;
                    _lastResolution = JpegExportResolutions.Screen;
                    break;
            }
            _maxReportWidth = (int) (1048*_fontScale);
            _maxReportHeight = (int) (_maxReportWidth*(PageAspectRatio));
        }

        /// <summary>
        /// Each static getter first rechecks the configured resolution, so reading any of them can
        /// change the page size shared by all instances; bitmaps created earlier keep their old
        /// size.
        /// </summary>
        public static int MaxReportWidth
        {
            get { SetImageScaleIfNecessary(); return _maxReportWidth; }
        }

        public static int MaxReportHeight
        {
            get { SetImageScaleIfNecessary(); return _maxReportHeight; }
        }

        protected static float FontScale
        {
            get { SetImageScaleIfNecessary(); return _fontScale; }
        }

        /// <summary>
        /// Recomputes the scale when the configured resolution differs from the last one, or when
        /// the scale or size has not been computed yet (NaN or zero).
        /// </summary>
        private static void SetImageScaleIfNecessary()
        {
            var configuration = UserConfiguration.GetSingleton();
            var resolution = configuration.JpegExportResolution;
            if ((resolution != _lastResolution) || float.IsNaN(_fontScale) || (_maxReportHeight == 0) || (_maxReportWidth == 0))
            {
                SetImageScale(resolution);
            }
        }

        /// <summary>
        /// Draws the label in bold at the header X and the value in the default font at the data X,
        /// both on the current line, then moves down one line step. Returns the right edge of the
        /// value; for example, a 200 px value at X 150 returns 350.
        /// </summary>
        private int WriteDataLine(Graphics graphics, string labelCaption, string dataValue, int xLocationHeader, int xLocationData)
        {
            var dataSize = graphics.MeasureString(dataValue, this._defaultFont).ToSize();
            graphics.DrawString(labelCaption, this._boldFont, Brushes.Black, new Point(xLocationHeader, this._yLocation));
            var dataLocation = new Point(xLocationData, this._yLocation);
            graphics.DrawString(dataValue, this._defaultFont, Brushes.Black, dataLocation);
            this._yLocation += this._defaultLineInc;

            return dataLocation.X + dataSize.Width;
        }

        /// <summary>
        /// Widens the section to the value's right edge, so its bounds cover the longest line.
        /// </summary>
        private void WriteDataLine(Graphics g, ReportSection section, string labelCaption, string dataValue, int xLocationHeader, int xLocationData)
        {
            var maxWidth = WriteDataLine(g, labelCaption, dataValue, xLocationHeader, xLocationData);
            section.Bounds.Width = Math.Max(section.Bounds.Width, maxWidth);
        }

        /// <summary>
        /// Searches the section list in order, ignoring case. When nothing matches, it returns
        /// null, unless createIfMissing is set; then it adds and returns a new section with that
        /// name. Callers that pass false rely on an earlier call having created the section: the
        /// constructor for Footer and EntireReport, and WriteHeader for TitleAndLogo.
        /// </summary>
        protected ReportSection GetSection(string sectionName, bool createIfMissing = false)
        {
            foreach (var reportSection in this._sections)
            {
                if (string.Compare(sectionName, reportSection.Name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return reportSection;
                }
            }

            var section = createIfMissing ? new ReportSection(sectionName) : null;

            if (section != null)
            {
                this._sections.Add(section);
            }
            return section;
        }

        #region IGenerateReport Members

        /// <summary>
        /// Set from ValidInstall in the constructor; while it is false, each page gets the
        /// watermark when it is finished.
        /// </summary>
        public bool IsValidInstall { get; set; }

        /// <summary>
        /// The finalizer path does not touch managed objects; it only marks the instance as
        /// disposed.
        /// </summary>
        ~GraphicsReport()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes every page bitmap and the current Graphics. ImageList hands out this same list
        /// and its images, so callers must finish with or copy the pages before disposing;
        /// afterwards ImageList returns null.
        /// </summary>
        private void Dispose(bool isDisposing)
        {
            if (_alreadyDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                if (null != _pages)
                {
                    foreach (var image in _pages)
                    {
                        image.Dispose();
                    }
                    _pages = null;
                }

                if (null != this._graphics)
                {
                    this._graphics.Dispose();
                    this._graphics = null;
                }
            }

            _alreadyDisposed = true;
        }

        /// <summary>
        /// Gets the size of the document or page at 100% magnification.
        /// </summary>
        /// <value>The size of the document.</value>
        public Size UsableDocumentSize
        {
            // Subtracts the footer height, rounded to the nearest pixel, from the page height. At
            // screen scale with a 120.6 px footer, the result is 1356 − 121 = 1235. The width is
            // the full page width.
            get
            {
                SetImageScaleIfNecessary();
                var footerSection = this.GetSection(GraphicsReport.FooterSection);

                var height = _maxReportHeight;
                if (footerSection != null)
                {
                    height -= (int)(footerSection.Bounds.Height + 0.5); // add 0.5 so we don't round down in our cast.
                }

                return new Size(_maxReportWidth, height);
            }
        }

        /// <summary>
        /// Gets the current page number.
        /// </summary>
        /// <value>The page number.</value>
        public int PageNumber
        {
            // Counts the page bitmaps, which equals the one-based number of the current page.
            get { return _pages.Count; }
        }

        /// <summary>
        /// Flushes any open graphics page info.
        /// </summary>
        public void Close()
        {
            // Draws the footer and any watermark on the last page; the page stays in ImageList and
            // its Graphics stays open.
            this.EndGraphicsPage();
        }

        public void NewPage()
        {
            // Finishes the current page and opens a blank one with the cursor at its top.
            this.NewGraphicsPage();
        }

        /// <summary>
        /// Sets the bookmark.
        /// </summary>
        /// <param name="label">The label.</param>
        public void SetBookmark(string label)
        {
            // Not supported for the moment.
        }

        /// <summary>
        /// Sets the sub bookmark.
        /// </summary>
        /// <param name="label">The label.</param>
        public void SetSubBookmark(string label)
        {
            // Not supported for the moment.
        }

        /// <summary>
        /// Writes the specified title.
        /// </summary>
        /// <param name="baseReportPageInfo">The page context.</param>
        /// <returns></returns>
        public float WriteHeader(BaseReportPageInfo baseReportPageInfo)
        {
            // Tells the report writer about the new page before anything is drawn on it.
            this._iReportWriter.StartNewPage(baseReportPageInfo);
            if ((baseReportPageInfo is SummaryPageInfo) || (baseReportPageInfo is ImagePageInfo))
            {
                // Marks the newest page; the constructor always creates a page, so the list is
                // never empty here.
                if (this._columnPages.Count > 0)
                {
                    var index = this._columnPages.Count - 1;
                    this._columnPages[index] = true;
                }
            }

            var offset = Point.Empty;
            var section = this.GetSection(GraphicsReport.TitleAndLogoSection, true);

            // Scales the logo, keeping its aspect ratio, to fit a box 1/18 of the page height tall
            // and 1/3 of the page height wide; newSize is the larger of the two scale factors, so
            // small logos grow too. At screen height 1356 the box is about 75 × 452 px. A 300 ×
            // 150 logo gives factors 1.99 and 0.66, so it is drawn at 150 × 75.
            float titleAspectRatio = this._reportBounds.Height/18.0f;
            float logoAspectRatio = this._reportBounds.Height/3.0f;

            var newSize = this._companyLogo.Height/titleAspectRatio;
            var newLogoSize = this._companyLogo.Width/logoAspectRatio;

            newSize = Math.Max(newSize, newLogoSize);

            var newLogoWidth = (int) (this._companyLogo.Width/newSize);
            var newLogoHeight = (int) (this._companyLogo.Height/newSize);

            int maxTextWidth = 0;

            // The logo is drawn at (5,5); the title starts at the same top, 10 px to the right of
            // the logo.
            this._graphics.DrawImage(this._companyLogo, ColumnPadding / 2 + offset.X, ColumnPadding / 2 + offset.Y, newLogoWidth, newLogoHeight);
            this._yLocation = ColumnPadding / 2 + offset.Y;

            section.Bounds.X = offset.X;
            section.Bounds.Y = offset.Y;

            var titleWidth = _graphics.MeasureString(baseReportPageInfo.HeaderText, _reportTitleFont).ToSize().Width;

            // The header section's width ends at the title's right edge.
            maxTextWidth = Math.Max(maxTextWidth, offset.X + newLogoWidth + ColumnPadding + titleWidth);

            // Now draw the text:
            this._graphics.DrawString(baseReportPageInfo.HeaderText, this._reportTitleFont, Brushes.Black,
                                      new PointF(offset.X + newLogoWidth + ColumnPadding, this._yLocation));

            var bottomOfLogo = offset.Y + newLogoHeight;

            // The next content starts one line step below the bottom of the logo.
            this._yLocation = bottomOfLogo + this._defaultLineInc;
            section.Bounds.Width = maxTextWidth - section.Bounds.X;
            section.Bounds.Bottom = this._yLocation;
            
            // if this is page two, then the section is "DataSection"
            if (this._thisPage == 2)
            {
                // Places the Data section directly under the header, as wide as the header, and
                // merges it into the report bounds.
                var data = this.GetSection(GraphicsReport.DataSection, true);
                data.Bounds.Y = section.Bounds.Bottom;
                data.Bounds.X = section.Bounds.X;
                data.Bounds.Width = section.Bounds.Width;
                data.Bounds.Height = this._yLocation - section.Bounds.Y;
                this.UpdateReportBounds(data);
            }

            // Notes written after this header wrap to the header's width.
            _lastSection = section;
                    
            // The page starts at Y 0, so the returned cursor is also the header height.
            return this._yLocation;
        }

        /// <summary>
        /// Writes the notes.
        /// </summary>
        /// <param name="notes">The notes.</param>
        public void WriteNotes(string notes)
        {
            // Notes wrap to the width of the last header or labeled-data block; WriteHeader or
            // WriteLabeledData must have run first, or _lastSection is null.
            var maxWidth = (int)_lastSection.Bounds.Width;

            var section = this.GetSection(GraphicsReport.NotesSection, true);
            // Clears bounds left from earlier notes, since the section is reused across pages.
            section.Bounds.Clear();

            // First draw the notes header.
            var notesSize = this._graphics.MeasureString(TextMessages.NotesWC, this._boldFont, maxWidth, StringFormat.GenericDefault);
            // Adds one header line of space before the notes.
            this._yLocation += (int)notesSize.Height;

            if (string.IsNullOrEmpty(notes))
            {
                // A null or empty note becomes a placeholder text, so the notes line is never
                // blank.
                notes = TextMessages.NoneWSB;
            }

            var actualNotesHeader = TextMessages.NotesWC + " ";
            var notesHeaderSize = this._graphics.MeasureString(actualNotesHeader, this._boldFont, maxWidth, StringFormat.GenericDefault);
            var notesHeaderPoint = new PointF(this._origin.X, this._yLocation);
            // The body starts just after the header text and a space, and wraps inside the
            // measured rectangle, so its later lines align under the body start rather than under
            // the header.
            var notesOffset = new PointF(_origin.X + notesHeaderSize.Width, this._yLocation);
            var notesActualSize = this._graphics.MeasureString(notes, this._defaultFont, maxWidth, StringFormat.GenericDefault);
            this._graphics.DrawString(notes, this._defaultFont, Brushes.Black, new RectangleF(notesOffset, notesActualSize), StringFormat.GenericDefault);
            this._graphics.DrawString(actualNotesHeader, this._boldFont, Brushes.Black, new PointF(this._origin.X, this._yLocation));
            // The cursor moves by the body height only, because the header shares the body's first
            // line.
            this._yLocation += (int)notesActualSize.Height;

            // The bounds record the header's position with the body's size.
            section.Bounds.X = notesHeaderPoint.X;
            section.Bounds.Y = notesHeaderPoint.Y;
            section.Bounds.Width = notesActualSize.Width;
            section.Bounds.Height = notesActualSize.Height;
        }

        /// <summary>
        /// Measures the height of the notes string when written out in the printing graphics.
        /// </summary>
        /// <param name="notes">The notes..</param>
        /// <returns>The height of the notes in this report.</returns>
        public float MeasureNotesHeight(string notes)
        {
            // Uses the same wrap width and placeholder as WriteNotes and returns the height of the
            // wrapped body.
            var maxWidth = (int)_lastSection.Bounds.Width;

            if (string.IsNullOrEmpty(notes))
            {
                notes = TextMessages.NoneWSB;
            }
            
            var notesSize = this._graphics.MeasureString(notes, this._defaultFont, maxWidth, StringFormat.GenericDefault);
            return notesSize.Height;
        }

        public float BlankLine(int lineCount)
        {
            // Moves the cursor down by the default line step and returns that step.
            this._yLocation += this._defaultLineInc;
            return this._defaultLineInc;
        }

        /// <summary>
        /// Writes the labeled data.
        /// </summary>
        /// <param name="dataTable">The data table.</param>
        public float WriteLabeledData(DataTable dataTable)
        {
            // toReturn records that the temporary fonts were installed, so the finally block
            // restores and disposes only when they were.
            var toReturn = false;
            Font oldBoldFont = null;
            Font oldDefaultFont = null;
            var oldLineIncrement = 0;
            var oldYLocation = this._yLocation;
            try
            {

                oldDefaultFont = this._defaultFont;
                oldBoldFont = this._boldFont;
                // Labeled data uses a fixed 16-point size, scaled like the other fonts: about 21
                // px at screen scale.
                this._defaultFont = new Font(
                    UserConfiguration.GetSingleton().ReportFontName, 16.0f/(72.0f/GraphicsReport.FontScale), FontStyle.Regular,
                    GraphicsUnit.Inch);
                this._boldFont = new Font(
                    UserConfiguration.GetSingleton().ReportFontName, 16.0f/(72.0f/GraphicsReport.FontScale), FontStyle.Bold,
                    GraphicsUnit.Inch);
                
                // new line height
                oldLineIncrement = this._defaultLineInc;
                // The line step is re-measured for the larger font, then restored along with the
                // old fonts afterwards.
                this._defaultLineInc = _graphics.MeasureString("M", _defaultFont).ToSize().Height;
                toReturn = true;

                // The block is placed under the TitleAndLogo section, so WriteHeader must have run
                // on this instance first.
                var titleSection = this.GetSection(GraphicsReport.TitleAndLogoSection);
                var generalSection = this.GetSection(GraphicsReport.GeneralSection, true);
                generalSection.Bounds.X = titleSection.Bounds.X;
                generalSection.Bounds.Y = titleSection.Bounds.Bottom;
                generalSection.Bounds.Width = titleSection.Bounds.Width;

                // Measure maxWidth of labels:
                const int xLabelOffset = 30;
                // Makes two passes. The first finds the widest bold label, so that every value
                // lines up in one column 30 px to its right; labels 80 and 120 px wide put the
                // values at X 150.
                var maxLabelWidth = 0;
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    var str = dataRow[0].ToString();
                    maxLabelWidth = Math.Max(maxLabelWidth, (int)this._graphics.MeasureString(str, this._boldFont).Width);
                }
                var xDataOffset = Math.Max(xLabelOffset, maxLabelWidth + xLabelOffset);
                // Column 0 holds the label and column 1 the value; each row takes one line step,
                // with the label at the left edge.
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    var labelCaption = dataRow[0].ToString();
                    var data = dataRow[1].ToString();
                    this.WriteDataLine(this._graphics, generalSection, labelCaption, data, 0, xDataOffset);
                }

                // The block's bottom is the cursor, and the block becomes the width source for
                // later notes.
                generalSection.Bounds.Bottom = this._yLocation;
                _lastSection = generalSection;
            }
            finally
            {
                // Puts back the original fonts and line step, so later output on the page uses the
                // normal size.
                if (toReturn)
                {
                    this._boldFont.Dispose(); // We created these two fonts, so we are responsible for disposing:
                    this._defaultFont.Dispose();
                    this._boldFont = oldBoldFont;
                    this._defaultFont = oldDefaultFont;
                    this._defaultLineInc = oldLineIncrement;
                }
            }

            // Returns the height the block used.
            return this._yLocation - oldYLocation;
        }

        /// <summary>
        /// Measures the string based on the specified font type.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="fontType">Type of the font.</param>
        /// <returns></returns>
        public SizeF MeasureString(string text, FontType fontType)
        {
            // Measures with the same font that WriteLine uses for this font type.
            var font = this.GetFont(fontType);
            var size = this._graphics.MeasureString(text, font);

            return size;
        }

        private Font GetFont(FontType fontType)
        {
            Font fontToUse;

            // Any FontType not listed falls back to the default font.
            switch (fontType)
            {
                case FontType.Bold:
                    fontToUse = this._boldFont;
                    break;

                case FontType.Title:
                    fontToUse = this._reportTitleFont;
                    break;

                case FontType.ColumnHeader:
                    fontToUse = this._columnBoldFont;
                    break;

                case FontType.ColumnFont:
                    fontToUse = this._columnFont;
                    break;

                default:
                    fontToUse = this._defaultFont;
                    break;
            }
            return fontToUse;
        }

        public float WriteLine(string text, FontType fontType)
        {
            // Draws at the left edge (X 0) and moves down by the measured height, truncated to
            // whole pixels; returns that height.
            var startingYLocation = this._yLocation;

            var font = this.GetFont(fontType);
            var size = this._graphics.MeasureString(text, font);
            this._graphics.DrawString(text, font, Brushes.Black, 0, this._yLocation);
            this._yLocation += (int)size.Height;

            return this._yLocation - startingYLocation;
        }

        public float WriteDecoratedLine(string text)
        {
            var size = this._graphics.MeasureString(text, this._reportTitleFont).ToSize();

            // The highlight band covers the lower half of the text height, starting 30 px from the
            // left, and sits behind the caption; it is drawn first so the text stays on top.
            var captionBackground = new Rectangle(ColumnPadding*3, this._yLocation + size.Height/2, GraphicsReport.MaxReportWidth, size.Height/2);
            this._graphics.FillRectangle(Brushes.LightGoldenrodYellow, captionBackground);
            this._graphics.DrawString(text, this._reportTitleFont, Brushes.Black, ColumnPadding*3, this._yLocation);
            this._yLocation += size.Height + this._defaultLineInc;

            // Returns the space used: the text height plus one line step.
            return size.Height + this._defaultLineInc;
        }

        public float MeasureAzimuthTableHeight(DataSet azimuthAltitude)
        {
            // Draws the table on a separate full-size bitmap starting at Y 0, so the returned
            // bottom is the table's height and nothing reaches the report pages.
            using (var image = NewPageImage())
            using (var g = Graphics.FromImage(image))
            {
                var bottomOfGrid = WriteAzimuthTable(azimuthAltitude, g, 0);

                return bottomOfGrid;
            }
        }

        public void WriteAzimuthTable(DataSet azimuthAltitude)
        {
            // The private overload returns the new bottom, which becomes the cursor.
            this._yLocation = WriteAzimuthTable(azimuthAltitude, this._graphics, this._yLocation);
        }

        /// <summary>
        /// Expects a DataSet of three tables: the first cell of table 0 is the heading, the first
        /// cell of table 1 is a bold label, and each row of table 2 holds a callout text, a value
        /// text and a boxed FontStyle. Cells are laid out six per line, starting at X 10.
        /// </summary>
        private int WriteAzimuthTable(DataSet azimuthAltitude, Graphics graphics, int currentY)
        {
            var table = azimuthAltitude.Tables[0];
            var row = table.Rows[0];
            var firstHeaderText = row.ItemArray[0].ToString();

            // Draw top header:
            var headingSize = graphics.MeasureString(firstHeaderText, this._reportTitleFont).ToSize();
            var topLeft = new Point(ColumnPadding, currentY);
            var captionBackground = new Rectangle(topLeft.X, topLeft.Y + headingSize.Height/2, GraphicsReport.MaxReportWidth, headingSize.Height/2);
            graphics.FillRectangle(Brushes.LightGoldenrodYellow, captionBackground);
            graphics.DrawString(firstHeaderText, this._reportTitleFont, Brushes.Black, topLeft);
            // After the heading, Y moves down by the heading height plus one line step.
            currentY += headingSize.Height;
            currentY += this._defaultLineInc;

            // First column:
            table = azimuthAltitude.Tables[1];
            row = table.Rows[0];
            var firstColumn = row.ItemArray[0].ToString();
            var firstColumnSize = graphics.MeasureString(firstColumn, this._boldFont).ToSize();
            topLeft = new Point(ColumnPadding, currentY);
            graphics.DrawString(firstColumn, this._boldFont, Brushes.Black, topLeft);
            currentY += firstColumnSize.Height;

            // Measure callout size (so we can underscore it):
            var calloutSized = graphics.MeasureString("(WWW) 0000", this._boldFont);
            // Fixed sample strings give every cell the same width whatever the data, so each
            // column lines up.
            var calloutMaxSize = calloutSized.ToSize();
            var dataMaxSize = graphics.MeasureString("000.0", this._boldFont).ToSize();

            // Make the callout a bit wider than the callout label:
            calloutMaxSize.Width += 5;
            // Cell width is the callout width + 5 plus the value width + 10; the callout is drawn
            // at the cell's left edge and the value at left edge + callout width.
            dataMaxSize.Width += ColumnPadding;

            // Size of each sun.azimuth pairing:
            var replicateSize = new Size(calloutMaxSize.Width + dataMaxSize.Width, dataMaxSize.Height);

            // Now we write out the remainder of the rows in this table,
            // updating both the "currentX" and "currentY" variables as we go:
            Point replicatePoint = new Point(ColumnPadding, currentY);
            var dataRows = azimuthAltitude.Tables[2]; // This has all the <Azimuth, Altitude> data.
            int columnCount = 0;
            int replicateCount = 0;
            int startX = replicatePoint.X;
            int dataTop = currentY;
            // For example, 14 data rows fill lines of 6, 6 and 2 cells; the two wraps add two line
            // steps and the step after the loop adds a third, so the grid is three lines tall.
            foreach (DataRow dataRow in dataRows.Rows)
            {
                ++columnCount;
                // After the sixth cell, X returns to the start and Y moves down one line step.
                if (columnCount > 6)
                {
                    columnCount = 1;
                    replicatePoint.X = startX;
                    currentY += this._defaultLineInc;
                }

                // Entries without a callout leave their cell empty.
                if (!string.IsNullOrWhiteSpace(dataRow[0].ToString())) // First string: "(WWWW)"
                {
                    // The unboxing cast needs column 2 to hold a FontStyle value; only Bold
                    // selects the bold font, for both texts.
                    var calloutStyle = (FontStyle)dataRow[2]; // Third string: FontStyle

                    // Create a background for each sun/azimuth pair:
                    var calloutString = dataRow[0].ToString();
                    var replicateBackground = new Rectangle(new Point(replicatePoint.X, currentY), replicateSize);
                    // Stripes alternate by the count of filled cells rather than by position, so
                    // skipped blank cells do not break the alternation.
                    var backgroundBrush = replicateCount%2 == 0 ? this._tableBackgroundBrush : this._tableBackgroundBrushAlternate;
                    ++replicateCount;
                    graphics.FillRectangle(backgroundBrush, replicateBackground);

                    // Now we have two columns, "callout" (such as "(WWW")) and "azimuth" (such as "039.1").
                    var whichFont = calloutStyle == FontStyle.Bold ? this._boldFont : this._defaultFont;
                    var azimuthString = dataRow[1].ToString();
                    graphics.DrawString(calloutString, whichFont, Brushes.Black, new PointF(replicatePoint.X, currentY));
                    graphics.DrawString(azimuthString, whichFont, Brushes.Black,
                                        new PointF(replicatePoint.X + calloutMaxSize.Width, currentY));
                }
                // X advances for blank cells too, so each cell keeps its column.
                replicatePoint.X += replicateSize.Width;
            }
            currentY += this._defaultLineInc;

            // Draw the column separators:
            replicatePoint.X = startX;
            // Draws six vertical lines, each 3 px left of a column's start, from the first data
            // line to the grid bottom.
            for (var index = 0; index < 6; ++index)
            {
                graphics.DrawLine(Pens.Black,
                                    new Point(replicatePoint.X - 3, dataTop),
                                    new Point(replicatePoint.X - 3, currentY));
                replicatePoint.X += replicateSize.Width;
            }
            currentY += this._defaultLineInc;

            // The returned bottom includes one more line step of spacing.
            return currentY;
        }

        /// <summary>
        /// Fits the image into the space left on the page, below the cursor and above the footer,
        /// further limited by bounds. It scales the image to the available width first, shrinks it
        /// again if it is then too tall, keeps the aspect ratio throughout, and centers it
        /// horizontally.
        /// </summary>
        public float WriteImage(Image image, Size bounds, ImageSize sizeType)
        {
            var imageBounds = Size.Empty;
            var entireReportSection = this.GetSection(GraphicsReport.EntireReportSection);
            var footerSection = this.GetSection(GraphicsReport.FooterSection);

            imageBounds.Height = (int) (entireReportSection.Bounds.Height - footerSection.Bounds.Height - this._yLocation);
            imageBounds.Width = (int) entireReportSection.Bounds.Width;

            if (imageBounds.Width > bounds.Width)
            {
                imageBounds.Width = bounds.Width;
            }

            if (imageBounds.Height > bounds.Height)
            {
                imageBounds.Height = bounds.Height;
            }

            var imageSection = this.GetSection(GraphicsReport.ImageSection, true);
            var imageToDraw = image;

            // Example: 1000 × 500 available and a 2000 × 1500 image give multiple 0.5, so 1000 ×
            // 750. That is taller than 500, so dividing by 1.5 gives 666 × 500, drawn at X (1000 −
            // 666) / 2 = 167.
            double multiple = imageBounds.Width / (double) imageToDraw.Width;

            var newWidth = (int) (imageToDraw.Width*multiple);
            var newHeight = (int) (imageToDraw.Height*multiple);
            var actualImageSize = new Size(newWidth, newHeight);

            if (actualImageSize.Height > imageBounds.Height)
            {
                var scaling = actualImageSize.Height / (float) imageBounds.Height;
                actualImageSize.Width = (int) (actualImageSize.Width/scaling);
                actualImageSize.Height = (int) (actualImageSize.Height/scaling);
            }

            var xLocation = this._origin.X + ((imageBounds.Width - actualImageSize.Width)/2);
            // Leaves a 5 px gap between the image and the content above.
            this._yLocation += 5;
            this._graphics.DrawImage(imageToDraw, xLocation, this._yLocation, actualImageSize.Width, actualImageSize.Height);
            imageSection.Bounds.X = xLocation;
            imageSection.Bounds.Y = this._yLocation;
            imageSection.Bounds.Width = actualImageSize.Width;
            imageSection.Bounds.Height = actualImageSize.Height;
            // The cursor moves below the image; the Image section records where the image was
            // drawn and is merged into the report bounds.
            this._yLocation += actualImageSize.Height;

            this.UpdateReportBounds(imageSection);

            return (float)imageSection.Bounds.Height;
        }

        /// <summary>
        /// Measures the height of a column table.
        /// </summary>
        /// <param name="tableHeader">The table header.</param>
        /// <param name="columnTable">The column table.</param>
        /// <param name="columnWidths">The column widths.</param>
        /// <returns></returns>
        public float MeasureColumnTableHeight(string tableHeader, DataTable columnTable, IList<int> columnWidths)
        {
            using (var image = NewPageImage())
            using (var graphics = Graphics.FromImage(image))
            {
                // Same throwaway-bitmap approach as MeasureAzimuthTableHeight: drawing from Y 0
                // makes the returned bottom the table height.
                var y = this.WriteColumnTable(tableHeader, columnTable, columnWidths, graphics, 0);
                
                return y;
            }
        }

        /// <summary>
        /// Writes the column table.
        /// </summary>
        /// <param name="tableHeader">The table header.</param>
        /// <param name="columnTable">The column table.</param>
        /// <param name="columnWidths">The column widths.</param>
        public void WriteColumnTable(string tableHeader, DataTable columnTable, IList<int> columnWidths)
        {
            // Draws the table at the cursor and moves the cursor to the table's bottom, then
            // records a full-width Data section at the new cursor and merges it into the report
            // bounds.
            this._yLocation = this.WriteColumnTable(tableHeader, columnTable, columnWidths, this._graphics, this._yLocation);
            var width = GraphicsReport.MaxReportWidth;
            var columnTableTopLeft = new Point(0, this._yLocation);
            var column = this.GetSection(GraphicsReport.DataSection, true);
            column.Bounds.X = columnTableTopLeft.X;
            column.Bounds.Y = columnTableTopLeft.Y;
            column.Bounds.Width = width;
            column.Bounds.Height = this._yLocation - columnTableTopLeft.Y;
            this.UpdateReportBounds(column);
        }

        public float DrawLayoutIdentifier(int pointIndex)
        {
            // An index of -1 shows a not-available text; other indices are shown one-based, so 0
            // prints "1".
            var identifier = (pointIndex == -1) ? TextMessages.NA : (pointIndex + 1).ToString(CultureInfo.CurrentCulture);
            var identifierSize = _graphics.MeasureString(identifier, _reportTitleFont);

            // The circle's diameter is the larger text dimension, so the text fits inside the
            // circle's square.
            var maxSize = Math.Max(identifierSize.Width, identifierSize.Height);

            var entireReportSection = this.GetSection(GraphicsReport.EntireReportSection);
            // Places the circle 30 px inside the right edge of EntireReport; without that section,
            // its left edge sits 400 px plus the diameter in from the page's right edge. A
            // position past the page width is pulled back so the circle ends at the page edge.
            var left = entireReportSection == null ? _reportBounds.Width - maxSize - 400 : (float)entireReportSection.Bounds.Width + (float)entireReportSection.Bounds.X - maxSize - 30;

            if (left > GraphicsReport.MaxReportWidth)
            {
                left = GraphicsReport.MaxReportWidth - maxSize;
            }

            // The circle sits 10 px below the page top, in the header area.
            var top = this._reportBounds.Top + GraphicsReport.ColumnPadding;

            var region = new RectangleF(left, top, maxSize, maxSize);

            // Fills white first, then the translucent gray, so the circle looks the same over any
            // content.
            _graphics.FillRectangle(Brushes.White, region);
            _graphics.FillEllipse(this._reportHeaderBackgroundBrush, region);
            _graphics.DrawEllipse(Pens.Black, region);

            // Centers the text in the circle's square.
            var deltaX = left + (maxSize - identifierSize.Width)/2;
            var deltaY = top + (maxSize - identifierSize.Height)/2;
            _graphics.DrawString(identifier, _reportTitleFont, Brushes.Black, new PointF(deltaX, deltaY));

            return maxSize;
        }

        private int WriteColumnTable(string tableHeader, DataTable columnTable, IList<int> columnWidths, Graphics graphics, int currentY)
        {
            // Draws a captioned table: a highlighted caption, the header row (row 0) in the bold
            // column font, data rows 1 to 12 in the column font, and any rows from 13 on in bold.
            // Each cell moves X by its entry in columnWidths, so the list needs an entry for every
            // column. Returns the Y below the last row.
            int currentX = ColumnPadding;
            var header = tableHeader;
            var captionSize = graphics.MeasureString(header, this._reportTitleFont).ToSize();
            // Uses the same half-height highlight band as the other captions.
            var captionBackground = new Rectangle(GraphicsReport.ColumnPadding, currentY + captionSize.Height/2, GraphicsReport.MaxReportWidth, captionSize.Height/2);
            graphics.FillRectangle(Brushes.LightGoldenrodYellow, captionBackground);
            graphics.DrawString(header, this._reportTitleFont, Brushes.Black, new Point(ColumnPadding, currentY));
            currentY += captionSize.Height + this._defaultLineInc;

            int row = 0;
            var height = 0;

            // Now, write the column headers:
            var rowData = columnTable.Rows[row++];
            var index = 0;

            // Each header cell gets a white box only as wide as its text; the row height is that
            // of the tallest header cell.
            foreach (var rowItem in rowData.ItemArray)
            {
                var text = rowItem.ToString();
                var thisHeight = WriteHeader(graphics, text, this._columnBoldFont, new Point(currentX, currentY), Brushes.White);
                currentX += columnWidths[index++];
                height = Math.Max(height, thisHeight);
            }
            currentY += height;

                // Now, write all the data:
                for (var i = row; i < columnTable.Rows.Count; i++)
                {
                    currentX = ColumnPadding;

                    // Rows from 13 on are written in bold below.
                    if (row == 13)
                    {
                        // At this check row equals i. Stopping when row reaches 13 leaves rows 1
                        // to 12 to this loop, so a 16-row table sends rows 13 to 15 to the bold
                        // loop.
                        break;
                    }
                    rowData = columnTable.Rows[row++];
                    index = 0;
                    foreach (var rowItem in rowData.ItemArray)
                    {
                        var text = rowItem.ToString();
                        var width = columnWidths[index++];

                        var size = graphics.MeasureString(text, this._columnFont);
                        var actualSize = size.ToSize();
                        var origin = new Rectangle(new Point(currentX, currentY), actualSize);
                        // Each cell's striped background spans its full column width and the text
                        // height; the stripe follows the row index, and even rows use the darker
                        // brush.
                        var fadedCellBackground = new Rectangle(origin.X, origin.Y, width, origin.Height);
                        var backgroundBrush = i % 2 == 0 ? this._tableBackgroundBrush : this._tableBackgroundBrushAlternate;
                        graphics.FillRectangle(backgroundBrush, fadedCellBackground);

                        if (text != String.Empty)
                        {
                            graphics.DrawString(text, this._columnFont, Brushes.Black, origin, StringFormat.GenericTypographic);
                        }
                        currentX += width;
                    }
                    // Regular rows move down by the fixed line step, not by the text height.
                    currentY += this._defaultLineInc;

                }
                currentX = ColumnPadding;
                height = 0;
                // Starts where the first loop stopped; with fewer than 14 rows, row already equals
                // the row count and this loop does nothing.
                for (var i = row; i < columnTable.Rows.Count; i++)
                {
                    rowData = columnTable.Rows[i];
                    index = 0;
                    foreach (var rowItem in rowData.ItemArray)
                    {
                        var text = rowItem.ToString();
                        var width = columnWidths[index++];
                        // Empty cells get no background and do not count toward the row height,
                        // but they still move X on.
                        if (!String.IsNullOrEmpty(text))
                        {
                            var size = graphics.MeasureString(text, this._columnBoldFont);
                            var actualSize = size.ToSize();
                            var origin = new Rectangle(new Point(currentX, currentY), actualSize);
                            var fadedCellBackground = new Rectangle(origin.X, origin.Y, width, origin.Height);
                            var backgroundBrush = i % 2 == 0 ? this._tableBackgroundBrush : this._tableBackgroundBrushAlternate;
                            graphics.FillRectangle(backgroundBrush, fadedCellBackground);
                            if (text != String.Empty)
                            {
                                graphics.DrawString(text, this._columnBoldFont, Brushes.Black, origin, StringFormat.GenericTypographic);
                                height = Math.Max(height, origin.Height);
                            }
                        }
                        currentX += width;
                    }
                    // Each bold row moves down by its tallest drawn text plus one line step.
                    currentY += height;
                    currentY += this._defaultLineInc;
                    currentX = ColumnPadding;
                }
                
                return currentY;
        }

        private static int WriteHeader(Graphics graphics, string text, Font font, Point location, Brush backgroundBrush)
        {
            // Fills a box exactly the size of the measured text with the given brush, draws any
            // non-blank text over it, and returns the text height so the caller can find the
            // tallest cell.
            var size = graphics.MeasureString(text, font).ToSize();
            var origin = new Rectangle(location, size);
            var fadedHammyBackground = new Rectangle(location.X, location.Y, size.Width, size.Height);
            graphics.FillRectangle(backgroundBrush, fadedHammyBackground);
            if (!String.IsNullOrWhiteSpace(text))
            {
                graphics.DrawString(text, font, Brushes.Black, origin, StringFormat.GenericTypographic);
            }

            return size.Height;
        }

        #endregion

        public List<Image> ImageList
        {
            // Returns the live list of page bitmaps, still owned by this instance; Dispose
            // disposes them.
            get { return this._pages; }
        }

        public List<bool> ColumnPageList
        {
            // Live list of per-page flags, index-aligned with ImageList.
            get { return this._columnPages; }
        }

        /// <summary>
        /// Page totals supplied by the caller; a positive TotalPages adds the total to each footer.
        /// </summary>
        private PageCountInfo PageCountInfo { get; set; }
    }
}
