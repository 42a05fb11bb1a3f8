namespace PVTool
{
    partial class ReportEditorInvertersAndPanels
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportEditorInvertersAndPanels));
            this.panPanelsAndInverters = new System.Windows.Forms.Panel();
            this.txtPVOptimizerName = new System.Windows.Forms.TextBox();
            this.rbPVOptimizer = new System.Windows.Forms.RadioButton();
            this.rbMicroinverter = new System.Windows.Forms.RadioButton();
            this.ckbUseMicroinvertersOrPVOptimizers = new System.Windows.Forms.CheckBox();
            this.gbCustomEquipment = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnAddEquipment = new System.Windows.Forms.Button();
            this.lblCost = new System.Windows.Forms.Label();
            this.panPanelInverterDocker = new System.Windows.Forms.Panel();
            this.panInverterAndPanelSettings = new System.Windows.Forms.Panel();
            this.lblPanelSystemTotal = new System.Windows.Forms.Label();
            this.udInverterCount = new System.Windows.Forms.NumericUpDown();
            this.udPanelCount = new System.Windows.Forms.NumericUpDown();
            this.label31 = new System.Windows.Forms.Label();
            this.txtInverterDerate = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.txtSTCRating = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.panKnownInverters = new System.Windows.Forms.Panel();
            this.lblInverterModelCount = new System.Windows.Forms.Label();
            this.lblInverterMakeCount = new System.Windows.Forms.Label();
            this.lblInverterDescription = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.cmbInverterModel = new System.Windows.Forms.ComboBox();
            this.cmbInverterMake = new System.Windows.Forms.ComboBox();
            this.panKnownPanels = new System.Windows.Forms.Panel();
            this.cmbModuleType = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.lblPanelModelCount = new System.Windows.Forms.Label();
            this.lblPanelMakeCount = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbPanelModel = new System.Windows.Forms.ComboBox();
            this.cmbPanelMake = new System.Windows.Forms.ComboBox();
            this.lblPanelDescription = new System.Windows.Forms.Label();
            this.txtCost = new System.Windows.Forms.TextBox();
            this.ckbKnownInverters = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.ckbKnownPanels = new System.Windows.Forms.CheckBox();
            this.errorAnalysis = new System.Windows.Forms.ErrorProvider(this.components);
            this.panPanelsAndInverters.SuspendLayout();
            this.gbCustomEquipment.SuspendLayout();
            this.panPanelInverterDocker.SuspendLayout();
            this.panInverterAndPanelSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udInverterCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPanelCount)).BeginInit();
            this.panKnownInverters.SuspendLayout();
            this.panKnownPanels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorAnalysis)).BeginInit();
            this.SuspendLayout();
            // 
            // panPanelsAndInverters
            // 
            resources.ApplyResources(this.panPanelsAndInverters, "panPanelsAndInverters");
            this.panPanelsAndInverters.Controls.Add(this.txtPVOptimizerName);
            this.panPanelsAndInverters.Controls.Add(this.rbPVOptimizer);
            this.panPanelsAndInverters.Controls.Add(this.rbMicroinverter);
            this.panPanelsAndInverters.Controls.Add(this.ckbUseMicroinvertersOrPVOptimizers);
            this.panPanelsAndInverters.Controls.Add(this.gbCustomEquipment);
            this.panPanelsAndInverters.Controls.Add(this.lblCost);
            this.panPanelsAndInverters.Controls.Add(this.panPanelInverterDocker);
            this.panPanelsAndInverters.Controls.Add(this.txtCost);
            this.panPanelsAndInverters.Controls.Add(this.ckbKnownInverters);
            this.panPanelsAndInverters.Controls.Add(this.label13);
            this.panPanelsAndInverters.Controls.Add(this.ckbKnownPanels);
            this.panPanelsAndInverters.Name = "panPanelsAndInverters";
            // 
            // txtPVOptimizerName
            // 
            resources.ApplyResources(this.txtPVOptimizerName, "txtPVOptimizerName");
            this.txtPVOptimizerName.Name = "txtPVOptimizerName";
            this.txtPVOptimizerName.Enter += new System.EventHandler(this.txtPVOptimizerName_Enter);
            this.txtPVOptimizerName.Leave += new System.EventHandler(this.txtPVOptimizerName_Leave);
            // 
            // rbPVOptimizer
            // 
            resources.ApplyResources(this.rbPVOptimizer, "rbPVOptimizer");
            this.rbPVOptimizer.Name = "rbPVOptimizer";
            this.rbPVOptimizer.TabStop = true;
            this.rbPVOptimizer.UseVisualStyleBackColor = true;
            // 
            // rbMicroinverter
            // 
            resources.ApplyResources(this.rbMicroinverter, "rbMicroinverter");
            this.rbMicroinverter.Name = "rbMicroinverter";
            this.rbMicroinverter.TabStop = true;
            this.rbMicroinverter.UseVisualStyleBackColor = true;
            this.rbMicroinverter.CheckedChanged += new System.EventHandler(this.rbMicroinverter_CheckedChanged);
            // 
            // ckbUseMicroinvertersOrPVOptimizers
            // 
            resources.ApplyResources(this.ckbUseMicroinvertersOrPVOptimizers, "ckbUseMicroinvertersOrPVOptimizers");
            this.ckbUseMicroinvertersOrPVOptimizers.Name = "ckbUseMicroinvertersOrPVOptimizers";
            this.ckbUseMicroinvertersOrPVOptimizers.UseVisualStyleBackColor = true;
            this.ckbUseMicroinvertersOrPVOptimizers.CheckedChanged += new System.EventHandler(this.ckbUseMicroinvertersOrPVOptimizers_CheckedChanged);
            // 
            // gbCustomEquipment
            // 
            this.gbCustomEquipment.Controls.Add(this.label1);
            this.gbCustomEquipment.Controls.Add(this.btnAddEquipment);
            resources.ApplyResources(this.gbCustomEquipment, "gbCustomEquipment");
            this.gbCustomEquipment.Name = "gbCustomEquipment";
            this.gbCustomEquipment.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnAddEquipment
            // 
            resources.ApplyResources(this.btnAddEquipment, "btnAddEquipment");
            this.btnAddEquipment.Name = "btnAddEquipment";
            this.btnAddEquipment.UseVisualStyleBackColor = true;
            this.btnAddEquipment.Click += new System.EventHandler(this.btnAddEquipment_Click);
            // 
            // lblCost
            // 
            resources.ApplyResources(this.lblCost, "lblCost");
            this.lblCost.Name = "lblCost";
            // 
            // panPanelInverterDocker
            // 
            this.panPanelInverterDocker.Controls.Add(this.panInverterAndPanelSettings);
            this.panPanelInverterDocker.Controls.Add(this.panKnownInverters);
            this.panPanelInverterDocker.Controls.Add(this.panKnownPanels);
            resources.ApplyResources(this.panPanelInverterDocker, "panPanelInverterDocker");
            this.panPanelInverterDocker.Name = "panPanelInverterDocker";
            // 
            // panInverterAndPanelSettings
            // 
            this.panInverterAndPanelSettings.Controls.Add(this.lblPanelSystemTotal);
            this.panInverterAndPanelSettings.Controls.Add(this.udInverterCount);
            this.panInverterAndPanelSettings.Controls.Add(this.udPanelCount);
            this.panInverterAndPanelSettings.Controls.Add(this.label31);
            this.panInverterAndPanelSettings.Controls.Add(this.txtInverterDerate);
            this.panInverterAndPanelSettings.Controls.Add(this.label28);
            this.panInverterAndPanelSettings.Controls.Add(this.txtSTCRating);
            this.panInverterAndPanelSettings.Controls.Add(this.label25);
            this.panInverterAndPanelSettings.Controls.Add(this.label24);
            resources.ApplyResources(this.panInverterAndPanelSettings, "panInverterAndPanelSettings");
            this.panInverterAndPanelSettings.Name = "panInverterAndPanelSettings";
            // 
            // lblPanelSystemTotal
            // 
            resources.ApplyResources(this.lblPanelSystemTotal, "lblPanelSystemTotal");
            this.lblPanelSystemTotal.Name = "lblPanelSystemTotal";
            // 
            // udInverterCount
            // 
            resources.ApplyResources(this.udInverterCount, "udInverterCount");
            this.udInverterCount.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.udInverterCount.Name = "udInverterCount";
            this.udInverterCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udInverterCount.ValueChanged += new System.EventHandler(this.udInverterCount_ValueChanged);
            // 
            // udPanelCount
            // 
            resources.ApplyResources(this.udPanelCount, "udPanelCount");
            this.udPanelCount.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.udPanelCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udPanelCount.Name = "udPanelCount";
            this.udPanelCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udPanelCount.ValueChanged += new System.EventHandler(this.udPanelCount_ValueChanged);
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // txtInverterDerate
            // 
            resources.ApplyResources(this.txtInverterDerate, "txtInverterDerate");
            this.txtInverterDerate.Name = "txtInverterDerate";
            this.txtInverterDerate.TextChanged += new System.EventHandler(this.txtInverterDerate_changed);
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // txtSTCRating
            // 
            resources.ApplyResources(this.txtSTCRating, "txtSTCRating");
            this.txtSTCRating.Name = "txtSTCRating";
            this.txtSTCRating.TextChanged += new System.EventHandler(this.txtDCRate_TextChanged);
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // panKnownInverters
            // 
            this.panKnownInverters.Controls.Add(this.lblInverterModelCount);
            this.panKnownInverters.Controls.Add(this.lblInverterMakeCount);
            this.panKnownInverters.Controls.Add(this.lblInverterDescription);
            this.panKnownInverters.Controls.Add(this.label26);
            this.panKnownInverters.Controls.Add(this.label27);
            this.panKnownInverters.Controls.Add(this.cmbInverterModel);
            this.panKnownInverters.Controls.Add(this.cmbInverterMake);
            resources.ApplyResources(this.panKnownInverters, "panKnownInverters");
            this.panKnownInverters.Name = "panKnownInverters";
            // 
            // lblInverterModelCount
            // 
            resources.ApplyResources(this.lblInverterModelCount, "lblInverterModelCount");
            this.lblInverterModelCount.Name = "lblInverterModelCount";
            // 
            // lblInverterMakeCount
            // 
            resources.ApplyResources(this.lblInverterMakeCount, "lblInverterMakeCount");
            this.lblInverterMakeCount.Name = "lblInverterMakeCount";
            // 
            // lblInverterDescription
            // 
            resources.ApplyResources(this.lblInverterDescription, "lblInverterDescription");
            this.lblInverterDescription.Name = "lblInverterDescription";
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // cmbInverterModel
            // 
            this.cmbInverterModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInverterModel.FormattingEnabled = true;
            resources.ApplyResources(this.cmbInverterModel, "cmbInverterModel");
            this.cmbInverterModel.Name = "cmbInverterModel";
            this.cmbInverterModel.SelectedIndexChanged += new System.EventHandler(this.cmbInverterModel_SelectedIndexChanged);
            this.cmbInverterModel.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.cmbInverterModel_Format);
            // 
            // cmbInverterMake
            // 
            this.cmbInverterMake.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInverterMake.FormattingEnabled = true;
            resources.ApplyResources(this.cmbInverterMake, "cmbInverterMake");
            this.cmbInverterMake.Name = "cmbInverterMake";
            this.cmbInverterMake.SelectedIndexChanged += new System.EventHandler(this.cmbInverterMake_SelectedIndexChanged);
            // 
            // panKnownPanels
            // 
            this.panKnownPanels.Controls.Add(this.cmbModuleType);
            this.panKnownPanels.Controls.Add(this.label6);
            this.panKnownPanels.Controls.Add(this.lblPanelModelCount);
            this.panKnownPanels.Controls.Add(this.lblPanelMakeCount);
            this.panKnownPanels.Controls.Add(this.label4);
            this.panKnownPanels.Controls.Add(this.label3);
            this.panKnownPanels.Controls.Add(this.cmbPanelModel);
            this.panKnownPanels.Controls.Add(this.cmbPanelMake);
            this.panKnownPanels.Controls.Add(this.lblPanelDescription);
            resources.ApplyResources(this.panKnownPanels, "panKnownPanels");
            this.panKnownPanels.Name = "panKnownPanels";
            // 
            // cmbModuleType
            // 
            this.cmbModuleType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbModuleType.FormattingEnabled = true;
            resources.ApplyResources(this.cmbModuleType, "cmbModuleType");
            this.cmbModuleType.Name = "cmbModuleType";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // lblPanelModelCount
            // 
            resources.ApplyResources(this.lblPanelModelCount, "lblPanelModelCount");
            this.lblPanelModelCount.Name = "lblPanelModelCount";
            // 
            // lblPanelMakeCount
            // 
            resources.ApplyResources(this.lblPanelMakeCount, "lblPanelMakeCount");
            this.lblPanelMakeCount.Name = "lblPanelMakeCount";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cmbPanelModel
            // 
            this.cmbPanelModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPanelModel.FormattingEnabled = true;
            resources.ApplyResources(this.cmbPanelModel, "cmbPanelModel");
            this.cmbPanelModel.Name = "cmbPanelModel";
            this.cmbPanelModel.SelectedIndexChanged += new System.EventHandler(this.cmbPanelModel_SelectedIndexChanged);
            this.cmbPanelModel.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.cmbPanelModel_Format);
            // 
            // cmbPanelMake
            // 
            this.cmbPanelMake.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPanelMake.FormattingEnabled = true;
            resources.ApplyResources(this.cmbPanelMake, "cmbPanelMake");
            this.cmbPanelMake.Name = "cmbPanelMake";
            this.cmbPanelMake.SelectedIndexChanged += new System.EventHandler(this.cmbPanelMake_SelectedIndexChanged);
            // 
            // lblPanelDescription
            // 
            resources.ApplyResources(this.lblPanelDescription, "lblPanelDescription");
            this.lblPanelDescription.Name = "lblPanelDescription";
            // 
            // txtCost
            // 
            resources.ApplyResources(this.txtCost, "txtCost");
            this.txtCost.Name = "txtCost";
            // 
            // ckbKnownInverters
            // 
            resources.ApplyResources(this.ckbKnownInverters, "ckbKnownInverters");
            this.ckbKnownInverters.Name = "ckbKnownInverters";
            this.ckbKnownInverters.UseVisualStyleBackColor = true;
            this.ckbKnownInverters.CheckedChanged += new System.EventHandler(this.KnownPanelsOrInvertersCheckedChanged);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // ckbKnownPanels
            // 
            resources.ApplyResources(this.ckbKnownPanels, "ckbKnownPanels");
            this.ckbKnownPanels.Name = "ckbKnownPanels";
            this.ckbKnownPanels.UseVisualStyleBackColor = true;
            this.ckbKnownPanels.CheckedChanged += new System.EventHandler(this.KnownPanelsOrInvertersCheckedChanged);
            // 
            // errorAnalysis
            // 
            this.errorAnalysis.ContainerControl = this;
            // 
            // ReportEditorInvertersAndPanels
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panPanelsAndInverters);
            this.Name = "ReportEditorInvertersAndPanels";
            this.panPanelsAndInverters.ResumeLayout(false);
            this.panPanelsAndInverters.PerformLayout();
            this.gbCustomEquipment.ResumeLayout(false);
            this.panPanelInverterDocker.ResumeLayout(false);
            this.panInverterAndPanelSettings.ResumeLayout(false);
            this.panInverterAndPanelSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udInverterCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPanelCount)).EndInit();
            this.panKnownInverters.ResumeLayout(false);
            this.panKnownInverters.PerformLayout();
            this.panKnownPanels.ResumeLayout(false);
            this.panKnownPanels.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorAnalysis)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panPanelsAndInverters;
        private System.Windows.Forms.Panel panPanelInverterDocker;
        private System.Windows.Forms.Panel panInverterAndPanelSettings;
        private System.Windows.Forms.Label lblPanelSystemTotal;
        private System.Windows.Forms.NumericUpDown udInverterCount;
        private System.Windows.Forms.NumericUpDown udPanelCount;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox txtInverterDerate;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox txtSTCRating;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Panel panKnownInverters;
        private System.Windows.Forms.Label lblInverterModelCount;
        private System.Windows.Forms.Label lblInverterMakeCount;
        private System.Windows.Forms.Label lblInverterDescription;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.ComboBox cmbInverterModel;
        private System.Windows.Forms.ComboBox cmbInverterMake;
        private System.Windows.Forms.Panel panKnownPanels;
        private System.Windows.Forms.Label lblPanelModelCount;
        private System.Windows.Forms.Label lblPanelMakeCount;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbPanelModel;
        private System.Windows.Forms.ComboBox cmbPanelMake;
        private System.Windows.Forms.Label lblPanelDescription;
        private System.Windows.Forms.CheckBox ckbKnownInverters;
        private System.Windows.Forms.CheckBox ckbKnownPanels;
        private System.Windows.Forms.ErrorProvider errorAnalysis;
        private System.Windows.Forms.Label lblCost;
        private System.Windows.Forms.TextBox txtCost;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button btnAddEquipment;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox gbCustomEquipment;
        private System.Windows.Forms.ComboBox cmbModuleType;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtPVOptimizerName;
        private System.Windows.Forms.RadioButton rbPVOptimizer;
        private System.Windows.Forms.RadioButton rbMicroinverter;
        private System.Windows.Forms.CheckBox ckbUseMicroinvertersOrPVOptimizers;
    }
}
