/*
 * Shows a fixed-size about dialog whose read-only rich text box is filled on Load with an RTF
 * licence embedded in the assembly, and whose version label gets the executing assembly's version
 * appended. A link opens a diagnostics dialog modally, and a help request opens the about topic in
 * the help file.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using BrinoTra.Plugin.Types;
using BrinoTra.Types;

namespace BrinoTra.Main
{
    /// <summary>
    /// About dialog showing the licence text and the version.
    /// </summary>
    public class AboutForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Auto-generated member declarations
        private Panel panel1;
        private PictureBox pictureBox1;
        private Panel panel2;
        private RichTextBox rtAbout;
        private Label lblVersion;
        private LinkLabel llDiagnostics;
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.llDiagnostics = new System.Windows.Forms.LinkLabel();
            this.lblVersion = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rtAbout = new System.Windows.Forms.RichTextBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.llDiagnostics);
            this.panel1.Controls.Add(this.lblVersion);
            this.panel1.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // llDiagnostics
            // 
            resources.ApplyResources(this.llDiagnostics, "llDiagnostics");
            this.llDiagnostics.Name = "llDiagnostics";
            this.llDiagnostics.TabStop = true;
            this.llDiagnostics.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llDiagnostics_LinkClicked);
            // 
            // lblVersion
            // 
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.Name = "lblVersion";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rtAbout);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // rtAbout
            // 
            resources.ApplyResources(this.rtAbout, "rtAbout");
            this.rtAbout.Name = "rtAbout";
            this.rtAbout.ReadOnly = true;
            // 
            // AboutForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.AboutForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AboutForm_HelpRequested);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        public AboutForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #region user interaction
        /// <summary>
        /// Dynamic font sizing of all controls
        /// </summary>
        private void AboutForm_Load(object sender, EventArgs e)
        {
            // Font scaling runs with layout suspended so the controls are laid out once, after
            // every font has changed.
            SuspendLayout();
            this.ScaleFont(Font);
            ResumeLayout();

            // The resource name must match the embedded file exactly; otherwise
            // GetManifestResourceStream returns null and the StreamReader constructor throws.
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(@"BrinoTra.Main.Resources.EULA.rtf"))
            using (var reader = new StreamReader(stream))
            {
                rtAbout.Rtf = reader.ReadToEnd();
            }

            // Appends to the label's text from the resources, so that text serves as the prefix
            // before the version number.
            lblVersion.Text += Assembly.GetExecutingAssembly().GetName().Version;
        }

        /// <summary>
        /// Bring up diagnostics dialog
        /// </summary>
        private void llDiagnostics_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The diagnostics form is shown modally and disposed as soon as it closes.
            using (DiagnosticsInfo frm = new DiagnosticsInfo())
            {
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Invoke help
        /// </summary>
        private void AboutForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Reverse HelpProvider hack - just want to force a help lookup from the resources
            var dummy = new Form();
            // A throwaway form with a created handle acts as the parent window for Help.ShowHelp,
            // which opens HelpAbout.html within the help file.
            dummy.CreateControl();
            Help.ShowHelp(dummy, GeneralHelpers.HelpFile, @"HelpAbout.html");
        }
        #endregion
    }
}
