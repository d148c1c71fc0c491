using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Telerik.Windows.Persistence;
using Telerik.Windows.Persistence.Services;


namespace Elvobex.Presentation.WPF.Module.Services {

    /// <summary>
    /// MEF creates one shared instance, so every importer uses the same walk state and the same
    /// event subscribers.
    /// </summary>
    [Export(typeof(INFClientObjectGraphParser))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFClientObjectGraphParser : NFController, INFClientObjectGraphParser {

        #region Constructors

        public NFClientObjectGraphParser() {
            // register custom property provider for relevant database collections)
            // WORKAROUND: creation policy does not work for custom property provider
            ServiceProvider.RegisterPersistenceProvider<ICustomPropertyProvider>(typeof(Dictionary<string, bool>), new NFSortCustomPropertyProvider());
            
            // These providers tell the persistence manager how to read the sort dictionary and the
            // filter container from a saved list query.
            ServiceProvider.RegisterPersistenceProvider<ICustomPropertyProvider>(typeof(NFListItemExpressionContainer), new NFListItemFilterCustomPropertyProvider());
            // Cross-version loading lets query blobs saved by other assembly versions still be
            // read.
            _PersistenceManager = new PersistenceManager() { AllowCrossVersion = true };
            SubscribeToEvents();
        }

        #endregion

        #region Fields

        private Boolean _Disposed = false;
        private String _EngineNamePostfix = String.Empty;
        private Guid _RepositoryGuid = Guid.Empty;
        private Boolean _SortByReferencedOn = false;
        private Boolean _SortBySortIndex = false;
        private Boolean _SortByTitle = false;
        private Boolean _SortAscending = true;
        private Int32 _MaxDepth = 0;
        private Boolean _ResolveLinks = false;
        private Boolean _UseListItemsFilter = true;
        private Boolean _UseListItemsSorting = true;
        private Int32 _Index = 0;
        private Int32 _LogicalDepth = 0;
        private Int32 _PhysicalDepth = 0;
        private Boolean _RelationColumnIsLogicalLevel = false;
        readonly PersistenceManager _PersistenceManager = null;

        #endregion

        #region Properties

        [Import]
        public CompositionContainer MefContainer { get; set; } = null;

        #endregion

        #region Event handling

        /// <summary>
        /// Subscribers receive each reported object in walk order, followed by one end marker after
        /// a walk that completed.
        /// </summary>
        public event EventHandler<NFDomainObjectParsedEventArgs> DomainObjectParsed;

        private void OnDomainObjectParsed(NFDomainObjectParsedEventArgs Args) {
            DomainObjectParsed?.Invoke(this, Args);
        }

        #endregion

        #region Methods

        private IEnumerable<NFNode> GetSortedList(IEnumerable<NFNode> UnsortedList, Boolean ForcedSortBySortIndex = false) {
            // Sort index wins over title and referenced-on. Title wins over referenced-on. The
            // ascending flag applies only to title and referenced-on.
            if (ForcedSortBySortIndex || _SortBySortIndex) {
                // SortedSet keeps only one of any nodes its comparer ranks as equal. The order and
                // the count of reported nodes therefore depend on the comparer used.
                return new SortedSet<NFNode>(UnsortedList, new NFNodeSortIndexComparer());
            }
            else if (_SortByTitle) {
                if (_SortAscending) {
                    return new SortedSet<NFNode>(UnsortedList, new NFNodeTitleAscendingComparer());
                }
                else {
                    return new SortedSet<NFNode>(UnsortedList, new NFNodeTitleDescendingComparer());
                }
            }
            else if (_SortByReferencedOn) {
                if (_SortAscending) {
                    return new SortedSet<NFNode>(UnsortedList, new NFNodeReferencedOnAscendingComparer());
                }
                else {
                    return new SortedSet<NFNode>(UnsortedList, new NFNodeReferencedOnDescendingComparer());
                }
            }
            else {
                // With no sort option set, the caller's order is kept as given.
                return UnsortedList;
            }
        }

        private void SendParsedEvent(NFDomainObject DomainObject) {
            // Each event gets the next running index, from 0 upward in report order. The end
            // marker uses -1 instead.
            OnDomainObjectParsed(new NFDomainObjectParsedEventArgs(DomainObject, _Index, _PhysicalDepth, _LogicalDepth));
            _Index++;
        }

        private void ParseRecursive(NFStructureNode ParentNode) {
            // Physical depth counts every nesting step, including the detail level of annotations,
            // contexts and attachments. Logical depth counts only tree levels.
            _PhysicalDepth++;
            
            // Process list items of object
            GetFilteredAndSortedListItems(ParentNode);

            // Process tree nodes of object
            if ((_MaxDepth < 0) || (_LogicalDepth <= _MaxDepth)) {
                // Children are copied to a list before sorting and iterating, so the walk runs
                // over a fixed snapshot.
                IEnumerable<NFNode> _Children = GetSortedList(ParentNode.Children.ToList());
                foreach (NFStructureNode _Structurenode in _Children) {
                    NFStructureNode _ChildStructureNode = _Structurenode;
                    // The link node itself is reported before it is resolved. If the target cannot
                    // be loaded, only the link is reported and its contents are skipped. Depths
                    // are unchanged at that point, because the increase comes after the continue.
                    SendParsedEvent(_ChildStructureNode);
                    if (_Structurenode.IsLink && _ResolveLinks) {
                        _ChildStructureNode = RepositoryService.GetStructureNode(
                            _EngineNamePostfix,
                            _RepositoryGuid,
                            _Structurenode.LinkedToId,
                            true, false, true, true, true, true, true, true, true);
                        if (_ChildStructureNode == null) {
                            continue;
                        }
                    }

                    // increase physical depth while handling annotation, authorization contexts and attachment
                    _PhysicalDepth++;

                    // ASC103495: if the list of annotations contains more than one annotation, only the newest should be parsed out
                    NFAnnotation _Annotation = _ChildStructureNode.Annotations.OrderByDescending(an => an.UpdatedOn.GetValueOrDefault()).FirstOrDefault();
                    if (_Annotation != null) {
                        SendParsedEvent(_Annotation);
                    }
                    
                    foreach (NFAuthorizationContext _AuthorizationContext in _ChildStructureNode.AuthorizationContexts.ToList()) {
                        SendParsedEvent(_AuthorizationContext);
                    }
                    
                    foreach (NFAttachment _Attachment in _ChildStructureNode.Attachments.ToList()) {
                        SendParsedEvent(_Attachment);
                    }

                    // set back physical depths when handling annotation, authorization contexts and attachment
                    _PhysicalDepth--;

                    // recursion is done on physical level and not on logical level (logical depth will be the same for children)
                    if (!_ChildStructureNode.IsHyperlink) {
                        _LogicalDepth++;
                        ParseRecursive(_ChildStructureNode);
                        _LogicalDepth--;
                    }
                }
            }

            _PhysicalDepth--;
        }

        private void ParseRecursive(NFListItem ParentItem) {
            _PhysicalDepth++;
            IEnumerable<NFNode> _Items = GetSortedList(ParentItem.Children.ToList());
            foreach (NFNode _Node in _Items) {
                NFListItem _ListItem = (NFListItem)_Node;
                SendParsedEvent(_ListItem);
                // The link item is reported first. When the target cannot be loaded, the item's
                // contents are skipped.
                if (_Node.IsLink && _ResolveLinks) {
                    _ListItem = RepositoryService.GetListItem(
                        _EngineNamePostfix,
                        _RepositoryGuid,
                        _Node.LinkedToId,
                        true, false, true, true, true, true);
                    if (_ListItem == null) {
                        continue;
                    }
                }

                // increase physical depth while handling annotation, authorization contexts and attachment
                _PhysicalDepth++;

                // ASC103495: if the list of annotations contains more than one annotation, only the newest should be parsed out
                NFAnnotation _Annotation = _ListItem.Annotations.OrderByDescending(an => an.UpdatedOn.GetValueOrDefault()).FirstOrDefault();
                if (_Annotation != null) {
                    SendParsedEvent(_Annotation);
                }
                    
                foreach (NFAuthorizationContext _AuthorizationContext in _ListItem.AuthorizationContexts.ToList()) {
                    SendParsedEvent(_AuthorizationContext);
                }
                    
                foreach (NFAttachment _Attachment in _ListItem.Attachments.ToList()) {
                    SendParsedEvent(_Attachment);
                }

                // set back physical depths when handling annotation, authorization contexts and attachment
                _PhysicalDepth--;

                // recursion is done on physical level and not on logical level (logical depth will be the same for children)
                if (!_ListItem.IsHyperlink) {
                    _LogicalDepth++;
                    ParseRecursive(_ListItem);
                    _LogicalDepth--;
                }
            }
            _PhysicalDepth--;
        }

        private void GetFilteredAndSortedListItems(NFStructureNode StructureNode) {
            // The tag name is matched without regard to case. Only the first matching tag is used.
            NFTag _ItemsTableQueryTag = StructureNode.Tags.FirstOrDefault(n => n.Name.Equals("$NF_ItemsTableQuery", StringComparison.InvariantCultureIgnoreCase));
            // The saved query is used only when sorting or filtering is enabled and the tag holds
            // a non-empty blob. Otherwise the else branch lists each column's own items in plain
            // sort order.
            if ((_UseListItemsSorting || _UseListItemsFilter) && (_ItemsTableQueryTag != null) && (_ItemsTableQueryTag.ValueBlob != null) && (_ItemsTableQueryTag.ValueBlob.Length > 0)) {
                MemoryStream _InputStream = new MemoryStream(_ItemsTableQueryTag.ValueBlob);
                _InputStream.Position = 0;

                // dictionary for properties to sort
                Dictionary<string, bool> _SortPropertiesContainer = new Dictionary<string, bool>();
                // dictionary for conditions
                NFListItemExpressionContainer _FilterPropertiesContainer = new NFListItemExpressionContainer();
                // Start from an always-true predicate so that, when filtering is off or nothing is
                // loaded, the query returns every item of the node.
                _FilterPropertiesContainer.Expression = LinqKit.PredicateBuilder.True<NFListItem>();

                // load persisted properties
                if (_UseListItemsSorting) {
                    _PersistenceManager.Load(_SortPropertiesContainer, _InputStream);
                }

                // reset stream position and load persisted properties
                _InputStream.Position = 0;
                if (_UseListItemsFilter) {
                    _PersistenceManager.Load(_FilterPropertiesContainer, _InputStream);
                }
                
                // prevent contradictory definitions (if parent of tree is wrong, the list fetched will be empty)
                // -> do not check on parent id
                IList<NFListItem> _Items = RepositoryService.QueryListItems(_EngineNamePostfix, _RepositoryGuid, Guid.Empty, StructureNode.Id, NFDomainObjectType.StructureNode, _FilterPropertiesContainer.Expression, _SortPropertiesContainer, false, true, true, true, true);

                _LogicalDepth++;
                // Relation columns are always ordered by sort index, whatever sort options the
                // export set.
                IEnumerable<NFNode> _Columns = GetSortedList(StructureNode.RelationColumns.ToList(), true);
                foreach (NFRelationColumn _RColumn in _Columns) {
                    SendParsedEvent(_RColumn);

                    // increase physical depth while handling annotation, authorization contexts and the column's list items
                    _PhysicalDepth++;

                    // ASC103495: if the list of annotations contains more than one annotation, only the newest should be parsed out
                    NFAnnotation _Annotation = _RColumn.Annotations.OrderByDescending(an => an.UpdatedOn.GetValueOrDefault()).FirstOrDefault();
                    if (_Annotation != null) {
                        SendParsedEvent(_Annotation);
                    }
                    
                    foreach (NFAuthorizationContext _AuthorizationContext in _RColumn.AuthorizationContexts.ToList()) {
                        SendParsedEvent(_AuthorizationContext);
                    }

                    // will never have attachments, as column only is a shadow of an item

                    // List items are handled here, never TreeNode items
                    _LogicalDepth++;
                    foreach (NFListItem _ListItem in _Items) {
                        // Items from the query are assigned to columns by RelationColumnId. An
                        // item with no column id, or with an id matching no column, is never
                        // reported.
                        if ((_ListItem.RelationColumnId.HasValue) && (_ListItem.RelationColumnId.Value == _RColumn.Id)) {
                            NFListItem _ChildListItem = _ListItem;
                            SendParsedEvent(_ChildListItem);

                            // The link is reported as found in the query. Its annotation,
                            // contexts, attachments and children are taken from the resolved
                            // target.
                            if (_ListItem.IsLink && _ResolveLinks) {
                                _ChildListItem = RepositoryService.GetListItem(
                                    _EngineNamePostfix,
                                    _RepositoryGuid,
                                    _ListItem.LinkedToId,
                                    true, false, true, true, true, true);
                                if (_ChildListItem == null) {
                                    continue;
                                }
                            }
                            
                            // increase physical depth while handling annotation and authorization contexts
                            _PhysicalDepth++;

                            // ASC103495: if the list of annotations contains more than one annotation, only the newest should be parsed out
                            _Annotation = _ChildListItem.Annotations.OrderByDescending(an => an.UpdatedOn.GetValueOrDefault()).FirstOrDefault();
                            if (_Annotation != null) {
                                SendParsedEvent(_Annotation);
                            }
                            
                            foreach (NFAuthorizationContext _AuthorizationContext in _ChildListItem.AuthorizationContexts.ToList()) {
                                SendParsedEvent(_AuthorizationContext);
                            }
                            
                            foreach (NFAttachment _Attachment in _ChildListItem.Attachments.ToList()) {
                                SendParsedEvent(_Attachment);
                            }

                            // set back physical depths when handling annotation, authorization contexts and attachment
                            _PhysicalDepth--;

                            // recursion is done on physical level and not on logical level (logical depth will be the same for children)
                            if (!_ChildListItem.IsHyperlink) {
                                _LogicalDepth++;
                                ParseRecursive(_ChildListItem);
                                _LogicalDepth--;
                            }
                        }
                    }
                    _LogicalDepth--;

                    // set back physical depth of the column
                    _PhysicalDepth--;
                }
                _LogicalDepth--;
            }
            // no sort settings, no filters exist
            else {
                // Relation columns are always ordered by sort index here too, as in the filtered
                // branch.
                IEnumerable<NFNode> _Columns = GetSortedList(StructureNode.RelationColumns.ToList(), true);
                foreach (NFRelationColumn _RColumn in _Columns) {
                    SendParsedEvent(_RColumn);

                    // increase physical depth while handling annotation, authorization contexts and the column's list items
                    _PhysicalDepth++;

                    // ASC103495: if the list of annotations contains more than one annotation, only the newest should be parsed out
                    NFAnnotation _Annotation = _RColumn.Annotations.OrderByDescending(an => an.UpdatedOn.GetValueOrDefault()).FirstOrDefault();
                    if (_Annotation != null) {
                        SendParsedEvent(_Annotation);
                    }
                    
                    foreach (NFAuthorizationContext _AuthorizationContext in _RColumn.AuthorizationContexts.ToList()) {
                        SendParsedEvent(_AuthorizationContext);
                    }
                    
                    // will never have attachments, as column only is a shadow of an item

                    // List items are handled here, never TreeNode items
                    _LogicalDepth++;
                    IEnumerable<NFNode> _Items = GetSortedList(_RColumn.ListItems.ToList());
                    foreach (NFNode _ListItemReference in _Items) {
                        NFListItem _ListItem = (NFListItem)_ListItemReference;
                        SendParsedEvent(_ListItem);

                        // The link is reported before it is replaced by its target. If the target
                        // is null, nothing below it is reported.
                        if (_ListItem.IsLink && _ResolveLinks) {
                            _ListItem = RepositoryService.GetListItem(
                                _EngineNamePostfix,
                                _RepositoryGuid,
                                _ListItem.LinkedToId,
                                true, false, true, true, true, true);
                            if (_ListItem == null) {
                                continue;
                            }
                        }

                        // increase physical depth while handling annotation, authorization contexts and attachment
                        _PhysicalDepth++;

                        // ASC103495: if the list of annotations contains more than one annotation, only the newest should be parsed out
                        _Annotation = _ListItem.Annotations.OrderByDescending(an => an.UpdatedOn.GetValueOrDefault()).FirstOrDefault();
                        if (_Annotation != null) {
                            SendParsedEvent(_Annotation);
                        }
                        
                        foreach (NFAuthorizationContext _AuthorizationContext in _ListItem.AuthorizationContexts.ToList()) {
                            SendParsedEvent(_AuthorizationContext);
                        }
                        
                        foreach (NFAttachment _Attachment in _ListItem.Attachments.ToList()) {
                            SendParsedEvent(_Attachment);
                        }

                        // set back physical depths when handling annotation, authorization contexts and attachment
                        _PhysicalDepth--;

                        // recursion is done on physical level and not on logical level (logical depth will be the same for children)
                        if (!_ListItem.IsHyperlink) {
                            _LogicalDepth++;
                            ParseRecursive(_ListItem);
                            _LogicalDepth--;
                        }
                    }
                    _LogicalDepth--;

                    // set back physical depth of the column
                    _PhysicalDepth--;
                }
            }
        }

        public void Initialize(NFExportDefinition ExportDefinition) {
            _EngineNamePostfix = ExportDefinition.EnginePostfix;
            _RepositoryGuid = ExportDefinition.RepositoryGuid;
            _SortBySortIndex = ExportDefinition.SortBySortIndex;
            _SortByTitle = ExportDefinition.SortByTitle;
            _SortByReferencedOn = ExportDefinition.SortByReferencedOn;
            _SortAscending = !ExportDefinition.SortDescending;
            // MaxExportDepth counts levels from 1, while _MaxDepth is compared against a logical
            // depth that starts at 1 under the project, hence the minus one. For example,
            // MaxExportDepth 3 gives _MaxDepth 2, so children are walked only while the logical
            // depth is 1 or 2. CompleteSubtree gives -1, which the depth checks treat as no limit.
            // MaxExportDepth 0 gives -1 as well, so it also means no limit.
            _MaxDepth = (ExportDefinition.CompleteSubtree) ? -1 : ExportDefinition.MaxExportDepth - 1;
            _ResolveLinks = ExportDefinition.ResolveLinks;
            _UseListItemsFilter = ExportDefinition.UseListItemsFilter;
            _UseListItemsSorting = ExportDefinition.UseListItemsSorting;
        }

        public Boolean Parse(NFProject Project) {
            bool _PostProcess = false;
            try {
                // The counters live in fields and are reset at the start of each walk. Two walks
                // must not overlap on this shared instance.
                _Index = 0;
                _PhysicalDepth = 0;
                _LogicalDepth = 0;
                SendParsedEvent(Project);

                // increase physical depth while handling annotation and authorization contexts
                _PhysicalDepth++;

                // ASC103495: if the list of annotations contains more than one annotation, only the newest should be parsed out
                NFAnnotation _Annotation = Project.Annotations.OrderByDescending(an => an.UpdatedOn.GetValueOrDefault()).FirstOrDefault();
                if (_Annotation != null) {
                    SendParsedEvent(_Annotation);
                }
                
                foreach (NFAuthorizationContext _AuthorizationContext in Project.AuthorizationContexts) {
                    SendParsedEvent(_AuthorizationContext);
                }

                _LogicalDepth++;
                // The project itself is logical depth 0, and its root nodes are depth 1. With
                // _MaxDepth 0 only the project and its own details are reported.
                if ((_MaxDepth < 0) || (_LogicalDepth <= _MaxDepth)) {
                    IEnumerable<NFNode> _RootNodes = GetSortedList(Project.RootNodes);
                    foreach (NFStructureNode _RootNode in _RootNodes) {
                        // project root node may not be a link
                        SendParsedEvent(_RootNode);
                        
                        // A root node that is a link is reported, but it is neither resolved nor
                        // descended into.
                        if (!_RootNode.IsLink) {
                            // increase physical depth while handling annotation and authorization contexts
                            _PhysicalDepth++;

                            // ASC103495: if the list of annotations contains more than one annotation, only the newest should be parsed out
                            _Annotation = _RootNode.Annotations.OrderByDescending(an => an.UpdatedOn.GetValueOrDefault()).FirstOrDefault();
                            if (_Annotation != null) {
                                SendParsedEvent(_Annotation);
                            }
                            
                            foreach (NFAuthorizationContext _AuthorizationContext in _RootNode.AuthorizationContexts.ToList()) {
                                SendParsedEvent(_AuthorizationContext);
                            }
                            
                            foreach (NFAttachment _Attachment in _RootNode.Attachments.ToList()) {
                                SendParsedEvent(_Attachment);
                            }

                            // set back physical depths when handling annotation and authorization contexts
                            _PhysicalDepth--;

                            // recursion is done on physical level and not on logical level (logical depth will be the same for children)
                            if (!_RootNode.IsHyperlink) {
                                _LogicalDepth++;
                                ParseRecursive(_RootNode);
                                _LogicalDepth--;
                            }
                        }
                    }
                }
                _PhysicalDepth--;
                _LogicalDepth--;

                _PostProcess = true;
                return true;
            }
            catch (Exception) {
                // A bare throw rethrows with the original stack, and the finally block still runs.
                throw;
            }
            finally {
                if (_PostProcess) {
                    // This is the end marker: the engine instance with index and both depths set
                    // to -1. It is raised only after a walk that completed. If an exception is
                    // thrown, _PostProcess stays false and no end marker is sent.
                    OnDomainObjectParsed(new NFDomainObjectParsedEventArgs(NFEngine.GetInstance(), -1, -1, -1));
                }
            }
        }

        public Boolean Parse(NFStructureNode RootNode) {
            bool _PostProcess = false;
            try {
                // Reset the counters so that indexes and depths start fresh for this walk.
                _Index = 0;
                _PhysicalDepth = 0;
                _LogicalDepth = 0;
                SendParsedEvent(RootNode);

                // increase physical depth while handling annotation, authorization contexts and attachment
                _PhysicalDepth++;

                // Unlike every other level, a branch root reports all of its annotations, not only
                // the newest.
                foreach (NFAnnotation _Annotation in RootNode.Annotations.ToList()) {
                    SendParsedEvent(_Annotation);
                }
                
                foreach (NFAuthorizationContext _AuthorizationContext in RootNode.AuthorizationContexts.ToList()) {
                    SendParsedEvent(_AuthorizationContext);
                }
                
                foreach (NFAttachment _Attachment in RootNode.Attachments.ToList()) {
                    SendParsedEvent(_Attachment);
                }

                // set back physical depths when handling annotation, authorization contexts and attachment
                _PhysicalDepth--;

                _LogicalDepth++;
                // The branch root is depth 0. Its contents are walked only if depth 1 is within
                // the limit.
                if ((_MaxDepth < 0) || (_LogicalDepth <= _MaxDepth)) {
                    ParseRecursive(RootNode);
                }
                _LogicalDepth--;

                _PostProcess = true;
                return true;
            }
            catch (Exception) {
                throw;
            }
            finally {
                if (_PostProcess) {
                    // This is the same end marker as for a project walk. It is sent only after
                    // ParseRecursive has returned normally.
                    OnDomainObjectParsed(new NFDomainObjectParsedEventArgs(NFEngine.GetInstance(), -1, -1, -1));
                }
            }
        }

        #region MANAGE EVENTS

        public override void SubscribeToEvents() {
        }

        public override void UnsubscribeFromEvents() {
        }

        #endregion

        #region IDisposable interface implementation

        protected override void Dispose(bool disposing) {
            if (!_Disposed) {
                if (disposing) {
                    // Cleanup managed objects by calling their Dispose() methods.
                    UnsubscribeFromEvents();
                }
            }
            // The flag is set even when disposing is false, so a later call does nothing here but
            // still reaches the base class.
            _Disposed = true;

            // Regardless of whether this instance was explicitly closed, 
            // or finalized (in two steps) by the Garbage Collector,
            // you must call the Dispose methods of any
            // base classes in the hierarchy by calling the base class’s
            // Dispose implementation.
            base.Dispose(disposing);
        }

        #endregion

        public override String ToString() {
            return base.ToString();
        }

        #endregion
    }
}
