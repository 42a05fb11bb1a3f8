/*
 * Creates the dialog's controls, applies their text and layout from the form's resources, and
 * wires the link, button, load and drag-and-drop events to the handlers in ChallengeForm;
 * AllowDrop lets the drag events fire at all.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.Resources;

namespace BrinoTra.Types.ChallengeResponse
{
    [Localizable(false)]
    partial class ChallengeForm
    {
        private IContainer components;
        private TextBox textBox1;
        private TextBox txtChallenge;
        private Label label1;
        private LinkLabel llCopyToClipboard;
        private Button btnEval;
        private LinkLabel llBrowse;
        /// <summary>
        /// Preset to spfl.dat with a dat default extension, the same name that drag-over accepts.
        /// </summary>
        private OpenFileDialog dlgOpenLicenseFile;
        private Label label2;
        private LinkLabel llURL;
        private TextBox textBox2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ChallengeForm));
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.txtChallenge = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.llCopyToClipboard = new System.Windows.Forms.LinkLabel();
            this.btnEval = new System.Windows.Forms.Button();
            this.llBrowse = new System.Windows.Forms.LinkLabel();
            this.dlgOpenLicenseFile = new System.Windows.Forms.OpenFileDialog();
            this.label2 = new System.Windows.Forms.Label();
            this.llURL = new System.Windows.Forms.LinkLabel();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.SystemColors.Control;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.TabStop = false;
            // 
            // txtChallenge
            // 
            this.txtChallenge.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtChallenge, "txtChallenge");
            this.txtChallenge.Name = "txtChallenge";
            this.txtChallenge.ReadOnly = true;
            this.txtChallenge.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // llCopyToClipboard
            // 
            resources.ApplyResources(this.llCopyToClipboard, "llCopyToClipboard");
            this.llCopyToClipboard.Name = "llCopyToClipboard";
            this.llCopyToClipboard.TabStop = true;
            this.llCopyToClipboard.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llCopyToClipboard_LinkClicked);
            // 
            // btnEval
            // 
            resources.ApplyResources(this.btnEval, "btnEval");
            this.btnEval.Name = "btnEval";
            this.btnEval.UseVisualStyleBackColor = true;
            this.btnEval.Click += new System.EventHandler(this.btnEval_Click);
            // 
            // llBrowse
            // 
            resources.ApplyResources(this.llBrowse, "llBrowse");
            this.llBrowse.Name = "llBrowse";
            this.llBrowse.TabStop = true;
            this.llBrowse.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llBrowse_LinkClicked);
            // 
            // dlgOpenLicenseFile
            // 
            this.dlgOpenLicenseFile.DefaultExt = "dat";
            this.dlgOpenLicenseFile.FileName = "spfl.dat";
            resources.ApplyResources(this.dlgOpenLicenseFile, "dlgOpenLicenseFile");
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // llURL
            // 
            resources.ApplyResources(this.llURL, "llURL");
            this.llURL.Name = "llURL";
            this.llURL.TabStop = true;
            this.llURL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llURL_LinkClicked);
            // 
            // textBox2
            // 
            this.textBox2.BackColor = System.Drawing.SystemColors.Control;
            this.textBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBox2, "textBox2");
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.TabStop = false;
            // 
            // ChallengeForm
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.llURL);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.llBrowse);
            this.Controls.Add(this.btnEval);
            this.Controls.Add(this.llCopyToClipboard);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtChallenge);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChallengeForm";
            this.Load += new System.EventHandler(this.ChallengeForm_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.ChallengeForm_DragDrop);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.ChallengeForm_DragOver);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
