using System;
using System.Windows.Forms;

using BrinoTra.Types.ImageProcessing;

namespace BrinoTra.Types {
    public partial class RectilinearAspectRatio {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RectilinearAspectRatio));
            this.panSizer = new System.Windows.Forms.Panel();
            this.rbOnePointFour = new System.Windows.Forms.RadioButton();
            this.rbOnePointEight = new System.Windows.Forms.RadioButton();
            this.rbTwoPointNine = new System.Windows.Forms.RadioButton();
            this.panSizer.SuspendLayout();
            this.SuspendLayout();
            // 
            // panSizer
            // 
            this.panSizer.Controls.Add(this.rbOnePointFour);
            this.panSizer.Controls.Add(this.rbOnePointEight);
            this.panSizer.Controls.Add(this.rbTwoPointNine);
            resources.ApplyResources(this.panSizer, "panSizer");
            this.panSizer.Name = "panSizer";
            // 
            // rbOnePointFour
            // 
            resources.ApplyResources(this.rbOnePointFour, "rbOnePointFour");
            this.rbOnePointFour.Name = "rbOnePointFour";
            this.rbOnePointFour.TabStop = true;
            this.rbOnePointFour.UseVisualStyleBackColor = true;
            this.rbOnePointFour.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // rbOnePointEight
            // 
            resources.ApplyResources(this.rbOnePointEight, "rbOnePointEight");
            this.rbOnePointEight.Name = "rbOnePointEight";
            this.rbOnePointEight.TabStop = true;
            this.rbOnePointEight.UseVisualStyleBackColor = true;
            this.rbOnePointEight.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // rbTwoPointNine
            // 
            resources.ApplyResources(this.rbTwoPointNine, "rbTwoPointNine");
            this.rbTwoPointNine.Name = "rbTwoPointNine";
            this.rbTwoPointNine.TabStop = true;
            this.rbTwoPointNine.UseVisualStyleBackColor = true;
            this.rbTwoPointNine.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panSizer);
            this.Name = "RectilinearAspectRatio";
            this.panSizer.ResumeLayout(false);
            this.panSizer.PerformLayout();
            this.ResumeLayout(false);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private Panel panSizer;
        private RadioButton rbOnePointFour;
        private RadioButton rbOnePointEight;
        private RadioButton rbTwoPointNine;
        #endregion
    }
}
