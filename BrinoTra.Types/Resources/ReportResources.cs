using System;
using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace BrinoTra.Types.Resources
{
	[Serializable]
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
	public enum MonthType
	{
		January,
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
	}

	/// <remarks/>
	[Serializable]
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
	public enum OffsetReferenceType
	{
		Origin,
		Level,
	}

	/// <remarks/>
	[Serializable]
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
	public enum LocationInputType
	{
		LatLong,
		ZipCode,
	}

	/// <remarks/>
	[Serializable]
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
	public enum PurposeType
	{
		[XmlEnumAttribute("Solar Industry")]
		SolarIndustry,
		[XmlEnumAttribute("Ecological Studies")]
		EcologicalStudies,
	}

	/// <remarks/>
	[Serializable]
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
	public enum LatitudeType
	{
		None,
		[XmlEnumAttribute("Latitude 8_12")]
		Latitude8_12,
		[XmlEnumAttribute("Latitude 12_16")]
		Latitude12_16,
		[XmlEnumAttribute("Latitude 16_20")]
		Latitude16_20,
		[XmlEnumAttribute("Latitude 18_25")]
		Latitude18_25,
		[XmlEnumAttribute("Latitude 25_31")]
		Latitude25_31,
		[XmlEnumAttribute("Latitude 31_37")]
		Latitude31_37,
		[XmlEnumAttribute("Latitude 37_43")]
		Latitude37_43,
		[XmlEnumAttribute("Latitude 43_49")]
		Latitude43_49,
		[XmlEnumAttribute("Latitude 54_56")]
		Latitude54_56,
		[XmlEnumAttribute("Latitude 57_59")]
		Latitude57_59,
		[XmlEnumAttribute("Latitude 60_62")]
		Latitude60_62,
		[XmlEnumAttribute("Latitude 63_65")]
		Latitude63_65,
    }

	[Serializable]	
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [XmlTypeAttribute(Namespace = "http://schemas.brinotra.com/templateReference/1.0")]
	public enum TiltModeType
	{
		Fixed,
		OneAxis,
		TwoAxis,}


	/// <remarks/>
	[Serializable]
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
	public enum AngleEstimationSchemeType
	{
		Default,
		Reverse,
	}

	/// <remarks/>
	[Serializable]
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
	public enum HemisphereType
	{
		Northern,
		Southern,
	}
}
