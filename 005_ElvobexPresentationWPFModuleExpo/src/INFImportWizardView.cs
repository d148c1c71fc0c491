/*
 * View contract for the import wizard: string lookup by resource key, refresh from its view model,
 * and close.
 */
namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    public interface INFImportWizardView
    {
        string GetString(string ResourceKey);

        void Refresh(NFImportWizardViewModel viewModel);

        void Close();
    }
}
