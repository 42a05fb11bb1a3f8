using System;
using System.Linq;
using System.Windows.Forms;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;


namespace ZipCodeTool
{
    /// <summary>
    /// A form used to get a zip code from the user to calculate the site location.
    /// </summary>
    public partial class ZipCodeInputForm : Form
    {
        /// <summary>
        /// Null until GetPanel is called. Text changes before then are not reported.
        /// </summary>
        private LocationUpdateDelegate locationUpdateDelegate;

        /// <summary>
        /// Default constructor for the ZipCodeInputForm.
        /// </summary>
        public ZipCodeInputForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Used to set and retreive the zip code for the input form.
        /// </summary>
        public String ZipCode
        {
            get
            {
                return this.txtZipCode.Text.Trim();
            }
            set
            {
                this.txtZipCode.Text = value;
            }
        }

        /// <summary>
        /// Gets the panel with all the UI elements for getting and setting the zip code value.
        /// </summary>
        /// <param name="locationUpdateDelegate"></param>
        /// <returns></returns>
        public Panel GetPanel(LocationUpdateDelegate locationUpdateDelegate)
        {
            this.locationUpdateDelegate = locationUpdateDelegate;
            // Only the panel is handed to the host; the form itself is never shown.
            return this.panZipCode;
        }

        public void LocationControlEnable(bool enabled)
        {
            txtZipCode.Enabled = enabled;
        }

        public Control LocationControl { get { return txtZipCode; } }

        private void txtZipCode_TextChanged(object sender, EventArgs e)
        {
            // Runs on every keystroke with the untrimmed text. The host is notified only when the
            // text exactly matches a known code, and non-matching text is silent.
            CodedLocation location = ZipCodeManager.GetZipCode(txtZipCode.Text);
            if (location != null && locationUpdateDelegate != null)
            {
                locationUpdateDelegate(location);
            }
        }
    }
}
