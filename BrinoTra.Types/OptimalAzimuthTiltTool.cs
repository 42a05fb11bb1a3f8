/*
 * Shows a dialog that searches a grid of panel azimuths and tilts for the pair with the largest
 * yearly sum of unshaded hourly radiation. The constructor times a batch of yearly calculations to
 * get a cost per combination. Each valid edit of the six range boxes re-parses them into the range
 * fields, derives step counts and shows an estimated run time. The Calculate button then reads
 * those same fields, runs PVWattsCalculator once per combination and merges each month's results
 * into the hour lists from reportImage. A Stop click is seen only through Application.DoEvents
 * inside the loop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.PVWatts;
using BrinoTra.Types.Resources;
using BrinoTra.Types.Serialization;
using BrinoTra.Types.WdfFile;
using WinFormScaleFont = BrinoTra.Plugin.Types.WinFormScaleFont;

namespace BrinoTra.Types
{
    /// <summary>
    /// A fixed-size modal tool form; it must be built with a ReportImage whose Report is set, since
    /// every calculation reads settings from that report.
    /// </summary>
    public class OptimalAzimuthTiltTool : Form
    {
        /// <summary>
        /// Increments smaller than this count as zero: the step count becomes 1 and the tilt loop
        /// stops after its first tilt.
        /// </summary>
        private const double EPSILON = 0.00001;

        /// <summary>
        /// Owns errorProvider1 and is disposed together with the form in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCalcuate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblEstimatedTime;
        private System.Windows.Forms.TextBox txtTiltStart;
        private System.Windows.Forms.TextBox txtTiltEnd;
        private System.Windows.Forms.TextBox txtTiltIncrement;
        private System.Windows.Forms.TextBox txtAzimuthStart;
        private System.Windows.Forms.TextBox txtAzimuthEnd;
        private System.Windows.Forms.TextBox txtAzimuthIncrement;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// verifyComponent clears every error before it checks a box, so at most one box shows an
        /// error at a time.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblOptimalTilt;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label lblOptimalAzimuth;
        private System.Windows.Forms.Label lblTiltSteps;
        private System.Windows.Forms.Label lblAzimuthSteps;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblTotalSteps;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;

        /// <summary>
        /// Supplies MonthDataCollection, the per-month hour lists that each yearly calculation
        /// fills and sums.
        /// </summary>
        private readonly ReportImage reportImage;
        /// <summary>
        /// Taken from reportImage.Report; it is the source of the weather data, panel, inverter,
        /// loss and analysis settings.
        /// </summary>
        private readonly MultiImageTraceReport report;

        //// Calculate Estimated Time
        //  Calculate the estimated time for the calculation.
        //  It uses the time it takes to process one year of sun data
        //  and multiplies it by the number of combinations being computed.

        private double oneYearTime;

        //// Compute Optimal Azimuth And Tilt
        //  Computes the optimal azimuth and tilt by calculating
        //  the yearly radiation taking into account for the production
        //  of a solar system using different azimuths and tilts.
        //  It computes this for various combinations of azimuths and tilts
        //  and returns the azimuth and tilt with the highest results.

        private double azimuthStart;
        /// <summary>
        /// The range fields are written only by the TryParse calls in UpdateEstimatedTime and read
        /// by btnCalcuate_Click. A failed TryParse still writes 0 into its field and returns before
        /// the later fields are touched.
        /// </summary>
        private double azimuthEnd;
        private double azimuthInc;

        private double tiltStart;
        private double tiltEnd;
        private double tiltInc;

        /// <summary>
        /// Both are reset to the start values at the beginning of each run and replaced only on
        /// strictly greater radiation, so a tie keeps the pair found first.
        /// </summary>
        private double optimalAzimuth;
        private double optimalTilt;

        /// <summary>
        /// totalSteps is the progress bar maximum; azimuthSteps is the number of outer-loop passes,
        /// read as this.azimuthSteps because the loop variable has the same name.
        /// </summary>
        private int totalSteps;
        private int azimuthSteps;

        /// <summary>
        /// Set by the Stop button and checked after each combination is computed.
        /// </summary>
        private bool stopCalculation;


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: control texts and positions come from the form's resources, and the
        /// text, button, load and closing events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptimalAzimuthTiltTool));
            this.btnCalcuate = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblEstimatedTime = new System.Windows.Forms.Label();
            this.txtTiltStart = new System.Windows.Forms.TextBox();
            this.txtTiltEnd = new System.Windows.Forms.TextBox();
            this.txtTiltIncrement = new System.Windows.Forms.TextBox();
            this.txtAzimuthStart = new System.Windows.Forms.TextBox();
            this.txtAzimuthEnd = new System.Windows.Forms.TextBox();
            this.txtAzimuthIncrement = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblOptimalAzimuth = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.lblOptimalTilt = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lblAzimuthSteps = new System.Windows.Forms.Label();
            this.lblTiltSteps = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.lblTotalSteps = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.btnStop = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCalcuate
            // 
            this.btnCalcuate.AutoEllipsis = true;
            resources.ApplyResources(this.btnCalcuate, "btnCalcuate");
            this.btnCalcuate.Name = "btnCalcuate";
            this.btnCalcuate.UseVisualStyleBackColor = true;
            this.btnCalcuate.Click += new System.EventHandler(this.btnCalcuate_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.MinimumSize = new System.Drawing.Size(60, 0);
            this.label2.Name = "label2";
            // 
            // lblEstimatedTime
            // 
            resources.ApplyResources(this.lblEstimatedTime, "lblEstimatedTime");
            this.lblEstimatedTime.Name = "lblEstimatedTime";
            // 
            // txtTiltStart
            // 
            resources.ApplyResources(this.txtTiltStart, "txtTiltStart");
            this.txtTiltStart.Name = "txtTiltStart";
            this.txtTiltStart.TextChanged += new System.EventHandler(this.txtTiltStart_TextChanged);
            // 
            // txtTiltEnd
            // 
            resources.ApplyResources(this.txtTiltEnd, "txtTiltEnd");
            this.txtTiltEnd.Name = "txtTiltEnd";
            this.txtTiltEnd.TextChanged += new System.EventHandler(this.txtTiltEnd_TextChanged);
            // 
            // txtTiltIncrement
            // 
            resources.ApplyResources(this.txtTiltIncrement, "txtTiltIncrement");
            this.txtTiltIncrement.Name = "txtTiltIncrement";
            this.txtTiltIncrement.TextChanged += new System.EventHandler(this.txtTiltIncrement_TextChanged);
            // 
            // txtAzimuthStart
            // 
            resources.ApplyResources(this.txtAzimuthStart, "txtAzimuthStart");
            this.txtAzimuthStart.Name = "txtAzimuthStart";
            this.txtAzimuthStart.TextChanged += new System.EventHandler(this.txtAzimuthStart_TextChanged);
            // 
            // txtAzimuthEnd
            // 
            resources.ApplyResources(this.txtAzimuthEnd, "txtAzimuthEnd");
            this.txtAzimuthEnd.Name = "txtAzimuthEnd";
            this.txtAzimuthEnd.TextChanged += new System.EventHandler(this.txtAzimuthEnd_TextChanged);
            // 
            // txtAzimuthIncrement
            // 
            resources.ApplyResources(this.txtAzimuthIncrement, "txtAzimuthIncrement");
            this.txtAzimuthIncrement.Name = "txtAzimuthIncrement";
            this.txtAzimuthIncrement.TextChanged += new System.EventHandler(this.txtAzimuthIncrement_TextChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // lblOptimalAzimuth
            // 
            resources.ApplyResources(this.lblOptimalAzimuth, "lblOptimalAzimuth");
            this.lblOptimalAzimuth.Name = "lblOptimalAzimuth";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // lblOptimalTilt
            // 
            resources.ApplyResources(this.lblOptimalTilt, "lblOptimalTilt");
            this.lblOptimalTilt.Name = "lblOptimalTilt";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // lblAzimuthSteps
            // 
            resources.ApplyResources(this.lblAzimuthSteps, "lblAzimuthSteps");
            this.lblAzimuthSteps.Name = "lblAzimuthSteps";
            // 
            // lblTiltSteps
            // 
            resources.ApplyResources(this.lblTiltSteps, "lblTiltSteps");
            this.lblTiltSteps.Name = "lblTiltSteps";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // lblTotalSteps
            // 
            resources.ApplyResources(this.lblTotalSteps, "lblTotalSteps");
            this.lblTotalSteps.Name = "lblTotalSteps";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tableLayoutPanel2);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Value = 100;
            // 
            // btnStop
            // 
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Name = "btnStop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblEstimatedTime, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblTotalSteps, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label7, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label10, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.lblOptimalTilt, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.lblOptimalAzimuth, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.label6, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.label9, 0, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // OptimalAzimuthTiltTool
            // 
            this.AcceptButton = this.btnCalcuate;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblTiltSteps);
            this.Controls.Add(this.lblAzimuthSteps);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtAzimuthIncrement);
            this.Controls.Add(this.txtAzimuthEnd);
            this.Controls.Add(this.txtAzimuthStart);
            this.Controls.Add(this.txtTiltIncrement);
            this.Controls.Add(this.txtTiltEnd);
            this.Controls.Add(this.txtTiltStart);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCalcuate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptimalAzimuthTiltTool";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OptimalAzimuthTiltTool_FormClosing);
            this.Load += new System.EventHandler(this.OptimalAzimuthTiltTool_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// base.OnLoad raises Load first, so the saved location and default texts are applied
        /// before the fonts are scaled.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SuspendLayout();
            WinFormScaleFont.ScaleFont(this, Font);
            ResumeLayout();
        }

        /// <summary>
        /// Runs the timing pass only when the report's Host is an IHost; otherwise oneYearTime
        /// stays 0 and the estimate always shows one second.
        /// </summary>
        public OptimalAzimuthTiltTool(ReportImage reportImage)
        {
            InitializeComponent();

            this.reportImage = reportImage;

            this.report = reportImage.Report;

            // Stop stays disabled until a calculation starts.
            btnStop.Enabled = false;

            var host = report.Host as IHost;
            if (host != null)
            {
                // StopProcessing runs in the finally block, so the host's busy state ends even if
                // the timing pass throws.
                host.StartProcessing(TextMessages.EstimatingComputerSpeed);
                try
                {
                    DetermineOneYearCalculationTime();
                }
                finally
                {
                        host.StopProcessing();
                }
            }
        }

        void OptimalAzimuthTiltTool_Load(object sender, EventArgs e)
        {
            // Restores the position saved by OptimalAzimuthTiltTool_FormClosing.
            Location = UserConfiguration.GetSingleton().OptimalToolFormLocation;

            progressBar1.Visible = false;

            // Start and end are both set to the report's current values with increments of 1.0, so
            // the first search is a single combination: (0 + 1) / 1 = 1 step in each direction.
            txtAzimuthStart.Text = report.AnalysisSettings.Azimuth.ToString(CultureInfo.CurrentCulture);
            txtAzimuthEnd.Text = txtAzimuthStart.Text;
            txtAzimuthIncrement.Text = (1.0).ToString("n1", CultureInfo.CurrentCulture);

            txtTiltStart.Text = report.AnalysisSettings.TiltAngle.Angle.ToString(CultureInfo.CurrentCulture);
            txtTiltEnd.Text = txtTiltStart.Text;
            txtTiltIncrement.Text = (1.0).ToString("n1", CultureInfo.CurrentCulture);

            lblOptimalAzimuth.Text = "";
            lblOptimalTilt.Text = "";
            lblAzimuthSteps.Text = (1).ToString(CultureInfo.CurrentCulture);
            lblTiltSteps.Text = (1).ToString(CultureInfo.CurrentCulture);
            lblTotalSteps.Text = (1).ToString(CultureInfo.CurrentCulture);

            // Each assignment above raised TextChanged, but those calls returned early while later
            // boxes were still empty; this call runs once all six are filled.
            UpdateEstimatedTime();
        }

        /// <summary>
        /// Does nothing when the report has no weather data for its settings and location.
        /// </summary>
        void btnCalcuate_Click(object sender, EventArgs e)
        {
            WdfFile.WdfFile wdfFile = report.WeatherData(report.AnalysisSettings, report.Location);
            if (wdfFile == null)
            {
                return;
            }

            // For example, an STCRating of 250 and a Count of 20 give 250 / 1000 * 20 = 5.
            double dcRate = report.PanelCharacteristics.STCRating/1000*report.PanelCharacteristics.Count;

            TiltMode currentTiltMode = report.AnalysisSettings.TiltMode;
            double bestRadiation = 0.0;

            double derate;
            var userConfig = UserConfiguration.GetSingleton();
            if (userConfig.UseSystemLosses)
            {
                double lsystem = report.SystemLosses.SystemLoss;
                double ldc = report.InverterCharacteristics.DeRate;
                if (report.UsePVOptimizers)
                {
                    // With optimizers the inverter derate is scaled by 0.99 before it is combined
                    // with the system loss.
                    ldc = ldc*0.99;
                }
                derate = SystemLosses.CalculateDerate(lsystem, ldc);
            }
            else
            {
                derate = report.DerateSettings.SystemDerate;
            }

            // bestRadiation starts at 0, so if no combination yields more than 0 the start values
            // are reported.
            optimalAzimuth = azimuthStart;
            optimalTilt = tiltStart;

            int calcCount = 0;

            double yearAzimuth = azimuthStart;
            stopCalculation = false;
            btnCalcuate.Enabled = false;
            btnStop.Enabled = true;
            ProgressBar tmp = progressBar1;
            tmp.Visible = true;
            // The maximum is the estimated count; Value is clamped with Math.Min because the tilt
            // loop can run more times. For tilt 0 to 10 by 3, tiltSteps is (int)(11 / 3) = 3, but
            // tilts 0, 3, 6 and 9 are computed.
            tmp.Maximum = totalSteps;
            tmp.Step = 1;
            tmp.Style = ProgressBarStyle.Continuous;
            try
            {
                // For azimuth 350 to 10 by 5, azimuthSteps is (int)(21 / 5) = 4, and the azimuths
                // visited are 350, 355, 0 and 5.
                for (int azimuthSteps = 0; azimuthSteps < this.azimuthSteps; ++azimuthSteps)
                {
                    double yearTilt = tiltStart;
                    // Runs until the tilt passes tiltEnd, independently of the tilt step count; a
                    // start above the end computes no tilt for that azimuth.
                    while (yearTilt <= tiltEnd)
                    {
                        double yearlyRadiation = CalculateYearlyRadiation(wdfFile, dcRate, derate, currentTiltMode, yearTilt, yearAzimuth, report.ModuleType);
                        ++calcCount;
                        tmp.Value = Math.Min(calcCount, tmp.Maximum);

                        // A Stop click is handled only during DoEvents, so it is seen one
                        // combination later and that result is discarded. The labels are not
                        // updated, but the finally block still restores the buttons.
                        if (stopCalculation)
                        {
                            return;
                        }

                        // Pumps window messages so the progress bar repaints and the Stop button
                        // can be clicked during this long loop on the UI thread.
                        Application.DoEvents();

                        if (yearlyRadiation > bestRadiation)
                        {
                            bestRadiation = yearlyRadiation;
                            optimalAzimuth = yearAzimuth;
                            optimalTilt = yearTilt;
                        }

                        yearTilt += tiltInc;
                        // An increment this close to zero, or below it, computes a single tilt.
                        if (tiltInc < EPSILON)
                        {
                            break;
                        }
                    }

                    yearAzimuth += azimuthInc;
                    // Keeps the azimuth below 360, for example 355 + 10 = 365 becomes 5.
                    if (yearAzimuth >= 360.0)
                    {
                        yearAzimuth = yearAzimuth - 360.0;
                    }
                }

                // Only a completed run reaches this point and shows its result.
                lblOptimalAzimuth.Text = optimalAzimuth.ToString(CultureInfo.CurrentCulture);
                lblOptimalTilt.Text = optimalTilt.ToString(CultureInfo.CurrentCulture);
            }
            finally
            {
                // Runs on normal completion, on Stop and on an exception alike.
                tmp.Visible = false;
                btnCalcuate.Enabled = true;
                btnStop.Enabled = false;
            }
        }

        //// DetermineOneYearCalculationTime
        //  Calculates the amount of time in milliseconds it takes to complete
        //  the optimal azimuth and tilt calculations for one year.

        private void DetermineOneYearCalculationTime()
        {
            // If weather data is missing, oneYearTime keeps its previous value, which is 0 when
            // called from the constructor.
            WdfFile.WdfFile wdfFile = report.WeatherData(report.AnalysisSettings, report.Location);
            if (wdfFile == null)
            {
                return;
            }

            double dcRate = report.PanelCharacteristics.STCRating/1000*report.PanelCharacteristics.Count;

            TiltMode currentTiltMode = report.AnalysisSettings.TiltMode;
            // the first iteration seems to take considerably more time due to paging, so do the quick estimate twice
            double tilt = 10;
            double azimuth = report.AnalysisSettings.Azimuth;
            double derate;
            var userConfig = UserConfiguration.GetSingleton();
            if (userConfig.UseSystemLosses)
            {
                if (report.SystemLosses == null)
                {
                    // Assigns default losses to the report itself, so the change remains after
                    // this dialog closes.
                    report.SystemLosses = SystemLosses.DefaultCategoriesClass;
                }
                double lsystem = report.SystemLosses.SystemLoss;
                double ldc = report.InverterCharacteristics.DeRate;
                derate = SystemLosses.CalculateDerate(lsystem, ldc);
            }
            else
            {
                derate = report.DerateSettings.SystemDerate;
            }

            // This first result is neither timed nor used.
            CalculateYearlyRadiation(wdfFile, dcRate, derate, currentTiltMode, tilt, azimuth, report.ModuleType);
            Application.DoEvents();

            DateTime startTime = DateTime.Now;

            // calculate 10 more times increasing the tilt by 5 degrees each time
            for (int calcCount = 0; calcCount < 10; ++calcCount)
            {
                // The timed tilts are 15, 20, and so on up to 60, all at the report's azimuth.
                tilt += 5.0;
                CalculateYearlyRadiation(wdfFile, dcRate, derate, currentTiltMode, tilt, azimuth, report.ModuleType);

                Application.DoEvents();
            }

            var timeElapsed = DateTime.Now - startTime;

            // Average milliseconds per combination; for example, 2500 ms over 10 runs gives 250.
            oneYearTime = timeElapsed.TotalMilliseconds/10;
        }

        //// CalculateYearlyRadiation
        //  Calculates the yearly radiation for the current solar system
        //  with the given azimuth and tilt of the solar panels by summing
        //  the unshaded radiation of every hour in each month.

        private double CalculateYearlyRadiation(WdfFile.WdfFile wdfFile, double dcRate, double derate, TiltMode tiltMode, double angle,
                                                double azimuth, ModuleType moduleType)
        {
            // The array returned through out is not used here.
            double[][] dummy;
            // The results are keyed first by month and then by sample hour; ProcessSolarData looks
            // up every hour of the month in them.
            Dictionary<Month, Dictionary<SampleHour, PVWattsResultHourly>> hourlyData =
                PVWattsCalculator.CalculateHourly(wdfFile, dcRate, derate, tiltMode, angle, azimuth, moduleType, out dummy);

            double retVal = 0.0;

            for (Month month = Month.January; month <= Month.December; ++month)
            {
                // Indexes the collection by the Month enum's integer value, so that collection
                // must follow the enum's order.
                MonthData monthData = reportImage.MonthDataCollection[(int) month];
                List<HourlyData> list = new List<HourlyData>(monthData.HourData);
                var processedData = ProcessSolarData(month, list, hourlyData[month]);
                // The year's value is the sum of the twelve monthly sums.
                retVal += OptimalAzimuthTiltTool.GetMonthDataValue(processedData.HourData);
            }

            return retVal;
        }

        /// <summary>
        /// Sums UnshadedSolarRadiation over the hours; an empty array gives 0.
        /// </summary>
        private static double GetMonthDataValue(HourlyData[] hourlyDataList)
        {
            double retVal = 0.0;
            foreach (HourlyData hourlyData in hourlyDataList)
            {
                retVal += hourlyData.UnshadedSolarRadiation;
            }
            return retVal;
        }

        //// ProcessSolarData
        //  processes the solar data associated with each hour of the month.
        //  It copies the energy and radiation results computed for the
        //  chosen azimuth and tilt into the data of each hour and returns
        //  them as the data of the month.

        private static MonthData ProcessSolarData(Month month,
                                                  List<HourlyData> obstructionData,
                                                  Dictionary<SampleHour, PVWattsResultHourly> monthPVData)
        {
            // Only Month and HourData are set on the returned object.
            MonthData monthData = new MonthData { Month = month };

            // fill in the month data
            foreach (HourlyData hourData in obstructionData)
            {
                SampleHour sampleHour = hourData.UnobstructedPercentAtHour.SampleHour;
                // The Dictionary indexer throws KeyNotFoundException if PVWatts produced no result
                // for an hour's sample hour.
                PVWattsResultHourly resultHourly = monthPVData[sampleHour];
                hourData.ACEnergy = resultHourly.ACEnergy;
                hourData.SolarRadiation = resultHourly.SolarRadiation;
                hourData.DiffuseACEnergy = resultHourly.DiffuseACEnergy;
                hourData.DiffuseSolarRadiation = resultHourly.DiffuseSolarRadiation;
            }

            // The array keeps the order of the input list.
            monthData.HourData = obstructionData.ToArray();

            return monthData;
        }

        /// <summary>
        /// Each box has its own range: azimuths 0 to 359.99999, tilts 0 to 90. The estimate is
        /// recalculated only for valid input, so invalid text leaves the earlier fields and
        /// estimate in place.
        /// </summary>
        void txtAzimuthStart_TextChanged(object sender, EventArgs e)
        {
            double value;
            if (verifyComponent(txtAzimuthStart, 0, 359.99999, out value))
            {
                UpdateEstimatedTime();
            }
        }

        void txtAzimuthEnd_TextChanged(object sender, EventArgs e)
        {
            double value;
            if (verifyComponent(txtAzimuthEnd, 0, 359.99999, out value))
            {
                UpdateEstimatedTime();
            }
        }

        /// <summary>
        /// An azimuth increment may be as large as 1000.
        /// </summary>
        void txtAzimuthIncrement_TextChanged(object sender, EventArgs e)
        {
            double value;
            if (verifyComponent(txtAzimuthIncrement, .01, 1000, out value))
            {
                UpdateEstimatedTime();
            }
        }

        void txtTiltStart_TextChanged(object sender, EventArgs e)
        {
            double value;
            if (verifyComponent(txtTiltStart, 0, 90, out value))
            {
                UpdateEstimatedTime();
            }
        }

        void txtTiltEnd_TextChanged(object sender, EventArgs e)
        {
            double value;
            if (verifyComponent(txtTiltEnd, 0, 90, out value))
            {
                UpdateEstimatedTime();
            }
        }

        /// <summary>
        /// The smallest tilt increment is 0.01.
        /// </summary>
        void txtTiltIncrement_TextChanged(object sender, EventArgs e)
        {
            double value;
            if (verifyComponent(txtTiltIncrement, .01, 90, out value))
            {
                UpdateEstimatedTime();
            }
        }

        /// <summary>
        /// Parses with the current culture; empty or non-numeric text raises FormatException and
        /// leaves value at 0. The message formats the limits with "0.##", so 359.99999 appears as
        /// 360 and .01 as 0.01.
        /// </summary>
        private bool verifyComponent(TextBox tb, double low, double high, out double value)
        {
            value = 0;

            errorProvider1.Clear();
            try
            {
                value = double.Parse(tb.Text, CultureInfo.CurrentCulture);
                if (!(value >= low && value <= high))
                {
                    string errStr = string.Format(CultureInfo.CurrentCulture, TextMessages.ValidValuesRangeFrom2Par,
                                                  low.ToString(@"0.##", CultureInfo.CurrentCulture),
                                                  high.ToString(@"0.##", CultureInfo.CurrentCulture));
                    errorProvider1.SetError(tb, errStr);
                    return false;
                }

                return true;
            }
            catch (FormatException)
            {
                errorProvider1.SetError(tb, TextMessages.MustContainANumericValue);
            }

            return false;
        }

        //// UpdateEstimatedTime
        //  Called everytime one of the text box's is changed, this subroutine
        //  calculates the estimated time it takes to compute all the combinations
        //  of azimuth and tilt together. It takes into account the number of
        //  combinations and the amount of time it takes to do one year's worth
        //  of calculations and displays a somewhat estimated time of how long
        //  the algorithm will take to complete.

        private void UpdateEstimatedTime()
        {
            // N/A stays shown unless all six boxes parse and the tilt range is acceptable.
            lblEstimatedTime.Text = TextMessages.NA;

            // Check to make sure everything is valid
            if (!double.TryParse(txtAzimuthStart.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out azimuthStart))
            {
                return;
            }

            if (!double.TryParse(txtAzimuthEnd.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out azimuthEnd))
            {
                return;
            }

            if (!double.TryParse(txtAzimuthIncrement.Text, NumberStyles.Float, CultureInfo.CurrentCulture,
                                 out azimuthInc))
            {
                return;
            }

            if (!double.TryParse(txtTiltStart.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out tiltStart))
            {
                return;
            }

            if (!double.TryParse(txtTiltEnd.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out tiltEnd))
            {
                return;
            }

            if (!double.TryParse(txtTiltIncrement.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out tiltInc))
            {
                return;
            }

            // The +1 makes the range inclusive. For azimuth 90 to 270 by 10 the difference is 181
            // and the step count is (int)18.1 = 18.
            double azimuthDiff = azimuthEnd - azimuthStart + 1;
            double tiltDiff = tiltEnd - tiltStart + 1;

            if (azimuthDiff < 0)
            {
                // A wrapped range is counted through north: start 300 and end 60 give 60 - 300 + 1
                // = -239, plus 360 = 121.
                azimuthDiff += 360;
            }

            if (tiltDiff < 0)
            {
                // Triggers only when the end is more than one degree below the start, for example
                // start 20 and end 18.
                errorProvider1.SetError(txtTiltStart, TextMessages.StartMustBeLessThanEnd);
                return;
            }

            // A zero increment counts as one step; the cast truncates, so 18.9 becomes 18.
            azimuthSteps = Math.Abs(azimuthInc - 0) < EPSILON ? 1 : (int)(azimuthDiff/azimuthInc);
            int tiltSteps = Math.Abs(tiltInc - 0) < EPSILON ? 1 : (int)(tiltDiff/tiltInc);
            // A count of zero or less is raised to 1 so that the start value is still computed.
            if (azimuthSteps <= 0)
            {
                azimuthSteps = 1;
            }

            if (tiltSteps <= 0)
            {
                tiltSteps = 1;
            }

            totalSteps = azimuthSteps*tiltSteps;
            if (totalSteps == 0)
            {
                totalSteps = 1;
            }

            // oneYearTime is in milliseconds, so this is the total estimated milliseconds.
            double estimatedTime = oneYearTime*totalSteps;

            // Earlier results are cleared because they no longer match the edited range.
            lblOptimalAzimuth.Text = "";
            lblOptimalTilt.Text = "";
            lblAzimuthSteps.Text = azimuthSteps.ToString(CultureInfo.CurrentCulture);
            lblTiltSteps.Text = tiltSteps.ToString(CultureInfo.CurrentCulture);
            lblTotalSteps.Text = totalSteps.ToString(CultureInfo.CurrentCulture);

            // Truncates to whole seconds and shows at least one. For example, 250 ms × 300 steps =
            // 75000 ms gives 75 s, shown as 1 min 15 sec.
            int hours = 0, minutes = 0, seconds = (int) (estimatedTime/1000.0);
            if (seconds == 0)
            {
                seconds = 1;
            }

            if (seconds >= 60)
            {
                minutes = seconds/60;
                seconds -= (60*minutes);
            }

            if (minutes >= 60)
            {
                hours = minutes/60;
                minutes -= (60*hours);
            }

            // Zero hour and minute parts are left out, and each part ends with a space.
            var sb = new System.Text.StringBuilder();

            if (hours > 0)
            {
                sb.Append(hours.ToString(CultureInfo.CurrentCulture) + " " + TextMessages.HrLC + " ");
            }

            if (minutes > 0)
            {
                sb.Append(minutes.ToString(CultureInfo.CurrentCulture) + " " + TextMessages.MinLC + " ");
            }

            if (seconds > 0)
            {
                sb.Append(seconds.ToString(CultureInfo.CurrentCulture) + " " + TextMessages.SecLC + " ");
            }

            lblEstimatedTime.Text = sb.ToString();
        }

        private void OptimalAzimuthTiltTool_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves the position every time the form closes, even while a calculation is still
            // running.
            UserConfiguration.GetSingleton().OptimalToolFormLocation = Location;
            UserConfiguration.GetSingleton().Save();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // Only sets the flag; the calculation loop checks it after each combination.
            stopCalculation = true;
        }
    }
}
