using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.ImageProcessing;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types
{
	/// <summary>
	/// The Solmetric chart: a panorama sunpath drawn like the rectilinear one, but with the thick
	/// lines and large text of the fisheye chart and, like it, only within 135 degrees of centre.
	/// </summary>
	public static partial class SunPathGenerator
	{
		private const double SolmetricMaxAzimuth = 135;

		private static TemplateReference SolmetricTemplateReference(RectilinearImage siteImage, ExactLocation location, Image originalImage)
		{
			_imageLatitude = location.Latitude;
			Bitmap bm;
			if (originalImage != null)
				bm = (Bitmap)originalImage;
			else
				bm = new Bitmap(siteImage.Width, siteImage.Height, PixelFormat.Format24bppRgb);

			using (Graphics imageGraphics = Graphics.FromImage(bm))
			{
				imageGraphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
				imageGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				imageGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
				imageGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

				if (originalImage == null)
				{
					imageGraphics.Clear(_backgroundColor);
				}

				DrawSolmetricSunPaths(siteImage, imageGraphics, location.Latitude);

				if (PutSunValuesOnTemplate)
					DrawSunValues(siteImage, imageGraphics, location.Latitude);
			}

			return GenerateTemplate(siteImage, bm);
		}

		private static void DrawSolmetricSunPaths(RectilinearImage siteImage, Graphics graphics, double latitude)
		{
			using (Pen pathPen = new Pen(_foregroundColor, _lineThickness))
			{
				foreach (SunPositionData[] monthLine in YearSunData)
				{
					// A month curve is cut where it leaves the chart, so each visible stretch is
					// drawn as its own curve.
					List<PointF> pointList = new List<PointF>();
					foreach (SunPositionData spd in monthLine)
					{
						if (spd.Azimuth < -SolmetricMaxAzimuth || spd.Azimuth > SolmetricMaxAzimuth)
						{
							if (pointList.Count > 1)
								DrawCurve(graphics, pathPen, pointList.ToArray());
							pointList.Clear();
							continue;
						}
						pointList.Add(GetSolmetricPointF(spd.Azimuth, spd.Elevation));
					}
					if (pointList.Count > 1)
						DrawCurve(graphics, pathPen, pointList.ToArray());
				}

				for (int hour = 0; hour < 2400; hour += 100)
				{
					PointF[] hourList = GetHourLine(siteImage, ImageType.Solmetric, latitude, hour);
					if (hourList != null)
					{
						DrawHourCurve(graphics, pathPen, hourList);
						DrawRectilinearHour(graphics, hour, latitude, hourList);
					}
				}
			}

			DrawRectilinearAzimuthElevation(siteImage, graphics, latitude);
			DrawRectilinearMonthName(siteImage, graphics, latitude);
			DrawLatID(siteImage, graphics, latitude);
		}

		/// <summary>
		/// The point of a sun position on the Solmetric chart, which uses the panorama projection.
		/// </summary>
		private static PointF GetSolmetricPointF(double azimuth, double elevation)
		{
			return Rectilinear.Point(azimuth, elevation);
		}
	}
}
