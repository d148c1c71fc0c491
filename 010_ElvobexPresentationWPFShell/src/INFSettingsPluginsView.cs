/*
 * Plugins settings-group view, exposing its view model read-only.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsPluginsView : INFSettingsGroupView
    {

        INFSettingsPluginsViewModel ViewModel { get; }
    }
}
