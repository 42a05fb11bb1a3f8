/*
 * Wraps an ILocationPlugin so that every call goes through ProtectedExecute from
 * MELRIREXPluginBase. An exception from the plugin is logged instead of propagating, and getters
 * then return the type's default, which is null for these reference types.
 */
using System.Windows.Forms;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;

namespace BrinoTra.Types
{
    public class MELRIREXLocationPlugin : MELRIREXPluginBase, ILocationPlugin
    {
        /// <summary>
        /// The constructor only accepts an ILocationPlugin, so this cast recovers the wrapped
        /// plugin as that interface.
        /// </summary>
        private ILocationPlugin Plugin=> BasePlugin as ILocationPlugin;

        public MELRIREXLocationPlugin(ILocationPlugin tool)
            : base(tool)
        { }

        public CodedLocation GetCodedLocation(string code)
        {
            return this.ProtectedExecute("GetCodedLocation", () => Plugin.GetCodedLocation(code));
        }

        public string LocationCode
        {
            get
            {
                return this.ProtectedExecute("LocationCode(Get)", () => Plugin.LocationCode);
            }
            set
            {
                // If the plugin's setter throws, the failure is logged and swallowed, so the
                // caller cannot tell the value was not stored.
                this.ProtectedExecute("LocationCode(Set)", () => Plugin.LocationCode = value);
            }
        }

        public string GetLocationName
        {
            get
            {
                // Returns the plugin's GetPluginName rather than anything specific to a location.
                return this.ProtectedExecute("GetLocationName",
                                             delegate { return Plugin.GetPluginName; });
            }
        }

        public Panel GetLocationPanel(LocationUpdateDelegate locationUpdateDelegate)
        {
            return this.ProtectedExecute("GetLocationPanel", () => Plugin.GetLocationPanel(locationUpdateDelegate));
        }

        public Control LocationControl => this.ProtectedExecute("LocationControl", () => Plugin.LocationControl);
    }
}
