/*
 * Declares a hub that creates HTTP API clients and keeps a list of those created.
 */
using System.Collections.Generic;
using Elvobex.Client.Core.ElvobexApiClient;

namespace Elvobex.Client.Core.HostManager
{
    public interface IElvobexHostsHub
    {
        List<ElvobexApiHttpClient> CreatedClients { get; }
        IEnumerable<ElvobexApiHttpClient> CreateClients();
    }
}
