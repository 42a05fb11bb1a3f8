namespace BrinoTra.Plugin.Types
{
    /// <summary>
    /// This class keeps track of the versions of various inheritors of MELRIREX project references.
    /// </summary>
    public class SerializationConstants
    {
        /// <summary>
        /// Represents the template reference version 1.0 namespace
        /// </summary>
        public const string TemplateReferenceNamespace1_0 = "http://schemas.brinotra.com/templateReference/1.0";
        /// <summary>
        /// Represents the template reference version 1.2 namespace
        /// </summary>
        public const string TemplateReferenceNamespace = "http://schemas.brinotra.com/templateReference/1.2";
    }
}
