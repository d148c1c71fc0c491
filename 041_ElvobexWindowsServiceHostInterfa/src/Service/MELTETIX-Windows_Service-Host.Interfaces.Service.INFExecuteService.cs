/*
 * Start and stop contract whose calls take no service description.
 */
using Elvobex.WindowsServiceHost.Interfaces.DataContracts;

namespace Elvobex.WindowsServiceHost.Interfaces.Service
{
    public interface INFExecuteService
    {
        void In_Start();
        void In_Stop();
    }
}
