/*
 * Declares a registry of RepositoryManager instances, with multi-project and single-project views
 * besides the accessible list, and lookups by repository id. RegisterRepositories takes an
 * IElvobexHostsHub, the interface that creates the HTTP API clients. The maintenance calls (create
 * or update, delete, encryption change, single-project add and remove, synchronize) and the
 * database probes have the same names and parameters as members of IElvobexApiHttpClient.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Common;
using Elvobex.Core;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Dto;

namespace Elvobex.Client.Core.HostManager
{
    public interface IRepositoryHub
    {
        /// <summary>
        /// Only the accessible set is exposed as an IList; the multi-project and single-project
        /// sets are exposed as plain enumerables.
        /// </summary>
        IList<RepositoryManager> AccessibleRepositories { get; }
        IEnumerable<RepositoryManager> MultiProjectRepositories { get; }
        IEnumerable<RepositoryManager> SingleProjectRepositories { get; }

        /// <summary>
        /// FindRepositoryById and GetRepositoryManager share one signature, a repository Guid in
        /// and a RepositoryManager out.
        /// </summary>
        RepositoryManager FindRepositoryById(Guid repositoryId);
        Task<bool> AddSingleProjectRepositoryAsync(NFRepository repositoryModel, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<bool> ChangeRepositoryEncryptionAsync(NFRepository repositoryModel, string newPassword, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<bool> CreateUpdateRepositoryAsync(NFRepository repositoryModel, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// The four flags choose independently whether to remove the entry, the data store, the
        /// file store and the search index.
        /// </summary>
        Task<bool> DeleteRepositoryAsync(Guid repositoryGuid, bool deleteEntry, bool deleteDataStore, bool deleteFileStore, bool deleteSearchIndex, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Unlike the bool results of the other repository calls, this returns a sequence of
        /// strings.
        /// </summary>
        Task<IEnumerable<string>> InitializeMultiProjectRepositories(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        RepositoryManager GetRepositoryManager(Guid repositoryId);
        /// <summary>
        /// Takes the hosts hub as an argument rather than holding one, so the caller supplies the
        /// hub at registration.
        /// </summary>
        Task RegisterRepositories(IElvobexHostsHub hostsHub, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<bool> RemoveSingleProjectRepositoryAsync(Guid repositoryGuid, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<SaveResult> SynchronizeAsync(SynchronizationRequestDto synchronizationRequestDto, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        Task<IList<string>> GetMsSqlServerInstancesAsync(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// timeoutSeconds is in seconds, and the result comes back as a string.
        /// </summary>
        Task<string> TestDbConnectionAsync(string repositoryType, string connectionString, string securePassword, bool databaseMustNotExist, int timeoutSeconds, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
    }
}
