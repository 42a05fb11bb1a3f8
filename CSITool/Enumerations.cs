using System;
using System.Xml.Serialization;

namespace CSITool
{
    /// <summary>
    /// Undefined, with value 0, is the default when nothing is chosen. IsCSIUtilityType and
    /// IsCSICustomerType treat it as "not selected".
    /// </summary>
    public enum CSIErrorCode
    {
        Unknown,
        InvalidZipCode,
        ConnectFailure,
        ProxyFailure,
    }

    /// <summary>
    /// These XmlType names and namespaces are part of the serialized form. Renaming an enum member
    /// changes the text written to and read from XML.
    /// </summary>
    [XmlType(TypeName = "CSIUtilityType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public enum CSIUtilityType
    {
        Undefined,
        PG_AND_E,
        SCE,
        SDG_AND_E
    }

    [XmlType(TypeName = "CSICustomerType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public enum CSICustomerType
    {
        Undefined,
        Residential,
        Commercial,
        Government_Non_Profit
    }

    /// <summary>
    /// Enumerates the incentive types available in the CSI 
    /// This enumeration is also used for file I/O so numbers should not be changed and should not be removed.
    /// </summary>
    [XmlType(TypeName = "CSIIncentiveType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    [Serializable]
    public enum CSIIncentiveType
    {
        /// <summary>
        /// Explicit values are kept fixed because they are used for file I/O.
        /// </summary>
        EPBB = 0,
        PBI = 1
    }

    [XmlType(TypeName = "CSIMountingMethod", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public enum CSIMountingMethod
    {
        /// <summary>
        /// Member order must match CSIMountingMethodStrings.Options, which is indexed by these
        /// values.
        /// </summary>
        OverSixInchAverageStandoff,
        OverThreeToSixInchAverageStandoff,
        OverOneToThreeInchAverageStandoff,
        OverZeroToOneInchAverageStandoff,
        ZeroInchAverageStandoff
    }
}
