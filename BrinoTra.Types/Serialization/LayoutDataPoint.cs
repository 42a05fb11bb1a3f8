using System;
using System.Drawing;
using System.Xml.Serialization;

namespace BrinoTra.Types.Serialization
{
    [Serializable]
    [XmlType(TypeName = "LayoutDataPointType", Namespace = TemplateReference.NAMESPACE)]
    public class LayoutDataPoint : OffsetFactor
    {
        //uniqueid and serializeuniqueid /////////////////////////////////////////////
        /// <summary>
        /// This is a hack to force serialization of a Guid. Guids do not seem to be serializable by themselves.
        /// </summary>
        [XmlElement(ElementName = "UniqueId")]
        public String UniqueIdForSerializationOnly
        {
            // An empty Guid is written as null so the UniqueId element is left out, and points
            // made by the parameterless constructor keep no id.
            get { return this.UniqueId == Guid.Empty ? null : UniqueId.ToString(); }
            set
            {
                // A missing or empty id is rejected rather than left as Guid.Empty; a string that
                // is not a Guid fails inside the Guid constructor instead.
                if (string.IsNullOrEmpty(value))
                {
                    Logger.LogError("[LayoutDataPoint::UniqueIdForSerializationOnly(setter)] Encountered a null or empty id.  Should be a guid.");
                    throw new ArgumentException("UniqueId is invalid");
                }
                this.UniqueId = new Guid(value);
            }
        }

        /// <summary>
        /// all points that have been classified as either house or mask points are assigned unique ids so that we can track them when they change
        /// if we didn't track the origin of these points when they move, it is a real pain to keep making a case statement for what to do when they
        /// get deleted or have clear points operations applied...
        /// or any other time an offset point gets added or removed form the system.
        /// these points cannot simply be dragged to other areas of the image like points of interest...
        /// </summary>
        [XmlIgnore]
        public Guid UniqueId { get; set; }

        //constructors and destructors ///////////////////////////////////////////////
        public LayoutDataPoint()
        {
            UniqueId = Guid.Empty;
        }
        public LayoutDataPoint(PointF referencePoint, PointF pointOfInterest, double sizingReferenceDistance)
            :base(referencePoint, pointOfInterest, sizingReferenceDistance)
        {
            // Only points built from real coordinates get a fresh id; the parameterless
            // constructor leaves Guid.Empty until the serializer sets one.
            UniqueId = Guid.NewGuid();
        }

        public override object Clone()
        {
            LayoutDataPoint layoutDataPoint = new LayoutDataPoint();
            // The clone keeps the same id, so images associated with the original still match the
            // copy.
            layoutDataPoint.UniqueId = this.UniqueId;
            layoutDataPoint.Update(this);
            return layoutDataPoint;
        }
    }
}
