/*
 * Updates settings-group view, exposing its view model read-only.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsUpdatesView : INFSettingsGroupView
    {

        INFSettingsUpdatesViewModel ViewModel { get; }
    }
}
