using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Xml.Serialization;
using BrinoTra.Main;
using BrinoTra.Main.Properties;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using BrinoTra.Types;
using BrinoTra.Types.ChallengeResponse;
using BrinoTra.Types.ColumnCalculations;
using BrinoTra.Types.ReportHealth;
using BrinoTra.Types.ReportRendering;
using BrinoTra.Types.ReportWriter;
using BrinoTra.Types.Serialization;

// ReSharper disable ArrangeThisQualifier

namespace BrinoTra.Main
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mniFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mniQuickStart = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mniOpenReport = new System.Windows.Forms.ToolStripMenuItem();
            this.mniNewReport = new System.Windows.Forms.ToolStripMenuItem();
            this.mniEditReport = new System.Windows.Forms.ToolStripMenuItem();
            this.mniCloseReport = new System.Windows.Forms.ToolStripMenuItem();
            this.mniReportHealth = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.mniSaveCurrentReport = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSaveAsPDF = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSaveAsCSV = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSaveAsJpeg = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSaveAsExcel = new System.Windows.Forms.ToolStripMenuItem();
            this.mniExport = new System.Windows.Forms.ToolStripMenuItem();
            this.mniExportCleanPowerReport = new System.Windows.Forms.ToolStripMenuItem();
            this.mniExportHourlyShadingData = new System.Windows.Forms.ToolStripMenuItem();
            this.halfHourlySunAndPVProductionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mniExportAsHor = new System.Windows.Forms.ToolStripMenuItem();
            this.mniExportImages = new System.Windows.Forms.ToolStripMenuItem();
            this.mniPrintReport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mniExit = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mniCopyReportData = new System.Windows.Forms.ToolStripMenuItem();
            this.mniEditReport2 = new System.Windows.Forms.ToolStripMenuItem();
            this.traceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addTraceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mniReportManager = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTools = new System.Windows.Forms.ToolStripMenuItem();
            this.mniOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.mniOptimalOrientationTool = new System.Windows.Forms.ToolStripMenuItem();
            this.pluginsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolMenuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.mniView = new System.Windows.Forms.ToolStripMenuItem();
            this.mniFit = new System.Windows.Forms.ToolStripMenuItem();
            this.mniWidth = new System.Windows.Forms.ToolStripMenuItem();
            this.mni100 = new System.Windows.Forms.ToolStripMenuItem();
            this.mni90 = new System.Windows.Forms.ToolStripMenuItem();
            this.mni80 = new System.Windows.Forms.ToolStripMenuItem();
            this.mni70 = new System.Windows.Forms.ToolStripMenuItem();
            this.mni60 = new System.Windows.Forms.ToolStripMenuItem();
            this.mni50 = new System.Windows.Forms.ToolStripMenuItem();
            this.mni40 = new System.Windows.Forms.ToolStripMenuItem();
            this.mni30 = new System.Windows.Forms.ToolStripMenuItem();
            this.mni20 = new System.Windows.Forms.ToolStripMenuItem();
            this.mni10 = new System.Windows.Forms.ToolStripMenuItem();
            this.screenFontSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.biggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.smallerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.defaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mniLanguage = new System.Windows.Forms.ToolStripMenuItem();
            this.mniHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.contentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printableManualToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.brinoTraHomeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.onlineFAQToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mniChallengeResponse = new System.Windows.Forms.ToolStripMenuItem();
            this.alternateRegistrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.checkForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkForNewsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.diagnosticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetUserConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dlgOpenReport = new System.Windows.Forms.OpenFileDialog();
            this.dlgSaveReport = new System.Windows.Forms.SaveFileDialog();
            this.panMain = new System.Windows.Forms.Panel();
            this.panReport = new System.Windows.Forms.Panel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.ssReportHealth = new System.Windows.Forms.ToolStripStatusLabel();
            this.panTraces = new System.Windows.Forms.Panel();
            this.lvReportManagerImages = new System.Windows.Forms.ListView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mniAddTrace = new System.Windows.Forms.ToolStripMenuItem();
            this.mniEditTrace = new System.Windows.Forms.ToolStripMenuItem();
            this.mniDeleteTrace = new System.Windows.Forms.ToolStripMenuItem();
            this.ilTraceThumbnails = new System.Windows.Forms.ImageList(this.components);
            this.panEditLinks = new System.Windows.Forms.Panel();
            this.llDeleteTrace = new System.Windows.Forms.LinkLabel();
            this.llEditTrace = new System.Windows.Forms.LinkLabel();
            this.llAddTrace = new System.Windows.Forms.LinkLabel();
            this.btnSummaryPage = new System.Windows.Forms.Button();
            this.panPluginPageButtons = new System.Windows.Forms.Panel();
            this.btnPictureLayoutPage = new System.Windows.Forms.Button();
            this.btnTitlePage = new System.Windows.Forms.Button();
            this.panTopLabel = new System.Windows.Forms.Panel();
            this.pbCloseTraceManager = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panTop = new System.Windows.Forms.Panel();
            this.mainToolStrip = new System.Windows.Forms.ToolStrip();
            this.newToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.openToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.printToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.copyToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.dlgExportJpeg = new System.Windows.Forms.SaveFileDialog();
            this.dlgLoadTrace = new System.Windows.Forms.OpenFileDialog();
            this.ilReportHealth = new System.Windows.Forms.ImageList(this.components);
            this.dlgExportCSV = new System.Windows.Forms.SaveFileDialog();
            this.dlgSavePDF = new System.Windows.Forms.SaveFileDialog();
            this.dlgExportCleanPower = new System.Windows.Forms.SaveFileDialog();
            this.dlgFolderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            this.dlgExportHor = new System.Windows.Forms.SaveFileDialog();
            this.menuStrip1.SuspendLayout();
            this.panMain.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panTraces.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.panEditLinks.SuspendLayout();
            this.panTopLabel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbCloseTraceManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panTop.SuspendLayout();
            this.mainToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniFile,
            this.editToolStripMenuItem,
            this.traceToolStripMenuItem,
            this.mniTools,
            this.mniView,
            this.mniLanguage,
            this.mniHelp});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // mniFile
            // 
            this.mniFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniQuickStart,
            this.toolStripMenuItem1,
            this.mniOpenReport,
            this.mniNewReport,
            this.mniEditReport,
            this.mniCloseReport,
            this.mniReportHealth,
            this.toolStripMenuItem5,
            this.mniSaveCurrentReport,
            this.mniSaveAs,
            this.mniSaveAsPDF,
            this.mniSaveAsCSV,
            this.mniSaveAsJpeg,
            this.mniSaveAsExcel,
            this.mniExport,
            this.mniExportImages,
            this.mniPrintReport,
            this.toolStripMenuItem3,
            this.mniExit});
            this.mniFile.Name = "mniFile";
            resources.ApplyResources(this.mniFile, "mniFile");
            // 
            // mniQuickStart
            // 
            this.mniQuickStart.Name = "mniQuickStart";
            resources.ApplyResources(this.mniQuickStart, "mniQuickStart");
            this.mniQuickStart.Click += new System.EventHandler(this.quickStartToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // mniOpenReport
            // 
            this.mniOpenReport.Name = "mniOpenReport";
            resources.ApplyResources(this.mniOpenReport, "mniOpenReport");
            this.mniOpenReport.Click += new System.EventHandler(this.mniOpenReport_Click);
            // 
            // mniNewReport
            // 
            this.mniNewReport.Name = "mniNewReport";
            resources.ApplyResources(this.mniNewReport, "mniNewReport");
            this.mniNewReport.Click += new System.EventHandler(this.mniNewReport_Click);
            // 
            // mniEditReport
            // 
            this.mniEditReport.Name = "mniEditReport";
            resources.ApplyResources(this.mniEditReport, "mniEditReport");
            this.mniEditReport.Click += new System.EventHandler(this.editCurrentReportToolStripMenuItem_Click);
            // 
            // mniCloseReport
            // 
            this.mniCloseReport.Name = "mniCloseReport";
            resources.ApplyResources(this.mniCloseReport, "mniCloseReport");
            this.mniCloseReport.Click += new System.EventHandler(this.mniCloseReport_Click);
            // 
            // mniReportHealth
            // 
            this.mniReportHealth.Name = "mniReportHealth";
            resources.ApplyResources(this.mniReportHealth, "mniReportHealth");
            this.mniReportHealth.Click += new System.EventHandler(this.mniReportHealth_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            // 
            // mniSaveCurrentReport
            // 
            this.mniSaveCurrentReport.Name = "mniSaveCurrentReport";
            resources.ApplyResources(this.mniSaveCurrentReport, "mniSaveCurrentReport");
            this.mniSaveCurrentReport.Click += new System.EventHandler(this.mniSaveCurrentReport_Click);
            // 
            // mniSaveAs
            // 
            this.mniSaveAs.Name = "mniSaveAs";
            resources.ApplyResources(this.mniSaveAs, "mniSaveAs");
            this.mniSaveAs.Click += new System.EventHandler(this.mniSaveAs_Click);
            // 
            // mniSaveAsPDF
            // 
            this.mniSaveAsPDF.Name = "mniSaveAsPDF";
            resources.ApplyResources(this.mniSaveAsPDF, "mniSaveAsPDF");
            this.mniSaveAsPDF.Click += new System.EventHandler(this.mniSavePDF_Click);
            // 
            // mniSaveAsCSV
            // 
            this.mniSaveAsCSV.Name = "mniSaveAsCSV";
            resources.ApplyResources(this.mniSaveAsCSV, "mniSaveAsCSV");
            this.mniSaveAsCSV.Click += new System.EventHandler(this.mniSaveAsCSV_Click);
            // 
            // mniSaveAsJpeg
            // 
            this.mniSaveAsJpeg.Name = "mniSaveAsJpeg";
            resources.ApplyResources(this.mniSaveAsJpeg, "mniSaveAsJpeg");
            this.mniSaveAsJpeg.Click += new System.EventHandler(this.saveAsJpegToolStripMenuItem_Click);
            // 
            // mniSaveAsExcel
            // 
            this.mniSaveAsExcel.Name = "mniSaveAsExcel";
            resources.ApplyResources(this.mniSaveAsExcel, "mniSaveAsExcel");
            // 
            // mniExport
            // 
            this.mniExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniExportCleanPowerReport,
            this.mniExportHourlyShadingData,
            this.halfHourlySunAndPVProductionToolStripMenuItem,
            this.mniExportAsHor});
            this.mniExport.Name = "mniExport";
            resources.ApplyResources(this.mniExport, "mniExport");
            // 
            // mniExportCleanPowerReport
            // 
            this.mniExportCleanPowerReport.Name = "mniExportCleanPowerReport";
            resources.ApplyResources(this.mniExportCleanPowerReport, "mniExportCleanPowerReport");
            this.mniExportCleanPowerReport.Click += new System.EventHandler(this.cleanPowerReportToolStripMenuItem_Click);
            // 
            // mniExportHourlyShadingData
            // 
            this.mniExportHourlyShadingData.Name = "mniExportHourlyShadingData";
            resources.ApplyResources(this.mniExportHourlyShadingData, "mniExportHourlyShadingData");
            this.mniExportHourlyShadingData.Click += new System.EventHandler(this.mniExportHourlyShadingData_Click);
            // 
            // halfHourlySunAndPVProductionToolStripMenuItem
            // 
            this.halfHourlySunAndPVProductionToolStripMenuItem.Name = "halfHourlySunAndPVProductionToolStripMenuItem";
            resources.ApplyResources(this.halfHourlySunAndPVProductionToolStripMenuItem, "halfHourlySunAndPVProductionToolStripMenuItem");
            this.halfHourlySunAndPVProductionToolStripMenuItem.Click += new System.EventHandler(this.HourlySunAndPVProductionToolStripMenuItem_Click);
            // 
            // mniExportAsHor
            // 
            this.mniExportAsHor.Name = "mniExportAsHor";
            resources.ApplyResources(this.mniExportAsHor, "mniExportAsHor");
            this.mniExportAsHor.Click += new System.EventHandler(this.MenuItemExportAsHorClick);
            // 
            // mniExportImages
            // 
            this.mniExportImages.Name = "mniExportImages";
            resources.ApplyResources(this.mniExportImages, "mniExportImages");
            this.mniExportImages.Click += new System.EventHandler(this.MniExportImagesClick);
            // 
            // mniPrintReport
            // 
            resources.ApplyResources(this.mniPrintReport, "mniPrintReport");
            this.mniPrintReport.Name = "mniPrintReport";
            this.mniPrintReport.Click += new System.EventHandler(this.mniPrintReport_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // mniExit
            // 
            this.mniExit.Name = "mniExit";
            resources.ApplyResources(this.mniExit, "mniExit");
            this.mniExit.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniCopyReportData,
            this.mniEditReport2});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            // 
            // mniCopyReportData
            // 
            this.mniCopyReportData.Name = "mniCopyReportData";
            resources.ApplyResources(this.mniCopyReportData, "mniCopyReportData");
            this.mniCopyReportData.Click += new System.EventHandler(this.mniCopyReportData_Click);
            // 
            // mniEditReport2
            // 
            this.mniEditReport2.Name = "mniEditReport2";
            resources.ApplyResources(this.mniEditReport2, "mniEditReport2");
            this.mniEditReport2.Click += new System.EventHandler(this.editCurrentReportToolStripMenuItem_Click);
            // 
            // traceToolStripMenuItem
            // 
            this.traceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addTraceToolStripMenuItem,
            this.mniReportManager});
            this.traceToolStripMenuItem.Name = "traceToolStripMenuItem";
            resources.ApplyResources(this.traceToolStripMenuItem, "traceToolStripMenuItem");
            // 
            // addTraceToolStripMenuItem
            // 
            this.addTraceToolStripMenuItem.Name = "addTraceToolStripMenuItem";
            resources.ApplyResources(this.addTraceToolStripMenuItem, "addTraceToolStripMenuItem");
            this.addTraceToolStripMenuItem.Click += new System.EventHandler(this.addTraceToolStripMenuItem_Click);
            // 
            // mniReportManager
            // 
            this.mniReportManager.Name = "mniReportManager";
            resources.ApplyResources(this.mniReportManager, "mniReportManager");
            this.mniReportManager.Click += new System.EventHandler(this.mniReportManager_Click);
            // 
            // mniTools
            // 
            this.mniTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniOptions,
            this.mniOptimalOrientationTool,
            this.pluginsToolStripMenuItem,
            this.toolMenuSeparator});
            this.mniTools.Name = "mniTools";
            resources.ApplyResources(this.mniTools, "mniTools");
            // 
            // mniOptions
            // 
            this.mniOptions.Name = "mniOptions";
            resources.ApplyResources(this.mniOptions, "mniOptions");
            this.mniOptions.Click += new System.EventHandler(this.mniOptions_Click);
            // 
            // mniOptimalOrientationTool
            // 
            this.mniOptimalOrientationTool.Name = "mniOptimalOrientationTool";
            resources.ApplyResources(this.mniOptimalOrientationTool, "mniOptimalOrientationTool");
            this.mniOptimalOrientationTool.Click += new System.EventHandler(this.optimalOrientationToolToolStripMenuItem_Click);
            // 
            // pluginsToolStripMenuItem
            // 
            this.pluginsToolStripMenuItem.Name = "pluginsToolStripMenuItem";
            resources.ApplyResources(this.pluginsToolStripMenuItem, "pluginsToolStripMenuItem");
            this.pluginsToolStripMenuItem.Click += new System.EventHandler(this.pluginsToolStripMenuItem_Click);
            // 
            // toolMenuSeparator
            // 
            this.toolMenuSeparator.Name = "toolMenuSeparator";
            resources.ApplyResources(this.toolMenuSeparator, "toolMenuSeparator");
            // 
            // mniView
            // 
            this.mniView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniFit,
            this.mniWidth,
            this.mni100,
            this.mni90,
            this.mni80,
            this.mni70,
            this.mni60,
            this.mni50,
            this.mni40,
            this.mni30,
            this.mni20,
            this.mni10,
            this.screenFontSizeToolStripMenuItem});
            this.mniView.Name = "mniView";
            resources.ApplyResources(this.mniView, "mniView");
            // 
            // mniFit
            // 
            this.mniFit.Checked = true;
            this.mniFit.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mniFit.Name = "mniFit";
            resources.ApplyResources(this.mniFit, "mniFit");
            this.mniFit.Click += new System.EventHandler(this.ZoomReportView);
            // 
            // mniWidth
            // 
            this.mniWidth.Name = "mniWidth";
            resources.ApplyResources(this.mniWidth, "mniWidth");
            this.mniWidth.Click += new System.EventHandler(this.ZoomReportView);
            // 
            // mni100
            // 
            this.mni100.Name = "mni100";
            resources.ApplyResources(this.mni100, "mni100");
            this.mni100.Click += new System.EventHandler(this.ZoomReportView);
            // 
            // mni90
            // 
            this.mni90.Name = "mni90";
            resources.ApplyResources(this.mni90, "mni90");
            this.mni90.Click += new System.EventHandler(this.ZoomReportView);
            // 
            // mni80
            // 
            this.mni80.Name = "mni80";
            resources.ApplyResources(this.mni80, "mni80");
            this.mni80.Click += new System.EventHandler(this.ZoomReportView);
            // 
            // mni70
            // 
            this.mni70.Name = "mni70";
            resources.ApplyResources(this.mni70, "mni70");
            this.mni70.Click += new System.EventHandler(this.ZoomReportView);
            // 
            // mni60
            // 
            this.mni60.Name = "mni60";
            resources.ApplyResources(this.mni60, "mni60");
            this.mni60.Click += new System.EventHandler(this.ZoomReportView);
            // 
            // mni50
            // 
            this.mni50.Name = "mni50";
            resources.ApplyResources(this.mni50, "mni50");
            this.mni50.Click += new System.EventHandler(this.ZoomReportView);
            // 
            // mni40
            // 
            this.mni40.Name = "mni40";
            resources.ApplyResources(this.mni40, "mni40");
            this.mni40.Click += new System.EventHandler(this.ZoomReportView);
            // 
            // mni30
            // 
            this.mni30.Name = "mni30";
            resources.ApplyResources(this.mni30, "mni30");
            this.mni30.Click += new System.EventHandler(this.ZoomReportView);
            // 
            // mni20
            // 
            this.mni20.Name = "mni20";
            resources.ApplyResources(this.mni20, "mni20");
            this.mni20.Click += new System.EventHandler(this.ZoomReportView);
            // 
            // mni10
            // 
            this.mni10.Name = "mni10";
            resources.ApplyResources(this.mni10, "mni10");
            this.mni10.Click += new System.EventHandler(this.ZoomReportView);
            // 
            // screenFontSizeToolStripMenuItem
            // 
            this.screenFontSizeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.biggerToolStripMenuItem,
            this.smallerToolStripMenuItem,
            this.defaultToolStripMenuItem});
            this.screenFontSizeToolStripMenuItem.Name = "screenFontSizeToolStripMenuItem";
            resources.ApplyResources(this.screenFontSizeToolStripMenuItem, "screenFontSizeToolStripMenuItem");
            // 
            // biggerToolStripMenuItem
            // 
            this.biggerToolStripMenuItem.Name = "biggerToolStripMenuItem";
            resources.ApplyResources(this.biggerToolStripMenuItem, "biggerToolStripMenuItem");
            this.biggerToolStripMenuItem.Click += new System.EventHandler(this.biggerToolStripMenuItem_Click);
            // 
            // smallerToolStripMenuItem
            // 
            this.smallerToolStripMenuItem.Name = "smallerToolStripMenuItem";
            resources.ApplyResources(this.smallerToolStripMenuItem, "smallerToolStripMenuItem");
            this.smallerToolStripMenuItem.Click += new System.EventHandler(this.smallerToolStripMenuItem_Click);
            // 
            // defaultToolStripMenuItem
            // 
            this.defaultToolStripMenuItem.Name = "defaultToolStripMenuItem";
            resources.ApplyResources(this.defaultToolStripMenuItem, "defaultToolStripMenuItem");
            this.defaultToolStripMenuItem.Click += new System.EventHandler(this.defaultToolStripMenuItem_Click);
            // 
            // mniLanguage
            // 
            this.mniLanguage.Name = "mniLanguage";
            resources.ApplyResources(this.mniLanguage, "mniLanguage");
            // 
            // mniHelp
            // 
            this.mniHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contentsToolStripMenuItem,
            this.printableManualToolStripMenuItem,
            this.toolStripSeparator6,
            this.brinoTraHomeToolStripMenuItem,
            this.onlineFAQToolStripMenuItem,
            this.toolStripSeparator5,
            this.mniChallengeResponse,
            this.alternateRegistrationToolStripMenuItem,
            this.toolStripMenuItem2,
            this.checkForUpdatesToolStripMenuItem,
            this.checkForNewsToolStripMenuItem,
            this.toolStripSeparator4,
            this.diagnosticsToolStripMenuItem,
            this.resetUserConfigurationToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.mniHelp.Name = "mniHelp";
            resources.ApplyResources(this.mniHelp, "mniHelp");
            // 
            // contentsToolStripMenuItem
            // 
            this.contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
            resources.ApplyResources(this.contentsToolStripMenuItem, "contentsToolStripMenuItem");
            this.contentsToolStripMenuItem.Click += new System.EventHandler(this.contentsToolStripMenuItem_Click);
            // 
            // printableManualToolStripMenuItem
            // 
            this.printableManualToolStripMenuItem.Name = "printableManualToolStripMenuItem";
            resources.ApplyResources(this.printableManualToolStripMenuItem, "printableManualToolStripMenuItem");
            this.printableManualToolStripMenuItem.Click += new System.EventHandler(this.printableManualToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // brinoTraHomeToolStripMenuItem
            // 
            this.brinoTraHomeToolStripMenuItem.Name = "brinoTraHomeToolStripMenuItem";
            resources.ApplyResources(this.brinoTraHomeToolStripMenuItem, "brinoTraHomeToolStripMenuItem");
            this.brinoTraHomeToolStripMenuItem.Click += new System.EventHandler(this.brinoTraHomeToolStripMenuItem_Click);
            // 
            // onlineFAQToolStripMenuItem
            // 
            this.onlineFAQToolStripMenuItem.Name = "onlineFAQToolStripMenuItem";
            resources.ApplyResources(this.onlineFAQToolStripMenuItem, "onlineFAQToolStripMenuItem");
            this.onlineFAQToolStripMenuItem.Click += new System.EventHandler(this.onlineFAQToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // mniChallengeResponse
            // 
            this.mniChallengeResponse.Name = "mniChallengeResponse";
            resources.ApplyResources(this.mniChallengeResponse, "mniChallengeResponse");
            this.mniChallengeResponse.Click += new System.EventHandler(this.mniChallengeResponse_Click);
            // 
            // alternateRegistrationToolStripMenuItem
            // 
            this.alternateRegistrationToolStripMenuItem.Name = "alternateRegistrationToolStripMenuItem";
            resources.ApplyResources(this.alternateRegistrationToolStripMenuItem, "alternateRegistrationToolStripMenuItem");
            this.alternateRegistrationToolStripMenuItem.Click += new System.EventHandler(this.alternateRegistrationToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // checkForUpdatesToolStripMenuItem
            // 
            this.checkForUpdatesToolStripMenuItem.Name = "checkForUpdatesToolStripMenuItem";
            resources.ApplyResources(this.checkForUpdatesToolStripMenuItem, "checkForUpdatesToolStripMenuItem");
            this.checkForUpdatesToolStripMenuItem.Click += new System.EventHandler(this.checkForUpdatesToolStripMenuItem_Click);
            // 
            // checkForNewsToolStripMenuItem
            // 
            this.checkForNewsToolStripMenuItem.Name = "checkForNewsToolStripMenuItem";
            resources.ApplyResources(this.checkForNewsToolStripMenuItem, "checkForNewsToolStripMenuItem");
            this.checkForNewsToolStripMenuItem.Click += new System.EventHandler(this.checkForNewsToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // diagnosticsToolStripMenuItem
            // 
            this.diagnosticsToolStripMenuItem.Name = "diagnosticsToolStripMenuItem";
            resources.ApplyResources(this.diagnosticsToolStripMenuItem, "diagnosticsToolStripMenuItem");
            this.diagnosticsToolStripMenuItem.Click += new System.EventHandler(this.diagnosticsToolStripMenuItem_Click);
            // 
            // resetUserConfigurationToolStripMenuItem
            // 
            this.resetUserConfigurationToolStripMenuItem.Name = "resetUserConfigurationToolStripMenuItem";
            resources.ApplyResources(this.resetUserConfigurationToolStripMenuItem, "resetUserConfigurationToolStripMenuItem");
            this.resetUserConfigurationToolStripMenuItem.Click += new System.EventHandler(this.resetTheUserConfigFileToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // dlgOpenReport
            // 
            resources.ApplyResources(this.dlgOpenReport, "dlgOpenReport");
            // 
            // dlgSaveReport
            // 
            this.dlgSaveReport.DefaultExt = "xml";
            resources.ApplyResources(this.dlgSaveReport, "dlgSaveReport");
            // 
            // panMain
            // 
            resources.ApplyResources(this.panMain, "panMain");
            this.panMain.Controls.Add(this.panReport);
            this.panMain.Controls.Add(this.statusStrip1);
            this.panMain.Controls.Add(this.panTraces);
            this.panMain.Controls.Add(this.panTop);
            this.panMain.Name = "panMain";
            this.panMain.Scroll += new System.Windows.Forms.ScrollEventHandler(this.panMain_Scroll);
            // 
            // panReport
            // 
            resources.ApplyResources(this.panReport, "panReport");
            this.panReport.Name = "panReport";
            this.panReport.Scroll += new System.Windows.Forms.ScrollEventHandler(this.panReport_Scroll);
            this.panReport.Resize += new System.EventHandler(this.panReport_Resize);
            // 
            // statusStrip1
            // 
            this.statusStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ssReportHealth});
            this.statusStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // ssReportHealth
            // 
            this.ssReportHealth.Name = "ssReportHealth";
            this.ssReportHealth.Padding = new System.Windows.Forms.Padding(0, 0, 25, 0);
            resources.ApplyResources(this.ssReportHealth, "ssReportHealth");
            this.ssReportHealth.Click += new System.EventHandler(this.ssReportHealth_Click);
            this.ssReportHealth.MouseEnter += new System.EventHandler(this.ssReportHealth_MouseEnter);
            this.ssReportHealth.MouseLeave += new System.EventHandler(this.ssReportHealth_MouseLeave);
            // 
            // panTraces
            // 
            this.panTraces.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panTraces.Controls.Add(this.lvReportManagerImages);
            this.panTraces.Controls.Add(this.panEditLinks);
            this.panTraces.Controls.Add(this.btnSummaryPage);
            this.panTraces.Controls.Add(this.panPluginPageButtons);
            this.panTraces.Controls.Add(this.btnPictureLayoutPage);
            this.panTraces.Controls.Add(this.btnTitlePage);
            this.panTraces.Controls.Add(this.panTopLabel);
            resources.ApplyResources(this.panTraces, "panTraces");
            this.panTraces.Name = "panTraces";
            // 
            // lvReportManagerImages
            // 
            this.lvReportManagerImages.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvReportManagerImages.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvReportManagerImages.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.lvReportManagerImages, "lvReportManagerImages");
            this.lvReportManagerImages.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvReportManagerImages.LargeImageList = this.ilTraceThumbnails;
            this.lvReportManagerImages.Name = "lvReportManagerImages";
            this.lvReportManagerImages.UseCompatibleStateImageBehavior = false;
            this.lvReportManagerImages.SelectedIndexChanged += new System.EventHandler(this.lvReportManager_SelectedIndexChanged);
            this.lvReportManagerImages.DoubleClick += new System.EventHandler(this.lvReportManager_DoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniAddTrace,
            this.mniEditTrace,
            this.mniDeleteTrace});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // mniAddTrace
            // 
            this.mniAddTrace.Name = "mniAddTrace";
            resources.ApplyResources(this.mniAddTrace, "mniAddTrace");
            this.mniAddTrace.Click += new System.EventHandler(this.mniAddTrace_Click);
            // 
            // mniEditTrace
            // 
            this.mniEditTrace.Name = "mniEditTrace";
            resources.ApplyResources(this.mniEditTrace, "mniEditTrace");
            this.mniEditTrace.Click += new System.EventHandler(this.mniEditTrace_Click);
            // 
            // mniDeleteTrace
            // 
            this.mniDeleteTrace.Name = "mniDeleteTrace";
            resources.ApplyResources(this.mniDeleteTrace, "mniDeleteTrace");
            this.mniDeleteTrace.Click += new System.EventHandler(this.mniDeleteTrace_Click);
            // 
            // ilTraceThumbnails
            // 
            this.ilTraceThumbnails.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.ilTraceThumbnails, "ilTraceThumbnails");
            this.ilTraceThumbnails.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panEditLinks
            // 
            this.panEditLinks.BackColor = System.Drawing.Color.White;
            this.panEditLinks.Controls.Add(this.llDeleteTrace);
            this.panEditLinks.Controls.Add(this.llEditTrace);
            this.panEditLinks.Controls.Add(this.llAddTrace);
            resources.ApplyResources(this.panEditLinks, "panEditLinks");
            this.panEditLinks.Name = "panEditLinks";
            // 
            // llDeleteTrace
            // 
            resources.ApplyResources(this.llDeleteTrace, "llDeleteTrace");
            this.llDeleteTrace.Name = "llDeleteTrace";
            this.llDeleteTrace.TabStop = true;
            this.llDeleteTrace.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llDeleteTrace_LinkClicked);
            // 
            // llEditTrace
            // 
            resources.ApplyResources(this.llEditTrace, "llEditTrace");
            this.llEditTrace.Name = "llEditTrace";
            this.llEditTrace.TabStop = true;
            this.llEditTrace.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llEditTrace_LinkClicked);
            // 
            // llAddTrace
            // 
            resources.ApplyResources(this.llAddTrace, "llAddTrace");
            this.llAddTrace.Name = "llAddTrace";
            this.llAddTrace.TabStop = true;
            this.llAddTrace.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llAddTrace_LinkClicked);
            // 
            // btnSummaryPage
            // 
            resources.ApplyResources(this.btnSummaryPage, "btnSummaryPage");
            this.btnSummaryPage.Name = "btnSummaryPage";
            this.btnSummaryPage.UseVisualStyleBackColor = true;
            this.btnSummaryPage.Click += new System.EventHandler(this.btnSummaryPage_Click);
            // 
            // panPluginPageButtons
            // 
            resources.ApplyResources(this.panPluginPageButtons, "panPluginPageButtons");
            this.panPluginPageButtons.Name = "panPluginPageButtons";
            // 
            // btnPictureLayoutPage
            // 
            resources.ApplyResources(this.btnPictureLayoutPage, "btnPictureLayoutPage");
            this.btnPictureLayoutPage.Name = "btnPictureLayoutPage";
            this.btnPictureLayoutPage.UseVisualStyleBackColor = true;
            this.btnPictureLayoutPage.Click += new System.EventHandler(this.btnPictureLayoutPage_Click);
            // 
            // btnTitlePage
            // 
            resources.ApplyResources(this.btnTitlePage, "btnTitlePage");
            this.btnTitlePage.Name = "btnTitlePage";
            this.btnTitlePage.UseVisualStyleBackColor = true;
            this.btnTitlePage.Click += new System.EventHandler(this.btnTitlePage_Click);
            // 
            // panTopLabel
            // 
            this.panTopLabel.BackColor = System.Drawing.Color.White;
            this.panTopLabel.Controls.Add(this.pbCloseTraceManager);
            this.panTopLabel.Controls.Add(this.label2);
            this.panTopLabel.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.panTopLabel, "panTopLabel");
            this.panTopLabel.Name = "panTopLabel";
            // 
            // pbCloseTraceManager
            // 
            this.pbCloseTraceManager.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.pbCloseTraceManager, "pbCloseTraceManager");
            this.pbCloseTraceManager.Name = "pbCloseTraceManager";
            this.pbCloseTraceManager.TabStop = false;
            this.pbCloseTraceManager.Click += new System.EventHandler(this.imgCloseReportManager_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // panTop
            // 
            resources.ApplyResources(this.panTop, "panTop");
            this.panTop.Controls.Add(this.mainToolStrip);
            this.panTop.Name = "panTop";
            // 
            // mainToolStrip
            // 
            resources.ApplyResources(this.mainToolStrip, "mainToolStrip");
            this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripButton,
            this.openToolStripButton,
            this.saveToolStripButton,
            this.toolStripSeparator2,
            this.printToolStripButton,
            this.toolStripSeparator,
            this.copyToolStripButton,
            this.toolStripSeparator1});
            this.mainToolStrip.Name = "mainToolStrip";
            // 
            // newToolStripButton
            // 
            this.newToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.newToolStripButton, "newToolStripButton");
            this.newToolStripButton.Name = "newToolStripButton";
            this.newToolStripButton.Click += new System.EventHandler(this.newToolStripButton_Click);
            // 
            // openToolStripButton
            // 
            this.openToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.openToolStripButton, "openToolStripButton");
            this.openToolStripButton.Name = "openToolStripButton";
            this.openToolStripButton.Click += new System.EventHandler(this.openToolStripButton_Click);
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.saveToolStripButton, "saveToolStripButton");
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Click += new System.EventHandler(this.mniSaveCurrentReport_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // printToolStripButton
            // 
            this.printToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.printToolStripButton, "printToolStripButton");
            this.printToolStripButton.Name = "printToolStripButton";
            this.printToolStripButton.Click += new System.EventHandler(this.mniPrintReport_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            resources.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
            // 
            // copyToolStripButton
            // 
            this.copyToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.copyToolStripButton, "copyToolStripButton");
            this.copyToolStripButton.Name = "copyToolStripButton";
            this.copyToolStripButton.Click += new System.EventHandler(this.mniCopyReportData_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // printDocument1
            // 
            this.printDocument1.DocumentName = "Solar Report";
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
            // 
            // printDialog1
            // 
            this.printDialog1.Document = this.printDocument1;
            this.printDialog1.UseEXDialog = true;
            // 
            // dlgExportJpeg
            // 
            resources.ApplyResources(this.dlgExportJpeg, "dlgExportJpeg");
            // 
            // dlgLoadTrace
            // 
            resources.ApplyResources(this.dlgLoadTrace, "dlgLoadTrace");
            // 
            // ilReportHealth
            // 
            this.ilReportHealth.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilReportHealth.ImageStream")));
            this.ilReportHealth.TransparentColor = System.Drawing.Color.Transparent;
            this.ilReportHealth.Images.SetKeyName(0, "HealthOk.jpg");
            this.ilReportHealth.Images.SetKeyName(1, "HealthWarning.jpg");
            this.ilReportHealth.Images.SetKeyName(2, "HealthError.jpg");
            // 
            // dlgExportCSV
            // 
            this.dlgExportCSV.DefaultExt = "csv";
            resources.ApplyResources(this.dlgExportCSV, "dlgExportCSV");
            this.dlgExportCSV.SupportMultiDottedExtensions = true;
            // 
            // dlgSavePDF
            // 
            this.dlgSavePDF.DefaultExt = "pdf";
            resources.ApplyResources(this.dlgSavePDF, "dlgSavePDF");
            // 
            // dlgExportCleanPower
            // 
            resources.ApplyResources(this.dlgExportCleanPower, "dlgExportCleanPower");
            // 
            // dlgExportHor
            // 
            resources.ApplyResources(this.dlgExportHor, "dlgExportHor");
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panMain);
            this.Controls.Add(this.menuStrip1);
            this.DoubleBuffered = true;
            this.Name = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.MainForm_DragOver);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MainForm_HelpRequested);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.panMain.ResumeLayout(false);
            this.panMain.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panTraces.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.panEditLinks.ResumeLayout(false);
            this.panEditLinks.PerformLayout();
            this.panTopLabel.ResumeLayout(false);
            this.panTopLabel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbCloseTraceManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panTop.ResumeLayout(false);
            this.panTop.PerformLayout();
            this.mainToolStrip.ResumeLayout(false);
            this.mainToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mniFile;
        private System.Windows.Forms.ToolStripMenuItem mniQuickStart;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mniExit;
        private System.Windows.Forms.ToolStripMenuItem mniHelp;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem brinoTraHomeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem mniOpenReport;
        private System.Windows.Forms.ToolStripMenuItem mniPrintReport;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.OpenFileDialog dlgOpenReport;
        private System.Windows.Forms.ToolStripMenuItem mniSaveCurrentReport;
        private System.Windows.Forms.SaveFileDialog dlgSaveReport;
        private System.Windows.Forms.Panel panMain;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private System.Windows.Forms.PrintDialog printDialog1;
        private System.Windows.Forms.ToolStripMenuItem mniTools;
        private System.Windows.Forms.Panel panReport;
        private System.Windows.Forms.Panel panTop;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripMenuItem mniExport;
        private System.Windows.Forms.ToolStripMenuItem mniExportCleanPowerReport;
        private System.Windows.Forms.ToolStripMenuItem mniOptions;
        private System.Windows.Forms.SaveFileDialog dlgExportJpeg;
        private System.Windows.Forms.ToolStripMenuItem mniExportHourlyShadingData;
        private System.Windows.Forms.SaveFileDialog dlgExportCSV;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mniCopyReportData;
        private System.Windows.Forms.ToolStripMenuItem mniChallengeResponse;
        private System.Windows.Forms.ToolStripMenuItem checkForUpdatesToolStripMenuItem;
        private System.Windows.Forms.ToolStrip mainToolStrip;
        private System.Windows.Forms.ToolStripButton newToolStripButton;
        private System.Windows.Forms.ToolStripButton openToolStripButton;
        private System.Windows.Forms.ToolStripButton saveToolStripButton;
        private System.Windows.Forms.ToolStripButton printToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private System.Windows.Forms.ToolStripButton copyToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.OpenFileDialog dlgLoadTrace;
        private System.Windows.Forms.ToolStripMenuItem traceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addTraceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mniReportManager;
        private System.Windows.Forms.Panel panTraces;
        private System.Windows.Forms.Panel panEditLinks;
        private System.Windows.Forms.ListView lvReportManagerImages;
        private System.Windows.Forms.Panel panTopLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.LinkLabel llDeleteTrace;
        private System.Windows.Forms.LinkLabel llEditTrace;
        private System.Windows.Forms.LinkLabel llAddTrace;
        private System.Windows.Forms.PictureBox pbCloseTraceManager;
        private System.Windows.Forms.ImageList ilTraceThumbnails;
        private System.Windows.Forms.ToolStripMenuItem mniReportHealth;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mniAddTrace;
        private System.Windows.Forms.ToolStripMenuItem mniEditTrace;
        private System.Windows.Forms.ToolStripMenuItem mniDeleteTrace;
        private System.Windows.Forms.Button btnTitlePage;
        private System.Windows.Forms.Button btnSummaryPage;
        private System.Windows.Forms.Button btnPictureLayoutPage;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ImageList ilReportHealth;
        private System.Windows.Forms.ToolStripMenuItem mniNewReport;
        private System.Windows.Forms.ToolStripMenuItem mniEditReport;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem mniSaveAs;
        private System.Windows.Forms.ToolStripStatusLabel ssReportHealth;
        private System.Windows.Forms.ToolStripMenuItem mniView;
        private System.Windows.Forms.ToolStripMenuItem mniCloseReport;
        private System.Windows.Forms.ToolStripMenuItem mniSaveAsPDF;
        private System.Windows.Forms.SaveFileDialog dlgSavePDF;
        private System.Windows.Forms.ToolStripMenuItem diagnosticsToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog dlgExportCleanPower;
        private System.Windows.Forms.ToolStripMenuItem checkForNewsToolStripMenuItem;
        private System.Windows.Forms.Panel panPluginPageButtons;
        private System.Windows.Forms.ToolStripMenuItem mniOptimalOrientationTool;
        private System.Windows.Forms.ToolStripSeparator toolMenuSeparator;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem resetUserConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pluginsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mniSaveAsJpeg;
        private System.Windows.Forms.ToolStripMenuItem contentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem onlineFAQToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem mniEditReport2;
        private System.Windows.Forms.ToolStripMenuItem mniSaveAsExcel;
        private System.Windows.Forms.ToolStripMenuItem mniExportImages;
        private System.Windows.Forms.FolderBrowserDialog dlgFolderBrowser;
        private System.Windows.Forms.ToolStripMenuItem mniLanguage;
        private System.Windows.Forms.ToolStripMenuItem mniExportAsHor;
        private System.Windows.Forms.SaveFileDialog dlgExportHor;
        private System.Windows.Forms.ToolStripMenuItem printableManualToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mniFit;
        private System.Windows.Forms.ToolStripMenuItem mniWidth;
        private System.Windows.Forms.ToolStripMenuItem mni100;
        private System.Windows.Forms.ToolStripMenuItem mni90;
        private System.Windows.Forms.ToolStripMenuItem mni80;
        private System.Windows.Forms.ToolStripMenuItem mni70;
        private System.Windows.Forms.ToolStripMenuItem mni60;
        private System.Windows.Forms.ToolStripMenuItem mni50;
        private System.Windows.Forms.ToolStripMenuItem mni40;
        private System.Windows.Forms.ToolStripMenuItem mni30;
        private System.Windows.Forms.ToolStripMenuItem mni20;
        private System.Windows.Forms.ToolStripMenuItem mni10;
        private System.Windows.Forms.ToolStripMenuItem halfHourlySunAndPVProductionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem screenFontSizeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem biggerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem smallerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem defaultToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem alternateRegistrationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mniSaveAsCSV;

        readonly List<ReportType> _pluginReportEditorTypes = new List<ReportType>();
        readonly Dictionary<string, PluginPageDescription> _pluginPageData = new Dictionary<string, PluginPageDescription>();
        readonly List<HealthEntryValidate> _healthEntryValidateList = new List<HealthEntryValidate>();
        readonly int[] _zoomValue = { -1, 0, 100, 90, 80, 70, 60, 50, 40, 30, 20, 10 };
        readonly string[] activeLanguages = { "en-US", "es-ES", "fr-FR", "de-DE" };

    }
}
