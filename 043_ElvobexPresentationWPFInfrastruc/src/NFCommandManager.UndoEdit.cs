/*
 * Reverses recorded edits of the active project by walking its per-project history list backwards
 * from the current cursor. Each entry gets its old state back, and steps are counted until the
 * requested number is reached or the cursor reaches zero. Runs of navigation entries collapse into
 * one selection replay, bracketed groups count as one step, and some node property edits are
 * stepped over. UI work goes to other modules through published events, with waits of at most ten
 * seconds on a shared wait handle. Nodes, annotations and list items are gathered during the walk
 * and saved in batches afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvobex.Common;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public partial class NFCommandManager : INFCommandManager, IDisposable
    {
        #region Undo/Redo

        /// <summary>
        /// Data carries the step count as a boxed int. The cast happens inside the try block, so a
        /// non-int argument throws there and the finally block still restores the busy and enabled
        /// state. The method runs to completion on the calling thread and blocks on the wait handle
        /// whenever it waits for event handlers.
        /// </summary>
        private void UndoEditWorker(object Data)
        {
            // The busy message, the busy flag and the background-operation flags set here are
            // undone only in the finally block at the end. Anything added here needs a matching
            // reset there, or the application stays marked busy after the walk.
            EventAggregator.GetEvent<NFApplicationBusyMessageEvent>().Publish(Strings.NFCommandManager_UndoEditWorker_Rückgängig____);
            EventAggregator.GetEvent<NFApplicationBusyChangedEvent>().Publish(true);
            // The abort button is disabled because the walk has no point where it checks for
            // cancellation. The finally block turns the button back on.
            InfrastructureClientService.BackgroundOperationAbortButtonIsEnabled = false;
            InfrastructureClientService.BackgroundOperationIsRunning = true;
            // RemoveChildIsOkay stays true for the whole walk, including the batch saves after the
            // loop, and goes back to false only in the finally block.
            InfrastructureClientService.ActiveOpenProjectStructureViewModel.RemoveChildIsOkay = true;

            try
            {
                // Steps counts user-visible steps, not history entries. Entries inside a group
                // bracket, stepped-over property edits, collapsed navigation runs and a navigation
                // entry consumed with an attachment never raise the step counter, so one step can
                // use up many entries.
                int Steps = (int)Data;
                // AsyncAction and AsyncActionCount are fields shared with the handler bookkeeping.
                // They are cleared here so that a count left over from earlier work does not make
                // the first wait below block.
                AsyncAction = false;
                AsyncActionCount = 0;

                // groupDepth is the nesting depth of attachment brackets met while walking backwards.
                // Example: entries [Begin, Add, Add, End] at indices 3..6 with Steps = 1. End
                // gives groupDepth 1 and the flag goes true, so the two Adds do not raise i. Begin
                // brings groupDepth back to 0 and clears the flag, so the whole bracket counts as one
                // step.
                bool attachmentInProgress = false;
                int groupDepth = 0;
                // Starts true and is turned false by the first restored list item that finds the
                // items module active. It is never set back during this call, so only that first
                // restore adds a count for the items module; later list item restores skip it.
                bool attachmentCompleted = true;
                // Entities edited during the walk are queued here and saved once after it. The
                // Contains checks keep each entity in the list only once even when many history
                // entries touch it. The entry that first queues an entity also sets its
                // MyRepositoryId.
                IList<NFNode> savedNodes = new List<NFNode>();
                IList<NFAnnotation> savedAnnotations = new List<NFAnnotation>();

                // Deferred UI actions, chosen while walking and carried out once after the loop.
                // When several entries set the same variable, the entry walked last wins, and that
                // is the oldest entry undone.
                NFTreeNodeViewModel reloadStructureNode = null;
                bool selectStructureNode = false;
                Guid selectStructureNodeId = Guid.Empty;
                // Collects list items whose position in a parent changes when a list item move is
                // reversed. They are saved in one batch after the walk.
                List<NFListItem> savedListItems = new List<NFListItem>();
                // Set from the entry's Repository.Id in the list item branch of the move case, and
                // passed as the repository argument when savedListItems are saved after the walk.
                Guid selectListItemId = Guid.Empty;
                List<NFStructureNode> savedStructureNodes = new List<NFStructureNode>();
                // Set from the entry's Repository.Id in the sort case, and passed as the
                // repository argument to the batch save of savedStructureNodes after the walk.
                Guid selectListItemRepositoryId = Guid.Empty;

                // The manager stays disabled while entries are replayed, and the finally block
                // enables it again even when an entry throws.
                Enabled = false;

                // i starts at 1 and rises only when a step is finished outside a bracket, so the
                // loop ends once i passes Steps. The cursor condition stops the walk at index 0.
                // Example: with Steps = 3, cursor 2 and two plain edits, entries 1 and 0 are
                // undone, the cursor ends at 0 and the loop stops with only two steps done.
                int i = 1;
                while ((i <= Steps) && (_EditIndex[_ActiveProjectGuid] > 0))
                {
                    bool navigationStepped = false;

                    // The cursor sits one past the newest applied entry. Moving it down first
                    // means the entry now at the cursor is the one to reverse, and the cursor left
                    // behind points at the oldest entry undone so far.
                    _EditIndex[_ActiveProjectGuid]--;

                    // The same bracket bookkeeping is repeated after every later decrement in this
                    // pass. That way no GroupEnd or GroupStart entry the cursor moves over is
                    // missed, whichever loop moved it.
                    if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action == NFCommandUndoRedoAction.GroupEnd)
                    {
                        groupDepth++;
                        attachmentInProgress = true;
                    }

                    if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action == NFCommandUndoRedoAction.GroupStart)
                    {
                        groupDepth--;
                        if (groupDepth == 0)
                        {
                            attachmentInProgress = false;
                        }
                    }

                    // Navigation entries on top of the history are consumed here before the real
                    // edit below them. Example: entries [EditA, EditB, Sel, Sel] at 0..3 with
                    // cursor 4. The cursor drops to 3, a Sel; its predecessor is the same kind of
                    // navigation, so nothing is replayed. The cursor drops to 2; its predecessor
                    // EditB is not navigation, so entry 2's OldValue is reselected. The cursor
                    // drops to 1 and the loop ends. EditB is then undone as the step.
                    while ((_EditIndex[_ActiveProjectGuid] > 0) &&
                           _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].IsNavigationAction)
                    {
                        // Only the oldest entry in a run of navigation entries of the same action
                        // is replayed. Its OldValue is the selection from before the whole run, so
                        // replaying the newer entries in between would only be overwritten.
                        if ((_EditIndex[_ActiveProjectGuid] - 1 >= 0) &&
                            (!_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid] - 1].IsNavigationAction ||
                             _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid] - 1].Action !=
                             _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action))
                        {
                            // OldValue and NewValue are compared as strings, ignoring case. An
                            // entry whose old and new text match changes nothing, so it is
                            // skipped, but the cursor still moves past it.
                            if (
                                !
                                    _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldValue.ToString()
                                 .Equals(
                                     _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewValue.ToString(),
                                     StringComparison.CurrentCultureIgnoreCase))
                            {
                                switch (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action)
                                {
                                    case NFCommandUndoRedoAction.SelectedTreeNodeChanged:
                                        // A tree selection is replayed only when a node is
                                        // currently selected, its id differs from the stored old
                                        // id, and the entry below is not a SortNodes entry. For
                                        // this action OldValue must hold a boxed Guid, or the cast
                                        // throws.
                                        if ((InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel != null) && (InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().Id != (Guid)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldValue) && !((_EditIndex[_ActiveProjectGuid] != 0) && (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid] - 1].Action == NFCommandUndoRedoAction.SortNodes)))
                                        {
                                            // When the entry below is a DeleteNode or ConvertNode,
                                            // the deselect and the per-module counts are left out.
                                            // The select event below is still published in that
                                            // case.
                                            if ((_EditIndex[_ActiveProjectGuid] == 0) || ((_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid] - 1].Action != NFCommandUndoRedoAction.DeleteNode) && (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid] - 1].Action != NFCommandUndoRedoAction.ConvertNode)))
                                            {
                                                // One count is registered for the deselect, and the
                                                // code waits for it right away. This lets the
                                                // deselection finish before the module counts for
                                                // the new selection are added.
                                                AsyncHandlerStarted();
                                                EventAggregator.GetEvent<NFUnSelectAllTreeNodesEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Project.Id);

                                                if (AsyncAction)
                                                {
                                                    WaitForAsyncHandlers.Reset();
                                                    if (AsyncActionCount > 0)
                                                    {
                                                        WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
                                                    }

                                                    AsyncAction = false;
                                                    AsyncActionCount = 0;
                                                }

                                                // Each active module adds one more count before the
                                                // select event is published. No wait follows inside
                                                // this case; the wait after the switch runs only
                                                // while the count is above zero, and it bounds how
                                                // long the modules have.
                                                if (InfrastructureClientService.ModuleIsActive("NFStructuresModule"))
                                                {
                                                    AsyncHandlerStarted();
                                                }

                                                if (InfrastructureClientService.ModuleIsActive("NFItemsModule"))
                                                {
                                                    AsyncHandlerStarted();
                                                }

                                                if (InfrastructureClientService.ModuleIsActive("NFTextEditorModule"))
                                                {
                                                    AsyncHandlerStarted();
                                                }

                                                if (InfrastructureClientService.ModuleIsActive("NFRelationModule"))
                                                {
                                                    AsyncHandlerStarted();
                                                }
                                            }

                                            // The event carries a two-element Guid array: the
                                            // project id from the entry's view model, then the
                                            // node id to select.
                                            EventAggregator.GetEvent<NFSelectTreeNodeEvent>().Publish(new[] {_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Project.Id, (Guid) _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldValue});
                                        }
                                        break;
                                    case NFCommandUndoRedoAction.SelectedListItemChanged:

                                        // Unlike the tree case, the current selection is not
                                        // checked first. The item select event is published even
                                        // when the entry below is a delete or convert; only the
                                        // module counts are skipped then.
                                        if ((_EditIndex[_ActiveProjectGuid] == 0) || ((_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid] - 1].Action != NFCommandUndoRedoAction.DeleteNode) && (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid] - 1].Action != NFCommandUndoRedoAction.ConvertNode)))
                                        {
                                            if (InfrastructureClientService.ModuleIsActive("NFItemsModule"))
                                            {
                                                AsyncHandlerStarted();
                                            }

                                            if (InfrastructureClientService.ModuleIsActive("NFTextEditorModule"))
                                            {
                                                AsyncHandlerStarted();
                                            }
                                        }

                                        EventAggregator.GetEvent<NFSelectListItemEvent>().Publish(new[] {_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Project.Id, (Guid) _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldValue});
                                        break;
                                }
                            }

                            // Waits after each navigation entry that was examined, whether or not
                            // anything was published. WaitOne returns false on timeout, the result
                            // is ignored, and the counters are cleared either way, so a handler
                            // that takes longer than ten seconds does not stop the walk.
                            if (AsyncAction)
                            {
                                WaitForAsyncHandlers.Reset();
                                if (AsyncActionCount > 0)
                                {
                                    WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
                                }

                                AsyncAction = false;
                                AsyncActionCount = 0;
                            }
                        }

                        // Moves past the navigation entry whether it was replayed, skipped as
                        // equal, or skipped as not the oldest of its run.
                        _EditIndex[_ActiveProjectGuid]--;

                        if (_EditIndex[_ActiveProjectGuid] < 0)
                        {
                            break;
                        }

                        if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action == NFCommandUndoRedoAction.GroupEnd)
                        {
                            groupDepth++;
                            attachmentInProgress = true;
                        }

                        if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action == NFCommandUndoRedoAction.GroupStart)
                        {
                            groupDepth--;
                            if (groupDepth == 0)
                            {
                                attachmentInProgress = false;
                            }
                        }
                    }

                    // Covers counts registered in the navigation loop when it ended on an entry
                    // that did not reach the wait inside it.
                    if (AsyncAction)
                    {
                        WaitForAsyncHandlers.Reset();
                        if (AsyncActionCount > 0)
                        {
                            WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
                        }

                        AsyncAction = false;
                        AsyncActionCount = 0;
                    }

                    // Puts the cursor back at zero if an earlier loop left it negative, and ends
                    // the walk without reversing an entry.
                    if (_EditIndex[_ActiveProjectGuid] < 0)
                    {
                        _EditIndex[_ActiveProjectGuid] = 0;
                        break;
                    }

                    // A run of node edits whose property name is in StepOverPropertyNames is
                    // restored here without counting a step. Example: [EditNode X, EditNode s,
                    // EditNode s] at 0..2, where s is a step-over name, cursor 3. Entries 2 and 1
                    // are restored here, the loop stops at cursor 0, and the switch below then
                    // reverses entry 0 as the single step.
                    if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action == NFCommandUndoRedoAction.EditNode)
                    {
                        while (((_EditIndex[_ActiveProjectGuid] > 0) &&
                                (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action == NFCommandUndoRedoAction.EditNode &&
                                 StepOverPropertyNames.Contains(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].PropertyName))))
                        {
                            // Looks up the recorded property by name on the node's runtime type
                            // and writes OldValue back through reflection. If the name does not
                            // match a public property, GetProperty returns null and the SetValue
                            // call throws.
                            _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.GetType().GetProperty(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].PropertyName).SetValue(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldValue, null);

                            // The node is queued once, and its MyRepositoryId is set from the
                            // entry, so the save after the walk knows which repository to write
                            // to.
                            if (savedNodes.Contains(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node) == false)
                            {
                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.MyRepositoryId = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Repository.Id;
                                savedNodes.Add(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node);
                            }

                            _EditIndex[_ActiveProjectGuid]--;
                            if (_EditIndex[_ActiveProjectGuid] < 0)
                            {
                                break;
                            }

                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action == NFCommandUndoRedoAction.GroupEnd)
                            {
                                groupDepth++;
                                attachmentInProgress = true;
                            }

                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action == NFCommandUndoRedoAction.GroupStart)
                            {
                                groupDepth--;
                                if (groupDepth == 0)
                                {
                                    attachmentInProgress = false;
                                }
                            }
                        }

                        // A negative cursor after the step-over run ends the walk at index 0
                        // without entering the switch.
                        if (_EditIndex[_ActiveProjectGuid] < 0)
                        {
                            _EditIndex[_ActiveProjectGuid] = 0;
                            break;
                        }
                    }

                    // Actions without a case here, such as group markers or a navigation entry
                    // reached at index 0, change nothing. They still count as a step when no
                    // bracket is open.
                    switch (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action)
                    {
                        case NFCommandUndoRedoAction.EditNode:
                            // Restores the recorded property of the node by reflection, as in the
                            // step-over loop, but this entry counts as a step.
                            _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.GetType().GetProperty(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].PropertyName).SetValue(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node,
                                                                                                                                                                                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldValue,
                                                                                                                                                                                                null);

                            // A node still in the Added state keeps it, so it is inserted rather
                            // than updated when saved. Any other state becomes Modified so the
                            // batch save writes the old value back.
                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.State != NFEntityState.Added)
                            {
                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.State = NFEntityState.Modified;
                            }

                            if (savedNodes.Contains(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node) == false)
                            {
                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.MyRepositoryId = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Repository.Id;
                                savedNodes.Add(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node);
                            }

                            break;
                        // Same rules as for nodes, but annotations are queued in their own list
                        // and saved with SaveAnnotation after the walk.
                        case NFCommandUndoRedoAction.EditAnnotation:
                            _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Annotation.GetType().GetProperty(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].PropertyName).SetValue(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Annotation,
                                                                                                                                                                                                        _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldValue,
                                                                                                                                                                                                        null);

                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Annotation.State != NFEntityState.Added)
                            {
                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Annotation.State = NFEntityState.Modified;
                            }

                            if (savedAnnotations.Contains(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Annotation) == false)
                            {
                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Annotation.MyRepositoryId = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Repository.Id;
                                savedAnnotations.Add(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Annotation);
                            }

                            break;
                        // Tag changes are handed to the module owning the entity type, as a string
                        // array of node id, the old tag Guid and PropertyName. Projects, users and
                        // relation columns are ignored. No wait happens here; the count is waited
                        // for at a later wait point.
                        case NFCommandUndoRedoAction.EditTag:
                            switch (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.DomainObjectType)
                            {
                                case (int)NFDomainObjectType.Project:
                                    break;
                                case (int)NFDomainObjectType.NFUser:
                                    break;
                                case (int)NFDomainObjectType.RelationColumn:
                                    break;
                                case (int)NFDomainObjectType.ListItem:
                                    AsyncHandlerStarted();
                                    EventAggregator.GetEvent<NFSetTagForListItemEvent>().Publish(new[] { _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.Id.ToString(), _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldGuid.ToString(), _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].PropertyName });
                                    break;
                                case (int)NFDomainObjectType.StructureNode:
                                    AsyncHandlerStarted();
                                    EventAggregator.GetEvent<NFSetTagForStructureNodeEvent>().Publish(new[] { _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.Id.ToString(), _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldGuid.ToString(), _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].PropertyName });
                                    break;
                            }
                            break;
                        case NFCommandUndoRedoAction.ChangeCategory:
                            // OldValue is stored as text, so the category name is recovered with
                            // ToString. The node is then marked and queued like a property edit.
                            _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.Category = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldValue.ToString();
                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.State != NFEntityState.Added)
                            {
                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.State = NFEntityState.Modified;
                            }

                            if (savedNodes.Contains(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node) == false)
                            {
                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.MyRepositoryId = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Repository.Id;
                                savedNodes.Add(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node);
                            }

                            // For structure nodes the view model's category object is looked up
                            // again from the domain type and the node's full category name, so the
                            // tree shows the restored category at once.
                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.DomainObjectType == (int)NFDomainObjectType.StructureNode)
                            {
                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].ViewModel.Category = SystemService.GetCategory(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.DomainObjectType, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.GetFullCategoryName(false));
                            }
                            else if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.DomainObjectType == (int)NFDomainObjectType.ListItem)
                            {
                                // For list items a refresh of the items view is published and
                                // awaited immediately, before the history walk goes on.
                                AsyncHandlerStarted();
                                EventAggregator.GetEvent<NFRefreshItemsViewEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.Id);
                                if (AsyncAction)
                                {
                                    WaitForAsyncHandlers.Reset();
                                    if (AsyncActionCount > 0)
                                    {
                                        WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
                                    }

                                    AsyncAction = false;
                                    AsyncActionCount = 0;
                                }
                            }

                            // Navigation history is cleared after each content-changing case from
                            // here on. The three plain property and tag edit cases above do not
                            // clear it.
                            InternalClearNavigationHistory();
                            break;
                        case NFCommandUndoRedoAction.CreateNode:
                            // A creation is reversed by marking the node Deleted and asking the
                            // owning module to remove it. Types other than list item, structure
                            // node and relation column are only marked.
                            _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.State = NFEntityState.Deleted;

                            switch (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.DomainObjectType)
                            {
                                case (int)NFDomainObjectType.ListItem:
                                    AsyncHandlerStarted();
                                    EventAggregator.GetEvent<NFDeleteListItemEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFListItem);
                                    break;
                                case (int)NFDomainObjectType.StructureNode:
                                    AsyncHandlerStarted();
                                    EventAggregator.GetEvent<NFDeleteStructureNodeEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFStructureNode);
                                    break;
                                case (int)NFDomainObjectType.RelationColumn:
                                    AsyncHandlerStarted();
                                    EventAggregator.GetEvent<NFDeleteRelationColumnEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFRelationColumn);
                                    break;
                            }

                            InternalClearNavigationHistory();
                            break;
                        // A deletion is reversed by marking the node and its descendants Added
                        // again and publishing the matching add event. The entity is then
                        // recreated rather than updated.
                        case NFCommandUndoRedoAction.DeleteNode:

                            switch (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.DomainObjectType)
                            {
                                case (int)NFDomainObjectType.ListItem:
                                    SetItemStateRecursive(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFListItem, NFEntityState.Added, true);

                                    // The items module count is added only for the first restored
                                    // list item in this call; see attachmentCompleted. The text
                                    // editor count is added for every restore.
                                    if (InfrastructureClientService.ModuleIsActive("NFItemsModule") && attachmentCompleted)
                                    {
                                        AsyncHandlerStarted();
                                        attachmentCompleted = false;
                                    }

                                    if (InfrastructureClientService.ModuleIsActive("NFTextEditorModule"))
                                    {
                                        AsyncHandlerStarted();
                                    }

                                    // The count for the add event itself, on top of any module
                                    // counts registered just above.
                                    AsyncHandlerStarted();
                                    EventAggregator.GetEvent<NFAddListItemEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFListItem);
                                    break;
                                case (int)NFDomainObjectType.StructureNode:

                                    // The parent reference and parent id are restored from
                                    // OldParent before the add event is published, so handlers of
                                    // the event see the node under its old parent. OldParent must
                                    // be set for this case, as its Id is read.
                                    SetNodeStateRecursive(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFStructureNode, NFEntityState.Added, true);
                                    AsyncHandlerStarted();
                                    (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFStructureNode).StructureNodeParent = (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFStructureNode);
                                    (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFStructureNode).StructureNodeParentId = (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent).Id;
                                    EventAggregator.GetEvent<NFAddStructureNodeEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFStructureNode);
                                    break;
                                case (int)NFDomainObjectType.RelationColumn:

                                    // Relation columns are marked Added and re-added without
                                    // restoring a parent from the entry.
                                    SetNodeStateRecursive(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFRelationColumn, NFEntityState.Added, true);
                                    AsyncHandlerStarted();
                                    EventAggregator.GetEvent<NFAddRelationColumnEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFRelationColumn);
                                    break;
                            }

                            InternalClearNavigationHistory();
                            break;
                        // Moves an entry back to the old parent and position it had before a sort
                        // or move. OldValue is a one-based position, so oldPosition - 1 is the
                        // insert index.
                        case NFCommandUndoRedoAction.MoveNode:

                            switch (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.DomainObjectType)
                            {
                                case (int)NFDomainObjectType.ListItem:
                                    // A node that is not an NFListItem gives null here and the
                                    // case does nothing for it.
                                    var movedItem = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFListItem;
                                    if (movedItem != null)
                                    {
                                        // OldValue must hold a boxed int for moves, or the cast
                                        // throws.
                                        int oldPosition = (int)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldValue;
                                        Guid node_id = movedItem.GetParentStructureNode().Id;

                                        if (movedItem.ListItemParent != null)
                                        {
                                            var node_parent = movedItem.ListItemParent;

                                            // The loop starts at the index RemoveChild returns and
                                            // queues every child from there to the end once, since
                                            // those siblings change position when the moved item
                                            // leaves.
                                            for (int i1 = node_parent.RemoveChild(movedItem);
                                                 i1 < node_parent.Children.Count;
                                                 i1++)
                                            {
                                                if (savedListItems.Contains(node_parent.Children[i1]) == false)
                                                {
                                                    savedListItems.Add(node_parent.Children[i1]);
                                                }
                                            }
                                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent is NFListItem)
                                            {
                                                (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFListItem).AddChild(
                                                    movedItem, oldPosition - 1, true);
                                                // After inserting at oldPosition - 1, every child from
                                                // there on has a new position and is queued. When
                                                // oldPosition is 0 the start is -1, and the i1 >= 0
                                                // guard skips that slot.
                                                for (int i1 = oldPosition - 1; i1 < (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFListItem).Children.Count; i1++)
                                                {
                                                    if (i1 >= 0 && savedListItems.Contains((_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFListItem).Children[i1]) == false)
                                                    {
                                                        savedListItems.Add((_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFListItem).Children[i1]);
                                                    }
                                                }
                                            }

                                            // Same re-insert and queueing as for a list item
                                            // parent, but using the relation column's ListItems
                                            // collection.
                                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent is NFRelationColumn)
                                            {
                                                (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFRelationColumn).AddListItem(movedItem, oldPosition - 1, true);
                                                for (int i1 = oldPosition - 1; i1 < (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFRelationColumn).ListItems.Count; i1++)
                                                {
                                                    if (i1 >= 0 && savedListItems.Contains((_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFRelationColumn).ListItems[i1]) == false)
                                                    {
                                                        savedListItems.Add((_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFRelationColumn).ListItems[i1]);
                                                    }
                                                }
                                            }
                                        }

                                        // The same removal and re-insert is done when the item
                                        // also belongs to a relation column, starting from the
                                        // index RemoveListItem returns.
                                        if (movedItem.RelationColumn != null)
                                        {
                                            var column_parent = movedItem.RelationColumn;
                                            for (int i1 = column_parent.RemoveListItem(movedItem);
                                                 i1 < column_parent.ListItems.Count;
                                                 i1++)
                                            {
                                                if (savedListItems.Contains(column_parent.ListItems[i1]) == false)
                                                {
                                                    savedListItems.Add(column_parent.ListItems[i1]);
                                                }
                                            }

                                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent is NFListItem)
                                            {
                                                (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFListItem).AddChild(
                                                    movedItem, oldPosition - 1, true);
                                                for (int i1 = oldPosition - 1; i1 < (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFListItem).Children.Count; i1++)
                                                {
                                                    if (i1 >= 0 && savedListItems.Contains((_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFListItem).Children[i1]) == false)
                                                    {
                                                        savedListItems.Add((_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFListItem).Children[i1]);
                                                    }
                                                }
                                            }

                                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent is NFRelationColumn)
                                            {
                                                (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFRelationColumn).AddListItem(movedItem, oldPosition - 1, true);
                                                for (int i1 = oldPosition - 1; i1 < (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFRelationColumn).ListItems.Count; i1++)
                                                {
                                                    if (i1 >= 0 && savedListItems.Contains((_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFRelationColumn).ListItems[i1]) == false)
                                                    {
                                                        savedListItems.Add((_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFRelationColumn).ListItems[i1]);
                                                    }
                                                }
                                            }
                                        }

                                        // Marks the moved item itself as changed. It is saved with
                                        // the queued siblings only if it appears among them.
                                        movedItem.Modified(true);

                                        // The structure node that contains the item after the move
                                        // becomes the one to select once the walk is over. Its
                                        // list item is passed on through SelectListItemGuid.
                                        Guid tmp_id = movedItem.GetParentStructureNode().Id;
                                        selectListItemId = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Repository.Id;
                                        selectStructureNode = true;
                                        selectStructureNodeId = tmp_id;
                                        InfrastructureClientService.SelectListItemGuid = movedItem.Id;
                                    }
                                    break;

                                case (int)NFDomainObjectType.StructureNode:

                                    // A structure node move is reversed by cutting the node from
                                    // NewParent and pasting it into OldParent. The wait between
                                    // the two lets the cut finish before the sort index changes
                                    // and the paste is published.
                                    AsyncHandlerStarted();
                                    EventAggregator.GetEvent<NFCutStructureNodeEvent>().Publish(new NFNode[] { _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent });
                                    if (AsyncAction)
                                    {
                                        WaitForAsyncHandlers.Reset();
                                        if (AsyncActionCount > 0)
                                        {
                                            WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
                                        }

                                        AsyncAction = false;
                                        AsyncActionCount = 0;
                                    }

                                    // Here OldValue is used directly as the sort index, without
                                    // the minus one applied to list item positions.
                                    _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.SortIndex = (int)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldValue;

                                    AsyncHandlerStarted();
                                    EventAggregator.GetEvent<NFPasteStructureNodeEvent>().Publish(new NFNode[] { _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent });

                                    break;
                                // Moves of projects, users and relation columns change nothing,
                                // but navigation history is still cleared below.
                                case (int)NFDomainObjectType.Project:
                                    break;
                                case (int)NFDomainObjectType.NFUser:
                                    break;
                                case (int)NFDomainObjectType.RelationColumn:
                                    break;
                            }

                            InternalClearNavigationHistory();
                            break;
                        case NFCommandUndoRedoAction.SortNodes:

                            {
                                // NewValue holds a map from node id to an int pair, and only Item1
                                // is applied. Example: {g1: (0, 2), g2: (1, 0)} sets g1's
                                // SortIndex to 0 and g2's to 1. If NewValue is not such a map, the
                                // cast gives null and only the repository id and history clearing
                                // below take effect.
                                Dictionary<Guid, Tuple<int, int>> list = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewValue as Dictionary<Guid, Tuple<int, int>>;
                                if (list != null)
                                {
                                    // The affected nodes are loaded again from the repository by
                                    // their ids. The new sort indexes are applied to those copies
                                    // and saved together in one call.
                                    var nodes =
                                        RepositoryService.GetStructureNodesById(
                                            _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                .StructureItemViewModel.Engine.EndpointNamePostfix,
                                            _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                .StructureItemViewModel.Repository.Id, list.Keys.ToList(), false,
                                            false, false, false, false, false, false, false);

                                    foreach (NFStructureNode item in nodes)
                                    {
                                        // Every loaded node must have its id among the map's keys,
                                        // or the indexer throws KeyNotFoundException.
                                        item.SortIndex = list[item.Id].Item1;
                                        item.Modified(true);
                                    }

                                    RepositoryService.SaveStructureNodes(
                                        _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                            .StructureItemViewModel.Engine.EndpointNamePostfix,
                                        _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                            .StructureItemViewModel.Repository.Id, _ActiveProjectGuid, nodes, true,
                                        false);

                                    // The tree view model stored with the entry is reloaded once
                                    // after the walk, not per sort entry.
                                    reloadStructureNode = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].ViewModel as NFTreeNodeViewModel;
                                }

                                selectListItemRepositoryId = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Repository.Id;
                                InternalClearNavigationHistory();
                            }
                            break;
                        case NFCommandUndoRedoAction.ConvertNode:

                            // OldValue holds the domain type before the conversion and NewValue
                            // the type after it, both as boxed ints. Only the two conversions
                            // between list item and structure node are reversed; other
                            // combinations do nothing.
                            switch ((int)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldValue)
                            {
                                case (int)NFDomainObjectType.ListItem:
                                    if ((int)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewValue == (int)NFDomainObjectType.StructureNode)
                                    {
                                        // Converts the entity with id NewGuid back, under
                                        // OldParent as the structure node. The call returns the id
                                        // of the recreated entity, or Guid.Empty when nothing was
                                        // converted.
                                        Guid new_structurenode_id =
                                            RepositoryService.ConvertStructureNodeToListItem(
                                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                    .StructureItemViewModel.Engine.EndpointNamePostfix,
                                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                    .StructureItemViewModel.Repository.Id,
                                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                    .NewGuid, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                           .OldParent as NFStructureNode, true);

                                        var item =
                                            _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                .OldParent as NFStructureNode;
                                        // With Guid.Empty nothing is changed and the entry keeps
                                        // its old NewGuid.
                                        if (new_structurenode_id != Guid.Empty)
                                        {
                                            item.RemoveChild(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewGuid);
                                            NFListItem child_item =
                                                RepositoryService.GetListItem(
                                                    _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                        .StructureItemViewModel.Engine.EndpointNamePostfix,
                                                    _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                        .StructureItemViewModel.Repository.Id,
                                                    new_structurenode_id, true, true, true, true, true, false);

                                            // The recreated list item is added at position -1 of
                                            // OldParent's first relation column, so OldParent must
                                            // have at least one. Its category is set from
                                            // PropertyName and the item is saved at once.
                                            if (child_item != null)
                                            {
                                                item.RelationColumns[0].AddListItem(child_item, -1, true);
                                                child_item.Category =
                                                    _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                        .PropertyName;
                                                child_item.State = NFEntityState.Modified;
                                                RepositoryService.SaveListItem(
                                                    _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                        .StructureItemViewModel.Engine.EndpointNamePostfix,
                                                    _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                       .StructureItemViewModel.Repository.Id,
                                                    child_item, false, null, false, false);
                                            }
                                            // NewGuid now names the entity that exists after this
                                            // undo, so the entry refers to it from here on.
                                            _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].
                                                NewGuid = new_structurenode_id;
                                            // Secondary views are reset and OldParent is reloaded,
                                            // so the converted entity shows up in its restored
                                            // form.
                                            EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Publish(null);

                                            AsyncHandlerStarted();
                                            EventAggregator.GetEvent<NFReloadStructureNodeEvent>().Publish(
                                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                    .OldParent.Id);
                                        }
                                    }
                                    break;
                                case (int)NFDomainObjectType.StructureNode:
                                    // The reverse case: a structure node is recreated from the
                                    // list item with id NewGuid. It is added to OldParent with
                                    // AddChild at position -1, given its category from
                                    // PropertyName and saved at once.
                                    if ((int)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewValue == (int)NFDomainObjectType.ListItem)
                                    {
                                        Guid new_listitem_id =
                                            RepositoryService.ConvertListItemToStructureNode(
                                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                    .StructureItemViewModel.Engine.EndpointNamePostfix,
                                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                    .StructureItemViewModel.Repository.Id,
                                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                    .NewGuid, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                           .OldParent as NFStructureNode, true);

                                        var item =
                                           _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                .OldParent as NFStructureNode;

                                        if (new_listitem_id != Guid.Empty)
                                        {
                                            item.RemoveListItem(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewGuid);


                                            NFStructureNode child_item =
                                                RepositoryService.GetStructureNode(
                                                    _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                        .StructureItemViewModel.Engine.EndpointNamePostfix,
                                                    _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                        .StructureItemViewModel.Repository.Id,
                                                    new_listitem_id, true, true, true, true, true, true, true, true,
                                                    true);
                                            if (child_item != null)
                                            {
                                                item.AddChild(child_item, -1);
                                                child_item.Category =
                                                    _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                        .PropertyName;
                                                child_item.State = NFEntityState.Modified;
                                                RepositoryService.SaveStructureNode(
                                                    _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                        .StructureItemViewModel.Engine.EndpointNamePostfix,
                                                    _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                        .StructureItemViewModel.Repository.Id,
                                                    child_item, false, null, false, false);
                                            }
                                            _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].
                                                NewGuid = new_listitem_id;
                                            EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Publish(null);

                                            AsyncHandlerStarted();
                                            EventAggregator.GetEvent<NFReloadStructureNodeEvent>().Publish(
                                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]]
                                                    .OldParent.Id);
                                        }
                                    }
                                    break;
                                case (int)NFDomainObjectType.Project:
                                    break;
                                case (int)NFDomainObjectType.NFUser:
                                    break;
                                case (int)NFDomainObjectType.RelationColumn:
                                    break;
                            }

                            InternalClearNavigationHistory();
                            break;
                        case NFCommandUndoRedoAction.CreateAttachment:
                            // When a navigation entry sits right below the attachment entry, and
                            // that entry is at index 1 or above, it is replayed and then consumed
                            // together with the attachment. The step then covers both entries.
                            if (_EditIndex[_ActiveProjectGuid] - 1 > 0)
                            {
                                if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid] - 1].IsNavigationAction)
                                {
                                    navigationStepped = true;

                                    switch (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid] - 1].Action)
                                    {
                                        case NFCommandUndoRedoAction.SelectedTreeNodeChanged:
                                            AsyncHandlerStarted();
                                            // The tree selection is moved back by deselecting the
                                            // node in NewValue and selecting the node in OldValue,
                                            // with one count for each event.
                                            EventAggregator.GetEvent<NFUnSelectTreeNodeEvent>().Publish(new[] { _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid] - 1].StructureItemViewModel.Project.Id, (Guid)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid] - 1].NewValue});
                                            AsyncHandlerStarted();
                                            EventAggregator.GetEvent<NFSelectTreeNodeEvent>().Publish(new[] { _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid] - 1].StructureItemViewModel.Project.Id, (Guid)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid] - 1].OldValue });
                                            break;

                                        case NFCommandUndoRedoAction.SelectedListItemChanged:
                                            AsyncHandlerStarted();
                                            EventAggregator.GetEvent<NFSelectListItemEvent>().Publish(new[] { _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid] - 1].StructureItemViewModel.Project.Id, (Guid)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid] - 1].OldValue });
                                            break;
                                        case NFCommandUndoRedoAction.NFNavigationAction_ReportHistory:
                                            AsyncHandlerStarted();
                                            // For report history entries, OldValue must hold the
                                            // NFStructureItemViewModel to select.
                                            EventAggregator.GetEvent<NFSelectProjectByInfoEvent>().Publish((NFStructureItemViewModel)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid] - 1].OldValue);
                                            break;
                                    }

                                    if (AsyncAction)
                                    {
                                        WaitForAsyncHandlers.Reset();
                                        if (AsyncActionCount > 0)
                                        {
                                            WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
                                        }

                                        AsyncAction = false;
                                        AsyncActionCount = 0;
                                    }
                                }
                            }
                            // One count is registered and then a delete event is chosen: the list
                            // item id takes precedence when it is set and not empty, otherwise a
                            // non-empty structure node id is used.
                            AsyncHandlerStarted();
                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment.ListItemId != null &&
                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment.ListItemId.Value != Guid.Empty)
                            {
                                EventAggregator.GetEvent<NFDeleteListItemAttachmentEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment);
                            }
                            else if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment.StructureNodeId != null)
                            {
                                if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment.StructureNodeId.Value != Guid.Empty)
                                {
                                    EventAggregator.GetEvent<NFDeleteStructureNodeAttachmentEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment);
                                }
                            }

                            // Moves the cursor past the navigation entry replayed above, so the
                            // next step does not replay it again. The cursor is clamped at zero.
                            if (navigationStepped)
                            {
                                _EditIndex[_ActiveProjectGuid]--;
                                if (_EditIndex[_ActiveProjectGuid] < 0)
                                {
                                    _EditIndex[_ActiveProjectGuid] = 0;
                                }
                            }

                            InternalClearNavigationHistory();

                            break;
                        case NFCommandUndoRedoAction.DeleteAttachment:
                            // A deleted attachment is marked Added and handed back to its owner
                            // through an add event. The owner is chosen with the same precedence
                            // as in the create case.
                            _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment.State = NFEntityState.Added;

                            AsyncHandlerStarted();

                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment.ListItemId != null &&
                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment.ListItemId.Value != Guid.Empty)
                            {
                                EventAggregator.GetEvent<NFAddListItemAttachmentEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment);
                            }
                            else if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment.StructureNodeId != null)
                            {
                                if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment.StructureNodeId.Value != Guid.Empty)
                                {
                                    EventAggregator.GetEvent<NFAddStructureNodeAttachmentEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment);
                                }
                            }

                            InternalClearNavigationHistory();

                            break;
                    }

                    // A step is counted only when no bracket is open. Entries between a GroupEnd
                    // and its GroupStart are reversed without raising i.
                    if (attachmentInProgress == false)
                    {
                        i++;
                    }
                }

                // Waits for counts still open from the last steps before anything is saved. The
                // counters are not cleared here.
                if (AsyncAction)
                {
                    WaitForAsyncHandlers.Reset();
                    if (AsyncActionCount > 0)
                    {
                        WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
                    }
                }

                // Each queued node is written back once, using the repository id set when it was
                // queued. The save call depends on the node type: structure node, list item or any
                // other domain object.
                foreach (NFNode item in savedNodes)
                {
                    if (item is NFStructureNode)
                    {
                        // The loaded sync copies of the node are refreshed first and passed to the
                        // save.
                        var loadedSyncCopies = ProjectController.RefreshLoadedSyncCopies(InfrastructureClientService.ActiveOpenStructureItemViewModel, item);
                        RepositoryService.SaveStructureNode(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, item.MyRepositoryId, item as NFStructureNode, false, loadedSyncCopies, true, false);

                        // A null result is replaced by an empty list, so the node itself can be
                        // added and its tree view models found.
                        if (loadedSyncCopies == null)
                        {
                            loadedSyncCopies = new List<NFNode>();
                        }

                        if (loadedSyncCopies.Contains(item) == false)
                        {
                            loadedSyncCopies.Add(item);
                        }

                        // ToList copies the matching tree view models before refreshing them.
                        foreach (NFTreeNodeViewModel viewmodel in InfrastructureClientService.ActiveOpenProjectStructureViewModel.FindTreeNodes(loadedSyncCopies).ToList())
                        {

                            viewmodel.Refresh();
                        }
                    }
                    else if (item is NFListItem)
                    {
                        var loadedSyncCopies = ProjectController.RefreshLoadedSyncCopies(InfrastructureClientService.ActiveOpenStructureItemViewModel, item);

                        RepositoryService.SaveListItem(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, item.MyRepositoryId, item as NFListItem, false, loadedSyncCopies, true, false);
                    }
                    else
                    {
                        RepositoryService.SaveDomainObject(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, item.MyRepositoryId, item, true, false);
                    }
                }

                // The properties view is refreshed once when at least one node was saved, not once
                // per node.
                if (savedNodes.Any())
                {
                    EventAggregator.GetEvent<NFRefreshPropertiesViewEvent>().Publish(null);
                }

                foreach (NFAnnotation item in savedAnnotations)
                {
                    // Annotations are saved after the nodes, each to its own repository id.
                    RepositoryService.SaveAnnotation(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, item.MyRepositoryId, item, true, false);
                    NFDomainObject parent = item.GetParent();

                    // Content-change and text editor refresh events go out only when the walk did
                    // not pick a structure node to select. That selection resets the secondary
                    // views further down.
                    if ((selectStructureNode == false) && (parent != null))
                    {
                        EventAggregator.GetEvent<NFAnnotationContentChangedEvent>().Publish(parent.Id);
                        EventAggregator.GetEvent<NFRefreshTextEditorViewEvent>().Publish(null);
                    }
                }

                // Saved as one batch with the repository id from the last sort entry undone.
                if (savedStructureNodes.Count > 0)
                {
                    RepositoryService.SaveStructureNodes(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, selectListItemRepositoryId, _ActiveProjectGuid, savedStructureNodes, true, false);
                }

                if (savedListItems.Count > 0)
                {
                    // Siblings whose positions changed during list item moves are saved in one
                    // batch, using the repository id taken from the move entry.
                    RepositoryService.SaveListItems(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, selectListItemId, savedListItems, true, false);
                }

                // The views are reset before the selection is triggered, so the selected structure
                // node is shown without leftover content.
                if (selectStructureNode)
                {
                    EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Publish(null);
                    EventAggregator.GetEvent<NFTriggerStructureNodeSelectionEvent>().Publish(selectStructureNodeId);
                }

                // The sorted structure node is reloaded once, and the code waits for that handler
                // before finishing.
                if (reloadStructureNode != null)
                {
                    AsyncHandlerStarted();
                    EventAggregator.GetEvent<NFReloadStructureNodeEvent>().Publish(reloadStructureNode.GetNode().Id);
                    if (AsyncAction)
                    {
                        WaitForAsyncHandlers.Reset();
                        if (AsyncActionCount > 0)
                        {
                            WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The rethrow keeps the original stack trace, and the finally block below still
                // runs before the exception leaves the method.
                throw;
            }
            finally
            {
                // Restores every flag raised at the start and publishes an undo and redo state
                // change, even when an entry threw. Listeners can then re-read the cursor
                // position.
                Enabled = true;
                EventAggregator.GetEvent<NFUndoRedoStateChangedEvent>().Publish(null);
                EventAggregator.GetEvent<NFApplicationBusyChangedEvent>().Publish(false);
                InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
                InfrastructureClientService.BackgroundOperationIsRunning = false;
                InfrastructureClientService.BackgroundOperationAbortButtonIsEnabled = true;
                InfrastructureClientService.ActiveOpenProjectStructureViewModel.RemoveChildIsOkay = false;
            }
        }
        #endregion
    }
}
