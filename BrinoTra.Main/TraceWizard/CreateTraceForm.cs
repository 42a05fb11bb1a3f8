/*
 * A wizard dialog that takes one sun-path image through several steps and stores the outcome in a
 * ReportImage. The steps are associating the image with a layout data point, cropping, calibrating
 * the level and compass reference points, tracing shade, optionally marking deciduous areas, and
 * optionally shifting the survey position. Pages are entries in pageDataList: ShowPage moves the
 * chosen page's panel into panMain, sets the wizard buttons and runs that page's show callback.
 * The image passes from croppingControl to imageResizer to diagramTracer, and then to
 * shadeDistance on the Distance page; shouldUpdateImage marks when a new crop must be pushed down
 * that chain again. Clicking Next on the last page calls UpdateReportImageFromUI, which writes the
 * traces, images and analysis into ReportImage and closes the dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using BrinoTra.Controls;
using BrinoTra.Main.Resources;
using BrinoTra.Plugin.Types;
using BrinoTra.Types;
using BrinoTra.Types.ImageProcessing;
using BrinoTra.Types.Serialization;
using BrinoTra.Types.WdfFile;

namespace BrinoTra.Main.TraceWizard
{
    /// <summary>
    /// Wizard for starting a new sun trace, or modifying an existing sun trace
    /// </summary>
    public class CreateTraceForm : Form
    {
        /// <summary>
        /// Used only on the Calibrate page: an absolute level-location error above 1.0 shows a
        /// warning, but the user may still move on.
        /// </summary>
        private const double LevelErrorPercentLimit = 1.0; // percent of sunpath diameter

        // Variables that hold the Up/Down and Forward/Backward and Right/Left Adjustment values.
        private double upDown;
        /// <summary>
        /// Like upDown, this holds the last value reported by ucMoveDistance through
        /// Position_TextChanged; it is applied to the survey only when Adjust is clicked.
        /// </summary>
        private double forwardBackward;
        private double rightLeft;

        /// <summary>
        /// Pages in display order, indexed by currentPage. The rectilinear skip rules in
        /// MoveToNextPage and MoveToPreviousPage compare against indexes 1 and 2, so the first four
        /// entries must stay Associate, Crop, Calibrate and Tracer.
        /// </summary>
        private readonly List<PageData> pageDataList = new List<PageData>();
        /// <summary>
        /// Set once in Initialize and put back on btnNext whenever a page other than the last one
        /// is shown.
        /// </summary>
        private string NextButtonText;
        private string CreateReportButtonText;
        private ImageResizer imageResizer;
        /// <summary>
        /// True only when the form is built from a new image. It decides whether ReportImage is
        /// added to report.Images on finish, and whether the crop and reference-point reminder
        /// prompts are shown.
        /// </summary>
        private readonly bool newReport;
        /// <summary>
        /// One tracer instance serves both the Tracer and Deciduous pages; each page's show handler
        /// moves it into its own right-hand panel.
        /// </summary>
        private DiagramTracer diagramTracer;
        /// <summary>
        /// Tracer on the Distance page. UpdateReportImageFromUI saves its ShadeDistanceInfo, not
        /// diagramTracer's, so it must be initialised from diagramTracer before finishing.
        /// </summary>
        private DiagramTracerAdjustor shadeDistance;
        private CroppingControl croppingControl;
        /// <summary>
        /// These three flags are set only by the crop and reference-point events, and are read only
        /// by ValidateMovedReferencePoints.
        /// </summary>
        private bool imageCropped = false;
        private bool levelMoved = false;
        private bool compassMoved = false;
        /// <summary>
        /// Index into pageDataList; it starts on the Associate page.
        /// </summary>
        private int currentPage = 0;
        /// <summary>
        /// Set by ShowButtons when the Ok button is shown. It makes the next click on btnNext
        /// finish the wizard instead of advancing.
        /// </summary>
        private bool onLastPage;
        private MultiImageTraceReport report;
        private PanelConfigurationControl panelConfig;
        /// <summary>
        /// True when the cropped image has changed since imageResizer and diagramTracer were last
        /// fed. OnCalibratePageShow clears it after rebuilding them, and loading an existing image
        /// clears it so the stored calibration is not overwritten.
        /// </summary>
        private bool shouldUpdateImage;
        /// <summary>
        /// Font scaling can resize the form. The size captured before scaling, which Initialize may
        /// already have restored from config, is put back when the saved font scale matches the
        /// current one within 0.00001.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            UserConfiguration config = UserConfiguration.GetSingleton();
            SuspendLayout();
            Size oldSize = Size;

            // scale font and size
            WinFormScaleFont.ScaleFont(this, Font);

            // Restore the size if font size did not change

            if (Math.Abs(config.TraceFormFontScale - WinFormScaleFont.FontScale) < 0.00001)
            {
                Size = oldSize;
            }
            ResumeLayout();
        }
        /// <summary>
        /// Order matters: ReportImage must exist before InitializeLayoutDataPoints reads its
        /// association, and Initialize must run before croppingControl or diagramTracer is used.
        /// Dome-unit images go to the cropping control unchanged. Any other source is converted to
        /// a rectilinear image for the report latitude and passed to diagramTracer as saved
        /// rectilinear data, so cropping and calibration are not needed for it.
        /// </summary>
        public CreateTraceForm(MultiImageTraceReport report, Image traceImage, ImageSourceType imageSourceType)
        {
            this.report = report;
            ReportImage = new ReportImage { Report = report };
            ReportImage.ImageSourceType = imageSourceType;

            newReport = true;
            Initialize();
            InitializeLayoutDataPoints();

            if (imageSourceType == ImageSourceType.BrinoTraDomeUnit)
            {
                croppingControl.SetImage(traceImage, 1.0f, false);
            }
            else // iPhone App Provides A Rectilinear Image
            {
                ExactLocation location = report.Location;
                Image rectTraceImage = Rectilinear.IphoneAppToRectilinear(traceImage, location.Latitude);
                // The template composite built over the rectilinear image replaces rectTraceImage,
                // so the tracer receives that composite image.
                ReferenceTemplates templateReference = GetTemplateReference(ImageType.Rectilinear, rectTraceImage);

                rectTraceImage = templateReference.CompositeTemplate.ImageInfo.GetImage();

                RectilinearData rectData = new RectilinearData();
                rectData.SavedRectilinearImage = new ImageInfo(rectTraceImage);

                diagramTracer.InitRectilinearData(rectData);
            }
            // Makes the first visit to the Calibrate page copy the cropped image into imageResizer
            // and diagramTracer.
            shouldUpdateImage = true;
        }
        /// <summary>
        /// report is assigned first because Initialize reads report.SystemPictureLayout and
        /// report.ReportType. ReportImage stays null until UpdateFromExistingReportImage sets it,
        /// which must happen before InitializeLayoutDataPoints reads it.
        /// </summary>
        public CreateTraceForm(ReportImage existingReportImage)
        {
            report = existingReportImage.Report;
            newReport = false;
            Initialize();
            UpdateFromExistingReportImage(existingReportImage);
            InitializeLayoutDataPoints();
        }
        /// <summary>
        /// Reminder prompts about cropping and moving reference points appear only while creating a
        /// new image, not when editing one.
        /// </summary>
        private bool ShouldMoveReferencePoints
        {
            get { return newReport; }
        }
        /// <summary>
        /// Creates the code-built image controls and parents them into the designer panels, then
        /// wires their events and applies user settings. It builds the page list after panelConfig
        /// exists and sets the deciduous month defaults. The window size is restored only when the
        /// saved font scale equals the current one, so a size saved under another scale is not
        /// reused.
        /// </summary>
        private void Initialize()
        {
            InitializeComponent();
            UserConfiguration config = UserConfiguration.GetSingleton();

            NextButtonText = TextMessages.Next + ">>";
            CreateReportButtonText = TextMessages.CreateReport;
            // The selected index is cast from the configured enum value. UpdateReportImageFromUI
            // casts it back to TraceSelectionType, so the combo's item order must match that enum.
            cmbTemplateDiagram.SelectedIndex = (int)UserConfiguration.GetSingleton().TraceDiagramOnReport;

            imageResizer = new ImageResizer
            {
                Parent = panCalibrationRight, Dock = DockStyle.Fill, ReferencePointOptions = ReferencePointOptions.Enabled,
                ShowNoTraceZone = false
            };
            imageResizer.ResetReferencePoints();
            // Color.Empty here, and -1 for the width below, mean not configured, and the control
            // keeps its own default.
            if (config.LevelCompassConnectorColor != Color.Empty)
            {
                imageResizer.ConnectingLineColor = config.LevelCompassConnectorColor;
            }
            if (config.LevelCompassConnectorWidth != -1)
            {
                imageResizer.ConnectingLineWidth = config.LevelCompassConnectorWidth;
            }
            // This event drives levelMoved and compassMoved for the Calibrate-page reminder.
            imageResizer.ReferencePointMoved += ImageResizerReferencePointMoved;
            diagramTracer = new DiagramTracer
            {
                Parent = panTracerRight, DrawCurve = true, DrawRegion = false, Dock = DockStyle.Fill, ReferencePointOptions = ReferencePointOptions.CompassMoveable,
                ShowNoTraceZone = true
            };
            // The label's BackColor is the working trace color. It is passed to every
            // GetReferenceImageData call, so it must stay in step with the tracers.
            lblTraceColor.BackColor = config.TraceColor;
            diagramTracer.TraceColor = lblTraceColor.BackColor;

            shadeDistance = new DiagramTracerAdjustor
            {
                DistanceUnits = config.UseMetricUnits ? TextMessages.Meters : TextMessages.Feet, Parent = panDistanceRight, DrawCurve = true, DrawRegion = false,
                Dock = DockStyle.Fill, ReferencePointOptions = ReferencePointOptions.CompassMoveable, ShowNoTraceZone = false
            };

            croppingControl = new CroppingControl { Parent = panCropRight, Dock = DockStyle.Fill };
            // Any crop change marks the image as dirty, so the Calibrate page rebuilds its
            // controls on its next show.
            croppingControl.OnCropChanged += HandleCroppingChanged;

            panelConfig = new PanelConfigurationControl {Parent = panSystemPicture, Dock = DockStyle.Fill, EditingOptions = PanelEditingOptions.CanSelect};
            // Shows the system layout picture so the user can pick the data point this image
            // belongs to.
            panelConfig.SetImage(report.SystemPictureLayout.LayoutImage.GetImage(), 1.0f, true);
            panelConfig.LayoutDataPoints = report.SystemPictureLayout.LayoutDataPoints;
            BuildButtonsForPageMap();

            if (config.TraceFormMaximized)
            {
                WindowState = FormWindowState.Maximized;
            }
            else
            {
                Size configSize = config.TraceFormSize;

                if (configSize != Size.Empty && (Math.Abs(config.TraceFormFontScale - WinFormScaleFont.FontScale) < 0.00001))
                {
                    Size = config.TraceFormSize;
                }
                // The location is restored even when the size is not.
                Location = config.TraceFormLocation;
            }
            ucMoveDistance.Init(report);
            ucMoveDistance.PositionChanged += Position_TextChanged;

            btnResetShade.Enabled = false;
            btnAdjustShade.Enabled = false;

            Hemisphere hemisphere = report.TemplateInfo.Hemisphere;
            double latitude = report.Location.Latitude;
            // Month indexes come from config for this latitude. If nothing is selected (-1),
            // UpdateDeciduousHemisphereString supplies hemisphere-specific defaults.
            cmbDeciduousFirstMonth.SelectedIndex = config.GetDeciduousFirstMonth(latitude);
            cmbDeciduousLastMonth.SelectedIndex = config.GetDeciduousLastMonth(latitude);
            udDeciduousTransparency.Value = config.DeciduousTransparency;
            UpdateDeciduousHemisphereString(hemisphere);

            rectilinearAspectRatio1.RectilinearAspectRatioChanged += rectilinearAspectRatio1_RectilinearAspectRatioChanged;
        }

        /// <summary>
        /// The report may be null, and then nothing is done. Otherwise the new aspect ratio is
        /// saved and the rectilinear tracer image is rebuilt for the report latitude; the finally
        /// block restores the cursor even if that throws.
        /// </summary>
        private void rectilinearAspectRatio1_RectilinearAspectRatioChanged(object sender, int width, int height)
        {
            if (report != null)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    rectilinearAspectRatio1.Save();
                    diagramTracer.ResizeRectilinear(report.Location.Latitude);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }
        /// <summary>
        /// Sets the hemisphere label and fills only the month combos that have no selection.
        /// Southern gets first index 9 and last index 3; any other hemisphere gets first 3 and last
        /// 9. A month already chosen is left alone.
        /// </summary>
        private void UpdateDeciduousHemisphereString(Hemisphere hemisphere)
        {
            if (hemisphere == Hemisphere.Southern)
            {
                lblHemisphere.Text = EnumToString.Convert(hemisphere);
                if (cmbDeciduousFirstMonth.SelectedIndex == -1)
                {
                    cmbDeciduousFirstMonth.SelectedIndex = 9;
                }
                if (cmbDeciduousLastMonth.SelectedIndex == -1)
                {
                    cmbDeciduousLastMonth.SelectedIndex = 3;
                }
            }
            else
            {
                lblHemisphere.Text = EnumToString.Convert(hemisphere);
                if (cmbDeciduousFirstMonth.SelectedIndex == -1)
                {
                    cmbDeciduousFirstMonth.SelectedIndex = 3;
                }
                if (cmbDeciduousLastMonth.SelectedIndex == -1)
                {
                    cmbDeciduousLastMonth.SelectedIndex = 9;
                }
            }
        }
        /// <summary>
        /// Marks data points used by other images as unavailable in panelConfig. If this image has
        /// no association yet and exactly one point is free, that point is preselected; for
        /// example, with three points of which two are already taken, the third is selected. With
        /// two or more free points nothing is preselected.
        /// </summary>
        private void InitializeLayoutDataPoints()
        {
            List<LayoutDataPoint> availablePoints = new List<LayoutDataPoint>();
            foreach (LayoutDataPoint layoutPoint in report.SystemPictureLayout.LayoutDataPoints)
            {
                if (!IsAvailable(layoutPoint))
                {
                    panelConfig.UnavailableDataPoints.Add(layoutPoint);
                }
                else
                {
                    availablePoints.Add(layoutPoint);
                }
            }
            if (ReportImage.AssociatedLayoutDataPoint == Guid.Empty && availablePoints.Count == 1)
            {
                panelConfig.SelectDataPoint(availablePoints[0].UniqueId);
            }
        }
        /// <summary>
        /// The point already tied to this image counts as available first. This matters when
        /// editing, because the image is itself in report.Images and would otherwise block its own
        /// point. Any other image using the point makes it unavailable.
        /// </summary>
        private bool IsAvailable(LayoutDataPoint point)
        {
            if (ReportImage.AssociatedLayoutDataPoint == point.UniqueId)
            {
                return true;
            }
            foreach (ReportImage image in report.Images)
            {
                if (image.AssociatedLayoutDataPoint == point.UniqueId)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// wasReset means the point was put back by a reset, so the matching flag is cleared rather
        /// than set.
        /// </summary>
        private void ImageResizerReferencePointMoved(object sender, ReferencePointEnum referencePoint, bool wasReset)
        {
            switch (referencePoint)
            {
                case ReferencePointEnum.Level:
                    levelMoved = !wasReset; 
                    break;
                case ReferencePointEnum.Compass: 
                    compassMoved = !wasReset; 
                    break;
            }
        }
        /// <summary>
        /// Loads a stored image into the page controls. With rectilinear data, a clone goes
        /// straight into diagramTracer. Without it, the original image is rebuilt through the
        /// cropping and resizing controls, and their offsets, reference distance and clipping are
        /// copied onto diagramTracer. Either way shadeDistance gets the cloned ShadeDistanceInfo.
        /// </summary>
        private void UpdateFromExistingReportImage(ReportImage existingReportImage)
        {
            report = existingReportImage.Report;
            ReportImage = existingReportImage;
            // The pages edit copies of the trace, so Cancel leaves the report image as it was.
            ShadeDistanceInfo editedShadeDistance = (ShadeDistanceInfo)ReportImage.ShadeDistanceInfo.Clone();

            txtPictureNotes.Text = ReportImage.Notes;
            cmbTemplateDiagram.SelectedIndex = (int)existingReportImage.TraceToShow;
            panelConfig.SelectDataPoint(existingReportImage.AssociatedLayoutDataPoint);
            if (ReportImage.RectilinearData != null)
            {
                // Cloned so that changes made in the wizard do not reach the stored rectilinear
                // data unless the user finishes.
                diagramTracer.InitRectilinearData((RectilinearData)ReportImage.RectilinearData.Clone());
                diagramTracer.CompassOffset = editedShadeDistance.CompassOffset;
                diagramTracer.ShadeDataPoints = editedShadeDistance.ShadeDataPoints;
                diagramTracer.ClippingRectangle = ReportImage.ClippingRectangle.ToRectangleF();
            }
            else
            {
                InitControlFromOriginalImage();
                diagramTracer.SetImage(imageResizer.Image, 1.0f, true);
                diagramTracer.CompassOffset = imageResizer.CompassOffset;
                diagramTracer.LevelOffset = imageResizer.LevelOffset;
                diagramTracer.ShadeDataPoints = editedShadeDistance.ShadeDataPoints;
                float referenceDistance = (float) imageResizer.GetReferenceDistance();
                diagramTracer.SetReferenceDistance(referenceDistance);
                diagramTracer.Invalidate();
                diagramTracer.ClippingRectangle = imageResizer.ClippingRectangle;
            }

            // shadeDistance holds the editable clone made above; UpdateReportImageFromUI later
            // clones it again into ReportImage.
            shadeDistance.ShadeDistanceInfo = editedShadeDistance;

            // Cleared so the first Calibrate visit keeps the loaded calibration; only a crop
            // change sets it again.
            shouldUpdateImage = false;

            if (MayUseDeciduous(report.ReportType) && existingReportImage.DeciduousShadeArea != null)
            {
                diagramTracer.DeciduousAreas = (ShadeAreaInfo)ReportImage.DeciduousShadeArea.Clone();

                // The NumericUpDown accepts only 1 to 99, and the month combos only indexes 0 to
                // 11. A stored value outside those ranges throws here, the catch swallows it, and
                // the remaining fields keep the config defaults from Initialize.
                try
                {
                    udDeciduousTransparency.Value = existingReportImage.DeciduousShadeArea.Transparency;
                    cmbDeciduousFirstMonth.SelectedIndex = existingReportImage.DeciduousShadeArea.FirstMonth;
                    cmbDeciduousLastMonth.SelectedIndex = existingReportImage.DeciduousShadeArea.LastMonth;
                    UpdateDeciduousHemisphereString(report.TemplateInfo.Hemisphere);
                }
                catch
                {
                    //Reading Deciduous Shade Area values failed
                }
            }
        }
        /// <summary>
        /// Puts the original picture and its stored clipping rectangle into the cropping control,
        /// then feeds the skew-adjusted crop to imageResizer. The stored level and compass offsets
        /// are applied after SetImage, and only when they are not null, so they are the values left
        /// on imageResizer.
        /// </summary>
        private void InitControlFromOriginalImage()
        {
            //Set up the clipping rectangle and referencing
            croppingControl.SetImage(ReportImage.OriginalImage.GetImage(), 1.0f,true);
            croppingControl.SetCropMarkRectangle(ReportImage.ClippingRectangle.ToRectangleF());
            imageResizer.SetImage(croppingControl.Image, croppingControl.GetSkewAdjustedCropMarkRectangle(), croppingControl.LevelCenter);
            if (ReportImage.ShadeDistanceInfo.LevelOffset != null)
            {
                imageResizer.LevelOffset = ReportImage.ShadeDistanceInfo.LevelOffset;
            }
            if (ReportImage.ShadeDistanceInfo.CompassOffset != null)
            {
                imageResizer.CompassOffset = ReportImage.ShadeDistanceInfo.CompassOffset;
            }
        }
        /// <summary>
        /// Fixed order: Associate, Crop, Calibrate and Tracer. Deciduous is added only when
        /// MayUseDeciduous allows it, and Distance only when rectilinear use is configured. The
        /// last page therefore varies; for example, with neither optional page, Tracer is last and
        /// its Next button finishes the wizard.
        /// </summary>
        private void BuildButtonsForPageMap()
        {
            pageDataList.Clear();
            // Associate has no show callback; ShowPage checks for null before calling one.
            pageDataList.Add(new PageData(CreateTracePage.Associate, panAssociation, tabAssociation, null));
            pageDataList.Add(new PageData(CreateTracePage.Crop, panCrop, tabCrop, OnCropPageShow));
            pageDataList.Add(new PageData(CreateTracePage.Calibrate, panCalibrate, tabCalibrate, OnCalibratePageShow));
            pageDataList.Add(new PageData(CreateTracePage.Tracer, panTracer, tabTracer, OnTracerPageShow));
            if (MayUseDeciduous(report.ReportType))
            {
                pageDataList.Add(new PageData(CreateTracePage.Deciduous, panDeciduous, tabDeciduous, OnDeciduousPageShow));
            }
            UserConfiguration config = UserConfiguration.GetSingleton();
            if(config.UseRectilinear)
            {
                pageDataList.Add(new PageData(CreateTracePage.Distance, panDistance, tabDistance, OnDistancePageShow));
            }
        }
        /// <summary>
        /// Set by the constructors and filled in by UpdateReportImageFromUI; the caller reads it
        /// after the dialog returns OK.
        /// </summary>
        public ReportImage ReportImage { get; private set; }
        /// <summary>
        /// currentPage is still 0, so ShowPage parks page 0's panel in its tab and then moves it
        /// into panMain.
        /// </summary>
        private void SunTraceWizardMainForm_Load(object sender, EventArgs e)
        {
            ShowPage(currentPage, PageDirection.Next);
        }
        /// <summary>
        /// Validates the current page before moving on. Tracer needs at least two points, Associate
        /// needs a selected data point, and Calibrate only warns. For example, an error of -1.4 is
        /// above the 1.0 limit in absolute value, so it is reported as "-1.4" and the move still
        /// goes ahead. New images may then get a Yes/No reminder, and answering No stays on the
        /// page.
        /// </summary>
        private void BtnNextClick(object sender, EventArgs e)
        {
            if (pageDataList[currentPage].CreateTracePage == CreateTracePage.Tracer)
            {
                if (!ValidateTracerPage()) //Validate the Tracer Page for minmum defined points
                {
                    return;
                }

            }
            else if (pageDataList[currentPage].CreateTracePage == CreateTracePage.Associate)
            {
                if (!ValidateAssociatePage()) //Validate the Association Page for an associated layout point
                {
                    return;
                }
            }
            else if (pageDataList[currentPage].CreateTracePage == CreateTracePage.Calibrate)
            {
                double levelLocationErrorPercent = imageResizer.GetLevelLocationErrorPercent();
                if (Math.Abs(levelLocationErrorPercent) > LevelErrorPercentLimit)
                {
                    MessageBox.Show(String.Format(CultureInfo.CurrentCulture, TextMessages.YourLevelLocationIndicat, levelLocationErrorPercent.ToString("0.0", CultureInfo.CurrentCulture)), 
                         TextMessages.LevelLocationConcerns, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
            bool allowMove = true;
            if (ShouldMoveReferencePoints)
            {
                allowMove = ValidateMovedReferencePoints();
            }
            if (allowMove)
            {
                MoveToNextPage();
            }
        }
        /// <summary>
        /// Blocks leaving the first page until a layout data point is selected;
        /// UpdateReportImageFromUI later reads its UniqueId.
        /// </summary>
        private bool ValidateAssociatePage()
        {
            if (panelConfig.SelectedDataPoint == null)
            {
                MessageBox.Show(TextMessages.YouMustAssociateThisTrac, TextMessages.AssociationRequired, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return false;
            }
            return true;
        }
        /// <summary>
        /// A trace needs at least two data points before the wizard moves past the Tracer page.
        /// </summary>
        private bool ValidateTracerPage()
        {
            if (diagramTracer.DataPointCount < 2)
            {
                MessageBox.Show(TextMessages.YouMustDefineAtLeastTwoD, TextMessages.NotEnoughDataPoints, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns the user's Yes/No answer when the crop was never changed on the Crop page, or
        /// when either reference point is still unmoved on Calibrate. Every other page, or a page
        /// whose actions were done, returns true.
        /// </summary>
        private bool ValidateMovedReferencePoints()
        {
            switch (pageDataList[currentPage].CreateTracePage)
            {
                case CreateTracePage.Crop:
                    if (!imageCropped)
                    {
                        return MessageBox.Show(TextMessages.ImagesNeedToBeProperlyCr, TextMessages.CroppingSuggested, 
                            MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
                    }   
                    break;
                case CreateTracePage.Calibrate:
                    if (!levelMoved || !compassMoved) //Give movement reminder warning if any reference point was not moved
                    {
                        return MessageBox.Show(TextMessages.InOrderToProperlyAnalyze, TextMessages.ReferencePointConfigurat, 
                            MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
                    }
                    break;
            }
            return true;
        }
        /// <summary>
        /// The Next text is put back because leaving the last page should drop the create-report
        /// label.
        /// </summary>
        private void BtnPreviousClick(object sender, EventArgs e)
        {
            btnNext.Text = NextButtonText;
            MoveToPreviousPage();
        }
        /// <summary>
        /// The panel being left goes back to its TabPage and the new one is placed in panMain.
        /// Buttons depend only on the index: index 0 hides Previous, and the last index turns Next
        /// into Ok. The page callback runs last, so it can override the button text that
        /// ShowButtons set.
        /// </summary>
        private void ShowPage(int pageToShow, PageDirection pageDirection)
        {
            WizardButton[] firstPageButtons = new[] { WizardButton.Next, WizardButton.Cancel };
            WizardButton[] normalButtons = new [] { WizardButton.Previous, WizardButton.Next, WizardButton.Cancel };
            WizardButton[] lastPageButtons = new [] { WizardButton.Previous, WizardButton.Ok, WizardButton.Cancel };
            pageDataList[currentPage].Panel.Parent = pageDataList[currentPage].TabPage; //Re-park the current panel
            currentPage = pageToShow;
            PageData pageData = pageDataList[currentPage];//Show the next panel
            WizardButton[] buttonsToShow;
            if (currentPage == 0)
            {
                buttonsToShow = firstPageButtons; 
            }
            else if (currentPage == pageDataList.Count - 1)
            {
                buttonsToShow = lastPageButtons; 
            }
            else
            {
                buttonsToShow = normalButtons; 
            }

            pageData.Panel.Parent = panMain;

            ShowButtons(buttonsToShow);

            if (pageData.OnPageShow != null)
            {
                pageData.OnPageShow(pageDirection);
            }
        }
        /// <summary>
        /// Disables Next, Previous and Cancel, clears onLastPage, then enables only the listed
        /// buttons. Ok reuses btnNext with the create-report text and marks the last page. btnHelp
        /// is not touched.
        /// </summary>
        private void ShowButtons(params WizardButton[] buttonsToShow)
        {
            btnNext.Enabled = false;
            btnPrevious.Enabled = false;
            btnCancel.Enabled = false;
            onLastPage = false;
            foreach (WizardButton button in buttonsToShow)
            {
                switch (button)
                {
                    case WizardButton.Previous:
                        btnPrevious.Enabled = true;
                        break;
                    case WizardButton.Next:
                        btnNext.Text = TextMessages.Next + ">>";
                        btnNext.Enabled = true;
                        break;
                    case WizardButton.Ok:
                        btnNext.Text = CreateReportButtonText;
                        btnNext.Enabled = true;
                        onLastPage = true;
                        break;
                    case WizardButton.Cancel:
                        btnCancel.Enabled = true;
                        break;
                }
            }
        }
        /// <summary>
        /// On the last page, a new image is added to the report and the list is re-sorted before
        /// UpdateReportImageFromUI fills it in; setting DialogResult then closes the modal form. On
        /// any other page the next index is shown, except that rectilinear tracing jumps past Crop
        /// and Calibrate. For example, from Associate, page 1 becomes page 3. The finally block
        /// restores the cursor if either path throws.
        /// </summary>
        private void MoveToNextPage()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                if (onLastPage)
                {
                    if (newReport) //We are creating a new report image
                    {
                        MultiImageTraceReport parentReport = ReportImage.Report;
                        parentReport.Images.Add(ReportImage);
                        parentReport.Images.Sort(new ReportImageComparer());
                    }
                    ReportImage.Report.ViewMode = diagramTracer.ImageType;

                    UpdateReportImageFromUI();
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    //inserted for notfisheye
                    int nextPage = GetNextPage;
                    if (diagramTracer.ImageType == ImageType.Rectilinear)
                    {
                        if (nextPage == 2 || nextPage == 1)  //CP or CR
                        {
                            nextPage = 3; //change next page to Tracer, 3
                        }
                    }
                    ShowPage(nextPage, PageDirection.Next);
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Mirrors the forward skip: for a rectilinear image, Previous from Tracer (page 3) would
        /// reach 2, which is turned into 0, Associate.
        /// </summary>
        private void MoveToPreviousPage()
        {

            int prevPage = GetPreviousPage;
            if (diagramTracer.ImageType == ImageType.Rectilinear)
            {
                if (prevPage == 2 || prevPage == 1)  //CP or CR
                {
                    prevPage = 0; //change previous page to Associate, 0
                }
            }
            ShowPage(prevPage, PageDirection.Previous);
        }
        /// <summary>
        /// Clamped: on the last index it returns the same index rather than running past the end of
        /// pageDataList.
        /// </summary>
        private int GetNextPage
        {
            get
            {
                int page = currentPage + 1;
                if (page >= pageDataList.Count)
                {
                    return currentPage;
                }
                return page;
            }
        }
        /// <summary>
        /// Clamped at 0 so Previous on the first page cannot produce a negative index.
        /// </summary>
        private int GetPreviousPage
        {
            get
            {                
                int page = currentPage - 1;
                if (page < 0)
                {
                    return 0;
                }
                return page;
            }
        }
        private void OnCropPageShow(PageDirection pageDirection)
        {
            btnNext.Text = NextButtonText;
            croppingControl.Select();
        }
        /// <summary>
        /// Records both that the image must be pushed to the later controls again and that the crop
        /// reminder is no longer needed.
        /// </summary>
        private void HandleCroppingChanged(object sender, EventArgs e)
        {
            shouldUpdateImage = true;
            imageCropped = true;
        }
        /// <summary>
        /// When the crop changed, imageResizer is rebuilt from the skew-adjusted crop. Its level
        /// and compass offsets, reference distance and clipping rectangle are then copied to
        /// diagramTracer so the Tracer page starts from the new calibration. Clearing the flag
        /// keeps later visits from undoing calibration work.
        /// </summary>
        private void OnCalibratePageShow(PageDirection pageDirection)
        {
            btnNext.Text = NextButtonText;

            //Setup imageResizer if the image was updated
            if (shouldUpdateImage)
            {
                imageResizer.SetImage(croppingControl.Image, croppingControl.GetSkewAdjustedCropMarkRectangle(), croppingControl.LevelCenter);
                diagramTracer.SetImage(imageResizer.Image, 1.0f, true);
                diagramTracer.LevelOffset = imageResizer.LevelOffset;
                diagramTracer.CompassOffset = imageResizer.CompassOffset;
                diagramTracer.SetReferenceDistance((float)imageResizer.GetReferenceDistance());
                diagramTracer.ClippingRectangle = imageResizer.ClippingRectangle;
                shouldUpdateImage = false;
            }

            imageResizer.Select();
        }
        /// <summary>
        /// Copies everything from the pages into ReportImage: notes, association, shade-distance
        /// data, offsets, trace choice, clipping and deciduous settings. It then renders the traced
        /// and composite images, runs AnalyzeData against the sunpath template, and stores or
        /// clears the rectilinear data. If the survey was moved, the pre-move images are kept as
        /// the Original images and a readable adjustment string is built.
        /// </summary>
        private void UpdateReportImageFromUI()
        {
            ReportImage.Notes = txtPictureNotes.Text;
            ReportImage.AssociatedLayoutDataPoint = panelConfig.SelectedDataPoint.UniqueId;
            ReportImage.Enabled = true;

            // The configured setting is used here, not diagramTracer.ImageType.
            bool rectilinear = UserConfiguration.GetSingleton().UseRectilinear;

            // No reachable area markers during image traces
            diagramTracer.ShowNoTraceZone = false;
            shadeDistance.ShowNoTraceZone = false;

            // Without rectilinear use the Distance page does not exist, so shadeDistance has never
            // been initialised from the final trace and must be initialised here. With it,
            // Distance is the last page and its forward show has already called InitShadeDistance.
            if (!rectilinear)
            {
                //reinserted to fix any moves of the dataPoints
                shadeDistance.Initializer(diagramTracer);
            }

            
            // Cloned so ReportImage does not share the shadeDistance control's working object.
            // When imageResizer holds an image, its offsets overwrite the cloned ones.
            ReportImage.ShadeDistanceInfo = (ShadeDistanceInfo)shadeDistance.ShadeDistanceInfo.Clone();
            if (imageResizer.Image != null)
            {
                ReportImage.OriginalImage = new ImageInfo(imageResizer.Image);
                ReportImage.ShadeDistanceInfo.CompassOffset = imageResizer.CompassOffset;
                ReportImage.ShadeDistanceInfo.LevelOffset = imageResizer.LevelOffset;
            }
            diagramTracer.DisplayDeciduousAreas = true;
            diagramTracer.UnHighlightDeciduousArea();
            shadeDistance.DisplayDeciduousAreas = true;
            // The combo index becomes the enum value directly, which relies on the item order
            // matching TraceSelectionType.
            ReportImage.TraceToShow = (TraceSelectionType)cmbTemplateDiagram.SelectedIndex;
            ReportImage.ClippingRectangle = new RectangleType(diagramTracer.ClippingRectangle);

            // Saves the deciduous area from diagramTracer itself, not a copy, and also stores the
            // months and transparency in user configuration for the next trace.
            if (MayUseDeciduous(report.ReportType))
            {
                ReportImage.DeciduousShadeArea = diagramTracer.DeciduousAreas;
                ReportImage.DeciduousShadeArea.FirstMonth = cmbDeciduousFirstMonth.SelectedIndex;
                ReportImage.DeciduousShadeArea.LastMonth = cmbDeciduousLastMonth.SelectedIndex;
                ReportImage.DeciduousShadeArea.Transparency = (int)udDeciduousTransparency.Value;
                UserConfiguration config = UserConfiguration.GetSingleton();
                config.SetDeciduousFirstMonth(cmbDeciduousFirstMonth.SelectedIndex);
                config.SetDeciduousLastMonth(cmbDeciduousLastMonth.SelectedIndex);
                config.DeciduousTransparency = (int)udDeciduousTransparency.Value;
                config.Save();
            }
            // Built from the report's analysis settings, weather data and location for the current
            // image type, and shared by both branches below.
            ReferenceTemplates templateReference = GetTemplateReference(diagramTracer.ImageType);

            // With the survey moved, the previous traced and composite images are kept as
            // originals. AdjustedDistance then lists up/down, right/left and forward/backward. For
            // example, UpDown 2, RightLeft -1.5 and ForwardBackward 0 in the northern hemisphere
            // give "2 <unit> Up, 1.5 <unit> West, 0 <unit> North". Zero counts as non-negative and
            // takes the first direction of each pair.
            if (ReportImage.ShadeDistanceInfo.MovedDataPoints)
            {
                ReportImage.OriginalTracedImage = ReportImage.TracedImage;
                ReportImage.OriginalCompositeImage = ReportImage.CompositeImage;
                //added the adjustment strings to the ShadeDistanceInfo
                string targetUnits = UserConfiguration.GetSingleton().UseMetricUnits ? TextMessages.Meters : TextMessages.Feet;
                double distance = ReportImage.ShadeDistanceInfo.UpDown;
                string value = Math.Abs(distance).ToString("0.#", CultureInfo.CurrentCulture);
                value += " " + targetUnits + " " + (distance >= 0 ? TextMessages.Up : TextMessages.Down);

                Hemisphere hemisphere = report.TemplateInfo.Hemisphere;

                string[] verticalDirections = new string[2];
                string[] horizontalDirections = new string[2];
                // The southern hemisphere swaps both direction pairs, so positive RightLeft reads
                // West and positive ForwardBackward reads South.
                if (hemisphere == Hemisphere.Southern)
                {
                    verticalDirections[0] = TextMessages.South;
                    verticalDirections[1] = TextMessages.North;
                    horizontalDirections[0] = TextMessages.West;
                    horizontalDirections[1] = TextMessages.East;
                }
                else
                {
                    verticalDirections[0] = TextMessages.North;
                    verticalDirections[1] = TextMessages.South;
                    horizontalDirections[0] = TextMessages.East;
                    horizontalDirections[1] = TextMessages.West;
                }

                distance = ReportImage.ShadeDistanceInfo.RightLeft;
                value += ", " + Math.Abs(distance).ToString("0.#", CultureInfo.CurrentCulture);
                value += " " + targetUnits + " " + (distance >= 0 ? horizontalDirections[0] : horizontalDirections[1]);

                distance = ReportImage.ShadeDistanceInfo.ForwardBackward;
                value += ", " + Math.Abs(distance).ToString("0.#", CultureInfo.CurrentCulture);
                value += " " + targetUnits + " " + (distance >= 0 ? verticalDirections[0] : verticalDirections[1]);
                ReportImage.ShadeDistanceInfo.AdjustedDistance = value;
                //end adjusted distance strings

                using (Image image = shadeDistance.GetCompositeImage())
                {
                    ReportImage.TracedImage = new ImageInfo(image);
                }
                using (ReferenceImageData adjustedReferenceData = shadeDistance.GetReferenceImageData(templateReference.SunpathTemplate, 
                    report.AngleEstimationScheme, report.TemplateInfo.Hemisphere, lblTraceColor.BackColor))
                {
                    // The composite shown depends on the selection. TemplateAndDiagram uses the
                    // sunpath composite, and DiagramOnly uses a second render against the
                    // angle-estimator template. Analysis always uses the sunpath data.
                    if (ReportImage.TraceToShow == TraceSelectionType.TemplateAndDiagram)
                    {
                        ReportImage.CompositeImage = new ImageInfo(adjustedReferenceData.CompositeImage);
                    }
                    ReportImage.AnalyzeData(adjustedReferenceData, templateReference.SunpathTemplate);
                }
                if (ReportImage.TraceToShow == TraceSelectionType.DiagramOnly)
                {
                    using (ReferenceImageData adjustedReferenceData = shadeDistance.GetReferenceImageData(TemplateDataManager.GetAngleEstimatorTemplateReference(report.
                        TemplateInfo.Hemisphere), report.AngleEstimationScheme, report.TemplateInfo.Hemisphere, lblTraceColor.BackColor))
                    {
                        ReportImage.CompositeImage = new ImageInfo(adjustedReferenceData.CompositeImage);

                    }
                }
            }
            else
            {
                // Without a survey move, images and analysis come from diagramTracer instead of
                // shadeDistance, and the Original images are left unchanged.
                using (Image image = diagramTracer.GetCompositeImage())
                {
                    ReportImage.TracedImage = new ImageInfo(image);
                }
                using (ReferenceImageData referenceData = diagramTracer.GetReferenceImageData(templateReference.SunpathTemplate, report.AngleEstimationScheme, 
                    report.TemplateInfo.Hemisphere, lblTraceColor.BackColor))
                {
                    if (ReportImage.TraceToShow == TraceSelectionType.TemplateAndDiagram)
                    {
                        ReportImage.CompositeImage = new ImageInfo(referenceData.CompositeImage);
                    }
                    ReportImage.AnalyzeData(referenceData, templateReference.SunpathTemplate);
                    
                }
                if(ReportImage.TraceToShow == TraceSelectionType.DiagramOnly)
                {
                    using (ReferenceImageData referenceData = diagramTracer.GetReferenceImageData(TemplateDataManager.GetAngleEstimatorTemplateReference(report.TemplateInfo.Hemisphere), 
                        report.AngleEstimationScheme, report.TemplateInfo.Hemisphere, lblTraceColor.BackColor))
                    {
                        ReportImage.CompositeImage = new ImageInfo(referenceData.CompositeImage);
                        
                    }
                }
            }
            // Fisheye traces drop any rectilinear data. Otherwise shadeDistance's data is stored
            // along with its cropped image as the saved rectilinear image.
            if (shadeDistance.ImageType == ImageType.Fisheye)
            {
                ReportImage.RectilinearData = null;
            }
            else
            {
                ReportImage.RectilinearData = shadeDistance.RectilinearData;
                ReportImage.RectilinearData.SavedRectilinearImage = new ImageInfo(shadeDistance.GetCroppedImage); //Saving the right size
            }
        }
        /// <summary>
        /// The configuration flag enables deciduous shading for every report type. Otherwise it is
        /// allowed only when the invariant type name contains "Thermal" or "Ecological", matched
        /// case-sensitively.
        /// </summary>
        private static bool MayUseDeciduous(ReportType reportType)
        {
            UserConfiguration config = UserConfiguration.GetSingleton();
            if (config.EnableDeciduousShadingForPV)
            {
                return true;
            }
            return reportType.InvariantTypeName.Contains("Thermal") || reportType.InvariantTypeName.Contains("Ecological");
        }
        /// <summary>
        /// Overload for callers that have no source image to pass.
        /// </summary>
        private ReferenceTemplates GetTemplateReference(ImageType viewMode)
        {
            return GetTemplateReference(viewMode, null);
        }
        /// <summary>
        /// Gathers tilt, azimuth, weather data and location from the report and asks
        /// SunPathGenerator for the reference templates of the given view mode.
        /// </summary>
        private ReferenceTemplates GetTemplateReference(ImageType viewMode, Image originalImage)
        {
            TiltAngle tiltAngle = report.AnalysisSettings.TiltAngle;
            TiltMode tiltMode = report.AnalysisSettings.TiltMode;
            double azimuth = report.AnalysisSettings.Azimuth;
            WdfFile wdfFile = report.WeatherData(report.AnalysisSettings, report.Location);
            ReferenceTemplates templateReference = SunPathGenerator.GetTemplateReference(viewMode, report.Location, wdfFile, tiltMode, tiltAngle.WellKnownTiltUse,
                tiltAngle.Angle, azimuth, originalImage);
            return templateReference;
        }
        /// <summary>
        /// When the stored declination cannot be parsed, the error is logged, shown to the user,
        /// and raised as InvalidReportException. That exception leaves InitDiagramTracer and the
        /// page change in progress; MoveToNextPage's finally block still restores the cursor.
        /// </summary>
        private DeclinationData GetDeclinationData()
        {
            DeclinationData declination;
            if (!DeclinationData.TryParse(report.InvariantDeclination, out declination))
            {
                Logger.LogError("[CreateTraceForm::GetDeclinationData] Bad declination format: " + report.InvariantDeclination);
                string message = string.Format(CultureInfo.CurrentCulture, TextMessages.EncounteredErrorWhileTry, Logger.LogFileFullPath);
                MessageBox.Show(message, TextMessages.DeclinationFormatError, MessageBoxButtons.OK, 
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                throw new InvalidReportException();
            }
            return declination;
        }
        /// <summary>
        /// Going forward, the fisheye tracer is rebuilt from the calibration. The image is
        /// converted to rectilinear only when configured, not already stored as rectilinear, and
        /// still fisheye. Going back from a later page, a moved survey is reset so tracing works on
        /// the unmoved data. The shared tracer is then moved here with deciduous regions hidden,
        /// and the aspect-ratio box appears only for rectilinear images.
        /// </summary>
        private void OnTracerPageShow(PageDirection pageDirection)
        {
            if (pageDirection == PageDirection.Next)
            {
                InitDiagramTracer();
                if (ReportImage.RectilinearData == null && UserConfiguration.GetSingleton().UseRectilinear && diagramTracer.ImageType == ImageType.Fisheye)
                {
                    diagramTracer.ConvertFisheyeToRectilinear(report.Location.Latitude);
                }
            }
            else if (pageDirection == PageDirection.Previous)
            {
                if (shadeDistance.ShadeDistanceInfo != null && shadeDistance.ShadeDistanceInfo.MovedDataPoints)
                {
                    ResetShadeDistance();
                }
            }
            diagramTracer.Parent = panTracerRight;

            diagramTracer.DisplayDeciduousAreas = false;
            diagramTracer.DeciduousRegionState(false);

            if(diagramTracer.ImageType == ImageType.Fisheye)
            {
                gbRectilinearSize.Visible = false;
            }
            else
            {
                gbRectilinearSize.Visible = true;
            }
            diagramTracer.Select();
        }
        /// <summary>
        /// Coming back from the Distance page resets a moved survey. The shared tracer is then
        /// moved into this page with deciduous regions shown and active.
        /// </summary>
        private void OnDeciduousPageShow(PageDirection pageDirection)
        {
            if (pageDirection == PageDirection.Previous)
            {
                if (shadeDistance.ShadeDistanceInfo != null && shadeDistance.ShadeDistanceInfo.MovedDataPoints)
                {
                    ResetShadeDistance();
                }
            }
            diagramTracer.Parent = panDeciduousRight;

            diagramTracer.DisplayDeciduousAreas = true;
            diagramTracer.DeciduousRegionState(true);
        }
        /// <summary>
        /// Only fisheye images are handled. Offsets are corrected for the clipping rectangle. The
        /// rotation is the negated declination in radians minus the angle of the level-to-compass
        /// line measured from +Y. The crop height becomes the reference distance, a circular mask
        /// is applied, and the fisheye sunpath template defines the no-trace region.
        /// </summary>
        private void InitDiagramTracer()
        {
            if(diagramTracer.ImageType == ImageType.Fisheye)
            {
                OffsetFactor levelOffset, compassOffset;
                imageResizer.GetCorrectedReferencesBasedOnClippingRectangle(out levelOffset, out compassOffset);

                double imageAngle = GeneralHelpers.AngleForLine(imageResizer.GetLevelPoint(), imageResizer.GetCompassPoint(), Axis.PositiveY);
                diagramTracer.ImageAngleInRadians = -GetDeclinationData().InRadians() - imageAngle;
                diagramTracer.SetImage(imageResizer.Image, 1.0f, true);
                diagramTracer.LevelOffset = levelOffset;
                diagramTracer.CompassOffset = compassOffset;
                diagramTracer.SetReferenceDistance(croppingControl.GetSkewAdjustedCropMarkRectangle().Height);
                diagramTracer.ClippingRectangle = croppingControl.GetSkewAdjustedCropMarkRectangle();
                // The offsets are assigned again after the reference distance and clipping
                // rectangle are set, so these are the values left on the tracer.
                diagramTracer.LevelOffset = levelOffset;
                diagramTracer.CompassOffset = compassOffset;
                diagramTracer.ApplyCircularMask = true;
                diagramTracer.SetNoTraceRegionFromTemplate(GetTemplateReference(ImageType.Fisheye).SunpathTemplate);

            }
        }
        /// <summary>
        /// Clears the shadeDistance obstruction regions as well as the traced points, so Adjust on
        /// the Distance page again reports that step one is incomplete.
        /// </summary>
        private void LinkClearDataPointsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagramTracer.ClearDataPoints();
            shadeDistance.ShadeDistanceInfo.ClearDistanceObstructionRegions();
        }
        private void LiinkResetReferencePointsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            imageResizer.ResetReferencePoints();
        }
        private void LlResetCroppingLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            croppingControl.ResetCropMarks();
        }
        /// <summary>
        /// Pads the image by 20 through the cropping control; the finally block restores the cursor
        /// even if padding throws.
        /// </summary>
        private void LlPadImageLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                const int Padding = 20;
                croppingControl.PadImage(Padding);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Saves window state, size, font scale and location in configuration; Initialize and
        /// OnLoad read them back. This handler does not call Save.
        /// </summary>
        private void CreateTraceForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            UserConfiguration config = UserConfiguration.GetSingleton();
            config.TraceFormMaximized = WindowState == FormWindowState.Maximized;
            config.TraceFormSize = Size;
            config.TraceFormFontScale = WinFormScaleFont.FontScale;
            config.TraceFormLocation = Location;
        }
        /// <summary>
        /// One chosen color updates the label, which feeds reference images, the stored
        /// configuration and both tracers.
        /// </summary>
        private void LlChangeTraceColorLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                lblTraceColor.BackColor = colorDialog.Color;
                UserConfiguration.GetSingleton().TraceColor = colorDialog.Color;
                diagramTracer.TraceColor = colorDialog.Color;
                shadeDistance.TraceColor = colorDialog.Color;
            }
        }
        /// <summary>
        /// Initialisation runs only on forward entry, which re-copies the trace from diagramTracer.
        /// </summary>
        private void OnDistancePageShow(PageDirection pageDirection)
        {
            if (pageDirection == PageDirection.Next)
            {
                InitShadeDistance();
            }
            shadeDistance.Select();
        }
        /// <summary>
        /// Copies the current trace into shadeDistance. If the survey is already moved, only Reset
        /// stays usable; otherwise Adjust is enabled when pending offsets are non-zero. When Reset
        /// is enabled, the input shows the applied offsets so the user sees what was moved.
        /// </summary>
        private void InitShadeDistance()
        {
            // Initially Disable Adjust and Reset Buttons
            btnAdjustShade.Enabled = false;
            btnResetShade.Enabled = false;

            shadeDistance.Initializer(diagramTracer);

            if (shadeDistance.ShadeDistanceInfo != null && shadeDistance.ShadeDistanceInfo.MovedDataPoints)
            {
                ResetEnabledDistanceControls();
            }
            
            //These will include offsets that were set and not applied

            if (!btnAdjustShade.Enabled)
            {
                if(upDown != 0 || rightLeft != 0 || forwardBackward != 0)
                {
                    btnAdjustShade.Enabled = true;
                }
            }

            //These will include the applied offsets
            if (btnResetShade.Enabled && shadeDistance.ShadeDistanceInfo != null)
            {
                double upDownOffset = shadeDistance.ShadeDistanceInfo.UpDown;
                double forwardBackwardOffset = shadeDistance.ShadeDistanceInfo.ForwardBackward;
                double rightLeftOffset = shadeDistance.ShadeDistanceInfo.RightLeft;

                ucMoveDistance.SetValues(upDownOffset, forwardBackwardOffset, rightLeftOffset);
            }
            
        }
        /// <summary>
        /// Adjust needs three things: obstruction regions from step one, input that passes
        /// validation, and at least one non-zero offset. A collision in any direction resets the
        /// survey and names that direction. OK or any other status locks the inputs and leaves only
        /// Reset enabled.
        /// </summary>
        private void BtnAdjustShadeClick(object sender, EventArgs e)
        {
            if (shadeDistance.ShadeDistanceInfo.DistanceObstructionRegions.Count == 0)
            {
                //Step one has not been completed
                MessageBox.Show(TextMessages.Step1NeedsToBeCompletedF, TextMessages.Step1IsIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                bool handled = ucMoveDistance.ValidateSurveyLocationAdjustment();

                if (handled == true)
                {
                    if (upDown != 0 || forwardBackward != 0 || rightLeft != 0)
                    {
                        MoveSurveyStatus status = shadeDistance.MoveSurvey(upDown, forwardBackward, rightLeft);
                        switch (status)
                        {
                            case MoveSurveyStatus.CollisionForward:
                                ResetShadeDistance();
                                MessageBox.Show(TextMessages.YouWentTooFarForward, TextMessages.MovementError, MessageBoxButtons.OK, 
                                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                                break;
                            case MoveSurveyStatus.CollisionRight:
                                ResetShadeDistance();
                                MessageBox.Show(TextMessages.YouWentTooFarToTheRight, TextMessages.MovementError, MessageBoxButtons.OK, 
                                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                                break;
                            case MoveSurveyStatus.CollisionLeft:
                                ResetShadeDistance();
                                MessageBox.Show(TextMessages.YouWentTooFarToTheLeft, TextMessages.MovementError, MessageBoxButtons.OK, 
                                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                                break;
                            case MoveSurveyStatus.OK:
                                ResetEnabledDistanceControls();
                                break;
                            default:
                                ResetEnabledDistanceControls();
                                break;
                        }
                    }
                    else
                    {
                        //All zeros entered
                        MessageBox.Show(TextMessages.AtLeastOneOfTheDirection, TextMessages.Step2IsNotComplete, MessageBoxButtons.OK, 
                            MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                }
                else
                {
                    //Points are not complete
                    MessageBox.Show(TextMessages.ThereIsNoTraceToAdjust, TextMessages.InvalidTrace, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
        }
        private void BtnResetShadeClick(object sender, EventArgs e)
        {
            //Reset the object
            ResetShadeDistance();
        }
        /// <summary>
        /// Returns the survey to its unmoved state and re-enables the offset input and the Adjust
        /// button.
        /// </summary>
        private void ResetShadeDistance()
        {
            shadeDistance.ResetSurvey();
            shadeDistance.Select();

            ResetDisabledDistanceControls();
        }
        /// <summary>
        /// State after a survey move: only Reset is usable, and the offset input is locked.
        /// </summary>
        private void ResetEnabledDistanceControls()
        {
            btnAdjustShade.Enabled = false;
            btnResetShade.Enabled = true;
            ucMoveDistance.Enabled = false;
        }
        /// <summary>
        /// State for an unmoved survey: Adjust and the offset input are usable, and Reset is not.
        /// </summary>
        private void ResetDisabledDistanceControls()
        {
            btnAdjustShade.Enabled = true;
            btnResetShade.Enabled = false;
            ucMoveDistance.Enabled = true;
        }
        /// <summary>
        /// A throwaway form with a created handle serves as the help window's parent.
        /// </summary>
        private void SurveyPositionAdjusterHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Form helpPageForm = new Form();
            helpPageForm.CreateControl();
            Help.ShowHelp(helpPageForm, GeneralHelpers.HelpFile, "Adjust_Survey_Position.html");
        }
        /// <summary>
        /// The three values are always stored, but the Adjust button is toggled only while the
        /// input is enabled, that is, while the survey is not moved.
        /// </summary>
        private void Position_TextChanged(double upDownPar, double forwardBackwardPar, double rightLeftPar)
        {
            upDown = upDownPar;
            forwardBackward = forwardBackwardPar;
            rightLeft = rightLeftPar;
            if (ucMoveDistance.Enabled == true)
            {
                // If one or more is non-zero then enable the Adjust button.
                // If all are zero then disable the Adjust button.
                if (upDown != 0 || forwardBackward != 0 || rightLeft != 0)
                {
                    btnAdjustShade.Enabled = true;
                }
                else
                {
                    btnAdjustShade.Enabled = false;
                }
            }
        }
        private void CreateTraceForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CreateTraceHelp();
        }
        private void BtnHelpClick(object sender, EventArgs e)
        {
            CreateTraceHelp();
        }
        /// <summary>
        /// Opens the help topic for the current page; the Tracer topic depends on whether the image
        /// is rectilinear or fisheye.
        /// </summary>
        private void CreateTraceHelp()
        {
            Form helpPageForm = new Form();
            helpPageForm.CreateControl();
            switch (pageDataList[currentPage].CreateTracePage)
            {
                case CreateTracePage.Associate:
                    Help.ShowHelp(helpPageForm, GeneralHelpers.HelpFile, "Trace_Layout_Point_Association.html");
                    break;
                case CreateTracePage.Calibrate:
                    Help.ShowHelp(helpPageForm, GeneralHelpers.HelpFile, "Calibrating_The_Image.html");
                    break;
                case CreateTracePage.Crop:
                    Help.ShowHelp(helpPageForm, GeneralHelpers.HelpFile, "Cropping_The_Image.html");
                    break;
                case CreateTracePage.Tracer:
                    if (diagramTracer.ImageType == ImageType.Rectilinear)
                    {
                        Help.ShowHelp(helpPageForm, GeneralHelpers.HelpFile, "Rectilinear_Image_Tracing.html");
                    }
                    else
                    {
                        Help.ShowHelp(helpPageForm, GeneralHelpers.HelpFile, "Fisheye_Image_Tracing.html");
                    }
                    break;
                case CreateTracePage.Deciduous:
                    Help.ShowHelp(helpPageForm, GeneralHelpers.HelpFile, "Deciduous_Shade_Tracing.html");
                    break;
                case CreateTracePage.Distance:
                    Help.ShowHelp(helpPageForm, GeneralHelpers.HelpFile, "Adjust_Survey_Position.html");
                    break;
            }
        }

        /// <summary>
        /// Selecting the last point first makes the clear remove the most recently added data
        /// point.
        /// </summary>
        private void LinkClearSelectedDataPointLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            diagramTracer.SelectLastDataPoint();
            diagramTracer.ClearSelectedDataPoint();
        }

        /// <summary>
        /// components holds the tool tip. Controls in the form's tree, including the code-built
        /// tracers, are disposed through base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Every page panel starts inside its own TabPage of tabControl, and
        /// ShowPage moves one at a time into panMain. Both month combos get twelve entries, and the
        /// transparency box allows 1 to 99 with 50 as the default. The yellow trace label is
        /// replaced by the configured color in Initialize.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateTraceForm));
            panel2 = new Panel();
            btnHelp = new Button();
            btnCancel = new Button();
            btnNext = new Button();
            btnPrevious = new Button();
            toolTip1 = new ToolTip(components);
            linkClearDataPoints = new LinkLabel();
            liinkResetReferencePoints = new LinkLabel();
            linkLabel3 = new LinkLabel();
            linkLabel5 = new LinkLabel();
            linkLabel6 = new LinkLabel();
            linkLabel8 = new LinkLabel();
            panMain = new Panel();
            tabControl = new TabControl();
            tabAssociation = new TabPage();
            panAssociation = new Panel();
            panel6 = new Panel();
            panSystemPicture = new Panel();
            panel10 = new Panel();
            label2 = new Label();
            label6 = new Label();
            cmbTemplateDiagram = new ComboBox();
            pictureBox1 = new PictureBox();
            txtPictureNotes = new TextBox();
            label5 = new Label();
            tabCrop = new TabPage();
            panCrop = new Panel();
            panCropRight = new Panel();
            panel8 = new Panel();
            pictureBox3 = new PictureBox();
            label1 = new Label();
            llPadImage = new LinkLabel();
            llResetCropping = new LinkLabel();
            tabCalibrate = new TabPage();
            panCalibrate = new Panel();
            panCalibrationRight = new Panel();
            panRtCalibrate = new Panel();
            label20 = new Label();
            pictureBox2 = new PictureBox();
            tabTracer = new TabPage();
            panTracer = new Panel();
            panTracerRight = new Panel();
            panel5 = new Panel();
            gbRectilinearSize = new GroupBox();
            rectilinearAspectRatio1 = new RectilinearAspectRatio();
            label21 = new Label();
            pictureBox4 = new PictureBox();
            llChangeTraceColor = new LinkLabel();
            lblTraceColor = new Label();
            tabDeciduous = new TabPage();
            panDeciduous = new Panel();
            panDeciduousRight = new Panel();
            panel27 = new Panel();
            panel28 = new Panel();
            label22 = new Label();
            pictureBox5 = new PictureBox();
            groupBox1 = new GroupBox();
            cmbDeciduousLastMonth = new ComboBox();
            label17 = new Label();
            label19 = new Label();
            udDeciduousTransparency = new NumericUpDown();
            label18 = new Label();
            label15 = new Label();
            label16 = new Label();
            cmbDeciduousFirstMonth = new ComboBox();
            lblHemisphere = new Label();
            tabDistance = new TabPage();
            panDistance = new Panel();
            panDistanceRight = new Panel();
            panDistanceLeft = new Panel();
            pictureBox6 = new PictureBox();
            ucMoveDistance = new MoveDistanceType2();
            label14 = new Label();
            label12 = new Label();
            label8 = new Label();
            label11 = new Label();
            label9 = new Label();
            linkLabel7 = new LinkLabel();
            label13 = new Label();
            btnAdjustShade = new Button();
            btnResetShade = new Button();
            colorDialog = new ColorDialog();
            panel15 = new Panel();
            panel16 = new Panel();
            panel17 = new Panel();
            panel18 = new Panel();
            linkLabel1 = new LinkLabel();
            linkLabel2 = new LinkLabel();
            panel19 = new Panel();
            panel20 = new Panel();
            panel21 = new Panel();
            panel22 = new Panel();
            panel23 = new Panel();
            panel24 = new Panel();
            panel25 = new Panel();
            panel26 = new Panel();
            linkLabel4 = new LinkLabel();
            label3 = new Label();
            panel2.SuspendLayout();
            panMain.SuspendLayout();
            tabControl.SuspendLayout();
            tabAssociation.SuspendLayout();
            panAssociation.SuspendLayout();
            panel6.SuspendLayout();
            panel10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            tabCrop.SuspendLayout();
            panCrop.SuspendLayout();
            panel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox3).BeginInit();
            tabCalibrate.SuspendLayout();
            panCalibrate.SuspendLayout();
            panRtCalibrate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox2).BeginInit();
            tabTracer.SuspendLayout();
            panTracer.SuspendLayout();
            panel5.SuspendLayout();
            gbRectilinearSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox4).BeginInit();
            tabDeciduous.SuspendLayout();
            panDeciduous.SuspendLayout();
            panel27.SuspendLayout();
            panel28.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox5).BeginInit();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)udDeciduousTransparency).BeginInit();
            tabDistance.SuspendLayout();
            panDistance.SuspendLayout();
            panDistanceLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox6).BeginInit();
            panel15.SuspendLayout();
            panel17.SuspendLayout();
            panel18.SuspendLayout();
            panel19.SuspendLayout();
            panel21.SuspendLayout();
            panel22.SuspendLayout();
            panel23.SuspendLayout();
            panel25.SuspendLayout();
            panel26.SuspendLayout();
            SuspendLayout();
            // 
            // panel2
            // 
            panel2.BorderStyle = BorderStyle.Fixed3D;
            panel2.Controls.Add(btnHelp);
            panel2.Controls.Add(btnCancel);
            panel2.Controls.Add(btnNext);
            panel2.Controls.Add(btnPrevious);
            resources.ApplyResources(panel2, "panel2");
            panel2.Name = "panel2";
            // 
            // btnHelp
            // 
            resources.ApplyResources(btnHelp, "btnHelp");
            btnHelp.ForeColor = SystemColors.ControlText;
            btnHelp.Name = "btnHelp";
            btnHelp.Click += new EventHandler(BtnHelpClick);
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            // 
            // btnNext
            // 
            resources.ApplyResources(btnNext, "btnNext");
            btnNext.Name = "btnNext";
            btnNext.Click += new EventHandler(BtnNextClick);
            // 
            // btnPrevious
            // 
            resources.ApplyResources(btnPrevious, "btnPrevious");
            btnPrevious.Name = "btnPrevious";
            btnPrevious.Click += new EventHandler(BtnPreviousClick);
            // 
            // toolTip1
            // 
            toolTip1.ShowAlways = true;
            // 
            // linkClearDataPoints
            // 
            resources.ApplyResources(linkClearDataPoints, "linkClearDataPoints");
            linkClearDataPoints.Name = "linkClearDataPoints";
            linkClearDataPoints.TabStop = true;
            toolTip1.SetToolTip(linkClearDataPoints, resources.GetString("linkClearDataPoints.ToolTip"));
            linkClearDataPoints.LinkClicked += new LinkLabelLinkClickedEventHandler(LinkClearDataPointsLinkClicked);
            // 
            // liinkResetReferencePoints
            // 
            resources.ApplyResources(liinkResetReferencePoints, "liinkResetReferencePoints");
            liinkResetReferencePoints.Name = "liinkResetReferencePoints";
            liinkResetReferencePoints.TabStop = true;
            toolTip1.SetToolTip(liinkResetReferencePoints, resources.GetString("liinkResetReferencePoints.ToolTip"));
            liinkResetReferencePoints.LinkClicked += new LinkLabelLinkClickedEventHandler(LiinkResetReferencePointsLinkClicked);
            // 
            // linkLabel3
            // 
            resources.ApplyResources(linkLabel3, "linkLabel3");
            linkLabel3.Name = "linkLabel3";
            linkLabel3.TabStop = true;
            toolTip1.SetToolTip(linkLabel3, resources.GetString("linkLabel3.ToolTip"));
            // 
            // linkLabel5
            // 
            resources.ApplyResources(linkLabel5, "linkLabel5");
            linkLabel5.Name = "linkLabel5";
            linkLabel5.TabStop = true;
            toolTip1.SetToolTip(linkLabel5, resources.GetString("linkLabel5.ToolTip"));
            // 
            // linkLabel6
            // 
            resources.ApplyResources(linkLabel6, "linkLabel6");
            linkLabel6.Name = "linkLabel6";
            linkLabel6.TabStop = true;
            toolTip1.SetToolTip(linkLabel6, resources.GetString("linkLabel6.ToolTip"));
            // 
            // linkLabel8
            // 
            resources.ApplyResources(linkLabel8, "linkLabel8");
            linkLabel8.Name = "linkLabel8";
            linkLabel8.TabStop = true;
            toolTip1.SetToolTip(linkLabel8, resources.GetString("linkLabel8.ToolTip"));
            linkLabel8.LinkClicked += new LinkLabelLinkClickedEventHandler(LinkClearSelectedDataPointLinkClicked);
            // 
            // panMain
            // 
            panMain.Controls.Add(tabControl);
            resources.ApplyResources(panMain, "panMain");
            panMain.Name = "panMain";
            // 
            // tabControl
            // 
            tabControl.Controls.Add(tabAssociation);
            tabControl.Controls.Add(tabCrop);
            tabControl.Controls.Add(tabCalibrate);
            tabControl.Controls.Add(tabTracer);
            tabControl.Controls.Add(tabDeciduous);
            tabControl.Controls.Add(tabDistance);
            resources.ApplyResources(tabControl, "tabControl");
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            // 
            // tabAssociation
            // 
            tabAssociation.Controls.Add(panAssociation);
            resources.ApplyResources(tabAssociation, "tabAssociation");
            tabAssociation.Name = "tabAssociation";
            tabAssociation.UseVisualStyleBackColor = true;
            // 
            // panAssociation
            // 
            panAssociation.Controls.Add(panel6);
            resources.ApplyResources(panAssociation, "panAssociation");
            panAssociation.Name = "panAssociation";
            // 
            // panel6
            // 
            panel6.Controls.Add(panSystemPicture);
            panel6.Controls.Add(panel10);
            resources.ApplyResources(panel6, "panel6");
            panel6.Name = "panel6";
            // 
            // panSystemPicture
            // 
            resources.ApplyResources(panSystemPicture, "panSystemPicture");
            panSystemPicture.Name = "panSystemPicture";
            // 
            // panel10
            // 
            resources.ApplyResources(panel10, "panel10");
            panel10.Controls.Add(label2);
            panel10.Controls.Add(label6);
            panel10.Controls.Add(cmbTemplateDiagram);
            panel10.Controls.Add(pictureBox1);
            panel10.Controls.Add(txtPictureNotes);
            panel10.Controls.Add(label5);
            panel10.Name = "panel10";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // cmbTemplateDiagram
            // 
            cmbTemplateDiagram.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbTemplateDiagram.FormattingEnabled = true;
            cmbTemplateDiagram.Items.AddRange(new object[] {
                resources.GetString("cmbTemplateDiagram.Items"),
                resources.GetString("cmbTemplateDiagram.Items1")});
            resources.ApplyResources(cmbTemplateDiagram, "cmbTemplateDiagram");
            cmbTemplateDiagram.Name = "cmbTemplateDiagram";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // txtPictureNotes
            // 
            resources.ApplyResources(txtPictureNotes, "txtPictureNotes");
            txtPictureNotes.Name = "txtPictureNotes";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // tabCrop
            // 
            tabCrop.Controls.Add(panCrop);
            resources.ApplyResources(tabCrop, "tabCrop");
            tabCrop.Name = "tabCrop";
            tabCrop.UseVisualStyleBackColor = true;
            // 
            // panCrop
            // 
            panCrop.Controls.Add(panCropRight);
            panCrop.Controls.Add(panel8);
            resources.ApplyResources(panCrop, "panCrop");
            panCrop.Name = "panCrop";
            // 
            // panCropRight
            // 
            resources.ApplyResources(panCropRight, "panCropRight");
            panCropRight.Name = "panCropRight";
            // 
            // panel8
            // 
            resources.ApplyResources(panel8, "panel8");
            panel8.Controls.Add(pictureBox3);
            panel8.Controls.Add(label1);
            panel8.Controls.Add(llPadImage);
            panel8.Controls.Add(llResetCropping);
            panel8.Name = "panel8";
            // 
            // pictureBox3
            // 
            resources.ApplyResources(pictureBox3, "pictureBox3");
            pictureBox3.Name = "pictureBox3";
            pictureBox3.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // llPadImage
            // 
            resources.ApplyResources(llPadImage, "llPadImage");
            llPadImage.Name = "llPadImage";
            llPadImage.TabStop = true;
            llPadImage.LinkClicked += new LinkLabelLinkClickedEventHandler(LlPadImageLinkClicked);
            // 
            // llResetCropping
            // 
            resources.ApplyResources(llResetCropping, "llResetCropping");
            llResetCropping.Name = "llResetCropping";
            llResetCropping.TabStop = true;
            llResetCropping.LinkClicked += new LinkLabelLinkClickedEventHandler(LlResetCroppingLinkClicked);
            // 
            // tabCalibrate
            // 
            tabCalibrate.Controls.Add(panCalibrate);
            resources.ApplyResources(tabCalibrate, "tabCalibrate");
            tabCalibrate.Name = "tabCalibrate";
            tabCalibrate.UseVisualStyleBackColor = true;
            // 
            // panCalibrate
            // 
            panCalibrate.Controls.Add(panCalibrationRight);
            panCalibrate.Controls.Add(panRtCalibrate);
            resources.ApplyResources(panCalibrate, "panCalibrate");
            panCalibrate.Name = "panCalibrate";
            // 
            // panCalibrationRight
            // 
            resources.ApplyResources(panCalibrationRight, "panCalibrationRight");
            panCalibrationRight.Name = "panCalibrationRight";
            // 
            // panRtCalibrate
            // 
            resources.ApplyResources(panRtCalibrate, "panRtCalibrate");
            panRtCalibrate.Controls.Add(label20);
            panRtCalibrate.Controls.Add(pictureBox2);
            panRtCalibrate.Controls.Add(liinkResetReferencePoints);
            panRtCalibrate.Name = "panRtCalibrate";
            // 
            // label20
            // 
            resources.ApplyResources(label20, "label20");
            label20.Name = "label20";
            // 
            // pictureBox2
            // 
            resources.ApplyResources(pictureBox2, "pictureBox2");
            pictureBox2.Name = "pictureBox2";
            pictureBox2.TabStop = false;
            // 
            // tabTracer
            // 
            tabTracer.Controls.Add(panTracer);
            resources.ApplyResources(tabTracer, "tabTracer");
            tabTracer.Name = "tabTracer";
            tabTracer.UseVisualStyleBackColor = true;
            // 
            // panTracer
            // 
            panTracer.Controls.Add(panTracerRight);
            panTracer.Controls.Add(panel5);
            resources.ApplyResources(panTracer, "panTracer");
            panTracer.Name = "panTracer";
            // 
            // panTracerRight
            // 
            resources.ApplyResources(panTracerRight, "panTracerRight");
            panTracerRight.Name = "panTracerRight";
            // 
            // panel5
            // 
            resources.ApplyResources(panel5, "panel5");
            panel5.Controls.Add(linkLabel8);
            panel5.Controls.Add(gbRectilinearSize);
            panel5.Controls.Add(label21);
            panel5.Controls.Add(pictureBox4);
            panel5.Controls.Add(llChangeTraceColor);
            panel5.Controls.Add(lblTraceColor);
            panel5.Controls.Add(linkClearDataPoints);
            panel5.Name = "panel5";
            // 
            // gbRectilinearSize
            // 
            gbRectilinearSize.Controls.Add(rectilinearAspectRatio1);
            resources.ApplyResources(gbRectilinearSize, "gbRectilinearSize");
            gbRectilinearSize.Name = "gbRectilinearSize";
            gbRectilinearSize.TabStop = false;
            // 
            // rectilinearAspectRatio1
            // 
            resources.ApplyResources(rectilinearAspectRatio1, "rectilinearAspectRatio1");
            rectilinearAspectRatio1.Name = "rectilinearAspectRatio1";
            // 
            // label21
            // 
            resources.ApplyResources(label21, "label21");
            label21.Name = "label21";
            // 
            // pictureBox4
            // 
            resources.ApplyResources(pictureBox4, "pictureBox4");
            pictureBox4.Name = "pictureBox4";
            pictureBox4.TabStop = false;
            // 
            // llChangeTraceColor
            // 
            llChangeTraceColor.ActiveLinkColor = Color.Red;
            resources.ApplyResources(llChangeTraceColor, "llChangeTraceColor");
            llChangeTraceColor.Name = "llChangeTraceColor";
            llChangeTraceColor.TabStop = true;
            llChangeTraceColor.LinkClicked += new LinkLabelLinkClickedEventHandler(LlChangeTraceColorLinkClicked);
            // 
            // lblTraceColor
            // 
            resources.ApplyResources(lblTraceColor, "lblTraceColor");
            lblTraceColor.BackColor = Color.Yellow;
            lblTraceColor.BorderStyle = BorderStyle.FixedSingle;
            lblTraceColor.Name = "lblTraceColor";
            // 
            // tabDeciduous
            // 
            tabDeciduous.Controls.Add(panDeciduous);
            resources.ApplyResources(tabDeciduous, "tabDeciduous");
            tabDeciduous.Name = "tabDeciduous";
            tabDeciduous.UseVisualStyleBackColor = true;
            // 
            // panDeciduous
            // 
            panDeciduous.Controls.Add(panDeciduousRight);
            panDeciduous.Controls.Add(panel27);
            resources.ApplyResources(panDeciduous, "panDeciduous");
            panDeciduous.Name = "panDeciduous";
            // 
            // panDeciduousRight
            // 
            resources.ApplyResources(panDeciduousRight, "panDeciduousRight");
            panDeciduousRight.Name = "panDeciduousRight";
            // 
            // panel27
            // 
            panel27.Controls.Add(panel28);
            resources.ApplyResources(panel27, "panel27");
            panel27.Name = "panel27";
            // 
            // panel28
            // 
            resources.ApplyResources(panel28, "panel28");
            panel28.Controls.Add(label22);
            panel28.Controls.Add(pictureBox5);
            panel28.Controls.Add(groupBox1);
            panel28.Name = "panel28";
            // 
            // label22
            // 
            resources.ApplyResources(label22, "label22");
            label22.Name = "label22";
            // 
            // pictureBox5
            // 
            resources.ApplyResources(pictureBox5, "pictureBox5");
            pictureBox5.Name = "pictureBox5";
            pictureBox5.TabStop = false;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(cmbDeciduousLastMonth);
            groupBox1.Controls.Add(label17);
            groupBox1.Controls.Add(label19);
            groupBox1.Controls.Add(udDeciduousTransparency);
            groupBox1.Controls.Add(label18);
            groupBox1.Controls.Add(label15);
            groupBox1.Controls.Add(label16);
            groupBox1.Controls.Add(cmbDeciduousFirstMonth);
            groupBox1.Controls.Add(lblHemisphere);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // cmbDeciduousLastMonth
            // 
            cmbDeciduousLastMonth.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbDeciduousLastMonth.FormattingEnabled = true;
            cmbDeciduousLastMonth.Items.AddRange(new object[] {
                resources.GetString("cmbDeciduousLastMonth.Items"),
                resources.GetString("cmbDeciduousLastMonth.Items1"),
                resources.GetString("cmbDeciduousLastMonth.Items2"),
                resources.GetString("cmbDeciduousLastMonth.Items3"),
                resources.GetString("cmbDeciduousLastMonth.Items4"),
                resources.GetString("cmbDeciduousLastMonth.Items5"),
                resources.GetString("cmbDeciduousLastMonth.Items6"),
                resources.GetString("cmbDeciduousLastMonth.Items7"),
                resources.GetString("cmbDeciduousLastMonth.Items8"),
                resources.GetString("cmbDeciduousLastMonth.Items9"),
                resources.GetString("cmbDeciduousLastMonth.Items10"),
                resources.GetString("cmbDeciduousLastMonth.Items11")});
            resources.ApplyResources(cmbDeciduousLastMonth, "cmbDeciduousLastMonth");
            cmbDeciduousLastMonth.Name = "cmbDeciduousLastMonth";
            // 
            // label17
            // 
            resources.ApplyResources(label17, "label17");
            label17.Name = "label17";
            // 
            // label19
            // 
            resources.ApplyResources(label19, "label19");
            label19.Name = "label19";
            // 
            // udDeciduousTransparency
            // 
            resources.ApplyResources(udDeciduousTransparency, "udDeciduousTransparency");
            udDeciduousTransparency.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
            udDeciduousTransparency.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            udDeciduousTransparency.Name = "udDeciduousTransparency";
            udDeciduousTransparency.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // label18
            // 
            resources.ApplyResources(label18, "label18");
            label18.Name = "label18";
            // 
            // label15
            // 
            resources.ApplyResources(label15, "label15");
            label15.Name = "label15";
            // 
            // label16
            // 
            resources.ApplyResources(label16, "label16");
            label16.Name = "label16";
            // 
            // cmbDeciduousFirstMonth
            // 
            cmbDeciduousFirstMonth.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbDeciduousFirstMonth.FormattingEnabled = true;
            cmbDeciduousFirstMonth.Items.AddRange(new object[] {
                resources.GetString("cmbDeciduousFirstMonth.Items"),
                resources.GetString("cmbDeciduousFirstMonth.Items1"),
                resources.GetString("cmbDeciduousFirstMonth.Items2"),
                resources.GetString("cmbDeciduousFirstMonth.Items3"),
                resources.GetString("cmbDeciduousFirstMonth.Items4"),
                resources.GetString("cmbDeciduousFirstMonth.Items5"),
                resources.GetString("cmbDeciduousFirstMonth.Items6"),
                resources.GetString("cmbDeciduousFirstMonth.Items7"),
                resources.GetString("cmbDeciduousFirstMonth.Items8"),
                resources.GetString("cmbDeciduousFirstMonth.Items9"),
                resources.GetString("cmbDeciduousFirstMonth.Items10"),
                resources.GetString("cmbDeciduousFirstMonth.Items11")});
            resources.ApplyResources(cmbDeciduousFirstMonth, "cmbDeciduousFirstMonth");
            cmbDeciduousFirstMonth.Name = "cmbDeciduousFirstMonth";
            // 
            // lblHemisphere
            // 
            resources.ApplyResources(lblHemisphere, "lblHemisphere");
            lblHemisphere.Name = "lblHemisphere";
            // 
            // tabDistance
            // 
            tabDistance.Controls.Add(panDistance);
            resources.ApplyResources(tabDistance, "tabDistance");
            tabDistance.Name = "tabDistance";
            tabDistance.UseVisualStyleBackColor = true;
            // 
            // panDistance
            // 
            panDistance.Controls.Add(panDistanceRight);
            panDistance.Controls.Add(panDistanceLeft);
            resources.ApplyResources(panDistance, "panDistance");
            panDistance.Name = "panDistance";
            // 
            // panDistanceRight
            // 
            resources.ApplyResources(panDistanceRight, "panDistanceRight");
            panDistanceRight.Name = "panDistanceRight";
            // 
            // panDistanceLeft
            // 
            resources.ApplyResources(panDistanceLeft, "panDistanceLeft");
            panDistanceLeft.Controls.Add(pictureBox6);
            panDistanceLeft.Controls.Add(ucMoveDistance);
            panDistanceLeft.Controls.Add(label14);
            panDistanceLeft.Controls.Add(label12);
            panDistanceLeft.Controls.Add(label8);
            panDistanceLeft.Controls.Add(label11);
            panDistanceLeft.Controls.Add(label9);
            panDistanceLeft.Controls.Add(linkLabel7);
            panDistanceLeft.Controls.Add(label13);
            panDistanceLeft.Controls.Add(btnAdjustShade);
            panDistanceLeft.Controls.Add(btnResetShade);
            panDistanceLeft.Name = "panDistanceLeft";
            // 
            // pictureBox6
            // 
            resources.ApplyResources(pictureBox6, "pictureBox6");
            pictureBox6.Name = "pictureBox6";
            pictureBox6.TabStop = false;
            // 
            // ucMoveDistance
            // 
            resources.ApplyResources(ucMoveDistance, "ucMoveDistance");
            ucMoveDistance.Name = "ucMoveDistance";
            // 
            // label14
            // 
            resources.ApplyResources(label14, "label14");
            label14.Name = "label14";
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.Name = "label12";
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // linkLabel7
            // 
            resources.ApplyResources(linkLabel7, "linkLabel7");
            linkLabel7.Name = "linkLabel7";
            linkLabel7.TabStop = true;
            linkLabel7.LinkClicked += new LinkLabelLinkClickedEventHandler(SurveyPositionAdjusterHelp_LinkClicked);
            // 
            // label13
            // 
            resources.ApplyResources(label13, "label13");
            label13.Name = "label13";
            // 
            // btnAdjustShade
            // 
            resources.ApplyResources(btnAdjustShade, "btnAdjustShade");
            btnAdjustShade.Name = "btnAdjustShade";
            btnAdjustShade.UseVisualStyleBackColor = true;
            btnAdjustShade.Click += new EventHandler(BtnAdjustShadeClick);
            // 
            // btnResetShade
            // 
            resources.ApplyResources(btnResetShade, "btnResetShade");
            btnResetShade.Name = "btnResetShade";
            btnResetShade.UseVisualStyleBackColor = true;
            btnResetShade.Click += new EventHandler(BtnResetShadeClick);
            // 
            // panel15
            // 
            panel15.Controls.Add(panel16);
            panel15.Controls.Add(panel17);
            resources.ApplyResources(panel15, "panel15");
            panel15.Name = "panel15";
            // 
            // panel16
            // 
            resources.ApplyResources(panel16, "panel16");
            panel16.Name = "panel16";
            // 
            // panel17
            // 
            panel17.Controls.Add(panel18);
            resources.ApplyResources(panel17, "panel17");
            panel17.Name = "panel17";
            // 
            // panel18
            // 
            panel18.Controls.Add(linkLabel1);
            panel18.Controls.Add(linkLabel2);
            resources.ApplyResources(panel18, "panel18");
            panel18.Name = "panel18";
            // 
            // linkLabel1
            // 
            resources.ApplyResources(linkLabel1, "linkLabel1");
            linkLabel1.Name = "linkLabel1";
            linkLabel1.TabStop = true;
            // 
            // linkLabel2
            // 
            resources.ApplyResources(linkLabel2, "linkLabel2");
            linkLabel2.Name = "linkLabel2";
            linkLabel2.TabStop = true;
            // 
            // panel19
            // 
            panel19.Controls.Add(panel20);
            panel19.Controls.Add(panel21);
            resources.ApplyResources(panel19, "panel19");
            panel19.Name = "panel19";
            // 
            // panel20
            // 
            resources.ApplyResources(panel20, "panel20");
            panel20.Name = "panel20";
            // 
            // panel21
            // 
            panel21.Controls.Add(panel22);
            resources.ApplyResources(panel21, "panel21");
            panel21.Name = "panel21";
            // 
            // panel22
            // 
            panel22.Controls.Add(linkLabel3);
            resources.ApplyResources(panel22, "panel22");
            panel22.Name = "panel22";
            // 
            // panel23
            // 
            panel23.Controls.Add(panel24);
            panel23.Controls.Add(panel25);
            resources.ApplyResources(panel23, "panel23");
            panel23.Name = "panel23";
            // 
            // panel24
            // 
            resources.ApplyResources(panel24, "panel24");
            panel24.Name = "panel24";
            // 
            // panel25
            // 
            panel25.Controls.Add(panel26);
            resources.ApplyResources(panel25, "panel25");
            panel25.Name = "panel25";
            // 
            // panel26
            // 
            panel26.Controls.Add(linkLabel4);
            panel26.Controls.Add(label3);
            panel26.Controls.Add(linkLabel5);
            panel26.Controls.Add(linkLabel6);
            resources.ApplyResources(panel26, "panel26");
            panel26.Name = "panel26";
            // 
            // linkLabel4
            // 
            linkLabel4.ActiveLinkColor = Color.Red;
            resources.ApplyResources(linkLabel4, "linkLabel4");
            linkLabel4.Name = "linkLabel4";
            linkLabel4.TabStop = true;
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.BackColor = Color.Yellow;
            label3.BorderStyle = BorderStyle.FixedSingle;
            label3.Name = "label3";
            // 
            // CreateTraceForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panMain);
            Controls.Add(panel2);
            DoubleBuffered = true;
            Name = "CreateTraceForm";
            FormClosing += new FormClosingEventHandler(CreateTraceForm_FormClosing);
            Load += new EventHandler(SunTraceWizardMainForm_Load);
            HelpRequested += new HelpEventHandler(CreateTraceForm_HelpRequested);
            panel2.ResumeLayout(false);
            panMain.ResumeLayout(false);
            tabControl.ResumeLayout(false);
            tabAssociation.ResumeLayout(false);
            panAssociation.ResumeLayout(false);
            panel6.ResumeLayout(false);
            panel10.ResumeLayout(false);
            panel10.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            tabCrop.ResumeLayout(false);
            panCrop.ResumeLayout(false);
            panel8.ResumeLayout(false);
            panel8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox3).EndInit();
            tabCalibrate.ResumeLayout(false);
            panCalibrate.ResumeLayout(false);
            panRtCalibrate.ResumeLayout(false);
            panRtCalibrate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox2).EndInit();
            tabTracer.ResumeLayout(false);
            panTracer.ResumeLayout(false);
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            gbRectilinearSize.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBox4).EndInit();
            tabDeciduous.ResumeLayout(false);
            panDeciduous.ResumeLayout(false);
            panel27.ResumeLayout(false);
            panel28.ResumeLayout(false);
            panel28.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox5).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)udDeciduousTransparency).EndInit();
            tabDistance.ResumeLayout(false);
            panDistance.ResumeLayout(false);
            panDistanceLeft.ResumeLayout(false);
            panDistanceLeft.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox6).EndInit();
            panel15.ResumeLayout(false);
            panel17.ResumeLayout(false);
            panel18.ResumeLayout(false);
            panel18.PerformLayout();
            panel19.ResumeLayout(false);
            panel21.ResumeLayout(false);
            panel22.ResumeLayout(false);
            panel22.PerformLayout();
            panel23.ResumeLayout(false);
            panel25.ResumeLayout(false);
            panel26.ResumeLayout(false);
            panel26.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Container for components such as toolTip1, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Panel panel2;
        private Button btnCancel;
        private Button btnNext;
        private Button btnPrevious;
        private ToolTip toolTip1;
        /// <summary>
        /// Host for the active page panel; ShowPage reparents page panels into and out of it.
        /// </summary>
        private Panel panMain;
        /// <summary>
        /// Holds the TabPages that the inactive page panels return to.
        /// </summary>
        private TabControl tabControl;
        private TabPage tabAssociation;
        private Panel panAssociation;
        private TabPage tabCalibrate;
        private Panel panCalibrate;
        private Panel panRtCalibrate;
        private LinkLabel liinkResetReferencePoints;
        private TabPage tabTracer;
        private Panel panTracer;
        private Panel panel5;
        private LinkLabel linkClearDataPoints;
        private TabPage tabDistance;
        private Panel panDistance;
        private Panel panDistanceLeft;
        private Panel panCalibrationRight;
        private Panel panTracerRight;
        private Panel panDistanceRight;
        private TabPage tabCrop;
        private Panel panCrop;
        private Panel panCropRight;
        private Panel panel8;
        private LinkLabel llResetCropping;
        private LinkLabel llPadImage;
        private Panel panel6;
        private Panel panSystemPicture;
        private Panel panel10;
        private TextBox txtPictureNotes;
        private Label label5;
        private Label label6;
        /// <summary>
        /// Two entries, whose index is cast to and from TraceSelectionType.
        /// </summary>
        private ComboBox cmbTemplateDiagram;
        private PictureBox pictureBox1;
        /// <summary>
        /// Its BackColor is the current trace color, read when reference images are rendered.
        /// </summary>
        private Label lblTraceColor;
        private LinkLabel llChangeTraceColor;
        private ColorDialog colorDialog;
        private Panel panel15;
        private Panel panel16;
        private Panel panel17;
        private Panel panel18;
        private LinkLabel linkLabel1;
        private LinkLabel linkLabel2;
        private Panel panel19;
        private Panel panel20;
        private Panel panel21;
        private Panel panel22;
        private LinkLabel linkLabel3;
        private Panel panel23;
        private Panel panel24;
        private Panel panel25;
        private Panel panel26;
        private LinkLabel linkLabel4;
        private Label label3;
        private LinkLabel linkLabel5;
        private LinkLabel linkLabel6;
        private Label label8;
        private Label label9;
        private Button btnResetShade;
        private Button btnAdjustShade;
        private Label label13;
        private Label label14;
        private LinkLabel linkLabel7;
        private Label label12;
        private Label label11;
        private Button btnHelp;
        private TabPage tabDeciduous;
        private Panel panDeciduous;
        private Panel panel27;
        private Panel panDeciduousRight;
        private Label lblHemisphere;
        private Label label15;
        /// <summary>
        /// Its index is stored as the deciduous FirstMonth and kept in configuration.
        /// </summary>
        private ComboBox cmbDeciduousFirstMonth;
        private Label label16;
        private GroupBox groupBox1;
        private Label label19;
        /// <summary>
        /// Limited to 1 to 99; stored transparencies outside this range throw when loaded.
        /// </summary>
        private NumericUpDown udDeciduousTransparency;
        private Label label18;
        private Panel panel28;
        private ComboBox cmbDeciduousLastMonth;
        private Label label17;
        private Label label2;
        private PictureBox pictureBox3;
        private Label label1;
        private PictureBox pictureBox2;
        private Label label20;
        private Label label21;
        private PictureBox pictureBox4;
        private Label label22;
        private PictureBox pictureBox5;
        /// <summary>
        /// Shown on the Tracer page only for rectilinear images.
        /// </summary>
        private GroupBox gbRectilinearSize;
        /// <summary>
        /// Offset input for the survey move; it reports changes through PositionChanged to
        /// Position_TextChanged.
        /// </summary>
        private MoveDistanceType2 ucMoveDistance;
        private RectilinearAspectRatio rectilinearAspectRatio1;
        private LinkLabel linkLabel8;
        private PictureBox pictureBox6;
    }
}
