/*
 * Stores one month's value as a numerator and a denominator for XML serialization, and shows their
 * ratio formatted as text. The serialized type name says Percent, and the value constructor sets
 * DataType to percentValue.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using BrinoTra.Plugin.Types;

namespace BrinoTra.Types.Serialization
{
    [XmlType(TypeName = "ColumnSingleMonthDataPercentType", Namespace = TemplateReference.NAMESPACE)]
    public class ColumnSingleMonthDataFraction : ColumnSingleMonthData, System.ICloneable
    {
        public ColumnSingleMonthDataFraction()
        {

        }

        public ColumnSingleMonthDataFraction(Month month, double numerator, double denominator, string formatString)
            : base(month)
        {
            Numerator = numerator;
            Denominator = denominator;
            FormatString = formatString;
            DataType = ColumnValueDataType.percentValue;
        }

        public double Numerator { get; set; }
        public double Denominator { get; set; }
        [XmlAttribute]
        public ColumnValueDataType DataType { get; set; }
        public string FormatString { get; set; }

        public override string ToString()
        {
            double d;
            // Denominators closer to zero than 0.00001 give 0 instead of dividing; e.g. 3 over 4
            // with "p1" prints 75.0 as a percentage, while 3 over 0 prints 0.0.
            if (Math.Abs(Denominator) < 0.00001)
            {
                d = 0.0;
            }
            else
            {
                d = Numerator/Denominator;
            }
            return d.ToString(FormatString, CultureInfo.CurrentCulture);
        }

        public new object Clone()
        {
            // The copy keeps the month, numerator and denominator but is built with format "p1",
            // and the constructor sets DataType to percentValue.
            ColumnSingleMonthDataFraction data = new ColumnSingleMonthDataFraction(Month, Numerator, Denominator, "p1");

            return data;
        }
    }
}
