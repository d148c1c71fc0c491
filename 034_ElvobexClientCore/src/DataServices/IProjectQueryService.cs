/*
 * Declares asynchronous read operations for projects in a repository: one or all projects shaped
 * by a LoadConfiguration, missing projects, entity and root node counts, the sync copy map and the
 * synchronization status. Every method takes the repository id, and cancellation is optional
 * throughout.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using MAPI = Elvobex.Client.Core.ElvobexApiClient;
using Elvobex.Core.Dto;
using MELTETIX.Common.Infrastructure;
using Elvobex.Client.Core.Configurations;

namespace Elvobex.Client.Core.DataServices
{
    public interface IProjectQueryService
    {
        /// <summary>
        /// Settable API client configuration, matching the command service's property.
        /// </summary>
        MAPI.IElvobexApiClientConfiguration ClientDataServiceConfiguration { get; set; }

        Task<ProjectDto> GetSingleAsync(Guid repositoryId, Guid projectId, LoadConfiguration loadConfig = default, CancellationToken cancellationToken = default);
        Task<IList<ProjectDto>> GetAllAsync(Guid repositoryId, LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default);
        Task<IList<ProjectDto>> GetMissingAsync(Guid repositoryId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Counts entities of the given EntityType within one project.
        /// </summary>
        Task<int> GetCountAsync(Guid repositoryId, Guid projectId, EntityType entityType, CancellationToken cancellationToken = default);
        Task<int> GetRootNodesCountAsync(Guid repositoryId, Guid projectId, CancellationToken cancellationToken = default);
        Task<IDictionary<Guid, IList<Guid>>> GetSyncCopyMapAsync(Guid repositoryId, Guid projectId, CancellationToken cancellationToken = default);
        Task<SynchronizationStatusDto> GetSyncStatusAsync(Guid repositoryId, Guid projectId, CancellationToken cancellationToken = default);
    }
}
