using System;
using BrinoTra.Plugin.Resources;

namespace BrinoTra.Plugin.Types
{
    /// <summary>
    /// This class converts plugin enumeration values to display strings.
    /// </summary>
    public static class PluginEnumToString
    {
        /// <summary>
        /// Converts the specified month to a string.
        /// </summary>
        /// <param name="month">The month.</param>
        /// <returns></returns>
        public static String Convert( this Month month )
        {
            // The array is indexed by the Month value cast to int, so January must be 0 and
            // December 11. Any other value throws IndexOutOfRangeException.
            string[] monthNames = new[] {
                TextMessages.January,
                TextMessages.February,
                TextMessages.March,
                TextMessages.April,
                TextMessages.May,
                TextMessages.June,
                TextMessages.July,
                TextMessages.August,
                TextMessages.September,
                TextMessages.October,
                TextMessages.November,
                TextMessages.December };
            // Names come from localized resources and follow the resource culture, unlike the
            // module names below.
            return monthNames[ (int)month ];
        }

        /// <summary>
        /// Converts the specified module type.
        /// </summary>
        /// <param name="moduleType">Type of the module.</param>
        /// <returns></returns>
        public static String Convert( ModuleType moduleType )
        {
            // These literals are not localized. The enum's integer values must be 0, 1 and 2 in
            // this order, or the lookup throws or mislabels.
            string[] moduleTypeNames = new[] { "Standard", "Premium", "Thin Film" };
            return moduleTypeNames[ (int)moduleType ];
        }
    }
}
