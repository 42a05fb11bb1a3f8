using System;

namespace PVTool
{
    public class ReportEditorDerate : System.Windows.Forms.Form
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PVTool.ReportEditorDerate));
            this.panDerateSettings = new System.Windows.Forms.Panel();
            this.panDerateRadioButtons = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.radDerateInverter = new System.Windows.Forms.RadioButton();
            this.radDerateComponents = new System.Windows.Forms.RadioButton();
            this.label42 = new System.Windows.Forms.Label();
            this.radDerateSystem = new System.Windows.Forms.RadioButton();
            this.label41 = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.panDerateComponents = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbUseDefaultValues = new System.Windows.Forms.CheckBox();
            this.tableDerateFactors = new System.Windows.Forms.TableLayoutPanel();
            this.label43 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.label45 = new System.Windows.Forms.Label();
            this.label47 = new System.Windows.Forms.Label();
            this.label46 = new System.Windows.Forms.Label();
            this.label48 = new System.Windows.Forms.Label();
            this.label49 = new System.Windows.Forms.Label();
            this.label50 = new System.Windows.Forms.Label();
            this.label51 = new System.Windows.Forms.Label();
            this.label52 = new System.Windows.Forms.Label();
            this.label53 = new System.Windows.Forms.Label();
            this.label55 = new System.Windows.Forms.Label();
            this.label56 = new System.Windows.Forms.Label();
            this.label57 = new System.Windows.Forms.Label();
            this.lblOverallDerate = new System.Windows.Forms.Label();
            this.lblDCRating = new System.Windows.Forms.Label();
            this.lblInverterAndTrans = new System.Windows.Forms.Label();
            this.lblMismatch = new System.Windows.Forms.Label();
            this.lblDiodesAndConnectors = new System.Windows.Forms.Label();
            this.lblDCWiring = new System.Windows.Forms.Label();
            this.lblACWiring = new System.Windows.Forms.Label();
            this.lblSoiling = new System.Windows.Forms.Label();
            this.lblSystemAvailability = new System.Windows.Forms.Label();
            this.lblSunTracking = new System.Windows.Forms.Label();
            this.lblAge = new System.Windows.Forms.Label();
            this.txtDeratePVModule = new System.Windows.Forms.TextBox();
            this.txtDerateInverter = new System.Windows.Forms.TextBox();
            this.txtDerateDiodes = new System.Windows.Forms.TextBox();
            this.txtDerateDCWiring = new System.Windows.Forms.TextBox();
            this.txtDerateACWiring = new System.Windows.Forms.TextBox();
            this.txtDerateSoiling = new System.Windows.Forms.TextBox();
            this.txtDerateAvailability = new System.Windows.Forms.TextBox();
            this.txtDerateTracking = new System.Windows.Forms.TextBox();
            this.txtDerateAge = new System.Windows.Forms.TextBox();
            this.txtDerateMismatch = new System.Windows.Forms.TextBox();
            this.lnkGotoPVWatts = new System.Windows.Forms.LinkLabel();
            this.panDerateSystem = new System.Windows.Forms.Panel();
            this.txtSystemDerate = new System.Windows.Forms.TextBox();
            this.label68 = new System.Windows.Forms.Label();
            this.errorAnalysis = new System.Windows.Forms.ErrorProvider(this.components);
            this.panDerateSettings.SuspendLayout();
            this.panDerateRadioButtons.SuspendLayout();
            this.panDerateComponents.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableDerateFactors.SuspendLayout();
            this.panDerateSystem.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorAnalysis)).BeginInit();
            this.SuspendLayout();
            // 
            // panDerateSettings
            // 
            resources.ApplyResources(this.panDerateSettings, "panDerateSettings");
            this.panDerateSettings.Controls.Add(this.panDerateRadioButtons);
            this.panDerateSettings.Controls.Add(this.panDerateComponents);
            this.panDerateSettings.Controls.Add(this.panDerateSystem);
            this.panDerateSettings.Name = "panDerateSettings";
            // 
            // panDerateRadioButtons
            // 
            this.panDerateRadioButtons.Controls.Add(this.label1);
            this.panDerateRadioButtons.Controls.Add(this.radDerateInverter);
            this.panDerateRadioButtons.Controls.Add(this.radDerateComponents);
            this.panDerateRadioButtons.Controls.Add(this.label42);
            this.panDerateRadioButtons.Controls.Add(this.radDerateSystem);
            this.panDerateRadioButtons.Controls.Add(this.label41);
            this.panDerateRadioButtons.Controls.Add(this.label40);
            resources.ApplyResources(this.panDerateRadioButtons, "panDerateRadioButtons");
            this.panDerateRadioButtons.Name = "panDerateRadioButtons";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // radDerateInverter
            // 
            resources.ApplyResources(this.radDerateInverter, "radDerateInverter");
            this.radDerateInverter.Name = "radDerateInverter";
            this.radDerateInverter.TabStop = true;
            this.radDerateInverter.UseVisualStyleBackColor = true;
            this.radDerateInverter.CheckedChanged += new System.EventHandler(this.radDerate_CheckedChanged);
            // 
            // radDerateComponents
            // 
            resources.ApplyResources(this.radDerateComponents, "radDerateComponents");
            this.radDerateComponents.Name = "radDerateComponents";
            this.radDerateComponents.TabStop = true;
            this.radDerateComponents.UseVisualStyleBackColor = true;
            this.radDerateComponents.CheckedChanged += new System.EventHandler(this.radDerate_CheckedChanged);
            // 
            // label42
            // 
            resources.ApplyResources(this.label42, "label42");
            this.label42.Name = "label42";
            // 
            // radDerateSystem
            // 
            resources.ApplyResources(this.radDerateSystem, "radDerateSystem");
            this.radDerateSystem.Name = "radDerateSystem";
            this.radDerateSystem.TabStop = true;
            this.radDerateSystem.UseVisualStyleBackColor = true;
            this.radDerateSystem.CheckedChanged += new System.EventHandler(this.radDerate_CheckedChanged);
            // 
            // label41
            // 
            resources.ApplyResources(this.label41, "label41");
            this.label41.Name = "label41";
            // 
            // label40
            // 
            resources.ApplyResources(this.label40, "label40");
            this.label40.Name = "label40";
            // 
            // panDerateComponents
            // 
            this.panDerateComponents.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.panDerateComponents, "panDerateComponents");
            this.panDerateComponents.Name = "panDerateComponents";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbUseDefaultValues);
            this.groupBox1.Controls.Add(this.tableDerateFactors);
            this.groupBox1.Controls.Add(this.lnkGotoPVWatts);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // cbUseDefaultValues
            // 
            resources.ApplyResources(this.cbUseDefaultValues, "cbUseDefaultValues");
            this.cbUseDefaultValues.Name = "cbUseDefaultValues";
            this.cbUseDefaultValues.UseVisualStyleBackColor = true;
            this.cbUseDefaultValues.CheckedChanged += new System.EventHandler(this.cbUseDefaultValues_CheckedChanged);
            // 
            // tableDerateFactors
            // 
            resources.ApplyResources(this.tableDerateFactors, "tableDerateFactors");
            this.tableDerateFactors.Controls.Add(this.label43, 0, 0);
            this.tableDerateFactors.Controls.Add(this.label44, 0, 1);
            this.tableDerateFactors.Controls.Add(this.label45, 1, 0);
            this.tableDerateFactors.Controls.Add(this.label47, 0, 2);
            this.tableDerateFactors.Controls.Add(this.label46, 2, 0);
            this.tableDerateFactors.Controls.Add(this.label48, 0, 3);
            this.tableDerateFactors.Controls.Add(this.label49, 0, 4);
            this.tableDerateFactors.Controls.Add(this.label50, 0, 5);
            this.tableDerateFactors.Controls.Add(this.label51, 0, 6);
            this.tableDerateFactors.Controls.Add(this.label52, 0, 7);
            this.tableDerateFactors.Controls.Add(this.label53, 0, 8);
            this.tableDerateFactors.Controls.Add(this.label55, 0, 9);
            this.tableDerateFactors.Controls.Add(this.label56, 0, 10);
            this.tableDerateFactors.Controls.Add(this.label57, 0, 12);
            this.tableDerateFactors.Controls.Add(this.lblOverallDerate, 1, 12);
            this.tableDerateFactors.Controls.Add(this.lblDCRating, 2, 1);
            this.tableDerateFactors.Controls.Add(this.lblInverterAndTrans, 2, 2);
            this.tableDerateFactors.Controls.Add(this.lblMismatch, 2, 3);
            this.tableDerateFactors.Controls.Add(this.lblDiodesAndConnectors, 2, 4);
            this.tableDerateFactors.Controls.Add(this.lblDCWiring, 2, 5);
            this.tableDerateFactors.Controls.Add(this.lblACWiring, 2, 6);
            this.tableDerateFactors.Controls.Add(this.lblSoiling, 2, 7);
            this.tableDerateFactors.Controls.Add(this.lblSystemAvailability, 2, 8);
            this.tableDerateFactors.Controls.Add(this.lblSunTracking, 2, 9);
            this.tableDerateFactors.Controls.Add(this.lblAge, 2, 10);
            this.tableDerateFactors.Controls.Add(this.txtDeratePVModule, 1, 1);
            this.tableDerateFactors.Controls.Add(this.txtDerateInverter, 1, 2);
            this.tableDerateFactors.Controls.Add(this.txtDerateDiodes, 1, 4);
            this.tableDerateFactors.Controls.Add(this.txtDerateDCWiring, 1, 5);
            this.tableDerateFactors.Controls.Add(this.txtDerateACWiring, 1, 6);
            this.tableDerateFactors.Controls.Add(this.txtDerateSoiling, 1, 7);
            this.tableDerateFactors.Controls.Add(this.txtDerateAvailability, 1, 8);
            this.tableDerateFactors.Controls.Add(this.txtDerateTracking, 1, 9);
            this.tableDerateFactors.Controls.Add(this.txtDerateAge, 1, 10);
            this.tableDerateFactors.Controls.Add(this.txtDerateMismatch, 1, 3);
            this.tableDerateFactors.Name = "tableDerateFactors";
            // 
            // label43
            // 
            resources.ApplyResources(this.label43, "label43");
            this.label43.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label43.Name = "label43";
            // 
            // label44
            // 
            resources.ApplyResources(this.label44, "label44");
            this.label44.Name = "label44";
            // 
            // label45
            // 
            resources.ApplyResources(this.label45, "label45");
            this.label45.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label45.Name = "label45";
            // 
            // label47
            // 
            resources.ApplyResources(this.label47, "label47");
            this.label47.Name = "label47";
            // 
            // label46
            // 
            resources.ApplyResources(this.label46, "label46");
            this.label46.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label46.Name = "label46";
            // 
            // label48
            // 
            resources.ApplyResources(this.label48, "label48");
            this.label48.Name = "label48";
            // 
            // label49
            // 
            resources.ApplyResources(this.label49, "label49");
            this.label49.Name = "label49";
            // 
            // label50
            // 
            resources.ApplyResources(this.label50, "label50");
            this.label50.Name = "label50";
            // 
            // label51
            // 
            resources.ApplyResources(this.label51, "label51");
            this.label51.Name = "label51";
            // 
            // label52
            // 
            resources.ApplyResources(this.label52, "label52");
            this.label52.Name = "label52";
            // 
            // label53
            // 
            resources.ApplyResources(this.label53, "label53");
            this.label53.Name = "label53";
            // 
            // label55
            // 
            resources.ApplyResources(this.label55, "label55");
            this.label55.Name = "label55";
            // 
            // label56
            // 
            resources.ApplyResources(this.label56, "label56");
            this.label56.Name = "label56";
            // 
            // label57
            // 
            resources.ApplyResources(this.label57, "label57");
            this.label57.Name = "label57";
            // 
            // lblOverallDerate
            // 
            resources.ApplyResources(this.lblOverallDerate, "lblOverallDerate");
            this.lblOverallDerate.Name = "lblOverallDerate";
            // 
            // lblDCRating
            // 
            resources.ApplyResources(this.lblDCRating, "lblDCRating");
            this.lblDCRating.Name = "lblDCRating";
            // 
            // lblInverterAndTrans
            // 
            resources.ApplyResources(this.lblInverterAndTrans, "lblInverterAndTrans");
            this.lblInverterAndTrans.Name = "lblInverterAndTrans";
            // 
            // lblMismatch
            // 
            resources.ApplyResources(this.lblMismatch, "lblMismatch");
            this.lblMismatch.Name = "lblMismatch";
            // 
            // lblDiodesAndConnectors
            // 
            resources.ApplyResources(this.lblDiodesAndConnectors, "lblDiodesAndConnectors");
            this.lblDiodesAndConnectors.Name = "lblDiodesAndConnectors";
            // 
            // lblDCWiring
            // 
            resources.ApplyResources(this.lblDCWiring, "lblDCWiring");
            this.lblDCWiring.Name = "lblDCWiring";
            // 
            // lblACWiring
            // 
            resources.ApplyResources(this.lblACWiring, "lblACWiring");
            this.lblACWiring.Name = "lblACWiring";
            // 
            // lblSoiling
            // 
            resources.ApplyResources(this.lblSoiling, "lblSoiling");
            this.lblSoiling.Name = "lblSoiling";
            // 
            // lblSystemAvailability
            // 
            resources.ApplyResources(this.lblSystemAvailability, "lblSystemAvailability");
            this.lblSystemAvailability.Name = "lblSystemAvailability";
            // 
            // lblSunTracking
            // 
            resources.ApplyResources(this.lblSunTracking, "lblSunTracking");
            this.lblSunTracking.Name = "lblSunTracking";
            // 
            // lblAge
            // 
            resources.ApplyResources(this.lblAge, "lblAge");
            this.lblAge.Name = "lblAge";
            // 
            // txtDeratePVModule
            // 
            resources.ApplyResources(this.txtDeratePVModule, "txtDeratePVModule");
            this.txtDeratePVModule.Name = "txtDeratePVModule";
            this.txtDeratePVModule.TextChanged += new System.EventHandler(this.txtDeratePVModule_TextChanged);
            // 
            // txtDerateInverter
            // 
            resources.ApplyResources(this.txtDerateInverter, "txtDerateInverter");
            this.txtDerateInverter.Name = "txtDerateInverter";
            this.txtDerateInverter.ReadOnly = true;
            // 
            // txtDerateDiodes
            // 
            resources.ApplyResources(this.txtDerateDiodes, "txtDerateDiodes");
            this.txtDerateDiodes.Name = "txtDerateDiodes";
            this.txtDerateDiodes.TextChanged += new System.EventHandler(this.txtDerateDiodes_TextChanged);
            // 
            // txtDerateDCWiring
            // 
            resources.ApplyResources(this.txtDerateDCWiring, "txtDerateDCWiring");
            this.txtDerateDCWiring.Name = "txtDerateDCWiring";
            this.txtDerateDCWiring.TextChanged += new System.EventHandler(this.txtDerateDCWiring_TextChanged);
            // 
            // txtDerateACWiring
            // 
            resources.ApplyResources(this.txtDerateACWiring, "txtDerateACWiring");
            this.txtDerateACWiring.Name = "txtDerateACWiring";
            this.txtDerateACWiring.TextChanged += new System.EventHandler(this.txtDerateACWiring_TextChanged);
            // 
            // txtDerateSoiling
            // 
            resources.ApplyResources(this.txtDerateSoiling, "txtDerateSoiling");
            this.txtDerateSoiling.Name = "txtDerateSoiling";
            this.txtDerateSoiling.TextChanged += new System.EventHandler(this.txtDerateSoiling_TextChanged);
            // 
            // txtDerateAvailability
            // 
            resources.ApplyResources(this.txtDerateAvailability, "txtDerateAvailability");
            this.txtDerateAvailability.Name = "txtDerateAvailability";
            this.txtDerateAvailability.TextChanged += new System.EventHandler(this.txtDerateAvailability_TextChanged);
            // 
            // txtDerateTracking
            // 
            resources.ApplyResources(this.txtDerateTracking, "txtDerateTracking");
            this.txtDerateTracking.Name = "txtDerateTracking";
            this.txtDerateTracking.TextChanged += new System.EventHandler(this.txtDerateTracking_TextChanged);
            // 
            // txtDerateAge
            // 
            resources.ApplyResources(this.txtDerateAge, "txtDerateAge");
            this.txtDerateAge.Name = "txtDerateAge";
            this.txtDerateAge.TextChanged += new System.EventHandler(this.txtDerateAge_TextChanged);
            // 
            // txtDerateMismatch
            // 
            resources.ApplyResources(this.txtDerateMismatch, "txtDerateMismatch");
            this.txtDerateMismatch.Name = "txtDerateMismatch";
            this.txtDerateMismatch.TextChanged += new System.EventHandler(this.txtDerateMismatch_TextChanged);
            // 
            // lnkGotoPVWatts
            // 
            resources.ApplyResources(this.lnkGotoPVWatts, "lnkGotoPVWatts");
            this.lnkGotoPVWatts.Name = "lnkGotoPVWatts";
            this.lnkGotoPVWatts.TabStop = true;
            this.lnkGotoPVWatts.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkGotoPVWatts_LinkClicked);
            // 
            // panDerateSystem
            // 
            this.panDerateSystem.Controls.Add(this.txtSystemDerate);
            this.panDerateSystem.Controls.Add(this.label68);
            resources.ApplyResources(this.panDerateSystem, "panDerateSystem");
            this.panDerateSystem.Name = "panDerateSystem";
            // 
            // txtSystemDerate
            // 
            resources.ApplyResources(this.txtSystemDerate, "txtSystemDerate");
            this.txtSystemDerate.Name = "txtSystemDerate";
            this.txtSystemDerate.TextChanged += new System.EventHandler(this.txtSystemDerate_TextChanged);
            // 
            // label68
            // 
            resources.ApplyResources(this.label68, "label68");
            this.label68.Name = "label68";
            // 
            // errorAnalysis
            // 
            this.errorAnalysis.ContainerControl = this;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panDerateSettings);
            this.Name = "ReportEditorDerate";
            this.panDerateSettings.ResumeLayout(false);
            this.panDerateRadioButtons.ResumeLayout(false);
            this.panDerateRadioButtons.PerformLayout();
            this.panDerateComponents.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tableDerateFactors.ResumeLayout(false);
            this.tableDerateFactors.PerformLayout();
            this.panDerateSystem.ResumeLayout(false);
            this.panDerateSystem.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorAnalysis)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Panel panDerateSettings;
        private System.Windows.Forms.Panel panDerateSystem;
        private System.Windows.Forms.TextBox txtSystemDerate;
        private System.Windows.Forms.Label label68;
        private System.Windows.Forms.Panel panDerateRadioButtons;
        private System.Windows.Forms.RadioButton radDerateInverter;
        private System.Windows.Forms.RadioButton radDerateComponents;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.RadioButton radDerateSystem;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Panel panDerateComponents;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableDerateFactors;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.Label lblOverallDerate;
        private System.Windows.Forms.Label lblDCRating;
        private System.Windows.Forms.Label lblInverterAndTrans;
        private System.Windows.Forms.Label lblMismatch;
        private System.Windows.Forms.Label lblDiodesAndConnectors;
        private System.Windows.Forms.Label lblDCWiring;
        private System.Windows.Forms.Label lblACWiring;
        private System.Windows.Forms.Label lblSoiling;
        private System.Windows.Forms.Label lblSystemAvailability;
        private System.Windows.Forms.Label lblSunTracking;
        private System.Windows.Forms.Label lblAge;
        private System.Windows.Forms.TextBox txtDeratePVModule;
        private System.Windows.Forms.TextBox txtDerateInverter;
        private System.Windows.Forms.TextBox txtDerateDiodes;
        private System.Windows.Forms.TextBox txtDerateDCWiring;
        private System.Windows.Forms.TextBox txtDerateACWiring;
        private System.Windows.Forms.TextBox txtDerateSoiling;
        private System.Windows.Forms.TextBox txtDerateAvailability;
        private System.Windows.Forms.TextBox txtDerateTracking;
        private System.Windows.Forms.TextBox txtDerateAge;
        private System.Windows.Forms.TextBox txtDerateMismatch;
        private System.Windows.Forms.LinkLabel lnkGotoPVWatts;
        private System.Windows.Forms.ErrorProvider errorAnalysis;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbUseDefaultValues;

        private double _deratePVModule;
        private double _derateInverter;
        private double _derateMismatch;
        private double _derateDiodes;
        private double _derateDCWiring;
        private double _derateACWiring;
        private double _derateSoiling;
        private double _derateAvailability;
        private double _derateTracking;
        private double _derateAge;
        private double _overallDerate = 0;

        private bool _initializing;

        private const double EPSILON = 0.0001;

        public ReportEditorDerate()
        {
            InitializeComponent();

            CommonInit();
        }

        public string TxtDerateInverter
        {
            set { txtDerateInverter.Text = value; CalculateOverallDerate();  }
        }
        public System.Windows.Forms.Panel GetPanel
        {
            get { return panDerateSettings; }
        }
        public BrinoTra.Plugin.Types.ReportPageValidate GetValidator
        {
            get { return ValidateDerateSettings; }
        }
        public BrinoTra.Plugin.Types.ReportPageShow GetOnShow
        {
            get { return OnPageShow; }
        }
        private bool OnPageShow(BrinoTra.Plugin.Interfaces.IReport report)
        {
            string reportKey = report.ReportType;
            if ( reportKey.StartsWith("PV", StringComparison.Ordinal ) ||
                 reportKey.StartsWith("CSI", StringComparison.Ordinal) )
            {
                double derate = GetInverterDerate();
                if (Math.Abs(derate - 0.0) > EPSILON)
                {
                    txtDerateInverter.Text = derate.ToString(System.Globalization.CultureInfo.CurrentCulture);
                    CalculateOverallDerate();
                }

                UpdateInverterCountSettings();

                return true;
            }
            return false;
        }

        [System.ComponentModel.Localizable(false)]
        private void CommonInit()
        {
            radDerateInverter.Checked = UserConfiguration.GetSingleton().RadDerateInverter;
            radDerateSystem.Checked = UserConfiguration.GetSingleton().RadDerateSystem;
            radDerateComponents.Checked = UserConfiguration.GetSingleton().RadDerateComponents;

            SetDerateComponentLastUsedValues();
            CalculateOverallDerate();
            txtSystemDerate.Text = UserConfiguration.GetSingleton().DerateSystem.ToString("n3", System.Globalization.CultureInfo.CurrentCulture);

            double derateMax = 1.05;
            lblDCRating.Text = (0.8).ToString("n3", System.Globalization.CultureInfo.CurrentCulture) + " - " + (derateMax).ToString("n3", System.Globalization.CultureInfo.CurrentCulture);

            derateMax = 0.96;
            lblInverterAndTrans.Text = (0.88).ToString("n3", System.Globalization.CultureInfo.CurrentCulture) + " - " + (derateMax).ToString("n3", System.Globalization.CultureInfo.CurrentCulture);

            derateMax = 0.995;
            lblMismatch.Text = (0.97).ToString("n3", System.Globalization.CultureInfo.CurrentCulture) + " - " + (derateMax).ToString("n3", System.Globalization.CultureInfo.CurrentCulture);

            derateMax = 0.997;
            lblDiodesAndConnectors.Text = (0.99).ToString("n3", System.Globalization.CultureInfo.CurrentCulture) + " - " + (derateMax).ToString("n3", System.Globalization.CultureInfo.CurrentCulture);

            derateMax = 0.99;
            lblDCWiring.Text = (0.97).ToString("n3", System.Globalization.CultureInfo.CurrentCulture) + " - " + (derateMax).ToString("n3", System.Globalization.CultureInfo.CurrentCulture);

            derateMax = 0.993;
            lblACWiring.Text = (0.98).ToString("n3", System.Globalization.CultureInfo.CurrentCulture) + " - " + (derateMax).ToString("n3", System.Globalization.CultureInfo.CurrentCulture);

            derateMax = 0.995;
            lblSoiling.Text = (0.30).ToString("n3", System.Globalization.CultureInfo.CurrentCulture) + " - " + (derateMax).ToString("n3", System.Globalization.CultureInfo.CurrentCulture);

            derateMax = 0.995;
            lblSystemAvailability.Text = (0.0).ToString("n3", System.Globalization.CultureInfo.CurrentCulture) + " - " + (derateMax).ToString("n3", System.Globalization.CultureInfo.CurrentCulture);

            derateMax = 1.0;
            lblSunTracking.Text = (0.95).ToString("n3", System.Globalization.CultureInfo.CurrentCulture) + " - " + (derateMax).ToString("n3", System.Globalization.CultureInfo.CurrentCulture);

            derateMax = 1.0;
            lblAge.Text = (0.7).ToString("n3", System.Globalization.CultureInfo.CurrentCulture) + " - " + (derateMax).ToString("n3", System.Globalization.CultureInfo.CurrentCulture);
        }

        private void SetDerateComponentLastUsedValues()
        {
            UserConfiguration config = UserConfiguration.GetSingleton();
            BrinoTra.Plugin.Types.DerateSettings ds = new BrinoTra.Plugin.Types.DerateSettings();

            ds.DeratePVModule = config.DeratePVModule;
            ds.DerateInverter = GetInverterDerate();
            if( Math.Abs(ds.DerateInverter - 0.0) < EPSILON )
            {
                ds.DerateInverter = config.DerateInverter;
            }
            ds.DerateMismatch = config.DerateMismatch;
            ds.DerateDiodes = config.DerateDiodes;
            ds.DerateDCWiring = config.DerateDCWiring;
            ds.DerateACWiring = config.DerateACWiring;
            ds.DerateSoiling = config.DerateSoiling;
            ds.DerateAvailability = config.DerateAvailability;
            ds.DerateTracking = config.DerateTracking;
            ds.DerateAge = config.DerateAge;

            SetDrateComponentControls(ds);
        }


        private void SetDefaultDerateValues()
        {
            BrinoTra.Plugin.Types.DerateSettings ds = new BrinoTra.Plugin.Types.DerateSettings();

            ds.DeratePVModule = 0.95;
            ds.DerateInverter = GetInverterDerate();
            if( Math.Abs(ds.DerateInverter - 0.0) < EPSILON )
            {
                ds.DerateInverter = 0.92;
            }
            ds.DerateMismatch = 0.98;
            ds.DerateDiodes = 0.995;
            ds.DerateDCWiring = 0.98;
            ds.DerateACWiring = 0.99;
            ds.DerateSoiling = 0.95;
            ds.DerateAvailability = 0.98;
            ds.DerateTracking = 1.0;
            ds.DerateAge = 1.0;

            SetDrateComponentControls(ds);
        }

        private static double GetInverterDerate()
        {
            double derate;
            string derateTxt = StaticReportEditor.InvertersAndPanels.TxtInverterDerate.Text;
            if( double.TryParse(derateTxt, out derate) )
            {
                if (derate >= 0.1 && derate <= 1.0)
                {
                    return derate;
                }
            }
            return 0.0;
        }

        private void CalculateOverallDerate()
        {
            try
            {
                bool recognizedDerateSettings = true;

                _deratePVModule = double.Parse(txtDeratePVModule.Text, System.Globalization.CultureInfo.CurrentCulture);
                // This is more of a heuristic test than correct logic - if the user 
                // somehow came up with 0.95 from the correct set, hey, that works, too.
                if (Math.Abs( _deratePVModule - 0.95) > EPSILON)
                {
                    recognizedDerateSettings = false;
                }

                _derateInverter = double.Parse(txtDerateInverter.Text, System.Globalization.CultureInfo.CurrentCulture);

                _derateMismatch = double.Parse(txtDerateMismatch.Text, System.Globalization.CultureInfo.CurrentCulture);
                if (Math.Abs(_derateMismatch - 0.98) > EPSILON)
                {
                    recognizedDerateSettings = false;
                }

                _derateDiodes = double.Parse(txtDerateDiodes.Text, System.Globalization.CultureInfo.CurrentCulture);
                if (Math.Abs( _derateDiodes - 0.995) > EPSILON)
                {
                    recognizedDerateSettings = false;
                }

                _derateDCWiring = double.Parse(txtDerateDCWiring.Text, System.Globalization.CultureInfo.CurrentCulture);
                if (Math.Abs( _derateDCWiring - 0.98) > EPSILON)
                {
                    recognizedDerateSettings = false;
                }

                _derateACWiring = double.Parse(txtDerateACWiring.Text, System.Globalization.CultureInfo.CurrentCulture);
                if (Math.Abs( _derateACWiring - 0.99) > EPSILON)
                {
                    recognizedDerateSettings = false;
                }

                _derateSoiling = double.Parse(txtDerateSoiling.Text, System.Globalization.CultureInfo.CurrentCulture);
                if (Math.Abs(_derateSoiling - 0.95) > EPSILON)
                {
                    recognizedDerateSettings = false;
                }

                _derateAvailability = double.Parse(txtDerateAvailability.Text, System.Globalization.CultureInfo.CurrentCulture);
                if (Math.Abs(_derateAvailability - 0.98) > EPSILON)
                {
                    recognizedDerateSettings = false;
                }

                _derateTracking = double.Parse(txtDerateTracking.Text, System.Globalization.CultureInfo.CurrentCulture);
                if (Math.Abs(_derateTracking - 1.0) > EPSILON)
                {
                    recognizedDerateSettings = false;
                }

                _derateAge = double.Parse(txtDerateAge.Text, System.Globalization.CultureInfo.CurrentCulture);
                if (Math.Abs(_derateAge - 1.0) > EPSILON)
                {
                    recognizedDerateSettings = false; 
                }

                _initializing = true;
                if (recognizedDerateSettings)
                {
                	cbUseDefaultValues.Checked = true;
                }
                else
                {
                	cbUseDefaultValues.Checked = false;
                }
                _initializing = false;
            }
            catch (FormatException)
            {
                _initializing = false;
                return;
            }

            _overallDerate = (_deratePVModule * _derateInverter * _derateMismatch * _derateDiodes * _derateDCWiring * _derateACWiring * _derateSoiling * _derateAvailability * _derateTracking * _derateAge);

            lblOverallDerate.Text = _overallDerate.ToString("n3", System.Globalization.CultureInfo.CurrentCulture);
        }

        private bool ValidateDerateSettings(BrinoTra.Plugin.Interfaces.IReport report)
        {
            ToolData toolData = StaticToolData.ToolData;
            double junkValue;
            if (!verifyDerateComponent(txtSystemDerate, 0.0, 1.0, out junkValue)) return false;
            if (!verifyDerateComponent(txtDeratePVModule, 0.0, 1.05, out junkValue)) return false;
            if (!verifyDerateComponent(txtDerateInverter, 0.1, 1.0, out junkValue)) return false;
            if (!verifyDerateComponent(txtDerateMismatch, 0.0, 1.0, out junkValue)) return false;
            if (!verifyDerateComponent(txtDerateDiodes, 0.0, 1.0, out junkValue)) return false;
            if (!verifyDerateComponent(txtDerateDCWiring, 0.0, 1.0, out junkValue)) return false;
            if (!verifyDerateComponent(txtDerateACWiring, 0.0, 1.0, out junkValue)) return false;
            if (!verifyDerateComponent(txtDerateSoiling, 0.0, 1.0, out junkValue)) return false;
            if (!verifyDerateComponent(txtDerateAvailability, 0.0, 1.0, out junkValue)) return false;
            if (!verifyDerateComponent(txtDerateTracking, 0.0, 1.0, out junkValue)) return false;
            if (!verifyDerateComponent(txtDerateAge, 0.0, 1.0, out junkValue)) return false;

            BrinoTra.Plugin.Types.DerateSettings newSettings = new BrinoTra.Plugin.Types.DerateSettings();
            newSettings.UseInverter = radDerateInverter.Checked;
            newSettings.UseSystem = radDerateSystem.Checked;
            newSettings.UseComponents = radDerateComponents.Checked;
            toolData.DerateSettings = newSettings;

            BrinoTra.Plugin.Types.InverterCharacteristics inv = toolData.InverterCharacteristics;
            if (radDerateInverter.Checked)
            {
                if( inv.DeRate > 0.1 && inv.DeRate <= 1.0 )
                {
                _derateInverter = inv.DeRate;
            }                
            }

            if( radDerateInverter.Checked)
            {
                toolData.DerateSettings.SystemDerate = double.Parse(StaticReportEditor.InvertersAndPanels.TxtInverterDerate.Text, System.Globalization.CultureInfo.CurrentCulture);
            }
            else if(radDerateSystem.Checked)
            {
                toolData.DerateSettings.SystemDerate = double.Parse(txtSystemDerate.Text, System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                toolData.DerateSettings.SystemDerate = _overallDerate;
            }

            toolData.DerateSettings.DeratePVModule = _deratePVModule;
            toolData.DerateSettings.DerateInverter = _derateInverter;
            toolData.DerateSettings.DerateMismatch = _derateMismatch;
            toolData.DerateSettings.DerateDiodes = _derateDiodes;
            toolData.DerateSettings.DerateDCWiring = _derateDCWiring;
            toolData.DerateSettings.DerateACWiring = _derateACWiring;
            toolData.DerateSettings.DerateSoiling = _derateSoiling;
            toolData.DerateSettings.DerateAvailability = _derateAvailability;
            toolData.DerateSettings.DerateTracking = _derateTracking;
            toolData.DerateSettings.DerateAge = _derateAge;

            report.DerateSettings = toolData.DerateSettings;
            return true;
        }

        private bool verifyDerateComponent(System.Windows.Forms.TextBox tb, double low, double high, out double value)
        {
            value = 0.0;

            errorAnalysis.Clear();

            try
            {
                value = double.Parse(tb.Text, System.Globalization.CultureInfo.CurrentCulture);
                if (value >= low && value <= high)
                {
                    return true;
                }
                else
                {
                	string tooltip = (
                        string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                                      PVTool.Resources.TextMessages.ValidValuesRangeFromP1toP2, 
                                      low.ToString("0.##", System.Globalization.CultureInfo.CurrentCulture),
                                      high.ToString("0.##", System.Globalization.CultureInfo.CurrentCulture)));
                    errorAnalysis.SetError(tb, tooltip);
                }
            }

            catch (FormatException)
            {
            	errorAnalysis.SetError(tb, PVTool.Resources.TextMessages.MustContainANumericValue);
            }

            return false;
        }

        private void radDerate_CheckedChanged(object sender, EventArgs e)
        {
            if( radDerateComponents.Checked)
            {
                panDerateSystem.Visible = false;
                panDerateComponents.Parent = panDerateSettings;
                panDerateComponents.Dock = System.Windows.Forms.DockStyle.Top;
                panDerateComponents.Visible = true;

                // Copy the settings from the ToolData to the local panel
                ToolData td = StaticToolData.ToolData;
                if( td != null )
                {
                    BrinoTra.Plugin.Types.DerateSettings derates = td.DerateSettings;
                    if( derates != null )
                    {
                        SetDrateComponentControls(derates);
                        CalculateOverallDerate();
                    }
                }              
            }
            else if(radDerateSystem.Checked)
            {
                panDerateComponents.Visible = false;
                panDerateSystem.Parent = panDerateSettings;
                panDerateSystem.Dock = System.Windows.Forms.DockStyle.Top;
                panDerateSystem.Visible = true;
            }
            else
            {
                panDerateComponents.Visible = false;
                panDerateSystem.Visible = false;
            }
            panDerateRadioButtons.Dock = System.Windows.Forms.DockStyle.Top;
            panDerateRadioButtons.SendToBack();

            UserConfiguration.GetSingleton().RadDerateInverter   = radDerateInverter.Checked;
            UserConfiguration.GetSingleton().RadDerateSystem     = radDerateSystem.Checked;
            UserConfiguration.GetSingleton().RadDerateComponents = radDerateComponents.Checked;
        }

        private void txtSystemDerate_TextChanged(object sender, EventArgs e)
        {
            double tempValue;
            if (verifyDerateComponent(txtSystemDerate, 0.0, 1.0, out tempValue))
            {
                UserConfiguration.GetSingleton().DerateSystem = tempValue;
            }
        }

        private void lnkGotoPVWatts_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://rredc.nrel.gov/solar/calculators/PVWATTS/system.html");
        }

        private void txtDeratePVModule_TextChanged(object sender, EventArgs e)
        {
            double tempValue;
            if (verifyDerateComponent(txtDeratePVModule, 0.0, 1.05, out tempValue))
            {
                UserConfiguration.GetSingleton().DeratePVModule = tempValue;
                _deratePVModule = tempValue;
                CalculateOverallDerate();
            }
        }

        private void txtDerateMismatch_TextChanged(object sender, EventArgs e)
        {
            double tempValue;
            if (verifyDerateComponent(txtDerateMismatch, 0.0, 1.0, out tempValue))
            {
                UserConfiguration.GetSingleton().DerateMismatch = tempValue;
                _derateMismatch = tempValue;
                CalculateOverallDerate();
            }
        }

        private void txtDerateDiodes_TextChanged(object sender, EventArgs e)
        {
            double tempValue;
            if (verifyDerateComponent(txtDerateDiodes, 0.0, 1.0, out tempValue))
            {
                UserConfiguration.GetSingleton().DerateDiodes = tempValue;
                _derateDiodes = tempValue;
                CalculateOverallDerate();
            }
        }

        private void txtDerateDCWiring_TextChanged(object sender, EventArgs e)
        {
            double tempValue;
            if (verifyDerateComponent(txtDerateDCWiring, 0.0, 1.0, out tempValue))
            {
                UserConfiguration.GetSingleton().DerateDCWiring = tempValue;
                _derateDCWiring = tempValue;
                CalculateOverallDerate();
            }
        }

        private void txtDerateACWiring_TextChanged(object sender, EventArgs e)
        {
            double tempValue;
            if (verifyDerateComponent(txtDerateACWiring, 0.0, 1.0, out tempValue))
            {
                UserConfiguration.GetSingleton().DerateACWiring = tempValue;
                _derateACWiring = tempValue;
                CalculateOverallDerate();
            }
        }

        private void txtDerateSoiling_TextChanged(object sender, EventArgs e)
        {
            double tempValue;
            if (verifyDerateComponent(txtDerateSoiling, 0.0, 1.0, out tempValue))
            {
                UserConfiguration.GetSingleton().DerateSoiling = tempValue;
                _derateSoiling = tempValue;
                CalculateOverallDerate();
            }
        }

        private void txtDerateAvailability_TextChanged(object sender, EventArgs e)
        {
            double tempValue;
            if (verifyDerateComponent(txtDerateAvailability, 0.0, 1.0, out tempValue))
            {
                UserConfiguration.GetSingleton().DerateAvailability = tempValue;
                _derateAvailability = tempValue;
                CalculateOverallDerate();
            }
        }

        private void txtDerateTracking_TextChanged(object sender, EventArgs e)
        {
            double tempValue;
            if (verifyDerateComponent(txtDerateTracking, 0.0, 1.0, out tempValue))
            {
                UserConfiguration.GetSingleton().DerateTracking = tempValue;
                _derateTracking = tempValue;
                CalculateOverallDerate();
            }
        }

        private void txtDerateAge_TextChanged(object sender, EventArgs e)
        {
            double tempValue;
            if (verifyDerateComponent(txtDerateAge, 0.0, 1.0, out tempValue))
            {
                UserConfiguration.GetSingleton().DerateAge = tempValue;
                _derateAge = tempValue;
                CalculateOverallDerate();
            }
        }

        public void SetEditorControlsFromGlobalData()
        {
            BrinoTra.Plugin.Types.DerateSettings derateSettings = StaticToolData.ToolData.DerateSettings;
            if( derateSettings != null )
            {
                radDerateInverter.Checked = derateSettings.UseInverter;
                radDerateSystem.Checked = derateSettings.UseSystem;
                radDerateComponents.Checked = derateSettings.UseComponents;

                UpdateInverterCountSettings();

                txtSystemDerate.Text = derateSettings.SystemDerate.ToString("n3", System.Globalization.CultureInfo.CurrentCulture);

                if( radDerateComponents.Checked ) SetDrateComponentControls(derateSettings);
                CalculateOverallDerate();
            }
        }

        private void UpdateInverterCountSettings()
        {
        	BrinoTra.Plugin.Types.InverterCharacteristics ic = StaticToolData.ToolData.InverterCharacteristics;
        	if (ic.Count == 0)
        	{
        		radDerateInverter.Enabled = false;
        		if (radDerateInverter.Checked)
        		{
        			radDerateSystem.Checked = true;
        		}
        	}
        	else
        	{
        		radDerateInverter.Enabled = true;
        	}
        }

        private void SetDrateComponentControls(BrinoTra.Plugin.Types.DerateSettings derateSettings)
        {
            txtDeratePVModule.Text = derateSettings.DeratePVModule.ToString(System.Globalization.CultureInfo.CurrentCulture);
            txtDerateInverter.Text = derateSettings.DerateInverter.ToString(System.Globalization.CultureInfo.CurrentCulture);
            txtDerateMismatch.Text = derateSettings.DerateMismatch.ToString(System.Globalization.CultureInfo.CurrentCulture);
            txtDerateDiodes.Text = derateSettings.DerateDiodes.ToString(System.Globalization.CultureInfo.CurrentCulture);
            txtDerateDCWiring.Text = derateSettings.DerateDCWiring.ToString(System.Globalization.CultureInfo.CurrentCulture);
            txtDerateACWiring.Text = derateSettings.DerateACWiring.ToString(System.Globalization.CultureInfo.CurrentCulture);
            txtDerateSoiling.Text = derateSettings.DerateSoiling.ToString(System.Globalization.CultureInfo.CurrentCulture);
            txtDerateAvailability.Text = derateSettings.DerateAvailability.ToString(System.Globalization.CultureInfo.CurrentCulture);
            txtDerateTracking.Text = derateSettings.DerateTracking.ToString(System.Globalization.CultureInfo.CurrentCulture);
            txtDerateAge.Text = derateSettings.DerateAge.ToString(System.Globalization.CultureInfo.CurrentCulture);
        }

        private void cbUseDefaultValues_CheckedChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;

            if (cbUseDefaultValues.Checked)
            {
                SetDefaultDerateValues();
                CalculateOverallDerate();
            }
        }
    }
}
