/*
 * The base per-month entry of a column, keyed by Month; the XmlInclude attributes let
 * XmlSerializer write and read the string, double and fraction subclasses wherever this type is
 * declared.
 */
namespace BrinoTra.Types.Serialization {

    using System;
    using System.Xml.Serialization;
    using BrinoTra.Plugin.Types;

    [Serializable]
    [XmlType(Namespace = VersionConstants.BrinoTraNamespace, TypeName = "ColumnSingleMonthData")]
    [XmlInclude(typeof(ColumnSingleMonthDataString))]
    [XmlInclude(typeof(ColumnSingleMonthDataDouble))]
    [XmlInclude(typeof(ColumnSingleMonthDataFraction))]
    public class ColumnSingleMonthData {

        public ColumnSingleMonthData() {}

        public ColumnSingleMonthData(Month month) {
            Month = month;
        }

        public Month Month { get; set; }
    }
}
