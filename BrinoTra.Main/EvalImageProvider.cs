using System.Drawing;
using System.IO;
using BrinoTra.Types;

namespace Evaluation
{
    /// <summary>
    /// The image source of an evaluation (unregistered) install: the sample site photo shipped with
    /// the program, as a dome-unit photo. Tracing a site of one's own needs a licence.
    /// </summary>
    public class EvalImageProvider : IImageProvider
    {
        private const string SamplePhotoResource = "BrinoTra.Main.Resources.SampleSitePhoto.png";

        public Image ChosenImage { get; private set; }

        public string ImageName { get; private set; }

        public bool SelectImage(string currentlySelectedImage)
        {
            using (Stream stream = typeof(EvalImageProvider).Assembly.GetManifestResourceStream(SamplePhotoResource))
            {
                ChosenImage = new Bitmap(stream);
            }
            ImageName = "SampleSitePhoto.png";
            return true;
        }
    }
}
