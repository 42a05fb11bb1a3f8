/*
 * Stores one month's double value together with its data type and an optional format string for
 * XML serialization, and renders the value as text. DataType is written as an XML attribute, while
 * the other properties use the serializer's default element mapping.
 */
using System.Xml.Serialization;
using BrinoTra.Plugin.Types;
using System.Globalization;

namespace BrinoTra.Types.Serialization
{
    [XmlType(TypeName = "ColumnSingleMonthDataDoubleType", Namespace = TemplateReference.NAMESPACE)]
    public class ColumnSingleMonthDataDouble : ColumnSingleMonthData, System.ICloneable
    {
        /// <summary>
        /// Parameterless constructor that XmlSerializer needs to create instances while reading.
        /// </summary>
        public ColumnSingleMonthDataDouble()
        {

        }

        public ColumnSingleMonthDataDouble(Month month, double value, ColumnValueDataType dataType, string formatString)
            : base(month)
        {
            this.Value = value;
            this.DataType = dataType;
            FormatString = formatString;
        }

        public double Value { get; set; }
        [XmlAttribute]
        public ColumnValueDataType DataType { get; set; }
        public string FormatString { get; set; }

        public override string ToString()
        {
            // With no format string the data type picks one, e.g. 0.125 as percentValue gives "12.5
            // %" in en-US, and 3.14159 by default gives "3.14".
            if (string.IsNullOrEmpty(FormatString))
            {
                switch (DataType)
                {
                    case ColumnValueDataType.dollarValue:
                        return Value.ToString("c", CultureInfo.CurrentCulture);
                    case ColumnValueDataType.percentValue:
                        return Value.ToString("p1", CultureInfo.CurrentCulture);
                    default:
                        return Value.ToString("n2", CultureInfo.CurrentCulture);
                }
            }
            // A non-empty FormatString always takes precedence over DataType; e.g. "0.0" turns
            // 2.345 into "2.3".
            return Value.ToString(FormatString, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Because Clone hides rather than overrides the base member, a call through a
        /// ColumnSingleMonthData reference reaches the base version, while ICloneable, re-declared
        /// on this class, maps to this one.
        /// </summary>
        public new object Clone()
        {
            ColumnSingleMonthDataDouble data = new ColumnSingleMonthDataDouble(Month, Value, DataType, FormatString);

            return data;
        }
    }
}
