/*
 * Client-side wrappers for repository operations on documents, attachments and files. Every method
 * opens a new NFRepositoryServiceProxy for the given engine postfix and makes one remote call. It
 * closes the proxy after the call succeeds, or aborts it and rethrows when an exception escapes.
 * Entity graphs returned by the server are walked and set to NFEntityState.Unchanged, whatever
 * state they arrived with. Save methods repeat the remote save while the result is Concurrency,
 * copying new row versions from a fresh concurrency bag on success and handing conflicts to
 * HandleConcurrencyAccess. Attachment saves detach StructureNode and ListItem before sending and
 * reattach them in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Elvobex.BusinessLayer.ApplicationServices;
using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism;
using System.Diagnostics.Contracts;
using Microsoft.Practices.Prism.Modularity;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.Services
{
    #region NFRepositoryClientService

    public partial class NFRepositoryClientService : INFRepositoryClientService, IDisposable
    {
        #region INFRepositoryClientService Members
        /// <summary>
        /// Loads the documents whose Guids are listed and resets the state of the whole returned
        /// graph: each document, its annotations, authorization contexts and tags (with the tags'
        /// own authorization contexts), and each file with its annotations, authorization contexts,
        /// tags and tag contexts.
        /// </summary>
        public IList<NFDocument> GetDocumentsById(string EnginePostfix, Guid RepositoryGuid, IList<Guid> DocumentGuidList)
        {
            // A fresh proxy per call, so no connection state is shared between methods; the same
            // open/Close/Abort pattern repeats in every method below.
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                // ToList materialises the server result before the proxy is closed, so the loop
                // below only touches local objects.
                var documents = repositoryServiceProxy.RepositoryService.GetDocumentsById(RepositoryGuid, DocumentGuidList).ToList();
                // Closing here, before the state walk, releases the connection as soon as the data
                // is in memory; the resets that follow need no server access.
                repositoryServiceProxy.Close();
                foreach (var document in documents)
                {
                    document.State = NFEntityState.Unchanged;
                    foreach (var annotation in document.Annotations)
                        annotation.State = NFEntityState.Unchanged;
                    foreach (var authorizationContext in document.AuthorizationContexts)
                        authorizationContext.State = NFEntityState.Unchanged;
                    foreach (var tag in document.Tags)
                    {
                        tag.State = NFEntityState.Unchanged;
                        foreach (var authorizationContext in tag.AuthorizationContexts)
                            authorizationContext.State = NFEntityState.Unchanged;
                    }
                    foreach (var file in document.Files)
                    {
                        // Each file is passed to _SystemClientService.SetFileSource before its
                        // State is reset; the order within a file is source first, then states.
                        _SystemClientService.SetFileSource(file);
                        file.State = NFEntityState.Unchanged;
                        foreach (var annotation in file.Annotations)
                            annotation.State = NFEntityState.Unchanged;
                        foreach (var authorizationContext in file.AuthorizationContexts)
                            authorizationContext.State = NFEntityState.Unchanged;
                        foreach (var tag in file.Tags)
                        {
                            tag.State = NFEntityState.Unchanged;
                            foreach (var authorizationContext in tag.AuthorizationContexts)
                                authorizationContext.State = NFEntityState.Unchanged;
                        }
                    }
                }
                return documents;
            }
            catch (Exception)
            {
                // Abort rather than Close on failure, then a bare throw so the caller sees the
                // original exception and stack trace.
                repositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Saves one attachment and returns the final NFSaveResult. With
        /// ShowConcurrencyAccessDialog left at true, that flag is passed on to
        /// HandleConcurrencyAccess when the server reports a conflict.
        /// </summary>
        public NFSaveResult SaveAttachment(string EnginePostfix, Guid RepositoryGuid, NFAttachment Attachment,
            bool ShowConcurrencyAccessDialog = true)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix);
            // Both references are captured before they are nulled, so the finally block can put
            // them back whether the save succeeds, loops or throws.
            var structureNode = Attachment.StructureNode;
            var listItem      = Attachment.ListItem;
            Attachment.StructureNode = null; // Fehlermeldung bei Freigabe (Serverseitig), wenn StructureNode noch gesetzt und nicht persistiert.
            Attachment.ListItem = null;      // Fehlermeldung bei Freigabe (Serverseitig), wenn ListItem noch gesetzt und nicht persistiert.
            try
            {
                NFSaveResult saveResult;
                // Retries while the result is Concurrency. Any result other than Success or
                // Concurrency skips both switch cases, ends the loop and is returned without
                // touching the attachment's flags or State.
                do
                {
                    // A new bag per attempt, so row versions from a rejected attempt never leak
                    // into the next one.
                    var concurrencyInformationBag = new NFConcurrencyItemBag();
                    saveResult = repositoryServiceProxy.RepositoryService.SaveAttachment(RepositoryGuid, Attachment, ref concurrencyInformationBag);
                    switch (saveResult)
                    {
                        case NFSaveResult.Success:
                            // After a successful save the full-text flag is cleared
                            // unconditionally, unlike SaveFile where it depends on
                            // UpdateFulltextIndex.
                            Attachment.NeedsFulltextIndexUpdate = false;
                            // The bag was filled by the server through the ref parameter; copying
                            // its row version into the attachment keeps the next save from being
                            // reported as a conflict against the version just written.
                            concurrencyInformationBag.UpdateRowVersion(Attachment);
                            Attachment.State = NFEntityState.Unchanged;
                            break;
                        case NFSaveResult.Concurrency:
                            // If HandleConcurrencyAccess returns true the result becomes Success
                            // and the loop ends; if it returns false the result stays Concurrency
                            // and the same attachment is sent again with a new bag.
                            if (HandleConcurrencyAccess(EnginePostfix, RepositoryGuid, Attachment, ShowConcurrencyAccessDialog, true))
                                saveResult = NFSaveResult.Success;
                            break;
                    }
                } while (saveResult == NFSaveResult.Concurrency);

                // Close only runs after the loop has ended, so all retries share one proxy.
                repositoryServiceProxy.Close();
                return saveResult;
            }
            catch (Exception)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
            finally
            {
                // Runs after Close or Abort, so the caller always gets the attachment back with
                // the references it passed in, even when the save threw.
                Attachment.StructureNode = structureNode; // Freigabe (Serverseitig), entsprechend an die Seite des One-to-Zero-or-One
                Attachment.ListItem      = listItem;      // Freigabe (Serverseitig), entsprechend an die Seite des One-to-Zero-or-One
            }
        }

        /// <summary>
        /// Batch form of SaveAttachment: one remote call for the whole list, the same retry loop,
        /// and the same detach-and-restore of StructureNode and ListItem per attachment. Example:
        /// attachment A with StructureNode S and no ListItem, attachment B with ListItem L; the
        /// maps hold {A.Id: S} and {B.Id: L}, and afterwards A gets S back and B gets L back, with
        /// neither receiving the other's reference.
        /// </summary>
        public NFSaveResult SaveAttachments(string EnginePostfix, Guid RepositoryGuid, IList<NFAttachment> Attachments,
            bool ShowConcurrencyAccessDialog = true)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix);

            // Keyed by attachment Id rather than by object, so restoration looks references up by
            // Id.
            var structureNodes = new Dictionary<Guid, NFStructureNode>();
            var listItems      = new Dictionary<Guid, NFListItem>();

            // Sichert die One-to-Zero-or-One-Referenzen mit Backpointer. 
            foreach (var attachment in Attachments)
            {
                // Each of the two references is saved separately per attachment before both are
                // nulled below. An attachment Id that appears twice keeps
                // the first reference seen.
                if (attachment.StructureNode != null && !structureNodes.ContainsKey(attachment.Id))
                    structureNodes.Add(attachment.Id, attachment.StructureNode);
                // Only non-null references are stored, so an attachment that had no ListItem is
                // not given one during restoration.
                if (attachment.ListItem != null && !listItems.ContainsKey(attachment.Id))
                    listItems.Add(attachment.Id, attachment.ListItem);

                attachment.StructureNode = null;  // Fehlermeldung bei Freigabe (Serverseitig), wenn StructureNode noch gesetzt und nicht persistiert.
                attachment.ListItem = null;       // Fehlermeldung bei Freigabe (Serverseitig), wenn ListItem noch gesetzt und nicht persistiert.
            }
            try
            {
                NFSaveResult saveResult;
                do
                {
                    var concurrencyInformationBag = new NFConcurrencyItemBag();
                    // The whole list goes in one call; the result covers the batch, so success or
                    // conflict applies to all attachments together.
                    saveResult = repositoryServiceProxy.RepositoryService.SaveAttachments(RepositoryGuid, Attachments, ref concurrencyInformationBag);
                    switch (saveResult)
                    {
                        case NFSaveResult.Success:
                            // On success every attachment in the list gets its full-text flag
                            // cleared, its row version refreshed from the shared bag and its State
                            // reset.
                            foreach (var attachment in Attachments)
                            {
                                attachment.NeedsFulltextIndexUpdate = false;
                                concurrencyInformationBag.UpdateRowVersion(attachment);
                                attachment.State = NFEntityState.Unchanged;
                            }
                            break;
                        case NFSaveResult.Concurrency:
                            // The whole list is handed to HandleConcurrencyAccess; a true return
                            // ends the loop as Success, a false one resends the complete batch.
                            if (HandleConcurrencyAccess(EnginePostfix, RepositoryGuid, Attachments, ShowConcurrencyAccessDialog, true))
                                saveResult = NFSaveResult.Success;
                            break;
                    }
                } while (saveResult == NFSaveResult.Concurrency);

                repositoryServiceProxy.Close();
                return saveResult;
            }
            catch (Exception)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
            finally
            {
                // Stellt die gesicherten One-to-Zero-or-One-Referenzen mit Backpointer wieder her. 
                foreach (var attachment in Attachments)
                {
                    // Attachments whose Id was never stored keep the null set before the save.
                    if (structureNodes.ContainsKey(attachment.Id))
                        attachment.StructureNode = structureNodes[attachment.Id];
                    if (listItems.ContainsKey(attachment.Id))
                        attachment.ListItem = listItems[attachment.Id];
                }
                // The maps are local and discarded anyway; clearing them drops the references as
                // soon as restoration is done.
                structureNodes.Clear();
                listItems.Clear();
            }
        }

        /// <summary>
        /// Deletes one attachment by Guid and returns the server's boolean unchanged; no local
        /// entity is touched.
        /// </summary>
        public bool DeleteAttachment(string EnginePostfix, Guid RepositoryGuid, Guid AttachmentGuid)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var result = repositoryServiceProxy.RepositoryService.DeleteAttachment(RepositoryGuid, AttachmentGuid);
                repositoryServiceProxy.Close();
                return result;
            }
            catch (Exception)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Returns every attachment in the repository. Only each attachment's own State is reset;
        /// nested objects are left as received.
        /// </summary>
        public IList<NFAttachment> GetAllAttachments(string EnginePostfix, Guid RepositoryGuid)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var attachments = repositoryServiceProxy.RepositoryService.GetAllAttachments(RepositoryGuid).ToList();
                repositoryServiceProxy.Close();
                foreach (var attachment in attachments)
                    attachment.State = NFEntityState.Unchanged;
                return attachments;
            }
            catch (Exception)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Same pattern as GetAllAttachments, filtered by the node Guid on the server side.
        /// </summary>
        public IList<NFAttachment> GetAttachments(string EnginePostfix, Guid RepositoryGuid, Guid NodeGuid)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var attachments = repositoryServiceProxy.RepositoryService.GetAttachments(RepositoryGuid, NodeGuid).ToList();
                repositoryServiceProxy.Close();
                foreach (var attachment in attachments)
                    attachment.State = NFEntityState.Unchanged;
                return attachments;
            }
            catch (Exception)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Attachments for one document, each reset to Unchanged after the proxy is closed.
        /// </summary>
        public IList<NFAttachment> GetAttachmentsForDocument(string EnginePostfix, Guid RepositoryGuid, Guid DocumentGuid)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var attachments = repositoryServiceProxy.RepositoryService.GetAttachmentsForDocument(RepositoryGuid, DocumentGuid).ToList();
                repositoryServiceProxy.Close();
                foreach (var attachment in attachments)
                    attachment.State = NFEntityState.Unchanged;
                return attachments;
            }
            catch (Exception)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Attachments for one project, returned with their own State reset.
        /// </summary>
        public IList<NFAttachment> GetAttachmentsForProject(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var attachments = repositoryServiceProxy.RepositoryService.GetAttachmentsForProject(RepositoryGuid, ProjectGuid).ToList();
                repositoryServiceProxy.Close();
                foreach (var attachment in attachments)
                    attachment.State = NFEntityState.Unchanged;
                return attachments;
            }
            catch (Exception)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Attachments of a single structure node, as received, with only the top-level State
        /// reset.
        /// </summary>
        public IList<NFAttachment> GetAttachmentsForStructureNode(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var attachments = repositoryServiceProxy.RepositoryService.GetAttachmentsForStructureNode(RepositoryGuid, StructureNodeGuid).ToList();
                repositoryServiceProxy.Close();
                foreach (var attachment in attachments)
                    attachment.State = NFEntityState.Unchanged;
                return attachments;
            }
            catch (Exception)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Recursive variant of GetAttachmentsForStructureNode; the recursion happens in the remote
        /// call, and the client only resets each returned attachment's State.
        /// </summary>
        public IList<NFAttachment> GetAttachmentsForStructureNodeRecursive(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var attachments = repositoryServiceProxy.RepositoryService.GetAttachmentsForStructureNodeRecursive(RepositoryGuid, StructureNodeGuid).ToList();
                repositoryServiceProxy.Close();
                foreach (var attachment in attachments)
                    attachment.State = NFEntityState.Unchanged;
                return attachments;
            }
            catch (Exception)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Looks attachments up by attachment type and URI string, both passed through to the
        /// server as given.
        /// </summary>
        public IList<NFAttachment> GetAttachmentsByTypeAndUri(string EnginePostfix, Guid RepositoryGuid,
            NFAttachmentType Type, string Uri)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var attachments = repositoryServiceProxy.RepositoryService.GetAttachmentsByTypeAndUri(RepositoryGuid, Type, Uri).ToList();
                repositoryServiceProxy.Close();
                foreach (var attachment in attachments)
                    attachment.State = NFEntityState.Unchanged;
                return attachments;
            }
            catch (Exception)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Saves one file and its dependent objects. UpdateFulltextIndex is sent to the server and
        /// also decides whether the local full-text flags are cleared; with false they stay as they
        /// were.
        /// </summary>
        public NFSaveResult SaveFile(string EnginePostfix, Guid RepositoryGuid, NFFile File, bool UpdateFulltextIndex=true, bool ShowConcurrencyAccessDialog = true)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                NFSaveResult saveResult;
                do
                {
                    var concurrencyInformationBag = new NFConcurrencyItemBag();
                    // SetUpdateInfo is called on every attempt, including retries after a
                    // conflict, so each send carries update information set just before it.
                    File.SetUpdateInfo();
                    saveResult = repositoryServiceProxy.RepositoryService.SaveFile(RepositoryGuid, File, ref concurrencyInformationBag, UpdateFulltextIndex);
                    switch (saveResult)
                    {
                        case NFSaveResult.Success:
                            // Only cleared when the server was asked to update the index, so a
                            // save with UpdateFulltextIndex false leaves the file marked for a
                            // later indexed save.
                            if (UpdateFulltextIndex)
                                File.NeedsFulltextIndexUpdate = false;
                            concurrencyInformationBag.UpdateRowVersion(File);
                            // The parent document only gets its row version refreshed; its State
                            // is not changed here.
                            if (File.Document != null)
                                concurrencyInformationBag.UpdateRowVersion(File.Document);
                            // ToList iterates over a copy, so a change to the collection during
                            // the loop cannot break the enumeration.
                            foreach (var annotation in File.Annotations.ToList())
                            {
                                if (UpdateFulltextIndex)
                                    annotation.NeedsFulltextIndexUpdate = false;
                                concurrencyInformationBag.UpdateRowVersion(annotation);
                            }
                            foreach (var authorizationContext in File.AuthorizationContexts.ToList())
                                concurrencyInformationBag.UpdateRowVersion(authorizationContext);
                            foreach (var tag in File.Tags.ToList())
                                concurrencyInformationBag.UpdateRowVersion(tag);

                            // States are reset in a second pass, after all row versions have been
                            // copied from the bag; tags' own authorization contexts are not part
                            // of either pass.
                            File.State = NFEntityState.Unchanged;
                            foreach (var annotation in File.Annotations.ToList())
                                annotation.State = NFEntityState.Unchanged;
                            foreach (var authorizationContext in File.AuthorizationContexts.ToList())
                                authorizationContext.State = NFEntityState.Unchanged;
                            foreach (var tag in File.Tags.ToList())
                                tag.State = NFEntityState.Unchanged;
                            break;
                        case NFSaveResult.Concurrency:
                            // A true return from HandleConcurrencyAccess ends the loop as Success;
                            // otherwise the file is prepared and sent again.
                            if (HandleConcurrencyAccess(EnginePostfix, RepositoryGuid, File, ShowConcurrencyAccessDialog, true))
                                saveResult = NFSaveResult.Success;
                            break;
                    }
                } while (saveResult == NFSaveResult.Concurrency);
                repositoryServiceProxy.Close();
                return saveResult;
            }
            catch (Exception)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Batch form of SaveFile: SetUpdateInfo on every file per attempt, one remote call for the
        /// list, then row versions and states updated file by file on success.
        /// </summary>
        public NFSaveResult SaveFiles(string EnginePostfix, Guid RepositoryGuid, IList<NFFile> Files, bool UpdateFulltextIndex=true, bool ShowConcurrencyAccessDialog = true)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                NFSaveResult saveResult;
                do
                {
                    var concurrencyInformationBag = new NFConcurrencyItemBag();
                    // Called for all files before every send, so a retry refreshes the update
                    // information of the whole list.
                    foreach (var file in Files)
                        file.SetUpdateInfo();
                    saveResult = repositoryServiceProxy.RepositoryService.SaveFiles(RepositoryGuid, Files, ref concurrencyInformationBag, UpdateFulltextIndex);
                    switch (saveResult)
                    {
                        case NFSaveResult.Success:
                            // Per file, the same two steps as SaveFile: refresh row versions of
                            // the file, its document, annotations, authorization contexts and tags
                            // from the shared bag, then reset the states of the file and its
                            // children.
                            foreach (var file in Files)
                            {
                                if (UpdateFulltextIndex)
                                    file.NeedsFulltextIndexUpdate = false;
                                concurrencyInformationBag.UpdateRowVersion(file);
                                if (file.Document != null)
                                    concurrencyInformationBag.UpdateRowVersion(file.Document);
                                foreach (var annotation in file.Annotations.ToList())
                                {
                                    if (UpdateFulltextIndex)
                                        annotation.NeedsFulltextIndexUpdate = false;
                                    concurrencyInformationBag.UpdateRowVersion(annotation);
                                }
                                foreach (var authorizationContext in file.AuthorizationContexts.ToList())
                                    concurrencyInformationBag.UpdateRowVersion(authorizationContext);
                                foreach (var tag in file.Tags.ToList())
                                    concurrencyInformationBag.UpdateRowVersion(tag);

                                file.State = NFEntityState.Unchanged;
                                foreach (var annotation in file.Annotations.ToList())
                                    annotation.State = NFEntityState.Unchanged;
                                foreach (var authorizationContext in file.AuthorizationContexts.ToList())
                                    authorizationContext.State = NFEntityState.Unchanged;
                                foreach (var tag in file.Tags.ToList())
                                    tag.State = NFEntityState.Unchanged;
                            }
                            break;
                        case NFSaveResult.Concurrency:
                            // A conflict is handled for the whole list at once; a false return
                            // sends every file again.
                            if (HandleConcurrencyAccess(EnginePostfix, RepositoryGuid, Files, ShowConcurrencyAccessDialog, true))
                                saveResult = NFSaveResult.Success;
                            break;
                    }
                } while (saveResult == NFSaveResult.Concurrency);
                repositoryServiceProxy.Close();
                return saveResult;
            }
            catch (Exception)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Returns the server's map of linked node Guids to their domain object types for one file
        /// in one project; the dictionary holds no entities, so no state is reset.
        /// </summary>
        public IDictionary<Guid, NFDomainObjectType> GetLinkedNodeGuids(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, Guid FileGuid)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var linkedNodeGuids = repositoryServiceProxy.RepositoryService.GetLinkedNodeGuids(RepositoryGuid, ProjectGuid, FileGuid);
                repositoryServiceProxy.Close();
                return linkedNodeGuids;
            }
            catch (Exception)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Asks the server whether the file at FInfo.FullName must be uploaded for the project and
        /// base path. FoundDocument is passed by ref; the server may set it, and the caller reads
        /// it after the call.
        /// </summary>
        public bool FileUploadNeccessary(string EnginePostfix, Guid RepositoryGuid, ZlpFileInfo FInfo, Guid ProjectGuid, string FilesBasePath, ref NFDocument FoundDocument)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var result = true;
                // The true set on the line before is always replaced by the server's answer.
                result = repositoryServiceProxy.RepositoryService.FileUploadNeccessary(RepositoryGuid, FInfo.FullName, ProjectGuid, FilesBasePath, ref FoundDocument);
                repositoryServiceProxy.Close();
                // A null FoundDocument means the server reported none; the boolean result is
                // returned either way.
                if (FoundDocument != null)
                {
                    FoundDocument.State = NFEntityState.Unchanged;
                    foreach (var annotation in FoundDocument.Annotations)
                        annotation.State = NFEntityState.Unchanged;
                    foreach (var authorizationContext in FoundDocument.AuthorizationContexts)
                        authorizationContext.State = NFEntityState.Unchanged;
                    // Files are given their source through _SystemClientService before their State
                    // is reset; tags of the document and of its files are not part of this walk,
                    // unlike GetDocumentsById.
                    foreach (var file in FoundDocument.Files)
                    {
                        _SystemClientService.SetFileSource(file);
                        file.State = NFEntityState.Unchanged;
                        foreach (var annotation in file.Annotations)
                            annotation.State = NFEntityState.Unchanged;
                        foreach (var authorizationContext in file.AuthorizationContexts)
                            authorizationContext.State = NFEntityState.Unchanged;
                    }
                }
                return result;
            }
            catch (Exception)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
        }
        /// <summary>
        /// Asks the server whether a file with this name and extension exists in the repository and
        /// returns the answer as is.
        /// </summary>
        public bool FileExists(string EnginePostfix, Guid RepositoryGuid, string Name, string Extension)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var result = repositoryServiceProxy.RepositoryService.FileExists(RepositoryGuid, Name, Extension);
                repositoryServiceProxy.Close();
                return result;
            }
            catch (Exception)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
        }
        /// <summary>
        /// Returns the file matching name and extension, or null, which is passed through without
        /// any state walk.
        /// </summary>
        public NFFile GetFileByFilename(string EnginePostfix, Guid RepositoryGuid, string Name, string Extension)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var file = repositoryServiceProxy.RepositoryService.GetFileByFilename(RepositoryGuid, Name, Extension);
                repositoryServiceProxy.Close();
                // For a found file, its own State, annotations, authorization contexts, tags and
                // the tags' authorization contexts are all reset; SetFileSource is not called for
                // it here.
                if (file != null)
                {
                    file.State = NFEntityState.Unchanged;
                    foreach (var annotation in file.Annotations)
                        annotation.State = NFEntityState.Unchanged;
                    foreach (var authorizationContext in file.AuthorizationContexts)
                        authorizationContext.State = NFEntityState.Unchanged;
                    foreach (var tag in file.Tags)
                    { 
                        tag.State = NFEntityState.Unchanged;
                        foreach (var authorizationContext in tag.AuthorizationContexts)
                            authorizationContext.State = NFEntityState.Unchanged;
                    }
                }
                return file;
            }
            catch (Exception)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
        }


        #endregion
    }

    #endregion 
}
