/*
 * View contract for the export wizard: string lookup by resource key, refresh from a view model,
 * and close.
 */
namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    public interface INFExportWizardView
    {
        string GetString(string ResourceKey);

        void Refresh(NFExportWizardViewModel viewModel);

        void Close();
    }
}
