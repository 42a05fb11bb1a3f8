/*
 * Options page of seven check boxes bound to flags on the UserConfiguration singleton. The
 * constructor copies each flag into a box after InitializeComponent has created the controls, and
 * Save copies the boxes back. Two boxes are worded as the opposite of their settings, so both
 * directions invert them.
 */
using System.Windows.Forms;
using BrinoTra.Types;

namespace BrinoTra.Main.Options
{
	public class ExperimentalOptions : BaseOptionsControl
	{
		private System.ComponentModel.IContainer components;
		private CheckBox cbDisableOpenCv;
		private CheckBox cbUseAlternateImageSources;
		private CheckBox cbUseDeciduousShadingForPV;
		private CheckBox cbDisableAlternateWeatherDataSources;
		private CheckBox cbUseObsoleteDerateMethod;
		private CheckBox cbEnableDiffuseProduction;
		private CheckBox cbPutSolarValuesOnTemplate;
		/// <summary>
		/// Holds the UseSystemLosses value read at construction; the obsolete-derate box shows its
		/// inverse.
		/// </summary>
		private readonly bool _useSystemLosses;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExperimentalOptions));
			this.cbDisableOpenCv = new CheckBox();
			this.cbUseAlternateImageSources = new CheckBox();
			this.cbUseDeciduousShadingForPV = new CheckBox();
			this.cbDisableAlternateWeatherDataSources = new CheckBox();
			this.cbUseObsoleteDerateMethod = new CheckBox();
			this.cbEnableDiffuseProduction = new CheckBox();
			this.cbPutSolarValuesOnTemplate = new CheckBox();
			this.SuspendLayout();
			// 
			// cbDisableOpenCv
			// 
			resources.ApplyResources(this.cbDisableOpenCv, "cbDisableOpenCv");
			this.cbDisableOpenCv.Name = "cbDisableOpenCv";
			this.cbDisableOpenCv.UseVisualStyleBackColor = true;
			// 
			// cbUseAlternateImageSources
			// 
			resources.ApplyResources(this.cbUseAlternateImageSources, "cbUseAlternateImageSources");
			this.cbUseAlternateImageSources.Name = "cbUseAlternateImageSources";
			this.cbUseAlternateImageSources.UseVisualStyleBackColor = true;
			// 
			// cbUseDeciduousShadingForPV
			// 
			resources.ApplyResources(this.cbUseDeciduousShadingForPV, "cbUseDeciduousShadingForPV");
			this.cbUseDeciduousShadingForPV.Name = "cbUseDeciduousShadingForPV";
			this.cbUseDeciduousShadingForPV.UseVisualStyleBackColor = true;
			// 
			// cbDisableAlternateWeatherDataSources
			// 
			resources.ApplyResources(this.cbDisableAlternateWeatherDataSources, "cbDisableAlternateWeatherDataSources");
			this.cbDisableAlternateWeatherDataSources.Name = "cbDisableAlternateWeatherDataSources";
			this.cbDisableAlternateWeatherDataSources.UseVisualStyleBackColor = true;
			// 
			// cbUseObsoleteDerateMethod
			// 
			resources.ApplyResources(this.cbUseObsoleteDerateMethod, "cbUseObsoleteDerateMethod");
			this.cbUseObsoleteDerateMethod.Name = "cbUseObsoleteDerateMethod";
			this.cbUseObsoleteDerateMethod.UseVisualStyleBackColor = true;
			// 
			// cbEnableDiffuseProduction
			// 
			resources.ApplyResources(this.cbEnableDiffuseProduction, "cbEnableDiffuseProduction");
			this.cbEnableDiffuseProduction.Name = "cbEnableDiffuseProduction";
			this.cbEnableDiffuseProduction.UseVisualStyleBackColor = true;
			// 
			// cbPutSolarValuesOnTemplate
			// 
			resources.ApplyResources(this.cbPutSolarValuesOnTemplate, "cbPutSolarValuesOnTemplate");
			this.cbPutSolarValuesOnTemplate.Name = "cbPutSolarValuesOnTemplate";
			this.cbPutSolarValuesOnTemplate.UseVisualStyleBackColor = true;
			// 
			// ExperimentalOptions
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.cbPutSolarValuesOnTemplate);
			this.Controls.Add(this.cbEnableDiffuseProduction);
			this.Controls.Add(this.cbUseObsoleteDerateMethod);
			this.Controls.Add(this.cbDisableAlternateWeatherDataSources);
			this.Controls.Add(this.cbUseDeciduousShadingForPV);
			this.Controls.Add(this.cbUseAlternateImageSources);
			this.Controls.Add(this.cbDisableOpenCv);
			this.Name = "ExperimentalOptions";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public ExperimentalOptions()
		{
			// Must run first, because the check boxes are null until it creates them.
			InitializeComponent();

			UserConfiguration cfg = UserConfiguration.GetSingleton();
			cbDisableOpenCv.Checked = cfg.DisableOpenCv;
			cbUseAlternateImageSources.Checked = cfg.EnableAlternateImageSources;
			// Checked means alternate weather sources are off, so a stored true shows an unchecked
			// box; Save inverts it back.
			cbDisableAlternateWeatherDataSources.Checked = !cfg.EnableAlternateWeatherDataSources;
			cbUseDeciduousShadingForPV.Checked = cfg.EnableDeciduousShadingForPV;
			_useSystemLosses = cfg.UseSystemLosses;
			cbUseObsoleteDerateMethod.Checked = !_useSystemLosses;
			cbEnableDiffuseProduction.Checked = cfg.EnableShadedDiffuseProduction;
			cbPutSolarValuesOnTemplate.Checked = cfg.PutSolarValuesOnTemplate;
		}

		public override OptionsSaveResult Save()
		{
			UserConfiguration cfg = UserConfiguration.GetSingleton();
			cfg.DisableOpenCv = cbDisableOpenCv.Checked;
			cfg.EnableAlternateImageSources = cbUseAlternateImageSources.Checked;
			cfg.EnableAlternateWeatherDataSources = !cbDisableAlternateWeatherDataSources.Checked;
			cfg.EnableDeciduousShadingForPV = cbUseDeciduousShadingForPV.Checked;
			// A checked box selects the older derate method, so UseSystemLosses becomes false.
			bool newUseSystemLosses = !cbUseObsoleteDerateMethod.Checked;
			cfg.UseSystemLosses = newUseSystemLosses;
			cfg.EnableShadedDiffuseProduction = cbEnableDiffuseProduction.Checked;
			cfg.PutSolarValuesOnTemplate = cbPutSolarValuesOnTemplate.Checked;
			
			return OptionsSaveResult.Ok;
		}
	}
}
