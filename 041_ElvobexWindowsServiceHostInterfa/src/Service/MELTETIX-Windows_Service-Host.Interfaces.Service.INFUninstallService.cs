/*
 * Receives a service description for removal, mirroring the install contract's single method.
 */
using Elvobex.WindowsServiceHost.Interfaces.DataContracts;

namespace Elvobex.WindowsServiceHost.Interfaces.Service
{
    public interface INFUninstallService
    {
        void In_Uninstall(NFWindowsServiceDescription Description);
    }
}
