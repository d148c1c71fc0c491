/*
 * Declares a realtime channel that connects with an API client configuration, then sends
 * heartbeats and text messages.
 */
using System.Threading.Tasks;

namespace Elvobex.Client.Core.ElvobexApiClient
{
    public interface IRealtimeClientService
    {
        Task ConnectAsync(IElvobexApiClientConfiguration serviceClientConfiguration);
        void Disconnect();
        Task SendHeartbeatAsync();
        Task SendMessageAsync(string message);
    }
}
