namespace BrinoTra.Types.Serialization {

    using System;
    using System.Xml.Serialization;
    using Resources;
    using BrinoTra.Plugin.Types;

    /// <summary>
    /// Describes the "type of report" this template data is associated with.
    /// </summary>
    /// <example>Report Type "Ecological" might contain some extra calculations for
    /// revealing tree health.  Or a "CSI" report type might contain some
    /// other custom data.</example>
    [Serializable]
    [XmlType(Namespace = VersionConstants.BrinoTraNamespace, TypeName = "ReportType")]
    public class ReportType {

        public ReportType() {}

        public ReportType(string typeName) {
            InvariantTypeName = typeName;
        }

        [XmlElement("TypeName")]
        public string InvariantTypeName { get; set; }

        /// <summary>
        /// Known type names map to localized text; "CSI" and unknown names are shown as stored. A
        /// null name throws.
        /// </summary>
        public string LocalizedTypeName {
            get {
                // Equals is ordinal and case-sensitive, so "ecological" falls through and is shown
                // unchanged.
                if (InvariantTypeName.Equals("Ecological")) {
                    return TextMessages.Ecological;
                } else if (InvariantTypeName.Equals("CSI")) {
                    return InvariantTypeName;
                } else if (InvariantTypeName.Equals("PV")) {
                    return TextMessages.PV;
                } else if (InvariantTypeName.Equals("Thermal")) {
                    return TextMessages.Thermal;
                }
                return InvariantTypeName;
            }
        }
    }
}
