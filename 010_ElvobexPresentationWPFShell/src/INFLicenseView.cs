/*
 * License view contract: holds its view model and can close itself.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFLicenseView
    {

        INFLicenseViewModel ViewModel { get; set; }

        void Close();
    }
}
