/*
 * Keeps a thread-safe map from repository id to RepositoryManager, and splits the registered
 * repositories into single-project and multi-project views. RegisterRepositories gets the API
 * clients from the hosts hub. For each client it fills in authorizations, connects the realtime
 * service and wraps each repository the client reports in an initialized manager.
 * RegisterRepositories must run before InitializeMultiProjectRepositories, because only
 * RegisterRepositories sets the client list that the second method walks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Elvobex.Client.Core.HostManager;
using Elvobex.Client.Core.ElvobexApiClient;
using Elvobex.Common;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Dto;

namespace Elvobex.Client.Core.DomainManagers
{
    public class RepositoryHub : IRepositoryHub
    {
        /// <summary>
        /// Keyed by RepositoryModel.Id. TryAdd keeps the first manager registered for an id, so a
        /// repository reported again, or by a second client, stays bound to the first client's
        /// configuration.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, RepositoryManager> _repositoryManagers =
            new ConcurrentDictionary<Guid, RepositoryManager>();

        /// <summary>
        /// Null until RegisterRepositories runs, so enumerating it earlier throws.
        /// </summary>
        private IEnumerable<ElvobexApiHttpClient> _clients;
        private IElvobexHostsHub _hostsHub;

        public IList<RepositoryManager> AccessibleRepositories
        {
            get
            {
                // ToList returns a snapshot copy. Later registrations don't show up in it, and
                // changing the list doesn't touch the map.
                return _repositoryManagers.Select(k => k.Value).ToList();
            }
        }

        public IEnumerable<RepositoryManager> MultiProjectRepositories
        {
            get
            {
                // Any type other than the two single-project file types counts as multi-project,
                // including unknown or null type strings. The comparison is ordinal and
                // case-sensitive.
                return _repositoryManagers.Where(k =>
                    k.Value.RepositoryModel.RepositoryType != "SingleProjectFileSqlCe" &&
                    k.Value.RepositoryModel.RepositoryType != "SingleProjectFileSqLite").Select(k => k.Value).ToList();
            }
        }

        public IEnumerable<RepositoryManager> SingleProjectRepositories
        {
            get
            {
                // This is the exact complement of MultiProjectRepositories, so each registered
                // manager appears in exactly one of the two lists.
                return _repositoryManagers.Where(k =>
                    k.Value.RepositoryModel.RepositoryType == "SingleProjectFileSqlCe" ||
                    k.Value.RepositoryModel.RepositoryType == "SingleProjectFileSqLite").Select(k => k.Value).ToList();
            }
        }

        public Task<bool> AddSingleProjectRepositoryAsync(NFRepository repositoryModel,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            var repositoryManager = FindRepositoryById(repositoryModel.Id);

            return Task.FromResult(false);
        }

        public Task<bool> ChangeRepositoryEncryptionAsync(NFRepository repositoryModel, string newPassword,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            var repositoryManager = FindRepositoryById(repositoryModel.Id);

            return Task.FromResult(false);
        }

        public Task<bool> CreateUpdateRepositoryAsync(NFRepository repositoryModel,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            var repositoryManager = FindRepositoryById(repositoryModel.Id);

            return Task.FromResult(false);

        }

        public Task<bool> DeleteRepositoryAsync(Guid repositoryGuid, bool deleteEntry, bool deleteDataStore, bool deleteFileStore,
            bool deleteSearchIndex, CancellationToken cancellationToken = default(CancellationToken))
        {
            var repositoryManager = FindRepositoryById(repositoryGuid);

            return Task.FromResult(false);
        }

        public RepositoryManager FindRepositoryById(Guid repositoryId)
        {
            // Scans the pairs in order. For an unknown id, FirstOrDefault yields a default
            // KeyValuePair whose Value is null, so the result matches GetRepositoryManager, which
            // uses a hash lookup instead.
            return _repositoryManagers.FirstOrDefault(k => k.Key == repositoryId).Value;
        }

        public Task<IList<string>> GetMsSqlServerInstancesAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            var repositoryManager = FindRepositoryById(new Guid());

            return Task.FromResult((IList<string>)new List<string>());
        }

        public RepositoryManager GetRepositoryManager(Guid repositoryId)
        {
            // TryGetValue leaves the out variable null when the id isn't registered, so callers
            // get null and must check for it.
            _repositoryManagers.TryGetValue(repositoryId, out var repositoryManager);
            return repositoryManager;
        }

        public async Task<IEnumerable<string>> InitializeMultiProjectRepositories(CancellationToken cancellationToken = default(CancellationToken))
        {
            var result = new List<string>();

            foreach (var client in _clients)
            {
                // A repository already registered keeps its existing entry because TryAdd ignores
                // the duplicate. The new manager is still initialized before being dropped.
                var repositories = await client.GetMultiProjectRepositoriesAsync(cancellationToken);
                foreach (var repository in repositories)
                    await RegisterRepositoryManager(client, repository);
            }

            return result;
        }

        public async Task RegisterRepositories(IElvobexHostsHub hostsHub, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Each call replaces the clients. Managers registered by earlier calls stay in the
            // map.
            _hostsHub = hostsHub;
            _clients = _hostsHub.CreateClients();

            foreach (var client in _clients)
            {
                var repositories = await client.GetAllRepositoriesAsync(cancellationToken);
                // System authorizations are fetched only when the configuration's list is empty,
                // so an existing list is never extended or duplicated.
                if (!client.ClientConfiguration.Authorizations.Any())
                {
                    var authorizations = await client.GetSystemAuthorizationsAsync();
                    foreach (var authorization in authorizations)
                        client.ClientConfiguration.Authorizations.Add(authorization);
                }

                // Resolved from the global service locator on every client iteration. The
                // connection is made before this client's repositories are registered, so each
                // manager starts with an already connected configuration.
                var serviceBusClient = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IRealtimeClientService>();
                await client.ClientConfiguration.ConnectRealtimeServiceAsync(serviceBusClient).ConfigureAwait(true);

                // Registration is sequential. An exception from any InitializeAsync stops the
                // remaining repositories and every later client.
                foreach (var repository in repositories) await RegisterRepositoryManager(client, repository);
            }
        }

        public Task<bool> RemoveSingleProjectRepositoryAsync(Guid repositoryGuid, CancellationToken cancellationToken = default(CancellationToken))
        {
            var repositoryManager = FindRepositoryById(repositoryGuid);

            return Task.FromResult(false);
        }

        public Task<SaveResult> SynchronizeAsync(
            SynchronizationRequestDto synchronizationRequestDto,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            var repositoryManager = FindRepositoryById(synchronizationRequestDto.SourceRepository.Id);

            return Task.FromResult(SaveResult.CommunicationFailed);
        }

        public Task<string> TestDbConnectionAsync(string repositoryType, string connectionString, string securePassword, bool databaseMustNotExist, int timeoutSeconds,
                        CancellationToken cancellationToken = default(CancellationToken))
        {
            var repositoryManager = FindRepositoryById(new Guid());

            return Task.FromResult("");
        }

        private async Task<bool> RegisterRepositoryManager(ElvobexApiHttpClient client, NFRepository repositoryModel)
        {
            // The manager shares the client's ClientConfiguration object rather than a copy, so
            // authorizations and the realtime connection set on it are visible here.
            var repositoryManager = new RepositoryManager
            {
                RepositoryModel = repositoryModel,
                HostConfiguration = client.ClientConfiguration
            };
            await repositoryManager.InitializeAsync();
            // Returns false when the id is already present. Both callers ignore this result.
            return _repositoryManagers.TryAdd(repositoryManager.RepositoryModel.Id, repositoryManager);
        }
    }
}
