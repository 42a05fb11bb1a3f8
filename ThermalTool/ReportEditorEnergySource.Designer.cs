namespace ThermalTool
{
    partial class ReportEditorEnergySource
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportEditorEnergySource));
            this.panThermalSettings = new System.Windows.Forms.Panel();
            this.panSolarHotWater = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.gbWoodType = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtWoodType = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtMMBTUperCoord = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cmbWoodType = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtEfficiency = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblCostUnit = new System.Windows.Forms.Label();
            this.txtEnergyCost = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbEnergySource = new System.Windows.Forms.ComboBox();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panThermalSettings.SuspendLayout();
            this.panSolarHotWater.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbWoodType.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // panThermalSettings
            // 
            resources.ApplyResources(this.panThermalSettings, "panThermalSettings");
            this.panThermalSettings.Controls.Add(this.panSolarHotWater);
            this.panThermalSettings.Name = "panThermalSettings";
            // 
            // panSolarHotWater
            // 
            resources.ApplyResources(this.panSolarHotWater, "panSolarHotWater");
            this.panSolarHotWater.Controls.Add(this.groupBox1);
            this.panSolarHotWater.Name = "panSolarHotWater";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.gbWoodType);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtEfficiency);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.lblCostUnit);
            this.groupBox1.Controls.Add(this.txtEnergyCost);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cmbEnergySource);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // gbWoodType
            // 
            resources.ApplyResources(this.gbWoodType, "gbWoodType");
            this.gbWoodType.Controls.Add(this.label6);
            this.gbWoodType.Controls.Add(this.groupBox2);
            this.gbWoodType.Controls.Add(this.label7);
            this.gbWoodType.Controls.Add(this.cmbWoodType);
            this.gbWoodType.Name = "gbWoodType";
            this.gbWoodType.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.txtWoodType);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.txtMMBTUperCoord);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtWoodType
            // 
            resources.ApplyResources(this.txtWoodType, "txtWoodType");
            this.txtWoodType.Name = "txtWoodType";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // txtMMBTUperCoord
            // 
            resources.ApplyResources(this.txtMMBTUperCoord, "txtMMBTUperCoord");
            this.txtMMBTUperCoord.Name = "txtMMBTUperCoord";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // cmbWoodType
            // 
            this.cmbWoodType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWoodType.FormattingEnabled = true;
            resources.ApplyResources(this.cmbWoodType, "cmbWoodType");
            this.cmbWoodType.Name = "cmbWoodType";
            this.cmbWoodType.SelectedIndexChanged += new System.EventHandler(this.cmbWoodType_SelectedIndexChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // txtEfficiency
            // 
            resources.ApplyResources(this.txtEfficiency, "txtEfficiency");
            this.txtEfficiency.Name = "txtEfficiency";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblCostUnit
            // 
            resources.ApplyResources(this.lblCostUnit, "lblCostUnit");
            this.lblCostUnit.Name = "lblCostUnit";
            // 
            // txtEnergyCost
            // 
            resources.ApplyResources(this.txtEnergyCost, "txtEnergyCost");
            this.txtEnergyCost.Name = "txtEnergyCost";
            this.txtEnergyCost.TextChanged += new System.EventHandler(this.txtEnergyCost_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cmbEnergySource
            // 
            this.cmbEnergySource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEnergySource.FormattingEnabled = true;
            resources.ApplyResources(this.cmbEnergySource, "cmbEnergySource");
            this.cmbEnergySource.Name = "cmbEnergySource";
            this.cmbEnergySource.SelectedIndexChanged += new System.EventHandler(this.cmbEnergySource_SelectedIndexChanged);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // ReportEditorEnergySource
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panThermalSettings);
            this.DoubleBuffered = true;
            this.Name = "ReportEditorEnergySource";
            this.panThermalSettings.ResumeLayout(false);
            this.panSolarHotWater.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbWoodType.ResumeLayout(false);
            this.gbWoodType.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panThermalSettings;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Panel panSolarHotWater;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblCostUnit;
        private System.Windows.Forms.TextBox txtEnergyCost;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbEnergySource;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtEfficiency;
        private System.Windows.Forms.GroupBox gbWoodType;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtWoodType;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtMMBTUperCoord;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cmbWoodType;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox2;
    }
}
