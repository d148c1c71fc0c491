/*
 * Export/import settings-group view model, adding a settable back-link to its view.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsExportImportViewModel : INFSettingsGroupViewModel
    {

        INFSettingsExportImportView View { get; set; }
    }
}
