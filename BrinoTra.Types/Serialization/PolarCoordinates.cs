/*
 * Holds a point as an angle in radians and a distance, serialized as two XML attributes; degrees
 * and the two Cartesian views are computed from these and left out of the XML. PointF uses a
 * counterclockwise angle with y up, while PointFWRTLevel negates the angle, mirroring the point
 * across the x axis.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using BrinoTra.Types.Resources;

namespace BrinoTra.Types.Serialization
{
    [Serializable]
    [XmlType(TypeName = "PolarCoordinates", Namespace = "http://schemas.brinotra.example/templateReference/1.2")]
    public class PolarCoordinates
    {
        public PolarCoordinates()
        {
        }

        public PolarCoordinates(double angle, double distance)
        {
            AngleInRadians = angle;
            Distance = distance;
        }

        [XmlAttribute("AngleInRadians")]
        public double AngleInRadians { get; set; }

        [XmlIgnore]
        public double AngleInDegrees
        {
            get { return AngleInRadians*180/Math.PI; }
            set { AngleInRadians = value*Math.PI/180; }
        }

        [XmlIgnore]
        public PointF PointF
        {
            get
            {
                return new PointF
                           {
                               X = (float) (Distance*Math.Cos(AngleInRadians)),
                               Y = (float) (Distance*Math.Sin(AngleInRadians))
                           };
            }
            set
            {
                PointF p = value;
                Distance = Math.Sqrt(p.X*p.X + p.Y*p.Y);
                // Atan2 keeps the quadrant, so a point with negative X stays on the left side.
                // A zero-length point gives an angle of 0.
                AngleInRadians = Math.Atan2(p.Y, p.X);
            }
        }

        [XmlIgnore]
        public PointF PointFWRTLevel
        {
            get
            {
                return new PointF
                {
                    X = (float)(Distance * Math.Cos(-AngleInRadians)),
                    Y = (float)(Distance * Math.Sin(-AngleInRadians))
                };
            }
            // Inverts the getter: Asin of -y/distance gives an angle between -90 and 90 degrees,
            // and for negative x it becomes PI minus that angle, so (-1, 0) gives PI.
            set
            {
                PointF p = value;
                this.Distance = Math.Sqrt(p.X * p.X + p.Y * p.Y);
                var angle = Math.Asin(-p.Y / Distance);
                if (p.X < 0)
                {
                    this.AngleInRadians = Math.PI - angle;
                }
                else
                {
                    this.AngleInRadians = angle;
                }
            }
        }

        [XmlAttribute]
        public double Distance { get; set; }

        /// <summary>
        /// Both values are compared exactly, so angles a full turn apart are not equal; the XOR
        /// hash uses the same two doubles, keeping equal objects on equal hashes.
        /// </summary>
        public override bool Equals(object obj)
        {
            PolarCoordinates pc = obj as PolarCoordinates;

            if (pc == null)
            {
                return false;
            }

            return (pc.AngleInRadians == this.AngleInRadians) && (pc.Distance == Distance);
        }

        public override int GetHashCode()
        {
            int angleHash = AngleInRadians.GetHashCode();

            int distHash = Distance.GetHashCode();

            return angleHash ^ distHash;
        }

        public override string ToString()
        {
            // Formats the distance, '@', then the angle in degrees with the current culture,
            // followed by the localized Degrees text; distance 5 at PI/2 gives '5@90 ' and that
            // text.
            return String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}@{1} " + TextMessages.Degrees, this.Distance, this.AngleInDegrees);
        }
    }
}
