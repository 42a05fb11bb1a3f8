using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.ColumnCalculations;
using BrinoTra.Types.ImageProcessing;
using BrinoTra.Types.PVWatts;
using BrinoTra.Types.Resources;
using BrinoTra.Types.ReportConversions;
using BrinoTra.Types.ReportHealth;
using BrinoTra.Types.ReportRendering;
using BrinoTra.Types.WdfFile;
using ExactLocation = BrinoTra.Plugin.Types.ExactLocation;
using ColumnData = BrinoTra.Types.Serialization.ColumnData;

namespace BrinoTra.Types.Serialization
{
	using WdfFile = BrinoTra.Types.WdfFile.WdfFile;

	/// <summary>
	/// Serialize MultiImageTraceReport objects.
	/// </summary>
	[XmlType(TypeName = "MultiImageTraceReportType", Namespace = XmlNamespaces.DefaultName)]
	[Serializable]
	public class MultiImageTraceReport : IReport, IProvideReportData
	{
		private const double EPSILON = 1e-05;

		public MultiImageTraceReport()
		{
			_images = new List<ReportImage>();
		}

		/// <summary>
		/// Create a deep copy of the report by serializing and deserializing it.
		/// </summary>
		public MultiImageTraceReport Clone()
		{
			MultiImageTraceReport copy;
			XmlSerializer serializer = new XmlSerializer(typeof(MultiImageTraceReport));
			using (MemoryStream stream = new MemoryStream())
			{
				serializer.Serialize(stream, this);
				stream.Seek(0, SeekOrigin.Begin);
				copy = (MultiImageTraceReport)serializer.Deserialize(stream);
			}
			// ReportImage.Report and the shade-distance links are not part of the serialized form.
			// They have to be rebuilt before the copy is used.
			copy.FixUpReferences();
			// Host and IsDirty carry XmlIgnore, so the serialize round trip drops them and they
			// are copied over by hand.
			copy.Host = Host;
			copy.IsDirty = IsDirty;
			return copy;
		}

		[XmlIgnore]
		public IBrinoTraHost Host { get; set; }

		private WdfFile _weatherData;

		#region IReport Implementation
		public WdfFile WeatherData(AnalysisSettings settings, ExactLocation location)
		{
			switch (settings.WeatherDataSource)
			{
				case WeatherDataSource.EnergyPlusWeatherStation:
					string wmo = settings.WeatherStation.WmoNumber;
					// The station file is reloaded only when the WMO number changes. The NASA and
					// user-provided sources below are rebuilt on every call.
					if (_weatherData == null || !_weatherData.Header.WMO.Equals(wmo))
					{
						_weatherData = WdfFile.Load(wmo);
					}
					return _weatherData;
				case WeatherDataSource.NASASSE:
					//Try to pull down data from NASA's 30-year satellite database
					double latitude = location.Latitude;
					double longitude = location.Longitude;
					_weatherData = WdfFile.CreateFromNASAData(latitude, longitude);
					return _weatherData;
				case WeatherDataSource.UserProvided:
				default:
					// This uses the report's own AnalysisSettings rather than the settings
					// argument.
					_weatherData = WdfFile.CreateFromDailyData(this.AnalysisSettings.UserProvidedDailyWeatherData);
					return _weatherData;
			}
		}

		public string AssistantVersion { get; set; }
		public AnalysisSettings AnalysisSettings { get; set; }
		public DerateSettings DerateSettings { get; set; }
		public SystemLosses SystemLosses { get; set; }

		private WindowedAccess _windowedAccess;
		public WindowedAccess WindowedAccess
		{
			get
			{
				if (_windowedAccess == null)
				{
					_windowedAccess = WindowedAccess.DefaultClass();
				}
				return _windowedAccess;
			}
			set { _windowedAccess = value; }
		}
		#endregion
		private string _fileName;
		public string FileName
		{
			get
			{
				return _fileName;
			}
			set
			{
				// Only the file name part is kept. Any directory in the assigned path is dropped.
				_fileName = Path.GetFileName(value);
			}
		}

		/// <summary>
		/// Hourly 12×24 mean ambient temperatures(°C) as calculated during PV Watts calculation.
		/// </summary>
		public double[][] YearlyTemperature { get; set; }

		#region IReport Members
		public string Title { get; set; }
		public TemplateInfo TemplateInfo { get; set; }
		public ExactLocation Location { get; set; }

		private string invariantDeclination;
		[XmlElement("Declination")]
		public string InvariantDeclination
		{
			get { return invariantDeclination; }
			set { invariantDeclination = value; }
		}
		public DateTime ReportDate { get; set; }
		public string Notes { get; set; }
		public Company Company { get; set; }
		public PanelCharacteristics PanelCharacteristics { get; set; }
		public ModuleType ModuleType { get; set; }
		public InverterCharacteristics InverterCharacteristics { get; set; }
		public bool UseMicroinverters { get; set; }
		public bool UsePVOptimizers { get; set; }
		public string PVOptimizerName { get; set; }

		public SystemPictureLayout _systemPictureLayout;
		public SystemPictureLayout SystemPictureLayout
		{
			get
			{
				// Ensure that SystemPictureLayout is never null so
				// that we don't have to house null checks all over
				// the place.
				if(_systemPictureLayout == null)
				{
					_systemPictureLayout = new SystemPictureLayout();
				}

				return _systemPictureLayout;
			}
			set
			{
				if(value == null)
				{
					_systemPictureLayout = new SystemPictureLayout();
				}
				else
				{
					_systemPictureLayout = value;
				}
			}
		}

		public AngleEstimationScheme AngleEstimationScheme { get; set; }
		public TraceSelectionType TraceToShow { get; set; }

		private List<ReportImage> _images;
		[XmlArrayItem("ReportImage", IsNullable = false)]
		public List<ReportImage> Images
		{
			get
			{
				return _images;
			}
			set
			{
				// Assigning null stores an empty list, so Images is never null after a set.
				_images = value ?? new List<ReportImage>();
			}
		}

		[XmlArrayItem("Column", IsNullable = false)]
		public List<ColumnData> AggregateColumnData { get; set; }

		[XmlArrayItem("Column", IsNullable = false)]
		public List<AzimuthData> AggregateAzimuthData { get; set; }

		public Double TotalSolarResourceFraction
		{
			get
			{
				ColumnData column = GetAggregateColumnDataById(ActualVsIdealPercentageCalculation.ColumnId);

				if (column != null)
				{
					double totalNum = 0;
					double totalDenom = 0;

					if (column.Data.Count > 0)
					{
						//intercept the cases that require special handling
						if (column.Data[0] is ColumnSingleMonthDataFraction)
						{
							//this column has numerator and denominator separately
							foreach (ColumnSingleMonthDataFraction cell in column.Data)
							{
								totalNum += (double)cell.Numerator;
								totalDenom += (double)cell.Denominator;
							}
						}
						else if (column.Data[0] is ColumnSingleMonthDataDouble)
						{
							foreach (ColumnSingleMonthDataDouble cell in column.Data)
							{
								totalNum += (double)cell.Value;
								// Each double cell counts as one month, so the result is a plain
								// mean of the monthly values.
								totalDenom += 1;
							}
						}
						else if (column.Data[0] is ColumnSingleMonthDataString)
						{
							//this column is of the form (X.X%)
							foreach (ColumnSingleMonthDataString cell in column.Data)
							{
								Match m;
								string resultText;

								try
								{
									// Only the first number is taken, with a dot or a comma as the
									// decimal mark, so a minus sign is dropped.
									m = Regex.Match(cell.Value, @"[0-9]*[.,]?[0-9]+");
									if (!m.Success)
									{
										continue;
									}
									resultText = m.Value.Replace(',', '.');
								}
								catch (ArgumentException)
								{
									//no match-- value is not a number, so don't count this cell
									continue;
								}

								// The cell text looks like "(X.X%)", so the matched digits are a
								// percent. For example, "(85.2%)" matches "85.2" and adds 0.852.
								totalNum += Double.Parse(resultText, CultureInfo.InvariantCulture) / 100; //the result was a percent; must convert
								totalDenom += 1;
							}
						}
					}

					// The total is a ratio of summed numerators to summed denominators, not a mean
					// of the monthly ratios. For example, 3/10 and 1/2 give 4/12 = 0.333, not 0.4.
					// When no denominator builds up (every string cell skipped), the raw numerator
					// sum is returned, which is 0 in that case.
					double result = (Math.Abs(totalDenom) > 0.001) ? (totalNum / totalDenom) : totalNum;

					return result;
				}
				else
				{
					return 0;
				}
			}
		}

		public ReportType ReportType { get; set; }
		#endregion

		[XmlIgnore]
		public bool IsDirty { get; set; }
		[XmlIgnore]
		public bool AddCSIPlugin { get; set; }
		[XmlIgnore]
		public bool ReanalyzeImages { get; set; }

		#region RDCR Integration
		[XmlIgnore]
		private List<PluginPageDescription> _pluginPages;

		[XmlIgnore]
		public List<PluginPageDescription> PluginPages
		{
			// The list is created on first read, so callers never get null.
			get { return _pluginPages ?? (_pluginPages = new List<PluginPageDescription>());}
			set { _pluginPages = value ?? new List<PluginPageDescription>(); }
		}
		#endregion
		#region Methods

		public List<ReportImage> GetEnabledImages()
		{
			// Returns null, not an empty list, when there is no image list. Callers that read
			// Count would throw in that case.
			if (_images == null)
			{
				return null;
			}

			List<ReportImage> results = new List<ReportImage>(_images.Count);

			foreach (ReportImage ri in _images)
			{
				if (ri.Enabled)
					results.Add(ri);
			}
			return results;
		}

		/// <summary>
		/// Fix up references between objects after deserialization
		/// </summary>
		public void FixUpReferences()
		{
			foreach (ReportImage ri in Images)
			{
				ri.Report = this;

				if (ri.ShadeDistanceInfo != null)
				{
					ri.ShadeDistanceInfo.FixUpReferences();
				}
			}
		}

		private void FixUpNegativeTilt()
		{
			// Negative tilts are made positive, and ReanalyzeImages is set so that the traces are
			// recomputed with the corrected angle.
			if (AnalysisSettings.TiltAngle.Angle < 0)
			{
				AnalysisSettings.TiltAngle.Angle = -AnalysisSettings.TiltAngle.Angle;
				this.ReanalyzeImages = true;
			}
			if (AnalysisSettings.CustomerIdealTiltAngle < 0)
			{
				AnalysisSettings.CustomerIdealTiltAngle = -AnalysisSettings.CustomerIdealTiltAngle;
				this.ReanalyzeImages = true;
			}
		}

		public static MultiImageTraceReport Open(string filename)
		{
			bool upgradeDetected;
			//all report file opening activities route through the converter manager now
			MultiImageTraceReport report = ReportConverterManager.Open(filename, out upgradeDetected);

			//Negative tilt angles not allowed. Invert and set flag so Top/View will be regenerated.
			report.FixUpNegativeTilt();

			return report;
		}

		public ReportImage GetReportImageByLayoutDataPoint(Guid layoutDataPointId)
		{
			foreach (ReportImage imageInfo in Images)
			{
				if (imageInfo.AssociatedLayoutDataPoint == layoutDataPointId)
				{
					return imageInfo;
				}
			}

			return null;
		}

		private void GenerateAggregateAngleData()
		{
			// The old aggregate is cleared first, so that when no image is enabled the aggregate
			// stays null rather than stale.
			AggregateAzimuthData = null;

			List<ReportImage> enabledReportImages = GetEnabledImages();

			// GetEnabledImages returns null when the image list is null, and Count would then
			// throw.
			if (enabledReportImages.Count == 0)
			{
				Logger.LogMessage("[MultiImageTraceReport:GenerateAggregateAngleData] No report images are enabled.  Cannot create aggregate data");
				return;
			}

			//Use a dictionary to collect data for each images in the report; this will make taking the min/max/mean easier.
			Dictionary<float, List<float>> aggregateAltitudeData = new Dictionary<float, List<float>>();
			foreach (ReportImage img in enabledReportImages)
			{
				foreach (AzimuthData angle in img.AzimuthDataCollection)
				{
					//pull out list of all heights for the current azimuth
					List<float> heights;
					aggregateAltitudeData.TryGetValue(angle.AzimuthAngle, out heights);

					if (heights == null)
					{
						heights = new List<float>();
					}

					//Add current image's data
					heights.Add(angle.AltitudeAngle);

					//Store the updated list of alts
					aggregateAltitudeData[angle.AzimuthAngle] = heights;
				}
			}

			AggregateAzimuthData = new List<AzimuthData>();

			//process max/min/mean depending on user config
			UserConfiguration systemConfiguration = UserConfiguration.GetSingleton();
			bool useAverage = systemConfiguration.UseAverageAltitudeData;

			//Pull out the aggregate report images and put them in a format the report likes.
			foreach (AzimuthData angle in enabledReportImages[0].AzimuthDataCollection)
			{
				float azimuthAngle = angle.AzimuthAngle;
				// Every azimuth of the first enabled image was added to the dictionary in the loop
				// above, so this lookup always finds a key. Azimuths that appear only in other
				// images are left out of the aggregate.
				List<float> altitudeCandidates = aggregateAltitudeData[azimuthAngle];
				float altitudeAngle;

				if (useAverage)
				{
					int count = altitudeCandidates.Count;
					// In average mode each azimuth gets the mean altitude across enabled images.
					// Otherwise it gets the highest altitude, which is the most shading. For
					// example, altitudes 10, 14 and 18 give 14 in average mode and 18 otherwise.
					altitudeAngle = count > 0 ? altitudeCandidates.Sum() / count : 0;
				}
				else
				{
					// Max throws on an empty list. Every key in the dictionary holds at least one
					// altitude, so this list is never empty.
					altitudeAngle = altitudeCandidates.Max();
				}

				AzimuthData dataPoint = new AzimuthData(azimuthAngle, altitudeAngle);
				AggregateAzimuthData.Add(dataPoint);
			}
		}

		/// <summary>
		/// Combine aggregate data from all images being used in the calculations
		/// </summary>
		private void GenerateAggregateColumnData()
		{
			// The old aggregate is cleared first, so that when no image is enabled the aggregate
			// stays null rather than stale.
			AggregateColumnData = null;

			// Get all the images being used in the calculations
			List<ReportImage> enabledReportImages = GetEnabledImages();

			if (enabledReportImages.Count == 0)
			{
				Logger.LogMessage("[MultiImageTraceReport:GenerateAggregateColumnData] No report images are enabled.  Cannot create aggregate data");
				return;
			}

			// Get the columns from one of the images (shouldn't really matter which
			// since they should all have the same columns, just different values)
			ReportImage imageForColumns = enabledReportImages[0];

			AggregateColumnData = new List<ColumnData>();
				
			foreach( ColumnData imageForColumnsColumnData in imageForColumns.ColumnData ) {
				BaseCalculation columnCalculation = CalculationManager.GetCalculationById(
												imageForColumnsColumnData.ColumnId);
				
				// If for some reason the calculation could not be matched, 
				// continue processing the rest of the columns
				if (columnCalculation == null)
					continue; 

				// Aggregate the data from each image together into a list
				List<ColumnData> multiImageArray = new List<ColumnData>();
				// This loop covers only the enabled images, and the column list above comes from
				// the first enabled image. Each calculation's CombineColumnData receives one entry
				// per enabled image, in the same order as Images.
				foreach (ReportImage imageInfo in enabledReportImages)
				{
					multiImageArray.Add(imageInfo.GetColumnDataForCalculation(columnCalculation));
				}

				// Combine the list of ColumnData into a single value per month
				ColumnData aggregateData = columnCalculation.CombineColumnData(WindowedAccess, multiImageArray.ToArray());
				// Calculations that return null from CombineColumnData are left out, so lookups by
				// column id find nothing for them.
				if (aggregateData != null)
				{
					// Store the calculated aggregate data that is usable across images
					AggregateColumnData.Add(aggregateData);
				}
			}
		}


		private ColumnData GetAggregateColumnDataById(Guid id)
		{
			if (AggregateColumnData != null)
			{
				foreach (ColumnData data in AggregateColumnData)
				{
					if (data.ColumnId == id)
					{
						return data;
					}
				}
			}

			return null;
		}

		#region RDCR Integration Methods
		public void ReanalyzeAllTraces()
		{
			// Weather data is loaded or refreshed before any trace is reanalyzed. When none is
			// available, the traces and aggregates are left as they are.
			if (WeatherData(AnalysisSettings, Location) != null)
			{
				//re-analyze all images
				foreach (ReportImage image in Images)
				{
					image.ReanalyzeData(
						AnalysisSettings.TiltAngle.Angle,
						AnalysisSettings.Azimuth);
					// This lets the UI keep handling messages while a long run of traces is
					// processed.
					Application.DoEvents();
				}

				//regenerate report-level aggregates
				GenerateAggregateColumnData();
				GenerateAggregateAngleData();
			}
		}

		/// <summary>
		/// Collate report data to the Clipboard for pasting into a spreadsheet.
		/// </summary>
		/// <param name="columns">A list of columns to use for calculating report data</param>
		public void CopyReportDataToClipboard(List<BaseCalculation> columns)
		{
			// WARNING: Don't make two 267,000 char strings and try and concat them to
			// make it go across a 65k limit, that breaks the clipboard in mysterious ways

			// Use a string builder to build up the string.
			// This will prevent the string from being copied every time we
			// want to append something (it will get copied when it is done.)
			StringBuilder data = new StringBuilder();


			#region Line 1: Name of Report

			data.AppendLine(TextMessages.ReportName + "\t" + Title);

			#endregion

			#region Line 2: Date of Report
			data.AppendLine(TextMessages.ReportDate + "\t" + ReportDate.ToString(Thread.CurrentThread.CurrentCulture));
			#endregion

			#region Line 3: Declination
			DeclinationData d;
			// When the declination text fails to parse, d holds whatever TryParse leaves in it.
			DeclinationData.TryParse(InvariantDeclination, out d);
			data.AppendLine(TextMessages.Declination + "\t" + d.ToCurrentCultureString());
			#endregion

			#region Line 4: Location of Site
			CodedLocation location = Location as CodedLocation;
			data.Append(TextMessages.SiteLocation + "\t");
			if (location != null)
			{
				data.AppendLine(location.City + "\t" + location.State + "\t" + location.Code);
			}
			else
			{
				data.AppendLine(TextMessages.LatLongSpecified);
			}
			#endregion

			#region Line 5: Lat/Long
			data.AppendLine(TextMessages.Latitude + "\t" + Location.Latitude.ToString("0.00", CultureInfo.CurrentCulture));
			data.AppendLine(TextMessages.Longitude + "\t" + Location.Longitude.ToString("0.00", CultureInfo.CurrentCulture));
			#endregion

			#region Line 6: Weather Station Location
			data.Append(TextMessages.WeatherStation + "\t");
			data.Append(this.AnalysisSettings.WeatherStation.City);
			data.Append("\t" + this.AnalysisSettings.WeatherStation.State);
			data.Append("\t" + this.AnalysisSettings.WeatherStation.Country);
			data.AppendLine();
			#endregion

			#region Line 7: Weather Station Elevation
			data.AppendLine(TextMessages.WeatherStationElevation + "\t" + this.AnalysisSettings.WeatherStation.ElevationMetric.ToString(Thread.CurrentThread.CurrentCulture));
			#endregion

			#region Line 8: Site Distance
			string distUnit;
			string distValue;
			if (UserConfiguration.GetSingleton().UseMetricUnits)
			{
				distUnit = TextMessages.Meters;
				// The labels say Meters or Feet, but the values are read from KilometersFromSite
				// and MilesFromSite.
				distValue = this.AnalysisSettings.KilometersFromSite.ToString("n0", CultureInfo.CurrentCulture);
			}
			else
			{
				distUnit = TextMessages.Feet;
				distValue = this.AnalysisSettings.MilesFromSite.ToString("n0", CultureInfo.CurrentCulture);
			}
			data.AppendLine(TextMessages.SiteDistance + " (" + distUnit + ")\t" + distValue);
			#endregion

			// Build up the data string to copy to the clipboard.
			AnalysisSettings settings = this.AnalysisSettings;

			#region Line 9: Array Type
			data.AppendLine(TextMessages.ArrayType + "\t" + EnumToString.Convert(settings.TiltMode));
			#endregion

			#region Line 10: Tilt Angle
			data.AppendLine(TextMessages.TiltAngle + "\t" +
				settings.TiltAngle.Angle.ToString("0.00 " + BrinoTra.Types.Resources.TextMessages.DegLC, CultureInfo.CurrentCulture));
			#endregion

			#region Line 11: Ideal Tilt
			string cit = settings.CustomerIdealTiltAngle.ToString("0.00 " + BrinoTra.Types.Resources.TextMessages.DegLC, CultureInfo.CurrentCulture);
			data.AppendLine(TextMessages.IdealTiltAngle + "\t" + cit);
			#endregion

			#region Line 12: Cost of Electricity
			NumberFormatInfo nformat = Thread.CurrentThread.CurrentCulture.NumberFormat;
			data.AppendLine(TextMessages.ElectricalCost + "\t" + settings.ElectricCost.ToString(CultureInfo.CurrentCulture) + " (" + nformat.CurrencySymbol + "/" + TextMessages.kWh + ")");
			#endregion

			#region Line 13: Azimuth
			data.AppendLine(TextMessages.Azimuth + "\t" + settings.Azimuth.ToString("0.00 " + BrinoTra.Types.Resources.TextMessages.DegLC, CultureInfo.CurrentCulture));
			#endregion

			#region Line 14: Ideal Azimuth
			// A CustomerIdealAzimuth of -1 (within EPSILON) means no ideal azimuth was chosen, so
			// a default is shown instead: 180 degrees for a site on or north of the equator, 0
			// degrees for a site south of it. This matches IReport.IdealAzimuthAngle.
			string caz = Math.Abs(settings.CustomerIdealAzimuth - (-1)) < EPSILON ?
				(Location.Latitude >= 0 ? 180d.ToString("0.00", CultureInfo.CurrentCulture) + " " + TextMessages.DegLC : "0.00 " + TextMessages.DegLC) :
				settings.CustomerIdealAzimuth.ToString("0.00 " + BrinoTra.Types.Resources.TextMessages.DegLC, CultureInfo.CurrentCulture);
			data.AppendLine(TextMessages.IdealAzimuth + "\t" + caz);
			#endregion

			#region Line 15,16,17,18: Panel Characteristics
			var panelCharacteristics = PanelCharacteristics;
			if (panelCharacteristics != null)
			{
				data.AppendLine(TextMessages.PanelMake + "\t" + panelCharacteristics.Manufacturer);
				data.AppendLine(TextMessages.PanelModel + "\t" + panelCharacteristics.Model);
				data.AppendLine(TextMessages.PanelCount + "\t" + panelCharacteristics.Count.ToString(CultureInfo.CurrentCulture));
				data.AppendLine(TextMessages.DCRatePP + "\t" + panelCharacteristics.STCRating.ToString("0.00 W", CultureInfo.CurrentCulture));
			}
			#endregion

			#region Line 19,20,21: Inverter Characteristics
			var inverterCharacteristics = InverterCharacteristics;
			if (inverterCharacteristics != null)
			{
				data.AppendLine(TextMessages.InverterMake + "\t" + inverterCharacteristics.Manufacturer);
				data.AppendLine(TextMessages.InverterModel + "\t" + inverterCharacteristics.Model);
				data.AppendLine(TextMessages.InverterCount + "\t" + inverterCharacteristics.Count.ToString(CultureInfo.CurrentCulture));
			}
			#endregion

			#region Line X2: Derate Factor or System Losses
			UserConfiguration sysConfig = UserConfiguration.GetSingleton();
			if (sysConfig.UseSystemLosses)
			{
				if (SystemLosses != null)
				{
					double loss = SystemLosses.SystemLoss;
					// The "p1" format multiplies by 100, so SystemLoss is treated as a fraction
					// here. For example, 0.14 prints as 14.0 %.
					data.AppendLine("System Loss Percentage\t" + loss.ToString("p1", CultureInfo.CurrentCulture));
				}
				//otherwise do nothing
			}
			else
			{
				if (DerateSettings != null)
				{
					string method;
					if (DerateSettings.UseInverter)
					{
						method = TextMessages.InverterDerateOnly;
					}
					else if (DerateSettings.UseSystem)
					{
						method = TextMessages.SystemSetting;
					}
					else
					{
						method = TextMessages.UsingComponents;
					}
					data.AppendLine(TextMessages.DerateMethod + "\t" + method);
					data.AppendLine(TextMessages.DerateFactor + "\t" + DerateSettings.SystemDerate.ToString("0.000", CultureInfo.CurrentCulture));
				}
			}
			#endregion

			#region Line X3: Layout Configuration
			data.AppendLine(TextMessages.LayoutConfiguration + "\t" + EnumToString.Convert(
				this.SystemPictureLayout.KnownPictureLayout));
			data.AppendLine(TextMessages.LayoutPointCount + "\t" + this.SystemPictureLayout.LayoutDataPoints.Count.ToString(CultureInfo.CurrentCulture));
			#endregion



			#region Column Headers!!
			//Before iterating through each month, print out some columns.
			foreach (BaseCalculation calculation in columns)
			{
				ColumnData dataForColumn = null;

				// If there is aggregate data for this calculation, and an enabled image has this
				// calculation selected to display, then allow the display of the aggregate data.
				dataForColumn = this.GetAggregateColumnDataById(calculation.Id);

				if(dataForColumn != null)
				{
					List<string> myHeaders = calculation.GetColumnHeaders(this);

					StringBuilder colString = new StringBuilder();
					foreach (string colName in myHeaders)
					{
						colString.Append(colName + " ");
					}
					data.Append(colString + "\t");
				}
			}
			data.AppendLine();
			#endregion

			#region Monthly Data Rows!!
			// This loop assumes Month values 0 to 11 map to January through December.
			for (BrinoTra.Plugin.Types.Month month = 0; (int)month <= 11; month++)
			{
				bool wroteCols = false;
				foreach (BaseCalculation calculation in columns)
				{
					ColumnData dataForColumn = null;
					
					// If there is aggregate data for this calculation, and an enabled image has this
					// calculation selected to display, then allow the display of the aggregate data.
					dataForColumn = this.GetAggregateColumnDataById(calculation.Id);

					if (dataForColumn != null)
					{
						ColumnSingleMonthData data2 = dataForColumn.GetMonthData(month);
						data.Append(data2 + "\t");
						
						wroteCols = true;
					}
				}
				if(wroteCols)
				{
					data.AppendLine();
				}
			}
			#endregion

			#region Summary Lines
			int totalSummaryLines = 0;
			// Count the number of columns that have aggregate data that has Summaries
			foreach (BaseCalculation calculation in columns)
			{
				ColumnData dataForColumn = this.GetAggregateColumnDataById(calculation.Id);

				if (dataForColumn != null)
				{
					// The number of summary rows is the largest totals-row count among the columns
					// that have aggregate data.
					int numRowsForCol = calculation.GetTotalsRowCount();

					if (numRowsForCol > totalSummaryLines)
					{
						totalSummaryLines = numRowsForCol;
					}
				}
			}

			//Draw the summary lines in 3 rows

			for (int rowCount = 0; rowCount < totalSummaryLines; rowCount++)
			{
				bool wroteCols = false;
				foreach (BaseCalculation calculation in columns)
				{
					ColumnData dataForColumn = this.GetAggregateColumnDataById(calculation.Id);

					if (dataForColumn != null)
					{
						ColumnSingleMonthDataSummaryLine line = null;

						// Only three summary lines exist. A count above 3 would print "--" for the
						// extra rows.
						if (rowCount == 0)
							line = dataForColumn.SummaryLine1;
						else if (rowCount == 1)
							line = dataForColumn.SummaryLine2;
						else if (rowCount == 2)
							line = dataForColumn.SummaryLine3;

						// A missing summary line is written as "--", so every column still fills
						// its cell and the columns stay lined up.
						data.Append((line == null ? "--" : line.Value)+"\t");
						wroteCols = true;
					}
				}
				if (wroteCols)
				{
					data.AppendLine();
				}
			}
			#endregion

			// Copy the string to the clipboard.
			Clipboard.SetText(data.ToString());
		}

		double IReport.IdealAzimuthAngle
		{
			get
			{
				var a = AnalysisSettings.CustomerIdealAzimuth;

				// A -1 (within EPSILON) means no ideal azimuth was chosen. For example, a site at
				// latitude 40 gets 180 and a site at latitude -33 gets 0. Latitude exactly 0
				// counts as northern.
				if (Math.Abs(a - (-1)) < EPSILON)
				{
					a = (Location.Latitude >= 0 ? 180 : 0);
				}

				return a;
			}
		}

		double IReport.IdealTiltAngle
		{
			get
			{
				double result = AnalysisSettings.CustomerIdealTiltAngle;

				// A -1 (within EPSILON) means no ideal tilt was chosen. Commercial templates then
				// default to the absolute latitude (latitude -33 gives 33), and every other
				// purpose defaults to flat (0).
				if (Math.Abs(result - (-1)) < EPSILON)
				{
					result = TemplateInfo.Purpose == Purpose.SolarIndustry ? Math.Abs(Location.Latitude) : 0;
				}

				return result;
			}
		}

		double IReport.AzimuthAngle { get { return AnalysisSettings.Azimuth; } }

		CodedLocation IReport.CodedLocation { get { return Location as CodedLocation; } }

		double IReport.ElectricCost { get { return AnalysisSettings.ElectricCost; } set { AnalysisSettings.ElectricCost = value; } }

		int IReport.LayoutDataPointCount { get { return SystemPictureLayout.LayoutDataPoints.Count; } }

		int IReport.TraceCount { get { return Images.Count; } }

		ITrace[] IReport.Traces { get { return Images.ToArray(); } }

		string IReport.ReportType { get { return ReportType != null ? ReportType.InvariantTypeName : TextMessages.NoneWSB; } }

		double IReport.TiltAngle { get { return AnalysisSettings.TiltAngle.Angle; } }

		double[] IReport.HourlyMeanAmbientDryBulbTemperature(Month month)
		{
			if (YearlyTemperature == null)
			{
				// The hourly temperatures are worked out once and cached in YearlyTemperature,
				// which is also serialized with the report. The fixed PV Watts inputs (1000, 0.77,
				// fixed tilt 0, azimuth 180) are used only to produce the hourly temperature
				// table.
				WdfFile wdf = WeatherData(AnalysisSettings, Location);
				if (wdf != null)
				{
					//give it my PV Watts settings
					try
					{
						double[][] hourly;
						PVWattsCalculator.CalculateHourly(
							wdf, 1000, 0.77, TiltMode.Fixed, 0, 180, ModuleType, out hourly);
						YearlyTemperature = hourly;
					}
					catch (Exception ex)
					{
						Logger.LogException("Error trying to generate MeanAmbientDryBulbTemperature.  Will return null.", ex);
					}
				}
			}

			if (YearlyTemperature == null)
			{
				//we couldn't generate weather data successfully.  DON'T fall through-- we want to return zeroes to be more gracious
				double[][] t = new double[12][];
				for (int i = 0; i < t.Length; i++)
				{
					t[i] = new double[24];
				}
				YearlyTemperature = t;
			}
			// The month is used directly as an index, 0 to 11.
			return YearlyTemperature[(int)month];
		}

		void IReport.Update()
		{
			Host.UpdateReport();
		}

		double IReport.GetAggregateActualUnshadedSunHours(Month month) 
		{
			ColumnData cd = GetAggregateColumnDataById(ActualUnshadedSolarRadiationCalculation.ColumnId);
			if (cd == null)
			{
				return 0;
			}
			var dataValue = cd.GetMonthData(month) as ColumnSingleMonthDataDouble;

			if (dataValue != null)
			{
				return dataValue.Value;
			}

			return 0;
		}

		double IReport.GetAggregateActualShadedSunHours(Month month) 
		{
			ColumnData cd = GetAggregateColumnDataById(ActualShadedSolarRadiationCalculation.ColumnId);
			if (cd == null)
			{
				return 0;
			}
			var dataValue = cd.GetMonthData(month) as ColumnSingleMonthDataDouble;

			if (dataValue != null)
			{
				return dataValue.Value;
			}

			return 0;
		}

		List<string> IReport.GetAggregateColumnDataById(Guid id)
		{
			// AggregateColumnData is null after an aggregation with no enabled images, and
			// null is returned then, as the private overload with the same name does.
			if (AggregateColumnData == null)
			{
				return null;
			}
			foreach (ColumnData cd in AggregateColumnData)
			{
				if (cd.ColumnId == id)
				{
					// Month cells come first, followed by up to three summary lines, so the list
					// length varies from column to column.
					List<string> data = cd.Data.Select(cell => cell.ToString()).ToList();

					if (cd.SummaryLine1 != null) data.Add(cd.SummaryLine1.Value);
					if (cd.SummaryLine2 != null) data.Add(cd.SummaryLine2.Value);
					if (cd.SummaryLine3 != null) data.Add(cd.SummaryLine3.Value);

					return data;
				}
			}

			return null;
		}

		// this property is here for the HourlyChart plugin in V2
		public BrinoTra.Types.ImageProcessing.ImageType ViewMode { get; set; }
		#endregion

		#endregion

		#region IProvideReportData Members

		public string GetColumnDataString(Guid columnId, BrinoTra.Plugin.Types.Month month)
		{
			ColumnData cd = GetAggregateColumnDataById(columnId);
			if (cd != null)
			{
				// This assumes GetMonthData returns a cell for every month.
				return cd.GetMonthData(month).ToString();
			}

			return null;
		}

		public ShadeAreaInfo ShadeAreaInfo
		{
			get
			{
				// Only the first image's deciduous shade area is reported, whether or not that
				// image is enabled.
				if (_images.Count > 0 && _images[0].DeciduousShadeArea != null)
					return _images[0].DeciduousShadeArea;

				return null;
			}
		}

		#endregion
		#region IProvideReportData Members


		List<IProvideImageData> IProvideReportData.EnabledImages
		{
			get
			{
				if (_images == null)
				{
					return null;
				}
				List<IProvideImageData> results = new List<IProvideImageData>();
				foreach (ReportImage ri in _images)
				{
					if (ri.Enabled)
						results.Add(ri);
				}
				return results;
			}
		}

		List<IProvideImageData> IProvideReportData.IImages
		{
			get
			{
				if(_images == null)
				{
					return null;
				}
				List<IProvideImageData> results = new List<IProvideImageData>();
				foreach(ReportImage ri in _images)
				{
					results.Add(ri);
				}
				return results;
			}
		}
		#endregion
	}
}
