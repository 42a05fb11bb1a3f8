/*
 * Builds MultiImageTraceReport objects with synthetic traced dome photos for the tests by driving
 * the real WinForms controls in the order the editor and trace wizard use. TracedReport first
 * calls NewReport, which fills in the analysis settings, location, weather station, sunpath
 * template and a panel layout of one or four points. It then calls AddTrace once per band
 * elevation. AddTrace draws a plain photo and passes it through the cropping, resizing and tracer
 * controls. It clicks an outline onto the tracer, stores the traced, composite and analyzed data
 * in a new ReportImage, and reanalyzes the whole report. WithPluginColumns separately registers
 * plug-in columns with CalculationManager for the length of a callback and removes them
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BrinoTra.Controls;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using BrinoTra.Types;
using BrinoTra.Types.ColumnCalculations;
using BrinoTra.Types.ImageProcessing;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Tests
{
    /// <summary>
    /// Test helper: reports with traced images, built as the program builds them. The lines that
    /// BrinoTra.Main's report editor (ReportEditor: CommonInit, UpdateLocation,
    /// GetTemplateReference, CopyAnalysisSettingsToReport, CopyArrayConfigSettingsToReport), trace
    /// wizard (CreateTraceForm: the Crop, Calibrate and Tracer pages, MoveToNextPage,
    /// UpdateReportImageFromUI) and MainForm.CreateTrace run between the controls and
    /// BrinoTra.Types are repeated here, as BrinoTra.Main is not referenced; the outline is clicked
    /// on the tracer as the user does.
    /// </summary>
    public static class ReportFixtures
    {
        /// <summary>Sacramento, California; the packaged station closest to it is Sacramento's.</summary>
        public const double Latitude = 38.58, Longitude = -121.49;

        /// <summary>
        /// Magnetic declination of the site, about 13 degrees east (the editor asks BrinoTra.Main's
        /// Geomag70 for it).
        /// </summary>
        public const double Declination = 13.3;

        /// <summary>
        /// The photo's size and its horizon circle's radius (the dome lens of Fisheye.PointWRTLevel:
        /// 0.4 of the crop square).
        /// </summary>
        private const int PhotoSize = 400, HorizonRadius = 160;

        /// <summary>
        /// A single 15-degree band, so NewReport gets one elevation and builds the single-picture
        /// layout.
        /// </summary>
        public static MultiImageTraceReport OneTracedImageReport()
        {
            return TracedReport(15);
        }

        /// <summary>
        /// Two elevations make NewReport build the four-corner layout, and the two images take its
        /// first two points.
        /// </summary>
        public static MultiImageTraceReport TwoTracedImageReport()
        {
            return TracedReport(15, 30);
        }

        /// <summary>
        /// A report with one traced image per value: an obstruction band over the southern horizon
        /// (the top of the dome photo) up to that elevation in degrees.
        /// </summary>
        public static MultiImageTraceReport TracedReport(params double[] bandElevations)
        {
            // Zero elevations return a report with no images. The layout has one point for a
            // single elevation and four points for more than one. Each trace takes the next layout
            // point, so at most four elevations have a point to take.
            MultiImageTraceReport report = NewReport(bandElevations.Length > 1);
            // Elevations are traced in call order, and each AddTrace uses the current image count
            // to pick its layout point and file name.
            foreach (double elevation in bandElevations)
            {
                AddTrace(report, elevation);
            }
            return report;
        }

        /// <summary>ReportEditor: a new report with its General, Analysis Settings and Array Configuration pages accepted.</summary>
        private static MultiImageTraceReport NewReport(bool fourCorners)
        {
            // The configuration is a shared singleton, so its ReportType and AngleEstimatorScheme
            // at call time shape every report built here.
            UserConfiguration gs = UserConfiguration.GetSingleton();
            var report = new MultiImageTraceReport { ReportDate = DateTime.Now };
            // The tilt's use and its 20-degree angle are also passed to the template lookup below.
            var tiltAngle = new TiltAngle(WellKnownTiltUse.Normal, 20);
            report.AnalysisSettings = new AnalysisSettings(0.15, TiltMode.Fixed, tiltAngle, 180, Latitude, 180);
            report.ReportType = new ReportType(gs.ReportType);

            // ValidateLatLong and UpdateLocation
            var location = new CodedLocation(null, @"Latitude/Longitude", new CityStateLocation(string.Empty, string.Empty, string.Empty, Latitude, Longitude));
            var declinationData = new DeclinationData(Declination);
            // The station is the one closest to the fixture coordinates, and MilesFromSite below
            // is measured between this same location and station.
            report.AnalysisSettings.WeatherStation = WbanManager.DetermineClosestStation(location);

            // GetTemplateReference
            var wdf = report.WeatherData(report.AnalysisSettings, location);
            // The lookup uses the report's ViewMode as it stands before any image is traced. Its
            // TemplateInfo is copied into the report below and later supplies the hemisphere for
            // AddTrace's reference data.
            ReferenceTemplates templateReference = SunPathGenerator.GetTemplateReference(
                report.ViewMode, location, wdf, report.AnalysisSettings.TiltMode, tiltAngle.WellKnownTiltUse, tiltAngle.Angle, report.AnalysisSettings.Azimuth, null);

            // CopyAnalysisSettingsToReport
            report.Company = new Company { Name = "Fixture Solar", Footer1 = "Fixture Solar, Sacramento" };
            report.AnalysisSettings.MilesFromSite = location.MilesFrom(report.AnalysisSettings.WeatherStation);
            report.AngleEstimationScheme = gs.AngleEstimatorScheme;
            // The declination is kept as an invariant string; AddTrace parses it back to radians
            // to turn the tracer, and the save test compares this string.
            report.InvariantDeclination = declinationData.ToInvariantString();
            report.IsDirty = true;
            report.Location = location;
            report.Notes = "Synthetic site";
            report.TemplateInfo = templateReference.SunpathTemplate.TemplateInfo;
            report.Title = "Fixture site";

            // CommonInit, AddDefaultPanelPointsForSelectedConfig and CopyArrayConfigSettingsToReport
            using (var panelConfig = new PanelConfigurationControl { DataPointLimit = 4 })
            {
                Image panel = SystemPictureLayout.GetGenericPanelImage();
                panelConfig.SetImage(panel, 1, false);
                // Width and height are read from the control's image after SetImage, so the points
                // below are in that image's pixels.
                float w = panelConfig.Image.Width, h = panelConfig.Image.Height;
                // The corners sit at one eighth and seven eighths of the width and one sixth and
                // five sixths of the height, clockwise from top left. For an 800 by 600 image that
                // gives (100,100), (700,100), (700,500) and (100,500). A single point goes at the
                // centre.
                PointF[] points = fourCorners
                    ? new[] { new PointF(w / 8f, h / 6f), new PointF(7f * w / 8f, h / 6f), new PointF(7f * w / 8f, 5f * h / 6f), new PointF(w / 8f, 5f * h / 6f) }
                    : new[] { new PointF(w / 2f, h / 2f) };
                foreach (PointF point in points)
                {
                    // Each point's UniqueId is what AddTrace later links an image to, and what the
                    // save test compares after reopening.
                    panelConfig.LayoutDataPoints.Add(new LayoutDataPoint(GeneralHelpers.OriginF, point, h));
                }
                // The layout is taken out before the control is disposed at the end of the block;
                // KnownPictureLayout is then set on the result.
                report.SystemPictureLayout = panelConfig.ToSystemPictureLayout();
                report.SystemPictureLayout.KnownPictureLayout = fourCorners ? KnownPictureLayout.FourCorner : KnownPictureLayout.SinglePicture;
            }
            return report;
        }

        /// <summary>CreateTraceForm for a dome-unit photo, then MainForm.CreateTrace's reanalysis.</summary>
        private static void AddTrace(MultiImageTraceReport report, double bandElevation)
        {
            // The singleton supplies the trace colour and the TraceDiagramOnReport choice used
            // below.
            UserConfiguration config = UserConfiguration.GetSingleton();
            // The image knows its report from the start but joins report.Images only after
            // tracing.
            var reportImage = new ReportImage { Report = report, ImageSourceType = ImageSourceType.BrinoTraDomeUnit };
            // Every control is sized to the 400 by 400 photo.
            var size = new Size(PhotoSize, PhotoSize);
            // The photo and all four controls are disposed when this block ends, so each ImageInfo
            // copy is made inside it.
            using (Bitmap photo = SitePhoto())
            using (var croppingControl = new CroppingControl { Size = size })
            using (var imageResizer = new ImageResizer { Size = size, ReferencePointOptions = ReferencePointOptions.Enabled, ShowNoTraceZone = false })
            using (var diagramTracer = new DiagramTracer { Size = size, DrawCurve = true, DrawRegion = false, ReferencePointOptions = ReferencePointOptions.CompassMoveable, ShowNoTraceZone = true })
            using (var shadeDistance = new DiagramTracerAdjustor { Size = size, DistanceUnits = "ft", DrawCurve = true, DrawRegion = false, ReferencePointOptions = ReferencePointOptions.CompassMoveable, ShowNoTraceZone = false })
            {
                // Reference points are reset before any image is set, so level and compass start
                // from the resizer's defaults.
                imageResizer.ResetReferencePoints();
                diagramTracer.TraceColor = config.TraceColor;

                // Crop page, then the Calibrate page
                croppingControl.SetImage(photo, 1.0f, false);
                // The resizer gets the cropped image with the skew-adjusted crop rectangle and the
                // level centre; its raw level and compass offsets are then copied to the tracer.
                imageResizer.SetImage(croppingControl.Image, croppingControl.GetSkewAdjustedCropMarkRectangle(), croppingControl.LevelCenter);
                // This first tracer setup follows the Calibrate page; the Tracer page below sets
                // it up again with corrected offsets.
                diagramTracer.SetImage(imageResizer.Image, 1.0f, true);
                diagramTracer.LevelOffset = imageResizer.LevelOffset;
                diagramTracer.CompassOffset = imageResizer.CompassOffset;
                diagramTracer.SetReferenceDistance((float)imageResizer.GetReferenceDistance());
                diagramTracer.ClippingRectangle = imageResizer.ClippingRectangle;

                // Tracer page: InitDiagramTracer
                OffsetFactor levelOffset, compassOffset;
                // The offsets corrected for the clipping rectangle replace the raw ones assigned
                // on the Calibrate page.
                imageResizer.GetCorrectedReferencesBasedOnClippingRectangle(out levelOffset, out compassOffset);
                // Angle of the level-to-compass line measured from the positive Y axis.
                double imageAngle = GeneralHelpers.AngleForLine(imageResizer.GetLevelPoint(), imageResizer.GetCompassPoint(), Axis.PositiveY);
                DeclinationData declination;
                DeclinationData.TryParse(report.InvariantDeclination, out declination);
                // Both the declination and the image angle turn the tracer negatively. With 13.3
                // degrees (about 0.232 rad) and an image angle of 0, the tracer is turned by about
                // -0.232 rad.
                diagramTracer.ImageAngleInRadians = -declination.InRadians() - imageAngle;
                // The image is set again after the angle, then the offsets, reference distance and
                // clipping follow in the page's order.
                diagramTracer.SetImage(imageResizer.Image, 1.0f, true);
                diagramTracer.LevelOffset = levelOffset;
                diagramTracer.CompassOffset = compassOffset;
                // The reference distance is now the crop rectangle's height instead of the
                // resizer's distance.
                diagramTracer.SetReferenceDistance(croppingControl.GetSkewAdjustedCropMarkRectangle().Height);
                diagramTracer.ClippingRectangle = croppingControl.GetSkewAdjustedCropMarkRectangle();
                diagramTracer.ApplyCircularMask = true;
                // The no-trace region comes from the report's Fisheye sunpath template.
                diagramTracer.SetNoTraceRegionFromTemplate(GetTemplateReference(report, ImageType.Fisheye).SunpathTemplate);

                // The user clicks the band's lower edge across the dome, east to west, on the
                // photo as the tracer shows it (turned by the declination, scaled to fit).
                var bounds = new RectangleF(PointF.Empty, diagramTracer.ClientSize);
                // The level point in the tracer's client coordinates, where the clicks land.
                PointF level = diagramTracer.GetLevelPoint(bounds);
                // The on-screen level-to-compass distance over the same distance in image
                // coordinates, times the reference distance over the photo size, converts photo
                // pixels into client pixels. For example, 100 over 200 times 320 over 400 gives
                // 0.4.
                double scale = GeneralHelpers.DistanceBetweenPoints(level, diagramTracer.GetCompassPoint(bounds))
                    / GeneralHelpers.DistanceBetweenPoints(diagramTracer.GetLevelPoint(), diagramTracer.GetCompassPoint())
                    * diagramTracer.GetReferenceDistance() / PhotoSize;
                // Distance of the band's edge from the level point on a 400-pixel photo at azimuth
                // 0; the clicks go that far above the level point.
                double below = Fisheye.PointWRTLevel(0, bandElevation, PhotoSize).Y;
                // Half the horizon circle's chord at that height, shrunk to 90% so the ends stay
                // inside the circle. With below at 80, sqrt(25600 - 6400) is about 138.6, giving
                // about 124.7.
                double halfWidth = Math.Sqrt(HorizonRadius * HorizonRadius - below * below) * 0.9;
                // Seven clicks, i from -3 to 3, spaced evenly from -halfWidth to +halfWidth at one
                // height. With halfWidth 124.7 and scale 0.4 they are about 16.6 client pixels
                // apart.
                for (int i = -3; i <= 3; i++)
                {
                    // Coordinates are rounded because MouseEventArgs takes whole pixels.
                    Click(diagramTracer, (int)Math.Round(level.X + i * halfWidth / 3 * scale), (int)Math.Round(level.Y - below * scale));
                }
                // MoveToNextPage on the last page
                report.Images.Add(reportImage);
                report.Images.Sort(new ReportImageComparer());
                report.ViewMode = diagramTracer.ImageType;

                // UpdateReportImageFromUI (the Associate page picks the first free layout point)
                reportImage.AssociatedLayoutDataPoint = report.SystemPictureLayout.LayoutDataPoints[report.Images.Count - 1].UniqueId;
                reportImage.Enabled = true;
                diagramTracer.ShowNoTraceZone = false;
                shadeDistance.ShowNoTraceZone = false;
                // The adjustor is initialized from the tracer once its no-trace zone is hidden.
                // Its info is cloned so the image keeps its own copy, whose offsets are then
                // replaced by the resizer's uncorrected ones.
                shadeDistance.Initializer(diagramTracer);
                reportImage.ShadeDistanceInfo = (ShadeDistanceInfo)shadeDistance.ShadeDistanceInfo.Clone();
                reportImage.OriginalImage = new ImageInfo(imageResizer.Image);
                reportImage.ShadeDistanceInfo.CompassOffset = imageResizer.CompassOffset;
                reportImage.ShadeDistanceInfo.LevelOffset = imageResizer.LevelOffset;
                diagramTracer.DisplayDeciduousAreas = true;
                diagramTracer.UnHighlightDeciduousArea();
                shadeDistance.DisplayDeciduousAreas = true;
                reportImage.TraceToShow = config.TraceDiagramOnReport;
                reportImage.ClippingRectangle = new RectangleType(diagramTracer.ClippingRectangle);
                ReferenceTemplates templateReference = GetTemplateReference(report, diagramTracer.ImageType);
                // The composite bitmap is disposed once an ImageInfo has been made from it.
                using (Image image = diagramTracer.GetCompositeImage())
                {
                    reportImage.TracedImage = new ImageInfo(image);
                }
                // The composite image is captured before AnalyzeData, and the reference data is
                // disposed when the block ends.
                using (ReferenceImageData referenceData = diagramTracer.GetReferenceImageData(templateReference.SunpathTemplate, report.AngleEstimationScheme,
                    report.TemplateInfo.Hemisphere, config.TraceColor))
                {
                    reportImage.CompositeImage = new ImageInfo(referenceData.CompositeImage);
                    reportImage.AnalyzeData(referenceData, templateReference.SunpathTemplate);
                }
                // The dome image keeps no rectilinear data.
                reportImage.RectilinearData = null;
            }

            // MainForm.CreateTrace
            reportImage.OriginalFileName = "site" + report.Images.Count + ".jpg";
            // Reanalyzing after each add keeps the aggregate data covering every image traced so
            // far.
            report.ReanalyzeAllTraces();
            report.IsDirty = true;
        }

        /// <summary>
        /// MainForm.InitializePlugins: the plug-ins of the plug-in folder initialized with the host
        /// and their columns registered; MainForm.RemovePlugins' column removal afterwards.
        /// </summary>
        public static void WithPluginColumns(IHost host, Action<List<MELRIREXPlugin>> action)
        {
            // Every tool is initialized with the host, but only plug-ins whose PluginColumnData is
            // not null reach the action.
            var plugins = new List<MELRIREXPlugin>();
            var calculations = new List<PluginCalculation>();
            foreach (MELRIREXPluginBase tool in MELRIREXPluginProvider.Tools)
            {
                tool.InitializePlugin(host);
                var plugin = tool as MELRIREXPlugin;
                if (plugin != null && plugin.PluginColumnData != null)
                {
                    plugins.Add(plugin);
                    foreach (var column in plugin.PluginColumnData)
                    {
                        var calculation = new PluginCalculation(column.ColumnGuid, column.ColumnTitle,
                            column.ColumnDescription, column.ValueFormatStr, column.ColumnSummaryType, column.SummaryLines, column.ReportTypes, column.ColumnHeaderDelegate, column.ColumnDataDelegate);
                        // Each column becomes an enabled PluginCalculation, and it is recorded so
                        // the finally block removes exactly these.
                        CalculationManager.AddCalculationAndEnable(calculation);
                        calculations.Add(calculation);
                    }
                }
            }
            try
            {
                action(plugins);
            }
            finally
            {
                // Runs even if the action throws, so the plug-in columns do not remain registered
                // for later tests; the plug-ins stay initialized.
                calculations.ForEach(CalculationManager.RemoveCalculation);
            }
        }

        /// <summary>CreateTraceForm.GetTemplateReference</summary>
        private static ReferenceTemplates GetTemplateReference(MultiImageTraceReport report, ImageType viewMode)
        {
            // The same lookup as NewReport, but from the report's stored settings and location
            // with the chosen view mode.
            TiltAngle tiltAngle = report.AnalysisSettings.TiltAngle;
            return SunPathGenerator.GetTemplateReference(viewMode, report.Location, report.WeatherData(report.AnalysisSettings, report.Location),
                report.AnalysisSettings.TiltMode, tiltAngle.WellKnownTiltUse, tiltAngle.Angle, report.AnalysisSettings.Azimuth, null);
        }

        /// <summary>A plain dome photo: sky inside the horizon circle, ground outside it.</summary>
        private static Bitmap SitePhoto()
        {
            var photo = new Bitmap(PhotoSize, PhotoSize);
            using (Graphics g = Graphics.FromImage(photo))
            {
                g.Clear(Color.DarkOliveGreen);
                // The circle is centred at (200,200) with radius 160, so its bounding box runs
                // from 40 to 360 on both axes.
                g.FillEllipse(Brushes.LightSkyBlue, PhotoSize / 2 - HorizonRadius, PhotoSize / 2 - HorizonRadius, 2 * HorizonRadius, 2 * HorizonRadius);
            }
            return photo;
        }

        /// <summary>
        /// OnMouseDown and OnMouseUp are protected, so reflection calls them directly with a single
        /// left-button press, down before up. MethodInfo.Invoke dispatches virtually, so the
        /// control's own overrides handle the click.
        /// </summary>
        private static void Click(Control control, int x, int y)
        {
            foreach (string action in new[] { "Down", "Up" })
            {
                typeof(Control).GetMethod("OnMouse" + action, BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
            }
        }
    }
}
