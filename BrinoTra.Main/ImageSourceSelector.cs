using System;
using System.Drawing;
using System.Windows.Forms;
using BrinoTra.Types;

namespace BrinoTra.Main
{
    /// <summary>
    /// Asks where the trace image comes from (dome unit photo or iPhone app image); shown
    /// before the image file is chosen when alternate image sources are enabled.
    /// </summary>
    public class ImageSourceSelector : Form
    {
        private readonly RadioButton rbDomeUnit = new RadioButton();
        private readonly RadioButton rbIPhoneApp = new RadioButton();

        public ImageSourceSelector()
        {
            Text = "Image Source";
            ClientSize = new Size(300, 120);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            rbDomeUnit.Text = "BrinoTra dome unit photo";
            rbDomeUnit.SetBounds(16, 12, 270, 24);
            rbDomeUnit.Checked = true;
            rbIPhoneApp.Text = "BrinoTra iPhone app image";
            rbIPhoneApp.SetBounds(16, 40, 270, 24);
            var btnOk = new Button { Text = "OK", Bounds = new Rectangle(204, 84, 80, 26), DialogResult = DialogResult.OK };
            AcceptButton = btnOk;
            Controls.AddRange(new Control[] { rbDomeUnit, rbIPhoneApp, btnOk });
        }

        /// <summary>
        /// The chosen image source.
        /// </summary>
        public ImageSourceType ImageSourceType
        {
            get { return rbIPhoneApp.Checked ? ImageSourceType.BrinoTraIPhoneApp : ImageSourceType.BrinoTraDomeUnit; }
        }
    }
}
