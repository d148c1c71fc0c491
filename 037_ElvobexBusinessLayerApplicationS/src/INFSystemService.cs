/*
 * Declares the WCF contract for system-level operations: a liveness ping, SQL instance discovery
 * and database checks, repository registration, lookup, saving and deletion, categories, file
 * sources, settings and favorites. Every operation declares NFApplicationServiceFault, so an
 * implementation can report errors as typed faults that clients catch as FaultException of that
 * type.
 */
using Elvobex.Common;
using System.Collections.Generic;
using System.ServiceModel;

namespace Elvobex.BusinessLayer.ApplicationServices
{
  /// <summary>
  /// Naming INFApplicationServiceCallback as the callback contract means clients must connect over
  /// a duplex-capable binding and supply an object implementing that callback.
  /// </summary>
  [ServiceContract(CallbackContract = typeof(INFApplicationServiceCallback))]
  public interface INFSystemService
  {
    #region Allgemein

    [FaultContract(typeof(NFApplicationServiceFault))]
    [OperationContract]
    bool Ping();

    #endregion Allgemein

    #region Datenbank

    [FaultContract(typeof(NFApplicationServiceFault))]
    [OperationContract]
    IEnumerable<string> GetSqlInstances();

    /// <summary>
    /// C# default parameter values are compiled into each call site, so they help only callers that
    /// use this interface directly. Proxies generated from service metadata do not receive them and
    /// must pass every argument.
    /// </summary>
    [FaultContract(typeof(NFApplicationServiceFault))]
    [OperationContract]
    string TestDbConnection(string RepositoryType, string ConnectionString, bool DatabaseMustNotExist = true, int TimeoutSeconds = 10);

    [FaultContract(typeof(NFApplicationServiceFault))]
    [OperationContract]
    string CreateSqlFilestore(string Servername, string DatabaseName, string BaseFolder, int TimeoutSeconds = 10);

    #endregion Datenbank

    #region Repositories

    [FaultContract(typeof(NFApplicationServiceFault))]
    [OperationContract]
    void AddVirtualRepository(NFRepository Repository);

    [FaultContract(typeof(NFApplicationServiceFault))]
    [OperationContract]
    bool RemoveVirtualRepository(NFRepository Repository);

    [FaultContract(typeof(NFApplicationServiceFault))]
    [OperationContract]
    NFRepository GetVirtualRepository(string Filename);


    [FaultContract(typeof(NFApplicationServiceFault))]
    [OperationContract]
    NFRepository GetRepository(System.Guid RepositoryGuid);

    [FaultContract(typeof(NFApplicationServiceFault))]
    [OperationContract]
    IEnumerable<NFRepository> GetRepositories();

    [FaultContract(typeof(NFApplicationServiceFault))]
    [OperationContract]
    void SaveRepositories(IEnumerable<NFRepository> Repositories);

    /// <summary>
    /// A caller that passes only the repository gets DeleteEntry and ThrowException set to true and
    /// both store flags set to false. The call-site default rule noted for TestDbConnection applies
    /// here too.
    /// </summary>
    [FaultContract(typeof(NFApplicationServiceFault))]
    [OperationContract]
    string DeleteRepository(NFRepository Repository, bool DeleteEntry = true, bool DeleteDataStore = false, bool DeleteFileStore = false, bool ThrowException = true);

    [FaultContract(typeof(NFApplicationServiceFault))]
    [OperationContract]
    IEnumerable<NFCategory> GetCategories();

    [FaultContract(typeof(NFApplicationServiceFault))]
    [OperationContract]
    IEnumerable<NFFileSource> GetFileSources();

    #endregion Repositories

    #region Settings

    [FaultContract(typeof(NFApplicationServiceFault))]
    [OperationContract]
    IEnumerable<NFSetting> GetSettings();

    [FaultContract(typeof(NFApplicationServiceFault))]
    [OperationContract]
    void SaveSettings(IEnumerable<NFSetting> Settings);
    #endregion Settings

    #region Favorites

    [FaultContract(typeof(NFApplicationServiceFault))]
    [OperationContract]
    bool AddToFavorites(System.Guid RepositoryGuid, System.Guid ProjectGuid);

    [FaultContract(typeof(NFApplicationServiceFault))]
    [OperationContract]
    IEnumerable<NFFavorite> GetFavorites();

    #endregion Favorites
  }

  /// <summary>
  /// The proxies' async face of INFSystemService, on the same endpoint.
  /// </summary>
  [ServiceContract(CallbackContract = typeof(INFApplicationServiceCallback), Name = "INFSystemService")]
  public interface INFSystemServiceAsync
  {
  }
}
