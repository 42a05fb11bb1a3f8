namespace BrinoTra.Types.NasaWeather
{
    /// <summary>
    /// Kinds of weather data that can be requested.
    /// </summary>
    public enum NasaDataType
    {
        /// <summary>
        /// Each member is one kind of weather series that can be requested.
        /// </summary>
        DirectNormalRadiation,
        DiffuseRadiation,
        MaxTemperature,
        MinTemperature,
        WindSpeed
    }
}
