/*
 * Declares enumerations used by report serialization. Most carry XmlType attributes giving an XML
 * type name and namespace that XmlSerializer uses instead of the C# names, and Purpose maps its
 * members to text with spaces, such as Solar Industry. MeasurementUnits, MarkerType and
 * RegionBlockingType have no XmlType, so their C# names are used.
 */
using System;


using BrinoTra.Plugin.Types;

using BrinoTra.Types.ChallengeResponse;
using BrinoTra.Types.ImageProcessing;

using BrinoTra.Types.Resources;
using BrinoTra.Types.Serialization.Obsolete;

namespace BrinoTra.Types.Serialization
{
    [Serializable]
    public enum MeasurementUnits
    {
        Feet,
        Meters
    }

    /// <summary>
    /// XmlType names this type AngleEstimationSchemeType in its namespace, while each XmlEnum value
    /// equals its member name, so written values match the C# names.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "AngleEstimationSchemeType",
        Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public enum AngleEstimationScheme
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Default")]
        Default,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Reverse")]
        Reverse,
    }

    /// <remarks/>
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "HemisphereType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public enum Hemisphere
    {
        Northern,
        Southern,
    }

    /// <remarks/>
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "KnownPictureLayout",
        Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public enum KnownPictureLayout
    {
        SinglePicture,
        FourCorner,
        Custom,
    }

    public enum MarkerType
    {
        NoMarker,
        Start,
        End
    }

    [Serializable]
    public enum RegionBlockingType
    {
        /// <summary>
        /// Declared without explicit values, so they are numbered from 0: None is 0 and End is 4.
        /// </summary>
        None, Complete, Beginning, Middle, End
    }

    /// <remarks/>
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "PurposeType",
        Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public enum Purpose
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Solar Industry")]
        SolarIndustry,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Ecological Studies")]
        EcologicalStudies,
    }

    /// <remarks/>
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "ShadeType",
        Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public enum ShadeType
    {
        Other,
        Building,
        DeciduousTree,
        EvergreenTree,
    }
}
