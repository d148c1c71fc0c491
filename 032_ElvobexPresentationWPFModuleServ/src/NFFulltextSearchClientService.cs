/*
 * Client-side gateway to the fulltext search engine, exported to MEF as one shared instance. Every
 * public method opens a new NFFulltextSearchServiceProxy for the given engine postfix, forwards
 * its arguments to the matching call on that proxy's FulltextSearchService, closes the proxy and
 * returns the result. If the call or the Close throws, the proxy is aborted and the exception is
 * rethrown unchanged, so no proxy outlives one call and callers see the service's own error. No
 * state is shared between calls; the constructor keeps the injected event aggregator, exception
 * manager and system service in fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace Elvobex.Presentation.WPF.Module.Services
{
  /// <summary>
  /// Shared creation policy: MEF hands the same instance to every importer, and calls keep nothing
  /// in fields between them.
  /// </summary>
  [Export(typeof(INFFulltextSearchClientService))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public class NFFulltextSearchClientService : INFFulltextSearchClientService, IDisposable
  {
    #region Constructor and Destructor

    /// <summary>
    /// Guards Dispose(Boolean); no resources are held, so disposing only sets this flag.
    /// </summary>
    private bool _Disposed;

    private readonly IEventAggregator _EventAggregator;
    private readonly ExceptionManager _EntLibExceptionManager;
    private readonly INFSystemClientService _SystemClientService;

    /// <summary>
    /// Called by MEF, which supplies all three parameters from its container.
    /// </summary>
    [ImportingConstructor]
    public NFFulltextSearchClientService(IEventAggregator eventAggregator, ExceptionManager exceptionManager,
                                          INFSystemClientService systemClientService)
    {
      _EventAggregator = eventAggregator;
      _EntLibExceptionManager = exceptionManager;
      _SystemClientService = systemClientService;
    }

    public void Dispose()
    {
      // SuppressFinalize after disposing stops the finalizer from running Dispose(false) later.
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(Boolean disposing)
    {
      if (!_Disposed)
      {
        //Clean up the managed resources
        //None
      }

      _Disposed = true;
    }

    /// <summary>
    /// Finalizer path; it runs only if Dispose was never called explicitly.
    /// </summary>
    ~NFFulltextSearchClientService()
    {
      Dispose(false);
    }

    #endregion

    /// <summary>
    /// Asks the engine selected by EnginePostfix whether an index update is in progress.
    /// </summary>
    public Boolean UpdateIsRunning(string EnginePostfix)
    {
      // The proxy is built before the try, so if construction throws there is nothing to abort and
      // the exception propagates directly.
      var FulltextSearchServiceProxy = new NFFulltextSearchServiceProxy(EnginePostfix, null);
      try
      {
        bool Result = FulltextSearchServiceProxy.FulltextSearchService.UpdateIsRunning();
        // Close sits inside the try, so a failing Close also reaches the catch and the proxy is
        // aborted.
        FulltextSearchServiceProxy.Close();
        return Result;
      }
      catch (Exception)
      {
        // Abort tears the proxy down without the orderly close that failed or was never reached;
        // the bare throw keeps the original stack trace.
        FulltextSearchServiceProxy.Abort();
        throw;
      }
    }

    /// <summary>
    /// The ref values go to the service by reference and come back holding what it wrote; they mean
    /// something to the caller only when the call returns without throwing.
    /// </summary>
    public Boolean GetIndexMetaData(string EnginePostfix, NFRepository Repository, ref long DocCount, ref long ObsoleteDocCount,
                                    ref long Fragmentation, ref ulong Size, ref long PercentFull, ref DateTime CreatedDate,
                                    ref DateTime CompressedDate, ref DateTime UpdatedDate)
    {
      var FulltextSearchServiceProxy = new NFFulltextSearchServiceProxy(EnginePostfix, null);
      try
      {
        bool Result = FulltextSearchServiceProxy.FulltextSearchService.GetIndexMetaData(Repository, ref DocCount, ref ObsoleteDocCount,
                                                                     ref Fragmentation, ref Size, ref PercentFull,
                                                                     ref CreatedDate, ref CompressedDate, ref UpdatedDate);
        FulltextSearchServiceProxy.Close();
        return Result;
      }
      catch (Exception)
      {
        FulltextSearchServiceProxy.Abort();
        throw;
      }
    }

    /// <summary>
    /// Update and CacheText default to false, so a plain call sends false for both to the service.
    /// </summary>
    public NFFulltextIndexResult CreateUpdateIndex(string EnginePostfix, NFRepository Repository, bool TitlesAndFiles, bool Annotations, bool Update = false, bool CacheText = false)
    {
      var FulltextSearchServiceProxy = new NFFulltextSearchServiceProxy(EnginePostfix, null);
      try
      {
        NFFulltextIndexResult Result = FulltextSearchServiceProxy.FulltextSearchService.CreateUpdateIndex(Repository,
                                                                                        TitlesAndFiles, Annotations, Update,
                                                                                        CacheText);
        FulltextSearchServiceProxy.Close();
        return Result;
      }
      catch (Exception)
      {
        FulltextSearchServiceProxy.Abort();
        throw;
      }
    }

    /// <summary>
    /// Same open-call-close pattern, limited to one project; UpdateInDatabase defaults to true and
    /// CacheText to false.
    /// </summary>
    public NFFulltextIndexResult UpdateIndexForProject(string EnginePostfix, NFRepository Repository, Guid ProjectGuid, Boolean UpdateInDatabase = true, Boolean CacheText = false)
    {
      var FulltextSearchServiceProxy = new NFFulltextSearchServiceProxy(EnginePostfix, null);
      try
      {
        NFFulltextIndexResult Result = FulltextSearchServiceProxy.FulltextSearchService.UpdateIndexForProject(Repository, ProjectGuid, UpdateInDatabase, CacheText);
        FulltextSearchServiceProxy.Close();
        return Result;
      }
      catch (Exception)
      {
        FulltextSearchServiceProxy.Abort();
        throw;
      }
    }

    /// <summary>
    /// The three flags default to true, false and false and are forwarded in that order together
    /// with NodeList, unchanged.
    /// </summary>
    public NFFulltextIndexResult UpdateIndexForStructureNodes(string EnginePostfix, NFRepository Repository, IList<NFStructureNode> NodeList, Boolean UpdateInDatabase = true, Boolean BackgroundOperation = false, Boolean CacheText = false)
    {
      var FulltextSearchServiceProxy = new NFFulltextSearchServiceProxy(EnginePostfix, null);
      try
      {
        NFFulltextIndexResult Result = FulltextSearchServiceProxy.FulltextSearchService.UpdateIndexForStructureNodes(Repository, NodeList, UpdateInDatabase, BackgroundOperation, CacheText);
        FulltextSearchServiceProxy.Close();
        return Result;
      }
      catch (Exception)
      {
        FulltextSearchServiceProxy.Abort();
        throw;
      }
    }

    /// <summary>
    /// Same pattern as the structure node variant, for list items.
    /// </summary>
    public NFFulltextIndexResult UpdateIndexForListItems(string EnginePostfix, NFRepository Repository, IList<NFListItem> NodeList, Boolean UpdateInDatabase = true, Boolean BackgroundOperation = false, Boolean CacheText = false)
    {
      var FulltextSearchServiceProxy = new NFFulltextSearchServiceProxy(EnginePostfix, null);
      try
      {
        NFFulltextIndexResult Result = FulltextSearchServiceProxy.FulltextSearchService.UpdateIndexForListItems(Repository, NodeList, UpdateInDatabase, BackgroundOperation, CacheText);
        FulltextSearchServiceProxy.Close();
        return Result;
      }
      catch (Exception)
      {
        FulltextSearchServiceProxy.Abort();
        throw;
      }
    }

    /// <summary>
    /// Same pattern as the structure node variant, for files.
    /// </summary>
    public NFFulltextIndexResult UpdateIndexForFiles(string EnginePostfix, NFRepository Repository, IList<NFFile> NodeList, Boolean UpdateInDatabase = true, Boolean BackgroundOperation = false, Boolean CacheText = false)
    {
      var FulltextSearchServiceProxy = new NFFulltextSearchServiceProxy(EnginePostfix, null);
      try
      {
        NFFulltextIndexResult Result = FulltextSearchServiceProxy.FulltextSearchService.UpdateIndexForFiles(Repository, NodeList, UpdateInDatabase, BackgroundOperation, CacheText);
        FulltextSearchServiceProxy.Close();
        return Result;
      }
      catch (Exception)
      {
        FulltextSearchServiceProxy.Abort();
        throw;
      }
    }

    /// <summary>
    /// Same pattern as the structure node variant, for annotations.
    /// </summary>
    public NFFulltextIndexResult UpdateIndexForAnnotations(string EnginePostfix, NFRepository Repository, IList<NFAnnotation> AnnotationList, Boolean UpdateInDatabase = true, Boolean BackgroundOperation = false, Boolean CacheText = false)
    {
      var FulltextSearchServiceProxy = new NFFulltextSearchServiceProxy(EnginePostfix, null);
      try
      {
        NFFulltextIndexResult Result = FulltextSearchServiceProxy.FulltextSearchService.UpdateIndexForAnnotations(Repository, AnnotationList, UpdateInDatabase, BackgroundOperation, CacheText);
        FulltextSearchServiceProxy.Close();
        return Result;
      }
      catch (Exception)
      {
        FulltextSearchServiceProxy.Abort();
        throw;
      }
    }

    /// <summary>
    /// Range defaults to 10 and is forwarded as is; Result is assigned by the service call.
    /// </summary>
    public IList<NFFulltextIndexWordItem> ListWords(string EnginePostfix, NFRepository Repository, out NFFulltextIndexResult Result, string Word, int Range = 10)
    {
      var FulltextSearchServiceProxy = new NFFulltextSearchServiceProxy(EnginePostfix, null);
      try
      {
        // Starts as an empty list passed by ref, so the service can fill it or swap in another
        // list; the method returns whatever WordItems refers to after the call.
        var WordItems = new List<NFFulltextIndexWordItem>();
        FulltextSearchServiceProxy.FulltextSearchService.ListWords(Repository, out Result, ref WordItems, Word, Range);
        FulltextSearchServiceProxy.Close();
        return WordItems;
      }
      catch (Exception)
      {
        FulltextSearchServiceProxy.Abort();
        throw;
      }
    }

    /// <summary>
    /// Unlike ListWords, the word list comes back as the service's return value; Fuzzines defaults
    /// to 0.
    /// </summary>
    public IList<NFFulltextIndexWordItem> ListMatchingWords(string EnginePostfix, NFRepository Repository, out NFFulltextIndexResult Result, string Word, int Limit, NFFulltextSearchFlags SearchFlags, int Fuzzines = 0)
    {
      var FulltextSearchServiceProxy = new NFFulltextSearchServiceProxy(EnginePostfix, null);
      try
      {
        IList<NFFulltextIndexWordItem> WordItems = FulltextSearchServiceProxy.FulltextSearchService.ListMatchingWords(Repository, out Result, Word, Limit, SearchFlags, Fuzzines);
        FulltextSearchServiceProxy.Close();
        return WordItems;
      }
      catch (Exception)
      {
        FulltextSearchServiceProxy.Abort();
        throw;
      }
    }

    /// <summary>
    /// When omitted, the defaults sent are: file contents searched, fuzziness 1, MaxDocsToRetrieve
    /// 0, previews on with a context size of 15; FilterDocIds and the condition strings go through
    /// unchanged.
    /// </summary>
    public IList<NFFulltextSearchResultItem> GetSearchResults(string EnginePostfix, NFRepository Repository, Guid ProjectGuid, out NFFulltextIndexResult Result,
                                                              string Request, string BooleanConditions, string FileConditions, List<Int32> FilterDocIds, NFFulltextSearchFlags SearchFlags,
                                                              bool SearchInFileContents = true, int Fuzziness = 1, int MaxDocsToRetrieve = 0,
                                                              bool GetPreview = true, int PreviewContextSize = 15)
    {
      var FulltextSearchServiceProxy = new NFFulltextSearchServiceProxy(EnginePostfix, null);
      try
      {
        IList<NFFulltextSearchResultItem> SearchResultItems = FulltextSearchServiceProxy.FulltextSearchService.GetSearchResults(Repository, ProjectGuid,
                                                                                        out Result, Request, BooleanConditions, FileConditions, FilterDocIds, SearchFlags,
                                                                                        SearchInFileContents, Fuzziness, MaxDocsToRetrieve, GetPreview, PreviewContextSize);
        // The proxy is closed before returning, so the returned list is used after the connection
        // has already been released.
        FulltextSearchServiceProxy.Close();
        return SearchResultItems;
      }
      catch (Exception)
      {
        FulltextSearchServiceProxy.Abort();
        throw;
      }
    }

    public override String ToString()
    {
      return base.ToString();
    }
  }
}
