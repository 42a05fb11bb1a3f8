/*
 * Months numbered from January as 0 through December as 11, followed by Undefined as 12.
 */
using System;
using System.Xml.Serialization;

namespace BrinoTra.Plugin.Types
{
    [XmlType(TypeName = "MonthType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    [Serializable]
    public enum Month
    {
        January,    // Ordered per MonthType.
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December,
        /// <summary>
        /// WindowedAccess.MonthRange treats any value above December as a wrap back to January.
        /// </summary>
        Undefined
    }
}
