/*
 * Declares the repository data service contract and a sync manager contract. Initialize takes an
 * NFRepository, and the interface groups reads, saves and deletes by object kind: projects,
 * structure nodes, relation columns, list items, annotations, documents and attachments, files,
 * tags, records and fulltext index infos. Most saves take an NFConcurrencyItemBag by ref and an
 * UpdateFulltextIndex flag that defaults to true. INFSyncManager repeats the parameters and
 * defaults of INFProjectDataService.SyncProjects under the name Synchronize.
 */
using Elvobex.Common;
using Serialize.Linq.Nodes;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using ZetaLongPaths;

namespace Elvobex.DataAccessLayer
{
    #region Repository Controller

    public interface INFRepositoryDataService : INFDataService
    {
        /// <summary>
        /// Settable on its own, separately from the repository passed to Initialize.
        /// </summary>
        NFRepository Repository { get; set; }
        /// <summary>
        /// A settable list of domain objects; GetFailedUpdateNodeInfos below is a separate member
        /// and returns NFNodeInfo values.
        /// </summary>
        List<NFDomainObject> LastFailedUpdateDomainObjects { get; set; }
        string Secret { get; set; }
        /// <summary>
        /// Two separate document service slots. Each has its own setter, so either one can be
        /// replaced without touching the other.
        /// </summary>
        INFDocumentDataService ElvobexDocumentDataService { get; set; }
        INFDocumentDataService FileSystemDocumentDataService { get; set; }

        void Dispose();

        /// <summary>
        /// Returns a string rather than a bool. CreateIfNotExists and ThrowException both default
        /// to true, and Secret defaults to empty.
        /// </summary>
        string Initialize(NFRepository Repository, bool CreateIfNotExists = true, bool ThrowException = true, string Secret = "");

        /// <summary>
        /// Both rights come back as out parameters, so the caller does not need to initialize them;
        /// the method itself returns nothing.
        /// </summary>
        void GetAccessRights(out bool ReadAccess, out bool WriteAccess);

        Guid GetId();

        /// <summary>
        /// Void return, so the outcome of the attempt is not reported through a value;
        /// DbMaintenance defaults to false.
        /// </summary>
        void TryReOpenSqlCeDb(bool DbMaintenance = false);

        void EnableFileWatcher(bool Enable);

        #region Object Operations

        /// <summary>
        /// Takes the object type together with the guid, so the caller must pass the type that
        /// matches the object being checked; GetDomainObject below takes the same pair.
        /// </summary>
        bool DomainObjectExists(Guid ObjectGuid, NFDomainObjectType DomainObjectType);

        NFDomainObject GetDomainObject(Guid ObjectGuid, NFDomainObjectType DomainObjectType);

        /// <summary>
        /// Unlike the typed saves, it has no NFConcurrencyItemBag parameter; it still takes the
        /// fulltext flag.
        /// </summary>
        NFSaveResult SaveDomainObject(NFDomainObject Object, bool UpdateFulltextIndex = true);

        /// <summary>
        /// Takes the whole object, whereas the typed deletes further down take only a guid.
        /// </summary>
        bool DeleteDomainObject(NFDomainObject Object);

        IEnumerable<Guid> GetAllDomainObjectIds(Guid ProjectGuid, NFDomainObjectType DomainObjectType, int MinChildCount = 0);

        /// <summary>
        /// PageNumber and PageSize both default to 0. The same paging pair and a
        /// FilterByNeedsFulltextIndexUpdate flag, defaulting to false, appear on
        /// GetAllNodesForProject, GetAllAnnotations and GetAllAnnotationsForProject.
        /// </summary>
        IEnumerable<NFNode> GetAllNodes(bool FilterByNeedsFulltextIndexUpdate = false, int PageNumber = 0, int PageSize = 0);

        IEnumerable<NFNode> GetAllNodesForProject(Guid ProjectGuid, bool FilterByNeedsFulltextIndexUpdate = false, int PageNumber = 0, int PageSize = 0);

        /// <summary>
        /// The bag is passed by ref, so the implementation can replace the caller's instance as
        /// well as change it. The same bag can be passed on through successive save calls; this
        /// save has no fulltext flag.
        /// </summary>
        NFSaveResult SaveNodes(IEnumerable<NFNode> Nodes, ref NFConcurrencyItemBag ConcurrencyItemBag);

        /// <summary>
        /// Takes the source project guid and a second INFRepositoryDataService as the source, so
        /// the copies can come from another service instance. The structure node and list item
        /// variants follow the same pattern.
        /// </summary>
        bool CreateOwnDocumentCopiesForNode(NFNode Node, IEnumerable<NFAttachment> Attachments, Guid SourceProjectGuid, INFRepositoryDataService SourceRepositoryDataService);

        IEnumerable<NFNodeInfo> GetFailedUpdateNodeInfos();

        #endregion Object Operations

        #region Project Operations

        /// <summary>
        /// Takes no concurrency bag, unlike SaveProject below.
        /// </summary>
        NFSaveResult SaveCompleteProject(NFProject Project, bool UpdateFulltextIndex = true);

        /// <summary>
        /// DeepSave defaults to true, so unless the caller passes false the save is requested as
        /// deep; the structure node, relation column and list item saves use the same default.
        /// </summary>
        NFSaveResult SaveProject(NFProject Project, ref NFConcurrencyItemBag ConcurrencyItemBag, bool DeepSave = true, bool UpdateFulltextIndex = true);

        /// <summary>
        /// Besides the NFSaveResult, error text can come back through the ref ExceptionText, so the
        /// caller must pass an assigned string.
        /// </summary>
        NFSaveResult SaveProjectWithAdoNet(NFProject Project, ref NFConcurrencyItemBag ConcurrencyItemBag, ref string ExceptionText, bool DeepSave = true, bool UpdateFulltextIndex = true);

        bool DeleteProject(Guid ProjectGuid);

        /// <summary>
        /// All eight flags default to false. GetProjectQuick below has the same flags except
        /// Recursive.
        /// </summary>
        NFProject GetProject(Guid ProjectGuid, bool Recursive = false, bool WithRelationColumns = false, bool WithItems = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false);

        NFProject GetProjectQuick(Guid ProjectGuid, bool WithRelationColumns = false, bool WithItems = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false);

        NFProject GetProjectForOpen(Guid ProjectGuid);

        IEnumerable<NFProject> GetProjects();

        Dictionary<Guid, NFNodeInfo> GetAllNodeInfosDepthFirstTopDown(Guid ProjectGuid);

        /// <summary>
        /// Nine include flags, all defaulting to false; GetAllNodeInfosDepthFirstTopDown above
        /// takes only the project guid.
        /// </summary>
        Dictionary<Guid, NFNodeInfo> GetNodeInfosDepthFirstTopDown(Guid ProjectGuid,
                                                bool WithRelationColumns = false,
                                                bool WithItems = false,
                                                bool WithAnnotations = false,
                                                bool WithAuthorizationContexts = false,
                                                bool WithAttachments = false,
                                                bool WithTags = false,
                                                bool WithDocuments = false,
                                                bool WithFiles = false);

        /// <summary>
        /// Maps each key guid to a list of guids for the given project.
        /// </summary>
        Dictionary<Guid, List<Guid>> GetSyncCopyMap(Guid ProjectGuid);

        /// <summary>
        /// Returns bare guids; the structure node and list item path methods further down return
        /// int and Guid pairs instead.
        /// </summary>
        IEnumerable<Guid> GetPathBottomUp(Guid StructureNodeGuid);

        /// <summary>
        /// WithProjectIndependentFiles defaults to true here and on
        /// GetFulltextIndexInfosForProject.
        /// </summary>
        IEnumerable<int> GetDocIdsForProject(Guid ProjectGuid, bool WithProjectIndependentFiles = true);

        int GetObjectCountForProject(Guid ProjectGuid, NFDomainObjectType DomainObjectType);

        bool CleanAndPurgeProject(Guid ProjectGuid);

        #endregion Project Operations

        #region StructureNode Operations

        /// <summary>
        /// Single structure node save with a DeepSave flag; the plural form below has no DeepSave
        /// parameter.
        /// </summary>
        NFSaveResult SaveStructureNode(NFStructureNode Node, ref NFConcurrencyItemBag ConcurrencyItemBag, bool DeepSave = true, bool UpdateFulltextIndex = true);

        NFSaveResult SaveStructureNodes(IEnumerable<NFStructureNode> Nodes , ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true);

        bool DeleteStructureNode(Guid StructureNodeGuid);

        /// <summary>
        /// Every flag defaults to false here, whereas GetStructureNodeChildren below defaults
        /// WithRelationColumns to true.
        /// </summary>
        IEnumerable<NFStructureNode> GetRootNodes(Guid ProjectGuid, bool WithChildren = false, bool WithRelationColumns = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false);

        IEnumerable<NFStructureNode> GetStructureNodeChildren(Guid StructureNodeGuid, bool WithChildren = false, bool WithRelationColumns = true, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false);

        int GetStructureNodeChildrenCount(Guid StructureNodeGuid);

        /// <summary>
        /// WithLinkNodes is the only flag here that defaults to true; all the others default to
        /// false.
        /// </summary>
        NFStructureNode GetStructureNode(Guid StructureNodeGuid, bool Recursive = false, bool WithChildren = false, bool WithRelationColumns = false, bool WithItems = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false, bool WithLinkNodes = true);

        /// <summary>
        /// Takes a list of guids and returns several nodes, with the same include flags as the
        /// single lookup except WithLinkNodes.
        /// </summary>
        IEnumerable<NFStructureNode> GetStructureNodesById(IList<Guid> StructureNodeGuidList, bool Recursive = false, bool WithChildren = false, bool WithRelationColumns = false, bool WithItems = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false);

        bool CreateOwnDocumentCopiesForStructureNode(NFStructureNode StructureNode, Guid SourceProjectGuid, INFRepositoryDataService SourceRepositoryDataService);

        /// <summary>
        /// Selects structure nodes by project and sync group guid; GetSyncGroupListItems does the
        /// same for list items.
        /// </summary>
        IEnumerable<NFStructureNode> GetSyncGroupStructureNodes(Guid ProjectGuid, Guid SyncGroupGuid);

        /// <summary>
        /// Select all structure nodes which have link nodes below. This is an indicator that a templates or document pool is involved and must be considered in diff-operations.
        /// </summary>
        /// <param name="StructureNodeGuid">Node to look below for link nodes</param>
        /// <returns>Indicator value</returns>
        bool HasAnyLinkDescendants(Guid StructureNodeGuid);

        /// <summary>
        /// Query is an ExpressionNode from Serialize.Linq, the serializable form of a LINQ
        /// expression tree. It is evaluated with a context object given by guid and type, and
        /// ReduceSyncGroups defaults to true.
        /// </summary>
        IEnumerable<NFStructureNode> QueryStructureNodes(Guid ProjectGuid, ExpressionNode Query, Guid ContextDomainObjectGuid, NFDomainObjectType ContextDomainObjectType, bool WithRelationColumns = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false, bool ReduceSyncGroups = true);

        IEnumerable<Tuple<int, Guid>> GetStructureNodePathBottomUp(Guid StructureNodeGuid);

        #endregion StructureNode Operations

        #region RelationColumn Operations

        /// <summary>
        /// Same shape as the structure node saves: a ref bag, DeepSave and the fulltext flag all
        /// default as before.
        /// </summary>
        NFSaveResult SaveRelationColumn(NFRelationColumn Column, ref NFConcurrencyItemBag ConcurrencyItemBag, bool DeepSave = true, bool UpdateFulltextIndex = true);

        NFSaveResult SaveRelationColumns(IEnumerable<NFRelationColumn> RelationColumns, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true);

        bool DeleteRelationColumn(Guid RelationColumnGuid);

        /// <summary>
        /// Relation columns can be listed per project or, on the next method, per structure node.
        /// </summary>
        IEnumerable<NFRelationColumn> GetProjectRelationColumns(Guid ProjectGuid);

        IEnumerable<NFRelationColumn> GetStructureNodeRelationColumns(Guid StructureNodeGuid);

        NFRelationColumn GetRelationColumn(Guid RelationColumnGuid, bool Recursive = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithTags = false);

        #endregion RelationColumn Operations

        #region ListItem Operations

        NFSaveResult SaveListItem(NFListItem ListItem, ref NFConcurrencyItemBag ConcurrencyItemBag, bool DeepSave = true, bool UpdateFulltextIndex = true);

        NFSaveResult SaveListItems(IEnumerable<NFListItem> ListItems, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true);

        bool DeleteListItem(Guid ListItemGuid);

        /// <summary>
        /// Annotations, authorization contexts, attachments and tags all default to true here, the
        /// reverse of most getters in this interface.
        /// </summary>
        IEnumerable<NFListItem> GetRelationColumnItems(Guid RelationColumnGuid, bool WithChildren = false, bool WithAnnotations = true, bool WithAuthorizationContexts = true, bool WithAttachments = true, bool WithTags = true);

        IEnumerable<NFListItem> GetListItemChildren(Guid ListItemGuid);

        NFListItem GetListItem(Guid ListItemGuid, bool Recursive = false, bool WithChildren = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false);

        IEnumerable<NFListItem> GetListItems(Guid ReleationColumnGuid, bool Recursive = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false);

        IEnumerable<NFListItem> GetListItemsById(IList<Guid> ListItemGuidList, bool WithChildren = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false);

        /// <summary>
        /// Single lookup; GetParentStructureNodeMap answers the same question for many list items
        /// in one call, returning a guid-to-guid dictionary.
        /// </summary>
        Guid GetParentStructureNodeId(Guid ListItemGuid);

        IDictionary<Guid, Guid> GetParentStructureNodeMap(IEnumerable<Guid> ListItemGuids);

        bool CreateOwnDocumentCopiesForListItem(NFListItem ListItem, Guid SourceProjectGuid, INFRepositoryDataService SourceRepositoryDataService);

        IEnumerable<NFListItem> GetSyncGroupListItems(Guid ProjectGuid, Guid SyncGroupGuid);

        /// <summary>
        /// Like QueryStructureNodes, but Recursive defaults to true and there are no relation
        /// column flags.
        /// </summary>
        IEnumerable<NFListItem> QueryListItems(Guid ProjectGuid, ExpressionNode Query, Guid ContextDomainObjectGuid, NFDomainObjectType ContextDomainObjectType, bool Recursive = true, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false, bool ReduceSyncGroups = true);

        IEnumerable<Tuple<int, Guid>> GetListItemPathBottomUp(Guid ListItemGuid);

        #endregion ListItem Operations

        #region Annotation Operations

        /// <summary>
        /// Annotation saves take the bag and the fulltext flag but no DeepSave.
        /// </summary>
        NFSaveResult SaveAnnotation(NFAnnotation Annotation, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true);

        NFSaveResult SaveAnnotations(IEnumerable<NFAnnotation> Annotations, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true);

        bool DeleteAnnotation(Guid AnnotationGuid);

        /// <summary>
        /// Batch form of DeleteAnnotation; it returns a single bool for the whole list.
        /// </summary>
        bool DeleteAnnotations(IList<Guid> AnnotationGuidList);

        IEnumerable<NFAnnotation> GetAnnotations(Guid NodeGuid);

        IEnumerable<NFAnnotation> GetAllAnnotations(bool FilterByNeedsFulltextIndexUpdate = false, int PageNumber = 0, int PageSize = 0);

        IEnumerable<NFAnnotation> GetAllAnnotationsForProject(Guid ProjectGuid, bool FilterByNeedsFulltextIndexUpdate = false, int PageNumber = 0, int PageSize = 0);
        

        NFAnnotation GetAnnotation(Guid AnnotationGuid);

        IEnumerable<NFAnnotation> GetAnnotationsById(IList<Guid> AnnotationGuidList);

        #endregion Annotation Operations

        #region Document Operations

        NFSaveResult SaveDocument(NFDocument Document, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true);

        bool DeleteDocument(Guid DocumentGuid);

        bool DeleteDocumentsForProject(Guid ProjectGuid);

        /// <summary>
        /// WithFiles defaults to true and the other three flags to false, whereas GetDocument below
        /// defaults all of its flags to true.
        /// </summary>
        IEnumerable<NFDocument> GetAllDocuments(bool WithFiles = true, bool GetAnnotations = false, bool GetAuthorizationContexts = false, bool GetTags = false);

        NFDocument GetDocument(Guid DocumentGuid, bool WithAnnotations = true, bool WithAuthorizationContexts = true, bool WithTags = true);

        NFDocument GetDocumentForFile(Guid FileGuid);

        /// <summary>
        /// ByAttachments defaults to false; the other flags use the same defaults as
        /// GetAllDocuments.
        /// </summary>
        IEnumerable<NFDocument> GetDocumentsForProject(Guid ProjectGuid, bool ByAttachments = false, bool WithFiles = true, bool GetAnnotations = false, bool GetAuthorizationContexts = false, bool GetTags = false);

        IEnumerable<NFDocument> GetDocumentsById(IList<Guid> DocumentGuidList);

        /// <summary>
        /// Check-out records a user and a host and returns an NFSaveResult through the same ref bag
        /// as the saves; check-in takes only the document guid.
        /// </summary>
        NFSaveResult CheckOutDocument(Guid DocumentGuid, string User, string Host, ref NFConcurrencyItemBag ConcurrencyItemBag);

        NFSaveResult CheckInDocument(Guid DocumentGuid, ref NFConcurrencyItemBag ConcurrencyItemBag);

        /// <summary>
        /// Attachment saves take the bag but, unlike most saves, no fulltext flag.
        /// </summary>
        NFSaveResult SaveAttachment(NFAttachment Attachment, ref NFConcurrencyItemBag ConcurrencyItemBag);

        NFSaveResult SaveAttachments(IEnumerable<NFAttachment> Attachments, ref NFConcurrencyItemBag ConcurrencyItemBag);

        bool DeleteAttachment(Guid AttachmentGuid);

        IEnumerable<NFAttachment> GetAllAttachments();

        IEnumerable<NFAttachment> GetAttachments(Guid NodeGuid);

        IEnumerable<NFAttachment> GetAttachmentsForDocument(Guid DocumentGuid);

        IEnumerable<NFAttachment> GetAttachmentsForProject(Guid ProjectGuid);

        IEnumerable<NFAttachment> GetAttachmentsForStructureNode(Guid StructureNodeGuid);

        IEnumerable<NFAttachment> GetAttachmentsForStructureNodeRecursive(Guid StructureNodeGuid);

        /// <summary>
        /// Looks attachments up by an NFAttachmentType plus a Uri string rather than by guid.
        /// </summary>
        IEnumerable<NFAttachment> GetAttachmentsByTypeAndUri(NFAttachmentType Type, string Uri);
        #endregion Document Operations

        #region File Operations

        NFSaveResult SaveFile(NFFile File, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true);

        NFSaveResult SaveFiles(IEnumerable<NFFile> Files, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true);

        /// <summary>
        /// Each linked node guid comes with its NFDomainObjectType, so callers get the kind of each
        /// node along with its id.
        /// </summary>
        IDictionary<Guid, NFDomainObjectType> GetLinkedNodeGuids(Guid ProjectGuid, Guid FileGuid);

        /// <summary>
        /// Takes a long-path ZlpFileInfo plus the base path. FoundDocument is passed by ref, so the
        /// implementation can hand a matching document back alongside the bool.
        /// </summary>
        bool FileUploadNeccessary(ZlpFileInfo FInfo, Guid ProjectGuid, string FilesBasePath, ref NFDocument FoundDocument);

        /// <summary>
        /// Name and extension are passed as separate strings here and in GetFileByFilename.
        /// </summary>
        bool FileExists(string Name, string Extension);

        NFFile GetFileByFilename(string Name, string Extension);

        #endregion File Operations
        #region Tag Operations

        NFSaveResult SaveTag(NFTag Tag, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true);

        bool DeleteTag(Guid TagGuid);

        bool DeleteTags(IList<Guid> TagGuidList);

        /// <summary>
        /// Tags are selected by an object type plus a node guid, not by guid alone.
        /// </summary>
        IEnumerable<NFTag> GetTags(NFDomainObjectType DomainObjectType, Guid NodeGuid);

        NFTag GetTag(Guid TagGuid, bool WithAuthorizationContexts = false);
        #endregion Tag Operations

        #region Record Operations
        /// <summary>
        /// Records take the same ref bag and fulltext flag as the other typed saves.
        /// </summary>
        NFSaveResult SaveRecord(NFRecord Record, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true);

        #endregion Record Operations
        #region Fulltextindex Operations
        /// <summary>
        /// No concurrency bag and no fulltext flag, unlike the domain object saves.
        /// </summary>
        NFSaveResult SaveFulltextIndexInfos(IEnumerable<NFFulltextIndexInfo> FulltextIndexInfos);

        bool DeleteFulltextIndexInfos(IList<Guid> DomainObjectIGuidList);

        IEnumerable<NFFulltextIndexInfo> GetFulltextIndexInfos(IList<Guid> DomainObjectIGuidList);

        IEnumerable<NFFulltextIndexInfo> GetFulltextIndexInfosForProject(Guid ProjectGuid, bool WithProjectIndependentFiles = true);

        #endregion Fulltextindex Operations
    }
    #endregion #region Repository Controller

    #region Synchronization

    public interface INFSyncManager
    {
        /// <summary>
        /// Synchronizes the local project with the remote project
        /// </summary>
        /// <param name="LocalRepositoryGuid">Guid of the local repository</param>
        /// <param name="LocalProjectGuid">Guid of the local project to synchronize</param>
        /// <param name="RemoteRepositoryGuid">Guid of the remote repository</param>
        /// <param name="RemoteProjectGuid">Guid of the remote project to synchronize</param>
        /// <param name="LocalProjectExists">True if the project already exists in the local repository</param>
        /// <param name="RemoteProjectExists">True if the project already exists in the remote repository</param>
        /// <param name="LocalIsMergeMaster">True if overlapping remote datasets shall be overwritten</param>
        /// <param name="LocalSecret">Secret of the local repository, if NULL local secret is not checked</param>
        /// <param name="RemoteSecret">Secret of the remote repository, if NULL remote secret is not checked</param>
        /// <returns></returns>
        NFSyncResult Synchronize(Guid LocalRepositoryGuid,
                                    Guid LocalProjectGuid,
                                    Guid RemoteRepositoryGuid,
                                    Guid RemoteProjectGuid,
                                    bool LocalProjectExists,
                                    bool RemoteProjectExists,
                                    bool LocalIsMergeMaster = true,
                                    string LocalSecret = "",
                                    string RemoteSecret = "");

        /// <summary>
        /// Takes no arguments, so it cannot name which Synchronize call to stop.
        /// </summary>
        void CancelSynchronization();
    }

    #endregion Synchronization
}
