/*
 * Holds one report column's serializable state: its identity, display settings, a list of
 * per-month values and three summary lines. The column Guid is written through a string property,
 * so an empty Guid is omitted and a Guid read back must be present. GetMonthData looks up one
 * month's entry. Clone builds a new object whose per-month list and summary lines are new
 * instances.
 */
namespace BrinoTra.Types.Serialization {

    using System;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using BrinoTra.Plugin.Types;

    [Serializable]
    [XmlType(Namespace = VersionConstants.BrinoTraNamespace, TypeName = "ColumnDataType")]
    public class ColumnData : ICloneable {

        /// <summary>The string form of <see cref="ColumnId"/>, used only for
        /// serialization.</summary>
        [XmlElement(ElementName = "ColumnId")]
        public string ColumnIdForSerializationOnly {
            get {
                // An empty Guid returns null, which XmlSerializer leaves out of the output.
                if (ColumnId == Guid.Empty)
                    return null;

                return ColumnId.ToString();
            }

            set {
                // A missing or empty id is logged and rejected; other text goes to the Guid
                // constructor, which throws on a malformed value.
                if (String.IsNullOrEmpty(value)) {
                    Logger.LogError("[ColumnData::ColumnIdForSerializationOnly(setter)] Encountered a null or empty id.  Should be a guid.");
                    throw new ArgumentException("ColumnId is invalid");
                }

                ColumnId = new Guid(value);
            }
        }

        /// <summary>
        /// A linear scan that returns the first entry for the month, or null when none matches.
        /// </summary>
        public ColumnSingleMonthData GetMonthData(Month month) {
            foreach (ColumnSingleMonthData data in Data) {
                if (data.Month == month)
                    return data;
            }

            return null;
        }

        [XmlIgnore]
        public Guid ColumnId { get; set; }

        /// <summary>
        /// Width is not serialized, though Clone copies it.
        /// </summary>
        [XmlIgnore]
        public int Width { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public bool Enabled { get; set; }

        public ColumnValueDataType DataType { get; set; }

        /// <summary>
        /// Each item is written as its own Data element directly inside the column, with no
        /// wrapping list element.
        /// </summary>
        [XmlElement("Data")]
        public List<ColumnSingleMonthData> Data { get; set; }

        public ColumnSingleMonthDataSummaryLine SummaryLine1 { get; set; }
        public ColumnSingleMonthDataSummaryLine SummaryLine2 {  get; set; }
        public ColumnSingleMonthDataSummaryLine SummaryLine3 { get; set; }

        public ColumnData() {
            ColumnId = Guid.Empty;
        }

        /// <summary>
        /// The per-month list and summary lines are rebuilt through the helpers below rather than
        /// shared with the source.
        /// </summary>
        public object Clone() {
            return new ColumnData {
                                      ColumnId = ColumnId,
                                      Data = CloneList(Data),
                                      DataType = DataType,
                                      Description = CloneString(Description),
                                      Enabled = Enabled,
                                      Name = CloneString(Name),
                                      SummaryLine1 = CloneSummaryLine(SummaryLine1),
                                      SummaryLine2 = CloneSummaryLine(SummaryLine2),
                                      SummaryLine3 = CloneSummaryLine(SummaryLine3),
                                      Width = Width,
                                  };
        }

        private static string CloneString(string text) {
            if (text == null)
                return null;
            return (string)text.Clone();
        }

        private static ColumnSingleMonthDataSummaryLine CloneSummaryLine(ColumnSingleMonthDataSummaryLine summaryLine) {
            if (summaryLine == null)
                return null;

            // A null Description or Value is copied as null, just as a null line itself is allowed.
            return new ColumnSingleMonthDataSummaryLine {
                                                            DataType = summaryLine.DataType,
                                                            Description = CloneString(summaryLine.Description),
                                                            Value = CloneString(summaryLine.Value),
                                                        };
        }

        /// <summary>
        /// The first item's concrete type picks the loop, and every item is then cast to that type,
        /// so the list must hold only one subclass; a first item that is none of the three yields
        /// an empty list. Each item is copied through its own Clone.
        /// </summary>
        private static List<ColumnSingleMonthData> CloneList(IList<ColumnSingleMonthData> data) {
            if (data == null)
                return null;
            if (data.Count == 0)
                return new List<ColumnSingleMonthData>();
            var outputList = new List<ColumnSingleMonthData>();
            var doubleData = data[0] as ColumnSingleMonthDataDouble;
            var fractionData = data[0] as ColumnSingleMonthDataFraction;
            var stringData = data[0] as ColumnSingleMonthDataString;

            if (doubleData != null) {
                foreach (ColumnSingleMonthDataDouble item in data) {
                    outputList.Add((ColumnSingleMonthData)item.Clone());
                }
            }
            else if (fractionData != null) {
                foreach (ColumnSingleMonthDataFraction item in data) {
                    outputList.Add((ColumnSingleMonthData)item.Clone());
                }
            }
            else if (stringData != null) {
                foreach (ColumnSingleMonthDataString item in data) {
                    outputList.Add((ColumnSingleMonthData)item.Clone());
                }
            }
            return outputList;
        }
    }
}
