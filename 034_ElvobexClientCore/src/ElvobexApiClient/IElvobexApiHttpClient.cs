/*
 * Declares the asynchronous HTTP API surface of a client, which exposes its host and
 * authentication settings through ClientConfiguration. Calls are addressed by repository id, then
 * project id, then structure node id where a node is involved. Every method except Dispose ends
 * with a CancellationToken. Several operations come in two shapes: a DTO-level call returning a
 * result DTO, and a call with Guid-named parameters, often an optional showMessages flag and a
 * richer result type such as DeleteOperationResult or SaveOperationResult. Repository
 * administration, authorization, import and export, synchronization and database probing share
 * this one interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Elvobex.Client.Core.Configurations;
using Elvobex.Client.Core.DataServices;
using Elvobex.Client.Core.Models;
using Elvobex.Common;
using Elvobex.Core;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Dto;
using Elvobex.Core.ValueObjects;

namespace Elvobex.Client.Core.ElvobexApiClient
{
    public interface IElvobexApiHttpClient
    {
        /// <summary>
        /// The same configuration type carries the host, base URI, token and authorization lists,
        /// so callers reach connection settings through the client rather than holding them
        /// separately.
        /// </summary>
        IElvobexApiClientConfiguration ClientConfiguration { get; }
        /// <summary>
        /// The job is identified only by its Guid, with no repository or project scope, and the
        /// outcome comes back as a plain bool.
        /// </summary>
        Task<bool> CancelJobAsync(Guid jobId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// The activate flag selects switching authorization on (true) or off (false) for the given
        /// repository and project; the result is a bool.
        /// </summary>
        Task<bool> ConfigureAuthorizationAsync(Guid repositoryId, Guid projectId, bool activate, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// This call takes both the node id and the parent StructureNodeModel, together with a
        /// SaveConfiguration, and yields a ListItemModel rather than a DTO.
        /// </summary>
        Task<ListItemModel> ConvertStructureNodeToListItemAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, StructureNodeModel parentStructureNode, SaveConfiguration saveConfiguration, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Takes a single repository and project id plus a CopyCommandDto, whereas
        /// CopyStructureNodeAsync below takes separate source and target repository and project ids
        /// and a CopyConfiguration.
        /// </summary>
        Task<CreateUpdateResultDto> CopyAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CopyCommandDto copyCommandDto, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Copies a structure node (and all its children) from a source repository's project model 
        /// into the target repository's project model. The source and target node domain models
        /// are saved in their respective repositories through their data store managers.
        /// The node passed into this method is part of a clone, which is used to replicate the same structure
        /// for the target project model. 
        /// By default, the base node of the model tree to be copied is NOT copied, because it is likely 
        /// empty and its title and description are meaningless. Set copyBaseNode to true to copy it anyway.  
        /// 
        /// It is unclear from the Guid parameter alone where the structure node is located. 
        /// Therefore, the parameter structureNodeModel is mandatory. 
        /// By default, the new copies of nodes and children are appended localy at the end of its target parent, unless it has the same title as its source node.
        /// </summary>
        /// <param name="sourceRepositoryId">Specifies the data store source repository to be used</param>
        /// <param name="sourceProjectId">Specifies the source project domain model id from which to copy the structure node</param>
        /// <param name="sourceNodeId">Specifies the domain model of the structure node whose children are to be copied</param>
        /// <param name="targetRepositoryId">Specifies the data store target repository to be used</param>
        /// <param name="targetProjectId">Specifies the target project domain model id in which to replicate the structure node and children</param>
        /// <param name="targetParentNode">Specifies the target document/nomenclature which determines where exactly to place the copy of the structure node</param>
        Task<CopyOperationResult> CopyStructureNodeAsync(Guid sourceRepositoryId, Guid sourceProjectId, Guid sourceNodeId, Guid targetRepositoryId, Guid targetProjectId, NodeModel targetParentNode, CopyConfiguration copyConfiguration, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// The defaults differ: waitForCreateResult is false and waitForUpdateResult is true, and
        /// the same pair of defaults recurs on each CreateUpdate method that follows.
        /// </summary>
        Task<CreateUpdateResultDto> CreateUpdateAsync(Guid repositoryId, ProjectDto projectDto, bool waitForCreateResult = false, bool waitForUpdateResult = true, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// The three node variants differ only in what anchors the DTO list: a parentId here,
        /// nothing for the root-node call, and a tableCellId for the table-cell link call.
        /// </summary>
        Task<CreateUpdateResultDto> CreateUpdateChildNodesAsync(Guid repositoryId, Guid projectId, Guid parentId, IList<StructureNodeDto> structureNodeDtos, bool waitForCreateResult = false, bool waitForUpdateResult = true, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<CreateUpdateResultDto> CreateUpdateRootNodesAsync(Guid repositoryId, Guid projectId, IList<StructureNodeDto> structureNodeDtos, bool waitForCreateResult = false, bool waitForUpdateResult = true, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<CreateUpdateResultDto> CreateUpdateTableCellNodeLinksAsync(Guid repositoryId, Guid projectId, Guid tableCellId, IList<StructureNodeDto> structureNodeDtos, bool waitForCreateResult = false, bool waitForUpdateResult = true, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// This overload addresses the whole project; the next one adds a structureNodeId. In both,
        /// eraseInStore and waitForResult default to false, so a caller must opt in to either.
        /// </summary>
        Task<DeleteResultDto> DeleteAsync(Guid repositoryId, Guid projectId, bool eraseInStore = false, bool waitForResult = false, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<DeleteResultDto> DeleteAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, bool eraseInStore = false, bool waitForResult = false, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// The authorization deletions come as a node-scoped overload with structureNodeId and a
        /// project-scoped one without it; each takes the list of subjects to remove and returns a
        /// bool.
        /// </summary>
        Task<bool> DeleteAuthorizationsAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, IList<string> subjects, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<bool> DeleteAuthorizationsAsync(Guid repositoryId, Guid projectId, IList<string> subjects, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Returns a list of DeleteResultDto instead of the single result of DeleteAsync, with the
        /// same eraseInStore and waitForResult defaults of false.
        /// </summary>
        Task<IList<DeleteResultDto>> DeleteMultipleAsync(Guid repositoryId, Guid projectId, IEnumerable<Guid> ids, bool eraseInStore = false, bool waitForResult = false, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Unlike DeleteAsync, this returns a DeleteOperationResult and adds showMessages, which
        /// defaults to true here, while eraseInStore and waitForResult still default to false.
        /// </summary>
        Task<DeleteOperationResult> DeleteProjectAsync(Guid repositoryGuid, Guid projectGuid, bool showMessages = true, bool eraseInStore = false, bool waitForResult = false, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<bool> DeleteProjectAuthorizationsAsync(Guid repositoryGuid, Guid projectGuid, IList<string> subjects, bool showMessages = true, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<DeleteOperationResult> DeleteStructureNodeAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, SaveConfiguration saveConfiguration, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// In a call with only two Guids, the third positional argument decides the overload:
        /// passing a bool reaches the showMessages overload below, which returns a
        /// DeleteOperationResult instead of a DeleteResultDto.
        /// </summary>
        Task<DeleteResultDto> DeleteSyncDataAsync(Guid repositoryId, Guid projectId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<DeleteOperationResult> DeleteSyncDataAsync(Guid repositoryGuid, Guid projectGuid, bool showMessages = true, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Dispose is declared as a plain member and the interface does not extend IDisposable, so
        /// code typed against IElvobexApiHttpClient must call it explicitly rather than through a
        /// using statement.
        /// </summary>
        void Dispose();
        /// <summary>
        /// The two export calls that return a SaveResult default their cancellation token. Of the
        /// result-less export calls that follow, only the project-level archive export has a
        /// default, so the node-level archive export and the document export require an explicit
        /// token.
        /// </summary>
        Task<SaveResult> ExportProjectToArchiveAsync(Guid repositoryId, Guid projectId, ExportToArchiveRequestDto exportToArchiveRequestDto, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<SaveResult> ExportProjectToDocumentAsync(Guid repositoryId, Guid projectId, ExportToDocumentRequestDto exportToDocumentRequestDto, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task ExportToArchiveAsync(Guid repositoryId, Guid projectId, ExportToArchiveRequestDto exportToArchiveRequestDto, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task ExportToArchiveAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, ExportToArchiveRequestDto exportToArchiveRequestDto, System.Threading.CancellationToken cancellationToken);
        Task ExportToDocumentAsync(Guid repositoryId, Guid projectId, ExportToDocumentRequestDto exportToDocumentRequestDto, System.Threading.CancellationToken cancellationToken);
        /// <summary>
        /// Same parameters and return type as GetProjectsAsync further down; both list the
        /// ProjectDto entries of one repository under an optional LoadConfiguration.
        /// </summary>
        Task<IList<ProjectDto>> GetAllAsync(Guid repositoryId, LoadConfiguration loadConfiguration = default, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<IList<string>> GetAllAuthorizationSubjectsAsync(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<IList<StructureNodeDto>> GetByIdsAsync(Guid repositoryId, Guid projectId, IList<Guid> ids, LoadConfiguration loadConfiguration = default, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<IList<CategoryModel>> GetCategoriesAsync(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<IList<StructureNodeDto>> GetChildNodesAsync(Guid repositoryId, Guid projectId, Guid parentId, LoadConfiguration loadConfiguration = default, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// The counters for children, descendants, list items and root nodes all return a bare int
        /// for one node or project; GetCountAsync counts by EntityType instead of by node.
        /// </summary>
        Task<int> GetChildrenCountAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<int> GetCountAsync(Guid repositoryId, Guid projectId, EntityType entityType, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<int> GetDescendantsCountAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<IList<FileSourceModel>> GetFileSourcesAsync(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// GetStructureNodeLinkIdsAsync further down takes the same ids and adds a showMessages
        /// flag that defaults to true.
        /// </summary>
        Task<IList<Guid>> GetLinkIdsAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<int> GetListItemCountAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Returns DTOs, whereas GetMissingProjectsAsync returns ProjectModel instances and takes a
        /// showMessages flag that defaults to false.
        /// </summary>
        Task<IList<ProjectDto>> GetMissingAsync(Guid repositoryId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<IList<ProjectModel>> GetMissingProjectsAsync(Guid repositoryGuid, bool showMessages = false, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<IList<string>> GetMsSqlServerInstancesAsync(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Takes the same repository, project and EntityType as GetCountAsync, adding a
        /// showMessages flag that defaults to false.
        /// </summary>
        Task<int> GetObjectCountForProjectAsync(Guid repositoryGuid, Guid projectGuid, EntityType entityType, bool showMessages = false, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Each entry pairs a string with a Guid for the given structure node.
        /// </summary>
        Task<IList<Tuple<string, Guid>>> GetPathTuplesAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// The subjects are looked up from a principal name together with its group names, rather
        /// than from the client configuration.
        /// </summary>
        Task<IList<string>> GetPrincipalAuthorizationSubjectsAsync(string name, IEnumerable<string> groupNames, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Retrieves a project by its id form the data store api, but
        /// without the project's structure nodes.
        /// </summary>
        Task<ProjectDto> GetProjectAsync(Guid repositoryGuid, Guid projectGuid, LoadConfiguration projectModelConfiguration = default(LoadConfiguration), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<IList<ProjectDto>> GetProjectsAsync(Guid repositoryId, LoadConfiguration loadConfiguration = default, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<IList<StructureNodeDto>> GetRootNodesAsync(Guid repositoryId, Guid projectId, LoadConfiguration loadConfiguration = default, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<int> GetRootNodesCountAsync(Guid repositoryId, Guid projectId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// The structure-node overload of GetSingleAsync; it requires structureNodeId, so a call
        /// with only repository and project ids can only bind to the project overload that follows.
        /// </summary>
        Task<StructureNodeDto> GetSingleAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, LoadConfiguration loadConfiguration = default, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<ProjectDto> GetSingleAsync(Guid repositoryId, Guid projectId, LoadConfiguration projectModelConfiguration = default(LoadConfiguration), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<IList<CategoryModel>> GetStatusesAsync(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Same parameters as the structure-node GetSingleAsync, except that loadConfiguration has
        /// no default and must be supplied.
        /// </summary>
        Task<StructureNodeDto> GetStructureNodeAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, LoadConfiguration loadConfiguration, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<IList<Guid>> GetStructureNodeLinkIdsAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, bool showMessages = true, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Returns the child nodes of one of the project's node-tree-levels.
        /// If the project has only one root node, parentNodeIdParameter must be specified.
        /// If the project has more than one root node, it must not.
        /// </summary>
        /// <param name="parentstructureNodeId">Leave the Optional parameter empty.
        /// It is required in order to support the DefaultInterfaceImplementation-Pattern and
        /// to discern this method from others with the same number of parameters,
        /// whose signatures are otherwise identical in the interface and base class</param>
        Task<IList<StructureNodeDto>> GetStructureNodesAsync(Guid repositoryId, Guid projectId, Guid parentstructureNodeId = default(Guid), LoadConfiguration loadConfiguration = default, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// The map is keyed by Guid, and each key holds a list of Guids. The overload that follows
        /// adds showMessages, which defaults to false, and a positional bool argument selects it.
        /// </summary>
        Task<IDictionary<Guid, IList<Guid>>> GetSyncCopyMapAsync(Guid repositoryId, Guid projectId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<IDictionary<Guid, IList<Guid>>> GetSyncCopyMapAsync(Guid repositoryGuid, Guid projectGuid, bool showMessages = false, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Returns the nodes belonging to the sync group given by syncGroupId, under an optional
        /// LoadConfiguration.
        /// </summary>
        Task<IList<StructureNodeDto>> GetSyncGroupNodesAsync(Guid repositoryId, Guid projectId, Guid syncGroupId, LoadConfiguration loadConfiguration = default, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Both sync status overloads return the same SynchronizationStatusDto; the second differs
        /// only by its showMessages flag, which defaults to false.
        /// </summary>
        Task<SynchronizationStatusDto> GetSyncStatusAsync(Guid repositoryId, Guid projectId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<SynchronizationStatusDto> GetSyncStatusAsync(Guid repositoryGuid, Guid projectGuid, bool showMessages = false, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Returns the same Authorization type that IElvobexApiClientConfiguration keeps in its
        /// settable Authorizations list.
        /// </summary>
        Task<IList<Authorization>> GetSystemAuthorizationsAsync(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        Task<bool> HasAnyLinkDescendantsAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// The import calls that return a SaveResult take only a repository id and default their
        /// token. The result-less Import overloads below come in three scopes (repository;
        /// repository and project; repository, project and node), and every one of them requires an
        /// explicit token.
        /// </summary>
        Task<SaveResult> ImportAsProjectFromArchiveAsync(Guid repositoryId, ImportFromArchiveRequestDto importFromArchiveRequestDto, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<SaveResult> ImportAsProjectFromPdfAsync(Guid repositoryId, ImportFromPdfRequestDto importFromPdfRequestDto, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task ImportFromArchiveAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, ImportFromArchiveRequestDto importFromArchiveRequestDto, System.Threading.CancellationToken cancellationToken);
        Task ImportFromArchiveAsync(Guid repositoryId, Guid projectId, ImportFromArchiveRequestDto importFromArchiveRequestDto, System.Threading.CancellationToken cancellationToken);
        Task ImportFromArchiveAsync(Guid repositoryId, ImportFromArchiveRequestDto importFromArchiveRequestDto, System.Threading.CancellationToken cancellationToken);
        Task ImportFromPdfAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, ImportFromPdfRequestDto importFromPdfRequestDto, System.Threading.CancellationToken cancellationToken);
        Task ImportFromPdfAsync(Guid repositoryId, Guid projectId, ImportFromPdfRequestDto importFromPdfRequestDto, System.Threading.CancellationToken cancellationToken);
        Task ImportFromPdfAsync(Guid repositoryId, ImportFromPdfRequestDto importFromPdfRequestDto, System.Threading.CancellationToken cancellationToken);
        /// <summary>
        /// Takes the same PurgeProjectRequestDto as PurgeProjectAsync but returns no result and has
        /// no default token; PurgeProjectAsync returns a bool.
        /// </summary>
        Task PurgeAsync(Guid repositoryId, Guid projectId, PurgeProjectRequestDto purgeRequestDto, System.Threading.CancellationToken cancellationToken);
        Task<bool> PurgeProjectAsync(Guid repositoryId, Guid projectId, PurgeProjectRequestDto purgeRequestDto, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// The filter is an expression tree rather than a compiled delegate, so it can be
        /// inspected, not only invoked. The context object id and type and reduceSyncGroups have no
        /// defaults and must always be given.
        /// </summary>
        Task<IList<StructureNodeDto>> QueryNodesAsync(Guid repositoryId, Guid projectId, System.Linq.Expressions.Expression<Func<StructureNodeDto, bool>> query, Guid contextDomainObjectGuid, EntityType contextDomainObjectType, bool reduceSyncGroups, LoadConfiguration loadConfiguration = default, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<bool> RegenerateQueryStoresAsync(Guid repositoryId, Guid projectId, RegenerateQueryStoresRequestDto regenerateQueryStoresRequestDto, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// SaveProjectAsync and SaveProjectOldAsync take identical parameters and differ only in
        /// result type, SaveOperationResult versus SaveResult.
        /// </summary>
        Task<SaveOperationResult> SaveProjectAsync(Guid repositoryGuid, ProjectModel projectModel, SaveConfiguration projectModelSaveConfiguration, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<SaveResult> SaveProjectOldAsync(Guid repositoryGuid, ProjectModel projectModel, SaveConfiguration projectModelSaveConfiguration, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Here saveConfig is optional; in SaveStructureNodeOldAsync the SaveConfiguration is
        /// required, and SaveStructureNodesAsync takes a list of models with an optional
        /// configuration.
        /// </summary>
        Task<SaveOperationResult> SaveStructureNodeAsync(Guid repositoryId, Guid projectId, StructureNodeModel structureNodeModel, SaveConfiguration saveConfig = default(SaveConfiguration), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<SaveResult> SaveStructureNodeOldAsync(Guid repositoryGuid, Guid projectGuid, StructureNodeModel structureNodeModel, SaveConfiguration saveConfiguration, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<SaveOperationResult> SaveStructureNodesAsync(Guid repositoryGuid, Guid projectGuid, IList<StructureNodeModel> structureNodeModels, SaveConfiguration saveConfiguration = default(SaveConfiguration), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// The result is a string rather than a bool. timeoutSeconds is in seconds, and
        /// databaseMustNotExist marks a probe that expects no existing database.
        /// </summary>
        Task<string> TestDbConnectionAsync(string repositoryType, string connectionString, string securePassword, bool databaseMustNotExist, int timeoutSeconds, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Takes the same CategoryModel list type that GetStatusesAsync and GetCategoriesAsync
        /// return.
        /// </summary>
        Task<bool> UpdateAndSaveStatusesAsync(IList<CategoryModel> statuses, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// All repositories, then the multi-project and single-project subsets, matching the split
        /// in IRepositoryHub.
        /// </summary>
        Task<IList<NFRepository>> GetAllRepositoriesAsync(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<IList<NFRepository>> GetMultiProjectRepositoriesAsync(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<IList<NFRepository>> GetSingleProjectRepositoriesAsync(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<bool> CreateUpdateRepositoryAsync(NFRepository repositoryModel, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Each of the four flags selects one thing to remove independently: the entry, the data
        /// store, the file store or the search index.
        /// </summary>
        Task<bool> DeleteRepositoryAsync(Guid repositoryGuid, bool deleteEntry, bool deleteDataStore, bool deleteFileStore, bool deleteSearchIndex, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Both the repository model and the new password are passed in, and the outcome is
        /// reported as a bool.
        /// </summary>
        Task<bool> ChangeRepositoryEncryptionAsync(NFRepository repositoryModel, string newPassword, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<bool> AddSingleProjectRepositoryAsync(NFRepository repositoryModel, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<bool> RemoveSingleProjectRepositoryAsync(Guid repositoryGuid, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        Task<SaveResult> SynchronizeAsync(SynchronizationRequestDto synchronizationRequestDto, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
    }
}
