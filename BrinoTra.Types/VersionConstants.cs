namespace BrinoTra.Types
{
    /// <summary>
    /// The XML namespace the serialized report types are written under (used in attributes, so it
    /// must stay a constant).
    /// </summary>
    public static class VersionConstants
    {
        public const string BrinoTraNamespace = "http://schemas.brinotra.com/templateReference/1.2";
    }

    /// <summary>
    /// Default XML namespace of the report document.
    /// </summary>
    public static class XmlNamespaces
    {
        public const string DefaultName = VersionConstants.BrinoTraNamespace;
    }

    /// <summary>
    /// The XML namespace of the sunpath template standard.
    /// </summary>
    public static class SolpathTemplateWriter
    {
        public const string MELRIREXTemplateStandard = VersionConstants.BrinoTraNamespace;
    }
}
