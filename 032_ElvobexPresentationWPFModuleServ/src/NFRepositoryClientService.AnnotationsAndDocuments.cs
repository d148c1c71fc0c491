/*
 * Client-side wrappers for the repository service's annotation and document operations. Each
 * public method creates its own NFRepositoryServiceProxy for the given EnginePostfix and makes its
 * server calls through RepositoryService. On the normal path it closes the proxy; if an exception
 * escapes, it aborts the proxy and rethrows. Save methods stamp update info, send the entity, and
 * on success copy server row versions back from an NFConcurrencyItemBag and mark the sent graph
 * Unchanged. A Concurrency result is passed to HandleConcurrencyAccess, and the save repeats while
 * that call returns false. Load methods mark every received entity Unchanged, and document loads
 * also set each file's source through _SystemClientService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.Services
{
    public partial class NFRepositoryClientService : INFRepositoryClientService, IDisposable
    {
        /// <summary>
        /// Saves one annotation without sending its ancestor graph. It retries on Concurrency until
        /// HandleConcurrencyAccess returns true or the server returns a different result. It
        /// returns the last NFSaveResult, and Success is reported when the concurrency handler
        /// resolves the conflict.
        /// </summary>
        public NFSaveResult SaveAnnotation(
            string EnginePostfix, Guid RepositoryGuid, NFAnnotation Annotation,
            bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true)
        {
            // Each call gets its own proxy, so no connection state is shared between calls or
            // threads using this service.
            var RepositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix);

            // Bei Annotations übergeben wir nicht den kompletten Objektbaum, daher müssen wir uns die
            // Vorfahren merken und nach dem Speichern wieder zuweisen.
            NFProject LastUpdateProject = Annotation.Project;
            NFRelationColumn LastUpdateRelationColumn = Annotation.RelationColumn;
            NFStructureNode LastUpdateStructureNode = Annotation.StructureNode;
            NFListItem LastUpdateListItem = Annotation.ListItem;
            NFDocument LastUpdateDocument = Annotation.Document;
            NFFile LastUpdateFile = Annotation.File;

            // All six navigation references are cleared before the send. The finally block
            // restores exactly the values captured above, whether the save succeeds, returns an
            // error or throws, so the caller's object graph is never left detached.
            Annotation.Project = null;
            Annotation.RelationColumn = null;
            Annotation.StructureNode = null;
            Annotation.ListItem = null;
            Annotation.Document = null;
            Annotation.File = null;

            try
            {
                // This initial value is always overwritten by the first server call before the
                // loop condition is checked.
                var Result = NFSaveResult.Success;
                // Trace: if the server returns Concurrency and HandleConcurrencyAccess returns
                // false, Result stays Concurrency and the annotation is sent again. If the handler
                // returns true, Result becomes Success and the loop ends without another server
                // call. Any other failure result also ends the loop and is returned unchanged.
                do
                {
                    // A fresh bag is created for every attempt and passed by ref, so
                    // UpdateRowVersion reads only what the server wrote for this attempt, never
                    // leftovers from a rejected one.
                    var ConcurrencyItemBag = new NFConcurrencyItemBag();
                    // This runs on every pass, so a repeated attempt carries freshly stamped
                    // update info rather than the info from the attempt that hit the conflict.
                    Annotation.SetUpdateInfo();

                    Result = RepositoryServiceProxy.RepositoryService.SaveAnnotation(
                        RepositoryGuid, Annotation, ref ConcurrencyItemBag, UpdateFulltextIndex);

                    // Server-Update an den Client zurückgeben:
                    if( Result == NFSaveResult.Success)
                    {
                        // The flag is cleared only when the server was asked to update the index.
                        // With UpdateFulltextIndex false it stays set, so a later save can still
                        // request the update.
                        if( UpdateFulltextIndex)
                            Annotation.NeedsFulltextIndexUpdate = false;
                        // Only the annotation's own row version is copied back, because its
                        // ancestor references are null at this point and were not part of what was
                        // sent.
                        ConcurrencyItemBag.UpdateRowVersion( Annotation);
                        Annotation.State = NFEntityState.Unchanged;
                    }
                    else
                    {
                        // Concurrency-Access oder anderer Fehler
                        if( Result == NFSaveResult.Concurrency)
                        {
                            // Wenn die Concurrency-Situation aufgrund der Last-Update-Info aufgelöst werden kann, dann
                            // versuchen wir die Operation erneut auszuführen.
                            if( HandleConcurrencyAccess(
                                EnginePostfix, RepositoryGuid, Annotation,
                                ShowConcurrencyAccessDialog))
                                Result = NFSaveResult.Success;
                        }
                    }
                } while( Result == NFSaveResult.Concurrency);                    

                // The proxy is closed only after the loop has ended, so every retry reuses the
                // same proxy.
                RepositoryServiceProxy.Close();
                return Result;
            }
            catch( Exception)
            {
                // On any exception the proxy is aborted instead of closed, and the bare throw
                // rethrows the original exception with its stack trace. The finally block still
                // restores the ancestor references afterwards.
                RepositoryServiceProxy.Abort();
                throw;
            }
            finally
            {
                // Restoring here instead of after the loop means the references come back even
                // when the service call throws.
                Annotation.Project = LastUpdateProject;
                Annotation.RelationColumn = LastUpdateRelationColumn;
                Annotation.StructureNode = LastUpdateStructureNode;
                Annotation.ListItem = LastUpdateListItem;
                Annotation.Document = LastUpdateDocument;
                Annotation.File = LastUpdateFile;
            }
        }

        /// <summary>
        /// Batch form of SaveAnnotation, using one server call per attempt for all annotations. The
        /// same retry and concurrency rules apply. Ancestor references are not detached here, and
        /// on success row versions are copied back for each annotation and for each of its six
        /// parent references.
        /// </summary>
        public NFSaveResult SaveAnnotations(
            string EnginePostfix, Guid RepositoryGuid, IEnumerable<NFAnnotation> Annotations,
            bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true)
        {
            var RepositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var Result = NFSaveResult.Success;
                do
                {
                    var ConcurrencyItemBag = new NFConcurrencyItemBag();
                    // Annotations is enumerated here, in the server call, and again in the success
                    // loop. A deferred sequence would be re-evaluated each time, so the stamped,
                    // sent and updated objects are the same instances only if the caller passes a
                    // materialized collection.
                    foreach (var Annotation in Annotations)
                        Annotation.SetUpdateInfo();

                    Result = RepositoryServiceProxy.RepositoryService.SaveAnnotations(
                        RepositoryGuid, Annotations, ref ConcurrencyItemBag, UpdateFulltextIndex);

                    // Server-Update an den Client zurückgeben, auch für die Parent-Objekte:
                    if( Result == NFSaveResult.Success)
                    {
                        // An empty sequence still makes one server call, and on success this loop
                        // simply does nothing.
                        foreach( var Annotation in Annotations)
                        {
                            if( UpdateFulltextIndex)
                                Annotation.NeedsFulltextIndexUpdate = false;
                            ConcurrencyItemBag.UpdateRowVersion( Annotation);
                            // Because the parent objects travel with the annotations in this
                            // overload, their row versions may change on the server too and are
                            // refreshed from the bag along with the annotation's own.
                            ConcurrencyItemBag.UpdateRowVersion( Annotation.Project);
                            ConcurrencyItemBag.UpdateRowVersion( Annotation.RelationColumn);
                            ConcurrencyItemBag.UpdateRowVersion( Annotation.StructureNode);
                            ConcurrencyItemBag.UpdateRowVersion( Annotation.ListItem);
                            ConcurrencyItemBag.UpdateRowVersion( Annotation.Document);
                            ConcurrencyItemBag.UpdateRowVersion( Annotation.File);
                            // The annotation's state is set only after all seven row versions are
                            // copied. The parents' states are left as they were.
                            Annotation.State = NFEntityState.Unchanged;
                        }
                    }
                    else
                    {
                        // Concurrency-Access oder anderer Fehler
                        if( Result == NFSaveResult.Concurrency)
                        {
                            // Wenn die Concurrency-Situation aufgrund der Last-Update-Info aufgelöst werden kann, dann
                            // versuchen wir die Operation erneut auszuführen.
                            if( HandleConcurrencyAccess(
                                EnginePostfix, RepositoryGuid, Annotations,
                                ShowConcurrencyAccessDialog))
                                Result = NFSaveResult.Success;
                        }
                    }
                } while( Result == NFSaveResult.Concurrency);

                // The proxy is closed only after the loop has ended, so a concurrency retry reuses
                // the same proxy.
                RepositoryServiceProxy.Close();
                return Result;
            }
            catch( Exception)
            {
                // Abort instead of Close, then rethrow the original exception unchanged.
                RepositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Deletes one annotation by id and returns the server's bool as-is. No client-side entity
        /// is touched, so any loaded instance of that annotation keeps its state.
        /// </summary>
        public bool DeleteAnnotation(
            string EnginePostfix, Guid RepositoryGuid, Guid AnnotationGuid)
        {
            var RepositoryServiceProxy = new NFRepositoryServiceProxy( EnginePostfix);
            try
            {
                var Result = RepositoryServiceProxy.RepositoryService.DeleteAnnotation(
                    RepositoryGuid, AnnotationGuid);
            
                RepositoryServiceProxy.Close();
                return Result;
            }
            catch( Exception)
            {
                RepositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Deletes all listed annotations in one server call and returns the server's bool. The
        /// list is passed through without any check for empty or duplicate ids.
        /// </summary>
        public bool DeleteAnnotations(
            string EnginePostfix, Guid RepositoryGuid, IList<Guid> AnnotationGuidList)
        {
            var RepositoryServiceProxy = new NFRepositoryServiceProxy( EnginePostfix);
            try
            {
                var Result = RepositoryServiceProxy.RepositoryService.DeleteAnnotations(
                    RepositoryGuid, AnnotationGuidList);
            
                RepositoryServiceProxy.Close();
                return Result;
            }
            catch( Exception)
            {
                RepositoryServiceProxy.Abort();
                throw;
            }        
        }

        /// <summary>
        /// Loads the annotations the server returns for NodeGuid and marks each one Unchanged
        /// before handing back the list.
        /// </summary>
        public IList<NFAnnotation> GetAnnotations(
            string EnginePostfix, Guid RepositoryGuid, Guid NodeGuid)
        {
            var RepositoryServiceProxy = new NFRepositoryServiceProxy( EnginePostfix);
            try
            {
                // ToList runs before Close, so the whole server result is materialized while the
                // proxy is still open.
                var Result = RepositoryServiceProxy.RepositoryService.GetAnnotations(
                    RepositoryGuid, NodeGuid).ToList();
            
                RepositoryServiceProxy.Close();
                foreach( var Annotation in Result)
                    Annotation.State = NFEntityState.Unchanged;
                return Result;
            }
            catch( Exception)
            {
                RepositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Loads a single annotation by id. A null result is returned as null, with no state change
        /// attempted.
        /// </summary>
        public NFAnnotation GetAnnotation(
            string EnginePostfix, Guid RepositoryGuid, Guid AnnotationGuid)
        {
            var RepositoryServiceProxy = new NFRepositoryServiceProxy( EnginePostfix);
            try
            {
                var Result = RepositoryServiceProxy.RepositoryService.GetAnnotation(
                    RepositoryGuid, AnnotationGuid);
            
                RepositoryServiceProxy.Close();
                if( Result != null)
                    Result.State = NFEntityState.Unchanged;
                return Result;
            }
            catch( Exception)
            {
                RepositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Loads annotations for a list of ids in one server call and marks each returned one
        /// Unchanged. The returned count can differ from the number of ids requested, depending on
        /// what the server sends.
        /// </summary>
        public IList<NFAnnotation> GetAnnotationsById(
            string EnginePostfix, Guid RepositoryGuid, IList<Guid> AnnotationGuidList)
        {
            var RepositoryServiceProxy = new NFRepositoryServiceProxy( EnginePostfix);
            try
            {
                var Result = RepositoryServiceProxy.RepositoryService.GetAnnotationsById(
                    RepositoryGuid, AnnotationGuidList).ToList();
            
                RepositoryServiceProxy.Close();
                foreach( var Annotation in Result)
                    Annotation.State = NFEntityState.Unchanged;
                return Result;
            }
            catch( Exception)
            {
                RepositoryServiceProxy.Abort();
                throw;
            }
        }         

        /// <summary>
        /// Saves a document with its whole subtree and applies the same retry loop as
        /// SaveAnnotation. On success, row versions are refreshed for the document, its files, the
        /// files' annotations, authorization contexts and tags, and the document's own annotations,
        /// authorization contexts and tags. All of those are then marked Unchanged.
        /// </summary>
        public NFSaveResult SaveDocument(
            string EnginePostfix, Guid RepositoryGuid, NFDocument Document, 
            bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true)
        {
            var RepositoryServiceProxy = new NFRepositoryServiceProxy( EnginePostfix);
            try
            {
                var Result = NFSaveResult.Success;
                do
                {
                    var ConcurrencyItemBag = new NFConcurrencyItemBag();
                    // Only the document itself is stamped here. Child entities sent along with it
                    // are not given new update info by this method.
                    Document.SetUpdateInfo();

                    Result = RepositoryServiceProxy.RepositoryService.SaveDocument(
                        RepositoryGuid, Document, ref ConcurrencyItemBag, UpdateFulltextIndex);

                    // Server-Update an den Client zurückgeben:
                    if( Result == NFSaveResult.Success)
                    {
                        if( UpdateFulltextIndex)
                            Document.NeedsFulltextIndexUpdate = false;
                        // Every loop below walks a ToList copy of its collection, so the iteration
                        // itself does not depend on the live collection staying the same.
                        ConcurrencyItemBag.UpdateRowVersion( Document);
                        
                        // LastModifiedInfos rekursiv updaten und State auf Actual setzen.
                        foreach( var File in Document.Files.ToList())
                        {
                            if( UpdateFulltextIndex)
                                File.NeedsFulltextIndexUpdate = false;
                            ConcurrencyItemBag.UpdateRowVersion( File);
                            foreach( var FilesAnnotation in File.Annotations.ToList())
                            {
                                if( UpdateFulltextIndex)
                                    FilesAnnotation.NeedsFulltextIndexUpdate = false;
                                ConcurrencyItemBag.UpdateRowVersion( FilesAnnotation);
                            }
                            // Authorization contexts and tags get their row versions refreshed but
                            // have no fulltext flag to clear. Only the document, its files and the
                            // annotations do.
                            foreach( var FilesAuthorizationContext in File.AuthorizationContexts.ToList())
                                ConcurrencyItemBag.UpdateRowVersion( FilesAuthorizationContext);
                            foreach( var FilesTag in File.Tags.ToList())
                                ConcurrencyItemBag.UpdateRowVersion( FilesTag);
                        }
                        // These are the annotations attached directly to the document, as opposed
                        // to the file-level annotations handled in the loop above.
                        foreach( var DocumentsAnnotation in Document.Annotations.ToList())
                        {
                            if( UpdateFulltextIndex)
                                DocumentsAnnotation.NeedsFulltextIndexUpdate = false;
                            ConcurrencyItemBag.UpdateRowVersion( DocumentsAnnotation);
                        }
                        foreach( var DocumentsAuthorizationContext in Document.AuthorizationContexts.ToList())
                            ConcurrencyItemBag.UpdateRowVersion( DocumentsAuthorizationContext);
                        foreach( var DocumentsTag in Document.Tags.ToList())
                            ConcurrencyItemBag.UpdateRowVersion( DocumentsTag);

                        // States are reset in a second pass that mirrors the row-version pass and
                        // runs only after all row versions are copied. Tag authorization contexts
                        // are not visited in either pass.
                        Document.State = NFEntityState.Unchanged;
                        foreach( var File in Document.Files.ToList())
                        {
                            File.State = NFEntityState.Unchanged;
                            foreach( var FilesAnnotation in File.Annotations.ToList())
                                FilesAnnotation.State = NFEntityState.Unchanged;
                            foreach( var FilesAuthorizationContext in File.AuthorizationContexts.ToList())
                                FilesAuthorizationContext.State = NFEntityState.Unchanged;
                            foreach( var FilesTag in File.Tags.ToList())
                                FilesTag.State = NFEntityState.Unchanged;
                        }
                        foreach( var DocumentsAnnotation in Document.Annotations.ToList())
                            DocumentsAnnotation.State = NFEntityState.Unchanged;
                        foreach( var DocumentsAuthorizationContext in Document.AuthorizationContexts.ToList())
                            DocumentsAuthorizationContext.State = NFEntityState.Unchanged;
                        foreach( var DocumentsTag in Document.Tags.ToList())
                            DocumentsTag.State = NFEntityState.Unchanged;
                    }
                    else
                    {
                        // Concurrency-Access oder anderer Fehler
                        if( Result == NFSaveResult.Concurrency)
                        {
                            // Wenn die Concurrency-Situation aufgrund der Last-Update-Info aufgelöst werden kann, dann
                            // versuchen wir die Operation erneut auszuführen.
                            if( HandleConcurrencyAccess(
                                EnginePostfix, RepositoryGuid, Document,
                                ShowConcurrencyAccessDialog))
                                Result = NFSaveResult.Success;
                        }
                    }
                } while( Result == NFSaveResult.Concurrency);

                // The proxy is closed only after the loop has ended, so a concurrency retry reuses
                // the same proxy.
                RepositoryServiceProxy.Close();
                return Result;
            }
            catch( Exception)
            {
                // Abort instead of Close, then rethrow the original exception unchanged.
                RepositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Deletes one document by id and returns the server's bool without touching any loaded
        /// client object.
        /// </summary>
        public bool DeleteDocument(
            string EnginePostfix, Guid RepositoryGuid, Guid DocumentGuid)
        {
            var RepositoryServiceProxy = new NFRepositoryServiceProxy( EnginePostfix);
            try
            {
                var Result = RepositoryServiceProxy.RepositoryService.DeleteDocument(
                    RepositoryGuid, DocumentGuid);
            
                RepositoryServiceProxy.Close();
                return Result;
            }
            catch( Exception)
            {
                RepositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Deletes every document the server associates with ProjectGuid in one call and returns
        /// the server's bool.
        /// </summary>
        public bool DeleteDocumentsForProject(
            string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid)
        {
            var RepositoryServiceProxy = new NFRepositoryServiceProxy( EnginePostfix);
            try
            {
                var Result = RepositoryServiceProxy.RepositoryService.DeleteDocumentsForProject(
                    RepositoryGuid, ProjectGuid);
            
                RepositoryServiceProxy.Close();
                return Result;
            }
            catch( Exception)
            {
                RepositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Loads every document of the repository. Each returned document, file, annotation,
        /// authorization context, tag and tag authorization context is marked Unchanged, and each
        /// file gets its source set. WithFiles is only forwarded to the server.
        /// </summary>
        public IList<NFDocument> GetAllDocuments(
            string EnginePostfix, Guid RepositoryGuid, bool WithFiles = true)
        {
            var RepositoryServiceProxy = new NFRepositoryServiceProxy( EnginePostfix);
            try
            {
                var Result = RepositoryServiceProxy.RepositoryService.GetAllDocuments(
                    RepositoryGuid, WithFiles);
            
                RepositoryServiceProxy.Close();
                // The server result is reused if it already implements IList; otherwise it is
                // materialized once. Example: an array result is cast and used directly, while a
                // lazy sequence is turned into a List here.
                var ResultList = Result as IList<NFDocument> ?? Result.ToList();
                // The loop runs over a further copy, so the marking pass does not enumerate
                // ResultList itself.
                foreach( var Document in ResultList.ToList())
                {
                    Document.State = NFEntityState.Unchanged;
                    foreach( var DocumentsAnnotation in Document.Annotations)
                        DocumentsAnnotation.State = NFEntityState.Unchanged;
                    foreach( var DocumentsFilesAuthorizationContext in Document.AuthorizationContexts)
                        DocumentsFilesAuthorizationContext.State = NFEntityState.Unchanged;
                    foreach( var DocumentsTag in Document.Tags)
                    {
                        DocumentsTag.State = NFEntityState.Unchanged;
                        foreach( var DocumentsTagAuthorizationContext in DocumentsTag.AuthorizationContexts)
                            DocumentsTagAuthorizationContext.State = NFEntityState.Unchanged;
                    }

                    // Each file's source is set before its state is reset, and this happens for
                    // every file of every document in the result.
                    foreach( var File in Document.Files)
                    {
                        // Ohne die Source zu setzen lassen sich die Files nicht öffnen
                        _SystemClientService.SetFileSource( File);

                        File.State = NFEntityState.Unchanged;
                        foreach( var FilesAnnotation in File.Annotations)
                            FilesAnnotation.State = NFEntityState.Unchanged;
                        foreach( var FilesAuthorizationContext in File.AuthorizationContexts)
                            FilesAuthorizationContext.State = NFEntityState.Unchanged;
                        foreach( var FilesTag in File.Tags)
                        {
                            FilesTag.State = NFEntityState.Unchanged;
                            foreach( var FilesTagAuthorizationContext in FilesTag.AuthorizationContexts)
                                FilesTagAuthorizationContext.State = NFEntityState.Unchanged;
                        }
                    }
                }
                // A new list is returned, not ResultList itself, so the caller never holds the
                // instance that came back from the server.
                return ResultList.ToList();
            }
            catch( Exception)
            {
                RepositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Loads one document. The three With flags are forwarded to the server unchanged. The
        /// marking loops below run over whatever collections the returned document holds.
        /// </summary>
        public NFDocument GetDocument(
            string EnginePostfix, Guid RepositoryGuid, Guid DocumentGuid,
            bool WithAnnotations = true, bool WithAuthorizationContexts = true, bool WithTags = true)
        {
            var RepositoryServiceProxy = new NFRepositoryServiceProxy( EnginePostfix);
            try
            {
                var Result = RepositoryServiceProxy.RepositoryService.GetDocument(
                    RepositoryGuid, DocumentGuid, WithAnnotations, WithAuthorizationContexts, WithTags);
            
                RepositoryServiceProxy.Close();
                // A missing document comes back as null and is returned without further
                // processing.
                if( Result != null)
                {
                    Result.State = NFEntityState.Unchanged;
                    foreach( var DocumentsAnnotation in Result.Annotations)
                        DocumentsAnnotation.State = NFEntityState.Unchanged;
                    foreach( var DocumentsFilesAuthorizationContext in Result.AuthorizationContexts)
                        DocumentsFilesAuthorizationContext.State = NFEntityState.Unchanged;
                    foreach( var DocumentsTag in Result.Tags)
                    {
                        DocumentsTag.State = NFEntityState.Unchanged;
                        foreach( var DocumentsTagAuthorizationContext in DocumentsTag.AuthorizationContexts)
                            DocumentsTagAuthorizationContext.State = NFEntityState.Unchanged;
                    }

                    // Every file gets its source set and is marked Unchanged together with its
                    // annotations, authorization contexts, tags and the tags' authorization
                    // contexts.
                    foreach( var File in Result.Files)
                    {
                        // Ohne die Source zu setzen lassen sich die Files nicht öffnen
                        _SystemClientService.SetFileSource( File);
                        
                        File.State = NFEntityState.Unchanged;
                        foreach( var FilesAnnotation in File.Annotations)
                            FilesAnnotation.State = NFEntityState.Unchanged;
                        foreach( var FilesAuthorizationContext in File.AuthorizationContexts)
                            FilesAuthorizationContext.State = NFEntityState.Unchanged;
                        foreach( var FilesTag in File.Tags)
                        {
                            FilesTag.State = NFEntityState.Unchanged;
                            foreach( var FilesTagAuthorizationContext in FilesTag.AuthorizationContexts)
                                FilesTagAuthorizationContext.State = NFEntityState.Unchanged;
                        }
                    }
                }
                // The same instance the server returned is handed back, now fully marked
                // Unchanged.
                return Result;
            }
            catch( Exception)
            {
                RepositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Loads the document that the server reports as owning FileGuid. It uses the server's
        /// default content, since no With flags are passed. Post-processing is the same as in
        /// GetDocument.
        /// </summary>
        public NFDocument GetDocumentForFile(
            string EnginePostfix, Guid RepositoryGuid, Guid FileGuid)
        {
            var RepositoryServiceProxy = new NFRepositoryServiceProxy( EnginePostfix);
            try
            {
                var Result = RepositoryServiceProxy.RepositoryService.GetDocumentForFile(
                    RepositoryGuid, FileGuid);
            
                RepositoryServiceProxy.Close();
                // A null result means the server returned no document for this file, and null is
                // passed on to the caller.
                if( Result != null)
                {
                    Result.State = NFEntityState.Unchanged;
                    foreach( var DocumentsAnnotation in Result.Annotations)
                        DocumentsAnnotation.State = NFEntityState.Unchanged;
                    foreach( var DocumentsFilesAuthorizationContext in Result.AuthorizationContexts)
                        DocumentsFilesAuthorizationContext.State = NFEntityState.Unchanged;
                    foreach( var DocumentsTag in Result.Tags)
                    {
                        DocumentsTag.State = NFEntityState.Unchanged;
                        foreach( var DocumentsTagAuthorizationContext in DocumentsTag.AuthorizationContexts)
                            DocumentsTagAuthorizationContext.State = NFEntityState.Unchanged;
                    }

                    foreach( var File in Result.Files)
                    {
                        // Ohne die Source zu setzen lassen sich die Files nicht öffnen
                        _SystemClientService.SetFileSource( File);
                        
                        File.State = NFEntityState.Unchanged;
                        foreach( var FilesAnnotation in File.Annotations)
                            FilesAnnotation.State = NFEntityState.Unchanged;
                        foreach( var FilesAuthorizationContext in File.AuthorizationContexts)
                            FilesAuthorizationContext.State = NFEntityState.Unchanged;
                        foreach( var FilesTag in File.Tags)
                        {
                            FilesTag.State = NFEntityState.Unchanged;
                            foreach( var FilesTagAuthorizationContext in FilesTag.AuthorizationContexts)
                                FilesTagAuthorizationContext.State = NFEntityState.Unchanged;
                        }
                    }
                }
                return Result;
            }
            catch( Exception)
            {
                RepositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Loads the documents the server associates with ProjectGuid. ByAttachments and WithFiles
        /// are forwarded unchanged, and every document is processed like a GetDocument result.
        /// </summary>
        public IList<NFDocument> GetDocumentsForProject(
            string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid,
            bool ByAttachments = false, bool WithFiles = true)
        {
            var RepositoryServiceProxy = new NFRepositoryServiceProxy( EnginePostfix);
            try
            {
                // ToList is called before Close, so the whole result is received while the proxy
                // is still open.
                var Result = RepositoryServiceProxy.RepositoryService.GetDocumentsForProject(
                    RepositoryGuid, ProjectGuid, ByAttachments, WithFiles).ToList();
            
                RepositoryServiceProxy.Close();
                foreach( var Document in Result)
                {
                    Document.State = NFEntityState.Unchanged;
                    foreach( var DocumentsAnnotation in Document.Annotations)
                        DocumentsAnnotation.State = NFEntityState.Unchanged;
                    foreach( var DocumentsFilesAuthorizationContext in Document.AuthorizationContexts)
                        DocumentsFilesAuthorizationContext.State = NFEntityState.Unchanged;
                    foreach( var DocumentsTag in Document.Tags)
                    {
                        DocumentsTag.State = NFEntityState.Unchanged;
                        foreach( var DocumentsTagAuthorizationContext in DocumentsTag.AuthorizationContexts)
                            DocumentsTagAuthorizationContext.State = NFEntityState.Unchanged;
                    }

                    // As in the other document loads, each file's source is set before the file
                    // and its children are marked Unchanged.
                    foreach( var File in Document.Files)
                    {
                        // Ohne die Source zu setzen lassen sich die Files nicht öffnen
                        _SystemClientService.SetFileSource( File);

                        File.State = NFEntityState.Unchanged;
                        foreach( var FilesAnnotation in File.Annotations)
                            FilesAnnotation.State = NFEntityState.Unchanged;
                        foreach( var FilesAuthorizationContext in File.AuthorizationContexts)
                            FilesAuthorizationContext.State = NFEntityState.Unchanged;
                        foreach( var FilesTag in File.Tags)
                        {
                            FilesTag.State = NFEntityState.Unchanged;
                            foreach( var FilesTagAuthorizationContext in FilesTag.AuthorizationContexts)
                                FilesTagAuthorizationContext.State = NFEntityState.Unchanged;
                        }
                    }
                }
                // The materialized list is returned directly. Unlike GetAllDocuments, no further
                // copy is made.
                return Result;
            }
            catch( Exception)
            {
                // Abort instead of Close, then rethrow the original exception unchanged.
                RepositoryServiceProxy.Abort();
                throw;
            }        
        }
    }
}
