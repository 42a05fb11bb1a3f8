namespace ThermalTool
{
    /// <summary>
    /// The editor pages built for the report being edited, kept so they can be disposed when the
    /// edit completes or the report closes. Either may be null.
    /// </summary>
    public static class StaticReportEditor
    {
        public static ReportEditorThermal Thermal { get; set; }

        public static ReportEditorEnergySource EnergySource { get; set; }
    }
}
