namespace CSITool
{
    /// <summary>
    /// States run from worst to best, with Unavailable as the default value 0.
    /// StaticGlobalData.WebStatus reads and writes the current state through ToolData.
    /// </summary>
    public enum WebStatus
    {
        /// <summary>
        /// Server did not provide a valid web location to download versions: Feature disabled
        /// </summary>
        Unavailable,	
        /// <summary>
        /// Server communication failed: Download form update stale
        /// </summary>
        Stale,	
        /// <summary>
        /// Good: Server communication succeded
        /// </summary>
        Current
    }
}
