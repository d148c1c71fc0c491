/*
 * Settings window contract: it can close itself or refresh.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsView
    {

        void Close();

        void Refresh();
    }
}
