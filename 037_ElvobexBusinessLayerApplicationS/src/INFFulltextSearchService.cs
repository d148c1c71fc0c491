/*
 * Declares the duplex full-text index contract: building or updating an index per repository, per
 * project or per list of nodes, items, files or annotations, listing indexed words, searching, and
 * cancelling. Long operations can report through the INFApplicationServiceCallback channel the
 * client supplies. The async contract at the end maps Begin/End pairs onto the same operations by
 * sharing the service name, so one endpoint serves both.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Elvobex.Common;
using Elvobex.DataAccessLayer;

namespace Elvobex.BusinessLayer.ApplicationServices
{
  #region Interface

  /// <summary>
  /// The CallbackContract makes this a duplex contract: clients must connect with a callback object
  /// that implements INFApplicationServiceCallback.
  /// </summary>
  [ServiceContract(CallbackContract = typeof(INFApplicationServiceCallback))]
  public interface INFFulltextSearchService
  {
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    bool UpdateIsRunning();
    /// <summary>
    /// In WCF each ref argument is sent to the service, and the value from the reply is written
    /// back. The caller's variables therefore end up holding the index statistics, while the bool
    /// result is returned separately.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    bool GetIndexMetaData(
      NFRepository Repository,
      ref long DocCount,
      ref long ObsoleteDocCount,
      ref long Fragmentation,
      ref ulong Size,
      ref long PercentFull,
      ref DateTime CreatedDate,
      ref DateTime CompressedDate,
      ref DateTime UpdatedDate
    );
    /// <summary>
    /// Default argument values exist only for callers compiling against this interface and are not
    /// part of the service metadata. Callers of the async Begin overloads, which declare no
    /// defaults, must supply each value.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    NFFulltextIndexResult CreateUpdateIndex(NFRepository Repository, bool TitlesAndFiles, bool Annotations, bool Update = false, bool CacheText = false);
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    NFFulltextIndexResult UpdateIndexForProject(NFRepository Repository, Guid ProjectGuid, bool UpdateInDatabase = true, bool CacheText = false);
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    NFFulltextIndexResult UpdateIndexForStructureNodes(NFRepository Repository, IList<NFStructureNode> NodeList, bool UpdateInDatabase = true, bool BackgroundOperation = false, bool CacheText = false);
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    NFFulltextIndexResult UpdateIndexForListItems(NFRepository Repository, IList<NFListItem> NodeList, bool UpdateInDatabase = true, bool BackgroundOperation = false, bool CacheText = false);
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    NFFulltextIndexResult UpdateIndexForFiles(NFRepository Repository, IList<NFFile> NodeList, bool UpdateInDatabase = true, bool BackgroundOperation = false, bool CacheText = false);
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    NFFulltextIndexResult UpdateIndexForAnnotations(NFRepository Repository, IList<NFAnnotation> AnnotationList, bool UpdateInDatabase = true, bool BackgroundOperation = false, bool CacheText = false);
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    void ListWords(NFRepository Repository, out NFFulltextIndexResult Result, ref List<NFFulltextIndexWordItem> WordList, string Word, int Range = 10);
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    IList<NFFulltextIndexWordItem> ListMatchingWords(NFRepository Repository, out NFFulltextIndexResult Result, string Word, int Limit, NFFulltextSearchFlags SearchFlags, int Fuzzines = 0);
    /// <summary>
    /// The out Result travels back in the reply alongside the returned list. In the async pair it
    /// moves to EndGetSearchResults.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    IList<NFFulltextSearchResultItem> GetSearchResults(
      NFRepository Repository,
      Guid ProjectGuid,
      out NFFulltextIndexResult Result,
      string Request,
      string BooleanConditions,
      string FileConditions,
      List<int> FilterDocIds,
      NFFulltextSearchFlags SearchFlags,
      bool SearchInFileContents = true,
      int Fuzziness = 1,
      int MaxDocsToRetrieve = 0,
      bool GetPreview = true,
      int PreviewContextSize = 15);
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    void CancelOperation();
  }

  #endregion

  #region EngineClient extensions

  [ServiceContract(CallbackContract = typeof(INFApplicationServiceCallback), Name = "INFFulltextSearchService")]
  public interface INFFulltextSearchServiceAsync
  {
    /// <summary>
    /// With AsyncPattern, the Begin method and its End partner form one operation named
    /// CreateUpdateIndex, the Begin name without its prefix, so it matches the synchronous
    /// contract's operation. The End method must carry no OperationContract of its own.
    /// </summary>
    [OperationContract(AsyncPattern = true)]
    [FaultContract(typeof(NFApplicationServiceFault))]
    IAsyncResult BeginCreateUpdateIndex(
      NFRepository Repository,
      bool TitlesAndFiles,
      bool Annotations,
      bool Update,
      bool CacheText,
      AsyncCallback callback,
      object asyncState
    );
    NFFulltextIndexResult EndCreateUpdateIndex(IAsyncResult result);
    [OperationContract(AsyncPattern = true)]
    [FaultContract(typeof(NFApplicationServiceFault))]
    IAsyncResult BeginGetSearchResults(
      NFRepository Repository,
      Guid ProjectGuid,
      string Request,
      string BooleanConditions,
      string FileConditions,
      List<int> FilterDocIds,
      NFFulltextSearchFlags SearchFlags,
      bool SearchInFileContents,
      int Fuzziness,
      int MaxDocsToRetrieve,
      bool GetPreview,
      int PreviewContextSize,
      AsyncCallback callback,
      object asyncState
    );
    /// <summary>
    /// Out parameters of the operation come back through the End method, placed ahead of the
    /// IAsyncResult.
    /// </summary>
    IList<NFFulltextSearchResultItem> EndGetSearchResults(out NFFulltextIndexResult Result, IAsyncResult result);
    [OperationContract(AsyncPattern = true)]
    [FaultContract(typeof(NFApplicationServiceFault))]
    IAsyncResult BeginCancelOperation(AsyncCallback callback, object asyncState);
    NFFulltextIndexResult EndCancelOperation(IAsyncResult result);
  }

  #endregion
}
