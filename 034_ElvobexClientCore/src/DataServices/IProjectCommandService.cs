/*
 * Defines the asynchronous command contract for projects in a repository: create-or-update,
 * delete, removal of authorizations and sync data, export to archive or document, import from
 * archive or PDF, purge and query store regeneration. Every call is addressed by repository id,
 * and every call except the two imports also takes a project id.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using MAPI = Elvobex.Client.Core.ElvobexApiClient;
using Elvobex.Core.Dto;

namespace Elvobex.Client.Core.DataServices
{
    public interface IProjectCommandService
    {
        /// <summary>
        /// Settable API client configuration, the same type the structure node services expose.
        /// </summary>
        MAPI.IElvobexApiClientConfiguration ClientDataServiceConfiguration { get; set; }

        /// <summary>
        /// By default waits for the update result but not for the create result.
        /// </summary>
        Task<CreateUpdateResultDto> CreateUpdateAsync(Guid repositoryId, ProjectDto projectDto, bool waitForCreateResult = false, bool waitForUpdateResult = true, CancellationToken cancellationToken = default);
        /// <summary>
        /// Defaults keep the project in the store (eraseInStore false) and return without waiting
        /// for the result.
        /// </summary>
        Task<DeleteResultDto> DeleteAsync(Guid repositoryId, Guid projectId, bool eraseInStore = false, bool waitForResult = false, CancellationToken cancellationToken = default);
        Task<bool> DeleteAuthorizationsAsync(Guid repositoryId, Guid projectId, IList<string> subjects, CancellationToken cancellationToken = default);
        Task<DeleteResultDto> DeleteSyncDataAsync(Guid repositoryId, Guid projectId, CancellationToken cancellationToken = default);
        /// <summary>
        /// The export, import, purge and regeneration calls require a cancellation token and return
        /// a plain Task with no result value.
        /// </summary>
        Task ExportToArchiveAsync(Guid repositoryId, Guid projectId, ExportToArchiveRequestDto exportToArchiveRequestDto, CancellationToken cancellationToken);
        Task ExportToDocumentAsync(Guid repositoryId, Guid projectId, ExportToDocumentRequestDto exportToDocumentRequestDto, CancellationToken cancellationToken);
        Task ImportFromArchiveAsync(Guid repositoryId, ImportFromArchiveRequestDto importFromArchiveRequestDto, CancellationToken cancellationToken);
        Task ImportFromPdfAsync(Guid repositoryId, ImportFromPdfRequestDto importFromPdfRequestDto, CancellationToken cancellationToken);
        Task PurgeAsync(Guid repositoryId, Guid projectId, PurgeProjectRequestDto purgeRequestDto, CancellationToken cancellationToken);
        Task RegenerateQueryStoresAsync(Guid repositoryId, Guid projectId, RegenerateQueryStoresRequestDto regenerateQueryStoresRequestDto, CancellationToken cancellationToken);
    }
}
