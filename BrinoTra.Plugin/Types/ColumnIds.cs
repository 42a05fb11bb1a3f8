using System;

namespace BrinoTra.Plugin.Types
{
    /// <summary>
    /// This class holds the guids that identify the SPF Report columns.  Third parties can add columns to a report.
    /// </summary>
    public static class ColumnIds
    {
        /// <summary>
        /// The guid of the actual AC energy production shown in the report grid and broadened insights reports.
        /// </summary>
        public readonly static Guid ActualACEnergyColumnId = new Guid("{162c21c8-a648-40cf-a301-4c05c600c885}");
        /// <summary>
        /// The guid of the actual PV cost savings calculated with the panel ratings shown in the report grid and broadened insights reports.
        /// </summary>
        public readonly static Guid ActualPVCostSavingsColumnId = new Guid("{02504b11-d9e2-43fc-89ec-2473269dabdd}");
        /// <summary>
        /// The guid of the actual AC energy production ignoring shading (only system losses), shown in the report grid and broadened insights reports.
        /// </summary>
        public readonly static Guid ActualUnshadedACEnergyColumnId = new Guid("{239f5908-8e84-4a0f-addc-78a9f08dd018}");
        /// <summary>
        /// The guid of the ideal AC energy production shown in the report grid and broadened insights reports.
        /// </summary>
        public readonly static Guid IdealACEnergyColumnId = new Guid("{6e66f303-1acb-48bc-8096-e7443046d1a0}");
        /// <summary>
        /// The guid of the AC energy efficiency percentage score, shown in the report grid and broadened insights reports.
        /// </summary>
        public readonly static Guid ACEnergyEfficiencyColumnId = new Guid("{65f97d66-3933-4eef-9ea2-98164e62a6e8}");
    }
}
