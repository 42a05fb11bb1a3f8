/*
 * Loads the level compass connector color, the connector width and the JPEG export resolution from
 * the UserConfiguration singleton into the controls, and Save writes them back. The color label's
 * background is the only place the chosen color is held between the color dialog and Save. Width
 * values 1 to 5 map to combo box indexes 0 to 4 in both directions.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using BrinoTra.Controls;
using BrinoTra.Types;

namespace BrinoTra.Main.Options
{
    /// <summary>
    /// The form of customization that the user can specify for the overall look of the
    /// application.  Saved as user configuration settings.
    /// </summary>
    public class InterfaceOptions : BaseOptionsControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public InterfaceOptions()
        {
            InitializeComponent();
            UserConfiguration u = UserConfiguration.GetSingleton();
            // Color.Empty in the configuration is treated as unset and replaced by the control's
            // default connector color, which also overrides the Red set by the designer code.
            this.lblConnectorColor.BackColor = u.LevelCompassConnectorColor == Color.Empty ? BaseReferencePointControl.DefaultAngleConnectorColor : u.LevelCompassConnectorColor;
            int storedWidth = u.LevelCompassConnectorWidth;
            // Only stored widths 1 to 5 have a matching item among the five in the combo box; for
            // example, 3 selects index 2, while 0, a negative value or 6 and above select index 0,
            // which Save then stores as width 1.
            if (storedWidth > 0 && storedWidth < 6)
            {
                this.cmbWidth.SelectedIndex = storedWidth - 1;
            }
            else
            {
                this.cmbWidth.SelectedIndex = 0;
            }

            // An unrecognised stored value falls back to Better, the same choice Save makes when
            // neither Screen nor Print is checked.
            switch (u.JpegExportResolution)
            {
                case BrinoTra.Types.JpegExportResolutions.Screen:
                    this.radScreenResolution.Checked = true;
                    break;
                case BrinoTra.Types.JpegExportResolutions.Better:
                    this.radBetterResolution.Checked = true;
                    break;
                case BrinoTra.Types.JpegExportResolutions.Print:
                    this.radPrintResolution.Checked = true;
                    break;
                default:
                    this.radBetterResolution.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Save the current state of the UI to the serializable configuration.
        /// </summary>
        /// <returns>
        /// The result of saving (typically OK)
        /// </returns>
        public override OptionsSaveResult Save()
        {
            UserConfiguration u = UserConfiguration.GetSingleton();
            // Reading the label's BackColor picks up the last color accepted in the dialog, or the
            // loaded color if none was chosen.
            u.LevelCompassConnectorColor = this.lblConnectorColor.BackColor;
            // Adding 1 reverses the constructor's mapping, so index 2 saves width 3.
            u.LevelCompassConnectorWidth = this.cmbWidth.SelectedIndex + 1;
            // Better is the fallback branch, so it is saved whenever neither Screen nor Print is
            // checked.
            if (radScreenResolution.Checked)
            {
                u.JpegExportResolution = JpegExportResolutions.Screen;
            }
            else if (radPrintResolution.Checked)
            {
                u.JpegExportResolution = JpegExportResolutions.Print;
            }
            else
            {
                u.JpegExportResolution = JpegExportResolutions.Better;
            }

            return OptionsSaveResult.Ok;
        }

        /// <summary>
        /// Change the color used by the angle connector when it is drawn with a level compass
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The arguments of the event</param>
        /// <remarks>
        /// Pops up a color dialog box to allow the user to select a color.
        /// </remarks>
        private void llConnectorColorChange_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The label changes only when the dialog returns OK; Cancel keeps the previous color,
            // and nothing reaches the configuration until Save.
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                this.lblConnectorColor.BackColor = colorDialog.Color;
            }
        }

        #region Dispose Control
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(InterfaceOptions));
            this.grpExportResolution = new System.Windows.Forms.GroupBox();
            this.radPrintResolution = new System.Windows.Forms.RadioButton();
            this.radBetterResolution = new System.Windows.Forms.RadioButton();
            this.radScreenResolution = new System.Windows.Forms.RadioButton();
            this.cmbWidth = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.llConnectorColorChange = new System.Windows.Forms.LinkLabel();
            this.lblConnectorColor = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.grpExportResolution.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpExportResolution
            // 
            this.grpExportResolution.Controls.Add(this.radPrintResolution);
            this.grpExportResolution.Controls.Add(this.radBetterResolution);
            this.grpExportResolution.Controls.Add(this.radScreenResolution);
            resources.ApplyResources(this.grpExportResolution, "grpExportResolution");
            this.grpExportResolution.Name = "grpExportResolution";
            this.grpExportResolution.TabStop = false;
            // 
            // radPrintResolution
            // 
            resources.ApplyResources(this.radPrintResolution, "radPrintResolution");
            this.radPrintResolution.Name = "radPrintResolution";
            this.radPrintResolution.TabStop = true;
            this.radPrintResolution.Tag = "300";
            this.radPrintResolution.UseVisualStyleBackColor = true;
            // 
            // radBetterResolution
            // 
            resources.ApplyResources(this.radBetterResolution, "radBetterResolution");
            this.radBetterResolution.Name = "radBetterResolution";
            this.radBetterResolution.TabStop = true;
            this.radBetterResolution.Tag = "150";
            this.radBetterResolution.UseVisualStyleBackColor = true;
            // 
            // radScreenResolution
            // 
            resources.ApplyResources(this.radScreenResolution, "radScreenResolution");
            this.radScreenResolution.Name = "radScreenResolution";
            this.radScreenResolution.TabStop = true;
            this.radScreenResolution.Tag = "96";
            this.radScreenResolution.UseVisualStyleBackColor = true;
            // 
            // cmbWidth
            // 
            this.cmbWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWidth.FormattingEnabled = true;
            this.cmbWidth.Items.AddRange(new object[] {
            resources.GetString("cmbWidth.Items"),
            resources.GetString("cmbWidth.Items1"),
            resources.GetString("cmbWidth.Items2"),
            resources.GetString("cmbWidth.Items3"),
            resources.GetString("cmbWidth.Items4")});
            resources.ApplyResources(this.cmbWidth, "cmbWidth");
            this.cmbWidth.Name = "cmbWidth";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // llConnectorColorChange
            // 
            resources.ApplyResources(this.llConnectorColorChange, "llConnectorColorChange");
            this.llConnectorColorChange.Name = "llConnectorColorChange";
            this.llConnectorColorChange.TabStop = true;
            this.llConnectorColorChange.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llConnectorColorChange_LinkClicked);
            // 
            // lblConnectorColor
            // 
            this.lblConnectorColor.BackColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.lblConnectorColor, "lblConnectorColor");
            this.lblConnectorColor.Name = "lblConnectorColor";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // colorDialog
            // 
            this.colorDialog.AnyColor = true;
            // 
            // InterfaceOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpExportResolution);
            this.Controls.Add(this.cmbWidth);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.llConnectorColorChange);
            this.Controls.Add(this.lblConnectorColor);
            this.Controls.Add(this.label4);
            this.Name = "InterfaceOptions";
            this.grpExportResolution.ResumeLayout(false);
            this.grpExportResolution.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpExportResolution;
        private System.Windows.Forms.RadioButton radPrintResolution;
        private System.Windows.Forms.RadioButton radBetterResolution;
        private System.Windows.Forms.RadioButton radScreenResolution;
        private System.Windows.Forms.ComboBox cmbWidth;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.LinkLabel llConnectorColorChange;
        private System.Windows.Forms.Label lblConnectorColor;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ColorDialog colorDialog;
        #endregion
    }
}
