/*
 * Reports an error-level health entry for a report whose title is null or empty. Validate appends
 * the entry to the caller's list, and Fix sends the user to the report editor's general page.
 */
using System.Collections.Generic;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.ReportHealth
{
    public class MissingReportTitleHealthEntry : HealthEntry
    {
        public MissingReportTitleHealthEntry(MultiImageTraceReport report)
            : base(report, HealthEntryType.Error,
            Resources.TextMessages.TheReportDoesNotHaveATit)
        {
        }

        public override void Fix(IBrinoTraHost host)
        {
            host.ShowReportEditorGeneralPage();
        }

        public static void Validate(MultiImageTraceReport report, List<HealthEntry> entries)
        {
            if (string.IsNullOrEmpty(report.Title))
            {
                entries.Add(new MissingReportTitleHealthEntry(report));
            }
        }
    }
}
