namespace BrinoTra.Types
{
	/// <summary>
	/// Enumeration that indicates the reason for a IsValid failure.
	/// </summary>
	public enum PictureLayoutValidationErrorCode
	{
        /// <summary>
        /// There were no errors in validation.
        /// </summary>
        NoError,

		/// <summary>
		/// The layout had no provided pictures.
		/// </summary>
		NoPicturePoints,

		/// <summary>
		/// A data point was assigned to more than pictureList.
		/// </summary>
		TooManyEnabledPicturesForDataPoint,

		/// <summary>
		/// A data point was assigned to a disabled picture.
		/// </summary>
		DisabledImage,

		/// <summary>
		/// A data point exists that was not assigned to a picture.
		/// </summary>
		UnassignedImage,

		/// <summary>
		/// A picture exists that tried to use a non-existent data point.
		/// </summary>
		NoPicturesForPoint
	}
}
