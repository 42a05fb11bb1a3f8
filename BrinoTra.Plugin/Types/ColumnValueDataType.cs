/*
 * The kinds of value a report column can carry, serialized to XML under the template schema
 * namespace.
 */
using System;
using System.Xml.Serialization;

namespace BrinoTra.Plugin.Types
{
    [XmlType(Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    [Serializable]
    public enum ColumnValueDataType
    {
        notApplicable,
        doubleValue,
        percentValue,
        dollarValue,
        stringValue
    }
}
