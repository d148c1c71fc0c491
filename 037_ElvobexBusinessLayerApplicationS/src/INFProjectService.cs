/*
 * Declares the duplex project contract: synchronising a project between two repositories, counting
 * objects from and migrating a pre-version-6 import definition, and exporting and importing, each
 * with a cancel operation. Messages and progress reach the client through the
 * INFApplicationServiceCallback channel. The async contract reuses the service name, so its
 * Begin/End pairs bind to the same operations on one endpoint.
 */
using System;
using System.ServiceModel;
using Elvobex.Common;
using Elvobex.DataAccessLayer;

namespace Elvobex.BusinessLayer.ApplicationServices
{
  #region Interfaces

  [ServiceContract(CallbackContract = typeof(INFApplicationServiceCallback))]
  public interface INFProjectService
  {
    /// <summary>
    /// Both project-existence flags are passed in by the caller rather than looked up here. The
    /// defaults for LocalIsMergeMaster and the two secrets apply only to callers compiling against
    /// this interface, because default values are not part of WCF metadata.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    NFSyncResult SyncProjects(
      Guid LocalRepositoryGuid,
      Guid LocalProjectGuid,
      Guid RemoteRepositoryGuid,
      Guid RemoteProjectGuid,
      bool LocalProjectExists,
      bool RemoteProjectExists,
      bool LocalIsMergeMaster = true,
      string LocalSecret = "",
      string RemoteSecret = ""
    );
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    void CancelSynchronization();
    /// <summary>
    /// Takes the same NFImportDefinition as MigrateProjectFromPreVersion6, so a caller can get the
    /// object count before starting a migration with that definition.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    NFMigrationResult GetObjectCountFromOldNfProject(NFImportDefinition ImportDefinition);

    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    NFMigrationResult MigrateProjectFromPreVersion6(NFImportDefinition ImportDefinition);
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    NFExportResult Export(NFExportDefinition ExportDefinition, string FilesBasePath = "");
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    NFImportResult Import(NFImportDefinition ImportDefinition, string FilesBasePath = "");
    [OperationContract]
    [FaultContract(typeof(NFApplicationServiceFault))]
    void CancelExportImport();
  }

  #endregion

  #region EngineClient extensions

  [ServiceContract(CallbackContract = typeof(INFApplicationServiceCallback), Name = "INFProjectService")]
  public interface INFProjectServiceAsync
  {
    /// <summary>
    /// AsyncPattern pairs this with EndSyncProjects as the single SyncProjects operation. Every
    /// argument, including LocalIsMergeMaster and both secrets, must be passed here because Begin
    /// declares no defaults.
    /// </summary>
    [OperationContract(AsyncPattern = true)]
    [FaultContract(typeof(NFApplicationServiceFault))]
    IAsyncResult BeginSyncProjects(
      Guid LocalRepositoryGuid,
      Guid LocalProjectGuid,
      Guid RemoteRepositoryGuid,
      Guid RemoteProjectGuid,
      bool LocalProjectExists,
      bool RemoteProjectExists,
      bool LocalIsMergeMaster,
      string LocalSecret,
      string RemoteSecret,
      AsyncCallback callback,
      object asyncState);
    NFSyncResult EndSyncProjects(IAsyncResult result);
    [OperationContract(AsyncPattern = true)]
    [FaultContract(typeof(NFApplicationServiceFault))]
    IAsyncResult BeginCancelSynchronization(AsyncCallback callback, object asyncState);
    NFFulltextIndexResult EndCancelSynchronization(IAsyncResult result);
    [OperationContract(AsyncPattern = true)]
    [FaultContract(typeof(NFApplicationServiceFault))]
    IAsyncResult BeginMigrateProjectFromPreVersion6(NFImportDefinition ImportDefinition, AsyncCallback callback, object asyncState);
    NFMigrationResult EndMigrateProjectFromPreVersion6(IAsyncResult result);
    /// <summary>
    /// Unlike the synchronous Export and Import, FilesBasePath has no default here, so async
    /// callers pass it explicitly.
    /// </summary>
    [OperationContract(AsyncPattern = true)]
    [FaultContract(typeof(NFApplicationServiceFault))]
    IAsyncResult BeginExport(NFExportDefinition ExportDefinition, string FilesBasePath, AsyncCallback callback, object asyncState);
    NFExportResult EndExport(IAsyncResult result);
    [OperationContract(AsyncPattern = true)]
    [FaultContract(typeof(NFApplicationServiceFault))]
    IAsyncResult BeginImport(NFImportDefinition ImportDefinition, string FilesBasePath, AsyncCallback callback, object asyncState);
    NFImportResult EndImport(IAsyncResult result);
    [OperationContract(AsyncPattern = true)]
    [FaultContract(typeof(NFApplicationServiceFault))]
    IAsyncResult BeginCancelExportImport(AsyncCallback callback, object asyncState);
    NFFulltextIndexResult EndCancelExportImport(IAsyncResult result);
  }

  #endregion
}
