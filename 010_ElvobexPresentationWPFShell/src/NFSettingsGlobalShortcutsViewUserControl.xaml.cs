using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The settings page of NFSettingsView for its group; the group's view model is its DataContext.
    /// </summary>
    public partial class NFSettingsGlobalShortcutsViewUserControl : UserControl, INFSettingsGlobalShortcutsView
    {
        public NFSettingsGlobalShortcutsViewUserControl()
        {
            InitializeComponent();
        }

        public INFSettingsGlobalShortcutsViewModel ViewModel
        {
            get { return DataContext as INFSettingsGlobalShortcutsViewModel; }
        }

        public void Refresh()
        {
        }

        // The shortcuts are read from Settings by the views that handle them; this page registers none of its own to switch.
        public void ActivateGlobalShortcuts()
        {
        }

        public void DeactivateGlobalShortcuts()
        {
        }
    }
}
