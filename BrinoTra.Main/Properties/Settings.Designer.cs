namespace BrinoTra.Main.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The report view zoom: -1 fits the page, 0 fits the width, otherwise a percentage.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int MenuZoomValue {
            get {
                return ((int)(this["MenuZoomValue"]));
            }
            set {
                this["MenuZoomValue"] = value;
            }
        }
        
        /// <summary>
        /// The options page shown last, opened first the next time.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OptionsLastPageName {
            get {
                return ((string)(this["OptionsLastPageName"]));
            }
            set {
                this["OptionsLastPageName"] = value;
            }
        }
        
        /// <summary>
        /// The address of the update feed (an UpdateInfo XML document): the feed stand-in on this
        /// machine; empty = no update check.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8751/update.xml")]
        public string UpdateFeedUrl {
            get {
                return ((string)(this["UpdateFeedUrl"]));
            }
        }
    }
}
