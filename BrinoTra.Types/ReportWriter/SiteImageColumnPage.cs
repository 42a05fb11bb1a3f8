/*
 * Lays out each enabled image's section of a report in order: header, column pages, azimuth table,
 * an optional shade-distance disclaimer, the image or a side-by-side pair, and then the notes. The
 * loop stores the current image in _image first, because the overridden header, column, azimuth
 * and notes hooks read that field when they are called. Remaining vertical space is a float that
 * each written element subtracts from. When an element would not fit, WritePageHeader is called
 * again without a bookmark, and its return value becomes the new remaining space.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Types.ReportRendering;
using BrinoTra.Types.Resources;
using BrinoTra.Types.Serialization;
using Image = System.Drawing.Image;

namespace BrinoTra.Types.ReportWriter
{
    public class SiteImageColumnPage : BaseColumnPage
    {
        /// <summary>
        /// Null until DrawColumnPages sets it; after the loop it still holds the last enabled
        /// image.
        /// </summary>
        private IProvideImageData _image;

        public SiteImageColumnPage(NewPageDelegate newPageDelegate)
            : base(newPageDelegate)
        {
        }

        public void DrawColumnPages(IGenerateReport generateReport, IProvideReportData report, PageCountInfo pageCountInfo)
        {
            var enabledImages = report.EnabledImages;

            foreach (ReportImage image in enabledImages)
            {
                _image = image;

                var pageInfo = new ImagePageInfo(report.Company, _image.Index, pageCountInfo.PagesPerImage);

                var columnsTBrendered = SelectColumnsToRender(generateReport, report);

                // Only this first header for each image passes true, so each image gets one
                // sub-bookmark; the overflow headers pass false.
                float verticalSpaceRemaining = WritePageHeader(generateReport, pageInfo, true);

                verticalSpaceRemaining = WriteColumnPages(generateReport, report, pageInfo, verticalSpaceRemaining, columnsTBrendered);

                verticalSpaceRemaining = WriteAzimuthTable(generateReport, report, pageInfo, verticalSpaceRemaining);

                // Write out the disclaimer+ shade distance
                // If there is not enough vertical space remaining, put those on the next page
                string shadeDisclaimer = "";
                // Stays 0 when there is no adjusted distance; otherwise the measured height is
                // truncated to an int before the fit check, e.g. 37.6 becomes 37.
                int disclaimerRows = 0;
                if (image.ShadeDistanceInfo.AdjustedDistance != null)
                {
                    shadeDisclaimer = string.Format("{0} ({1}). {2}",
                        TextMessages.ShadeHasBeenMathematical2,
                        image.ShadeDistanceInfo.AdjustedDistance,
                        TextMessages.ShadeDistanceDisclaimer);
                    disclaimerRows = (int)generateReport.MeasureString(shadeDisclaimer, FontType.Default).Height;
                }
                if (!string.IsNullOrWhiteSpace(shadeDisclaimer))
                {
                    if (verticalSpaceRemaining < disclaimerRows)
                    {
                        verticalSpaceRemaining = WritePageHeader(generateReport, pageInfo, false);
                    }
                    verticalSpaceRemaining -= generateReport.WriteLine(shadeDisclaimer, FontType.Default);
                }

                // Neither image helper returns the space it used, so WriteNotesSection receives
                // the value from before the image was drawn.
                if (UserConfiguration.GetSingleton().SideBySideImages)
                {
                    DrawSideBySideImages(generateReport, image, pageInfo, verticalSpaceRemaining);
                }
                else
                {
                    DrawSingleImage(generateReport, image, pageInfo, verticalSpaceRemaining);
                }

                WriteNotesSection(generateReport, report, pageInfo, verticalSpaceRemaining);
            }
        }

        /// <summary>
        /// Writes the composite image at its own pixel height, writing a fresh header first if that
        /// height exceeds the remaining space.
        /// </summary>
        private void DrawSingleImage(IGenerateReport generateReport, IProvideImageData image, BaseReportPageInfo pageInfo, float verticalSpaceRemaining)
        {
            Image imageToWrite = image.CompositeImage.GetImage();

            int verticalHeightToUse = imageToWrite.Height;

            if (verticalSpaceRemaining < verticalHeightToUse)
            {
                WritePageHeader(generateReport, pageInfo, false);
            }

            WriteImage(generateReport, imageToWrite, verticalHeightToUse, ImageSize.Normal);
        }

        /// <summary>
        /// The target height starts at the remaining space but is raised to at least 1000, so a
        /// nearly full page does not squeeze the pair. For example, with 400 left, the pair is
        /// sized for up to 1000; if it comes out taller than 400, it goes after a new header, and
        /// the height is reset to that header's returned space.
        /// </summary>
        private void DrawSideBySideImages(IGenerateReport generateReport, IProvideImageData image, BaseReportPageInfo pageInfo, float verticalSpaceRemaining)
        {
            var sizeAvailable = generateReport.UsableDocumentSize;
            sizeAvailable.Height = (int)verticalSpaceRemaining;

            Image tracedImage = image.TracedImage.GetImage();
            Image compositeImage = image.CompositeImage.GetImage();
            
            if (verticalSpaceRemaining < 1000)
                sizeAvailable.Height = 1000;

            Image concatenatedImages = ConcatenateImages(tracedImage, compositeImage, sizeAvailable);

            if (verticalSpaceRemaining < concatenatedImages.Height)
            {
                verticalSpaceRemaining = WritePageHeader(generateReport, pageInfo, false);
                sizeAvailable.Height = (int)verticalSpaceRemaining;
            }

            WriteImage(generateReport, concatenatedImages, sizeAvailable.Height, ImageSize.Normal);
        }

        /// <summary>
        /// Scales each image to exactly half the width, then shrinks both by one shared factor if
        /// the taller one exceeds the available height. Example: a width of 1000 gives 500 per
        /// half; a 2000x1500 traced image scales by 0.25 to 500x375, and a 1000x1000 composite
        /// scales by 0.5 to 500x500. With 400 available, the factor is 1.25, giving 400x300 and
        /// 400x400.
        /// </summary>
        private static Image ConcatenateImages(Image tracedImage, Image compositeImage, Size sizeAvailable)
        {
            int halfWidth = sizeAvailable.Width / 2;
            double tracedScale = ((double)halfWidth) / tracedImage.Width;
            double compositeScale = ((double)halfWidth) / compositeImage.Width;

            int tracedWidth = (int)(tracedImage.Width * tracedScale);
            int tracedHeight = (int)(tracedImage.Height * tracedScale);
            int compositeWidth = (int)(compositeImage.Width * compositeScale);
            int compositeHeight = (int)(compositeImage.Height * compositeScale);

            int maxHeight = Math.Max(tracedHeight, compositeHeight);
            if (maxHeight > sizeAvailable.Height)
            {
                // The height is too big (vertically) so scale the images even further
                float combinedScale = (float)maxHeight / sizeAvailable.Height;
                tracedWidth = (int)(tracedWidth / combinedScale);
                tracedHeight = (int)(tracedHeight / combinedScale);
                compositeWidth = (int)(compositeWidth / combinedScale);
                compositeHeight = (int)(compositeHeight / combinedScale);
            }

            maxHeight = Math.Max(tracedHeight, compositeHeight);

            // 24-bit RGB without alpha (libgdiplus cannot draw on RGB565); the white fill stands in
            // for transparency.
            Image combinedImage = new Bitmap(sizeAvailable.Width, maxHeight, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(combinedImage))
            {
                g.Clear(Color.White);

                // The traced image is right-aligned to the centre line, so any shrinking leaves
                // the gap on the left; in the example above it spans x=100 to 500.
                int xOffset = halfWidth - tracedWidth;
                g.DrawImage(tracedImage, xOffset, 0, tracedWidth, tracedHeight);

                // The composite always starts at the centre line, left-aligned in the right half.
                xOffset = halfWidth;
                g.DrawImage(compositeImage, xOffset, 0, compositeWidth, compositeHeight);
            }

            return combinedImage;
        }

        /// <summary>
        /// The SiteImagePage writes the report identifier and image title
        /// </summary>
        protected override float WritePageHeader(IGenerateReport generateReport, BaseReportPageInfo pageInfo, bool setBookmark)
        {
            float verticalSpaceRemaining = base.WritePageHeader(generateReport, pageInfo, setBookmark);

            // The layout identifier and the bold file-name line (with the directory stripped by
            // Path.GetFileName) each subtract the height they report.
            verticalSpaceRemaining -= generateReport.DrawLayoutIdentifier(_image.Index);

            string imageFileString = TextMessages.ImageFile;
            string name = Path.GetFileName(_image.OriginalFileName);
            string imageFile = string.Format("{0}: {1}", TextMessages.ImageFile, name);
            verticalSpaceRemaining -= generateReport.WriteLine(imageFile, FontType.Bold);

            if (setBookmark)
            {
                // Shown 1-based, so index 0 appears as 1; index -1 shows the not-available text
                // instead.
                string indexString = _image.Index == -1 ? TextMessages.NA : (_image.Index + 1).ToString(CultureInfo.CurrentCulture);
                generateReport.SetSubBookmark(string.Format("{0} {1}", imageFileString, indexString));
            }

            return verticalSpaceRemaining;
        }

        protected override List<ColumnData> GetColumnDataList()
        {
            return _image.ColumnData;
        }

        protected override List<AzimuthData> GetAzimuthDataList()
        {
            // Azimuths are in whole increments of (0, 10, 20, 30...350)
            // Even if user cannot trace them, we print something on the report
            return ConstrainToAngleTemplate(_image.AzimuthDataCollection);
        }

        protected override string GetNotes()
        {
            return _image.Notes;
        }
    }
}
