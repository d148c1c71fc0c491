namespace Elvobex.Presentation.WPF.Shell.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.8.1.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }

        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ZendeRelShellTop {
            get {
                return ((double)(this["ZendeRelShellTop"]));
            }
            set {
                this["ZendeRelShellTop"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ZendeRelShellLeft {
            get {
                return ((double)(this["ZendeRelShellLeft"]));
            }
            set {
                this["ZendeRelShellLeft"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ZendeRelShellHeight {
            get {
                return ((double)(this["ZendeRelShellHeight"]));
            }
            set {
                this["ZendeRelShellHeight"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ZendeRelShellWidth {
            get {
                return ((double)(this["ZendeRelShellWidth"]));
            }
            set {
                this["ZendeRelShellWidth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public string ZendeRelShellStateString {
            get {
                return ((string)(this["ZendeRelShellStateString"]));
            }
            set {
                this["ZendeRelShellStateString"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public double NFExceptionDialogTop {
            get {
                return ((double)(this["NFExceptionDialogTop"]));
            }
            set {
                this["NFExceptionDialogTop"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFExceptionDialogLeft {
            get {
                return ((double)(this["NFExceptionDialogLeft"]));
            }
            set {
                this["NFExceptionDialogLeft"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        public double NFExceptionDialogHeight {
            get {
                return ((double)(this["NFExceptionDialogHeight"]));
            }
            set {
                this["NFExceptionDialogHeight"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        public double NFExceptionDialogWidth {
            get {
                return ((double)(this["NFExceptionDialogWidth"]));
            }
            set {
                this["NFExceptionDialogWidth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState NFExceptionDialogState {
            get {
                return ((global::System.Windows.WindowState)(this["NFExceptionDialogState"]));
            }
            set {
                this["NFExceptionDialogState"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpdateSettings {
            get {
                return ((bool)(this["UpdateSettings"]));
            }
            set {
                this["UpdateSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double NFSettingsViewTop {
            get {
                return ((double)(this["NFSettingsViewTop"]));
            }
            set {
                this["NFSettingsViewTop"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double NFSettingsViewLeft {
            get {
                return ((double)(this["NFSettingsViewLeft"]));
            }
            set {
                this["NFSettingsViewLeft"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        public double NFSettingsViewHeight {
            get {
                return ((double)(this["NFSettingsViewHeight"]));
            }
            set {
                this["NFSettingsViewHeight"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("850")]
        public double NFSettingsViewWidth {
            get {
                return ((double)(this["NFSettingsViewWidth"]));
            }
            set {
                this["NFSettingsViewWidth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState NFSettingsViewState {
            get {
                return ((global::System.Windows.WindowState)(this["NFSettingsViewState"]));
            }
            set {
                this["NFSettingsViewState"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double NFUpdaterDialogTop {
            get {
                return ((double)(this["NFUpdaterDialogTop"]));
            }
            set {
                this["NFUpdaterDialogTop"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double NFUpdaterDialogLeft {
            get {
                return ((double)(this["NFUpdaterDialogLeft"]));
            }
            set {
                this["NFUpdaterDialogLeft"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("350")]
        public double NFUpdaterDialogHeight {
            get {
                return ((double)(this["NFUpdaterDialogHeight"]));
            }
            set {
                this["NFUpdaterDialogHeight"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public double NFUpdaterDialogWidth {
            get {
                return ((double)(this["NFUpdaterDialogWidth"]));
            }
            set {
                this["NFUpdaterDialogWidth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState NFUpdaterDialogState {
            get {
                return ((global::System.Windows.WindowState)(this["NFUpdaterDialogState"]));
            }
            set {
                this["NFUpdaterDialogState"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double NFLicenseDialogTop {
            get {
                return ((double)(this["NFLicenseDialogTop"]));
            }
            set {
                this["NFLicenseDialogTop"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double NFLicenseDialogLeft {
            get {
                return ((double)(this["NFLicenseDialogLeft"]));
            }
            set {
                this["NFLicenseDialogLeft"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("395")]
        public double NFLicenseDialogHeight {
            get {
                return ((double)(this["NFLicenseDialogHeight"]));
            }
            set {
                this["NFLicenseDialogHeight"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("750")]
        public double NFLicenseDialogWidth {
            get {
                return ((double)(this["NFLicenseDialogWidth"]));
            }
            set {
                this["NFLicenseDialogWidth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState NFLicenseDialogState {
            get {
                return ((global::System.Windows.WindowState)(this["NFLicenseDialogState"]));
            }
            set {
                this["NFLicenseDialogState"] = value;
            }
        }
    }
}
