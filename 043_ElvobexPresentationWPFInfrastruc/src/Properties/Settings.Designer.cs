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
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFNewProjectViewLeft {
            get {
                return ((double)(this["NFNewProjectViewLeft"]));
            }
            set {
                this["NFNewProjectViewLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFNewProjectViewTop {
            get {
                return ((double)(this["NFNewProjectViewTop"]));
            }
            set {
                this["NFNewProjectViewTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFNewProjectViewWidth {
            get {
                return ((double)(this["NFNewProjectViewWidth"]));
            }
            set {
                this["NFNewProjectViewWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFNewProjectViewHeight {
            get {
                return ((double)(this["NFNewProjectViewHeight"]));
            }
            set {
                this["NFNewProjectViewHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState NFNewProjectViewState {
            get {
                return ((global::System.Windows.WindowState)(this["NFNewProjectViewState"]));
            }
            set {
                this["NFNewProjectViewState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFSelectTagDefinitionsViewLeft {
            get {
                return ((double)(this["NFSelectTagDefinitionsViewLeft"]));
            }
            set {
                this["NFSelectTagDefinitionsViewLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFSelectTagDefinitionsViewTop {
            get {
                return ((double)(this["NFSelectTagDefinitionsViewTop"]));
            }
            set {
                this["NFSelectTagDefinitionsViewTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFSelectTagDefinitionsViewWidth {
            get {
                return ((double)(this["NFSelectTagDefinitionsViewWidth"]));
            }
            set {
                this["NFSelectTagDefinitionsViewWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFSelectTagDefinitionsViewHeight {
            get {
                return ((double)(this["NFSelectTagDefinitionsViewHeight"]));
            }
            set {
                this["NFSelectTagDefinitionsViewHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState NFSelectTagDefinitionsViewState {
            get {
                return ((global::System.Windows.WindowState)(this["NFSelectTagDefinitionsViewState"]));
            }
            set {
                this["NFSelectTagDefinitionsViewState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFEnterPasswordViewLeft {
            get {
                return ((double)(this["NFEnterPasswordViewLeft"]));
            }
            set {
                this["NFEnterPasswordViewLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFEnterPasswordViewTop {
            get {
                return ((double)(this["NFEnterPasswordViewTop"]));
            }
            set {
                this["NFEnterPasswordViewTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFEnterPasswordViewWidth {
            get {
                return ((double)(this["NFEnterPasswordViewWidth"]));
            }
            set {
                this["NFEnterPasswordViewWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFEnterPasswordViewHeight {
            get {
                return ((double)(this["NFEnterPasswordViewHeight"]));
            }
            set {
                this["NFEnterPasswordViewHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState NFEnterPasswordViewState {
            get {
                return ((global::System.Windows.WindowState)(this["NFEnterPasswordViewState"]));
            }
            set {
                this["NFEnterPasswordViewState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFNewStructureNodeViewLeft {
            get {
                return ((double)(this["NFNewStructureNodeViewLeft"]));
            }
            set {
                this["NFNewStructureNodeViewLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFNewStructureNodeViewTop {
            get {
                return ((double)(this["NFNewStructureNodeViewTop"]));
            }
            set {
                this["NFNewStructureNodeViewTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFNewStructureNodeViewWidth {
            get {
                return ((double)(this["NFNewStructureNodeViewWidth"]));
            }
            set {
                this["NFNewStructureNodeViewWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFNewStructureNodeViewHeight {
            get {
                return ((double)(this["NFNewStructureNodeViewHeight"]));
            }
            set {
                this["NFNewStructureNodeViewHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState NFNewStructureNodeViewState {
            get {
                return ((global::System.Windows.WindowState)(this["NFNewStructureNodeViewState"]));
            }
            set {
                this["NFNewStructureNodeViewState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFQueryFilterItemViewLeft {
            get {
                return ((double)(this["NFQueryFilterItemViewLeft"]));
            }
            set {
                this["NFQueryFilterItemViewLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFQueryFilterItemViewTop {
            get {
                return ((double)(this["NFQueryFilterItemViewTop"]));
            }
            set {
                this["NFQueryFilterItemViewTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFQueryFilterItemViewWidth {
            get {
                return ((double)(this["NFQueryFilterItemViewWidth"]));
            }
            set {
                this["NFQueryFilterItemViewWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFQueryFilterItemViewHeight {
            get {
                return ((double)(this["NFQueryFilterItemViewHeight"]));
            }
            set {
                this["NFQueryFilterItemViewHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState NFQueryFilterItemViewState {
            get {
                return ((global::System.Windows.WindowState)(this["NFQueryFilterItemViewState"]));
            }
            set {
                this["NFQueryFilterItemViewState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFQuerySortItemViewLeft {
            get {
                return ((double)(this["NFQuerySortItemViewLeft"]));
            }
            set {
                this["NFQuerySortItemViewLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFQuerySortItemViewTop {
            get {
                return ((double)(this["NFQuerySortItemViewTop"]));
            }
            set {
                this["NFQuerySortItemViewTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFQuerySortItemViewWidth {
            get {
                return ((double)(this["NFQuerySortItemViewWidth"]));
            }
            set {
                this["NFQuerySortItemViewWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFQuerySortItemViewHeight {
            get {
                return ((double)(this["NFQuerySortItemViewHeight"]));
            }
            set {
                this["NFQuerySortItemViewHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState NFQuerySortItemViewState {
            get {
                return ((global::System.Windows.WindowState)(this["NFQuerySortItemViewState"]));
            }
            set {
                this["NFQuerySortItemViewState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFViewFileSheetViewLeft {
            get {
                return ((double)(this["NFViewFileSheetViewLeft"]));
            }
            set {
                this["NFViewFileSheetViewLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFViewFileSheetViewTop {
            get {
                return ((double)(this["NFViewFileSheetViewTop"]));
            }
            set {
                this["NFViewFileSheetViewTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFViewFileSheetViewWidth {
            get {
                return ((double)(this["NFViewFileSheetViewWidth"]));
            }
            set {
                this["NFViewFileSheetViewWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFViewFileSheetViewHeight {
            get {
                return ((double)(this["NFViewFileSheetViewHeight"]));
            }
            set {
                this["NFViewFileSheetViewHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState NFViewFileSheetViewState {
            get {
                return ((global::System.Windows.WindowState)(this["NFViewFileSheetViewState"]));
            }
            set {
                this["NFViewFileSheetViewState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFAddUrlLinkDialogLeft {
            get {
                return ((double)(this["NFAddUrlLinkDialogLeft"]));
            }
            set {
                this["NFAddUrlLinkDialogLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFAddUrlLinkDialogTop {
            get {
                return ((double)(this["NFAddUrlLinkDialogTop"]));
            }
            set {
                this["NFAddUrlLinkDialogTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFAddUrlLinkDialogWidth {
            get {
                return ((double)(this["NFAddUrlLinkDialogWidth"]));
            }
            set {
                this["NFAddUrlLinkDialogWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFAddUrlLinkDialogHeight {
            get {
                return ((double)(this["NFAddUrlLinkDialogHeight"]));
            }
            set {
                this["NFAddUrlLinkDialogHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState NFAddUrlLinkDialogState {
            get {
                return ((global::System.Windows.WindowState)(this["NFAddUrlLinkDialogState"]));
            }
            set {
                this["NFAddUrlLinkDialogState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFAddJurisLinkDialogLeft {
            get {
                return ((double)(this["NFAddJurisLinkDialogLeft"]));
            }
            set {
                this["NFAddJurisLinkDialogLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFAddJurisLinkDialogTop {
            get {
                return ((double)(this["NFAddJurisLinkDialogTop"]));
            }
            set {
                this["NFAddJurisLinkDialogTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFAddJurisLinkDialogWidth {
            get {
                return ((double)(this["NFAddJurisLinkDialogWidth"]));
            }
            set {
                this["NFAddJurisLinkDialogWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFAddJurisLinkDialogHeight {
            get {
                return ((double)(this["NFAddJurisLinkDialogHeight"]));
            }
            set {
                this["NFAddJurisLinkDialogHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState NFAddJurisLinkDialogState {
            get {
                return ((global::System.Windows.WindowState)(this["NFAddJurisLinkDialogState"]));
            }
            set {
                this["NFAddJurisLinkDialogState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFNewTagDialogLeft {
            get {
                return ((double)(this["NFNewTagDialogLeft"]));
            }
            set {
                this["NFNewTagDialogLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFNewTagDialogTop {
            get {
                return ((double)(this["NFNewTagDialogTop"]));
            }
            set {
                this["NFNewTagDialogTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFNewTagDialogWidth {
            get {
                return ((double)(this["NFNewTagDialogWidth"]));
            }
            set {
                this["NFNewTagDialogWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFNewTagDialogHeight {
            get {
                return ((double)(this["NFNewTagDialogHeight"]));
            }
            set {
                this["NFNewTagDialogHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState NFNewTagDialogState {
            get {
                return ((global::System.Windows.WindowState)(this["NFNewTagDialogState"]));
            }
            set {
                this["NFNewTagDialogState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFSyncCopiesDialogLeft {
            get {
                return ((double)(this["NFSyncCopiesDialogLeft"]));
            }
            set {
                this["NFSyncCopiesDialogLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFSyncCopiesDialogTop {
            get {
                return ((double)(this["NFSyncCopiesDialogTop"]));
            }
            set {
                this["NFSyncCopiesDialogTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFSyncCopiesDialogWidth {
            get {
                return ((double)(this["NFSyncCopiesDialogWidth"]));
            }
            set {
                this["NFSyncCopiesDialogWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFSyncCopiesDialogHeight {
            get {
                return ((double)(this["NFSyncCopiesDialogHeight"]));
            }
            set {
                this["NFSyncCopiesDialogHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState NFSyncCopiesDialogState {
            get {
                return ((global::System.Windows.WindowState)(this["NFSyncCopiesDialogState"]));
            }
            set {
                this["NFSyncCopiesDialogState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFConcurrencyConflictsDialogLeft {
            get {
                return ((double)(this["NFConcurrencyConflictsDialogLeft"]));
            }
            set {
                this["NFConcurrencyConflictsDialogLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFConcurrencyConflictsDialogTop {
            get {
                return ((double)(this["NFConcurrencyConflictsDialogTop"]));
            }
            set {
                this["NFConcurrencyConflictsDialogTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFConcurrencyConflictsDialogWidth {
            get {
                return ((double)(this["NFConcurrencyConflictsDialogWidth"]));
            }
            set {
                this["NFConcurrencyConflictsDialogWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFConcurrencyConflictsDialogHeight {
            get {
                return ((double)(this["NFConcurrencyConflictsDialogHeight"]));
            }
            set {
                this["NFConcurrencyConflictsDialogHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState NFConcurrencyConflictsDialogState {
            get {
                return ((global::System.Windows.WindowState)(this["NFConcurrencyConflictsDialogState"]));
            }
            set {
                this["NFConcurrencyConflictsDialogState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double Left {
            get {
                return ((double)(this["Left"]));
            }
            set {
                this["Left"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double Top {
            get {
                return ((double)(this["Top"]));
            }
            set {
                this["Top"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double Width {
            get {
                return ((double)(this["Width"]));
            }
            set {
                this["Width"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double Height {
            get {
                return ((double)(this["Height"]));
            }
            set {
                this["Height"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState State {
            get {
                return ((global::System.Windows.WindowState)(this["State"]));
            }
            set {
                this["State"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFAttachmentDialogViewUserControlLeft {
            get {
                return ((double)(this["NFAttachmentDialogViewUserControlLeft"]));
            }
            set {
                this["NFAttachmentDialogViewUserControlLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public double NFAttachmentDialogViewUserControlTop {
            get {
                return ((double)(this["NFAttachmentDialogViewUserControlTop"]));
            }
            set {
                this["NFAttachmentDialogViewUserControlTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFAttachmentDialogViewUserControlWidth {
            get {
                return ((double)(this["NFAttachmentDialogViewUserControlWidth"]));
            }
            set {
                this["NFAttachmentDialogViewUserControlWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double NFAttachmentDialogViewUserControlHeight {
            get {
                return ((double)(this["NFAttachmentDialogViewUserControlHeight"]));
            }
            set {
                this["NFAttachmentDialogViewUserControlHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState NFAttachmentDialogViewUserControlState {
            get {
                return ((global::System.Windows.WindowState)(this["NFAttachmentDialogViewUserControlState"]));
            }
            set {
                this["NFAttachmentDialogViewUserControlState"] = value;
            }
        }
    }
}
