/*
 * General settings-group view, exposing its view model read-only.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsGeneralView : INFSettingsGroupView
    {

        INFSettingsGeneralViewModel ViewModel { get; }
    }
}
