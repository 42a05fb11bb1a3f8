using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using PVTool.Resources;

namespace PVTool
{
    /// <summary>
    /// The "System Losses Categories" editor page, used instead of the derate page when the host
    /// uses system losses. Each category is entered as a percent loss; the page sets the report's
    /// SystemLosses. Shading is left out because the traces supply it.
    /// </summary>
    public class ReportEditorSystemLosses : Form
    {
        private static readonly string[] CategoryNames =
        {
            "Soiling", "Snow", "Mismatch", "Wiring", "Connections",
            "Light-Induced Degradation", "Nameplate Rating", "Age", "Availability"
        };

        private readonly Panel panSystemLosses;
        private readonly TextBox[] txtCategories = new TextBox[CategoryNames.Length];
        private readonly Label lblTotalLoss;
        private readonly Button btnDefaults;
        private readonly ErrorProvider errorAnalysis;

        public ReportEditorSystemLosses()
        {
            errorAnalysis = new ErrorProvider { ContainerControl = this };
            panSystemLosses = new Panel { Name = "panSystemLosses", Size = new Size(460, 360) };

            var lblTitle = new Label
            {
                Text = "System loss categories (% of DC output lost)",
                Location = new Point(12, 12),
                Size = new Size(430, 20)
            };
            panSystemLosses.Controls.Add(lblTitle);

            for (int i = 0; i < CategoryNames.Length; i++)
            {
                int y = 40 + i * 28;
                panSystemLosses.Controls.Add(new Label
                {
                    Text = CategoryNames[i] + " (%)",
                    Location = new Point(12, y + 3),
                    Size = new Size(200, 20)
                });
                txtCategories[i] = new TextBox
                {
                    Name = "txtLoss" + CategoryNames[i].Replace("-", "").Replace(" ", ""),
                    Location = new Point(220, y),
                    Size = new Size(80, 20),
                    TabIndex = i
                };
                txtCategories[i].TextChanged += CategoryTextChanged;
                panSystemLosses.Controls.Add(txtCategories[i]);
            }

            int bottom = 40 + CategoryNames.Length * 28 + 8;
            panSystemLosses.Controls.Add(new Label
            {
                Text = "Total system losses:",
                Location = new Point(12, bottom + 3),
                Size = new Size(200, 20)
            });
            lblTotalLoss = new Label { Name = "lblTotalLoss", Location = new Point(220, bottom + 3), Size = new Size(100, 20) };
            panSystemLosses.Controls.Add(lblTotalLoss);

            btnDefaults = new Button
            {
                Name = "btnDefaults",
                Text = "Use Default Values",
                Location = new Point(220, bottom + 32),
                Size = new Size(150, 25),
                TabIndex = CategoryNames.Length
            };
            btnDefaults.Click += delegate { SetControls(SystemLosses.DefaultCategoriesClass); };
            panSystemLosses.Controls.Add(btnDefaults);

            Controls.Add(panSystemLosses);
            ClientSize = panSystemLosses.Size;

            SetControls(PVToolPlugin.Host.UserConfigSystemLosses ?? SystemLosses.DefaultCategoriesClass);
        }

        public Panel GetPanel
        {
            get { return panSystemLosses; }
        }

        public ReportPageValidate GetValidator
        {
            get { return ValidateSystemLosses; }
        }

        public ReportPageShow GetOnShow
        {
            get { return OnPageShow; }
        }

        private static bool OnPageShow(IReport report)
        {
            string reportType = report.ReportType;
            return reportType.Contains("PV") || reportType.Contains("CSI");
        }

        /// <summary>
        /// Fills the page from the tool data's system losses, when there are any.
        /// </summary>
        public void SetEditorControlsFromGlobalData()
        {
            ToolData toolData = StaticToolData.ToolData;
            if (toolData != null && toolData.SystemLosses != null)
            {
                SetControls(toolData.SystemLosses);
            }
        }

        /// <summary>
        /// A losses object without categories is shown as the default categories.
        /// </summary>
        private void SetControls(SystemLosses losses)
        {
            if (!losses.UseCategories)
            {
                losses = SystemLosses.DefaultCategoriesClass;
            }
            double[] values = ToArray(losses);
            for (int i = 0; i < values.Length; i++)
            {
                txtCategories[i].Text = (values[i] * 100).ToString("0.###", CultureInfo.CurrentCulture);
            }
            UpdateTotal();
        }

        private static double[] ToArray(SystemLosses l)
        {
            return new[] { l.Soiling, l.Snow, l.Mismatch, l.Wiring, l.Connections, l.LightInducedDegradation, l.NameplateRating, l.Age, l.Availability };
        }

        private static SystemLosses FromArray(double[] v)
        {
            return new SystemLosses(v[0], SystemLosses.ShadingDefault, v[1], v[2], v[3], v[4], v[5], v[6], v[7], v[8]);
        }

        private void CategoryTextChanged(object sender, EventArgs e)
        {
            UpdateTotal();
        }

        private void UpdateTotal()
        {
            double[] values;
            lblTotalLoss.Text = TryReadCategories(false, out values)
                                    ? FromArray(values).SystemLoss.ToString("p2", CultureInfo.CurrentCulture)
                                    : string.Empty;
        }

        /// <summary>
        /// Reads every category as a fraction; each must be a number from 0 to 100 percent.
        /// </summary>
        private bool TryReadCategories(bool showErrors, out double[] values)
        {
            values = new double[txtCategories.Length];
            errorAnalysis.Clear();
            for (int i = 0; i < txtCategories.Length; i++)
            {
                double percent;
                if (!double.TryParse(txtCategories[i].Text, NumberStyles.Float, CultureInfo.CurrentCulture, out percent))
                {
                    if (showErrors)
                    {
                        errorAnalysis.SetError(txtCategories[i], TextMessages.MustContainANumericValue);
                    }
                    return false;
                }
                if (percent < 0 || percent > 100)
                {
                    if (showErrors)
                    {
                        errorAnalysis.SetError(txtCategories[i], string.Format(CultureInfo.CurrentCulture, TextMessages.ValidValuesRangeFromP1toP2, 0, 100));
                    }
                    return false;
                }
                values[i] = percent / 100;
            }
            return true;
        }

        /// <summary>
        /// Sets the tool data's and the report's system losses, and makes them the user's losses
        /// for new reports.
        /// </summary>
        private bool ValidateSystemLosses(IReport report)
        {
            double[] values;
            if (!TryReadCategories(true, out values))
            {
                return false;
            }

            ToolData toolData = StaticToolData.ToolData;
            if (toolData == null)
            {
                toolData = new ToolData();
                StaticToolData.ToolData = toolData;
            }

            SystemLosses systemLosses = FromArray(values);
            toolData.SystemLosses = systemLosses;
            report.SystemLosses = systemLosses;
            PVToolPlugin.Host.UserConfigSystemLosses = (SystemLosses)systemLosses.Clone();
            return true;
        }
    }
}
