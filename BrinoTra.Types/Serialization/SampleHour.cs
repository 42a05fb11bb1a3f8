using System;
using System.Globalization;
using System.Xml.Serialization;

namespace BrinoTra.Types.Serialization
{
    /// <summary>
    /// A half-hour sample time of day: the hour, and whether it is half past. Compared by value,
    /// because the same time is built separately in several places and used as a dictionary key.
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "SampleHourType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public class SampleHour : IEquatable<SampleHour>
    {
        /// <summary>
        /// Needed by XmlSerializer.
        /// </summary>
        public SampleHour()
        {
        }

        public SampleHour(int hour, bool halfHour)
        {
            Hour = hour;
            HalfHour = halfHour;
        }

        /// <summary>
        /// A time that has not been set (hour -1). A new instance each time, so callers cannot
        /// change the shared value.
        /// </summary>
        public static SampleHour Undefined
        {
            get { return new SampleHour(-1, false); }
        }

        [XmlAttribute]
        public int Hour { get; set; }

        [XmlAttribute]
        public bool HalfHour { get; set; }

        public bool Equals(SampleHour other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            return Hour == other.Hour && HalfHour == other.HalfHour;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SampleHour);
        }

        public override int GetHashCode()
        {
            return Hour * 2 + (HalfHour ? 1 : 0);
        }

        public static bool operator ==(SampleHour left, SampleHour right)
        {
            if (ReferenceEquals(left, null))
            {
                return ReferenceEquals(right, null);
            }
            return left.Equals(right);
        }

        public static bool operator !=(SampleHour left, SampleHour right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1}", Hour, HalfHour ? "30" : "00");
        }
    }
}
