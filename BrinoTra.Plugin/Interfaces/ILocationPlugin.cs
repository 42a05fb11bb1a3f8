using BrinoTra.Plugin.Types;
using System.Windows.Forms;

namespace BrinoTra.Plugin.Interfaces
{
    /// <summary>
    /// Called by the location panel whenever the user picks a different location.
    /// </summary>
    public delegate void LocationUpdateDelegate(CodedLocation codedLocation);

    /// <summary>
    /// This interface defines the methods that must be implemented by a ILocation type plugin.  The methods in this
    /// class are used by the overall program to obtain siteing data used in system cost calculations, etc.
    /// </summary>
    public interface ILocationPlugin : IPluginBase
    {
        /// <summary>
        /// Builds the plugin's location panel. The delegate passed in is called with each new
        /// location.
        /// </summary>
        Panel GetLocationPanel(LocationUpdateDelegate locationUpdateDelegate);

        string LocationCode { get; set; }

        Control LocationControl { get; }

        /// <summary>
        /// Resolves a stored location code back into a CodedLocation.
        /// </summary>
        CodedLocation GetCodedLocation(string code);
    }
}
