/*
 * Collects a five-group license key in five text boxes and enables btnRegister only while the
 * boxes pass a format check. Each box's TextChanged handler moves focus on at four characters and
 * reruns ValidLicenseKeyInBoxes, which also switches the button. One shared KeyDown handler limits
 * each box to four letters or digits. On activation the first box is reset to the prefix, and a
 * matching key found on the clipboard is spread across the boxes. GetSerialNumber joins the boxes
 * for the caller.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BrinoTra.Plugin.Types;

namespace BrinoTra.Types.ChallengeResponse
{
    public partial class WSChallengeForm : Form
    {
        /// <summary>
        /// Written into the first box on every activation; the clipboard search looks for this text
        /// followed by an underscore.
        /// </summary>
        private const string licenseBase = "SPA5";

        public WSChallengeForm()
        {
            InitializeComponent();
            // Starts disabled, so this OK-result button cannot be used until the boxes pass
            // ValidLicenseKeyInBoxes.
            btnRegister.Enabled = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            SuspendLayout();
            WinFormScaleFont.ScaleFont(this, Font);
            ResumeLayout();
        }

        public string GetSerialNumber()
        {
            return GetSerialNumberFromBoxes();
        }

        /// <summary>
        /// Joins the boxes as first_second-third-fourth-fifth, e.g. SPA5, ABCD, 1234, EFGH, 5678
        /// gives SPA5_ABCD-1234-EFGH-5678; a failing check returns the literal BadKey instead.
        /// </summary>
        private string GetSerialNumberFromBoxes()
        {
            if (ValidLicenseKeyInBoxes())
            {
                return String.Format(CultureInfo.InvariantCulture, "{0}_{1}-{2}-{3}-{4}", txtOne.Text, txtTwo.Text, 
                    txtThree.Text, txtFour.Text, txtFive.Text);
            }

            return "BadKey";
        }

        /// <summary>
        /// Splitting on dash and underscore with empty entries dropped turns
        /// SPA5_ABCD-1234-EFGH-5678 into five parts; any other count leaves the boxes unchanged.
        /// </summary>
        private void FillSerialNumber(string key)
        {
            char[] delimiters = {'-', '_'};
            string[] parts = key.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 5)
            {
                txtOne.Text = parts[0];
                txtTwo.Text = parts[1];
                txtThree.Text = parts[2];
                txtFour.Text = parts[3];
                txtFive.Text = parts[4];
            }

            ValidLicenseKeyInBoxes();
        }

        /// <summary>
        /// The button is disabled first and re-enabled only after every check passes, so each early
        /// return leaves it off. Boxes two to five must hold at most four characters and contain a
        /// four-character run of letters or digits, which means exactly four, in either case.
        /// </summary>
        private bool ValidLicenseKeyInBoxes()
        {
            Regex keyParts = new Regex("[A-Z0-9]{4}", RegexOptions.IgnoreCase);

            btnRegister.Enabled = false;

            if (txtTwo.Text.Length > 4)
                return false;

            Match m = keyParts.Match(txtTwo.Text);
            if (!m.Success)
                return false;

            if (txtThree.Text.Length > 4)
                return false;

            m = keyParts.Match(txtThree.Text);
            if (!m.Success)
                return false;

            if (txtFour.Text.Length > 4)
                return false;

            m = keyParts.Match(txtFour.Text);
            if (!m.Success)
                return false;

            if (txtFive.Text.Length > 4)
                return false;

            m = keyParts.Match(txtFive.Text);
            if (!m.Success)
                return false;

            btnRegister.Enabled = true;
            return true;
        }

        /// <summary>
        /// Null or empty gives false; otherwise it matches the prefix, underscore and four
        /// dash-separated groups of four anywhere in the string, ignoring case.
        /// </summary>
        private static bool ValidLicenseKey(string key)
        {
            if (!String.IsNullOrEmpty(key))
            {
                Regex keyParts = new Regex(@"SPA5_[A-Z0-9]{4}\-[A-Z0-9]{4}\-[A-Z0-9]{4}\-[A-Z0-9]{4}",
                    RegexOptions.IgnoreCase);

                Match m = keyParts.Match(key);
                return (m.Success);
            }

            return (false);
        }

        /// <summary>
        /// Called with KeyEventArgs.KeyValue, so these ranges are compared against key codes, not
        /// characters.
        /// </summary>
        private static bool isAlphaNum(int p)
        {
            //check for A-Z = 65-90 or a-z = 97-122 or 0-9 = 48-57
            if ((p >= 65 && p <= 90) || (p >= 97 && p <= 122) || (p >= 48 && p <= 57))
                return true;

            return false;
        }

        private static bool isNumber(int p)
        {
            //0-9 = 48-57
            return (p >= 48 && p <= 57);
        }

        /// <summary>
        /// Moving focus at four characters lets typing flow from box to box; validation reruns on
        /// every change, including text set from code.
        /// </summary>
        private void txtOne_TextChanged(object sender, EventArgs e)
        {
            if (txtOne.Text.Length == 4)
            {
                txtTwo.Focus();
            }
            ValidLicenseKeyInBoxes();
        }

        private void txtTwo_TextChanged(object sender, EventArgs e)
        {
            if (txtTwo.Text.Length == 4)
            {
                txtThree.Focus();
            }
            ValidLicenseKeyInBoxes();
        }

        private void txtThree_TextChanged(object sender, EventArgs e)
        {
            if (txtThree.Text.Length == 4)
            {
                txtFour.Focus();
            }
            ValidLicenseKeyInBoxes();
        }

        private void txtFour_TextChanged(object sender, EventArgs e)
        {
            if (txtFour.Text.Length == 4)
            {
                txtFive.Focus();
            }
            ValidLicenseKeyInBoxes();
        }

        private void txtFive_TextChanged(object sender, EventArgs e)
        {
            if (txtFive.Text.Length == 4)
            {
                btnRegister.Focus();
            }
            ValidLicenseKeyInBoxes();
        }

        /// <summary>
        /// Backspace, Shift and Delete always pass so a full box can still be edited. Any other key
        /// is dropped once the box holds four characters, as is a shifted digit key or a code
        /// outside the accepted ranges.
        /// </summary>
        private void txtBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                //backspace
                case Keys.Back:
                    break;
                //shift key
                case Keys.ShiftKey:
                    break;
                //delete
                case Keys.Delete:
                    break;
                default:
                    TextBox tb = (TextBox)sender;
                    if (tb.Text.Length >= 4)
                    {
                        e.SuppressKeyPress = true;
                        return;
                    }

                    if ((e.Shift && isNumber(e.KeyValue)) || !isAlphaNum(e.KeyValue))
                    {
                        e.SuppressKeyPress = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Activated fires each time the form regains focus, so the first box is reset and the
        /// clipboard re-read every time.
        /// </summary>
        private void WSChallengeForm_Activated(object sender, EventArgs e)
        {
            txtOne.Text = licenseBase;

            //get text from Clipboard
            if (Clipboard.ContainsText())
            {
                string textInClipboard = Clipboard.GetText();
                if (textInClipboard.Contains("SPA5_"))
                {
                    int pos = textInClipboard.IndexOf("SPA5_", StringComparison.Ordinal);
                    int remainingChars = textInClipboard.Length - pos;
                    //check that license key has enough characters on to be valid
                    if (remainingChars >= 24)
                    {
                        string key = textInClipboard.Substring(pos, 24);
                        if (ValidLicenseKey(key))
                        {
                            FillSerialNumber(key);
                        }
                    }
                }
            }
        }

        private void btnUpgrade_Click(object sender, EventArgs e)
        {
            string webPath = WSValidation.UpgradeURL;

            Process p = new Process {StartInfo = new ProcessStartInfo(webPath)};
            p.Start();
        }

        private void btnRecoverLicense_Click(object sender, EventArgs e)
        {
            Process p = new Process {StartInfo = new ProcessStartInfo("http://www.license-portal.example/lost_serial_no")};
            p.Start();
        }
    }
}
