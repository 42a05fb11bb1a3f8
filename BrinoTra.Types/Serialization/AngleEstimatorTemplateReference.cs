/*
 * Holds a set of angle estimator data points filled by XML serialization and looks them up by
 * azimuth and altitude through a dictionary built on the first GetDataPoint call.
 * ConvertDataOffset turns a point whose offset is not level-referenced into one expressed as an
 * OffsetFactor relative to a level position and reference distance. ConvertDataOffsets applies
 * this conversion to every point in array order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

namespace BrinoTra.Types.Serialization
{
    [Serializable]
    [XmlType(TypeName = "AngleEstimatorTemplateReferenceType", Namespace = @"http://schemas.brinotra.example/templateReference/1.2")]
    public class AngleEstimatorTemplateReference : BaseTemplateReference
    {
        /// <summary>
        /// The parameterless constructor lets XmlSerializer create the object before filling its
        /// properties.
        /// </summary>
        public AngleEstimatorTemplateReference()
        {
        }

        public AngleEstimatorTemplateReference(Image image)
            : base(image)
        {
        }

        [XmlArrayItem("AngleEstimatorDataPoint", IsNullable = false)]
        public AngleEstimatorDataOffset[] AngleEstimatorDataPoints { get; set; }

        /// <summary>
        /// Built once and never rebuilt, so points assigned to AngleEstimatorDataPoints after the
        /// first lookup are not seen.
        /// </summary>
        private Dictionary<long, AngleEstimatorDataOffset> dataOffsetDict;

        public AngleEstimatorDataOffset GetDataPoint(int azimuthAngle, int altitudeAngle)
        {
            if (dataOffsetDict == null)
            {
                dataOffsetDict = new Dictionary<long, AngleEstimatorDataOffset>();

                for (int i = 0; i < AngleEstimatorDataPoints.Length; ++i)
                {
                    AngleEstimatorDataOffset dataOffset = AngleEstimatorDataPoints[i];

                    // The key packs the azimuth above seven bits of altitude, e.g. azimuth 10 and
                    // altitude 30 give 10*128+30 = 1310. Pairs stay distinct while the altitude is
                    // 0 to 127, and a repeated pair makes Dictionary.Add throw.
                    long key = (((long)dataOffset.AzimuthAngle) << 7) | dataOffset.AltitudeAngle;
                    dataOffsetDict.Add(key, dataOffset);
                }
            }
            long key2 = (((long)azimuthAngle) << 7) | altitudeAngle;
            AngleEstimatorDataOffset ret;
            if (dataOffsetDict.TryGetValue(key2, out ret))
            {
                return ret;
            }

            return null;
        }

        public AngleEstimatorDataOffset ConvertDataOffset(AngleEstimatorDataOffset dataOffset,
            PointF levelPosition, double referenceDistance)
        {
            if (dataOffset.Offset.OffsetReference == OffsetReference.Level)
            {
                // no need to convert
                return dataOffset;
            }

            var fisheyePoint = dataOffset.Offset.FisheyePoint(GeneralHelpers.OriginF, ImageInfo.GetImage().Height);

            var offsetFactor = new OffsetFactor(levelPosition, fisheyePoint, referenceDistance);
            return new AngleEstimatorDataOffset(dataOffset.AzimuthAngle, dataOffset.AltitudeAngle, offsetFactor);
        }

        public override List<OffsetFactor> ConvertDataOffsets(PointF levelPosition, double referenceDistance)
        {
            var ret = new List<OffsetFactor>();

            foreach (var dataOffset in AngleEstimatorDataPoints)
            {
                ret.Add(ConvertDataOffset(dataOffset, levelPosition, referenceDistance).Offset);
            }

            return ret;
        }
    }
}
