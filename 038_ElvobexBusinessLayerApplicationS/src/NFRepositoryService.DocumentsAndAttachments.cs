/*
 * Exposes annotation, document, attachment, file and tag operations of a repository as service
 * operations that each run under the caller's impersonated identity. Every operation takes the
 * same path: it looks up the repository's data service by RepositoryGuid through
 * GetRepositoryDataService, forwards its other arguments unchanged, and returns the data service's
 * answer. When no data service is found, each operation returns a fixed fallback instead of
 * failing: an empty collection, null, false or NFSaveResult.NoSuccess. Any exception goes to
 * ExceptionManager.HandleException under the ExceptionShieldingNFEngine policy, which decides
 * whether a replacement or the original exception reaches the caller.
 */
using Elvobex.DataAccessLayer;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Security.Policy;
using System.ServiceModel;
using ZetaLongPaths;

namespace Elvobex.BusinessLayer.ApplicationServices
{
    public partial class NFRepositoryService : INFRepositoryService, IDisposable
    {
        /// <summary>
        /// The form this part of the class calls: the data service of a repository the service
        /// already holds (see the full form in NFRepositoryService.cs).
        /// </summary>
        private INFRepositoryDataService GetRepositoryDataService(Guid RepositoryGuid, bool ForWriting, bool CheckIfLoaded)
        {
            // Only RepositoryGuid reaches the one-argument overload, so the ForWriting and
            // CheckIfLoaded values that the operations below supply do not change which data
            // service comes back. Each operation treats a null result as the signal to use its
            // fallback value.
            return GetRepositoryDataService(RepositoryGuid);
        }

        #region Annotation

        /// <summary>
        /// Impersonation = Required makes WCF run the operation under the calling client's Windows
        /// identity, so file or database access that relies on the thread identity uses the
        /// caller's rights. Every public operation here carries the same attribute.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<Elvobex.Common.NFAnnotation> GetAllAnnotations(Guid RepositoryGuid, bool FilterByNeedsFulltextIndexUpdate = false, int PageNumber = 0, int PageSize = 0)
        {
            // The lookup and the call both sit inside the try, so a failure while resolving the
            // repository is shielded in the same way as a failure inside the data layer.
            try
            {
                // A null result here selects the fallback branch of the conditional below rather
                // than raising an exception.
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                // The conditional operator evaluates only the chosen branch, so the data service
                // is never called through a null reference. Callers get a new empty list that they
                // can enumerate without a null check. FilterByNeedsFulltextIndexUpdate, PageNumber
                // and PageSize pass through untouched, and their defaults of false, 0 and 0 are
                // interpreted by the data layer, not here.
                return (RepositoryDataService != null)
                   ? RepositoryDataService.GetAllAnnotations(FilterByNeedsFulltextIndexUpdate, PageNumber, PageSize)
                   : new List<Elvobex.Common.NFAnnotation>();
            }
            catch (Exception ex)
            {
                // Starts as null so that a handler which sets nothing leads to the plain rethrow
                // below.
                Exception ExceptionToThrow = null;

                // The replacement is thrown only when the handler returns true and also hands back
                // a non-null exception. If it returns true with null, or returns false, control
                // falls through to the rethrow of the original exception.
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    // Throwing the replacement starts a new stack trace at this point. The caught
                    // exception travels on only if the policy placed it inside the replacement.
                    throw ExceptionToThrow;
                }
                else
                {
                    // A bare throw rethrows the caught exception with its original stack trace
                    // intact, which throw ex would reset to this line.
                    throw;
                }
            }
        }

        /// <summary>
        /// Same shape as GetAllAnnotations, with ProjectGuid passed ahead of the filter and paging
        /// arguments. How an unknown ProjectGuid is handled is left to the data layer, and a
        /// missing repository still yields an empty list.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<Elvobex.Common.NFAnnotation> GetAllAnnotationsForProject(Guid RepositoryGuid, Guid ProjectGuid, bool FilterByNeedsFulltextIndexUpdate = false, int PageNumber = 0, int PageSize = 0)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                // The argument order matches the data-service method exactly. Because the two ints
                // share a type, swapping PageNumber and PageSize would compile without complaint.
                return (RepositoryDataService != null)
                   ? RepositoryDataService.GetAllAnnotationsForProject(ProjectGuid, FilterByNeedsFulltextIndexUpdate, PageNumber, PageSize)
                   : new List<Elvobex.Common.NFAnnotation>();
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// A null result may mean that no data service was found for the repository. For an unknown
        /// AnnotationGuid, the caller gets whatever the data layer returns.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public Elvobex.Common.NFAnnotation GetAnnotation(Guid RepositoryGuid, Guid AnnotationGuid)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.GetAnnotation(AnnotationGuid)
                   : null;
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The GUID list goes to the data layer as given. This layer does no null, empty or
        /// duplicate checking of its own, so those cases behave as the data layer defines them.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<Elvobex.Common.NFAnnotation> GetAnnotationsById(Guid RepositoryGuid, IList<Guid> AnnotationGuidList)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                // The list is passed by reference, not copied. If the caller changes it while the
                // data layer is still reading it, both see the same object.
                return (RepositoryDataService != null)
                   ? RepositoryDataService.GetAnnotationsById(AnnotationGuidList)
                   : new List<Elvobex.Common.NFAnnotation>();
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        #endregion

        #region Document

        /// <summary>
        /// The ConcurrencyItemBag is passed by ref, so the data layer can replace or update the bag
        /// the caller holds after the save. UpdateFulltextIndex defaults to true and is forwarded
        /// unchanged.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public Elvobex.Common.NFSaveResult SaveDocument(Guid RepositoryGuid, Elvobex.Common.NFDocument Document, ref Elvobex.Common.NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                // With no repository, nothing is written, NFSaveResult.NoSuccess is returned, and the
                // ConcurrencyItemBag goes back unchanged.
                return (RepositoryDataService != null)
                   ? RepositoryDataService.SaveDocument(Document, ref ConcurrencyItemBag, UpdateFulltextIndex)
                   : Common.NFSaveResult.NoSuccess;
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// false comes back for a missing repository and for any false the data layer returns, so a
        /// false result alone doesn't tell the caller which case occurred.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool DeleteDocument(Guid RepositoryGuid, Guid DocumentGuid)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.DeleteDocument(DocumentGuid)
                   : false;
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Deletes by project in a single data-layer call, and only that call's single bool reaches
        /// the client. Whether a partial deletion can happen is up to the data layer.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool DeleteDocumentsForProject(Guid RepositoryGuid, Guid ProjectGuid)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.DeleteDocumentsForProject(ProjectGuid)
                   : false;
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// WithFiles is the only option callers control here. The three further flags are fixed to
        /// true for every call through this operation.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<Elvobex.Common.NFDocument> GetAllDocuments(Guid RepositoryGuid, bool WithFiles = true)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                // Example: GetAllDocuments(repo) becomes GetAllDocuments(true, true, true, true)
                // on the data service, and GetAllDocuments(repo, false) becomes
                // GetAllDocuments(false, true, true, true).
                return (RepositoryDataService != null)
                   ? RepositoryDataService.GetAllDocuments(WithFiles, true, true, true)
                   : new List<Elvobex.Common.NFDocument>();
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The three With flags default to true and pass through in the same order. Since all three
        /// are bools, swapping two of them in the forwarding call would silently swap their effects
        /// without a compile error.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public Elvobex.Common.NFDocument GetDocument(
            Guid RepositoryGuid, Guid DocumentGuid, bool WithAnnotations = true, bool WithAuthorizationContexts = true, bool WithTags = true)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.GetDocument(DocumentGuid, WithAnnotations, WithAuthorizationContexts, WithTags)
                   : null;
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Looks up the document by the GUID of one of its files rather than by its own GUID. null
        /// covers a missing repository.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public Elvobex.Common.NFDocument GetDocumentForFile(
            Guid RepositoryGuid, Guid FileGuid)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.GetDocumentForFile(FileGuid)
                   : null;
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// ByAttachments and WithFiles come from the caller, and three trailing flags are fixed to
        /// true, as in GetAllDocuments. The bool arguments must stay aligned with the data-service
        /// signature, because the compiler cannot catch a swap.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<Elvobex.Common.NFDocument> GetDocumentsForProject(
            Guid RepositoryGuid, Guid ProjectGuid, bool ByAttachments = false, bool WithFiles = true)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                // Example: GetDocumentsForProject(repo, project) becomes
                // GetDocumentsForProject(project, false, true, true, true, true) on the data
                // service.
                return (RepositoryDataService != null)
                   ? RepositoryDataService.GetDocumentsForProject(ProjectGuid, ByAttachments, WithFiles, true, true, true)
                   : new List<Elvobex.Common.NFDocument>();
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Mirrors GetAnnotationsById for documents. The GUID list is forwarded as is, and an empty
        /// list comes back when the repository can't be resolved.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<Elvobex.Common.NFDocument> GetDocumentsById(Guid RepositoryGuid, IList<Guid> DocumentGuidList)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.GetDocumentsById(DocumentGuidList)
                   : new List<Elvobex.Common.NFDocument>();
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        #endregion

        #region Attachment

        /// <summary>
        /// Unlike SaveDocument and SaveFile, this operation has no UpdateFulltextIndex option. The
        /// concurrency bag is passed by ref and stays as the caller sent it when no data service is
        /// found.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public Elvobex.Common.NFSaveResult SaveAttachment(Guid RepositoryGuid, Elvobex.Common.NFAttachment Attachment, ref Elvobex.Common.NFConcurrencyItemBag ConcurrencyItemBag)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.SaveAttachment(Attachment, ref ConcurrencyItemBag)
                   : Common.NFSaveResult.NoSuccess;
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The whole sequence goes to the data layer in one call, and one NFSaveResult comes back,
        /// so outcomes for individual items are not visible here. Attachments is forwarded without
        /// being enumerated, so a lazily built sequence first runs inside the data layer.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public Elvobex.Common.NFSaveResult SaveAttachments(Guid RepositoryGuid, IEnumerable<Elvobex.Common.NFAttachment> Attachments, ref Elvobex.Common.NFConcurrencyItemBag ConcurrencyItemBag)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.SaveAttachments(Attachments, ref ConcurrencyItemBag)
                   : Common.NFSaveResult.NoSuccess;
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Mirrors DeleteDocument for a single attachment. false stands both for a missing
        /// repository and for a false result from the data layer.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool DeleteAttachment(Guid RepositoryGuid, Guid AttachmentGuid)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.DeleteAttachment(AttachmentGuid)
                   : false;
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Takes no filter and no paging arguments, unlike GetAllAnnotations, so the result is the
        /// full set the data layer returns for the repository.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<Elvobex.Common.NFAttachment> GetAllAttachments(Guid RepositoryGuid)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.GetAllAttachments()
                   : new List<Elvobex.Common.NFAttachment>();
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Filters by a single NodeGuid. The ForDocument, ForProject and ForStructureNode variants
        /// below each name the kind of node in their method and parameter names instead.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<Elvobex.Common.NFAttachment> GetAttachments(Guid RepositoryGuid, Guid NodeGuid)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.GetAttachments(NodeGuid)
                   : new List<Elvobex.Common.NFAttachment>();
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Same forwarding and empty-list fallback as GetAttachments, keyed by DocumentGuid.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<Elvobex.Common.NFAttachment> GetAttachmentsForDocument(Guid RepositoryGuid, Guid DocumentGuid)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.GetAttachmentsForDocument(DocumentGuid)
                   : new List<Elvobex.Common.NFAttachment>();
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Same forwarding and empty-list fallback, keyed by ProjectGuid.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<Elvobex.Common.NFAttachment> GetAttachmentsForProject(Guid RepositoryGuid, Guid ProjectGuid)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.GetAttachmentsForProject(ProjectGuid)
                   : new List<Elvobex.Common.NFAttachment>();
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<Elvobex.Common.NFAttachment> GetAttachmentsForStructureNode(Guid RepositoryGuid, Guid StructureNodeGuid)
        {
            try
            {
                // Like the other operations, an empty list is returned when the repository is
                // unavailable.
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.GetAttachmentsForStructureNode(StructureNodeGuid)
                   : new List<Elvobex.Common.NFAttachment>();
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<Elvobex.Common.NFAttachment> GetAttachmentsForStructureNodeRecursive(Guid RepositoryGuid, Guid StructureNodeGuid)
        {
            try
            {
                // The same empty-list fallback as GetAttachmentsForStructureNode. How deep the
                // recursion goes is decided by the data layer.
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.GetAttachmentsForStructureNodeRecursive(StructureNodeGuid)
                   : new List<Elvobex.Common.NFAttachment>();
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Type and Uri pass through as given. Uri is a plain string, so matching details such as
        /// letter case are decided by the data layer and not normalised here.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<Elvobex.Common.NFAttachment> GetAttachmentsByTypeAndUri(Guid RepositoryGuid, Common.NFAttachmentType Type, string Uri)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.GetAttachmentsByTypeAndUri(Type, Uri)
                   : new List<Elvobex.Common.NFAttachment>();
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        #endregion

        #region File

        /// <summary>
        /// Same contract as SaveDocument, applied to a single NFFile. It includes the ref
        /// concurrency bag and the UpdateFulltextIndex default of true.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public Elvobex.Common.NFSaveResult SaveFile(Guid RepositoryGuid, Elvobex.Common.NFFile File, ref Elvobex.Common.NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.SaveFile(File, ref ConcurrencyItemBag, UpdateFulltextIndex)
                   : Common.NFSaveResult.NoSuccess;
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Batch form of SaveFile. Like SaveAttachments, it yields one NFSaveResult for the whole
        /// sequence and passes Files on without enumerating it.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public Elvobex.Common.NFSaveResult SaveFiles(Guid RepositoryGuid, IEnumerable<Elvobex.Common.NFFile> Files, ref Elvobex.Common.NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.SaveFiles(Files, ref ConcurrencyItemBag, UpdateFulltextIndex)
                   : Common.NFSaveResult.NoSuccess;
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The result maps each GUID to an NFDomainObjectType, so each GUID appears at most once.
        /// The fallback is a new empty dictionary that callers can index or enumerate without a
        /// null check.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IDictionary<Guid, Common.NFDomainObjectType> GetLinkedNodeGuids(Guid RepositoryGuid, Guid ProjectGuid, Guid FileGuid)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.GetLinkedNodeGuids(ProjectGuid, FileGuid)
                   : new Dictionary<Guid, Common.NFDomainObjectType> ();
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The bool and the ref FoundDocument both come from the data layer. When no data service
        /// is found, the result is false and FoundDocument keeps the value the caller passed in.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool FileUploadNeccessary(Guid RepositoryGuid, string FilePath, Guid ProjectGuid, String FilesBasePath, ref Common.NFDocument FoundDocument)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                // The ZlpFileInfo is built only when a data service exists, because the
                // conditional operator evaluates just the chosen branch. It comes from the
                // ZetaLongPaths library, which handles paths beyond the classic Windows length
                // limit. FilesBasePath is passed as a separate string and is not combined with
                // FilePath here.
                return (RepositoryDataService != null)
                   ? RepositoryDataService.FileUploadNeccessary(new ZlpFileInfo(FilePath), ProjectGuid, FilesBasePath, ref FoundDocument)
                   : false;
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Name and Extension reach the data layer as two separate strings, and their
        /// interpretation is left to it. false also covers a missing repository.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool FileExists(Guid RepositoryGuid, string Name, string Extension)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.FileExists(Name, Extension)
                   : false;
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Takes the same Name and Extension pair as FileExists but returns the NFFile itself. The
        /// result is null when the repository is missing.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public Elvobex.Common.NFFile GetFileByFilename(Guid RepositoryGuid, string Name, string Extension)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.GetFileByFilename(Name, Extension)
                   : null;
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        #endregion

        #region Tag

        /// <summary>
        /// Same contract as SaveDocument and SaveFile, applied to an NFTag. It includes the ref
        /// concurrency bag and the UpdateFulltextIndex default of true.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public Elvobex.Common.NFSaveResult SaveTag(Guid RepositoryGuid, Elvobex.Common.NFTag Tag, ref Elvobex.Common.NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.SaveTag(Tag, ref ConcurrencyItemBag, UpdateFulltextIndex)
                   : Common.NFSaveResult.NoSuccess;
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// A single bool comes back. false covers both a missing repository and a false result from
        /// the data layer.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool DeleteTag(Guid RepositoryGuid, Guid TagGuid)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.DeleteTag(TagGuid)
                   : false;
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Deletes a whole list of tags in one call with a single bool result. The list is
        /// forwarded as is, with no null or duplicate check at this layer.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool DeleteTags(Guid RepositoryGuid, System.Collections.Generic.IList<Guid> TagGuidList)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.DeleteTags(TagGuidList)
                   : false;
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Both DomainObjectType and NodeGuid reach the data layer, which decides how they combine
        /// to select tags. A missing repository yields an empty list.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<Elvobex.Common.NFTag> GetTags(Guid RepositoryGuid, Common.NFDomainObjectType DomainObjectType, Guid NodeGuid)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return (RepositoryDataService != null)
                   ? RepositoryDataService.GetTags(DomainObjectType, NodeGuid)
                   : new List<Elvobex.Common.NFTag>();
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// WithAuthorizationContexts defaults to false here, unlike GetDocument, where the flag
        /// with the same name defaults to true.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public Elvobex.Common.NFTag GetTag(Guid RepositoryGuid, Guid TagGuid, bool WithAuthorizationContexts = false)
        {
            try
            {
                var RepositoryDataService = GetRepositoryDataService(RepositoryGuid, ForWriting: false, CheckIfLoaded: true);
                return
                    (RepositoryDataService != null)
                    ? RepositoryDataService.GetTag(TagGuid, WithAuthorizationContexts)
                    : null;
            }
            catch (Exception ex)
            {
                Exception ExceptionToThrow = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out ExceptionToThrow)
                    && (ExceptionToThrow != null))
                {
                    throw ExceptionToThrow;
                }
                else
                {
                    throw;
                }
            }
        }

        #endregion
    }
}
