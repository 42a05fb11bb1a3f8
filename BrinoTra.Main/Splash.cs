using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using BrinoTra.Main.Resources;
using BrinoTra.Types;

namespace BrinoTra.Main
{
    public partial class Splash : Form
    {
        public Splash()
        {
            InitializeComponent();
        }

        private void Splash_Shown(object sender, EventArgs e)
        {
            lblVersion.Text = TextMessages.VersionWC + " " + Assembly.GetExecutingAssembly().GetName().Version;

            int year = DateTime.Now.Year;
            if (year < 2009)
                year = 2009;

            string copyrightMsg = TextMessages.SplashCopyrightMsg;
            string copyRight = string.Format(CultureInfo.CurrentCulture, copyrightMsg, year);

            lblCopyright.Text = copyRight;
            // Started only once the form is shown, so the 3000 ms timer interval counts from
            // display.
            timer1.Enabled = true;
        }

        /// <summary>
        /// Raised after Close with null event args, and null-checked because it may have no
        /// subscriber.
        /// </summary>
        public EventHandler OnClose;

        private void timer1_Tick(object sender, EventArgs e)
        {
            Close();
            if (OnClose != null)
                OnClose(this, null);
        }

        private void Splash_Click(object sender, EventArgs e)
        {
            Close();
            if (OnClose != null)
                OnClose(this, null);
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            Close();
            if (OnClose != null)
                OnClose(this, null);
        }

        private void Splash_Load(object sender, EventArgs e)
        {
            // The evaluation notice appears only when ValidInstall.IsValidInstall returns false.
            if (ValidInstall.IsValidInstall())
                lblEval.Visible = false;
            else
            {
                lblEval.Visible = true;
            }
        }
    }
}
