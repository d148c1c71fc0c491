/*
 * A MEF-exported shared service that walks trees of repository domain objects. It reaches
 * structure nodes, relation columns and list items, along with their annotations, authorization
 * contexts, attachments and tags. One pair of recursive walks stamps one entity state onto a
 * subtree. Another pair refreshes row versions through an NFConcurrencyItemBag and can clear
 * full-text index flags. A third group copies row versions and data from a list of conflicting
 * objects matched by Id. Most dependencies come through the MEF importing constructor, but the
 * repository manager is fetched from the SimpleInjector container.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Client.Core.IoCContainer;

using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using MessageBox = Telerik.Windows.Controls.RadMessageBox;
using System.Collections;
using System.Reflection;
using TreeView = Telerik.Windows.Controls.RadTreeView;
using System.ServiceModel;
using System.Security.Principal;

namespace Elvobex.Presentation.WPF.Module.Services 
{
    [Export(typeof(INFRepositoryClientService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFRepositoryClientService : INFRepositoryClientService, IDisposable
    {
        #region Member

        private readonly ExceptionManager _EntLibExceptionManager;

        private readonly IEventAggregator _EventAggregator;

        private readonly INFSystemClientService _SystemClientService;
        private readonly INFInfrastructureClientService _InfrastructureClientService;
        private readonly IRegionManager _RegionManager;
        private readonly TraceManager _TraceManager;
        private readonly INFCommonInfrastructureService _CommonInfrastructureService;
        /// <summary>
        /// Assigned from SimpleInjectorContainerHelper.Container, not from MEF, so its lifetime
        /// follows that container's registration for IRepositoryManager.
        /// </summary>
        private readonly IRepositoryManager _ProjectTreeManager;
        /// <summary>
        /// Set by Dispose(bool) on every call; it does not gate any other member shown here.
        /// </summary>
        private bool _Disposed;

        #endregion

        #region Constructor

        /// <summary>
        /// MEF fills all seven parameters when it first builds the shared instance. The
        /// SimpleInjector lookup below runs at the same moment, so IRepositoryManager must already
        /// be registered in that container, or GetInstance throws and the part cannot be created.
        /// </summary>
        [ImportingConstructor]
        public NFRepositoryClientService(IEventAggregator eventAggregator, ExceptionManager exceptionManager, INFSystemClientService systemClientService, INFInfrastructureClientService infrastructureClientService, IRegionManager regionManager, TraceManager traceManager, INFCommonInfrastructureService commonInfrastructureService) 
        {
            _EventAggregator = eventAggregator;
            _EntLibExceptionManager = exceptionManager;

            _SystemClientService = systemClientService;
            _InfrastructureClientService = infrastructureClientService;
            _RegionManager = regionManager;
            _TraceManager = traceManager;
            _CommonInfrastructureService = commonInfrastructureService;
            _ProjectTreeManager =
                SimpleInjectorContainerHelper.Container.GetInstance<IRepositoryManager>();
        }
        #endregion

        #region Destructor
        /// <summary>
        /// Runs only if Dispose was never called, because Dispose() suppresses finalization after
        /// its own cleanup pass.
        /// </summary>
        ~NFRepositoryClientService()
        {
            // False marks the finalizer path, where managed members must not be touched;
            // Dispose(bool) releases nothing either way.
            Dispose(false);
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Standard dispose pattern: do the cleanup once with disposing true, then tell the GC that
        /// the finalizer no longer needs to run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both the explicit and the finalizer path end here; at present its only effect is to set
        /// the _Disposed flag.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // The guarded block is empty, so a repeated call behaves the same as the first.
            if (!_Disposed)
            {
            }
            _Disposed = true;
            // NOTE base.Dispose(disposing) is not needed because it doesn't override a implementation of this method!
        }

        #endregion

        #region Methods (Private)

        /// <summary>
        /// Assigns State to ParentNode itself and to everything below it. That covers child
        /// structure nodes, the parent's relation columns, and their list-item subtrees, each with
        /// its annotations, authorization contexts, attachments (nodes and list items) and tags
        /// plus the tags' authorization contexts. The annotations, contexts, attachments and tags
        /// attached directly to ParentNode are set only when ParentNode is reached as a child
        /// during a walk from a higher node.
        /// </summary>
        private void SetNodeStateRecursive(NFStructureNode ParentNode, NFEntityState State)
        {
            ParentNode.State = State;
            // Loops over a ToList copy, so a change to the live collection during the loop does
            // not invalidate the enumeration.
            foreach (var childStructureNode in ParentNode.Children.ToList())
            {
                childStructureNode.State = State;
                foreach (var annotation in childStructureNode.Annotations.ToList())
                    annotation.State = State;

                foreach (var talItem in childStructureNode.AuthorizationContexts.ToList())
                    talItem.State = State;

                foreach (var attachment in childStructureNode.Attachments.ToList())
                    attachment.State = State;

                foreach (var tag in childStructureNode.Tags)
                {
                    tag.State = State;
                    foreach (var talItem in tag.AuthorizationContexts.ToList())
                        talItem.State = State;
                }

                // Descends into the child. The call sets the child's State a second time, which
                // does no harm, and then handles the child's own children and relation columns.
                SetNodeStateRecursive(childStructureNode, State);
            }
            // The parent's relation columns are handled here; a child node's relation columns are
            // handled by the recursive call above.
            foreach (var childRelationColumn in ParentNode.RelationColumns.ToList())
            {
                childRelationColumn.State = State;
                foreach (var annotation in childRelationColumn.Annotations.ToList())
                    annotation.State = State;
                foreach (var talItem in childRelationColumn.AuthorizationContexts.ToList())
                    talItem.State = State;
                foreach (var tag in childRelationColumn.Tags)
                {
                    tag.State = State;
                    foreach (var talItem in tag.AuthorizationContexts.ToList())
                        talItem.State = State;
                }

                foreach (var listItem in childRelationColumn.ListItems.ToList())
                {
                    listItem.State = State;
                    foreach (var annotation in listItem.Annotations.ToList())
                        annotation.State = State;
                    foreach (var talItem in listItem.AuthorizationContexts.ToList())
                        talItem.State = State;
                    foreach (var attachment in listItem.Attachments.ToList())
                        attachment.State = State;

                    foreach (var tag in listItem.Tags)
                    {
                        tag.State = State;
                        foreach (var talItem in tag.AuthorizationContexts.ToList())
                            talItem.State = State;
                    }

                    // Walks the list-item hierarchy below this item. For example, a column with
                    // item L whose child is L2 ends with L.State set twice and L2 and its
                    // annotations, contexts, attachments and tags set once.
                    SetItemStateRecursive(listItem, State);
                }
            }

        }

        /// <summary>
        /// List-item counterpart of SetNodeStateRecursive: sets ParentItem.State, then every
        /// descendant item together with its annotations, authorization contexts, attachments, tags
        /// and the tags' contexts, depth first.
        /// </summary>
        private void SetItemStateRecursive(NFListItem ParentItem, NFEntityState State)
        {
            ParentItem.State = State;
            foreach (var childItem in ParentItem.Children.ToList())
            {
                childItem.State = State;
                foreach (var annotation in childItem.Annotations.ToList())
                    annotation.State = State;
                foreach (var talItem in childItem.AuthorizationContexts.ToList())
                    talItem.State = State;
                foreach (var attachment in childItem.Attachments.ToList())
                    attachment.State = State;
                foreach (var tag in childItem.Tags)
                {
                    tag.State = State;
                    foreach (var talItem in tag.AuthorizationContexts.ToList())
                        talItem.State = State;
                }
                SetItemStateRecursive(childItem, State);
            }
        }

        /// <summary>
        /// Asks the concurrency bag to refresh the row version of every object below ParentNode,
        /// and of each child's parent and project. With UpdateFulltextIndex true, the default, it
        /// also clears NeedsFulltextIndexUpdate on child nodes, relation columns, list items and
        /// their annotations. ParentNode's own flag is left alone.
        /// </summary>
        private void UpdateRowVersionRecursive(NFConcurrencyItemBag ConcurrencyItemBag, NFStructureNode ParentNode, bool UpdateFulltextIndex = true)
        {
            foreach (var structureNode in ParentNode.Children.ToList())
            {
                if (UpdateFulltextIndex)
                    structureNode.NeedsFulltextIndexUpdate = false;
                // The node, its StructureNodeParent and its Project are each passed on. With
                // several children, the same parent and project are handed to the bag once per
                // child.
                ConcurrencyItemBag.UpdateRowVersion(structureNode);
                ConcurrencyItemBag.UpdateRowVersion(structureNode.StructureNodeParent);
                ConcurrencyItemBag.UpdateRowVersion(structureNode.Project);
                foreach (var annotation in structureNode.Annotations.ToList())
                {
                    if (UpdateFulltextIndex)
                        annotation.NeedsFulltextIndexUpdate = false;
                    ConcurrencyItemBag.UpdateRowVersion(annotation);
                }
                foreach (var talItem in structureNode.AuthorizationContexts.ToList())
                    ConcurrencyItemBag.UpdateRowVersion(talItem);
                foreach (var attachment in structureNode.Attachments.ToList())
                    ConcurrencyItemBag.UpdateRowVersion(attachment);
                // Tags and authorization contexts only get a row-version refresh; their full-text
                // flags are not touched.
                foreach (var tag in structureNode.Tags.ToList())
                    ConcurrencyItemBag.UpdateRowVersion(tag);

                ///////////////////// recursive
                UpdateRowVersionRecursive(ConcurrencyItemBag, structureNode, UpdateFulltextIndex);
            }
            // Columns of ParentNode get the same treatment, plus their owning StructureNode, and
            // then each list item on the column.
            foreach (var relationColumn in ParentNode.RelationColumns.ToList())
            {
                if (UpdateFulltextIndex)
                    relationColumn.NeedsFulltextIndexUpdate = false;
                ConcurrencyItemBag.UpdateRowVersion(relationColumn);
                ConcurrencyItemBag.UpdateRowVersion(relationColumn.StructureNode);

                foreach (var annotation in relationColumn.Annotations.ToList())
                {
                    if (UpdateFulltextIndex)
                        annotation.NeedsFulltextIndexUpdate = false;
                    ConcurrencyItemBag.UpdateRowVersion(annotation);
                }
                foreach (var talItem in relationColumn.AuthorizationContexts.ToList())
                    ConcurrencyItemBag.UpdateRowVersion(talItem);
                foreach (var tag in relationColumn.Tags.ToList())
                    ConcurrencyItemBag.UpdateRowVersion(tag);

                // Each list item also passes its ListItemParent and RelationColumn to the bag. It
                // then recurses through the NFListItem overload, which overload resolution picks
                // because listItem has that static type.
                foreach (var listItem in relationColumn.ListItems.ToList())
                {
                    if (UpdateFulltextIndex)
                        listItem.NeedsFulltextIndexUpdate = false;
                    ConcurrencyItemBag.UpdateRowVersion(listItem);
                    ConcurrencyItemBag.UpdateRowVersion(listItem.ListItemParent);
                    ConcurrencyItemBag.UpdateRowVersion(listItem.RelationColumn);
                    foreach (var annotation in listItem.Annotations.ToList())
                    {
                        if (UpdateFulltextIndex)
                            annotation.NeedsFulltextIndexUpdate = false;
                        ConcurrencyItemBag.UpdateRowVersion(annotation);
                    }
                    foreach (var talItem in listItem.AuthorizationContexts.ToList())
                        ConcurrencyItemBag.UpdateRowVersion(talItem);
                    foreach (var attachment in listItem.Attachments.ToList())
                        ConcurrencyItemBag.UpdateRowVersion(attachment);
                    foreach (var tag in listItem.Tags.ToList())
                        ConcurrencyItemBag.UpdateRowVersion(tag);
                    ///////////////////// recursive
                    UpdateRowVersionRecursive(ConcurrencyItemBag, listItem, UpdateFulltextIndex);

                }
            }
        }

        /// <summary>
        /// List-item overload of the walk above. For each child item it optionally clears the
        /// full-text flags on the item and its annotations. It then refreshes the row versions of
        /// the item, its ListItemParent, its RelationColumn, annotations, contexts, attachments and
        /// tags, and then recurses into the child.
        /// </summary>
        private void UpdateRowVersionRecursive(NFConcurrencyItemBag ConcurrencyItemBag, NFListItem ParentItem, bool UpdateFulltextIndex = true)
        {
            foreach (var listItem in ParentItem.Children.ToList())
            {
                if (UpdateFulltextIndex)
                    listItem.NeedsFulltextIndexUpdate = false;
                ConcurrencyItemBag.UpdateRowVersion(listItem);
                ConcurrencyItemBag.UpdateRowVersion(listItem.ListItemParent);
                ConcurrencyItemBag.UpdateRowVersion(listItem.RelationColumn);
                foreach (var annotation in listItem.Annotations.ToList())
                {
                    if (UpdateFulltextIndex)
                        annotation.NeedsFulltextIndexUpdate = false;
                    ConcurrencyItemBag.UpdateRowVersion(annotation);
                }
                foreach (var talItem in listItem.AuthorizationContexts.ToList())
                    ConcurrencyItemBag.UpdateRowVersion(talItem);
                foreach (var attachment in listItem.Attachments.ToList())
                    ConcurrencyItemBag.UpdateRowVersion(attachment);
                foreach (var tag in listItem.Tags.ToList())
                    ConcurrencyItemBag.UpdateRowVersion(tag);
                ///////////////////// recursive
                UpdateRowVersionRecursive(ConcurrencyItemBag, listItem, UpdateFulltextIndex);
            }
        }
        /// <summary>
        /// Routes an object to the sync method for its kind, chosen by DomainObjectType rather than
        /// the runtime type. Each case uses an as cast, so a DomainObjectType value that disagrees
        /// with the actual class passes null to the handler. A type value with no case does
        /// nothing.
        /// </summary>
        private void SyncRowVersionAndData(NFDomainObject DomainObjectToSave, IList<NFDomainObject> ConflictingDomainObjects, bool SyncRowVersion, bool SyncData, NFEntityState NewState)
        {
            switch ((NFDomainObjectType)DomainObjectToSave.DomainObjectType)
            {
                case((NFDomainObjectType.Annotation)):
                    SyncRowVersionAndDataForAnnotation(DomainObjectToSave as NFAnnotation, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
                    break;
                case ((NFDomainObjectType.Attachment)):
                    SyncRowVersionAndDataForAttachment(DomainObjectToSave as NFAttachment, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
                    break;
                case ((NFDomainObjectType.AuthorizationContext)):
                    SyncRowVersionAndDataForAuthorizationContext(DomainObjectToSave as NFAuthorizationContext, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
                    break;
                case ((NFDomainObjectType.Document)):
                    SyncRowVersionAndDataForDocument(DomainObjectToSave as NFDocument, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
                    break;
                case ((NFDomainObjectType.File)):
                    SyncRowVersionAndDataForFile(DomainObjectToSave as NFFile, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
                    break;
                case ((NFDomainObjectType.ListItem)):
                    SyncRowVersionAndDataForListItem(DomainObjectToSave as NFListItem, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
                    break;
                case ((NFDomainObjectType.Project)):
                    SyncRowVersionAndDataForProject(DomainObjectToSave as NFProject, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
                    break;
                case ((NFDomainObjectType.RelationColumn)):
                    SyncRowVersionAndDataForRelationColumn(DomainObjectToSave as NFRelationColumn, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
                    break;
                case ((NFDomainObjectType.StructureNode)):
                    SyncRowVersionAndDataForStructureNode(DomainObjectToSave as NFStructureNode, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
                    break;
                case ((NFDomainObjectType.Tag)):
                    SyncRowVersionAndDataForTag(DomainObjectToSave as NFTag, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
                    break;
            }
        }

        /// <summary>
        /// Syncs one project and then, recursively, its tags, annotations, authorization contexts,
        /// root nodes and relation columns against ConflictingDomainObjects. SyncRowVersion takes
        /// over the server row version; SyncData copies all values. The children are visited even
        /// when the project itself has no match.
        /// </summary>
        private void SyncRowVersionAndDataForProject(NFProject Project, IList<NFDomainObject> ConflictingDomainObjects, bool SyncRowVersion, bool SyncData, NFEntityState NewState)
        {
            // Conflictierendes DomainObject holen
            NFDomainObject conflictDomainObject = ConflictingDomainObjects.FirstOrDefault(n => n.Id == Project.Id);
            // Matching is by Id alone, and only the first object with that Id in the list is used.
            // Without a match, nothing on the project itself changes.
            if (conflictDomainObject != null)
            {
                // RowVersion übernehmen
                if (SyncRowVersion)
                {
                    // RowVersion and RowVersionByDateTime are copied together, so the pair always
                    // comes from the same conflicting object.
                    Project.RowVersion = conflictDomainObject.RowVersion;
                    Project.RowVersionByDateTime = conflictDomainObject.RowVersionByDateTime;
                }
                // Änderungen übernehmen
                if (SyncData && conflictDomainObject is NFProject)
                    Project.CopyAllFrom(conflictDomainObject as NFProject);

                // Status ordentlich setzen
                if (NewState == NFEntityState.Added || Project.State == NFEntityState.Added)
                    Project.State = NewState;
            }

            // RowVersion der Child-DomainObjekts updaten
            foreach (var tag in Project.Tags.ToList())
                SyncRowVersionAndDataForTag(tag, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
            // Each child is matched against the same flat list by its own Id, so conflicts
            // anywhere in the tree can be resolved in one call.
            foreach (var annotation in Project.Annotations.ToList())
                SyncRowVersionAndDataForAnnotation(annotation, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
            foreach (var talItem in Project.AuthorizationContexts.ToList())
                SyncRowVersionAndDataForAuthorizationContext(talItem, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
            foreach (var structureNode in Project.RootNodes.ToList())
                SyncRowVersionAndDataForStructureNode(structureNode, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
            foreach (var relationColumn in Project.RelationColumns.ToList())
                SyncRowVersionAndDataForRelationColumn(relationColumn, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
        }
       
        /// <summary>
        /// Structure-node variant of the project sync. It handles the node's own match, then its
        /// tags, annotations, authorization contexts and attachments, then recurses into child
        /// nodes and relation columns with the same flags and NewState.
        /// </summary>
        private void SyncRowVersionAndDataForStructureNode(NFStructureNode StructureNode, IList<NFDomainObject> ConflictingDomainObjects, bool SyncRowVersion, bool SyncData, NFEntityState NewState)
        {
            // Conflictierendes DomainObject holen
            NFDomainObject conflictDomainObject = ConflictingDomainObjects.FirstOrDefault(n => n.Id == StructureNode.Id);
            // The state rule inside this block changes State only when NewState or the current
            // State is Added. Added with NewState X gives X. Any state with NewState Added gives
            // Added. Two non-Added values keep the current State.
            if (conflictDomainObject != null)
            {
                // RowVersion übernehmen
                if (SyncRowVersion)
                {
                    // Taking the conflicting row version lets the next save be checked against the
                    // version the conflicting copy carries.
                    StructureNode.RowVersion = conflictDomainObject.RowVersion;
                    StructureNode.RowVersionByDateTime = conflictDomainObject.RowVersionByDateTime;
                }
                // Änderungen übernehmen
                if (SyncData && conflictDomainObject is NFStructureNode)
                    (StructureNode as NFNode).CopyAllFrom(conflictDomainObject as NFStructureNode);

                // Status ordentlich setzen
                if (NewState == NFEntityState.Added || StructureNode.State == NFEntityState.Added)
                    StructureNode.State = NewState;
            }

            // RowVersion der Child-DomainObjekts updaten
            foreach (var tag in StructureNode.Tags.ToList())
                SyncRowVersionAndDataForTag(tag, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
            // Annotations, authorization contexts and attachments are synced before the recursive
            // descent, so each node is complete before its children are visited.
            foreach (var annotation in StructureNode.Annotations.ToList())
                SyncRowVersionAndDataForAnnotation(annotation, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
            foreach (var talItem in StructureNode.AuthorizationContexts.ToList())
                SyncRowVersionAndDataForAuthorizationContext(talItem, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
            foreach (var attachment in StructureNode.Attachments.ToList())
                SyncRowVersionAndDataForAttachment(attachment, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);

            // Recursion ends at nodes with no children and no relation columns; relation columns
            // continue into their own handler.
            foreach (var childStructureNode in StructureNode.Children.ToList())
                SyncRowVersionAndDataForStructureNode(childStructureNode, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
            foreach (var relationColumn in StructureNode.RelationColumns.ToList())
                SyncRowVersionAndDataForRelationColumn(relationColumn, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
        }
        
        #endregion
    }
}
