namespace BrinoTra.Main.Options
{
    partial class GeneralOptions
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralOptions));
            this.chkUseMetricUnits = new System.Windows.Forms.CheckBox();
            this.chkReverseSunpath = new System.Windows.Forms.CheckBox();
            this.chkAzimuthAltitudeData = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbAngleScheme = new System.Windows.Forms.ComboBox();
            this.chkSideBySide = new System.Windows.Forms.CheckBox();
            this.chkQuickStart = new System.Windows.Forms.CheckBox();
            this.cbShowSplashScreen = new System.Windows.Forms.CheckBox();
            this.cbDisplayDCSystemSize = new System.Windows.Forms.CheckBox();
            this.cbDisplayACSystemSize = new System.Windows.Forms.CheckBox();
            this.chkUseAverageAltitude = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // chkUseMetricUnits
            // 
            resources.ApplyResources(this.chkUseMetricUnits, "chkUseMetricUnits");
            this.chkUseMetricUnits.Name = "chkUseMetricUnits";
            this.chkUseMetricUnits.UseVisualStyleBackColor = true;
            // 
            // chkReverseSunpath
            // 
            resources.ApplyResources(this.chkReverseSunpath, "chkReverseSunpath");
            this.chkReverseSunpath.Name = "chkReverseSunpath";
            this.chkReverseSunpath.UseVisualStyleBackColor = true;
            // 
            // chkAzimuthAltitudeData
            // 
            resources.ApplyResources(this.chkAzimuthAltitudeData, "chkAzimuthAltitudeData");
            this.chkAzimuthAltitudeData.Name = "chkAzimuthAltitudeData";
            this.chkAzimuthAltitudeData.UseVisualStyleBackColor = true;
            this.chkAzimuthAltitudeData.CheckedChanged += new System.EventHandler(this.chkAzimuthAltitudeData_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cmbAngleScheme
            // 
            this.cmbAngleScheme.FormattingEnabled = true;
            resources.ApplyResources(this.cmbAngleScheme, "cmbAngleScheme");
            this.cmbAngleScheme.Name = "cmbAngleScheme";
            this.cmbAngleScheme.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.cmbAngleScheme_Format);
            // 
            // chkSideBySide
            // 
            resources.ApplyResources(this.chkSideBySide, "chkSideBySide");
            this.chkSideBySide.Name = "chkSideBySide";
            this.chkSideBySide.UseVisualStyleBackColor = true;
            // 
            // chkQuickStart
            // 
            resources.ApplyResources(this.chkQuickStart, "chkQuickStart");
            this.chkQuickStart.Name = "chkQuickStart";
            this.chkQuickStart.UseVisualStyleBackColor = true;
            // 
            // cbShowSplashScreen
            // 
            resources.ApplyResources(this.cbShowSplashScreen, "cbShowSplashScreen");
            this.cbShowSplashScreen.Name = "cbShowSplashScreen";
            this.cbShowSplashScreen.UseVisualStyleBackColor = true;
            // 
            // cbDisplayDCSystemSize
            // 
            resources.ApplyResources(this.cbDisplayDCSystemSize, "cbDisplayDCSystemSize");
            this.cbDisplayDCSystemSize.Name = "cbDisplayDCSystemSize";
            this.cbDisplayDCSystemSize.UseVisualStyleBackColor = true;
            // 
            // cbDisplayACSystemSize
            // 
            resources.ApplyResources(this.cbDisplayACSystemSize, "cbDisplayACSystemSize");
            this.cbDisplayACSystemSize.Name = "cbDisplayACSystemSize";
            this.cbDisplayACSystemSize.UseVisualStyleBackColor = true;
            // 
            // chkUseAverageAltitude
            // 
            resources.ApplyResources(this.chkUseAverageAltitude, "chkUseAverageAltitude");
            this.chkUseAverageAltitude.Name = "chkUseAverageAltitude";
            this.chkUseAverageAltitude.UseVisualStyleBackColor = true;
            // 
            // GeneralOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkUseAverageAltitude);
            this.Controls.Add(this.cbDisplayACSystemSize);
            this.Controls.Add(this.cbDisplayDCSystemSize);
            this.Controls.Add(this.cbShowSplashScreen);
            this.Controls.Add(this.chkUseMetricUnits);
            this.Controls.Add(this.chkReverseSunpath);
            this.Controls.Add(this.chkAzimuthAltitudeData);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbAngleScheme);
            this.Controls.Add(this.chkSideBySide);
            this.Controls.Add(this.chkQuickStart);
            this.Name = "GeneralOptions";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox chkUseMetricUnits;
        private System.Windows.Forms.CheckBox chkReverseSunpath;
        private System.Windows.Forms.CheckBox chkAzimuthAltitudeData;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbAngleScheme;
        private System.Windows.Forms.CheckBox chkSideBySide;
        private System.Windows.Forms.CheckBox chkQuickStart;
        private System.Windows.Forms.CheckBox cbShowSplashScreen;
        private System.Windows.Forms.CheckBox cbDisplayDCSystemSize;
        private System.Windows.Forms.CheckBox cbDisplayACSystemSize;
        private System.Windows.Forms.CheckBox chkUseAverageAltitude;
    }
}
