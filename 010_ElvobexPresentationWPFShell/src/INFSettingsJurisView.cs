/*
 * Juris settings view: exposes its view model and can clear or set the password.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsJurisView : INFSettingsGroupView
    {

        INFSettingsJurisViewModel ViewModel { get; }

        void ClearPassword();

        void SetPassword();
    }
}
