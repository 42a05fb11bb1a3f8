/*
 * Serializable pairing of an obstruction region with a blocking type; XML serialization skips the
 * region, so only its Guid and Type persist.
 */
using System;
using System.Xml.Serialization;

namespace BrinoTra.Types.Serialization
{
	[Serializable]
	public class RegionBlocking : ICloneable
	{
		public RegionBlocking()
		{
		}

		public RegionBlocking(DistanceObstructionRegion region, RegionBlockingType type)
		{
			this.Region = region;
			this.Type = type;
			// region must be non-null, since its RegionId is read here.
			this.Guid = region.RegionId;
		}

		[XmlIgnore]
		public DistanceObstructionRegion Region { get; set; }

		public Guid Guid { get; set; }

		public RegionBlockingType Type { get; set; }

		public object Clone()
		{
			var toReturn = new RegionBlocking();

			if (this.Region != null) {
				toReturn.Region = (DistanceObstructionRegion)this.Region.Clone();
			}

			toReturn.Guid = Guid;
			toReturn.Type = Type;

			return toReturn;
		}
	}
}
