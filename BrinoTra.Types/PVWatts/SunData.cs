namespace BrinoTra.Types.PVWatts
{
    /// <summary>
    /// This contains the suns postion, time of day, time of year, etc.
    /// </summary>
    public class SunData
    {
        /// <summary>
        /// This is a plain holder. Nothing here keeps Zenith and Elevation consistent, so whoever
        /// sets one must set the other.
        /// </summary>
        public SunData()
        {
        }
        /// <summary>
        /// Angle of the sun from true north, clockwise (E is 90)
        /// </summary>
        private double azimuth;
        public double Azimuth
        {
            get { return azimuth; }
            set { azimuth = value; }
        }
        
        /// <summary>
        /// The distance of the sun to the zenth angle
        /// Note that alpha (elevation) is always equal to 90-zenith.
        /// </summary>
        private double zenith;
        public double Zenith
        {
            get { return zenith; }
            set { zenith = value; }

        }

        /// <summary>
        /// The vertical height of the sun off of the ground (1 degree
        /// above is near sunrise, 90 degrees is looking directly
        /// above)
        /// </summary>
        private double elevation ;
        public double  Elevation
        {
            get
            {
                return elevation;
            }
            set
            {
                elevation = value;
            }
        }


        /// <summary>
        /// No unit or range is enforced here.
        /// </summary>
        private double declination;
        public double  Declination
        {
            get
            {
                return declination;
            }
            set
            {
                this.declination = value;
            }
        }
        
        /// <summary>
        /// The number of days after new year's day where sunrise occurs (January 1 = 0, 
        /// January 2 = 1, End of December is 364)
        /// </summary>
        private double sunrise;
        /// <summary>
        /// The value is stored exactly as set, and no conversion is done.
        /// </summary>
        public double  Sunrise
        {
            get
            {
                return sunrise;
            }
            set
            {
                sunrise = value;
            }
        }

        /// <summary>
        /// sunset is labeled sunriseS but is in fact the time of sunset, expressed
        /// in minutes after midnight January 1st
        /// </summary>
        private double sunset;
        /// <summary>
        /// The comment above gives minutes after midnight on January 1. This getter and setter do
        /// no conversion between units.
        /// </summary>
        public double Sunset
        {
            get { return sunset; }
            set { sunset = value; }
        }

        /// <summary>
        /// The factor by which solar irridiance is expected to fluctuate due to
        /// the earth's orbit around the sun. (0.97 Jan 1 - 1.03 July 1, summer)
        /// </summary>
        private double eccentricityCorrectionFactor ;
        public double  EccentricityCorrectionFactor
        {
            get
            {
                return eccentricityCorrectionFactor;
            }
            set
            {
                eccentricityCorrectionFactor = value;
            }
        }

        /// <summary>
        /// The hour after soltar noon represented by a decimal reading.  For example, 
        /// 1.454 is 2:27:26 am local time.
        /// </summary>
        private double trueSolarTime ;
        /// <summary>
        /// Stored as given, in decimal hours.
        /// </summary>
        public double  TrueSolarTime
        {
            get
            {
                return trueSolarTime;
            }
            set
            {
                trueSolarTime = value;
            }
        }
    }
}
