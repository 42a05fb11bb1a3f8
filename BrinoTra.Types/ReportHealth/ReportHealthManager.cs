/*
 * Builds a report's health list by running five fixed checks and then one check per plugin
 * validator, all appending to one shared list, and reports the most severe entry type found.
 */
using System.Collections.Generic;

using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.Resources;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.ReportHealth
{
    public static class ReportHealthManager
    {
        public static List<HealthEntry> CheckHealth(MultiImageTraceReport report, List<HealthEntryValidate> healthValidators, out HealthEntryType worstHealth)
        {
            List<HealthEntry> healthEntries = new List<HealthEntry>();

            LayoutDataPointMissingImageHealthEntry.Validate(report, healthEntries);
            MissingReportNotesHealthEntry.Validate(report, healthEntries);
            MissingReportTitleHealthEntry.Validate(report, healthEntries);
            ReportSiteConfigurationHealthEntry.Validate(report, healthEntries);
            CompanyInformationHealthEntry.Validate(report, healthEntries);

            foreach (HealthEntryValidate healthValidator in healthValidators)
            {
                PluginHealthEntry.Validate(healthValidator, report, healthEntries);
            }

            // Starts at Information, so an empty list reports Information; enum values compare
            // numerically, so a higher member counts as worse.
            worstHealth = HealthEntryType.Information;
            foreach (HealthEntry entry in healthEntries)
            {
                if (entry.HealthEntryType > worstHealth)
                {
                    worstHealth = entry.HealthEntryType;
                }
            }
            
            return healthEntries;
        }
    }
}
