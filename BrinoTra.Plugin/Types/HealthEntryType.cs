/*
 * Severity levels a plugin returns through a HealthEntryValidate delegate.
 */
namespace BrinoTra.Plugin.Types
{
    public enum HealthEntryType
    {
        Information,
        Warning,
        Error
    }
}
