namespace Elvobex.Presentation.WPF.Module.Relations.Properties {
    
    
    /// <summary>
    /// The relation window's stored placement, which NFPersistWindowState reads and writes under
    /// the window name NFRelationWindow; all zero and Normal mean nothing is stored yet.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double NFRelationWindowTop {
            get {
                return ((double)(this["NFRelationWindowTop"]));
            }
            set {
                this["NFRelationWindowTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double NFRelationWindowLeft {
            get {
                return ((double)(this["NFRelationWindowLeft"]));
            }
            set {
                this["NFRelationWindowLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double NFRelationWindowHeight {
            get {
                return ((double)(this["NFRelationWindowHeight"]));
            }
            set {
                this["NFRelationWindowHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double NFRelationWindowWidth {
            get {
                return ((double)(this["NFRelationWindowWidth"]));
            }
            set {
                this["NFRelationWindowWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public string NFRelationWindowStateString {
            get {
                return ((string)(this["NFRelationWindowStateString"]));
            }
            set {
                this["NFRelationWindowStateString"] = value;
            }
        }
    }
}
