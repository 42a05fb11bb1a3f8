using System.Drawing;
using System.Windows.Forms;

namespace BrinoTra.Types.ChallengeResponse
{
    partial class WSChallengeForm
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
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof (WSChallengeForm));
            this.groupBox1 = new GroupBox();
            this.label4 = new Label();
            this.label3 = new Label();
            this.btnRecoverLicense = new Button();
            this.label6 = new Label();
            this.label5 = new Label();
            this.btnUpgrade = new Button();
            this.label1 = new Label();
            this.txtFive = new TextBox();
            this.txtFour = new TextBox();
            this.txtThree = new TextBox();
            this.txtTwo = new TextBox();
            this.txtOne = new TextBox();
            this.btnEval = new Button();
            this.btnRegister = new Button();
            this.label2 = new Label();
            this.panel1 = new Panel();
            this.textBox3 = new TextBox();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.btnRecoverLicense);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.btnUpgrade);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtFive);
            this.groupBox1.Controls.Add(this.txtFour);
            this.groupBox1.Controls.Add(this.txtThree);
            this.groupBox1.Controls.Add(this.txtTwo);
            this.groupBox1.Controls.Add(this.txtOne);
            this.groupBox1.Controls.Add(this.btnEval);
            this.groupBox1.Controls.Add(this.btnRegister);
            this.groupBox1.Controls.Add(this.label2);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // btnRecoverLicense
            // 
            resources.ApplyResources(this.btnRecoverLicense, "btnRecoverLicense");
            this.btnRecoverLicense.Name = "btnRecoverLicense";
            this.btnRecoverLicense.UseVisualStyleBackColor = true;
            this.btnRecoverLicense.Click += new System.EventHandler(this.btnRecoverLicense_Click);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // btnUpgrade
            // 
            resources.ApplyResources(this.btnUpgrade, "btnUpgrade");
            this.btnUpgrade.Name = "btnUpgrade";
            this.btnUpgrade.UseVisualStyleBackColor = true;
            this.btnUpgrade.Click += new System.EventHandler(this.btnUpgrade_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtFive
            // 
            resources.ApplyResources(this.txtFive, "txtFive");
            this.txtFive.Name = "txtFive";
            this.txtFive.TextChanged += new System.EventHandler(this.txtFive_TextChanged);
            this.txtFive.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBox_KeyDown);
            // 
            // txtFour
            // 
            resources.ApplyResources(this.txtFour, "txtFour");
            this.txtFour.Name = "txtFour";
            this.txtFour.TextChanged += new System.EventHandler(this.txtFour_TextChanged);
            this.txtFour.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBox_KeyDown);
            // 
            // txtThree
            // 
            resources.ApplyResources(this.txtThree, "txtThree");
            this.txtThree.Name = "txtThree";
            this.txtThree.TextChanged += new System.EventHandler(this.txtThree_TextChanged);
            this.txtThree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBox_KeyDown);
            // 
            // txtTwo
            // 
            resources.ApplyResources(this.txtTwo, "txtTwo");
            this.txtTwo.Name = "txtTwo";
            this.txtTwo.TextChanged += new System.EventHandler(this.txtTwo_TextChanged);
            this.txtTwo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBox_KeyDown);
            // 
            // txtOne
            // 
            resources.ApplyResources(this.txtOne, "txtOne");
            this.txtOne.Name = "txtOne";
            this.txtOne.TextChanged += new System.EventHandler(this.txtOne_TextChanged);
            this.txtOne.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBox_KeyDown);
            // 
            // btnEval
            // 
            resources.ApplyResources(this.btnEval, "btnEval");
            this.btnEval.DialogResult = DialogResult.Ignore;
            this.btnEval.Name = "btnEval";
            this.btnEval.UseVisualStyleBackColor = true;
            // 
            // btnRegister
            // 
            resources.ApplyResources(this.btnRegister, "btnRegister");
            this.btnRegister.DialogResult = DialogResult.OK;
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBox3);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // textBox3
            // 
            this.textBox3.BackColor = SystemColors.Control;
            this.textBox3.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.textBox3, "textBox3");
            this.textBox3.Name = "textBox3";
            this.textBox3.ReadOnly = true;
            // 
            // WSChallengeForm
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.btnRegister;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Name = "WSChallengeForm";
            this.Activated += new System.EventHandler(this.WSChallengeForm_Activated);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private GroupBox groupBox1;
        private Label label2;
        private Panel panel1;
        private TextBox textBox3;
        private Button btnEval;
        private Button btnRegister;
        private Label label4;
        private TextBox txtFive;
        private TextBox txtFour;
        private TextBox txtThree;
        private TextBox txtTwo;
        private TextBox txtOne;
        private Label label1;
        private Label label6;
        private Label label5;
        private Button btnUpgrade;
        private Label label3;
        private Button btnRecoverLicense;
    }
}
