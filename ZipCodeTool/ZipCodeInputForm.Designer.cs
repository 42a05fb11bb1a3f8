namespace ZipCodeTool
{
    partial class ZipCodeInputForm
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
            this.panZipCode = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.txtZipCode = new System.Windows.Forms.TextBox();
            this.panZipCode.SuspendLayout();
            this.SuspendLayout();
            // 
            // panZipCode
            // 
            this.panZipCode.Controls.Add(this.label1);
            this.panZipCode.Controls.Add(this.txtZipCode);
            this.panZipCode.Location = new System.Drawing.Point(12, 12);
            this.panZipCode.Name = "panZipCode";
            this.panZipCode.Size = new System.Drawing.Size(220, 94);
            this.panZipCode.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(126, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Site Zip Code (USA Only)";
            // 
            // txtZipCode
            // 
            this.txtZipCode.Location = new System.Drawing.Point(15, 36);
            this.txtZipCode.Name = "txtZipCode";
            this.txtZipCode.Size = new System.Drawing.Size(109, 20);
            this.txtZipCode.TabIndex = 0;
            this.txtZipCode.TextChanged += new System.EventHandler(this.txtZipCode_TextChanged);
            // 
            // ZipCodeInputForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(307, 179);
            this.Controls.Add(this.panZipCode);
            this.Name = "ZipCodeInputForm";
            this.Text = "InputForm";
            this.panZipCode.ResumeLayout(false);
            this.panZipCode.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panZipCode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtZipCode;

    }
}
