using System.ComponentModel;

namespace CSITool
{
    /// <summary>
    /// Offers a list of description strings for each CSIMountingMethod.
    /// </summary>
    [Localizable(false)]
    public static class CSIMountingMethodStrings
    {
        /// <summary>
        /// Gets an array of all the strings.
        /// The items in the array are in the same order as the enumeration values for CSIMountingMethod.
        /// </summary>
        public static string[] Options
        {
            // Returns the shared array itself, so a caller that writes into it changes the strings
            // for every caller.
            get
            {
                return options;
            }
        }

        /// <summary>
        /// The order must match CSIMountingMethod, because a mounting method's integer value is
        /// used as the index into this array. Adding or reordering entries without changing the
        /// enum makes the descriptions wrong.
        /// </summary>
        private static readonly string[] options = new[]
                                                       {
                                                           ">6\" average standoff",
                                                           ">3\" to 6\" average standoff",
                                                           ">1\" to 3\" average standoff",
                                                           ">0\" to 1\" average standoff",
                                                           "0\" average standoff (flush mount or BIPV)",
                                                       };
    }
}
