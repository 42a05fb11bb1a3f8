using System;
using System.Xml.Serialization;

namespace BrinoTra.Types.Serialization
{
    /// <summary>
    /// How the collector follows the sun; the same values as the schema's TiltModeType.
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "TiltModeType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public enum TiltMode
    {
        Fixed,
        OneAxis,
        TwoAxis,
    }

    /// <summary>
    /// Where a tilt angle comes from: entered by the user, the ecological default (0), the
    /// site latitude, or not applicable (two-axis tracking).
    /// </summary>
    [Serializable]
    public enum WellKnownTiltUse
    {
        Normal,
        UseEcological,
        UseLatitude,
        NotApplicable,
    }

    /// <summary>
    /// The latitude band of a template. EnumToString indexes its names by value, so the order is
    /// fixed. The XML names are those of the schema's LatitudeType.
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "LatitudeType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public enum TemplateIdentity
    {
        None,
        [XmlEnum("Latitude 18_25")]
        Latitude18_25,
        [XmlEnum("Latitude 25_31")]
        Latitude25_31,
        [XmlEnum("Latitude 31_37")]
        Latitude31_37,
        [XmlEnum("Latitude 37_43")]
        Latitude37_43,
        [XmlEnum("Latitude 43_49")]
        Latitude43_49,
        [XmlEnum("Latitude 54_56")]
        Latitude54_56,
        [XmlEnum("Latitude 57_59")]
        Latitude57_59,
        [XmlEnum("Latitude 60_62")]
        Latitude60_62,
        [XmlEnum("Latitude 63_65")]
        Latitude63_65,
    }

    /// <summary>
    /// What the report shows for a trace. The trace wizard casts its combo index to this enum, so
    /// the order matches the combo: the sunpath template with the diagram, then the diagram only.
    /// </summary>
    [Serializable]
    public enum TraceSelectionType
    {
        TemplateAndDiagram,
        DiagramOnly,
    }
}
