/*
 * Exposes a chosen image and its name; SelectImage takes the current selection and returns a bool.
 */
using System.Drawing;

namespace BrinoTra.Types
{
    public interface IImageProvider
    {
        Image ChosenImage { get; }
        string ImageName { get; }
        bool SelectImage(string currentlySelectedImage);
    }
}
