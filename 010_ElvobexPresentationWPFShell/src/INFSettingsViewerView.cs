/*
 * Viewer settings-group view, exposing its view model read-only.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsViewerView : INFSettingsGroupView
    {

        INFSettingsViewerViewModel ViewModel { get; }
    }
}
