/*
 * Connects the program to one repository's database and reads, saves and deletes its domain
 * objects. Initialize must run first: it stores the repository and secret, builds the connection
 * string from the repository settings and the decrypted phrase, picks a MySQL or SQLite connection
 * factory, and runs the schema statements. The generic domain-object methods switch on the
 * object's type and hand each kind to its own get, save or delete routine. Project saves go
 * through one transaction helper that collects the written objects, while DeleteProject commits in
 * its own transaction. MEF exports the class as non-shared, so each import gets a separate
 * instance, and fills the imported logging, exception and fulltext services.
 */
#region

using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Security;
using Devart.Data.MySql;
using Devart.Data.SQLite;
using Ionic.Zip;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Elvobex.Common;
using Elvobex.DataAccessLayer;
using Elvobex.Tools;
using ZetaLongPaths;

#endregion

namespace Elvobex.DataAccessLayer
{
  [PartCreationPolicy(CreationPolicy.NonShared)]
  [Export(typeof (INFRepositoryDataService))]
  public partial class NFRepositoryDataService : INFRepositoryDataService, INFDataService, IDisposable
  {
    #region Fields

    private static bool migrationsEnabled;
    private static SecureString staticConnectionString;
    private static string staticProviderInvariantName;
    private bool disposed;
    private readonly object syncRoot;
    /// <summary>
    /// The repository this service works on. Initialize or the Repository property sets it, and
    /// BuildConnectionString and GetId read it, so both throw on null until one of those has run.
    /// </summary>
    private NFRepository repository;
    /// <summary>
    /// Encrypted key phrase passed to Initialize. When it is blank, BuildConnectionString falls
    /// back to the repository's Phrase1.
    /// </summary>
    private string secret;
    /// <summary>
    /// The built connection string, held as a SecureString and turned back into plain text only by
    /// the ConnectionString property.
    /// </summary>
    private SecureString connectionString;
    /// <summary>
    /// The connection factory matching the repository type, chosen by Initialize.
    /// </summary>
    private IDbConnectionFactory connectionFactory;
    private readonly List<NFAnnotation> annotations;
    private readonly List<NFNode> nodes;
    private readonly FileSystemWatcher databaseFileWatcher;
    /// <summary>
    /// The database file of a SQLite repository, read from the connection string's Data Source. It
    /// stays null for MySQL.
    /// </summary>
    private ZlpFileInfo databaseFileInfo;
    private DbProviderFactory providerFactory;
    private readonly FileSystemWatcher documentFolderWatcher;
    private INFDocumentDataService elvobexDocumentDataService;
    private INFDocumentDataService fileSystemDocumentDataService;
    private INFFulltextSearchDataService fulltextSearchDataService;
    private ExceptionManager exceptionManager;
    private TraceManager traceManager;
    private LogWriter logWriter;
    private INFCommonInfrastructureService commonInfrastructureService;
    /// <summary>
    /// Objects of the last failed update. GetFailedUpdateNodeInfos reports them and treats a null
    /// list as empty.
    /// </summary>
    private List<NFDomainObject> lastFailedUpdateDomainObjects;

    internal static NFRepositoryDataService instance;

    #endregion Fields

    #region Constructors

    [MethodImpl(MethodImplOptions.NoInlining)]
    public NFRepositoryDataService()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public NFRepositoryDataService(NFRepository Repository)
    {
    }

    #endregion Constructors

    #region Computed Properties

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Dispose()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Dispose(bool disposing)
    {
    }

    /// <summary>
    /// Plain access to the field. Setting it does not rebuild the connection string; only
    /// Initialize does that.
    /// </summary>
    public NFRepository Repository
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return repository; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { repository = value; }
    }

    public INFDocumentDataService ElvobexDocumentDataService
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return null; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { }
    }

    public INFDocumentDataService FileSystemDocumentDataService
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return null; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { }
    }

    /// <summary>
    /// MEF sets this during composition through the private setter, which other code can't call.
    /// </summary>
    [Import]
    public INFFulltextSearchDataService FulltextSearchDataService
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return fulltextSearchDataService; }
      [MethodImpl(MethodImplOptions.NoInlining)] private set { fulltextSearchDataService = value; }
    }

    /// <summary>
    /// Filled by MEF during composition, like the Enterprise Library trace, log and infrastructure
    /// imports that follow.
    /// </summary>
    [Import]
    public ExceptionManager ExceptionManager
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return exceptionManager; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { exceptionManager = value; }
    }

    [Import]
    public TraceManager TraceManager
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return traceManager; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { traceManager = value; }
    }

    [Import]
    public LogWriter LogWriter
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return logWriter; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { logWriter = value; }
    }

    [Import]
    public INFCommonInfrastructureService CommonInfrastructureService
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return commonInfrastructureService; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { commonInfrastructureService = value; }
    }

    public static bool MigrationsEnabled
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return true; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { }
    }

    public static SecureString StaticConnectionString
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return null; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { }
    }

    public static string StaticProviderInvariantName
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return null; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { }
    }

    /// <summary>
    /// Reads and writes the same list GetFailedUpdateNodeInfos uses. Assigning null makes that
    /// method return an empty list.
    /// </summary>
    public List<NFDomainObject> LastFailedUpdateDomainObjects
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return lastFailedUpdateDomainObjects; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { lastFailedUpdateDomainObjects = value; }
    }

    /// <summary>
    /// Read only by BuildConnectionString, so changing it after Initialize leaves the connection
    /// string already built unchanged.
    /// </summary>
    public string Secret
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return secret; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { secret = value; }
    }

    #endregion Computed Properties

    #region Instance Methods

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void PrepareCommand(DbConnection connection, DbCommand command)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool TestDatabaseConnection(NFRepository repositoryToTest, string errorMessage = "")
    {
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void HandleDbUpdateException(DbUpdateException exception)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ApplyProjects(NFDbContext7 context, IEnumerable<NFProject> projects, bool m = false, bool n = false, bool o = true,
      bool x = true, bool @as = true, bool by = false)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ApplyStructureNodes(NFDbContext7 context, IEnumerable<NFStructureNode> structureNodes, bool m = false, bool n = false, bool o = true,
      bool x = true, bool @as = true, bool by = true, bool @do = false)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ApplyRelationColumns(NFDbContext7 context, IEnumerable<NFRelationColumn> relationColumns, bool m = false, bool n = true, bool o = true,
      bool x = true, bool @as = false)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ApplyListItems(NFDbContext7 context, IEnumerable<NFListItem> listItems, bool m = false, bool n = true, bool o = true,
      bool x = true, bool @as = true, bool by = false)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ApplyDocuments(NFDbContext7 context, IEnumerable<NFDocument> documents, bool m = false, bool n = true, bool o = true,
      bool x = true, bool @as = false)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ApplyFiles(NFDbContext7 context, IEnumerable<NFFile> files, bool m = true, bool n = true, bool o = true, bool x = false)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ApplyTags(NFDbContext7 context, IEnumerable<NFTag> tags, bool m = true, bool n = false)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void IncludeStructureNodes(NFDbContext7 context, IList<NFStructureNode> structureNodes, bool m = false, bool n = false, bool o = false,
      bool x = false, bool @as = true, bool by = true, bool @do = true, bool @if = true, bool @in = false)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void IncludeRelationColumns(NFDbContext7 context, IList<NFRelationColumn> relationColumns, bool m = false, bool n = true, bool o = true,
      bool x = true, bool @as = true, bool by = false)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void IncludeListItems(NFDbContext7 context, IList<NFListItem> listItems, bool m = false, bool n = true, bool o = true, bool x = true,
      bool @as = true, bool by = false)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void IncludeDocuments(NFDbContext7 context, IList<NFDocument> documents, bool m = false, bool n = true, bool o = true, bool x = true,
      bool @as = false)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void IncludeFiles(NFDbContext7 context, IList<NFFile> files, bool m = true, bool n = true, bool o = true, bool x = false)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private NFSaveResult SaveListItem(NFListItem listItem, ref NFConcurrencyItemBag concurrencyItemBag, bool m = true)
    {
      return default(NFSaveResult);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private NFSaveResult SaveStructureNode(NFStructureNode structureNode, ref NFConcurrencyItemBag concurrencyItemBag, bool m = true)
    {
      return default(NFSaveResult);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void UpdateListItem(NFDbContext7 context, NFListItem listItem, bool m = true)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void UpdateStructureNode(NFDbContext7 context, NFStructureNode structureNode, bool m = true)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void UpdateRelationColumn(NFDbContext7 context, NFRelationColumn relationColumn, bool m = true)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RemoveListItem(NFDbContext7 context, NFListItem listItem)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RemoveStructureNode(NFDbContext7 context, NFStructureNode structureNode)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AddTagToConcurrencyBag(NFConcurrencyItemBag concurrencyItemBag, NFTag tag)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AddListItemToConcurrencyBag(NFConcurrencyItemBag concurrencyItemBag, NFListItem listItem)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AddRelationColumnToConcurrencyBag(NFConcurrencyItemBag concurrencyItemBag, NFRelationColumn relationColumn)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AddStructureNodeToConcurrencyBag(NFConcurrencyItemBag concurrencyItemBag, NFStructureNode structureNode)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool LoadStructureNode(NFDbContext7 context, NFStructureNode structureNode, bool m = false, bool n = false, bool o = false,
      bool x = false, bool @as = false, bool by = false, bool @do = true)
    {
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool LoadListItem(NFDbContext7 context, NFListItem listItem, bool m = false, bool n = false, bool o = false, bool x = false)
    {
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CollectStructureNodes(NFStructureNode structureNode, List<NFStructureNode> structureNodes)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CollectListItems(NFListItem listItem, List<NFListItem> listItems)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool LoadProject(NFDbContext7 context, NFProject project, bool m = false, bool n = false, bool o = false, bool x = false,
      bool @as = false, bool by = true)
    {
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CollectProjectNodeInfos(NFDbContext7 context, Guid projectGuid, ref Dictionary<Guid, NFNodeInfo> nodeInfos)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CollectStructureNodeInfos(NFDbContext7 context, Guid objectGuid, ref Dictionary<Guid, NFNodeInfo> nodeInfos)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AddListItemNodeInfo(NFDbContext7 context, NFListItem listItem, bool m, bool n, bool o, bool x, bool @as, bool by, ref int @do,
      ref Dictionary<Guid, NFNodeInfo> @if)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AddStructureNodeNodeInfo(NFDbContext7 context, NFStructureNode structureNode, bool m, bool n, bool o, bool x, bool @as, bool by, bool @do,
      bool @if, ref int @in, ref Dictionary<Guid, NFNodeInfo> @is)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CollectListItemNodeInfos(NFDbContext7 context, Guid objectGuid, ref Dictionary<Guid, NFNodeInfo> nodeInfos)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AddNodeInfo(NFDbContext7 context, NFNode node, bool m, bool n, bool o, bool x, bool @as, ref int by,
      ref Dictionary<Guid, NFNodeInfo> @do)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AddNodeReferences(Dictionary<Guid, List<Guid>> references, NFNode node)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private List<NFStructureNode> GetChildStructureNodes(NFDbContext7 context, NFStructureNode structureNode)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private List<NFListItem> GetListItemsOfStructureNode(NFDbContext7 context, NFStructureNode structureNode)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private List<NFListItem> GetChildListItems(NFDbContext7 context, NFListItem listItem)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private List<NFStructureNode> GetStructureNodesOfListItem(NFDbContext7 context, NFListItem listItem)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ClearCaches()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CacheNode(NFNode node)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CacheAnnotation(NFAnnotation annotation)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ConfigureContext(NFDbContext7 context)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private INFDocumentDataService GetDocumentDataService()
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool CheckDatabaseVersion(string version, int major, int minor, int build)
    {
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool CopyStructureNodeDocuments(NFStructureNode structureNode, Guid sourceProjectGuid, INFRepositoryDataService sourceRepositoryDataService)
    {
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool CopyListItemDocuments(NFListItem listItem, Guid sourceProjectGuid, INFRepositoryDataService sourceRepositoryDataService)
    {
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ResetStructureNodeStates(IEnumerable<NFStructureNode> structureNodes)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ResetListItemStates(IEnumerable<NFListItem> listItems)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RemoveListItemChildren(NFDbContext7 context, NFListItem listItem, bool m = true)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RemoveStructureNodeChildren(NFDbContext7 context, NFStructureNode structureNode, bool m = true)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool CheckConcurrency(NFDbContext7 context, NFDomainObject domainObject)
    {
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool IsHandledDatabaseError(int errorCode, string message)
    {
      return true;
    }

    /// <summary>
    /// Binds the service to Repository and prepares its database, returning an empty string on
    /// success. CreateIfNotExists decides whether a missing MySQL database is created and whether a
    /// missing SQLite file is accepted. On any failure the exception is rethrown when
    /// ThrowException is set; otherwise its message is returned, e.g. "Repository type not
    /// supported: ..." for a type that is neither MySQL nor SQLite.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string Initialize(NFRepository Repository, bool CreateIfNotExists = true, bool ThrowException = true,
      string Secret = "")
    {
      // Assigned before the try, so repository and secret stay set even when initialization fails
      // and only a message is returned.
      repository = Repository;
      secret = Secret;
      try
      {
        // Built once and kept encrypted in memory. Later changes to Secret or the repository don't
        // reach it.
        connectionString = NFSecureString.StringToSecureString(BuildConnectionString());
        // MySQL is tested first, so a repository flagged as both MySQL and SQLite is handled as
        // MySQL.
        if (Repository.MySql)
        {
          // For MySQL the database is created only on request; the file check below applies to
          // SQLite only.
          connectionFactory = new MySqlConnectionFactory(null);
          if (CreateIfNotExists)
            CreateMySqlDatabase();
        }
        else if (Repository.SqLite || Repository.SingleProjectFileSqLite)
        {
          connectionFactory = new SQLiteConnectionFactory(null);
          // The file path is read back from the finished string's Data Source, so a bare folder
          // has already been turned into the database file inside it by BuildConnectionString.
          var builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
          databaseFileInfo = new ZlpFileInfo(Convert.ToString(builder["Data Source"]));
          // When CreateIfNotExists is false, a missing file stops here. When it is true, the check
          // is skipped and the code goes on to open the connection.
          if (!CreateIfNotExists && !CheckDatabaseFile(databaseFileInfo))
            throw new NFException("Database file not found: " + builder["Data Source"]);
        }
        else
          throw new NFException("Repository type not supported: " + Repository.RepositoryType);
        // Every schema statement runs in turn on one connection, outside any transaction. A
        // failing statement ends the loop and goes to the catch.
        using (DbConnection connection = OpenConnection())
          foreach (string sql in schema)
            Execute(connection, null, sql);
        return "";
      }
      catch (Exception exception)
      {
        // A bare throw keeps the original stack trace.
        if (ThrowException)
          throw;
        // The caller gets the message, e.g. "Database file not found: ...", instead of an
        // exception.
        return exception.Message;
      }
    }

    /// <summary>
    /// True when the file exists at the moment of the call.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool CheckDatabaseFile(ZlpFileInfo fileInfo)
    {
      return fileInfo.Exists;
    }

    /// <summary>
    /// The connection string the repository is opened with: a light store (SQLite), which the
    /// new-repository wizard names by its folder, gets its database file in that folder, a project
    /// file (SingleProjectFileSqLite) is named by its path; its Password (the store's key) and a
    /// server login's "[ENCRYPTED]" password are the decrypted secret, else the repository's
    /// Phrase1. A store without either gets no key.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private string BuildConnectionString()
    {
      string connection = repository.ConnectionStringRepository;
      // A non-blank secret takes precedence over the stored Phrase1. Both are encrypted and are
      // decrypted only when written into the string.
      string phrase = string.IsNullOrWhiteSpace(secret) ? repository.Phrase1 : secret;
      // A SQLite value without '=' is a bare folder and gets the NFFilename.RepositorySqLiteDbFile
      // name appended, e.g. folder F becomes "Data Source=" plus F combined with that name. A
      // value containing '=' is used as a complete connection string.
      if (repository.SqLite && connection.IndexOf('=') < 0)
        connection = "Data Source=" + ZlpPathHelper.Combine(connection, NFFilename.RepositorySqLiteDbFile);
      // A project-file value is always treated as a bare path, so the key is prefixed without
      // checking for '='.
      if (repository.SingleProjectFileSqLite)
        connection = "Data Source=" + connection;
      // For SQLite the decrypted phrase is set as Password, replacing any password already in the
      // string.
      if ((repository.SqLite || repository.SingleProjectFileSqLite) && !string.IsNullOrWhiteSpace(phrase))
        return new DbConnectionStringBuilder { ConnectionString = connection, ["Password"] = NFCryptography.Decrypt(phrase) }.ConnectionString;
      if (repository.MySql)
      {
        var builder = new MySqlConnectionStringBuilder(connection);
        // Only a MySQL password equal to the literal marker [ENCRYPTED] is replaced. Any other
        // password, or a blank phrase, leaves the string as configured.
        if (builder.Password == "[ENCRYPTED]" && !string.IsNullOrWhiteSpace(phrase))
        {
          builder.Password = NFCryptography.Decrypt(phrase);
          return builder.ConnectionString;
        }
      }
      // Returned unchanged for MySQL without the marker or without a phrase, and for SQLite
      // without a phrase.
      return connection;
    }

    /// <summary>
    /// Decrypts the SecureString on every read; from then on the plain text sits in an ordinary
    /// string.
    /// </summary>
    private string ConnectionString
    {
      get { return NFSecureString.SecureStringToString(connectionString); }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GetAccessRights(out bool ReadAccess, out bool WriteAccess)
    {
      // The opened database is asked: a query of its projects is the read right, a change taken
      // (and rolled back) the write right. A repository that can't be opened gives neither.
      ReadAccess = false;
      WriteAccess = false;
      try
      {
        using (DbConnection connection = OpenConnection())
        {
          Query(connection, "SELECT COUNT(*) FROM NFProject");
          ReadAccess = true;
          using (DbTransaction transaction = connection.BeginTransaction())
          {
            // A new random Guid matches no row, so the delete changes nothing but still needs
            // write permission. The rollback undoes it either way.
            Execute(connection, transaction, "DELETE FROM NFProject WHERE Id=@p0", Guid.NewGuid());
            transaction.Rollback();
          }
          // Reached only if the delete and rollback didn't throw. A failure after the read leaves
          // ReadAccess true and WriteAccess false.
          WriteAccess = true;
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// The repository's own Id. CreateOwnDocumentCopiesForNode compares it to tell whether two
    /// services work on the same repository.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Guid GetId()
    {
      return repository.Id;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void TryReOpenSqlCeDb(bool DbMaintenance = false)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void EnableFileWatcher(bool Enable)
    {
    }

    /// <summary>
    /// Looks the Id up in the table for the given type. A type that DomainObjectTable maps to null
    /// gives false without opening a connection.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool DomainObjectExists(Guid ObjectGuid, NFDomainObjectType DomainObjectType)
    {
      string table = DomainObjectTable(DomainObjectType);
      if (table == null)
        return false;
      // The table name is concatenated into the SQL, while the Id is passed as parameter @p0. Any
      // matching row counts as existing.
      using (DbConnection connection = OpenConnection())
        return Query(connection, "SELECT Id FROM " + table + " WHERE Id=@p0", ObjectGuid).Count > 0;
    }

    /// <summary>
    /// Dispatches on the type to the matching getter, and an unknown type returns null. A file has
    /// no getter of its own: the document holding it is loaded and the file is picked from its
    /// Files by Id, giving null if either is missing.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public NFDomainObject GetDomainObject(Guid ObjectGuid, NFDomainObjectType DomainObjectType)
    {
      // Nodes come with their next level, so that a node added to them takes the next sort index.
      switch (DomainObjectType)
      {
        case NFDomainObjectType.Project: return GetProject(ObjectGuid);
        case NFDomainObjectType.StructureNode: return GetStructureNode(ObjectGuid, false, true);
        case NFDomainObjectType.RelationColumn: return GetRelationColumn(ObjectGuid, true);
        case NFDomainObjectType.ListItem: return GetListItem(ObjectGuid, false, true);
        case NFDomainObjectType.Annotation: return GetAnnotation(ObjectGuid);
        case NFDomainObjectType.Document: return GetDocument(ObjectGuid);
        case NFDomainObjectType.File:
          NFDocument document = GetDocumentForFile(ObjectGuid);
          return document == null ? null : System.Linq.Enumerable.FirstOrDefault(document.Files, file => file.Id == ObjectGuid);
        // Attachments come from a query filtered by Id, returning the first match or null.
        case NFDomainObjectType.Attachment: return System.Linq.Enumerable.FirstOrDefault(QueryAttachments("Id=@p0", ObjectGuid));
        case NFDomainObjectType.Tag: return GetTag(ObjectGuid);
        default: return null;
      }
    }

    /// <summary>
    /// Each call starts a new concurrency bag, so anything the save gathers in it is dropped on
    /// return. A null Object throws when its type is read, and an unknown type returns
    /// NoChangesToSave.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public NFSaveResult SaveDomainObject(NFDomainObject Object, bool UpdateFulltextIndex = true)
    {
      // The object alone: nodes are saved without their children.
      var bag = new NFConcurrencyItemBag();
      // The type value picks the routine, and the object is then cast to that class. The cast
      // throws InvalidCastException if the type value and the actual class disagree.
      switch ((NFDomainObjectType)Object.DomainObjectType)
      {
        case NFDomainObjectType.Project: return SaveProject((NFProject)Object, ref bag, false, UpdateFulltextIndex);
        case NFDomainObjectType.StructureNode: return SaveStructureNode((NFStructureNode)Object, ref bag, false, UpdateFulltextIndex);
        case NFDomainObjectType.RelationColumn: return SaveRelationColumn((NFRelationColumn)Object, ref bag, false, UpdateFulltextIndex);
        case NFDomainObjectType.ListItem: return SaveListItem((NFListItem)Object, ref bag, false, UpdateFulltextIndex);
        case NFDomainObjectType.Annotation: return SaveAnnotation((NFAnnotation)Object, ref bag, UpdateFulltextIndex);
        case NFDomainObjectType.Document: return SaveDocument((NFDocument)Object, ref bag, UpdateFulltextIndex);
        case NFDomainObjectType.File: return SaveFile((NFFile)Object, ref bag, UpdateFulltextIndex);
        case NFDomainObjectType.Attachment: return SaveAttachment((NFAttachment)Object, ref bag);
        case NFDomainObjectType.Tag: return SaveTag((NFTag)Object, ref bag, UpdateFulltextIndex);
        default: return NFSaveResult.NoChangesToSave;
      }
    }

    /// <summary>
    /// Deletes by Id through the routine for the type. Files have no case here and, like unknown
    /// types, return false without touching the database.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool DeleteDomainObject(NFDomainObject Object)
    {
      switch ((NFDomainObjectType)Object.DomainObjectType)
      {
        case NFDomainObjectType.Project: return DeleteProject(Object.Id);
        case NFDomainObjectType.StructureNode: return DeleteStructureNode(Object.Id);
        case NFDomainObjectType.RelationColumn: return DeleteRelationColumn(Object.Id);
        case NFDomainObjectType.ListItem: return DeleteListItem(Object.Id);
        case NFDomainObjectType.Annotation: return DeleteAnnotation(Object.Id);
        case NFDomainObjectType.Document: return DeleteDocument(Object.Id);
        case NFDomainObjectType.Attachment: return DeleteAttachment(Object.Id);
        case NFDomainObjectType.Tag: return DeleteTag(Object.Id);
        default: return false;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerable<Guid> GetAllDomainObjectIds(Guid ProjectGuid, NFDomainObjectType DomainObjectType,
      int MinChildCount = 0)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerable<NFNode> GetAllNodes(bool FilterByNeedsFulltextIndexUpdate = false, int PageNumber = 0,
      int PageSize = 0)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerable<NFNode> GetAllNodesForProject(Guid ProjectGuid, bool FilterByNeedsFulltextIndexUpdate = false,
      int PageNumber = 0, int PageSize = 0)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public NFSaveResult SaveNodes(IEnumerable<NFNode> Nodes, ref NFConcurrencyItemBag ConcurrencyItemBag)
    {
      return default(NFSaveResult);
    }

    /// <summary>
    /// Returns true when every referenced document was copied, or when no copy is needed because
    /// source and target are the same repository and the same project. Returns false if any source
    /// document is missing or its copy fails; the other attachments are still rewritten.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool CreateOwnDocumentCopiesForNode(NFNode Node, IEnumerable<NFAttachment> Attachments, Guid SourceProjectGuid,
      INFRepositoryDataService SourceRepositoryDataService)
    {
      // Each document attached (once per document) is stored again as the node's project's own, and
      // its attachments point at the copy; the node itself is saved by the caller.
      if (SourceRepositoryDataService.GetId() == GetId() && SourceProjectGuid == Node.MyProjectId)
        return true;
      bool copied = true;
      // One copy per source document: two attachments of the same document D share the copy made
      // for the first of them.
      var copies = new Dictionary<Guid, NFDocument>();
      foreach (NFAttachment attachment in Attachments)
      {
        // Attachments without a document are left unchanged.
        if (attachment.DocumentId == Guid.Empty)
          continue;
        NFDocument copy;
        if (!copies.TryGetValue(attachment.DocumentId, out copy))
        {
          // Fetched from the source service. A missing document is handled like a failed copy.
          NFDocument document = SourceRepositoryDataService.GetDocument(attachment.DocumentId, false, false, false);
          copy = document == null ? null : CopyDocument(document, Node.MyProjectId, SourceRepositoryDataService);
          if (copy == null)
          {
            // Failures are not cached, so a later attachment of the same document tries the copy
            // again, and the failed attachment keeps its old DocumentId.
            copied = false;
            continue;
          }
          copies[attachment.DocumentId] = copy;
        }
        // Both the Id and the object reference are changed, so the attachment points at the copy
        // whichever of the two the caller reads.
        attachment.DocumentId = copy.Id;
        attachment.Document = copy;
      }
      return copied;
    }

    /// <summary>
    /// Wraps each recorded failed object in an NFNodeInfo and skips null entries; a null list gives
    /// an empty result. The list is built anew on each call, so later changes to the failed-objects
    /// list don't alter a result already returned.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerable<NFNodeInfo> GetFailedUpdateNodeInfos()
    {
      var nodeInfos = new List<NFNodeInfo>();
      foreach (NFDomainObject domainObject in lastFailedUpdateDomainObjects ?? new List<NFDomainObject>())
        if (domainObject != null)
          nodeInfos.Add(new NFNodeInfo(domainObject));
      return nodeInfos;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public NFSaveResult SaveCompleteProject(NFProject Project, bool UpdateFulltextIndex = true)
    {
      // The stored project is removed and the whole given one written anew, in one transaction.
      Project.SetState(NFEntityState.Added);
      return SaveInTransaction(Project, (connection, transaction, saved) =>
      {
        // Removal comes before the writes. Root nodes are then written with true where SaveProject
        // passes DeepSave, so the whole tree is always written.
        RemoveProjectRows(connection, transaction, Project.Id);
        Write(connection, transaction, Project, "NFProject", projectColumns, ProjectValues(Project));
        saved.Add(Project);
        // A project has no attachments of its own, so an empty array takes their place.
        WriteDetails(connection, transaction, Project.Annotations, Project.Tags, new NFAttachment[0], saved);
        foreach (NFStructureNode node in Project.RootNodes)
          WriteStructureNode(connection, transaction, node, Project.Id, null, true, saved);
        foreach (NFRelationColumn column in Project.RelationColumns)
          WriteRelationColumn(connection, transaction, column, null, true, saved);
      });
    }

    /// <summary>
    /// Unlike SaveCompleteProject, existing rows are not removed first, so stored structure nodes
    /// missing from Project remain in the database. With DeepSave false the root nodes are skipped
    /// and relation columns are written shallow.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public NFSaveResult SaveProject(NFProject Project, ref NFConcurrencyItemBag ConcurrencyItemBag,
      bool DeepSave = true, bool UpdateFulltextIndex = true)
    {
      return SaveInTransaction(Project, (connection, transaction, saved) =>
      {
        Write(connection, transaction, Project, "NFProject", projectColumns, ProjectValues(Project));
        saved.Add(Project);
        // The project's own annotations, tags and relation columns go with it; DeepSave adds the structure.
        WriteDetails(connection, transaction, Project.Annotations, Project.Tags, new NFAttachment[0], saved);
        if (DeepSave)
          foreach (NFStructureNode node in Project.RootNodes)
            WriteStructureNode(connection, transaction, node, Project.Id, null, true, saved);
        // Relation columns are written whatever DeepSave is; only how deep they are written
        // follows it.
        foreach (NFRelationColumn column in Project.RelationColumns)
          WriteRelationColumn(connection, transaction, column, null, DeepSave, saved);
      });
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public NFSaveResult SaveProjectWithAdoNet(NFProject Project, ref NFConcurrencyItemBag ConcurrencyItemBag,
      ref string ExceptionText, bool DeepSave = true, bool UpdateFulltextIndex = true)
    {
      return default(NFSaveResult);
    }

    /// <summary>
    /// Removes the project's rows and commits in a transaction of its own, returning what
    /// RemoveProjectRows reports. If removal throws, the transaction is disposed without a commit
    /// and so rolls back.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool DeleteProject(Guid ProjectGuid)
    {
      using (DbConnection connection = OpenConnection())
      using (DbTransaction transaction = connection.BeginTransaction())
      {
        bool deleted = RemoveProjectRows(connection, transaction, ProjectGuid);
        transaction.Commit();
        return deleted;
      }
    }

    #endregion Instance Methods
  }
}
