/*
 * Holds the incentive type texts, which other code indexes with the CSIIncentiveType cast to int.
 */
using System.ComponentModel;

namespace CSITool
{
    [Localizable(false)]
    public static class CSIIncentiveTypeStrings
    {
        private static readonly string[] options = new string[] { "EPBB", "PBI" };

        public static string[] Options
        {
            get { return options; }
        }
    }
}
