/*
 * Export/import settings-group view, exposing its view model read-only.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsExportImportView : INFSettingsGroupView
    {

        INFSettingsExportImportViewModel ViewModel { get; }
    }
}
