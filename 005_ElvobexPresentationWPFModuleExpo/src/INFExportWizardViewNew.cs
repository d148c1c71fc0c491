/*
 * The same view contract as the export wizard view, but refreshed from NFExportWizardViewModelNew.
 */
namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    public interface INFExportWizardViewNew
    {
        string GetString(string ResourceKey);

        void Refresh(NFExportWizardViewModelNew viewModel);

        void Close();
    }
}
