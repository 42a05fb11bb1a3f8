using System;
using System.Xml.Serialization;


namespace BrinoTra.Types.Serialization
{
    /// <summary>
    /// data structure is named 'AngleEstimatorDataPointType' for legacy purposes
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "AngleEstimatorDataPointType", Namespace = SolpathTemplateWriter.MELRIREXTemplateStandard)]
    public class AngleEstimatorDataOffset : BaseDataOffset
    {
        /// <summary>
        /// The value -1 for both angles marks an angle that has not been set.
        /// </summary>
        public AngleEstimatorDataOffset()
        {
            AzimuthAngle = -1;
            AltitudeAngle = -1;
        }
        // use these as a template of a 'point' is 'undefined' or something 
        public AngleEstimatorDataOffset(OffsetFactor offset) : base(offset)
        {
            AzimuthAngle = -1;
            AltitudeAngle = -1;
        }
        public AngleEstimatorDataOffset(int azimuthAngle, int altitudeAngle, OffsetFactor offset)
            : base(offset)
        {
            AzimuthAngle = azimuthAngle;
            AltitudeAngle = altitudeAngle;
        }

        /// <summary>
        /// Whole degrees only; the -1 sentinel relies on the property being signed.
        /// </summary>
        public int AzimuthAngle { get; set;}
        public int AltitudeAngle { get; set;}
    }
}
