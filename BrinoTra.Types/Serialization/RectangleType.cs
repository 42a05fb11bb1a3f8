/*
 * Stores a rectangle as four doubles so it can be written to and read from XML. It converts to and
 * from System.Drawing.RectangleF and copies itself through that float form.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace BrinoTra.Types.Serialization
{
    [Serializable]
    [XmlType(Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public class RectangleType : ICloneable
    {
        #region Properties
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        #endregion

        #region Constructors

        public RectangleType()
        {
        }

        public RectangleType(RectangleF rectangle)
        {
            X = rectangle.X;
            Y = rectangle.Y;
            Width = rectangle.Width;
            Height = rectangle.Height;
        }
        #endregion

        public void Clear()
        {
            X = 0;
            Y = 0;
            Width = 0;
            Height = 0;
        }

        /// <summary>
        /// Derived from X and Width, so it is left out of the XML. Setting it keeps X and changes
        /// Width; for example, X 10 and Right 30 give Width 20.
        /// </summary>
        [XmlIgnore]
        public double Right
        {
            get
            {
                return X + Width;
            }
            set
            {
                Width = value - X;
            }
        }

        [XmlIgnore]
        public double Bottom
        {
            get
            {
                return Y + Height;
            }
            set
            {
                Height = value - Y;
            }
        }

        public RectangleF ToRectangleF()
        {
            return new RectangleF((float)X, (float)Y, (float)Width, (float)Height);
        }

        #region ICloneable Members

        public object Clone()
        {
            // The copy passes through RectangleF, so each value is rounded to float precision
            // rather than kept as the exact double.
            RectangleType ret = new RectangleType(ToRectangleF());
            return ret;
        }

        #endregion
    }
}
