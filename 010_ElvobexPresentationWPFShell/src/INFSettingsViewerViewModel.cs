/*
 * Viewer settings-group view model, adding a settable back-link to its view.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsViewerViewModel : INFSettingsGroupViewModel
    {

        INFSettingsViewerView View { get; set; }
    }
}
