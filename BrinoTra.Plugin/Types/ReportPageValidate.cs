using BrinoTra.Plugin.Interfaces;

namespace BrinoTra.Plugin.Types
{
    /// <summary>
    /// Returns whether the report holds what the page needs.
    /// </summary>
    public delegate bool ReportPageValidate(IReport report);

    public delegate bool ReportPageShow(IReport report);
}
