/*
 * Reconciles a client object graph with the server after some node updates have failed.
 * HandleConcurrencyAccess puts the server's current copy of each failed node into a conflict list
 * held by the located service controller. It then picks a side, either through the conflicts
 * dialog and its reaction flags or through the ServerWins argument, and passes the list to a sync
 * of the object being saved. The per-type SyncRowVersionAndDataFor methods share one pattern:
 * match themselves by Id against the list, optionally take the server row version and data, adjust
 * their state, and recurse into their child collections. The list must be filled before any sync
 * runs, because every level of the walk reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Timers;
using System.Windows;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Services {
    public partial class NFRepositoryClientService:INFRepositoryClientService, IDisposable {

        /// <summary>
        /// Handles a relation column and descends into its tags, annotations, authorization
        /// contexts and list items, passing the same conflict list, flags and target state down
        /// unchanged.
        /// </summary>
        private void SyncRowVersionAndDataForRelationColumn(NFRelationColumn RelationColumn, IList<NFDomainObject> ConflictingDomainObjects, bool SyncRowVersion, bool SyncData, NFEntityState NewState) {
            // Only the first entry with a matching Id is used; with no match the column itself is
            // left as is, but its children are still visited below.
            var conflictingDomainObject = ConflictingDomainObjects.FirstOrDefault(n => n.Id == RelationColumn.Id);
            if(conflictingDomainObject != null) {
                // Row version and its date-time form are copied as a pair, so the next write is
                // compared against the server's current version.
                if(SyncRowVersion) {
                    RelationColumn.RowVersion = conflictingDomainObject.RowVersion;
                    RelationColumn.RowVersionByDateTime = conflictingDomainObject.RowVersionByDateTime;
                }
                if(SyncData) {
                    // An entry with the same Id but a different type still gives its row version
                    // above, but its data is not copied.
                    if(conflictingDomainObject is NFRelationColumn) {
                        RelationColumn.CopyAllFrom(conflictingDomainObject as NFRelationColumn);
                    }
                }
                // With NewState Added every matched object becomes Added; with NewState Unchanged
                // only matched objects that were Added are reset. Example: a matched Modified
                // column stays Modified when NewState is Unchanged, but becomes Added when
                // NewState is Added.
                if(NewState == NFEntityState.Added||RelationColumn.State == NFEntityState.Added) {
                    RelationColumn.State = NewState;
                }
            }
            // ToList takes a snapshot, so the loop is not disturbed if the collection is changed
            // while a child is synced.
            foreach(var tag in RelationColumn.Tags.ToList()) SyncRowVersionAndDataForTag(tag, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
            foreach(var annotation in RelationColumn.Annotations.ToList()) SyncRowVersionAndDataForAnnotation(annotation, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
            foreach(var authorizationContext in RelationColumn.AuthorizationContexts.ToList()) SyncRowVersionAndDataForAuthorizationContext(authorizationContext, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
            foreach(var listItem in RelationColumn.ListItems.ToList()) SyncRowVersionAndDataForListItem(listItem, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
        }
        /// <summary>
        /// Same pattern as the relation column, but list items also own attachments and nested
        /// child list items, so the recursion goes as deep as the item tree.
        /// </summary>
        private void SyncRowVersionAndDataForListItem(NFListItem ListItem, IList<NFDomainObject> ConflictingDomainObjects, bool SyncRowVersion, bool SyncData, NFEntityState NewState) {
            var conflictingDomainObject = ConflictingDomainObjects.FirstOrDefault(n => n.Id == ListItem.Id);
            if(conflictingDomainObject != null) {
                if(SyncRowVersion) {
                    ListItem.RowVersion = conflictingDomainObject.RowVersion;
                    ListItem.RowVersionByDateTime = conflictingDomainObject.RowVersionByDateTime;
                }
                if(SyncData) {
                    if(conflictingDomainObject is NFListItem) {
                        ListItem.CopyAllFrom(conflictingDomainObject as NFListItem);
                    }
                }
                if(NewState == NFEntityState.Added||ListItem.State == NFEntityState.Added) {
                    ListItem.State = NewState;
                }
            }
            foreach(var tag in ListItem.Tags.ToList()) SyncRowVersionAndDataForTag(tag, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
            foreach(var annotation in ListItem.Annotations.ToList()) SyncRowVersionAndDataForAnnotation(annotation, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
            foreach(var authorizationContext in ListItem.AuthorizationContexts.ToList()) SyncRowVersionAndDataForAuthorizationContext(authorizationContext, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
            foreach(var attachment in ListItem.Attachments.ToList()) SyncRowVersionAndDataForAttachment(attachment, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
            // Recursion on child items ends at items with no children; each level reuses the same
            // conflict list.
            foreach(var childListItem in ListItem.Children.ToList()) SyncRowVersionAndDataForListItem(childListItem, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
        }
        /// <summary>
        /// Documents descend into tags, annotations, authorization contexts and their files, and
        /// each file is handled by SyncRowVersionAndDataForFile.
        /// </summary>
        private void SyncRowVersionAndDataForDocument(NFDocument Document, IList<NFDomainObject> ConflictingDomainObjects, bool SyncRowVersion, bool SyncData, NFEntityState NewState) {
            var conflictingDomainObject = ConflictingDomainObjects.FirstOrDefault(n => n.Id == Document.Id);
            if(conflictingDomainObject != null) {
                if(SyncRowVersion) {
                    Document.RowVersion = conflictingDomainObject.RowVersion;
                    Document.RowVersionByDateTime = conflictingDomainObject.RowVersionByDateTime;
                }
                if(SyncData) {
                    if(conflictingDomainObject is NFDocument) {
                        Document.CopyAllFrom(conflictingDomainObject as NFDocument);
                    }
                }
                if(NewState == NFEntityState.Added||Document.State == NFEntityState.Added) {
                    Document.State = NewState;
                }
            }
            foreach(var tag in Document.Tags.ToList()) SyncRowVersionAndDataForTag(tag, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
            foreach(var annotation in Document.Annotations.ToList()) SyncRowVersionAndDataForAnnotation(annotation, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
            foreach(var authorizationContext in Document.AuthorizationContexts.ToList()) SyncRowVersionAndDataForAuthorizationContext(authorizationContext, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
            foreach(var file in Document.Files.ToList()) SyncRowVersionAndDataForFile(file, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
        }
        /// <summary>
        /// Files descend only into tags, annotations and authorization contexts; nothing below a
        /// file has further children here.
        /// </summary>
        private void SyncRowVersionAndDataForFile(NFFile File, IList<NFDomainObject> ConflictingDomainObjects, bool SyncRowVersion, bool SyncData, NFEntityState NewState) {
            var conflictingDomainObject = ConflictingDomainObjects.FirstOrDefault(n => n.Id == File.Id);
            if(conflictingDomainObject != null) {
                if(SyncRowVersion) {
                    File.RowVersion = conflictingDomainObject.RowVersion;
                    File.RowVersionByDateTime = conflictingDomainObject.RowVersionByDateTime;
                }
                if(SyncData) {
                    if(conflictingDomainObject is NFFile) {
                        File.CopyAllFrom(conflictingDomainObject as NFFile);
                    }
                }
                if(NewState == NFEntityState.Added||File.State == NFEntityState.Added) {
                    File.State = NewState;
                }
            }
            foreach(var tag in File.Tags.ToList()) SyncRowVersionAndDataForTag(tag, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
            foreach(var annotation in File.Annotations.ToList()) SyncRowVersionAndDataForAnnotation(annotation, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
            foreach(var authorizationContext in File.AuthorizationContexts.ToList()) SyncRowVersionAndDataForAuthorizationContext(authorizationContext, ConflictingDomainObjects, SyncRowVersion, SyncData, NewState);
        }
        /// <summary>
        /// Tags update only themselves; the state rule is the same as for the other types.
        /// </summary>
        private void SyncRowVersionAndDataForTag(NFTag Tag, IList<NFDomainObject> ConflictingDomainObjects, bool SyncRowVersion, bool SyncData, NFEntityState NewState) {
            var conflictingDomainObject = ConflictingDomainObjects.FirstOrDefault(n => n.Id == Tag.Id);
            if(conflictingDomainObject != null) {
                if(SyncRowVersion) {
                    Tag.RowVersion = conflictingDomainObject.RowVersion;
                    Tag.RowVersionByDateTime = conflictingDomainObject.RowVersionByDateTime;
                }
                if(SyncData) {
                    if(conflictingDomainObject is NFTag) {
                        Tag.CopyAllFrom(conflictingDomainObject as NFTag);
                    }
                }
                if(NewState == NFEntityState.Added||Tag.State == NFEntityState.Added) {
                    Tag.State = NewState;
                }
            }
            foreach(var authorizationContext in Tag.AuthorizationContexts.ToList()) {
            }
        }
        /// <summary>
        /// Annotations are leaves: only their own row version, data and state are touched.
        /// </summary>
        private void SyncRowVersionAndDataForAnnotation(NFAnnotation Annotation, IList<NFDomainObject> ConflictingDomainObjects, bool SyncRowVersion, bool SyncData, NFEntityState NewState) {
            var conflictingDomainObject = ConflictingDomainObjects.FirstOrDefault(n => n.Id == Annotation.Id);
            if(conflictingDomainObject != null) {
                if(SyncRowVersion) {
                    Annotation.RowVersion = conflictingDomainObject.RowVersion;
                    Annotation.RowVersionByDateTime = conflictingDomainObject.RowVersionByDateTime;
                }
                if(SyncData) {
                    if(conflictingDomainObject is NFAnnotation) {
                        Annotation.CopyAllFrom(conflictingDomainObject as NFAnnotation);
                    }
                }
                if(NewState == NFEntityState.Added||Annotation.State == NFEntityState.Added) {
                    Annotation.State = NewState;
                }
            }
        }
        /// <summary>
        /// Attachments are leaves, reached only through list items in this file.
        /// </summary>
        private void SyncRowVersionAndDataForAttachment(NFAttachment Attachment, IList<NFDomainObject> ConflictingDomainObjects, bool SyncRowVersion, bool SyncData, NFEntityState NewState) {
            var conflictingDomainObject = ConflictingDomainObjects.FirstOrDefault(n => n.Id == Attachment.Id);
            if(conflictingDomainObject != null) {
                if(SyncRowVersion) {
                    Attachment.RowVersion = conflictingDomainObject.RowVersion;
                    Attachment.RowVersionByDateTime = conflictingDomainObject.RowVersionByDateTime;
                }
                if(SyncData) {
                    if(conflictingDomainObject is NFAttachment) {
                        Attachment.CopyAllFrom(conflictingDomainObject as NFAttachment);
                    }
                }
                if(NewState == NFEntityState.Added||Attachment.State == NFEntityState.Added) {
                    Attachment.State = NewState;
                }
            }
        }
        /// <summary>
        /// Authorization contexts are leaves, reached from relation columns, list items, documents
        /// and files.
        /// </summary>
        private void SyncRowVersionAndDataForAuthorizationContext(NFAuthorizationContext AuthorizationContext, IList<NFDomainObject> ConflictingDomainObjects, bool SyncRowVersion, bool SyncData, NFEntityState NewState) {
            var conflictingDomainObject = ConflictingDomainObjects.FirstOrDefault(n => n.Id == AuthorizationContext.Id);
            if(conflictingDomainObject != null) {
                if(SyncRowVersion) {
                    AuthorizationContext.RowVersion = conflictingDomainObject.RowVersion;
                    AuthorizationContext.RowVersionByDateTime = conflictingDomainObject.RowVersionByDateTime;
                }
                if(SyncData) {
                    if(conflictingDomainObject is NFAuthorizationContext) {
                        AuthorizationContext.CopyAllFrom(conflictingDomainObject as NFAuthorizationContext);
                    }
                }
                if(NewState == NFEntityState.Added||AuthorizationContext.State == NFEntityState.Added) {
                    AuthorizationContext.State = NewState;
                }
            }
        }
        /// <summary>
        /// Prüft auf Konkurrenzzugriffe und behandelt sie falls es welche gibt
        /// </summary>
        /// <param name="EnginePostfix">EnginePostfix</param>
        /// <param name="RepositoryGuid">Kennung des Repositoryies in dem der Knoten gespeichert werden soll</param>
        /// <param name="DomainObjectToSave">Das Objekt das zuretoure soll</param>
        /// <param name="ShowDialog">Wenn der Dialog gezeigt werden soll</param>
        /// <param name="ServerWins">Ob der Server gewinnen soll, wenn es ShowDialog = false</param>
        /// <returns>Ob die Änderungen gespeich tweden sollen</returns>
        private bool HandleConcurrencyAccess(string EnginePostfix, Guid RepositoryGuid, NFDomainObject DomainObjectToSave, bool ShowDialog = true, bool ServerWins = true) {
            // This located controller holds the shared conflict list and the two reaction flags;
            // the wait handle, UI dispatcher and message box come from the
            // _InfrastructureClientService field instead.
            var infrastructureClientService = ServiceLocator.Current.GetInstance<INFServiceController>();
            // Clearing first keeps entries from an earlier call out of this run's dialog and
            // syncs.
            infrastructureClientService.ConcurrencyConflictingDomainObjects.Clear();
            // Its count is compared with the conflict list count further down.
            var failedUpdateNodeInfos = GetFailedUpdateNodeInfos(EnginePostfix, RepositoryGuid);
            foreach (NFNodeInfo failedUpdateNodeInfo in failedUpdateNodeInfos)
            {
                // Each failed node is reloaded from the server with all four options off; a null
                // result is skipped, so the list can end up shorter than the failed list.
                NFDomainObject serverDomainObject = GetDomainObject(EnginePostfix, RepositoryGuid, failedUpdateNodeInfo.Id, failedUpdateNodeInfo.NodeType, false, false, false, false);
                if (serverDomainObject != null)
                {
                    infrastructureClientService.ConcurrencyConflictingDomainObjects.Add(serverDomainObject);
                }
            }
            // With ShowDialog the choice is read from the reaction flags after the dialog; without
            // it the ServerWins argument decides.
            if (ShowDialog)
            {
                // Gibt es Daten auf dem ServerClient?
                if (infrastructureClientService.ConcurrencyConflictingDomainObjects.Any())
                {
                    // gucken wer schneller ist, Wenn Gui zeigt den Dialog, sonst geht der Dialog über die DispatcherQueue vom GUI
                    if ((System.Windows.Application.Current?.Dispatcher.CheckAccess() == true))
                    {
                        // Already on the UI thread, so navigation to the modal dialog region is
                        // requested directly.
                        _RegionManager.RequestNavigate("ModalSizableDialogRegion", new Uri("/NFConcurrencyConflictsDialogViewUserControl", UriKind.Relative));
                    }
                    else
                    {
                        // The handle is reset before the navigation is queued, so the WaitOne
                        // below cannot pass on a signal left over from earlier.
                        _InfrastructureClientService.NonGuiThreadWaitHandle.Reset();
                        _InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() => {
                            _RegionManager.RequestNavigate("ModalSizableDialogRegion", new Uri("/NFConcurrencyConflictsDialogViewUserControl", UriKind.Relative));
                        }));
                        // Blocks this background thread until some other code sets the handle; if
                        // nothing does, the call never returns.
                        _InfrastructureClientService.NonGuiThreadWaitHandle.WaitOne(); // bis der Dialog vorbei ist mit Arbeit warten
                    }
                     // Client wins: only row versions are taken and matched Added objects go back
                     // to Unchanged, so the client's own data is kept and written with current
                     // versions.
                     if(infrastructureClientService.ConcurrencyReactionClientWins)
                     {
                        // Wenn im ViewUserControl für Konkurrenderzugriff Client überschreibt dann
                        // Auf Client 'synchronisieren', hier haben von definition die Zeitstempel gewonnen, 
                        // der Client wurde ja auf den aktuellen Stand 'synchronisiert'
                        // so dass also der Client beim nächsten writen alle Daten schreibt.
                        SyncRowVersionAndData(DomainObjectToSave, infrastructureClientService.ConcurrencyConflictingDomainObjects, true, false, NFEntityState.Unchanged);
                        // A shorter list means some failed nodes no longer came back from the
                        // server. Example: 3 failed nodes and 2 reloaded objects give 2 != 3, so
                        // the root is marked Added after the sync and the user is informed.
                        if (infrastructureClientService.ConcurrencyConflictingDomainObjects.Count != failedUpdateNodeInfos.Count)
                        {
                            // Falls ein Objekt geupddated wurde, welches nicht mehr da ist, dann soll ein Add gemacht werden
                            DomainObjectToSave.State = NFEntityState.Added;
                            // zusätzliche Info wenn der Client überschreibt
                            if ((System.Windows.Application.Current?.Dispatcher.CheckAccess() == true))
                            {
                                // On the UI thread the message box is shown directly.
                                _InfrastructureClientService.ShowMessageBox(Strings._84FDB569_23B1_4F1D_9AE8_FD93A322E4C6, Strings.NFConcurrencyConflictsDialogViewUserControl_Title_Konflikte_aufgrund_von_Mehrbenutzer_Zugriff, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                            }
                            else
                            {
                                // From a background thread the message box is queued on the UI
                                // dispatcher, and Wait blocks until that call has completed.
                                _InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() => {
                                    _InfrastructureClientService.ShowMessageBox(Strings._84FDB569_23B1_4F1D_9AE8_FD93A322E4C6, Strings.NFConcurrencyConflictsDialogViewUserControl_Title_Konflikte_aufgrund_von_Mehrbenutzer_Zugriff, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                                })).Wait();
                            }

                        }
                        // The client-wins branch always returns false, whether or not nodes were
                        // missing.
                        return false;
                    }
                     else if(infrastructureClientService.ConcurrencyReactionServerWins)
                     {
                        // Wenn im ViewUserControl für Konkurrenderzugriff kein Client überschreibt dann 'synchronisieren' wir Client auf den Server Stand,
                        // und weise für den nutzer deutlich auf die Änderung hin, indem auf jeden Fall der Zeitstempel neu gesetzt wird
                        // so dass also der Client beim nächsten write alle veränderungen schreibt.
                        SyncRowVersionAndData(DomainObjectToSave, infrastructureClientService.ConcurrencyConflictingDomainObjects, true, true, NFEntityState.Added);
                        // Here the sync has already copied server data and versions and set every
                        // matched object to Added; the check below also forces the root to Added
                        // when some nodes could not be reloaded.
                        if (infrastructureClientService.ConcurrencyConflictingDomainObjects.Count != failedUpdateNodeInfos.Count)
                        {
                            // Falls ein Objekt geupddated wurde, welches nicht mehr da ist, dann soll ein Add gemacht werden
                            DomainObjectToSave.State = NFEntityState.Added;
                            // zusätzliche Info wenn der Server überschreibt
                            if ((System.Windows.Application.Current?.Dispatcher.CheckAccess() == true))
                            {
                                // Same localized message and title as in the client-wins branch.
                                _InfrastructureClientService.ShowMessageBox(Strings._84FDB569_23B1_4F1D_9AE8_FD93A322E4C6, Strings.NFConcurrencyConflictsDialogViewUserControl_Title_Konflikte_aufgrund_von_Mehrbenutzer_Zugriff, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                            }
                            else
                            {
                                // Blocks until the queued message box call has run on the UI
                                // thread.
                                _InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() => {
                                    _InfrastructureClientService.ShowMessageBox(Strings._84FDB569_23B1_4F1D_9AE8_FD93A322E4C6, Strings.NFConcurrencyConflictsDialogViewUserControl_Title_Konflikte_aufgrund_von_Mehrbenutzer_Zugriff, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                                })).Wait();
                            }
                        }
                        // The server-wins branch always returns true.
                        return true;
                    }
                }
                else
                {
                     // Falls ein Objekt geupddated wurde, welches nicht mehr da ist, dann soll ein Add gemacht werden
                    DomainObjectToSave.State = NFEntityState.Added;
                    // No conflicts with the dialog enabled: this covers both no failed nodes and
                    // every reload returning null. The root is marked Added above, and a
                    // background caller then waits until the UI dispatcher has run an empty
                    // delegate. With no WPF Application, the null-conditional check is not true,
                    // so this path is taken.
                    if (!(System.Windows.Application.Current?.Dispatcher.CheckAccess() == true))
                    {
                        _InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() => {
                            // Wenn es nichts gibt, dann geh einfach nur davon aus, dass die Aktion weiterhin gültig ist.
                        })).Wait();                        
                    }
                    // No sync runs in this case, because the conflict list is empty.
                    return true;
                }
            } else {
                // Without a dialog, an empty list returns true and leaves the state unchanged,
                // unlike the dialog path, which marks the root Added.
                if(infrastructureClientService.ConcurrencyConflictingDomainObjects.Any()) {
                    // ServerWins defaults to true, so a caller passing only ShowDialog = false
                    // gets the same data copy and Added state as the dialog's server-wins choice.
                    if(ServerWins) {
                        SyncRowVersionAndData(DomainObjectToSave, infrastructureClientService.ConcurrencyConflictingDomainObjects, true, true, NFEntityState.Added);
                        return true;
                    } else {
                        // The client-side choice takes row versions only and returns false,
                        // matching the dialog's client-wins branch.
                        SyncRowVersionAndData(DomainObjectToSave, infrastructureClientService.ConcurrencyConflictingDomainObjects, true, false, NFEntityState.Unchanged);
                        return false;
                    }
                } else {
                    return true;
                }
            }
            // Reached only when the dialog showed conflicts but neither reaction flag was set
            // afterwards; no sync has run at that point.
            return false;
        }
    }
}
