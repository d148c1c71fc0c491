/*
 * Receives a service description for starting, with the same single-method shape as the stop
 * contract.
 */
using Elvobex.WindowsServiceHost.Interfaces.DataContracts;

namespace Elvobex.WindowsServiceHost.Interfaces.Service
{
    public interface INFStartService
    {
        void In_Process(NFWindowsServiceDescription Description);
    }
}
