/*
 * Lists the three module types, and in ModuleTypeCoefficient one constant for each type under a
 * matching name.
 */
using System;
using System.Xml.Serialization;

namespace BrinoTra.Plugin.Types
{
    [XmlType(TypeName = "ModuleType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    [Serializable]
    public enum ModuleType
    {
        Standard,
        Premium,
        ThinFilm
    }

    /// <summary>
    /// All three values are negative; Standard has the largest magnitude and ThinFilm the smallest.
    /// </summary>
    public static class ModuleTypeCoefficient
    {
        public const double Standard = -0.0047;
        public const double Premium = -0.0035;
        public const double ThinFilm = -0.002;
    }
}
