namespace BrinoTra.Main
{
    partial class PluginManager
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PluginManager));
            this.txtLicensedPlugins = new System.Windows.Forms.TextBox();
            this.txtUnlicensedPlugins = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbEnableCSIPlugin = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // txtLicensedPlugins
            // 
            resources.ApplyResources(this.txtLicensedPlugins, "txtLicensedPlugins");
            this.txtLicensedPlugins.Name = "txtLicensedPlugins";
            // 
            // txtUnlicensedPlugins
            // 
            resources.ApplyResources(this.txtUnlicensedPlugins, "txtUnlicensedPlugins");
            this.txtUnlicensedPlugins.Name = "txtUnlicensedPlugins";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbEnableCSIPlugin
            // 
            resources.ApplyResources(this.cbEnableCSIPlugin, "cbEnableCSIPlugin");
            this.cbEnableCSIPlugin.Name = "cbEnableCSIPlugin";
            this.cbEnableCSIPlugin.UseVisualStyleBackColor = true;
            this.cbEnableCSIPlugin.CheckedChanged += new System.EventHandler(this.cbEnableCSIPlugin_CheckedChanged);
            // 
            // PluginManager
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbEnableCSIPlugin);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtUnlicensedPlugins);
            this.Controls.Add(this.txtLicensedPlugins);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PluginManager";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox txtLicensedPlugins;
        private System.Windows.Forms.TextBox txtUnlicensedPlugins;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbEnableCSIPlugin;
    }
}
