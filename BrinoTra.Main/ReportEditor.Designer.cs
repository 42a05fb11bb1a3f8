using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using BrinoTra.Controls;
using BrinoTra.Plugin.Types;
using BrinoTra.Types;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Main {
    partial class ReportEditor
    {
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (ReportEditor));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panDock = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.panGeneral = new System.Windows.Forms.Panel();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.cbUseLatitude = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtTiltAngle = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.cmbTiltMode = new System.Windows.Forms.ComboBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.rbOtherWeatherData = new System.Windows.Forms.RadioButton();
            this.rbWeatherStation = new System.Windows.Forms.RadioButton();
            this.cbOverrideWeatherStation = new System.Windows.Forms.CheckBox();
            this.lblClosestStation = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lblLocation = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblDeclination = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblLongitude = new System.Windows.Forms.Label();
            this.lblCityAndState = new System.Windows.Forms.Label();
            this.lblLatitude = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblDisabledLocation = new System.Windows.Forms.Label();
            this.cmbLocationFinder = new System.Windows.Forms.ComboBox();
            this.panLocation = new System.Windows.Forms.Panel();
            this.label19 = new System.Windows.Forms.Label();
            this.cmbReportType = new System.Windows.Forms.ComboBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.panLatLong = new System.Windows.Forms.Panel();
            this.txtSiteLong = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.txtSiteLat = new System.Windows.Forms.TextBox();
            this.txtNotes = new System.Windows.Forms.TextBox();
            this.txtReportName = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tabAnalysisSettings = new System.Windows.Forms.TabPage();
            this.panAnalysisSettings = new System.Windows.Forms.Panel();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.label39 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.llSetDefaultIdealAzimuth = new System.Windows.Forms.LinkLabel();
            this.txtIdealTilt = new System.Windows.Forms.TextBox();
            this.llSetDefaultIdealTilt = new System.Windows.Forms.LinkLabel();
            this.txtIdealAzimuth = new System.Windows.Forms.TextBox();
            this.label35 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbAngleEstimatorScheme = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.lblNorthAzimuth = new System.Windows.Forms.Label();
            this.lblSouthAzimuth = new System.Windows.Forms.Label();
            this.lblEastAzimuth = new System.Windows.Forms.Label();
            this.lblWestAzimuth = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.cbCompassAzimuth = new System.Windows.Forms.CheckBox();
            this.lblDeclination2 = new System.Windows.Forms.Label();
            this.txtCompassAzimuth = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.lblAzimuth = new System.Windows.Forms.Label();
            this.txtAzimuth = new System.Windows.Forms.TextBox();
            this.llUseFactorySettings = new System.Windows.Forms.LinkLabel();
            this.tabWindowedAccess = new System.Windows.Forms.TabPage();
            this.panWindowedAccess = new System.Windows.Forms.Panel();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.columnTimePeriod1 = new BrinoTra.Main.WindowedAccessInput();
            this.tabArrayConfiguration = new System.Windows.Forms.TabPage();
            this.panArrayConfiguration = new System.Windows.Forms.Panel();
            this.panCustomOuter = new System.Windows.Forms.Panel();
            this.panCustom = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.btnShowSample = new System.Windows.Forms.Button();
            this.lblACNote1 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.btnClearAllPoints = new System.Windows.Forms.Button();
            this.btnClearImage = new System.Windows.Forms.Button();
            this.btnLoadPicture = new System.Windows.Forms.Button();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label23 = new System.Windows.Forms.Label();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.pbFourCorners = new System.Windows.Forms.PictureBox();
            this.radCustom = new System.Windows.Forms.RadioButton();
            this.pbSinglePicture = new System.Windows.Forms.PictureBox();
            this.radFourCorners = new System.Windows.Forms.RadioButton();
            this.pbCustom = new System.Windows.Forms.PictureBox();
            this.radSinglePicture = new System.Windows.Forms.RadioButton();
            this.errorLocation = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorAnalysis = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblCurrentPage = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnPrevious = new System.Windows.Forms.Button();
            this.ttAngleEstimator = new System.Windows.Forms.ToolTip(this.components);
            this.dlgLoadPanelPicture = new System.Windows.Forms.OpenFileDialog();
            this.errorLatLong = new System.Windows.Forms.ErrorProvider(this.components);
            this.ttAzimuth = new System.Windows.Forms.ToolTip(this.components);
            this.label4 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panDock.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.panGeneral.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panLatLong.SuspendLayout();
            this.tabAnalysisSettings.SuspendLayout();
            this.panAnalysisSettings.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.tabWindowedAccess.SuspendLayout();
            this.panWindowedAccess.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.tabArrayConfiguration.SuspendLayout();
            this.panArrayConfiguration.SuspendLayout();
            this.panCustomOuter.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFourCorners)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSinglePicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCustom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorLocation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorAnalysis)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorLatLong)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panDock);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panDock
            // 
            this.panDock.Controls.Add(this.tabControl1);
            resources.ApplyResources(this.panDock, "panDock");
            this.panDock.Name = "panDock";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabGeneral);
            this.tabControl1.Controls.Add(this.tabAnalysisSettings);
            this.tabControl1.Controls.Add(this.tabWindowedAccess);
            this.tabControl1.Controls.Add(this.tabArrayConfiguration);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.panGeneral);
            resources.ApplyResources(this.tabGeneral, "tabGeneral");
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.UseVisualStyleBackColor = true;
            // 
            // panGeneral
            // 
            resources.ApplyResources(this.panGeneral, "panGeneral");
            this.panGeneral.Controls.Add(this.groupBox5);
            this.panGeneral.Controls.Add(this.groupBox4);
            this.panGeneral.Controls.Add(this.groupBox3);
            this.panGeneral.Controls.Add(this.groupBox2);
            this.panGeneral.Controls.Add(this.label19);
            this.panGeneral.Controls.Add(this.cmbReportType);
            this.panGeneral.Controls.Add(this.pictureBox2);
            this.panGeneral.Controls.Add(this.panLatLong);
            this.panGeneral.Controls.Add(this.txtNotes);
            this.panGeneral.Controls.Add(this.txtReportName);
            this.panGeneral.Controls.Add(this.label20);
            this.panGeneral.Controls.Add(this.label1);
            this.panGeneral.Name = "panGeneral";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label4);
            this.groupBox5.Controls.Add(this.cbUseLatitude);
            this.groupBox5.Controls.Add(this.label11);
            this.groupBox5.Controls.Add(this.txtTiltAngle);
            this.groupBox5.Controls.Add(this.label10);
            this.groupBox5.Controls.Add(this.cmbTiltMode);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // cbUseLatitude
            // 
            resources.ApplyResources(this.cbUseLatitude, "cbUseLatitude");
            this.cbUseLatitude.Name = "cbUseLatitude";
            this.cbUseLatitude.UseVisualStyleBackColor = true;
            this.cbUseLatitude.CheckedChanged += new System.EventHandler(this.cbUseLatitude_CheckedChanged);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // txtTiltAngle
            // 
            resources.ApplyResources(this.txtTiltAngle, "txtTiltAngle");
            this.txtTiltAngle.Name = "txtTiltAngle";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // cmbTiltMode
            // 
            this.cmbTiltMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTiltMode.FormattingEnabled = true;
            resources.ApplyResources(this.cmbTiltMode, "cmbTiltMode");
            this.cmbTiltMode.Items.AddRange(new object[] {
            resources.GetString("cmbTiltMode.Items"),
            resources.GetString("cmbTiltMode.Items1"),
            resources.GetString("cmbTiltMode.Items2")});
            this.cmbTiltMode.Name = "cmbTiltMode";
            this.cmbTiltMode.SelectedIndexChanged += new System.EventHandler(this.cmbTiltMode_SelectedIndexChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.rbOtherWeatherData);
            this.groupBox4.Controls.Add(this.rbWeatherStation);
            this.groupBox4.Controls.Add(this.cbOverrideWeatherStation);
            this.groupBox4.Controls.Add(this.lblClosestStation);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // rbOtherWeatherData
            // 
            resources.ApplyResources(this.rbOtherWeatherData, "rbOtherWeatherData");
            this.rbOtherWeatherData.Name = "rbOtherWeatherData";
            this.rbOtherWeatherData.TabStop = true;
            this.rbOtherWeatherData.UseVisualStyleBackColor = true;
            // 
            // rbWeatherStation
            // 
            resources.ApplyResources(this.rbWeatherStation, "rbWeatherStation");
            this.rbWeatherStation.Name = "rbWeatherStation";
            this.rbWeatherStation.TabStop = true;
            this.rbWeatherStation.UseVisualStyleBackColor = true;
            this.rbWeatherStation.CheckedChanged += new System.EventHandler(this.rbWeatherStation_CheckedChanged);
            // 
            // cbOverrideWeatherStation
            // 
            resources.ApplyResources(this.cbOverrideWeatherStation, "cbOverrideWeatherStation");
            this.cbOverrideWeatherStation.Name = "cbOverrideWeatherStation";
            this.cbOverrideWeatherStation.UseVisualStyleBackColor = true;
            this.cbOverrideWeatherStation.CheckedChanged += new System.EventHandler(this.cbOverrideWeatherStation_CheckedChanged);
            // 
            // lblClosestStation
            // 
            resources.ApplyResources(this.lblClosestStation, "lblClosestStation");
            this.lblClosestStation.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblClosestStation.Name = "lblClosestStation";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lblLocation);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.lblDeclination);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.lblLongitude);
            this.groupBox3.Controls.Add(this.lblCityAndState);
            this.groupBox3.Controls.Add(this.lblLatitude);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // lblLocation
            // 
            resources.ApplyResources(this.lblLocation, "lblLocation");
            this.lblLocation.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblLocation.Name = "lblLocation";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label6.Name = "label6";
            // 
            // lblDeclination
            // 
            resources.ApplyResources(this.lblDeclination, "lblDeclination");
            this.lblDeclination.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblDeclination.Name = "lblDeclination";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label7.Name = "label7";
            // 
            // lblLongitude
            // 
            resources.ApplyResources(this.lblLongitude, "lblLongitude");
            this.lblLongitude.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblLongitude.Name = "lblLongitude";
            // 
            // lblCityAndState
            // 
            resources.ApplyResources(this.lblCityAndState, "lblCityAndState");
            this.lblCityAndState.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblCityAndState.Name = "lblCityAndState";
            // 
            // lblLatitude
            // 
            resources.ApplyResources(this.lblLatitude, "lblLatitude");
            this.lblLatitude.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblLatitude.Name = "lblLatitude";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblDisabledLocation);
            this.groupBox2.Controls.Add(this.cmbLocationFinder);
            this.groupBox2.Controls.Add(this.panLocation);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // lblDisabledLocation
            // 
            resources.ApplyResources(this.lblDisabledLocation, "lblDisabledLocation");
            this.lblDisabledLocation.ForeColor = System.Drawing.Color.Maroon;
            this.lblDisabledLocation.Name = "lblDisabledLocation";
            // 
            // cmbLocationFinder
            // 
            this.cmbLocationFinder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLocationFinder.FormattingEnabled = true;
            resources.ApplyResources(this.cmbLocationFinder, "cmbLocationFinder");
            this.cmbLocationFinder.Name = "cmbLocationFinder";
            this.cmbLocationFinder.SelectedIndexChanged += new System.EventHandler(this.cmbLocationFinder_SelectedIndexChanged);
            // 
            // panLocation
            // 
            resources.ApplyResources(this.panLocation, "panLocation");
            this.panLocation.Name = "panLocation";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // cmbReportType
            // 
            this.cmbReportType.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmbReportType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbReportType.FormattingEnabled = true;
            resources.ApplyResources(this.cmbReportType, "cmbReportType");
            this.cmbReportType.Name = "cmbReportType";
            this.cmbReportType.SelectedIndexChanged += new System.EventHandler(this.cmbReportType_SelectedIndexChanged);
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // panLatLong
            // 
            this.panLatLong.Controls.Add(this.txtSiteLong);
            this.panLatLong.Controls.Add(this.label17);
            this.panLatLong.Controls.Add(this.label16);
            this.panLatLong.Controls.Add(this.txtSiteLat);
            resources.ApplyResources(this.panLatLong, "panLatLong");
            this.panLatLong.Name = "panLatLong";
            // 
            // txtSiteLong
            // 
            this.txtSiteLong.AcceptsReturn = true;
            resources.ApplyResources(this.txtSiteLong, "txtSiteLong");
            this.txtSiteLong.Name = "txtSiteLong";
            this.txtSiteLong.TextChanged += new System.EventHandler(this.txtSiteLong_TextChanged);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // txtSiteLat
            // 
            resources.ApplyResources(this.txtSiteLat, "txtSiteLat");
            this.txtSiteLat.Name = "txtSiteLat";
            this.txtSiteLat.TextChanged += new System.EventHandler(this.txtSiteLat_TextChanged);
            // 
            // txtNotes
            // 
            resources.ApplyResources(this.txtNotes, "txtNotes");
            this.txtNotes.Name = "txtNotes";
            // 
            // txtReportName
            // 
            resources.ApplyResources(this.txtReportName, "txtReportName");
            this.txtReportName.Name = "txtReportName";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tabAnalysisSettings
            // 
            this.tabAnalysisSettings.Controls.Add(this.panAnalysisSettings);
            resources.ApplyResources(this.tabAnalysisSettings, "tabAnalysisSettings");
            this.tabAnalysisSettings.Name = "tabAnalysisSettings";
            this.tabAnalysisSettings.UseVisualStyleBackColor = true;
            // 
            // panAnalysisSettings
            // 
            resources.ApplyResources(this.panAnalysisSettings, "panAnalysisSettings");
            this.panAnalysisSettings.Controls.Add(this.groupBox8);
            this.panAnalysisSettings.Controls.Add(this.groupBox6);
            this.panAnalysisSettings.Controls.Add(this.groupBox1);
            this.panAnalysisSettings.Controls.Add(this.llUseFactorySettings);
            this.panAnalysisSettings.Name = "panAnalysisSettings";
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.label39);
            this.groupBox8.Controls.Add(this.label37);
            this.groupBox8.Controls.Add(this.label36);
            this.groupBox8.Controls.Add(this.llSetDefaultIdealAzimuth);
            this.groupBox8.Controls.Add(this.txtIdealTilt);
            this.groupBox8.Controls.Add(this.llSetDefaultIdealTilt);
            this.groupBox8.Controls.Add(this.txtIdealAzimuth);
            this.groupBox8.Controls.Add(this.label35);
            this.groupBox8.Controls.Add(this.label34);
            resources.ApplyResources(this.groupBox8, "groupBox8");
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.TabStop = false;
            // 
            // label39
            // 
            this.label39.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.label39, "label39");
            this.label39.Name = "label39";
            // 
            // label37
            // 
            resources.ApplyResources(this.label37, "label37");
            this.label37.Name = "label37";
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.Name = "label36";
            // 
            // llSetDefaultIdealAzimuth
            // 
            resources.ApplyResources(this.llSetDefaultIdealAzimuth, "llSetDefaultIdealAzimuth");
            this.llSetDefaultIdealAzimuth.Name = "llSetDefaultIdealAzimuth";
            this.llSetDefaultIdealAzimuth.TabStop = true;
            this.llSetDefaultIdealAzimuth.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llSetDefaultIdealAzimuth_LinkClicked);
            // 
            // txtIdealTilt
            // 
            resources.ApplyResources(this.txtIdealTilt, "txtIdealTilt");
            this.txtIdealTilt.Name = "txtIdealTilt";
            // 
            // llSetDefaultIdealTilt
            // 
            resources.ApplyResources(this.llSetDefaultIdealTilt, "llSetDefaultIdealTilt");
            this.llSetDefaultIdealTilt.Name = "llSetDefaultIdealTilt";
            this.llSetDefaultIdealTilt.TabStop = true;
            this.llSetDefaultIdealTilt.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llSetDefaultIdealTilt_LinkClicked);
            // 
            // txtIdealAzimuth
            // 
            resources.ApplyResources(this.txtIdealAzimuth, "txtIdealAzimuth");
            this.txtIdealAzimuth.Name = "txtIdealAzimuth";
            // 
            // label35
            // 
            this.label35.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.label35, "label35");
            this.label35.Name = "label35";
            // 
            // label34
            // 
            this.label34.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.label2);
            this.groupBox6.Controls.Add(this.cmbAngleEstimatorScheme);
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cmbAngleEstimatorScheme
            // 
            this.cmbAngleEstimatorScheme.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAngleEstimatorScheme.FormattingEnabled = true;
            this.cmbAngleEstimatorScheme.Items.AddRange(new object[] {
            resources.GetString("cmbAngleEstimatorScheme.Items"),
            resources.GetString("cmbAngleEstimatorScheme.Items1")});
            resources.ApplyResources(this.cmbAngleEstimatorScheme, "cmbAngleEstimatorScheme");
            this.cmbAngleEstimatorScheme.Name = "cmbAngleEstimatorScheme";
            this.ttAngleEstimator.SetToolTip(this.cmbAngleEstimatorScheme, resources.GetString("cmbAngleEstimatorScheme.ToolTip"));
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBox7);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.cbCompassAzimuth);
            this.groupBox1.Controls.Add(this.lblDeclination2);
            this.groupBox1.Controls.Add(this.txtCompassAzimuth);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.lblAzimuth);
            this.groupBox1.Controls.Add(this.txtAzimuth);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.lblNorthAzimuth);
            this.groupBox7.Controls.Add(this.lblSouthAzimuth);
            this.groupBox7.Controls.Add(this.lblEastAzimuth);
            this.groupBox7.Controls.Add(this.lblWestAzimuth);
            resources.ApplyResources(this.groupBox7, "groupBox7");
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.TabStop = false;
            this.ttAzimuth.SetToolTip(this.groupBox7, resources.GetString("groupBox7.ToolTip"));
            // 
            // lblNorthAzimuth
            // 
            resources.ApplyResources(this.lblNorthAzimuth, "lblNorthAzimuth");
            this.lblNorthAzimuth.Name = "lblNorthAzimuth";
            this.ttAzimuth.SetToolTip(this.lblNorthAzimuth, resources.GetString("lblNorthAzimuth.ToolTip"));
            // 
            // lblSouthAzimuth
            // 
            resources.ApplyResources(this.lblSouthAzimuth, "lblSouthAzimuth");
            this.lblSouthAzimuth.Name = "lblSouthAzimuth";
            this.ttAzimuth.SetToolTip(this.lblSouthAzimuth, resources.GetString("lblSouthAzimuth.ToolTip"));
            // 
            // lblEastAzimuth
            // 
            resources.ApplyResources(this.lblEastAzimuth, "lblEastAzimuth");
            this.lblEastAzimuth.Name = "lblEastAzimuth";
            this.ttAzimuth.SetToolTip(this.lblEastAzimuth, resources.GetString("lblEastAzimuth.ToolTip"));
            // 
            // lblWestAzimuth
            // 
            resources.ApplyResources(this.lblWestAzimuth, "lblWestAzimuth");
            this.lblWestAzimuth.Name = "lblWestAzimuth";
            this.ttAzimuth.SetToolTip(this.lblWestAzimuth, resources.GetString("lblWestAzimuth.ToolTip"));
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // cbCompassAzimuth
            // 
            resources.ApplyResources(this.cbCompassAzimuth, "cbCompassAzimuth");
            this.cbCompassAzimuth.Name = "cbCompassAzimuth";
            this.cbCompassAzimuth.UseVisualStyleBackColor = true;
            this.cbCompassAzimuth.CheckedChanged += new System.EventHandler(this.cbCompassAzimuth_CheckedChanged);
            // 
            // lblDeclination2
            // 
            resources.ApplyResources(this.lblDeclination2, "lblDeclination2");
            this.lblDeclination2.Name = "lblDeclination2";
            // 
            // txtCompassAzimuth
            // 
            resources.ApplyResources(this.txtCompassAzimuth, "txtCompassAzimuth");
            this.txtCompassAzimuth.Name = "txtCompassAzimuth";
            this.txtCompassAzimuth.TextChanged += new System.EventHandler(this.txtTrueOrCompassAzimuth_TextChanged);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // lblAzimuth
            // 
            resources.ApplyResources(this.lblAzimuth, "lblAzimuth");
            this.lblAzimuth.Name = "lblAzimuth";
            this.ttAzimuth.SetToolTip(this.lblAzimuth, resources.GetString("lblAzimuth.ToolTip"));
            // 
            // txtAzimuth
            // 
            resources.ApplyResources(this.txtAzimuth, "txtAzimuth");
            this.txtAzimuth.Name = "txtAzimuth";
            this.ttAzimuth.SetToolTip(this.txtAzimuth, resources.GetString("txtAzimuth.ToolTip"));
            this.txtAzimuth.TextChanged += new System.EventHandler(this.txtTrueOrCompassAzimuth_TextChanged);
            // 
            // llUseFactorySettings
            // 
            resources.ApplyResources(this.llUseFactorySettings, "llUseFactorySettings");
            this.llUseFactorySettings.Name = "llUseFactorySettings";
            this.llUseFactorySettings.TabStop = true;
            this.llUseFactorySettings.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llUseFactorySettings_LinkClicked);
            // 
            // tabWindowedAccess
            // 
            this.tabWindowedAccess.Controls.Add(this.panWindowedAccess);
            resources.ApplyResources(this.tabWindowedAccess, "tabWindowedAccess");
            this.tabWindowedAccess.Name = "tabWindowedAccess";
            this.tabWindowedAccess.UseVisualStyleBackColor = true;
            // 
            // panWindowedAccess
            // 
            resources.ApplyResources(this.panWindowedAccess, "panWindowedAccess");
            this.panWindowedAccess.Controls.Add(this.groupBox9);
            this.panWindowedAccess.Name = "panWindowedAccess";
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.columnTimePeriod1);
            resources.ApplyResources(this.groupBox9, "groupBox9");
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.TabStop = false;
            // 
            // columnTimePeriod1
            // 
            resources.ApplyResources(this.columnTimePeriod1, "columnTimePeriod1");
            this.columnTimePeriod1.Name = "columnTimePeriod1";
            this.columnTimePeriod1.WindowedAccess = ((BrinoTra.Plugin.Types.WindowedAccess)(resources.GetObject("columnTimePeriod1.WindowedAccess")));
            // 
            // tabArrayConfiguration
            // 
            this.tabArrayConfiguration.Controls.Add(this.panArrayConfiguration);
            resources.ApplyResources(this.tabArrayConfiguration, "tabArrayConfiguration");
            this.tabArrayConfiguration.Name = "tabArrayConfiguration";
            this.tabArrayConfiguration.UseVisualStyleBackColor = true;
            // 
            // panArrayConfiguration
            // 
            this.panArrayConfiguration.Controls.Add(this.panCustomOuter);
            this.panArrayConfiguration.Controls.Add(this.panel4);
            resources.ApplyResources(this.panArrayConfiguration, "panArrayConfiguration");
            this.panArrayConfiguration.Name = "panArrayConfiguration";
            // 
            // panCustomOuter
            // 
            this.panCustomOuter.Controls.Add(this.panCustom);
            this.panCustomOuter.Controls.Add(this.panel7);
            resources.ApplyResources(this.panCustomOuter, "panCustomOuter");
            this.panCustomOuter.Name = "panCustomOuter";
            // 
            // panCustom
            // 
            resources.ApplyResources(this.panCustom, "panCustom");
            this.panCustom.Name = "panCustom";
            // 
            // panel7
            // 
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Controls.Add(this.btnShowSample);
            this.panel7.Controls.Add(this.lblACNote1);
            this.panel7.Controls.Add(this.label9);
            this.panel7.Controls.Add(this.btnClearAllPoints);
            this.panel7.Controls.Add(this.btnClearImage);
            this.panel7.Controls.Add(this.btnLoadPicture);
            this.panel7.Name = "panel7";
            // 
            // btnShowSample
            // 
            this.btnShowSample.AutoEllipsis = true;
            resources.ApplyResources(this.btnShowSample, "btnShowSample");
            this.btnShowSample.Name = "btnShowSample";
            this.btnShowSample.UseVisualStyleBackColor = true;
            this.btnShowSample.Click += new System.EventHandler(this.btnShowSample_Click);
            // 
            // lblACNote1
            // 
            resources.ApplyResources(this.lblACNote1, "lblACNote1");
            this.lblACNote1.Name = "lblACNote1";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // btnClearAllPoints
            // 
            this.btnClearAllPoints.AutoEllipsis = true;
            resources.ApplyResources(this.btnClearAllPoints, "btnClearAllPoints");
            this.btnClearAllPoints.Name = "btnClearAllPoints";
            this.btnClearAllPoints.UseVisualStyleBackColor = true;
            this.btnClearAllPoints.Click += new System.EventHandler(this.btnClearAllPoints_Click);
            // 
            // btnClearImage
            // 
            this.btnClearImage.AutoEllipsis = true;
            resources.ApplyResources(this.btnClearImage, "btnClearImage");
            this.btnClearImage.Name = "btnClearImage";
            this.btnClearImage.UseVisualStyleBackColor = true;
            this.btnClearImage.Click += new System.EventHandler(this.btnClearPicture_Click);
            // 
            // btnLoadPicture
            // 
            this.btnLoadPicture.AutoEllipsis = true;
            resources.ApplyResources(this.btnLoadPicture, "btnLoadPicture");
            this.btnLoadPicture.Name = "btnLoadPicture";
            this.btnLoadPicture.UseVisualStyleBackColor = true;
            this.btnLoadPicture.Click += new System.EventHandler(this.btnLoadPicture_Click);

            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Controls.Add(this.label23);
            this.panel4.Controls.Add(this.pictureBox7);
            this.panel4.Controls.Add(this.pbFourCorners);
            this.panel4.Controls.Add(this.radCustom);
            this.panel4.Controls.Add(this.pbSinglePicture);
            this.panel4.Controls.Add(this.radFourCorners);
            this.panel4.Controls.Add(this.pbCustom);
            this.panel4.Controls.Add(this.radSinglePicture);
            this.panel4.Name = "panel4";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // pictureBox7
            // 
            resources.ApplyResources(this.pictureBox7, "pictureBox7");
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.TabStop = false;
            // 
            // pbFourCorners
            // 
            resources.ApplyResources(this.pbFourCorners, "pbFourCorners");
            this.pbFourCorners.Name = "pbFourCorners";
            this.pbFourCorners.TabStop = false;
            this.pbFourCorners.Click += new System.EventHandler(this.PanelConfig_Click);
            // 
            // radCustom
            // 
            resources.ApplyResources(this.radCustom, "radCustom");
            this.radCustom.Name = "radCustom";
            this.radCustom.TabStop = true;
            this.radCustom.UseVisualStyleBackColor = true;
            this.radCustom.Click += new System.EventHandler(this.PanelConfig_Click);
            // 
            // pbSinglePicture
            // 
            resources.ApplyResources(this.pbSinglePicture, "pbSinglePicture");
            this.pbSinglePicture.Name = "pbSinglePicture";
            this.pbSinglePicture.TabStop = false;
            this.pbSinglePicture.Click += new System.EventHandler(this.PanelConfig_Click);
            // 
            // radFourCorners
            // 
            resources.ApplyResources(this.radFourCorners, "radFourCorners");
            this.radFourCorners.Name = "radFourCorners";
            this.radFourCorners.TabStop = true;
            this.radFourCorners.UseVisualStyleBackColor = true;
            this.radFourCorners.Click += new System.EventHandler(this.PanelConfig_Click);
            // 
            // pbCustom
            // 
            resources.ApplyResources(this.pbCustom, "pbCustom");
            this.pbCustom.Name = "pbCustom";
            this.pbCustom.TabStop = false;
            this.pbCustom.Click += new System.EventHandler(this.PanelConfig_Click);
            // 
            // radSinglePicture
            // 
            resources.ApplyResources(this.radSinglePicture, "radSinglePicture");
            this.radSinglePicture.Name = "radSinglePicture";
            this.radSinglePicture.TabStop = true;
            this.radSinglePicture.UseVisualStyleBackColor = true;
            this.radSinglePicture.Click += new System.EventHandler(this.PanelConfig_Click);
            // 
            // errorLocation
            // 
            this.errorLocation.ContainerControl = this;
            // 
            // errorAnalysis
            // 
            this.errorAnalysis.ContainerControl = this;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.lblCurrentPage);
            this.panel2.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // lblCurrentPage
            // 
            resources.ApplyResources(this.lblCurrentPage, "lblCurrentPage");
            this.lblCurrentPage.Name = "lblCurrentPage";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel3.Controls.Add(this.btnHelp);
            this.panel3.Controls.Add(this.btnCancel);
            this.panel3.Controls.Add(this.btnNext);
            this.panel3.Controls.Add(this.btnPrevious);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPrevious
            // 
            resources.ApplyResources(this.btnPrevious, "btnPrevious");
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // ttAngleEstimator
            // 
            this.ttAngleEstimator.AutomaticDelay = 0;
            this.ttAngleEstimator.AutoPopDelay = 9999999;
            this.ttAngleEstimator.InitialDelay = 0;
            this.ttAngleEstimator.ReshowDelay = 100;
            this.ttAngleEstimator.ShowAlways = true;
            this.ttAngleEstimator.Tag = "";
            this.ttAngleEstimator.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // dlgLoadPanelPicture
            // 
            resources.ApplyResources(this.dlgLoadPanelPicture, "dlgLoadPanelPicture");
            // 
            // errorLatLong
            // 
            this.errorLatLong.ContainerControl = this;
            // 
            // ttAzimuth
            // 
            this.ttAzimuth.AutomaticDelay = 0;
            this.ttAzimuth.AutoPopDelay = 9999999;
            this.ttAzimuth.InitialDelay = 0;
            this.ttAzimuth.ReshowDelay = 100;
            this.ttAzimuth.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // ReportEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel3);
            this.DoubleBuffered = true;
            this.Name = "ReportEditor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ReportEditor_FormClosing);
            this.Load += new System.EventHandler(this.ReportEditor_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ReportEditor_HelpRequested);
            this.panel1.ResumeLayout(false);
            this.panDock.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.panGeneral.ResumeLayout(false);
            this.panGeneral.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panLatLong.ResumeLayout(false);
            this.panLatLong.PerformLayout();
            this.tabAnalysisSettings.ResumeLayout(false);
            this.panAnalysisSettings.ResumeLayout(false);
            this.panAnalysisSettings.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.tabWindowedAccess.ResumeLayout(false);
            this.panWindowedAccess.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            this.tabArrayConfiguration.ResumeLayout(false);
            this.panArrayConfiguration.ResumeLayout(false);
            this.panCustomOuter.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFourCorners)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSinglePicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCustom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorLocation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorAnalysis)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorLatLong)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.TabPage tabAnalysisSettings;
        private System.Windows.Forms.TabPage tabArrayConfiguration;
        private System.Windows.Forms.Panel panDock;
        private System.Windows.Forms.Panel panAnalysisSettings;
        private System.Windows.Forms.Panel panArrayConfiguration;
        private System.Windows.Forms.ComboBox cmbAngleEstimatorScheme;
        private System.Windows.Forms.LinkLabel llUseFactorySettings;
        private System.Windows.Forms.ErrorProvider errorLocation;
        private System.Windows.Forms.ErrorProvider errorAnalysis;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblCurrentPage;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnPrevious;
        private System.Windows.Forms.ToolTip ttAngleEstimator;
        private System.Windows.Forms.PictureBox pbSinglePicture;
        private System.Windows.Forms.PictureBox pbFourCorners;
        private System.Windows.Forms.PictureBox pbCustom;
        private System.Windows.Forms.RadioButton radCustom;
        private System.Windows.Forms.RadioButton radFourCorners;
        private System.Windows.Forms.RadioButton radSinglePicture;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.Panel panCustomOuter;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Panel panCustom;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.OpenFileDialog dlgLoadPanelPicture;
        private System.Windows.Forms.ErrorProvider errorLatLong;
        private System.Windows.Forms.Button btnLoadPicture;
        private System.Windows.Forms.Button btnClearImage;
        private System.Windows.Forms.Button btnClearAllPoints;
        private System.Windows.Forms.Label lblACNote1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btnShowSample;
        private System.Windows.Forms.ToolTip ttAzimuth;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label lblDeclination2;
        private System.Windows.Forms.CheckBox cbCompassAzimuth;
        private System.Windows.Forms.TextBox txtCompassAzimuth;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label lblAzimuth;
        private System.Windows.Forms.TextBox txtAzimuth;
        private System.Windows.Forms.Label lblNorthAzimuth;
        private System.Windows.Forms.Label lblSouthAzimuth;
        private System.Windows.Forms.Label lblEastAzimuth;
        private System.Windows.Forms.Label lblWestAzimuth;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Panel panGeneral;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.CheckBox cbUseLatitude;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtTiltAngle;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox cmbTiltMode;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox cbOverrideWeatherStation;
        private System.Windows.Forms.Label lblClosestStation;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblDeclination;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblLongitude;
        private System.Windows.Forms.Label lblCityAndState;
        private System.Windows.Forms.Label lblLatitude;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lblDisabledLocation;
        private System.Windows.Forms.ComboBox cmbLocationFinder;
        private System.Windows.Forms.Panel panLocation;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ComboBox cmbReportType;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Panel panLatLong;
        private System.Windows.Forms.TextBox txtSiteLong;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtSiteLat;
        private System.Windows.Forms.TextBox txtNotes;
        private System.Windows.Forms.TextBox txtReportName;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.LinkLabel llSetDefaultIdealAzimuth;
        private System.Windows.Forms.TextBox txtIdealTilt;
        private System.Windows.Forms.LinkLabel llSetDefaultIdealTilt;
        private System.Windows.Forms.TextBox txtIdealAzimuth;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.RadioButton rbOtherWeatherData;
        private System.Windows.Forms.RadioButton rbWeatherStation;
        private System.Windows.Forms.TabPage tabWindowedAccess;
        private System.Windows.Forms.Panel panWindowedAccess;
        private System.Windows.Forms.GroupBox groupBox9;
        private WindowedAccessInput columnTimePeriod1;
        private System.Windows.Forms.Label label4;

        public double ElectricCost { get { return _electricCost; } set { _electricCost = value; } }

        // This holds the information about the tabs and the panels that correspond to the tabs
        // for reports.
        private readonly List<ReportEditorPageData> _pageData = new List<ReportEditorPageData>();

        private readonly List<ReportType> _reportTypes = new List<ReportType> ();

        #region Variables

        private const double EPSILON = 1e-05;

        // ReSharper disable AccessToStaticMemberViaDerivedType
        private TiltAngle _tiltAngle = new TiltAngle(WellKnownTiltUse.Normal, 0);
        private bool _classIsInitializing = true;
        private double _electricCost = -1;
        private int _currentPage;
        private ReferenceTemplates _templateReference;
        private DeclinationData _declinationData;
        private PanelConfigurationControl _panelConfigControl;
        private string _useLatitudePlaceHolder;
        private string _tiltAngleNotApplicable;
        private ExactLocation _location;
        private readonly string _reportFormTitle;
        private static Image _customImage;
        private static Image _sampleImage;
        private int _ignoreEvent;

        #endregion

    	#region Initialization

        public ReportEditor()
        {
            InitializeComponent();
            Report = new MultiImageTraceReport {ReportDate = DateTime.Now};
            CommonInit();
            Report.ReportType = new ReportType(UserConfiguration.GetSingleton().ReportType);
            ReportType = Report.ReportType;
            _reportFormTitle = Resources.TextMessages.CreateNewReport;
            ++_ignoreEvent;
            rbWeatherStation.Checked = true;
            cbOverrideWeatherStation.Enabled = true;
            --_ignoreEvent;
        	UpdateIdealValues();
        }

        public ReportEditor(MultiImageTraceReport report)
        {
            InitializeComponent();
            Report = report.Clone();
            CommonInit();
            ++_ignoreEvent;
            rbWeatherStation.Checked = true;
            cbOverrideWeatherStation.Enabled = true;
            --_ignoreEvent;
            LoadFromExistingReport();
            _reportFormTitle = Resources.TextMessages.EditReport + (string.IsNullOrEmpty(report.Title) ? Resources.TextMessages.NoTitleWB : report.Title);
        }

        /// <summary>
        /// Show the dialog starting at a particular page name.
        /// </summary>
        public ReportEditor(MultiImageTraceReport report, string name)
            : this(report)
        {
            GetTemplateReference();
            int page = GetReportPage(name);
            if (page == -1)
                page = 0;
            ShowPage(page, TraceWizard.PageDirection.Next);
        }

        private ReportType ReportType
        {
            get
            {
                var pos = cmbReportType.SelectedIndex;
                if (pos == -1)
                {
                    cmbReportType.SelectedIndex = 0;
                    pos = 0;
                }

                return _reportTypes[pos];
            }
            
            set
            {
                var pos = cmbReportType.Items.IndexOf(value.LocalizedTypeName);

                if (pos != -1)
                {
                    cmbReportType.SelectedIndex = pos;
                }
            }
        }

        public void RegisterReportType(ReportType reportType)
        {
            _reportTypes.Add(reportType);
            RefillReportTypeComboBox();
        }
        #endregion

        #region Properties
        public MultiImageTraceReport Report { get; private set; }
        #endregion

        #region Methods
        public void AddCustomPage(Panel panel, string title, int index, ReportPageValidate cbDelegate, ReportPageShow spDelegate)
        {
            var tabPage = new TabPage();

            tabControl1.Controls.Add(tabPage);

            // Set padding, size and style for each panel
            panel.Dock = DockStyle.Fill;
            panel.AutoScroll = true;
            tabPage.Controls.Add(panel);
            tabPage.Padding = tabGeneral.Padding;
            tabPage.Size = tabGeneral.Size;
            tabPage.TabIndex = 0;
            tabPage.UseVisualStyleBackColor = true;

            var name = title;
            
            _pageData.Insert(index, new ReportEditorPageData(title, name, panel, tabPage, cbDelegate, spDelegate));
        }

        /// <summary>
        /// This fills the page map that associates each panel with it's parent tab.
        /// </summary>
        private void FillPageMap()
        {
            _pageData.Add(new ReportEditorPageData(Types.Resources.TextMessages.General, "General",
                                                   panGeneral, tabGeneral,
                                                   ValidateGeneralSettings, null));
            _pageData.Add(new ReportEditorPageData(Types.Resources.TextMessages.AnalysisSettings, "Analysis Settings",
                                                   panAnalysisSettings, tabAnalysisSettings,
                                                   ValidateAnalysisSettings, null));
            _pageData.Add(new ReportEditorPageData("Windowed Access", "Windowed Access",
                                                   panWindowedAccess, tabWindowedAccess,
                                                   ValidateWindowedAccess, null));
            _pageData.Add(new ReportEditorPageData(Types.Resources.TextMessages.ArrayConfiguration, "Array Configuration",
                                                   panArrayConfiguration, tabArrayConfiguration,
                                                   ValidateArrayConfigSettings, null));
            
        }

        private void CommonInit()
        {
            CreateAnalysisSettingsIfNecessary();
            _useLatitudePlaceHolder = Resources.TextMessages.UseLatitudeWB;
            _tiltAngleNotApplicable = Resources.TextMessages.NA;
            var gs = UserConfiguration.GetSingleton();

            dlgLoadPanelPicture.InitialDirectory = gs.ReportLayoutImageFolder;
            RefillLocationMethodComboBox();
            LoadAnalysisSettings(gs); //default report analysis settings from user config 

            // Set up the image for the custom panel configuration
            pbCustom.Image = GetCustomImage();

            // Set up the panel configuration control
            _panelConfigControl = new Controls.PanelConfigurationControl
            {
                Parent = panCustom,
                Dock = DockStyle.Fill,
                DataPointLimit = GetPointCountLimitForSelectedConfig()
            };
            _panelConfigControl.SetImage(SystemPictureLayout.GetGenericPanelImage(), 1, false);
            _panelConfigControl.BeforePointRemoved += HandleBeforePointRemoved;

            switch (gs.SystemLayoutType)
            {
                case KnownPictureLayout.SinglePicture:
                    radSinglePicture.Checked = true;
                    break;
                case KnownPictureLayout.FourCorner:
                    radFourCorners.Checked = true;
                    break;
                case KnownPictureLayout.Custom:
                    radCustom.Checked = true;
                    break;
                default:
                    Types.Logger.LogError("[ReportEditor::CommonInit] Unknown system layout type in user configuration:  " + gs.SystemLayoutType);
                    radSinglePicture.Checked = true;
                    break;
            }

            AddDefaultPanelPointsForSelectedConfig();
            btnClearAllPoints.Enabled = GetCurrentLayoutType() == KnownPictureLayout.Custom;

            FillPageMap();
            UpdateDisabledControls(null);

            _reportTypes.Add(new ReportType("Ecological"));
            RefillReportTypeComboBox();

            // ReSharper restore AccessToStaticMemberViaDerivedType

            cbCompassAzimuth.Checked = true;
            txtAzimuth.Enabled = false;
            txtCompassAzimuth.Enabled = true;
            SynchronizeTrueAndCompassAzimuth(null);

            txtTiltAngle.Text = 0.0.ToString("0.0", CultureInfo.CurrentCulture);
            cbUseLatitude.Checked = gs.TiltAngle.WellKnownTiltUse == WellKnownTiltUse.UseLatitude;
            txtTiltAngle.Enabled = true;

			if (Report.AnalysisSettings != null)
				cbOverrideWeatherStation.Checked = Report.AnalysisSettings.WeatherStationOverridden;

            if (gs.EnableAlternateWeatherDataSources)
            {
                rbWeatherStation.Visible = true;
                rbOtherWeatherData.Visible = true;
            }
            else
            {
                rbWeatherStation.Visible = false;
                rbOtherWeatherData.Visible = false;
            }

			UpdateLocation();

            columnTimePeriod1.WindowedAccess = Report.WindowedAccess;
        }

        private void CreateAnalysisSettingsIfNecessary()
        {
            if (Report.AnalysisSettings == null)
            {
                var idealTiltFromConfig = GetIdealTiltFromUserConfig();
                var idealAzimuthFromConfig = GetIdealAzimuthFromUserConfig();
                Report.AnalysisSettings = new AnalysisSettings(
                    ElectricCost,
                    (TiltMode)cmbTiltMode.SelectedIndex,
                    _tiltAngle, idealAzimuthFromConfig,
                    idealTiltFromConfig,
                    idealAzimuthFromConfig
                    );
            }
        }

        private static Image GetCustomImage()
        {
            if (_customImage == null)
            {
				System.Reflection.Assembly assembly = typeof(SystemPictureLayout).Assembly;
				Image customImage = GeneralHelpers.GetImage(assembly, "PanelConfig_Custom.jpg");

                // Put text on image
                string fontName = UserConfiguration.GetSingleton().ReportFontName;
                using (var font = new Font(fontName, 18))
                using (var graphics = Graphics.FromImage(customImage))
                {
                    string text = Resources.TextMessages.Custom;
                    var sz = graphics.MeasureString(text, font);
                    var x = (customImage.Width - sz.Width) / 2;
                    var y = customImage.Height / 2f - sz.Height / 2f;

                    graphics.DrawString(text, font, Brushes.Black, x, y);
                }

                _customImage = customImage;
            }

            return _customImage;
        }

        /// <summary>
        /// Fill the combo box with the types of location plugins.
        /// </summary>
        private void RefillLocationMethodComboBox()
        {
            int currentIndex = cmbLocationFinder.SelectedIndex;
            ++_ignoreEvent;
            cmbLocationFinder.Items.Clear();
            cmbLocationFinder.BeginUpdate();

            // Always add the Lat/Long plugin,  This is always the first entry regardless of 
            // whether any plugins are loaded.
            cmbLocationFinder.Items.Add(Resources.TextMessages.LatitudeLongitude);

			MELRIREXPluginProvider.ForEachLocationPlugin(plugin => {
				cmbLocationFinder.Items.Add(plugin.GetPluginName);
				return true;
			});

            cmbLocationFinder.EndUpdate();
            if (currentIndex == -1)
                currentIndex = 0;
            cmbLocationFinder.SelectedIndex = currentIndex;
            --_ignoreEvent;
        }

        private void RefillReportTypeComboBox()
        {
            var currentIndex = cmbReportType.SelectedIndex;
            cmbReportType.Items.Clear();
            cmbReportType.BeginUpdate();
            foreach (var item in _reportTypes)
            {
                cmbReportType.Items.Add(item.LocalizedTypeName);
            }
            cmbReportType.EndUpdate();

            if (currentIndex == -1)
                currentIndex = 0;
            cmbReportType.SelectedIndex = currentIndex;
        }

        private bool IsSelectedReportType(string invariantType)
        {
            if (cmbReportType.SelectedItem != null)
            {
                var localizedType = ((string)cmbReportType.SelectedItem);

                var invType = InvariantReportType(localizedType);

                if (invType.Contains(invariantType))
                {
                    return true;
                }
            }

            return false;
        }

        private string InvariantReportType(string localizedType)
        {
            foreach (var reportType in _reportTypes)
            {
                if (reportType.LocalizedTypeName.Contains(localizedType))
                {
                    return reportType.InvariantTypeName;
                }
            }

            return localizedType;
        }

        // ReSharper disable UnusedParameter.Local
        /// <summary>
        /// This ensures that the user intends to remove points AND remove traces if they remove points.
        /// </summary>
        private void HandleBeforePointRemoved(object sender, Controls.LayoutDataPointEventArgs ea, out bool allow)
        {
            if (Report == null)
            {
                allow = true;
                return;
            }

            ReportImage image = Report.GetReportImageByLayoutDataPoint(ea.Point.UniqueId);
            if (image == null)
            {
                allow = true;
                return;
            }

            if (MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Resources.TextMessages.TheSystemLayoutPointYouA, image.GetDisplayName()), Resources.TextMessages.AssociatedTrace, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes) {
                allow = true;
                Types.Logger.LogMessage("[ReportEditor::HandleBeforePointRemoved] User chose to remove a layout data point that was associated with a trace.  Trace was also deleted.");
                image.Report.Images.Remove(image);
            } else {
                allow = false;
            }
        }
        // ReSharper restore UnusedParameter.Local

        private int GetReportPage(string name)
        {
            for (var i = 0; i < _pageData.Count; i++)
            {
                if (_pageData[i].Name.Contains(name))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Set the tilt angle state and update the tilt angle controls.
        /// </summary>
        /// <param name="angle"></param>
        private void SetTiltAngle(TiltAngle angle)
        {
            bool wasInit = _classIsInitializing;
            _classIsInitializing = true;

            _tiltAngle = angle;

            if (_tiltAngle.WellKnownTiltUse == WellKnownTiltUse.UseEcological)
            {
                if ((Report.ReportType != null && !Report.ReportType.InvariantTypeName.Contains("Ecological")) ||
                    (!IsSelectedReportType("Ecological")))
                {
                    _tiltAngle.WellKnownTiltUse = WellKnownTiltUse.Normal;
                }
            }

            switch (_tiltAngle.WellKnownTiltUse)
            {
                case WellKnownTiltUse.Normal:
                    txtTiltAngle.Text = _tiltAngle.Angle.ToString("0.####", CultureInfo.CurrentCulture);
                    txtTiltAngle.Enabled = true;
                    cbUseLatitude.Checked = false;
                    break;
                case WellKnownTiltUse.UseLatitude:
                    txtTiltAngle.Text = _location == null ? _useLatitudePlaceHolder : Math.Abs(_location.Latitude).ToString("0.####", CultureInfo.CurrentCulture);
                    txtTiltAngle.Enabled = false;
                    cbUseLatitude.Checked = true;
                    break;
                case WellKnownTiltUse.UseEcological:
                    txtTiltAngle.Text = 0.0.ToString("0.0", CultureInfo.CurrentCulture);
                    txtTiltAngle.Enabled = true;
                    cbUseLatitude.Checked = false;
                    break;
                case WellKnownTiltUse.NotApplicable:
                    txtTiltAngle.Text = _tiltAngleNotApplicable;
                    txtTiltAngle.Enabled = false;
                    cbUseLatitude.Checked = false;
                    break;
            }

            _classIsInitializing = wasInit;
        }


        /// <summary>
        /// This loads the starting information from an existing report.
        /// </summary>
        private void LoadFromExistingReport()
        {
            bool wasInit = _classIsInitializing;
            _classIsInitializing = true;

            try
            {
                var r = Report;
                txtReportName.Text = Report.Title;
                txtNotes.Text = Report.Notes;

                CodedLocation coded = Report.Location as CodedLocation;
                if (coded == null)
                {
                    Report.Location = new CodedLocation(null, "Latitude/Longitude", 
                        Report.Location as CityStateLocation);
                }
                ElectricCost = Report.AnalysisSettings.ElectricCost;

                if (Math.Abs(Report.AnalysisSettings.CustomerIdealTiltAngle - -1) < 0.000001)
                {
                    switch (Report.TemplateInfo.Purpose)
                    {
                        case Purpose.SolarIndustry:
                            Report.AnalysisSettings.CustomerIdealTiltAngle = Math.Abs(Report.Location.Latitude);
                            break;
                        default:
                            Report.AnalysisSettings.CustomerIdealTiltAngle = 0;
                            break;
                    }
                }
                if (Math.Abs(Report.AnalysisSettings.CustomerIdealAzimuth - -1) < 0.000001)
                {
                    Report.AnalysisSettings.CustomerIdealAzimuth = Report.Location.Latitude >= 0 ? 180 : 0;
                }

                _location = Report.Location;
                var info = _location as CodedLocation;
                if (info != null)
                {
                    var pos = GetLocationIndex(info.CodeType);
                    if (pos > 0)
                    {
                        SetLocationEntryType(pos);
                    }
                    else
                    {
                        var lat = _location.Latitude;
                        var lon = _location.Longitude;
                        txtSiteLat.Text = lat.ToString("n2", CultureInfo.CurrentCulture);
                        txtSiteLong.Text = lon.ToString("n2", CultureInfo.CurrentCulture);
                        SetLocationEntryType(0);
                    }
                }

                UpdateDisabledControls(r);

                var a = Report.AnalysisSettings;

                txtAzimuth.Text = a.Azimuth.ToString("n2", CultureInfo.CurrentCulture);
                SynchronizeTrueAndCompassAzimuth(txtAzimuth);
                SetTiltAngle(a.TiltAngle);
                cbUseLatitude.Checked = a.TiltAngle.WellKnownTiltUse == WellKnownTiltUse.UseLatitude;
                cmbTiltMode.SelectedIndex = (int)a.TiltMode;

                // Ensure that alternate weather data sources are correctly enabled
                var weatherDataSource = Report.AnalysisSettings.WeatherDataSource;
                
                var userConfig = UserConfiguration.GetSingleton();
                if ((!userConfig.EnableAlternateWeatherDataSources) &&
                    (weatherDataSource != WeatherDataSource.EnergyPlusWeatherStation))
                {
                    userConfig.EnableAlternateWeatherDataSources = true;
                    userConfig.Save();
                }
                if (userConfig.EnableAlternateWeatherDataSources)
                {
                    rbWeatherStation.Visible = true;
                    rbOtherWeatherData.Visible = true;
                }
                else
                {
                    rbWeatherStation.Visible = false;
                    rbOtherWeatherData.Visible = false;
                }

                ++_ignoreEvent;

                switch (weatherDataSource)
                {
                    case WeatherDataSource.EnergyPlusWeatherStation:
                    default:
                        cbOverrideWeatherStation.Enabled = true;
                        cbOverrideWeatherStation.Checked = a.WeatherStationOverridden;
                        rbWeatherStation.Checked = true;
                        break;
                    case WeatherDataSource.NASASSE:
                        cbOverrideWeatherStation.Checked = false;
                        cbOverrideWeatherStation.Enabled = false;
                        rbOtherWeatherData.Checked = true;
                        break;
                    case WeatherDataSource.UserProvided:
                        cbOverrideWeatherStation.Enabled = false;
                        cbOverrideWeatherStation.Checked = false;
                        rbOtherWeatherData.Checked = true;
                        break;
                }
                --_ignoreEvent;

                UpdateLocation();

                cmbAngleEstimatorScheme.SelectedIndex = (int)Report.AngleEstimationScheme;

                switch (Report.SystemPictureLayout.KnownPictureLayout)
                {
                    case KnownPictureLayout.SinglePicture:
                        radSinglePicture.Checked = true;
                        break;
                    case KnownPictureLayout.FourCorner:
                        radFourCorners.Checked = true;
                        break;
                    case KnownPictureLayout.Custom:
                        radCustom.Checked = true;
                        break;
                }

                _panelConfigControl.DataPointLimit = GetPointCountLimitForSelectedConfig();
                _panelConfigControl.LayoutDataPoints.Clear();
                _panelConfigControl.LayoutDataPoints = Report.SystemPictureLayout.LayoutDataPoints;
                
                if (Report.SystemPictureLayout.LayoutImage != null)
                {
                    _panelConfigControl.SetImage(
                        Report.SystemPictureLayout.LayoutImage.GetImage(), 1, true);
                }
                else
                {
                    _panelConfigControl.SetImage(
                        SystemPictureLayout.GetGenericPanelImage(), 1, false);
                }

                btnClearAllPoints.Enabled = GetCurrentLayoutType() == KnownPictureLayout.Custom;

                txtIdealTilt.Text = Report.AnalysisSettings.CustomerIdealTiltAngle.ToString("0.####", CultureInfo.CurrentCulture);
                txtIdealAzimuth.Text = Report.AnalysisSettings.CustomerIdealAzimuth.ToString("0.#", CultureInfo.CurrentCulture);

                columnTimePeriod1.WindowedAccess = Report.WindowedAccess;
            }
            finally
            {
                _classIsInitializing = wasInit;
            }
        }

        private int GetLocationIndex(string locationType)
        {
            if (string.IsNullOrEmpty(locationType))
                return 0;

            var items = cmbLocationFinder.Items;
            for (var i = 0; i < items.Count; i++)
            {
                var item = items[i] as string;
                if (item != null && item.Contains(locationType))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Update controls with information from the input and enables or disables controls.
        /// </summary>
        /// <param name="report"></param>
        private void UpdateDisabledControls(MultiImageTraceReport report)
        {
            var disabled = report != null && report.Images.Count > 0;
            cmbLocationFinder.Enabled = !disabled;
            LocationPluginEnable(!disabled);
            txtSiteLat.Enabled = !disabled;
            txtSiteLong.Enabled = !disabled;
            cmbAngleEstimatorScheme.Enabled = !disabled;

            lblDisabledLocation.Text = disabled ? Resources.TextMessages.SiteLocationCannotBeModi : string.Empty;
        }

        /// <summary>
        /// Get the location plugin instance for the currently selected plugin (location finder combo box).
        /// </summary>
        /// <returns>The plugin if the user selected a plugin.  Null if the user did not select a plugin.</returns>
        private Plugin.Interfaces.ILocationPlugin LocationPlugin()
        {
            Plugin.Interfaces.ILocationPlugin plugin=null;
            var selectedIndex = cmbLocationFinder.SelectedIndex;
            if (selectedIndex > 0)
            {
				var locationIndex = 1;
				MELRIREXPluginProvider.ForEachLocationPlugin(locationPlugin => {
					if (locationIndex == selectedIndex) {
						plugin = locationPlugin;
						return false;
					}
					locationIndex++;
					return true;
				});
            }

            return plugin;
        }

		private void LocationPluginEnable(bool e) {
            var plugin = LocationPlugin();
            if (plugin != null)
                plugin.LocationControl.Enabled = e;
        }

        private void SetLocationEntryType(string localizedType)
        {
            var items = cmbLocationFinder.Items;
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i] as string;
                if (item != null && item.Contains(localizedType))
                {
                    SetLocationEntryType(i);
                    return;
                }
            }

            SetLocationEntryType(0);
        }

        /// <summary>
        /// Set the control with the lat/long or other plugin control based upon index.
        /// </summary>
        /// <param name="index">0 is lat/long.  anything else is a plugin.</param>
        private void SetLocationEntryType(int index)
        {
            panLocation.Controls.Clear();
            if (index == 0)
            {
                panLatLong.Parent = panLocation;
                panLatLong.Dock = DockStyle.Top;
                panLatLong.Visible = true;
                double value;
                if (!double.TryParse(txtSiteLat.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                    txtSiteLat.Text = "0";
                if (!double.TryParse(txtSiteLong.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                    txtSiteLong.Text = "0";

                ++_ignoreEvent;
                cmbLocationFinder.SelectedIndex = index;
                --_ignoreEvent;
            }
            else
            {
                var locationIndex = 1;
                ++_ignoreEvent;
				MELRIREXPluginProvider.ForEachLocationPlugin(locationPlugin => {
					if (locationIndex == index) {
						var plugin = locationPlugin.GetLocationPanel(LocationUpdateDelegate);
						plugin.Parent = panLocation;
						plugin.Dock = DockStyle.Top;
						plugin.Visible = true;
						if (Report == null) {
							locationPlugin.LocationCode = UserConfiguration.GetSingleton().LocationCode;
						} else {
							var coded = Report.Location as CodedLocation;
							if ((coded != null) && (!string.IsNullOrEmpty(coded.Code))) {
								locationPlugin.LocationCode = coded.Code;
							} else {
								locationPlugin.LocationCode = UserConfiguration.GetSingleton().LocationCode;
							}
						}
						cmbLocationFinder.SelectedIndex = locationIndex;
						return false;
					}
					locationIndex++;
					return true;
				});
                --_ignoreEvent;

            }
			UpdateLocation();
        }

        /// <summary>
        /// This is the delegate that is called when the location on a plugin's control is changed.
        /// </summary>
        /// <param name="loc"></param>
        private void LocationUpdateDelegate(CodedLocation loc)
        {
            _location = loc;

			UpdateIdealValues(); // update values based on location
            UpdateLocation();
        }
        #endregion

        #region Wizard Stuff

        private void ShowPage(int pageToShow, TraceWizard.PageDirection direction)
        {
            // changing tabs can take awhile... e.g. when changing to a report type that needs WDF file creation
            this.Cursor = Cursors.WaitCursor;

            try
            {
                // Does the requested page fall off the edges?
                if (pageToShow < 0)
                    pageToShow = 0;
                if (pageToShow >= _pageData.Count)
                    pageToShow = _pageData.Count - 1;

                //Some pages may need to be skipped if the settings reflect a decision to do so.
                if (_pageData[pageToShow].OnPageShow != null)
                {
                    var dlg = _pageData[pageToShow].OnPageShow;
                    while (dlg != null && !dlg(Report))
                    {
                        if (direction == TraceWizard.PageDirection.Next)
                            pageToShow += 1;
                        else
                            pageToShow -= 1;
                        dlg = _pageData[pageToShow].OnPageShow;
                    }
                }

                // Reparent the current panel to the tab page
                _pageData[_currentPage].Panel.Parent = _pageData[_currentPage].TabPage;

                // Update the state
                _currentPage = pageToShow;

                var pd = _pageData[_currentPage];

                // Reparent the new panel to the main window
                pd.Panel.Parent = panDock;

                // Show the buttons on the bottom
                var buttons
                    = new List<TraceWizard.WizardButton>
                          {TraceWizard.WizardButton.Cancel};
                if (_currentPage == 0)
                {
                    buttons.Add(TraceWizard.WizardButton.Next);
                }
                else if (_currentPage == _pageData.Count - 1)
                {
                    buttons.Add(TraceWizard.WizardButton.Ok);
                    buttons.Add(TraceWizard.WizardButton.Previous);
                }
                else
                {
                    buttons.Add(TraceWizard.WizardButton.Next);
                    buttons.Add(TraceWizard.WizardButton.Previous);
                }

                ShowButtons(buttons);

                lblCurrentPage.Text = pd.Title;

                // Update the controls
                if (pd.OnPageShow != null)
                    pd.OnPageShow(Report);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void MoveToNextPage()
        {
            if (_currentPage < _pageData.Count - 1)
            {
                ShowPage(_currentPage + 1,
                         TraceWizard.PageDirection.Next);
            }
        }

        private void MoveToPreviousPage()
        {
            if (_currentPage > 0)
            {
                ShowPage(_currentPage - 1,
                         TraceWizard.PageDirection.Previous);
            }
        }
        #endregion

        private void ReportEditor_Load(object sender, EventArgs e)
        {
            var gs = UserConfiguration.GetSingleton();
            float userScaleFactor = gs.ReportEditorFontScale;

            // If stored state is maximized... then just maximize.
            if (gs.ReportEditorMaximized)
            {
                WindowState = FormWindowState.Maximized;
            }
            else
            {
                // Set size first because WinFormScaleFont doesn't scale Empty.
                var sz = gs.ReportEditorSize;
                if (sz != Size.Empty && Math.Abs(userScaleFactor - WinFormScaleFont.FontScale) < EPSILON)
                    Size = gs.ReportEditorSize;

                // Set the location
                Location = gs.ReportEditorLocation;
            }

            this.SuspendLayout();
            var currentSize = Size;
            WinFormScaleFont.ScaleFont(this, Font);
            if(Math.Abs(WinFormScaleFont.FontScale-userScaleFactor)<0.0001) {
                Size = currentSize; //Apply WinForm AutoScale without altering FontScale
            }
            this.ResumeLayout();

            // At startup the first page will be blank if left unpopulated
            if (_currentPage == 0)
                ShowPage(0, TraceWizard.PageDirection.Next);

            if (_reportFormTitle != null) this.Text = _reportFormTitle;

            #region Translate invariant to localized values in comboboxes
            //This is required for old Ecological reports that have an invariant string written to the file
            var rst = Report.ReportType;
            if (rst.InvariantTypeName.Equals("Photovoltaics (PV)"))
            {
                rst.InvariantTypeName = "PV";
            }
            ReportType = rst;
            #endregion

            _classIsInitializing = false;
        }

        private void SetTiltAngleFromLatitude()
        {
            if (IsTwoAxisTilt())
            {
                txtTiltAngle.Text = _tiltAngleNotApplicable;
            }
            else
            {
                if (_location != null)
                {
                    _tiltAngle.Angle = Math.Abs(_location.Latitude);
                    txtTiltAngle.Text = _tiltAngle.Angle.ToString("n4", CultureInfo.CurrentCulture);
                }
                else
                {
                    txtTiltAngle.Text = _useLatitudePlaceHolder;
                }
            }
        }

        private bool IsTwoAxisTilt()
        {
            return cmbTiltMode.SelectedIndex == 2;
        }

        // ReSharper disable RedundantAssignment
        /// <summary>
        /// Update local location information, label text information, and the tilt angle.
        /// </summary>
        private void UpdateLocation()
        {
            ValidateLocation();
            if (_location == null || _declinationData == null)
            {
                lblCityAndState.Text = string.Empty;
                lblLatitude.Text = string.Empty;
                lblLongitude.Text = string.Empty;
                lblDeclination.Text = string.Empty;
                lblDeclination2.Text = string.Empty;
                SynchronizeTrueAndCompassAzimuth(txtAzimuth);

                //cannot be tilt angle based upon Latitude if no location is set.
                SetTiltAngle(_tiltAngle);

                return;
            }

            var csLoc = _location as CityStateLocation;

            lblCityAndState.Text = csLoc == null || string.IsNullOrEmpty(csLoc.City) || string.IsNullOrEmpty(csLoc.State) ? Resources.TextMessages.LatLongSpecified : string.Format(CultureInfo.CurrentCulture, "{0}, {1}", csLoc.City, csLoc.State);
            lblLatitude.Text = _location.Latitude.ToString("0.####", CultureInfo.CurrentCulture);
            lblLongitude.Text = _location.Longitude.ToString("0.####", CultureInfo.CurrentCulture);
            lblDeclination.Text = _declinationData.ToCurrentCultureString();
            lblDeclination2.Text = lblDeclination.Text;
            SynchronizeTrueAndCompassAzimuth(txtAzimuth);

            double miles;
            string weatherStationDistance, weatherStationElevation;

            switch (Report.AnalysisSettings.WeatherDataSource)
            {
                case WeatherDataSource.EnergyPlusWeatherStation:
                    if (!Report.AnalysisSettings.WeatherStationOverridden)
                    {
                        Report.AnalysisSettings.WeatherStation =
                            WbanManager.DetermineClosestStation(_location);
                    }

                    if (Report.AnalysisSettings.WeatherStation != null)
                    {
                        var weatherStation = Report.AnalysisSettings.WeatherStation;
                        if (UserConfiguration.GetSingleton().UseMetricUnits)
                        {
                            miles = weatherStation.KilometersFrom(_location);
                            weatherStationDistance = miles.ToString("n2", CultureInfo.CurrentCulture) + " " + Resources.TextMessages.Kilometers;
                            var elev = weatherStation.ElevationMetric;
                            weatherStationElevation = elev.ToString("n0", CultureInfo.CurrentCulture) + " " + Resources.TextMessages.Meters;
                        }
                        else
                        {
                            miles = weatherStation.MilesFrom(_location);
                            weatherStationDistance = miles.ToString("n2", CultureInfo.CurrentCulture) + " " + Resources.TextMessages.Miles;
                            var elev = weatherStation.ElevationEnglish;
                            weatherStationElevation = elev.ToString("n0", CultureInfo.CurrentCulture) + " " + Resources.TextMessages.Feet;
                        }

                        lblClosestStation.Text = string.Format(CultureInfo.CurrentCulture, "{0}, {1}, {2}{3}" + Resources.TextMessages.Elevation +" {4}{3}" + Resources.TextMessages.Distance +" {5}{3}" + Resources.TextMessages.Lat +" {6}  "
                            + Resources.TextMessages.Long +" {7}{3}" + Resources.TextMessages.Source +" {8}",
                            weatherStation.City, weatherStation.State, weatherStation.Country,
                            Environment.NewLine,
                            weatherStationElevation,
                            weatherStationDistance,
                            weatherStation.Latitude.ToString("n2", CultureInfo.CurrentCulture),
                            weatherStation.Longitude.ToString("n2", CultureInfo.CurrentCulture),
                            weatherStation.Source);
                    }
                    break;
                case WeatherDataSource.NASASSE:
                    lblClosestStation.Text = Types.NasaWeather.NasaWeather.WeatherDataSourceText(_location);
                    break;
                case WeatherDataSource.UserProvided:
                    lblClosestStation.Text = Report.AnalysisSettings.UserProvidedDataDescription;
                    break;
                default:
                    lblClosestStation.Text = Resources.TextMessages.NotConfigured;
                    break;
            }

            if (_tiltAngle.WellKnownTiltUse == WellKnownTiltUse.UseLatitude)
            {
                SetTiltAngleFromLatitude();
            }
        }
        // ReSharper restore RedundantAssignment

        private void UpdateIdealValues()
        {
            if (_ignoreEvent > 0) return;

            if (_location != null)
            {
                var idealTilt = GetIdealTiltFromUserConfig();
                var idealAzimuth = GetIdealAzimuthFromUserConfig();

                Report.AnalysisSettings.CustomerIdealTiltAngle = idealTilt;
                Report.AnalysisSettings.CustomerIdealAzimuth = idealAzimuth;
                txtIdealTilt.Text = Math.Abs(idealTilt).ToString("0.####", CultureInfo.CurrentCulture);
                txtIdealAzimuth.Text = idealAzimuth.ToString("0.#", CultureInfo.CurrentCulture);
            }
        }

        private bool ValidateLocation()
        {
            errorLocation.Clear();

            var ok = ValidateLocationCode();
            if (ok && _location != null)
            {
                var setByDefaultIntoAnalysisSettings = Report!=null && Report.AnalysisSettings!=null;

                #region Update the Ideal Values based on location
                double idealTilt;
                if (setByDefaultIntoAnalysisSettings)
                {
                    idealTilt = Report.AnalysisSettings.CustomerIdealTiltAngle;
                }
                else
                {
                    idealTilt = GetIdealTiltFromUserConfig();
                }
                txtIdealTilt.Text = Math.Abs(idealTilt).ToString("0.####", CultureInfo.CurrentCulture); 

                double idealAzimuth;
                if (setByDefaultIntoAnalysisSettings)
                {
                    idealAzimuth = Report.AnalysisSettings.CustomerIdealAzimuth;
                }
                else
                {
                    idealAzimuth = GetIdealAzimuthFromUserConfig();
                }
                txtIdealAzimuth.Text = idealAzimuth.ToString("0.#", CultureInfo.CurrentCulture);

                if (UserConfiguration.GetSingleton().Azimuth<0) {
                    double defaultAzimuth;
                    defaultAzimuth = (_location.Latitude>=0) ? 180 : 0;
                    txtAzimuth.Text = defaultAzimuth.ToString("0",CultureInfo.CurrentCulture);
                    SynchronizeTrueAndCompassAzimuth(txtAzimuth);
                }
                #endregion
            }
            else
            {
                var lp = LocationPlugin();
                if (lp != null)
                    errorLocation.SetError(lp.LocationControl, Resources.TextMessages.SpecifyALocation);
            }

            return ok;
        }

        private double GetIdealAzimuthFromUserConfig()
        {
            var userSettings = UserConfiguration.GetSingleton();
            var idealAzimuthFromConfig = userSettings.IdealAzimuth;
            if (Math.Abs(idealAzimuthFromConfig - -1) < EPSILON)
            {
                double lat = (_location == null) ? 0 : _location.Latitude;
                return (lat >= 0) ? 180 : 0;
            }

            return idealAzimuthFromConfig;
        }

        private double GetIdealTiltFromUserConfig()
        {
            var userSettings = UserConfiguration.GetSingleton();
            var idealTiltFromConfig = userSettings.IdealTilt;
            if (Math.Abs(idealTiltFromConfig - -1) < EPSILON)
            {
                double lat = (_location == null) ? 0 : _location.Latitude;
                return lat;
            }

            return idealTiltFromConfig;
        }

        private bool ValidateLocationCode()
        {
            var pos = cmbLocationFinder.SelectedIndex;
            if (pos == 0)
                return ValidateLatLong();

            if (pos > 0)
            {
                var plugin = LocationPlugin();
                if (plugin != null)
                    return ValidatePluginCode(plugin);
            }

            return false;
        }

        /// <summary>
        /// Validate the plugin input code.   If it validates, sets the declination and location string as well.
        /// </summary>
        /// <param name="plugin"></param>
        /// <returns></returns>
        private bool ValidatePluginCode(Plugin.Interfaces.ILocationPlugin plugin)
        {
            var rc = false;
            var code = plugin.LocationCode;

            if (!string.IsNullOrEmpty(code))
            {
                // Check to see if the plugin says that the code is valid
                var validLoc = plugin.GetCodedLocation(code);
                if (validLoc == null)
                {
                    _declinationData = null;
                    MessageBox.Show(Resources.TextMessages.LocationCodeIsInvalid, Resources.TextMessages.InvalidLocationCode, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    // Get the declination
                    _declinationData = Geomag70.GetDeclination(DateTime.Now, validLoc.Latitude, validLoc.Longitude);

                    // Update the location string  
                    _location = validLoc;
                    rc = true;
                }
            }
            else
            {
                errorLocation.SetError(plugin.LocationControl, Resources.TextMessages.SpecifyALocation);
            }
            return rc;
        }

        /// <summary>
        /// Validate the lat long part of the form.   If it validates, sets the declination and location string as well.
        /// </summary>
        /// <returns></returns>
        private bool ValidateLatLong()
        {
            string text = string.Empty;
            errorLatLong.SetError(txtSiteLat, string.Empty);
            errorLatLong.SetError(txtSiteLong, string.Empty);
            if (CheckDouble(txtSiteLat, errorLatLong, -90, 90, Resources.TextMessages.LatitudeLC) &&
                CheckDouble(txtSiteLong, errorLatLong, -180, 180, Resources.TextMessages.LongitudeLC))
            {
                double lat = double.Parse(txtSiteLat.Text, CultureInfo.CurrentCulture);
                double lon = double.Parse(txtSiteLong.Text, CultureInfo.CurrentCulture);

                // Get the declination
                _declinationData = Geomag70.GetDeclination(DateTime.Now, lat, lon);

                if (_declinationData == null)
                {
                    text = Resources.TextMessages.LatitudeLongitudePairIs;
                }
                else
                {
                    // Update the location string 
                    var loc = new CityStateLocation(string.Empty, string.Empty,
                                                    string.Empty, lat, lon);
                    _location = new CodedLocation(null, @"Latitude/Longitude", loc);
                }

                if (!string.IsNullOrEmpty(text))
                {
                    errorLatLong.SetError(txtSiteLat, text);
                }
            }

            return text == string.Empty;
        }

        /// <summary>
        /// Checks the value of the control against a min and max value.
        /// </summary>
        /// <param name="textBox">Text control to check.</param>
        /// <param name="errorProvider"></param>
        /// <param name="minValue">Minimum value desired.  Specify double.MinValue if you want no limit.</param>
        /// <param name="maxValue">Maximum value desired.  Specify double.MaxValue if you want no limit.</param>
        /// <param name="fieldName">The name to tell the user when there is an error.</param>
        /// <returns>true if the value is valid; otherwise false.</returns>
        private static bool CheckDouble(TextBox textBox, ErrorProvider errorProvider, double minValue, double maxValue, string fieldName)
        {
            double temp;

            errorProvider.Clear();

            if (!double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out temp))
            {
                errorProvider.SetError(textBox, string.Format(CultureInfo.CurrentCulture, Resources.TextMessages.ParIsInvalid, fieldName));
                return false;
            }

            string errorString;

            if (Math.Abs(minValue - double.MinValue) > .000001)
            {
                if (temp < minValue)
                {
                    errorString = string.Format(CultureInfo.CurrentCulture, Resources.TextMessages.ValueCannotBeLessThan, minValue.ToString(CultureInfo.CurrentCulture));
                    errorProvider.SetError(textBox, errorString);
                    return false;
                }
            }

            if (Math.Abs(maxValue - double.MaxValue) > .000001)
            {
                if (temp > maxValue)
                {
                    errorString = string.Format(CultureInfo.CurrentCulture, Resources.TextMessages.ValueCannotBeGreaterThan, maxValue.ToString(CultureInfo.CurrentCulture));
                    errorProvider.SetError(textBox, errorString);
                    return false;
                }
            }

            return true;
        }

        private void cmbTiltMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_classIsInitializing)
                return;

            // clear error if there was one.
            errorAnalysis.Clear();

            if (IsTwoAxisTilt())
            {
                SetTiltAngle(new TiltAngle(WellKnownTiltUse.NotApplicable, 0));
            }
            else if (_tiltAngle.WellKnownTiltUse == WellKnownTiltUse.NotApplicable)
            {
                SetTiltAngle(new TiltAngle(WellKnownTiltUse.UseLatitude, 0));
            }
        }

        private void GetTemplateReference()
        {
            if (_location == null)
                return;

            var wdf = Report.WeatherData(Report.AnalysisSettings, _location);
            if (wdf == null)
                return;

            // Only regenerate the _templateReference if the old one is null.
            // This allows us to avoid regenerating the template when just moving around pages.
            if (_templateReference != null)
                return;

            var azimuth = Double.Parse(txtAzimuth.Text, CultureInfo.CurrentCulture);

            _templateReference = SunPathGenerator.GetTemplateReference(
                Report.ViewMode, _location, wdf,
                (TiltMode)cmbTiltMode.SelectedIndex, _tiltAngle.WellKnownTiltUse, _tiltAngle.Angle, azimuth, null);
        }

        private void llUseFactorySettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LoadAnalysisSettings(UserConfiguration.FromDefault());
            UserConfiguration.GetSingleton().Save();
        }

        private void LoadAnalysisSettings(UserConfiguration userConfiguration)
        {
            // Azimuth
            if (userConfiguration.Azimuth < 0)
            {
                double defaultAzimuth;
                if (_location == null)
                    defaultAzimuth = 180;
                else
                	defaultAzimuth = (_location.Latitude>=0) ? 180 : 0;
                txtAzimuth.Text = defaultAzimuth.ToString("n1", CultureInfo.CurrentCulture);
            }
            else
            {
                txtAzimuth.Text = userConfiguration.Azimuth.ToString(CultureInfo.CurrentCulture);
            }
            SynchronizeTrueAndCompassAzimuth(txtAzimuth);

            // Tilt Angle
            SetTiltAngle(userConfiguration.TiltAngle);

            // Tilt Mode
            cmbTiltMode.SelectedIndex = (int)userConfiguration.TiltMode;

            // Angle estimation scheme
            cmbAngleEstimatorScheme.SelectedIndex = (int)userConfiguration.AngleEstimatorScheme;

            SetLocationEntryType(userConfiguration.LocationInputType);
        }

        /// <summary>
        /// Ensures that the data is validated on the general settings screen.
        /// </summary>
        private bool ValidateGeneralSettings(Plugin.Interfaces.IReport report)
        {
            // Check tilt angle
            if(txtTiltAngle.Text != _useLatitudePlaceHolder 
                && !IsTwoAxisTilt()) {
                if (!CheckDouble(txtTiltAngle, errorAnalysis, Types.PVWatts.PVWattsCalculator.TiltAngleMinimum, Types.PVWatts.PVWattsCalculator.TiltAngleMaximum, Resources.TextMessages.TiltAngle))
                    return false;
                _tiltAngle.Angle = Double.Parse(txtTiltAngle.Text, CultureInfo.CurrentCulture);
            }

            // Check tilt mode
            if (cmbTiltMode.SelectedIndex == -1)
            {
                errorAnalysis.SetError(cmbTiltMode, Resources.TextMessages.YouMustSelectAValue);
                return false;
            }

            // Generate the template reference file for the location specific panel in the next tab.
            {
                var host = ((MultiImageTraceReport)report).Host as Plugin.Interfaces.IHost;
                if (host != null)
                {
                	var prevCursor = Cursor;
                	Cursor = Cursors.WaitCursor;

                    host.StartProcessing(Resources.TextMessages.GeneratingLocationSpecific);
                    try
                    {
                        GetTemplateReference();
                    }
                    finally
                    {
                        host.StopProcessing();
                        Cursor = prevCursor;
                    }
                }
            }

            return ValidateLocation();
        }

        /// <summary>
        /// This method should be called before moving off of this page.  It will
        /// copy the data from all the fields on this page into the report.
        /// </summary>
        /// <param name="iReport"></param>
        private void CopyAnalysisSettingsToReport(Plugin.Interfaces.IReport iReport)
        {
            var report = (MultiImageTraceReport)iReport;
            report.ReportType = ReportType;
            if (report.Company == null)
            {
                //If for some reason an empty report is passed we do need a new Company here
                report.Company = GetCurrentCompanyInformation();
            }
            else
            {
                report.Company.UpdateCreationFooter();
                report.ReportDate = DateTime.Now;
            }

            var idealTilt = System.Double.Parse(txtIdealTilt.Text, CultureInfo.CurrentCulture);
            var idealAzimuth = System.Double.Parse(txtIdealAzimuth.Text, CultureInfo.CurrentCulture);

            if (report.AnalysisSettings == null)
            {
                report.AnalysisSettings = new AnalysisSettings(
                    ElectricCost,
                    (TiltMode)cmbTiltMode.SelectedIndex,
                    _tiltAngle,
                    System.Double.Parse(txtAzimuth.Text, CultureInfo.CurrentCulture),
                    idealTilt,
                    idealAzimuth
                    );
            }
            else
            {
                var a = report.AnalysisSettings;
                a.ElectricCost = ElectricCost;
                a.TiltMode = (TiltMode)cmbTiltMode.SelectedIndex;
                a.TiltAngle = _tiltAngle;
                a.Azimuth = System.Double.Parse(txtAzimuth.Text, CultureInfo.CurrentCulture);
                a.CustomerIdealTiltAngle = idealTilt;
                a.CustomerIdealAzimuth = idealAzimuth;
            }

            var analysisSettings = report.AnalysisSettings;
            if (analysisSettings.WeatherDataSource == WeatherDataSource.EnergyPlusWeatherStation)
            {
                var station = analysisSettings.WeatherStation;
                double milesFromSite = _location.MilesFrom(station);
                analysisSettings.MilesFromSite = milesFromSite;
            }

            report.AngleEstimationScheme =
                (AngleEstimationScheme)cmbAngleEstimatorScheme.SelectedIndex;
            report.InvariantDeclination = _declinationData.ToInvariantString();
            report.IsDirty = true;
            report.Location = _location;
            report.Notes = txtNotes.Text;
            if (_templateReference != null)
                report.TemplateInfo = _templateReference.SunpathTemplate.TemplateInfo;
            report.Title = txtReportName.Text;
        }

        private bool ValidateIdeal()
        {
            errorAnalysis.Clear();

            double d;
            if (!double.TryParse(this.txtIdealTilt.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out d))
            {
                this.errorAnalysis.SetError(this.txtIdealTilt, Resources.TextMessages.InvalidValueForTilt);
                return false;
            }
            if (d < -90 || d > 90) {
                this.errorAnalysis.SetError(this.txtIdealTilt, Resources.TextMessages.TiltMustBeBetweenNeg90And);
                return false;
            }

            if (!double.TryParse(this.txtIdealAzimuth.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out d)) {
                this.errorAnalysis.SetError(this.txtIdealAzimuth, Resources.TextMessages.InvalidValueForAzimuth);
                return false;
            }
            if (d < 0 || d >= 360) {
                this.errorAnalysis.SetError(this.txtIdealAzimuth, Resources.TextMessages.AzimuthMustBeBetween0And);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Validate the contents of the tilt and azimuth.  If they are good, the Site is also generated.
        /// </summary>
        private bool ValidateAnalysisSettings(Plugin.Interfaces.IReport report)
        {
			if (!CheckDouble(txtAzimuth, errorAnalysis, Types.PVWatts.PVWattsCalculator.AzimuthMinimum, Types.PVWatts.PVWattsCalculator.AzimuthMaximum, Resources.TextMessages.Azimuth))
                return false;

            if (!ValidateIdeal())
                return false;

            GetTemplateReference();
            CopyAnalysisSettingsToReport(report);
            return true;
        }

        private bool ValidateWindowedAccess(Plugin.Interfaces.IReport iReport)
        {
            var report = (MultiImageTraceReport)iReport;
            report.WindowedAccess = columnTimePeriod1.WindowedAccess;
            return true;
        }

        private void ShowButtons(List<TraceWizard.WizardButton> buttonsToShow)
        {
            btnNext.Enabled = false;
            btnPrevious.Enabled = false;
            btnCancel.Enabled = false;

            foreach (var wizardButton in buttonsToShow)
            {
                switch (wizardButton)
                {
                    case TraceWizard.WizardButton.Previous:
                        btnPrevious.Enabled = true;
                        break;
                    case TraceWizard.WizardButton.Next:
                        btnNext.Text = Resources.TextMessages.Next + " >>";
                        btnNext.Enabled = true;
                        break;
                    case TraceWizard.WizardButton.Cancel:
                        btnCancel.Enabled = true;
                        break;
                    case TraceWizard.WizardButton.Ok:
                        btnNext.Text = Resources.TextMessages.OK;
                        btnNext.Enabled = true;
                        break;
                }
            }
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            MoveToPreviousPage();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // Don't continue until the data in the current panel is validated.
            if (!_pageData[_currentPage].PageValidate(Report))
                return;

            if (_currentPage == _pageData.Count - 1)
            {
                if (_currentPage == _pageData.Count - 1)
                {
                    SaveUserConfigSettings();

                    DialogResult = DialogResult.OK;
                }
                else
                    MoveToNextPage();
            }
            else
                MoveToNextPage();
        }

        private static Company GetCurrentCompanyInformation()
        {
            Company company = UserConfiguration.GetSingleton().Company;
            if (company != null)
            {
                return new Company(company);
            }
            return new Company();
        }

        private void SaveUserConfigSettings()
        {
            // Save location first
            var gs = UserConfiguration.GetSingleton();
            var info = Report.Location as CodedLocation;
            if (info == null || cmbLocationFinder.SelectedIndex == 0) // lat/long...
            {
                var exactLocation = Report.Location;
                if (Math.Abs(exactLocation.Latitude)>EPSILON || Math.Abs(exactLocation.Longitude)>EPSILON) {
                    gs.LocationInputType = Resources.TextMessages.LatitudeLongitude;
                }
            }
            else if (cmbLocationFinder.SelectedIndex != -1 
                //do not update the user config if they failed to enter a location
                && (Math.Abs(info.Latitude) > (EPSILON) || Math.Abs(info.Longitude) > EPSILON))
            {
                    gs.LocationInputType = info.CodeType;
                    gs.LocationCode = info.Code;
            }

            // Save analysis settings
            gs.Azimuth = Report.AnalysisSettings.Azimuth;
            gs.TiltAngle = Report.AnalysisSettings.TiltAngle;
            gs.TiltMode = Report.AnalysisSettings.TiltMode;

            gs.AngleEstimatorScheme = Report.AngleEstimationScheme;

            // Save system configuration
            gs.SystemLayoutType = Report.SystemPictureLayout.KnownPictureLayout;

            // Save last report type
            gs.ReportType = Report.ReportType.InvariantTypeName;

            gs.Save();
        }

        private void cbOverrideWeatherStation_CheckedChanged(object sender, EventArgs e)
        {
            if (_classIsInitializing) return;

            Report.AnalysisSettings.WeatherStationOverridden = cbOverrideWeatherStation.Checked;
            if (Report.AnalysisSettings.WeatherStationOverridden)
            {
                if (!UserWeatherStationSelection())
                    cbOverrideWeatherStation.Checked = false;
            }

            UpdateLocation();
        }

		private bool UserWeatherStationSelection() {
            var wbanSelected = UserWBANSelection.Execute(_location);
            if (wbanSelected != null)
            {
                Report.AnalysisSettings.WeatherStation = wbanSelected;
				return true;
			}
			return false;
		}

        private void btnLoadPicture_Click(object sender, EventArgs e)
        {
            if (dlgLoadPanelPicture.ShowDialog() == DialogResult.OK)
            {
                UserConfiguration.GetSingleton().ReportLayoutImageFolder = Path.GetDirectoryName(dlgLoadPanelPicture.FileName);

                Image image = GeneralHelpers.ImageFromFile(dlgLoadPanelPicture.FileName);
                if (image!=null) {
                    _panelConfigControl.SetImage(image, 1, false);
                } else {
                    MessageBox.Show(Resources.TextMessages.ImageNotSupported, Resources.TextMessages.InvalidImage, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
        }

        private void AddDefaultPanelPointsForSelectedConfig()
        {
            if (radSinglePicture.Checked)
            {
                _panelConfigControl.LayoutDataPoints.Clear();
                var op = new LayoutDataPoint(GeneralHelpers.OriginF, new PointF(_panelConfigControl.Image.Width / 2f, _panelConfigControl.Image.Height / 2f), _panelConfigControl.Image.Height);
                _panelConfigControl.LayoutDataPoints.Add(op);
                _panelConfigControl.EditingOptions = PanelEditingOptions.SetMajorAxis | PanelEditingOptions.AngleMeasure | PanelEditingOptions.CanMove;
                _panelConfigControl.Invalidate();
                return;
            }

            if (radFourCorners.Checked)
            {
                _panelConfigControl.LayoutDataPoints.Clear();
                var op1 = new LayoutDataPoint(GeneralHelpers.OriginF, new PointF(_panelConfigControl.Image.Width / 8f, _panelConfigControl.Image.Height / 6f), _panelConfigControl.Image.Height);
                var op2 = new LayoutDataPoint(GeneralHelpers.OriginF, new PointF(7f * _panelConfigControl.Image.Width / 8f, _panelConfigControl.Image.Height / 6f), _panelConfigControl.Image.Height);
                var op3 = new LayoutDataPoint(GeneralHelpers.OriginF, new PointF(_panelConfigControl.Image.Width / 8f, 5f * _panelConfigControl.Image.Height / 6f), _panelConfigControl.Image.Height);
                var op4 = new LayoutDataPoint(GeneralHelpers.OriginF, new PointF(7f * _panelConfigControl.Image.Width / 8f, 5f * _panelConfigControl.Image.Height / 6f), _panelConfigControl.Image.Height);

                _panelConfigControl.LayoutDataPoints.Add(op1);
                _panelConfigControl.LayoutDataPoints.Add(op2);
                _panelConfigControl.LayoutDataPoints.Add(op4);
                _panelConfigControl.LayoutDataPoints.Add(op3);
                _panelConfigControl.EditingOptions = PanelEditingOptions.SetMajorAxis | PanelEditingOptions.AngleMeasure | PanelEditingOptions.CanMove;

                _panelConfigControl.Invalidate();
                return;
            }

            _panelConfigControl.LayoutDataPoints.Clear();
            _panelConfigControl.EditingOptions = PanelEditingOptions.SetMajorAxis | PanelEditingOptions.AngleMeasure | PanelEditingOptions.All | PanelEditingOptions.GridLines;

            _panelConfigControl.Invalidate();
        }

        private void PanelConfig_Click(object sender, EventArgs e)
        {
            KnownPictureLayout newLayout = KnownPictureLayout.Custom;

            if (sender == radSinglePicture || sender == pbSinglePicture)
            {
                newLayout = KnownPictureLayout.SinglePicture;
            }
            else if (sender == radFourCorners || sender == pbFourCorners)
            {
                newLayout = KnownPictureLayout.FourCorner;
            }
            else if (sender == radCustom || sender == pbCustom)
            {
                newLayout = KnownPictureLayout.Custom;
            }

            if (ValidateLayoutTypeChange(newLayout))
            {
                switch (newLayout)
                {
                    case KnownPictureLayout.SinglePicture:
                        radSinglePicture.Checked = true;
                        break;
                    case KnownPictureLayout.FourCorner:
                        radFourCorners.Checked = true;
                        break;
                    case KnownPictureLayout.Custom:
                        radCustom.Checked = true;
                        break;
                }
                _panelConfigControl.DataPointLimit = GetPointCountLimitForSelectedConfig();
                AddDefaultPanelPointsForSelectedConfig();
                ValidateDataPointCount();
            }
            else
            {
                if (sender is RadioButton)
                {
                    switch (Report.SystemPictureLayout.KnownPictureLayout)
                    {
                        case KnownPictureLayout.SinglePicture:
                            radSinglePicture.Checked = true;
                            break;
                        case KnownPictureLayout.FourCorner:
                            radFourCorners.Checked = true;
                            break;
                        case KnownPictureLayout.Custom:
                            radCustom.Checked = true;
                            break;
                    }
                }
            }

            btnClearAllPoints.Enabled = GetCurrentLayoutType() == KnownPictureLayout.Custom;
        }

        private KnownPictureLayout GetCurrentLayoutType()
        {
            if (radSinglePicture.Checked) {
                return KnownPictureLayout.SinglePicture;
            }
            if (radFourCorners.Checked) {
                return KnownPictureLayout.FourCorner;
            }
            return KnownPictureLayout.Custom;
        }

        private bool ValidateLayoutTypeChange(KnownPictureLayout known)
        {
            if (Report == null || Report.SystemPictureLayout == null || Report.Images.Count == 0 ||
                _panelConfigControl.LayoutDataPoints.Count == 0)
            {
                return true;
            }

            if (Report.SystemPictureLayout.KnownPictureLayout == known)
            {
                return false;
            }

            foreach (LayoutDataPoint point in _panelConfigControl.LayoutDataPoints)
            {
                if (Report.GetReportImageByLayoutDataPoint(point.UniqueId) != null)
                {
                    return ValidateClearTraces();
                }
            }

            return true;
        }

        private bool ValidateClearTraces()
        {
           if (MessageBox.Show(Resources.TextMessages.ThereAreTracesThatAreAss, Resources.TextMessages.DeleteExistingTracesInRe, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                Report.Images.Clear();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validate the inputs in the Panel Configuration.
        /// </summary>
        private bool ValidateArrayConfigSettings(Plugin.Interfaces.IReport report)
        {
            if (!ValidateDataPointCount())
                return false;

            // Ensure that the user isn't trying to use a custom image that doesn't exist.
            if (_panelConfigControl.Image == null && radCustom.Checked)
            {
                MessageBox.Show(Resources.TextMessages.WhenSelectingTheCustomCo, Resources.TextMessages.MustSupplyPicture, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }

            if (radCustom.Checked && _panelConfigControl.DataPointCount == 0)
            {
                MessageBox.Show(Resources.TextMessages.YouMustDefineAtLeastOneD, Resources.TextMessages.MustSupplyDataPoint, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }

            CopyArrayConfigSettingsToReport(report);
            return true;
        }

        private void CopyArrayConfigSettingsToReport(Plugin.Interfaces.IReport ireport)
        {
            MultiImageTraceReport report = (MultiImageTraceReport)ireport;
            report.SystemPictureLayout = _panelConfigControl.ToSystemPictureLayout();

            if (radSinglePicture.Checked)
            {
                report.SystemPictureLayout.KnownPictureLayout = KnownPictureLayout.SinglePicture;
            }
            else if (radFourCorners.Checked)
            {
                report.SystemPictureLayout.KnownPictureLayout = KnownPictureLayout.FourCorner;
            }
            else if (radCustom.Checked)
            {
                report.SystemPictureLayout.KnownPictureLayout = KnownPictureLayout.Custom;
            }
        }

        private bool ValidateDataPointCount()
        {
            var limit = GetPointCountLimitForSelectedConfig();
            if (_panelConfigControl.DataPointCount > limit)
            {
                MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Resources.TextMessages.YouHaveDefinedMoreDataPo, GetNameForSelectedConfig(), limit, _panelConfigControl.DataPointCount), Resources.TextMessages.TooManyDataPoints, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }

            return true;
        }

        private string GetNameForSelectedConfig()
        {
            if (radSinglePicture.Checked) {
                return Resources.TextMessages.SinglePicture;
            }
            if (radFourCorners.Checked) {
                return Resources.TextMessages.FourCorner;
            }
            return Resources.TextMessages.Custom;
        }

        private int GetPointCountLimitForSelectedConfig()
        {
            if (radSinglePicture.Checked) {
                return 1;
            }
            if (radFourCorners.Checked) {
                return 4;
            }
            return Int32.MaxValue;
        }

        private void btnClearAllPoints_Click(object sender, EventArgs e)
        {
            if (Report != null && Report.Images.Count > 0)
            {
                if (!ValidateClearTraces()) return;
            }

            if (GetCurrentLayoutType() == KnownPictureLayout.Custom)
            {
                _panelConfigControl.ClearDataPoints();
            }
        }

        private void btnClearPicture_Click(object sender, EventArgs e)
        {
            _panelConfigControl.SetImage(SystemPictureLayout.GetGenericPanelImage(), 1, false);
        }

        // ReSharper disable RedundantAssignment
        private void txtSiteLat_TextChanged(object sender, EventArgs e)
        {
            if (_classIsInitializing) return;
            UpdateLocation();
        }

        private void txtSiteLong_TextChanged(object sender, EventArgs e)
        {
            if (_classIsInitializing) return;
            UpdateLocation();
        }
        // ReSharper restore RedundantAssignment

        private void ReportEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            // store size and location of this window
            // store state of this window
            // store scaling of this window (for high-dpi users)
            var gs = UserConfiguration.GetSingleton();
            gs.ReportEditorLocation = Location;
            gs.ReportEditorSize = Size;
            gs.ReportEditorFontScale = WinFormScaleFont.FontScale;
            gs.ReportEditorMaximized = (WindowState == FormWindowState.Maximized);
        }

        private void btnShowSample_Click(object sender, EventArgs e)
        {
            if (Report != null && Report.Images.Count > 0)
            {
                if (!ValidateClearTraces()) return;
            }

            var img = GetSampleImage();
            _panelConfigControl.SetImage(img, 1, false, ImageHelpers.ImageSmallRectangle);

            radFourCorners.Checked = true;
            _panelConfigControl.LayoutDataPoints.Clear();
            PointF origin = new PointF();
            var op1 = new LayoutDataPoint(GeneralHelpers.OriginF, origin, _panelConfigControl.Image.Height);
            var op2 = new LayoutDataPoint(GeneralHelpers.OriginF, origin, _panelConfigControl.Image.Height);
            var op3 = new LayoutDataPoint(GeneralHelpers.OriginF, origin, _panelConfigControl.Image.Height);
            var op4 = new LayoutDataPoint(GeneralHelpers.OriginF, origin, _panelConfigControl.Image.Height);

            op1.Coordinates.AngleInDegrees = -25.98;
            op1.Coordinates.Distance = 229.12;
            op2.Coordinates.AngleInDegrees = -14.56;
            op2.Coordinates.Distance = 399.18;
            op3.Coordinates.AngleInDegrees = -27.33;
            op3.Coordinates.Distance = 439.68;
            op4.Coordinates.AngleInDegrees = -50.26;
            op4.Coordinates.Distance = 262.51;
            _panelConfigControl.LayoutDataPoints.Add(op1);
            _panelConfigControl.LayoutDataPoints.Add(op2);
            _panelConfigControl.LayoutDataPoints.Add(op3);
            _panelConfigControl.LayoutDataPoints.Add(op4);
            _panelConfigControl.EditingOptions = PanelEditingOptions.SetMajorAxis | PanelEditingOptions.AngleMeasure | PanelEditingOptions.CanMove;
            _panelConfigControl.Invalidate();
        }

        private Image GetSampleImage()
        {
            if (_sampleImage == null)
            {
                var assembly = GetType().Assembly;
                var imageStream =
                    assembly.GetManifestResourceStream(
                        "BrinoTra.Main.Resources.SolarPanelSample.jpg");
                try
                {
                    Image image = Image.FromStream(imageStream);

                    // Add text
                    string fontName = UserConfiguration.GetSingleton().ReportFontName;
                    using (var font = new Font(fontName, 60))
                    using (var graphics = Graphics.FromImage(image))
                    {
                        var text = Types.Resources.TextMessages.BrinoTraAssistant;
                        var sz = graphics.MeasureString(text, font);
                        var x = (image.Width - sz.Width) / 2;
                        var y = 275f;
                        graphics.DrawString(text, font, Brushes.White, x, y);
                        y += sz.Height + 5;
                        text = Resources.TextMessages.Sample;
                        sz = graphics.MeasureString(text, font);
                        x = (image.Width - sz.Width) / 2;
                        graphics.DrawString(text, font, Brushes.White, x, y);
                    }

                    _sampleImage = image;
                }
                finally
                {
                    if (imageStream != null)
                        imageStream.Dispose();
                }
            }
            return _sampleImage;
        }

        private void llSetDefaultIdealTilt_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            txtIdealTilt.Text = Math.Abs(_location.Latitude).ToString("0.####");
        }

        private void llSetDefaultIdealAzimuth_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            txtIdealAzimuth.Text = _location.Latitude >= 0 ? "180" : "0";
        }

        private void cmbReportType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_classIsInitializing) return;

            if (IsSelectedReportType("Ecological"))
            {
                SetTiltAngle(new TiltAngle(WellKnownTiltUse.UseEcological, 0));
            }
            else
            {
                SetTiltAngle(new TiltAngle(WellKnownTiltUse.UseLatitude, _location == null ? 0 : Math.Abs(_location.Latitude)));
            }
        }

        private void cbCompassAzimuth_CheckedChanged(object sender, EventArgs e)
        {
            if (_classIsInitializing) return;

            if (cbCompassAzimuth.Checked)
            {
                txtAzimuth.Enabled = false;
                txtCompassAzimuth.Enabled = true;
            }
            else
            {
                txtAzimuth.Enabled = true;
                txtCompassAzimuth.Enabled = false;
            }
        }

        private void txtTrueOrCompassAzimuth_TextChanged(object sender, EventArgs e)
        {
            if (_classIsInitializing) return;
            SynchronizeTrueAndCompassAzimuth(sender);
        }

        private void SynchronizeTrueAndCompassAzimuth(object sender)
        {
            if (_declinationData == null) return;

            TextBox updatingTextBox;
            TextBox destinationTextBox;
            var declinationInDegrees = _declinationData.InDegrees();
            var senderIsTrueAzimuth = (sender != null) ? sender.Equals(txtAzimuth) : txtAzimuth.Enabled;
            if (senderIsTrueAzimuth)
            {
                updatingTextBox = txtAzimuth;
                destinationTextBox = txtCompassAzimuth;
                declinationInDegrees = -declinationInDegrees;
            }
            else
            {
                updatingTextBox = txtCompassAzimuth;
                destinationTextBox = txtAzimuth;
            }

            errorAnalysis.Clear();
            try
            {
                double updatingValue = double.Parse(updatingTextBox.Text, CultureInfo.CurrentCulture);
                if (updatingValue < 0) {
                    errorAnalysis.SetError(updatingTextBox, Resources.TextMessages.MustBeGreaterThan0);
                }
                else if (updatingValue>=360) {
                    errorAnalysis.SetError(updatingTextBox, Resources.TextMessages.MustBeLessThan360);
                }
                else {
                    var destinationValue = Math.Round(updatingValue + declinationInDegrees, 1);
                    if (destinationValue < 0) destinationValue += 360;
                    else if (destinationValue >= 360) destinationValue -= 360;
                    destinationTextBox.Text = destinationValue.ToString("0.#",CultureInfo.CurrentCulture);
                }
            }
            catch
            {
                errorAnalysis.SetError(updatingTextBox, Resources.TextMessages.MustBeANumericValue);
            }
        }

        private void cmbLocationFinder_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_classIsInitializing) return;
            if (cmbLocationFinder.SelectedIndex != -1)
            {
                SetLocationEntryType(cmbLocationFinder.SelectedIndex);
            }
        }

        private void cbUseLatitude_CheckedChanged(object sender, EventArgs e)
        {
            if (_classIsInitializing) return;

            // Revalidate the report to ensure that the report edit page is filled with the current location
            _templateReference = null;
            var lat = _location == null ? 0 : Math.Abs(_location.Latitude);

            if (cbUseLatitude.Checked)
            {
                if (_tiltAngle.WellKnownTiltUse != WellKnownTiltUse.UseLatitude) {
                    SetTiltAngle(new TiltAngle(WellKnownTiltUse.UseLatitude, _location == null ? 0 : lat));
                }

            }
            else
            {
                txtTiltAngle.Enabled = true;
                _tiltAngle.WellKnownTiltUse = WellKnownTiltUse.Normal;
            }

            ValidateGeneralSettings(Report);
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            ReportEditorHelp();
        }

        private void ReportEditor_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ReportEditorHelp();
        }

        private void ReportEditorHelp()
        {
            Form frm = new Form();
            frm.CreateControl();

            if (_pageData[_currentPage].Title.Contains("Analysis")) {
                Help.ShowHelp(frm, GeneralHelpers.HelpFile, "Analysis_Report_Editor.html");
            } else if (_pageData[_currentPage].Title.Contains("Panels")) {
                Help.ShowHelp(frm, GeneralHelpers.HelpFile, "Panels_And_Inverters.html");
            } else if (_pageData[_currentPage].Title.Contains("Windowed")) {
                Help.ShowHelp(frm, GeneralHelpers.HelpFile, "Windowed_Access.html");
            } else if (_pageData[_currentPage].Title.Contains("Losses")) {
                Help.ShowHelp(frm, GeneralHelpers.HelpFile, "System_Losses_Categories.html");
            } else if (_pageData[_currentPage].Title.Contains("Array")) {
                Help.ShowHelp(frm, GeneralHelpers.HelpFile, "Array_Configuration.html");
            } else if (_pageData[_currentPage].Title.Contains("Hot Water")) {
                Help.ShowHelp(frm, GeneralHelpers.HelpFile, "Thermal_Settings.html");
            } else if (_pageData[_currentPage].Title.Contains("Energy Savings")) {
                Help.ShowHelp(frm, GeneralHelpers.HelpFile, "Thermal_Savings.html");
            } else {
                Help.ShowHelp(frm, GeneralHelpers.HelpFile, "General_Report_Editor.html");
            }
        }

        private void rbWeatherStation_CheckedChanged(object sender, EventArgs e) {
            if (_ignoreEvent > 0) return;
            lblClosestStation.Text = string.Empty;
            if (rbWeatherStation.Checked)
            {
                Report.AnalysisSettings.WeatherDataSource = WeatherDataSource.EnergyPlusWeatherStation;
                cbOverrideWeatherStation.Enabled = true;
            }
            else if (_location == null)
            {
                //No location yet - switch back to the weather station
                ++_ignoreEvent;
                rbWeatherStation.Checked = true;
                --_ignoreEvent;
            }
            else
            {
                //Present the user with the choice of NASA or built-in daily weather data input form
                var weatherForm = new DailyWeatherInput();
                weatherForm.InitializeWithNasa(_location.Latitude, _location.Longitude);
                var dr = weatherForm.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    var fm = weatherForm.WeatherDataSource;
                    switch (fm)
                    {
                        case WeatherDataSource.UserProvided:
                            Report.AnalysisSettings.WeatherDataSource = fm;
                            Report.AnalysisSettings.UserProvidedDailyWeatherData = weatherForm.DailyWeatherData;
                            Report.AnalysisSettings.UserProvidedDataDescription = weatherForm.DataSetName;
                            break;
                        default:
                            Report.AnalysisSettings.WeatherDataSource = fm;
                            Report.AnalysisSettings.UserProvidedDailyWeatherData = null;
                            break;
                    }
					cbOverrideWeatherStation.Checked = false;
					cbOverrideWeatherStation.Enabled = false;
                }
                else
                {
                    //User changed their mind - switch the WDF back to whatever it had before
                    if (Report.AnalysisSettings.WeatherDataSource == WeatherDataSource.EnergyPlusWeatherStation)
                    {
                        ++_ignoreEvent;
                        rbWeatherStation.Checked = true;
                        --_ignoreEvent;
                    }
                }
                weatherForm.Dispose();
            }
            UpdateLocation();
        }
    }
}
