/*
 * Builds a modal thumbnail list in which item i joins names[i], the i-th thumbnail made from
 * images[i], and layoutDataIndexes[i]. Every item starts ticked, and OK will not close while none
 * is ticked. Choose shows the dialog and reads the ticked positions before the using block
 * disposes the form. It hands them back as positions in the caller's lists. The item loop runs
 * over names, so a layoutDataIndexes list shorter than names throws.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BrinoTra.Main.Resources;

namespace BrinoTra.Main
{
    /// <summary>
    /// Lets the user tick the trace images to export, each shown as a thumbnail with its file
    /// name and layout point.
    /// </summary>
    public class ImageChooser : Form
    {
        private readonly ListView lvImages = new ListView();

        public ImageChooser(List<string> names, List<Image> images, List<int> layoutDataIndexes)
        {
            Text = TextMessages.Export;
            ClientSize = new Size(560, 420);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;

            var thumbnails = new ImageList { ImageSize = new Size(96, 96), ColorDepth = ColorDepth.Depth24Bit };
            foreach (Image image in images)
            {
                // Each image is stretched to 96x96 without keeping its aspect ratio, so a 400x300
                // photo is squeezed to a square; the source images are not changed.
                thumbnails.Images.Add(new Bitmap(image, thumbnails.ImageSize));
            }
            lvImages.LargeImageList = thumbnails;
            lvImages.CheckBoxes = true;
            lvImages.View = View.LargeIcon;
            lvImages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvImages.SetBounds(8, 40, 544, 338);
            for (int i = 0; i < names.Count; i++)
            {
                // Image index i ties the item to its thumbnail. The layout index is shown counting
                // from 1, so layout index 0 reads as point 1.
                lvImages.Items.Add(new ListViewItem(string.Format("{0} ({1} {2})", names[i], TextMessages.Point, layoutDataIndexes[i] + 1), i) { Checked = true });
            }
            var btnOk = new Button { Text = "OK", Bounds = new Rectangle(386, 386, 80, 26), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnOk.Click += (s, e) =>
            {
                // With nothing ticked the message is shown and DialogResult stays unset, so the
                // dialog stays open.
                if (lvImages.CheckedIndices.Count == 0)
                {
                    MessageBox.Show(TextMessages.NoImagesHaveBeenSelected, TextMessages.NoImagesSelected, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                DialogResult = DialogResult.OK;
            };
            var btnCancel = new Button { Text = "Cancel", Bounds = new Rectangle(472, 386, 80, 26), DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            var lblInstructions = new Label { Text = TextMessages.ChooseReportImagesToExport, Bounds = new Rectangle(8, 8, 544, 30) };
            Controls.AddRange(new Control[] { lblInstructions, lvImages, btnOk, btnCancel });
        }

        /// <summary>
        /// The positions of the ticked images, in list order.
        /// </summary>
        public List<int> CheckedIndexes
        {
            get
            {
                var result = new List<int>();
                // The indexes are copied into a new list, which stays usable after the form is
                // disposed.
                foreach (int index in lvImages.CheckedIndices)
                {
                    result.Add(index);
                }
                return result;
            }
        }

        /// <summary>
        /// Shows the images (every one ticked) and returns the positions of those the user keeps;
        /// false when cancelled.
        /// </summary>
        public static bool Choose(List<string> names, List<Image> images, List<int> layoutDataIndexes, out List<int> indexesToSave)
        {
            indexesToSave = null;
            using (var chooser = new ImageChooser(names, images, layoutDataIndexes))
            {
                // Cancel, Escape and closing the window all give false and leave indexesToSave
                // null.
                if (chooser.ShowDialog() != DialogResult.OK) return false;
                indexesToSave = chooser.CheckedIndexes;
                return true;
            }
        }
    }
}
