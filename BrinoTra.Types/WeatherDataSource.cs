namespace BrinoTra.Types
{
	/// <summary>
	/// Enumeration of weather data sources.
	/// 
	/// Note:  Do not change the numbering of these enums
	/// since we may store this as an int in the MELRIREX
	/// file format.
	/// </summary>
    public enum WeatherDataSource
    {
		/// <summary>
		/// Indicates that a closest-match algorithm should be used with
		/// local data.
		/// 
		/// Note that adding new members to this enum instance is
		/// not compatible with reading file formats 3.5 and earlier.  They _will_
		/// be inferpreted as GenericWeatherDataSource.
		/// </summary>
		EnergyPlusWeatherStation,
		/// <summary>
		/// Values are stored as ints in report files, so new members must only be added at the end.
		/// </summary>
		NASASSE,
		UserProvided
	}
}
