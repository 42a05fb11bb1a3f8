using BrinoTra.Plugin.Types;

namespace BrinoTra.Plugin.Interfaces
{
    /// <summary>
    /// This interface defines the methods that must be implemented by a plugin.  Required
    /// as plugins are dynamically loaded and called without prior definition in the
    /// main program.
    /// </summary>
    public interface IPluginBase
    {
        /// <summary>
        /// Called first, before any other member, to hand over the host.
        /// </summary>
        void InitializePlugin(IHost host);

        string GetPluginName { get; }

        string GetPluginVersion { get; }

        /// <summary>
        /// Puts the plugin's settings back to their defaults.
        /// </summary>
        void RestoreDefaultSettings();
    }
}
