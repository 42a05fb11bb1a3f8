/*
 * Ways a report column's values can be summarized, serialized to XML under the template schema
 * namespace.
 */
using System;
using System.Xml.Serialization;

namespace BrinoTra.Plugin.Types
{
    [XmlType(TypeName = "ColumnSummaryType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    [Serializable]
    public enum ColumnSummaryType
    {
        Undefinded,
        Sum,
        Average,
        MayToOctAverage,
        ThermalFractionAverage
    }
}
