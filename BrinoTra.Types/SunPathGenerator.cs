#region Using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Collections;
using System.Text;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.ImageProcessing;
using BrinoTra.Types.PVWatts;
using BrinoTra.Types.Resources;
using BrinoTra.Types.Serialization;
using BrinoTra.Types.WdfFile;

#endregion

namespace BrinoTra.Types
{
	public static partial class SunPathGenerator
	{
		/// <summary>
		/// The day of each month used for that month's sun curve, January first; the user
		/// configuration can override it.
		/// </summary>
		public static readonly int[] DefaultMonthDay = new int[] { 17, 16, 17, 15, 15, 15, 17, 21, 19, 18, 15, 16 };

		private const string FontName = "Arial";

		private static Color _foregroundColor = Color.White;
		private static Brush _foregroundBrush = Brushes.White;
		private static Color _backgroundColor = Color.Black;
		private static Brush _backgroundBrush = Brushes.Black;
		private static float _lineThickness = 4;
		private static int _fontSize = 24;
		private static double _imageLatitude;

		public class SunPositionData
		{
			public int Month;
			public int Time;
			public double Azimuth;
			public double Elevation;
			public double RawZenith;
			public double RawAzimuth;
			public double Insolation;
			public double SolarValue;
		}

		/// <summary>
		/// Shared static state, rebuilt on every cache miss, so concurrent template generation
		/// would interfere.
		/// </summary>
		public static readonly SunPositionData[][] YearSunData = new SunPositionData[12][];

		private class SpdListTimeComparer : IComparer<SunPositionData>
		{
			public int Compare(SunPositionData x, SunPositionData y)
			{
				return x.Time.CompareTo(y.Time);
			}
		}

		/// <summary>
		/// Go through each month and build a list of points that we use to construct the month lines
		/// </summary>
		/// <param name="location"></param>
		private static void BuildYearSunDataPosition(ExactLocation location)
		{
			//# build a set of x,y locations that we use to draw the 
			//# altitude / azimuth curves for each month.
			for (int month = 0; month < 12; month++)
			{
				SunPositionData[] monthLine = GetMonthSunData(month + 1, location.Latitude, location.Longitude);

				YearSunData[month] = monthLine;
			}
		}

		/// <summary>
		/// Some months drop below the horizon (typically January) when there is still some sun in the sky.  We go through
		/// each month here and remove the sun positions where the elevation is below the horizon
		/// </summary>
		private static void RemoveBelowHorizonSunData()
		{
			// Go through each month in the year
			for (int month = 0; month < 12; month++)
			{
				SunPositionData[] monthSunData = YearSunData[month];
				// Build a queue of indexes that need to be removed from the sun data
				Queue<int> indexesToRemove = new Queue<int>();

				// Indexes are queued from the end. Their order does not matter, because the
				// rebuild below checks membership.
				for (int i = monthSunData.Length - 1; i >= 0; i--)
				{
					SunPositionData spd = monthSunData[i];
					// Drawing, hour lines and solar values all rely on every remaining point being
					// at or above the horizon.
					if (spd.Elevation < 0)
						indexesToRemove.Enqueue(i);
				}
				// If any of the data needs to be removed (and it should) we rebuild the array and remove the items that are below
				// the horizon
				if (indexesToRemove.Count > 0)
				{
					List<SunPositionData> monthSPD = new List<SunPositionData>();

					for (int i = 0; i < monthSunData.Length; i++)
					{
						// Queue.Contains is a linear scan, so this rebuild is quadratic in the
						// month's point count.
						if (!indexesToRemove.Contains(i))
							monthSPD.Add(monthSunData[i]);
					}

					YearSunData[month] = monthSPD.ToArray();
				}
			}
		}

		public static ReferenceTemplates GetTemplateReference(ImageType imageType, ExactLocation location, WdfFile.WdfFile weatherData, TiltMode tiltMode, 
			WellKnownTiltUse wellKnownTiltUse, double tiltAngle, double surfaceAzimuth, Image originalImage)
		{
			UserConfiguration addOnConfiguration = UserConfiguration.GetSingleton();
			PutSunValuesOnTemplate = addOnConfiguration.PutSolarValuesOnTemplate;
			bool reverseAddOnSunPath = addOnConfiguration.ReverseSunpath;

			// if the requested reverse color state does not match, then swap the colors
			if ((reverseAddOnSunPath && ForegroundColor != Color.Black) || (!reverseAddOnSunPath && ForegroundColor != Color.White))
			{
				ReverseColors();
				// Clear the cache as we need to regenerate the reverse sunpath now
				TemplateCache.Clear();
			}

			// The tilt angle is clamped to 0 to 90 before it is used as a cache key, so
			// out-of-range values share the clamped entry.
			if (tiltAngle < 0)
				tiltAngle = 0;
			else if (tiltAngle > 90)
				tiltAngle = 90;

			// See if we have the template in the cache
			ReferenceTemplates referenceTemplate = TemplateCache.GetTemplate(imageType, location, tiltMode, wellKnownTiltUse, tiltAngle, surfaceAzimuth);
			if (referenceTemplate != null)
				return referenceTemplate;

			// Order matters: positions first, then the below-horizon points are removed, then
			// solar values are computed over what remains. The drawing methods read the static
			// YearSunData that these steps fill.
			BuildYearSunDataPosition(location);
			RemoveBelowHorizonSunData();

			BuildSunValueData(weatherData, tiltMode, tiltAngle, surfaceAzimuth);

			TemplateReference sunpathTemplate;
			TemplateReference compositeTemplate = null;

			if (imageType == ImageType.Fisheye)
			{
				FisheyeImage fisheyeSiteImage = new FisheyeImage();
				// The fisheye and Solmetric charts use thick lines and large text; other
				// rectilinear charts use 1 px lines and 12 pt text. These statics must be set
				// before drawing.
				_lineThickness = 4;
				_fontSize = 24;
				sunpathTemplate = FisheyeTemplateReference(fisheyeSiteImage, location, null);
				if(originalImage != null)
					compositeTemplate = FisheyeTemplateReference(fisheyeSiteImage, location, originalImage);
			}
			else if(imageType == ImageType.Solmetric)
			{
				RectilinearImage rectilinearSiteImage = new RectilinearImage();
				_lineThickness = 4;
				_fontSize = 24;
				sunpathTemplate = SolmetricTemplateReference(rectilinearSiteImage, location, null);
				if (originalImage != null)
					compositeTemplate = SolmetricTemplateReference(rectilinearSiteImage, location, originalImage);
			}
			else
			{
				RectilinearImage rectilinearSiteImage = new RectilinearImage();
				_lineThickness = 1;
				_fontSize = 12;
				sunpathTemplate = RectilinearTemplateReference(rectilinearSiteImage, location, null);
				if (originalImage != null)
					compositeTemplate = RectilinearTemplateReference(rectilinearSiteImage, location, originalImage);
			}

			referenceTemplate = new ReferenceTemplates();
			referenceTemplate.SunpathTemplate = sunpathTemplate;
			referenceTemplate.CompositeTemplate = compositeTemplate;

			// Save the templates in the cache
			TemplateCache.SaveTemplate(imageType, referenceTemplate, location, tiltMode, wellKnownTiltUse, tiltAngle, surfaceAzimuth);

			return referenceTemplate;
		}

		private static TemplateReference FisheyeTemplateReference(FisheyeImage siteImage, ExactLocation location, Image originalImage)
		{
			// The fisheye bitmap is a fixed size, independent of the original image.
			Bitmap bm = new Bitmap(1338, 1098, PixelFormat.Format24bppRgb);

			PointF o = siteImage.CenterPointF;

			// The height is 2 times the height of the half height
			PointF points1 = siteImage.PointF(0, 0);
			PointF points2 = siteImage.PointF(-90, 0);
			float height = 2 * (o.Y - points1.Y);
			float width = 2 * (o.X - points2.X);

			if (originalImage != null)
			{
				using (Graphics imageGraphics = Graphics.FromImage(bm))
				{
					//It resize original image(size) to  94% of original.
					//Here, it compare width and height of Bitmap and calculate correspond height, width of original image
					imageGraphics.Clear(Color.White);
					// The source rectangle starts 3% in from the left and top of the original and
					// is 94% wide. Its height is scaled by the bitmap's aspect ratio (1098 /
					// 1338), so the crop matches the output shape.
					float newWidth = originalImage.Width * 0.94f;
					float newHeight = originalImage.Height * 0.94f;
					float newHeight2 = newHeight * (bm.Height / (float)bm.Width);
					float pointX2 = (originalImage.Width - newWidth) / 2;
					//rectof startdraworiginalImage
					RectangleF destDrawimageRect = new RectangleF(pointX2, pointX2, newWidth, newHeight2);
					//Rectangle of outputimage
					RectangleF outPutImageRect2 = new RectangleF(0, 0, bm.Width, bm.Height);

					imageGraphics.DrawImage(originalImage, outPutImageRect2, destDrawimageRect, GraphicsUnit.Pixel);
				}
			}

			using (Graphics imageGraphics = Graphics.FromImage(bm))
			{
				if (originalImage == null)
				{
					imageGraphics.Clear(Color.White);
					// For fisheye images we need to add a filled ellesis behind the semicircle because the
					// edge of the circle overlaps the semicircle and if the image has unclean edges, then
					// then some of the dirty edge is visible

					if (_backgroundBrush != Brushes.White)
					{
						// Increase the height and width by 6% for both and shift over in the X direction
						imageGraphics.FillEllipse(_backgroundBrush, points2.X - .06f*width, points1.Y - .06f*height,
							width + width*.06f*2, height + height*.06f*2);
					}
					else
					{
						using (Pen transparentPen = new Pen(_foregroundColor, _lineThickness))
						{
							imageGraphics.DrawEllipse(transparentPen, points2.X - .06f*width, points1.Y - .06f*height,
														width + width*.06f*2, height + height*.06f*2);
						}
					}
				}

				using (Pen gridPen = new Pen(_foregroundColor, _lineThickness))
				{
					imageGraphics.DrawEllipse(gridPen, points2.X, points1.Y, width, height);
				}

				_imageLatitude = location.Latitude;
				DrawFisheyeSunPaths(siteImage, imageGraphics, location.Latitude);

				if (PutSunValuesOnTemplate)
					DrawSunValues(siteImage, imageGraphics, location.Latitude);
			}

			TemplateReference newTemplateReference = GenerateTemplate(siteImage, bm);

			return newTemplateReference;
		}

		private static TemplateReference RectilinearTemplateReference(RectilinearImage siteImage, ExactLocation location, Image originalImage)
		{
			_imageLatitude = location.Latitude;
			Bitmap bm;
			if (originalImage != null)
				bm = (Bitmap)originalImage;
			else
				bm = new Bitmap(siteImage.Width, siteImage.Height, PixelFormat.Format24bppRgb);

			using (Graphics imageGraphics = Graphics.FromImage(bm))
			{
				// Good quality image
				imageGraphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
				imageGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				imageGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
				imageGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

				if (originalImage == null)
				{
					imageGraphics.Clear(_backgroundColor);
				}

				DrawRectilinearSunPaths(siteImage, imageGraphics, location.Latitude);

				if (PutSunValuesOnTemplate)
					DrawSunValues(siteImage, imageGraphics, location.Latitude);
			}

			TemplateReference newTemplateReference = GenerateTemplate(siteImage, bm);

			return newTemplateReference;
		}

		public static void ReverseColors()
		{
			Color transColor = _foregroundColor;
			Brush transBrush = _foregroundBrush;
			_foregroundColor = _backgroundColor;
			_foregroundBrush = _backgroundBrush;
			_backgroundColor = transColor;
			_backgroundBrush = transBrush;
		}

		public static Color BackgroundColor
		{
			set { _backgroundColor = value; }
			get { return _backgroundColor; }
		}

		public static Color ForegroundColor
		{
			set { _foregroundColor = value; }
			get { return _foregroundColor; }
		}

		public static Brush BackgroundBrush
		{
			set { _backgroundBrush = value; }
			get { return _backgroundBrush; }
		}

		public static Brush ForegroundBrush
		{
			set { _foregroundBrush = value; }
			get { return _foregroundBrush; }
		}

		public static bool PutSunValuesOnTemplate { get; set; }
		#region Sun data generation routines

		private static SunPositionData[] GetMonthSunData(int month, double latitude, double longitude)
		{
			UserConfiguration addOnConfiguration = UserConfiguration.GetSingleton();
			// Use the specified year, otherwise use the current year
			int year = addOnConfiguration.SunpathYear;
			// A year of 0 means no year has been set, and the current year is used.
			if (year == 0)
				year = DateTime.Now.Year;
			// Retrieve the user set days for use in building the sunpath (User may have chosen to overwrite the default days)
			int[] dayInMonth = addOnConfiguration.SunpathMonthDay;

			List<SunPositionData> resultList = new List<SunPositionData>();
			// Make sure the dayInMonth has the defaults in place
			if (dayInMonth == null)
			{
				dayInMonth = DefaultMonthDay;
				addOnConfiguration.SunpathMonthDay = dayInMonth;
			}

			// Find the sundata for the sunrise 
			SunData sunData = PVWattsHelper.DetermineSolarPosition(year, month, dayInMonth[month - 1], 0, 0, latitude, longitude, longitude / 15.0);
			// The solar time at local midnight, in minutes. The per-minute loop below subtracts it
			// so each sample is taken at that many minutes into solar time.
			double totalTime = sunData.TrueSolarTime * 60.0;

			// Start at sunrise, accumulate the data into the resultList
			// Verify that it is not the same day (if it is the same day then we are probably 
			// in an area with no daylight (Point Barrow, Alaska: 12/17 has no sunrise or sunset)
			if (sunData.Sunset - sunData.Sunrise > 0.001)
				{
					double sunrise = sunData.Sunrise;
					double sunset = sunData.Sunset;
					//if times are within +/- 12 hrs
					if (sunrise < 0)
						sunrise += 24;
					if (sunset > 24)
						sunset -= 24;

					//Calculate sunrise
					int hour = (int)sunrise;
					double min = (sunrise - hour) * 60;
					// Steps one minute at a time until the elevation falls in [0, .008). The loop
					// gives up at the start or end of the day rather than crossing midnight. The
					// same applies to the sunset search below.
					while (true)
					{
						// A negative hour here would mean the sunrise search could not start.
						if (hour < 0)
							throw new Exception();

						sunData = PVWattsHelper.DetermineSolarPosition(year, month, dayInMonth[month - 1], hour, min, latitude, longitude, longitude / 15.0);
						// Find the time that when the sun is between zero and .008  (approximately zero)
						if (sunData.Elevation >= 0 && sunData.Elevation < .008)
							break;
						// If we are below the horizon, step once minute later in time until we are above the horizon
						if (sunData.Elevation < 0)
						{
							min += 1;
							if (min >= 60)
							{
								if (hour == 23)
									break;
								else
								{
									hour += 1;
									min -= 60;
								}
							}
						}
						//else we are above the horizon, step one minute earlier in time until we are below the horizon
						else
						{
							min -= 1;
							if (min < 0)
							{
								if (hour == 0)
									break;
								else
								{
									hour -= 1;
									min += 60;
								}
							}
						}
					}

					if (sunData.TrueSolarTime >= 0 && sunData.TrueSolarTime < 24)
					{
						int sHour = (int)sunData.TrueSolarTime;
						// Adding .5 before the int cast rounds to the nearest minute, e.g. 6.74 h
						// gives 44.4 + .5, which is 44.
						int sMin = (int)((sunData.TrueSolarTime - sHour) * 60 + .5);	// Truncate to the minute, there are .5 extra minutes added to round up to the next minute
						// Sunrise or sunset points that land on :00 or :30 are not added here; the
						// per-minute pass adds those times, and adding them twice would give
						// duplicates.
						if (sMin != 0 && sMin != 30)
						{
							SunPositionData spdAdd = CreateSunPositionData(sunData, month, latitude, sHour, sMin);
							resultList.Add(spdAdd);
						}
					}

					//Calculate sunset
					hour = (int)sunset;
					min = (sunset - hour) * 60;
					while (true)
					{
						sunData = PVWattsHelper.DetermineSolarPosition(year, month, dayInMonth[month - 1], hour, min, latitude, longitude, longitude / 15.0);
						if (sunData.Elevation >= 0 && sunData.Elevation < .008)
							break;
						if (sunData.Elevation < 0)
						{
							min -= 1;
							if (min < 0)
							{
								if (hour == 0)
									break;
								else
								{
									hour -= 1;
									min += 60;
								}
							}
						}
						else
						{
							min += 1;
							if (min >= 60)
							{
								if (hour == 23)
									break;
								else
								{
									hour += 1;
									min -= 60;
								}
							}
						}
					}

					if (sunData.TrueSolarTime >= 0 && sunData.TrueSolarTime < 24)
					{
						int sHour = (int)sunData.TrueSolarTime;
						int sMin = (int)((sunData.TrueSolarTime - sHour) * 60 + .5);	// Truncate to the minute, there are .5 extra minutes added to round up to the next minute
						if (sMin != 0 && sMin != 30)
						{
							SunPositionData spdAdd = CreateSunPositionData(sunData, month, latitude, sHour, sMin);
							resultList.Add(spdAdd);
						}
					}
				}

			// Get the data for every minute of the day
			for (int hourData = 0, minuteData = 0; hourData != 24; )
			{
				int hour = hourData;
				double min = minuteData;
				// The shift is skipped only for the first minutes of hour 0, before totalTime is
				// reached. At most one hour is borrowed or carried, so the shift is assumed to be
				// under an hour.
				if (hour > 0 || min >= totalTime)
				{
					min -= totalTime;
					if (min < 0)
					{
						hour -= 1;
						min += 60;
					}
					else if (min >= 60)
					{
						hour += 1;
						min -= 60;
					}
				}

				int time = (hourData * 100 + minuteData);
				// Avoid duplicating the time
				if (!TimeInSPDList(resultList, time))
				{
					sunData = PVWattsHelper.DetermineSolarPosition(year, month, dayInMonth[month - 1], hour, min, latitude, longitude, longitude / 15.0);
					SunPositionData spdAdd = CreateSunPositionData(sunData, month, latitude, hourData, minuteData);
					resultList.Add(spdAdd);
				}

				if (++minuteData == 60)
				{
					hourData++;
					minuteData = 0;
				}
			}

			// Sort the data so the sunsets, sunrises, and hour data are all sorted in chronological order
			resultList.Sort(new SpdListTimeComparer());

			return resultList.ToArray();
		}

		private static bool TimeInSPDList(IEnumerable<SunPositionData> spdList, int time)
		{
			foreach (SunPositionData spd in spdList)
			{
				if (spd.Time == time)
					return true;
			}

			return false;
		}

		private static SunPositionData CreateSunPositionData(SunData sunData, int month, double latitude, int hourPart, int minutePart)
		{
			SunPositionData newSPD = new SunPositionData();
			// Time is packed as hour * 100 + minute, e.g. 6:44 becomes 644, so minutes are read
			// back with % 100.
			newSPD.Time = hourPart * 100 + minutePart;

			// Radians to degrees.
			double azimuth = sunData.Azimuth / Math.PI * 180;
			double elevation = sunData.Elevation / Math.PI * 180;

			// Shift the azimuth 180 degrees
			// If the latitude >= 0, then it is a northern hemisphere and the sun moves from right to left, otherwise the sun moves
			//   from left to right
			if (latitude >= 0)
				azimuth -= 180;
			else if (azimuth > 180)
				azimuth -= 360;

			newSPD.Azimuth = azimuth;
			newSPD.Elevation = elevation;
			newSPD.Month = month;
			newSPD.RawAzimuth = sunData.Azimuth;
			newSPD.RawZenith = sunData.Zenith;

			return newSPD;
		}

		/// <summary>
		/// Draw the fisheye sunpath
		/// </summary>
		/// <param name="siteImage"></param>
		/// <param name="graphics"></param>
		/// <param name="latitude"></param>
		private static void DrawFisheyeSunPaths(FisheyeImage siteImage, Graphics graphics, double latitude)
		{
			// The month lines flare out at the bottom because elevation is dropping off sharply,
			// so points that are more than 130 degrees off of center are skipped unless the elevation is at least 60 degrees

			using (Pen orangePen = new Pen(_foregroundColor, _lineThickness))
			{
				foreach (SunPositionData[] monthLine in YearSunData)
				{
					if (monthLine.Length >= 2) // there should be more sunpath points than this
					{
						List<PointF> pointList = new List<PointF>();
						// For each time of day for this month, 
						for (int i = 0; i < monthLine.Length; i++)
						{
							SunPositionData spd = monthLine[i];
							// Skip points that are more than 130 degrees off of center and are < 60 degrees elevation
							bool goodPath = false;

							// Fisheye month curves drop points more than 130 degrees off center
							// unless they are at least 60 degrees up, which keeps the line from
							// flaring at the edge.
							if (spd.Azimuth < -130 || spd.Azimuth > 130)
							{
								if (spd.Elevation >= 60)
									goodPath = true;
							}
							else
								goodPath = true;

							if (goodPath)
							{
								PointF pointF = siteImage.PointF(spd.Azimuth, spd.Elevation);
								pointList.Add(pointF);
							}
						}

						// As long as there is more than one point, draw the path
						if (pointList.Count > 1)
						{
							DrawCurve(graphics, orangePen, pointList.ToArray());
						}
					}
				}

				// Draw the time variation lines in the sunpath
				for (int hour = 0; hour < 2400; hour += 100)
				{
					PointF[] hourList = GetHourLine(siteImage, ImageType.Fisheye, latitude, hour);
					if (hourList != null)
					{
						DrawHourCurve(graphics, orangePen, hourList);
						DrawFisheyeBottomHour(graphics, hour, hourList);
					}
				}
			}

			DrawCompassPoints(graphics, latitude);
			DrawFisheyeMonthName(siteImage, graphics, latitude);
			DrawLatID(siteImage, graphics, latitude);

		}

		private static void DrawRectilinearSunPaths(RectilinearImage siteImage, Graphics graphics, double latitude)
		{
			// Initialize the orange pen that draws the basic sunpath

			using (Pen orangePen = new Pen(_foregroundColor, _lineThickness))
			{
				foreach (SunPositionData[] monthLine in YearSunData)
				{
					if (monthLine.Length >= 2) // there should be more sunpath points than this
					{
						// For each time of day for this month, 
						List<PointF> allPointList = new List<PointF>();
						List<PointF> extraPointList = new List<PointF>();
						// We are 'exploding' the points, so that we get a '^' type shape so that we display the sun
						// going low toward the horizon and then 'arcing' up toward the sun's opposite
						bool hasExplosion = false;
						// Tracks the azimuth sign of the previous point, so a jump across +/-180
						// near the top of the chart can be detected.
						double lastAzimuth = monthLine[0].Azimuth;
						for (int i = 0; i < monthLine.Length; i++)
						{
							SunPositionData spd = monthLine[i];
							// Skip points that are more than MaxAzimuth degrees off of center
							bool goodPath = false;
							double maxAzimuth = siteImage.MaxAzimuth;
							if (spd.Azimuth >= -maxAzimuth && spd.Azimuth <= maxAzimuth)
							{
								goodPath = true;
							}

							if (goodPath)
							{
								PointF pickedPointF = siteImage.PointF(spd.Azimuth, spd.Elevation);
								// If we have not stepped off the end, continue to look back
								if (!hasExplosion)
								{
									bool explosion = false;
									// A split happens only high in the sky and behind the viewer:
									// elevation over 60, azimuth past 90 and a sign change. After
									// it, all remaining points go to the second curve.
									if (spd.Elevation > 60 && Math.Abs(spd.Azimuth) > 90)
									{
										// if we are close to the rear of the sunpath and we have moved from +azimuth to -azimuth or -azimuth to +azimuth
										if (spd.Azimuth < 0)
										{
											if (lastAzimuth > 0)
											{
												explosion = true;
											}
										}
										else if (spd.Azimuth > 0 && lastAzimuth < 0)
										{
											explosion = true;
										}
									}

									bool elUp = spd.Elevation > 90;

									hasExplosion = explosion ? true : elUp;
									// If we are going around the edge of the horizon (going lower and lower in the sky) then there is no explosion and we just
									// carry on by adding the point to the allPointList
									if (!hasExplosion)
									{
										allPointList.Add(pickedPointF);
									}
									// If the El went up over 90, then we are going back down the horizon toward the middle of the half circle above the horizon
									else if (elUp)
									{
										// This reads the point before, so it assumes a split never
										// happens at index 0; the first point can have no sign
										// change, but an elevation over 90 there would fail.
										SunPositionData backOneSPD = monthLine[i-1];
										// The cross elevation mirrors how far the elevation went over 90 degrees
										double crossAz = 90 - (spd.Elevation - 90);
										// Mark down the mirrored point at the previous azimuth
										PointF backOnePointF = siteImage.PointF(backOneSPD.Azimuth, crossAz);
										allPointList.Add(backOnePointF);
										// We want to set the extra point to the normally derived pickedPointF that would have been next to the backOnePoint
										extraPointList.Add(pickedPointF);
									}
									// We've gone too far off the edge and now we need to derive an explosion point and add the data to the "extra point list"
									// the remainder of the month
									else
									{
										SunPositionData backOneSPD = monthLine[i-1];
										double a1 = 180 - Math.Abs(spd.Azimuth);
										double a2 = 180 - Math.Abs(backOneSPD.Azimuth);
										double totalElDeltaND = spd.Elevation - backOneSPD.Elevation;
										double negativeOrPositive = (backOneSPD.Azimuth< 0? -180: 180);
										// Interpolates the elevation where the path crosses 180:
										// a1 and a2 are each point's distance from 180. For
										// example, 176 and -178 give a2 = 4, a1 = 2, so the
										// crossing sits 4/6 of the way between their elevations.
										double explCrossEl = backOneSPD.Elevation + totalElDeltaND * a2 / (a1+a2);
										PointF explodedPointF = siteImage.PointF(negativeOrPositive, explCrossEl);
										allPointList.Add(explodedPointF);
										negativeOrPositive = (spd.Azimuth< 0? -180: 180);
										explodedPointF = siteImage.PointF(negativeOrPositive, explCrossEl);
										extraPointList.Add(explodedPointF);
										extraPointList.Add(pickedPointF);
									}
								}
								else
								{
									extraPointList.Add(pickedPointF);
								}
							}

							lastAzimuth = spd.Azimuth;
						}
						// As long as there was at least one good path, draw both good paths
						if (allPointList.Count > 1)
						{
							DrawCurve(graphics, orangePen, allPointList.ToArray());
						}

						if (extraPointList.Count > 1)
						{
							DrawCurve(graphics, orangePen, extraPointList.ToArray());
						}
					}
				}

				// Draw the time variation lines in the sunpath
				for (int hour = 0; hour < 2400; hour += 100)
				{
					PointF[] hourList = GetHourLine(siteImage, ImageType.Rectilinear, latitude, hour);
					if (hourList != null)
					{
						DrawHourCurve(graphics, orangePen, hourList);
						DrawRectilinearHour(graphics, hour, latitude, hourList);
					}
				}
			}

			DrawRectilinearAzimuthElevation(siteImage, graphics, latitude);
			DrawRectilinearMonthName(siteImage, graphics, latitude);
			DrawLatID(siteImage, graphics, latitude);

		}

		private static void DrawCurve(Graphics g, Pen curvePen, PointF[] points)
		{
			double macCorrection = 1;

			// A low tension (0.1) keeps month curves close to straight segments between the dense
			// per-minute points; hour lines use 0.5 because they have only one point per month.
			g.DrawCurve(curvePen, points, .1f * (float)macCorrection);
		}

		private static void DrawHourCurve(Graphics g, Pen curvePen, PointF[] points)
		{
			double macCorrection = 1;

			g.DrawCurve(curvePen, points, .5f * (float)macCorrection);
		}

		private static void DrawFisheyeMonthName(FisheyeImage siteImage, Graphics g, double latitude)
		{
			FontFamily fontFamily = new FontFamily(FontName);

			using (Font f = new Font(fontFamily, 10))
			{
				int[] monthOrder;

				string[] monthNames = new[]
				                      	{
				                      		TextMessages.JAN, TextMessages.FEB, TextMessages.MAR, TextMessages.APR,
				                      		TextMessages.MAYUC, TextMessages.JUN, TextMessages.JUL, TextMessages.AUG, TextMessages.SEP,
				                      		TextMessages.OCT, TextMessages.NOV, TextMessages.DEC
				                      	};

				if ((latitude >= 0))
				{
					// Month orders start at the solstice curve and alternate outward, so labels
					// and hour lines run from one edge of the band to the other; the southern
					// order mirrors it.
					int[] monthOrderNormal = {6, 7, 5, 8, 4, 9, 3, 10, 2, 11, 1, 12}; // Start in the middle and loop out on each side
					monthOrder = monthOrderNormal;
				}
				else
				{
					int[] monthOrderSouthern = {12, 1, 11, 2, 10, 3, 9, 4, 8, 5, 7, 6};
					monthOrder = monthOrderSouthern;
				}

				foreach (int month in monthOrder)
				{
					SunPositionData[] spdArray = YearSunData[month - 1];

					foreach (SunPositionData spd in spdArray)
					{
						if (spd.Time == 1200)
						{
							PointF noonLocation = siteImage.PointF(spd.Azimuth, spd.Elevation);
							SizeF monthNameSize = g.MeasureString(monthNames[month - 1], f);
							noonLocation.X -= monthNameSize.Width/2;
							noonLocation.Y -= monthNameSize.Height/2;
							g.FillRectangle(_backgroundBrush, noonLocation.X, noonLocation.Y,
								monthNameSize.Width, monthNameSize.Height);
							g.DrawString(monthNames[month - 1], f, _foregroundBrush, noonLocation.X, noonLocation.Y);

							break;
						}
					}
				}
			}
		}

		private static void DrawRectilinearMonthName(RectilinearImage siteImage, Graphics g, double latitude)
		{
			FontFamily fontFamily = new FontFamily(FontName);

			using (Font f = new Font(fontFamily, 10))
			{
				int[] monthOrder;

				string[] monthNames = new[]
				                      	{
				                      		TextMessages.JAN, TextMessages.FEB, TextMessages.MAR, TextMessages.APR,
				                      		TextMessages.MAYUC, TextMessages.JUN, TextMessages.JUL, TextMessages.AUG, TextMessages.SEP,
				                      		TextMessages.OCT, TextMessages.NOV, TextMessages.DEC
				                      	};

				if ((latitude >= 0))
				{
					int[] monthOrderNormal = {6, 7, 5, 8, 4, 9, 3, 10, 2, 11, 1, 12}; // Start in the middle and loop out on each side
					monthOrder = monthOrderNormal;
				}
				else
				{
					int[] monthOrderSouthern = {12, 1, 11, 2, 10, 3, 9, 4, 8, 5, 7, 6};
					monthOrder = monthOrderSouthern;
				}

				int rowNumber = 0;

				foreach (int month in monthOrder)
				{
					SunPositionData[] spdArray = YearSunData[month - 1];

					foreach (SunPositionData spd in spdArray)
					{
						if (spd.Time == 1130)
						{
							// Labels are placed at 11:30, 12:00 or 12:30, whichever comes first
							// with a usable position. A continue skips to later points in the same
							// month. rowNumber keeps 11:30 labels on alternate months only, which
							// reduces overlap.
							if (Math.Abs(spd.Azimuth) <= 45 || spd.Elevation <= 65 || rowNumber % 2 != 0)
								continue;

							DrawRectilinearOneMonthName(siteImage, g, f, monthNames[month - 1], spd);
							++rowNumber;
							break;
						}
						else if (spd.Time == 1200)
						{
							if (Math.Abs(spd.Azimuth) >= 10 || spd.Elevation >= 88.5)
								continue;

							DrawRectilinearOneMonthName(siteImage, g, f, monthNames[month - 1], spd);
							++rowNumber;
							break;
						}
						else if (spd.Time == 1230)
						{
							DrawRectilinearOneMonthName(siteImage, g, f, monthNames[month - 1], spd);
							++rowNumber;
							break;
						}
					}
				}
			}
		}

		private static void DrawRectilinearOneMonthName(RectilinearImage siteImage, Graphics g, Font f, String monthName, SunPositionData spd)
		{
			PointF newNoonLocation = siteImage.PointF(spd.Azimuth, spd.Elevation);
			SizeF monthNameSize = g.MeasureString(monthName, f);
			newNoonLocation.X -= monthNameSize.Width / 2;
			newNoonLocation.Y -= monthNameSize.Height / 2;
			g.FillRectangle(_backgroundBrush, newNoonLocation.X, newNoonLocation.Y,
				monthNameSize.Width, monthNameSize.Height);
			g.DrawString(monthName, f, _foregroundBrush, newNoonLocation.X, newNoonLocation.Y);
		}

		private static void DrawSunValues(SiteImage siteImage, Graphics g, double latitude)
		{
			FontFamily fontFamily = new FontFamily(FontName);

			using (Font f = new Font(fontFamily, 6))
			{
				foreach (SunPositionData[] spdArray in YearSunData)
				{
					// The loop stops one short of the last point, so the i == last check below
					// never matches there.
					for (int i = 0; i < spdArray.Length - 1; i++)
					{
						if (i == 0 || i == spdArray.Length-1 || IsOnTopOrBottomHour(spdArray[i].Time))
						{
							if (spdArray[i].SolarValue >= .5)
							{
								string valueString = spdArray[i].SolarValue.ToString("0", CultureInfo.CurrentCulture);
								SizeF textSize = g.MeasureString(valueString, f);

								int nextSPD = StartOfNextHalfHour(spdArray, i);

								// StartOfNextHalfHour returns -1 when there is none, and it cannot
								// return 0, so the test is > 0. The label is centered between this
								// point and the next half-hour point.
								if (nextSPD > 0)
								{
									PointF thisP = siteImage.PointF(spdArray[i].Azimuth, spdArray[i].Elevation);
									PointF nextP = siteImage.PointF(spdArray[nextSPD].Azimuth, spdArray[nextSPD].Elevation);

									if (latitude >= 0)
									{
										thisP.X += ((nextP.X - thisP.X) / 2) - (textSize.Width / 2);
										thisP.Y -= ((thisP.Y - nextP.Y) / 2) + (textSize.Height / 2);
									}
									else
									{
										thisP.X -= ((thisP.X - nextP.X) / 2) + (textSize.Width / 2);
										thisP.Y -= ((thisP.Y - nextP.Y) / 2) + (textSize.Height / 2);
									}

									g.FillRectangle(_backgroundBrush, thisP.X, thisP.Y, textSize.Width, textSize.Height);
									g.DrawString(valueString, f, _foregroundBrush, thisP.X, thisP.Y);
								}
							}
						}
					}
				}
			}
		}

		private static bool IsOnTopOrBottomHour(int time)
		{
			int minutePart = time % 100;
			if (minutePart == 0 || minutePart == 30)
				return true;

			return false;
		}

		private static void DrawLatID(SiteImage siteImage, Graphics g, double latitude)
		{
			FontFamily fontFamily = new FontFamily(FontName);

			using (Font f = new Font(fontFamily, _fontSize))
			{
				StringBuilder latString = new StringBuilder();
				String latitudeString = Math.Abs(latitude).ToString("0.00", CultureInfo.CurrentCulture);
				if (latitude > 0)
				{
					latString.Append(latitudeString);
					latString.Append(" " + TextMessages.NorthLatitude);
				}
				else if (Math.Abs(latitude - 0.00) < .00001)
				{
					latString.Append(TextMessages.OnTheEquator);
				}
				else
				{
					latString.Append(latitudeString);
					latString.Append(" " + TextMessages.SouthLatitude);
				}

				SizeF textSize = g.MeasureString(latString.ToString(), f);
				PointF location;

				if (siteImage is FisheyeImage)
				{
					location = ((FisheyeImage)siteImage).CenterPointF;
					if (Math.Abs(latitude) >= 30)
						location.Y *= 1.3f;
					else
						location.Y *= .3f;
				}
				else
				{
					double elevation = Math.Abs(latitude);
					double elevOffset;
					if (elevation >= 45)
						elevOffset = 80;
					else
						elevOffset = 15;

					location = siteImage.PointF(0, elevOffset);
				}

				location.X -= textSize.Width / 2;

				g.DrawString(latString.ToString(), f, _foregroundBrush, location.X, location.Y);
			}
		}

		private static void DrawFisheyeBottomHour(Graphics g, int hour, PointF[] points)
		{
			if (points.Length > 2)
			{
				FontFamily fontFamily = new FontFamily(FontName);

				using (Font f = new Font(fontFamily, _fontSize))
				{
					PointF thisPointF = points[0];
					PointF drawHourCloser = points[2]; // We use point 2 instead of 1 because we have notches in the line for markers and the 2nd point is the next true point
					PointF drawHourLargerInterval = new PointF();
					PointF compVerticalPointF = FisheyeTemplate.GetCenterPointF();
					PointF edgeVerticalPointF = FisheyeTemplate.GetFisheyePointF(90, 7);
					double maxEdgeVerticalDistance = GeneralHelpers.DistanceBetweenPoints(compVerticalPointF, edgeVerticalPointF);

					// Convert hour from 24 hour clock to 12 hour clock
					int hourPart = hour;
					hourPart /= 100;
					// Hours 13 to 23 print as 1 to 11; hour 0 prints as 0 and 12 stays 12.
					if (hourPart >= 13)
						hourPart -= 12;
					// Two digit hours need an extra shift
					float textShift = thisPointF.X - drawHourCloser.X -5;
					if (hourPart >= 10)
						textShift *= 4;
					drawHourLargerInterval.X = thisPointF.X + textShift;
					drawHourLargerInterval.Y = thisPointF.Y + (thisPointF.Y - drawHourCloser.Y);

					// Make sure the point we are picking is within bounds
					double thisDistance = GeneralHelpers.DistanceBetweenPoints(compVerticalPointF, drawHourLargerInterval);
					// Hour labels that would fall outside the fisheye circle (past elevation 7 at
					// the edge) are not drawn.
					if (thisDistance > maxEdgeVerticalDistance)
						return;

					g.DrawString(hourPart.ToString(CultureInfo.CurrentCulture), f, _foregroundBrush, drawHourLargerInterval.X, drawHourLargerInterval.Y);
				}
			}
		}

		private static void DrawRectilinearHour(Graphics g, int hour, double latitude, IList<PointF> points)
		{
			if (points.Count > 2)
			{
				FontFamily fontFamily = new FontFamily(FontName);

				using (Font f = new Font(fontFamily, _fontSize))
				{
					// Convert hour from 24 hour clock to 12 hour clock
					int hourPart = hour;
					hourPart /= 100;
					if (hourPart >= 13)
						hourPart -= 12;

					SizeF textSize = g.MeasureString(hourPart.ToString(CultureInfo.CurrentCulture), f);
					PointF timePointF;

					if (hourPart == 12)
					{
						PointF minAzPointF = points[0];
						PointF maxAzPointF = points[points.Count - 1];
						timePointF = new PointF {X = maxAzPointF.X - (textSize.Width / 2)};

						if (Math.Abs(latitude) < 30)
							timePointF.Y = maxAzPointF.Y + textSize.Height;
						else
							timePointF.Y = minAzPointF.Y - (1.3f * textSize.Height);
					}
					else
					{
						// Calculate the slope value and if it's 0 set it to infinity
						PointF thisPointF = points[0];
						PointF drawHourCloser = points[2]; // We use point 2 instead of 1 because we have notches in the line for markers and the 2nd point is the next true point
						timePointF = new PointF();

						float runDelta = drawHourCloser.X - thisPointF.X;
						float slope;
						// A near-vertical hour line (|run| < .01 px) is treated as an infinite
						// slope, so the label goes above the line rather than beside it.
						if (Math.Abs(runDelta) < .01)
							slope = Single.PositiveInfinity;    // We are going to avoid dividing by zero and treat it as Inifinity
						else
							slope = (drawHourCloser.Y - thisPointF.Y) / runDelta;
						if (Single.IsInfinity(slope))
						{
							timePointF.X = thisPointF.X - textSize.Width / 2;
							timePointF.Y = thisPointF.Y - (1.3f * textSize.Height);
						}
						else
						{
							if (thisPointF.X > drawHourCloser.X)
								timePointF.X = thisPointF.X + 10;
							else
								timePointF.X = thisPointF.X - textSize.Width - 10;

							timePointF.Y = thisPointF.Y - (textSize.Height / 2);
						}
					}

					g.DrawString(hourPart.ToString(CultureInfo.CurrentCulture), f, _foregroundBrush, timePointF.X, timePointF.Y);
				}
			}
		}

		private static void DrawCompassPoints(Graphics g, double latitude)
		{
			FontFamily fontFamily = new FontFamily(FontName);

			using (Font f = new Font(fontFamily, _fontSize))
			{
				PointF pointF = FisheyeTemplate.InterpolateAzimuthPointF(0, 0);
				PointF northPoint = new PointF();

				string northString, westString, eastString;

				// In the southern hemisphere the top label is north with west and east as named;
				// in the northern hemisphere the top is south, and the sides swap to east on the
				// left and west on the right.
				if (latitude < 0)
				{
					northString = TextMessages.North.Substring(0, 1);
					westString = TextMessages.West.Substring(0, 1);
					eastString = TextMessages.East.Substring(0, 1);
				}
				else
				{
					northString = TextMessages.South.Substring(0, 1);
					westString = TextMessages.East.Substring(0, 1);
					eastString = TextMessages.West.Substring(0, 1);
				}

				SizeF textSize = g.MeasureString(northString, f);

				northPoint.X = pointF.X - (textSize.Width / 2);
				northPoint.Y = pointF.Y - textSize.Height * 1.4F;

				g.DrawString(northString, f, _foregroundBrush, northPoint.X, northPoint.Y);

				textSize = g.MeasureString(westString, f);
				// The beginning of the azimuth is at the 90 degree location +10 degrees + 1/2 of the height of the text size
				pointF = FisheyeTemplate.InterpolateAzimuthPointF(-90, 0);
				PointF slantPointF = FisheyeTemplate.InterpolateAzimuthPointF(-90, 10);

				northPoint.X = pointF.X - textSize.Width * 1.4F;
				northPoint.Y = slantPointF.Y - textSize.Height / 2;

				g.DrawString(westString, f, _foregroundBrush, northPoint.X, northPoint.Y);

				textSize = g.MeasureString(eastString, f);
				pointF = FisheyeTemplate.InterpolateAzimuthPointF(90, 0);
				slantPointF = FisheyeTemplate.InterpolateAzimuthPointF(90, 10);

				northPoint.X = (pointF.X + textSize.Width * 0.4F);
				northPoint.Y = (slantPointF.Y - textSize.Height / 2);

				g.DrawString(eastString, f, _foregroundBrush, northPoint.X, northPoint.Y);
			}
		}

		private static PointF[] GetHourLine(SiteImage siteImage, ImageType imageType, double latitude, int hour)
		{
			List<PointF> hourList = new List<PointF>();
			int[] monthOrder;
			if (latitude >= 0)
			{
				int[] monthOrderNormal = { 6, 7, 5, 8, 4, 9, 3, 10, 2, 11, 1, 12 }; // Start in the middle and loop out on each side
				monthOrder = monthOrderNormal;
			}
			else
			{
				int[] monthOrderSouthern = { 12, 1, 11, 2, 10, 3, 9, 4, 8, 5, 7, 6 };
				monthOrder = monthOrderSouthern;
			}
			foreach (int month in monthOrder)
			{
				SunPositionData[] spdArray = YearSunData[month - 1];

				foreach (SunPositionData spd in spdArray)
				{
					if (hour == spd.Time)
					{
						PointF pointF;
						if (imageType == ImageType.Fisheye)
						{
							// For fisheye and Solmetric charts, a single month point past 135
							// degrees drops the whole hour line, not just that point.
							if (spd.Azimuth < -135 || spd.Azimuth > 135)
								return null;
							pointF = FisheyeTemplate.GetFisheyePointF(spd.Azimuth, spd.Elevation);
						}
						else if (imageType == ImageType.Solmetric)
						{
							if (spd.Azimuth < -135 || spd.Azimuth > 135)
								return null;
							pointF = GetSolmetricPointF(spd.Azimuth, spd.Elevation);
						}
						else
						{
							double azimuth;
							// Remove the -0.00 azimuth at noon that would otherwise create a break in the line
							if (hour == 1200)
								azimuth = 0;
							else
								azimuth = spd.Azimuth;
							pointF = siteImage.PointF(azimuth, spd.Elevation);
						}
						hourList.Add(pointF);
						break;
					}
				}
			}
			// Fewer than two points cannot make a curve, so callers get null and skip this hour.
			if (hourList.Count <= 1)
				return null;

			PointF[] hourLine = new PointF[hourList.Count];
			hourList.CopyTo(hourLine);

			return hourLine;
		}

		private static void DrawRectilinearAzimuthElevation(RectilinearImage siteImage, Graphics g, double latitude)
		{
			// Setup the font
			FontFamily fontFamily = new FontFamily(FontName);

			using (Font f = new Font(fontFamily, 6))
			{
				int[] elevationMarks = new[]
				                         {
				                         	10, 20, 30, 40, 50, 60, 70
				                         };
				// Near the equator the 70 degree elevation mark is left out.
				if (Math.Abs(latitude) < 9.9)
				{
					// Near the equator, don't display the 70 degree mark
					elevationMarks = new[]
					                 	{
					                 		10, 20, 30, 40, 50, 60
					                 	};
				}

				int maxAzimuth = siteImage.MaxAzimuth;
				int markAzimuth = maxAzimuth - 5;
				int imageWidth1 = siteImage.Width - 1;

				foreach (int el in elevationMarks)
				{
					SizeF textSize = g.MeasureString(el.ToString(CultureInfo.CurrentCulture), f);

					PointF pointF = siteImage.PointF(-markAzimuth, el);

					float vertLinePos = pointF.Y;

					// Display the left side vertical line and marker
					g.DrawLine(Pens.LightGray, 0, vertLinePos, 30, vertLinePos);
					g.DrawString(el.ToString(CultureInfo.CurrentCulture), f, _foregroundBrush, 0, vertLinePos - textSize.Height);
					// Display the right side vertical line and marker
					g.DrawLine(Pens.LightGray, imageWidth1 - 30, vertLinePos, imageWidth1, vertLinePos);
					g.DrawString(el.ToString(CultureInfo.CurrentCulture), f, _foregroundBrush, imageWidth1 - textSize.Width, vertLinePos - textSize.Height);
				}

				// We're going to iterate through the azimuth values and use different horizonal range and intervals depending 
				// on the maxAzimuth
				int[] horzLineInterval;
				// Azimuth tick positions depend on how wide the chart is; wider charts get the
				// +/-165 ticks.
				if (maxAzimuth >= 180)
					horzLineInterval = new[] { -165, -130, -90, -45, 0, 45, 90, 130, 165};
				else if (maxAzimuth >= 145)
					horzLineInterval = new[] { -130, -90, -45, 0, 45, 90, 130};
				else
					horzLineInterval = new[] { -120, -90, -45, 0, 45, 90, 120};

				foreach (int az in horzLineInterval)
				{
					PointF pointF = siteImage.PointF(az, 87);
					float horzLinePos = pointF.X;
					g.DrawLine(Pens.LightGray, horzLinePos, 0, horzLinePos, 30);

					string stringPlace;
					if (az == 0)
					{
						if (latitude >= 0)
							stringPlace = String.Format("{0} ({1})", az, TextMessages.South.Substring(0, 1));
						else
							stringPlace = String.Format("{0} ({1})", az, TextMessages.North.Substring(0, 1));
					}
					else if (az == 90)
					{
						if (latitude >= 0)
							stringPlace = String.Format("{0} ({1})", az, TextMessages.West.Substring(0, 1));
						else
							stringPlace = String.Format("{0} ({1})", az, TextMessages.East.Substring(0, 1));
					}
					else if (az == -90)
					{
						if (latitude >= 0)
							stringPlace = String.Format("{0} ({1})", az, TextMessages.East.Substring(0, 1));
						else
							stringPlace = String.Format("{0} ({1})", az, TextMessages.West.Substring(0, 1));
					}
					else
					{
						stringPlace = az.ToString(CultureInfo.CurrentCulture);
					}

					horzLinePos += 3;
					g.DrawString(stringPlace, f, _foregroundBrush, horzLinePos, 15);
				}
			}
		}

		public static void BuildSunValueData(WdfFile.WdfFile weatherData, TiltMode tiltMode, double tiltAngle, double surfaceAzimuth)
		{
			// No weather data means SolarValue keeps whatever the sun position objects hold, zero
			// when they are fresh.
			if (weatherData == null)
				return;

			// Fixed month lengths with a 28-day February; a leap-year file would be read out of
			// step after February.
			int[] dim = new[] { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
			int day = 0;
			double[] directNormal = new double[24];
			double[] diffuse = new double[24];
			double[] reflectance = new double[24];
			double[][] dn = new double[24][];
			double[][] df = new double[24][];


			// Get the monthly solar average data for each hour in the month - each hour has an array containing data for
			// the number of days in the month
			// Go through the months of the year
			for (int month = 0; month < 12; month++)
			{
				// Go through the hours of the day for a given month
				for (int h = 0; h < 24; h++)
				{
					dn[h] = new double[dim[month]];	// Direct Normal from the .wdh file for the number of days in given month
					df[h] = new double[dim[month]];	// Diffuse from the .wdh file for the number of days in a given month

					diffuse[h] = 0;
					directNormal[h] = 0;
					reflectance[h] = 0;
				}

				// Go through the days of the month
				for (int d = 0; d < dim[month]; d++)
				{
					// Go through the hours of the day
					for (int h = 0; h < 24; h++)
					{
						// The weather data is read as one record per hour, 24 per day, 365 days in
						// calendar order with no leap day, so Data must hold at least 8760
						// records.
						WdfDSet set = weatherData.Data[day++];
						// Extract the data from the WdfDSet
						dn[h][d] = set.DirectRadiation;
						df[h][d] = set.DiffuseRadiation;
						// Anything above 150 cannot possibly be right, so we choose the "worse" case
						if (set.Albedo <= 0 || set.Albedo > 150)
							reflectance[h] += 0.2f;
						else
							reflectance[h] += 0.6f;
					}
				}

				// For each hour of the day determine the monthly average for direct normal and diffuse
				for (int h = 0; h < 24; h++)
				{
					double dnHour = 0;
					double dfHour = 0;
					for (int h1 = 0; h1 < dn[h].Length; h1++)
					{
						dnHour += dn[h][h1];
						dfHour += df[h][h1];
					}
					dnHour /= dn[h].Length;
					dfHour /= df[h].Length;
					directNormal[h] = dnHour;
					diffuse[h] = dfHour;
					// reflectance[h] was summed once per day, so dividing by the month's day count
					// gives the average.
					reflectance[h] /= dim[month];
				}

				double totalInsolationForMonth = 0;

				// Calculate the Perez solution for each time in the sun path data for the month
				foreach (SunPositionData spd in YearSunData[month])
				{
					// Pick reasonable sun points and ignore the rest
					if ((spd.Time % 100 == 0) || (spd.Time % 100 == 30))
					{
						int hourOfTheDay = spd.Time / 100;
						double[] surfaceAngle;
						// The fourth argument is passed as the constant 90; the zenith and azimuth
						// are the raw values, not the chart-shifted degrees.
						PVWattsHelper.CalculateIncidentAngle(tiltMode, tiltAngle, surfaceAzimuth, 90, spd.RawZenith, spd.RawAzimuth, out surfaceAngle);

						double perez = PVWattsHelper.Perez(directNormal[hourOfTheDay], diffuse[hourOfTheDay], reflectance[hourOfTheDay], surfaceAngle[0], surfaceAngle[1], spd.RawZenith);
						// Zero or negative Perez results are left out, so the monthly total counts
						// only positive values.
						if (perez > 0)
						{
							spd.Insolation = perez;
							totalInsolationForMonth += perez;
						}
					}
				}

				// Skip the month if there is no data
				if (totalInsolationForMonth > 0)
				{
					foreach (SunPositionData spd in YearSunData[month])
					{
						if (spd.Insolation > 0)
							spd.SolarValue = spd.Insolation / totalInsolationForMonth * 100.0;
					}
				}

				SunPositionData[] spdList = YearSunData[month];
				for (int i = 0; i < spdList.Length; i++)
				{
					SunPositionData spd = spdList[i];
					int nextHalfHourPoint = StartOfNextHalfHour(spdList, i);
					// If the first point of the month rounds to the next half hour point, add its solar value to that point
					if (nextHalfHourPoint > 0 && i == 0 && RoundToNearestHalfHour(spd.Time) == spdList[nextHalfHourPoint].Time && spd.SolarValue > 0)
						spdList[nextHalfHourPoint].SolarValue += spd.SolarValue;
				}
				YearSunData[month] = spdList;
			}
		}

		private static int StartOfNextHalfHour(IList<SunPositionData> spdList, int i)
		{
			// Returns the index of the first later point on :00 or :30, or -1 if there is none.
			for (int spdNum = i + 1; spdNum < spdList.Count; spdNum++)
			{
				SunPositionData spd = spdList[spdNum];
				int minutes = spd.Time % 100;
				if (minutes == 0 || minutes == 30)
					return spdNum;
			}

			return -1;
		}

		private static int RoundToNearestHalfHour(int inTime)
		{
			int hour = inTime / 100;			// 1044 => 10
			int min = inTime % 100;				// 1044 => 44
			if (min == 0 || min == 30)
				return inTime;
			// Minutes round to the nearer half-hour mark: 1044 becomes 1030 and 1046 becomes 1100.
			// A 2350 rolls over to 0000, not 2400.
			if (min < 15)
				min = 0;
			else if (min < 45)
				min = 30;
			else
			{
				hour += 1;
				if (hour == 24)
					hour = 0;
				min = 0;
			}

			int outTime = hour * 100 + min;
			return outTime;
		}

		#endregion Sun data generation routines

		#region PayloadGeneration routines

		// Takes a sunPathImage with the sun path drawn on it and builds the template reference with the sun data points
		private static TemplateReference GenerateTemplate(SiteImage siteImage, Image sunPathImage)
		{
			// Create a template information for the solar industry because at a minimum we'll need that type.
			Hemisphere hemisphere = _imageLatitude >= 0 ? Hemisphere.Northern : Hemisphere.Southern;
			TemplateInfo templateInfo = new TemplateInfo(TemplateIdentity.None, hemisphere, Purpose.SolarIndustry);
			// The reference template is made from the rigid sunpath template data and the image
			TemplateReference templateReference = new TemplateReference(templateInfo, sunPathImage);
			// A fixed reference distance goes with every template built here, for both fisheye and
			// rectilinear images.
			templateReference.ReferenceDistance = 1430;
			// The level offset is measured from the fisheye template's center point even for
			// rectilinear images; each data point is stored relative to the origin and this offset
			// places them.
			templateReference.LevelOffset = new OffsetFactor(GeneralHelpers.OriginF, FisheyeTemplate.GetCenterPointF(), sunPathImage.Height);

			// Export the list of sun values

			List<DataOffset> offsetList = new List<DataOffset>();
			double accumulatedSolarValue = 0;

			foreach (SunPositionData[] partOfYear in YearSunData)
			{
				for (int i = 0; i < partOfYear.Length; i++)
				{
					SunPositionData spd = partOfYear[i];

					int minutes = (spd.Time % 100);
					int hour = (spd.Time / 100);
					
					// We only allow time in 30 minute increments
					if (minutes != 0 && minutes != 30)
					{
						// Points off the half hour are not exported. Their solar value is carried
						// into the next half-hour point, or, for the last point of the month,
						// added to the last exported point. That keeps the month's exported total
						// at the sum of all its values.
						if (partOfYear[i].SolarValue > 0)
						{
							if (i == partOfYear.Length - 1)
							{
								// This indexes the last entry already in the list, so it assumes
								// at least one half-hour point has been exported before the
								// month's last point.
								offsetList[offsetList.Count - 1].SolarValue += partOfYear[i].SolarValue;
							}
							else
							{
								accumulatedSolarValue += partOfYear[i].SolarValue;
							}
						}
						continue;
					}

					PointF p1 = siteImage.PointF(spd.Azimuth, spd.Elevation);

					// The origin is 0,0 because when we create array of these class we want them relative to that.  It's the Levels.offset in the TemplateReference
					// that determine and save where the origin really is.
					OffsetFactor offsetFactor = new OffsetFactor(GeneralHelpers.OriginF, p1, sunPathImage.Height);
					DataOffset dataOffset = new DataOffset(offsetFactor);

					dataOffset.Month = (Month)(spd.Month - 1);
					dataOffset.Time = new SampleHour(hour, minutes == 30);
					// Values carried from the off-half-hour points just before this one are added
					// here and then reset, so each is counted once.
					dataOffset.SolarValue = spd.SolarValue + accumulatedSolarValue;
					accumulatedSolarValue = 0;

					offsetList.Add(dataOffset);
				}

				// If there is more than 1 point, combine the solar value of the last point into the point before it
				if (offsetList.Count > 1)
				{
					offsetList[offsetList.Count - 2].SolarValue += offsetList[offsetList.Count - 1].SolarValue;
					offsetList[offsetList.Count - 1].SolarValue = 0;
				}
			}

			// Copy the offset info template reference for later saving
			templateReference.DataPoints = offsetList.ToArray();

			return templateReference;
		}

		#endregion PayloadGeneration routines
	}
}
