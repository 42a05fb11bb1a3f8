using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using BrinoTra.Types.ImageProcessing;

namespace BrinoTra.Types {
    public partial class RectilinearAspectRatio : UserControl {
        public delegate void RectilinearAspectRatioEventHandler(object sender, int width, int height);
        public event RectilinearAspectRatioEventHandler RectilinearAspectRatioChanged;

        /// <summary>
        /// Must stay ascending with three entries, since the midpoint thresholds and the
        /// button-to-index pairing both rely on it.
        /// </summary>
        private static readonly int[] heightArray = { 450, 720, 900 };
        private int heightIndex = 1;
        private readonly bool ignoreControlUpdate;

        public RectilinearAspectRatio() {
            InitializeComponent();

            var config = UserConfiguration.GetSingleton();
            this.ignoreControlUpdate = true;

            //Set the radio buttons to unchecked so that when we edit one, the checked status will change
            this.rbTwoPointNine.Checked = false;
            this.rbOnePointEight.Checked = false;
            this.rbOnePointFour.Checked = false;

            //Language specific / Culture specific text
            this.rbTwoPointNine.Text = string.Format(CultureInfo.CurrentCulture, "{0}:1", 2.9.ToString("n1", CultureInfo.CurrentCulture));
            this.rbOnePointEight.Text = string.Format(CultureInfo.CurrentCulture, "{0}:1", 1.8.ToString("n1", CultureInfo.CurrentCulture));
            this.rbOnePointFour.Text = string.Format(CultureInfo.CurrentCulture, "{0}:1", 1.4.ToString("n1", CultureInfo.CurrentCulture));

            //Load the height from the current image, or failing that, the saved configuration.
            int height = Rectilinear.Height;
            if (height == 0) {
                height = config.RectilinearMaxHeight;
            }

            //Choose the closest preset.
            if (height <= (heightArray[0] + ((heightArray[1] - heightArray[0]) / 2))) {
                // Thresholds are midpoints between presets: 450 + 270/2 = 585 and 900 - 180/2 =
                // 810. Heights up to 585 (including a saved 0) pick 450, heights from 810 pick
                // 900, anything else picks 720.
                this.heightIndex = 0;
                this.rbTwoPointNine.Checked = true;
            } else if (height >= (heightArray[2] - ((heightArray[2] - heightArray[1]) / 2))) {
                this.heightIndex = 2;
                this.rbOnePointFour.Checked = true;
            } else {
                this.heightIndex = 1;
                this.rbOnePointEight.Checked = true;
            }

            this.ignoreControlUpdate = false;
        }

        /// <summary>
        /// Saves the chosen maximum width and height to the configuration
        /// </summary>
        public void Save() {
            UserConfiguration config = UserConfiguration.GetSingleton();
            // Width is fixed at 1500 for every preset. The handler reports the same value, so
            // change both together.
            config.RectilinearMaxWidth = 1500;
            config.RectilinearMaxHeight = heightArray[heightIndex];
            config.Save();
        }

        /// <summary>
        /// Called when one of the radio buttons changes, so we can
        /// update the chosen preset and notify whoever uses us
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButton_CheckedChanged(object sender, EventArgs e) {
            if (this.ignoreControlUpdate) {
                return;
            }

            // This pairing (2.9 to 0, 1.8 to 1, 1.4 to 2) must match the one in the constructor.
            if (this.rbTwoPointNine.Checked) {
                heightIndex = 0;
            } else if (this.rbOnePointEight.Checked) {
                heightIndex = 1;
            } else {
                // Also taken when no button is checked. Switching buttons raises CheckedChanged on
                // both, so listeners may be notified more than once.
                heightIndex = 2;
            }
            int height = RectilinearAspectRatio.heightArray[heightIndex];

            //Send a message to whoever uses us.
            this.RectilinearAspectRatioChanged(this, 1500, height);
        }
    }
}
