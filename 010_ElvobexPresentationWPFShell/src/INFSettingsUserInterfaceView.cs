/*
 * User-interface settings-group view, exposing its view model read-only.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsUserInterfaceView : INFSettingsGroupView
    {

        INFSettingsUserInterfaceViewModel ViewModel { get; }
    }
}
