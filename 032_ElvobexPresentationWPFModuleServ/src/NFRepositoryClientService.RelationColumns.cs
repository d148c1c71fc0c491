/*
 * Client-side wrappers for the repository service's relation-column and list-item operations. Each
 * public method opens its own NFRepositoryServiceProxy for the given engine postfix and makes one
 * remote call, or a retry loop of them. It closes the proxy on success, or aborts it and rethrows
 * on any exception. The save methods detach parent references before sending and retry while the
 * service answers RowRemoved and HandleConcurrencyAccess does not resolve it. On success they copy
 * row versions from the returned concurrency bag into the local graph, mark that graph Unchanged
 * and restore the detached references in finally. The load methods mark what they return as
 * Unchanged.
 */
#pragma warning disable 1591
#region using

using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;
using Elvobex.Presentation.WPF.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace Elvobex.Presentation.WPF.Module.Services
{
    public partial class NFRepositoryClientService : INFRepositoryClientService, IDisposable
    {
        #region Implementation of INFRepositoryClientService

        /// <summary>
        /// Saves one relation column and returns the service result. With DeepSave the column's
        /// list items travel with it and get their row versions and states updated afterwards.
        /// Without it the list items are taken off the column for the call and put back in finally.
        /// UpdateFulltextIndex goes to the service and also decides whether the local
        /// NeedsFulltextIndexUpdate flags are cleared after a successful save.
        /// </summary>
        public NFSaveResult SaveRelationColumn(String EnginePostfix, Guid RepositoryGuid, NFRelationColumn Column, bool DeepSave = true, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true)
        {
            // A new proxy for this call only; it is closed or aborted before the method leaves and
            // is not reused.
            NFRepositoryServiceProxy _wcf = new NFRepositoryServiceProxy(EnginePostfix);
            // The parent references are kept here so finally can put them back, then cleared, so
            // the column is handed to the service without its project and structure node attached.
            NFProject _project = Column.Project;
            NFStructureNode _structurenode = Column.StructureNode;
            Column.Project = null;
            Column.StructureNode = null;
            // Holds the list items set aside for a shallow save. It stays empty when DeepSave is
            // true, so the restore loop in finally adds nothing.
            List<NFListItem> _ravenextra_list_items = new List<NFListItem>();
            if (DeepSave == false)
            {
                // Copy before clearing: Clear empties the live collection, and this list is the
                // only place the items survive until finally re-adds them in their original order.
                _ravenextra_list_items.AddRange(Column.ListItems);
                Column.ListItems.Clear();
            }
            try
            {
                NFSaveResult result = NFSaveResult.Ok;
                // The loop runs until the result is anything but RowRemoved. If the service
                // returns RowRemoved and HandleConcurrencyAccess returns false, the loop repeats
                // with a fresh bag. If it returns true, result becomes Ok and the loop exits
                // without another service call and without the row-version updates below. Any
                // other result ends the loop and is returned unchanged.
                do
                {
                    // A fresh bag for each attempt, passed by ref so the service can fill it.
                    // Nothing from a rejected attempt carries into the next one.
                    NFConcurrencyItemBag bag = new NFConcurrencyItemBag();
                    // SetUpdateInfo runs again before every attempt, retries included.
                    Column.SetUpdateInfo();
                    result = _wcf.RepositoryService.SaveRelationColumn(RepositoryGuid, Column, ref bag, DeepSave, UpdateFulltextIndex);
                    if (result == NFSaveResult.Ok)
                    {
                        // Flags are cleared only when the service was asked to update the fulltext
                        // index; otherwise they stay set. Authorization contexts, tags and
                        // attachments have no flag touched anywhere in these methods.
                        if (UpdateFulltextIndex) Column.NeedsFulltextIndexUpdate = false;
                        // Applies the row versions the bag returned to the local column, and below
                        // to each of its annotations, authorization contexts and tags.
                        bag.UpdateRowVersion(Column);
                        // ToList iterates a copy of each collection rather than the live one.
                        foreach (NFAnnotation annotation in Column.Annotations.ToList())
                        {
                            if (UpdateFulltextIndex) annotation.NeedsFulltextIndexUpdate = false;
                            bag.UpdateRowVersion(annotation);
                        }
                        foreach (NFAuthorizationContext authorizationcontext in Column.AuthorizationContexts.ToList())
                        {
                            bag.UpdateRowVersion(authorizationcontext);
                        }
                        foreach (NFTag tag in Column.Tags.ToList())
                        {
                            bag.UpdateRowVersion(tag);
                        }
                        // Only a deep save sent the list items, so only then do they and their
                        // annotations, authorization contexts, attachments and tags get row
                        // versions from the bag. Each item is then handed to
                        // UpdateRowVersionRecursive with the same bag and fulltext setting.
                        if (DeepSave)
                        {
                            foreach (NFListItem listitem in Column.ListItems.ToList())
                            {
                                if (UpdateFulltextIndex) listitem.NeedsFulltextIndexUpdate = false;
                                bag.UpdateRowVersion(listitem);
                                foreach (NFAnnotation annotation in listitem.Annotations.ToList())
                                {
                                    if (UpdateFulltextIndex) annotation.NeedsFulltextIndexUpdate = false;
                                    bag.UpdateRowVersion(annotation);
                                }
                                foreach (NFAuthorizationContext authorizationcontext in listitem.AuthorizationContexts.ToList())
                                {
                                    bag.UpdateRowVersion(authorizationcontext);
                                }
                                foreach (NFAttachment attachment in listitem.Attachments.ToList())
                                {
                                    bag.UpdateRowVersion(attachment);
                                }
                                foreach (NFTag tag in listitem.Tags.ToList())
                                {
                                    bag.UpdateRowVersion(tag);
                                }
                                UpdateRowVersionRecursive(bag, listitem, UpdateFulltextIndex);
                            }
                        }
                        // The state reset comes after all row versions are applied and covers the
                        // same entities as the row-version pass above.
                        Column.State = NFEntityState.Unchanged;
                        foreach (NFAnnotation annotation in Column.Annotations.ToList())
                        {
                            annotation.State = NFEntityState.Unchanged;
                        }
                        foreach (NFAuthorizationContext authorizationcontext in Column.AuthorizationContexts.ToList())
                        {
                            authorizationcontext.State = NFEntityState.Unchanged;
                        }
                        foreach (NFTag tag in Column.Tags.ToList())
                        {
                            tag.State = NFEntityState.Unchanged;
                        }
                        // On a shallow save ListItems is empty at this point, and the set-aside
                        // items keep whatever state they had.
                        if (DeepSave)
                        {
                            foreach (NFListItem listitem in Column.ListItems.ToList())
                            {
                                listitem.State = NFEntityState.Unchanged;
                                foreach (NFAnnotation annotation in listitem.Annotations.ToList())
                                {
                                    annotation.State = NFEntityState.Unchanged;
                                }
                                foreach (NFAuthorizationContext authorizationcontext in listitem.AuthorizationContexts.ToList())
                                {
                                    authorizationcontext.State = NFEntityState.Unchanged;
                                }
                                foreach (NFAttachment attachment in listitem.Attachments.ToList())
                                {
                                    attachment.State = NFEntityState.Unchanged;
                                }
                                foreach (NFTag tag in listitem.Tags.ToList())
                                {
                                    tag.State = NFEntityState.Unchanged;
                                }
                                SetItemStateRecursive(listitem, NFEntityState.Unchanged);
                            }
                        }
                    }
                    else if (result == NFSaveResult.RowRemoved)
                    {
                        // The column is passed in its detached form, with Project and
                        // StructureNode still null.
                        if (HandleConcurrencyAccess(EnginePostfix, RepositoryGuid, Column, ShowConcurrencyAccessDialog))
                        {
                            result = NFSaveResult.Ok;
                        }
                    }
                } while (result == NFSaveResult.RowRemoved);
                // Close comes only after the loop ends; the same proxy serves every retry.
                _wcf.Close();
                return result;
            }
            catch (Exception)
            {
                // Abort rather than Close on failure, then rethrow with the original stack trace
                // kept.
                _wcf.Abort();
                throw;
            }
            finally
            {
                // Runs on success, on any returned result and on exceptions alike. The caller's
                // column therefore always gets back its project, its structure node and, for
                // shallow saves, its list items.
                Column.Project = _project;
                Column.StructureNode = _structurenode;
                if (DeepSave == false)
                {
                    foreach (NFListItem _ravenextra_list_item in _ravenextra_list_items)
                    {
                        Column.ListItems.Add(_ravenextra_list_item);
                    }
                }
            }
        }

        /// <summary>
        /// Saves several relation columns in one service call, with the same retry loop as
        /// SaveRelationColumn. It takes no DeepSave flag, and list items are neither detached nor
        /// updated here. RelationColumns is enumerated several times, so it must yield the same
        /// column objects on each pass. Otherwise the detach, row-version and restore steps would
        /// not act on the objects that were sent.
        /// </summary>
        public NFSaveResult SaveRelationColumns(String EnginePostfix, Guid RepositoryGuid, IEnumerable<NFRelationColumn> RelationColumns, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true)
        {
            NFRepositoryServiceProxy _wcf = new NFRepositoryServiceProxy(EnginePostfix);
            // Parent references are keyed by column Id, so columns sharing an Id get the same
            // reference back in finally.
            Dictionary<Guid, NFProject> projects = new Dictionary<Guid, NFProject>();
            Dictionary<Guid, NFStructureNode> structurenodes = new Dictionary<Guid, NFStructureNode>();
            foreach (NFRelationColumn column in RelationColumns)
            {
                // When a column has both a structure node and a project, only the structure node
                // is stored. Example: column A with project P and node S is recorded in
                // structurenodes alone and leaves the method with StructureNode = S and Project =
                // null.
                if (column.StructureNode != null && !structurenodes.ContainsKey(column.Id))
                {
                    structurenodes.Add(column.Id, column.StructureNode);
                }
                else if (column.Project != null && !projects.ContainsKey(column.Id))
                {
                    projects.Add(column.Id, column.Project);
                }
                // Both references are cleared for every column, whether or not one was recorded.
                column.Project = null;
                column.StructureNode = null;
            }
            try
            {
                NFSaveResult result = NFSaveResult.Ok;
                do
                {
                    NFConcurrencyItemBag bag = new NFConcurrencyItemBag();
                    // SetUpdateInfo runs on each column before every attempt, retries included.
                    foreach (NFRelationColumn column in RelationColumns)
                    {
                        column.SetUpdateInfo();
                    }
                    result = _wcf.RepositoryService.SaveRelationColumns(RepositoryGuid, RelationColumns, ref bag, UpdateFulltextIndex);
                    if (result == NFSaveResult.Ok)
                    {
                        // For each column: clear fulltext flags when requested, apply row versions
                        // from the bag to the column, its annotations, authorization contexts and
                        // tags, then mark those same entities Unchanged.
                        foreach (NFRelationColumn column in RelationColumns)
                        {
                            if (UpdateFulltextIndex) column.NeedsFulltextIndexUpdate = false;
                            bag.UpdateRowVersion(column);
                            foreach (NFAnnotation annotation in column.Annotations.ToList())
                            {
                                if (UpdateFulltextIndex) annotation.NeedsFulltextIndexUpdate = false;
                                bag.UpdateRowVersion(annotation);
                            }
                            foreach (NFAuthorizationContext authorizationcontext in column.AuthorizationContexts.ToList())
                            {
                                bag.UpdateRowVersion(authorizationcontext);
                            }
                            foreach (NFTag tag in column.Tags.ToList())
                            {
                                bag.UpdateRowVersion(tag);
                            }
                            column.State = NFEntityState.Unchanged;
                            foreach (NFAnnotation annotation in column.Annotations.ToList())
                            {
                                annotation.State = NFEntityState.Unchanged;
                            }
                            foreach (NFAuthorizationContext authorizationcontext in column.AuthorizationContexts.ToList())
                            {
                                authorizationcontext.State = NFEntityState.Unchanged;
                            }
                            foreach (NFTag tag in column.Tags.ToList())
                            {
                                tag.State = NFEntityState.Unchanged;
                            }
                        }
                    }
                    else if (result == NFSaveResult.RowRemoved)
                    {
                        // The whole sequence goes to the concurrency handler. A true result ends
                        // the loop with Ok and no resave.
                        if (HandleConcurrencyAccess(EnginePostfix, RepositoryGuid, RelationColumns, ShowConcurrencyAccessDialog))
                        {
                            result = NFSaveResult.Ok;
                        }
                    }
                } while (result == NFSaveResult.RowRemoved);
                _wcf.Close();
                return result;
            }
            catch (Exception)
            {
                _wcf.Abort();
                throw;
            }
            finally
            {
                // Each column gets its reference back from whichever dictionary holds its Id, with
                // projects checked first.
                foreach (NFRelationColumn column in RelationColumns)
                {
                    if (projects.ContainsKey(column.Id))
                    {
                        column.Project = projects[column.Id];
                    }
                    else if (structurenodes.ContainsKey(column.Id))
                    {
                        column.StructureNode = structurenodes[column.Id];
                    }
                }
                projects.Clear();
                structurenodes.Clear();
            }
        }

        /// <summary>
        /// Deletes one relation column by Guid and returns the service's Boolean unchanged; no
        /// local entity is touched.
        /// </summary>
        public Boolean DeleteRelationColumn(String EnginePostfix, Guid RepositoryGuid, Guid RelationColumnGuid)
        {
            NFRepositoryServiceProxy _wcf = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var result = _wcf.RepositoryService.DeleteRelationColumn(RepositoryGuid, RelationColumnGuid);
                _wcf.Close();
                return result;
            }
            catch (Exception)
            {
                _wcf.Abort();
                throw;
            }
        }

        /// <summary>
        /// Loads a project's relation columns. ToList runs before Close, so the returned sequence
        /// is fully enumerated while the proxy is still open.
        /// </summary>
        public IList<NFRelationColumn> GetProjectRelationColumns(String EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid)
        {
            NFRepositoryServiceProxy _wcf = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var result = _wcf.RepositoryService.GetProjectRelationColumns(RepositoryGuid, ProjectGuid).ToList();
                _wcf.Close();
                // Marks everything loaded as Unchanged: the columns and their annotations,
                // authorization contexts, tags, and the tags' own authorization contexts. List
                // items are not visited.
                foreach (var column in result)
                {
                    column.State = NFEntityState.Unchanged;
                    foreach (var annotation in column.Annotations)
                    {
                        annotation.State = NFEntityState.Unchanged;
                    }
                    foreach (var authorizationcontext in column.AuthorizationContexts)
                    {
                        authorizationcontext.State = NFEntityState.Unchanged;
                    }
                    foreach (var tag in column.Tags)
                    {
                        tag.State = NFEntityState.Unchanged;
                        foreach (var authorizationcontext in tag.AuthorizationContexts)
                        {
                            authorizationcontext.State = NFEntityState.Unchanged;
                        }
                    }
                }
                return result;
            }
            catch (Exception)
            {
                _wcf.Abort();
                throw;
            }
        }

        /// <summary>
        /// Works like GetProjectRelationColumns, scoped by a structure node Guid instead of a
        /// project Guid.
        /// </summary>
        public IList<NFRelationColumn> GetStructureNodeRelationColumns(String EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid)
        {
            NFRepositoryServiceProxy _wcf = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var result = _wcf.RepositoryService.GetStructureNodeRelationColumns(RepositoryGuid, StructureNodeGuid).ToList();
                _wcf.Close();
                foreach (var column in result)
                {
                    column.State = NFEntityState.Unchanged;
                    foreach (var annotation in column.Annotations)
                    {
                        annotation.State = NFEntityState.Unchanged;
                    }
                    foreach (var authorizationcontext in column.AuthorizationContexts)
                    {
                        authorizationcontext.State = NFEntityState.Unchanged;
                    }
                    foreach (var tag in column.Tags)
                    {
                        tag.State = NFEntityState.Unchanged;
                        foreach (var authorizationcontext in tag.AuthorizationContexts)
                        {
                            authorizationcontext.State = NFEntityState.Unchanged;
                        }
                    }
                }
                return result;
            }
            catch (Exception)
            {
                _wcf.Abort();
                throw;
            }
        }

        /// <summary>
        /// Loads one relation column, passing the With flags through. The third service argument is
        /// always false here.
        /// </summary>
        public NFRelationColumn GetRelationColumn(String EnginePostfix, Guid RepositoryGuid, Guid RelationColumnGuid, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithTags = false)
        {
            NFRepositoryServiceProxy _wcf = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var result = _wcf.RepositoryService.GetRelationColumn(RepositoryGuid, RelationColumnGuid, false, WithAnnotations, WithAuthorizationContexts, WithTags);
                _wcf.Close();
                // A null result skips the state reset and is returned as null.
                if (result != null)
                {
                    result.State = NFEntityState.Unchanged;
                    foreach (var annotation in result.Annotations)
                    {
                        annotation.State = NFEntityState.Unchanged;
                    }
                    foreach (var authorizationcontext in result.AuthorizationContexts)
                    {
                        authorizationcontext.State = NFEntityState.Unchanged;
                    }
                    foreach (var tag in result.Tags)
                    {
                        tag.State = NFEntityState.Unchanged;
                        foreach (var authorizationcontext in tag.AuthorizationContexts)
                        {
                            authorizationcontext.State = NFEntityState.Unchanged;
                        }
                    }
                }
                return result;
            }
            catch (Exception)
            {
                _wcf.Abort();
                throw;
            }
        }

        /// <summary>
        /// Saves one list item with the same retry loop as SaveRelationColumn. A deep save sends
        /// its children, and a shallow save takes Children off for the call. SyncCopies are not
        /// sent to the service. After a successful save they only take row versions and fulltext
        /// flags from the bag.
        /// </summary>
        public NFSaveResult SaveListItem(String EnginePostfix, Guid RepositoryGuid, NFListItem ListItem, bool DeepSave = true, List<NFNode> SyncCopies = null, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true)
        {
            NFRepositoryServiceProxy _wcf = new NFRepositoryServiceProxy(EnginePostfix);
            // RelationColumn and ListItemParent are held and cleared, so the item goes to the
            // service without them, and they are put back in finally.
            NFRelationColumn _relationcolumn = ListItem.RelationColumn;
            NFListItem _listitemparent = ListItem.ListItemParent;
            ListItem.RelationColumn = null;
            ListItem.ListItemParent = null;
            // Children set aside for a shallow save and re-added in finally in their original
            // order.
            List<NFListItem> _ravenextra_children = new List<NFListItem>();
            if (DeepSave == false)
            {
                _ravenextra_children.AddRange(ListItem.Children);
                ListItem.Children.Clear();
            }
            try
            {
                NFSaveResult result = NFSaveResult.Ok;
                do
                {
                    NFConcurrencyItemBag bag = new NFConcurrencyItemBag();
                    ListItem.SetUpdateInfo();
                    result = _wcf.RepositoryService.SaveListItem(RepositoryGuid, ListItem, ref bag, DeepSave, UpdateFulltextIndex);
                    if (result == NFSaveResult.Ok)
                    {
                        if (UpdateFulltextIndex) ListItem.NeedsFulltextIndexUpdate = false;
                        bag.UpdateRowVersion(ListItem);
                        foreach (NFAnnotation annotation in ListItem.Annotations.ToList())
                        {
                            if (UpdateFulltextIndex) annotation.NeedsFulltextIndexUpdate = false;
                            bag.UpdateRowVersion(annotation);
                        }
                        foreach (NFAuthorizationContext authorizationcontext in ListItem.AuthorizationContexts.ToList())
                        {
                            bag.UpdateRowVersion(authorizationcontext);
                        }
                        foreach (NFAttachment attachment in ListItem.Attachments.ToList())
                        {
                            bag.UpdateRowVersion(attachment);
                        }
                        foreach (NFTag tag in ListItem.Tags.ToList())
                        {
                            bag.UpdateRowVersion(tag);
                        }
                        // On a deep save the item is handed to UpdateRowVersionRecursive with the
                        // same bag and fulltext setting.
                        if (DeepSave)
                        {
                            UpdateRowVersionRecursive(bag, ListItem, UpdateFulltextIndex);
                        }
                        // A null SyncCopies skips this block. NFListItem and NFStructureNode
                        // copies also update their annotations, authorization contexts,
                        // attachments and tags. Any other node type updates only its own row
                        // version and flag.
                        if (SyncCopies != null)
                        {
                            foreach (var syncitem in SyncCopies)
                            {
                                if (UpdateFulltextIndex) syncitem.NeedsFulltextIndexUpdate = false;
                                bag.UpdateRowVersion(syncitem);
                                if (syncitem is NFListItem)
                                {
                                    var node = syncitem as NFListItem;
                                    foreach (NFAnnotation annotation in node.Annotations.ToList())
                                    {
                                        if (UpdateFulltextIndex) annotation.NeedsFulltextIndexUpdate = false;
                                        bag.UpdateRowVersion(annotation);
                                    }
                                    foreach (NFAuthorizationContext authorizationcontext in node.AuthorizationContexts.ToList())
                                    {
                                        bag.UpdateRowVersion(authorizationcontext);
                                    }
                                    foreach (NFAttachment attachment in node.Attachments.ToList())
                                    {
                                        bag.UpdateRowVersion(attachment);
                                    }
                                    foreach (NFTag tag in node.Tags.ToList())
                                    {
                                        bag.UpdateRowVersion(tag);
                                    }
                                }
                                else if (syncitem is NFStructureNode)
                                {
                                    var node = syncitem as NFStructureNode;
                                    foreach (NFAnnotation annotation in node.Annotations.ToList())
                                    {
                                        if (UpdateFulltextIndex) annotation.NeedsFulltextIndexUpdate = false;
                                        bag.UpdateRowVersion(annotation);
                                    }
                                    foreach (NFAuthorizationContext authorizationcontext in node.AuthorizationContexts.ToList())
                                    {
                                        bag.UpdateRowVersion(authorizationcontext);
                                    }
                                    foreach (NFAttachment attachment in node.Attachments.ToList())
                                    {
                                        bag.UpdateRowVersion(attachment);
                                    }
                                    foreach (NFTag tag in node.Tags.ToList())
                                    {
                                        bag.UpdateRowVersion(tag);
                                    }
                                }
                            }
                        }
                        // The list item and its four child collections are marked Unchanged, plus
                        // SetItemStateRecursive on a deep save. SyncCopies keep their State.
                        ListItem.State = NFEntityState.Unchanged;
                        foreach (NFAnnotation annotation in ListItem.Annotations.ToList())
                        {
                            annotation.State = NFEntityState.Unchanged;
                        }
                        foreach (NFAuthorizationContext authorizationcontext in ListItem.AuthorizationContexts.ToList())
                        {
                            authorizationcontext.State = NFEntityState.Unchanged;
                        }
                        foreach (NFAttachment attachment in ListItem.Attachments.ToList())
                        {
                            attachment.State = NFEntityState.Unchanged;
                        }
                        foreach (NFTag tag in ListItem.Tags.ToList())
                        {
                            tag.State = NFEntityState.Unchanged;
                        }
                        if (DeepSave)
                        {
                            SetItemStateRecursive(ListItem, NFEntityState.Unchanged);
                        }
                    }
                    else if (result == NFSaveResult.RowRemoved)
                    {
                        // HandleConcurrencyAccess receives the list item with RelationColumn and
                        // ListItemParent still null.
                        if (HandleConcurrencyAccess(EnginePostfix, RepositoryGuid, ListItem, ShowConcurrencyAccessDialog))
                        {
                            result = NFSaveResult.Ok;
                        }
                    }
                } while (result == NFSaveResult.RowRemoved);
                _wcf.Close();
                return result;
            }
            catch (Exception)
            {
                _wcf.Abort();
                throw;
            }
            finally
            {
                // Restored whether the save succeeds, returns another result or throws.
                ListItem.RelationColumn = _relationcolumn;
                ListItem.ListItemParent = _listitemparent;
                if (DeepSave == false)
                {
                    foreach (NFListItem _ravenextra_child in _ravenextra_children)
                    {
                        ListItem.Children.Add(_ravenextra_child);
                    }
                }
            }
        }
        #endregion
    }
}
#pragma warning restore 1591
