/*
 * Identifies a template by three values, identity, hemisphere and purpose, which Equals compares
 * and ToString renders as localized text; Clone makes a member-wise copy.
 */
namespace BrinoTra.Types.Serialization {

    using System;
    using System.Globalization;
    using System.Xml.Serialization;
    using BrinoTra.Plugin.Types;

    /// <summary>
    /// Describes the fields present in the template-config.xml file found in
    /// templates.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = VersionConstants.BrinoTraNamespace, TypeName = "TemplateInfoType")]
    public class TemplateInfo : ICloneable, IEquatable<TemplateInfo> {

        public TemplateInfo() {}

        /// <summary>
        /// The parameter named latitude fills TemplateIdentity, which is serialized under the
        /// element name Latitude.
        /// </summary>
        public TemplateInfo(TemplateIdentity latitude, Hemisphere hemisphere, Purpose purpose) {
            TemplateIdentity = latitude;
            Hemisphere = hemisphere;
            Purpose = purpose;
        }

        [XmlElement("Latitude")]
        public TemplateIdentity TemplateIdentity { get; set; }
        public Hemisphere Hemisphere { get; set; }
        public Purpose Purpose { get; set; }

        public override string ToString() {
            // Hemisphere.Northern shows as North, and any other value shows as South.
            return string.Format(CultureInfo.CurrentCulture, "{0} {1}, {2} {3}",
                                 EnumToString.Convert(TemplateIdentity),
                                 Hemisphere == Hemisphere.Northern ? Resources.TextMessages.North : Resources.TextMessages.South,
                                 Resources.TextMessages.PurposeWC,
                                 EnumToString.Convert(Purpose));
        }

        public object Clone() {
            return MemberwiseClone();
        }

        /// <summary>
        /// Two templates are equal when all three values match; the ToString text plays no part.
        /// </summary>
        public bool Equals(TemplateInfo other) {
            if (TemplateIdentity == other.TemplateIdentity &&
                Hemisphere == other.Hemisphere && Purpose == other.Purpose) {
                return true;
            }
            return false;
        }
    }
}
