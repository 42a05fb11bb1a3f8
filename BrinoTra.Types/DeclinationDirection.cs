using System;
namespace BrinoTra.Types
{
	/// <summary>
	/// Represents the direction the declination correction should rotate the sun path light.
	/// </summary>
	[Serializable]
	public enum DeclinationDirection
	{
		/// <summary>
		/// East and west are the only two rotation directions.
		/// </summary>
		East,
		West
	}
}
