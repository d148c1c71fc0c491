/*
 * Keeps separate undo/redo histories for edits and for navigation for each project. Each history
 * is a list of command history items keyed by project Guid, with a matching current index, and
 * ends with a SelectedProjectChanged entry that new actions are inserted before. The shared MEF
 * instance resolves its client services and registers itself with the infrastructure client
 * service. It listens on background threads for project lifecycle and selection events, which set
 * the active project and the node whose property changes are watched. Recursive helpers push one
 * entity state through node trees, and documents created by history entries can be deleted once
 * nothing refers to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Prism.Events;
using System.ComponentModel.Composition;
using Elvobex.Common;
using Elvobex.Tools;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using System.Collections.ObjectModel;
using System.Windows;
using Elvobex.Core;
using TXTextControl;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    [Export(typeof(INFCommandManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFCommandManager : INFCommandManager, IDisposable
    {
    #region Fields

        /// <summary>
        /// Edit history per project, keyed by project Guid; each list holds the recorded actions
        /// followed by one SelectedProjectChanged entry, which InternalClearEditHistory puts in as
        /// the only item.
        /// </summary>
        private readonly Dictionary<Guid, NFObservableCollection<NFCommandHistoryItem>> _EditHistory;
        /// <summary>
        /// Navigation history per project, with the same layout as the edit history.
        /// </summary>
        private readonly Dictionary<Guid, NFObservableCollection<NFCommandHistoryItem>> _NavigationHistory;
        /// <summary>
        /// Guards Enabled, AsyncAction, AsyncActionCount and the handler swap in NodeSelected, all
        /// of which can be touched from background-thread event handlers.
        /// </summary>
        private readonly object _LockObject = new object();
        private readonly object _LockObjectPublicMethod = new object();
        private bool _AsyncAction;
        private int _AsyncActionCount;
        private bool _Disposed;
        private NFAnnotation _EditAnnotation;
        private Guid _ActiveProjectGuid = Guid.Empty;
        /// <summary>
        /// Per project, the position in the edit history where the next action goes; after n
        /// actions from a cleared history it is n, one less than the list count because of the
        /// trailing entry.
        /// </summary>
        private readonly Dictionary<Guid, int> _EditIndex;
        private string _EditPropertyName = "";
        /// <summary>
        /// Navigation counterpart of _EditIndex, kept in step with _NavigationHistory.
        /// </summary>
        private readonly Dictionary<Guid, int> _NavigationIndex;
        private NFNode _EditNode;
        private NFStructureItemViewModel _EditStructureItemViewModel;
        private bool _Enabled = true;
        private int _MaxDepth;
        private bool _OpenEditGroup;
        private object _OldPropertyValue;
        private object _NewPropertyValue;
        private bool _AddEditActionForNodePropertyAllowed;
        private bool _AddEditActionForAnnotationPropertyAllowed;
        /// <summary>
        /// The node whose BeforePropertyChanged and PropertyChanged events are currently hooked;
        /// replaced only through NodeSelected.
        /// </summary>
        private NFNode _SelectedNode;
        private NFAnnotation _SelectedAnnotation;
    #endregion

    #region Constructors

        public NFCommandManager()
        {
            // Dependencies are pulled from the service locator at construction, so the locator and
            // the Enterprise Library container must be set up before the shared part is first
            // created.
            EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            ExceptionManager = Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<ExceptionManager>();
            InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();
            SystemService = ServiceLocator.Current.GetInstance<INFSystemClientService>();
            RepositoryService = ServiceLocator.Current.GetInstance<INFRepositoryClientService>();
            DocumentService = ServiceLocator.Current.GetInstance<INFDocumentClientService>();
            ProjectService = ServiceLocator.Current.GetInstance<INFProjectClientService>();
            _EditHistory = new Dictionary<Guid, NFObservableCollection<NFCommandHistoryItem>>();
            _NavigationHistory = new Dictionary<Guid, NFObservableCollection<NFCommandHistoryItem>>();
            _EditIndex = new Dictionary<Guid, int>();
            _NavigationIndex = new Dictionary<Guid, int>();
            _Enabled = true;
            // A depth of 10000 lets each history hold 10000 actions plus the trailing entry before
            // EnsureMaxDepth starts dropping the oldest.
            MaxDepth = 10000;
            AnnotationTextChanged = false;
            // Registers this instance with the infrastructure client service so the command
            // manager can be reached through that service.
            InfrastructureClientService.CommandManager = this;
            // These handlers run on a background thread, not the UI thread, which is why shared
            // state such as the selected node is changed under _LockObject.
            EventAggregator.GetEvent<NFProjectActivatedEvent>().Subscribe(ProjectActivated, ThreadOption.BackgroundThread);
            EventAggregator.GetEvent<NFProjectOpenedEvent>().Subscribe(ProjectOpened, ThreadOption.BackgroundThread);
            EventAggregator.GetEvent<NFProjectClosedEvent>().Subscribe(ProjectClosed, ThreadOption.BackgroundThread);
            // Six different selection events all feed NodeSelected, so whichever view selected a
            // node last decides which node's property changes are watched.
            EventAggregator.GetEvent<NFProjectNodeSelectedInTreeEvent>().Subscribe(NodeSelected, ThreadOption.BackgroundThread);
            EventAggregator.GetEvent<NFStructureNodeSelectedInTreeEvent>().Subscribe(NodeSelected, ThreadOption.BackgroundThread);
            EventAggregator.GetEvent<NFListItemSelectedInListEvent>().Subscribe(NodeSelected, ThreadOption.BackgroundThread);
            EventAggregator.GetEvent<NFStructureNodeSelectedInRelationEvent>().Subscribe(NodeSelected, ThreadOption.BackgroundThread);
            EventAggregator.GetEvent<NFListItemSelectedInRelationEvent>().Subscribe(NodeSelected, ThreadOption.BackgroundThread);
            EventAggregator.GetEvent<NFRelationColumnSelectedInRelationEvent>().Subscribe(NodeSelected, ThreadOption.BackgroundThread);
        }
    #endregion

    #region IDisposable Members
        public void Dispose()
        {
            // Runs the cleanup and suppresses the finalizer, whose own path would only set the
            // disposed flag.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                // Unsubscription happens only on an explicit Dispose; this list must match the
                // constructor's subscriptions, so any event added there needs its removal here.
                if (disposing)
                {
                    EventAggregator.GetEvent<NFProjectActivatedEvent>().Unsubscribe(ProjectActivated);
                    EventAggregator.GetEvent<NFProjectOpenedEvent>().Unsubscribe(ProjectOpened);
                    EventAggregator.GetEvent<NFProjectClosedEvent>().Unsubscribe(ProjectClosed);
                    EventAggregator.GetEvent<NFProjectNodeSelectedInTreeEvent>().Unsubscribe(NodeSelected);
                    EventAggregator.GetEvent<NFStructureNodeSelectedInTreeEvent>().Unsubscribe(NodeSelected);
                    EventAggregator.GetEvent<NFListItemSelectedInListEvent>().Unsubscribe(NodeSelected);
                    EventAggregator.GetEvent<NFStructureNodeSelectedInRelationEvent>().Unsubscribe(NodeSelected);
                    EventAggregator.GetEvent<NFListItemSelectedInRelationEvent>().Unsubscribe(NodeSelected);
                    EventAggregator.GetEvent<NFRelationColumnSelectedInRelationEvent>().Unsubscribe(NodeSelected);
                }
            }
            // Set regardless of the path taken, so any later call skips the unsubscription.
            _Disposed = true;
        }

        ~NFCommandManager()
        {
            Dispose(false);
        }

    #endregion

    #region Properties
        public IEventAggregator EventAggregator
        {
            get;
            private set;
        }

        public ExceptionManager ExceptionManager
        {
            get;
            private set;
        }

        public INFInfrastructureClientService InfrastructureClientService
        {
            get;
            private set;
        }

        public INFSystemClientService SystemService
        {
            get;
            private set;
        }

        public INFRepositoryClientService RepositoryService
        {
            get;
            private set;
        }

        public INFDocumentClientService DocumentService
        {
            get;
            private set;
        }

        public INFProjectClientService ProjectService
        {
            get;
            private set;
        }

        public INFProjectController ProjectController
        {
            get;
            private set;
        }

        public Dictionary<Guid, NFObservableCollection<NFCommandHistoryItem>> EditHistory
        {
            get
            {
                return _EditHistory;
            }
        }

        public Dictionary<Guid, NFObservableCollection<NFCommandHistoryItem>> NavigationHistory
        {
            get
            {
                return _NavigationHistory;
            }
        }

        /// <summary>
        /// Not validated; EnsureMaxDepth keeps MaxDepth + 1 entries, so a new value is applied the
        /// next time it runs.
        /// </summary>
        public int MaxDepth
        {
            get
            {
                return _MaxDepth;
            }
            set
            {
                _MaxDepth = value;
            }
        }

        public bool Enabled
        {
            get
            {
                lock (_LockObject)
                {
                    return _Enabled;
                }
            }
            set
            {
                // NFUndoRedoStateChangedEvent is published with a null payload only on a real
                // change, after the lock has been released.
                if (value != _Enabled)
                {
                    lock (_LockObject)
                    {
                        _Enabled = value;
                    }
                    EventAggregator.GetEvent<NFUndoRedoStateChangedEvent>().Publish(null);
                }
            }
        }

        public bool IsBusy
        {
            get
            {
                // Busy is simply the inverse of Enabled, so disabling the manager is what marks it
                // busy.
                return !Enabled;
            }

        }

        public int AsyncActionCount
        {
            get
            {
                lock (_LockObject)
                {
                    return _AsyncActionCount;
                }
            }
            set
            {
                lock (_LockObject)
                {
                    // Negative values are clamped to 0, and reaching 0 signals
                    // WaitForAsyncHandlers. Example: with a count of 2, setting -1 stores 0 and
                    // signals; setting 0 when already 0 is ignored and signals nothing.
                    if (value != _AsyncActionCount)
                    {
                        _AsyncActionCount = value >= 0 ? value : 0;
                        if (_AsyncActionCount == 0)
                        {
                            WaitForAsyncHandlers.Set();
                        }
                    }
                }
            }
        }

        public bool AsyncAction
        {
            get
            {
                lock (_LockObject)
                {
                    return _AsyncAction;
                }
            }
            // A plain flag read and written under _LockObject; unlike AsyncActionCount, changing
            // it triggers nothing.
            set
            {
                lock (_LockObject)
                {
                    if (value != _AsyncAction)
                    {
                        _AsyncAction = value;
                    }
                }
            }
        }

        public bool AnnotationTextChanged { get; set; }
        #endregion

    #region Private methods
        /// <summary>
        /// Records an edit for the active project: entries past the index are dropped, the item
        /// goes before the trailing entry, the list is trimmed and listeners are notified. The
        /// active project's Guid must already have entries in _EditIndex and _EditHistory, or the
        /// dictionary lookups throw KeyNotFoundException. Always returns true.
        /// </summary>
        private bool AddEditAction(NFCommandHistoryItem CommandHistoryItem)
        {
            // The project controller is resolved on first use and kept in the property.
            if (ProjectController == null)
            {
                ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
            }
            // Runs before the insert so that, afterwards, the index points no further than just
            // before the trailing entry.
            RemoveDirtyEditItems();
            // Trace from a cleared history [S] with index 0: 0 < 1, so A goes in at 0, giving [A,
            // S] and index 1; the next item B goes in at 1, giving [A, B, S] and index 2.
            if (_EditIndex[_ActiveProjectGuid] < _EditHistory[_ActiveProjectGuid].Count)
            {
                _EditHistory[_ActiveProjectGuid].Insert(_EditIndex[_ActiveProjectGuid], CommandHistoryItem);
                _EditIndex[_ActiveProjectGuid]++;
            }
            else
            {
                // When the index is at or past the count, the item still goes before the last
                // entry, and the index becomes the new count.
                _EditHistory[_ActiveProjectGuid].Insert(_EditHistory[_ActiveProjectGuid].Count - 1, CommandHistoryItem);
                _EditIndex[_ActiveProjectGuid] = _EditHistory[_ActiveProjectGuid].Count;
            }
            // Trimming after the insert lowers _EditIndex once for each front entry it removes.
            EnsureMaxDepth(_EditHistory[_ActiveProjectGuid]);
            EventAggregator.GetEvent<NFUndoRedoStateChangedEvent>().Publish(null);
            // Only non-navigation items mark their structure item view model as modified.
            if (!CommandHistoryItem.IsNavigationAction)
            {
                CommandHistoryItem.StructureItemViewModel.IsModified = true;
            }
            return true;
        }

        /// <summary>
        /// Same steps as AddEditAction, applied to the navigation history and index, without
        /// touching the modified flag.
        /// </summary>
        private bool AddNavigationAction(NFCommandHistoryItem CommandHistoryItem)
        {
            if (ProjectController == null)
            {
                ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
            }
            RemoveDirtyNavigationItems();
            if (_NavigationIndex[_ActiveProjectGuid] < _NavigationHistory[_ActiveProjectGuid].Count)
            {
                _NavigationHistory[_ActiveProjectGuid].Insert(_NavigationIndex[_ActiveProjectGuid], CommandHistoryItem);
                _NavigationIndex[_ActiveProjectGuid]++;
            }
            else
            {
                _NavigationHistory[_ActiveProjectGuid].Insert(_NavigationHistory[_ActiveProjectGuid].Count - 1, CommandHistoryItem);
                _NavigationIndex[_ActiveProjectGuid] = _NavigationHistory[_ActiveProjectGuid].Count;
            }
            EnsureMaxDepth(_NavigationHistory[_ActiveProjectGuid]);
            EventAggregator.GetEvent<NFUndoRedoStateChangedEvent>().Publish(null);
            return true;
        }

        /// <summary>
        /// Drops every entry from the index up to, but not including, the trailing last entry, so a
        /// new action replaces whatever followed the index.
        /// </summary>
        private void RemoveDirtyEditItems()
        {
            if (_EditIndex[_ActiveProjectGuid] < _EditHistory[_ActiveProjectGuid].Count - 1)
            {
                // i is recomputed as Count - 2 after each removal, so the loop always removes the
                // entry just before the last one until Count - 2 drops below the index. Example:
                // five entries with index 2 lose positions 3 and 2, leaving entries 0 and 1 plus
                // the last entry.
                for (int i = _EditHistory[_ActiveProjectGuid].Count - 2; i >= _EditIndex[_ActiveProjectGuid]; i = _EditHistory[_ActiveProjectGuid].Count - 2)
                {
                    _EditHistory[_ActiveProjectGuid].RemoveAt(i);
                }
            }
        }

        private void RemoveDirtyNavigationItems()
        {
            // Same trimming as RemoveDirtyEditItems, on the navigation history and index.
            if (_NavigationIndex[_ActiveProjectGuid] < _NavigationHistory[_ActiveProjectGuid].Count - 1)
            {
                for (int i = _NavigationHistory[_ActiveProjectGuid].Count - 2; i >= _NavigationIndex[_ActiveProjectGuid]; i = _NavigationHistory[_ActiveProjectGuid].Count - 2)
                {
                    _NavigationHistory[_ActiveProjectGuid].RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Allows MaxDepth + 1 entries, with the extra slot for the trailing ProjectActivated
        /// entry, and removes from the front, which holds the oldest items. The matching index of
        /// the active project is moved back by one for each removed entry.
        /// </summary>
        private void EnsureMaxDepth(ObservableCollection<NFCommandHistoryItem> History)
        {
            while (History.Count > _MaxDepth + 1)
            {
                History.RemoveAt(0);
                // ReferenceEquals tells which of the active project's lists was passed; a list
                // belonging to another project is trimmed without any index change.
                if (ReferenceEquals(History, _EditHistory[_ActiveProjectGuid]))
                {
                    _EditIndex[_ActiveProjectGuid]--;
                }
                else if (ReferenceEquals(History, _NavigationHistory[_ActiveProjectGuid]))
                {
                    _NavigationIndex[_ActiveProjectGuid]--;
                }
            }
        }

        /// <summary>
        /// Resets the active project's edit history to the single SelectedProjectChanged entry with
        /// index 0, the state that every insert in AddEditAction builds on.
        /// </summary>
        private void InternalClearEditHistory()
        {
            _EditHistory[_ActiveProjectGuid].Clear();
            NFCommandHistoryItem Item = new NFCommandHistoryItem();
            Item.Action = NFCommandUndoRedoAction.SelectedProjectChanged;
            _EditHistory[_ActiveProjectGuid].Add(Item);
            _EditIndex[_ActiveProjectGuid] = 0;
        }

        /// <summary>
        /// Navigation counterpart of InternalClearEditHistory.
        /// </summary>
        private void InternalClearNavigationHistory()
        {
            _NavigationHistory[_ActiveProjectGuid].Clear();
            NFCommandHistoryItem Item = new NFCommandHistoryItem();
            Item.Action = NFCommandUndoRedoAction.SelectedProjectChanged;
            _NavigationHistory[_ActiveProjectGuid].Add(Item);
            _NavigationIndex[_ActiveProjectGuid] = 0;
        }

        /// <summary>
        /// Deletes documents that history entries brought in through created nodes or attachments
        /// and that no attachment in the repository still refers to. Projects without an edit
        /// history or index are skipped.
        /// </summary>
        private void DeleteOrphanedDocuments(NFStructureItemViewModel StructureItemViewModel)
        {
            if (!_EditIndex.ContainsKey(StructureItemViewModel.Project.Id) || !_EditHistory.ContainsKey(StructureItemViewModel.Project.Id))
            {
                return;
            }
            var DocumentIds = new List<Guid>();
            // Scans from the first entry up to and including the one at the current index; entries
            // beyond it are not considered.
            for (int i = 0; i <= _EditIndex[StructureItemViewModel.Project.Id]; i++)
            {
                var Item = _EditHistory[StructureItemViewModel.Project.Id][i];
                if (Item.Action == NFCommandUndoRedoAction.CreateNode && Item.Node != null)
                {
                    // Created list items and structure nodes contribute the attachments of their
                    // whole subtree, gathered by GetAttachmentsRecursive.
                    if (Item.Node is NFListItem)
                    {
                        var ListItem = Item.Node as NFListItem;
                        var Attachments = new List<NFAttachment>();
                        ListItem.GetAttachmentsRecursive(Attachments);
                        foreach (var Attachment in Attachments)
                        {
                            // The conditions short-circuit, so the repository query runs only for
                            // non-empty ids not already collected; an id is kept only when the
                            // repository reports no attachment for that document.
                            if (Attachment.DocumentId != Guid.Empty && !DocumentIds.Contains(Attachment.DocumentId)
                                && !RepositoryService.GetAttachmentsForDocument(StructureItemViewModel.Engine.EndpointNamePostfix, StructureItemViewModel.Repository.Id, Attachment.DocumentId).Any())
                            {
                                DocumentIds.Add(Attachment.DocumentId);
                            }
                        }
                    }
                    else if (Item.Node is NFStructureNode)
                    {
                        var StructureNode = Item.Node as NFStructureNode;
                        var Attachments = new List<NFAttachment>();
                        StructureNode.GetAttachmentsRecursive(Attachments);
                        foreach (var Attachment in Attachments)
                        {
                            if (Attachment.DocumentId != Guid.Empty && !DocumentIds.Contains(Attachment.DocumentId)
                                && !RepositoryService.GetAttachmentsForDocument(StructureItemViewModel.Engine.EndpointNamePostfix, StructureItemViewModel.Repository.Id, Attachment.DocumentId).Any())
                            {
                                DocumentIds.Add(Attachment.DocumentId);
                            }
                        }
                    }
                }
                else if (Item.Action == NFCommandUndoRedoAction.CreateAttachment)
                {
                    // A created attachment contributes its own document under the same three
                    // conditions.
                    if (Item.Attachment != null && Item.Attachment.DocumentId != Guid.Empty && !DocumentIds.Contains(Item.Attachment.DocumentId)
                        && !RepositoryService.GetAttachmentsForDocument(StructureItemViewModel.Engine.EndpointNamePostfix, StructureItemViewModel.Repository.Id, Item.Attachment.DocumentId).Any())
                    {
                        DocumentIds.Add(Item.Attachment.DocumentId);
                    }
                }
            }
            if (DocumentIds.Any())
            {
                foreach (var DocumentId in DocumentIds)
                {
                    // The document is fetched before the repository deletion because the document
                    // service calls below need the document object.
                    var Document = RepositoryService.GetDocument(StructureItemViewModel.Engine.EndpointNamePostfix, StructureItemViewModel.Repository.Id, DocumentId, true, true, true);
                    // The document service copy is removed only if the fetch returned a document
                    // and the repository deletion reported success.
                    if (Document != null && RepositoryService.DeleteDocument(StructureItemViewModel.Engine.EndpointNamePostfix, StructureItemViewModel.Repository.Id, DocumentId))
                    {
                        if (DocumentService.Exists(StructureItemViewModel.Engine.EndpointNamePostfix, StructureItemViewModel.Repository.Id, StructureItemViewModel.Project.Id, Document))
                        {
                            DocumentService.Delete(StructureItemViewModel.Engine.EndpointNamePostfix, StructureItemViewModel.Repository.Id, StructureItemViewModel.Project.Id, Document);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the property-change handlers from the previously selected node to the new one; a
        /// null node just unhooks the old one. Reselecting the same node unhooks and rehooks it, so
        /// it never ends up subscribed twice.
        /// </summary>
        private void NodeSelected(NFNode NewSelectedNode)
        {
            lock (_LockObject)
            {
                if (_SelectedNode != null)
                {
                    _SelectedNode.BeforePropertyChanged -= Node_BeforePropertyChanged;
                    _SelectedNode.PropertyChanged -= Node_PropertyChanged;
                }
                _SelectedNode = NewSelectedNode;
                if (_SelectedNode != null)
                {
                    _SelectedNode.BeforePropertyChanged += Node_BeforePropertyChanged;
                    _SelectedNode.PropertyChanged += Node_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Sets one state on a structure node, its annotations, authorization contexts and tags,
        /// plus its attachments when WithAttachments is true. It then does the same for every
        /// descendant and for each relation column with its list items. Collections are copied with
        /// ToList, so a change to a source collection during a loop doesn't break the enumeration.
        /// </summary>
        private void SetNodeStateRecursive(NFStructureNode ParentNode, NFEntityState State, bool WithAttachments = false)
        {
            ParentNode.State = State;
            foreach (var Annotation in ParentNode.Annotations.ToList())
            {
                Annotation.State = State;
            }
            foreach (var AuthorizationContext in ParentNode.AuthorizationContexts.ToList())
            {
                AuthorizationContext.State = State;
            }
            foreach (var Tag in ParentNode.Tags.ToList())
            {
                Tag.State = State;
            }
            if (WithAttachments)
            {
                foreach (var Attachment in ParentNode.Attachments.ToList())
                {
                    Attachment.State = State;
                }
            }
            // Each child is updated here and then passed to the recursive call, which sets the
            // same values on it again before going deeper and also reaches the child's relation
            // columns.
            foreach (var ChildNode in ParentNode.Children.ToList())
            {
                ChildNode.State = State;
                foreach (var Annotation in ChildNode.Annotations.ToList())
                {
                    Annotation.State = State;
                }
                foreach (var AuthorizationContext in ChildNode.AuthorizationContexts.ToList())
                {
                    AuthorizationContext.State = State;
                }
                foreach (var Tag in ChildNode.Tags.ToList())
                {
                    Tag.State = State;
                }
                if (WithAttachments)
                {
                    foreach (var Attachment in ChildNode.Attachments.ToList())
                    {
                        Attachment.State = State;
                    }
                }
                SetNodeStateRecursive(ChildNode, State, WithAttachments);
            }
            // Relation columns get no attachment update here; WithAttachments is passed on only to
            // their list items.
            foreach (var RelationColumn in ParentNode.RelationColumns.ToList())
            {
                RelationColumn.State = State;
                foreach (var Annotation in RelationColumn.Annotations.ToList())
                {
                    Annotation.State = State;
                }
                foreach (var AuthorizationContext in RelationColumn.AuthorizationContexts.ToList())
                {
                    AuthorizationContext.State = State;
                }
                foreach (var Tag in RelationColumn.Tags.ToList())
                {
                    Tag.State = State;
                }
                foreach (var ListItem in RelationColumn.ListItems.ToList())
                {
                    SetItemStateRecursive(ListItem, State, WithAttachments);
                }
            }
        }

        /// <summary>
        /// Overload for a relation column on its own: sets the column, its annotations,
        /// authorization contexts and tags, then walks its list items recursively.
        /// </summary>
        private void SetNodeStateRecursive(NFRelationColumn RelationColumn, NFEntityState State, bool WithAttachments = false)
        {
            RelationColumn.State = State;
            foreach (var Annotation in RelationColumn.Annotations.ToList())
            {
                Annotation.State = State;
            }
            foreach (var AuthorizationContext in RelationColumn.AuthorizationContexts.ToList())
            {
                AuthorizationContext.State = State;
            }
            foreach (var Tag in RelationColumn.Tags.ToList())
            {
                Tag.State = State;
            }
            foreach (var ListItem in RelationColumn.ListItems.ToList())
            {
                SetItemStateRecursive(ListItem, State, WithAttachments);
            }
        }

        /// <summary>
        /// List-item counterpart of the structure-node walk: the item, its annotations, contexts,
        /// tags and optional attachments, then all child items recursively; no relation columns are
        /// followed.
        /// </summary>
        private void SetItemStateRecursive(NFListItem ParentItem, NFEntityState State, bool WithAttachments = false)
        {
            ParentItem.State = State;
            foreach (var Annotation in ParentItem.Annotations.ToList())
            {
                Annotation.State = State;
            }
            foreach (var AuthorizationContext in ParentItem.AuthorizationContexts.ToList())
            {
                AuthorizationContext.State = State;
            }
            foreach (var Tag in ParentItem.Tags.ToList())
            {
                Tag.State = State;
            }
            if (WithAttachments)
            {
                foreach (var Attachment in ParentItem.Attachments.ToList())
                {
                    Attachment.State = State;
                }
            }
            // As with structure nodes, each child is set inline and again by the recursive call.
            foreach (var ChildItem in ParentItem.Children.ToList())
            {
                ChildItem.State = State;
                foreach (var Annotation in ChildItem.Annotations.ToList())
                {
                    Annotation.State = State;
                }
                foreach (var AuthorizationContext in ChildItem.AuthorizationContexts.ToList())
                {
                    AuthorizationContext.State = State;
                }
                foreach (var Tag in ChildItem.Tags.ToList())
                {
                    Tag.State = State;
                }
                if (WithAttachments)
                {
                    foreach (var Attachment in ChildItem.Attachments.ToList())
                    {
                        Attachment.State = State;
                    }
                }
                SetItemStateRecursive(ChildItem, State, WithAttachments);
            }
        }
        #endregion
    }
}
