/*
 * Declares the client-side contract for working with repositories and the domain objects inside
 * them. It covers connecting to and initializing a repository, and saving, loading, copying,
 * querying and deleting projects, structure nodes, relation columns, list items, annotations,
 * documents, attachments, files and tags. Every method takes an EnginePostfix string first, and
 * most then take a RepositoryGuid, so the caller names the engine and the repository on each call.
 * Initialize and TryToConnect take the whole NFRepository, while most later calls refer to a
 * repository by Guid. Every Save method returns NFSaveResult, and many accept UpdateFulltextIndex
 * and ShowConcurrencyAccessDialog flags that default to true.
 */
using System;
using System.Collections.Generic;

using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFRepositoryClientService
    {
        /// <summary>
        /// Takes the full NFRepository rather than a Guid and returns a string. CreateIfNotExists
        /// and ThrowException both default to true and Secret defaults to an empty string, so a
        /// call that passes only the postfix and repository has both flags switched on.
        /// </summary>
        string Initialize(string EnginePostfix, NFRepository Repository, bool CreateIfNotExists = true, bool ThrowException = true, string Secret = "");
        string GetSecret(string EnginePostfix, Guid RepositoryGuid);
        /// <summary>
        /// Like Initialize, this takes the NFRepository object and returns a string, but it has no
        /// creation, exception or secret options.
        /// </summary>
        string TryToConnect(string EnginePostfix, NFRepository Repository);
        /// <summary>
        /// Returns nothing itself. Both rights come back through out parameters, so callers must
        /// declare two booleans and read them after the call.
        /// </summary>
        void GetAccessRights(string EnginePostfix, Guid RepositoryGuid, out bool ReadAccess, out bool WriteAccess);
        /// <summary>
        /// Takes one Guid and returns another Guid for the same repository, so callers should not
        /// assume the two values are interchangeable.
        /// </summary>
        Guid GetId(string EnginePostfix, Guid RepositoryGuid);

        /// <summary>
        /// This method and ReOpenSqlCeRepositories work on the engine as a whole, without a
        /// RepositoryGuid. The two members between them target one repository by Guid.
        /// </summary>
        void LoadAvailableRepositories(string EnginePostfix);
        void RemoveRepositoryInstance(string EnginePostfix, Guid RepositoryGuid);
        /// <summary>
        /// DbMaintenance defaults to false, so a plain call reopens without that option.
        /// </summary>
        void ReOpenSqlCeRepositories(string EnginePostfix, bool DbMaintenance = false);
        /// <summary>
        /// One method covers both directions: the Enable argument decides whether the watcher for
        /// this repository is switched on or off.
        /// </summary>
        void EnableFileWatcher(string EnginePostfix, Guid RepositoryGuid, bool Enable);

        /// <summary>
        /// The DomainObjectType is passed alongside the object Guid, so the same Guid is checked
        /// against one specific kind of object.
        /// </summary>
        bool DomainObjectExists(string EnginePostfix, Guid RepositoryGuid, Guid ObjectGuid, NFDomainObjectType DomainObjectType);
        /// <summary>
        /// Generic save for any NFDomainObject. Both optional flags default to true, so omitting
        /// them requests a fulltext index update and allows the concurrency dialog.
        /// </summary>
        NFSaveResult SaveDomainObject(string EnginePostfix, Guid RepositoryGuid, NFDomainObject DomainObject, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true);
        bool DeleteDomainObject(string EnginePostfix, Guid RepositoryGuid, NFDomainObject Object);
        /// <summary>
        /// All four With flags default to true here, unlike the typed getters such as GetProject
        /// whose flags default to false. Callers that want a lighter object must switch them off
        /// explicitly.
        /// </summary>
        NFDomainObject GetDomainObject(string EnginePostfix, Guid RepositoryGuid, Guid DomainObjectGuid, NFDomainObjectType DomainObjectType, bool WithAnnotations = true, bool WithAuthorizationContexts = true, bool WithAttachments = true, bool WithTags = true);

        /// <summary>
        /// Returns a list of NFNodeInfo for the whole repository rather than for a single project.
        /// </summary>
        IList<NFNodeInfo> GetFailedUpdateNodeInfos(string EnginePostfix, Guid RepositoryGuid);

        /// <summary>
        /// Unlike SaveProject, this takes no DeepSave, concurrency-dialog or force flag; only
        /// UpdateFulltextIndex is optional.
        /// </summary>
        NFSaveResult SaveCompleteProject(string EnginePostfix, Guid RepositoryGuid, NFProject Project, bool UpdateFulltextIndex = true);
        /// <summary>
        /// DeepSave, UpdateFulltextIndex and ShowConcurrencyAccessDialog default to true, while
        /// ForceSaveOfLocalObject defaults to false.
        /// </summary>
        NFSaveResult SaveProject(string EnginePostfix, Guid RepositoryGuid, NFProject Project, bool DeepSave = true, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true, bool ForceSaveOfLocalObject = false);
        bool DeleteProject(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid);
        /// <summary>
        /// Every flag defaults to false, so a bare call asks for the project without any of the
        /// optional parts. Recursive and WithDocumentLinks exist only here, not on GetProjectQuick.
        /// </summary>
        NFProject GetProject(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, bool Recursive = false, bool WithRelationColumns = false, bool WithItems = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithDocumentLinks = false, bool WithTags = false);
        /// <summary>
        /// Also defaults every flag to false, but offers WithAttachments instead of GetProject's
        /// Recursive and WithDocumentLinks.
        /// </summary>
        NFProject GetProjectQuick(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, bool WithRelationColumns = false, bool WithItems = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false);
        /// <summary>
        /// Takes no load flags at all, so which parts are filled in is decided entirely by the
        /// implementation.
        /// </summary>
        NFProject GetProjectForOpen(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid);
        IList<NFProject> GetProjects(string EnginePostfix, Guid RepositoryGuid);
        /// <summary>
        /// The source repository and TargetRepositoryGuid are given separately, so the copy can
        /// land in a different repository. A Guid is returned.
        /// </summary>
        Guid CreateDeepCopyOfProject(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, Guid TargetRepositoryGuid);
        /// <summary>
        /// Returns, for one project, a dictionary mapping each Guid key to a list of Guids.
        /// </summary>
        Dictionary<Guid, List<Guid>> GetSyncCopyMap(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid);
        /// <summary>
        /// Returns bare Guids, whereas GetStructureNodePathBottomUp returns pairs of an int and a
        /// Guid for the same kind of input.
        /// </summary>
        IList<Guid> GetPathBottomUp(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid);
        /// <summary>
        /// Document ids here are ints, while other members of this interface identify objects by
        /// Guid.
        /// </summary>
        IList<int> GetDocIdsForProject(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid);

        /// <summary>
        /// DomainObjectType defaults to NFDomainObjectType.Unknown when the caller omits it.
        /// </summary>
        int GetObjectCountForProject(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, NFDomainObjectType DomainObjectType = NFDomainObjectType.Unknown);

        bool CleanAndPurgeProject(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid);

        /// <summary>
        /// SyncCopies defaults to null, so callers without sync copies can leave it out. DeepSave
        /// and both flags default to true.
        /// </summary>
        NFSaveResult SaveStructureNode(string EnginePostfix, Guid RepositoryGuid, NFStructureNode Node, bool DeepSave = true, List<NFNode> SyncCopies = null, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true);
        /// <summary>
        /// Batch save that also takes a ProjectGuid, which SaveRelationColumns and SaveListItems do
        /// not.
        /// </summary>
        NFSaveResult SaveStructureNodes(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, IEnumerable<NFStructureNode> Nodes, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true);
        bool DeleteStructureNode(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid);
        /// <summary>
        /// Starts from a ProjectGuid rather than a parent node. Every flag defaults to false.
        /// </summary>
        IList<NFStructureNode> GetRootNodes(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, bool WithChildren = false, bool WithRelationColumns = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false);
        /// <summary>
        /// Takes the parent node by Guid and returns its children, with the same false-by-default
        /// flags as GetRootNodes.
        /// </summary>
        IList<NFStructureNode> GetStructureNodeChildren(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid, bool WithChildren = false, bool WithRelationColumns = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false);
        /// <summary>
        /// Returns only an int count, so callers can check for children without loading any node
        /// objects.
        /// </summary>
        int GetStructureNodeChildrenCount(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid);
        /// <summary>
        /// WithLinkNodes is the only flag here that defaults to true; every other flag defaults to
        /// false.
        /// </summary>
        NFStructureNode GetStructureNode(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid, bool Recursive = false, bool WithChildren = false, bool WithRelationColumns = false, bool WithItems = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithDocumentLinks = false, bool WithTags = false, bool WithLinkNodes = true);
        /// <summary>
        /// Takes a list of Guids and returns a list of nodes, with the same false-by-default flags.
        /// </summary>
        IList<NFStructureNode> GetStructureNodesById(string EnginePostfix, Guid RepositoryGuid, IList<Guid> StructureNodeGuidList, bool Recursive = false, bool WithChildren = false, bool WithRelationColumns = false, bool WithItems = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false);
        /// <summary>
        /// Target repository, project and parent object are passed separately from the source
        /// repository. NewSortIndex defaults to -1, TitlePrefix to an empty string, and AsLink,
        /// AsHyperlink and CreateOwnDocumentCopy to false. DeepCopy has no default and must be
        /// given.
        /// </summary>
        Guid CopyStructureNode(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid, Guid TargetRepositoryGuid, Guid TargetProjectGuid, NFNode TargetParentObject, bool DeepCopy, int NewSortIndex = -1, string TitlePrefix = "", bool AsLink = false, bool AsHyperlink = false, bool CreateOwnDocumentCopy = false);
        /// <summary>
        /// The parent is passed as an NFStructureNode object, not a Guid. Deep has no default. A
        /// Guid is returned.
        /// </summary>
        Guid ConvertStructureNodeToListItem(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid, NFStructureNode ParentStructureNode, bool Deep);

        IList<NFStructureNode> GetSyncGroupStructureNodes(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, Guid SyncGroupGuid);
        bool HasAnyLinkDescendants(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid);
        /// <summary>
        /// WhereExpression is a LINQ expression tree over NFStructureNode, and OrderByMap pairs a
        /// string key with a bool. The context object is given by Guid and type, next to the
        /// ProjectGuid.
        /// </summary>
        IList<NFStructureNode> QueryStructureNodes(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid,
            Guid ContextDomainObjectGuid, NFDomainObjectType ContextDomainObjectType,
            System.Linq.Expressions.Expression<Func<NFStructureNode, bool>> WhereExpression, Dictionary<string, bool> OrderByMap,
            bool WithRelationColumns = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false);
        /// <summary>
        /// Takes the same filter and ordering inputs as QueryStructureNodes plus a
        /// QueryResultNodeGuid, but returns an int instead of the nodes.
        /// </summary>
        int UpdatePersistentQueryResultForStructureNodes(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, Guid QueryResultNodeGuid,
            Guid ContextDomainObjectGuid, NFDomainObjectType ContextDomainObjectType,
            System.Linq.Expressions.Expression<Func<NFStructureNode, bool>> WhereExpression, Dictionary<string, bool> OrderByMap);

        /// <summary>
        /// Each element pairs an int with a Guid, unlike GetPathBottomUp, which yields bare Guids.
        /// </summary>
        IEnumerable<Tuple<int, Guid>> GetStructureNodePathBottomUp(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid);

        /// <summary>
        /// DeepSave and both flags default to true, matching SaveProject without
        /// ForceSaveOfLocalObject.
        /// </summary>
        NFSaveResult SaveRelationColumn(string EnginePostfix, Guid RepositoryGuid, NFRelationColumn Column, bool DeepSave = true, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true);
        NFSaveResult SaveRelationColumns(string EnginePostfix, Guid RepositoryGuid, IEnumerable<NFRelationColumn> RelationColumns, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true);
        bool DeleteRelationColumn(string EnginePostfix, Guid RepositoryGuid, Guid RelationColumnGuid);
        /// <summary>
        /// GetProjectRelationColumns and GetStructureNodeRelationColumns differ only in whether the
        /// owner Guid is a project or a structure node. Neither takes load flags.
        /// </summary>
        IList<NFRelationColumn> GetProjectRelationColumns(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid);
        IList<NFRelationColumn> GetStructureNodeRelationColumns(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid);
        /// <summary>
        /// All three flags default to false.
        /// </summary>
        NFRelationColumn GetRelationColumn(string EnginePostfix, Guid RepositoryGuid, Guid RelationColumnGuid, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithTags = false);

        /// <summary>
        /// Same parameter shape as SaveStructureNode, including the optional null SyncCopies list.
        /// </summary>
        NFSaveResult SaveListItem(string EnginePostfix, Guid RepositoryGuid, NFListItem ListItem, bool DeepSave = true, List<NFNode> SyncCopies = null, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true);
        NFSaveResult SaveListItems(string EnginePostfix, Guid RepositoryGuid, IEnumerable<NFListItem> ListItems, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true);
        bool DeleteListItem(string EnginePostfix, Guid RepositoryGuid, Guid ListItemGuid);
        /// <summary>
        /// Takes no load flags, while GetListItems takes the same relation column Guid together
        /// with Recursive and content flags that all default to false.
        /// </summary>
        IList<NFListItem> GetRelationColumnItems(string EnginePostfix, Guid RepositoryGuid, Guid RelationColumnGuid);
        IList<NFListItem> GetListItemChildren(string EnginePostfix, Guid RepositoryGuid, Guid ListItemGuid);
        NFListItem GetListItem(string EnginePostfix, Guid RepositoryGuid, Guid ListItemGuid, bool Recursive = false, bool WithChildren = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithDocumentLinks = false, bool WithTags = false);
        IList<NFListItem> GetListItems(string EnginePostfix, Guid RepositoryGuid, Guid ReleationColumnGuid, bool Recursive = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithDocumentLinks = false, bool WithTags = false);
        IList<NFListItem> GetListItemsById(string EnginePostfix, Guid RepositoryGuid, IList<Guid> ListItemGuidList, bool WithChildren = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false);
        /// <summary>
        /// Same parameters and defaults as CopyStructureNode, applied to a list item.
        /// </summary>
        Guid CopyListItem(string EnginePostfix, Guid RepositoryGuid, Guid ListItemGuid, Guid TargetRepositoryGuid, Guid TargetProjectGuid, NFNode TargetParentObject, bool DeepCopy, int NewSortIndex = -1, string TitlePrefix = "", bool AsLink = false, bool AsHyperlink = false, bool CreateOwnDocumentCopy = false);
        /// <summary>
        /// Mirror of ConvertStructureNodeToListItem. The parent is passed as an NFStructureNode
        /// object and Deep has no default.
        /// </summary>
        Guid ConvertListItemToStructureNode(string EnginePostfix, Guid RepositoryGuid, Guid ListItemGuid, NFStructureNode ParentStructureNode, bool Deep);

        Guid GetParentStructureNodeId(string EnginePostfix, Guid RepositoryGuid, Guid ListItemGuid);
        /// <summary>
        /// Batch form of GetParentStructureNodeId: it takes many list item Guids and returns a
        /// dictionary from Guid to Guid.
        /// </summary>
        IDictionary<Guid, Guid> GetParentStructureNodeMap(string EnginePostfix, Guid RepositoryGuid, IEnumerable<Guid> ListItemGuids);

        IList<NFListItem> GetSyncGroupListItems(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, Guid SyncGroupGuid);
        /// <summary>
        /// Unlike QueryStructureNodes, Recursive is a parameter here and defaults to true. The
        /// content flags still default to false.
        /// </summary>
        IList<NFListItem> QueryListItems(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid,
            Guid ContextDomainObjectGuid, NFDomainObjectType ContextDomainObjectType,
            System.Linq.Expressions.Expression<Func<NFListItem, bool>> WhereExpression, Dictionary<string, bool> OrderByMap,
            bool Recursive = true,
            bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false);
        /// <summary>
        /// List-item counterpart of UpdatePersistentQueryResultForStructureNodes, returning an int.
        /// </summary>
        int UpdatePersistentQueryResultForListItems(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, Guid QueryResultNodeGuid,
            Guid ContextDomainObjectGuid, NFDomainObjectType ContextDomainObjectType,
            System.Linq.Expressions.Expression<Func<NFListItem, bool>> WhereExpression, Dictionary<string, bool> OrderByMap);

        IEnumerable<Tuple<int, Guid>> GetListItemPathBottomUp(string EnginePostfix, Guid RepositoryGuid, Guid ListItemGuid);

        NFSaveResult SaveAnnotation(string EnginePostfix, Guid RepositoryGuid, NFAnnotation Annotation, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true);
        NFSaveResult SaveAnnotations(string EnginePostfix, Guid RepositoryGuid, IEnumerable<NFAnnotation> Annotations, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true);
        bool DeleteAnnotation(string EnginePostfix, Guid RepositoryGuid, Guid AnnotationGuid);
        /// <summary>
        /// Returns a single bool for the whole list, not a result per annotation.
        /// </summary>
        bool DeleteAnnotations(string EnginePostfix, Guid RepositoryGuid, IList<Guid> AnnotationGuidList);
        IList<NFAnnotation> GetAnnotations(string EnginePostfix, Guid RepositoryGuid, Guid NodeGuid);
        NFAnnotation GetAnnotation(string EnginePostfix, Guid RepositoryGuid, Guid AnnotationGuid);
        IList<NFAnnotation> GetAnnotationsById(string EnginePostfix, Guid RepositoryGuid, IList<Guid> AnnotationGuidList);

        NFSaveResult SaveDocument(string EnginePostfix, Guid RepositoryGuid, NFDocument Document, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true);
        bool DeleteDocument(string EnginePostfix, Guid RepositoryGuid, Guid DocumentGuid);
        bool DeleteDocumentsForProject(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid);
        /// <summary>
        /// WithFiles defaults to true, so a bare call asks for files as well.
        /// </summary>
        IList<NFDocument> GetAllDocuments(string EnginePostfix, Guid RepositoryGuid, bool WithFiles = true);
        /// <summary>
        /// All three flags default to true, like GetDomainObject.
        /// </summary>
        NFDocument GetDocument(string EnginePostfix, Guid RepositoryGuid, Guid DocumentGuid, bool WithAnnotations = true, bool WithAuthorizationContexts = true, bool WithTags = true);
        NFDocument GetDocumentForFile(string EnginePostfix, Guid RepositoryGuid, Guid FileGuid);
        /// <summary>
        /// ByAttachments defaults to false and WithFiles defaults to true.
        /// </summary>
        IList<NFDocument> GetDocumentsForProject(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, bool ByAttachments = false, bool WithFiles = true);
        IList<NFDocument> GetDocumentsById(string EnginePostfix, Guid RepositoryGuid, IList<Guid> DocumentGuidList);

        /// <summary>
        /// Attachment saves have no UpdateFulltextIndex parameter, unlike the other saves. The
        /// batch form takes an IList rather than an IEnumerable.
        /// </summary>
        NFSaveResult SaveAttachment(string EnginePostfix, Guid RepositoryGuid, NFAttachment Attachment, bool ShowConcurrencyAccessDialog = true);
        NFSaveResult SaveAttachments(string EnginePostfix, Guid RepositoryGuid, IList<NFAttachment> Attachments, bool ShowConcurrencyAccessDialog = true);
        bool DeleteAttachment(string EnginePostfix, Guid RepositoryGuid, Guid AttachmentGuid);
        IList<NFAttachment> GetAllAttachments(string EnginePostfix, Guid RepositoryGuid);
        IList<NFAttachment> GetAttachments(string EnginePostfix, Guid RepositoryGuid, Guid NodeGuid);
        IList<NFAttachment> GetAttachmentsForDocument(string EnginePostfix, Guid RepositoryGuid, Guid DocumentGuid);
        IList<NFAttachment> GetAttachmentsForProject(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid);
        IList<NFAttachment> GetAttachmentsForStructureNode(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid);
        /// <summary>
        /// Recursive variant of GetAttachmentsForStructureNode. It takes the same single structure
        /// node Guid.
        /// </summary>
        IList<NFAttachment> GetAttachmentsForStructureNodeRecursive(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid);
        /// <summary>
        /// Matches on an NFAttachmentType together with a Uri string rather than on a Guid.
        /// </summary>
        IList<NFAttachment> GetAttachmentsByTypeAndUri(string EnginePostfix, Guid RepositoryGuid, NFAttachmentType Type, string Uri);

        NFSaveResult SaveFile(string EnginePostfix, Guid RepositoryGuid, NFFile File, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true);
        NFSaveResult SaveFiles(string EnginePostfix, Guid RepositoryGuid, IList<NFFile> Files, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true);
        /// <summary>
        /// For one file in one project, returns a dictionary whose keys are node Guids and whose
        /// values are their NFDomainObjectType.
        /// </summary>
        IDictionary<Guid, NFDomainObjectType> GetLinkedNodeGuids(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, Guid FileGuid);
        /// <summary>
        /// Takes a ZetaLongPaths ZlpFileInfo and a FilesBasePath. FoundDocument is passed by ref,
        /// so the call can replace the caller's document reference in addition to returning the
        /// bool.
        /// </summary>
        bool FileUploadNeccessary(string EnginePostfix, Guid RepositoryGuid, ZetaLongPaths.ZlpFileInfo FInfo, Guid ProjectGuid, string FilesBasePath, ref NFDocument FoundDocument);

        bool FileExists(string EnginePostfix, Guid RepositoryGuid, string Name, string Extension);
        /// <summary>
        /// Name and extension are passed as separate strings, as in FileExists.
        /// </summary>
        NFFile GetFileByFilename(string EnginePostfix, Guid RepositoryGuid, string Name, string Extension);

        NFSaveResult SaveTag(string EnginePostfix, Guid RepositoryGuid, NFTag Tag, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true);
        bool DeleteTag(string EnginePostfix, Guid RepositoryGuid, Guid TagGuid);
        bool DeleteTags(string EnginePostfix, Guid RepositoryGuid, IList<Guid> TagGuidList);
        /// <summary>
        /// Takes an NFNode and returns only a bool; no tag collection is returned.
        /// </summary>
        bool GetTags(string EnginePostfix, Guid RepositoryGuid, NFNode Node);
        NFTag GetTag(string EnginePostfix, Guid RepositoryGuid, Guid TagGuid, bool WithAuthorizationContexts = false);

        /// <summary>
        /// Both dictionaries come back through out parameters, each mapping a Guid to a list of
        /// NFTag. The bool return is separate from them.
        /// </summary>
        bool GetAllTags(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, out IDictionary<Guid, IList<NFTag>> FirstLevelTags, out IDictionary<Guid, IList<NFTag>> SecondLevelTags);

        /// <summary>
        /// WithProjectIndependentFiles defaults to true.
        /// </summary>
        IList<NFFulltextIndexInfo> GetFulltextIndexInfosForProject(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, bool WithProjectIndependentFiles = true);
    }
}
