/*
 * Single-method contract that receives a service description as its install request.
 */
using Elvobex.WindowsServiceHost.Interfaces.DataContracts;

namespace Elvobex.WindowsServiceHost.Interfaces.Service
{
    public interface INFInstallService
    {
        void In_Install(NFWindowsServiceDescription Description);
    }
}
