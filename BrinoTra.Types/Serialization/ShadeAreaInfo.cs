/*
 * Holds the shade areas drawn for one shade type, each as a list of ShadeDataPoint, plus editing
 * state for the area being entered. Members marked XmlIgnore (the selection indexes, the
 * in-progress InputArea, focus and closed flags) are left out of XML. Clone instead copies through
 * a DataContractSerializer round trip, to which XmlIgnore does not apply, and returns a deep copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace BrinoTra.Types.Serialization
{
	[Serializable, XmlType(TypeName = "ShadeAreaInfo", Namespace = "http://schemas.example/templateReference/1.2")]
	public class ShadeAreaInfo : ICloneable
	{
		public ShadeAreaInfo(ShadeType shadeType)
		{
			this.ShadeType = shadeType;

			Areas = new List<List<ShadeDataPoint>>();
			InputArea = new List<ShadeDataPoint>();
			// A value of -1 means nothing is selected; both constructors and Clear use it.
			SelectedInputAreaIndex = -1;
			SelectedArea = -1;
		}

		public ShadeAreaInfo()
		{
			Areas = new List<List<ShadeDataPoint>>();
 			InputArea = new List<ShadeDataPoint>();
			SelectedInputAreaIndex = -1;
			SelectedArea = -1;
		}

		public Object
		Clone()
		{
			// Passing true for preserveObjectReferences keeps point lists that are shared in the
			// original shared in the copy.
			DataContractSerializer serializer = new DataContractSerializer(typeof(ShadeAreaInfo), null, int.MaxValue, false, true, null);

			ShadeAreaInfo sai;
			using (MemoryStream stream = new MemoryStream())
			{
				serializer.WriteObject(stream, this);
				stream.Seek(0, SeekOrigin.Begin);
				sai = (ShadeAreaInfo) serializer.ReadObject(stream);
			}

			return sai;
		}

		public ShadeType ShadeType { get; set; }
		public List<List<ShadeDataPoint>> Areas { get; set; }
		public List<List<OffsetFactor>> AllAreas { get; set; }

		[XmlIgnore]
		public int SelectedInputAreaIndex { get; set; }

		[XmlIgnore]
		public int SelectedArea { get; set; }

		[XmlIgnore]
		public bool ClosedArea { get; set; }

		[XmlIgnore]
		public List<ShadeDataPoint> InputArea { get; set; }

		[XmlIgnore]
		public bool InputFocus { get; set; }

		public int FirstMonth { get; set; }
		public int LastMonth { get; set; }

		public int Transparency { get; set; }

		public void
		Clear()
		{
			// Clear leaves ShadeType, AllAreas, the month range and Transparency unchanged.
			Areas.Clear();
			InputArea.Clear();
			SelectedArea = -1;
			SelectedInputAreaIndex = -1;
			InputFocus = false;
			ClosedArea = false;
		}
	}
}
