using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BrinoTra.Plugin.Types;

namespace BrinoTra.Types.Serialization
{
    /// <summary>
    /// The type used for serialization.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "TemplateReference", Namespace = "http://schemas.brinotra.com/templateReference/1.2", IsNullable = false)]
    [XmlType(TypeName = "TemplateReferenceType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public class TemplateReference : BaseTemplateReference
    {
        /// <summary>
        /// The XML namespace of the template reference types (used in attributes).
        /// </summary>
        public const string NAMESPACE = "http://schemas.brinotra.com/templateReference/1.2";

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateReference"/> class.
        /// </summary>
        public TemplateReference()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateReference"/> class.
        /// </summary>
        /// <param name="info">The template info.</param>
        /// <param name="image">The image.</param>
        public TemplateReference(TemplateInfo info, System.Drawing.Image image)
        {
            // Kept as given; ConvertDataOffset later reads the level data from this info's points
            // only through DataPoints, not from here.
            TemplateInfo = info;

            // The image is stored as a Base64 string, and ConvertDataOffset reads its height back
            // through ImageInfo.GetImage().
            _imageInfo = new ImageInfo(ImageInfo.ConvertImageToBase64String(image));
        }

        /// <summary>
        /// Gets or sets the template info.
        /// </summary>
        public TemplateInfo TemplateInfo { get; set; }

        /// <summary>
        /// Gets or sets the data points.
        /// </summary>
        [XmlArrayItem("DataPoint", IsNullable = false)]
        public DataOffset[] DataPoints { get; set; }

        /// <summary>
        /// Returns the data points ordered by month then time.
        /// </summary>
        /// <param name="levelPosition">The level position.</param>
        /// <param name="referenceDistance">The reference pixel length.</param>
        /// <returns>The month dictionary to the hour dictionary containing the data offset.</returns>
        public Dictionary<Month, Dictionary<SampleHour, DataOffset>> GetOrderedDataPoints(System.Drawing.PointF levelPosition, double referenceDistance)
        {
            // Every month is pre-filled, so each month key exists and a month with no points gives
            // an empty hour dictionary rather than a missing key.
            Dictionary<Month, Dictionary<SampleHour, DataOffset>> orderedOffsets = new Dictionary<Month, Dictionary<SampleHour, DataOffset>>();
            FillMonthDictionary(orderedOffsets);

            // DataPoints must be set; a null array throws here.
            foreach (DataOffset point in DataPoints)
            {
                // Throws KeyNotFoundException for a Month value outside the twelve filled months.
                Dictionary<SampleHour, DataOffset> hourDic = orderedOffsets[point.Month];
                DataOffset offset = ConvertDataOffset(point, levelPosition, referenceDistance);
                // Assignment, not Add: a duplicate month and hour keeps the last point instead of
                // throwing.
                hourDic[point.Time] = offset;
            }

            return orderedOffsets;
        }

        private DataOffset ConvertDataOffset(DataOffset dataOffset, System.Drawing.PointF levelPosition, double referenceDistance)
        {
            // Level-referenced points are returned as the same instance, and levelPosition and
            // referenceDistance are ignored for them.
            if (dataOffset.Offset.OffsetReference == OffsetReference.Level)
            {
                return dataOffset;
            }

            // Other points become a fisheye pixel position from the origin using the template
            // image height, then are rebuilt relative to levelPosition and referenceDistance.
            System.Drawing.PointF pos = dataOffset.Offset.FisheyePoint(GeneralHelpers.OriginF, ImageInfo.GetImage().Height);
            OffsetFactor offset = new OffsetFactor(levelPosition, pos, referenceDistance);
            // Returns a new DataOffset; the stored point is left unchanged.
            return new DataOffset(dataOffset.Month, dataOffset.Time, dataOffset.SolarValue, offset);
        }

        /// <summary>
        /// Converts the data offsets to the same reference.
        /// </summary>
        /// <param name="levelPosition">The level position.</param>
        /// <param name="referenceDistance">The reference distance.</param>
        /// <returns>The converted list.</returns>
        public override List<OffsetFactor> ConvertDataOffsets(System.Drawing.PointF levelPosition, double referenceDistance)
        {
            // One entry per data point, in DataPoints order, using the same conversion as
            // GetOrderedDataPoints.
            var list = new List<OffsetFactor>();
            foreach (DataOffset point in DataPoints)
            {
                list.Add(ConvertDataOffset(point, levelPosition, referenceDistance).Offset);
            }

            return list;
        }

        /// <summary>
        /// Fills the month dictionary.
        /// </summary>
        /// <param name="map">The map.</param>
        private static void FillMonthDictionary(Dictionary<Month, Dictionary<SampleHour, DataOffset>> map)
        {
            // Uses Add, so the map must start empty or a repeated month throws.
            map.Add(Month.January, new Dictionary<SampleHour, DataOffset>());
            map.Add(Month.February, new Dictionary<SampleHour, DataOffset>());
            map.Add(Month.March, new Dictionary<SampleHour, DataOffset>());
            map.Add(Month.April, new Dictionary<SampleHour, DataOffset>());
            map.Add(Month.May, new Dictionary<SampleHour, DataOffset>());
            map.Add(Month.June, new Dictionary<SampleHour, DataOffset>());
            map.Add(Month.July, new Dictionary<SampleHour, DataOffset>());
            map.Add(Month.August, new Dictionary<SampleHour, DataOffset>());
            map.Add(Month.September, new Dictionary<SampleHour, DataOffset>());
            map.Add(Month.October, new Dictionary<SampleHour, DataOffset>());
            map.Add(Month.November, new Dictionary<SampleHour, DataOffset>());
            map.Add(Month.December, new Dictionary<SampleHour, DataOffset>());
        }
    }
}
