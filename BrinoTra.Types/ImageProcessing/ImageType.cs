namespace BrinoTra.Types.ImageProcessing
{
    /// <summary>
    /// Indicates the projection of a source image.
    /// </summary>
    public enum ImageType
    {
        /// <summary>
        /// Rectilinear images also carry RectilinearData for drawing.
        /// </summary>
        Fisheye,
        Rectilinear,
        Solmetric
    }

	/// <summary>
	/// Indicates the classification of images in the possible sunpaths list.
	/// </summary>
	public enum SunpathType
	{
		/// <summary>
		/// DomeUnit is pinned to zero; Template follows as 1.
		/// </summary>
		DomeUnit = 0,
		Template
	}
}
