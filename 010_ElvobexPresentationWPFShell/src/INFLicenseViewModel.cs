/*
 * License view model contract: a settable back-link to its view and initialization.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFLicenseViewModel
    {

        INFLicenseView View { get; set; }

        void Initialize();
    }
}
