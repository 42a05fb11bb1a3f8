namespace BrinoTra.Types.WdfFile
{
    /// <summary>
    /// Side of the prime meridian. Stored as Int32 in the weather file header, so the values must
    /// not change: E = 0, W = 1.
    /// </summary>
    public enum LongitudeDirection
    {
        E,
        W
    }
}
