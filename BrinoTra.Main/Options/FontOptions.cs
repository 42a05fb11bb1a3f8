/*
 * Shows the fonts used for printed report text and report titles, and lets the user pick new ones
 * without writing anything until Save runs. The constructor fills the read-only text boxes from
 * the UserConfiguration singleton. The two font buttons and the restore-defaults button put
 * choices into the private pending fields and the text boxes. Save copies each name and size pair
 * to the configuration only if its name was set during the life of this control. Each font dialog
 * choice is checked by building the font in regular and bold styles before it is accepted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

using BrinoTra.Types;
using BrinoTra.Controls;
using BrinoTra.Main.Resources;

namespace BrinoTra.Main.Options
{
    /// <summary>
    /// Part of the options dialog responsible for setting the fonts used in printed reports.
    /// </summary>
    /// <remarks>
    /// Picks up the font choices serialized as part of the user configuration.
    /// </remarks>
    public class FontOptions : BaseOptionsControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FontOptions()
        {
            InitializeComponent();
            UserConfiguration userConfig = UserConfiguration.GetSingleton();
            txtReportFontName.Text = userConfig.ReportFontName;
            // Sizes are displayed rounded to a whole number with Math.Round's default
            // round-half-to-even, so a stored 10.5 shows as 10 and 11.5 as 12; the stored float
            // value is not changed.
            txtReportFontSize.Text = ((int)Math.Round(userConfig.ReportFontSize)).ToString(CultureInfo.CurrentCulture);
            txtReportTitleFontName.Text = userConfig.ReportTitleFontName;
            txtReportTitleFontSize.Text = ((int)Math.Round(userConfig.ReportTitleFontSize)).ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Saves the current state of the UI to the user configuration.
        /// </summary>
        /// <returns>
        /// Always returns <c>OptionsSaveResult.Ok</c>.  Nothing on this panel has any 
        /// validation state to check.
        /// </returns>
        public override OptionsSaveResult Save()
        {
            UserConfiguration userConfig = UserConfiguration.GetSingleton();

            // A null pending name means neither a font button nor restore-defaults has set this
            // pair since the control was built, so the configuration keeps its current values;
            // name and size are always set together, so the name alone serves as the flag.
            if (_reportFontName != null)
            {
                userConfig.ReportFontName = _reportFontName;
                userConfig.ReportFontSize = _reportFontSize;
            }
            // Same check as above, done separately so the title font can be saved while the body
            // font stays unchanged, and the other way round.
            if (_reportTitleFontName != null)
            {
                userConfig.ReportTitleFontName = _reportTitleFontName;
                userConfig.ReportTitleFontSize = _reportTitleFontSize;
            }
            return OptionsSaveResult.Ok;

        }

        #region Event Handlers
        #region btnRestoreDefaultReportFonts_Click
        /// <summary>
        /// Event handler for when the user restores default settings for the report fonts.
        /// Resets the display, and mark it for saving when the updates are actually done.
        /// </summary>
        /// <param name="sender">The object that sent the triggering event</param>
        /// <param name="e">The arguments of the event</param>
        private void btnRestoreDefaultReportFonts_Click(object sender, EventArgs e)
        {
            // Default sizes are shown through their own ToString rather than rounded as in the
            // constructor and the font buttons.
            txtReportFontName.Text = UserConfiguration.DefaultReportFontName;
            txtReportFontSize.Text = UserConfiguration.DefaultReportFontSize.ToString(CultureInfo.CurrentCulture);
            txtReportTitleFontName.Text = UserConfiguration.DefaultReportTitleFontName;
            txtReportTitleFontSize.Text = UserConfiguration.DefaultReportTitleFontSize.ToString(CultureInfo.CurrentCulture);
            // Setting the pending fields is what makes Save write the defaults; until then the
            // configuration still holds the previous fonts, so closing without saving discards the
            // reset.
            _reportFontName = UserConfiguration.DefaultReportFontName;
            _reportFontSize = UserConfiguration.DefaultReportFontSize;
            _reportTitleFontName = UserConfiguration.DefaultReportTitleFontName;
            _reportTitleFontSize = UserConfiguration.DefaultReportTitleFontSize;
        }
        #endregion

        #region btnReportFont_Click
        /// <summary>
        /// Handles the process of choosing a report font.
        /// </summary>
        /// <param name="sender">The object that sent the triggering event</param>
        /// <param name="e">The arguments of the event</param>
        /// <remarks>
        /// The font is only marked as chosen.  The report is not saved in this method.
        /// </remarks>
        private void btnReportFont_Click(object sender, EventArgs e)
        {
            // The dialog is seeded from the saved configuration font, not from a choice made
            // earlier in this session; if that font cannot be built, the warning is shown and the
            // dialog opens with whatever Font it currently holds.
            try
            {
                fontDialog.Font = new Font(UserConfiguration.GetSingleton().ReportFontName, UserConfiguration.GetSingleton().ReportFontSize);
            }
            catch
            {
                MessageBox.Show(TextMessages.TheCurrentFontIsInvalid, TextMessages.InvalidFont, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
            // The loop repeats only when validating the chosen font throws and the user answers
            // Retry; a valid OK or a Cancel reaches the break after the if, and any other answer
            // to the error box breaks in the catch.
            do
            {
                try
                {
                    if (fontDialog.ShowDialog() == DialogResult.OK)
                    {
                        // Building the font in both regular and bold styles confirms that the
                        // family supports both, since a Font constructor throws for a style the
                        // family lacks; that exception skips the assignments below, so the pending
                        // fields change only for a font that passed. The test fonts are disposed
                        // right away.
                        using (Font testFont = new Font(fontDialog.Font.Name, fontDialog.Font.Size, FontStyle.Regular))
                        using (Font testFontBold = new Font(fontDialog.Font.Name, fontDialog.Font.Size, FontStyle.Bold))
                        {
                            //  Font is valid, save it
                            _reportFontName = fontDialog.Font.Name;
                            // The pending field keeps the exact float size, while the text box
                            // gets the rounded display value, so a 10.5 choice saves 10.5 but
                            // shows 10.
                            _reportFontSize = fontDialog.Font.Size;
                            txtReportFontName.Text = fontDialog.Font.Name;
                            txtReportFontSize.Text = ((int)Math.Round(fontDialog.Font.Size)).ToString(CultureInfo.CurrentCulture);
                        }
                    }
                    break;
                }
                catch
                {
                    // The empty Retry branch falls through to the next pass of the loop, which
                    // opens the dialog again; the pending fields are untouched on either answer.
                    if (MessageBox.Show(TextMessages.TheSelectedFontMustBeAva, TextMessages.InvalidFont, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1) == DialogResult.Retry)
                    {

                    }
                    else
                    {
                        break;
                    }
                }
            }
            while (true);
        }
        #endregion

        #region btnReportTitleFont_Click
        /// <summary>
        /// Handles the process of choosing a report title font
        /// </summary>
        /// <param name="sender">The object that sent the triggering event</param>
        /// <param name="e">The arguments of the event</param>
        /// <remarks>
        /// The font is marked as chosen, but not saved.  Another method is responsible for that.
        /// </remarks>
        private void btnReportTitleFont_Click(object sender, EventArgs e)
        {
            // Mirrors the report font handler, but it seeds the dialog from, and writes to, the
            // title font settings and fields only.
            try
            {
                fontDialog.Font = new Font(UserConfiguration.GetSingleton().ReportTitleFontName, UserConfiguration.GetSingleton().ReportTitleFontSize);
            }
            catch
            {
                MessageBox.Show(TextMessages.TheCurrentFontIsInvalid, TextMessages.InvalidFont, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
            do
            {
                try
                {
                    if (fontDialog.ShowDialog() == DialogResult.OK)
                    {
                        using (Font testFont = new Font(this.fontDialog.Font.Name, this.fontDialog.Font.Size, FontStyle.Regular))
                        using (Font testFontBold = new Font(this.fontDialog.Font.Name, this.fontDialog.Font.Size, FontStyle.Bold))
                        {
                            //  Font is valid, save it
                            _reportTitleFontName = fontDialog.Font.Name;
                            _reportTitleFontSize = fontDialog.Font.Size;
                            txtReportTitleFontName.Text = fontDialog.Font.Name;
                            txtReportTitleFontSize.Text = ((int)Math.Round(fontDialog.Font.Size)).ToString(CultureInfo.CurrentCulture);
                        }
                    }
                    break;
                }
                catch
                {
                    if (MessageBox.Show(TextMessages.TheSelectedFontMustBeAva, TextMessages.InvalidFont, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1) == DialogResult.Retry)
                    {

                    }
                    else
                    {
                        break;
                    }
                }
            }
            while (true);
        }
        #endregion
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// If true, indicates that Dispose has explicitly been called.  Release managed resources.
        /// Otherwise, indicates that the garbage collector has called Dispose.  Only close unmanaged
        /// resources in that case.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The null check lets Dispose run when the components container was never created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(FontOptions));
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.txtReportTitleFontName = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.txtReportTitleFontSize = new System.Windows.Forms.TextBox();
            this.btnReportTitleFont = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txtReportFontName = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.txtReportFontSize = new System.Windows.Forms.TextBox();
            this.btnReportFont = new System.Windows.Forms.Button();
            this.label26 = new System.Windows.Forms.Label();
            this.btnRestoreDefaultReportFonts = new System.Windows.Forms.Button();
            this.fontDialog = new System.Windows.Forms.FontDialog();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.txtReportTitleFontName);
            this.groupBox4.Controls.Add(this.label28);
            this.groupBox4.Controls.Add(this.label29);
            this.groupBox4.Controls.Add(this.txtReportTitleFontSize);
            this.groupBox4.Controls.Add(this.btnReportTitleFont);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // txtReportTitleFontName
            // 
            resources.ApplyResources(this.txtReportTitleFontName, "txtReportTitleFontName");
            this.txtReportTitleFontName.Name = "txtReportTitleFontName";
            this.txtReportTitleFontName.ReadOnly = true;
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // txtReportTitleFontSize
            // 
            resources.ApplyResources(this.txtReportTitleFontSize, "txtReportTitleFontSize");
            this.txtReportTitleFontSize.Name = "txtReportTitleFontSize";
            this.txtReportTitleFontSize.ReadOnly = true;
            // 
            // btnReportTitleFont
            // 
            resources.ApplyResources(this.btnReportTitleFont, "btnReportTitleFont");
            this.btnReportTitleFont.Name = "btnReportTitleFont";
            this.btnReportTitleFont.UseVisualStyleBackColor = true;
            this.btnReportTitleFont.Click += new System.EventHandler(this.btnReportTitleFont_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtReportFontName);
            this.groupBox3.Controls.Add(this.label25);
            this.groupBox3.Controls.Add(this.label27);
            this.groupBox3.Controls.Add(this.txtReportFontSize);
            this.groupBox3.Controls.Add(this.btnReportFont);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // txtReportFontName
            // 
            resources.ApplyResources(this.txtReportFontName, "txtReportFontName");
            this.txtReportFontName.Name = "txtReportFontName";
            this.txtReportFontName.ReadOnly = true;
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // txtReportFontSize
            // 
            resources.ApplyResources(this.txtReportFontSize, "txtReportFontSize");
            this.txtReportFontSize.Name = "txtReportFontSize";
            this.txtReportFontSize.ReadOnly = true;
            // 
            // btnReportFont
            // 
            resources.ApplyResources(this.btnReportFont, "btnReportFont");
            this.btnReportFont.Name = "btnReportFont";
            this.btnReportFont.UseVisualStyleBackColor = true;
            this.btnReportFont.Click += new System.EventHandler(this.btnReportFont_Click);
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // btnRestoreDefaultReportFonts
            // 
            this.btnRestoreDefaultReportFonts.AutoEllipsis = true;
            resources.ApplyResources(this.btnRestoreDefaultReportFonts, "btnRestoreDefaultReportFonts");
            this.btnRestoreDefaultReportFonts.Name = "btnRestoreDefaultReportFonts";
            this.btnRestoreDefaultReportFonts.UseVisualStyleBackColor = true;
            this.btnRestoreDefaultReportFonts.Click += new System.EventHandler(this.btnRestoreDefaultReportFonts_Click);
            // 
            // fontDialog
            // 
            this.fontDialog.AllowScriptChange = false;
            this.fontDialog.FontMustExist = true;
            this.fontDialog.ScriptsOnly = true;
            this.fontDialog.ShowEffects = false;
            // 
            // FontOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.label26);
            this.Controls.Add(this.btnRestoreDefaultReportFonts);
            this.Name = "FontOptions";
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox txtReportTitleFontName;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.TextBox txtReportTitleFontSize;
        private System.Windows.Forms.Button btnReportTitleFont;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox txtReportFontName;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox txtReportFontSize;
        private System.Windows.Forms.Button btnReportFont;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Button btnRestoreDefaultReportFonts;
        private System.Windows.Forms.FontDialog fontDialog;
        #endregion

        /// <summary>
        /// Pending font choices, null or zero until a font button or restore-defaults sets them;
        /// Save reads them once and does not clear them.
        /// </summary>
        private string _reportFontName;
        private float _reportFontSize;
        private string _reportTitleFontName;
        private float _reportTitleFontSize;
    }
}
