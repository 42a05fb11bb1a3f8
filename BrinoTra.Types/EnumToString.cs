/*
 * Maps serialization enum values to display text from the TextMessages resources, with one Convert
 * overload per enum type. Most overloads switch over the known members and throw System.Exception
 * carrying the numeric value otherwise; the TemplateIdentity overload indexes a fixed array
 * instead.
 */
using BrinoTra.Types.Resources;

namespace BrinoTra.Types
{
	/// <summary>
	/// Some custom extensions for displaying enums the right way
	/// </summary>
	public static class EnumToString
	{
		/// <summary>
		/// A value with no member here, such as a cast integer, reaches the default branch and
		/// throws rather than returning text.
		/// </summary>
		public static string Convert(Serialization.KnownPictureLayout layout)
		{
			switch (layout) {
				case Serialization.KnownPictureLayout.Custom:
					return TextMessages.Custom;
				case Serialization.KnownPictureLayout.FourCorner:
					return TextMessages.FourCorner;
				case Serialization.KnownPictureLayout.SinglePicture:
					return TextMessages.SinglePicture;
				default:
					// should never get here
					throw new System.Exception("Unknown Enum value for KnownPictureLayout: " + (int)layout);
			}
		}

		public static string Convert(Serialization.TiltMode tiltMode)
		{
			switch (tiltMode) {
				case Serialization.TiltMode.Fixed:
					return TextMessages.FixedAngle;
				case Serialization.TiltMode.OneAxis:
					return TextMessages.OneAxisTracking;
				case Serialization.TiltMode.TwoAxis:
					return TextMessages.TwoAxisTracking;
				default:
					// should never get here
					throw new System.Exception("Unknown Enum value for TiltMode: " + (int)tiltMode);
			}
		}

		public static string Convert(Serialization.TemplateIdentity identity)
		{
			// Array position replaces a switch, so the order must follow the enum's integer
			// values: index 0 gives the None label, and a value of 3 gives the Latitude label plus
			// 31_37.
			string[] identities = {
				TextMessages.None,
				TextMessages.Latitude+"18_25",
				TextMessages.Latitude+"25_31",
				TextMessages.Latitude+"31_37",
				TextMessages.Latitude+"37_43",
				TextMessages.Latitude+"43_49",
				TextMessages.Latitude+"54_56",
				TextMessages.Latitude+"57_59",
				TextMessages.Latitude+"60_62",
				TextMessages.Latitude+"63_65"
			};

			// Values outside 0 to 9 raise IndexOutOfRangeException instead of the System.Exception
			// thrown by the other overloads.
			return identities[(int)identity];
		}

		public static string Convert(Serialization.Purpose purpose)
		{
			switch (purpose) {
				case Serialization.Purpose.EcologicalStudies:
					return TextMessages.EcologicalStudies;
				case Serialization.Purpose.SolarIndustry:
					return TextMessages.SolarIndustry;
				default:
					// should never get here
					throw new System.Exception("Unknown Enum value for Purpose: " + (int)purpose);
			}
		}

		/// <summary>
		/// Other is an ordinary member with its own label; only values outside the four listed
		/// members throw.
		/// </summary>
		public static string Convert(Serialization.ShadeType shadeType)
		{
			switch (shadeType) {
				case Serialization.ShadeType.Building:
					return TextMessages.Building;
				case Serialization.ShadeType.DeciduousTree:
					return TextMessages.DeciduousTree;
				case Serialization.ShadeType.EvergreenTree:
					return TextMessages.EvergreenTree;
				case Serialization.ShadeType.Other:
					return TextMessages.Other;
				default:
					// should never get here
					throw new System.Exception("Unknown Enum value for ShadeType: " + (int)shadeType);
			}
		}

		/// <summary>
		/// Only Northern and Southern map to text; any other value throws.
		/// </summary>
		public static string Convert(Serialization.Hemisphere hemisphere)
		{
			switch (hemisphere) {
				case Serialization.Hemisphere.Northern:
					return TextMessages.Northern;
				case Serialization.Hemisphere.Southern:
					return TextMessages.Southern;
				default:
					// should never get here
					throw new System.Exception("Unknown Enum value for Hemisphere: " + (int)hemisphere);
			}
		}
	}
}
