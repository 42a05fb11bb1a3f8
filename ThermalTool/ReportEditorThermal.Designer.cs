namespace ThermalTool
{
    partial class ReportEditorThermal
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportEditorThermal));
            this.panSolarHotWater = new System.Windows.Forms.Panel();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.monthlyWaterTempControl1 = new ThermalToolControl.MonthlyInputsControl();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblStorageVsCollectorArea = new System.Windows.Forms.Label();
            this.lblSecondTankVolumeUnits = new System.Windows.Forms.Label();
            this.lblMainTankVolumeUnits = new System.Windows.Forms.Label();
            this.txtSecondTankVolume = new System.Windows.Forms.TextBox();
            this.txtMainTankVolume = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblTankTempUnits = new System.Windows.Forms.Label();
            this.txtTankTemperature = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.monthlyLoadControl1 = new ThermalToolControl.MonthlyInputsControl();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.collectorFluid1 = new ThermalToolControl.CollectorFluid();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.lblSHWCollectorArea = new System.Windows.Forms.Label();
            this.label74 = new System.Windows.Forms.Label();
            this.btnAddCollectors = new System.Windows.Forms.Button();
            this.udSHWCollectorCount = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.cmbManufacturer = new System.Windows.Forms.ComboBox();
            this.cmbModel = new System.Windows.Forms.ComboBox();
            this.lblManufacturer = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.lblRecommendedStorageSize = new System.Windows.Forms.Label();
            this.panSolarHotWater.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udSHWCollectorCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // panSolarHotWater
            // 
            this.panSolarHotWater.Controls.Add(this.groupBox4);
            this.panSolarHotWater.Controls.Add(this.groupBox2);
            this.panSolarHotWater.Controls.Add(this.groupBox3);
            this.panSolarHotWater.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.panSolarHotWater, "panSolarHotWater");
            this.panSolarHotWater.Name = "panSolarHotWater";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.monthlyWaterTempControl1);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // monthlyWaterTempControl1
            // 
            resources.ApplyResources(this.monthlyWaterTempControl1, "monthlyWaterTempControl1");
            this.monthlyWaterTempControl1.Name = "monthlyWaterTempControl1";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblRecommendedStorageSize);
            this.groupBox2.Controls.Add(this.lblStorageVsCollectorArea);
            this.groupBox2.Controls.Add(this.lblSecondTankVolumeUnits);
            this.groupBox2.Controls.Add(this.lblMainTankVolumeUnits);
            this.groupBox2.Controls.Add(this.txtSecondTankVolume);
            this.groupBox2.Controls.Add(this.txtMainTankVolume);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.lblTankTempUnits);
            this.groupBox2.Controls.Add(this.txtTankTemperature);
            this.groupBox2.Controls.Add(this.label24);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // lblStorageVsCollectorArea
            // 
            resources.ApplyResources(this.lblStorageVsCollectorArea, "lblStorageVsCollectorArea");
            this.lblStorageVsCollectorArea.Name = "lblStorageVsCollectorArea";
            // 
            // lblSecondTankVolumeUnits
            // 
            resources.ApplyResources(this.lblSecondTankVolumeUnits, "lblSecondTankVolumeUnits");
            this.lblSecondTankVolumeUnits.Name = "lblSecondTankVolumeUnits";
            // 
            // lblMainTankVolumeUnits
            // 
            resources.ApplyResources(this.lblMainTankVolumeUnits, "lblMainTankVolumeUnits");
            this.lblMainTankVolumeUnits.Name = "lblMainTankVolumeUnits";
            // 
            // txtSecondTankVolume
            // 
            resources.ApplyResources(this.txtSecondTankVolume, "txtSecondTankVolume");
            this.txtSecondTankVolume.Name = "txtSecondTankVolume";
            this.txtSecondTankVolume.TextChanged += new System.EventHandler(this.txtSecondTankVolume_TextChanged);
            // 
            // txtMainTankVolume
            // 
            resources.ApplyResources(this.txtMainTankVolume, "txtMainTankVolume");
            this.txtMainTankVolume.Name = "txtMainTankVolume";
            this.txtMainTankVolume.TextChanged += new System.EventHandler(this.txtMainTankVolume_TextChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lblTankTempUnits
            // 
            resources.ApplyResources(this.lblTankTempUnits, "lblTankTempUnits");
            this.lblTankTempUnits.Name = "lblTankTempUnits";
            // 
            // txtTankTemperature
            // 
            resources.ApplyResources(this.txtTankTemperature, "txtTankTemperature");
            this.txtTankTemperature.Name = "txtTankTemperature";
            this.txtTankTemperature.TextChanged += new System.EventHandler(this.txtTankTemperature_TextChanged);
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.monthlyLoadControl1);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // monthlyLoadControl1
            // 
            resources.ApplyResources(this.monthlyLoadControl1, "monthlyLoadControl1");
            this.monthlyLoadControl1.Name = "monthlyLoadControl1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.collectorFluid1);
            this.groupBox1.Controls.Add(this.groupBox6);
            this.groupBox1.Controls.Add(this.label74);
            this.groupBox1.Controls.Add(this.btnAddCollectors);
            this.groupBox1.Controls.Add(this.udSHWCollectorCount);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.cmbManufacturer);
            this.groupBox1.Controls.Add(this.cmbModel);
            this.groupBox1.Controls.Add(this.lblManufacturer);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // collectorFluid1
            // 
            this.collectorFluid1.GlycolMixture = ((byte)(0));
            resources.ApplyResources(this.collectorFluid1, "collectorFluid1");
            this.collectorFluid1.Name = "collectorFluid1";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.lblSHWCollectorArea);
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // lblSHWCollectorArea
            // 
            resources.ApplyResources(this.lblSHWCollectorArea, "lblSHWCollectorArea");
            this.lblSHWCollectorArea.Name = "lblSHWCollectorArea";
            // 
            // label74
            // 
            resources.ApplyResources(this.label74, "label74");
            this.label74.Name = "label74";
            // 
            // btnAddCollectors
            // 
            this.btnAddCollectors.AutoEllipsis = true;
            resources.ApplyResources(this.btnAddCollectors, "btnAddCollectors");
            this.btnAddCollectors.Name = "btnAddCollectors";
            this.btnAddCollectors.UseVisualStyleBackColor = true;
            this.btnAddCollectors.Click += new System.EventHandler(this.btnAddCollectors_Click);
            // 
            // udSHWCollectorCount
            // 
            resources.ApplyResources(this.udSHWCollectorCount, "udSHWCollectorCount");
            this.udSHWCollectorCount.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.udSHWCollectorCount.Name = "udSHWCollectorCount";
            this.udSHWCollectorCount.ValueChanged += new System.EventHandler(this.udSHWCollectorCount_ValueChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // cmbManufacturer
            // 
            this.cmbManufacturer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbManufacturer.FormattingEnabled = true;
            resources.ApplyResources(this.cmbManufacturer, "cmbManufacturer");
            this.cmbManufacturer.Name = "cmbManufacturer";
            this.cmbManufacturer.SelectedIndexChanged += new System.EventHandler(this.cmbManufacturer_SelectedIndexChanged);
            // 
            // cmbModel
            // 
            this.cmbModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbModel.FormattingEnabled = true;
            resources.ApplyResources(this.cmbModel, "cmbModel");
            this.cmbModel.Name = "cmbModel";
            this.cmbModel.SelectedIndexChanged += new System.EventHandler(this.cmbModel_SelectedIndexChanged);
            // 
            // lblManufacturer
            // 
            resources.ApplyResources(this.lblManufacturer, "lblManufacturer");
            this.lblManufacturer.Name = "lblManufacturer";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // lblRecommendedStorageSize
            // 
            resources.ApplyResources(this.lblRecommendedStorageSize, "lblRecommendedStorageSize");
            this.lblRecommendedStorageSize.Name = "lblRecommendedStorageSize";
            // 
            // ReportEditorThermal
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panSolarHotWater);
            this.DoubleBuffered = true;
            this.Name = "ReportEditorThermal";
            this.panSolarHotWater.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.udSHWCollectorCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Panel panSolarHotWater;        
        private System.Windows.Forms.NumericUpDown udSHWCollectorCount;       
        private System.Windows.Forms.Label label74;       
        private System.Windows.Forms.ComboBox cmbManufacturer;
        private System.Windows.Forms.Label lblManufacturer;                             
        private System.Windows.Forms.Label lblSHWCollectorArea;
        private System.Windows.Forms.Label label7;       
       
        private System.Windows.Forms.ComboBox cmbModel;
        private System.Windows.Forms.Button btnAddCollectors;




        private System.Windows.Forms.GroupBox groupBox1;        
               
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox txtTankTemperature;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label lblTankTempUnits;
        private System.Windows.Forms.Label lblSecondTankVolumeUnits;
        private System.Windows.Forms.Label lblMainTankVolumeUnits;
        private System.Windows.Forms.TextBox txtSecondTankVolume;
        private System.Windows.Forms.TextBox txtMainTankVolume;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label3;
                      
        private System.Windows.Forms.GroupBox groupBox6;
        private ThermalToolControl.CollectorFluid collectorFluid1;
        private ThermalToolControl.MonthlyInputsControl monthlyLoadControl1;
        private System.Windows.Forms.GroupBox groupBox4;
        private ThermalToolControl.MonthlyInputsControl monthlyWaterTempControl1;
        private System.Windows.Forms.Label lblStorageVsCollectorArea;
        private System.Windows.Forms.Label lblRecommendedStorageSize;
    }
}
