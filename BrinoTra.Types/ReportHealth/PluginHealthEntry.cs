/*
 * Turns a plugin's health check into a report health entry. Validate runs the plugin delegate and,
 * only when it returns false, adds an entry built from the page title, description and type the
 * delegate filled in. Fix later opens that page in the host's report editor.
 */
using System.Collections.Generic;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.ReportHealth
{
    public class PluginHealthEntry : HealthEntry
    {
        private readonly string pageTitle;

        public PluginHealthEntry(MultiImageTraceReport report, HealthEntryType entryType, string description, string pageTitle) : base(report, entryType, description)
        {
            this.pageTitle = pageTitle;
        }

        public override void Fix(IBrinoTraHost host)
        {
            host.ShowReportEditorPluginPage(pageTitle);
        }

        public static void Validate(Plugin.Interfaces.HealthEntryValidate validate, MultiImageTraceReport report, List<HealthEntry> entries)
        {
            string pageTitle;
            string description;
            HealthEntryType entryType;
            // On a true result the out values are discarded and the list is left unchanged.
            if (!validate(out pageTitle, out description, out entryType)) {
                entries.Add(new PluginHealthEntry(report, entryType, description, pageTitle));
            }
        }
    }
}
