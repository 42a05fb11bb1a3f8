namespace BrinoTra.Main.Options
{
    partial class IdealOptions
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IdealOptions));
            this.label39 = new System.Windows.Forms.Label();
            this.llUseDefaultAzimuth = new System.Windows.Forms.LinkLabel();
            this.llUseLatitudeTilt = new System.Windows.Forms.LinkLabel();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.txtIdealAzimuth = new System.Windows.Forms.TextBox();
            this.txtIdealTilt = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // label39
            // 
            this.label39.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.label39, "label39");
            this.label39.Name = "label39";
            // 
            // llUseDefaultAzimuth
            // 
            resources.ApplyResources(this.llUseDefaultAzimuth, "llUseDefaultAzimuth");
            this.llUseDefaultAzimuth.Name = "llUseDefaultAzimuth";
            this.llUseDefaultAzimuth.TabStop = true;
            this.llUseDefaultAzimuth.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llUseDefaultAzimuth_LinkClicked);
            // 
            // llUseLatitudeTilt
            // 
            resources.ApplyResources(this.llUseLatitudeTilt, "llUseLatitudeTilt");
            this.llUseLatitudeTilt.Name = "llUseLatitudeTilt";
            this.llUseLatitudeTilt.TabStop = true;
            this.llUseLatitudeTilt.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llUseLatitudeTilt_LinkClicked);
            // 
            // label10
            // 
            this.label10.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label9
            // 
            this.label9.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // txtIdealAzimuth
            // 
            resources.ApplyResources(this.txtIdealAzimuth, "txtIdealAzimuth");
            this.txtIdealAzimuth.Name = "txtIdealAzimuth";
            this.txtIdealAzimuth.TextChanged += new System.EventHandler(this.txtIdealAzimuth_TextChanged);
            // 
            // txtIdealTilt
            // 
            resources.ApplyResources(this.txtIdealTilt, "txtIdealTilt");
            this.txtIdealTilt.Name = "txtIdealTilt";
            this.txtIdealTilt.TextChanged += new System.EventHandler(this.txtIdealTilt_TextChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // IdealOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label39);
            this.Controls.Add(this.llUseDefaultAzimuth);
            this.Controls.Add(this.llUseLatitudeTilt);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.txtIdealAzimuth);
            this.Controls.Add(this.txtIdealTilt);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Name = "IdealOptions";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.LinkLabel llUseDefaultAzimuth;
        private System.Windows.Forms.LinkLabel llUseLatitudeTilt;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtIdealAzimuth;
        private System.Windows.Forms.TextBox txtIdealTilt;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ErrorProvider errorProvider1;
    }
}
