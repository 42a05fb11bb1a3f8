using System.Windows.Forms;
using System.Drawing;

namespace CSITool
{
	partial class CSIReportEditor
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region Controls
		private System.Windows.Forms.Panel panCSISettings;
		private Panel panCSIData;
		private Label label38;
		private ComboBox cmbCustomerType;
		private ComboBox cmbUtilityType;
		private Label label33;
		private Label label32;
		private Label label19;
		private Label lblNotCSICapable;
		private Panel panCSINotAvailable;
		private Label label1;
		private ErrorProvider errorProvider1;
		private ComboBox cmbMountingMethod;
		private ComboBox cmbIncentiveType;
		private Label label3;
		private Label label2;
		#endregion Controls
		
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
		
		#region Windows Form Designer generated code
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSIReportEditor));
			this.panCSISettings = new System.Windows.Forms.Panel();
			this.panCSINotAvailable = new System.Windows.Forms.Panel();
			this.label19 = new System.Windows.Forms.Label();
			this.lblNotCSICapable = new System.Windows.Forms.Label();
			this.panCSIData = new System.Windows.Forms.Panel();
			this.cmbMountingMethod = new System.Windows.Forms.ComboBox();
			this.cmbIncentiveType = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label38 = new System.Windows.Forms.Label();
			this.cmbCustomerType = new System.Windows.Forms.ComboBox();
			this.cmbUtilityType = new System.Windows.Forms.ComboBox();
			this.label33 = new System.Windows.Forms.Label();
			this.label32 = new System.Windows.Forms.Label();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.panCSISettings.SuspendLayout();
			this.panCSINotAvailable.SuspendLayout();
			this.panCSIData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// panCSISettings
			// 
			this.panCSISettings.Controls.Add(this.panCSINotAvailable);
			this.panCSISettings.Controls.Add(this.panCSIData);
			this.panCSISettings.Location = new System.Drawing.Point(12, 28);
			this.panCSISettings.Name = "panCSISettings";
			this.panCSISettings.Size = new System.Drawing.Size(686, 586);
			this.panCSISettings.TabIndex = 0;
			// 
			// panCSINotAvailable
			// 
			this.panCSINotAvailable.Controls.Add(this.label19);
			this.panCSINotAvailable.Controls.Add(this.lblNotCSICapable);
			this.panCSINotAvailable.Location = new System.Drawing.Point(84, 362);
			this.panCSINotAvailable.Name = "panCSINotAvailable";
			this.panCSINotAvailable.Size = new System.Drawing.Size(317, 154);
			this.panCSINotAvailable.TabIndex = 65;
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point(3, 33);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(164, 65);
			this.label19.TabIndex = 64;
			this.label19.Text = "You must have a valid zip code\r\nto enable CSI functionality.\r\nOnly locations in Ca" +
			"lifornia\r\nreceiving service by an approved\r\nelectric utility my apply.";
			// 
			// lblNotCSICapable
			// 
			this.lblNotCSICapable.AutoSize = true;
			this.lblNotCSICapable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblNotCSICapable.ForeColor = System.Drawing.Color.Maroon;
			this.lblNotCSICapable.Location = new System.Drawing.Point(3, 6);
			this.lblNotCSICapable.Name = "lblNotCSICapable";
			this.lblNotCSICapable.Size = new System.Drawing.Size(209, 13);
			this.lblNotCSICapable.TabIndex = 63;
			this.lblNotCSICapable.Text = "CSI is not available for this location";
			// 
			// panCSIData
			// 
			this.panCSIData.Controls.Add(this.cmbMountingMethod);
			this.panCSIData.Controls.Add(this.cmbIncentiveType);
			this.panCSIData.Controls.Add(this.label3);
			this.panCSIData.Controls.Add(this.label2);
			this.panCSIData.Controls.Add(this.label1);
			this.panCSIData.Controls.Add(this.label38);
			this.panCSIData.Controls.Add(this.cmbCustomerType);
			this.panCSIData.Controls.Add(this.cmbUtilityType);
			this.panCSIData.Controls.Add(this.label33);
			this.panCSIData.Controls.Add(this.label32);
			this.panCSIData.Location = new System.Drawing.Point(14, 45);
			this.panCSIData.Name = "panCSIData";
			this.panCSIData.Size = new System.Drawing.Size(633, 284);
			this.panCSIData.TabIndex = 1;
			// 
			// cmbMountingMethod
			// 
			this.cmbMountingMethod.FormattingEnabled = true;
			this.cmbMountingMethod.Location = new System.Drawing.Point(112, 138);
			this.cmbMountingMethod.Name = "cmbMountingMethod";
			this.cmbMountingMethod.Size = new System.Drawing.Size(262, 21);
			this.cmbMountingMethod.TabIndex = 9;
			// 
			// cmbIncentiveType
			// 
			this.cmbIncentiveType.FormattingEnabled = true;
			this.cmbIncentiveType.Location = new System.Drawing.Point(112, 104);
			this.cmbIncentiveType.Name = "cmbIncentiveType";
			this.cmbIncentiveType.Size = new System.Drawing.Size(161, 21);
			this.cmbIncentiveType.TabIndex = 8;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(3, 141);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(90, 13);
			this.label3.TabIndex = 7;
			this.label3.Text = "Mounting Method";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(3, 107);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(78, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "Incentive Type";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(300, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(263, 26);
			this.label1.TabIndex = 5;
			this.label1.Text = "If the drop down box doesn\'t contain a utility company,\r\nthen your location is not" +
			" eligible for CSI.";
			// 
			// label38
			// 
			this.label38.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.label38.Location = new System.Drawing.Point(16, 14);
			this.label38.Name = "label38";
			this.label38.Size = new System.Drawing.Size(296, 20);
			this.label38.TabIndex = 2;
			this.label38.Text = "The Following Data must be selected for CSI";
			// 
			// cmbCustomerType
			// 
			this.cmbCustomerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCustomerType.FormattingEnabled = true;
			this.cmbCustomerType.Items.AddRange(new object[] {
									"Not Applicable",
									"Residential",
									"Commercial",
									"Government/Non-Profit"});
			this.cmbCustomerType.Location = new System.Drawing.Point(112, 68);
			this.cmbCustomerType.Name = "cmbCustomerType";
			this.cmbCustomerType.Size = new System.Drawing.Size(161, 21);
			this.cmbCustomerType.TabIndex = 4;
			this.cmbCustomerType.SelectedIndexChanged += new System.EventHandler(this.cmbUtilityorCustomerType_SelectedIndexChanged);
			// 
			// cmbUtilityType
			// 
			this.cmbUtilityType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbUtilityType.FormattingEnabled = true;
			this.cmbUtilityType.ItemHeight = 13;
			this.cmbUtilityType.Location = new System.Drawing.Point(112, 37);
			this.cmbUtilityType.Name = "cmbUtilityType";
			this.cmbUtilityType.Size = new System.Drawing.Size(161, 21);
			this.cmbUtilityType.TabIndex = 1;
			this.cmbUtilityType.SelectedIndexChanged += new System.EventHandler(this.cmbUtilityorCustomerType_SelectedIndexChanged);
			// 
			// label33
			// 
			this.label33.AutoSize = true;
			this.label33.Location = new System.Drawing.Point(3, 71);
			this.label33.Name = "label33";
			this.label33.Size = new System.Drawing.Size(78, 13);
			this.label33.TabIndex = 3;
			this.label33.Text = "Customer Type";
			// 
			// label32
			// 
			this.label32.AutoSize = true;
			this.label32.Location = new System.Drawing.Point(3, 40);
			this.label32.Name = "label32";
			this.label32.Size = new System.Drawing.Size(59, 13);
			this.label32.TabIndex = 0;
			this.label32.Text = "Utility Type";
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// CSIReportEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(720, 673);
			this.Controls.Add(this.panCSISettings);
			this.DoubleBuffered = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CSIReportEditor";
			this.Text = "Create/Edit Report";
			this.panCSISettings.ResumeLayout(false);
			this.panCSINotAvailable.ResumeLayout(false);
			this.panCSINotAvailable.PerformLayout();
			this.panCSIData.ResumeLayout(false);
			this.panCSIData.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
