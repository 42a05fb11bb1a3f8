using System;
using System.Collections.Generic;

using BrinoTra.Plugin;
using BrinoTra.Plugin.Types;

using BrinoTra.Types.ImageProcessing;
using BrinoTra.Types.ReportWriter;
using BrinoTra.Types.Serialization;
using System.Xml.Serialization;

namespace BrinoTra.Types.ReportRendering
{
	/// <summary>
	/// Interface to be implemented by any "image column" in an MELRIREX report.
	/// </summary>
	public interface IProvideImageData
	{
		/// <summary>
		/// Gets the string representation of a column instance for image.
		/// </summary>
		string GetColumnDataString(Guid columnId, Month month);

        /// <summary>
        /// Gets the percent transparency that should be rendered for 
        /// deciduous tree.  If no deciduous tree is being rendered, 
        /// transparency will be 100 and this function will return false.
        /// </summary>
        bool GetDeciduousTransparency(out int transparency);
		
        /// <summary>
		/// Gets the IProvideReportData for the report hosting this image.
		/// </summary>
		IProvideReportData Report
		{
			// Lets column calculations reach report-level settings from an image.
			get;
		}

		/// <summary>
		/// Gets or sets shade distance information for this image.
		/// </summary>
		ShadeDistanceInfo ShadeDistanceInfo
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the original file name for this image for display to 
		/// the user.
		/// </summary>
		string OriginalFileName
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the composite image with all layers, including the
		///  raw image but with all layers for composition of the image.
		/// </summary>
		ImageInfo CompositeImage
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the traced image used by the rendering engine to 
		/// generate the final output image.
		/// </summary>
		ImageInfo TracedImage
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the column data for this image.
		/// </summary>
		List<ColumnData> ColumnData
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the azimuth data for this image.
		/// </summary>
		List<AzimuthData> AzimuthDataCollection
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the notes for this image.
		/// </summary>
		string Notes
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the 0-biased index for this image used by the consuming part of
		/// the system to relate an image back to the existing report.
		/// </summary>
		int Index
		{
			get;
		}

		/// <summary>
		/// Gets the month data (such as solar flux, PV production) for this image.
		/// </summary>
		List<MonthData> MonthDataCollection
		{
			get;
			set;
		}
		
		/// <summary>
		/// Gets or sets a unique identifier into the system picture layout
		/// that indicates whether this image should be rendered.
		/// </summary>
		Guid AssociatedLayoutDataPoint
		{
			// Images with no matching layout point are dropped when a report is opened.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the original image for this object.
		/// </summary>
		ImageInfo OriginalImage
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the rectilinear data used to draw a rectilinear image.
		/// </summary>
		RectilinearData RectilinearData
		{
			get;
			set;
		}

		/// <summary>
		/// Rectangle type from the shared types library, not a System.Drawing rectangle.
		/// </summary>
		RectangleType ClippingRectangle
		{
			get;
			set;
		}
	}
	
	/// <summary>
	/// Represents the collection of rendering data the output engine (from MELRIREX, 
	/// to PDF and CSV).
	/// </summary>
	public interface IProvideReportData
	{
		/// <summary>
		/// Gets a string representing the value of the column columnId for this image.
		/// </summary>
		string GetColumnDataString(Guid columnId, Month month);

		/// <summary>
		/// Gets information about the company that is generating this report.
		/// </summary>
		Company Company
		{
			get;
		}

		/// <summary>
		/// Gets information about the AngleEstimationScheme.
		/// </summary>
		AngleEstimationScheme AngleEstimationScheme
		{
			get;
		}

		/// <summary>
		/// Gets information about the TemplateInfo.
		/// </summary>
		TemplateInfo TemplateInfo
		{
			get;
		}

		/// <summary>
		/// Gets information about the ReportType.
		/// </summary>
		ReportType ReportType
		{
			get;
		}

		/// <summary>
		/// Gets information about how the report images are laid out.
		/// </summary>
		SystemPictureLayout SystemPictureLayout
		{
			get;
		}

		/// <summary>
		/// Gets information about the title of the report.
		/// </summary>
		string Title
		{
			get;
		}

		/// <summary>
		/// Gets information about the report's creation date.
		/// </summary>
		DateTime ReportDate
		{
			get;
		}

		/// <summary>
		/// Gets the declination in invariant format for this report.
		/// </summary>
		string InvariantDeclination
		{
			get;
		}

		/// <summary>
		/// Gets the location for this report.
		/// </summary>
		ExactLocation Location
		{
			get;
		}

		/// <summary>
		/// Gets the notes for this report.
		/// </summary>
		string Notes
		{
			get;
		}

		/// <summary>
		/// Gets the analysis settings for this report.
		/// </summary>
		AnalysisSettings AnalysisSettings
		{
			get;
		}

		/// <summary>
		/// Gets the WindowedAccess object to be made available to plugins.
		/// </summary>
		WindowedAccess WindowedAccess
		{
			get;
		}

        /// <summary>
        /// Gets the total solar resource fraction to be applied to the
        /// "Total Solar Resource" column.  This will vary depending on
        /// which of several sources was used for weather data.
        /// </summary>
        double TotalSolarResourceFraction
        {
            // Fraction applied to the total solar resource column; the value depends on the
            // weather source.
            get;
        }

		/// <summary>
		/// Gets the shade area information for this report.
		/// </summary>
		ShadeAreaInfo ShadeAreaInfo
		{
			get;
		}

		/// <summary>
		/// Gets a list of aggregated azimuth data.
		/// </summary>
		List<AzimuthData> AggregateAzimuthData
		{
			get;
		}

		/// <summary>
		/// Gets a list of aggregated column data.
		/// </summary>
		List<ColumnData> AggregateColumnData
		{
			get;
		}

		/// <summary>
		/// Gets the list of images that are to be rendered.
		/// </summary>
		List<IProvideImageData> EnabledImages
		{
			// Only the enabled subset; IImages lists every image in the report.
			get;
		}

		/// <summary>
		/// Gets the list of all images in the report.
		/// </summary>
		List<IProvideImageData> IImages
		{
			get;
		}
	}
}
