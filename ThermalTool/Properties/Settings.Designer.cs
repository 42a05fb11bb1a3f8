namespace ThermalTool.Properties {
    
    /// <summary>
    /// A class for accessing the thermal tool's settings: the last wood type and energy cost the user
    /// entered, and where the collector list is downloaded from.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string WoodName {
            get {
                return ((string)(this["WoodName"]));
            }
            set {
                this["WoodName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string WoodMMBTU {
            get {
                return ((string)(this["WoodMMBTU"]));
            }
            set {
                this["WoodMMBTU"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double EnergyCost {
            get {
                return ((double)(this["EnergyCost"]));
            }
            set {
                this["EnergyCost"] = value;
            }
        }
        
        /// <summary>
        /// Folder URL that holds Collectors.txt and CollectorsMD5.txt. The real download site is not
        /// known; this placeholder never resolves, so the local list is kept.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://downloads.example/dl/")]
        public string CollectorListUrl {
            get {
                return ((string)(this["CollectorListUrl"]));
            }
        }
    }
}
