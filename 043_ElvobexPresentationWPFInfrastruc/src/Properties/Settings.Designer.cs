namespace Elvobex.Presentation.WPF.Infrastructure.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.8.1.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpdateSettings {
            get {
                return ((bool)(this["UpdateSettings"]));
            }
            set {
                this["UpdateSettings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFCreateOpenUserProjectViewLeft {
            get {
                return ((double)(this["NFCreateOpenUserProjectViewLeft"]));
            }
            set {
                this["NFCreateOpenUserProjectViewLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFCreateOpenUserProjectViewTop {
            get {
                return ((double)(this["NFCreateOpenUserProjectViewTop"]));
            }
            set {
                this["NFCreateOpenUserProjectViewTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFCreateOpenUserProjectViewWidth {
            get {
                return ((double)(this["NFCreateOpenUserProjectViewWidth"]));
            }
            set {
                this["NFCreateOpenUserProjectViewWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFCreateOpenUserProjectViewHeight {
            get {
                return ((double)(this["NFCreateOpenUserProjectViewHeight"]));
            }
            set {
                this["NFCreateOpenUserProjectViewHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState NFCreateOpenUserProjectViewState {
            get {
                return ((global::System.Windows.WindowState)(this["NFCreateOpenUserProjectViewState"]));
            }
            set {
                this["NFCreateOpenUserProjectViewState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFSelectOwnedProjectViewLeft {
            get {
                return ((double)(this["NFSelectOwnedProjectViewLeft"]));
            }
            set {
                this["NFSelectOwnedProjectViewLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFSelectOwnedProjectViewTop {
            get {
                return ((double)(this["NFSelectOwnedProjectViewTop"]));
            }
            set {
                this["NFSelectOwnedProjectViewTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFSelectOwnedProjectViewWidth {
            get {
                return ((double)(this["NFSelectOwnedProjectViewWidth"]));
            }
            set {
                this["NFSelectOwnedProjectViewWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFSelectOwnedProjectViewHeight {
            get {
                return ((double)(this["NFSelectOwnedProjectViewHeight"]));
            }
            set {
                this["NFSelectOwnedProjectViewHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState NFSelectOwnedProjectViewState {
            get {
                return ((global::System.Windows.WindowState)(this["NFSelectOwnedProjectViewState"]));
            }
            set {
                this["NFSelectOwnedProjectViewState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFSelectObjectViewLeft {
            get {
                return ((double)(this["NFSelectObjectViewLeft"]));
            }
            set {
                this["NFSelectObjectViewLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFSelectObjectViewTop {
            get {
                return ((double)(this["NFSelectObjectViewTop"]));
            }
            set {
                this["NFSelectObjectViewTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("700")]
        public double NFSelectObjectViewWidth {
            get {
                return ((double)(this["NFSelectObjectViewWidth"]));
            }
            set {
                this["NFSelectObjectViewWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public double NFSelectObjectViewHeight {
            get {
                return ((double)(this["NFSelectObjectViewHeight"]));
            }
            set {
                this["NFSelectObjectViewHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState NFSelectObjectViewState {
            get {
                return ((global::System.Windows.WindowState)(this["NFSelectObjectViewState"]));
            }
            set {
                this["NFSelectObjectViewState"] = value;
            }
        }
    }
}
