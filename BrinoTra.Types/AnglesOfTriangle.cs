/*
 * Plain holder for three double angle values, angleCA_BC, angleAB_CA and angleAB_BC, filled by the
 * constructor in that order and left public.
 */
namespace BrinoTra.Types
{
    public class AnglesOfTriangle
    {
        public double angleCA_BC;
        public double angleAB_CA;
        public double angleAB_BC;

        public AnglesOfTriangle(double angleCA_BC, double angleAB_CA, double angleAB_BC)
        {
            this.angleCA_BC = angleCA_BC;
            this.angleAB_CA = angleAB_CA;
            this.angleAB_BC = angleAB_BC;
        }
    }
}
