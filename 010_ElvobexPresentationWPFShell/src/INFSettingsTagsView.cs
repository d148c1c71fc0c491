/*
 * Tags settings-group view, exposing its view model read-only.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsTagsView : INFSettingsGroupView
    {

        INFSettingsTagsViewModel ViewModel { get; }
    }
}
