/*
 * Start page view model contract: view link, initialization and focus handling.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFStartPageViewModel
    {

        INFStartPageView View { get; set; }

        void Initialize();

        void GotFocus();
    }
}
