/*
 * Exposes full-text index maintenance and search as a WCF service by forwarding each operation to
 * an imported INFFulltextSearchDataService and returning its result unchanged. The constructor
 * builds a composition container over the one it receives and composes this object, which fills
 * the four imported properties before any operation can run. Every operation catches failures in
 * the same way: the exception passes through the ExceptionShieldingNFEngine policy of the imported
 * ExceptionManager and is then thrown again, as the policy's replacement if one is supplied,
 * otherwise as the original. Every operation except CancelOperation locks on the shared instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.DataAccessLayer;
using Elvobex.Tools;

namespace Elvobex.BusinessLayer.ApplicationServices
{
    /// <summary>
    /// Shared creation under MEF and a single WCF instance with multiple concurrency mean one
    /// object serves all callers at once, which is why most operations below are marked
    /// Synchronized; the shielding attribute converts exceptions leaving an operation according to
    /// the NFApplicationServicePolicy configuration.
    /// </summary>
    [Export(typeof (INFFulltextSearchService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]

    // Exception Handling
    [ExceptionShielding("NFApplicationServicePolicy")]
    public class NFFulltextSearchService : INFFulltextSearchService
    {
        /// <summary>
        /// Set by Dispose(bool) and never cleared, so it stays true after the first disposal.
        /// </summary>
        private bool _Disposed;
        /// <summary>
        /// After construction this holds the container created in the constructor, whose only
        /// export provider is the container passed in.
        /// </summary>
        private readonly CompositionContainer _Container;
        /// <summary>
        /// Engine server handed over by MEF through the importing constructor; no member of this
        /// class reads it after it is stored.
        /// </summary>
        private INFEngineServer _EngineServer;

        /// <summary>
        /// MEF calls this constructor because of ImportingConstructor, supplying the container and
        /// engine server; the property imports below are then satisfied explicitly by composing
        /// this instance.
        /// </summary>
        [ImportingConstructor]
        public NFFulltextSearchService(CompositionContainer container, INFEngineServer engineServer)
        {
            _Container = container;
            _EngineServer = engineServer;
            // Layering a new container over the supplied one lets ComposeParts resolve this
            // object's imports from everything the supplied container exports.
            _Container = new CompositionContainer(new ExportProvider[] {container});
            try
            {
                // Fills ExceptionManager, TraceManager, LogWriter and FulltextSearchDataService;
                // if any import cannot be resolved, composition throws here.
                AttributedModelServices.ComposeParts(_Container, this);
            }
            catch (CompositionException)
            {
                // Composition and any other failures propagate unchanged, so a caller never
                // receives an instance whose imports were left unset by a failed composition.
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Runs the disposal routine once with disposing set and then removes this object from the
        /// finalization queue, so the finalizer does not run afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The only effect is setting the disposed flag, so repeated calls, whether from Dispose or
        /// the finalizer, leave the object in the same state.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }
            _Disposed = true;
        }

        /// <summary>
        /// Reached only when Dispose was not called before collection, because Dispose suppresses
        /// finalization.
        /// </summary>
        ~NFFulltextSearchService()
        {
            Dispose(false);
        }
        
        /// <summary>
        /// Every catch block in this class depends on this import; it is set during construction by
        /// ComposeParts.
        /// </summary>
        [Import]
        public ExceptionManager ExceptionManager { get; set; }

        [Import]
        public TraceManager TraceManager { get; set; }

        [Import]
        public LogWriter LogWriter { get; set; }

        /// <summary>
        /// Target of every operation in this class; each method passes its arguments straight
        /// through to the member of the same name, except the node-list methods, which call the
        /// generic node methods.
        /// </summary>
        [Import]
        public INFFulltextSearchDataService FulltextSearchDataService { get; set; }

        /// <summary>
        /// Synchronized locks on this instance for the whole call, so with one shared service
        /// instance at most one synchronized operation runs at a time across all clients.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool UpdateIsRunning()
        {
            try
            {
                return FulltextSearchDataService.UpdateIsRunning();
            }
            catch (Exception ex)
            {
                // HandleException returns true when the policy asks for a rethrow and sets
                // exceptionToThrow when a handler produced a different exception to throw.
                Exception exceptionToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                // Reached when the policy gave no replacement or returned false, so the original
                // exception is rethrown with its stack trace; no path through this block swallows
                // the exception.
                throw;
            }
        }

        /// <summary>
        /// The ref arguments go to the data service as passed, and whatever values it writes into
        /// them reach the caller along with its boolean result.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool GetIndexMetaData(NFRepository Repository, ref long DocCount, ref long ObsoleteDocCount,
                                     ref long Fragmentation, ref ulong Size, ref long PercentFull,
                                     ref DateTime CreatedDate, ref DateTime CompressedDate, ref DateTime UpdatedDate)
        {
            try
            {
                return FulltextSearchDataService.GetIndexMetaData(Repository, ref DocCount, ref ObsoleteDocCount,
                                                                    ref Fragmentation, ref Size, ref PercentFull,
                                                                    ref CreatedDate, ref CompressedDate, ref UpdatedDate);
            }
            catch (Exception ex)
            {
                Exception exceptionToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Both flags and the optional Update and CacheText values, false when omitted, are
        /// forwarded unchanged; the returned result object comes directly from the data service.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFFulltextIndexResult CreateUpdateIndex(NFRepository Repository, bool TitlesAndFiles,
                                                       bool Annotations, bool Update = false, bool CacheText = false)
        {
            try
            {
                return FulltextSearchDataService.CreateUpdateIndex(Repository, TitlesAndFiles, Annotations, Update,
                                                                   CacheText);
            }
            catch (Exception ex)
            {
                Exception exceptionToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// UpdateInDatabase defaults to true and CacheText to false; both are passed through
        /// together with the repository and project identifier.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFFulltextIndexResult UpdateIndexForProject(NFRepository Repository, Guid ProjectGuid,
                                                           bool UpdateInDatabase = true, bool CacheText = false)
        {
            try
            {
                return FulltextSearchDataService.UpdateIndexForProject(Repository, ProjectGuid, UpdateInDatabase,
                                                                       CacheText);
            }
            catch (Exception ex)
            {
                Exception exceptionToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Structure nodes, list items and files take the same path: copied into a
        /// List&lt;NFNode&gt;, then sent to the foreground or background node update.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFFulltextIndexResult UpdateIndexForStructureNodes(NFRepository Repository,
                                                                  IList<NFStructureNode> NodeList,
                                                                  bool UpdateInDatabase = true,
                                                                  bool BackgroundOperation = false,
                                                                  bool CacheText = false)
        {
            try
            {
                // The copy widens the element type to NFNode, which the data service methods take;
                // AddRange throws ArgumentNullException for a null list, and that exception goes
                // through the handler below.
                List<NFNode> _NodeList = new List<NFNode>();
                _NodeList.AddRange(NodeList);
                // In background mode the data service call is made, and then a newly constructed
                // result is returned instead of any result from the data service.
                if (BackgroundOperation)
                {
                    FulltextSearchDataService.UpdateIndexForNodesBackground(Repository, _NodeList, UpdateInDatabase,
                                                                            CacheText);
                    // This empty result carries nothing from the indexing itself, so callers using
                    // BackgroundOperation cannot read the outcome from it.
                    return new NFFulltextIndexResult();
                }
                return FulltextSearchDataService.UpdateIndexForNodes(Repository, _NodeList, UpdateInDatabase, CacheText);
            }
            catch (Exception ex)
            {
                Exception exceptionToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Identical to UpdateIndexForStructureNodes apart from the element type of the incoming
        /// list.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFFulltextIndexResult UpdateIndexForListItems(NFRepository Repository, IList<NFListItem> NodeList,
                                                             bool UpdateInDatabase = true, bool BackgroundOperation = false,
                                                             bool CacheText = false)
        {
            try
            {
                List<NFNode> _NodeList = new List<NFNode>();
                _NodeList.AddRange(NodeList);
                if (BackgroundOperation)
                {
                    FulltextSearchDataService.UpdateIndexForNodesBackground(Repository, _NodeList, UpdateInDatabase,
                                                                            CacheText);
                    return new NFFulltextIndexResult();
                }
                return FulltextSearchDataService.UpdateIndexForNodes(Repository, _NodeList, UpdateInDatabase, CacheText);
            }
            catch (Exception ex)
            {
                Exception exceptionToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Identical to UpdateIndexForStructureNodes apart from the element type of the incoming
        /// list.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFFulltextIndexResult UpdateIndexForFiles(NFRepository Repository, IList<NFFile> NodeList, bool UpdateInDatabase = true,
                                                         bool BackgroundOperation = false, bool CacheText = false)
        {
            try
            {
                List<NFNode> _NodeList = new List<NFNode>();
                _NodeList.AddRange(NodeList);
                if (BackgroundOperation)
                {
                    FulltextSearchDataService.UpdateIndexForNodesBackground(Repository, _NodeList, UpdateInDatabase,
                                                                            CacheText);
                    return new NFFulltextIndexResult();
                }
                return FulltextSearchDataService.UpdateIndexForNodes(Repository, _NodeList, UpdateInDatabase, CacheText);
            }
            catch (Exception ex)
            {
                Exception exceptionToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Unlike the node methods, the annotation list is passed as given without copying, and its
        /// own foreground and background data service members are used.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFFulltextIndexResult UpdateIndexForAnnotations(NFRepository Repository, IList<NFAnnotation> AnnotationList,
                                                               bool UpdateInDatabase = true,
                                                               bool BackgroundOperation = false, bool CacheText = false)
        {
            try
            {
                // As with nodes, the background branch returns a new empty result rather than one
                // produced by the data service.
                if (BackgroundOperation)
                {
                    FulltextSearchDataService.UpdateIndexForAnnotationsBackground(Repository, AnnotationList,
                                                                                  UpdateInDatabase, CacheText);
                    return new NFFulltextIndexResult();
                }
                return FulltextSearchDataService.UpdateIndexForAnnotations(Repository, AnnotationList,
                                                                           UpdateInDatabase, CacheText);
            }
            catch (Exception ex)
            {
                Exception exceptionToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Results are appended to WordList, so entries already in the caller's list are kept;
        /// Range defaults to 10 and is forwarded unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public void ListWords(NFRepository Repository, out NFFulltextIndexResult Result,
                              ref List<NFFulltextIndexWordItem> WordList, string Word, int Range = 10)
        {
            try
            {
                // The data service call runs before AddRange, so for a null WordList the lookup
                // still happens and only then does the append fail.
                WordList.AddRange(FulltextSearchDataService.ListWords(Repository, out Result, Word, Range));
            }
            catch (Exception ex)
            {
                Exception exceptionToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Returns the data service's list directly; Fuzzines defaults to 0 and is forwarded as
        /// given together with Limit and SearchFlags.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IList<NFFulltextIndexWordItem> ListMatchingWords(NFRepository Repository,
                                                                out NFFulltextIndexResult Result, string Word,
                                                                int Limit, NFFulltextSearchFlags SearchFlags,
                                                                int Fuzzines = 0)
        {
            try
            {
                return FulltextSearchDataService.ListMatchingWords(Repository, out Result, Word, Limit, SearchFlags,
                                                                   Fuzzines);
            }
            catch (Exception ex)
            {
                Exception exceptionToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Pure pass-through of all thirteen arguments; omitted values are forwarded as
        /// SearchInFileContents true, Fuzziness 1, MaxDocsToRetrieve 0, GetPreview true and
        /// PreviewContextSize 15.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IList<NFFulltextSearchResultItem> GetSearchResults(NFRepository Repository, Guid ProjectGuid,
                                                                  out NFFulltextIndexResult Result, string Request,
                                                                  string BooleanConditions, string FileConditions,
                                                                  List<Int32> FilterDocIds, NFFulltextSearchFlags SearchFlags,
                                                                  bool SearchInFileContents = true,
                                                                  int Fuzziness = 1, int MaxDocsToRetrieve = 0,
                                                                  bool GetPreview = true, int PreviewContextSize = 15)
        {
            try
            {
                return FulltextSearchDataService.GetSearchResults(Repository, ProjectGuid, out Result, Request,
                                                                  BooleanConditions, FileConditions, FilterDocIds,
                                                                  SearchFlags, SearchInFileContents, Fuzziness,
                                                                  MaxDocsToRetrieve, GetPreview, PreviewContextSize);
            }
            catch (Exception ex)
            {
                Exception exceptionToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Not marked Synchronized, so this call does not wait for the instance lock and can reach
        /// the data service while another operation holds it.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public void CancelOperation()
        {
            try
            {
                FulltextSearchDataService.CancelOperation();
            }
            catch (Exception ex)
            {
                Exception exceptionToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Returns Object's default text, the full type name.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
