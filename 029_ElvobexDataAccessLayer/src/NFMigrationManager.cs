using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Transactions;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Elvobex.Common;
using Elvobex.DataAccessLayer.Migration.DataSets;

namespace Elvobex.DataAccessLayer
{
    /// <summary>
    /// Exported as a shared MEF part, so every importer of INFMigrationManager gets this same
    /// instance. All the fields below are therefore shared between callers, and any counters,
    /// lookups or results left over from one run are still there when the next call starts.
    /// </summary>
    [Export(typeof(INFMigrationManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class NFMigrationManager : IDisposable, INFMigrationManager
    {
        /// <summary>
        /// Set once by Dispose(bool) and never cleared, so a second Dispose call does nothing.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Stays null until a migration assigns it. Cancel checks for null, so calling Cancel
        /// before any run has started is a harmless no-op.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;


        /// <summary>
        /// NF Repository, which is used for importing data
        /// </summary>
        private NFRepository m_Repository;

        /// <summary>
        /// The SystemDataService, whichs permanent connection is used during the migration
        /// </summary>
        private INFSystemDataService m_SystemDataService;

        /// <summary>
        /// The RepositoryManagementDataService, whichs permanent connection is used during the migration
        /// </summary>
        private INFRepositoryDataService m_RepositoryDataService;

        /// <summary>
        /// The DocumentDataService, whichs permanent connection is used during the migration
        /// </summary>
        private INFDocumentDataService m_DocumentDataService;

        /// <summary>
        /// The full-textDataService, whichs permanent connection is used during the migration
        /// </summary>
        private INFFulltextSearchDataService m_FulltextDataService;

        /// <summary>
        /// List of migration results
        /// </summary>
        private NFMigrationResult m_Result;

        /// <summary>
        /// List of Annotations - NF4
        /// </summary>
        private IList<NFAnnotation> m_Annotations_V4;

        /// <summary>
        /// Dictionary for parent-child mapping - [ParentId, ObjectGuid]
        /// </summary>
        private IDictionary<int, Guid> m_ParentIdRespondingObjectGuidLookup;

        /// <summary>
        /// Dictionary for parent-child mapping - [ParentId, ParentObjectType]
        /// </summary>
        private IDictionary<int, NFDomainObjectType> m_ParentTypeLookup;

        /// <summary>
        /// The current object version - just for ordering has no version control meaning
        /// </summary>
        private int m_VersionNumber;

        /// <summary>
        /// General information of what objects have been migrated already, this is used in some cases to check if a
        /// duplicate migration has to be prevented
        /// </summary>
        private NFConcurrencyItemBag m_MigratedItems;

        /// <summary>
        /// Minimal search string length
        /// </summary>
        private int m_MinSearchStringLength;

        /// <summary>
        /// NF5 text fragment search length
        /// </summary>
        private int m_NF5TextFragmentSearchLength;

        #region Metadata Logging

        /// <summary>
        /// The ExceptionManager - The exception manager object. Takes care about handling and logging the given exception - this will be injected by a MEF container
        /// </summary>
        [Import]
        public ExceptionManager ExceptionManager { get; set; }

        /// <summary>
        /// The TraceManager - The trace manager object. Takes care about trace logging messages - this will be injected by a MEF container
        /// </summary>
        [Import]
        public TraceManager TraceManager { get; set; }

        /// <summary>
        /// The LogWriter sendiong logged messages to the server logging system - this will be injected by a MEF container
        /// </summary>
        [Import]
        public LogWriter LogWriter { get; set; }

        /// <summary>
        /// Injected by the MEF container like the imports above, so it is null on an instance built
        /// with the public constructor outside composition.
        /// </summary>
        [Import]
        public INFCommonInfrastructureService CommonInfrastructureService { get; set; }

        #endregion

        #region Inner migration import and export methods

        /// <summary>
        /// Generates a sequential Guid - all Guids create with this method will have higher values then the previous generated ones - takes nounce
        /// </summary>
        /// <param name="guid">The Guid</param>
        /// <returns>Returns the result flag</returns>
        [DllImport("rpcrt4.dll", SetLastError = true)]
        static extern int UuidCreateSequential(out Guid guid);

        /// <summary>
        /// Imports a NF laout line
        /// </summary>
        /// <param name="ImportDefinition">The import definition</param>
        private void ImportNFListItem(NFImportDefinition ImportDefinition)
        {
        }

        /// <summary>
        /// Import a NF4 Test Result
        /// </summary>
        /// <param name="ProjectDataSet">The project DataSet</param>
        /// <param name="TestFragment">The test fragment</param>
        /// <param name="Result">The migration result which gets returned as an reference</param>
        private void ImportNF4TestResult(NFMigrateNf4DataSet ProjectDataSet, string TestFragment, ref NFMigrationResult Result)
        {
            // Logged without a category argument, unlike the requirement and HTML steps, which tag
            // their messages "Migration".
            TraceManager.LogDebug("# Import a NF4 Test Result");


 
        }

        /// <summary>
        /// Import a NF5 Test Result - Long
        /// </summary>
        /// <param name="ProjectDataSet">The project DataSet</param>
        /// <param name="PermalinkPrefix">The permalink Prefix</param>
        /// <param name="PermalinkService">The permalink service</param>
        /// <param name="TestFragment">The test fragment</param>
        /// <param name="Result">The migration result which gets returned as an reference</param>
        private void ImportNF5TestResultLong(NFMigrateNf5DataSet ProjectDataSet, string PermalinkPrefix, string PermalinkService, string TestFragment, ref NFMigrationResult Result)
        {

            // Logged without a category argument, so this message does not carry the "Migration"
            // category the requirement and HTML steps use.
            TraceManager.LogDebug("# Import a NF5 Test Result - Long");


   
        }

  
        /// <summary>
        /// Import a requirement
        /// </summary>
        /// <param name="Project">The project</param>
        /// <param name="CurrentRow">The Requirement</param>
        /// <param name="PermalinkPrefix">The permalink Prefix</param>
        /// <param name="PermalinkService">The permalink service</param>
        /// <param name="Parent">The Parent Object</param>
        /// <param name="ListItemReference">The list item reference which is needed for image resolution</param>
        /// <param name="FileReferences">A list of file references</param>
        /// <param name="Result">The migration result which gets returned as an reference</param>
        private void ImportNF5Requirement(Elvobex.Common.NFProject Project, NFMigrateNf5DataSet.MigrateDataRow CurrentRow, string PermalinkPrefix, string PermalinkService, NFStructureNode Parent, NFListItem ListItemReference,
                                          IDictionary<int, NFDocument> FileReferences, ref NFMigrationResult Result)
        {
            // Tagged with the "Migration" category so the message can be filtered apart from
            // general trace output.
            TraceManager.LogDebug("# Import a requirement", "Migration");


        }

        /// <summary>
        /// Import a list item
        /// </summary>
        /// <param name="MigrateNfDataSet">The migration DataSet</param>
        /// <param name="Project">The project</param>
        /// <param name="PermalinkPrefix">The permalink Prefix</param>
        /// <param name="PermalinkService">The permalink service</param>
        /// <param name="CurrentDataSetRow">The current Row</param>
        /// <param name="ListItemReference">The list item reference which is needed for image resolution</param>
        /// <param name="FileReferences">A list of file references</param>
        /// <param name="Result">The migration result which gets returned as an reference</param>
        private void ImportNF5ListItem(NFMigrateNf5DataSet MigrateNfDataSet, NFProject Project, string PermalinkPrefix, string PermalinkService,
                                       NFMigrateNf5DataSet.MigrateDataRow CurrentDataSetRow, NFListItem ListItemReference, IDictionary<int, NFDocument> FileReferences, ref NFMigrationResult Result)
        {
        }

        /// <summary>
        /// Converts the given .NF4 DataSet HTML Content to a .NF5 readable format
        /// </summary>
        /// <param name="MigrateNfDataSet">The migration DataSet</param>
        /// <param name="ProjectDataSet">The project</param>
        /// <param name="MigratedListItems">The list items migrated so far</param>
        /// <param name="PermalinkPrefix">The permalink Prefix</param>
        /// <param name="PermalinkService">The permalink service</param>
        /// <param name="CurrentDataSetRow">The current Row</param>
        /// <param name="CurrentRequirement">The current requirement</param>
        /// <param name="FileReferences">A list of file references</param>
        /// <param name="RequirementIndex">The requirement index</param>
        /// <param name="Result">The migration result which gets returned as an reference</param>
        private void ImportNF5HtmlContent(NFMigrateNf5DataSet MigrateNfDataSet, NFProject ProjectDataSet, List<string> MigratedListItems, string PermalinkPrefix, string PermalinkService,
                                          NFMigrateNf5DataSet.MigrateDataRow CurrentDataSetRow, NFStructureNode CurrentRequirement, IDictionary<int, NFDocument> FileReferences, int RequirementIndex, ref NFMigrationResult Result)
        {

            // Uses the same "Migration" category as the requirement import, so both steps can be
            // traced together.
            TraceManager.LogDebug("# Converts the given .NF4 DataSet HTML Content to a .NF5 readable format", "Migration");



        }
       


        /// <summary>
        /// Fixes known null datetime related issues with sql server
        /// </summary>
        /// <param name="DateTimeValue">The date time value</param>
        /// <returns>The corrected date time value</returns>
        private string FixSQLDateTimeIssue(string DateTimeValue)
        {
            // A string switch compares by exact ordinal match. Only these four literal spellings
            // are rewritten, and any other spacing, separator or hour format passes through
            // unchanged.
            switch (DateTimeValue)
            {
                // Matches the date written with no separators, e.g. "01011970 00:00:00".
                case "01011970 00:00:00":
                // Matches the date with single-digit day and month, e.g. "1.1.1970 00:00:00".
                case "1.1.1970 00:00:00":
                case "01.01.1970 00:00:00":
                // The hour has a single digit here, so it differs from the returned value only in
                // the padding of the hour.
                case "01.01.1970 1:00:00":
                    // All four spellings collapse to this one value. An input that already equals
                    // it goes through the default branch and comes back as it was.
                    return "01.01.1970 01:00:00";
                default:
                    // A null input also reaches this branch and is returned as null, because a
                    // string switch matches null against no case label.
                    return DateTimeValue;
            }
        }

        /// <summary>
        /// The given query of the older data set's items, their nodes and documents.
        /// </summary>
        private const string m_SqlMigrateData = "SELECT Items.GUID, Nodes.ParentID, Nodes.ID, Nodes.StructElem, Items.Title, Items.Text, Nodes.Pos, Documents.Path " +
            "FROM (Items LEFT JOIN Nodes ON Items.GUID = Nodes.ItemGUID) LEFT JOIN Documents ON Items.Document = Documents.DocID ORDER BY Nodes.ParentID, Nodes.ID";

        /// <summary>
        /// Opens the older data set: a Jet database through OleDb where Windows has the Jet provider;
        /// a data set kept as a SQLite file (where no Jet provider runs) through the SQLite provider.
        /// </summary>
        private static DbConnection OpenOldDataSet(string SourceUri)
        {
            var header = new byte[15];
            using (FileStream stream = File.OpenRead(SourceUri))
                stream.Read(header, 0, header.Length);
            DbConnection connection = System.Text.Encoding.ASCII.GetString(header) == "SQLite format 3"
                ? new SQLiteConnectionFactory(null).CreateConnection("Data Source=" + SourceUri)
                : new OleDbConnection("Provider=Microsoft.Jet.Oledb.4.0;OLE DB Services=-4;Data Source=" + SourceUri);
            connection.Open();
            return connection;
        }

        private static object Scalar(DbConnection Connection, string Sql)
        {
            using (DbCommand command = Connection.CreateCommand())
            {
                command.CommandText = Sql;
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Builds the project from the older data set's rows: a structure element becomes a
        /// structure node under its parent's, an item with a document path a document whose file
        /// is read from beside the data set.
        /// </summary>
        private void MigrateDataSet(NFImportDefinition ImportDefinition, NFMigrateNf5DataSet MigrateNfDataSet)
        {
            NFProject project = NFProject.GetInstance();
            project.Title = string.IsNullOrWhiteSpace(ImportDefinition.ProjectTitle) ? Path.GetFileNameWithoutExtension(ImportDefinition.SourceUri) : ImportDefinition.ProjectTitle;
            var structureNodes = new Dictionary<int, NFStructureNode>();
            var parents = new List<Tuple<NFStructureNode, int>>();
            var files = new Dictionary<NFFile, string>();
            var documents = new List<NFDocument>();
            foreach (DataRow row in MigrateNfDataSet.Tables["MigrateData"].Rows)
            {
                cancellationTokenSource.Token.ThrowIfCancellationRequested();
                string documentPath = row["Path"] as string;
                if (!string.IsNullOrEmpty(documentPath))
                {
                    NFDocument document = NFDocument.GetInstance();
                    document.Title = row["Title"] as string;
                    document.MyProjectId = project.Id;
                    NFFile file = NFFile.GetInstance();
                    file.Name = Path.GetFileNameWithoutExtension(documentPath);
                    file.Extension = Path.GetExtension(documentPath).TrimStart('.');
                    string filename = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(ImportDefinition.SourceUri)), documentPath);
                    if (File.Exists(filename))
                    {
                        file.Size = new FileInfo(filename).Length;
                        files[file] = filename;
                    }
                    else
                        m_Result.FilenamesNotFound.Add(documentPath);
                    document.AddFile(file);
                    documents.Add(document);
                }
                else if (row["StructElem"] != DBNull.Value && Convert.ToBoolean(row["StructElem"]))
                {
                    NFStructureNode node = NFStructureNode.GetInstance(project.Id);
                    node.Title = row["Title"] as string;
                    node.Remarks = row["Text"] as string;
                    node.SortIndex = row["Pos"] == DBNull.Value ? 0 : Convert.ToInt32(row["Pos"]);
                    structureNodes[Convert.ToInt32(row["ID"])] = node;
                    parents.Add(Tuple.Create(node, row["ParentID"] == DBNull.Value ? 0 : Convert.ToInt32(row["ParentID"])));
                }
            }
            foreach (var pair in parents)
                if (structureNodes.ContainsKey(pair.Item2))
                    structureNodes[pair.Item2].AddChild(pair.Item1);
                else
                    project.AddRootNode(pair.Item1);
            var concurrencyItemBag = new NFConcurrencyItemBag();
            if (m_RepositoryDataService.SaveProject(project, ref concurrencyItemBag) != NFSaveResult.Ok)
                throw new NFException("The migrated project could not be saved: " + project.Title);
            foreach (NFDocument document in documents)
                if (m_RepositoryDataService.SaveDocument(document, ref concurrencyItemBag) != NFSaveResult.Ok)
                    throw new NFException("The migrated document could not be saved: " + document.Title);
            foreach (var file in files)
                ((NFRepositoryDataService)m_RepositoryDataService).WriteFileContent(file.Key.Id, File.ReadAllBytes(file.Value));
            m_Result.ProjectGuid = project.Id;
        }

        /// <summary>
        /// Runs one step over the older data set; a missing file, a cancel or a failure is told in
        /// the result.
        /// </summary>
        private NFMigrationResult Run(NFImportDefinition ImportDefinition, Action<DbConnection> Step)
        {
            m_Result = new NFMigrationResult { RepositoryGuid = m_Repository.Id, Filename = ImportDefinition.SourceUri, ImportDefinition = ImportDefinition };
            cancellationTokenSource = new CancellationTokenSource();
            try
            {
                if (!File.Exists(ImportDefinition.SourceUri))
                {
                    m_Result.ResultCode = NFMigrationResultCode.NotFound;
                    return m_Result;
                }
                using (DbConnection connection = OpenOldDataSet(ImportDefinition.SourceUri))
                    Step(connection);
            }
            catch (OperationCanceledException)
            {
                m_Result.ResultCode = NFMigrationResultCode.Aborted;
            }
            catch (Exception exception)
            {
                m_Result.ResultCode = NFMigrationResultCode.Error;
                m_Result.ErrorMessage = exception.Message;
            }
            return m_Result;
        }

        #endregion

        #region INFExportManager

        /// <summary>
        /// Initialize the migration manager
        /// </summary>
        /// <param name="TargetRepositoryGuid">The repository database guid</param>
        /// <param name="FilesInFilesystem">Defines if the source files have their data (physically) on the filesystem (of course the metadata has been taken from database)</param>
        /// <param name="FilesBasePath">Defines the root location of the migration source data</param>
        public void Initialize(Guid TargetRepositoryGuid, bool FilesInFilesystem = false, string FilesBasePath = "")
        {
            m_SystemDataService = new NFSystemDataService();
            m_Repository = m_SystemDataService.GetRepository(TargetRepositoryGuid);
            if (m_Repository == null)
                throw new NFException("Repository not found: " + TargetRepositoryGuid);
            m_RepositoryDataService = new NFRepositoryDataService();
            m_RepositoryDataService.Initialize(m_Repository, false);
        }



        /// <summary>
        /// Returns the count of objects in the given NF4 database for the given project database
        /// </summary>
        /// <returns>Returns a migration result containing a listing of what has already been done and what caused issues</returns>
        public NFMigrationResult GetObjectCountFromOldNfProject(NFImportDefinition ImportDefinition)
        {
            // The count of the older data set's nodes comes back in ErrorCode.
            Run(ImportDefinition, connection => m_Result.ErrorCode = Convert.ToInt32(Scalar(connection, "SELECT COUNT(*) FROM Nodes")));

            // Returns the shared field rather than a fresh object, so the caller gets the same
            // instance the manager keeps. A later call on this shared part can change what the
            // caller holds.
            return m_Result;
        }

        /// <summary>
        /// Migrates the given NF4 project to a NF6 database
        /// </summary>
        /// <returns>Returns a migration result containing a listing of what has already been done and what caused issues</returns>
        public NFMigrationResult MigrateFromPreVersion6(NFImportDefinition ImportDefinition)
        {
            Run(ImportDefinition, connection =>
            {
                var migrateDataSet = new NFMigrateNf5DataSet();
                var migrateData = new DataTable("MigrateData");
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandText = m_SqlMigrateData;
                    using (DbDataReader reader = command.ExecuteReader())
                        migrateData.Load(reader);
                }
                migrateDataSet.Tables.Add(migrateData);
                MigrateDataSet(ImportDefinition, migrateDataSet);
            });
  

            // Hands back the manager's own result field. Because the part is shared, two callers
            // of this method receive the same result instance.
            return m_Result;
        }

        /// <summary>
        /// Cancels a migration
        /// </summary>
        public void Cancel()
        {
            // Cancel only signals the token. The running migration has to observe it to stop, and
            // calling Cancel more than once is harmless because CancellationTokenSource ignores
            // repeated cancellation.
            if (cancellationTokenSource != null)
                cancellationTokenSource.Cancel();
        }


        #endregion MigrationManager Implementation

        #region Overiddes

        /// <summary>
        /// Returns a string that represents the migration manager
        /// </summary>
        /// <returns>Returns the string representation</returns>
        public override string ToString()
        {
            // Falls back to object.ToString, so the text is just the full type name.
            return base.ToString();
        }

        /// <summary>
        /// Public constructor.
        /// </summary>
        public NFMigrationManager()
        {
        }

        /// <summary>
        /// Disposes the managed state, then tells the GC to skip finalization for this instance.
        /// </summary>
        public void Dispose()
        {
            // Passing true marks the call as explicit disposal rather than finalization, which is
            // the only path that may touch other managed objects.
            Dispose(true);
            // Must come after Dispose(true) so that finalization is only suppressed once cleanup
            // has actually run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs its body at most once per instance, guarded by the disposed flag.
        /// </summary>
        void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls harmless: after the first call the flag is set and
            // nothing runs again.
            if (!this.disposed)
            {
                // Only an explicit Dispose passes true. Managed resources may be released only on
                // that path.
                if (disposing)
                {
                }
                // Set even when disposing is false, so any later call returns at once.
                this.disposed = true;
            }
        }

        #endregion
    }
}
