using System.Drawing;
using System.Windows.Forms;
using BrinoTra.Main.Resources;
using BrinoTra.Types;

namespace Evaluation
{
    /// <summary>
    /// The image source of an evaluation (unregistered) install: an image file the user picks.
    /// The reports made with it carry the evaluation watermark and their exports stay locked.
    /// </summary>
    public class EvalImageProvider : IImageProvider
    {
        public Image ChosenImage { get; private set; }

        public string ImageName { get; private set; }

        public bool SelectImage(string currentlySelectedImage)
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.Title = TextMessages.LoadTraceImage;
                dialog.Filter = "Images (*.jpg;*.jpeg;*.png;*.bmp;*.gif)|*.jpg;*.jpeg;*.png;*.bmp;*.gif|All files (*.*)|*.*";
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                ChosenImage = GeneralHelpers.ImageFromFile(dialog.FileName);
                if (ChosenImage == null)
                {
                    MessageBox.Show(TextMessages.ImageNotSupported, TextMessages.InvalidImage,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                ImageName = dialog.FileName;
                return true;
            }
        }
    }
}
