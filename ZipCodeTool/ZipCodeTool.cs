using System;
using System.Windows.Forms;
using BrinoTra.Plugin.Attributes;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;

namespace ZipCodeTool
{
    /// <summary>
    /// Plugin which implements the ILocationPlugin interface and provide site data based on zip code.
    /// </summary>
    [MELRIREXToolPlugIn("This plug-in implements the ZipCode functionality")]
    public class ZipCodeTool : ILocationPlugin, IPluginBase
    {
        #region Private Fields

        /// <summary>
        /// Replaced on each GetLocationPanel call. LocationCode and LocationControl always act on
        /// the newest form.
        /// </summary>
        private ZipCodeInputForm zipCodeForm;

        #endregion

        #region IPluginBase Implementation
        /// <summary>
        /// This function performs the plugin initialization.
        /// </summary>
        /// <param name="host">Provides plugin access to the PathfinderVA functionality.</param>
        public void InitializePlugin(IHost host)
        {
            // Keep a reference to this interface for logging.
            Host = host;

            // Create new instance of the input form.
            this.zipCodeForm = new ZipCodeInputForm();
        }

        /// <summary>
        /// Get the IHost object.
        /// </summary>
        public static IHost Host { get; set; }

        /// <summary>
        /// Get Site Plugin name (no verion embedded).
        /// </summary>
        public String GetPluginName
        {
            get
            {
                return "ZipCode";
            }
        }

        /// <summary>
        /// Get site plugin version.
        /// </summary>
        /// <returns>version string</returns>
        public String GetPluginVersion
        {
            get
            {
                return "1.0";
            }
        }

        public void RestoreDefaultSettings()
        {
        }
        #endregion

        #region ILocationPlugin Implementation

        /// <summary>
        /// Returns the panel which PathfinderVA will use for getting site/location data from this plugin. 
        /// </summary>
        /// <returns></returns>
        public Panel GetLocationPanel(LocationUpdateDelegate locationUpdateDelegate)
        {
            // A fresh form per call, bound to the delegate supplied now.
            zipCodeForm = new ZipCodeInputForm();
            return zipCodeForm.GetPanel(locationUpdateDelegate);
        }

        CodedLocation ILocationPlugin.GetCodedLocation(string code)
        {
            // The first lookup builds the map and logs through Host, so InitializePlugin must have
            // run first.
            return ZipCodeManager.GetZipCode(code);
        }

        String ILocationPlugin.LocationCode {
            get
            {
                // Returns null, not an empty string, when there is no live form.
                if (zipCodeForm == null || zipCodeForm.IsDisposed)
                {
                    return null;
                }
                return zipCodeForm.ZipCode;
            }
            set
            {
                if (zipCodeForm == null || zipCodeForm.IsDisposed)
                {
                    // A form created here has no delegate, so setting its text notifies no one
                    // until GetLocationPanel binds one.
                    zipCodeForm = new ZipCodeInputForm();
                }
                zipCodeForm.ZipCode = value;
            }
        }

        /// <summary>
        /// Requires InitializePlugin or GetLocationPanel to have created a form.
        /// </summary>
        Control ILocationPlugin.LocationControl { get { return zipCodeForm.LocationControl; } }

        #endregion
    }
}
