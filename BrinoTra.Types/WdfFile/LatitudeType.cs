/*
 * Holds a latitude as whole degrees, whole minutes and a hemisphere, and converts it to signed
 * decimal degrees.
 */
using System;

namespace BrinoTra.Types.WdfFile
{
    [Serializable]
    public class LatitudeType
    {
        #region Properties

        public int Degrees { get; set; }

        public int Minutes { get; set; }

        public LatitudeDirection Direction { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Southern values come out negative: 33 degrees 30 minutes S gives -(33 + 30/60) = -33.5.
        /// </summary>
        public double ToDouble()
        {
            double ret = Degrees + Minutes/60.0;
            if (Direction == LatitudeDirection.S)
            {
                ret = -1.0*ret;
            }
            return ret;
        }

        #endregion
    }
}
