/*
 * Document-management settings-group view model, adding a settable back-link to its view.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsDocumentManagementViewModel : INFSettingsGroupViewModel
    {

        INFSettingsDocumentManagementView View { get; set; }
    }
}
