using System.Xml.Serialization;
using System.Windows.Forms;
namespace BrinoTra.Types
{
	/// <summary>
	/// An enumeration of the known references for an offset.
	/// </summary>
	public enum OffsetReference
	{
		/// <summary>
		/// Offsets are measured from either the origin or the level point.
		/// </summary>
		Origin,
		Level
	}
}
