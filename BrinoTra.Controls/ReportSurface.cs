using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrinoTra.Controls.Resources;
using BrinoTra.Types;
using BrinoTra.Types.ReportWriter;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Controls
{
    /// <summary>Surface for drawing generated PDF reports</summary>
    public class ReportSurface : Control
    {
        /// <summary>Normal font for page headers</summary>
        private readonly Font _normalFont = new Font("Arial", 0.1667f,
                                                    GraphicsUnit.Inch);

        /// <summary>Dictionary of page title strings by page number</summary>
        private readonly Dictionary<int, string> _pageTitles = new Dictionary<int, string>();

        /// <summary>Dictionary of Bitmap instances by page number</summary>
        private readonly Dictionary<int, Bitmap> _bitmapForPage = new Dictionary<int, Bitmap>();

        /// <summary>Dictionary of flags indicating whether pages are column pages or not</summary>
        private readonly Dictionary<int, bool> _isColumnPage = new Dictionary<int, bool>();

        /// <summary>Zoom percentage</summary>
        private float _zoomPercent = 100.0f;

        /// <summary>Required designer variable.</summary>
        private IContainer components = null;

        /// <summary>Report currently displayed</summary>
        private MultiImageTraceReport _report;

        /// <summary>Whether to display images side by side or vertically</summary>
        private bool _sideBySideImages;

        /// <summary>Page currently displayed</summary>
        private int _currentPage;

        /// <summary>Whether the report requires an installation image</summary>
        private bool _isValidInstall;

        /// <summary>Number of column pages for the page currently being drawn</summary>
        private int _totalColumnPages;

        /// <summary>Number of column pages used in the Summary of Configuration section</summary>
        private int _summaryColumnPageCount;

        /// <summary>Number of column pages used for each enabled image</summary>
        private int _imageColumnPageCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportSurface" /> class.
        /// </summary>
        public ReportSurface()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Together these styles make the control paint itself double buffered in OnPaint only,
            // and repaint on every resize, which avoids flicker while zooming.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
        }

        /// <summary>Total number of pages</summary>
        public int TotalPages { get; private set; }

        public Bitmap GetBitmap(int page)
        {
            // A page without a rendered bitmap gets a blank one of export size, so callers always
            // get a non-null bitmap back even for page numbers past the report.
            if (!_bitmapForPage.TryGetValue(page, out var bitmap))
            {
                var configuration = Types.UserConfiguration.GetSingleton();
                var resolution = configuration.JpegExportResolution;
                float resolutionFactor;

                switch (resolution)
                {
                    case JpegExportResolutions.Better:
                        resolutionFactor = 150f / 72f;
                        break;

                    case JpegExportResolutions.Print:
                        resolutionFactor = 300f / 72f;
                        break;

                    default:
                        resolutionFactor = 1;
                        break;
                }

                const float PAGE_WIDTH_PIXELS = 1048;

                // The factor scales the base width by the export DPI over 72. For example, high
                // resolution gives 1048 * 150 / 72, which truncates to 2183 pixels wide and then
                // 2825 pixels tall.
                var pageWidth = (int) (PAGE_WIDTH_PIXELS * resolutionFactor);

                // The height is the width times a fixed aspect ratio of about 1.2941, so at the
                // default factor of 1 a 1048 pixel wide page is 1356 pixels tall.
                var pageHeight = (int) (pageWidth * 1.2941f);

                //Generate a Bitmap for this page
                bitmap = CreateAndSetBitmap(page, new Size(pageWidth, pageHeight));
            }

            return bitmap;
        }

        /// <summary>
        /// Create a new bitmap for a given page and save it in the 
        /// _bitmapForPage dictionary
        /// 
        /// If there was already a bitmap for the given page, dispose of
        /// it gracefully
        /// </summary>
        /// <param name="page">Page number for this image</param>
        /// <param name="reportSize">Size of the report in pixels</param>
        /// <returns>Reference to the new bitmap</returns>
        private Bitmap CreateAndSetBitmap(int page, Size reportSize)
        {
            // Any earlier bitmap for the page is disposed before being replaced, so its GDI+
            // memory is released.
            if (_bitmapForPage.TryGetValue(page, out var bitmap))
            {
                bitmap.Dispose();
            }

            //Create a blank bitmap of the requested size at 96 DPI
            bitmap = new Bitmap(reportSize.Width, reportSize.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            // The resolution is fixed at 96 DPI regardless of the export factor, so only the pixel
            // count grows with higher export settings.
            bitmap.SetResolution(96f, 96f);

            //Save this bitmap in the bitmapForPage dictionary
            _bitmapForPage[page] = bitmap;
            return bitmap;
        }

        /// <summary>Whether the report requires an installation image</summary>
        public bool IsValidInstall
        {
            get => _isValidInstall;

            set
            {
                _isValidInstall = value;

                // Changing this alters the generated pages, so the images are rebuilt before
                // repainting.
                GenerateImages();

                Invalidate();
            }
        }

        /// <summary>Report currently displayed</summary>
        public MultiImageTraceReport Report
        {
            get => _report;

            set
            {
                _report = value;
                // The page index is reset because the old index may not exist in the new report.
                _currentPage = 0;

                GenerateImages();

                Invalidate();
            }
        }

        /// <summary>Page currently displayed</summary>
        public int CurrentPage
        {
            get => _currentPage;

            set
            {
                _currentPage = value;
                Invalidate();
            }
        }

        public void SetCurrentPage(ReportImage image)
        {
            var enabledImages = _report.GetEnabledImages();

            //The title and summary pages come first, followed by one page per plugin
            var pluginPageCount = _report.PluginPages.Count;
            // The first enabled image's page index is 3 plus one page per plugin. The summary page
            // sits at index 2 plus the plugin count, which HasMultipleColumnPages relies on.
            var numberOfSummaryAndTitlePages = 3 + pluginPageCount;

            //If there are multiple column pages in the surface image, there are a few
            //odd effects when checking for it. If there is a multi-page image column,
            //each enabled image increments by two pages instead of one.
            var multiSurfaceImageOffset = 0;
            if (_imageColumnPageCount > 1)
            {
                // Each enabled image takes _imageColumnPageCount pages, so every image after the
                // first is pushed forward by the extra column pages of the images before it.
                multiSurfaceImageOffset = _imageColumnPageCount - 1;
            }

            //Add any extra pages needed because the summary needed column pages
            if (_summaryColumnPageCount > 1)
            {
                numberOfSummaryAndTitlePages += (_summaryColumnPageCount - 1);
            }

            // If the image is not among the enabled images, CurrentPage is left unchanged.
            for (var i = 0;i < enabledImages.Count;i++)
            {
                if (enabledImages[i] == image)
                {
                    // For example, with 2 plugins, a summary spanning 2 column pages and images
                    // spanning 2 column pages each, the base is 3 + 2 + 1 = 6. The second image (i
                    // = 1) lands on page 1 + 1 + 6 = 8.
                    CurrentPage = i + (i * multiSurfaceImageOffset ) + numberOfSummaryAndTitlePages;
                    return;
                }
            }
        }

        private bool HasMultipleColumnPages(int page)
        {
            // Comparing Count with the page number works because GenerateImages fills
            // _isColumnPage with consecutive keys starting at 0.
            if (_isColumnPage.Count > page && _isColumnPage[page])
            {
                var pluginPageCount = _report.PluginPages.Count;
                // The summary page uses the summary column count. Every other column page is taken
                // to be an image page.
                if (page == 2 + pluginPageCount)
                {
                    _totalColumnPages = _summaryColumnPageCount;
                }
                else
                {
                    _totalColumnPages = _imageColumnPageCount;
                }
            }
            else
            {
                return false;
            }

            // A page flagged as a column page that only spans one column page is drawn like an
            // ordinary single page.
            if (_totalColumnPages > 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>Whether to display images side by side or vertically</summary>
        public bool SideBySideImages
        {
            get => _sideBySideImages;

            set
            {
                _sideBySideImages = value;
                // Layout changes the rendered pages, so the images are regenerated.
                GenerateImages();
                Invalidate();
            }
        }

        /// <summary>Zoom percentage</summary>
        public float ZoomPercent
        {
            get => _zoomPercent;

            set
            {
                //This shouldn't be negative
                _zoomPercent = Math.Max(1, Math.Abs(value));

                //Ignore zooming temporarily and set this control's width & height
                //to the parents. This will cause it to fill up its parent's dimensions
                this.Width = this.Parent.Width;
                this.Height = this.Parent.Height;

                //Make sure the current page has a bitmap
                var bitmap = GetBitmap(CurrentPage);
                if (bitmap == null)
                {
                    return;
                }

                //Zoom in!
                this.Width = (int)(this.Width * _zoomPercent / 100.0f);
                this.Height = (int)(this.Height * _zoomPercent / 100.0f);

                Invalidate();
            }
        }

        /// <summary>
        /// Generates images to represent each PDF page
        /// </summary>
        public void GenerateImages()
        {
            if (_report == null)
            {
                //Get rid of bitmaps first
                foreach (var pair in _bitmapForPage)
                {
                    pair.Value.Dispose();
                }
                _bitmapForPage.Clear();

                //Nothing left to do
                Invalidate();
                return;
            }

            //Generate a list of images
            try
            {
                string tmp;
                Exception writerException;

                // Figure out how many columnPages we need for each image
                PageCountInfo pageCountInfo;
                // This first writer is used only to count column pages. Its counts are passed to
                // the second writer through pageCountInfo, so the order of the two passes matters.
                using (var writer = new ReportWriter(Report, GenerateReportType.Graphics, null, null, out tmp, out writerException))
                {
                    _summaryColumnPageCount = writer.SummaryColumnPageCount;
                    var numberOfEnabledImages = Report.GetEnabledImages().Count;

                    if (numberOfEnabledImages > 0)
                    {
                        // This is integer division: the writer's total is split evenly across
                        // enabled images, and any remainder is dropped.
                        _imageColumnPageCount = writer.ImageColumnPageCount / numberOfEnabledImages;
                    }
                    else
                    {
                        // With no enabled images the per-image count is 0, which avoids dividing
                        // by zero.
                        _imageColumnPageCount = 0;
                    }

                    pageCountInfo = new PageCountInfo
                    {
                        TotalPages = writer.ImageList.Count,
                        PagesPerImage = _imageColumnPageCount,
                        SummaryPages = _summaryColumnPageCount,
                    };
                }

                using var reportWriter = new ReportWriter(Report, GenerateReportType.Graphics, null, pageCountInfo, out tmp, out writerException);
                var bitmapList = reportWriter.ImageList;
                var columnPageList = reportWriter.ColumnPageList;
                var pageTitles = reportWriter.PageTitles;
                //Clear old data
                _isColumnPage.Clear();
                _pageTitles.Clear();

                var currentBitmap = 0;
                for (int i = 0; i < bitmapList.Count; i++)
                {
                    Bitmap tmpBitmap;
                    // Existing keys are reused so that a page's bitmap is replaced and the old one
                    // disposed, instead of leaking.
                    if (_bitmapForPage.TryGetValue(currentBitmap, out tmpBitmap))
                    {
                        tmpBitmap.Dispose();
                        // The stored bitmap is a clone, so it does not share the instance held in
                        // the writer's image list.
                        _bitmapForPage[currentBitmap] = (Bitmap)bitmapList[i].Clone();
                    }
                    else
                    {
                        tmpBitmap = (Bitmap)bitmapList[i].Clone();
                        _bitmapForPage.Add(currentBitmap, tmpBitmap);
                    }

                    _isColumnPage.Add(currentBitmap, columnPageList[i]);
                    _pageTitles.Add(currentBitmap, pageTitles[i]);
                    currentBitmap++;
                }

                // Pages past the new count (e.g. of a deleted trace) are dropped and disposed
                for (var page = currentBitmap; _bitmapForPage.TryGetValue(page, out var dropped); page++)
                {
                    dropped.Dispose();
                    _bitmapForPage.Remove(page);
                }

                TotalPages = _bitmapForPage.Count;
                Invalidate();
            }
            catch (Exception exception)
            {
                Logger.LogException("[ReportSurface::GenerateImages] Exception encountered", exception);
                // The original exception is logged above, and callers only see
                // InvalidReportException.
                throw new InvalidReportException();
            }
        }

        /// <summary>
        /// Called when this control must be re-drawn
        /// </summary>
        /// <param name="pe">Graphics rendering interface to use</param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            //Don't bother if there is no report
            if (_report == null || ClientRectangle.Width == 0 ||
                ClientRectangle.Height == 0)
            {
                return;
            }

            //See if this page has multiple column pages

            var hasMultipleColumnPages = HasMultipleColumnPages(_currentPage);

            //When a page has multiple column pages, grab all the bitmaps for each column page
            var totalColumnPages = 1;
            float width = 0;
            float[] height = new float[1];
            Bitmap[] renderedBitmaps = new Bitmap[1];
            if (hasMultipleColumnPages)
            {
                // The arrays are sized to hold one entry per column page of the current page, so
                // the parts can be stacked.
                totalColumnPages = _totalColumnPages;
                renderedBitmaps = new Bitmap[totalColumnPages];
                height = new float[totalColumnPages];
            }

            for (var columnPage = 0; columnPage < totalColumnPages; columnPage++)
            {
                //Get bitmap for the current page
                var currentBitmap = GetBitmap(_currentPage + columnPage);

                if (columnPage == 0)
                    width = currentBitmap.Width * (_zoomPercent / 100.0f);

                height[columnPage] = currentBitmap.Height * (_zoomPercent / 100.0f);

                renderedBitmaps[columnPage] = currentBitmap;
            }

            //Auto resize if too big or too small
            if (Width < (int)width)
                Width = (int)width;
            if (Height < (int)height[0])
                Height = (int)height[0];

            //Draw this centered
            var left = ((Bounds.Left + ((ClientRectangle.Width - width) / 2.0f)));
            var top = Bounds.Top;

            //If left is negative, draw starting at 0
            if (left < 0)
                left = 0;
            if (top < 0)
                top = 0;

            var newWidth = (int)width;
            var newHeight = 0;
            var headerHeights = new List<int>();
            for (var pageNum = 0; pageNum < totalColumnPages; pageNum++)
            {
                // The first part gets a general multi-column header, and later parts get a "part n
                // of m" header.
                if (pageNum == 0 && totalColumnPages > 1)
                {
                    var size = pe.Graphics.MeasureString(TextMessages.MultiplePageColumns, _normalFont);
                    headerHeights.Add((int)size.Height);
                    newHeight += headerHeights[pageNum];
                }
                else if (pageNum > 0)
                {
                    var text = string.Format(System.Globalization.CultureInfo.CurrentCulture, Types.Resources.TextMessages.PartOneOf, pageNum + 1, totalColumnPages);
                    var size = pe.Graphics.MeasureString(text, _normalFont);
                    headerHeights.Add((int)size.Height);
                    newHeight += headerHeights[pageNum];

                    // Extra space is reserved below the last part for the last-page label drawn in
                    // the loop below.
                    if (pageNum + 1 == totalColumnPages) //This is the last page
                        newHeight += (int)size.Height;
                }

                newHeight += (int)height[pageNum];
            }

            //Resize if needed
            if (Width != newWidth || Height != newHeight)
                Size = new Size(newWidth, newHeight);

            //Width is the most important measurement, as height can just scroll
            var headerRectangle = new RectangleF(left, top, width, 0);

            //Background color
            pe.Graphics.Clear(Color.Black);

            for (var pageNum = 0; pageNum < totalColumnPages; pageNum++)
            {
                if (pageNum == 0 && totalColumnPages > 1)
                {
                    pe.Graphics.DrawString(TextMessages.MultiplePageColumns, _normalFont, Brushes.White, headerRectangle);
                    headerRectangle.Y += headerHeights[pageNum];
                }
                else if (pageNum > 0)
                {
                    var text = string.Format(System.Globalization.CultureInfo.CurrentCulture, Types.Resources.TextMessages.PartOneOf, pageNum + 1, totalColumnPages);
                    pe.Graphics.DrawString(text, _normalFont, Brushes.White, headerRectangle);
                    headerRectangle.Y += headerHeights[pageNum];
                }

                // Each part is drawn at its own zoomed height beneath its header.
                headerRectangle.Height = height[pageNum];
                pe.Graphics.DrawImage(renderedBitmaps[pageNum], headerRectangle,
                                      new RectangleF(0, 0, renderedBitmaps[pageNum].Width, renderedBitmaps[pageNum].Height), GraphicsUnit.Pixel);

                headerRectangle.Y += height[pageNum];
                if (pageNum + 1 == totalColumnPages) //This is the last page
                    pe.Graphics.DrawString(TextMessages.LastPage, _normalFont, Brushes.White, headerRectangle);
            }
        }

        /// <summary>Return the page title for a given page number</summary>
        /// <param name="page">Page number (starting at 0)</param>
        /// <returns>String title of page</returns>
        public string GetPageTitle(int page)
        {
            if (_pageTitles.TryGetValue(page, out var title))
                return title;

            // Pages with no title, including numbers outside the report, give null.
            return null;
        }

        #region Component Designer generated code
        /// <summary>Clean up any resources being used.</summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. Managed resources are released only
            // when disposing is true.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>Required method for Designer support - do not modify
        /// the contents of this method with the code editor.</summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
