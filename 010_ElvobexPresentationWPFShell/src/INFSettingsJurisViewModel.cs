/*
 * Juris settings view model, holding the password as a SecureString beside its view link.
 */
namespace Elvobex.Presentation.WPF.Shell
{
    using System.Security;

    public interface INFSettingsJurisViewModel : INFSettingsGroupViewModel
    {

        INFSettingsJurisView View { get; set; }


        SecureString JurisPassword { get; set; }
    }
}
