/*
 * Declares the WCF duplex contract through which a client reads, saves, copies, converts, queries
 * and deletes what a repository holds: projects, nodes, structure nodes, relation columns, list
 * items, annotations, documents, attachments, files, tags and fulltext index infos. Most
 * operations name their target repository by a Guid as first argument; Initialize and TryToConnect
 * take an NFRepository instead, and LoadAvailableRepositories and ReOpenSqlCeRepositories take no
 * repository at all. Saves answer with an NFSaveResult, and most save, copy and convert calls also
 * pass an NFConcurrencyItemBag by ref so the bag the service leaves behind comes back to the
 * caller. The second, empty interface carries the same contract name and callback contract, so
 * both map to one WCF contract.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Elvobex.Common;
using Serialize.Linq.Nodes;

namespace Elvobex.BusinessLayer.ApplicationServices
{
	/// <summary>
	/// Because the contract names a callback contract, a channel to it must be duplex and the
	/// client must supply an INFApplicationServiceCallback implementation when opening it. Every
	/// operation declares NFApplicationServiceFault as a fault contract, so faults of that type
	/// reach the client typed while any other exception arrives as an untyped fault. Operation and
	/// parameter names become message names on the wire, so renaming one breaks clients built
	/// against the current names; no operation sets an explicit Name, so each method name must stay
	/// unique.
	/// </summary>
	[ServiceContract(CallbackContract = typeof(INFApplicationServiceCallback))]
	public interface INFRepositoryService
	{
		#region Repo

		/// <summary>
		/// C# default values here bind at the call site, and only for calls compiled against this
		/// interface type; a generated proxy or any other client does not inherit them and sends
		/// whatever it passes.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		string Initialize(NFRepository Repository,
			bool CreateIfNotExists = true,
			bool ThrowException = true,
			string Secret = "");

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		string GetSecret(Guid RepositoryGuid);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		string TryToConnect(NFRepository Repository);

		/// <summary>
		/// WCF carries both out flags back in the reply message, so the caller sees them only after
		/// the call returns; if the call faults, the caller gets an exception and no usable values.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		void GetAccessRights(
			Guid RepositoryGuid,
			out bool ReadAccess,
			out bool WriteAccess);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		Guid GetId(Guid RepositoryGuid);

		/// <summary>
		/// None of the void operations is marked one-way, so the caller still blocks until the
		/// service replies, and a fault raised by the service surfaces as an exception on the
		/// client.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		void LoadAvailableRepositories();

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		void RemoveRepositoryInstance(Guid RepositoryGuid);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		void ReOpenSqlCeRepositories(bool DbMaintenance = false);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		void EnableFileWatcher(Guid RepositoryGuid, bool Enable);

		#endregion

		#region DomainObject

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		bool DomainObjectExists(Guid RepositoryGuid, Guid ObjectGuid, NFDomainObjectType DomainObjectType);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFDomainObject GetDomainObject(Guid RepositoryGuid, Guid ObjectGuid, NFDomainObjectType DomainObjectType);

		/// <summary>
		/// Unlike the type-specific saves below, this generic save takes no concurrency bag, so
		/// nothing comes back to the caller through a ref argument.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFSaveResult SaveDomainObject(Guid RepositoryGuid, NFDomainObject Object, bool UpdateFulltextIndex = true);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		bool DeleteDomainObject(Guid RepositoryGuid, NFDomainObject Object);

		#endregion

		#region Node

		/// <summary>
		/// The filter flag and the two paging values are passed through unchanged;
		/// GetAllNodesForProject, GetAllAnnotations and GetAllAnnotationsForProject take the same
		/// three, so a caller paging one of these sets can page the others the same way.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFNode> GetAllNodes(Guid RepositoryGuid, bool FilterByNeedsFulltextIndexUpdate = false, int PageNumber = 0, int PageSize = 0);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFNode> GetAllNodesForProject(Guid RepositoryGuid, Guid ProjectGuid, bool FilterByNeedsFulltextIndexUpdate = false, int PageNumber = 0, int PageSize = 0);

		/// <summary>
		/// The bag travels to the service and the value the service holds at the end of the call is
		/// serialized back and assigned to the caller's variable, replacing the caller's instance
		/// rather than updating it in place. The same holds for every ref bag in this contract.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFSaveResult SaveNodes(Guid RepositoryGuid, IEnumerable<NFNode> Nodes, ref NFConcurrencyItemBag ConcurrencyItemBag);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFNodeInfo> GetFailedUpdateNodeInfos(Guid RepositoryGuid);

		#endregion

		#region Project

		/// <summary>
		/// All eight flags default to false for callers compiled against this interface, so a
		/// caller that wants any of the named parts has to pass true for it explicitly.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFProject GetProject(Guid RepositoryGuid, Guid ProjectGuid, bool Recursive = false, bool WithRelationColumns = false, bool WithItems = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithDocumentLinks = false, bool WithTags = false);

		/// <summary>
		/// Takes the same flags as GetProject except Recursive, so a call moved from GetProject to
		/// this one loses that switch.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFProject GetProjectQuick(Guid RepositoryGuid, Guid ProjectGuid, bool WithRelationColumns = false, bool WithItems = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithDocumentLinks = false, bool WithTags = false);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFProject GetProjectForOpen(Guid RepositoryGuid, Guid ProjectGuid);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFProject> GetProjects(Guid RepositoryGuid);

		/// <summary>
		/// Unlike SaveProject, this save takes neither a concurrency bag nor a DeepSave flag; only
		/// the fulltext flag is left to the caller.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFSaveResult SaveCompleteProject(Guid RepositoryGuid, NFProject Project, bool UpdateFulltextIndex = true);

		/// <summary>
		/// DeepSave and UpdateFulltextIndex both default to true, and the same pair with the same
		/// defaults recurs on SaveStructureNode, SaveRelationColumn and SaveListItem.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFSaveResult SaveProject(Guid RepositoryGuid, NFProject Project, ref NFConcurrencyItemBag ConcurrencyItemBag, bool DeepSave = true, bool UpdateFulltextIndex = true);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		bool DeleteProject(Guid RepositoryGuid, Guid ProjectGuid);

		/// <summary>
		/// Source and target repositories are separate arguments, and the call answers with a
		/// single Guid.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		Guid CreateDeepCopyOfProject(Guid RepositoryGuid, Guid ProjectGuid, Guid TargetRepositoryGuid);

		#endregion

		#region Sync

		/// <summary>
		/// The reply maps each key Guid to a list of Guids; WCF serializes it as a key-value
		/// collection and the client receives a new dictionary.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		Dictionary<Guid, List<Guid>> GetSyncCopyMap(Guid RepositoryGuid, Guid ProjectGuid);

		#endregion

		#region Address

		/// <summary>
		/// Returns bare Guids, whereas GetStructureNodePathBottomUp and GetListItemPathBottomUp
		/// pair each Guid with an int.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<Guid> GetPathBottomUp(Guid RepositoryGuid, Guid StructureNodeGuid);

		#endregion

		#region OverviewSearch	

		/// <summary>
		/// The only operation here that returns ids as ints rather than Guids.
		/// WithProjectIndependentFiles defaults to true, matching GetFulltextIndexInfosForProject.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<int> GetDocIdsForProject(Guid RepositoryGuid, Guid ProjectGuid, bool WithProjectIndependentFiles = true);

		#endregion

		#region ProjectCleanup

		/// <summary>
		/// Counts one domain object type per call, so counting several types takes one round trip
		/// for each.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		int GetObjectCountForProject(Guid RepositoryGuid, Guid ProjectGuid, NFDomainObjectType DomainObjectType);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		bool CleanAndPurgeProject(Guid RepositoryGuid, Guid ProjectGuid);

		#endregion

		#region StructureNode

		/// <summary>
		/// The batch form below has no DeepSave parameter, so a deep save is only available one
		/// node at a time; the same split holds for relation columns and list items.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFSaveResult SaveStructureNode(Guid RepositoryGuid, NFStructureNode Node, ref NFConcurrencyItemBag ConcurrencyItemBag, bool DeepSave = true, bool UpdateFulltextIndex = true);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFSaveResult SaveStructureNodes(Guid RepositoryGuid, IEnumerable<NFStructureNode> Nodes, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true);
		
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		bool DeleteStructureNode(Guid RepositoryGuid, Guid StructureNodeGuid);

		/// <summary>
		/// All six flags default to false here, while GetStructureNodeChildren defaults
		/// WithAuthorizationContexts, WithAttachments and WithTags to true. A caller switching
		/// between the two without naming the flags gets different default arguments.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFStructureNode> GetRootNodes(Guid RepositoryGuid, Guid ProjectGuid, bool WithChildren = false, bool WithRelationColumns = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFStructureNode> GetStructureNodeChildren(Guid RepositoryGuid, Guid StructureNodeGuid, bool WithChildren = false, bool WithRelationColumns = false, bool WithAnnotations = false, bool WithAuthorizationContexts = true, bool WithAttachments = true, bool WithTags = true);
		
		/// <summary>
		/// Returns only a count, so a caller can size a child list without transferring the
		/// children themselves.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		int GetStructureNodeChildrenCount(Guid RepositoryGuid, Guid StructureNodeGuid);

		/// <summary>
		/// WithLinkNodes is the only flag in this signature that defaults to true; the other ten
		/// default to false.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFStructureNode GetStructureNode(Guid RepositoryGuid, Guid StructureNodeGuid, bool Recursive = false, bool WithChildren = false, bool WithRelationColumns = false, bool WithItems = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithDocumentLinks = false, bool WithTags = false, bool WithLinkNodes = true);

		/// <summary>
		/// The Guid list is serialized into the request, so the whole list is sent in one message.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFStructureNode> GetStructureNodesById(Guid RepositoryGuid, IList<Guid> StructureNodeGuidList, bool Recursive = false, bool WithChildren = false, bool WithRelationColumns = false, bool WithItems = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithDocumentLinks = false, bool WithTags = false);

		/// <summary>
		/// The target parent is given by its Guid together with its NFDomainObjectType.
		/// NewSortIndex defaults to -1 and TitlePrefix to an empty string. CopyListItem takes the
		/// same parameters in the same order, so a change to one signature usually belongs in both.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		Guid CopyStructureNode(Guid RepositoryGuid, Guid StructureNodeGuid, Guid TargetRepositoryGuid,
			Guid TargetProjectGuid, Guid TargetParentGuid, NFDomainObjectType TargetParentDomainObjectType,
			bool DeepCopy, ref NFConcurrencyItemBag ConcurrencyItemBag, int NewSortIndex = -1, string TitlePrefix = "",
			bool AsLink = false, bool AsHyperlink = false, bool CreateOwnDocumentCopy = false);

		/// <summary>
		/// Counterpart of ConvertListItemToStructureNode; both take a Deep flag and the concurrency
		/// bag by ref, and both return a single Guid.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		Guid ConvertStructureNodeToListItem(Guid RepositoryGuid, Guid StructureNodeGuid, bool Deep, ref NFConcurrencyItemBag ConcurrencyItemBag);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFStructureNode> GetSyncGroupStructureNodes(Guid RepositoryGuid, Guid ProjectGuid, Guid SyncGroupGuid);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		bool HasAnyLinkDescendants(Guid RepositoryGuid, Guid StructureNodeGuid);

		/// <summary>
		/// The query arrives as a Serialize.Linq ExpressionNode, which is a serializable form of a
		/// LINQ expression tree that the client builds from an expression and the service turns
		/// back into one. OrderByMap pairs string keys with bool values.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFStructureNode> QueryStructureNodes(Guid RepositoryGuid, Guid ProjectGuid, Guid ContextDomainObjectGuid, NFDomainObjectType ContextDomainObjectType, ExpressionNode Query, Dictionary<string, bool> OrderByMap, bool WithRelationColumns = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithDocumentLinks = false, bool WithTags = false);
		
		/// <summary>
		/// Takes the same query, context and ordering arguments as QueryStructureNodes plus
		/// QueryResultNodeGuid, but returns only an int instead of the nodes.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		int UpdatePersistentQueryResultForStructureNodes(Guid RepositoryGuid, Guid ProjectGuid, Guid QueryResultNodeGuid, Guid ContextDomainObjectGuid, NFDomainObjectType ContextDomainObjectType, ExpressionNode Query, Dictionary<string, bool> OrderByMap);

		/// <summary>
		/// Each element pairs an int with a Guid; GetListItemPathBottomUp returns the same shape.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<Tuple<int, Guid>> GetStructureNodePathBottomUp(Guid RepositoryGuid, Guid StructureNodeGuid);

		#endregion

		#region RelationColumn

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFSaveResult SaveRelationColumn(Guid RepositoryGuid, NFRelationColumn Column, ref NFConcurrencyItemBag ConcurrencyItemBag, bool DeepSave = true, bool UpdateFulltextIndex = true);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFSaveResult SaveRelationColumns(Guid RepositoryGuid, IEnumerable<NFRelationColumn> RelationColumns, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true);
		
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		bool DeleteRelationColumn(Guid RepositoryGuid, Guid RelationColumnGuid);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFRelationColumn> GetProjectRelationColumns(Guid RepositoryGuid, Guid ProjectGuid);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFRelationColumn> GetStructureNodeRelationColumns(Guid RepositoryGuid, Guid StructureNodeGuid);

		[OperationContract] 
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFRelationColumn GetRelationColumn(Guid RepositoryGuid, Guid RelationColumnGuid, bool Recursive = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithTags = false);

		#endregion

		#region ListItem

		/// <summary>
		/// DeepSave and UpdateFulltextIndex both default to true for calls through this interface.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFSaveResult SaveListItem(Guid RepositoryGuid, NFListItem ListItem, ref NFConcurrencyItemBag ConcurrencyItemBag, bool DeepSave = true, bool UpdateFulltextIndex = true);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFSaveResult SaveListItems(Guid RepositoryGuid, IEnumerable<NFListItem> ListItems, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true);
		
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		bool DeleteListItem(Guid RepositoryGuid, Guid ListItemGuid);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFListItem> GetRelationColumnItems(Guid RepositoryGuid, Guid RelationColumnGuid);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFListItem> GetListItemChildren(Guid RepositoryGuid, Guid ListItemGuid);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFListItem GetListItem(Guid RepositoryGuid, Guid ListItemGuid, bool Recursive = false, bool WithChildren = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithDocumentLinks = false, bool WithTags = false);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFListItem> GetListItems(Guid RepositoryGuid, Guid ReleationColumnGuid, bool Recursive = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithDocumentLinks = false, bool WithTags = false);

		/// <summary>
		/// Offers WithAttachments, whereas GetListItem and GetListItems offer WithDocumentLinks;
		/// the flag sets of the single and batch reads differ.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFListItem> GetListItemsById(Guid RepositoryGuid, IList<Guid> ListItemGuidList, bool WithChildren = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false);

		/// <summary>
		/// Mirrors CopyStructureNode parameter for parameter, including the -1 default for
		/// NewSortIndex.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		Guid CopyListItem(Guid RepositoryGuid, Guid ListItemGuid, Guid TargetRepositoryGuid,
			Guid TargetProjectGuid, Guid TargetParentGuid, NFDomainObjectType TargetParentDomainObjectType,
			bool DeepCopy, ref NFConcurrencyItemBag ConcurrencyItemBag, int NewSortIndex = -1, string TitlePrefix = "",
			bool AsLink = false, bool AsHyperlink = false, bool CreateOwnDocumentCopy = false);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		Guid ConvertListItemToStructureNode(Guid RepositoryGuid, Guid ListItemGuid, bool Deep, ref NFConcurrencyItemBag ConcurrencyItemBag);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		Guid GetParentStructureNodeId(Guid RepositoryGuid, Guid ListItemGuid);

		/// <summary>
		/// Batch form of GetParentStructureNodeId: one request carries all the list item Guids and
		/// the reply is a single Guid-to-Guid dictionary.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IDictionary<Guid, Guid> GetParentStructureNodeMap(Guid RepositoryGuid, IEnumerable<Guid> ListItemGuids);
		
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFListItem> GetSyncGroupListItems(Guid RepositoryGuid, Guid ProjectGuid, Guid SyncGroupGuid);

		/// <summary>
		/// Recursive defaults to true here, while QueryStructureNodes has no Recursive parameter at
		/// all.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFListItem> QueryListItems(Guid RepositoryGuid, Guid ProjectGuid, Guid ContextDomainObjectGuid, NFDomainObjectType ContextDomainObjectType, ExpressionNode Query, Dictionary<string, bool> OrderByMap, bool Recursive = true, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithDocumentLinks = false, bool WithTags = false);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		int UpdatePersistentQueryResultForListItems(Guid RepositoryGuid, Guid ProjectGuid, Guid QueryResultNodeGuid, Guid ContextDomainObjectGuid, NFDomainObjectType ContextDomainObjectType, ExpressionNode Query, Dictionary<string, bool> OrderByMap);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<Tuple<int, Guid>> GetListItemPathBottomUp(Guid RepositoryGuid, Guid ListItemGuid);
		#endregion

		#region Annotation

		/// <summary>
		/// Annotation saves take no DeepSave flag; only the concurrency bag and
		/// UpdateFulltextIndex.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFSaveResult SaveAnnotation(Guid RepositoryGuid, NFAnnotation Annotation, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true);
		
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFSaveResult SaveAnnotations(Guid RepositoryGuid, IEnumerable<NFAnnotation> Annotations, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true);
		
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		bool DeleteAnnotation(Guid RepositoryGuid, Guid AnnotationGuid);
		
		/// <summary>
		/// A single bool answers for the whole list of Guids, so the reply does not say which
		/// entries it refers to.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		bool DeleteAnnotations(Guid RepositoryGuid, IList<Guid> AnnotationGuidList);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFAnnotation> GetAnnotations(Guid RepositoryGuid, Guid NodeGuid);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFAnnotation> GetAllAnnotations(Guid RepositoryGuid, bool FilterByNeedsFulltextIndexUpdate = false, int PageNumber = 0, int PageSize = 0);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFAnnotation> GetAllAnnotationsForProject(Guid RepositoryGuid, Guid ProjectGuid, bool FilterByNeedsFulltextIndexUpdate = false, int PageNumber = 0, int PageSize = 0);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFAnnotation GetAnnotation(Guid RepositoryGuid, Guid AnnotationGuid);
		
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFAnnotation> GetAnnotationsById(Guid RepositoryGuid, IList<Guid> AnnotationGuidList);

		#endregion

		#region Document

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFSaveResult SaveDocument(Guid RepositoryGuid, NFDocument Document, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true);
		
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		bool DeleteDocument(Guid RepositoryGuid, Guid DocumentGuid);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		bool DeleteDocumentsForProject(Guid RepositoryGuid, Guid ProjectGuid);

		/// <summary>
		/// WithFiles defaults to true here and in GetDocumentsForProject.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFDocument> GetAllDocuments(Guid RepositoryGuid, bool WithFiles = true);

		/// <summary>
		/// All three flags default to true, unlike most reads here, where the With flags default to
		/// false.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFDocument GetDocument(Guid RepositoryGuid, Guid DocumentGuid, bool WithAnnotations = true, bool WithAuthorizationContexts = true, bool WithTags = true);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFDocument GetDocumentForFile(Guid RepositoryGuid, Guid FileGuid);

		/// <summary>
		/// ByAttachments defaults to false and WithFiles to true for calls through this interface.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFDocument> GetDocumentsForProject(Guid RepositoryGuid, Guid ProjectGuid, bool ByAttachments = false, bool WithFiles = true);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFDocument> GetDocumentsById(Guid RepositoryGuid, IList<Guid> DocumentGuidList);

		#endregion

		#region Attachment

		/// <summary>
		/// Neither attachment save takes an UpdateFulltextIndex flag, unlike the other typed saves.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFSaveResult SaveAttachment(Guid RepositoryGuid, NFAttachment Attachment, ref NFConcurrencyItemBag ConcurrencyItemBag);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFSaveResult SaveAttachments(Guid RepositoryGuid, IEnumerable<NFAttachment> Attachments, ref NFConcurrencyItemBag ConcurrencyItemBag);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		bool DeleteAttachment(Guid RepositoryGuid, Guid AttachmentGuid);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFAttachment> GetAllAttachments(Guid RepositoryGuid);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFAttachment> GetAttachments(Guid RepositoryGuid, Guid NodeGuid);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFAttachment> GetAttachmentsForDocument(Guid RepositoryGuid, Guid DocumentGuid);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFAttachment> GetAttachmentsForProject(Guid RepositoryGuid, Guid ProjectGuid);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFAttachment> GetAttachmentsForStructureNode(Guid RepositoryGuid, Guid StructureNodeGuid);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFAttachment> GetAttachmentsForStructureNodeRecursive(Guid RepositoryGuid, Guid StructureNodeGuid);
		
		/// <summary>
		/// The attachment type and the Uri are matched together, and the reply may hold several
		/// attachments.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFAttachment> GetAttachmentsByTypeAndUri(Guid RepositoryGuid, NFAttachmentType Type, string Uri);

		#endregion

		#region File

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFSaveResult SaveFile(Guid RepositoryGuid, NFFile File, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFSaveResult SaveFiles(Guid RepositoryGuid, IEnumerable<NFFile> Files, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true);

		/// <summary>
		/// The reply maps each Guid to its NFDomainObjectType, so a caller can tell the kind of
		/// every entry without a further lookup.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IDictionary<Guid, NFDomainObjectType> GetLinkedNodeGuids(Guid RepositoryGuid, Guid ProjectGuid, Guid FileGuid);

		/// <summary>
		/// FoundDocument is passed by ref, so besides the bool the caller gets back whatever
		/// document value the service leaves in it.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		bool FileUploadNeccessary(Guid RepositoryGuid, string FilePath, Guid ProjectGuid, string FilesBasePath, ref NFDocument FoundDocument);

		/// <summary>
		/// Name and extension are separate arguments here and in GetFileByFilename.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		bool FileExists(Guid RepositoryGuid, string Name, string Extension);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFFile GetFileByFilename(Guid RepositoryGuid, string Name, string Extension);

		#endregion

		#region Tag

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFSaveResult SaveTag(Guid RepositoryGuid, NFTag Tag, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		bool DeleteTag(Guid RepositoryGuid, Guid TagGuid);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		bool DeleteTags(Guid RepositoryGuid, IList<Guid> TagGuidList);

		/// <summary>
		/// The domain object type comes before the node Guid in this signature.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFTag> GetTags(Guid RepositoryGuid, NFDomainObjectType DomainObjectType, Guid NodeGuid);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFTag GetTag(Guid RepositoryGuid, Guid TagGuid, bool WithAuthorizationContexts = false);

		#endregion

		#region OverviewSearch

		/// <summary>
		/// Saves fulltext index infos as a batch without any concurrency bag.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		NFSaveResult SaveFulltextIndexInfos(Guid RepositoryGuid, IEnumerable<NFFulltextIndexInfo> FulltextIndexInfos);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		bool DeleteFulltextIndexInfos(Guid RepositoryGuid, IList<Guid> DomainObjectIGuidList);

		/// <summary>
		/// The lookup is keyed by the same Guid list shape that DeleteFulltextIndexInfos takes.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFFulltextIndexInfo> GetFulltextIndexInfos(Guid RepositoryGuid, IList<Guid> DomainObjectIGuidList);

		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		IEnumerable<NFFulltextIndexInfo> GetFulltextIndexInfosForProject(Guid RepositoryGuid, Guid ProjectGuid, bool WithProjectIndependentFiles = true);
		#endregion

		#region NFC_EXPORT

		/// <summary>
		/// Both dictionaries come back through out parameters in the reply, each keyed by Guid with
		/// a list of tags per key. The bool return travels alongside them.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(NFApplicationServiceFault))]
		bool GetAllTags(Guid RepositoryGuid, Guid ProjectGuid, out IDictionary<Guid, IList<NFTag>> FirstLevelTags, out IDictionary<Guid, IList<NFTag>> SecondLevelTags);

		#endregion
	}

	/// <summary>
	/// The proxies' async face of INFRepositoryService, on the same endpoint.
	/// </summary>
	[ServiceContract(CallbackContract = typeof(INFApplicationServiceCallback), Name = "INFRepositoryService")]
	public interface INFRepositoryServiceAsync
	{
	}
}
