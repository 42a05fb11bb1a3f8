/*
 * Builds a solar site assessment report as a CSV file, a PDF file or an in-memory graphics report,
 * by running a fixed sequence of page writers against an IGenerateReport back end. The constructor
 * does all the work: it picks the back end, then writes the title page, the layout page, the
 * plugin pages, the summary column pages and the site image column pages. It reads the back end's
 * page number around the last two sections so their page counts can be read afterwards. Page
 * breaks in this class go through NewPage, and the column page classes receive it as a callback,
 * so the page counter and the PDF progress message advance together. Exceptions raised while
 * writing are caught and returned through the out parameters. After construction, only the
 * graphics back end is kept, to serve its images and page list until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.NasaWeather;
using BrinoTra.Types.ReportRendering;
using BrinoTra.Types.Serialization;
using BrinoTra.Types.Resources;

namespace BrinoTra.Types.ReportWriter
{
	public class ReportWriter : BaseReportPage, IReportWriter, IDisposable
	{
		private const string GenericTitle = "Solar Site Asssessment";
		private bool _alreadyDisposed;
        /// <summary>
        /// Counts pages only for the PDF progress message. It is set to 1 when the PDF back end is
        /// chosen and incremented by NewPage; the page-count properties use the back end's own
        /// PageNumber instead.
        /// </summary>
        private int _pageNumber;
		/// <summary>
		/// Set only for the Graphics report type. The image and column-page properties read from it
		/// and Dispose releases it, so it outlives the constructor, unlike the CSV and PDF back
		/// ends.
		/// </summary>
		private GraphicsReport _graphicsReport;
		/// <summary>
		/// Progress window that exists only while a PDF is being written; the constructor's finally
		/// block closes, disposes and clears it.
		/// </summary>
		private readonly ProcessingForm _processingForm;
		/// <summary>
		/// Back-end page numbers captured before the summary pages, before the image pages and
		/// after them. Their differences give the page counts. They stay 0 if writing fails before
		/// they are reached.
		/// </summary>
		private readonly int _summaryColumnPageStart;
		private readonly int _imageColumnPageStart;
		private readonly int _imageColumnPageEnd;


		/// <summary>
		/// Returns the graphics back end's list, or a new empty list when the report type was not
		/// Graphics.
		/// </summary>
		public List<Image> ImageList
		{
			get
			{
				var imageList = new List<Image>();
				if (_graphicsReport != null) return _graphicsReport.ImageList;
				return imageList;
			}
		}
		/// <summary>
		/// Like ImageList, this falls back to a new empty list when no graphics report was built.
		/// </summary>
		public List<bool> ColumnPageList
		{
			get
			{
				var columnPageList = new List<bool>();
				if (_graphicsReport != null) return _graphicsReport.ColumnPageList;
				return columnPageList;
			}
		}
		/// <summary>
		/// Page number at the start of the image columns minus the page number at the start of the
		/// summary columns; for example, starts of 5 and 8 give 3. Without a graphics report, a
		/// fixed negative value is returned instead.
		/// </summary>
		public int SummaryColumnPageCount
		{
			get
			{
				if (_graphicsReport != null) return _imageColumnPageStart - _summaryColumnPageStart;
				return -888888;
			}
		}
		/// <summary>
		/// End page minus start page of the site image columns; for example, 8 and 14 give 6.
		/// </summary>
		public int ImageColumnPageCount
		{
			get
			{
				if (_graphicsReport != null) return _imageColumnPageEnd - _imageColumnPageStart;
				return -888888;
			}
		}
		public List<string> PageTitles { get { return _pageTitles; } }
		/// <summary>
		/// Only records the title. It neither breaks the page nor advances the page counter.
		/// </summary>
		public void StartNewPage(BaseReportPageInfo baseReportPageInfo)
		{
			_pageTitles.Add(baseReportPageInfo.NewPageTitle);
		}
		private readonly List<string> _pageTitles = new List<string>();

		

		/// <summary>
		/// Constructor. Create a report
		/// </summary>
		/// <param name="report">Which report</param>
		/// <param name="generateReportType">What kind of report to write</param>
		/// <param name="filePath">Where to write the report</param>
		/// <param name="pageCountInfo">Optionally precomputed</param>
		/// <param name="errorMessage">Error message, if there was an error</param>
		/// <param name="exception">Exception, if there was an exception</param>
		public ReportWriter(IProvideReportData report, GenerateReportType generateReportType, string filePath, PageCountInfo pageCountInfo, out string errorMessage, out Exception exception)
		{
			// Stays null on the early-return paths, so the finally block has no back end to close
			// there.
			IGenerateReport generateReport = null;
			// A missing page-count object is replaced by a default one, so the graphics back end
			// and the column writers receive an instance.
			if (pageCountInfo == null)
			{
				pageCountInfo = new PageCountInfo();
			}
			_graphicsReport = null;
			errorMessage = string.Empty;
			exception = null;
			try
			{
				try
				{
					switch (generateReportType)
					{
						case GenerateReportType.CSV:
							// If an existing output file cannot be removed, construction stops
							// here with the error text set. The finally block still runs but has
							// nothing to close.
							if (!RemoveOldFile(filePath, out errorMessage)) return;
							generateReport = new CSVReport(this, filePath);
							break;
						case GenerateReportType.PDF:
							if (!RemoveOldFile(filePath, out errorMessage)) return;
							generateReport = new PDFITextReport(this, report, filePath, GenericTitle);
							// The form is shown and messages are pumped before any page is
							// written, so progress is visible from page 1.
							_processingForm = new ProcessingForm("Starting PDF Creation");
							_processingForm.Show();
							_pageNumber = 1;
							UpdateProcessingFormPageNumber(generateReport);
							Application.DoEvents();
							break;
						case GenerateReportType.Graphics:
							// Graphics output writes no file, so no old file is removed; the back
							// end is also kept in a field.
							_graphicsReport = new GraphicsReport(this, report, pageCountInfo);
							generateReport = _graphicsReport;
							break;
						default:
							// Any other type leaves this error text and writes nothing.
							errorMessage = "Unsupported report type.";
							return;
					}
					// The writers must run in this order. Each writer after the title page opens
					// its own pages through NewPage, and the page numbers read below assume the
					// two column sections come last.
					Write01TitlePage(generateReport, report);
					Write02SystemPictureLayout(generateReport, report);
					Write03PluginPages(generateReport, report);
					// Reading PageNumber before and after each of the last two sections brackets
					// their pages for SummaryColumnPageCount and ImageColumnPageCount.
					_summaryColumnPageStart = generateReport.PageNumber;
					Write04SummaryColumnPages(generateReport, report, pageCountInfo);
					_imageColumnPageStart = generateReport.PageNumber;
					Write05SiteImageColumnPages(generateReport, report, pageCountInfo);
					_imageColumnPageEnd = generateReport.PageNumber;
				}
				catch (Exception exc)
				{
					// An exception from choosing the back end or writing pages lands here; the
					// per-plugin page errors are the exception, since they are caught inside
					// Write03PluginPages. The message plus the stack trace becomes the error text,
					// and the exception itself is handed back to the caller.
					var st = new StackTrace(exc);
					Logger.LogException(
						string.Format(CultureInfo.InvariantCulture, "[ReportWriter - Stack trace] {0}",
						              st), exc);

					var stackTrace = st.ToString();
                	errorMessage = string.Format("{0}{1}{2}", exc.Message, Environment.NewLine, stackTrace);
					exception = exc;
				}
			}
			finally
			{
				// Runs on success, on failure and on early return. The progress form is closed and
				// disposed before the back end is closed.
				if (_processingForm != null)
				{
					_processingForm.Close();
                    _processingForm.Dispose();
					_processingForm = null;
				}
				// The graphics back end is closed here too, but it stays referenced for the
				// properties and for Dispose.
				if (generateReport != null) generateReport.Close();
			}
		}

		/// <summary>
		/// Remove an old file
		/// </summary>
		/// <param name="filePath">File path</param>
		/// <param name="errorMessage">[out] error description, if any</param>
		/// <returns>True if success, false if failure</returns>
		private static bool RemoveOldFile(string filePath, out string errorMessage)
		{
			// A path with no existing file passes straight through. If the file is still present
			// after File.Delete, false is returned with the not-writable message. An exception
			// thrown by File.Delete itself is not caught here; it reaches the constructor's catch.
			errorMessage = string.Empty;
			if (File.Exists(filePath))
			{
				File.Delete(filePath);
				if (File.Exists(filePath))
				{
					errorMessage = TextMessages.TheFileCannotBeWritten;
					return false;
				}
			}
			// Only logs the base file name; this has no effect on the result.
			var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(filePath);
            Logger.LogMessage("[ReportWriter::ExportReport] Base file name: " + fileNameWithoutExtension);
			return true;
		}

        /// <summary>
        /// Update the current page number in the processing form
        /// </summary>
        /// <param name="generateReport">Who it be</param>
        private void UpdateProcessingFormPageNumber(IGenerateReport generateReport)
        {
            // Only the PDF back end has a progress form, so for CSV and Graphics this does nothing
            // and the null form is never touched.
            var report = generateReport as PDFITextReport;
            if (report != null)
            {
                var pdfFormatString = string.Format("Writing PDF page {0}", _pageNumber);
                _processingForm.Message = pdfFormatString;
            }
        }


		private void NewPage(IGenerateReport generateReport)
		{
			// The calls in this class break pages here rather than on the back end directly, so
			// the counter and the progress message follow the back end. DoEvents lets the progress
			// form repaint during the write.
			generateReport.NewPage();
            ++_pageNumber;
			UpdateProcessingFormPageNumber(generateReport);
			Application.DoEvents();
		}

		private void DrawSummaryColumnPages(IGenerateReport generateReport, IProvideReportData report, PageCountInfo pageCountInfo)
		{
			// NewPage is passed as the page-break callback, so pages started by the column writer
			// also advance the counter and the progress message.
			var columnPage = new SummaryResultsColumnPage(NewPage);
			columnPage.WriteColumnPages(generateReport, report, pageCountInfo);
		}

		private void DrawSiteImageColumnPages(IGenerateReport generateReport, IProvideReportData report, PageCountInfo pageCountInfo)
		{
			// Same callback arrangement as the summary column pages.
			var columnPage = new SiteImageColumnPage(NewPage);
			columnPage.DrawColumnPages(generateReport, report, pageCountInfo);
		}

		private static void Write01TitlePage(IGenerateReport generateReport, IProvideReportData report)
		{
			// Gathers every title page value into one two-column labeled table and writes it in a
			// single call, followed by the notes. No page break is made, because this is the first
			// page.
			var titlePageInfo = new TitlePageInfo(report.Company);
			generateReport.SetBookmark(titlePageInfo.PageTitle);

			generateReport.WriteHeader(titlePageInfo);


			var labeledDataTable = CreateLabeledDataTable();
			generateReport.BlankLine(1);
			var rowCollection = labeledDataTable.Rows;
			rowCollection.Add(new object[] { TextMessages.ReportName, report.Title });
			rowCollection.Add(new object[] { TextMessages.ReportDate, report.ReportDate.ToShortDateString() });
			var declination = report.InvariantDeclination;
			DeclinationData declinationData;
			// A declination that parses is shown in the current culture's format; otherwise the
			// invariant text is shown unchanged.
			if (DeclinationData.TryParse(declination, out declinationData))
			{
				declination = declinationData.ToCurrentCultureString();
			}
			else
			{
				declination = report.InvariantDeclination;
			}
			labeledDataTable.Rows.Add(new object[] { TextMessages.Declination, declination });
           
			var codedLocation = report.Location as CodedLocation;
			// Only a CodedLocation with a non-null Code is shown as "City, State Code"; any other
			// location falls back to the lat/long-specified text.
			var cityState = codedLocation == null || codedLocation.Code == null ? TextMessages.LatLongSpecified :
            string.Format(CultureInfo.CurrentCulture, "{0}, {1} {2}", codedLocation.City, codedLocation.State, codedLocation.Code);

			labeledDataTable.Rows.Add(new object[] { TextMessages.Location, cityState });
			labeledDataTable.Rows.Add(new object[] { TextMessages.LatLong, GetLatLongString(report.Location) });

			UserConfiguration userConfiguration = UserConfiguration.GetSingleton();

            // The weather rows depend on the data source. A weather station adds its name,
            // elevation, coordinates and distance; NASA and user-provided sources add one
            // description row each; any other source adds nothing.
            if (report.AnalysisSettings.WeatherDataSource == WeatherDataSource.EnergyPlusWeatherStation)
            {
                string elevation;
                string kilometers;
                // The unit setting picks meters and kilometers, or feet and miles. The "n0" format
                // rounds to a whole number with group separators; for example, 1234.6 becomes
                // "1,235" in en-US.
                if (userConfiguration.UseMetricUnits)
                {
                    elevation = report.AnalysisSettings.WeatherStation.ElevationMetric.ToString("n0", CultureInfo.CurrentCulture) + " " + TextMessages.Meters;
                    kilometers = report.AnalysisSettings.KilometersFromSite.ToString("n0", CultureInfo.CurrentCulture) + " " + TextMessages.Kilometers;
                }
                else
                {
                    var stationElevationFeet = report.AnalysisSettings.WeatherStation.ElevationEnglish;
                    elevation = stationElevationFeet.ToString("n0", CultureInfo.CurrentCulture) + " " + TextMessages.Feet;
                    var miles = report.AnalysisSettings.MilesFromSite;
                    kilometers = miles.ToString("n0", CultureInfo.CurrentCulture) + " " + TextMessages.Miles;
                }
                var stationData = string.Format(CultureInfo.CurrentCulture,
                                                "{0}, {1}, " + TextMessages.ElevationWC + " {2}, ({3} / {4})",
                                                report.AnalysisSettings.WeatherStation.City,
                                                report.AnalysisSettings.WeatherStation.State,
                                                elevation,
                                                report.AnalysisSettings.WeatherStation.Latitude.ToString("n3", CultureInfo.CurrentCulture),
                                                report.AnalysisSettings.WeatherStation.Longitude.ToString("n3", CultureInfo.CurrentCulture));


                labeledDataTable.Rows.Add(new object[] { TextMessages.WeatherStation, stationData });
                labeledDataTable.Rows.Add(new object[] { TextMessages.SiteDistance, kilometers });
            }
            else if (report.AnalysisSettings.WeatherDataSource == WeatherDataSource.NASASSE)
            {
                var nasaDataSource = NasaWeather.NasaWeather.WeatherDataSourceText(report.Location);
                labeledDataTable.Rows.Add(new object[] { "Weather Data Source", nasaDataSource });
            } else if (report.AnalysisSettings.WeatherDataSource == WeatherDataSource.UserProvided)
            {
                labeledDataTable.Rows.Add(new object[] { "Weather Data Source", report.AnalysisSettings.UserProvidedDataDescription});
            }

			// Rows holding single spaces are visual separators between groups in the table.
			labeledDataTable.Rows.Add(new object[] { " ", " " });
			var reportType = report.ReportType;
			labeledDataTable.Rows.Add(new object[] { TextMessages.ReportType, reportType.LocalizedTypeName });
			var displayShadeNote = false;
			// The shade note is shown if at least one image has an adjusted shade distance; the
			// loop stops at the first one found.
			foreach (var reportImage in report.IImages)
			{
				if (reportImage.ShadeDistanceInfo.AdjustedDistance != null)
				{
					displayShadeNote = true;
					break;
				}
			}
			if (displayShadeNote)
			{
				var shadeNote = string.Format("{0}{1}{2}", TextMessages.ShadeHasBeenMathematical, " ", TextMessages.AndOrDistanceOnAtLeastO);
				shadeNote = string.Format("{0}{1}{2}", shadeNote, " ", TextMessages.ShadeDistanceDisclaimer);
				labeledDataTable.Rows.Add(new object[] { TextMessages.NOTE, shadeNote });
			}
            var analysisSettings = report.AnalysisSettings;
			labeledDataTable.Rows.Add(new object[] { " ", " " });
            labeledDataTable.Rows.Add(new object[] { TextMessages.ArrayType, EnumToString.Convert(analysisSettings.TiltMode) });
            labeledDataTable.Rows.Add(new object[] { TextMessages.TiltAngle, analysisSettings.TiltAngle.Angle.ToString("0.00 " + TextMessages.DegLC, CultureInfo.CurrentCulture) });
            string idealTiltAngleString;
            // A CustomerIdealTiltAngle of -1 (within 1e-05) means none was given, and the absolute
            // latitude is shown instead; for example, latitude -33.9 gives "33.90" plus the degree
            // text.
            if (!(Math.Abs(analysisSettings.CustomerIdealTiltAngle - -1d) < 1e-05))
            {
                idealTiltAngleString = analysisSettings.CustomerIdealTiltAngle.ToString("0.00 " + TextMessages.DegLC, CultureInfo.CurrentCulture);
            }
            else
            {
                idealTiltAngleString = Math.Abs(report.Location.Latitude).ToString("0.00 " + TextMessages.DegLC, CultureInfo.CurrentCulture);
            }
            labeledDataTable.Rows.Add(new object[] { TextMessages.IdealTiltAngle, idealTiltAngleString });
            labeledDataTable.Rows.Add(new object[] { TextMessages.Azimuth, analysisSettings.Azimuth.ToString("0.00 " + TextMessages.DegLC, CultureInfo.CurrentCulture) });
            string pageAzimuthString;
            // With no customer azimuth (-1), 180.00 is shown for latitudes of 0 or more and 0.00
            // for southern latitudes. Otherwise the customer value is shown with two decimals.
            if (Math.Abs(analysisSettings.CustomerIdealAzimuth - -1d) < 1e-05) {
                if (report.Location.Latitude >= 0d) {
                    double southAzimuth = 180d;
                    pageAzimuthString = southAzimuth.ToString("0.00", CultureInfo.CurrentCulture) + " " + TextMessages.DegLC;
                } else {
                    pageAzimuthString = "0.00 " + TextMessages.DegLC;
                }
            } else {
                pageAzimuthString = analysisSettings.CustomerIdealAzimuth.ToString("0.00 " + TextMessages.DegLC, CultureInfo.CurrentCulture);
            }
            labeledDataTable.Rows.Add(new object[] { TextMessages.IdealAzimuth , pageAzimuthString });


            // The windowed access row appears only when the analysis window is narrower than a
            // full calendar year or a full day.
            if (!report.WindowedAccess.IsCalendarYear || !report.WindowedAccess.IsFullDay)
            {
                var windowedAccessMessage = report.WindowedAccess.FullMessage();
                labeledDataTable.Rows.Add(new object[] { "Windowed Access", windowedAccessMessage});
            }
			labeledDataTable.Rows.Add(new object[] { " ", " " });
			var pluginDataList = new List<string[]>();
			// Each plugin may return an array of alternating labels and values, or null to add
			// nothing. The cast requires the report to be a MultiImageTraceReport.
			MELRIREXPluginProvider.ForEachPlugin(plugin =>
			                                 	{
			                                 		var oneDataArray = plugin.GetTitlePageDataPairs((MultiImageTraceReport)report);
			                                 		if (oneDataArray != null)
			                                 		{
			                                 			pluginDataList.Add(oneDataArray);
			                                 		}
			                                 		return true;
			                                 	});
			var pluginDataWritten = false;
			foreach (var dataArray in pluginDataList) {
                // Entries are read two at a time, and an odd final element is skipped. For
                // example, a length of 5 yields the pairs (0,1) and (2,3) and drops element 4.
                for(var x = 0; x < dataArray.Length - 1; x+=2) {
                    var label = dataArray[x];
                    var data = dataArray[x + 1];
                    labeledDataTable.Rows.Add(new object[] {label, data});
                    pluginDataWritten = true;
                }
            }
            // A separator row follows the plugin data only when at least one pair was added.
            if(pluginDataWritten) {
                labeledDataTable.Rows.Add(new object[] { " ", " " });
            }
            rowCollection = labeledDataTable.Rows;
            rowCollection.Add(new object[] { TextMessages.LayoutConfiguration, EnumToString.Convert(report.SystemPictureLayout.KnownPictureLayout) });
            rowCollection = labeledDataTable.Rows;
            rowCollection.Add(new object[] { TextMessages.LayoutPointCount, report.SystemPictureLayout.LayoutDataPoints.Count.ToString(CultureInfo.CurrentCulture) });
            generateReport.WriteLabeledData(labeledDataTable);
			generateReport.BlankLine(1);
			generateReport.WriteNotes(report.Notes);
		}

		private void Write02SystemPictureLayout(IGenerateReport generateReport, IProvideReportData report)
		{
			// Tracks the page height left: the usable height minus the heights returned by the
			// header and table writes. The remainder goes to WriteImage as the image's height
			// limit.
			var layoutPageInfo = new LayoutPageInfo(report.Company);
			NewPage(generateReport);
			generateReport.SetBookmark(layoutPageInfo.PageTitle);
			var size = generateReport.UsableDocumentSize;
			float downUsableDocumentSize = size.Height;
		    downUsableDocumentSize -= generateReport.WriteHeader(layoutPageInfo);
			generateReport.BlankLine(1);
			var labeledDataTable = CreateLabeledDataTable();
			var layoutConfiguration = EnumToString.Convert(report.SystemPictureLayout.KnownPictureLayout);
			labeledDataTable.Rows.Add(new object[] { TextMessages.LayoutType, layoutConfiguration });
			labeledDataTable.Rows.Add(new object[] { TextMessages.LayoutPointCount, report.SystemPictureLayout.LayoutDataPoints.Count.ToString(CultureInfo.CurrentCulture) });
			downUsableDocumentSize -= generateReport.WriteLabeledData(labeledDataTable);
		    var systemPictureLayout = report.SystemPictureLayout;
            // The composite layout image is preferred; the plain layout image is used only when
            // there is no composite.
            var layoutImage = systemPictureLayout.CompositeLayoutImage == null 
                ? systemPictureLayout.LayoutImage.GetImage() : systemPictureLayout.CompositeLayoutImage.GetImage();
			WriteImage(generateReport, layoutImage, downUsableDocumentSize, ImageSize.Normal);
		}

		private void Write03PluginPages(IGenerateReport generateReport, IProvideReportData report)
		{

			// The cast sits outside the per-page try, so if the report is not a
			// MultiImageTraceReport, the failure ends the whole report in the constructor's catch.
			var repages = (MultiImageTraceReport)report;
			foreach (var pluginPageDescription in repages.PluginPages)
			{
				// An error in one plugin page is logged and skipped, so the remaining plugin pages
				// and the later sections are still written.
				try
				{
					NewPage(generateReport);
					var pageTitle = pluginPageDescription.Title;
					var pluginPageInfo = new PluginPageInfo(report.Company, pageTitle);
					generateReport.SetBookmark(pageTitle);
					var size = generateReport.UsableDocumentSize;
					float downUsableDocumentSize = size.Height;
				    downUsableDocumentSize -= generateReport.WriteHeader(pluginPageInfo);
					// The plugin fills allData with header lines at the positions listed in
					// indexOfHeaders and with label/value pairs everywhere else.
					pluginPageDescription.PageData.Invoke(out int[] indexOfHeaders, out string[] allData);

					var indexSet = new List<int>();
					foreach (var index in indexOfHeaders)
					{
						indexSet.Add(index);
					}
					var labeledDataTable = CreateLabeledDataTable();
					// Worked example: headers {0,3} and data [H1,L1,D1,H2,L2,D2]. Index 0 writes
					// H1. Index 1 adds the row (L1,D1) and jumps to 3. Index 3 writes that table
					// and a blank line, starts a new table with an empty spacer row, then writes
					// H2. Index 4 adds (L2,D2). The last table is written after the loop.
					for (var index = 0; index < allData.Length; ++index)
					{
						if (indexSet.Contains(index) == true)
						{
							if (labeledDataTable.Rows.Count > 0)
							{
								downUsableDocumentSize -= generateReport.WriteLabeledData(labeledDataTable);
								labeledDataTable = CreateLabeledDataTable();
								downUsableDocumentSize -= generateReport.BlankLine(1);
							}
							if (index != 0) labeledDataTable.Rows.Add(new object[] { "", "" });
							// When less than 300 units remain, a new page is started, the height
							// budget is reset to the full page and the header is written again.
							if (downUsableDocumentSize < 300)
							{
								NewPage(generateReport);
								downUsableDocumentSize = size.Height;
								downUsableDocumentSize -= generateReport.WriteHeader(pluginPageInfo);
							}
							downUsableDocumentSize -= generateReport.WriteDecoratedLine(allData[index]);
						}
						else
						{
							// A non-header position consumes two entries, the label and the value
							// after it, so the extra increment keeps the loop aligned on pairs.
							labeledDataTable.Rows.Add(new object[] { allData[index], allData[index + 1] });
							++index;
						}
					}
					// Writes the rows that followed the last header.
					generateReport.WriteLabeledData(labeledDataTable);
				}
				catch (Exception exc)
				{
					Logger.LogException("[ReportSurface::GenerateImages] plugin error", exc);
				}
			}
		}

		private void Write04SummaryColumnPages(IGenerateReport generateReport, IProvideReportData report, PageCountInfo pageCountInfo)
		{
            DrawSummaryColumnPages(generateReport, report, pageCountInfo);
		}


        private void Write05SiteImageColumnPages(IGenerateReport generateReport, IProvideReportData report, PageCountInfo pageCountInfo)
        {
			DrawSiteImageColumnPages(generateReport, report, pageCountInfo);
        }

		private static string GetLatLongString(ExactLocation location)
		{
			// Shows at least one and at most three decimals; for example, 40.12345 gives "40.123"
			// and 40 gives "40.0" in en-US.
			return string.Format(CultureInfo.CurrentCulture, "{0} / {1}",
								location.Latitude.ToString("0.0##", CultureInfo.CurrentCulture),
								location.Longitude.ToString("0.0##", CultureInfo.CurrentCulture));
		}

        ~ReportWriter()
        {
            // The finalizer passes false, so the graphics report is not disposed on this path;
            // only the flag is set.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool isDisposing)
        {
            // The flag makes repeated calls return early, so the graphics back end is released
            // only once.
            if (_alreadyDisposed)
            {
                return;
            }
            if (isDisposing &&
                _graphicsReport != null)
            {
                _graphicsReport.Dispose();
                _graphicsReport = null;
            }
            _alreadyDisposed = true;
        }
	}
}
