/*
 * Sends project commands for one repository to a REST API, using the HTTP client and status
 * handling inherited from CommandService<ProjectDto>. Every URL is built from the repository and
 * project ids plus HostId and ClientId query values, which are read from
 * ClientDataServiceConfiguration on each call, so those settings must be in place before any
 * request. Create, update and delete pass a relative URL to base-class overloads that return
 * result DTOs. The other operations post a JSON body and check only the response status code,
 * passing any unexpected status to HandleStatusCode.
 */
namespace Elvobex.Client.Core.DataServices
    {
    using Elvobex.Core.Dto;
    using ILogger = MELTETIX.Common.Infrastructure.ILogger;
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    /// <inheritdoc cref="IProjectCommandService"/>
    public class ProjectCommandService : CommandService<ProjectDto>, IProjectCommandService
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectCommandService"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        public ProjectCommandService(ILogger logger)
            : base(logger)
            {
            }

        /// <inheritdoc/>
        public Task<CreateUpdateResultDto> CreateUpdateAsync(Guid repositoryId, ProjectDto projectDto, bool waitForCreateResult = false, bool waitForUpdateResult = true, CancellationToken cancellationToken = default)
            {
            // The single DTO is wrapped in a one-element list because the base overload takes a
            // collection. Booleans are interpolated with bool.ToString, so the defaults produce
            // "WaitForCreateResult=False&WaitForUpdateResult=True".
            return CreateUpdateAsync($"api/Repository/{repositoryId}/Projects?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}&WaitForCreateResult={waitForCreateResult}&WaitForUpdateResult={waitForUpdateResult}", new List<ProjectDto> { projectDto }, cancellationToken);
            }

        /// <inheritdoc/>
        public Task<DeleteResultDto> DeleteAsync(Guid repositoryId, Guid projectId, bool eraseInStore = false, bool waitForResult = false, CancellationToken cancellationToken = default)
            {
            // The eraseInStore and waitForResult flags travel only as query values ("True" or
            // "False"). How the result DTO is built from the response is left to the base
            // DeleteAsync.
            return DeleteAsync($"api/Repository/{repositoryId}/Project/{projectId}?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}&EraseInStore={eraseInStore}&WaitForResult={waitForResult}", cancellationToken);
            }

        /// <inheritdoc/>
        public async Task<bool> DeleteAuthorizationsAsync(Guid repositoryId, Guid projectId, IList<string> subjects, CancellationToken cancellationToken = default)
            {
            // The subject list is the JSON body of a POST, not a DELETE, because the request
            // carries a payload. The continuation resumes on the captured context because
            // ConfigureAwait(true) is used.
            HttpResponseMessage response = await HttpClient.PostAsJsonAsync($"api/Repository/{repositoryId}/Project/{projectId}/DeleteAuthorizations?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}", subjects, cancellationToken).ConfigureAwait(true);
            // Both 200 and 201 count as success here, unlike the export, import, purge and
            // regenerate methods, which accept only 200.
            if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Created)
                {
                return true;
                }

            // typeof(Guid) is passed as the type argument here, while the other methods in this
            // class pass null. Control returns false after this call, so a caller sees false for
            // any status other than 200 or 201.
            HandleStatusCode(response.StatusCode, nameof(DeleteAuthorizationsAsync), typeof(Guid));
            return false;
            }

        /// <inheritdoc/>
        public Task<DeleteResultDto> DeleteSyncDataAsync(Guid repositoryId, Guid projectId, CancellationToken cancellationToken = default)
            {
            // This targets the SyncData sub-resource, and unlike the other delete it sends no
            // EraseInStore or WaitForResult values.
            return DeleteAsync($"api/Repository/{repositoryId}/Project/{projectId}/SyncData?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}", cancellationToken);
            }

        /// <inheritdoc/>
        public async Task ExportToArchiveAsync(Guid repositoryId, Guid projectId, ExportToArchiveRequestDto exportToArchiveRequestDto, CancellationToken cancellationToken)
            {
            // The request DTO is serialized as the JSON body, and the response content is not
            // read.
            HttpResponseMessage response = await HttpClient.PostAsJsonAsync($"api/Repository/{repositoryId}/Project/{projectId}/ExportToArchive?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}", exportToArchiveRequestDto, cancellationToken).ConfigureAwait(true);

            // The method returns no value, so calling HandleStatusCode is the only reaction to a
            // status other than 200.
            if (response.StatusCode != HttpStatusCode.OK)
                {
                HandleStatusCode(response.StatusCode, nameof(ExportToArchiveAsync), null);
                }
            }

        /// <summary>
        /// This works the same way as ExportToArchiveAsync, but posts to the ExportToDocument
        /// endpoint with a document request body.
        /// </summary>
        public async Task ExportToDocumentAsync(Guid repositoryId, Guid projectId, ExportToDocumentRequestDto exportToDocumentRequestDto, CancellationToken cancellationToken)
            {
            HttpResponseMessage response = await HttpClient.PostAsJsonAsync($"api/Repository/{repositoryId}/Project/{projectId}/ExportToDocument?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}", exportToDocumentRequestDto, cancellationToken).ConfigureAwait(true);

            if (response.StatusCode != HttpStatusCode.OK)
                {
                HandleStatusCode(response.StatusCode, nameof(ExportToDocumentAsync), null);
                }
            }

        /// <summary>
        /// Imports are addressed at repository level with no project id in the path, because the
        /// import target is described by the request DTO.
        /// </summary>
        public async Task ImportFromArchiveAsync(Guid repositoryId, ImportFromArchiveRequestDto importFromArchiveRequestDto, CancellationToken cancellationToken)
            {
            HttpResponseMessage response = await HttpClient.PostAsJsonAsync($"api/Repository/{repositoryId}/ImportFromArchive?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}", importFromArchiveRequestDto, cancellationToken).ConfigureAwait(true);

            if (response.StatusCode != HttpStatusCode.OK)
                {
                HandleStatusCode(response.StatusCode, nameof(ImportFromArchiveAsync), null);
                }
            }

        /// <summary>
        /// This follows the same post-and-check pattern as ImportFromArchiveAsync, but posts a PDF
        /// import request instead.
        /// </summary>
        public async Task ImportFromPdfAsync(Guid repositoryId, ImportFromPdfRequestDto importFromPdfRequestDto, CancellationToken cancellationToken)
            {
            HttpResponseMessage response = await HttpClient.PostAsJsonAsync($"api/Repository/{repositoryId}/ImportFromPdf?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}", importFromPdfRequestDto, cancellationToken).ConfigureAwait(true);

            if (response.StatusCode != HttpStatusCode.OK)
                {
                HandleStatusCode(response.StatusCode, nameof(ImportFromPdfAsync), null);
                }
            }

        /// <summary>
        /// The purge options travel in the JSON body. A 200 response is the only status that skips
        /// HandleStatusCode.
        /// </summary>
        public async Task PurgeAsync(Guid repositoryId, Guid projectId, PurgeProjectRequestDto purgeRequestDto, CancellationToken cancellationToken)
            {
            HttpResponseMessage response = await HttpClient.PostAsJsonAsync($"api/Repository/{repositoryId}/Project/{projectId}/Purge?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}", purgeRequestDto, cancellationToken).ConfigureAwait(true);

            if (response.StatusCode != HttpStatusCode.OK)
                {
                HandleStatusCode(response.StatusCode, nameof(PurgeAsync), null);
                }
            }

        /// <inheritdoc/>
        public async Task RegenerateQueryStoresAsync(Guid repositoryId, Guid projectId, RegenerateQueryStoresRequestDto regenerateQueryStoresRequestDto, CancellationToken cancellationToken)
            {
            // Only the status code is checked after posting the regeneration request. Any response
            // body is ignored, so the caller gets no details back.
            HttpResponseMessage response = await HttpClient.PostAsJsonAsync($"api/Repository/{repositoryId}/Project/{projectId}/RegenerateQueryStores?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}", regenerateQueryStoresRequestDto, cancellationToken).ConfigureAwait(true);

            if (response.StatusCode != HttpStatusCode.OK)
                {
                HandleStatusCode(response.StatusCode, nameof(RegenerateQueryStoresAsync), null);
                }
            }
        }
    }
