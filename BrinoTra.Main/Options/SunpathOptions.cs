/*
 * Edits the sun path settings kept in the user configuration: an optional fixed year and one day
 * of the month for each of the twelve months. The constructor loads the stored values into twelve
 * month selectors gathered in udArray, filling in defaults when none are stored. Save writes the
 * values back, storing year 0 when no custom year is chosen. A same-day check box makes January
 * drive every other month, each copy limited by that month's maximum day. The defaults button
 * rewrites both the controls and the configuration at once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using BrinoTra.Plugin.Types;
using BrinoTra.Types;

namespace BrinoTra.Main.Options
{
    public class SunpathOptions : BaseOptionsControl
    {
        /// <summary>
        /// Keep references to all numeric updown day of month buttons for easy enumeration
        /// </summary>
        private readonly NumericUpDown[] udArray;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region auto-generated variable declarations
        private Button btnSunpathDefaults;
        private Label label24;
        private NumericUpDown udSunpathYear;
        private CheckBox chkSunpathYear;
        private NumericUpDown udOct;
        private NumericUpDown udAug;
        private NumericUpDown udJul;
        private NumericUpDown udDec;
        private NumericUpDown udNov;
        private NumericUpDown udSep;
        private NumericUpDown udJun;
        private NumericUpDown udMay;
        private NumericUpDown udApr;
        private NumericUpDown udMar;
        private NumericUpDown udFeb;
        private Label lblDec;
        private Label lblNov;
        private Label lblOct;
        private Label lblSep;
        private Label lblAug;
        private Label lblJul;
        private Label lblJun;
        private Label lblMay;
        private Label lblApr;
        private Label lblMar;
        private Label lblFeb;
        private Label lblJan;
        private NumericUpDown udJan;
        private CheckBox chkSunpathSameDay;
        private Label label11;
        private Label label6;
        #endregion

        public SunpathOptions()
        {
            InitializeComponent();

            var userConfig = UserConfiguration.GetSingleton();

            lblJan.Text = PluginEnumToString.Convert(Month.January);
            lblFeb.Text = PluginEnumToString.Convert(Month.February);
            lblMar.Text = PluginEnumToString.Convert(Month.March);
            lblApr.Text = PluginEnumToString.Convert(Month.April);
            lblMay.Text = PluginEnumToString.Convert(Month.May);
            lblJun.Text = PluginEnumToString.Convert(Month.June);
            lblJul.Text = PluginEnumToString.Convert(Month.July);
            lblAug.Text = PluginEnumToString.Convert(Month.August);
            lblSep.Text = PluginEnumToString.Convert(Month.September);
            lblOct.Text = PluginEnumToString.Convert(Month.October);
            lblNov.Text = PluginEnumToString.Convert(Month.November);
            lblDec.Text = PluginEnumToString.Convert(Month.December);

            // Index 0 is January through index 11 for December, matching the SunpathMonthDay
            // array, so every month loop uses one index for both.
            udArray = new[] { udJan, udFeb, udMar, udApr, udMay, udJun, udJul, udAug, udSep, udOct, udNov, udDec };

            //Populate with existing values
            var sunpathYear = userConfig.SunpathYear;
            var sunpathMonthDay = userConfig.SunpathMonthDay;

            // Pull from defaults if null
            if (sunpathMonthDay == null)
            {
                // When no days are stored, the defaults are shown and also written back at once,
                // so the configuration holds days even if this page is never saved.
                sunpathMonthDay = SunPathGenerator.DefaultMonthDay;
                userConfig.SunpathMonthDay = sunpathMonthDay;
            }

            // Each stored day must lie within its selector's range, because NumericUpDown rejects
            // values outside Minimum and Maximum. The ranges are 1 to 28 for February, 1 to 30 for
            // April, June, September and November, and 1 to 31 otherwise. The array also needs at
            // least twelve entries.
            for (var month = 0; month < 12; month++)
            {
                udArray[month].Value = sunpathMonthDay[month];
            }

            // Same-day mode is not stored, so it starts off and every month starts editable on its
            // own.
            chkSunpathSameDay.Checked = false;

            // A stored year of 0 means the current year is used. In that case the box is unchecked
            // and the selector shows the current year but stays disabled.
            if (sunpathYear != 0)
            {
                chkSunpathYear.Checked = true;
                udSunpathYear.Value = sunpathYear;
                udSunpathYear.Enabled = true;
            }
            else
            {
                chkSunpathYear.Checked = false;
                udSunpathYear.Value = DateTime.Now.Year;
                udSunpathYear.Enabled = false;
            }
        }

        /// <summary>
        /// Store the chosen year and days of month in the user configuration
        /// </summary>
        public override OptionsSaveResult Save()
        {
            var userConfig = UserConfiguration.GetSingleton();

            // With the box unchecked, 0 is stored and the year shown in the disabled selector is
            // ignored.
            userConfig.SunpathYear = chkSunpathYear.Checked ? (int)udSunpathYear.Value : 0;

            // A fresh array is built on each save instead of editing the one held by the
            // configuration.
            var sunpathMonthDay = new int[12];
            for (var month = 0; month < 12; month++)
            {
                sunpathMonthDay[month] = (int) udArray[month].Value;
            }

            userConfig.SunpathMonthDay = sunpathMonthDay;

            return OptionsSaveResult.Ok;
        }

        #region user interaction

        /// <summary>
        /// Reset default values
        /// </summary>
        private void btnSunpathDefaults_Click(object sender, EventArgs e)
        {
            // Populate with default values
            var testDay = SunPathGenerator.DefaultMonthDay;

            var userConfig = UserConfiguration.GetSingleton();
            // Unlike the other handlers, this writes the defaults to the configuration
            // immediately. Save later overwrites both values from the controls.
            userConfig.SunpathMonthDay = testDay;
            userConfig.SunpathYear = 0; // Use current year

            // If same-day mode was on, unchecking it runs its handler, which re-enables February
            // through December before the default days are filled in.
            chkSunpathSameDay.Checked = false;
            chkSunpathYear.Checked = false;
            udSunpathYear.Value = DateTime.Now.Year;
            udSunpathYear.Enabled = false;

            for (var i = 0; i < 12; i++)
            {
                udArray[i].Value = testDay[i];
            }
        }

        /// <summary>
        /// If all months are the same, then January gets its own date selector
        /// </summary>
        private void chkSunpathSameDay_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSunpathSameDay.Checked)
            {
                // Daisy chain January all the way through December
                var testJan = (int)udJan.Value;
                var i = 1;
                for (; i < 12; i++)
                {
                    // A month takes January's day only if the day fits: with January at 31,
                    // February (maximum 28) and the 30-day months keep their own values. All
                    // eleven months are disabled either way, so a disabled month can still differ
                    // from January.
                    if (testJan <= udArray[i].Maximum)
                        udArray[i].Value = testJan;
                    udArray[i].Enabled = false;
                }
            }
            else
            {
                for (var i = 1; i < 12; i++)
                {
                    udArray[i].Enabled = true;
                }
            }
        }

        /// <summary>
        /// Daisy chain the value to the rest of the months if using the same dates
        /// </summary>
        private void udJan_ValueChanged(object sender, EventArgs e)
        {
            // This runs on every change to January, including changes made by code in the
            // constructor or by the defaults button. It acts only in same-day mode and applies the
            // same per-month maximum check.
            if (chkSunpathSameDay.Checked)
            {
                var newValue = (int)udJan.Value;
                for (var i = 1; i < 12; i++)
                {
                    if (newValue <= udArray[i].Maximum)
                        udArray[i].Value = udJan.Value;
                }
            }
        }

        /// <summary>
        /// Toggle whether the year is useful at all
        /// </summary>
        private void chkSunpathYear_CheckedChanged(object sender, EventArgs e)
        {
            // Turn off if custom year is disabled
            if (chkSunpathYear.Checked)
            {
                udSunpathYear.Enabled = true;
            }
            else
            {
                udSunpathYear.Enabled = false;
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SunpathOptions));
            this.btnSunpathDefaults = new System.Windows.Forms.Button();
            this.label24 = new System.Windows.Forms.Label();
            this.udSunpathYear = new System.Windows.Forms.NumericUpDown();
            this.chkSunpathYear = new System.Windows.Forms.CheckBox();
            this.udOct = new System.Windows.Forms.NumericUpDown();
            this.udAug = new System.Windows.Forms.NumericUpDown();
            this.udJul = new System.Windows.Forms.NumericUpDown();
            this.udDec = new System.Windows.Forms.NumericUpDown();
            this.udNov = new System.Windows.Forms.NumericUpDown();
            this.udSep = new System.Windows.Forms.NumericUpDown();
            this.udJun = new System.Windows.Forms.NumericUpDown();
            this.udMay = new System.Windows.Forms.NumericUpDown();
            this.udApr = new System.Windows.Forms.NumericUpDown();
            this.udMar = new System.Windows.Forms.NumericUpDown();
            this.udFeb = new System.Windows.Forms.NumericUpDown();
            this.lblDec = new System.Windows.Forms.Label();
            this.lblNov = new System.Windows.Forms.Label();
            this.lblOct = new System.Windows.Forms.Label();
            this.lblSep = new System.Windows.Forms.Label();
            this.lblAug = new System.Windows.Forms.Label();
            this.lblJul = new System.Windows.Forms.Label();
            this.lblJun = new System.Windows.Forms.Label();
            this.lblMay = new System.Windows.Forms.Label();
            this.lblApr = new System.Windows.Forms.Label();
            this.lblMar = new System.Windows.Forms.Label();
            this.lblFeb = new System.Windows.Forms.Label();
            this.lblJan = new System.Windows.Forms.Label();
            this.udJan = new System.Windows.Forms.NumericUpDown();
            this.chkSunpathSameDay = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.udSunpathYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udOct)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udAug)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udJul)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udDec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udNov)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSep)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udJun)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udMay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udApr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udMar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udFeb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udJan)).BeginInit();
            this.SuspendLayout();
            // 
            // btnSunpathDefaults
            // 
            resources.ApplyResources(this.btnSunpathDefaults, "btnSunpathDefaults");
            this.btnSunpathDefaults.Name = "btnSunpathDefaults";
            this.btnSunpathDefaults.UseVisualStyleBackColor = true;
            this.btnSunpathDefaults.Click += new System.EventHandler(this.btnSunpathDefaults_Click);
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // udSunpathYear
            // 
            resources.ApplyResources(this.udSunpathYear, "udSunpathYear");
            this.udSunpathYear.Maximum = new decimal(new int[] { 2099, 0, 0, 0 });
            this.udSunpathYear.Name = "udSunpathYear";
            // 
            // chkSunpathYear
            // 
            resources.ApplyResources(this.chkSunpathYear, "chkSunpathYear");
            this.chkSunpathYear.Name = "chkSunpathYear";
            this.chkSunpathYear.UseVisualStyleBackColor = true;
            this.chkSunpathYear.CheckedChanged += new System.EventHandler(this.chkSunpathYear_CheckedChanged);
            // 
            // udOct
            // 
            resources.ApplyResources(this.udOct, "udOct");
            this.udOct.Maximum = new decimal(new int[] { 31, 0, 0, 0 });
            this.udOct.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.udOct.Name = "udOct";
            this.udOct.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // udAug
            // 
            resources.ApplyResources(this.udAug, "udAug");
            this.udAug.Maximum = new decimal(new int[] { 31, 0, 0, 0 });
            this.udAug.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.udAug.Name = "udAug";
            this.udAug.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // udJul
            // 
            resources.ApplyResources(this.udJul, "udJul");
            this.udJul.Maximum = new decimal(new int[] { 31, 0, 0, 0 });
            this.udJul.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.udJul.Name = "udJul";
            this.udJul.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // udDec
            // 
            resources.ApplyResources(this.udDec, "udDec");
            this.udDec.Maximum = new decimal(new int[] { 31, 0, 0, 0 });
            this.udDec.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.udDec.Name = "udDec";
            this.udDec.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // udNov
            // 
            resources.ApplyResources(this.udNov, "udNov");
            this.udNov.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.udNov.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.udNov.Name = "udNov";
            this.udNov.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // udSep
            // 
            resources.ApplyResources(this.udSep, "udSep");
            this.udSep.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.udSep.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.udSep.Name = "udSep";
            this.udSep.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // udJun
            // 
            resources.ApplyResources(this.udJun, "udJun");
            this.udJun.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.udJun.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.udJun.Name = "udJun";
            this.udJun.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // udMay
            // 
            resources.ApplyResources(this.udMay, "udMay");
            this.udMay.Maximum = new decimal(new int[] { 31, 0, 0, 0 });
            this.udMay.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.udMay.Name = "udMay";
            this.udMay.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // udApr
            // 
            resources.ApplyResources(this.udApr, "udApr");
            this.udApr.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.udApr.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.udApr.Name = "udApr";
            this.udApr.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // udMar
            // 
            resources.ApplyResources(this.udMar, "udMar");
            this.udMar.Maximum = new decimal(new int[] { 31, 0, 0, 0 });
            this.udMar.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.udMar.Name = "udMar";
            this.udMar.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // udFeb
            // 
            resources.ApplyResources(this.udFeb, "udFeb");
            this.udFeb.Maximum = new decimal(new int[] { 28, 0, 0, 0 });
            this.udFeb.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.udFeb.Name = "udFeb";
            this.udFeb.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblDec
            // 
            resources.ApplyResources(this.lblDec, "lblDec");
            this.lblDec.Name = "lblDec";
            // 
            // lblNov
            // 
            resources.ApplyResources(this.lblNov, "lblNov");
            this.lblNov.Name = "lblNov";
            // 
            // lblOct
            // 
            resources.ApplyResources(this.lblOct, "lblOct");
            this.lblOct.Name = "lblOct";
            // 
            // lblSep
            // 
            resources.ApplyResources(this.lblSep, "lblSep");
            this.lblSep.Name = "lblSep";
            // 
            // lblAug
            // 
            resources.ApplyResources(this.lblAug, "lblAug");
            this.lblAug.Name = "lblAug";
            // 
            // lblJul
            // 
            resources.ApplyResources(this.lblJul, "lblJul");
            this.lblJul.Name = "lblJul";
            // 
            // lblJun
            // 
            resources.ApplyResources(this.lblJun, "lblJun");
            this.lblJun.Name = "lblJun";
            // 
            // lblMay
            // 
            resources.ApplyResources(this.lblMay, "lblMay");
            this.lblMay.Name = "lblMay";
            // 
            // lblApr
            // 
            resources.ApplyResources(this.lblApr, "lblApr");
            this.lblApr.Name = "lblApr";
            // 
            // lblMar
            // 
            resources.ApplyResources(this.lblMar, "lblMar");
            this.lblMar.Name = "lblMar";
            // 
            // lblFeb
            // 
            resources.ApplyResources(this.lblFeb, "lblFeb");
            this.lblFeb.Name = "lblFeb";
            // 
            // lblJan
            // 
            resources.ApplyResources(this.lblJan, "lblJan");
            this.lblJan.Name = "lblJan";
            // 
            // udJan
            // 
            resources.ApplyResources(this.udJan, "udJan");
            this.udJan.Maximum = new decimal(new int[] { 31, 0, 0, 0 });
            this.udJan.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.udJan.Name = "udJan";
            this.udJan.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.udJan.ValueChanged += new System.EventHandler(this.udJan_ValueChanged);
            // 
            // chkSunpathSameDay
            // 
            resources.ApplyResources(this.chkSunpathSameDay, "chkSunpathSameDay");
            this.chkSunpathSameDay.Name = "chkSunpathSameDay";
            this.chkSunpathSameDay.UseVisualStyleBackColor = true;
            this.chkSunpathSameDay.CheckedChanged += new System.EventHandler(this.chkSunpathSameDay_CheckedChanged);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // SunpathOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnSunpathDefaults);
            this.Controls.Add(this.label24);
            this.Controls.Add(this.udSunpathYear);
            this.Controls.Add(this.chkSunpathYear);
            this.Controls.Add(this.udOct);
            this.Controls.Add(this.udAug);
            this.Controls.Add(this.udJul);
            this.Controls.Add(this.udDec);
            this.Controls.Add(this.udNov);
            this.Controls.Add(this.udSep);
            this.Controls.Add(this.udJun);
            this.Controls.Add(this.udMay);
            this.Controls.Add(this.udApr);
            this.Controls.Add(this.udMar);
            this.Controls.Add(this.udFeb);
            this.Controls.Add(this.lblDec);
            this.Controls.Add(this.lblNov);
            this.Controls.Add(this.lblOct);
            this.Controls.Add(this.lblSep);
            this.Controls.Add(this.lblAug);
            this.Controls.Add(this.lblJul);
            this.Controls.Add(this.lblJun);
            this.Controls.Add(this.lblMay);
            this.Controls.Add(this.lblApr);
            this.Controls.Add(this.lblMar);
            this.Controls.Add(this.lblFeb);
            this.Controls.Add(this.lblJan);
            this.Controls.Add(this.udJan);
            this.Controls.Add(this.chkSunpathSameDay);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label6);
            this.Name = "SunpathOptions";
            ((System.ComponentModel.ISupportInitialize)(this.udSunpathYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udOct)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udAug)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udJul)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udDec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udNov)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSep)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udJun)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udMay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udApr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udMar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udFeb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udJan)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
