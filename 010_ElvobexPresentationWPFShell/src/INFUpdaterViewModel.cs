/*
 * Updater view model contract: a settable view link and an initialization step.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFUpdaterViewModel
    {

        INFUpdaterView View { get; set; }

        void Initialize();
    }
}
