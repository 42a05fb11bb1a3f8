namespace PVTool
{
    /// <summary>
    /// The PV tool data of the open report, shared by the plug-in and its editor pages.
    /// </summary>
    public static class StaticToolData
    {
        public static ToolData ToolData { get; set; }
    }
}
