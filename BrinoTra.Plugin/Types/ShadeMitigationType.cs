namespace BrinoTra.Plugin.Types
{
    /// <summary>
    /// How shading losses are reduced, matching the report's optimizer and microinverter flags.
    /// </summary>
    public enum ShadeMitigationType
    {
        None,           
        PVOptimizer,
        Microinverter
    }
}
