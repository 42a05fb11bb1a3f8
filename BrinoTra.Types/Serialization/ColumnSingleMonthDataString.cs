/*
 * Holds a string value for one month as an XML-serializable column cell; cloning builds a new
 * instance from the same month and value.
 */
using System;
using System.Xml.Serialization;
using BrinoTra.Plugin.Types;

namespace BrinoTra.Types.Serialization
{
    [XmlType(TypeName = "ColumnSingleMonthDataStringType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public class ColumnSingleMonthDataString : ColumnSingleMonthData, ICloneable
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances while reading.
        /// </summary>
        public ColumnSingleMonthDataString()
        {

        }

        public ColumnSingleMonthDataString(Month month, string value)
            : base(month)
        {
            Value = value;
        }

        public string Value { get; set; }

        public override string ToString()
        {
            // Returns null when Value was never set.
            return Value;
        }

        public object Clone()
        {
            ColumnSingleMonthDataString value = new ColumnSingleMonthDataString(Month, Value);
            return value;
        }
    }
}
