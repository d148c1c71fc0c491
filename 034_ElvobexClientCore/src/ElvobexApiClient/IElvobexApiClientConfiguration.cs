/*
 * Declares the settings an API client reads to reach and authenticate with its service: host name,
 * service name and base URI, authentication method and token, and client id. Only the
 * authorization list, the special authorization and the principal's subjects can be set. It also
 * declares realtime connect and disconnect calls and a clone factory that is shallow by default.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.ValueObjects;

namespace Elvobex.Client.Core.ElvobexApiClient
{
    public interface IElvobexApiClientConfiguration
    {
        AuthenticationMethod AuthenticationMethod { get; }
        string AuthenticationToken { get; }
        IList<Authorization> Authorizations { get; set; }
        Guid ClientId { get; }
        string HostName { get; }
        bool IsLocal { get; }
        /// <summary>
        /// The name of the realtime service's signalr hub
        /// </summary>
        string RealtimeServiceHubName { get; }
        string ServiceName { get; }
        string ServicesBaseUri { get; }
        string SpecialAuthorization { get; set; }
        IList<string> SubjectsForCurrentPrincipal { get; set; }
        Task ConnectRealtimeServiceAsync(IRealtimeClientService realtimeClientService);
        IElvobexApiClientConfiguration CreateClone(bool deepClone = false);
        void DisconnectRealtimeService();
    }
}
