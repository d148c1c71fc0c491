/*
 * Keeps a separate edit history and navigation history for each open project, and replays
 * navigation steps on a background task. Each project gets two lists of NFCommandHistoryItem, both
 * starting with a DoNothing entry, and two cursor indexes, all keyed by the project Guid;
 * _ActiveProjectGuid selects which set every method reads. The Add*Action methods append entries
 * under _LockObjectPublicMethod and wrap consecutive changes to the same node or annotation
 * property in GroupStart/GroupEnd entries. Undo, Redo, UndoNavigation and RedoNavigation check the
 * matching Can* method, start a worker with Task.Factory.StartNew and return before the work is
 * done. While a worker runs, Enabled is false, which stops recording and makes AsyncHandlerStarted
 * count the module handlers that the worker then waits for.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Elvobex.Common;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public partial class NFCommandManager : INFCommandManager, IDisposable
    {
        #region UndoNavigationWorker

        /// <summary>
        /// Walks the active project's navigation cursor backwards and republishes each entry's
        /// OldValue as the selection. The loop ends after Steps entries or when the index reaches
        /// 0. For example, with index 4 and Steps 2, entries 3 and 2 are replayed and the index
        /// ends at 2.
        /// </summary>
        private void UndoNavigationWorker(Object Data)
        {
            // Verhindern, dass Benutzer einen neuen Hintergrund-Task starten kann
            InfrastructureClientService.BackgroundOperationAbortButtonIsEnabled = false;
            InfrastructureClientService.BackgroundOperationIsRunning = true;

            // Data is the boxed Int32 passed by UndoNavigation; any other type makes this cast
            // throw InvalidCastException.
            Int32 steps = (Int32)Data;
            // The counters are cleared before Enabled goes false, so the waits below cover only
            // handlers counted during this run.
            this.AsyncAction = false;
            this.AsyncActionCount = 0;
            // While Enabled is false, the property handlers and Add* methods record nothing, so
            // the selections published here are not captured as new history, and
            // AsyncHandlerStarted starts counting.
            this.Enabled = false;
            for (Int32 i = 1; i <= steps && this._NavigationIndex[this._ActiveProjectGuid] > 0; i++)
            {
                // The index is lowered before the entry is read, so the entry undone is the one
                // just below the cursor; the cursor is the number of applied entries.
                _NavigationIndex[this._ActiveProjectGuid]--;
                // When old and new values have the same string form, compared case-insensitively
                // in the current culture, nothing is published but the entry still uses up one
                // step.
                if (!_NavigationHistory[this._ActiveProjectGuid][_NavigationIndex[this._ActiveProjectGuid]].OldValue.ToString().Equals(_NavigationHistory[this._ActiveProjectGuid][_NavigationIndex[this._ActiveProjectGuid]].NewValue.ToString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    switch (_NavigationHistory[this._ActiveProjectGuid][_NavigationIndex[this._ActiveProjectGuid]].Action)
                    {
                        // All tree selections are cleared first, and the worker waits up to 10
                        // seconds for the handler it counted, so the select published below does
                        // not race the unselect.
                        case NFCommandUndoRedoAction.SelectedTreeNodeChanged:
                            this.AsyncHandlerStarted();
                            this.EventAggregator.GetEvent<NFUnSelectAllTreeNodesEvent>().Publish(_NavigationHistory[this._ActiveProjectGuid][this._NavigationIndex[this._ActiveProjectGuid]].StructureItemViewModel.Project.Id);
                            if (this.AsyncAction)
                            {
                                WaitForAsyncHandlers.Reset();
                                if (this.AsyncActionCount > 0)
                                    WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
                            }
                            // One AsyncHandlerStarted is counted for each active module, and the
                            // wait after the loop covers these counts.
                            if (InfrastructureClientService.ModuleIsActive("NFStructuresModule"))
                                this.AsyncHandlerStarted();
                            // The item, text editor and relation modules are counted only when the
                            // restored cursor is still above 1.
                            if (this._NavigationIndex[this._ActiveProjectGuid] > 1)
                            {
                                if (InfrastructureClientService.ModuleIsActive("NFItemsModule"))
                                    this.AsyncHandlerStarted();
                                if (InfrastructureClientService.ModuleIsActive("NFTextEditorModule"))
                                    this.AsyncHandlerStarted();
                                if (InfrastructureClientService.ModuleIsActive("NFRelationModule"))
                                    this.AsyncHandlerStarted();
                            }
                            // The pair sent is the project id and the previously selected node id;
                            // OldValue must hold a boxed Guid or the unboxing cast throws.
                            this.EventAggregator.GetEvent<NFSelectTreeNodeEvent>().Publish(new Guid[] { _NavigationHistory[this._ActiveProjectGuid][this._NavigationIndex[this._ActiveProjectGuid]].StructureItemViewModel.Project.Id, (Guid)_NavigationHistory[this._ActiveProjectGuid][_NavigationIndex[this._ActiveProjectGuid]].OldValue });
                            break;
                        // A list item change counts only the items and text editor modules, then
                        // republishes the old list item for the project.
                        case NFCommandUndoRedoAction.SelectedListItemChanged:
                            if (InfrastructureClientService.ModuleIsActive("NFItemsModule"))
                                this.AsyncHandlerStarted();
                            if (InfrastructureClientService.ModuleIsActive("NFTextEditorModule"))
                                this.AsyncHandlerStarted();
                            this.EventAggregator.GetEvent<NFSelectListItemEvent>().Publish(new Guid[] { _NavigationHistory[this._ActiveProjectGuid][this._NavigationIndex[this._ActiveProjectGuid]].StructureItemViewModel.Project.Id, (Guid)_NavigationHistory[this._ActiveProjectGuid][_NavigationIndex[this._ActiveProjectGuid]].OldValue });
                            break;
                    }
                }
            }
            // A final wait of up to 10 seconds covers the handlers counted for the last replayed
            // entries; Reset first clears any earlier signal.
            if (this.AsyncAction)
            {
                WaitForAsyncHandlers.Reset();
                if (this.AsyncActionCount > 0)
                    WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
            }
            // After the replay, InternalClearEditHistory runs before recording is switched back
            // on, and NFUndoRedoStateChangedEvent announces the changed undo/redo state.
            this.InternalClearEditHistory();
            this.Enabled = true;
            this.EventAggregator.GetEvent<NFUndoRedoStateChangedEvent>().Publish(null);			

            // The background flags are cleared here, and the abort button is enabled again last.
            InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
            InfrastructureClientService.BackgroundOperationIsRunning = false;
            InfrastructureClientService.BackgroundOperationAbortButtonIsEnabled = true;
        }

        #endregion UndoNavigationWorker

        #region RedoNavigationWorker

        /// <summary>
        /// Replays forward from the cursor by publishing each entry's NewValue and then moving the
        /// index up. The loop stops once the index reaches Count - 1. For example, with Count 5,
        /// index 2 and Steps 10, entries 2 and 3 are replayed and the index ends at 4.
        /// </summary>
        private void RedoNavigationWorker(Object Data)
        {
            // Verhindern, dass Benutzer einen neuen Hintergrund-Task starten kann
            InfrastructureClientService.BackgroundOperationAbortButtonIsEnabled = false;
            InfrastructureClientService.BackgroundOperationIsRunning = true;

            // Data is the boxed Int32 passed by RedoNavigation; any other type makes this cast
            // throw.
            Int32 steps = (Int32)Data;
            this.AsyncAction = false;
            this.AsyncActionCount = 0;
            // Recording is switched off for the same reason as in UndoNavigationWorker, so the
            // replayed selections are not recorded again.
            this.Enabled = false;
            for (Int32 i = 1; i <= steps && this._NavigationIndex[this._ActiveProjectGuid] < this._NavigationHistory[this._ActiveProjectGuid].Count - 1; i++)
            {
                // As in undo, an entry whose old and new strings match is skipped but still counts
                // as a step, and the index advances past it.
                if (!_NavigationHistory[this._ActiveProjectGuid][_NavigationIndex[this._ActiveProjectGuid]].OldValue.ToString().Equals(_NavigationHistory[this._ActiveProjectGuid][_NavigationIndex[this._ActiveProjectGuid]].NewValue.ToString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    // Unlike undo, the entry is read at the cursor before the index moves.
                    NFCommandUndoRedoAction action = _NavigationHistory[this._ActiveProjectGuid][_NavigationIndex[this._ActiveProjectGuid]].Action;
                    switch (action)
                    {
                        case NFCommandUndoRedoAction.SelectedTreeNodeChanged:
                            this.AsyncHandlerStarted();
                            // Only the node this entry moved away from is unselected, where undo
                            // clears all tree nodes; the 10 second wait follows as in undo.
                            this.EventAggregator.GetEvent<NFUnSelectTreeNodeEvent>().Publish(new Guid[] { _NavigationHistory[this._ActiveProjectGuid][this._NavigationIndex[this._ActiveProjectGuid]].StructureItemViewModel.Project.Id, (Guid)_NavigationHistory[this._ActiveProjectGuid][this._NavigationIndex[this._ActiveProjectGuid]].OldValue });
                            if (this.AsyncAction)
                            {
                                WaitForAsyncHandlers.Reset();
                                if (this.AsyncActionCount > 0)
                                    WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
                            }
                            // Unlike undo, all four modules are counted whatever the cursor value
                            // is.
                            if (InfrastructureClientService.ModuleIsActive("NFStructuresModule"))
                                this.AsyncHandlerStarted();
                            if (InfrastructureClientService.ModuleIsActive("NFItemsModule"))
                                this.AsyncHandlerStarted();
                            if (InfrastructureClientService.ModuleIsActive("NFTextEditorModule"))
                                this.AsyncHandlerStarted();
                            if (InfrastructureClientService.ModuleIsActive("NFRelationModule"))
                                this.AsyncHandlerStarted();
                            this.EventAggregator.GetEvent<NFSelectTreeNodeEvent>().Publish(new Guid[] { _NavigationHistory[this._ActiveProjectGuid][this._NavigationIndex[this._ActiveProjectGuid]].StructureItemViewModel.Project.Id, (Guid)_NavigationHistory[this._ActiveProjectGuid][this._NavigationIndex[this._ActiveProjectGuid]].NewValue });
                            break;
                        case NFCommandUndoRedoAction.SelectedListItemChanged:
                            if (InfrastructureClientService.ModuleIsActive("NFItemsModule"))
                                this.AsyncHandlerStarted();
                            if (InfrastructureClientService.ModuleIsActive("NFTextEditorModule"))
                                this.AsyncHandlerStarted();
                            this.EventAggregator.GetEvent<NFSelectListItemEvent>().Publish(new Guid[] { _NavigationHistory[this._ActiveProjectGuid][this._NavigationIndex[this._ActiveProjectGuid]].StructureItemViewModel.Project.Id, (Guid)_NavigationHistory[this._ActiveProjectGuid][this._NavigationIndex[this._ActiveProjectGuid]].NewValue });
                            break;
                    }
                }
                // The index moves up after the publish, for replayed and skipped entries alike.
                this._NavigationIndex[this._ActiveProjectGuid]++;
            }
            // The final wait and cleanup below mirror UndoNavigationWorker.
            if (this.AsyncAction)
            {
                WaitForAsyncHandlers.Reset();
                if (this.AsyncActionCount > 0)
                    WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
            }
            this.InternalClearEditHistory();
            this.Enabled = true;
            this.EventAggregator.GetEvent<NFUndoRedoStateChangedEvent>().Publish(null);

            InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
            InfrastructureClientService.BackgroundOperationIsRunning = false;
            InfrastructureClientService.BackgroundOperationAbortButtonIsEnabled = true;
        }

        #endregion RedoNavigationWorker

        #region Methods

        /// <summary>
        /// Counts a pending module handler, but only while Enabled is false, which is during a
        /// worker run; at other times the call does nothing. AsyncAction records that at least one
        /// handler was counted.
        /// </summary>
        public void AsyncHandlerStarted()
        {
            if (!this.Enabled)
            {
                this.AsyncAction = true;
                this.AsyncActionCount++;
            }
        }

        /// <summary>
        /// Lowers the pending count, but only while recording is disabled, so it pairs with
        /// AsyncHandlerStarted during a worker run.
        /// </summary>
        public void AsyncHandlerFinished()
        {
            if (!this.Enabled)
                this.AsyncActionCount--;
        }

        /// <summary>
        /// Lets outside code switch recording and handler counting; with false, every Add* method
        /// returns true without recording.
        /// </summary>
        public void Enable(Boolean Enable)
        {
            this.Enabled = Enable;
        }

        /// <summary>
        /// A timeout of 0 selects the default of 10 seconds; for example, 2500 waits up to 2.5
        /// seconds. When nothing is counted, no wait happens. The counters are cleared afterwards
        /// whether the handlers finished or the wait timed out.
        /// </summary>
        public void WaitUntilAsyncHandlersFinished(Int32 TimeoutMilliseconds = 0)
        {
            WaitForAsyncHandlers.Reset();
            if (this.AsyncActionCount > 0)
            {
                if (TimeoutMilliseconds == 0)
                    WaitForAsyncHandlers.WaitOne(TimeSpan.FromSeconds(10));
                else
                    WaitForAsyncHandlers.WaitOne(TimeSpan.FromMilliseconds(TimeoutMilliseconds));
            }
            this.AsyncAction = false;
            this.AsyncActionCount = 0;
        }

        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Runs before a node property changes. It reads the current value of the named property
        /// from _SelectedNode by reflection (sender is not used) and arms a flag so that the
        /// matching PropertyChanged records one edit. When no property of that name is found, the
        /// flag stays as it was.
        /// </summary>
        private void Node_BeforePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!this.Enabled)
                return;

            PropertyInfo propertyInfo = this._SelectedNode.GetType().GetProperty(e.PropertyName);
            if (propertyInfo != null)
            {
                this._OldPropertyValue = propertyInfo.GetValue(this._SelectedNode, null);
                this._AddEditActionForNodePropertyAllowed = true;
            }
        }

        /// <summary>
        /// Completes the pair started in Node_BeforePropertyChanged: it reads the new value and
        /// records it together with the property type's full name as text.
        /// </summary>
        private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!this.Enabled)
                return;

            if (this._AddEditActionForNodePropertyAllowed)
            {
                PropertyInfo propertyInfo = this._SelectedNode.GetType().GetProperty(e.PropertyName);
                if (propertyInfo != null)
                {
                    this._NewPropertyValue = propertyInfo.GetValue(this._SelectedNode, null);
                    this.AddEditAction(InfrastructureClientService.ActiveOpenStructureItemViewModel, this._SelectedNode, e.PropertyName, propertyInfo.PropertyType.ToString(), this._OldPropertyValue, this._NewPropertyValue);
                }
                // The flag is cleared even when the property lookup fails, so a PropertyChanged
                // without a preceding Before call records nothing.
                this._AddEditActionForNodePropertyAllowed = false;
            }
        }

        /// <summary>
        /// Annotation counterpart of Node_BeforePropertyChanged, reading from _SelectedAnnotation.
        /// It shares _OldPropertyValue with the node handlers, so a node change arriving between an
        /// annotation's Before and After calls would overwrite the stored old value.
        /// </summary>
        private void Annotation_BeforePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!this.Enabled)
                return;

            PropertyInfo propertyInfo = this._SelectedAnnotation.GetType().GetProperty(e.PropertyName);
            if (propertyInfo != null)
            {
                this._OldPropertyValue = propertyInfo.GetValue(this._SelectedAnnotation, null);
                this._AddEditActionForAnnotationPropertyAllowed = true;
            }
        }

        /// <summary>
        /// Records the annotation change through AddEditAnnotationAction and clears the flag
        /// whether or not the property was found.
        /// </summary>
        private void Annotation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!this.Enabled)
                return;

            if (this._AddEditActionForAnnotationPropertyAllowed)
            {
                PropertyInfo propertyInfo = this._SelectedAnnotation.GetType().GetProperty(e.PropertyName);
                if (propertyInfo != null)
                {
                    this._NewPropertyValue = propertyInfo.GetValue(this._SelectedAnnotation, null);
                    this.AddEditAnnotationAction(InfrastructureClientService.ActiveOpenStructureItemViewModel, this._SelectedAnnotation, e.PropertyName, propertyInfo.PropertyType.ToString(), this._OldPropertyValue, this._NewPropertyValue);
                }
                this._AddEditActionForAnnotationPropertyAllowed = false;
            }
        }

        /// <summary>
        /// Returns false when CanUndo fails. Otherwise it returns true once UndoEditWorker has been
        /// scheduled, not when it finishes.
        /// </summary>
        public Boolean Undo(Int32 Steps = 1)
        {
            lock (this._LockObjectPublicMethod)
            {
                if (!this.CanUndo())
                    return false;

                // Pending annotation text is copied into the last EditAnnotation entry, so the
                // undo restores from the text the user last typed.
                if (this.AnnotationTextChanged && InfrastructureClientService.CurrentAnnotation != null)
                    this.SetCurrentAnnotationEditText(InfrastructureClientService.CurrentAnnotation.ContentText);
                // Any open edit group is closed before undo, so the worker sees a complete
                // GroupStart/GroupEnd pair.
                if (this._OpenEditGroup)
                {
                    AddEditGroupEnd(this._EditStructureItemViewModel);
                    this._OpenEditGroup = false;

                }
                // The lock is held only while the task is scheduled; the worker itself runs
                // outside it.
                Task.Factory.StartNew(() => this.UndoEditWorker(Steps));

                return true;
            }
        }

        /// <summary>
        /// Unlike Undo, Redo neither flushes annotation text nor closes an open group before
        /// scheduling RedoEditWorker.
        /// </summary>
        public Boolean Redo(Int32 Steps = 1)
        {
            lock (this._LockObjectPublicMethod)
            {
                if (!this.CanRedo())
                    return false;

                Task.Factory.StartNew(() => this.RedoEditWorker(Steps));

                return true;
            }
        }

        /// <summary>
        /// Looks backwards from the entry below the cursor for any entry not flagged as navigation.
        /// For example, with index 3 where entries 2 and 0 are navigation and entry 1 is not, the
        /// result is true. The i &lt; Count check keeps the scan in range if the index ever exceeds
        /// the list length.
        /// </summary>
        public Boolean CanUndo()
        {
            if (this._EditIndex.ContainsKey(this._ActiveProjectGuid))
            {
                if (this.Enabled && this._EditIndex[this._ActiveProjectGuid] > 0)
                {
                    for (Int32 i = this._EditIndex[this._ActiveProjectGuid] - 1; i >= 0 && i < this._EditHistory[this._ActiveProjectGuid].Count; i--)
                    {
                        if (!this._EditHistory[this._ActiveProjectGuid][i].IsNavigationAction)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Scans from the cursor up to Count - 2 for an entry that is not navigation, the same
        /// upper bound RedoNavigationWorker uses. For example, with Count 4 and index 1, entries 1
        /// and 2 are checked.
        /// </summary>
        public Boolean CanRedo()
        {
            if (this._EditIndex.ContainsKey(this._ActiveProjectGuid))
            {
                if (this.Enabled && this._EditIndex[this._ActiveProjectGuid] < this._EditHistory[this._ActiveProjectGuid].Count - 1)
                {
                    for (Int32 i = this._EditIndex[this._ActiveProjectGuid]; i < _EditHistory[this._ActiveProjectGuid].Count - 1; i++)
                    {
                        if (!this._EditHistory[this._ActiveProjectGuid][i].IsNavigationAction)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true once UndoNavigationWorker has been scheduled with Steps; it returns false
        /// without scheduling when CanUndoNavigation fails.
        /// </summary>
        public Boolean UndoNavigation(Int32 Steps = 1)
        {
            lock (this._LockObjectPublicMethod)
            {
                if (!this.CanUndoNavigation())
                    return false;

                Task.Factory.StartNew(() => this.UndoNavigationWorker(Steps));

                return true;
            }
        }

        /// <summary>
        /// Returns true once RedoNavigationWorker has been scheduled; it returns false when
        /// CanRedoNavigation fails.
        /// </summary>
        public Boolean RedoNavigation(Int32 Steps = 1)
        {
            lock (this._LockObjectPublicMethod)
            {
                if (!this.CanRedoNavigation())
                    return false;

                Task.Factory.StartNew(() => this.RedoNavigationWorker(Steps));

                return true;
            }
        }

        /// <summary>
        /// Navigation undo needs the cursor at 2 or higher, one more than the edit undo check in
        /// CanUndo requires.
        /// </summary>
        public Boolean CanUndoNavigation()
        {
            if (this._NavigationIndex.ContainsKey(this._ActiveProjectGuid))
            {
                if (this.Enabled && this._NavigationIndex[this._ActiveProjectGuid] > 1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The key check short-circuits before _NavigationHistory is indexed. This relies on both
        /// dictionaries holding the same keys, which holds because ProjectOpened and ProjectClosed
        /// add and remove them together.
        /// </summary>
        public Boolean CanRedoNavigation()
        {
            return this.Enabled && this._NavigationIndex.ContainsKey(this._ActiveProjectGuid) && this._NavigationIndex[this._ActiveProjectGuid] < this._NavigationHistory[this._ActiveProjectGuid].Count - 1;
        }

        /// <summary>
        /// Only the active Guid changes here; no history is created. For a project that was never
        /// opened, the Can* methods return false and the Add* methods record nothing. Enabled ends
        /// true even if it was false before the call.
        /// </summary>
        public void ProjectActivated(NFStructureItemViewModel StructureItemViewModel)
        {
            this.Enabled = false;

            this._ActiveProjectGuid = StructureItemViewModel.Project.Id;

            this.Enabled = true;
        }

        /// <summary>
        /// Creates the project's two lists, each with a DoNothing entry at index 0, and both
        /// cursors at 0. Entries that already exist are kept, so opening a project again does not
        /// clear its history. The project then becomes the active one.
        /// </summary>
        public void ProjectOpened(NFStructureItemViewModel StructureItemViewModel)
        {
            this.Enabled = false;

            if (!this._EditHistory.ContainsKey(StructureItemViewModel.Project.Id))
            {
                this._EditHistory.Add(StructureItemViewModel.Project.Id, new NFObservableCollection<NFCommandHistoryItem>());
                NFCommandHistoryItem item = new NFCommandHistoryItem() { Action = NFCommandUndoRedoAction.DoNothing };
                this._EditHistory[StructureItemViewModel.Project.Id].Add(item);
            }
            if (!this._NavigationHistory.ContainsKey(StructureItemViewModel.Project.Id))
            {
                this._NavigationHistory.Add(StructureItemViewModel.Project.Id, new NFObservableCollection<NFCommandHistoryItem>());
                NFCommandHistoryItem item = new NFCommandHistoryItem() { Action = NFCommandUndoRedoAction.DoNothing };
                this._NavigationHistory[StructureItemViewModel.Project.Id].Add(item);
            }
            if (!this._EditIndex.ContainsKey(StructureItemViewModel.Project.Id))
                this._EditIndex.Add(StructureItemViewModel.Project.Id, 0);
            if (!this._NavigationIndex.ContainsKey(StructureItemViewModel.Project.Id))
                this._NavigationIndex.Add(StructureItemViewModel.Project.Id, 0);

            this._ActiveProjectGuid = StructureItemViewModel.Project.Id;

            this.Enabled = true;
        }

        /// <summary>
        /// Optional orphan-document cleanup runs first, while the project's entries still exist.
        /// Then all four per-project entries are removed, and Enabled ends true.
        /// </summary>
        public void ProjectClosed(NFStructureItemViewModel StructureItemViewModel)
        {
            this.Enabled = false;

            #region Nicht verwendete Dokumente löschen

            // Nich bei version mit nur einer datei!
            if (SystemService.GetBoolSetting("AutoDeleteDocuments", false) && StructureItemViewModel.Repository.RepositoryType != "SingleProjectFileSqlCe")
            {
                this.DeleteOrphanedDocuments(StructureItemViewModel);
            }

            #endregion

            if (this._EditHistory.ContainsKey(StructureItemViewModel.Project.Id))
                this._EditHistory.Remove(StructureItemViewModel.Project.Id);
            if (this._NavigationHistory.ContainsKey(StructureItemViewModel.Project.Id))
                this._NavigationHistory.Remove(StructureItemViewModel.Project.Id);

            if (this._EditIndex.ContainsKey(StructureItemViewModel.Project.Id))
                this._EditIndex.Remove(StructureItemViewModel.Project.Id);
            if (this._NavigationIndex.ContainsKey(StructureItemViewModel.Project.Id))
                this._NavigationIndex.Remove(StructureItemViewModel.Project.Id);

            // The active project is cleared only when it is the one closed. Afterwards every
            // Add*Action returns early until a project is activated.
            if (this._ActiveProjectGuid == StructureItemViewModel.Project.Id)
                this._ActiveProjectGuid = Guid.Empty;

            this.Enabled = true;
        }

        /// <summary>
        /// Returns true when any entry is not flagged as navigation, and false for a project that
        /// is not tracked.
        /// </summary>
        public Boolean HasEditActionsForProject(Guid ProjectGuid)
        {
            if (this._EditHistory.ContainsKey(ProjectGuid))
                return this._EditHistory[ProjectGuid].FirstOrDefault(n => !n.IsNavigationAction) != null;

            return false;
        }

        /// <summary>
        /// Any open group is closed first, so groups are never nested. When recording is off or no
        /// history exists, it returns true, the same as a successful add.
        /// </summary>
        public Boolean AddEditGroupStart(NFStructureItemViewModel StructureItemViewModel)
        {
            lock (this._LockObjectPublicMethod)
            {
                if (!this.Enabled || !this._EditHistory.ContainsKey(this._ActiveProjectGuid))
                    return true;

                if (this._OpenEditGroup)
                {
                    AddEditGroupEnd(StructureItemViewModel);
                    this._OpenEditGroup = false;

                }
                NFCommandHistoryItem nfCommandHistoryItem = new NFCommandHistoryItem
                {
                    Action = NFCommandUndoRedoAction.GroupStart,
                    StructureItemViewModel = StructureItemViewModel
                };
                return this.AddEditAction(nfCommandHistoryItem);
            }
        }

        /// <summary>
        /// Appends only the GroupEnd entry and leaves _OpenEditGroup unchanged; every caller here
        /// clears it afterwards. The monitor lock is re-entrant, so calls from other locked methods
        /// do not block.
        /// </summary>
        public Boolean AddEditGroupEnd(NFStructureItemViewModel StructureItemViewModel)
        {
            lock (this._LockObjectPublicMethod)
            {
                if (!this.Enabled || !this._EditHistory.ContainsKey(this._ActiveProjectGuid))
                    return true;

                NFCommandHistoryItem nfCommandHistoryItem = new NFCommandHistoryItem
                {
                    Action = NFCommandUndoRedoAction.GroupEnd,
                    StructureItemViewModel = StructureItemViewModel
                };
                return this.AddEditAction(nfCommandHistoryItem);
            }
        }

        /// <summary>
        /// Consecutive edits to the same node and property share one open group. For example, three
        /// edits to one property of node A give GroupStart followed by three EditNode entries; a
        /// following edit to node B adds GroupEnd, then GroupStart and EditNode. The result is true
        /// whatever the inner add returns.
        /// </summary>
        public Boolean AddEditAction(NFStructureItemViewModel StructureItemViewModel, NFNode Node, String PropertyName, String PropertyType, Object OldValue, Object NewValue)
        {
            lock (this._LockObjectPublicMethod)
            {
                if (!this.Enabled || !this._EditHistory.ContainsKey(this._ActiveProjectGuid))
                    return true;

                // Ignored names are dropped before any group state is touched.
                if (IgnorePropertyNames.Contains(PropertyName))
                    return true;

                if (!this._OpenEditGroup || this._EditNode != Node || this._EditPropertyName != PropertyName)
                {
                    if (this._OpenEditGroup)
                        this.AddEditGroupEnd(StructureItemViewModel);
                    this._OpenEditGroup = false;
                    // A step-over name closes the current group but opens none, so such edits are
                    // recorded outside any group and the tracked node and property keep their
                    // earlier values.
                    if (!StepOverPropertyNames.Contains(PropertyName))
                    {
                        this._EditStructureItemViewModel = StructureItemViewModel;
                        this._EditNode = Node;
                        this._EditPropertyName = PropertyName;
                        this.AddEditGroupStart(StructureItemViewModel);
                        this._OpenEditGroup = true;
                    }
                }
                NFCommandHistoryItem item = new NFCommandHistoryItem { Action = NFCommandUndoRedoAction.EditNode, StructureItemViewModel = StructureItemViewModel, Node = Node, PropertyName = PropertyName, PropertyType = PropertyType, OldValue = OldValue, NewValue = NewValue };

                this.AddEditAction(item);

                return true;
            }
        }

        /// <summary>
        /// Same grouping as AddEditAction, keyed on annotation and property, with no step-over
        /// list. _EditNode is left unchanged, and _EditPropertyName is shared with node edits.
        /// </summary>
        public Boolean AddEditAnnotationAction(NFStructureItemViewModel StructureItemViewModel, NFAnnotation Annotation, String PropertyName, String PropertyType, Object OldValue, Object NewValue)
        {
            lock (this._LockObjectPublicMethod)
            {
                if (!this.Enabled || !this._EditHistory.ContainsKey(this._ActiveProjectGuid))
                    return true;

                if (IgnorePropertyNames.Contains(PropertyName))
                    return true;
                if (!this._OpenEditGroup || this._EditAnnotation != Annotation || this._EditPropertyName != PropertyName)
                {
                    if (this._OpenEditGroup)
                        this.AddEditGroupEnd(StructureItemViewModel);
                    this._OpenEditGroup = false;
                    this._EditStructureItemViewModel = StructureItemViewModel;
                    this._EditAnnotation = Annotation;
                    this._EditPropertyName = PropertyName;
                    this.AddEditGroupStart(StructureItemViewModel);
                    this._OpenEditGroup = true;
                }

                NFCommandHistoryItem item = new NFCommandHistoryItem { Action = NFCommandUndoRedoAction.EditAnnotation, StructureItemViewModel = StructureItemViewModel, Annotation = Annotation, PropertyName = PropertyName, PropertyType = PropertyType, OldValue = OldValue, NewValue = NewValue };

                this.AddEditAction(item);

                return true;
            }
        }

        /// <summary>
        /// Overwrites NewValue of the entry just below the cursor when that entry is an
        /// EditAnnotation. Both index &gt; 0 and Count &gt; index must hold; otherwise nothing
        /// changes. This method takes no lock.
        /// </summary>
        public void SetCurrentAnnotationEditText(string ContentText)
        {
            if (this._EditHistory.ContainsKey(this._ActiveProjectGuid))
            {
                if (this._EditIndex[this._ActiveProjectGuid] > 0 && this._EditHistory[this._ActiveProjectGuid].Count > this._EditIndex[this._ActiveProjectGuid])
                {
                    if (this._EditHistory[this._ActiveProjectGuid][this._EditIndex[this._ActiveProjectGuid] - 1].Action == NFCommandUndoRedoAction.EditAnnotation)
                    {
                        this._EditHistory[this._ActiveProjectGuid][this._EditIndex[this._ActiveProjectGuid] - 1].NewValue = ContentText;
                    }
                }
            }
        }

        /// <summary>
        /// Structural changes close any open group, run InternalClearNavigationHistory, and then
        /// record one entry that holds the node and its parent.
        /// </summary>
        public Boolean AddCreateAction(NFStructureItemViewModel StructureItemViewModel, NFNode Node, NFNode Parent)
        {
            lock (this._LockObjectPublicMethod)
            {
                if (!this.Enabled || !this._EditHistory.ContainsKey(this._ActiveProjectGuid))
                    return true;
                if (this._OpenEditGroup)
                {
                    this.AddEditGroupEnd(StructureItemViewModel);
                    this._OpenEditGroup = false;													
                }
                this.InternalClearNavigationHistory();
                NFCommandHistoryItem item = new NFCommandHistoryItem { Action = NFCommandUndoRedoAction.CreateNode, StructureItemViewModel = StructureItemViewModel, Node = Node, OldParent = Parent };

                return this.AddEditAction(item);
            }
        }

        /// <summary>
        /// Mirrors the node AddCreateAction but records a DeleteNode entry with the node and its
        /// former parent.
        /// </summary>
        public Boolean AddDeleteAction(NFStructureItemViewModel StructureItemViewModel, NFNode Node, NFNode Parent)
        {
            lock (this._LockObjectPublicMethod)
            {
                if (!this.Enabled || !this._EditHistory.ContainsKey(this._ActiveProjectGuid))
                    return true;
                if (this._OpenEditGroup)
                {
                    this.AddEditGroupEnd(StructureItemViewModel);
                    this._OpenEditGroup = false;							
                }
                this.InternalClearNavigationHistory();
                NFCommandHistoryItem item = new NFCommandHistoryItem { Action = NFCommandUndoRedoAction.DeleteNode, StructureItemViewModel = StructureItemViewModel, Node = Node, OldParent = Parent };

                return this.AddEditAction(item);
            }
        }

        /// <summary>
        /// Attachment overload: the entry stores the attachment and its parent node, with the same
        /// group closing and navigation reset as for nodes.
        /// </summary>
        public Boolean AddCreateAction(NFStructureItemViewModel StructureItemViewModel, NFAttachment Attachment, NFNode Parent)
        {
            lock (this._LockObjectPublicMethod)
            {
                if (!this.Enabled || !this._EditHistory.ContainsKey(this._ActiveProjectGuid))
                    return true;
                if (this._OpenEditGroup)
                {
                    this.AddEditGroupEnd(StructureItemViewModel);
                    this._OpenEditGroup = false;
                }
                this.InternalClearNavigationHistory();
                NFCommandHistoryItem item = new NFCommandHistoryItem { Action = NFCommandUndoRedoAction.CreateAttachment, StructureItemViewModel = StructureItemViewModel, Attachment = Attachment, OldParent = Parent };

                return this.AddEditAction(item);
            }
        }

        /// <summary>
        /// Records a DeleteAttachment entry with the attachment and its parent node, after the same
        /// group closing and navigation reset.
        /// </summary>
        public Boolean AddDeleteAction(NFStructureItemViewModel StructureItemViewModel, NFAttachment Attachment, NFNode Parent)
        {
            lock (this._LockObjectPublicMethod)
            {
                if (!this.Enabled || !this._EditHistory.ContainsKey(this._ActiveProjectGuid))
                    return true;
                if (this._OpenEditGroup)
                {
                    this.AddEditGroupEnd(StructureItemViewModel);
                    this._OpenEditGroup = false;
                }
                this.InternalClearNavigationHistory();
                NFCommandHistoryItem item = new NFCommandHistoryItem { Action = NFCommandUndoRedoAction.DeleteAttachment, StructureItemViewModel = StructureItemViewModel, Attachment = Attachment, OldParent = Parent };

                return this.AddEditAction(item);
            }
        }

        /// <summary>
        /// The open group is closed using the source view model. The destination view model goes
        /// into StructureItemViewModel2, and the sort indexes are stored boxed in OldValue and
        /// NewValue.
        /// </summary>
        public Boolean AddMoveAction(NFNode Node, NFStructureItemViewModel FromStructureItemViewModel, NFStructureItemViewModel ToStructureItemViewModel, NFNode OldParent, NFNode NewParent, Int32 OldSortIndex, Int32 NewSortIndex)
        {
            lock (this._LockObjectPublicMethod)
            {
                if (!this.Enabled || !this._EditHistory.ContainsKey(this._ActiveProjectGuid))
                    return true;
                if (this._OpenEditGroup)
                {
                    this.AddEditGroupEnd(FromStructureItemViewModel);
                    this._OpenEditGroup = false;							
                }
                this.InternalClearNavigationHistory();
                NFCommandHistoryItem item = new NFCommandHistoryItem { Action = NFCommandUndoRedoAction.MoveNode, StructureItemViewModel = FromStructureItemViewModel, StructureItemViewModel2 = ToStructureItemViewModel, Node = Node, OldParent = OldParent, NewParent = NewParent, OldValue = OldSortIndex, NewValue = NewSortIndex };

                return this.AddEditAction(item);
            }
        }

        /// <summary>
        /// The parent tree node goes into ViewModel and the map into NewValue, with no OldValue.
        /// The dictionary reference itself is stored, so later changes the caller makes to it show
        /// in the entry.
        /// </summary>
        public Boolean AddSortNodesAction(NFStructureItemViewModel StructureItemViewModel, NFTreeNodeViewModel ParentTreeNode, Dictionary<Guid, Tuple<Int32, Int32>> SortIndicesMap)
        {
            lock (this._LockObjectPublicMethod)
            {
                if (!this.Enabled || !this._EditHistory.ContainsKey(this._ActiveProjectGuid))
                    return true;
                if (this._OpenEditGroup)
                {
                    this.AddEditGroupEnd(StructureItemViewModel);
                    this._OpenEditGroup = false;							
                }
                this.InternalClearNavigationHistory();
                NFCommandHistoryItem item = new NFCommandHistoryItem { Action = NFCommandUndoRedoAction.SortNodes, StructureItemViewModel = StructureItemViewModel, ViewModel = ParentTreeNode, NewValue = SortIndicesMap };

                return this.AddEditAction(item);
            }
        }

        #endregion Methods
    }
}
