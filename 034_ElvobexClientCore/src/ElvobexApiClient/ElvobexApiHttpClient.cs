/*
 * Wraps a remote Elvobex Web API in typed async calls. Public methods build a relative route with
 * query flags taken from a LoadConfiguration, a SaveConfiguration or plain arguments. A protected
 * generic helper then sends one request through a shared HttpClient and reads the JSON reply into
 * DTOs, counts or Guid collections. Each helper passes an unexpected status code to
 * HandleStatusCode, which throws ElvobexApiClientException for anything except NotFound. The outer
 * wrapper methods catch that and other exceptions, call the overridable handlers and return a
 * fallback such as Failed, Error, false, null or an empty list. The save methods run one at a time
 * per instance under an AsyncLock: they map models to DTOs (cloned first unless DeepSave), post
 * them, turn the per-entity results into a SaveResult, and copy returned versions and the
 * Unchanged state back onto the caller's models.
 */
using AutoMapper;
using Microsoft.Practices.ServiceLocation;
using Nito.AsyncEx;
using Elvobex.Client.Core.Configurations;
using Elvobex.Client.Core.DataServices;
using Elvobex.Client.Core.Models;
using Elvobex.Core;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Dto;
using Elvobex.Core.Extensions;
using ILogger = MELTETIX.Common.Infrastructure.ILogger;
using Elvobex.Core.ValueObjects;
using Elvobex.Common;
using Serialize.Linq.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Elvobex.Client.Core.ElvobexApiClient
{
    /// <summary>
    /// Implements IElvobexApiHttpClient. Its only shared mutable state is the HttpClient and the
    /// save lock, so read calls can overlap each other while save calls queue behind one another.
    /// Continuations use ConfigureAwait(true), so model changes made after an await (SetUpdateInfo,
    /// AddListItem, version and state refresh) run on the caller's captured synchronization
    /// context.
    /// </summary>
    public class ElvobexApiHttpClient : IElvobexApiHttpClient
    {
        #region Fields

        /// <summary>
        /// Supplies the base URI, authentication settings, HostName and ClientId. HostName and
        /// ClientId are read again on every request while building its query string, so their
        /// current values are used. The base address and default headers are fixed when
        /// CreateHttpClient runs, so later changes to those settings have no effect on the existing
        /// client.
        /// </summary>
        private IElvobexApiClientConfiguration _clientConfig;
        /// <summary>
        /// Held by each save method around its whole map, send and refresh sequence, so two saves
        /// on one instance never interleave their requests or model updates. Nito's AsyncLock is
        /// not reentrant: a save that awaited another save on the same instance while holding the
        /// lock would wait forever.
        /// </summary>
        private readonly AsyncLock _AsyncLockObject = new AsyncLock();
        /// <summary>
        /// Only the first entry is used, by QueryAsync, to post serialized expression trees.
        /// TypeNameHandling.Objects writes a $type member for each object so the polymorphic
        /// expression node classes can be rebuilt on the receiving side. The PostAsJsonAsync calls
        /// elsewhere use the library's default JSON formatter and do not get these settings.
        /// </summary>
        private readonly List<MediaTypeFormatter> _Formatters;
        /// <summary>
        /// Created by CreateHttpClient and used by every request in this class. Routes passed to it
        /// are relative and resolve against its BaseAddress.
        /// </summary>
        private HttpClient _httpClient;
        /// <summary>
        /// Resolved from the service locator; used only in HandleStatusCode to trace the message
        /// before the exception is thrown.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Resolved from the service locator; converts between client models and transfer DTOs in
        /// both directions, so the container's mapper must have maps for each pair used here.
        /// </summary>
        private readonly IMapper _mapper;
        /// <summary>
        /// Content type passed to PostAsync in QueryAsync together with the first formatter.
        /// </summary>
        private readonly MediaTypeWithQualityHeaderValue _MediaTypeJson;

        #region IDisposable

        /// <summary>
        /// Set by Dispose(bool) so that the HttpClient is disposed only on the first call.
        /// </summary>
        private bool _Disposed;

        #endregion

        #endregion
        #region Public Members

        /// <summary>
        /// Returns the same configuration object the instance reads from. Changing its base URI or
        /// authentication afterwards does not rebuild the HttpClient, while a changed ClientId or
        /// HostName shows up in the next request's query string.
        /// </summary>
        public IElvobexApiClientConfiguration ClientConfiguration => _clientConfig;

        #region Constructor, Destructor

        /// <summary>
        /// The logger and mapper come from the global ServiceLocator, so a locator that can resolve
        /// both must be in place before an instance is created. Any exception from
        /// CreateHttpClient, including the one for an unknown authentication method or the
        /// UriFormatException for a ServicesBaseUri that is not an absolute URI, escapes the
        /// constructor uncaught, and no instance is produced.
        /// </summary>
        public ElvobexApiHttpClient(IElvobexApiClientConfiguration configuration)
        {
            _logger = ServiceLocator.Current.GetInstance<ILogger>();
            _mapper = ServiceLocator.Current.GetInstance<IMapper>();
            _clientConfig = configuration;
            // Must come after the configuration is stored, because CreateHttpClient reads the
            // authentication method, base URI, token and special authorization from it.
            CreateHttpClient();
            // Built once per instance; QueryAsync indexes the first entry, so that entry must stay
            // the type-naming JSON formatter.
            _Formatters = new List<MediaTypeFormatter>
            {
                new JsonMediaTypeFormatter {SerializerSettings = new JsonSerializerSettings {TypeNameHandling = TypeNameHandling.Objects}}
            };
            // Held as a field so QueryAsync does not create a header value for each query.
            _MediaTypeJson = new MediaTypeWithQualityHeaderValue("application/json");
        }

        /// <summary>
        /// Releases the HttpClient, which also releases the handler it was built with. A later call
        /// on this instance reaches a disposed HttpClient; the wrapper methods catch the resulting
        /// ObjectDisposedException in their general catch and return their fallback value.
        /// </summary>
        public void Dispose()
        {
            // Passes true, although Dispose(bool) disposes the client either way.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Commands

        #region CRUD

        /// <summary>
        /// Deletes a whole project and turns the reply into a DeleteOperationResult. Result is the
        /// first entry of DeleteResultTypes, or default(DeleteResultType) when that list is empty.
        /// TransactionId is copied so the caller can follow the operation. A failed request yields
        /// Result Error after the handlers have been called.
        /// </summary>
        public async Task<DeleteOperationResult> DeleteProjectAsync(Guid repositoryGuid, Guid projectGuid, bool showMessages = true,
            bool eraseInStore = false, bool waitForResult = false, CancellationToken cancellationToken = default)
        {
            var result = new DeleteOperationResult();

            try
            {
                var deleteResultDto = await DeleteAsync(repositoryGuid, projectGuid, eraseInStore, waitForResult, cancellationToken).ConfigureAwait(true);

                // Only the first result type is kept; any further entries in the list are ignored.
                result.Result = deleteResultDto.DeleteResultTypes.FirstOrDefault();
                result.TransactionId = deleteResultDto.TransactionId;

                return result;
            }
            catch (OperationCanceledException)
            {
                // Rethrown so that a caller's cancellation is not reported as an Error result.
                // This catch has to stay before the general Exception catch, which would otherwise
                // take OperationCanceledException as well.
                throw;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                // The handler gets the repository id so an override can relate the failure to that
                // repository. Result is set to Error only after the handler returns.
                HandleServiceCallException(repositoryGuid, serviceCallException, showMessages);
                result.Result = DeleteResultType.Error;
                return result;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, showMessages);
                result.Result = DeleteResultType.Error;
                return result;
            }
        }

        /// <summary>
        /// Deletes one structure node; EraseInStore and WaitForResult come from the save
        /// configuration. This method has no OperationCanceledException catch, so a cancelled
        /// request lands in the general catch and comes back as Error instead of being thrown.
        /// </summary>
        public async Task<DeleteOperationResult> DeleteStructureNodeAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, SaveConfiguration saveConfiguration,
            CancellationToken cancellationToken = default)
        {
            var result = new DeleteOperationResult();

            try
            {
                var deleteResultDto = await DeleteAsync(repositoryId, projectId, structureNodeId, saveConfiguration.EraseInStore, saveConfiguration.WaitForResult, cancellationToken)
                                          .ConfigureAwait(true);

                // As in DeleteProjectAsync, an empty DeleteResultTypes list gives
                // default(DeleteResultType) here.
                result.Result = deleteResultDto.DeleteResultTypes.FirstOrDefault();
                result.TransactionId = deleteResultDto.TransactionId;

                return result;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(repositoryId, serviceCallException, saveConfiguration.ShowMessages);
                result.Result = DeleteResultType.Error;
                return result;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, saveConfiguration.ShowMessages);
                result.Result = DeleteResultType.Error;
                return result;
            }
        }

        /// <summary>
        /// Converts a structure node to a list item.
        /// </summary>
        public async Task<ListItemModel> ConvertStructureNodeToListItemAsync(Guid repositoryId, Guid projectId, Guid structureNodeId,
            StructureNodeModel parentStructureNode,
            SaveConfiguration saveConfiguration, CancellationToken cancellationToken = default)
        {
            try
            {
                // Runs before any request, so the parent keeps its updated info even when the load
                // or conversion fails later and the method returns null.
                parentStructureNode.SetUpdateInfo();

                // Asks for everything attached to the node so the converted list item carries it.
                // WithDepth is -1 for a deep save and 0 otherwise. ShowMessages is set to true
                // here no matter what the save configuration says, so load errors use messages
                // while later errors use the save configuration's setting.
                var loadConfig = new LoadConfiguration
                {
                    ShowMessages = true,
                    WithDepth = saveConfiguration.DeepSave ? -1 : 0,
                    WithTables = true,
                    WithListItems = true,
                    WithAttachments = true,
                    WithAnnotations = true,
                    WithCustomEntities = true,
                    WithAuthorizations = true,
                    WithTags = true,
                    WithExternalReferences = true
                };

                // GetStructureNodeAsync catches its own service errors and returns null, so a
                // missing or failed node reaches the null check below rather than the catch blocks
                // of this method.
                var structureNodeModel = await GetStructureNodeAsync(repositoryId, projectId, structureNodeId, loadConfig, cancellationToken).ConfigureAwait(true);
                // The DTO is mapped to a StructureNodeModel before conversion, and DeepSave is
                // passed on to ConvertToListItem. A null DTO skips mapping and gives a null list
                // item.
                var newListItem = structureNodeModel == null ? null : _mapper.Map<StructureNodeModel>(structureNodeModel).ConvertToListItem(saveConfiguration.DeepSave);

                if (newListItem != null)
                {
                    // SortIndex is reset to 0 before the item is handed to the parent. The value
                    // AddListItem returns then becomes the item's final index.
                    newListItem.SortIndex = 0;
                    newListItem.SortIndex = parentStructureNode.AddListItem(newListItem, -1, true);

                    // The source node is deleted only after the new item is attached to the parent
                    // model. The returned item does not depend on the deletion result, and the
                    // parent model itself is not saved by this method.
                    var deleteResult = await DeleteStructureNodeAsync(repositoryId, projectId, structureNodeId, saveConfiguration, cancellationToken).ConfigureAwait(true);

                    return newListItem;
                }

                // Reached when the node could not be loaded; the parent has already had
                // SetUpdateInfo applied.
                return null;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(repositoryId, serviceCallException, saveConfiguration.ShowMessages);
                return null;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, saveConfiguration.ShowMessages);
                return null;
            }
        }

        /// <summary>
        /// Posts the copy command for one source node. HostName and ClientId are added to the
        /// route. The generic CopyAsync&lt;T&gt; reads the result on OK or Created, returns an
        /// empty CreateUpdateResultDto on NotFound and throws for other codes.
        /// </summary>
        public async Task<CreateUpdateResultDto> CopyAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CopyCommandDto copyCommandDto,
            CancellationToken cancellationToken = default)
        {
            return await CopyAsync<StructureNodeDto>($"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/Copy?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}",
                    copyCommandDto, cancellationToken)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Copies, links or sync-copies a node under a target parent, possibly in another
        /// repository or project, and returns the outcome, its transaction id and the id of the
        /// created copy. Failures of either kind are handled with messages turned off and reported
        /// as Failed; cancellation is rethrown.
        /// </summary>
        public async Task<CopyOperationResult> CopyStructureNodeAsync(Guid sourceRepositoryId, Guid sourceProjectId, Guid sourceNodeId, Guid targetRepositoryId, Guid targetProjectId,
            NodeModel targetParentNode, CopyConfiguration copyConfiguration, CancellationToken cancellationToken = default)
        {
            var result = new CopyOperationResult();

            try
            {
                // Operation becomes four flags of which at most one is true: Copy sets DeepCopy,
                // SyncCopy sets AsSyncCopy, Link sets AsLink and Hyperlink sets AsHyperlink. Any
                // other operation value leaves all four false. The target parent's id, entity type
                // and path string tell the server where to insert the result.
                var copyCommandDto = new CopyCommandDto
                {
                    TargetRepositoryId = targetRepositoryId,
                    TargetProjectId = targetProjectId,
                    TargetParentId = targetParentNode.Id,
                    TargetParentEntityType = targetParentNode.EntityType,
                    TargetParentPath = targetParentNode.GetPathString(),
                    CreateNewIds = copyConfiguration.CreateNewIds,
                    WithDependencies = copyConfiguration.WithDependencies,
                    DeepCopy = copyConfiguration.Operation == CutCopyPasteOperation.Copy,
                    Levels = copyConfiguration.DepthLevel,
                    AsSyncCopy = copyConfiguration.Operation == CutCopyPasteOperation.SyncCopy,
                    AsLink = copyConfiguration.Operation == CutCopyPasteOperation.Link,
                    AsHyperlink = copyConfiguration.Operation == CutCopyPasteOperation.Hyperlink,
                    CreateOwnDocumentCopy = copyConfiguration.CreateDocumentCopy,
                    SortIndex = copyConfiguration.NewSortIndex,
                    TitlePrefix = copyConfiguration.TitlePrefix,
                    WaitForQueryStores = copyConfiguration.WaitForQueryStores
                };

                var createUpdateResultDto = await CopyAsync(sourceRepositoryId, sourceProjectId, sourceNodeId, copyCommandDto, cancellationToken).ConfigureAwait(true);
                // Result uses the shared result mapping. If the reply carried no items, as with
                // the empty DTO CopyAsync<T> returns on NotFound, All over an empty list is true
                // and the copy is reported as Success.
                result.Result = GetSaveResultFromResultDto(createUpdateResultDto);
                result.TransactionId = createUpdateResultDto.TransactionId;

                // CopyId comes from the first result item only and stays at its default value when
                // there are no items.
                if (createUpdateResultDto.CreateUpdateResultItems.Any())
                {
                    result.CopyId = createUpdateResultDto.CreateUpdateResultItems.First().EntityId;
                }

                return result;
            }
            catch (OperationCanceledException)
            {
                // Rethrown ahead of the general catch so cancellation reaches the caller instead
                // of turning into Failed.
                throw;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                // Both catch blocks pass false for showMessages, so this method never asks the
                // handlers to display anything.
                HandleServiceCallException(sourceRepositoryId, serviceCallException, false);
                result.Result = SaveResult.Failed;
                return result;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, false);
                result.Result = SaveResult.Failed;
                return result;
            }
        }

        /// <summary>
        /// Wraps GetAllAsync. Any exception, a cancellation included, becomes an empty list after
        /// the handlers run with the configuration's ShowMessages flag, so an empty list does not
        /// tell an empty repository from a failed call.
        /// </summary>
        public async Task<IList<ProjectDto>> GetProjectsAsync(Guid repositoryId, LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default)
        {
            try
            {
                return await GetAllAsync(repositoryId, loadConfiguration, cancellationToken).ConfigureAwait(true);
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(repositoryId, serviceCallException, loadConfiguration.ShowMessages);
                return new List<ProjectDto>();
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, loadConfiguration.ShowMessages);
                return new List<ProjectDto>();
            }
        }

        /// <summary>
        /// Returns the projects of a repository with the requested related data. Depth, list items
        /// and attachments are not part of this query. Exceptions are not caught here;
        /// GetProjectsAsync is the catching wrapper.
        /// </summary>
        public Task<IList<ProjectDto>> GetAllAsync(Guid repositoryId, LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default)
        {
            // Booleans format as True or False, so after the strip below the route reads like
            // Projects?Tables=True&Annotations=False&... ending in the ClientId, with no spaces or
            // line breaks between the parts.
            string uriString = $"api/Repository/{repositoryId}/Projects\r\n" +
                               $"                            ?Tables={loadConfiguration.WithTables}\r\n" +
                               $"                            &Annotations={loadConfiguration.WithAnnotations}\r\n" +
                               $"                            &CustomEntities={loadConfiguration.WithCustomEntities}\r\n" +
                               $"                            &Authorizations={loadConfiguration.WithAuthorizations}\r\n" +
                               $"                            &Tags={loadConfiguration.WithTags}\r\n" +
                               $"                            &ExternalReferences={loadConfiguration.WithExternalReferences}\r\n" +
                               $"                            &ClientId={_clientConfig.ClientId}";

            // The strip also removes any whitespace inside the interpolated values, such as a
            // ClientId containing a space. GetMultipleAsync strips again, which changes nothing on
            // a route that is already compact.
            uriString = new string(uriString.Where(c => !char.IsWhiteSpace(c) && !char.IsControl(c)).ToArray());

            // NotFound comes back as an empty list; other non-OK codes throw
            // ElvobexApiClientException to the caller.
            return GetMultipleAsync<ProjectDto>(uriString, cancellationToken);
        }

        /// <summary>
        /// Lists the root nodes of a project. The whitespace in the template is removed by
        /// GetMultipleAsync, so this method sends it unchanged. Unlike the project listing, the
        /// query includes Depth, ListItems and Attachments.
        /// </summary>
        public async Task<IList<StructureNodeDto>> GetRootNodesAsync(Guid repositoryId, Guid projectId, LoadConfiguration loadConfiguration = default,
            CancellationToken cancellationToken = default)
        {
            return await GetMultipleAsync<StructureNodeDto>($"api/Repository/{repositoryId}/Project/{projectId}/StructureNodes\r\n" +
                                                            $"                ?Depth={loadConfiguration.WithDepth}\r\n" +
                                                            $"                &Tables={loadConfiguration.WithTables}\r\n" +
                                                            $"                &ListItems={loadConfiguration.WithListItems}\r\n" +
                                                            $"                &Attachments={loadConfiguration.WithAttachments}\r\n" +
                                                            $"                &Annotations={loadConfiguration.WithAnnotations}\r\n" +
                                                            $"                &CustomEntities={loadConfiguration.WithCustomEntities}\r\n" +
                                                            $"                &Authorizations={loadConfiguration.WithAuthorizations}\r\n" +
                                                            $"                &Tags={loadConfiguration.WithTags}\r\n" +
                                                            $"                &ExternalReferences={loadConfiguration.WithExternalReferences}\r\n" +
                                                            $"                &ClientId={_clientConfig.ClientId}", cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// Same query as GetRootNodesAsync, addressed to the nodes under parentId; no catch, so
        /// errors other than NotFound reach the caller.
        /// </summary>
        public async Task<IList<StructureNodeDto>> GetChildNodesAsync(Guid repositoryId, Guid projectId, Guid parentId, LoadConfiguration loadConfiguration = default,
            CancellationToken cancellationToken = default)
        {
            return await GetMultipleAsync<StructureNodeDto>($"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{parentId}/StructureNodes\r\n" +
                                                            $"                ?Depth={loadConfiguration.WithDepth}\r\n" +
                                                            $"                &Tables={loadConfiguration.WithTables}\r\n" +
                                                            $"                &ListItems={loadConfiguration.WithListItems}\r\n" +
                                                            $"                &Attachments={loadConfiguration.WithAttachments}\r\n" +
                                                            $"                &Annotations={loadConfiguration.WithAnnotations}\r\n" +
                                                            $"                &CustomEntities={loadConfiguration.WithCustomEntities}\r\n" +
                                                            $"                &Authorizations={loadConfiguration.WithAuthorizations}\r\n" +
                                                            $"                &Tags={loadConfiguration.WithTags}\r\n" +
                                                            $"                &ExternalReferences={loadConfiguration.WithExternalReferences}\r\n" +
                                                            $"                &ClientId={_clientConfig.ClientId}", cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// Lists the nodes of a sync group. Only the attachment, annotation, custom entity,
        /// authorization, tag and external reference flags are sent; depth, tables and list items
        /// are not part of this query.
        /// </summary>
        public async Task<IList<StructureNodeDto>> GetSyncGroupNodesAsync(Guid repositoryId, Guid projectId, Guid syncGroupId, LoadConfiguration loadConfiguration = default,
            CancellationToken cancellationToken = default)
        {
            return await GetMultipleAsync<StructureNodeDto>($"api/Repository/{repositoryId}/Project/{projectId}/SyncGroup/{syncGroupId}/StructureNodes\r\n" +
                                                            $"                ?Attachments={loadConfiguration.WithAttachments}\r\n" +
                                                            $"                &Annotations={loadConfiguration.WithAnnotations}\r\n" +
                                                            $"                &CustomEntities={loadConfiguration.WithCustomEntities}\r\n" +
                                                            $"                &Authorizations={loadConfiguration.WithAuthorizations}\r\n" +
                                                            $"                &Tags={loadConfiguration.WithTags}\r\n" +
                                                            $"                &ExternalReferences={loadConfiguration.WithExternalReferences}\r\n" +
                                                            $"                &ClientId={_clientConfig.ClientId}", cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// Lists projects the server reports as missing for the repository; NotFound gives an empty
        /// list and other error codes throw.
        /// </summary>
        public async Task<IList<ProjectDto>> GetMissingAsync(Guid repositoryId, CancellationToken cancellationToken = default)
        {
            return await GetMultipleAsync<ProjectDto>($"api/Repository/{repositoryId}/MissingProjects?ClientId={_clientConfig.ClientId}", cancellationToken);
        }

        /// <summary>
        /// Maps the DTOs to ProjectModel objects. Any failure, a cancellation included, goes to the
        /// handlers and returns an empty list.
        /// </summary>
        public async Task<IList<ProjectModel>> GetMissingProjectsAsync(Guid repositoryGuid, bool showMessages = false, CancellationToken cancellationToken = default)
        {
            try
            {
                var missingProjects = await GetMissingAsync(repositoryGuid, cancellationToken);
                // Mapping happens inside the try, so a mapping error is also caught and turned
                // into an empty list.
                return _mapper.Map<IList<ProjectModel>>(missingProjects);
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(repositoryGuid, serviceCallException, showMessages);
                return new List<ProjectModel>();
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, showMessages);
                return new List<ProjectModel>();
            }
        }

        /// <summary>
        /// Returns null both for a project that is not found and for any failure, so callers treat
        /// null as "no project" either way.
        /// </summary>
        public async Task<ProjectDto> GetProjectAsync(Guid repositoryGuid, Guid projectGuid, LoadConfiguration projectModelConfiguration, CancellationToken cancellationToken = default)
        {
            try
            {
                return await GetSingleAsync(repositoryGuid, projectGuid, projectModelConfiguration, cancellationToken).ConfigureAwait(true);
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(repositoryGuid, serviceCallException, projectModelConfiguration.ShowMessages);
                return null;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, projectModelConfiguration.ShowMessages);
                return null;
            }
        }

        /// <summary>
        /// Loads one project with the requested depth and related data.
        /// </summary>
        public Task<ProjectDto> GetSingleAsync(Guid repositoryId, Guid projectId, LoadConfiguration projectModelConfiguration, CancellationToken cancellationToken = default)
        {
            string uriString = $"api/Repository/{repositoryId}/Project/{projectId}\r\n" +
                               $"                    ?Depth={projectModelConfiguration.WithDepth}\r\n" +
                               $"                    &Tables={projectModelConfiguration.WithTables}\r\n" +
                               $"                    &ListItems={projectModelConfiguration.WithListItems}\r\n" +
                               $"                    &Attachments={projectModelConfiguration.WithAttachments}\r\n" +
                               $"                    &Annotations={projectModelConfiguration.WithAnnotations}\r\n" +
                               $"                    &CustomEntities={projectModelConfiguration.WithCustomEntities}\r\n" +
                               $"                    &Authorizations={projectModelConfiguration.WithAuthorizations}\r\n" +
                               $"                    &Tags={projectModelConfiguration.WithTags}\r\n" +
                               $"                    &ExternalReferences={projectModelConfiguration.WithExternalReferences}\r\n" +
                               $"                    &ClientId={_clientConfig.ClientId}";

            // This strip is needed here because the generic GetSingleAsync<T> sends its route
            // unchanged, unlike GetMultipleAsync; without it the request URI would contain the
            // template's spaces and line breaks.
            uriString = new string(uriString.Where(c => !char.IsWhiteSpace(c) && !char.IsControl(c)).ToArray());

            return GetSingleAsync<ProjectDto>(uriString, cancellationToken);
        }

        /// <summary>
        /// Loads one node and turns every failure, cancellation included, into null after calling
        /// the handlers with the configuration's ShowMessages flag.
        /// </summary>
        public async Task<StructureNodeDto> GetStructureNodeAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, LoadConfiguration loadConfiguration,
            CancellationToken cancellationToken = default)
        {
            try
            {
                return await GetSingleAsync(repositoryId, projectId, structureNodeId, loadConfiguration, cancellationToken).ConfigureAwait(true);
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(repositoryId, serviceCallException, loadConfiguration.ShowMessages);
                return null;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, loadConfiguration.ShowMessages);
                return null;
            }
        }

        /// <summary>
        /// Builds the single-node route with all load flags and the ClientId.
        /// </summary>
        public Task<StructureNodeDto> GetSingleAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, LoadConfiguration loadConfiguration = default,
            CancellationToken cancellationToken = default)
        {
            string uriString = $"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}\r\n" +
                               $"                ?Depth={loadConfiguration.WithDepth}\r\n" +
                               $"                &Tables={loadConfiguration.WithTables}\r\n" +
                               $"                &ListItems={loadConfiguration.WithListItems}\r\n" +
                               $"                &Attachments={loadConfiguration.WithAttachments}\r\n" +
                               $"                &Annotations={loadConfiguration.WithAnnotations}\r\n" +
                               $"                &CustomEntities={loadConfiguration.WithCustomEntities}\r\n" +
                               $"                &Authorizations={loadConfiguration.WithAuthorizations}\r\n" +
                               $"                &Tags={loadConfiguration.WithTags}\r\n" +
                               $"                &ExternalReferences={loadConfiguration.WithExternalReferences}\r\n" +
                               $"                &ClientId={_clientConfig.ClientId}";

            // Removes the template's whitespace and line breaks for the same reason as in the
            // project overload: GetSingleAsync<T> does not do it.
            uriString = new string(uriString.Where(c => !char.IsWhiteSpace(c) && !char.IsControl(c)).ToArray());

            return GetSingleAsync<StructureNodeDto>(uriString, cancellationToken);
        }

        /// <summary>
        /// Fetches several nodes by id in one POST: the id list is the JSON body and the load flags
        /// stay in the query. GetMultipleByIdAsync strips the whitespace. Depth is not part of this
        /// query.
        /// </summary>
        public Task<IList<StructureNodeDto>> GetByIdsAsync(Guid repositoryId, Guid projectId, IList<Guid> ids, LoadConfiguration loadConfiguration = default,
            CancellationToken cancellationToken = default)
        {
            return GetMultipleByIdAsync<StructureNodeDto>($"api/Repository/{repositoryId}/Project/{projectId}/GetStructureNodesById\r\n" +
                                                          $"                ?Tables={loadConfiguration.WithTables}\r\n" +
                                                          $"                &ListItems={loadConfiguration.WithListItems}\r\n" +
                                                          $"                &Attachments={loadConfiguration.WithAttachments}\r\n" +
                                                          $"                &Annotations={loadConfiguration.WithAnnotations}\r\n" +
                                                          $"                &CustomEntities={loadConfiguration.WithCustomEntities}\r\n" +
                                                          $"                &Authorizations={loadConfiguration.WithAuthorizations}\r\n" +
                                                          $"                &Tags={loadConfiguration.WithTags}\r\n" +
                                                          $"                &ExternalReferences={loadConfiguration.WithExternalReferences}\r\n" +
                                                          $"                &ClientId={_clientConfig.ClientId}", ids, cancellationToken);
        }

        public async Task<IList<StructureNodeDto>> GetStructureNodesAsync(Guid repositoryId, Guid projectId, Guid parentstructureNodeId = default,
            LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default)
        {
            return new List<StructureNodeDto>();
        }

        /// <summary>
        /// Returns 0 both for a true zero count and for every failure, so callers cannot tell the
        /// two apart.
        /// </summary>
        public async Task<int> GetObjectCountForProjectAsync(Guid repositoryGuid, Guid projectGuid, EntityType entityType, bool showMessages = false,
            CancellationToken cancellationToken = default)
        {
            try
            {
                return await GetCountAsync(repositoryGuid, projectGuid, entityType, cancellationToken).ConfigureAwait(true);
            }
            catch (TaskCanceledException)
            {
                // TaskCanceledException, which HttpClient also raises when its timeout elapses,
                // returns 0 without calling any handler. Other OperationCanceledException types
                // are not caught here and fall into the general catch.
                return 0;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(repositoryGuid, serviceCallException, showMessages);
                return 0;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, showMessages);
                return 0;
            }
        }

        /// <summary>
        /// Wraps the single project in a list because the generic CreateUpdateAsync&lt;T&gt; always
        /// posts a list. The wait flags travel as query parameters; by default the call does not
        /// wait for creates but does wait for updates.
        /// </summary>
        public Task<CreateUpdateResultDto> CreateUpdateAsync(Guid repositoryId, ProjectDto projectDto, bool waitForCreateResult = false, bool waitForUpdateResult = true,
            CancellationToken cancellationToken = default)
        {
            return CreateUpdateAsync<ProjectDto>($"api/Repository/{repositoryId}/Projects?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}&WaitForCreateResult={waitForCreateResult}&WaitForUpdateResult={waitForUpdateResult}",
                new List<ProjectDto> {projectDto}, cancellationToken);
        }

        /// <summary>
        /// Posts nodes to the project's root collection. The save methods use this route when the
        /// node's ProjectId is set and not Guid.Empty.
        /// </summary>
        public async Task<CreateUpdateResultDto> CreateUpdateRootNodesAsync(Guid repositoryId, Guid projectId, IList<StructureNodeDto> structureNodeDtos, bool waitForCreateResult = false,
            bool waitForUpdateResult = true, CancellationToken cancellationToken = default)
        {
            return await CreateUpdateAsync<StructureNodeDto>($"api/Repository/{repositoryId}/Project/{projectId}/StructureNodes?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}&WaitForCreateResult={waitForCreateResult}&WaitForUpdateResult={waitForUpdateResult}",
                    structureNodeDtos, cancellationToken)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Posts nodes to the children of parentId; the save methods use it when the node has no
        /// project id but a non-empty parent id.
        /// </summary>
        public async Task<CreateUpdateResultDto> CreateUpdateChildNodesAsync(Guid repositoryId, Guid projectId, Guid parentId, IList<StructureNodeDto> structureNodeDtos, bool waitForCreateResult = false,
            bool waitForUpdateResult = true, CancellationToken cancellationToken = default)
        {
            return await CreateUpdateAsync<StructureNodeDto>($"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{parentId}/StructureNodes?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}&WaitForCreateResult={waitForCreateResult}&WaitForUpdateResult={waitForUpdateResult}",
                    structureNodeDtos, cancellationToken)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Posts with no body and treats only OK as success. NotFound makes HandleStatusCode return
        /// quietly, so the result is false without any handler call; other codes throw inside the
        /// try and reach the handlers with messages turned on.
        /// </summary>
        public async Task<bool> ConfigureAuthorizationAsync(Guid repositoryId, Guid projectId, bool activate, CancellationToken cancellationToken = default)
        {
            try
            {
                // No HostId is sent with this request, only the ClientId.
                var httpResponseMessage = await _httpClient.PostAsync($"api/ConfigureAuthorization?RepositoryId={repositoryId}&ProjectId={projectId}&Activate={activate}&ClientId={_clientConfig.ClientId}", null, cancellationToken).ConfigureAwait(true);

                if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }

                // Passes null as the type, so an error message names the type as NONE.
                HandleStatusCode(httpResponseMessage.StatusCode, nameof(ConfigureAuthorizationAsync), null);
                return false;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(serviceCallException, true);
                return false;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, true);
                return false;
            }
        }

        /// <summary>
        /// Wraps the project-level DeleteAuthorizationsAsync and turns any exception into false
        /// after the handlers run.
        /// </summary>
        public async Task<bool> DeleteProjectAuthorizationsAsync(Guid repositoryGuid, Guid projectGuid, IList<string> subjects, bool showMessages = true, CancellationToken cancellationToken = default)
        {
            try
            {
                return await DeleteAuthorizationsAsync(repositoryGuid, projectGuid, subjects, cancellationToken).ConfigureAwait(true);
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(repositoryGuid, serviceCallException, showMessages);
                return false;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, showMessages);
                return false;
            }
        }

        /// <summary>
        /// Removes authorizations for the given subjects, which form the JSON body. OK or Created
        /// gives true and NotFound gives false. Any other code throws ElvobexApiClientException to
        /// the caller, because this method has no catch.
        /// </summary>
        public async Task<bool> DeleteAuthorizationsAsync(Guid repositoryId, Guid projectId, IList<string> subjects, CancellationToken cancellationToken = default)
        {
            var httpResponseMessage = await _httpClient.PostAsJsonAsync($"api/Repository/{repositoryId}/Project/{projectId}/DeleteAuthorizations?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}", subjects, cancellationToken).ConfigureAwait(true);

            if ((httpResponseMessage.StatusCode == HttpStatusCode.OK) || (httpResponseMessage.StatusCode == HttpStatusCode.Created))
            {
                return true;
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(DeleteAuthorizationsAsync), typeof(Guid));
            return false;
        }

        /// <summary>
        /// Node-level version of the call above, with the same status handling and no catch.
        /// </summary>
        public async Task<bool> DeleteAuthorizationsAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, IList<string> subjects, CancellationToken cancellationToken = default)
        {
            var httpResponseMessage = await _httpClient.PostAsJsonAsync($"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/DeleteAuthorizations?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}", subjects, cancellationToken).ConfigureAwait(true);

            if ((httpResponseMessage.StatusCode == HttpStatusCode.OK) || (httpResponseMessage.StatusCode == HttpStatusCode.Created))
            {
                return true;
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(DeleteAuthorizationsAsync), typeof(Guid));
            return false;
        }

        /// <summary>
        /// Maps the repository model to a RepositoryDto for the body and sends the new password as
        /// an escaped query value, using an empty value when it is null. OK gives true and NotFound
        /// false, both without handler calls. Other codes throw inside the try and are handled with
        /// messages turned off.
        /// </summary>
        public async Task<bool> ChangeRepositoryEncryptionAsync(NFRepository repositoryModel, string newPassword, CancellationToken cancellationToken = default)
        {
            try
            {
                RepositoryDto repositoryDto = _mapper.Map<RepositoryDto>(repositoryModel);
                // The password is escaped because it is placed in the query string; characters
                // such as & or = would otherwise break the query apart.
                var httpResponseMessage = await _httpClient.PostAsJsonAsync($"api/ChangeRepositoryEncryption?HostId={_clientConfig.HostName}" +
                                                                            $"&ClientId={_clientConfig.ClientId}&NewPassword={Uri.EscapeDataString(newPassword ?? string.Empty)}", repositoryDto, cancellationToken).ConfigureAwait(true);

                if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }

                if (httpResponseMessage.StatusCode == HttpStatusCode.NotFound)
                {
                    return false;
                }

                HandleStatusCode(httpResponseMessage.StatusCode, nameof(ChangeRepositoryEncryptionAsync), typeof(RepositoryDto));
                return false;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(serviceCallException, false);
                return false;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, false);
                return false;
            }
        }

        /// <summary>
        /// The four delete flags are sent independently, so a caller can for example remove the
        /// search index and keep the data store. OK gives true, NotFound false, and every other
        /// code or exception false after the handlers run.
        /// </summary>
        public async Task<bool> DeleteRepositoryAsync(Guid repositoryGuid, bool deleteEntry, bool deleteDataStore, bool deleteFileStore, bool deleteSearchIndex, CancellationToken cancellationToken = default)
        {
            try
            {
                var httpResponseMessage = await _httpClient.DeleteAsync($"api/Repository/{repositoryGuid}?DeleteEntry={deleteEntry}&DeleteDataStore={deleteDataStore}&DeleteFileStore={deleteFileStore}" +
                                                                        $"&DeleteSearchIndex={deleteSearchIndex}&HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}", cancellationToken).ConfigureAwait(true);

                if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }

                if (httpResponseMessage.StatusCode == HttpStatusCode.NotFound)
                {
                    return false;
                }

                HandleStatusCode(httpResponseMessage.StatusCode, nameof(DeleteRepositoryAsync), typeof(Guid));
                return false;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(serviceCallException, false);
                return false;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, false);
                return false;
            }
        }

        /// <summary>
        /// Posts nodes under a table cell; apart from the route, the handling is the same as for
        /// root and child nodes.
        /// </summary>
        public async Task<CreateUpdateResultDto> CreateUpdateTableCellNodeLinksAsync(Guid repositoryId, Guid projectId, Guid tableCellId, IList<StructureNodeDto> structureNodeDtos, bool waitForCreateResult = false,
            bool waitForUpdateResult = true, CancellationToken cancellationToken = default)
        {
            return await CreateUpdateAsync<StructureNodeDto>(
                       $"api/Repository/{repositoryId}/Project/{projectId}/TableCell/{tableCellId}/StructureNodes?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}&WaitForCreateResult={waitForCreateResult}&WaitForUpdateResult={waitForUpdateResult}",
                       structureNodeDtos, cancellationToken)
                   .ConfigureAwait(true);
        }

        /// <summary>
        /// Sends an HTTP DELETE for one node with the erase and wait flags in the query. Exceptions
        /// are not caught here.
        /// </summary>
        public async Task<DeleteResultDto> DeleteAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, bool eraseInStore = false, bool waitForResult = false, CancellationToken cancellationToken = default)
        {
            return await DeleteAsync<StructureNodeDto>($"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}&EraseInStore={eraseInStore}&WaitForResult={waitForResult}",
                    cancellationToken)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Sends an HTTP DELETE for a whole project; ProjectDto is used only to name the type in
        /// error messages.
        /// </summary>
        public Task<DeleteResultDto> DeleteAsync(Guid repositoryId, Guid projectId, bool eraseInStore = false, bool waitForResult = false, CancellationToken cancellationToken = default)
        {
            return DeleteAsync<ProjectDto>($"api/Repository/{repositoryId}/Project/{projectId}?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}&EraseInStore={eraseInStore}&WaitForResult={waitForResult}", cancellationToken);
        }

        /// <summary>
        /// Deletes several nodes with a POST whose body is the id list, not with an HTTP DELETE.
        /// Returns the list the server sends back, or an empty list on NotFound.
        /// </summary>
        public async Task<IList<DeleteResultDto>> DeleteMultipleAsync(Guid repositoryId, Guid projectId, IEnumerable<Guid> ids, bool eraseInStore = false,
            bool waitForResult = false, CancellationToken cancellationToken = default)
        {
            return await DeleteMultipleAsync<StructureNodeDto>($"api/Repository/{repositoryId}/Project/{projectId}/DeleteStructureNodes?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}&EraseInStore={eraseInStore}&WaitForResult={waitForResult}", ids,
                    cancellationToken)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Wraps DeleteSyncDataAsync with the same result folding as DeleteProjectAsync. There is
        /// no OperationCanceledException catch, so a cancellation becomes Error.
        /// </summary>
        public async Task<DeleteOperationResult> DeleteSyncDataAsync(Guid repositoryGuid, Guid projectGuid, bool showMessages = true, CancellationToken cancellationToken = default)
        {
            var result = new DeleteOperationResult();

            try
            {
                var deleteResultDto = await DeleteSyncDataAsync(repositoryGuid, projectGuid, cancellationToken).ConfigureAwait(true);

                result.Result = deleteResultDto.DeleteResultTypes.FirstOrDefault();
                result.TransactionId = deleteResultDto.TransactionId;

                return result;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(repositoryGuid, serviceCallException, showMessages);
                result.Result = DeleteResultType.Error;
                return result;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, showMessages);
                result.Result = DeleteResultType.Error;
                return result;
            }
        }

        /// <summary>
        /// Reuses the generic DELETE helper on the project's sync data route. No erase or wait
        /// flags are sent, and ProjectDto only labels errors.
        /// </summary>
        public Task<DeleteResultDto> DeleteSyncDataAsync(Guid repositoryId, Guid projectId, CancellationToken cancellationToken = default)
        {
            return DeleteAsync<ProjectDto>($"api/Repository/{repositoryId}/Project/{projectId}/SyncData?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}", cancellationToken);
        }

        #endregion

        #region Special Commands

        /// <summary>
        /// Posts a cancel request for a job with no body. OK gives true; NotFound gives false
        /// without a handler call; other codes and exceptions give false after the handlers run
        /// with messages turned on.
        /// </summary>
        public async Task<bool> CancelJobAsync(Guid jobId, CancellationToken cancellationToken = default)
        {
            try
            {
                var httpResponseMessage = await _httpClient.PostAsync($"api/CancelJob/{jobId}?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}", null, cancellationToken).ConfigureAwait(true);

                if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }

                HandleStatusCode(httpResponseMessage.StatusCode, nameof(CancelJobAsync), null);
                return false;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(serviceCallException, true);
                return false;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, true);
                return false;
            }
        }

        /// <summary>
        /// Returns Success whenever ExportToArchiveAsync comes back without throwing. That includes
        /// a NotFound reply, because HandleStatusCode does not throw for NotFound.
        /// </summary>
        public async Task<SaveResult> ExportProjectToArchiveAsync(Guid repositoryId, Guid projectId, ExportToArchiveRequestDto exportToArchiveRequestDto, CancellationToken cancellationToken = default)
        {
            try
            {
                await ExportToArchiveAsync(repositoryId, projectId, exportToArchiveRequestDto, cancellationToken).ConfigureAwait(true);
                return SaveResult.Success;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(repositoryId, serviceCallException, false);
                return SaveResult.Failed;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, false);
                return SaveResult.Failed;
            }
        }

        /// <summary>
        /// Exports a project to an archive. The method returns no value, so a caller learns about a
        /// failure only from the exception HandleStatusCode throws for codes other than OK and
        /// NotFound.
        /// </summary>
        public async Task ExportToArchiveAsync(Guid repositoryId, Guid projectId, ExportToArchiveRequestDto exportToArchiveRequestDto,
            CancellationToken cancellationToken)
        {
            var httpResponseMessage = await _httpClient.PostAsJsonAsync($"api/Repository/{repositoryId}/Project/{projectId}/ExportToArchive?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}",
                    exportToArchiveRequestDto, cancellationToken)
                .ConfigureAwait(true);

            if (httpResponseMessage.StatusCode != HttpStatusCode.OK)
            {
                HandleStatusCode(httpResponseMessage.StatusCode, nameof(ExportToArchiveAsync), null);
            }
        }

        /// <summary>
        /// Same export for a single node and the data below it, with the same status handling.
        /// </summary>
        public async Task ExportToArchiveAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, ExportToArchiveRequestDto exportToArchiveRequestDto,
            CancellationToken cancellationToken)
        {
            var httpResponseMessage = await _httpClient.PostAsJsonAsync($"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/ExportToArchive?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}",
                    exportToArchiveRequestDto, cancellationToken)
                .ConfigureAwait(true);

            if (httpResponseMessage.StatusCode != HttpStatusCode.OK)
            {
                HandleStatusCode(httpResponseMessage.StatusCode, nameof(ExportToArchiveAsync), null);
            }
        }

        /// <summary>
        /// Returns Success whenever ExportToDocumentAsync returns, a NotFound reply included;
        /// failures are handled with messages turned off.
        /// </summary>
        public async Task<SaveResult> ExportProjectToDocumentAsync(Guid repositoryId, Guid projectId, ExportToDocumentRequestDto exportToDocumentRequestDto, CancellationToken cancellationToken = default)
        {
            try
            {
                await ExportToDocumentAsync(repositoryId, projectId, exportToDocumentRequestDto, cancellationToken).ConfigureAwait(true);
                return SaveResult.Success;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(repositoryId, serviceCallException, false);
                return SaveResult.Failed;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, false);
                return SaveResult.Failed;
            }
        }

        /// <summary>
        /// Posts the document export request. Only OK passes without a call to HandleStatusCode,
        /// and NotFound returns quietly from that call.
        /// </summary>
        public async Task ExportToDocumentAsync(Guid repositoryId, Guid projectId, ExportToDocumentRequestDto exportToDocumentRequestDto, CancellationToken cancellationToken)
        {
            var httpResponseMessage = await _httpClient.PostAsJsonAsync($"api/Repository/{repositoryId}/Project/{projectId}/ExportToDocument?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}",
                    exportToDocumentRequestDto, cancellationToken)
                .ConfigureAwait(true);

            if (httpResponseMessage.StatusCode != HttpStatusCode.OK)
            {
                HandleStatusCode(httpResponseMessage.StatusCode, nameof(ExportToDocumentAsync), null);
            }
        }

        /// <summary>
        /// Purge(deleted) objects for project.
        /// </summary>
        public async Task<bool> PurgeProjectAsync(Guid repositoryId, Guid projectId, PurgeProjectRequestDto purgeRequestDto, CancellationToken cancellationToken = default)
        {
            try
            {
                // true means PurgeAsync returned. As with the exports, a NotFound reply also ends
                // in true.
                await PurgeAsync(repositoryId, projectId, purgeRequestDto, cancellationToken).ConfigureAwait(true);
                return true;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(repositoryId, serviceCallException, false);
                return false;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, false);
                return false;
            }
        }

        /// <summary>
        /// Posts the purge request and throws through HandleStatusCode for codes other than OK and
        /// NotFound.
        /// </summary>
        public async Task PurgeAsync(Guid repositoryId, Guid projectId, PurgeProjectRequestDto purgeRequestDto, CancellationToken cancellationToken)
        {
            var httpResponseMessage = await _httpClient.PostAsJsonAsync($"api/Repository/{repositoryId}/Project/{projectId}/Purge?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}", purgeRequestDto, cancellationToken).ConfigureAwait(true);

            if (httpResponseMessage.StatusCode != HttpStatusCode.OK)
            {
                HandleStatusCode(httpResponseMessage.StatusCode, nameof(PurgeAsync), null);
            }
        }

        #endregion

        #region Import and Export

        /// <summary>
        /// Imports an archive as a new project through the repository-level overload; Success
        /// includes the NotFound case for the same reason as the exports.
        /// </summary>
        public async Task<SaveResult> ImportAsProjectFromArchiveAsync(Guid repositoryId, ImportFromArchiveRequestDto importFromArchiveRequestDto, CancellationToken cancellationToken = default)
        {
            try
            {
                await ImportFromArchiveAsync(repositoryId, importFromArchiveRequestDto, cancellationToken).ConfigureAwait(true);
                return SaveResult.Success;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(repositoryId, serviceCallException, false);
                return SaveResult.Failed;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, false);
                return SaveResult.Failed;
            }
        }

        /// <summary>
        /// Repository-level import, the overload the wrapper above uses.
        /// </summary>
        public async Task ImportFromArchiveAsync(Guid repositoryId, ImportFromArchiveRequestDto importFromArchiveRequestDto, CancellationToken cancellationToken)
        {
            var httpResponseMessage = await _httpClient.PostAsJsonAsync($"api/Repository/{repositoryId}/ImportFromArchive?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}",
                    importFromArchiveRequestDto, cancellationToken)
                .ConfigureAwait(true);

            if (httpResponseMessage.StatusCode != HttpStatusCode.OK)
            {
                HandleStatusCode(httpResponseMessage.StatusCode, nameof(ImportFromArchiveAsync), null);
            }
        }

        /// <summary>
        /// Imports an archive into an existing project; the route adds the project id.
        /// </summary>
        public async Task ImportFromArchiveAsync(Guid repositoryId, Guid projectId, ImportFromArchiveRequestDto importFromArchiveRequestDto, CancellationToken cancellationToken)
        {
            var httpResponseMessage = await _httpClient.PostAsJsonAsync($"api/Repository/{repositoryId}/Project/{projectId}/ImportFromArchive?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}",
                    importFromArchiveRequestDto, cancellationToken)
                .ConfigureAwait(true);

            if (httpResponseMessage.StatusCode != HttpStatusCode.OK)
            {
                HandleStatusCode(httpResponseMessage.StatusCode, nameof(ImportFromArchiveAsync), null);
            }
        }

        /// <summary>
        /// Imports an archive below a specific node; the route adds both the project and node ids.
        /// </summary>
        public async Task ImportFromArchiveAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, ImportFromArchiveRequestDto importFromArchiveRequestDto,
            CancellationToken cancellationToken)
        {
            var httpResponseMessage = await _httpClient.PostAsJsonAsync($"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/ImportFromArchive?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}",
                    importFromArchiveRequestDto, cancellationToken)
                .ConfigureAwait(true);

            if (httpResponseMessage.StatusCode != HttpStatusCode.OK)
            {
                HandleStatusCode(httpResponseMessage.StatusCode, nameof(ImportFromArchiveAsync), null);
            }
        }

        /// <summary>
        /// Imports a PDF as a project through the repository-level overload, with the same Success
        /// rule as the archive import.
        /// </summary>
        public async Task<SaveResult> ImportAsProjectFromPdfAsync(Guid repositoryId, ImportFromPdfRequestDto importFromPdfRequestDto, CancellationToken cancellationToken = default)
        {
            try
            {
                await ImportFromPdfAsync(repositoryId, importFromPdfRequestDto, cancellationToken).ConfigureAwait(true);
                return SaveResult.Success;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(repositoryId, serviceCallException, false);
                return SaveResult.Failed;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, false);
                return SaveResult.Failed;
            }
        }

        /// <summary>
        /// PDF imports come in repository, project and node scope, like the archive imports, with
        /// identical status handling.
        /// </summary>
        public async Task ImportFromPdfAsync(Guid repositoryId, ImportFromPdfRequestDto importFromPdfRequestDto, CancellationToken cancellationToken)
        {
            var httpResponseMessage = await _httpClient.PostAsJsonAsync($"api/Repository/{repositoryId}/ImportFromPdf?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}",
                    importFromPdfRequestDto, cancellationToken)
                .ConfigureAwait(true);

            if (httpResponseMessage.StatusCode != HttpStatusCode.OK)
            {
                HandleStatusCode(httpResponseMessage.StatusCode, nameof(ImportFromPdfAsync), null);
            }
        }

        public async Task ImportFromPdfAsync(Guid repositoryId, Guid projectId, ImportFromPdfRequestDto importFromPdfRequestDto, CancellationToken cancellationToken)
        {
            var httpResponseMessage = await _httpClient.PostAsJsonAsync($"api/Repository/{repositoryId}/Project/{projectId}/ImportFromPdf?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}",
                    importFromPdfRequestDto, cancellationToken)
                .ConfigureAwait(true);

            if (httpResponseMessage.StatusCode != HttpStatusCode.OK)
            {
                HandleStatusCode(httpResponseMessage.StatusCode, nameof(ImportFromPdfAsync), null);
            }
        }

        public async Task ImportFromPdfAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, ImportFromPdfRequestDto importFromPdfRequestDto,
            CancellationToken cancellationToken)
        {
            var httpResponseMessage = await _httpClient.PostAsJsonAsync($"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/ImportFromPdf?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}",
                    importFromPdfRequestDto, cancellationToken)
                .ConfigureAwait(true);

            if (httpResponseMessage.StatusCode != HttpStatusCode.OK)
            {
                HandleStatusCode(httpResponseMessage.StatusCode, nameof(ImportFromPdfAsync), null);
            }
        }

        #endregion

        #region Multi Project Management

        /// <summary>
        /// Lists all repositories and maps them to NFRepository models. Codes other than OK and
        /// NotFound throw, and the catch returns an empty list.
        /// </summary>
        public async Task<IList<NFRepository>> GetAllRepositoriesAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                var httpResponseMessage = await _httpClient.GetAsync($"api/AllRepositories?ClientId={_clientConfig.ClientId}", cancellationToken).ConfigureAwait(true);

                if (httpResponseMessage.StatusCode != HttpStatusCode.OK)
                {
                    HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetAllRepositoriesAsync), null);
                }

                // Reached for OK and also for NotFound, because HandleStatusCode returns quietly
                // on NotFound; the body of a 404 reply is then read and mapped like a successful
                // list.
                var allRepositories = await httpResponseMessage.Content.ReadAsAsync<List<RepositoryDto>>(cancellationToken).ConfigureAwait(true);
                return _mapper.Map<IList<NFRepository>>(allRepositories);
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(serviceCallException, false);
                return new List<NFRepository>();
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, false);
                return new List<NFRepository>();
            }
        }

        /// <summary>
        /// Same flow as GetAllRepositoriesAsync on the multi-project route, including the read of
        /// the body after a NotFound.
        /// </summary>
        public async Task<IList<NFRepository>> GetMultiProjectRepositoriesAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                var httpResponseMessage = await _httpClient.GetAsync($"api/MultiProjectRepositories?ClientId={_clientConfig.ClientId}", cancellationToken).ConfigureAwait(true);

                if (httpResponseMessage.StatusCode != HttpStatusCode.OK)
                {
                    HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetMultiProjectRepositoriesAsync), null);
                }

                var multiProjectRepositories = await httpResponseMessage.Content.ReadAsAsync<List<RepositoryDto>>(cancellationToken).ConfigureAwait(true);
                return _mapper.Map<IList<NFRepository>>(multiProjectRepositories);
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(serviceCallException, false);
                return new List<NFRepository>();
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, false);
                return new List<NFRepository>();
            }
        }

        /// <summary>
        /// Same flow as GetAllRepositoriesAsync on the single-project route.
        /// </summary>
        public async Task<IList<NFRepository>> GetSingleProjectRepositoriesAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                var httpResponseMessage = await _httpClient.GetAsync($"api/SingleProjectRepositories?ClientId={_clientConfig.ClientId}", cancellationToken).ConfigureAwait(true);

                if (httpResponseMessage.StatusCode != HttpStatusCode.OK)
                {
                    HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetSingleProjectRepositoriesAsync), null);
                }

                var singleProjectRepositories = await httpResponseMessage.Content.ReadAsAsync<List<RepositoryDto>>(cancellationToken).ConfigureAwait(true);
                return _mapper.Map<IList<NFRepository>>(singleProjectRepositories);
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(serviceCallException, false);
                return new List<NFRepository>();
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, false);
                return new List<NFRepository>();
            }
        }

        /// <summary>
        /// Maps the model to a RepositoryDto and posts it. Only OK counts as success; NotFound
        /// gives false silently, and every other code or exception gives false after the handlers
        /// run.
        /// </summary>
        public async Task<bool> CreateUpdateRepositoryAsync(NFRepository repositoryModel, CancellationToken cancellationToken = default)
        {
            try
            {
                RepositoryDto repositoryDto = _mapper.Map<RepositoryDto>(repositoryModel);

                var httpResponseMessage = await _httpClient.PostAsJsonAsync($"api/Repository?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}", repositoryDto, cancellationToken).ConfigureAwait(true);

                if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }

                HandleStatusCode(httpResponseMessage.StatusCode, nameof(CreateUpdateRepositoryAsync), typeof(RepositoryDto));
                return false;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(serviceCallException, false);
                return false;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, false);
                return false;
            }
        }

        /// <summary>
        /// Registers a repository as single-project, with the same status handling as
        /// CreateUpdateRepositoryAsync.
        /// </summary>
        public async Task<bool> AddSingleProjectRepositoryAsync(NFRepository repositoryModel, CancellationToken cancellationToken = default)
        {
            try
            {
                RepositoryDto dto = _mapper.Map<RepositoryDto>(repositoryModel);
                var httpResponseMessage = await _httpClient.PostAsJsonAsync($"api/SingleProjectRepository?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}", dto, cancellationToken).ConfigureAwait(true);

                if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }

                HandleStatusCode(httpResponseMessage.StatusCode, nameof(AddSingleProjectRepositoryAsync), typeof(RepositoryDto));
                return false;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(serviceCallException, false);
                return false;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, false);
                return false;
            }
        }

        /// <summary>
        /// Uses an HTTP DELETE on the single-project route. NotFound returns false without any
        /// handler call, so an already removed entry is not reported as an error.
        /// </summary>
        public async Task<bool> RemoveSingleProjectRepositoryAsync(Guid repositoryGuid, CancellationToken cancellationToken = default)
        {
            try
            {
                var httpResponseMessage = await _httpClient.DeleteAsync($"api/SingleProjectRepository/{repositoryGuid}?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}", cancellationToken).ConfigureAwait(true);

                if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }

                if (httpResponseMessage.StatusCode == HttpStatusCode.NotFound)
                {
                    return false;
                }

                HandleStatusCode(httpResponseMessage.StatusCode, nameof(RemoveSingleProjectRepositoryAsync), typeof(Guid));
                return false;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(serviceCallException, false);
                return false;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, false);
                return false;
            }
        }

        /// <summary>
        /// Posts a synchronization request and returns Success for OK and also for NotFound,
        /// because the method falls through after HandleStatusCode returns quietly. Every other
        /// code ends in Failed.
        /// </summary>
        public async Task<SaveResult> SynchronizeAsync(SynchronizationRequestDto synchronizationRequestDto, CancellationToken cancellationToken = default)
        {
            try
            {
                var httpResponseMessage = await _httpClient.PostAsJsonAsync($"api/Synchronize?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}", synchronizationRequestDto, cancellationToken).ConfigureAwait(true);

                if (httpResponseMessage.StatusCode != HttpStatusCode.OK)
                {
                    // Throws for codes other than NotFound, which sends control to the catch
                    // blocks below.
                    HandleStatusCode(httpResponseMessage.StatusCode, nameof(SynchronizeAsync), null);
                }

                return SaveResult.Success;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(serviceCallException, false);
                return SaveResult.Failed;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, false);
                return SaveResult.Failed;
            }
        }

        #endregion

        #region Category/Status Management

        /// <summary>
        /// Reads CategoryModel objects straight from the body and runs them through AutoMapper into
        /// a new list of the same type. No ClientId is sent. Errors give an empty list, with
        /// messages turned on for the handlers.
        /// </summary>
        public async Task<IList<CategoryModel>> GetCategoriesAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                var httpResponseMessage = await _httpClient.GetAsync("api/Categories", cancellationToken);

                if (httpResponseMessage.StatusCode != HttpStatusCode.OK)
                {
                    HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetCategoriesAsync), null);
                }

                // As in the repository listings, this read also happens after a NotFound reply.
                var dtos = await httpResponseMessage.Content.ReadAsAsync<IList<CategoryModel>>(cancellationToken).ConfigureAwait(true);
                return _mapper.Map<IList<CategoryModel>>(dtos);
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(serviceCallException, true);
                return new List<CategoryModel>();
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, true);
                return new List<CategoryModel>();
            }
        }

        /// <summary>
        /// Statuses use the same CategoryModel type as categories and the same error handling.
        /// </summary>
        public async Task<IList<CategoryModel>> GetStatusesAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                var httpResponseMessage = await _httpClient.GetAsync("api/Statuses", cancellationToken).ConfigureAwait(true);

                if (httpResponseMessage.StatusCode != HttpStatusCode.OK)
                {
                    HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetStatusesAsync), null);
                }

                var dtos = await httpResponseMessage.Content.ReadAsAsync<List<CategoryModel>>(cancellationToken).ConfigureAwait(true);
                return _mapper.Map<IList<CategoryModel>>(dtos);
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(serviceCallException, true);
                return new List<CategoryModel>();
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, true);
                return new List<CategoryModel>();
            }
        }

        /// <summary>
        /// Reads file sources and copies them through the mapper; like categories and statuses, the
        /// request carries no ClientId.
        /// </summary>
        public async Task<IList<FileSourceModel>> GetFileSourcesAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                var httpResponseMessage = await _httpClient.GetAsync("api/FileSources", cancellationToken).ConfigureAwait(true);

                if (httpResponseMessage.StatusCode != HttpStatusCode.OK)
                {
                    HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetFileSourcesAsync), null);
                }

                var dtos = await httpResponseMessage.Content.ReadAsAsync<List<FileSourceModel>>(cancellationToken).ConfigureAwait(true);
                return _mapper.Map<IList<FileSourceModel>>(dtos);
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(serviceCallException, true);
                return new List<FileSourceModel>();
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, true);
                return new List<FileSourceModel>();
            }
        }

        public async Task<bool> UpdateAndSaveStatusesAsync(IList<CategoryModel> statuses, CancellationToken cancellationToken = default)
        {
            try
            {
                var mappedStatuses = _mapper.Map<IList<CategoryModel>>(statuses);
                foreach (var status in mappedStatuses)
                {
                }

                return false;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(serviceCallException, false);
                return false;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, false);
                return false;
            }
        }

        #endregion

        #region Save

        /// <summary>
        /// Saves a batch of structure nodes in one request while holding the save lock. The first
        /// node of the list decides which route the whole batch uses.
        /// </summary>
        public async Task<SaveOperationResult> SaveStructureNodesAsync(Guid repositoryGuid, Guid projectGuid, IList<StructureNodeModel> structureNodeModels,
            SaveConfiguration saveConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The lock is awaited before the try block, so cancellation or errors cannot occur
            // while the lock is half taken; it is released when the using block ends, on every
            // return path.
            using (await _AsyncLockObject.LockAsync().ConfigureAwait(true))
            {
                var result = new SaveOperationResult();

                try
                {
                    var createUpdateResultDto = new CreateUpdateResultDto();
                    var structureNodeDtos = new List<StructureNodeDto>();

                    // Every node is mapped to a DTO before anything is sent, so a mapping error
                    // stops the whole batch before any request.
                    foreach (var structureNodeModel in structureNodeModels)
                    {
                        var useStructureNodeModel = structureNodeModel;

                        if (!saveConfiguration.DeepSave)
                        {
                            // Without DeepSave, each node is cloned with the SaveDependencies flag
                            // and all other clone options off, and the clone is mapped. The
                            // original node stays the object whose version and state are refreshed
                            // afterwards.
                            useStructureNodeModel = structureNodeModel.CreateClone(false, saveConfiguration.SaveDependencies, false, false, false, false) as StructureNodeModel;
                        }

                        structureNodeDtos.Add(_mapper.Map<StructureNodeDto>(useStructureNodeModel));
                    }

                    // Only the first node picks the route: a set, non-empty ProjectId posts every
                    // DTO as root nodes, otherwise a non-empty parent id posts them all under the
                    // first node's parent. An empty list makes First throw
                    // InvalidOperationException, which the general catch turns into Failed.
                    if (structureNodeModels.First().ProjectId.HasValue && structureNodeModels.First().ProjectId.Value != Guid.Empty)
                    {
                        createUpdateResultDto = await CreateUpdateRootNodesAsync(repositoryGuid, projectGuid, structureNodeDtos, saveConfiguration.WaitForCreateResult, saveConfiguration.WaitForUpdateResult, cancellationToken).ConfigureAwait(true);
                        result.Result = GetSaveResultFromResultDto(createUpdateResultDto);
                        result.TransactionId = createUpdateResultDto.TransactionId;
                    }
                    else if (structureNodeModels.First().StructureNodeParentId.HasValue && structureNodeModels.First().StructureNodeParentId.Value != Guid.Empty)
                    {
                        createUpdateResultDto = await CreateUpdateChildNodesAsync(repositoryGuid, projectGuid, structureNodeModels.First().StructureNodeParentId.Value, structureNodeDtos, saveConfiguration.WaitForCreateResult,
                                                        saveConfiguration.WaitForUpdateResult, cancellationToken)
                                                    .ConfigureAwait(true);
                        result.Result = GetSaveResultFromResultDto(createUpdateResultDto);
                        result.TransactionId = createUpdateResultDto.TransactionId;
                    }
                    else
                    {
                        // A first node with neither id set is a local failure: nothing is sent, no
                        // handler runs, and the returned result has no transaction id.
                        result.Result = SaveResult.Failed;
                        return result;
                    }

                    // Versions and states are applied to every node in the batch, even when the
                    // overall result is not Success. Only entities whose own result item is
                    // Create, Update or Copy are changed.
                    foreach (var structureNodeModel in structureNodeModels)
                    {
                        RefreshVersionRecursive(structureNodeModel, createUpdateResultDto);
                        SetStateRecursive(structureNodeModel, EntityState.Unchanged, createUpdateResultDto);
                    }

                    // Only NotAuthorized and Unknown lead to a handler call, and the first node is
                    // passed as the representative of the batch. ConditionalConcurrencyFailed and
                    // Failed are returned without a handler call.
                    if (result.Result != SaveResult.Success)
                    {
                        if (result.Result == SaveResult.NotAuthorized)
                        {
                            HandleNotAuthorized(structureNodeModels.First(), createUpdateResultDto, saveConfiguration.ShowMessages);
                        }
                        else if (result.Result == SaveResult.Unknown)
                        {
                            HandleOtherErrorConditions(structureNodeModels.First(), createUpdateResultDto, saveConfiguration.ShowMessages);
                        }
                    }

                    return result;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (ElvobexApiClientException serviceCallException)
                {
                    HandleServiceCallException(repositoryGuid, serviceCallException, saveConfiguration.ShowMessages);
                    result.Result = SaveResult.Failed;
                    return result;
                }
                catch (Exception exception)
                {
                    HandleMiscException(exception, saveConfiguration.ShowMessages);
                    result.Result = SaveResult.Failed;
                    return result;
                }
            }
        }

        /// <summary>
        /// Saves one node while holding the save lock, with two retry levels described below. The
        /// route is chosen the same way as in the batch save, but from this node's own ids.
        /// </summary>
        public async Task<SaveOperationResult> SaveStructureNodeAsync(Guid repositoryId, Guid projectId, StructureNodeModel structureNodeModel, SaveConfiguration saveConfig = default,
            CancellationToken cancellationToken = default)
        {
            // Same lock as the other saves, so this call waits for any save already running on
            // this instance.
            using (await _AsyncLockObject.LockAsync().ConfigureAwait(true))
            {
                var result = new SaveOperationResult();

                try
                {
                    var useStructureNodeModel = structureNodeModel;
                    var createUpdateResultDto = (CreateUpdateResultDto) null;

                    // The outer loop repeats the whole map-and-send cycle only for SavedRetry. A
                    // conflict ends it and is returned to the caller, as the batch save returns it.
                    do
                    {
                        // The clone is taken inside the outer loop, so each outer pass maps the
                        // model as it is at that moment.
                        if (!saveConfig.DeepSave)
                        {
                            useStructureNodeModel = structureNodeModel.CreateClone(false, saveConfig.SaveDependencies, false, false, false, false) as StructureNodeModel;
                        }

                        var dto = _mapper.Map<StructureNodeDto>(useStructureNodeModel);

                        if (structureNodeModel.ProjectId.HasValue && structureNodeModel.ProjectId.Value != Guid.Empty)
                        {
                            var ioIssueRetry = IoIssueRetryResult.None;

                            // The inner loop sends the node again while the server answers that it
                            // raised an IO issue gracefully and asks for a retry.
                            do
                            {
                                ioIssueRetry = IoIssueRetryResult.None;

                                // The same DTO is posted on every inner pass, and the loop has no
                                // retry count: it stops once no result item has the IO-issue retry
                                // type, or when a call throws.
                                createUpdateResultDto = await CreateUpdateRootNodesAsync(repositoryId, projectId, new List<StructureNodeDto> {dto}, saveConfig.WaitForCreateResult, saveConfig.WaitForUpdateResult, cancellationToken).ConfigureAwait(true);
                                if (createUpdateResultDto.CreateUpdateResultItems.Any(n => n.CreateUpdateResultType == CreateUpdateResultType.IoIssueRaisedGracefullyGetNewItemAndRetry))
                                {
                                    ioIssueRetry = IoIssueRetryResult.Retry;
                                }
                            } while (ioIssueRetry == IoIssueRetryResult.Retry);

                            // GetSaveResultFromResultDto in this class never returns SavedRetry,
                            // so the outer loop makes a single pass unless a derived class
                            // overrides that mapping.
                            result.Result = GetSaveResultFromResultDto(createUpdateResultDto);
                            result.TransactionId = createUpdateResultDto.TransactionId;
                        }
                        else if (structureNodeModel.StructureNodeParentId.HasValue && structureNodeModel.StructureNodeParentId.Value != Guid.Empty)
                        {
                            var ioIssueRetry = IoIssueRetryResult.None;

                            do
                            {
                                ioIssueRetry = IoIssueRetryResult.None;

                                createUpdateResultDto = await CreateUpdateChildNodesAsync(repositoryId, projectId, structureNodeModel.StructureNodeParentId.Value, new List<StructureNodeDto> {dto}, saveConfig.WaitForCreateResult,
                                                                saveConfig.WaitForUpdateResult, cancellationToken)
                                                            .ConfigureAwait(true);
                                if (createUpdateResultDto.CreateUpdateResultItems.Any(n => n.CreateUpdateResultType == CreateUpdateResultType.IoIssueRaisedGracefullyGetNewItemAndRetry))
                                {
                                    ioIssueRetry = IoIssueRetryResult.Retry;
                                }
                            } while (ioIssueRetry == IoIssueRetryResult.Retry);

                            result.Result = GetSaveResultFromResultDto(createUpdateResultDto);
                            result.TransactionId = createUpdateResultDto.TransactionId;
                        }
                        else
                        {
                            // Neither ProjectId nor parent id is set: Failed is returned from
                            // inside the loop, with no request sent and no version or state
                            // changes.
                            result.Result = SaveResult.Failed;
                            return result;
                        }
                    } while (result.Result == SaveResult.SavedRetry);

                    // Uses the reply of the last request sent. If the outer loop ran more than
                    // once, earlier replies are discarded.
                    RefreshVersionRecursive(structureNodeModel, createUpdateResultDto);
                    SetStateRecursive(structureNodeModel, EntityState.Unchanged, createUpdateResultDto);

                    // Without a Success guard this is the same check as in the batch save, because
                    // Success matches neither branch.
                    if (result.Result == SaveResult.NotAuthorized)
                    {
                        HandleNotAuthorized(structureNodeModel, createUpdateResultDto, saveConfig.ShowMessages);
                    }
                    else if (result.Result == SaveResult.Unknown)
                    {
                        HandleOtherErrorConditions(structureNodeModel, createUpdateResultDto, saveConfig.ShowMessages);
                    }

                    return result;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (ElvobexApiClientException serviceCallException)
                {
                    HandleServiceCallException(repositoryId, serviceCallException, saveConfig.ShowMessages);
                    result.Result = SaveResult.Failed;
                    return result;
                }
                catch (Exception exception)
                {
                    HandleMiscException(exception, saveConfig.ShowMessages);
                    result.Result = SaveResult.Failed;
                    return result;
                }
            }
        }

        /// <summary>
        /// Saves a project and the data DeepSave includes, holding the save lock and resolving
        /// server conflicts through HandleConcurrencyAccessAsync.
        /// </summary>
        public async Task<SaveOperationResult> SaveProjectAsync(Guid repositoryGuid, ProjectModel projectModel, SaveConfiguration projectModelSaveConfiguration,
            CancellationToken cancellationToken = default)
        {
            using (await _AsyncLockObject.LockAsync().ConfigureAwait(true))
            {
                var result = new SaveOperationResult();

                try
                {
                    var createUpdateResultDto = (CreateUpdateResultDto) null;

                    do
                    {
                        // slimModel starts as the project itself and is replaced by a clone when
                        // DeepSave is off; the DTO is always mapped as a ProjectDto.
                        NodeModel slimModel = projectModel;
                        if (!projectModelSaveConfiguration.DeepSave)
                        {
                            slimModel = projectModel.CreateClone(false, projectModelSaveConfiguration.SaveDependencies, false, false, false, false);
                        }

                        var dto = _mapper.Map<ProjectDto>(slimModel);

                        createUpdateResultDto = await CreateUpdateAsync(repositoryGuid, dto, projectModelSaveConfiguration.WaitForCreateResult, projectModelSaveConfiguration.WaitForUpdateResult, cancellationToken).ConfigureAwait(true);
                        result.Result = GetSaveResultFromResultDto(createUpdateResultDto);
                        result.TransactionId = createUpdateResultDto.TransactionId;

                        // On a conflict HandleConcurrencyAccessAsync decides what happens; its
                        // last argument, serverWins, is the opposite of ForceSaveOfLocalObject. A
                        // true answer marks the save Success and ends the loop. A false answer
                        // keeps ConditionalConcurrencyFailed, so the project is mapped and posted
                        // again.
                        if (result.Result == SaveResult.ConditionalConcurrencyFailed)
                        {
                            if (await HandleConcurrencyAccessAsync(repositoryGuid, projectModel, createUpdateResultDto, projectModelSaveConfiguration.ShowMessages,
                                    !projectModelSaveConfiguration.ForceSaveOfLocalObject).ConfigureAwait(true))
                            {
                                result.Result = SaveResult.Success;
                            }
                        }
                    } while (result.Result == SaveResult.ConditionalConcurrencyFailed);

                    // Versions and states are applied even when conflict handling turned the
                    // result into Success. Entities whose item says Conflict keep their old
                    // version and state, because only Create, Update and Copy items are applied.
                    RefreshVersionRecursive(projectModel, createUpdateResultDto);
                    SetStateRecursive(projectModel, EntityState.Unchanged, createUpdateResultDto);

                    if (result.Result != SaveResult.Success)
                    {
                        if (result.Result == SaveResult.NotAuthorized)
                        {
                            HandleNotAuthorized(projectModel, createUpdateResultDto, projectModelSaveConfiguration.ShowMessages);
                        }
                        else if (result.Result == SaveResult.Unknown)
                        {
                            HandleOtherErrorConditions(projectModel, createUpdateResultDto, projectModelSaveConfiguration.ShowMessages);
                        }
                    }

                    return result;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (ElvobexApiClientException serviceCallException)
                {
                    HandleServiceCallException(repositoryGuid, serviceCallException, projectModelSaveConfiguration.ShowMessages);
                    result.Result = SaveResult.Failed;
                    return result;
                }
                catch (Exception exception)
                {
                    HandleMiscException(exception, projectModelSaveConfiguration.ShowMessages);
                    result.Result = SaveResult.Failed;
                    return result;
                }
            }
        }

        /// <summary>
        /// Follows the same loop as SaveProjectAsync but returns only the SaveResult, without a
        /// transaction id. It has no OperationCanceledException catch, so a cancellation becomes
        /// Failed.
        /// </summary>
        public async Task<SaveResult> SaveProjectOldAsync(Guid repositoryGuid, ProjectModel projectModel, SaveConfiguration projectModelSaveConfiguration,
            CancellationToken cancellationToken = default)
        {
            using (await _AsyncLockObject.LockAsync().ConfigureAwait(true))
            {
                try
                {
                    SaveResult saveResult;
                    CreateUpdateResultDto createUpdateResultDto;

                    do
                    {
                        NodeModel slimModel = projectModel;
                        if (!projectModelSaveConfiguration.DeepSave)
                        {
                            slimModel = projectModel.CreateClone(false, projectModelSaveConfiguration.SaveDependencies, false, false, false, false);
                        }

                        var dto = _mapper.Map<ProjectDto>(slimModel);

                        createUpdateResultDto = await CreateUpdateAsync(repositoryGuid, dto, projectModelSaveConfiguration.WaitForCreateResult, projectModelSaveConfiguration.WaitForUpdateResult, cancellationToken).ConfigureAwait(true);
                        saveResult = GetSaveResultFromResultDto(createUpdateResultDto);

                        if (saveResult == SaveResult.ConditionalConcurrencyFailed)
                        {
                            if (await HandleConcurrencyAccessAsync(repositoryGuid, projectModel, createUpdateResultDto, projectModelSaveConfiguration.ShowMessages,
                                                               !projectModelSaveConfiguration.ForceSaveOfLocalObject)
                                                           .ConfigureAwait(true))
                            {
                                saveResult = SaveResult.Success;
                            }
                        }
                    } while (saveResult == SaveResult.ConditionalConcurrencyFailed);

                    RefreshVersionRecursive(projectModel, createUpdateResultDto);
                    SetStateRecursive(projectModel, EntityState.Unchanged, createUpdateResultDto);

                    if (saveResult != SaveResult.Success)
                    {
                        if (saveResult == SaveResult.NotAuthorized)
                        {
                            HandleNotAuthorized(projectModel, createUpdateResultDto, projectModelSaveConfiguration.ShowMessages);
                        }
                        else if (saveResult == SaveResult.Unknown)
                        {
                            HandleOtherErrorConditions(projectModel, createUpdateResultDto, projectModelSaveConfiguration.ShowMessages);
                        }
                    }

                    return saveResult;
                }
                catch (ElvobexApiClientException serviceCallException)
                {
                    HandleServiceCallException(repositoryGuid, serviceCallException, projectModelSaveConfiguration.ShowMessages);
                    return SaveResult.Failed;
                }
                catch (Exception exception)
                {
                    HandleMiscException(exception, projectModelSaveConfiguration.ShowMessages);
                    return SaveResult.Failed;
                }
            }
        }

        /// <summary>
        /// Single-node save without the IO-issue retry, returning only the SaveResult. The outer
        /// loop repeats while the mapping returns SavedRetry, which the mapping in this class never
        /// does.
        /// </summary>
        public async Task<SaveResult> SaveStructureNodeOldAsync(Guid repositoryGuid, Guid projectGuid, StructureNodeModel structureNodeModel, SaveConfiguration saveConfiguration,
            CancellationToken cancellationToken = default)
        {
            using (await _AsyncLockObject.LockAsync().ConfigureAwait(true))
            {
                try
                {
                    var useStructureNodeModel = structureNodeModel;
                    var createUpdateResultDto = new CreateUpdateResultDto();
                    SaveResult saveResult;

                    do
                    {
                        if (!saveConfiguration.DeepSave)
                        {
                            useStructureNodeModel = structureNodeModel.CreateClone(false, saveConfiguration.SaveDependencies, false, false, false, false) as StructureNodeModel;
                        }

                        var dto = _mapper.Map<StructureNodeDto>(useStructureNodeModel);

                        // Only ProjectId is checked here; every node without a project id goes to
                        // the child route.
                        if (structureNodeModel.ProjectId.HasValue && structureNodeModel.ProjectId.Value != Guid.Empty)
                        {
                            createUpdateResultDto = await CreateUpdateRootNodesAsync(repositoryGuid, projectGuid, new List<StructureNodeDto> {dto}, saveConfiguration.WaitForCreateResult,
                                                            saveConfiguration.WaitForUpdateResult, cancellationToken)
                                                        .ConfigureAwait(true);
                            saveResult = GetSaveResultFromResultDto(createUpdateResultDto);
                        }
                        else
                        {
                            // StructureNodeParentId.Value is read directly, so a node with neither
                            // id set throws InvalidOperationException, which is handled as a
                            // general exception and returned as Failed.
                            createUpdateResultDto = await CreateUpdateChildNodesAsync(repositoryGuid, projectGuid, structureNodeModel.StructureNodeParentId.Value, new List<StructureNodeDto> {dto}, saveConfiguration.WaitForCreateResult,
                                                                           saveConfiguration.WaitForUpdateResult, cancellationToken)
                                                       .ConfigureAwait(true);
                            saveResult = GetSaveResultFromResultDto(createUpdateResultDto);
                        }
                    } while (saveResult == SaveResult.SavedRetry);

                    RefreshVersionRecursive(structureNodeModel, createUpdateResultDto);
                    SetStateRecursive(structureNodeModel, EntityState.Unchanged, createUpdateResultDto);

                    if (saveResult != SaveResult.Success)
                    {
                        if (saveResult == SaveResult.NotAuthorized)
                        {
                            HandleNotAuthorized(structureNodeModel, createUpdateResultDto, saveConfiguration.ShowMessages);
                        }
                        else if (saveResult == SaveResult.Unknown)
                        {
                            HandleOtherErrorConditions(structureNodeModel, createUpdateResultDto, saveConfiguration.ShowMessages);
                        }
                    }

                    return saveResult;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (ElvobexApiClientException serviceCallException)
                {
                    HandleServiceCallException(repositoryGuid, serviceCallException, saveConfiguration.ShowMessages);
                    return SaveResult.Failed;
                }
                catch (Exception exception)
                {
                    HandleMiscException(exception, saveConfiguration.ShowMessages);
                    return SaveResult.Failed;
                }
            }
        }

        #endregion

        #region Queries

        /// <summary>
        /// Runs a LINQ predicate on the server against a project's structure nodes, in the context
        /// of the given domain object, and returns the matching DTOs. No catch, so error codes
        /// other than NotFound reach the caller.
        /// </summary>
        public async Task<IList<StructureNodeDto>> QueryNodesAsync(Guid repositoryId, Guid projectId, Expression<Func<StructureNodeDto, bool>> query, Guid contextDomainObjectGuid,
            EntityType contextDomainObjectType, bool reduceSyncGroups, LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The context object's type is sent as the prefix EntityTypeHelper returns rather than
            // as the enum value. The predicate travels in the body through QueryAsync, which also
            // removes this template's whitespace.
            return await QueryAsync<StructureNodeDto>($"api/Repository/{repositoryId}/Project/{projectId}/QueryStructureNodes\r\n" +
                                                      $"                ?ContextDomainObjectId={contextDomainObjectGuid}\r\n" +
                                                      $"                &ContextDomainObjectType={EntityTypeHelper.GetEntityTypePrefix(contextDomainObjectType)}\r\n" +
                                                      $"                &ReduceSyncGroups={reduceSyncGroups}\r\n" +
                                                      $"                &Attachments={loadConfiguration.WithAttachments}\r\n" +
                                                      $"                &Annotations={loadConfiguration.WithAnnotations}\r\n" +
                                                      $"                &CustomEntities={loadConfiguration.WithCustomEntities}\r\n" +
                                                      $"                &Authorizations={loadConfiguration.WithAuthorizations}\r\n" +
                                                      $"                &Tags={loadConfiguration.WithTags}\r\n" +
                                                      $"                &ExternalReferences={loadConfiguration.WithExternalReferences}\r\n" +
                                                      $"                &ClientId={_clientConfig.ClientId}", query, cancellationToken).ConfigureAwait(true);
        }

        #endregion

        #region Search and Do

        /// <summary>
        /// Returns true for OK and also for NotFound, because the method falls through after
        /// HandleStatusCode; other codes and exceptions give false after the handlers run with
        /// messages turned off.
        /// </summary>
        public async Task<bool> RegenerateQueryStoresAsync(Guid repositoryId, Guid projectId, RegenerateQueryStoresRequestDto regenerateQueryStoresRequestDto, CancellationToken cancellationToken = default)
        {
            try
            {
                var httpResponseMessage = await _httpClient.PostAsJsonAsync($"api/Repository/{repositoryId}/Project/{projectId}/RegenerateQueryStores?HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}",
                        regenerateQueryStoresRequestDto, cancellationToken)
                    .ConfigureAwait(true);

                if (httpResponseMessage.StatusCode != HttpStatusCode.OK)
                {
                    HandleStatusCode(httpResponseMessage.StatusCode, nameof(RegenerateQueryStoresAsync), null);
                }

                return true;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(repositoryId, serviceCallException, false);
                return false;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, false);
                return false;
            }
        }

        #endregion

        #region System Management Functions

        /// <summary>
        /// Tests database connection with <paramref name="connectionString"/>.
        /// </summary>
        public async Task<string> TestDbConnectionAsync(string repositoryType, string connectionString, string securePassword, bool databaseMustNotExist, int timeoutSeconds, CancellationToken cancellationToken = default)
        {
            try
            {
                // The connection string is the JSON body and the password is escaped into the
                // query. A null password makes Uri.EscapeDataString throw ArgumentNullException,
                // which the general catch turns into that exception's message.
                var httpResponseMessage = await _httpClient.PostAsJsonAsync($"api/TestDbConnection?RepositoryType={repositoryType}&securePassword={Uri.EscapeDataString(securePassword)}&DatabaseMustNotExist={databaseMustNotExist}&TimeoutSeconds={timeoutSeconds}&HostId={_clientConfig.HostName}&ClientId={_clientConfig.ClientId}", connectionString, cancellationToken).ConfigureAwait(true);

                if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
                {
                    return await httpResponseMessage.Content.ReadAsAsync<string>(cancellationToken).ConfigureAwait(true);
                }

                HandleStatusCode(httpResponseMessage.StatusCode, nameof(TestDbConnectionAsync), null);
                // Reached only for NotFound. The method always returns a string: the server's text
                // on OK, the response's ToString description here, or an exception message after a
                // handler call, so a caller cannot tell success from failure by the type of the
                // result.
                return httpResponseMessage.ToString();
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(serviceCallException, true);
                return serviceCallException.Message;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, true);
                return exception.Message;
            }
        }

        /// <summary>
        /// Lists SQL Server instances as reported by the service.
        /// </summary>
        public async Task<IList<string>> GetMsSqlServerInstancesAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                var httpResponseMessage = await _httpClient.GetAsync($"api/MsSqlServerInstances?ClientId={_clientConfig.ClientId}", cancellationToken).ConfigureAwait(true);

                if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
                {
                    return await httpResponseMessage.Content.ReadAsAsync<List<string>>(cancellationToken).ConfigureAwait(true);
                }

                HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetMsSqlServerInstancesAsync), null);
                // NotFound gives null while any exception gives an empty list, so callers must
                // handle both.
                return null;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(serviceCallException, true);
                return new List<string>();
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, true);
                return new List<string>();
            }
        }

        #endregion

        #region Authentication

        /// <summary>
        /// The principal name is placed in the query as given, and the group names form the JSON
        /// body. NotFound gives null, exceptions an empty list.
        /// </summary>
        public async Task<IList<string>> GetPrincipalAuthorizationSubjectsAsync(string name, IEnumerable<string> groupNames, CancellationToken cancellationToken = default)
        {
            try
            {
                var httpResponseMessage = await _httpClient.PostAsJsonAsync($"api/GetPrincipalAuthorizationSubjects?Name={name}&ClientId={_clientConfig.ClientId}", groupNames, cancellationToken).ConfigureAwait(true);

                if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
                {
                    return await httpResponseMessage.Content.ReadAsAsync<IList<string>>(cancellationToken).ConfigureAwait(true);
                }

                HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetPrincipalAuthorizationSubjectsAsync), null);
                return null;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(serviceCallException, true);
                return new List<string>();
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, true);
                return new List<string>();
            }
        }

        /// <summary>
        /// Unlike the other wrappers, this one rethrows after calling the handlers, so callers see
        /// the original exception. NotFound still gives null, and no ClientId is sent.
        /// </summary>
        public async Task<IList<Elvobex.Core.ValueObjects.Authorization>> GetSystemAuthorizationsAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                var httpResponseMessage = await _httpClient.GetAsync("api/SystemAuthorizations", cancellationToken).ConfigureAwait(true);

                if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
                {
                    return await httpResponseMessage.Content.ReadAsAsync<List<Elvobex.Core.ValueObjects.Authorization>>(cancellationToken).ConfigureAwait(true);
                }

                HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetSystemAuthorizationsAsync), null);
                return null;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(serviceCallException, true);
                // A bare throw keeps the original stack trace of the service exception.
                throw;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, true);
                throw;
            }
        }

        /// <summary>
        /// Same result convention as GetPrincipalAuthorizationSubjectsAsync: null on NotFound, an
        /// empty list on exceptions.
        /// </summary>
        public async Task<IList<string>> GetAllAuthorizationSubjectsAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                var httpResponseMessage = await _httpClient.GetAsync($"api/GetAllAuthorizationSubjects?ClientId={_clientConfig.ClientId}", cancellationToken).ConfigureAwait(true);

                if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
                {
                    return await httpResponseMessage.Content.ReadAsAsync<IList<string>>(cancellationToken).ConfigureAwait(true);
                }

                HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetAllAuthorizationSubjectsAsync), null);
                return null;
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(serviceCallException, true);
                return new List<string>();
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, true);
                return new List<string>();
            }
        }

        #endregion

        #region Sync/Splice

        /// <summary>
        /// The answer comes from the status code alone and the body is not read. There is no catch,
        /// so codes other than OK, Found or NotFound throw ElvobexApiClientException to the caller.
        /// </summary>
        public async Task<bool> HasAnyLinkDescendantsAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CancellationToken cancellationToken = default)
        {
            return await GetBoolByStatusCodeAsync($"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/HasLinkDescendants?ClientId={_clientConfig.ClientId}", cancellationToken);
        }

        /// <summary>
        /// Wraps the inner overload and returns an empty dictionary for every failure, after the
        /// handlers run with the given showMessages flag.
        /// </summary>
        public async Task<IDictionary<Guid, IList<Guid>>> GetSyncCopyMapAsync(Guid repositoryGuid, Guid projectGuid, bool showMessages = false, CancellationToken cancellationToken = default)
        {
            try
            {
                return await GetSyncCopyMapAsync(repositoryGuid, projectGuid, cancellationToken).ConfigureAwait(true);
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(repositoryGuid, serviceCallException, showMessages);
                return new Dictionary<Guid, IList<Guid>>();
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, showMessages);
                return new Dictionary<Guid, IList<Guid>>();
            }
        }

        /// <summary>
        /// Reads a map from Guid to Guid list; NotFound gives an empty dictionary.
        /// </summary>
        public Task<IDictionary<Guid, IList<Guid>>> GetSyncCopyMapAsync(Guid repositoryId, Guid projectId, CancellationToken cancellationToken = default)
        {
            return GetGuidGuidListDictionaryListAsync($"api/Repository/{repositoryId}/Project/{projectId}/SyncCopyMap?ClientId={_clientConfig.ClientId}", cancellationToken);
        }

        /// <summary>
        /// Returns null both when the project has no sync status and when the call fails.
        /// </summary>
        public async Task<SynchronizationStatusDto> GetSyncStatusAsync(Guid repositoryGuid, Guid projectGuid, bool showMessages = false, CancellationToken cancellationToken = default)
        {
            try
            {
                return await GetSyncStatusAsync(repositoryGuid, projectGuid, cancellationToken).ConfigureAwait(true);
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(repositoryGuid, serviceCallException, showMessages);
                return null;
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, showMessages);
                return null;
            }
        }

        /// <summary>
        /// Reads the sync status of a project; codes other than OK and NotFound throw
        /// ElvobexApiClientException to the caller.
        /// </summary>
        public async Task<SynchronizationStatusDto> GetSyncStatusAsync(Guid repositoryId, Guid projectId, CancellationToken cancellationToken = default)
        {
            var uriString = $"api/Repository/{repositoryId}/Project/{projectId}/SyncStatus?ClientId={_clientConfig.ClientId}";
            var httpResponseMessage = await _httpClient.GetAsync(uriString, cancellationToken).ConfigureAwait(true);

            if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                return await httpResponseMessage.Content.ReadAsAsync<SynchronizationStatusDto>(cancellationToken).ConfigureAwait(true);
            }

            // Handled here with null, the same result HandleStatusCode followed by the final
            // return would give for NotFound.
            if (httpResponseMessage.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetSyncStatusAsync), typeof(SynchronizationStatusDto));
            return null;
        }

        /// <summary>
        /// Returns the link ids of a node as a Guid list; no catch, NotFound gives an empty list.
        /// </summary>
        public Task<IList<Guid>> GetLinkIdsAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CancellationToken cancellationToken = default)
        {
            return GetGuidListAsync($"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/GetLinkIds?ClientId={_clientConfig.ClientId}", cancellationToken);
        }

        /// <summary>
        /// Wraps GetLinkIdsAsync and returns an empty list for every failure.
        /// </summary>
        public async Task<IList<Guid>> GetStructureNodeLinkIdsAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, bool showMessages = true, CancellationToken cancellationToken = default)
        {
            try
            {
                return await GetLinkIdsAsync(repositoryId, projectId, structureNodeId, cancellationToken).ConfigureAwait(true);
            }
            catch (ElvobexApiClientException serviceCallException)
            {
                HandleServiceCallException(repositoryId, serviceCallException, showMessages);
                return new List<Guid>();
            }
            catch (Exception exception)
            {
                HandleMiscException(exception, showMessages);
                return new List<Guid>();
            }
        }

        #endregion

        #endregion

        #endregion
        #region Queries

        #region CRUD Queries

        /// <summary>
        /// Gets <paramref name="projectId"/>'s counts of <paramref name="entityType"/> members.
        /// </summary>
        public Task<int> GetCountAsync(Guid repositoryId, Guid projectId, EntityType entityType, CancellationToken cancellationToken = default)
        {
            // The entity type is sent as its numeric value, so an enum member whose value is 3
            // appears as EntityType=3, not as its name. GetIntAsync returns 0 on NotFound and
            // throws for other non-OK codes.
            return GetIntAsync($"api/Repository/{repositoryId}/Project/{projectId}/ObjectCount?EntityType={(int) entityType}&ClientId={_clientConfig.ClientId}", cancellationToken);
        }

        /// <summary>
        /// Gets <paramref name="projectId"/>'s counts of root nodes.
        /// </summary>
        public Task<int> GetRootNodesCountAsync(Guid repositoryId, Guid projectId, CancellationToken cancellationToken = default)
        {
            // Like the other count queries, there is no catch here; a NotFound reply gives 0,
            // which reads the same as an empty project.
            return GetIntAsync($"api/Repository/{repositoryId}/Project/{projectId}/RootNodesCount?ClientId={_clientConfig.ClientId}", cancellationToken);
        }

        /// <summary>
        /// Gets <paramref name="structureNodeId"/>'s counts of children.
        /// </summary>
        public Task<int> GetChildrenCountAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CancellationToken cancellationToken = default)
        {
            return GetIntAsync($"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/ChildrenCount?ClientId={_clientConfig.ClientId}", cancellationToken);
        }

        /// <summary>
        /// Gets <paramref name="structureNodeId"/>'s counts of descendants.
        /// </summary>
        public Task<int> GetDescendantsCountAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CancellationToken cancellationToken = default)
        {
            return GetIntAsync($"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/DescendantsCount?ClientId={_clientConfig.ClientId}", cancellationToken);
        }

        /// <summary>
        /// Gets <paramref name="structureNodeId"/>'s counts of ListItems.
        /// </summary>
        public Task<int> GetListItemCountAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CancellationToken cancellationToken = default)
        {
            return GetIntAsync($"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/ListItemCount?ClientId={_clientConfig.ClientId}", cancellationToken);
        }

        #endregion
        #region Special Queries

        /// <summary>
        /// Returns a sequence of tuples containing path indicator and related guid.
        /// </summary>
        public async Task<IList<Tuple<string, Guid>>> GetPathTuplesAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CancellationToken cancellationToken = default)
        {
            // GetStringAsync returns an empty string on NotFound, which splits into no pieces and
            // gives an empty list.
            var result = await GetStringAsync($"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/PathTuples?ClientId={_clientConfig.ClientId}", cancellationToken).ConfigureAwait(true);
            // id is captured by both lambdas: for each piece, Where writes the parsed Guid into it
            // and Select reads it straight away. This works only because LINQ passes one element
            // through both steps before the next. Putting a buffering step such as OrderBy between
            // them would pair every prefix with the last parsed Guid.
            var id = Guid.Empty;
            // The string is split on the pipe character, with empty pieces dropped. For each piece
            // the first two characters are the prefix and the rest must parse as a Guid, otherwise
            // the piece is skipped. Example: ab plus g1, a pipe, then cd plus junk gives the
            // single tuple (ab, g1). A piece shorter than two characters makes Substring throw
            // ArgumentOutOfRangeException, which is not caught here.
            return result.Split(new[] {'|'}, StringSplitOptions.RemoveEmptyEntries)
                .Where(item => Guid.TryParse(item.Substring(2), out id))
                .Select(item => new Tuple<string, Guid>(item.Substring(0, 2), id))
                .ToList();
        }

        #endregion

        #endregion
        #region Generic Methods

        #region Get..Async

        /// <summary>
        /// Posts a copy command and reads the CreateUpdateResultDto on OK or Created. NotFound
        /// gives an empty result and other codes throw. T only names the type in error messages.
        /// </summary>
        protected async Task<CreateUpdateResultDto> CopyAsync<T>(string subUrl, CopyCommandDto copyCommandDto, CancellationToken cancellationToken = default) where T : EntityDto, new()
        {
            var httpResponseMessage = await _httpClient.PostAsJsonAsync(subUrl, copyCommandDto, cancellationToken).ConfigureAwait(true);

            if ((httpResponseMessage.StatusCode == HttpStatusCode.OK) || (httpResponseMessage.StatusCode == HttpStatusCode.Created))
            {
                return await httpResponseMessage.Content.ReadAsAsync<CreateUpdateResultDto>(cancellationToken).ConfigureAwait(true);
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(CopyAsync), typeof(T));
            return new CreateUpdateResultDto();
        }

        /// <summary>
        /// Posts a list of entity DTOs for create or update and returns the server's per-entity
        /// results.
        /// </summary>
        protected async Task<CreateUpdateResultDto> CreateUpdateAsync<T>(string subUrl, IList<T> entityDtos, CancellationToken cancellationToken = default) where T : EntityDto, new()
        {
            var httpResponseMessage = await _httpClient.PostAsJsonAsync(subUrl, entityDtos, cancellationToken).ConfigureAwait(true);

            // Conflict is read like a success because its body carries the per-entity results,
            // including the Conflict items that GetSaveResultFromResultDto turns into
            // ConditionalConcurrencyFailed. Any other code goes to HandleStatusCode.
            if ((httpResponseMessage.StatusCode == HttpStatusCode.OK) || (httpResponseMessage.StatusCode == HttpStatusCode.Created) || (httpResponseMessage.StatusCode == HttpStatusCode.Conflict))
            {
                return await httpResponseMessage.Content.ReadAsAsync<CreateUpdateResultDto>(cancellationToken).ConfigureAwait(true);
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(CreateUpdateAsync), typeof(T));
            return new CreateUpdateResultDto();
        }

        /// <summary>
        /// The expression arrives as a JSON string and PostAsJsonAsync serializes it again, so the
        /// body is a quoted JSON string literal rather than the JSON object itself. OK, Created and
        /// Conflict are read as results.
        /// </summary>
        protected async Task<CreateUpdateResultDto> UpdateListItemQueryResultAsync(string subUrl, string expressionAsJson, CancellationToken cancellationToken = default)
        {
            var httpResponseMessage = await _httpClient.PostAsJsonAsync(subUrl, expressionAsJson, cancellationToken).ConfigureAwait(true);

            if ((httpResponseMessage.StatusCode == HttpStatusCode.OK) || (httpResponseMessage.StatusCode == HttpStatusCode.Created) || (httpResponseMessage.StatusCode == HttpStatusCode.Conflict))
            {
                return await httpResponseMessage.Content.ReadAsAsync<CreateUpdateResultDto>(cancellationToken).ConfigureAwait(true);
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(UpdateListItemQueryResultAsync), typeof(ListItemDto));
            return new CreateUpdateResultDto();
        }

        /// <summary>
        /// Same as UpdateListItemQueryResultAsync, with StructureNodeDto as the type named in error
        /// messages.
        /// </summary>
        protected async Task<CreateUpdateResultDto> UpdateStructureNodeQueryResultAsync(string subUrl, string expressionAsJson, CancellationToken cancellationToken = default)
        {
            var httpResponseMessage = await _httpClient.PostAsJsonAsync(subUrl, expressionAsJson, cancellationToken).ConfigureAwait(true);

            if ((httpResponseMessage.StatusCode == HttpStatusCode.OK) || (httpResponseMessage.StatusCode == HttpStatusCode.Created) || (httpResponseMessage.StatusCode == HttpStatusCode.Conflict))
            {
                return await httpResponseMessage.Content.ReadAsAsync<CreateUpdateResultDto>(cancellationToken).ConfigureAwait(true);
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(UpdateStructureNodeQueryResultAsync), typeof(StructureNodeDto));
            return new CreateUpdateResultDto();
        }

        /// <summary>
        /// Only OK is accepted. Another success code such as 204 NoContent goes to HandleStatusCode
        /// and throws with NoContent given as the status in the message.
        /// </summary>
        protected async Task<DeleteResultDto> DeleteAsync<T>(string subUrl, CancellationToken cancellationToken = default) where T : EntityDto, new()
        {
            var httpResponseMessage = await _httpClient.DeleteAsync(subUrl, cancellationToken).ConfigureAwait(true);

            if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                return await httpResponseMessage.Content.ReadAsAsync<DeleteResultDto>(cancellationToken).ConfigureAwait(true);
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(DeleteAsync), typeof(T));
            return new DeleteResultDto();
        }

        /// <summary>
        /// POSTs the id list and accepts only OK; NotFound gives an empty list.
        /// </summary>
        protected async Task<IList<DeleteResultDto>> DeleteMultipleAsync<T>(string subUrl, IEnumerable<Guid> ids, CancellationToken cancellationToken = default) where T : EntityDto, new()
        {
            var httpResponseMessage = await _httpClient.PostAsJsonAsync(subUrl, ids, cancellationToken).ConfigureAwait(true);

            if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                return await httpResponseMessage.Content.ReadAsAsync<List<DeleteResultDto>>(cancellationToken).ConfigureAwait(true);
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(DeleteMultipleAsync), typeof(T));
            return new List<DeleteResultDto>();
        }

        /// <summary>
        /// Success needs every item to be Create, Update or Copy. An empty item list also passes
        /// All and counts as Success. Example: items Update and InvalidData give Unknown, while a
        /// single IoIssueRaisedGracefullyGetNewItemAndRetry item matches none of the checks below
        /// and gives Failed. Virtual, so a derived class may map results differently, for example
        /// to SavedRetry.
        /// </summary>
        protected virtual SaveResult GetSaveResultFromResultDto(CreateUpdateResultDto createUpdateResultDto)
        {
            if (createUpdateResultDto.CreateUpdateResultItems.All(item => (item.CreateUpdateResultType == CreateUpdateResultType.Create) || (item.CreateUpdateResultType == CreateUpdateResultType.Update) ||
                                                                          (item.CreateUpdateResultType == CreateUpdateResultType.Copy)))
            {
                return SaveResult.Success;
            }

            // The checks run in priority order. A batch holding both a Conflict and a
            // NotAuthorized item reports ConditionalConcurrencyFailed, which the project save loops
            // hand to HandleConcurrencyAccessAsync.
            if (createUpdateResultDto.CreateUpdateResultItems.Any(item => item.CreateUpdateResultType == CreateUpdateResultType.Conflict))
            {
                return SaveResult.ConditionalConcurrencyFailed;
            }

            if (createUpdateResultDto.CreateUpdateResultItems.Any(item => item.CreateUpdateResultType == CreateUpdateResultType.NotAuthorized))
            {
                return SaveResult.NotAuthorized;
            }

            if (createUpdateResultDto.CreateUpdateResultItems.Any(item => item.CreateUpdateResultType == CreateUpdateResultType.InvalidData))
            {
                return SaveResult.Unknown;
            }

            return SaveResult.Failed;
        }

        /// <summary>
        /// GET for a single entity. NotFound gives default(T) without an exception; other non-OK
        /// codes throw through HandleStatusCode.
        /// </summary>
        protected async Task<T> GetSingleAsync<T>(string subUrl, CancellationToken cancellationToken = default) where T : EntityDto, new()
        {
            var httpResponseMessage = await _httpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);

            if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                // Reads with the ReadAsJsonAsync extension and null settings instead of
                // ReadAsAsync, and the cancellation token is not passed to this read, so only the
                // request itself can be cancelled.
                return await httpResponseMessage.Content.ReadAsJsonAsync<T>((JsonSerializerSettings) null).ConfigureAwait(true);
            }

            if (httpResponseMessage.StatusCode == HttpStatusCode.NotFound)
            {
                return default(T);
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetSingleAsync), typeof(T));
            return default(T);
        }

        /// <summary>
        /// Reads a string body; NotFound gives an empty string. Error messages name the type as
        /// Boolean.
        /// </summary>
        protected async Task<string> GetStringAsync(string subUrl, CancellationToken cancellationToken = default)
        {
            var httpResponseMessage = await _httpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);

            if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                return await httpResponseMessage.Content.ReadAsAsync<string>(cancellationToken).ConfigureAwait(true);
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetStringAsync), typeof(bool));
            return string.Empty;
        }

        protected async Task<IList<T>> GetMultipleAsync<T>(string subUrl, CancellationToken cancellationToken = default) where T : EntityDto, new()
        {
            // The node list templates span several lines; their whitespace never belongs to the request.
            subUrl = new string(subUrl.Where(c => !char.IsWhiteSpace(c) && !char.IsControl(c)).ToArray());
            // The request uses the compacted route. NotFound gives an empty list rather than null,
            // so callers can enumerate the result directly.
            var httpResponseMessage = await _httpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);

            if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                return await httpResponseMessage.Content.ReadAsAsync<List<T>>(cancellationToken).ConfigureAwait(true);
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetMultipleAsync), typeof(T));
            return new List<T>();
        }

        /// <summary>
        /// Strips the route like GetMultipleAsync, then POSTs the id list as the body and reads a
        /// list of T on OK.
        /// </summary>
        protected async Task<IList<T>> GetMultipleByIdAsync<T>(string subUrl, IList<Guid> ids, CancellationToken cancellationToken = default) where T : EntityDto, new()
        {
            subUrl = new string(subUrl.Where(c => !char.IsWhiteSpace(c) && !char.IsControl(c)).ToArray());
            var httpResponseMessage = await _httpClient.PostAsJsonAsync(subUrl, ids, cancellationToken).ConfigureAwait(true);

            if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                return await httpResponseMessage.Content.ReadAsAsync<List<T>>(cancellationToken).ConfigureAwait(true);
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetMultipleByIdAsync), typeof(T));
            return new List<T>();
        }

        /// <summary>
        /// ToExpressionNode turns the predicate into a serializable expression node tree, which is
        /// posted with the type-naming formatter and the JSON media type.
        /// </summary>
        protected async Task<IList<T>> QueryAsync<T>(string subUrl, Expression<Func<T, bool>> query, CancellationToken cancellationToken = default) where T : EntityDto, new()
        {
            subUrl = new string(subUrl.Where(c => !char.IsWhiteSpace(c) && !char.IsControl(c)).ToArray());
            // The formatter and media type are passed explicitly because PostAsJsonAsync would use
            // default serializer settings without $type information.
            var httpResponseMessage = await _httpClient.PostAsync(subUrl, query.ToExpressionNode(), _Formatters[0], _MediaTypeJson, cancellationToken).ConfigureAwait(true);

            if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                return await httpResponseMessage.Content.ReadAsAsync<List<T>>(cancellationToken).ConfigureAwait(true);
            }

            HandleStatusCode(httpResponseMessage.StatusCode, "QueryStructureNodesAsync", typeof(StructureNodeDto));
            return new List<T>();
        }

        /// <summary>
        /// Reads a boolean from the response body; false on NotFound.
        /// </summary>
        protected async Task<bool> GetBoolAsync(string subUrl, CancellationToken cancellationToken = default)
        {
            var httpResponseMessage = await _httpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);

            if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                return await httpResponseMessage.Content.ReadAsAsync<bool>(cancellationToken).ConfigureAwait(true);
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetBoolAsync), typeof(bool));
            return false;
        }

        /// <summary>
        /// OK and 302 Found both mean true, NotFound means false, and the body is not read. Any
        /// other code throws through HandleStatusCode.
        /// </summary>
        protected async Task<bool> GetBoolByStatusCodeAsync(string subUrl, CancellationToken cancellationToken = default)
        {
            var httpResponseMessage = await _httpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);

            if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                return true;
            }

            // Treated the same as OK, so the server may signal true with either code.
            if (httpResponseMessage.StatusCode == HttpStatusCode.Found)
            {
                return true;
            }

            if (httpResponseMessage.StatusCode == HttpStatusCode.NotFound)
            {
                return false;
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetBoolByStatusCodeAsync), typeof(bool));
            return false;
        }

        /// <summary>
        /// Reads an int body; NotFound gives 0.
        /// </summary>
        protected async Task<int> GetIntAsync(string subUrl, CancellationToken cancellationToken = default)
        {
            var httpResponseMessage = await _httpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);

            if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                return await httpResponseMessage.Content.ReadAsAsync<int>(cancellationToken).ConfigureAwait(true);
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetIntAsync), typeof(int));
            return 0;
        }

        /// <summary>
        /// Reads a Guid body; NotFound gives Guid.Empty.
        /// </summary>
        protected async Task<Guid> GetGuidAsync(string subUrl, CancellationToken cancellationToken = default)
        {
            var httpResponseMessage = await _httpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);

            if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                return await httpResponseMessage.Content.ReadAsAsync<Guid>(cancellationToken).ConfigureAwait(true);
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetGuidAsync), typeof(Guid));
            return Guid.Empty;
        }

        /// <summary>
        /// Reads the tuples as JSON, unlike GetPathTuplesAsync, which parses a delimited string.
        /// </summary>
        protected async Task<IList<Tuple<string, Guid>>> GetGuidStringTuppleListAsync(string subUrl, CancellationToken cancellationToken = default)
        {
            var httpResponseMessage = await _httpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);

            if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                return await httpResponseMessage.Content.ReadAsAsync<List<Tuple<string, Guid>>>(cancellationToken).ConfigureAwait(true);
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetGuidStringTuppleListAsync), typeof(List<Tuple<string, Guid>>));
            return new List<Tuple<string, Guid>>();
        }

        /// <summary>
        /// Reads a Guid list; NotFound gives an empty list.
        /// </summary>
        protected async Task<IList<Guid>> GetGuidListAsync(string subUrl, CancellationToken cancellationToken = default)
        {
            var httpResponseMessage = await _httpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);

            if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                return await httpResponseMessage.Content.ReadAsAsync<List<Guid>>(cancellationToken).ConfigureAwait(true);
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetGuidListAsync), typeof(List<Guid>));
            return new List<Guid>();
        }

        /// <summary>
        /// POSTs ids and reads a Guid-to-Guid dictionary; NotFound gives an empty dictionary.
        /// </summary>
        protected async Task<IDictionary<Guid, Guid>> GetGuidGuidDictionaryListAsync(string subUrl, IList<Guid> ids, CancellationToken cancellationToken = default)
        {
            var httpResponseMessage = await _httpClient.PostAsJsonAsync(subUrl, ids, cancellationToken).ConfigureAwait(true);

            if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                return await httpResponseMessage.Content.ReadAsAsync<Dictionary<Guid, Guid>>(cancellationToken).ConfigureAwait(true);
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetGuidGuidDictionaryListAsync), typeof(Dictionary<Guid, Guid>));
            return new Dictionary<Guid, Guid>();
        }

        /// <summary>
        /// Backs GetSyncCopyMapAsync: reads a map from Guid to Guid list on OK.
        /// </summary>
        protected async Task<IDictionary<Guid, IList<Guid>>> GetGuidGuidListDictionaryListAsync(string subUrl, CancellationToken cancellationToken = default)
        {
            var httpResponseMessage = await _httpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);

            if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                return await httpResponseMessage.Content.ReadAsAsync<Dictionary<Guid, IList<Guid>>>(cancellationToken).ConfigureAwait(true);
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetGuidGuidListDictionaryListAsync), typeof(Dictionary<Guid, IList<Guid>>));
            return new Dictionary<Guid, IList<Guid>>();
        }

        /// <summary>
        /// Reads a map from Guid to EntityType; NotFound gives an empty dictionary.
        /// </summary>
        protected async Task<IDictionary<Guid, EntityType>> GetGuidEntityTypeDictionaryAsync(string subUrl, CancellationToken cancellationToken = default)
        {
            var httpResponseMessage = await _httpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);

            if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                return await httpResponseMessage.Content.ReadAsAsync<Dictionary<Guid, EntityType>>(cancellationToken).ConfigureAwait(true);
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetGuidEntityTypeDictionaryAsync), typeof(Dictionary<Guid, EntityType>));
            return new Dictionary<Guid, EntityType>();
        }

        /// <summary>
        /// Reads a list of tag dictionaries keyed by Guid; NotFound gives an empty list.
        /// </summary>
        protected async Task<IList<IDictionary<Guid, IList<TagDto>>>> GetAllPropertyTagsAsync(string subUrl, CancellationToken cancellationToken = default)
        {
            var httpResponseMessage = await _httpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);

            if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                return await httpResponseMessage.Content.ReadAsAsync<List<IDictionary<Guid, IList<TagDto>>>>(cancellationToken).ConfigureAwait(true);
            }

            HandleStatusCode(httpResponseMessage.StatusCode, nameof(GetAllPropertyTagsAsync), typeof(Dictionary<Guid, IList<Guid>>));
            return new List<IDictionary<Guid, IList<TagDto>>>();
        }

        #endregion

        #region Exceptions and exception handling

        /// <summary>
        /// This is the central status policy. NotFound returns silently, so the generic helpers
        /// fall through to their empty or default result. Every other non-success code throws
        /// ElvobexApiClientException, which the public wrapper methods catch and turn into Failed,
        /// false, null or an empty list.
        /// </summary>
        protected void HandleStatusCode(HttpStatusCode statusCode, string methodName, Type type)
        {
            // Example: a 403 Forbidden reaches the default branch and throws with Forbidden given
            // as the status code; a null type makes the message say NONE. Callers may therefore
            // rely on this method returning only for NotFound.
            switch (statusCode)
            {
                case HttpStatusCode.Unauthorized:
                    var unauthorizedMessage = $"Unauthorized command request to Elvobex Services ({methodName} with {(type != null ? type.Name : "NONE")})";
                    // Traced before the throw, so the message is recorded even when a wrapper
                    // later swallows the exception.
                    _logger.WriteTrace(unauthorizedMessage);
                    throw new ElvobexApiClientException(unauthorizedMessage, statusCode);

                case HttpStatusCode.InternalServerError:
                    var internalServerErrorMessage = $"Internal server error at command request to Elvobex Services ({methodName} with {(type != null ? type.Name : "NONE")})";
                    _logger.WriteTrace(internalServerErrorMessage);
                    throw new ElvobexApiClientException(internalServerErrorMessage, statusCode);

                // The only code that returns here. Each caller then decides what NotFound means,
                // such as null, false, an empty list or a fall-through to its success path.
                case HttpStatusCode.NotFound:
                    return;

                default:
                    var message = $"Command request to Elvobex Services not successful ({methodName} with {(type != null ? type.Name : "NONE")}). HTTP status code: {statusCode}";
                    _logger.WriteTrace(message);
                    throw new ElvobexApiClientException(message, statusCode);
            }
        }

        /// <summary>
        /// Protected virtual hook called from each general catch of the wrapper methods. The body
        /// here does nothing, so without an override such failures are neither logged nor shown.
        /// </summary>
        protected virtual void HandleMiscException(Exception exception, bool showMessages)
        {
        }

        /// <summary>
        /// Forwards Guid.Empty as the repository id, so an override of the three-argument version
        /// receives every service exception.
        /// </summary>
        protected virtual void HandleServiceCallException(ElvobexApiClientException serviceCallException, bool showMessages)
        {
            HandleServiceCallException(Guid.Empty, serviceCallException, showMessages);
        }

        /// <summary>
        /// Overridable hook for service exceptions. The base body does nothing, so the
        /// HandleStatusCode trace is the only record unless a derived class adds one.
        /// </summary>
        protected virtual void HandleServiceCallException(Guid repositoryId, ElvobexApiClientException serviceCallException, bool showMessages)
        {
        }

        protected void HandleNotAuthorized(DomainObjectModel domainObjectToSave, CreateUpdateResultDto createUpdateResultDto, bool showMessages = true)
        {
        }

        protected void HandleOtherErrorConditions(DomainObjectModel domainObjectToSave, CreateUpdateResultDto createUpdateResultDto, bool showMessages = true)
        {
        }

        #endregion

        #endregion

        #region Helpers

        /// <summary>
        /// Builds the single HttpClient from the configuration: the handler depends on the
        /// authentication method, and the timeout, Accept header and optional special header are
        /// then set. Called only from the constructor.
        /// </summary>
        private void CreateHttpClient()
        {
            // Disposes any earlier client first. An HttpClient built with a handler disposes that
            // handler with itself.
            _httpClient?.Dispose();
            var httpClientHandler = new HttpClientHandler();

            switch (_clientConfig.AuthenticationMethod)
            {
                case AuthenticationMethod.Anonymous:
                    // Each branch sets BaseAddress from ServicesBaseUri. Relative routes resolve
                    // by standard URI rules, so a base path without a trailing slash loses its
                    // last segment when a route is appended.
                    _httpClient = new HttpClient(httpClientHandler) {BaseAddress = new Uri(_clientConfig.ServicesBaseUri)};
                    break;

                case AuthenticationMethod.Windows:
                    // Sends the current process identity's credentials to the service through the
                    // handler.
                    httpClientHandler.UseDefaultCredentials = true;
                    _httpClient = new HttpClient(httpClientHandler) {BaseAddress = new Uri(_clientConfig.ServicesBaseUri)};
                    break;

                case AuthenticationMethod.Token:
                    _httpClient = new HttpClient(httpClientHandler) {BaseAddress = new Uri(_clientConfig.ServicesBaseUri)};
                    // Adds a Bearer header with the configured token to every request this client
                    // sends.
                    _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _clientConfig.AuthenticationToken);
                    break;

                default:
                    // An unknown method throws ElvobexApiClientException with BadRequest; since
                    // this runs from the constructor, no instance is produced.
                    throw new ElvobexApiClientException($"Unknown authentication method '{_clientConfig.AuthenticationMethod}' for Elvobex Web API", HttpStatusCode.BadRequest);
            }

            if (_httpClient != null)
            {
                // The 120-minute timeout applies to every request, long exports and imports
                // included. A caller's cancellation token can still end a request earlier.
                _httpClient.Timeout = TimeSpan.FromMinutes(120);
                _httpClient.DefaultRequestHeaders.Accept.Clear();
                // Asks the service for JSON on every request, matching the JSON reads in the
                // helpers.
                _httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                // The extra header is added only when the configuration has a non-blank value.
                if (!String.IsNullOrWhiteSpace(_clientConfig.SpecialAuthorization))
                {
                    _httpClient.DefaultRequestHeaders.Add("ElvobexSpecialAuthorization", _clientConfig.SpecialAuthorization);
                }
            }
        }

        /// <summary>
        /// The disposing argument is not consulted. The first call disposes the client, and later
        /// calls only set the flag again.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                _httpClient?.Dispose();
            }

            _Disposed = true;
        }

        private async Task GetCountsRecursiveAsync(Guid repositoryId, Guid projectId, StructureNodeModel structureNodeModel, CancellationToken cancellationToken = default)
        {
            structureNodeModel.ChildrenCount = await GetChildrenCountAsync(repositoryId, projectId, structureNodeModel.Id, cancellationToken).ConfigureAwait(true);
            structureNodeModel.ListItemsCount = await GetListItemCountAsync(repositoryId, projectId, structureNodeModel.Id, cancellationToken).ConfigureAwait(true);

            foreach (var child in structureNodeModel.Children)
            {
                await GetCountsRecursiveAsync(repositoryId, projectId, child, cancellationToken).ConfigureAwait(true);
            }
        }

        private async Task<bool> HandleConcurrencyAccessAsync(Guid repositoryGuid, DomainObjectModel domainObjectToSave, CreateUpdateResultDto createUpdateResultDto, bool showDialog = true,
            bool serverWins = true)
        {
            return true;
        }

        /// <summary>
        /// Covers one level: the project itself plus its annotations, custom entities and tags, but
        /// not its attachments. Each entity costs two scans of the result list, one for the version
        /// and one for the type.
        /// </summary>
        private void RefreshVersionRecursive(ProjectModel project, CreateUpdateResultDto createUpdateResultDto)
        {
            // Both values come from the first item whose EntityId matches; with no match both stay
            // null and the entity is left unchanged. Example: an item for the project typed Update
            // with EntityVersion 7 sets Version to 7, while the same item typed Conflict leaves
            // the version unchanged.
            var version = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == project.Id)?.EntityVersion;
            var type = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == project.Id)?.CreateUpdateResultType;

            if (version.HasValue && type.HasValue)
            {
                if ((type.Value == CreateUpdateResultType.Create) || (type.Value == CreateUpdateResultType.Update) || (type.Value == CreateUpdateResultType.Copy))
                {
                    project.Version = version.Value;
                }
            }

            // Owned entities are matched by their own ids, so each one takes the version the
            // server returned for it, not the project's.
            foreach (var annotationModel in project.Annotations)
            {
                version = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == annotationModel.Id)?.EntityVersion;
                type = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == annotationModel.Id)?.CreateUpdateResultType;

                if (version.HasValue && type.HasValue)
                {
                    if ((type.Value == CreateUpdateResultType.Create) || (type.Value == CreateUpdateResultType.Update) || (type.Value == CreateUpdateResultType.Copy))
                    {
                        annotationModel.Version = version.Value;
                    }
                }
            }

            foreach (var customEntityModel in project.CustomEntities)
            {
                version = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == customEntityModel.Id)?.EntityVersion;
                type = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == customEntityModel.Id)?.CreateUpdateResultType;

                if (version.HasValue && type.HasValue)
                {
                    if ((type.Value == CreateUpdateResultType.Create) || (type.Value == CreateUpdateResultType.Update) || (type.Value == CreateUpdateResultType.Copy))
                    {
                        customEntityModel.Version = version.Value;
                    }
                }
            }

            foreach (var tagModel in project.Tags)
            {
                version = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == tagModel.Id)?.EntityVersion;
                type = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == tagModel.Id)?.CreateUpdateResultType;

                if (version.HasValue && type.HasValue)
                {
                    if ((type.Value == CreateUpdateResultType.Create) || (type.Value == CreateUpdateResultType.Update) || (type.Value == CreateUpdateResultType.Copy))
                    {
                        tagModel.Version = version.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Node version also covers attachments and descends through Children, updating every
        /// entity in the subtree that has a Create, Update or Copy item in the reply.
        /// </summary>
        private void RefreshVersionRecursive(StructureNodeModel structureNode, CreateUpdateResultDto createUpdateResultDto)
        {
            var version = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == structureNode.Id)?.EntityVersion;
            var type = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == structureNode.Id)?.CreateUpdateResultType;

            if (version.HasValue && type.HasValue)
            {
                if ((type.Value == CreateUpdateResultType.Create) || (type.Value == CreateUpdateResultType.Update) || (type.Value == CreateUpdateResultType.Copy))
                {
                    structureNode.Version = version.Value;
                }
            }

            foreach (var annotationModel in structureNode.Annotations)
            {
                version = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == annotationModel.Id)?.EntityVersion;
                type = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == annotationModel.Id)?.CreateUpdateResultType;

                if (version.HasValue && type.HasValue)
                {
                    if ((type.Value == CreateUpdateResultType.Create) || (type.Value == CreateUpdateResultType.Update) || (type.Value == CreateUpdateResultType.Copy))
                    {
                        annotationModel.Version = version.Value;
                    }
                }
            }

            foreach (var customEntityModel in structureNode.CustomEntities)
            {
                version = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == customEntityModel.Id)?.EntityVersion;
                type = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == customEntityModel.Id)?.CreateUpdateResultType;

                if (version.HasValue && type.HasValue)
                {
                    if ((type.Value == CreateUpdateResultType.Create) || (type.Value == CreateUpdateResultType.Update) || (type.Value == CreateUpdateResultType.Copy))
                    {
                        customEntityModel.Version = version.Value;
                    }
                }
            }

            foreach (var tagModel in structureNode.Tags)
            {
                version = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == tagModel.Id)?.EntityVersion;
                type = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == tagModel.Id)?.CreateUpdateResultType;

                if (version.HasValue && type.HasValue)
                {
                    if ((type.Value == CreateUpdateResultType.Create) || (type.Value == CreateUpdateResultType.Update) || (type.Value == CreateUpdateResultType.Copy))
                    {
                        tagModel.Version = version.Value;
                    }
                }
            }

            // Attachments are refreshed for nodes; the project overload does not refresh them.
            foreach (var attachmentModel in structureNode.Attachments)
            {
                version = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == attachmentModel.Id)?.EntityVersion;
                type = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == attachmentModel.Id)?.CreateUpdateResultType;

                if (version.HasValue && type.HasValue)
                {
                    if ((type.Value == CreateUpdateResultType.Create) || (type.Value == CreateUpdateResultType.Update) || (type.Value == CreateUpdateResultType.Copy))
                    {
                        attachmentModel.Version = version.Value;
                    }
                }
            }

            // Depth-first recursion, one stack frame per tree level, over the original model
            // passed to the save, not the clone that was sent.
            foreach (var childNode in structureNode.Children)
            {
                RefreshVersionRecursive(childNode, createUpdateResultDto);
            }
        }

        /// <summary>
        /// Sets the given state on the project and its annotations, custom entities, attachments
        /// and tags; it does not descend below that level.
        /// </summary>
        private void SetStateRecursive(ProjectModel projectModel, EntityState state, CreateUpdateResultDto createUpdateResultDto)
        {
            // Only the result type is checked here, so a matching Create, Update or Copy item sets
            // the state even if it carries no version.
            var type = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == projectModel.Id)?.CreateUpdateResultType;

            if (type.HasValue)
            {
                if ((type.Value == CreateUpdateResultType.Create) || (type.Value == CreateUpdateResultType.Update) || (type.Value == CreateUpdateResultType.Copy))
                {
                    projectModel.State = state;
                }
            }

            foreach (var annotationModel in projectModel.Annotations)
            {
                type = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == annotationModel.Id)?.CreateUpdateResultType;

                if (type.HasValue)
                {
                    if ((type.Value == CreateUpdateResultType.Create) || (type.Value == CreateUpdateResultType.Update) || (type.Value == CreateUpdateResultType.Copy))
                    {
                        annotationModel.State = state;
                    }
                }
            }

            foreach (var customEntityModel in projectModel.CustomEntities)
            {
                type = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == customEntityModel.Id)?.CreateUpdateResultType;

                if (type.HasValue)
                {
                    if ((type.Value == CreateUpdateResultType.Create) || (type.Value == CreateUpdateResultType.Update) || (type.Value == CreateUpdateResultType.Copy))
                    {
                        customEntityModel.State = state;
                    }
                }
            }

            // Unlike RefreshVersionRecursive for projects, this includes attachments, so a project
            // attachment can be marked Unchanged while its version is left as it was.
            foreach (var attachmentModel in projectModel.Attachments)
            {
                type = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == attachmentModel.Id)?.CreateUpdateResultType;

                if (type.HasValue)
                {
                    if ((type.Value == CreateUpdateResultType.Create) || (type.Value == CreateUpdateResultType.Update) || (type.Value == CreateUpdateResultType.Copy))
                    {
                        attachmentModel.State = state;
                    }
                }
            }

            foreach (var tagModel in projectModel.Tags)
            {
                type = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == tagModel.Id)?.CreateUpdateResultType;

                if (type.HasValue)
                {
                    if ((type.Value == CreateUpdateResultType.Create) || (type.Value == CreateUpdateResultType.Update) || (type.Value == CreateUpdateResultType.Copy))
                    {
                        tagModel.State = state;
                    }
                }
            }
        }

        /// <summary>
        /// Node version: sets the state on the node, its annotations, custom entities, attachments
        /// and tags, then recurses into the children.
        /// </summary>
        private void SetStateRecursive(StructureNodeModel structureNodeModel, EntityState state, CreateUpdateResultDto createUpdateResultDto)
        {
            var type = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == structureNodeModel.Id)?.CreateUpdateResultType;

            if (type.HasValue)
            {
                if ((type.Value == CreateUpdateResultType.Create) || (type.Value == CreateUpdateResultType.Update) || (type.Value == CreateUpdateResultType.Copy))
                {
                    structureNodeModel.State = state;
                }
            }

            foreach (var annotationModel in structureNodeModel.Annotations)
            {
                type = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == annotationModel.Id)?.CreateUpdateResultType;

                if (type.HasValue)
                {
                    if ((type.Value == CreateUpdateResultType.Create) || (type.Value == CreateUpdateResultType.Update) || (type.Value == CreateUpdateResultType.Copy))
                    {
                        annotationModel.State = state;
                    }
                }
            }

            foreach (var customEntityModel in structureNodeModel.CustomEntities)
            {
                type = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == customEntityModel.Id)?.CreateUpdateResultType;

                if (type.HasValue)
                {
                    if ((type.Value == CreateUpdateResultType.Create) || (type.Value == CreateUpdateResultType.Update) || (type.Value == CreateUpdateResultType.Copy))
                    {
                        customEntityModel.State = state;
                    }
                }
            }

            foreach (var attachmentModel in structureNodeModel.Attachments)
            {
                type = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == attachmentModel.Id)?.CreateUpdateResultType;

                if (type.HasValue)
                {
                    if ((type.Value == CreateUpdateResultType.Create) || (type.Value == CreateUpdateResultType.Update) || (type.Value == CreateUpdateResultType.Copy))
                    {
                        attachmentModel.State = state;
                    }
                }
            }

            foreach (var tagModel in structureNodeModel.Tags)
            {
                type = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == tagModel.Id)?.CreateUpdateResultType;

                if (type.HasValue)
                {
                    if ((type.Value == CreateUpdateResultType.Create) || (type.Value == CreateUpdateResultType.Update) || (type.Value == CreateUpdateResultType.Copy))
                    {
                        tagModel.State = state;
                    }
                }
            }

            // Recursion reaches every descendant, so after a deep save the whole tree whose items
            // succeeded is marked with the given state.
            foreach (var childNode in structureNodeModel.Children)
            {
                SetStateRecursive(childNode, state, createUpdateResultDto);
            }
        }

        #endregion
    }
}
