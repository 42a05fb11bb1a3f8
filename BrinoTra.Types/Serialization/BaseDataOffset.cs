namespace BrinoTra.Types.Serialization {
    using System.Xml.Serialization;

    /// <summary>
    /// The base class for all data that contain a base offset for the
    /// template.
    /// </summary>
    public abstract class BaseDataOffset {
        /// <summary>
        /// Parameterless constructor for serializers and subclasses; Offset stays null until set.
        /// </summary>
        protected BaseDataOffset() {}

        public BaseDataOffset(OffsetFactor offset) {
            Offset = offset;
        }

        public OffsetFactor Offset { get; set; }
    }
}
