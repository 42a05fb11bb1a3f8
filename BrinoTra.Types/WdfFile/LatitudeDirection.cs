namespace BrinoTra.Types.WdfFile
{
    /// <summary>
    /// Hemisphere of a latitude. Stored as Int32 in the weather file header, so the values must
    /// not change: N = 0, S = 1.
    /// </summary>
    public enum LatitudeDirection
    {
        N,
        S
    }
}
