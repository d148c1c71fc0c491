/*
 * Holds the API client's connection and authentication settings. Only the DataMember properties
 * take part in data-contract serialization; authorizations, subjects and the realtime service are
 * left out. Both constructors start with empty lists. Equality and hashing depend only on the
 * services base URI, ignoring case. The realtime service is swapped by disconnecting the current
 * one and connecting the new one with this configuration.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.ValueObjects;
using Elvobex.Core.Extensions;
using Elvobex.Client.Core.ElvobexApiClient;

namespace Elvobex.Client.Core.ElvobexApiClient
{
    [DataContract]
    
    public class ElvobexApiClientConfiguration : IElvobexApiClientConfiguration
    {
        public async Task ConnectRealtimeServiceAsync(IRealtimeClientService realtimeClientService)
        {
            // The old service is disconnected before replacement, and the property is set before
            // the await, so it points at the new service even if ConnectAsync throws; a null
            // argument fails only after the old one is disconnected.
            RealtimeClientService?.Disconnect();
            RealtimeClientService = realtimeClientService;
            await RealtimeClientService.ConnectAsync(this).ConfigureAwait(true);
        }

        public ElvobexApiClientConfiguration()
        {
            // Strings start empty rather than null, IsLocal stays false, and ClientId is the empty
            // Guid.
            ServiceName = string.Empty;
            ServicesBaseUri = string.Empty;
            RealtimeServiceHubName = string.Empty;
            ClientId = Guid.Empty;
            HostName = string.Empty;
            AuthenticationMethod = AuthenticationMethod.None;
            AuthenticationToken = string.Empty;
            SpecialAuthorization = string.Empty;
            Authorizations = new List<Authorization>();
            SubjectsForCurrentPrincipal = new List<string>();
        }

        public ElvobexApiClientConfiguration(string serviceName, bool isLocal, string servicesBaseUri,
            string realtimeServiceHubName, Guid clientId, string hostName,
            AuthenticationMethod authenticationMethod, string authenticationToken, string specialAuthorization
            )
        {
            // Arguments are stored as given, nulls included.
            ServiceName = serviceName;
            IsLocal = isLocal;
            ServicesBaseUri = servicesBaseUri;
            RealtimeServiceHubName = realtimeServiceHubName;
            ClientId = clientId;
            HostName = hostName;
            AuthenticationMethod = authenticationMethod;
            AuthenticationToken = authenticationToken;
            SpecialAuthorization = specialAuthorization;
            Authorizations = new List<Authorization>();
            SubjectsForCurrentPrincipal = new List<string>();
        }

        [DataMember]
        public string ServiceName { get; set; }

        [DataMember]
        public bool IsLocal { get; set; }

        [DataMember]
        public string ServicesBaseUri { get; set; }

        [DataMember]
        public string RealtimeServiceHubName { get; set; }

        [DataMember]
        public Guid ClientId { get; set; }

        [DataMember]
        public string HostName { get; set; }

        /// <summary>
        /// Specifies the authentication method which should be use by the client to authenticate itself to the api.
        /// </summary>
        [DataMember]
        public AuthenticationMethod AuthenticationMethod { get; set; }

        [DataMember]
        public string AuthenticationToken { get; set; }

        /// <summary>
        /// Gets or sets the special authorization.
        /// </summary>
        [DataMember]
        public string SpecialAuthorization { get; set; }

        public override bool Equals(object obj)
        {
            var conf = obj as ElvobexApiClientConfiguration;
            return conf != null && !string.IsNullOrWhiteSpace(ServicesBaseUri) && ServicesBaseUri.Equals(conf.ServicesBaseUri, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            // A null URI hashes like an empty string, and OrdinalIgnoreCase matches the comparison
            // in Equals, so equal instances hash alike.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(ServicesBaseUri ?? string.Empty);
        }

        /// <summary>
        /// Gets or sets all authorizations.
        /// </summary>
        [IgnoreDataMember]
        public IList<Authorization> Authorizations { get; set; }

        /// <summary>
        /// Gets or sets the label identifiers for current principal and client/server.
        /// </summary>
        [IgnoreDataMember]
        public IList<string> SubjectsForCurrentPrincipal { get; set; }

        /// <summary>
        /// Gets the realtime client service.
        /// </summary>
        [IgnoreDataMember]
        public IRealtimeClientService RealtimeClientService { get; private set; }

        public void DisconnectRealtimeService()
        {
            // The reference is kept after disconnecting, so a later ConnectRealtimeServiceAsync
            // calls Disconnect on it again.
            RealtimeClientService?.Disconnect();
        }
        public IElvobexApiClientConfiguration CreateClone(bool deepClone = false)
        {
            if (deepClone)
            {
                return this.DeepClone();
            }
            else
            {
                // The shallow copy shares the Authorizations and SubjectsForCurrentPrincipal lists
                // and the realtime service with the original, so adding an authorization to the
                // clone also changes the original.
                return this.MemberwiseClone() as ElvobexApiClientConfiguration;
            }
        }
    }
}
