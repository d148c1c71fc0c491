/*
 * Updater view contract: holds its view model and can close itself.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFUpdaterView
    {

        INFUpdaterViewModel ViewModel { get; set; }

        void Close();
    }
}
