namespace BrinoTra.Types.Serialization {

    using System;
    using System.Xml.Serialization;
    using BrinoTra.Plugin.Types;

    /// <summary>
    /// One line of a column's totals block: what the line is, its type and its formatted value.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = VersionConstants.BrinoTraNamespace, TypeName = "ColumnSingleMonthDataSummaryLineType")]
    public class ColumnSingleMonthDataSummaryLine {

        public ColumnValueDataType DataType { get; set; }

        public string Description { get; set; }

        public string Value { get; set; }
    }
}
