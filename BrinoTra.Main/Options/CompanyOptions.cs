using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrinoTra.Types;
using BrinoTra.Types.Serialization;
using BrinoTra.Controls;
using BrinoTra.Main.Resources;

namespace BrinoTra.Main.Options
{
    /// <summary>
    /// Represents the Company options control on the options panel
    /// </summary>
    public class CompanyOptions : BaseOptionsControl
    {

        #region Data Members
        /// <summary>
        /// The current image info used by the control.
        /// </summary>
        /// <remarks>
        /// This member starts out being the company logo for the given user,
        /// but can be updated by the UI.
        /// </remarks>
        ImageInfo currentImageInfo;

        /// <summary>
        /// The current report that the program is managing.
        /// Null if the program isn't doing it right now.
        /// </summary>
        readonly MultiImageTraceReport currentReport;
        #endregion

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

        #region Initial Designer Created Code

        /// <summary>
        /// This method is required by the Windows Forms designer.
        /// Do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(CompanyOptions));
            this.llApplyToCurrentReport = new System.Windows.Forms.LinkLabel();
            this.llClearCompanyLogo = new System.Windows.Forms.LinkLabel();
            this.txtCompanyFooter = new System.Windows.Forms.TextBox();
            this.txtCompanyName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.pbCompanyLogo = new System.Windows.Forms.PictureBox();
            this.llChoosePicture = new System.Windows.Forms.LinkLabel();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbCompanyLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // llApplyToCurrentReport
            // 
            resources.ApplyResources(this.llApplyToCurrentReport, "llApplyToCurrentReport");
            this.llApplyToCurrentReport.Name = "llApplyToCurrentReport";
            this.llApplyToCurrentReport.TabStop = true;
            this.llApplyToCurrentReport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llApplyToCurrentReport_LinkClicked);
            // 
            // llClearCompanyLogo
            // 
            resources.ApplyResources(this.llClearCompanyLogo, "llClearCompanyLogo");
            this.llClearCompanyLogo.Name = "llClearCompanyLogo";
            this.llClearCompanyLogo.TabStop = true;
            this.llClearCompanyLogo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llClearCompanyLogo_LinkClicked);
            // 
            // txtCompanyFooter
            // 
            resources.ApplyResources(this.txtCompanyFooter, "txtCompanyFooter");
            this.txtCompanyFooter.Name = "txtCompanyFooter";
            // 
            // txtCompanyName
            // 
            resources.ApplyResources(this.txtCompanyName, "txtCompanyName");
            this.txtCompanyName.Name = "txtCompanyName";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.pbCompanyLogo);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // pbCompanyLogo
            // 
            resources.ApplyResources(this.pbCompanyLogo, "pbCompanyLogo");
            this.pbCompanyLogo.Name = "pbCompanyLogo";
            this.pbCompanyLogo.TabStop = false;
            // 
            // llChoosePicture
            // 
            resources.ApplyResources(this.llChoosePicture, "llChoosePicture");
            this.llChoosePicture.Name = "llChoosePicture";
            this.llChoosePicture.TabStop = true;
            this.llChoosePicture.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llChoosePicture_LinkClicked);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // CompanyOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.llApplyToCurrentReport);
            this.Controls.Add(this.llClearCompanyLogo);
            this.Controls.Add(this.txtCompanyFooter);
            this.Controls.Add(this.txtCompanyName);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.llChoosePicture);
            this.Name = "CompanyOptions";
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbCompanyLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private LinkLabel llApplyToCurrentReport;
        private System.Windows.Forms.LinkLabel llClearCompanyLogo;
        private System.Windows.Forms.TextBox txtCompanyFooter;
        private System.Windows.Forms.TextBox txtCompanyName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.PictureBox pbCompanyLogo;
        private System.Windows.Forms.LinkLabel llChoosePicture;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CompanyOptions"/> class.
        /// </summary>
        /// <remarks>
        /// Takes information from the stored user configuration state and fills in the UI
        /// with that.
        /// </remarks>
        /// <param name="currentReport">
        /// The current report that the program is managing.
        /// Null if the program isn't doing it right now.
        /// </param>
        public CompanyOptions(MultiImageTraceReport currentReport)
        {
            InitializeComponent();
            this.currentReport = currentReport;

            UserConfiguration userConfig = UserConfiguration.GetSingleton();
            Company curCompany = userConfig.Company;
            // When no company is stored, an empty Company lets the lines below fill the UI with
            // blanks.
            if (curCompany == null)
            {
                curCompany = new Company();
            }

            // The picture box shows the image from the stored ImageInfo. A null ImageInfo leaves
            // the box empty.
            pbCompanyLogo.Image = (curCompany.ImageInfo == null) ? null : curCompany.ImageInfo.GetImage();
            // Starts as the stored logo, so Save and Apply keep it unless the user picks a new
            // picture or clears it.
            currentImageInfo = curCompany.ImageInfo;

            // Null name and footer are shown as empty text. Save turns empty text back into null,
            // so an unset value stays null after the page is saved.
            txtCompanyName.Text = curCompany.Name ?? string.Empty;
            txtCompanyFooter.Text = curCompany.Footer1 ?? string.Empty;

            // The apply handler uses currentReport without checking it, so it can only run when
            // this link is enabled, which needs an open report.
            llApplyToCurrentReport.Enabled = (currentReport != null);

            //  Set the picture extension filter
            this.openFileDialog1.Filter = "BMP|*.bmp|GIF|*.gif|JPG|*.jpg;*.jpeg|PNG|*.png|TIFF|*.tif;*.tiff|All Graphics Types|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff";
            // FilterIndex counts from 1, so 6 selects the sixth description/pattern pair, "All
            // Graphics Types".
            this.openFileDialog1.FilterIndex = 6;
        }

        /// <summary>
        /// Save the states of the controls on this options page to the serialized
        /// storage in the user configuration.
        /// </summary>
        public override OptionsSaveResult Save()
        {
            UserConfiguration userConfig = UserConfiguration.GetSingleton();

            Company curCompany = new Company();

            curCompany.ImageInfo = currentImageInfo;
            // Empty text is stored as null, matching the null coalescing done when the page loads.
            curCompany.Name = (txtCompanyName.Text == string.Empty) ? null : txtCompanyName.Text;
            curCompany.Footer1 = (txtCompanyFooter.Text == string.Empty) ? null : txtCompanyFooter.Text;


            userConfig.Company = curCompany;
            return OptionsSaveResult.Ok;

        }

        /// <summary>
        /// Copies the UI info to the current report.
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        /// <param name="e">Arguments to the event.</param>
        private void llApplyToCurrentReport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Changes only the open report. The user configuration is not touched until Save runs.
            currentReport.Company = BuildCompanyFromUI();
            // Marks the report as changed after its Company has been replaced.
            currentReport.IsDirty = true;
        }

        /// <summary>
        /// Builds a company structure from the UI.
        /// </summary>
        /// <returns>The company built by the UI</returns>
        private Company BuildCompanyFromUI()
        {
            // Uses the same rule as Save: empty text becomes null, and the logo is whatever this
            // page currently holds.
            return new Company()
            {
                ImageInfo = currentImageInfo,
                Name = (txtCompanyName.Text == string.Empty) ? null : txtCompanyName.Text,
                Footer1 = (txtCompanyFooter.Text == string.Empty) ? null : txtCompanyFooter.Text
            };
        }

        private void llChoosePicture_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Image img = GeneralHelpers.ImageFromFile(openFileDialog1.FileName);
                // A null image means the file could not be used. The current logo is then left as
                // it was.
                if (img != null)
                {
                    currentImageInfo = new ImageInfo(img);
                    pbCompanyLogo.Image = currentImageInfo.GetImage();
                }
                else
                {
                    MessageBox.Show(TextMessages.ImageNotSupported, TextMessages.InvalidImage, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
        }

        private void llClearCompanyLogo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Clearing only affects this page until Save or Apply copies currentImageInfo out.
            currentImageInfo = null;
            pbCompanyLogo.Image = null;
        }
    }
}
