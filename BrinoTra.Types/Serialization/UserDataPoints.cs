/*
 * Groups a level offset, a compass offset and a list of per-point offsets into one XML type.
 * XmlSerializer uses the empty constructor, while code can fill all three properties at once with
 * the other.
 */
namespace BrinoTra.Types.Serialization
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [Serializable]
    [XmlType(TypeName = "UserDataPointType", Namespace = "http://schemas.sunsurvey.example/templateReference/1.2")]
    public class UserDataPoints
    {
        public UserDataPoints()
        {
        }

        public UserDataPoints(OffsetFactor levelOffset, OffsetFactor compassOffset, List<OffsetFactor> dataPointOffsets)
        {
            LevelOffset = levelOffset;
            CompassOffset = compassOffset;
            // The list reference is stored as given, so later changes the caller makes to that
            // list show through here.
            DataPointOffsets = dataPointOffsets;
        }

        public OffsetFactor LevelOffset { get; set; }
        public OffsetFactor CompassOffset { get; set; }

        /// <summary>
        /// Each offset is written as a repeated DataPointOffset element directly under this type,
        /// with no wrapping list element.
        /// </summary>
        [XmlElement("DataPointOffset")]
        public List<OffsetFactor> DataPointOffsets { get; set; }
    }
}
