/*
 * Document-management settings-group view, exposing its view model read-only.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsDocumentManagementView : INFSettingsGroupView
    {

        INFSettingsDocumentManagementViewModel ViewModel { get; }
    }
}
