using BrinoTra.Plugin.Types;
using BrinoTra.Types.Resources;
using BrinoTra.Types.Serialization;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrinoTra.Types.ReportHealth
{
    /// <summary>
    /// This health entry represents a missing company information problem.
    /// </summary>
    public class CompanyInformationHealthEntry : HealthEntry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CompanyInformationHealthEntry"/> class.
        /// </summary>
        /// <param name="report">The MultiImageTrace report.</param>
        public CompanyInformationHealthEntry(MultiImageTraceReport report) 
            : base(report, HealthEntryType.Information, TextMessages.NoCompanyInformationIsDe)
        {
        }

        /// <summary>
        /// Validates the company information present in the report.
        /// </summary>
        /// <param name="report">The report being validated.</param>
        /// <param name="entries">The health entry list.</param>
        public static void Validate(MultiImageTraceReport report, List<HealthEntry> entries)
        {
            // A missing company or a company with an empty name both count as missing information.
            // In either case exactly one entry is added per validation.
            if (report.Company == null || string.IsNullOrEmpty(report.Company.Name))
            {
                entries.Add(new CompanyInformationHealthEntry(report));
            }
        }

        /// <summary>
        /// This action opens the options dialog directed at company settings.
        /// </summary>
        /// <param name="host">The plugin host interface.</param>
        public override void Fix(IBrinoTraHost host)
        {
            // Fix reads the application-wide company setting, not the report's own company, to
            // decide what to offer.
            Company configuredCompany = UserConfiguration.GetSingleton().Company;

            // Nothing is configured yet, so the user can only be sent to the options page; the
            // report is left unchanged.
            if (configuredCompany == null)
            {
                DialogResult result = MessageBox.Show(
                    TextMessages.CompanyInformationHasNot,
                    TextMessages.ConfigureCompanyInformat,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1);
                if (result == DialogResult.Yes)
                {
                    host.ShowOptionsCompanyPage();
                }
            }
            else if (string.IsNullOrEmpty(configuredCompany.Name))
            {
                // A company exists but has no name, so copying it would still fail validation; the
                // user is sent to fix the name instead.
                DialogResult result = MessageBox.Show(
                    TextMessages.CompanyInformationInTool,
                    TextMessages.MissingCompanyName,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);
                if (result == DialogResult.Yes)
                {
                    host.ShowOptionsCompanyPage();
                }
            }
            else
            {
                // Apply the company configured in the options dialog to the report.
                DialogResult result = MessageBox.Show(
                    TextMessages.CompanyInformationHasBee, 
                    TextMessages.ApplyCompanyInformationT,
                    MessageBoxButtons.YesNo, 
                    MessageBoxIcon.Question, 
                    MessageBoxDefaultButton.Button1);
                if (result == DialogResult.Yes)
                {
                    // The configured company is read again here, after the dialog, rather than
                    // reusing configuredCompany.
                    Report.Company = UserConfiguration.GetSingleton().Company;
                }
            }
        }
    }
}
