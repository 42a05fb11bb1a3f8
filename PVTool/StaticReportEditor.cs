namespace PVTool
{
    /// <summary>
    /// The plug-in's editor pages. Only the page of the active loss mode is set, so SystemLosses or
    /// Derate may be null.
    /// </summary>
    public static class StaticReportEditor
    {
        public static ReportEditorInvertersAndPanels InvertersAndPanels { get; set; }

        public static ReportEditorSystemLosses SystemLosses { get; set; }

        public static ReportEditorDerate Derate { get; set; }
    }
}
