/*
 * Replays recorded edits forward through the active project's undo history, on a worker that
 * receives the number of commands to redo as a boxed int. Each pass of the main loop reads the
 * entry at the project's edit index, collapses runs of navigation entries and step-over property
 * edits, dispatches the entry by its action kind, then advances the index; a whole
 * GroupStart…GroupEnd span counts as one command. Changes are applied either directly to the
 * objects held by the history or by publishing aggregator events, and after such publishes the
 * worker blocks on WaitForAsyncHandlers for up to ten seconds. Changed nodes, annotations and
 * shifted list items are collected during the loop and saved afterwards, then views are refreshed.
 * The busy state, abort button and Enabled flag are set at the start and restored in the finally
 * block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Elvobex.Common;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public partial class NFCommandManager : INFCommandManager, IDisposable
    {
        /// <summary>
        /// Redo stops early if it reaches the last history entry before the requested count. Every
        /// history access goes through _ActiveProjectGuid, which is read anew each time. The active
        /// project must therefore stay the same for the whole run, or the index and the entries
        /// would come from another project's history.
        /// </summary>
        private void RedoEditWorker(object Data)
        {
            // The busy message text comes from the string resources. The busy flag, running flag,
            // abort button and RemoveChildIsOkay set here are all reverted in the finally block,
            // even when the body throws.
            EventAggregator.GetEvent<NFApplicationBusyMessageEvent>().Publish(Strings.NFCommandManager_RedoEditWorker_Wiederherstellen____);
            EventAggregator.GetEvent<NFApplicationBusyChangedEvent>().Publish(true);
            InfrastructureClientService.BackgroundOperationAbortButtonIsEnabled = false;
            InfrastructureClientService.BackgroundOperationIsRunning = true;
            InfrastructureClientService.ActiveOpenProjectStructureViewModel.RemoveChildIsOkay = true;

            try
            {
                // Throws InvalidCastException if Data is not a boxed int. Because the cast is
                // inside the try, the finally block still restores the UI state in that case.
                int commandCount = (int)Data;
                // Clearing both wait flags first means leftovers from an earlier run cannot affect
                // the first wait of this run. This includes the final wait after the loop, which
                // leaves them set.
                AsyncAction = false;
                AsyncActionCount = 0;

                // redoCounter is the current GroupStart nesting depth, and redoRunning stays true
                // while that depth is above zero. While it is true, commandCountIndex does not
                // advance, so a nested group still counts as a single command.
                bool redoRunning = false;
                int redoCounter = 0;
                // Lets the items module be counted at most once for structure-node deletions in
                // one run, however many deletions are redone.
                bool reactivateItemsModule = true;

                // These collectors are filled during the loop and used after it. Each node and
                // annotation is saved once, however many entries touched it, and list items
                // shifted by moves are saved in one batch.
                var changedNodes = new List<NFNode>();
                var changedAnnotations = new List<NFAnnotation>();
                // Set by the last SortNodes entry that carried a usable dictionary; after the loop
                // its node is reloaded.
                NFTreeNodeViewModel nodeViewModel = null;

                // changedStructures, parentStructuresId and listItemTargetRepository are written
                // only by list-item moves. When several moves are redone, the values from the last
                // one win.
                bool changedStructures = false;
                Guid parentStructuresId = Guid.Empty;
                var changedListItems = new List<NFListItem>();
                Guid listItemTargetRepository = Guid.Empty;

                // Disabled inside the try, so the finally block always turns it back on.
                Enabled = false;
                // The for statement has no increment clause: commandCountIndex advances at the
                // bottom of a pass, and only outside a group. The loop also ends once the edit
                // index reaches the last history entry. Example: commandCount 1 with entries
                // GroupStart, EditNode, EditNode, GroupEnd, X, … runs four passes at depth 1, 1, 1
                // and 0. The counter becomes 2 only after the GroupEnd pass, so X is left for the
                // next redo.
                for (int commandCountIndex = 1; commandCountIndex <= commandCount && _EditIndex[_ActiveProjectGuid] < _EditHistory[_ActiveProjectGuid].Count - 1; )
                {
                    // Group markers are counted here for the entry a pass starts on. They are
                    // counted again after each inner advance of the index below, so markers
                    // stepped onto by the inner loops still adjust the depth.
                    if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action == NFCommandUndoRedoAction.GroupStart)
                    {
                        redoCounter++;
                        redoRunning = true;
                    }
                    if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action == NFCommandUndoRedoAction.GroupEnd)
                    {
                        redoCounter--;
                        if (redoCounter == 0)
                        {
                            redoRunning = false;
                        }
                    }
                    if (_EditIndex[_ActiveProjectGuid] == _EditHistory[_ActiveProjectGuid].Count - 1)
                    {
                        break;
                    }
                    // Navigation entries (selection changes) are replayed lazily. Within a run of
                    // consecutive entries with the same navigation action, only the last one is
                    // executed. Example: three SelectedTreeNodeChanged entries in a row select
                    // only the node recorded in the third.
                    while (_EditIndex[_ActiveProjectGuid] < _EditHistory[_ActiveProjectGuid].Count && _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].IsNavigationAction)
                    {
                        // True for the last entry of a same-action run: either it is the final
                        // history entry, or the next entry is not navigation or has a different
                        // action. The index + 1 bound check keeps the lookahead inside the list.
                        if (_EditIndex[_ActiveProjectGuid] == _EditHistory[_ActiveProjectGuid].Count - 1 || (_EditIndex[_ActiveProjectGuid] + 1 < _EditHistory[_ActiveProjectGuid].Count && (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid] + 1].IsNavigationAction == false || _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid] + 1].Action != _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action)))
                        {
                            // Two kinds of entries are passed over without replaying: those
                            // flagged as inserted navigation, and those whose old and new values
                            // have the same string form under a current-culture, case-insensitive
                            // comparison.
                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].IsInsertedNavigationAction == false && _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldValue.ToString().Equals(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewValue.ToString(), StringComparison.CurrentCultureIgnoreCase) == false)
                            {
                                switch (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action)
                                {
                                    case NFCommandUndoRedoAction.SelectedTreeNodeChanged:
                                        // Replays only when a node is selected and its id differs
                                        // from the Guid stored in NewValue. With no selection at
                                        // all, nothing is replayed.
                                        if (InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel != null && InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().Id != (Guid)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewValue)
                                        {
                                            // All selections in the entry's project are cleared
                                            // first. The worker waits for that before counting
                                            // handlers for the new selection, so the two waits do
                                            // not mix.
                                            AsyncHandlerStarted();
                                            EventAggregator.GetEvent<NFUnSelectAllTreeNodesEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Project.Id);
                                            if (AsyncAction)
                                            {
                                                // The wait handle is reset before waiting, and the
                                                // wait happens only when handlers were counted. Its
                                                // result is not checked, so after ten seconds the
                                                // worker moves on either way.
                                                WaitForAsyncHandlers.Reset();
                                                if (AsyncActionCount > 0) WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
                                                AsyncAction = false;
                                                AsyncActionCount = 0;
                                            }

                                            // There is one AsyncHandlerStarted call per module
                                            // checked here, so the later wait covers each active
                                            // module expected to react to the selection.
                                            if (InfrastructureClientService.ModuleIsActive("NFStructuresModule"))
                                            {
                                                AsyncHandlerStarted();
                                            }
                                            // When the next entry is a CreateNode, the items, text
                                            // editor and relation modules are not counted. At the
                                            // last entry the first clause short-circuits, so the
                                            // index + 1 read stays in range.
                                            if (_EditIndex[_ActiveProjectGuid] == _EditHistory[_ActiveProjectGuid].Count - 1 || _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid] + 1].Action != NFCommandUndoRedoAction.CreateNode)
                                            {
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
                                            // The payload is the entry's project id followed by
                                            // the target node id taken from NewValue.
                                            EventAggregator.GetEvent<NFSelectTreeNodeEvent>().Publish(new Guid[] { _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Project.Id, (Guid)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewValue });
                                        }
                                        break;
                                    // Uses the same lookahead as for tree nodes: when a CreateNode
                                    // follows, the items and text editor modules are not counted.
                                    // Unlike the tree-node case, the event is published without
                                    // comparing against the current selection.
                                    case NFCommandUndoRedoAction.SelectedListItemChanged:
                                        if (_EditIndex[_ActiveProjectGuid] == _EditHistory[_ActiveProjectGuid].Count - 1 || _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid] + 1].Action != NFCommandUndoRedoAction.CreateNode)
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
                                        EventAggregator.GetEvent<NFSelectListItemEvent>().Publish(new Guid[] { _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Project.Id, (Guid)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewValue });
                                        break;
                                    default:
                                        break;
                                }
                            }
                            // Waits after each replayed navigation entry, so selection handlers
                            // finish before the next step reads the history.
                            if (AsyncAction)
                            {
                                WaitForAsyncHandlers.Reset();
                                if (AsyncActionCount > 0) WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
                                AsyncAction = false;
                                AsyncActionCount = 0;
                            }
                        }
                        // Runs for every navigation entry in the run, including skipped ones, so
                        // pending handlers are always awaited before the index moves.
                        if (AsyncAction)
                        {
                            WaitForAsyncHandlers.Reset();
                            if (AsyncActionCount > 0) WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
                            AsyncAction = false;
                            AsyncActionCount = 0;
                        }
                        // Reaching the last entry leaves only this inner loop. The code below
                        // still examines that entry and dispatches it, unless it is an EditNode.
                        _EditIndex[_ActiveProjectGuid]++;
                        if (_EditIndex[_ActiveProjectGuid] == _EditHistory[_ActiveProjectGuid].Count - 1)
                        {
                            break;
                        }
                        else
                        {
                            // Tracks group depth for the entry just moved onto, as at the top of
                            // the pass.
                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action == NFCommandUndoRedoAction.GroupStart)
                            {
                                redoCounter++;
                                redoRunning = true;
                            }
                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action == NFCommandUndoRedoAction.GroupEnd)
                            {
                                redoCounter--;
                                if (redoCounter == 0)
                                {
                                    redoRunning = false;
                                }
                            }
                        }
                    }

                    // Consecutive EditNode entries whose property is listed in
                    // StepOverPropertyNames are all applied within this one pass, so they never
                    // count as separate commands. The first entry that is not such a step-over
                    // edit is then dispatched by the switch below in the same pass. Example: two
                    // step-over edits followed by an ordinary EditNode are redone together as one
                    // command.
                    if ( _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action == NFCommandUndoRedoAction.EditNode )
                    {
                        while (_EditIndex[_ActiveProjectGuid] < _EditHistory[_ActiveProjectGuid].Count - 1 && (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action == NFCommandUndoRedoAction.EditNode && StepOverPropertyNames.Contains(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].PropertyName)))
                        {
                            // Writes NewValue to the recorded property by reflection; the null
                            // argument marks a non-indexed property. Unlike the EditNode case in
                            // the switch, the node's State is left unchanged here.
                            _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.GetType().GetProperty(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].PropertyName).SetValue(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewValue, null);
                            // A node is recorded only once. Its MyRepositoryId comes from the
                            // first entry that touches it, and the save after the loop uses that
                            // id.
                            if ( changedNodes.Contains( _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node) == false )
                            {
                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.MyRepositoryId = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Repository.Id;
                                changedNodes.Add( _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node );
                            }
                            // The loop guard has already checked that the index is below Count -
                            // 1, so the entry read after this increment exists.
                            _EditIndex[_ActiveProjectGuid]++;

                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action == NFCommandUndoRedoAction.GroupStart)
                            {
                                redoCounter++;
                                redoRunning = true;
                            }
                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action == NFCommandUndoRedoAction.GroupEnd)
                            {
                                redoCounter--;
                                if (redoCounter == 0)
                                {
                                    redoRunning = false;
                                }
                            }
                        }

                        // If the index is on the last entry now, the redo ends here without
                        // dispatching that entry.
                        if (_EditIndex[_ActiveProjectGuid] == _EditHistory[_ActiveProjectGuid].Count - 1)
                        {
                            break;
                        }
                    }



                    // Dispatches the single entry this pass has arrived at. GroupStart and
                    // GroupEnd markers, like any action not listed, fall to the default and only
                    // advance the index.
                    switch (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Action)
                    {
                        case NFCommandUndoRedoAction.EditNode:
                            // Applies NewValue by reflection and sets the node to Modified, unless
                            // it is Added, in which case the Added state is kept for the save
                            // after the loop.
                            _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.GetType().GetProperty(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].PropertyName).SetValue(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewValue, null);
                            if ( _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.State != NFEntityState.Added )
                            {
                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.State = NFEntityState.Modified;
                            }
                            if (changedNodes.Contains( _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node) == false)
                            {
                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.MyRepositoryId = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Repository.Id;
                                changedNodes.Add(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node);
                            }
                            break;
                        // Follows the same pattern for annotations: a reflection write, Modified
                        // unless Added, and recorded once with the entry's repository id.
                        case NFCommandUndoRedoAction.EditAnnotation:
                            _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Annotation.GetType().GetProperty(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].PropertyName).SetValue(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Annotation, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewValue, null);
                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Annotation.State != NFEntityState.Added)
                            {
                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Annotation.State = NFEntityState.Modified;
                            }
                            if (changedAnnotations.Contains(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Annotation) == false)
                            {
                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Annotation.MyRepositoryId = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Repository.Id;
                                changedAnnotations.Add(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Annotation);
                            }
                            break;
                        // Tags are applied only through events, whose payload is the node id,
                        // NewGuid and the property name as strings. Relation books, relations and
                        // relation columns are ignored. Tag changes are not added to changedNodes,
                        // so the save loop after the redo does not process them.
                        case NFCommandUndoRedoAction.EditTag:
                            switch ((NFDomainObjectType)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.DomainObjectType)
                            {
                                case NFDomainObjectType.ProjectRelationsBook:
                                case NFDomainObjectType.ProjectRelations:
                                case NFDomainObjectType.RelationColumn:
                                    break;
                                case NFDomainObjectType.ListItem:
                                    AsyncHandlerStarted();
                                    EventAggregator.GetEvent<NFSetTagForListItemEvent>().Publish(new string[] { _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.Id.ToString(), _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewGuid.ToString(), _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].PropertyName });
                                    break;
                                case NFDomainObjectType.StructureNode:
                                    AsyncHandlerStarted();
                                    EventAggregator.GetEvent<NFSetTagForStructureNodeEvent>().Publish(new string[] { _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.Id.ToString(), _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewGuid.ToString(), _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].PropertyName });
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case NFCommandUndoRedoAction.ChangeCategory:
                            // NewValue is stored as text in the node's Category. The node is then
                            // marked and recorded the same way as for EditNode.
                            _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.Category = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewValue.ToString();
                            if ( _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.State != NFEntityState.Added)
                            {
                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.State = NFEntityState.Modified;
                            }
                            if (changedNodes.Contains(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node) == false)
                            {
                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.MyRepositoryId = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Repository.Id;
                                changedNodes.Add(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node);
                            }
                            // For a structure node, its view model's Category is recomputed by
                            // SystemService from the domain type and the node's full category
                            // name. For a list item, the items view is refreshed and waited on
                            // immediately instead.
                            if ((NFDomainObjectType)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.DomainObjectType == NFDomainObjectType.StructureNode)
                            {
                                _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].ViewModel.Category = SystemService.GetCategory(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.DomainObjectType, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.GetFullCategoryName(false));
                            }
                            else if( (NFDomainObjectType)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.DomainObjectType == NFDomainObjectType.ListItem )
                            {
                                AsyncHandlerStarted();
                                EventAggregator.GetEvent<NFRefreshItemsViewEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.Id);
                                if (AsyncAction)
                                {
                                    WaitForAsyncHandlers.Reset();
                                    if (AsyncActionCount > 0) WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
                                    AsyncAction = false;
                                    AsyncActionCount = 0;
                                }
                            }
                            // Every structural action in this switch clears the navigation history
                            // after applying its change. EditNode, EditAnnotation and EditTag do
                            // not.
                            InternalClearNavigationHistory();
                            break;
                        case NFCommandUndoRedoAction.CreateNode:
                            switch ((NFDomainObjectType)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.DomainObjectType)
                            {
                                case NFDomainObjectType.ListItem:
                                    // The state is set back to Added through the recursive helper
                                    // before the add event is published, so handlers receive an
                                    // entity marked for insertion.
                                    SetItemStateRecursive(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFListItem, NFEntityState.Added, true);
                                    // With the text editor active, an extra handler is counted for
                                    // the list-item add, in addition to the one counted for the
                                    // event itself.
                                    if (InfrastructureClientService.ModuleIsActive("NFTextEditorModule"))
                                    {
                                        AsyncHandlerStarted();
                                    }
                                    AsyncHandlerStarted();
                                    EventAggregator.GetEvent<NFAddListItemEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFListItem);
                                    break;
                                case NFDomainObjectType.StructureNode:
                                    SetNodeStateRecursive(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFStructureNode, NFEntityState.Added, true);
                                    AsyncHandlerStarted();
                                    EventAggregator.GetEvent<NFAddStructureNodeEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFStructureNode);
                                    break;
                                case NFDomainObjectType.RelationColumn:
                                    SetNodeStateRecursive(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFRelationColumn, NFEntityState.Added, true);
                                    AsyncHandlerStarted();
                                    EventAggregator.GetEvent<NFAddRelationColumnEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFRelationColumn);
                                    break;
                                default:
                                    break;
                            }
                            InternalClearNavigationHistory();
                            break;
                        case NFCommandUndoRedoAction.DeleteNode:
                            // Deleted is set before any event is published, so the node already
                            // carries that state when handlers run.
                            _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.State = NFEntityState.Deleted;
                            switch ((NFDomainObjectType)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.DomainObjectType)
                            {
                                case NFDomainObjectType.ListItem:
                                    AsyncHandlerStarted();
                                    EventAggregator.GetEvent<NFDeleteListItemEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFListItem);
                                    break;
                                case NFDomainObjectType.StructureNode:
                                    // The items module is counted only for the first
                                    // structure-node deletion in a run, because
                                    // reactivateItemsModule is never set back to true. Example:
                                    // with the items module active, redoing three deletions counts
                                    // it for the first deletion only.
                                    if (InfrastructureClientService.ModuleIsActive("NFItemsModule") == true && reactivateItemsModule == true)
                                    {                                       
                                        AsyncHandlerStarted();
                                        reactivateItemsModule = false;
                                    }
                                    AsyncHandlerStarted();
                                    EventAggregator.GetEvent<NFDeleteStructureNodeEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFStructureNode);
                                    break;
                                case NFDomainObjectType.RelationColumn:
                                    AsyncHandlerStarted();
                                    EventAggregator.GetEvent<NFDeleteRelationColumnEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFRelationColumn);
                                    break;
                                default:
                                    break;
                            }
                            InternalClearNavigationHistory();
                            break;
                        case NFCommandUndoRedoAction.MoveNode:
                            // List items are moved directly on the model objects and saved after
                            // the loop. Structure nodes are moved through cut and paste events.
                            switch ((NFDomainObjectType)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.DomainObjectType)
                            {
                                case NFDomainObjectType.ListItem:
                                    // If the node is not an NFListItem, this case changes nothing,
                                    // but the navigation history is still cleared afterwards.
                                    NFListItem listItem = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node as NFListItem;
                                    if ( listItem != null )
                                    {
                                        // NewValue holds the target position, and the item is
                                        // inserted at NewValue minus one. Example: NewValue 3
                                        // inserts at index 2, and the recording loop then starts
                                        // at index 2.
                                        int newIndex = (int) _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewValue;
                                        Guid sourceNodeRepository = listItem.GetParentStructureNode().Id;

                                        if ( listItem.ListItemParent != null )
                                        {
                                            NFListItem sourceParent = listItem.ListItemParent;
                                            // The index returned by the removal is used as a
                                            // starting point: every child of the old parent from
                                            // there to the end is recorded as changed. Example:
                                            // with children a, b, c, d, if removing b returns 1,
                                            // then c and d (now at 1 and 2) are recorded.
                                            for (int i = sourceParent.RemoveChild(listItem); i < sourceParent.Children.Count; i++)
                                            {
                                                if (changedListItems.Contains(sourceParent.Children[i]) == false)
                                                {
                                                    changedListItems.Add(sourceParent.Children[i]);
                                                }
                                            }
                                            // The new parent may be a list item or a relation
                                            // column; each has its own check. Entries from the
                                            // insert position onward are recorded, and a negative
                                            // start is passed over by the continue. Example:
                                            // NewValue 0 gives start index -1, whose pass is
                                            // skipped before index 0.
                                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent is NFListItem)
                                            {
                                                (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent as NFListItem).AddChild(listItem, newIndex - 1, true);
                                                for (int i = newIndex - 1; i < (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent as NFListItem).Children.Count; i++)
                                                {
                                                    if (i < 0)
                                                    {
                                                        continue;
                                                    }
                                                    if (changedListItems.Contains((_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent as NFListItem).Children[i]) == false)
                                                    {
                                                        changedListItems.Add((_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent as NFListItem).Children[i]);
                                                    }
                                                }                                            
                                            }
                                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent is NFRelationColumn)
                                            {
                                                (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent as NFRelationColumn).AddListItem(listItem, newIndex - 1, true);
                                                for (int i = newIndex - 1; i < (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent as NFRelationColumn).ListItems.Count; i++)
                                                {
                                                    if ( i < 0 )
                                                    {
                                                        continue;
                                                    }
                                                    if (changedListItems.Contains((_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent as NFRelationColumn).ListItems[i]) == false)
                                                    {
                                                        changedListItems.Add((_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent as NFRelationColumn).ListItems[i]);
                                                    }
                                                }                                            
                                            }
                                        }
                                        // This check runs separately from the list-item parent
                                        // check above. Each check reads the item's parent
                                        // reference as it is at that moment, after any earlier
                                        // removal and insert.
                                        if (listItem.RelationColumn != null)
                                        {
                                            NFRelationColumn sourceParent = listItem.RelationColumn;
                                            for (int i = sourceParent.RemoveListItem(listItem); i < sourceParent.ListItems.Count; i++)
                                            {
                                                if (changedListItems.Contains(sourceParent.ListItems[i]) == false)
                                                {
                                                    changedListItems.Add(sourceParent.ListItems[i]);
                                                }
                                            }
                                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent is NFListItem)
                                            {
                                                (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent as NFListItem).AddChild(listItem, newIndex - 1, true);
                                                for (int i = newIndex - 1; i < (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent as NFListItem).Children.Count; i++)
                                                {
                                                    if (i < 0)
                                                    {
                                                        continue;
                                                    }
                                                    if (changedListItems.Contains((_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent as NFListItem).Children[i]) == false)
                                                    {
                                                        changedListItems.Add((_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent as NFListItem).Children[i]);
                                                    }
                                                }
                                            }
                                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent is NFRelationColumn)
                                            {
                                                (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent as NFRelationColumn).AddListItem(listItem, newIndex - 1, true);
                                                for (int i = newIndex - 1; i < (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent as NFRelationColumn).ListItems.Count; i++)
                                                {
                                                    if (i < 0)
                                                    {
                                                        continue;
                                                    }
                                                    if (changedListItems.Contains((_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent as NFRelationColumn).ListItems[i]) == false)
                                                    {
                                                        changedListItems.Add((_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent as NFRelationColumn).ListItems[i]);
                                                    }
                                                }
                                            }
                                        }
                                        listItem.Modified(true);
                                        // After the move, the item's parent structure node id is
                                        // read again and kept for the selection trigger after the
                                        // loop. The batch save target comes from the entry's
                                        // second structure view model.
                                        Guid listItemSourceRepository = listItem.GetParentStructureNode().Id;
                                        listItemTargetRepository = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel2.Repository.Id;
                                        changedStructures = true;
                                        parentStructuresId = listItemSourceRepository;
                                        // The moved item's id is stored on the client service.
                                        InfrastructureClientService.SelectListItemGuid = listItem.Id;
                                    }
                                break;
                                case NFDomainObjectType.StructureNode:
                                    // The node is cut from OldParent, and the worker waits for
                                    // that to finish. Only then is the new SortIndex from NewValue
                                    // set and the paste into NewParent published.
                                    AsyncHandlerStarted();
                                    EventAggregator.GetEvent<NFCutStructureNodeEvent>().Publish(new NFNode[] { _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent });
                                    if (AsyncAction)
                                    {
                                        WaitForAsyncHandlers.Reset();
                                        if (AsyncActionCount > 0) WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
                                        AsyncAction = false;
                                        AsyncActionCount = 0;
                                    }
                                    _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node.SortIndex = (int)(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewValue);
                                    AsyncHandlerStarted();
                                    EventAggregator.GetEvent<NFPasteStructureNodeEvent>().Publish(new NFNode[] { _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Node, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewParent });
                                    break;
                                case NFDomainObjectType.ProjectRelationsBook:
                                    break;
                                case NFDomainObjectType.ProjectRelations:
                                    break;
                                case NFDomainObjectType.RelationColumn:
                                    break;
                                default:
                                    break;
                            }
                            InternalClearNavigationHistory();
                            break;
                        case NFCommandUndoRedoAction.SortNodes:
                            {
                                // NewValue maps node ids to a pair of indices, and redo applies
                                // Item2. Example: {A: (0, 2), B: (2, 0)} gives A SortIndex 2 and B
                                // SortIndex 0. If NewValue is not that dictionary type, the
                                // as-cast yields null and nothing is saved, but the navigation
                                // history is still cleared.
                                Dictionary<Guid, Tuple<int, int>> sortIndices = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewValue as Dictionary<Guid, Tuple<int, int>>;
                                if (sortIndices != null)
                                {
                                    // The nodes are loaded fresh from the repository by id,
                                    // updated, and saved together in one call during the pass, not
                                    // in the save phase after the loop.
                                    IList<NFStructureNode> structureNodes = RepositoryService.GetStructureNodesById(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Engine.EndpointNamePostfix, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Repository.Id, sortIndices.Keys.ToList(), false);
                                    foreach (NFStructureNode structureNode in structureNodes)
                                    {
                                        structureNode.SortIndex = sortIndices[structureNode.Id].Item2;
                                        structureNode.Modified(true);
                                    }
                                    RepositoryService.SaveStructureNodes(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Engine.EndpointNamePostfix, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Repository.Id, _ActiveProjectGuid, structureNodes, true, false);
                                    // Kept so the node behind this view model is reloaded once
                                    // after the loop.
                                    nodeViewModel = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].ViewModel as NFTreeNodeViewModel;
                                }
                                InternalClearNavigationHistory();
                                break;
                            }
                        case NFCommandUndoRedoAction.ConvertNode:
                            // OldValue and NewValue hold the source and target domain object
                            // types. Only ListItem to StructureNode and the reverse direction are
                            // converted; other pairs fall through.
                            switch ( (NFDomainObjectType)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldValue )
                            {
                                case NFDomainObjectType.ListItem:
                                    if ((NFDomainObjectType)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewValue == NFDomainObjectType.StructureNode)
                                    {
                                        // NewGuid names the entity to convert. The repository
                                        // returns the id of the created entity, and Guid.Empty
                                        // means nothing was converted, which skips every follow-up
                                        // step.
                                        Guid newGuid = RepositoryService.ConvertListItemToStructureNode(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Engine.EndpointNamePostfix, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Repository.Id, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewGuid, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFStructureNode, true);
                                        NFStructureNode oldStructureNodeParent = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFStructureNode;
                                        if (newGuid != Guid.Empty)
                                        {
                                            // Brings the model in line: the list item is removed
                                            // from the parent by id, and the created node is
                                            // loaded, appended, given the category stored in
                                            // PropertyType, marked Modified and saved.
                                            oldStructureNodeParent.RemoveListItem(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewGuid);
                                            NFStructureNode createdNode = RepositoryService.GetStructureNode(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Engine.EndpointNamePostfix, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Repository.Id, newGuid, true, true, true, true, true, true, true, true, true);
                                            if (createdNode != null)
                                            {
                                                oldStructureNodeParent.AddChild(createdNode, -1);
                                                createdNode.Category = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].PropertyType;
                                                createdNode.State = NFEntityState.Modified;
                                                RepositoryService.SaveStructureNode(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Engine.EndpointNamePostfix, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Repository.Id, createdNode, false);
                                            }
                                            // The entry's NewGuid is overwritten with the created
                                            // id, so the next undo or redo of this entry addresses
                                            // the new entity rather than the previous id.
                                            _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewGuid = newGuid;
                                            // Secondary views are reset without being counted.
                                            // Only the reload of the old parent is counted for the
                                            // wait at the end of the pass.
                                            EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Publish(null);
                                            AsyncHandlerStarted();
                                            EventAggregator.GetEvent<NFReloadStructureNodeEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent.Id);
                                        }
                                    }
                                    break;
                                case NFDomainObjectType.StructureNode:
                                    if ((NFDomainObjectType)_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewValue == NFDomainObjectType.ListItem)
                                    {
                                        // This is the reverse conversion; the same rules for
                                        // NewGuid and a Guid.Empty result apply.
                                        Guid newGuid = RepositoryService.ConvertStructureNodeToListItem(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Engine.EndpointNamePostfix, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Repository.Id, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewGuid, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFStructureNode, true);
                                        NFStructureNode oldStructureNodeParent = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent as NFStructureNode;
                                        if (newGuid != Guid.Empty)
                                        {
                                            oldStructureNodeParent.RemoveChild(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewGuid);
                                            NFListItem createdNode = RepositoryService.GetListItem(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Engine.EndpointNamePostfix, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Repository.Id, newGuid, true, true, true, true, true, false);
                                            if (createdNode != null)
                                            {
                                                // The created list item goes into the parent's first
                                                // relation column; indexing at zero throws if the
                                                // parent has none.
                                                oldStructureNodeParent.RelationColumns[0].AddListItem(createdNode, -1, true);
                                                createdNode.Category = _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].PropertyType;
                                                createdNode.State = NFEntityState.Modified;
                                                RepositoryService.SaveListItem(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Engine.EndpointNamePostfix, _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].StructureItemViewModel.Repository.Id, createdNode, false);
                                            }
                                            _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].NewGuid = newGuid;
                                            EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Publish(null);
                                            AsyncHandlerStarted();
                                            EventAggregator.GetEvent<NFReloadStructureNodeEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].OldParent.Id);
                                        }
                                    }
                                    break;
                                case NFDomainObjectType.ProjectRelationsBook:
                                    break;
                                case NFDomainObjectType.ProjectRelations:
                                    break;
                                case NFDomainObjectType.RelationColumn:
                                    break;
                                default:
                                    break;
                            }
                            InternalClearNavigationHistory();
                            break;
                        case NFCommandUndoRedoAction.CreateAttachment:
                            // Marks the attachment Added, then routes by owner: a non-empty
                            // ListItemId takes precedence, and otherwise a non-empty
                            // StructureNodeId is used.
                            _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment.State = NFEntityState.Added;
                            AsyncHandlerStarted();
                            if ( _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment.ListItemId.HasValue && _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment.ListItemId.Value != Guid.Empty )
                            {
                                EventAggregator.GetEvent<NFAddListItemAttachmentEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment);
                            }
                            else if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment.StructureNodeId.HasValue)
                            {
                                if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment.StructureNodeId.Value != Guid.Empty)
                                {
                                    EventAggregator.GetEvent<NFAddStructureNodeAttachmentEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment);
                                }
                            }
                            InternalClearNavigationHistory();
                            break;
                        case NFCommandUndoRedoAction.DeleteAttachment:
                            // Uses the same owner routing as creation; the attachment's state is
                            // not changed here.
                            AsyncHandlerStarted();
                            if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment.ListItemId.HasValue && _EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment.ListItemId.Value != Guid.Empty)
                            {
                                EventAggregator.GetEvent<NFDeleteListItemAttachmentEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment);
                            }
                            else if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment.StructureNodeId.HasValue)
                            {
                                if (_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment.StructureNodeId.Value != Guid.Empty)
                                {
                                    EventAggregator.GetEvent<NFDeleteStructureNodeAttachmentEvent>().Publish(_EditHistory[_ActiveProjectGuid][_EditIndex[_ActiveProjectGuid]].Attachment);
                                }
                            }
                            InternalClearNavigationHistory();
                            break;
                        default:
                            break;
                    }
                    // Moves past the entry just dispatched, so the next pass starts at the
                    // following entry.
                    _EditIndex[_ActiveProjectGuid]++;                    

                    // Waits for the handlers counted during this pass before the next entry is
                    // read.
                    if (AsyncAction)
                    {
                        WaitForAsyncHandlers.Reset();
                        if (AsyncActionCount > 0) WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
                        AsyncAction = false;
                        AsyncActionCount = 0;
                    }

                    // Passes inside a group do not count. The GroupEnd that brings the depth back
                    // to zero turns the flag off at the top of its pass, so that pass counts.
                    if (redoRunning == false)
                    {
                        commandCountIndex++;
                    }
                }

                // Final wait before the save phase. Unlike the in-loop waits, the flags are left
                // set here; the next run clears them at its start.
                if (AsyncAction)
                {
                    WaitForAsyncHandlers.Reset();
                    if (AsyncActionCount > 0) WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
                }

                // Saves each changed node once, choosing the call by node type. Types other than
                // structure nodes and list items go through SaveDomainObject.
                foreach (var node in changedNodes)
                {
                    if (node is NFStructureNode)
                    {
                        // RefreshLoadedSyncCopies returns a node list, which is passed to the save
                        // as its last argument. That list, plus the node itself, is then used to
                        // find the matching tree view models and refresh them.
                        List<NFNode> excludedNodes = ProjectController.RefreshLoadedSyncCopies( InfrastructureClientService.ActiveOpenStructureItemViewModel, node);
                        RepositoryService.SaveStructureNode(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, node.MyRepositoryId, node as NFStructureNode, false, excludedNodes);
                        // The returned list may be null. It is replaced by an empty list so the
                        // node itself can still be added and refreshed.
                        if (excludedNodes == null)
                        {
                            excludedNodes = new List<NFNode>();
                        }
                        if (excludedNodes.Contains(node) == false)
                        {
                            excludedNodes.Add(node);
                        }
                        foreach (NFTreeNodeViewModel viewModel in InfrastructureClientService.ActiveOpenProjectStructureViewModel.FindTreeNodes(excludedNodes))
                        {
                            viewModel.Refresh();
                        }
                    }
                    else
                    {
                        if (node is NFListItem)
                        {
                            List<NFNode> excludedNodes = ProjectController.RefreshLoadedSyncCopies(InfrastructureClientService.ActiveOpenStructureItemViewModel, node);
                            // A list-item save that does not return Success moves straight on to
                            // the next node.
                            if (RepositoryService.SaveListItem(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, node.MyRepositoryId, node as NFListItem, false, excludedNodes) != NFSaveResult.Success)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            RepositoryService.SaveDomainObject(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, node.MyRepositoryId, node);
                        }
                    }
                }
                // The properties view is refreshed once for all saved nodes, not per node.
                if (changedNodes.Any())
                {
                    EventAggregator.GetEvent<NFRefreshPropertiesViewEvent>().Publish(null);
                }

                // Each annotation is saved with the repository id recorded when it was first
                // changed. Its parent is notified only when no list item was moved; after a move
                // these notifications are skipped and the structure selection is triggered below.
                foreach ( var annotation in changedAnnotations )
                {
                    RepositoryService.SaveAnnotation(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, annotation.MyRepositoryId, annotation);
                    NFDomainObject parent = annotation.GetParent();
                    if ( changedStructures == false )
                    {
                        if (parent != null)
                        {
                            EventAggregator.GetEvent<NFAnnotationContentChangedEvent>().Publish(parent.Id);
                            EventAggregator.GetEvent<NFRefreshTextEditorViewEvent>().Publish(null);
                        }
                    }
                }
                // All list items shifted by moves are saved in one call, to the repository
                // recorded by the last move.
                if (changedListItems.Count > 0)
                {
                    RepositoryService.SaveListItems( InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, listItemTargetRepository, changedListItems, true );
                }
                // After a list-item move, secondary views are reset and the parent structure node
                // of the last moved item is selected again.
                if (changedStructures)
                {
                    EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Publish(null);
                    EventAggregator.GetEvent<NFTriggerStructureNodeSelectionEvent>().Publish(parentStructuresId);
                }
                // Reloads the node of the last SortNodes entry and waits for the reload.
                if (nodeViewModel != null)
                {
                    AsyncHandlerStarted();
                    EventAggregator.GetEvent<NFReloadStructureNodeEvent>().Publish(nodeViewModel.GetNode().Id);
                    if (AsyncAction)
                    {
                        WaitForAsyncHandlers.Reset();
                        if (AsyncActionCount > 0) WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
                    }
                }
            }
            catch (Exception)
            {
                // Rethrows the exception unchanged; the finally block runs as it propagates.
                throw;
            }
            finally
            {
                // Reverses the setup on success and on failure alike. The undo/redo state event is
                // therefore published after every run, including a failed one.
                Enabled = true;
                EventAggregator.GetEvent<NFUndoRedoStateChangedEvent>().Publish(null);
                EventAggregator.GetEvent<NFApplicationBusyChangedEvent>().Publish(false);
                // The indeterminate flag is reset here as well, although this method does not set
                // it at the start.
                InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
                InfrastructureClientService.BackgroundOperationIsRunning = false;
                InfrastructureClientService.BackgroundOperationAbortButtonIsEnabled = true;
                InfrastructureClientService.ActiveOpenProjectStructureViewModel.RemoveChildIsOkay = false;
            }
        }
    }
}
