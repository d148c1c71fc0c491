/*
 * Wraps the project command and query services of the API client so that callers get plain result
 * values instead of exceptions. Each public method picks a service cached per base URI, awaits one
 * remote call, and on failure passes the exception to the inherited handlers before returning a
 * fallback value: Error, false, 0, null or an empty collection. Reads go through the query service
 * and writes through the command service, and the two caches are filled lazily by
 * GetProjectQueryService and GetProjectCommandService. Saves are serialized by one async lock
 * shared by both save methods. Each save maps the model to a ProjectDto with AutoMapper, then
 * copies the versions and states returned by the server back onto the local project and its direct
 * children.
 */
using Elvobex.Client.Core.Configurations;
using Elvobex.Client.Core.IoCContainer;
using Elvobex.Client.Core.Models;
using Elvobex.Client.Core.ElvobexApiClient;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Dto;
using Elvobex.Core.Extensions;
using ILogger = MELTETIX.Common.Infrastructure.ILogger;
using Nito.AsyncEx;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Elvobex.Client.Core.DataServices
{
    public class ProjectModelDataStoreService : DataStoreServiceBase
    {
        /// <summary>
        /// Nito.AsyncEx lock held for the whole body of SaveProjectAsync and SaveProjectOldAsync,
        /// so only one save per instance is in flight. This stops the version and state write-back
        /// of one save from interleaving with another. The lock is not reentrant, so starting a
        /// save on the same instance from inside a save would wait on itself.
        /// </summary>
        private readonly AsyncLock _AsyncLockObject = new AsyncLock();
        /// <summary>
        /// Command services cached by ServicesBaseUri. Each entry keeps the configuration object it
        /// was created with, so a later call with a different configuration but the same URI reuses
        /// that first configuration.
        /// </summary>
        private readonly ConcurrentDictionary<string, IProjectCommandService> _ProjectCommandServices = new ConcurrentDictionary<string, IProjectCommandService>();
        /// <summary>
        /// Query services get the same caching, keyed separately, so one base URI maps to one
        /// command service and one query service.
        /// </summary>
        private readonly ConcurrentDictionary<string, IProjectQueryService> _ProjectQueryServices = new ConcurrentDictionary<string, IProjectQueryService>();

        public ProjectModelDataStoreService(ILogger logger) : base()
        {
        }

        /// <summary>
        /// Deletes a project through the command service and returns the first reported delete
        /// result with the transaction id. Cancellation propagates to the caller. Service and other
        /// failures produce a result of Error whose TransactionId stays at its default, because it
        /// is only assigned after the call succeeds.
        /// </summary>
        public async Task<DeleteOperationResult> DeleteProjectAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryGuid, Guid projectGuid, bool showMessages = true, bool eraseInStore = false, bool waitForResult = false, CancellationToken cancellationToken = default)
        {
            var result = new DeleteOperationResult();

            try
            {
                var resultDto = await GetProjectCommandService(clientDataServiceConfiguration).DeleteAsync(repositoryGuid, projectGuid, eraseInStore, waitForResult, cancellationToken).ConfigureAwait(true);
                // Only the first reported delete result type is kept; an empty list yields the
                // enum's default value, not an error.
                result.Result = resultDto.DeleteResultTypes.FirstOrDefault();
                result.TransactionId = resultDto.TransactionId;

                return result;
            }
            catch (OperationCanceledException)
            {
                // Rethrown so the general Exception handler below cannot turn a cancel into an
                // Error result.
                throw;
            }
            catch (ServiceCallException sce)
            {
                // The repository id goes to the handler for context, and showMessages decides
                // whether the user is told.
                HandleServiceCallException(repositoryGuid, sce, showMessages);
                result.Result = DeleteResultType.Error;
                return result;
            }
            catch (Exception ex)
            {
                HandleMiscException(ex, showMessages);
                result.Result = DeleteResultType.Error;
                return result;
            }
        }

        /// <summary>
        /// Returns the service's boolean unchanged. Any exception, cancellation included, is
        /// handled and turned into false, because only ServiceCallException and Exception are
        /// caught.
        /// </summary>
        public async Task<bool> DeleteProjectAuthorizationsAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryGuid, Guid projectGuid, IList<string> subjects, bool showMessages = true, CancellationToken cancellationToken = default)
        {
            try
            {
                return await GetProjectCommandService(clientDataServiceConfiguration).DeleteAuthorizationsAsync(repositoryGuid, projectGuid, subjects, cancellationToken).ConfigureAwait(true);
            }
            catch (ServiceCallException sce)
            {
                HandleServiceCallException(repositoryGuid, sce, showMessages);
                return false;
            }
            catch (Exception ex)
            {
                HandleMiscException(ex, showMessages);
                return false;
            }
        }

        /// <summary>
        /// Same shape as DeleteProjectAsync but with no cancellation clause. An
        /// OperationCanceledException therefore reaches the general handler and comes back as Error
        /// instead of propagating.
        /// </summary>
        public async Task<DeleteOperationResult> DeleteSyncDataAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryGuid, Guid projectGuid, bool showMessages = true, CancellationToken cancellationToken = default)
        {
            var result = new DeleteOperationResult();

            try
            {
                var resultDto = await GetProjectCommandService(clientDataServiceConfiguration).DeleteSyncDataAsync(repositoryGuid, projectGuid, cancellationToken).ConfigureAwait(true);
                // As in DeleteProjectAsync, an empty result list gives the enum's default value.
                result.Result = resultDto.DeleteResultTypes.FirstOrDefault();
                result.TransactionId = resultDto.TransactionId;

                return result;
            }
            catch (ServiceCallException sce)
            {
                HandleServiceCallException(repositoryGuid, sce, showMessages);
                result.Result = DeleteResultType.Error;
                return result;
            }
            catch (Exception ex)
            {
                HandleMiscException(ex, showMessages);
                result.Result = DeleteResultType.Error;
                return result;
            }
        }

        /// <summary>
        /// Success means only that the awaited command returned without throwing. False is passed
        /// to both handlers, so this method never asks them to show messages.
        /// </summary>
        public async Task<SaveResult> ExportProjectToArchiveAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryId, Guid projectId, ExportToArchiveRequestDto exportToArchiveRequestDto, CancellationToken cancellationToken = default)
        {
            try
            {
                await GetProjectCommandService(clientDataServiceConfiguration).ExportToArchiveAsync(repositoryId, projectId, exportToArchiveRequestDto, cancellationToken).ConfigureAwait(true);
            }
            catch (ServiceCallException sce)
            {
                HandleServiceCallException(repositoryId, sce, false);
                return SaveResult.Error;
            }
            catch (Exception ex)
            {
                HandleMiscException(ex, false);
                return SaveResult.Error;
            }

            return SaveResult.Success;
        }

        /// <summary>
        /// Same contract as the archive export: Success when the command returns normally, Error
        /// with messages suppressed otherwise.
        /// </summary>
        public async Task<SaveResult> ExportProjectToDocumentAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryId, Guid projectId, ExportToDocumentRequestDto exportToDocumentRequestDto, CancellationToken cancellationToken = default)
        {
            try
            {
                await GetProjectCommandService(clientDataServiceConfiguration).ExportToDocumentAsync(repositoryId, projectId, exportToDocumentRequestDto, cancellationToken).ConfigureAwait(true);
            }
            catch (ServiceCallException sce)
            {
                HandleServiceCallException(repositoryId, sce, false);
                return SaveResult.Error;
            }
            catch (Exception ex)
            {
                HandleMiscException(ex, false);
                return SaveResult.Error;
            }

            return SaveResult.Success;
        }

        /// <summary>
        /// Returns the projects the query service reports as missing, mapped to ProjectModel. On
        /// failure a new empty list is returned, so an empty result alone does not tell "none
        /// missing" apart from "query failed".
        /// </summary>
        public async Task<IList<ProjectModel>> GetMissingProjectsAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryGuid, bool showMessages = false, CancellationToken cancellationToken = default)
        {
            try
            {
                var result = await GetProjectQueryService(clientDataServiceConfiguration).GetMissingAsync(repositoryGuid, cancellationToken).ConfigureAwait(true);
                // The AutoMapper mapper is resolved from the container on every call instead of
                // being kept in a field.
                return SimpleInjectorContainerHelper.Container.GetInstance<AutoMapper.IMapper>().Map<IList<ProjectModel>>(result);
            }
            catch (ServiceCallException sce)
            {
                HandleServiceCallException(repositoryGuid, sce, showMessages);
                return new List<ProjectModel>();
            }
            catch (Exception ex)
            {
                HandleMiscException(ex, showMessages);
                return new List<ProjectModel>();
            }
        }

        /// <summary>
        /// Returns the server's count of objects of the given entity type in the project. A
        /// TaskCanceledException returns 0 without reaching any handler. Other
        /// OperationCanceledException types fall through to the general handler, which does see
        /// them, and then also return 0.
        /// </summary>
        public async Task<int> GetObjectCountForProjectAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryGuid, Guid projectGuid, EntityType entityType, bool showMessages = false, CancellationToken cancellationToken = default)
        {
            try
            {
                return await GetProjectQueryService(clientDataServiceConfiguration).GetCountAsync(repositoryGuid, projectGuid, entityType, cancellationToken).ConfigureAwait(true);
            }
            catch (TaskCanceledException)
            {
                // No need to HandleMiscException here
                return 0;
            }
            catch (ServiceCallException sce)
            {
                HandleServiceCallException(repositoryGuid, sce, showMessages);
                return 0;
            }
            catch (Exception ex)
            {
                HandleMiscException(ex, showMessages);
                return 0;
            }
        }

        /// <summary>
        /// Returns the ProjectDto unmapped, or null on any failure. ShowMessages on the load
        /// configuration is read only inside the catch blocks.
        /// </summary>
        public async Task<ProjectDto> GetProjectAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryGuid, Guid projectGuid, LoadConfiguration projectModelConfiguration, CancellationToken cancellationToken = default)
        {
            try
            {
                return await GetProjectQueryService(clientDataServiceConfiguration).GetSingleAsync(repositoryGuid, projectGuid, projectModelConfiguration, cancellationToken).ConfigureAwait(true);
            }
            catch (ServiceCallException sce)
            {
                HandleServiceCallException(repositoryGuid, sce, projectModelConfiguration.ShowMessages);
                return null;
            }
            catch (Exception ex)
            {
                HandleMiscException(ex, projectModelConfiguration.ShowMessages);
                return null;
            }
        }

        /// <summary>
        /// On failure a new empty list is returned and loadConfiguration.ShowMessages decides
        /// whether the handlers show messages. The parameter defaults to default, so a caller that
        /// omits it relies on that value in the catch blocks.
        /// </summary>
        public async Task<IList<ProjectDto>> GetProjectsAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryId, LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default)
        {
            try
            {
                return await GetProjectQueryService(clientDataServiceConfiguration).GetAllAsync(repositoryId, loadConfiguration, cancellationToken).ConfigureAwait(true);
            }
            catch (ServiceCallException sce)
            {
                HandleServiceCallException(repositoryId, sce, loadConfiguration.ShowMessages);
                return new List<ProjectDto>();
            }
            catch (Exception ex)
            {
                HandleMiscException(ex, loadConfiguration.ShowMessages);
                return new List<ProjectDto>();
            }
        }

        /// <summary>
        /// Passes through the query service's map from one Guid to a list of Guids. Any failure
        /// gives an empty dictionary instead of null.
        /// </summary>
        public async Task<IDictionary<Guid, IList<Guid>>> GetSyncCopyMapAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryGuid, Guid projectGuid, bool showMessages = false, CancellationToken cancellationToken = default)
        {
            try
            {
                return await GetProjectQueryService(clientDataServiceConfiguration).GetSyncCopyMapAsync(repositoryGuid, projectGuid, cancellationToken).ConfigureAwait(true);
            }
            catch (ServiceCallException sce)
            {
                HandleServiceCallException(repositoryGuid, sce, showMessages);
                return new Dictionary<Guid, IList<Guid>>();
            }
            catch (Exception ex)
            {
                HandleMiscException(ex, showMessages);
                return new Dictionary<Guid, IList<Guid>>();
            }
        }

        /// <summary>
        /// Returns null on any failure, so callers must check for null before reading the status.
        /// </summary>
        public async Task<SynchronizationStatusDto> GetSyncStatusAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryGuid, Guid projectGuid, bool showMessages = false, CancellationToken cancellationToken = default)
        {
            try
            {
                return await GetProjectQueryService(clientDataServiceConfiguration).GetSyncStatusAsync(repositoryGuid, projectGuid, cancellationToken).ConfigureAwait(true);
            }
            catch (ServiceCallException sce)
            {
                HandleServiceCallException(repositoryGuid, sce, showMessages);
                return null;
            }
            catch (Exception ex)
            {
                HandleMiscException(ex, showMessages);
                return null;
            }
        }

        /// <summary>
        /// Import from an archive into the repository; Success when the command completes without
        /// throwing. Messages are never requested from the handlers.
        /// </summary>
        public async Task<SaveResult> ImportAsProjectFromArchiveAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryId, ImportFromArchiveRequestDto importFromArchiveRequestDto, CancellationToken cancellationToken = default)
        {
            try
            {
                await GetProjectCommandService(clientDataServiceConfiguration).ImportFromArchiveAsync(repositoryId, importFromArchiveRequestDto, cancellationToken).ConfigureAwait(true);
            }
            catch (ServiceCallException sce)
            {
                HandleServiceCallException(repositoryId, sce, false);
                return SaveResult.Error;
            }
            catch (Exception ex)
            {
                HandleMiscException(ex, false);
                return SaveResult.Error;
            }

            return SaveResult.Success;
        }

        /// <summary>
        /// Same contract as the archive import, for a PDF source.
        /// </summary>
        public async Task<SaveResult> ImportAsProjectFromPdfAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryId, ImportFromPdfRequestDto importFromPdfRequestDto, CancellationToken cancellationToken = default)
        {
            try
            {
                await GetProjectCommandService(clientDataServiceConfiguration).ImportFromPdfAsync(repositoryId, importFromPdfRequestDto, cancellationToken).ConfigureAwait(true);
            }
            catch (ServiceCallException sce)
            {
                HandleServiceCallException(repositoryId, sce, false);
                return SaveResult.Error;
            }
            catch (Exception ex)
            {
                HandleMiscException(ex, false);
                return SaveResult.Error;
            }

            return SaveResult.Success;
        }

        /// <summary>
        /// True only when the purge command completes without an exception; false after a handled
        /// failure, with messages suppressed.
        /// </summary>
        public async Task<bool> PurgeProjectAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryId, Guid projectId, PurgeProjectRequestDto purgeRequestDto, CancellationToken cancellationToken = default)
        {
            try
            {
                await GetProjectCommandService(clientDataServiceConfiguration).PurgeAsync(repositoryId, projectId, purgeRequestDto, cancellationToken).ConfigureAwait(true);
            }
            catch (ServiceCallException sce)
            {
                HandleServiceCallException(repositoryId, sce, false);
                return false;
            }
            catch (Exception ex)
            {
                HandleMiscException(ex, false);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same true/false contract as PurgeProjectAsync.
        /// </summary>
        public async Task<bool> RegenerateQueryStoresAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryId, Guid projectId, RegenerateQueryStoresRequestDto regenerateQueryStoresRequestDto, CancellationToken cancellationToken = default)
        {
            try
            {
                await GetProjectCommandService(clientDataServiceConfiguration).RegenerateQueryStoresAsync(repositoryId, projectId, regenerateQueryStoresRequestDto, cancellationToken).ConfigureAwait(true);
            }
            catch (ServiceCallException sce)
            {
                HandleServiceCallException(repositoryId, sce, false);
                return false;
            }
            catch (Exception ex)
            {
                HandleMiscException(ex, false);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Saves a project under the instance lock and returns the save outcome with the server's
        /// transaction id. The loop sends the model and reads the outcome; a concurrency error goes
        /// to HandleConcurrencyAccessAsync. Afterwards versions and states from the server's result
        /// items are written onto the caller's projectModel, and NotAuthorized or OtherError get
        /// their own reporting. Cancellation propagates; other exceptions give Error.
        /// </summary>
        public async Task<SaveOperationResult> SaveProjectAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryGuid, ProjectModel projectModel, SaveConfiguration projectModelSaveConfiguration, CancellationToken cancellationToken = default)
        {
            // The lock is taken before the try, so every exit path runs while it is held,
            // including the rethrown cancellation, and the using block releases it on all of them.
            using (await _AsyncLockObject.LockAsync().ConfigureAwait(true))
            {
                var result = new SaveOperationResult();

                try
                {
                    var projectCommandService = GetProjectCommandService(clientDataServiceConfiguration);
                    CreateUpdateResultDto createUpdateResultDto;

                    // Saving possibly in iteration it there is a concurrency error and the user resaves the same data versions again

                    do
                    {
                        // With DeepSave set, the full model is mapped. Otherwise a clone from
                        // CreateClone, with SaveDependencies as its second argument, is sent. The
                        // original projectModel is still what the write-back below updates.
                        NodeModel slimModel = projectModel;
                        if (!projectModelSaveConfiguration.DeepSave)
                        {
                            slimModel = projectModel.CreateClone(false, projectModelSaveConfiguration.SaveDependencies, false, false, false, false);
                        }

                        var toSave = SimpleInjectorContainerHelper.Container.GetInstance<AutoMapper.IMapper>().Map<ProjectDto>(slimModel);
                        // The create and update wait flags from the save configuration are passed
                        // straight through to the command service.
                        createUpdateResultDto = await projectCommandService.CreateUpdateAsync(repositoryGuid, toSave, projectModelSaveConfiguration.WaitForCreateResult, projectModelSaveConfiguration.WaitForUpdateResult, cancellationToken).ConfigureAwait(true);
                        result.Result = GetSaveResultFromResultDto(createUpdateResultDto);
                        // Reassigned on each pass, so after the loop it holds the transaction id
                        // of the last attempt.
                        result.TransactionId = createUpdateResultDto.TransactionId;

                        // HandleConcurrencyAccessAsync returns true for every input, so a
                        // ConcurrencyError is turned into Success here. Trace: result
                        // ConcurrencyError, handler true, result Success, loop condition false,
                        // exit after the first pass.
                        if (result.Result == SaveResult.ConcurrencyError)
                        {
                           // The serverWins argument is the inverse of ForceSaveOfLocalObject;
                           // ShowMessages becomes the showDialog argument.
                           if (await HandleConcurrencyAccessAsync(clientDataServiceConfiguration, repositoryGuid, projectModel, createUpdateResultDto, projectModelSaveConfiguration.ShowMessages, !projectModelSaveConfiguration.ForceSaveOfLocalObject).ConfigureAwait(true))
                            {
                                result.Result = SaveResult.Success;
                            }
                        }
                    } while (result.Result == SaveResult.ConcurrencyError);

                    // The write-back runs for every result, not just Success. Only entities whose
                    // result item reports Created, Updated or NothingToUpdate change, so entities
                    // the server rejected keep their old version and state.
                    RefreshVersionRecursive(projectModel, createUpdateResultDto);
                    SetStateRecursive(projectModel, EntityState.Unchanged, createUpdateResultDto);

                    // Only NotAuthorized and OtherError get dedicated handling; any other
                    // non-success result is returned without extra reporting.
                    if (result.Result != SaveResult.Success)
                    {
                        if (result.Result == SaveResult.NotAuthorized)
                        {
                            HandleNotAuthorized(projectModel, createUpdateResultDto, projectModelSaveConfiguration.ShowMessages);
                        }
                        else if (result.Result == SaveResult.OtherError)
                        {
                            HandleOtherErrorConditions(projectModel, createUpdateResultDto, projectModelSaveConfiguration.ShowMessages);
                        }
                    }

                    return result;
                }
                catch (OperationCanceledException)
                {
                    // Rethrown so a cancelled save is not reported as SaveResult.Error.
                    throw;
                }
                catch (ServiceCallException sce)
                {
                    // A service failure anywhere in the loop or write-back gives Error and drops
                    // any transaction id already stored in the result.
                    HandleServiceCallException(repositoryGuid, sce, projectModelSaveConfiguration.ShowMessages);
                    result.Result = SaveResult.Error;
                    return result;
                }
                catch (Exception ex)
                {
                    HandleMiscException(ex, projectModelSaveConfiguration.ShowMessages);
                    result.Result = SaveResult.Error;
                    return result;
                }
            }
        }

        /// <summary>
        /// Same flow as SaveProjectAsync, but it returns only the bare SaveResult, with no
        /// transaction id. It has no cancellation clause, so a cancel is handled as a general
        /// exception and returns Error.
        /// </summary>
        [Obsolete("Use SaveProjectAsync instead because of the more detailed result")]
        public async Task<SaveResult> SaveProjectOldAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryGuid, ProjectModel projectModel, SaveConfiguration projectModelSaveConfiguration, CancellationToken cancellationToken = default)
        {
            // Shares the lock with SaveProjectAsync, so old-style and new-style saves on one
            // instance never overlap.
            using (await _AsyncLockObject.LockAsync().ConfigureAwait(true))
            {
                try
                {
                    var projectCommandService = GetProjectCommandService(clientDataServiceConfiguration);
                    CreateUpdateResultDto createUpdateResultDto;
                    SaveResult result;

                    // Saving possibly in iteration it there is a concurrency error and the user resaves the same data versions again

                    do
                    {
                        NodeModel slimModel = projectModel;
                        if (!projectModelSaveConfiguration.DeepSave)
                        {
                            slimModel = projectModel.CreateClone(false, projectModelSaveConfiguration.SaveDependencies, false, false, false, false);
                        }

                        var toSave = SimpleInjectorContainerHelper.Container.GetInstance<AutoMapper.IMapper>().Map<ProjectDto>(slimModel);
                        createUpdateResultDto = await projectCommandService.CreateUpdateAsync(repositoryGuid, toSave, projectModelSaveConfiguration.WaitForCreateResult, projectModelSaveConfiguration.WaitForUpdateResult, cancellationToken).ConfigureAwait(true);
                        // Unlike the newer method, the outcome is kept in a local because there is
                        // no result object to carry a transaction id.
                        result = GetSaveResultFromResultDto(createUpdateResultDto);

                        if (result == SaveResult.ConcurrencyError)
                        {
                            if (await HandleConcurrencyAccessAsync(clientDataServiceConfiguration, repositoryGuid, projectModel, createUpdateResultDto, projectModelSaveConfiguration.ShowMessages, !projectModelSaveConfiguration.ForceSaveOfLocalObject).ConfigureAwait(true))
                            {
                                result = SaveResult.Success;
                            }
                        }
                    } while (result == SaveResult.ConcurrencyError);

                    // Same write-back rule as in SaveProjectAsync: only entities with a Created,
                    // Updated or NothingToUpdate item change.
                    RefreshVersionRecursive(projectModel, createUpdateResultDto);
                    SetStateRecursive(projectModel, EntityState.Unchanged, createUpdateResultDto);

                    if (result != SaveResult.Success)
                    {
                        if (result == SaveResult.NotAuthorized)
                        {
                            HandleNotAuthorized(projectModel, createUpdateResultDto, projectModelSaveConfiguration.ShowMessages);
                        }
                        else if (result == SaveResult.OtherError)
                        {
                            HandleOtherErrorConditions(projectModel, createUpdateResultDto, projectModelSaveConfiguration.ShowMessages);
                        }
                    }

                    return result;
                }
                catch (ServiceCallException sce)
                {
                    HandleServiceCallException(repositoryGuid, sce, projectModelSaveConfiguration.ShowMessages);
                    return SaveResult.Error;
                }
                catch (Exception ex)
                {
                    HandleMiscException(ex, projectModelSaveConfiguration.ShowMessages);
                    return SaveResult.Error;
                }
            }
        }

        /// <summary>
        /// Lookup-then-create cache for command services. Two concurrent first calls for one URI
        /// can each create an instance; TryAdd keeps the first and the other caller still uses its
        /// own instance for that call. A null ServicesBaseUri makes the dictionary lookup throw
        /// ArgumentNullException, which the calling method's catch blocks turn into its fallback
        /// value.
        /// </summary>
        private IProjectCommandService GetProjectCommandService(IElvobexApiClientConfiguration serviceConfiguration)
        {
            _ProjectCommandServices.TryGetValue(serviceConfiguration.ServicesBaseUri, out var projectCommandService);

            if (projectCommandService == null)
            {
                // The configuration is assigned before the instance is added, so a cached service
                // always carries one.
                projectCommandService = SimpleInjectorContainerHelper.Container.GetInstance<IProjectCommandService>();
                projectCommandService.ClientDataServiceConfiguration = serviceConfiguration;
                _ = _ProjectCommandServices.TryAdd(serviceConfiguration.ServicesBaseUri, projectCommandService);
            }

            return projectCommandService;
        }

        /// <summary>
        /// Query-service counterpart of GetProjectCommandService, with the same race and null-key
        /// behaviour.
        /// </summary>
        private IProjectQueryService GetProjectQueryService(IElvobexApiClientConfiguration serviceConfiguration)
        {
            _ProjectQueryServices.TryGetValue(serviceConfiguration.ServicesBaseUri, out var projectQueryService);

            if (projectQueryService == null)
            {
                projectQueryService = SimpleInjectorContainerHelper.Container.GetInstance<IProjectQueryService>();
                projectQueryService.ClientDataServiceConfiguration = serviceConfiguration;
                _ = _ProjectQueryServices.TryAdd(serviceConfiguration.ServicesBaseUri, projectQueryService);
            }

            return projectQueryService;
        }

        /// <summary>
        /// Returns true for every input without reading its parameters or awaiting anything. Both
        /// save loops therefore accept any concurrency conflict as resolved.
        /// </summary>
        private async Task<bool> HandleConcurrencyAccessAsync(IElvobexApiClientConfiguration ClientDataServiceConfiguration, Guid repositoryGuid, DomainObjectModel domainObjectToSave, CreateUpdateResultDto createUpdateResultDto, bool showDialog = true, bool serverWins = true)
        {
            return true;
        }

        /// <summary>
        /// Copies server versions onto the project and its direct Annotations, CustomEntities and
        /// Tags; it goes one level deep and leaves Attachments alone. An entity takes a new version
        /// only when its result item has both a version and a result type of Created, Updated or
        /// NothingToUpdate. Example: an item for the project with version 7 and type Updated sets
        /// project.Version to 7; any other type, or no item, leaves the version unchanged.
        /// </summary>
        private void RefreshVersionRecursive(ProjectModel project, CreateUpdateResultDto createUpdateResultDto)
        {

            // The two lookups scan for the same first item with a matching id, so with duplicate
            // ids the first one wins. With no match, both are null and nothing changes.
            var version = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == project.Id)?.EntityVersion;
            var resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == project.Id)?.CreateUpdateResultType;

            if (version.HasValue && resultType.HasValue)
            {
                if (resultType.Value == CreateUpdateResultType.Created || resultType.Value == CreateUpdateResultType.Updated || resultType.Value == CreateUpdateResultType.NothingToUpdate)
                {
                    project.Version = version.Value;
                }
            }


            // Each child repeats the full scan of the result items twice, so the cost grows with
            // children times result items.
            foreach (var annotationModel in project.Annotations)
            {
                version = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == annotationModel.Id)?.EntityVersion;
                resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == annotationModel.Id)?.CreateUpdateResultType;

                if (version.HasValue && resultType.HasValue)
                {
                    if (resultType.Value == CreateUpdateResultType.Created || resultType.Value == CreateUpdateResultType.Updated || resultType.Value == CreateUpdateResultType.NothingToUpdate)
                    {
                        annotationModel.Version = version.Value;
                    }
                }
            }

            // Custom entities follow the same matching rule as annotations.
            foreach (var customEntityModel in project.CustomEntities)
            {
                version = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == customEntityModel.Id)?.EntityVersion;
                resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == customEntityModel.Id)?.CreateUpdateResultType;

                if (version.HasValue && resultType.HasValue)
                {
                    if (resultType.Value == CreateUpdateResultType.Created || resultType.Value == CreateUpdateResultType.Updated || resultType.Value == CreateUpdateResultType.NothingToUpdate)
                    {
                        customEntityModel.Version = version.Value;
                    }
                }
            }

            // Tags are the last group refreshed; they follow the same rule as the other groups.
            foreach (var tagModel in project.Tags)
            {
                version = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == tagModel.Id)?.EntityVersion;
                resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == tagModel.Id)?.CreateUpdateResultType;

                if (version.HasValue && resultType.HasValue)
                {
                    if (resultType.Value == CreateUpdateResultType.Created || resultType.Value == CreateUpdateResultType.Updated || resultType.Value == CreateUpdateResultType.NothingToUpdate)
                    {
                        tagModel.Version = version.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the given state, which both save methods pass as Unchanged, on each entity whose
        /// result item reports Created, Updated or NothingToUpdate. It covers the project and its
        /// direct Annotations, CustomEntities, Attachments and Tags. Only the result type is
        /// checked here, not the version, so an item without a version still updates the state.
        /// </summary>
        private void SetStateRecursive(ProjectModel projectModel, EntityState state, CreateUpdateResultDto createUpdateResultDto)
        {
            var resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == projectModel.Id)?.CreateUpdateResultType;

            if (resultType.HasValue)
            {
                if (resultType.Value == CreateUpdateResultType.Created || resultType.Value == CreateUpdateResultType.Updated || resultType.Value == CreateUpdateResultType.NothingToUpdate)
                {
                    projectModel.State = state;
                }
            }

            // Annotations without a matching result item keep whatever state they had before the
            // save.
            foreach (var annotationModel in projectModel.Annotations)
            {
                resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == annotationModel.Id)?.CreateUpdateResultType;

                if (resultType.HasValue)
                {
                    if (resultType.Value == CreateUpdateResultType.Created || resultType.Value == CreateUpdateResultType.Updated || resultType.Value == CreateUpdateResultType.NothingToUpdate)
                    {
                        annotationModel.State = state;
                    }
                }
            }

            foreach (var customEntityModel in projectModel.CustomEntities)
            {
                resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == customEntityModel.Id)?.CreateUpdateResultType;

                if (resultType.HasValue)
                {
                    if (resultType.Value == CreateUpdateResultType.Created || resultType.Value == CreateUpdateResultType.Updated || resultType.Value == CreateUpdateResultType.NothingToUpdate)
                    {
                        customEntityModel.State = state;
                    }
                }
            }

            // Attachments get their state set here even though RefreshVersionRecursive does not
            // touch their versions.
            foreach (var attachmentModel in projectModel.Attachments)
            {
                resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == attachmentModel.Id)?.CreateUpdateResultType;

                if (resultType.HasValue)
                {
                    if (resultType.Value == CreateUpdateResultType.Created || resultType.Value == CreateUpdateResultType.Updated || resultType.Value == CreateUpdateResultType.NothingToUpdate)
                    {
                        attachmentModel.State = state;
                    }
                }
            }

            // Tags use the same first-match lookup and accepted result types as every other group.
            foreach (var tagModel in projectModel.Tags)
            {
                resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == tagModel.Id)?.CreateUpdateResultType;

                if (resultType.HasValue)
                {
                    if (resultType.Value == CreateUpdateResultType.Created || resultType.Value == CreateUpdateResultType.Updated || resultType.Value == CreateUpdateResultType.NothingToUpdate)
                    {
                        tagModel.State = state;
                    }
                }
            }
        }
    }
}
