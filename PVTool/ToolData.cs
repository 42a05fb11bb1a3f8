/*
 * A serializable container for the tool's settings, including derating, losses, panel, module type
 * and inverter settings, plus the microinverter and optimizer choices.
 */
using System;
using System.Windows.Forms;
using BrinoTra.Plugin;
using BrinoTra.Plugin.Types;
using System.Resources;

namespace PVTool
{
    /// <summary>
    /// Runtime serialization also needs the type of every property here to be serializable.
    /// </summary>
    [Serializable]
    public class ToolData
    {
        #region Serialized data
        public DerateSettings DerateSettings { get; set; }
        public SystemLosses SystemLosses { get; set; }
        public PanelCharacteristics PanelCharacteristics { get; set; }
        public ModuleType ModuleType { get; set; }
        public InverterCharacteristics InverterCharacteristics { get; set; }
        public bool UseMicroinverters { get; set; }
        public bool UsePVOptimizers { get; set; }
        public string PVOptimizerName { get; set; }
        #endregion
    }
}
