using System;
using System.Globalization;

namespace BrinoTra.Plugin.Types
{
    /// <summary>
    /// This class holds the location-specific column data values computed by the plugin that satisfy the requirements of PluginColumnData.  These values are located in the ColumnData collection on the PluginLocationData.
    /// </summary>
    public class ColumnValueData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnValueData"/> class.
        /// </summary>
        /// <param name="columnValueDataType">Type of the column value data.</param>
        /// <param name="numerator">The numerator.</param>
        /// <param name="denominator">The denominator.</param>
        public ColumnValueData(ColumnValueDataType columnValueDataType, double numerator, double denominator = 1.0)
        {
            // The denominator defaults to 1.0, so a single-argument value acts as a plain number.
            ColumnValueDataType = columnValueDataType;
            Numerator = numerator;
            Denominator = denominator;
        }

        /// <summary>
        /// Gets or sets the type of the column value data.
        /// </summary>
        /// <value>
        /// The type of the column value data.
        /// </value>
        public ColumnValueDataType ColumnValueDataType { get; set; }

        /// <summary>
        /// Gets or sets the numerator.
        /// </summary>
        /// <value>
        /// The numerator.
        /// </value>
        public double Numerator { get; set; }

        /// <summary>
        /// Gets or sets the denominator.
        /// </summary>
        /// <value>
        /// The denominator.
        /// </value>
        public double Denominator { get; set; }

        /// <summary>
        /// Gets the value: numerator / denominator.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public double Value
        {
            get
            {
                // Denominators below 1e-20 in magnitude are treated as zero and give positive
                // infinity, even when the numerator is negative or zero.
                if (Math.Abs(Denominator) < 1.0E-20)
                {
                    return double.PositiveInfinity;
                }

                // For example, numerator 850 and denominator 1000 give 0.85. Kept as a ratio so
                // callers can aggregate numerators and denominators separately.
                return (Numerator / Denominator);
            }
        }

        /// <summary>
        /// Returns the value as a string using the specified format string and culture.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Returns the value as a string using the specified format string and culture.</returns>
        public string ToString(string format, CultureInfo culture)
        {
            // Infinity is formatted by the given culture's symbol, so a zero denominator shows as
            // text, not as a number.
            return Value.ToString(format, culture);
        }
    }
}
