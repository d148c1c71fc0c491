using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The settings page of NFSettingsView for its group; the group's view model is its DataContext.
    /// </summary>
    public partial class NFSettingsTextEditorViewUserControl : UserControl, INFSettingsTextEditorView
    {
        public NFSettingsTextEditorViewUserControl()
        {
            InitializeComponent();
        }

        public INFSettingsTextEditorViewModel ViewModel
        {
            get { return DataContext as INFSettingsTextEditorViewModel; }
        }

        public void Refresh()
        {
        }
    }
}
