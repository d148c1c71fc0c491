/*
 * Declares the typed fault that the document, full-text and project contracts report errors with.
 * It also declares the one-way callback contract that the duplex services push text and progress
 * through, and the contract for repository-bound file and project-data transfer. Callers of the
 * document service exchange NFRemoteFileInfo and NFDownloadRequest messages built from the
 * data-access types. The async face declared at the end shares the endpoint name but adds no
 * operations.
 */
using System;
using System.ServiceModel;
using Elvobex.Common;
using Elvobex.DataAccessLayer;
using System.Runtime.Serialization;

namespace Elvobex.BusinessLayer.ApplicationServices
{
  #region Exceptions

  /// <summary>
  /// Carried inside a FaultException by each operation that lists it in a FaultContract. A client
  /// can then catch the typed fault and read its id, message and stack trace rather than a generic
  /// communication fault.
  /// </summary>
  [Serializable]
  [DataContract]
  public class NFApplicationServiceFault
  {
    [DataMember]
    public Guid FaultId { get; set; }
    [DataMember]
    public string FaultMessage { get; set; }
    [DataMember]
    public string FaultStackTrace { get; set; }
  }

  #endregion

  #region Interfaces

  public interface INFApplicationServiceCallback
  {
    /// <summary>
    /// These operations are one-way, so the service does not wait for the client to handle the
    /// message. That is why they must return void, and a failure inside the client's callback
    /// cannot be reported back to the sender.
    /// </summary>
    [OperationContract(IsOneWay = true)]
    void TextMessage(string Message);
    [OperationContract(IsOneWay = true)]
    void Progress(string Message, bool Reset, int Percentage);
  }

  [ServiceContract]
  public interface INFDocumentService
  {
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    string Initialize(NFRepository Repository);
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    void LoadAvailableRepositories();
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    void RemoveRepositoryInstance(Guid RepositoryGuid);
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    void UploadFile(NFRemoteFileInfo Request);
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    NFRemoteFileInfo DownloadFile(NFDownloadRequest request);
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    NFRemoteFileInfo DeleteFile(NFDownloadRequest Request);
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    NFRemoteFileInfo FileExists(NFDownloadRequest Request);
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    NFRemoteFileInfo GetFileContentHash(NFDownloadRequest Request);
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    NFRemoteFileInfo GetAllProjectDataByDownloadFile(NFDownloadRequest Request);
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    void SaveProjectByUploadFile(NFRemoteFileInfo Request);
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    NFRemoteFileInfo GetAllAttachmentDataByDownloadFile(NFDownloadRequest Request);
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    NFRemoteFileInfo GetDocumentDataByIdByDownloadFile(NFDownloadRequest Request);

  }

  #endregion

  /// <summary>
  /// The proxies' async face of INFDocumentService, on the same endpoint.
  /// </summary>
  [ServiceContract(Name = "INFDocumentService")]
  public interface INFDocumentServiceAsync
  {
  }

}
