// Stand-in for the bubble-level detector of the trace wizard's crop page. The real one runs an
// OpenCV Haar cascade trained on pictures of the level, which can't be had; this one finds no
// level, so the crop page leaves the crop marks to the user, as the "Disable OpenCV" option does.
using System.Collections.Generic;
using OpenCvSharp;

namespace BrinoTra.Controls
{
    public static class HaarDetect
    {
        public static List<CvRect> LevelDetect(IplImage image)
        {
            return new List<CvRect>();
        }
    }
}
