using System;

namespace BrinoTra.Plugin.Types
{
    /// <summary>
    /// This class holds the information about a column to add to an SPF Report Editor Spreadsheet.
    /// </summary>
    public class PluginColumnData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PluginColumnData"/> class.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <param name="title">The title.</param>
        /// <param name="description">The description.</param>
        /// <param name="formatStr">The format string passed to data.ToString(formatStr);</param>
        /// <param name="columnSummaryType">Type of the column summary.</param>
        /// <param name="summaryLines">The summary lines.</param>
        /// <param name="reportTypes">The report types.</param>
        /// <param name="headerDelegate">The header delegate.</param>
        /// <param name="dataDelegate">The data delegate.</param>
        public PluginColumnData(Guid guid, string title, string description, string formatStr, ColumnSummaryType columnSummaryType, string[] summaryLines,
                                string[] reportTypes, 
                                ColumnHeaderDelegate headerDelegate, ColumnDataDelegate dataDelegate)
        {
            // Everything is captured once and exposed read-only. The fields are readonly and the
            // class has no setters.
            _columnGuid = guid;
            _columnTitle = title;
            _columnDescription = description;
            _valueFormatStr = formatStr;
            _columnSummaryType = columnSummaryType;
            // The arrays are stored by reference, not copied. Changes the caller makes to
            // summaryLines or reportTypes later show through SummaryLines and ReportTypes.
            _summaryLines = summaryLines;
            _columnHeaderDelegate = headerDelegate;
            _columnDataDelegate = dataDelegate;
            // Null is accepted for any argument, including the delegates and arrays. Consumers
            // must check before use.
            _reportTypes = reportTypes;
        }

        #region - Properties -

        /// <summary>
        /// Gets the type of the column summary.
        /// </summary>
        /// <value>
        /// The type of the column summary.
        /// </value>
        public ColumnSummaryType ColumnSummaryType
        {
            get
            {
                return _columnSummaryType;
            }
        }

        /// <summary>
        /// Gets the summary lines.
        /// </summary>
        /// <value>
        /// The summary lines.
        /// </value>
        public string[] SummaryLines
        {
            // Returns the same array instance each time, so a caller modifying its elements
            // changes this column's summary lines.
            get
            {
                return _summaryLines;
            }
        }

        /// <summary>
        /// Gets the format string used to format the value.
        /// </summary>
        /// <value>
        /// The value format STR.
        /// </value>
        public string ValueFormatStr
        {
            // Used as the format argument when a column value is turned to text. For example, "N0"
            // renders 1234.5 as 1,235 in an English culture.
            get
            {
                return _valueFormatStr;
            }
        }

        /// <summary>
        /// Gets the GUID that the client uses to identify this column.
        /// </summary>
        /// <value>
        /// The column GUID.
        /// </value>
        public Guid ColumnGuid
        {
            // This Guid is what the client uses to recognise a column. It must differ from other
            // plugin columns and from the built-in ids in ColumnIds.
            get
            {
                return _columnGuid;
            }
        }

        /// <summary>
        /// Gets the column passed into the constructor.
        /// </summary>
        /// <value>
        /// The column title.
        /// </value>
        public string ColumnTitle
        {
            get
            {
                return _columnTitle;
            }
        }

        /// <summary>
        /// Gets the column description.
        /// </summary>
        /// <value>
        /// The column description.
        /// </value>
        public string ColumnDescription
        {
            get
            {
                return _columnDescription;
            }
        }

        /// <summary>
        /// Gets the column header delegate.
        /// </summary>
        /// <value>
        /// The column header delegate.
        /// </value>
        public ColumnHeaderDelegate ColumnHeaderDelegate
        {
            get
            {
                return _columnHeaderDelegate;
            }
        }

        /// <summary>
        /// Gets the column data delegate.
        /// </summary>
        /// <value>
        /// The column data delegate.
        /// </value>
        public ColumnDataDelegate ColumnDataDelegate
        {
            get
            {
                return _columnDataDelegate;
            }
        }

        /// <summary>
        /// Gets the report types that are supported by this column.
        /// </summary>
        /// <value>
        /// The report types.
        /// </value>
        public string[] ReportTypes
        {
            // Returns the stored array itself, not a copy.
            get { return _reportTypes; }
        } 

        #endregion

        private readonly Guid _columnGuid;
        private readonly string _columnTitle;
        private readonly string _columnDescription;
        private readonly string _valueFormatStr;
        private readonly ColumnHeaderDelegate _columnHeaderDelegate;
        private readonly ColumnDataDelegate _columnDataDelegate;
        private readonly string[] _summaryLines;
        private readonly string[] _reportTypes;
        private readonly ColumnSummaryType _columnSummaryType;
    }
}
