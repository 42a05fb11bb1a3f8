/*
 * Lays out the column-based part of a report page as a series of tables, followed by optional
 * azimuth-altitude and notes sections. SelectColumnsToRender filters the subclass's column list
 * and packs the columns into per-page groups by measured width and a column cap. WriteColumnPages
 * turns each group into a header row, twelve month rows and a totals row, and writes them through
 * IGenerateReport. Every section threads a running "vertical space remaining" value through the
 * calls: it measures itself first, starts a new page through WritePageHeader when it does not fit,
 * then subtracts its height. Subclasses supply the columns, azimuth data and notes through the
 * three abstract methods.
 */
namespace BrinoTra.Types.ReportWriter
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.Text;
    using Plugin.Types;
    using Resources;
    using ReportRendering;
    using Serialization;
    using ColumnCalculations;

    /// <summary>
    /// Abstract base for report pages; derived pages must make GetColumnDataList,
    /// GetAzimuthDataList and GetNotes usable before calling the protected write methods.
    /// </summary>
    public abstract class BaseColumnPage : BaseReportPage
    {
        /// <summary>
        /// Cap on non-month columns per page, the user's "Columns per page" setting (20 by default).
        /// The column is moved to a new page once this many are already placed, even if it would
        /// still fit by width.
        /// </summary>
        private static int MaxColumnsPerPage => UserConfiguration.GetSingleton().MaxReportColumnsPerPage;

        /// <summary>
        /// Callback supplied by the owner that starts a new physical page; it may be null, in which
        /// case headers are written without a page break.
        /// </summary>
        private readonly NewPageDelegate _newPageDelegate;

        protected BaseColumnPage(NewPageDelegate newPageDelegate)
        {
            _newPageDelegate = newPageDelegate;
        }

        public delegate void NewPageDelegate(IGenerateReport generateReport);

        /// <summary>
        /// Runs the owner's new-page callback if one was given.
        /// </summary>
        private void NewPage(IGenerateReport report)
        {
            if (_newPageDelegate != null)
            {
                _newPageDelegate(report);
            }
        }

        // Returns the amount of vertical space remaining on the page after rendering the header.
        protected virtual float WritePageHeader(IGenerateReport generateReport, BaseReportPageInfo pageInfo, bool setBookmark)
        {
            // The page break comes first so the header, and everything measured against the
            // returned height, lands on the fresh page.
            NewPage(generateReport);

            Size size = generateReport.UsableDocumentSize;
            // Starts from the full usable height; for example a usable height of 1000 and a header
            // of 120 leaves 880 for the sections that follow.
            float verticalSpaceRemaining = size.Height;

            // Render header
            float headerHeight = generateReport.WriteHeader(pageInfo);
            verticalSpaceRemaining -= headerHeight;

            // Set bookmark for table of contents (if requested)
            if (setBookmark)
            {
                // Only the first header of a section is bookmarked; overflow headers pass false so
                // the table of contents gets one entry per section.
                generateReport.SetBookmark(pageInfo.HeaderText);
            }

            return verticalSpaceRemaining;
        }

        protected abstract List<ColumnData> GetColumnDataList();

        protected abstract List<AzimuthData> GetAzimuthDataList();

        protected abstract string GetNotes();

        /// <summary>
        /// Writes one table per column group, in order, each titled with the section header and,
        /// when there are several groups, a "part n of m" suffix. Returns the space left after the
        /// last table, which callers pass on to the next section.
        /// </summary>
        protected float WriteColumnPages(IGenerateReport generateReport, IProvideReportData report, BaseReportPageInfo pageInfo, float verticalSpaceRemaining, IList<List<ColumnData>> pageColumnsToRender)
        {
            for (int pageNumber = 0; pageNumber < pageColumnsToRender.Count; pageNumber++)
            {
                List<ColumnData> columnsToRenderPerPage;
                if (pageNumber < pageColumnsToRender.Count)
                {
                    columnsToRenderPerPage = pageColumnsToRender[pageNumber];
                }
                else
                {
                    columnsToRenderPerPage = new List<ColumnData>();
                }

                // An empty group ends the loop at once, and no later group is written.
                if (columnsToRenderPerPage.Count == 0)
                {
                    return verticalSpaceRemaining;
                }

                DataTable dataTable = new DataTable("ReportColumns");

                foreach (ColumnData columnData in columnsToRenderPerPage)
                {
                    // The column Name is the DataTable column key, so names within one group must
                    // be distinct or DataTable rejects the duplicate.
                    dataTable.Columns.Add(columnData.Name, typeof(string));
                }

                DataRow firstRow = dataTable.NewRow();

                // First row for column headers
                foreach (ColumnData columnData in columnsToRenderPerPage)
                {
                    BaseCalculation column = CalculationManager.GetCalculationById(columnData.ColumnId);

                    string headers = null;
                    // A calculation can have several header lines; they are stacked in one cell
                    // with newlines, e.g. "Line A" and "Line B" become "Line A\nLine B".
                    foreach (string headerLine in column.GetColumnHeaders(report))
                    {
                        if (string.IsNullOrEmpty(headers))
                        {
                            headers = headerLine;
                        }
                        else
                        {
                            headers += Environment.NewLine + headerLine;
                        }
                    }
                    firstRow[columnData.Name] = headers;
                }
                dataTable.Rows.Add(firstRow);

                // Remaining rows for column data
                for (Month month = Month.January; month <= Month.December; ++month)
                {
                    // One row per month from January through December, each cell holding the
                    // column's month value as text.
                    DataRow dataRow = dataTable.NewRow();
                    foreach (ColumnData columnData in columnsToRenderPerPage)
                    {
                        ColumnSingleMonthData singleMonthData = columnData.GetMonthData(month);
                        string text = singleMonthData.ToString();
                        dataRow[columnData.Name] = text;
                    }

                    dataTable.Rows.Add(dataRow);
                }

                // Last row for column totals
                DataRow totalsRow = dataTable.NewRow();
                List<int> colWidths = new List<int>();
                foreach (ColumnData columnData in columnsToRenderPerPage)
                {
                    // Builds up to three summary lines per column; each present line is followed
                    // by a newline and absent lines add nothing.
                    StringBuilder sb = new StringBuilder();

                    for (int i = 0; i < 3; ++i)
                    {
                        if (i == 0)
                        {
                            if (columnData.SummaryLine1 != null)
                            {
                                sb.AppendLine(columnData.SummaryLine1.Value);
                            }
                            else if (columnData.ColumnId.Equals(MonthCalculation.ColumnId))
                            {
                                // The month column has no summary value of its own, so its first
                                // line carries the "Totals" label.
                                sb.AppendLine(TextMessages.Totals);
                            }
                        }
                        else if (i == 1)
                        {
                            if (columnData.SummaryLine2 != null)
                            {
                                sb.AppendLine(columnData.SummaryLine2.Value);
                            }
                        }
                        else if (i == 2)
                        {
                            if (columnData.SummaryLine3 != null)
                            {
                                sb.AppendLine(columnData.SummaryLine3.Value);
                            }
                        }
                    }

                    totalsRow[columnData.Name] = sb.ToString();
                    // Widths were set by SelectColumnsToRender, so that must run before this
                    // method.
                    colWidths.Add(columnData.Width);
                }

                dataTable.Rows.Add(totalsRow);

                string header = TextMessages.SolarObstructionData;

                // With three groups, the second table's header gets the suffix formatted with 2
                // and 3; a single group gets no suffix.
                if (pageColumnsToRender.Count > 1)
                {
                    string pageNumberInfo = string.Format(
                        CultureInfo.CurrentCulture,
                        TextMessages.PartOneOf,
                        pageNumber + 1,
                        pageColumnsToRender.Count);

                    header += " " + pageNumberInfo;
                }

                float tableHeight = generateReport.MeasureColumnTableHeight(header, dataTable, colWidths);

                // Overflow check is done before writing so the whole table moves to the next page
                // rather than splitting.
                if (tableHeight > verticalSpaceRemaining)
                {
                    // Render a new header (overflow onto another page)
                    verticalSpaceRemaining = WritePageHeader(generateReport, pageInfo, false);
                }

                // Render table
                generateReport.WriteColumnTable(
                    header,
                    dataTable,
                    colWidths);

                // Update remaining space
                verticalSpaceRemaining -= tableHeight;
            }

            return verticalSpaceRemaining;
        }

        /// <summary>
        /// Measures the notes from GetNotes, starts a new page if they are taller than the space
        /// left, writes them and returns the remaining space less the notes height.
        /// </summary>
        protected float WriteNotesSection(IGenerateReport generateReport, IProvideReportData report, BaseReportPageInfo pageInfo, float verticalSpaceRemaining)
        {
            string notes = GetNotes();
            float notesHeight = generateReport.MeasureNotesHeight(notes);
            if (notesHeight > verticalSpaceRemaining)
            {
                WritePageHeader(generateReport, pageInfo, false);
            }

            generateReport.WriteNotes(notes);

            // Update remaining vertical space
            verticalSpaceRemaining -= notesHeight;

            return verticalSpaceRemaining;
        }

        /// <summary>
        /// Writes the azimuth-altitude table only when the user setting is on; otherwise returns
        /// the space unchanged. The raw data is first corrected for the report's angle scheme and
        /// hemisphere, then formatted.
        /// </summary>
        protected float WriteAzimuthTable(IGenerateReport generateReport, IProvideReportData report, BaseReportPageInfo pageInfo, float verticalSpaceRemaining)
        {
            bool showAzimuthAltitude = UserConfiguration.GetSingleton().ShowAzimuthAltitudeData;
            if (showAzimuthAltitude)
            {
                var createAzimuthDataList = GetAzimuthDataList();

                AngleScheme angleScheme;
                // Any scheme other than Default selects the reverse scheme; CreateAzimuthDataTable
                // repeats this choice so both agree.
                if (report.AngleEstimationScheme != AngleEstimationScheme.Default)
                {
                    angleScheme = new ReverseAngleScheme();
                }
                else
                {
                    angleScheme = new DefaultAngleScheme();
                }

                var correctedAzimuthDataList = angleScheme.CorrectAzimuthDataCollection(createAzimuthDataList, report.TemplateInfo.Hemisphere);

                var azimuthTable = CreateAzimuthSectionTable(report, correctedAzimuthDataList);
                // The table is null when the setting is off or no azimuth data was supplied; then
                // nothing is written or subtracted.
                if (azimuthTable != null)
                {
                    float azimuthTableHeight = generateReport.MeasureAzimuthTableHeight(azimuthTable);
                    if (azimuthTableHeight > verticalSpaceRemaining)
                    {
                        verticalSpaceRemaining = WritePageHeader(generateReport, pageInfo, false);
                    }

                    generateReport.WriteAzimuthTable(azimuthTable);
                    verticalSpaceRemaining -= azimuthTableHeight;
                }
            }

            return verticalSpaceRemaining;
        }

        /// <summary>
        /// Returns the formatted azimuth data set, or null when the azimuth-altitude setting is
        /// off.
        /// </summary>
        private static DataSet CreateAzimuthSectionTable(IProvideReportData report, List<AzimuthData> azimuthDataList)
        {
            UserConfiguration config = UserConfiguration.GetSingleton();
            bool showAzimuthAltitude = config.ShowAzimuthAltitudeData;
            if (showAzimuthAltitude)
            {
                return CreateAzimuthDataTable(report, azimuthDataList);
            }

            return null;
        }

        // Only write these into the azimuth-altitude table
        protected static List<AzimuthData> ConstrainToAngleTemplate(IEnumerable<AzimuthData> azimuthDatas)
        {
            var list = new List<AzimuthData>();

            foreach (var data in azimuthDatas)
            {
                var azimuth = data.AzimuthAngle;
                // Keeps azimuths from -125 to 125 that are multiples of 5: 35 and -10 pass, 37.5
                // gives a remainder of 2.5 and is dropped, and 130 is out of range.
                if (azimuth >= -125.0f && azimuth <= 125.0f && Math.Abs(azimuth % 5f - 0f) < .00001)
                {
                    // Each kept item is added as a clone rather than the input object itself.
                    list.Add((AzimuthData)data.Clone());
                }
            }

            return list;
        }

        /// <summary>
        /// Builds a data set of three tables in order: a one-row title, a one-row note naming the
        /// degree convention, and the grid of azimuth, altitude and font-style rows. Returns null
        /// when the input list is null.
        /// </summary>
        private static DataSet CreateAzimuthDataTable(IProvideReportData report, List<AzimuthData> azimuthDatas)
        {
            var dataSet = new DataSet();

            var titleTable = new DataTable();
            titleTable.Columns.Add("header", typeof(string));
            dataSet.Tables.Add(titleTable);

            AngleScheme angleScheme;
            if (report.AngleEstimationScheme != AngleEstimationScheme.Default)
            {
                angleScheme = new ReverseAngleScheme();
            }
            else
            {
                angleScheme = new DefaultAngleScheme();
            }

            var text = TextMessages.AzimuthAltitudeData;
            titleTable.Rows.Add(new object[] { text });

            // The note's degree text comes from the scheme's southern text for a southern
            // hemisphere and its northern text otherwise.
            var notDegreeText = report.TemplateInfo.Hemisphere == Hemisphere.Southern ? angleScheme.GetSouthernDegreeText() : angleScheme.GetNorthernDegreeText();
            text = TextMessages.AzimuthAltitudeDegrees + " " + notDegreeText;

            var noteTable = new DataTable();
            dataSet.Tables.Add(noteTable);

            noteTable.Columns.Add("note");
            noteTable.Rows.Add(new object[] { text });

            var orderedAzimuthDataList = CreateOrderedAzimuthData(report, azimuthDatas);

            var azimuthTable = new DataTable();
            azimuthTable.Columns.Add("azimuth", typeof(string));
            azimuthTable.Columns.Add("altitude", typeof(string));
            azimuthTable.Columns.Add("font style", typeof(FontStyle));
            dataSet.Tables.Add(azimuthTable);

            if (orderedAzimuthDataList != null)
            {
                // Northern reports use the scheme's compass mappings and all others its north
                // compass mappings; GetAzimuthString makes the same choice.
                var mappings = report.TemplateInfo.Hemisphere == Hemisphere.Northern ? angleScheme.GetCompassMappings() : angleScheme.GetNorthCompassMappings();

                foreach (var azimuthData in orderedAzimuthDataList)
                {
                    // Negative altitude marks a grid placeholder from CreateOrderedAzimuthData and
                    // becomes a row of blank cells.
                    if (azimuthData.AltitudeAngle < 0.0f)
                    {
                        azimuthTable.Rows.Add(new object[] { " ", " ", FontStyle.Regular });
                        continue;
                    }

                    var azimuthText = GetAzimuthString(report, angleScheme, azimuthData.AzimuthAngle);
                    var altitudeText = azimuthData.AltitudeAngle.ToString("0.0", CultureInfo.CurrentCulture);
                    // Azimuths that are keys of the compass mappings are shown in bold, the same
                    // ones that get a compass label.
                    var fontStyle = mappings.ContainsKey(azimuthData.AzimuthAngle) ? FontStyle.Bold : FontStyle.Regular;

                    azimuthTable.Rows.Add(new object[] { azimuthText, altitudeText, fontStyle });
                }

                return dataSet;
            }

            return null;
        }

        /// <summary>
        /// Formats an azimuth as a whole number, appending the compass label when the angle is a
        /// mapping key; lookup is by exact float value.
        /// </summary>
        private static string GetAzimuthString(IProvideReportData report, AngleScheme angleScheme, float azimuthAngle)
        {
            string compassString;
            var mappings = report.TemplateInfo.Hemisphere == Hemisphere.Northern ? angleScheme.GetCompassMappings() : angleScheme.GetNorthCompassMappings();
            if (mappings.TryGetValue(azimuthAngle, out compassString))
            {
                // For azimuth 90 mapped to label "X" this gives "90 (X)"; unmapped angles give
                // just "90".
                return string.Format(CultureInfo.CurrentCulture, "{0} ({1})", azimuthAngle.ToString("0", CultureInfo.CurrentCulture), compassString);
            }

            return azimuthAngle.ToString("0", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Reorders the azimuth data into a 9-row by 6-column grid, emitted row by row, whose
        /// columns step by 45 degrees and rows by 5. Returns null only when the input is null.
        /// </summary>
        private static IEnumerable<AzimuthData> CreateOrderedAzimuthData(IProvideReportData report, IEnumerable<AzimuthData> azimuthDataList)
        {
            List<AzimuthData> azimuthTableData = null;

            if (azimuthDataList != null)
            {
                azimuthTableData = new List<AzimuthData>();

                Dictionary<float, AzimuthData> dict = new Dictionary<float, AzimuthData>();

                foreach (var azimuthData in azimuthDataList)
                {
                    // Dictionary.Add throws on a repeated azimuth, so each angle may appear only
                    // once in the input.
                    dict.Add(azimuthData.AzimuthAngle, azimuthData);
                }

                // Southern with Default, or Northern with another scheme, uses 55 to 305; the
                // other two combinations use -125 to 125.
                const int numRows = 6;

                float rowStart;
                float rowEnd;

                // Always going to write out the compass in the same order
                if (report.TemplateInfo.Hemisphere == Hemisphere.Southern)
                {
                    if (report.AngleEstimationScheme == AngleEstimationScheme.Default)
                    {
                        rowStart = 55.0f;
                        rowEnd = 305.0f;
                    }
                    else
                    {
                        rowStart = -125.0f;
                        rowEnd = +125.0f;
                    }
                }
                else
                {
                    if (report.AngleEstimationScheme == AngleEstimationScheme.Default)
                    {
                        rowStart = -125.0f;
                        rowEnd = +125.0f;
                    }
                    else
                    {
                        rowStart = 55.0f;
                        rowEnd = 305.0f;
                    }
                }

                // For rowStart -125 the first row is -125, -80, -35, 10, 55, 100 and the last row
                // starts at -85; its sixth cell would be 140, past 125, so the last three rows end
                // in a blank placeholder.
                for (float azim = rowStart; azim < rowStart + 45.0f; azim += 5.0f)
                {
                    for (int i = 0; i < numRows; ++i)
                    {
                        var azimuth = azim + (i * 45.0f);
                        // Placeholder for a cell past rowEnd, rendered as blank cells by
                        // CreateAzimuthDataTable's negative-altitude check.
                        if (azimuth > rowEnd)
                        {
                            // Blank azimuth/altitude
                            azimuthTableData.Add(new AzimuthData(0.0f, -1.0f));
                        }
                        else if (dict.ContainsKey(azimuth))
                        {
                            // Exact float matching works for these angles because the loop only
                            // produces multiples of 5, which float holds exactly; an angle in
                            // range with no data adds no entry at all.
                            var azimuthData = dict[azimuth];
                            azimuthTableData.Add((AzimuthData)azimuthData.Clone());
                        }
                    }
                }
            }

            return azimuthTableData;
        }

        public delegate string GetColumnDataStringDelegate(Guid guid, Month month);

        /// <summary>
        /// Filters the subclass's columns to the ones the user and report allow, then groups them
        /// into pages using the report's own month-text lookup for width measurement.
        /// </summary>
        protected List<List<ColumnData>> SelectColumnsToRender(IGenerateReport generateReport, IProvideReportData report)
        {
            List<ColumnData> columnsToRender = GetColumnsToRender(report, GetColumnDataList());
            GetColumnDataStringDelegate getColumnDataString = report.GetColumnDataString;
            return SelectColumnsToRender(generateReport, report, getColumnDataString, columnsToRender);
        }

        /// <summary>
        /// Packs columns greedily into page groups in input order, starting a new group when a
        /// column is wider than the width left or the group already holds the column cap. The month
        /// column is not counted toward the cap and is repeated at the front of every group started
        /// after it is seen. Example: page width 1000, month width 80, four columns of 300: the
        /// first group takes month plus three (20 left), the fourth starts a new group with the
        /// month column and 920 available.
        /// </summary>
        private static List<List<ColumnData>> SelectColumnsToRender(IGenerateReport generateReport, IProvideReportData report, GetColumnDataStringDelegate getColumnDataString, IEnumerable<ColumnData> columnsToRender)
        {
            ColumnData monthColumn = null;
            var size = generateReport.UsableDocumentSize;
            int availableWidth = size.Width;
            int pageIndex = 0;
            int columnCount = 0;
            List<List<ColumnData>> pageColumnsToRender = new List<List<ColumnData>>();
            pageColumnsToRender.Add(new List<ColumnData>());
            pageColumnsToRender[pageIndex] = new List<ColumnData>();

            var shadeAreaInfo = report.ShadeAreaInfo;

            foreach (var columnData in columnsToRender)
            {
                // The deciduous column is dropped when the report has no shade areas to base it
                // on.
                if (columnData.ColumnId.Equals(DeciduousCalculation.ColumnId) && (shadeAreaInfo == null || shadeAreaInfo.Areas == null || shadeAreaInfo.Areas.Count == 0))
                {
                    continue;
                }

                BaseCalculation calc = CalculationManager.GetCalculationById(columnData.ColumnId);

                int colWidth = GetColumnWidth(generateReport, report, getColumnDataString, calc);
                // Stores the measured width on the column itself; WriteColumnPages reads it back
                // for the table layout.
                columnData.Width = colWidth;

                // The decrement cancels the increment below, so the month column takes width but
                // not a slot in the cap.
                if (columnData.ColumnId == CalculationManager.MonthCalc.Id)
                {
                    columnCount--;
                    monthColumn = columnData;
                }
                else if (colWidth > availableWidth || columnCount >= MaxColumnsPerPage)
                {
                    // A column wider than a whole page still starts a new group and is placed
                    // there alone.
                    pageIndex++;
                    pageColumnsToRender.Add(new List<ColumnData>());
                    columnCount = 0;
                    pageColumnsToRender[pageIndex] = monthColumn == null ? new List<ColumnData>() : new List<ColumnData> { monthColumn };
                    // The repeated month column's width is reserved up front on the new page.
                    availableWidth = size.Width - (monthColumn == null ? 0 : monthColumn.Width);
                }

                pageColumnsToRender[pageIndex].Add(columnData);
                columnCount++;
                availableWidth -= colWidth;
            }

            return pageColumnsToRender;
        }

        /// <summary>
        /// Width is the widest of the header lines and the twelve month strings, each measured in
        /// its own font.
        /// </summary>
        private static int GetColumnWidth(IGenerateReport generateReport, IProvideReportData report, GetColumnDataStringDelegate getColumnDataString, BaseCalculation calc)
        {
            int headerWidth = GetHeaderWidth(generateReport, report, calc);

            int colWidth = headerWidth;

            for (Month month = Month.January; month <= Month.December; ++month)
            {
                string colText = getColumnDataString(calc.Id, month);
                // ToSize truncates, so a measured width of 42.7 counts as 42.
                Size size = generateReport.MeasureString(colText, FontType.ColumnFont).ToSize();
                if (size.Width > colWidth)
                {
                    colWidth = size.Width;
                }
            }

            return colWidth;
        }

        /// <summary>
        /// Widest header line in the column-header font; 0 when the calculation returns no headers.
        /// </summary>
        private static int GetHeaderWidth(IGenerateReport generateReport, IProvideReportData design, BaseCalculation calc)
        {
            int headerWidth = 0;

            var headers = calc.GetColumnHeaders(design);
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    var size = generateReport.MeasureString(header, FontType.ColumnHeader).ToSize();
                    if (size.Width > headerWidth)
                    {
                        headerWidth = size.Width;
                    }
                }
            }

            return headerWidth;
        }

        /// <summary>
        /// Keeps columns, in their original order, that are non-null, not excluded, backed by a
        /// known calculation, listed in the user's default month-report columns and allowed for
        /// this report.
        /// </summary>
        private static List<ColumnData> GetColumnsToRender(IProvideReportData report, List<ColumnData> columnDatas, List<Guid> columnsToExclude = null)
        {
            List<ColumnData> rendered = new List<ColumnData>();

            List<string> defaultMonthlyReportColumns = UserConfiguration.GetSingleton().DefaultMonthReportColumns;
            // A null input iterates the empty result list, so the method returns an empty list.
            var list = columnDatas ?? rendered;

            // Only render the columns that the user has checked off, and that exist in the column template
            foreach (ColumnData columnData in list)
            {
                if (columnData == null)
                {
                    continue;
                }

                var canRender = true;
                if (columnsToExclude != null)
                {
                    foreach (var excludeColumn in columnsToExclude)
                    {
                        if (excludeColumn.Equals(columnData.ColumnId))
                        {
                            canRender = false;
                            break;
                        }
                    }
                }

                if (!canRender)
                {
                    continue;
                }

                BaseCalculation calculation = CalculationManager.GetCalculationById(columnData.ColumnId);

                if (calculation == null)
                {
                    continue;
                }

                // The configured entries are compared as strings with the calculation id's default
                // Guid text, lowercase with hyphens, so entries in another form do not match.
                bool isDefaultColumn = defaultMonthlyReportColumns.Contains(calculation.Id.ToString());

                if (isDefaultColumn && ShouldRenderColumn(report, calculation))
                {
                    rendered.Add(columnData);
                }
            }

            return rendered;
        }

        /// <summary>
        /// Returns true for a null report. Otherwise the column must suit the template's purpose
        /// and, if it names report types, one of them must match this report's type.
        /// </summary>
        private static bool ShouldRenderColumn(IProvideReportData report, BaseCalculation column)
        {
            if (report != null)
            {
                if (!column.ApplicableToPurpose(report.TemplateInfo.Purpose))
                {
                    return false;
                }

                var invariantReportName = report.ReportType.InvariantTypeName;
                var renderInReportTypes = column.InvariantReportTypes;

                if (renderInReportTypes != null && renderInReportTypes.Length > 0)
                {
                    bool shouldRender = false;
                    foreach (var type in renderInReportTypes)
                    {
                        // Substring match: a listed entry "AB" also accepts a report type named
                        // "B".
                        if (type.Contains(invariantReportName))
                        {
                            shouldRender = true;
                            break;
                        }
                    }

                    return shouldRender;
                }
            }

            // Columns that name no report types render in every report that passes the purpose
            // check.
            return true;
        }
    }
}
