/*
 * Receives a service description for stopping, with the same single-method shape as the start
 * contract.
 */
using Elvobex.WindowsServiceHost.Interfaces.DataContracts;

namespace Elvobex.WindowsServiceHost.Interfaces.Service
{
    public interface INFStopService
    {
        void In_Process(NFWindowsServiceDescription Description);
    }
}
