/*
 * Options page that loads two report column settings from the shared UserConfiguration singleton
 * into spin boxes when it is constructed, and writes the edited values back to that singleton in
 * Save.
 */
using System.Windows.Forms;
using BrinoTra.Types;

namespace BrinoTra.Main.Options
{
	public class ColumnAppearance : BaseOptionsControl
	{
		private System.ComponentModel.IContainer components;
		private GroupBox groupBox1;
		private Label label1;
		private NumericUpDown udMaxReportColumns;
		private Label label2;
		private NumericUpDown udColumnFontSize;

		public ColumnAppearance()
		{
			InitializeComponent();

			UserConfiguration cfg = UserConfiguration.GetSingleton();
			udMaxReportColumns.Value = cfg.MaxReportColumnsPerPage;
			// This spin box accepts only 1 to 20, as set in InitializeComponent, so a stored size
			// outside that range makes this assignment throw.
			udColumnFontSize.Value = (int)cfg.ColumnFontSize;
		}

		public override OptionsSaveResult Save()
		{
			UserConfiguration cfg = UserConfiguration.GetSingleton();
			cfg.MaxReportColumnsPerPage = (int)udMaxReportColumns.Value;
			cfg.ColumnFontSize = (int)udColumnFontSize.Value;
			
			return OptionsSaveResult.Ok;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnAppearance));
			this.groupBox1 = new GroupBox();
			this.label2 = new Label();
			this.udColumnFontSize = new NumericUpDown();
			this.label1 = new Label();
			this.udMaxReportColumns = new NumericUpDown();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udColumnFontSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udMaxReportColumns)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.udColumnFontSize);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.udMaxReportColumns);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// udColumnFontSize
			// 
			resources.ApplyResources(this.udColumnFontSize, "udColumnFontSize");
			this.udColumnFontSize.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
			this.udColumnFontSize.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.udColumnFontSize.Name = "udColumnFontSize";
			this.udColumnFontSize.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// udMaxReportColumns
			// 
			resources.ApplyResources(this.udMaxReportColumns, "udMaxReportColumns");
			this.udMaxReportColumns.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.udMaxReportColumns.Name = "udMaxReportColumns";
			this.udMaxReportColumns.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// ColumnAppearance
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Name = "ColumnAppearance";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.udColumnFontSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udMaxReportColumns)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
