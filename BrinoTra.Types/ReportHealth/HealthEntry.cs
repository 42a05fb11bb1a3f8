namespace BrinoTra.Types.ReportHealth {
    using BrinoTra.Plugin.Types;
    using BrinoTra.Types.Serialization;

    /// <summary>
    /// One reported problem in a report template, with the report it belongs to; subclasses supply
    /// the repair in Fix.
    /// </summary>
    public abstract class HealthEntry {

        private readonly HealthEntryType healthEntryType;
        private readonly string description;
        private readonly MultiImageTraceReport report;

        /// <summary>
        /// Fix the health flaw.
        /// </summary>
        public abstract void Fix(IBrinoTraHost host);

        /// <summary>
        /// All fields are readonly, so an entry describes one fixed finding and is not retargeted
        /// to another report.
        /// </summary>
        public HealthEntry(MultiImageTraceReport report, HealthEntryType entryType,
                           string description) {
            this.report = report;
            healthEntryType = entryType;
            this.description = description;
        }

        /// <summary>
        /// Gets the type of the health entry
        /// </summary>
        public HealthEntryType HealthEntryType {
            get { return healthEntryType; }
        }

        /// <summary>
        /// Gets the description of the health entry.
        /// </summary>
        public string Description {
            get { return description; }
        }

        public MultiImageTraceReport Report {
            get { return report; }
        }
    }
}
