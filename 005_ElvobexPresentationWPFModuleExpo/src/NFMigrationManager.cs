/*
 * Imports a legacy NF4 or NF5 Jet database as one new project in a repository.
 * MigrateFromPreVersion6 runs MigrateFromVersion4Or5DoWork on a separate thread. That method opens
 * the source over OLE DB, loads the Information and SyncGroups tables and hands the open
 * connection to Migrate. Migrate saves the project and its top-level nodes, then recurses through
 * the two AddDescendants overloads, which call AddAndLinkDocument for every row. While saving, old
 * integer node IDs are recorded in shared maps. Only after the whole tree exists are links,
 * annotation hyperlinks, documents and internal hyperlinks resolved against those maps. Initialize
 * must run first, because every stage polls the cancellation source it creates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using ZetaLongPaths;
using TracingType = Elvobex.Common.NFLoggingCategory;
using NFMigrateDataSet = Elvobex.DataAccessLayer.Migration.DataSets.NFMigrateNf5DataSet;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    /// <summary>
    /// Exported to the composition container as a shared part, so one instance serves every caller
    /// and the per-run fields below belong to that single instance. Two migrations started at the
    /// same time would therefore read and overwrite the same maps, counters, connection and result.
    /// </summary>
    [Export(typeof(INFMigrationManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class NFMigrationManager : NFController, IDisposable, INFMigrationManager
    {
        #region " Interface Function "

        /// <summary>
        /// Declares the RPC runtime's UuidCreateSequential. It fills the out parameter and returns
        /// a status code in which zero means success; both wrappers below check that code before
        /// using the value.
        /// </summary>
        [DllImport("rpcrt4.dll", SetLastError = true)]
        private static extern int UuidCreateSequential(out Guid guid);

        /// <summary>
        /// Returns a sequential GUID exactly as the runtime produced it, with no byte reordering.
        /// Any non-zero status raises an ApplicationException that carries the returned code in its
        /// message.
        /// </summary>
        private static Guid UuidCreateSequential()
        {
            var guid = new Guid();
            var rc = UuidCreateSequential(out guid);
            if (rc != 0) { throw new ApplicationException("UuidCreateSequential failed: " + rc); }
            return guid;
        }

        /// <summary>
        /// Produces a sequential GUID whose first three fields are byte-swapped, so that the stored
        /// bytes read in the same order as the printed form of the runtime value. The status code
        /// is checked after the bytes are read; a non-zero code still throws before the reordered
        /// GUID is built.
        /// </summary>
        private static Guid CreateSequentialGuid()
        {
            Guid guid;
            int rc = 0;

            rc = UuidCreateSequential(out guid);
            byte[] bytes = guid.ToByteArray();
            if (rc != 0) { throw new ApplicationException("CreateSequentialGuid failed: " + rc); }

            // Guid.ToByteArray stores the first three fields little-endian, and reversing those
            // ranges swaps them. For example, a runtime value printed as
            // 00112233-4455-6677-8899-aabbccddeeff yields bytes 33 22 11 00 55 44 77 66 88 99…;
            // after the reversals they read 00 11 22 33 44 55 66 77 88 99…, and new Guid prints
            // them as 33221100-5544-7766-8899-aabbccddeeff.
            Array.Reverse(bytes, 0, 4);
            Array.Reverse(bytes, 4, 2);
            Array.Reverse(bytes, 6, 2);
            guid = new Guid(bytes);

            return guid;
        }

        /// <summary>
        /// Builds a COMB GUID: random bytes from Guid.NewGuid with the last six bytes replaced by
        /// part of the current local time, so IDs created later in a run carry larger trailing
        /// bytes. Migrate and AddDescendants use it for every structure node and list item they
        /// create.
        /// </summary>
        private static Guid CreateGuidComb()
        {
            // DateTime.Now.Ticks counts 100-nanosecond intervals. BitConverter returns its eight
            // bytes in machine order, which is least significant first on little-endian hardware.
            var binDate = BitConverter.GetBytes(DateTime.Now.Ticks);
            var binGuid = Guid.NewGuid().ToByteArray();
            // Reversing on little-endian machines gives big-endian order, so index 0 is always the
            // most significant byte of the tick count no matter which platform runs the code.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(binDate);
            // Copies big-endian bytes 1 to 6 into the GUID's bytes 10 to 15. With ticks
            // 0x08D123456789ABCD the big-endian bytes are 08 D1 23 45 67 89 AB CD, and D1 23 45 67
            // 89 AB is written. The top byte and the lowest byte are dropped, so GUIDs created
            // within the same 256 ticks (25.6 µs) share the time part and differ only in their
            // random bytes.
            Array.Copy(binDate, 1, binGuid, binGuid.Length - 6, 6);
            return new Guid(binGuid);
        }

        #endregion

        #region " CTOR, DTOR / BaseImplementations "

        /// <summary>
        /// Resolves the rich-text converter eagerly through the service locator. The [Import]
        /// properties below are set by the container after construction, so they cannot be used
        /// here.
        /// </summary>
        public NFMigrationManager()
        {
            RichTextManager = ServiceLocator.Current.GetInstance<INFRichTextManager>();
        }

        /// <summary>
        /// Dispose Methode zur manuellen Freigabe im Code (kein destructor mehr verwendet)
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Unsubscribing happens only on the first call made with disposing true. Later calls,
            // and calls with disposing false, skip it.
            if (!_Disposed)
            {
                if (disposing)
                {
                    UnsubscribeFromEvents();
                }
            }

            // The flag is set and base.Dispose is reached on every call, so the base class also
            // sees repeated Dispose calls.
            _Disposed = true;
            base.Dispose(disposing);
        }

        #endregion

        #region " Properties "

        [Import]
        public ExceptionManager ExceptionManager { get; set; }

        /// <summary>
        /// Every public and recursive method opens a trace scope from this manager in a using
        /// block. The import must therefore be satisfied before Initialize or any migration method
        /// is called, or those calls fail on a null reference.
        /// </summary>
        [Import]
        public TraceManager TraceManager { get; set; }

        /// <summary>
        /// Receives the per-node and per-stage progress lines. They are written only when
        /// CommonInfrastructureService.TraceCategory equals the string form of the logging
        /// category's Trace member.
        /// </summary>
        [Import]
        public LogWriter LogWriter { get; set; }

        /// <summary>
        /// Supplies TraceCategory, which opens every trace scope and is compared against
        /// TracingType.Trace throughout to decide whether detailed log lines are written.
        /// </summary>
        [Import]
        public INFCommonInfrastructureService CommonInfrastructureService { get; set; }

        /// <summary>
        /// Converts RTF text from the source database into application/nfrtf for annotations. It is
        /// assigned in the constructor.
        /// </summary>
        public INFRichTextManager RichTextManager { get; set; }

        /// <summary>
        /// Resolved at the start of each run and used only to count the pages of attached files. It
        /// is null until the first migration has started.
        /// </summary>
        public INFViewerController ViewerController { get; set; }
        private bool _Disposed;
        #endregion

        #region " Methods "

        /// <summary>
        /// Created by Initialize and read by Cancel and by every migration stage. A cancelled
        /// source is never reset here, so Initialize must run again before the next migration, or
        /// that run aborts at its first check.
        /// </summary>
        private CancellationTokenSource _CancelSource;
        /// <summary>
        /// Target repository set by Initialize. Its EnginePostfix is used when reopening
        /// repositories, and the object itself is passed to hyperlink generation and full-text
        /// indexing.
        /// </summary>
        private NFRepository _Repository;
        private BackgroundWorker _Worker;
        /// <summary>
        /// Written by the worker thread and returned by MigrateFromPreVersion6 after the join.
        /// Migrate receives it by reference, so every nested method appends its errors to this same
        /// object.
        /// </summary>
        private NFMigrationResult _Result;
        /// <summary>
        /// Every annotation created during the tree walk. They are kept so their embedded
        /// hyperlinks can be rewritten once every old node ID has a new GUID, and they are disposed
        /// one by one during that pass.
        /// </summary>
        private IList<NFAnnotation> _Annotations;
        /// <summary>
        /// Maps a new structure node to the old integer ID of the row it links to. After the tree
        /// is saved, each old ID is resolved into LinkedToId.
        /// </summary>
        private IDictionary<NFStructureNode, int> _StructureNodeLinksMap;
        /// <summary>
        /// The same kind of link map for list items, resolved and saved in a batch after the tree
        /// walk.
        /// </summary>
        private IDictionary<NFListItem, int> _ListItemLinksMap;
        /// <summary>
        /// Maps an old integer node ID to the GUID of the project, node or list item created for
        /// it. It is also the duplicate guard in AddDescendants and the lookup used for links,
        /// annotation hyperlinks and internal hyperlinks.
        /// </summary>
        private IDictionary<int, Guid> _IdToDomainObjectGuidMap;
        /// <summary>
        /// Maps an old ID to the kind of domain object created for it. The annotation pass needs
        /// this kind to load the target object from the repository.
        /// </summary>
        private IDictionary<int, NFDomainObjectType> _IdToDomainObjectTypeMap;
        /// <summary>
        /// IDs of nodes and list items whose Hyperlink holds the internal placeholder and whose
        /// ExternalId1 holds the old target ID. The final pass in Migrate resolves each of them.
        /// </summary>
        private IList<Guid> _InternalHyperlinkGuids;
        /// <summary>
        /// The LicenseID GUID read from the source's Information table. A hyperlink row whose
        /// ExternalID equals it points into this same source and becomes an internal hyperlink; any
        /// other non-empty GUID makes it an external one.
        /// </summary>
        private Guid _ProjectNF5Guid = Guid.Empty;

        /// <summary>
        /// Current nesting depth. Both AddDescendants overloads refuse to descend once it exceeds
        /// 30, and trace lines report it.
        /// </summary>
        private int _RecursionDepth;
        /// <summary>
        /// Counts structure nodes across the whole run. A full garbage collection is forced when
        /// the count is a multiple of 1000 before it is incremented, which means at the 1st,
        /// 1001st, 2001st node and so on.
        /// </summary>
        private int _StructureNodeCounter;
        /// <summary>
        /// Counts processed annotations in the hyperlink pass. A collection is forced at every
        /// 500th, checked before the increment in the same way.
        /// </summary>
        private int _AnnotationCounter;
        /// <summary>
        /// Drives the progress dots: one dot per 20 saved projects, nodes or list items during the
        /// walk, and one dot per 10 documents after the counter is reset for the document stage.
        /// </summary>
        private int _ProgressCounter;
        /// <summary>
        /// Set when any row produced an internal hyperlink placeholder, which turns on the final
        /// resolution pass. Only Initialize resets it to false.
        /// </summary>
        private bool _InternalHyperlinks;

        /// <summary>
        /// A single open connection shared by every per-parent and per-link query of the recursion.
        /// It is opened before Migrate and closed after Migrate returns normally.
        /// </summary>
        private OleDbConnection _Connection;
        /// <summary>
        /// The SELECT and JOIN part of the row query. Callers append a WHERE clause and then
        /// _SqlBaseDataQuery2. The NF4 and NF5 variants select different column sets into the same
        /// MigrateData table.
        /// </summary>
        private string _SqlBaseDataQuery1;
        /// <summary>
        /// The ORDER BY tail appended after every WHERE clause, so children arrive ordered by
        /// parent and then by ID.
        /// </summary>
        private string _SqlBaseDataQuery2;

        /// <summary>
        /// True once an .nf4 file has been opened. It selects the path-keyed document dictionary
        /// and lets rows without a DocID attach files. Only the NF4 branch assigns it.
        /// </summary>
        private bool _Nf4;

        /// <summary>
        /// Runs one complete import on the calling thread and records the outcome in _Result
        /// instead of throwing. Cancellation becomes Aborted, and any other exception becomes Error
        /// with the full exception text. A successful run leaves the code as Migrate left it. The
        /// work is split by file extension: each branch builds a Jet connection, loads metadata
        /// into a typed dataset, then calls Migrate with the connection still open.
        /// </summary>
        private void MigrateFromVersion4Or5DoWork(NFImportDefinition ImportDefinition)
        {
            // A fresh result for each run. The filename and repository GUID are set first so that
            // every error path below can report them.
            _Result = new NFMigrationResult
                        {
                            RepositoryGuid = ImportDefinition.RepositoryGuid,
                            Filename = ImportDefinition.SourceUri,
                            ImportDefinition = ImportDefinition
                        };

            try
            {
                // Deletes NF5Migration_*.txt files left in the Logs folder under the common
                // application data directory. Each failed deletion is swallowed, so a locked file
                // never stops the import.
                var logpath = ZlpPathHelper.Combine(
                    Environment.GetFolderPath(
                        Environment.SpecialFolder.CommonApplicationData),
                    @"Elvobex\Logs");
                if (ZlpIOHelper.DirectoryExists(logpath))
                {
                    foreach (var file in ZlpIOHelper.GetFiles(logpath, "NF5Migration_*.txt"))
                    {
                        try { ZlpIOHelper.DeleteFile(file.FullName); }
                        catch { }
                    }
                }

                // All per-run maps and lists are recreated here, so nothing collected in an
                // earlier run is carried into this one. The finally block later clears only some
                // of them.
                _Annotations = new List<NFAnnotation>();
                _StructureNodeLinksMap = new Dictionary<NFStructureNode, int>();
                _ListItemLinksMap = new Dictionary<NFListItem, int>();
                _IdToDomainObjectGuidMap = new Dictionary<int, Guid>();
                _IdToDomainObjectTypeMap = new Dictionary<int, NFDomainObjectType>();
                _InternalHyperlinkGuids = new List<Guid>();

                // A missing source ends the run with NotFound before any connection is made. The
                // finally block still runs and clears the freshly created collections.
                if (!ZlpIOHelper.FileExists(ImportDefinition.SourceUri))
                {
                    _Result.ResultCode = NFMigrationResultCode.NotFound;
                    return;
                }

                // Fetched at the start of each run. AddAndLinkDocument uses it to count the pages
                // of attached files.
                ViewerController = ServiceLocator.Current.GetInstance<INFViewerController>();
                var fileUri = new ZlpFileInfo(ImportDefinition.SourceUri);

                // Only .nf4 and .nf5 are handled, and the extension is compared after ToLower. Any
                // other extension runs neither branch, so the run ends without a result code being
                // assigned in this method.
                switch (fileUri.Extension.ToLower())
                {
                    case ".nf4":
                        {
                            // The typed dataset whose Information and SyncGroups tables receive
                            // the two fills below.
                            var migrateDataSet = new NFMigrateDataSet();
                            // Builds the Jet 4.0 connection string for the .nf4 file. The builder
                            // parses the Data Source part, and the provider and password keys are
                            // then added to it.
                            var dbConnection = new OleDbConnectionStringBuilder
                                                   {
                                                       ConnectionString =
                                                           string.Format(
                                                               "Data Source={0}",
                                                               ImportDefinition.SourceUri)
                                                   };
                            dbConnection.Add("Provider", "Microsoft.Jet.Oledb.4.0");
                            dbConnection.Add("Jet OLEDB:Database Password", "<NF4_DATABASE_PASSWORD>");

                            _Connection = new OleDbConnection(dbConnection.ConnectionString);
                            // The NF4 query joins Items to Nodes only, so the path and document
                            // type come from Items. It selects no DocID, NodeType, Track,
                            // LastWriter or System column, and the code downstream checks each
                            // such column for null before reading it.
                            _SqlBaseDataQuery1 =
                                "SELECT Items.GUID, Nodes.ParentID, Nodes.ID, Nodes.StructElem, Nodes.ListElem, Nodes.Fertile, Items.RefDate, Items.Title, Items.Text, Items.TextFormat, Items.TargetType, Items.Target, Nodes.Pos, Items.DocType, Items.Path " +
                                "FROM Items LEFT JOIN Nodes ON Items.GUID = Nodes.ItemGUID ";
                            _SqlBaseDataQuery2 = " ORDER BY Nodes.ParentID, Nodes.ID;";

                            // Information holds key/value rows, a Parameter name with Wert1 or
                            // Wert3 values. Migrate reads the root ID, the license GUID and the
                            // relation column names from it.
                            var commandNf4 = new OleDbCommand(
                                "SELECT * FROM Information", _Connection);
                            // Lists every item GUID that more than one node references, together
                            // with its count. For example, an item shown under three parents
                            // yields one row with SyncCopyCount 3. Migrate and AddDescendants look
                            // up each row's GUID here so that all copies get one SyncGroup.
                            var commandNf4SyncGroups = new OleDbCommand(
                                "SELECT Items.GUID as SyncGroupGuid, COUNT(Items.GUID) as SyncCopyCount FROM Items LEFT JOIN Nodes ON Items.GUID = Nodes.ItemGUID GROUP BY Items.GUID HAVING COUNT(Items.GUID) > 1",
                                _Connection);

                            var adapterNf4 = new OleDbDataAdapter(commandNf4);
                            // Passthrough adds source columns that have no table mapping under
                            // their source names instead of raising an error.
                            adapterNf4.MissingMappingAction = MissingMappingAction.Passthrough;
                            var adapterNf4SyncGroups = new OleDbDataAdapter(commandNf4SyncGroups);

                            EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(
                                Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000048);

                            // The connection stays open through Migrate, because every recursive
                            // query reuses _Connection.
                            _Connection.Open();
                            adapterNf4.Fill(migrateDataSet, "Information");
                            adapterNf4SyncGroups.Fill(migrateDataSet, "SyncGroups");
                            // Marks the run as NF4, which changes how AddAndLinkDocument decides
                            // whether a row has a file and how documents are de-duplicated.
                            _Nf4 = true;
                            // Releases pooled OLE DB resources and forces a collection after the
                            // bulk fills. The open connection is not closed by this.
                            OleDbConnection.ReleaseObjectPool();
                            GC.Collect();

                            // A cancellation requested while the metadata was loading is honoured
                            // before anything is written to the repository.
                            _CancelSource.Token.ThrowIfCancellationRequested();
                            // When no title was given, the project title falls back to the source
                            // file name without its extension, so D:\Import\Case42.nf4 becomes
                            // Case42. fileUri.DirectoryName is the base for resolving relative
                            // document paths.
                            Migrate(ImportDefinition, migrateDataSet, fileUri.DirectoryName,
                                    string.IsNullOrWhiteSpace(ImportDefinition.ProjectTitle)
                                        ? ZlpPathHelper.GetFileNameWithoutExtension(
                                            ImportDefinition.SourceUri)
                                        : ImportDefinition.ProjectTitle,
                                    ImportDefinition.FilesBasePath,
                                    ref _Result);
                            _Connection.Close();
                            OleDbConnection.ReleaseObjectPool();
                            GC.Collect();
                            break;
                        }
                    case ".nf5":
                        {
                            var migrateDataSet = new NFMigrateDataSet();
                            var dbConnection = new OleDbConnectionStringBuilder
                                                   {
                                                       ConnectionString =
                                                           string.Format(
                                                               "Data Source={0}",
                                                               ImportDefinition.SourceUri)
                                                   };
                            dbConnection.Add("Provider", "Microsoft.Jet.Oledb.4.0");
                            // Adds an OLE DB Services setting that the NF4 connection string does
                            // not have. The rest of this branch follows the NF4 flow with a
                            // different query.
                            dbConnection.Add("OLE DB Services", "-4");
                            dbConnection.Add("Jet OLEDB:Database Password", "<NF5_DATABASE_PASSWORD>");

                            _Connection = new OleDbConnection(dbConnection.ConnectionString);
                            // The NF5 query also joins Documents, so DocID, ExternalID, System,
                            // NodeType, Track and the writer columns are available to the
                            // migration. Rows without a document still appear because the join is
                            // a LEFT JOIN.
                            _SqlBaseDataQuery1 =
                                "SELECT Items.GUID, Nodes.ParentID, Nodes.ID, Nodes.StructElem, Nodes.ListElem, Nodes.Fertile, Items.IsPrimary, Items.RefDate, Items.Title, Items.Text, Items.TextFormat, Items.NodeType, Items.TargetType, Items.Target, Items.Track, Items.LastWriter, Items.LastWriteDate, Items.ReadOnly, Nodes.NodeReadOnly, Nodes.Pos, Nodes.IsRelationRow, Documents.DocID, Documents.ExtIdHash, Documents.DocType, Documents.ItemCount, Documents.Path, Documents.ExternalID, Documents.System, Documents.Version " +
                                "FROM (Items LEFT JOIN Nodes ON Items.GUID = Nodes.ItemGUID) LEFT JOIN Documents ON Items.Document = Documents.DocID ";
                            _SqlBaseDataQuery2 = " ORDER BY Nodes.ParentID, Nodes.ID;";

                            var commandNf5 = new OleDbCommand(
                                "SELECT * FROM Information", _Connection);
                            var commandNf5SyncGroups = new OleDbCommand(
                                "SELECT Items.GUID as SyncGroupGuid, COUNT(Items.GUID) as SyncCopyCount FROM Items LEFT JOIN Nodes ON Items.GUID = Nodes.ItemGUID GROUP BY Items.GUID HAVING COUNT(Items.GUID) > 1",
                                _Connection);

                            var adapterNf5 = new OleDbDataAdapter(commandNf5);
                            adapterNf5.MissingMappingAction = MissingMappingAction.Passthrough;
                            var adapterNf5Synctypes = new OleDbDataAdapter(commandNf5SyncGroups);

                            EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(
                                Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000048);

                            _Connection.Open();
                            adapterNf5.Fill(migrateDataSet, "Information");
                            adapterNf5Synctypes.Fill(migrateDataSet, "SyncGroups");
                            OleDbConnection.ReleaseObjectPool();
                            GC.Collect();

                            // As in the NF4 branch, a cancellation requested during loading stops
                            // the run before the repository is touched.
                            _CancelSource.Token.ThrowIfCancellationRequested();
                            Migrate(ImportDefinition, migrateDataSet, fileUri.DirectoryName,
                                    string.IsNullOrWhiteSpace(ImportDefinition.ProjectTitle)
                                        ? ZlpPathHelper.GetFileNameWithoutExtension(ImportDefinition.SourceUri)
                                        : ImportDefinition.ProjectTitle,
                                    ImportDefinition.FilesBasePath, ref _Result);
                            _Connection.Close();
                            OleDbConnection.ReleaseObjectPool();
                            GC.Collect();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Every failure is written to a debug file before it is classified, including
                // cancellations.
                NFDebugTools.WriteExceptionToFile(ex, "NFMigration_MigrateFromVersion4Or5DoWork.txt");
                // OperationCanceledException comes from the ThrowIfCancellationRequested checks.
                // It becomes Aborted without any error text being added here.
                if (ex is OperationCanceledException)
                {
                    _Result.ResultCode = NFMigrationResultCode.Aborted;
                    _Result.Filename = ImportDefinition.SourceUri;
                }
                else
                {
                    // Any other exception, including those Migrate and its helpers rethrow,
                    // becomes Error with the complete exception text. This replaces any message
                    // the helpers had appended earlier.
                    _Result.ResultCode = NFMigrationResultCode.Error;
                    _Result.ErrorMessage = InfrastructureClientService.GetCompleteExceptionText(ex);
                    _Result.Filename = ImportDefinition.SourceUri;
                }
            }
            finally
            {
                // Clears the annotation list and both ID maps on every exit. The link maps and the
                // hyperlink GUID list keep their contents until the next run recreates them.
                _Annotations.Clear();
                _IdToDomainObjectGuidMap.Clear();
                _IdToDomainObjectTypeMap.Clear();
                GC.Collect();
            }
        }

        /// <summary>
        /// Builds the project from the source. It reads settings from Information, saves the
        /// project and walks the node tree, with the top level handled here and deeper levels
        /// through AddDescendants. It then resolves node and list item links, rewrites annotation
        /// hyperlinks, saves documents, resolves internal hyperlinks, reopens the repository and
        /// rebuilds the full-text index. Each later stage depends on maps filled by the walk, so
        /// this order must stay. Errors for single rows are appended to Result and the walk
        /// continues.
        /// </summary>
        private void Migrate(NFImportDefinition ImportDefinition,
                             NFMigrateDataSet MigrateDataSet,
                             string ProjectPath,
                             string ProjectName,
                             string FilesBasePath,
                             ref NFMigrationResult Result)
        {
            try
            {
                using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
                {
                    // The counters restart so that progress dots and collection intervals count
                    // from the first object saved in this run.
                    _StructureNodeCounter = 0;
                    _AnnotationCounter = 0;
                    _ProgressCounter = 0;
                    // Pumps the WinForms message queue of the current thread before the long walk
                    // starts.
                    System.Windows.Forms.Application.DoEvents();

                    // The DBRoot row's Wert3 holds the ID of the root node. If that row or value
                    // is missing, the method returns quietly, creates nothing and leaves the
                    // result code as it was.
                    var rows =
                        MigrateDataSet.Information.Where(
                            Row => Row.Parameter == "DBRoot");
                    if (!rows.Any())
                    {
                        return;
                    }

                    // get the guid of the root structurenode or listitem
                    var id = 0;
                    if (!rows.First().IsWert3Null())
                    {
                        id = rows.First().Wert3;
                    }
                    else
                    {
                        return;
                    }

                    // write progress info
                    EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(
                        Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000049);

                    // if available get NF5 project guid
                    _ProjectNF5Guid = Guid.Empty;
                    // LicenseID's Wert1 is parsed as this source's GUID. A missing, null or
                    // unparsable value leaves _ProjectNF5Guid as Guid.Empty.
                    var rowsNf5Project =
                        MigrateDataSet.Information.Where(
                            Row => Row.Parameter == "LicenseID");
                    if (rowsNf5Project.Any() && !rowsNf5Project.First().IsWert1Null())
                    {
                        Guid.TryParse(rowsNf5Project.First().Wert1, out _ProjectNF5Guid);
                    }

                    // check for relationcolumntitles
                    var rowsTracks =
                        MigrateDataSet.Information.Where(
                            Row => Row.Parameter == "RelTrackNames");
                    // Relation column titles come from RelTrackNames as a comma list. For example,
                    // "Claim, Defence,,Notes" gives Claim, Defence and Notes, because empty
                    // entries are dropped and each title is trimmed. Only when that row exists but
                    // is null or blank does RelTracks' Wert3 give a count n, which produces n
                    // generated titles numbered 1 to n. With no RelTrackNames row at all, the list
                    // stays empty.
                    var relationColumnNameList = new List<string>();
                    if (rowsTracks.Any())
                    {
                        if (!rowsTracks.First().IsWert1Null() &&
                                   !string.IsNullOrWhiteSpace(rowsTracks.First().Wert1))
                        {
                            foreach (var title in
                                rowsTracks.First().Wert1.Split(new[] { ',' },
                                    StringSplitOptions.RemoveEmptyEntries))
                            {
                                relationColumnNameList.Add(title.Trim());
                            }
                        }
                        else
                        {
                            var relationColumnNameListRows =
                                MigrateDataSet.Information.Where(
                                    Row => Row.Parameter == "RelTracks");
                            if (relationColumnNameListRows.Any() &&
                                       !relationColumnNameListRows.First().IsWert3Null())
                            {
                                for (var i = 1;
                                     i <= relationColumnNameListRows.First().Wert3;
                                     i++)
                                {
                                    relationColumnNameList.Add(
                                        string.Format(
                                            Elvobex.Tools.Strings.
                                            NFMigrationManager_MigrateNf5_Relationsspalte__0_,
                                            i));
                                }
                            }
                        }
                    }

                    // Documents are collected here and saved only after the tree is complete. They
                    // are keyed by DocID for NF5 and by the resolved file path for NF4, so each
                    // file becomes one document however many rows attach it.
                    _CancelSource.Token.ThrowIfCancellationRequested();
                    var documentList = new Dictionary<int, NFDocument>();
                    var documentListNf4 = new Dictionary<string, NFDocument>();
                    // The project gets its new ID from GetInstance, and ExternalId2 keeps the
                    // source's LicenseID GUID as text. The root's old ID is mapped to the project,
                    // so links and hyperlinks that target the root node resolve to the project.
                    var migratedProject = NFProject.GetInstance();
                    migratedProject.Title = ProjectName;
                    migratedProject.ExternalId2 = _ProjectNF5Guid.ToString();
                    _IdToDomainObjectGuidMap.Add(id, migratedProject.Id);
                    _IdToDomainObjectTypeMap.Add(id, NFDomainObjectType.Project);

                    // A files base path switches the project to keeping its files in the file
                    // system at that path, and the folder is created before anything is saved.
                    if (!string.IsNullOrWhiteSpace(FilesBasePath))
                    {
                        migratedProject.FilesInFilesystem = true;
                        migratedProject.FileWorkspacePath = FilesBasePath;
                        ZlpIOHelper.CreateDirectory(FilesBasePath);
                    }

                    _CancelSource.Token.ThrowIfCancellationRequested();
                    // One user-defined project relation column is added per title, with categories
                    // cycling from RelationColumn_2 to RelationColumn_10. Twelve titles therefore
                    // get 2 to 10 and then 2, 3 and 4. Without titles, a single default column is
                    // added. Every structure node below receives its own columns built the same
                    // way.
                    if (relationColumnNameList.Count > 0)
                    {
                        var i = 2;
                        foreach (string title in relationColumnNameList)
                        {
                            var relationColumn =
                                NFRelationColumn.GetInstance(migratedProject.Id,
                                                             NFRelationColumnType.UserDefined);
                            relationColumn.Title = title;
                            relationColumn.Category = "RelationColumn_" + i.ToString(CultureInfo.InvariantCulture);
                            migratedProject.AddRelationColumn(relationColumn);
                            i++;
                            if (i > 10)
                            {
                                i = 2;
                            }
                        }
                    }
                    else
                    {
                        var relationColumn =
                            NFRelationColumn.GetInstance(migratedProject.Id,
                                                         NFRelationColumnType.Default);
                        migratedProject.AddRelationColumn(relationColumn);
                    }

                    // The project receives an empty annotation of its own before it is saved.
                    migratedProject.AddAnnotation(NFAnnotation.GetInstance(migratedProject.Id));
                   
                    // Only a Saved result lets the walk continue. Any other result skips
                    // everything below, so ProjectGuid stays unset and no nodes are created.
                    NFSaveResult result = RepositoryService.SaveProject(ImportDefinition.EnginePostfix,
                                                     ImportDefinition.RepositoryGuid,
                                                     migratedProject);

                    // Every twentieth save appends a dot to the protocol. The counter is shared by
                    // the project, nodes and list items, so the dots follow the total number of
                    // saves.
                    _ProgressCounter++;
                    if (_ProgressCounter % 20 == 0)
                    {
                        EventAggregator.GetEvent<NFProtocolAppendTextEvent>().
                            Publish(".");
                    }

                    if (result == NFSaveResult.Saved)
                    {
                        if (CommonInfrastructureService.TraceCategory == TracingType.Trace.ToString())
                        {
                            LogWriter.Write(String.Format("Depth: {0} Project Title: {1}", _RecursionDepth,
                                                        migratedProject.Title), "General");
                        }

                        // add structure nodes
                        var migratedStructureNodesDataSet = new NFMigrateDataSet();
                        // Loads the root's direct children ordered by ID. Every one of them
                        // becomes a structure node, whatever its StructElem or ListElem flag says.
                        var adapterNf5Items =
                            new OleDbDataAdapter(new OleDbCommand(
                                                     _SqlBaseDataQuery1 +
                                                     string.Format(
                                                         "WHERE Nodes.ParentID = {0}",
                                                         id) + _SqlBaseDataQuery2,
                                                     _Connection));
                        adapterNf5Items.Fill(migratedStructureNodesDataSet, "MigrateData");
                        var itemRows = migratedStructureNodesDataSet.MigrateData.Select();
                        if (itemRows.Any())
                        {
                            // Raises the depth once for the whole top level before its children
                            // are walked.
                            _RecursionDepth++;
                            foreach (
                                NFMigrateDataSet.MigrateDataRow dataRow in
                                    itemRows)
                            {
                                _CancelSource.Token.ThrowIfCancellationRequested();
                                var migrateDataRow = dataRow;
                                var migratedStructureNode =
                                    NFStructureNode.GetInstance(migratedProject.Id);
                                // Each node gets a COMB GUID, and its old ID is kept as a string
                                // in ExternalId2Type. Both maps then record the old ID.
                                // Dictionary.Add throws on an ID that is already mapped, and at
                                // this level only the method's outer handler catches that.
                                migratedStructureNode.Id = CreateGuidComb();
                                migratedStructureNode.ExternalId2Type = dataRow.ID.ToString();
                                _IdToDomainObjectGuidMap.Add(
                                    dataRow.ID,
                                    migratedStructureNode.Id);
                                _IdToDomainObjectTypeMap.Add(
                                    dataRow.ID, NFDomainObjectType.StructureNode);

                                // A row whose item GUID appears in SyncGroups is one of several
                                // copies. The group GUID is that item GUID, so all copies share
                                // one SyncGroup. The GUID is quoted into a DataTable filter
                                // expression.
                                var syncDataRow = migrateDataRow;
                                var syncDataRows =
                                    MigrateDataSet.SyncGroups.Select(
                                        string.Format(
                                            "SyncGroupGuid = '{0}'",
                                            syncDataRow.GUID));
                                if (syncDataRows.Any())
                                {
                                    migratedStructureNode.SyncGroup =
                                        ((NFMigrateDataSet.SyncGroupsRow)syncDataRows.First()).
                                            SyncGroupGuid;
                                }

                                // A non-fertile row with a Target of the form key=number is a
                                // link. Target "node=1234" gives linkId 1234, and if a row with ID
                                // 1234 exists, the new node is recorded against that ID for
                                // resolution after the walk. dataFilled is set whenever the number
                                // parses, even if no such row exists. Text without "=", or with a
                                // non-numeric remainder after the first "=", is not treated as a
                                // link.
                                var dataFilled = false;
                                if (!dataRow.IsFertileNull() && !dataRow.Fertile &&
                                           !dataRow.IsTargetNull())
                                {
                                    try
                                    {
                                        int linkId = 0;
                                        if (dataRow.Target.IndexOf("=", StringComparison.InvariantCultureIgnoreCase) >= 0 &&
                                            int.TryParse(dataRow.Target.Substring(dataRow.Target.IndexOf("=", StringComparison.InvariantCultureIgnoreCase) + 1), out linkId))
                                        {
                                            var linkMigratedStructureNodesDataSet =
                                                new NFMigrateDataSet();
                                            var linkAdapterNf5Items =
                                                new OleDbDataAdapter(
                                                    new OleDbCommand(_SqlBaseDataQuery1 +
                                                                     string.Format("WHERE ID = {0}", linkId) +
                                                                     _SqlBaseDataQuery2,
                                                                     _Connection));
                                            linkAdapterNf5Items.Fill(
                                                linkMigratedStructureNodesDataSet,
                                                "MigrateData");
                                            var linktemRows =
                                                linkMigratedStructureNodesDataSet.MigrateData.
                                                    Select();
                                            if (linktemRows.Any())
                                            {
                                                _StructureNodeLinksMap.Add(
                                                    migratedStructureNode,
                                                    ((NFMigrateDataSet.MigrateDataRow)
                                                     linktemRows.First()).ID);
                                            }

                                            dataFilled = true;
                                        }
                                    }
                                    catch (Exception exception)
                                    {
                                        NFDebugTools.WriteTextToFile(
                                            InfrastructureClientService.
                                                GetCompleteExceptionText(exception),
                                            "ExceptionInNF5Migration.txt");
                                        Result.ResultCode =
                                            NFMigrationResultCode.Error;
                                        Result.ErrorMessage = Result.ErrorMessage +
                                                              InfrastructureClientService
                                                                  .GetCompleteExceptionText(
                                                                      exception) +
                                                              Environment.NewLine;
                                    }
                                }

                                // Source positions come in steps of ten, so Pos 30 becomes sort
                                // index 4. Rows whose Pos divided by ten is negative keep their
                                // default sort index.
                                if (!dataRow.IsPosNull() && dataRow.Pos / 10 >= 0)
                                {
                                    migratedStructureNode.SortIndex =
                                        (dataRow.Pos / 10) + 1;
                                }

                                // Link rows skip title and date. For other rows, ReferencedOn is
                                // set to null explicitly when the source has no RefDate.
                                if (!dataFilled)
                                {
                                    if (!dataRow.IsTitleNull())
                                    {
                                        migratedStructureNode.Title = dataRow.Title;
                                    }

                                    if (!dataRow.IsRefDateNull())
                                    {
                                        migratedStructureNode.ReferencedOn = dataRow.RefDate;
                                    }
                                    else
                                    {
                                        migratedStructureNode.ReferencedOn = null;
                                    }
                                }

                                // LastWriter is split at the first "@". "editor@WS1" gives
                                // UpdatedBy "editor" and UpdatedAt "WS1". Values without "@" leave
                                // both fields untouched.
                                if (!dataRow.IsLastWriterNull() &&
                                    dataRow.LastWriter.IndexOf("@") >= 0)
                                {
                                    migratedStructureNode.UpdatedAt =
                                        dataRow.LastWriter.Substring(
                                            dataRow.LastWriter.IndexOf("@") + 1);
                                    migratedStructureNode.UpdatedBy =
                                        dataRow.LastWriter.Substring(0,
                                                                     dataRow.LastWriter.
                                                                         IndexOf("@"));
                                }

                                if (!dataRow.IsLastWriteDateNull())
                                {
                                    migratedStructureNode.UpdatedOn = dataRow.LastWriteDate;
                                }

                                // The category starts as the standard one and is replaced by the
                                // NodeType mapping when a NodeType is present. AddAndLinkDocument,
                                // which runs later, overwrites it again for rows with a file, a
                                // web attachment or a hyperlink.
                                migratedStructureNode.Category = "StructureNode_Standard";
                                if (!dataRow.IsNodeTypeNull())
                                {
                                    migratedStructureNode.Category = GetCategoryNameByNodeTypeNumber(dataRow.NodeType);
                                }

                                // Each top-level node gets its own relation columns, built with
                                // the same title list and the same 2 to 10 category cycle as the
                                // project.
                                if (relationColumnNameList.Count > 0)
                                {
                                    var i = 2;
                                    foreach (string title in relationColumnNameList)
                                    {
                                        var relationColumn =
                                            NFRelationColumn.GetInstance(migratedProject.Id,
                                                                         NFRelationColumnType.
                                                                             UserDefined);
                                        relationColumn.Title = title;
                                        relationColumn.Category = "RelationColumn_" + i.ToString(CultureInfo.InvariantCulture);
                                        migratedStructureNode.AddRelationColumn(
                                            relationColumn);
                                        i++;
                                        if (i > 10)
                                        {
                                            i = 2;
                                        }
                                    }
                                }
                                else
                                {
                                    var relationColumn =
                                        NFRelationColumn.GetInstance(migratedProject.Id,
                                                                     NFRelationColumnType.
                                                                         Default);
                                    migratedStructureNode.AddRelationColumn(relationColumn);
                                }

                                // Text becomes an annotation only for TextFormat 0, 1 or 3 and
                                // only when it is not blank. Text starting with {\rtf goes through
                                // the rich-text manager from application/rtf to application/nfrtf;
                                // anything else is treated as HTML and converted to RTF. Each
                                // annotation is also kept in _Annotations for the hyperlink pass.
                                if (!dataRow.IsTextFormatNull() && !dataRow.IsTextNull() &&
                                    !string.IsNullOrWhiteSpace(dataRow.Text))
                                {
                                    if (dataRow.TextFormat == 0 || dataRow.TextFormat == 1 ||
                                        dataRow.TextFormat == 3)
                                    {
                                        var annotation =
                                            NFAnnotation.GetInstance(migratedProject.Id);
                                        if (dataRow.Text.StartsWith(@"{\rtf"))
                                        {
                                            annotation.ContentText =
                                                RichTextManager.ConvertTextFormatAsText(
                                                    "application/rtf",
                                                    "application/nfrtf",
                                                    dataRow.Text);
                                        }
                                        else
                                        {
                                            annotation.ContentText =
                                                NFTextConverter.ConvertToRtf(
                                                    "text/html",
                                                    dataRow.Text);
                                        }
                                        _Annotations.Add(annotation);
                                        migratedStructureNode.AddAnnotation(annotation);
                                    }
                                }

                                // link document
                                AddAndLinkDocument(ImportDefinition, migratedProject,
                                                                  dataRow,
                                                                  ProjectPath, FilesBasePath,
                                                                  migratedStructureNode, null,
                                                                  documentList, documentListNf4, ref Result);

                                // save structure node
                                try
                                {
                                    // The node is saved with its columns, annotation and
                                    // attachments. Only a Saved result leads to migrating its
                                    // children, and the child call receives relation row index 0,
                                    // which makes it the call that renumbers relation rows.
                                    migratedStructureNode.ProjectId = migratedProject.Id;
                                    NFSaveResult resultNode = RepositoryService.SaveStructureNode(
                                        ImportDefinition.EnginePostfix,
                                        ImportDefinition.RepositoryGuid,
                                        migratedStructureNode, true, null, false, false);

                                    _ProgressCounter++;
                                    if (_ProgressCounter%20 == 0)
                                    {
                                        EventAggregator.GetEvent
                                            <NFProtocolAppendTextEvent>().Publish(
                                                ".");
                                    }

                                    if (CommonInfrastructureService.TraceCategory ==
                                        TracingType.Trace.ToString())
                                    {
                                        LogWriter.Write(String.Format("Depth: {0} StructureNode Title: {1}",
                                                        _RecursionDepth,
                                                        migratedStructureNode.Title),
                                                    "General");
                                    }

                                    // After saving, the first annotation's back-reference to the
                                    // node is cleared. The copy held in _Annotations therefore no
                                    // longer points at the node that is disposed below.
                                    if (migratedStructureNode.Annotations.Any())
                                    {
                                        migratedStructureNode.Annotations[0].StructureNode
                                            = null;
                                    }

                                    // add descendants
                                    if (resultNode == NFSaveResult.Saved)
                                    {
                                        AddDescendants(ImportDefinition, MigrateDataSet,
                                                                        migratedProject,
                                                                        relationColumnNameList,
                                                                        ProjectPath, FilesBasePath,
                                                                        dataRow,
                                                                        migratedStructureNode,
                                                                        documentList,
                                                                        documentListNf4, 0,
                                                                        ref Result);
                                    }
                                }
                                catch (Exception exception)
                                {
                                    // Save or descendant failures of one top-level node are
                                    // recorded, and the loop moves on to the next sibling. A
                                    // cancellation rethrown by the recursion also lands here and
                                    // is recorded as error text; the next cancellation check
                                    // outside this block then throws it again.
                                    NFDebugTools.WriteTextToFile(
                                        InfrastructureClientService.
                                            GetCompleteExceptionText(exception),
                                        "ExceptionInNF5Migration.txt");
                                    Result.ResultCode = NFMigrationResultCode.Error;
                                    Result.ErrorMessage = Result.ErrorMessage +
                                                          InfrastructureClientService.
                                                              GetCompleteExceptionText(
                                                                  exception) +
                                                          Environment.NewLine;
                                }
                                // The node is disposed once its subtree is done. A collection is
                                // forced every thousand nodes, counted before the increment.
                                migratedStructureNode.Dispose();
                                if (_StructureNodeCounter % 1000 == 0)
                                {
                                    GC.Collect();
                                }
                                _StructureNodeCounter++;
                            }
                        }
                        // Collects garbage and pumps messages once the tree walk is finished and
                        // before the resolution passes start.
                        GC.Collect();
                        System.Windows.Forms.Application.DoEvents();
                        
                        // project complete
                        _CancelSource.Token.ThrowIfCancellationRequested();
                        if(CommonInfrastructureService.TraceCategory == TracingType.Trace.ToString())
                        {
                            LogWriter.Write(String.Format("Before Links Processing..."), "General");
                        }
                        
                        // linked nodes
                        if(_StructureNodeLinksMap.Any())
                        {
                            // Each collected node gets LinkedToId set to the new GUID of its old
                            // target ID and is marked modified. Pairs whose target was never
                            // migrated are left unchanged, but every key is still passed to the
                            // batch save.
                            foreach (var linkPair in _StructureNodeLinksMap)
                            {
                                if(_IdToDomainObjectGuidMap.ContainsKey(linkPair.Value))
                                {
                                    linkPair.Key.LinkedToId = _IdToDomainObjectGuidMap[linkPair.Value];
                                    linkPair.Key.Modified(true);
                                }
                            }
                            RepositoryService.SaveStructureNodes(ImportDefinition.EnginePostfix,
                                                                 ImportDefinition.RepositoryGuid,
                                                                 migratedProject.Id, _StructureNodeLinksMap.Keys);
                        }
                        
                        // linked listitems
                        if (_ListItemLinksMap.Any())
                        {
                            // List item links are resolved the same way and saved in one batch.
                            // Unlike the node batch, this call takes no project ID.
                            foreach (var linkPair in _ListItemLinksMap)
                            {
                                if (_IdToDomainObjectGuidMap.ContainsKey(linkPair.Value))
                                {
                                    linkPair.Key.LinkedToId = _IdToDomainObjectGuidMap[linkPair.Value];
                                    linkPair.Key.Modified(true);
                                }
                            }
                            RepositoryService.SaveListItems(ImportDefinition.EnginePostfix,
                                                            ImportDefinition.RepositoryGuid,
                                                            _ListItemLinksMap.Keys);
                        }

                        // save annotations
                        if (CommonInfrastructureService.TraceCategory == TracingType.Trace.ToString())
                        {
                            LogWriter.Write(String.Format("Before Annotation Processing..."), "General");
                        }
                        
                        EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().
                            Publish(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000050);
                        // Each annotation is detached from the project, node, relation column and
                        // list item it was created with before its text is examined.
                        foreach (var annotation in _Annotations)
                        {
                            annotation.Project = null;
                            annotation.StructureNode = null;
                            annotation.RelationColumn = null;
                            annotation.ListItem = null;

                            // Scans the RTF for HYPERLINK targets starting with norm:struct=.
                            // listPos+11 is the first character after HYPERLINK and the opening
                            // quote, and the closing quote is searched from listPos+13. For
                            // HYPERLINK "norm:struct=a&node=57", the substring is
                            // norm:struct=a&node=57, and the text after node= gives old ID 57.
                            var listPos = annotation.ContentText.IndexOf("HYPERLINK \"norm:struct=",
                                StringComparison.InvariantCultureIgnoreCase);
                            var updateNeeded = false;
                            while (listPos >= 0)
                            {
                                var linkEndPos = annotation.ContentText.IndexOf("\"",
                                        listPos + 13,
                                        StringComparison.InvariantCultureIgnoreCase);
                                // A missing closing quote makes IndexOf return -1, which ends the
                                // scan of this annotation.
                                if(linkEndPos <= listPos)
                                {
                                    break;
                                }
                                var linkSubstring = annotation.ContentText.Substring(listPos + 11, linkEndPos - listPos - 11);
                                var nodePos = linkSubstring.IndexOf("node=",
                                        StringComparison.InvariantCultureIgnoreCase);
                                // Everything after node= must parse as a whole number. "node=57&x"
                                // fails to parse, leaves oldid at 0 and ends the scan.
                                if(nodePos >= 0)
                                {
                                    var oldid = 0;
                                    try { oldid = int.Parse(linkSubstring.Substring(nodePos + 5)); } catch { }
                                    // An ID that does not parse, or that was never migrated, stops
                                    // the scan of this annotation entirely, so later links in the
                                    // same text stay as they are.
                                    if(oldid == 0 || !_IdToDomainObjectGuidMap.ContainsKey(oldid))
                                    {
                                        break;
                                    }
                                    // The target is loaded from the repository by its new GUID and
                                    // object type. If it is found, the text between the quotes is
                                    // replaced: the prefix up to and including the opening quote,
                                    // then the generated hyperlink, then the rest starting at the
                                    // closing quote.
                                    var linkObject = RepositoryService.
                                                     GetDomainObject(
                                                         ImportDefinition.
                                                             EnginePostfix,
                                                         ImportDefinition.
                                                             RepositoryGuid,
                                                         _IdToDomainObjectGuidMap[
                                                             oldid],
                                                         _IdToDomainObjectTypeMap[
                                                             oldid],
                                                         false);
                                    if(linkObject != null)
                                    {
                                    annotation.ContentText = string.Format(
                                        "{0}{1}{2}",
                                        annotation.ContentText.Substring(0, listPos + 11),
                                        NFHyperlinkTools.GetHyperlink(_Repository, linkObject, false),
                                        annotation.ContentText.Substring(linkEndPos));
                                    }
                                    // updateNeeded is set even when the target object was not
                                    // found, so such an annotation is still saved as modified.
                                    updateNeeded = true;
                                }
                                // Searching from listPos+1 moves past the link just handled. A
                                // replacement changes the text length only after listPos, so the
                                // next match still lies beyond it.
                                listPos = annotation.ContentText.IndexOf("HYPERLINK \"norm:struct=",
                                listPos + 1,
                                StringComparison.InvariantCultureIgnoreCase);
                            }
                            // An annotation is saved only if at least one link in it was handled.
                            // A save failure sets Error and appends only the exception message,
                            // not the full text.
                            if (updateNeeded)
                            {
                                annotation.State = NFEntityState.Modified;
                                try
                                {
                                    RepositoryService.SaveAnnotation(
                                        ImportDefinition.EnginePostfix,
                                        ImportDefinition.RepositoryGuid,
                                        annotation);
                                }
                                catch (Exception exception)
                                {
                                    Result.ResultCode =
                                        NFMigrationResultCode.Error;
                                    Result.ErrorMessage = Result.ErrorMessage +
                                                          exception.Message +
                                                          Environment.NewLine;
                                }
                            }
                            // The content is dropped and the annotation disposed right after
                            // processing. A collection is forced every 500 annotations, counted
                            // before the increment.
                            annotation.ContentText = "";
                            if (_AnnotationCounter % 500 == 0)
                            {
                                GC.Collect();
                            }
                            _AnnotationCounter++;
                            annotation.Dispose();
                        }
                        _Annotations.Clear();
                        
                        if (CommonInfrastructureService.TraceCategory == TracingType.Trace.ToString())
                        {
                            LogWriter.Write(String.Format("After Annotation Processing..."), "General");
                        }
                    	
                        System.Windows.Forms.Application.DoEvents();
                        GC.Collect();

                        // canceled?
                        if (_CancelSource.IsCancellationRequested)
                        {
                            // A cancellation noticed here asks the repository service to delete
                            // the partly migrated project before throwing. Cancellations caught by
                            // earlier checks throw without this deletion.
                            RepositoryService.DeleteProject(
                                ImportDefinition.EnginePostfix,
                                ImportDefinition.RepositoryGuid,
                                migratedProject.Id);
                            _CancelSource.Token.ThrowIfCancellationRequested();
                        }

                        // save documents
                        if (CommonInfrastructureService.TraceCategory == TracingType.Trace.ToString())
                        {
                            LogWriter.Write(String.Format("Before Document Processing..."), "General");
                        }
                        
                        // Progress restarts for documents, which print one dot per ten.
                        _ProgressCounter = 0;
                        // NF4 documents come from the path-keyed dictionary and NF5 ones from the
                        // DocID-keyed dictionary. The two loops below are otherwise identical.
                        if (_Nf4)
                        {
                            EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().
                            Publish(string.Format(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000051, documentListNf4.Values.Count));
                            foreach (NFDocument document in documentListNf4.Values)
                            {
                                // Each document iteration checks for cancellation first and, if
                                // one was requested, deletes the project the same way as above.
                                if (_CancelSource.IsCancellationRequested)
                                {
                                    RepositoryService.DeleteProject(
                                        ImportDefinition.EnginePostfix,
                                        ImportDefinition.RepositoryGuid,
                                        migratedProject.Id);
                                    _CancelSource.Token.ThrowIfCancellationRequested();
                                }
                                
                                try
                                {
                                    // A document is uploaded only after a successful save, and
                                    // only when its first file is flagged ForceUpload. A failed
                                    // upload writes a protocol line with the file name and
                                    // extension, and the loop continues.
                                    if (RepositoryService.SaveDocument(ImportDefinition.EnginePostfix,
                                        ImportDefinition.RepositoryGuid, document)
                                            == NFSaveResult.Saved)
                                    {
                                        if (document.Files.Count > 0 &&
                                            document.Files[0].ForceUpload)
                                        {
                                            if (!DocumentService.Upload(
                                            ImportDefinition.EnginePostfix,
                                            ImportDefinition.RepositoryGuid,
                                            migratedProject.Id,
                                            document))
                                            {
                                                EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().
                                                Publish(string.Format(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000052,document.Files[0].Name,
                                            document.Files[0].Extension));
                                            }
                                        }
                                    }
                                    _ProgressCounter++;
                                    if (_ProgressCounter % 10 == 0)
                                    {
                                        EventAggregator.GetEvent
                                            <NFProtocolAppendTextEvent>().
                                            Publish(".");
                                    }
                                }
                                catch (Exception exception)
                                {
                                    // A failing document is logged, sets the result code to Error
                                    // and appends the exception text. The remaining documents are
                                    // still saved.
                                    NFDebugTools.WriteTextToFile(
                                        InfrastructureClientService.
                                            GetCompleteExceptionText(exception),
                                        "ExceptionInNF5Migration.txt");
                                    Result.ResultCode = NFMigrationResultCode.Error;
                                    Result.ErrorMessage = Result.ErrorMessage +
                                                          InfrastructureClientService.
                                                              GetCompleteExceptionText(
                                                                  exception) +
                                                          Environment.NewLine;
                                }
                                // Messages are pumped and the document disposed after each
                                // attempt, whether it succeeded or not.
                                System.Windows.Forms.Application.DoEvents();
                                document.Dispose();
                            }
                        }
                        else
                        {
                            EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().
                            Publish(string.Format(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000051, documentList.Values.Count));
                            // The NF5 document loop: same cancellation, save, upload and progress
                            // handling as the NF4 loop above.
                            foreach (NFDocument document in documentList.Values)
                            {
                                if (_CancelSource.IsCancellationRequested)
                                {
                                    RepositoryService.DeleteProject(
                                        ImportDefinition.EnginePostfix,
                                        ImportDefinition.RepositoryGuid,
                                        migratedProject.Id);
                                    _CancelSource.Token.ThrowIfCancellationRequested();
                                }

                                try
                                {
                                    if (RepositoryService.SaveDocument(ImportDefinition.EnginePostfix,
                                            ImportDefinition.RepositoryGuid, document)
                                                == NFSaveResult.Saved)
                                    {
                                        if (document.Files.Count > 0 &&
                                            document.Files[0].ForceUpload)
                                        {
                                            if (!DocumentService.Upload(
                                            ImportDefinition.EnginePostfix,
                                            ImportDefinition.RepositoryGuid,
                                            migratedProject.Id,
                                            document))
                                            {
                                                EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().
                                                Publish(string.Format(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000052,document.Files[0].Name,
                                            document.Files[0].Extension));
                                            }
                                        }
                                    }
                                    _ProgressCounter++;
                                    if (_ProgressCounter % 10 == 0)
                                    {
                                        EventAggregator.GetEvent
                                            <NFProtocolAppendTextEvent>().
                                            Publish(".");
                                    }
                                }
                                catch (Exception exception)
                                {
                                    NFDebugTools.WriteTextToFile(
                                        InfrastructureClientService.
                                            GetCompleteExceptionText(exception),
                                        "ExceptionInNF5Migration.txt");
                                    Result.ResultCode = NFMigrationResultCode.Error;
                                    Result.ErrorMessage = Result.ErrorMessage +
                                                          InfrastructureClientService.
                                                              GetCompleteExceptionText(
                                                                  exception) +
                                                          Environment.NewLine;
                                }
                                System.Windows.Forms.Application.DoEvents();
                                document.Dispose();
                            }
                        }
                        GC.Collect();
                        
                        if (CommonInfrastructureService.TraceCategory == TracingType.Trace.ToString())
                        {
                            LogWriter.Write(String.Format("After Document Processing..."), "General");
                        }
                    	
                        if (CommonInfrastructureService.TraceCategory == TracingType.Trace.ToString())
                        {
                            LogWriter.Write(String.Format("Before Hyperlink Processing..."), "General");
                        }

                        // process internal hyperlinks
                        if (_InternalHyperlinks)
                        {
                            // Resolves internal hyperlink placeholders now that every node exists.
                            // The project is reloaded, and each flagged object's ExternalId1,
                            // which holds the old target ID, is looked up in the ID map.
                            EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().
                                Publish(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000053);

                            // Loads the saved project so that FindDomainObject can locate both the
                            // flagged objects and their targets by GUID.
                            NFProject project =
                                RepositoryService.GetProjectQuick(
                                    ImportDefinition.EnginePostfix,
                                    ImportDefinition.RepositoryGuid,
                                    migratedProject.Id, true, true, false, false);

                            foreach (Guid internalHyperlinkGuid in _InternalHyperlinkGuids)
                            {
                                NFDomainObject obj = null;
                                // Objects not found in the reloaded project, or whose old ID has
                                // no mapping, keep their placeholder hyperlink and ExternalId1.
                                if (project.FindDomainObject(internalHyperlinkGuid, out obj))
                                {
                                    if (obj is NFStructureNode)
                                    {
                                        var structureNode = obj as NFStructureNode;
                                        int nf5Id = 0;
                                        if (int.TryParse(structureNode.ExternalId1, out nf5Id) &&
                                            _IdToDomainObjectGuidMap.ContainsKey(nf5Id))
                                        {
                                            NFDomainObject hyperlinkToObject = null;
                                            if (project.FindDomainObject(
                                                _IdToDomainObjectGuidMap[nf5Id],
                                                out hyperlinkToObject) && hyperlinkToObject != null)
                                            {
                                                // The placeholder becomes a generated hyperlink to
                                                // the target, ExternalId1 is cleared, and the node
                                                // is marked modified and saved again.
                                                structureNode.Hyperlink = NFHyperlinkTools.GetHyperlink
                                                    (_Repository, hyperlinkToObject, false);
                                                structureNode.ExternalId1 = "";

                                                structureNode.Modified(true);
                                                RepositoryService.SaveStructureNode(
                                                    ImportDefinition.EnginePostfix,
                                                    ImportDefinition.RepositoryGuid,
                                                    structureNode, false, null, false, false);
                                            }
                                        }
                                    }
                                    else if (obj is NFListItem)
                                    {
                                        // List items are resolved the same way and saved through
                                        // SaveListItem.
                                        var listItem = obj as NFListItem;
                                        int nf5Id = 0;
                                        if (int.TryParse(listItem.ExternalId1, out nf5Id) &&
                                            _IdToDomainObjectGuidMap.ContainsKey(nf5Id))
                                        {
                                            NFDomainObject hyperlinkToObject = null;
                                            if (project.FindDomainObject(
                                                _IdToDomainObjectGuidMap[nf5Id],
                                                out hyperlinkToObject) && hyperlinkToObject != null)
                                            {
                                                listItem.Hyperlink = NFHyperlinkTools.GetHyperlink
                                                (_Repository, hyperlinkToObject, false);
                                                listItem.ExternalId1 = "";

                                                listItem.Modified(true);
                                                RepositoryService.SaveListItem(
                                                    ImportDefinition.EnginePostfix,
                                                    ImportDefinition.RepositoryGuid,
                                                    listItem, false, null, false, false);
                                            }
                                        }
                                    }
                                }
                            }
                            // Releases the reloaded project once all placeholders have been
                            // handled.
                            project.Dispose();
                            project = null;
                        }

                        if (CommonInfrastructureService.TraceCategory == TracingType.Trace.ToString())
                        {
                            LogWriter.Write(String.Format("After Hyperlink Processing..."), "General");
                        }
                        
                        // ProjectGuid is set only after all earlier stages. A failure before this
                        // point leaves it unset.
                        Result.ProjectGuid = migratedProject.Id;
                        // Reopens the repositories through the repository service, using the
                        // engine postfix of the repository passed to Initialize, before the index
                        // is rebuilt.
                        RepositoryService.ReOpenSqlCeRepositories(_Repository.EnginePostfix, false);
                        
                        if (CommonInfrastructureService.TraceCategory == TracingType.Trace.ToString())
                        {
                            LogWriter.Write(String.Format("Before Fulltext Index Processing..."), "General");
                        }					
                        EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().
                            Publish(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000054);
                        // Rebuilds the full-text index for the new project through the search
                        // service.
                        FulltextSearchService.UpdateIndexForProject(ImportDefinition.EnginePostfix, _Repository,
                                                                    migratedProject.Id, true, true);
                        if (CommonInfrastructureService.TraceCategory == TracingType.Trace.ToString())
                        {
                            LogWriter.Write(String.Format("After Fulltext Index Processing..."), "General");
                        }					
                    }
                }
            }
            catch (Exception ex)
            {
                // Cancellations pass through without a debug file. Other exceptions are written to
                // a file, and both kinds are rethrown to MigrateFromVersion4Or5DoWork, which sets
                // the result code.
                if (!(ex is OperationCanceledException))
                {
                    NFDebugTools.WriteTextToFile(InfrastructureClientService.GetCompleteExceptionText(ex), "NF5Migration_MigrateNf5.txt");
                }
                throw;
            }
        }

        /// <summary>
        /// Attaches what a row refers to. A file under the project directory becomes a shared
        /// document with a per-row attachment, and the System column can add a web attachment or an
        /// internal or external hyperlink placeholder. The attachment goes to StructureNode if it
        /// is set, otherwise to ListItem. Documents are not saved here; they are collected in the
        /// two dictionaries for Migrate to save later.
        /// </summary>
        private void AddAndLinkDocument(NFImportDefinition ImportDefinition,
                                        NFProject Project,
                                        NFMigrateDataSet.MigrateDataRow DataRow,
                                        string ProjectPath,
                                        string FilesBasePath,
                                        NFStructureNode StructureNode,
                                        NFListItem ListItem,
                                        IDictionary<int, NFDocument> DocumentList,
                                        IDictionary<string, NFDocument> DocumentListNf4,
                                        ref NFMigrationResult Result)
        {
            try
            {
                using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
                {
                    _CancelSource.Token.ThrowIfCancellationRequested();
                    NFDocument document = null;
                    // NF5 rows need a DocID. NF4 rows have no such column, so _Nf4 stands in for
                    // it. A null or blank Path means the row has no file.
                    if ((_Nf4 || !DataRow.IsDocIDNull()) && !DataRow.IsPathNull() &&
                        !string.IsNullOrWhiteSpace(DataRow.Path))
                    {
                        // Paths are relative to the source's folder. With folder D:\Import and
                        // Path Docs\Letter.pdf, D:\Import\Docs\Letter.pdf is tried first; if that
                        // does not exist, D:\Import\Letter.pdf is tried next.
                        string filename = ZlpPathHelper.Combine(ProjectPath, DataRow.Path);
                        // Keeps the first candidate, so that path is the one reported as not found
                        // even when the fallback was tried.
                        string missingFilename = filename;
                        if (!ZlpIOHelper.FileExists(filename))
                        {
                            int index = DataRow.Path.LastIndexOf(@"\", StringComparison.Ordinal);
                            if (index >= 0)
                            {
                                filename = ZlpPathHelper.Combine(ProjectPath,
                                                                    DataRow.Path.Substring(index + 1));
                            }
                        }
                        if (ZlpIOHelper.FileExists(filename))
                        {
                            var fileInfo = new ZlpFileInfo(filename);
                            // Refreshes the cached file data before it is used for the upload
                            // check and the file instance.
                            fileInfo.Refresh();
                            if (_Nf4)
                            {
                                // NF4 de-duplicates by the resolved full path, so rows pointing at
                                // the same file share one document.
                                if (!DocumentListNf4.ContainsKey(filename))
                                {
                                    // FileUploadNeccessary decides whether the file must be stored
                                    // and can return an existing document through ref. True with
                                    // no document creates a new file and a document titled with
                                    // the file name, tied to the project when files live in the
                                    // file system. True with a document refreshes that document's
                                    // first file from disk. Whatever results, including null, is
                                    // cached under the path.
                                    if (RepositoryService.FileUploadNeccessary(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid, fileInfo, Project.Id, Project.FileWorkspacePath, ref document))
                                    {
                                        if (document == null)
                                        {
                                            var file = NFFile.GetInstance(fileInfo, true, Project.FilesInFilesystem, ProjectPath);
                                            if (Project.FilesInFilesystem)
                                            {
                                                file.MyProjectId = Project.Id;
                                            }
                                            document = NFDocument.GetInstance();
                                            document.Title = fileInfo.Name;
                                            if (Project.FilesInFilesystem)
                                            {
                                                document.MyProjectId = Project.Id;
                                            }
                                            document.AddFile(file);
                                        }
                                        else
                                        {
                                            if (document.Files.Count > 0)
                                            {
                                                document.Files[0].Refresh(fileInfo, true, Project.FilesInFilesystem, ProjectPath);
                                            }
                                        }
                                    }

                                    DocumentListNf4.Add(filename, document);
                                }
                                else
                                {
                                    document = DocumentListNf4[filename];
                                }
                            }
                            else if (!DocumentList.ContainsKey(DataRow.DocID))
                            {
                                if (RepositoryService.FileUploadNeccessary(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid, fileInfo, Project.Id, Project.FileWorkspacePath, ref document))
                                {
                                    if (document == null)
                                    {
                                        var file = NFFile.GetInstance(fileInfo, true, Project.FilesInFilesystem, ProjectPath);
                                        if (Project.FilesInFilesystem)
                                        {
                                            file.MyProjectId = Project.Id;
                                        }
                                        document = NFDocument.GetInstance();
                                        document.Title = fileInfo.Name;
                                        if (Project.FilesInFilesystem)
                                        {
                                            document.MyProjectId = Project.Id;
                                        }
                                        document.AddFile(file);
                                    }
                                    else
                                    {
                                        if (document.Files.Count > 0)
                                        {
                                            document.Files[0].Refresh(fileInfo, true, Project.FilesInFilesystem, ProjectPath);
                                        }
                                    }
                                }

                                DocumentList.Add(DataRow.DocID, document);
                            }
                            else
                            {
                                document = DocumentList[DataRow.DocID];
                            }

                            // For every row with a document, including rows that reuse a cached
                            // one, the page count is read through the viewer and the document and
                            // its first file are marked modified.
                            if (document != null)
                            {
                                document.Files[0].PageCount = ViewerController.GetPageCount(fileInfo.FullName);
                                document.Modified(true);
                                document.Files[0].Modified(true);

                                // Each row gets its own attachment to the shared document.
                                // TargetType defaults to 0. With TargetType 1, Target is read as a
                                // page number, so "12" sets Page to 12, and a non-numeric value
                                // leaves Page as it was.
                                NFAttachment attachment =
                                    NFAttachment.GetInstance(Project.Id, document.Id);
                                if (!DataRow.IsTargetTypeNull())
                                {
                                    attachment.TargetType = DataRow.TargetType;
                                }
                                else
                                {
                                    attachment.TargetType = 0;
                                }
                                if (!DataRow.IsTargetNull())
                                {
                                    attachment.TargetValue1 = DataRow.Target;
                                    if (attachment.TargetType == 1)
                                    {
                                        try
                                        {
                                            try { attachment.Page = int.Parse(DataRow.Target); }
                                            catch { }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }

                                // The category becomes "$FILE:" followed by the file's Extension
                                // value, replacing the category set from NodeType.
                                if (StructureNode != null)
                                {
                                    StructureNode.AddAttachment(attachment);
                                    StructureNode.Category = "$FILE:" + fileInfo.Extension;
                                }
                                else if (ListItem != null)
                                {
                                    ListItem.AddAttachment(attachment);
                                    ListItem.Category = "$FILE:" + fileInfo.Extension;
                                }
                            }
                        }
                        else
                        {
                            // A file found at neither candidate path is recorded in the result
                            // rather than failing the row.
                            Result.FilenamesNotFound.Add(missingFilename);
                        }
                    }

                    // System values 0, 1 and 9 add nothing here. Other values are cast to
                    // NFAttachmentType, and only the three members below are handled; any other
                    // value is ignored.
                    if (!DataRow.IsSystemNull())
                    {
                        if (DataRow.System != 1 && DataRow.System != 9 &&
                            DataRow.System != 0)
                        {
                            switch ((NFAttachmentType)DataRow.System)
                            {
                                // Creates a web attachment whose Uri is ExternalID, when present,
                                // and sets the category to Http.
                                case NFAttachmentType.Http:
                                    {
                                        NFAttachment attachment =
                                            NFAttachment.GetInstance(
                                                Project.Id);
                                        attachment.AttachmentType =
                                            (int)NFAttachmentType.Http;
                                        if (!DataRow.IsExternalIDNull())
                                        {
                                            attachment.Uri = DataRow.ExternalID;
                                        }
                                        if (StructureNode != null)
                                        {
                                            StructureNode.AddAttachment(
                                                attachment);
                                            StructureNode.Category = "Http";
                                        }
                                        else if (ListItem != null)
                                        {
                                            ListItem.AddAttachment(attachment);
                                            ListItem.Category = "Http";
                                        }
                                        break;
                                    }
                                // The next member is handled the same way, with its own attachment
                                // type and category name.
                                case NFAttachmentType.JurisOnline:
                                    {
                                        NFAttachment attachment =
                                            NFAttachment.GetInstance(
                                                Project.Id);
                                        attachment.AttachmentType =
                                            (int)NFAttachmentType.JurisOnline;
                                        if (!DataRow.IsExternalIDNull())
                                        {
                                            attachment.Uri = DataRow.ExternalID;
                                        }
                                        if (StructureNode != null)
                                        {
                                            StructureNode.AddAttachment(
                                                attachment);
                                            StructureNode.Category = "JurisOnline";
                                        }
                                        else if (ListItem != null)
                                        {
                                            ListItem.AddAttachment(attachment);
                                            ListItem.Category = "JurisOnline";
                                        }
                                        break;
                                    }
                                case NFAttachmentType.Elvobex:
                                    // Hyperlinks require TargetType 12. ExternalID is parsed as a
                                    // GUID and compared with this source's LicenseID GUID. Equal
                                    // means the link is internal; a different non-empty GUID means
                                    // it is external.
                                    if (!DataRow.IsTargetTypeNull() &&
                                        DataRow.TargetType == 12)
                                    {
                                        var nf5ProjectLink = false;
                                        var nf5GuidFromDataRow = Guid.Empty;
                                        if (!DataRow.IsExternalIDNull())
                                        {
                                            try
                                            {
                                                Guid.TryParse(DataRow.ExternalID,
                                                              out nf5GuidFromDataRow);
                                                nf5ProjectLink = (nf5GuidFromDataRow ==
                                                                  _ProjectNF5Guid);
                                            }
                                            catch
                                            {

                                            }
                                        }

                                        // For an internal link, Target "node=812" leaves "812" in
                                        // ExternalId1 and the placeholder in Hyperlink. The
                                        // object's ID is added to _InternalHyperlinkGuids for the
                                        // final pass in Migrate.
                                        if (nf5ProjectLink)
                                        {
                                            if (!DataRow.IsTargetNull() &&
                                                DataRow.Target.StartsWith("node=",
                                                                          StringComparison
                                                                              .
                                                                              InvariantCultureIgnoreCase
                                                    ))
                                            {
                                                if (StructureNode != null)
                                                {
                                                    StructureNode.Hyperlink =
                                                        "$$$INTERNALNF5HL";
                                                    StructureNode.Category =
                                                        "ElvobexHyperlink";
                                                    StructureNode.ExternalId1 =
                                                        DataRow.Target.Substring(
                                                            5);
                                                    _InternalHyperlinks = true;
                                                    _InternalHyperlinkGuids.Add(StructureNode.Id);
                                                }
                                                else if (ListItem != null)
                                                {
                                                    ListItem.Hyperlink =
                                                        "$$$INTERNALNF5HL";
                                                    ListItem.Category = "ElvobexHyperlink";
                                                    ListItem.ExternalId1 =
                                                        DataRow.Target.Substring(
                                                            5);
                                                    _InternalHyperlinks = true;
                                                    _InternalHyperlinkGuids.Add(ListItem.Id);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // For an external link, both the old target ID and the
                                            // other source's GUID are stored with the external
                                            // placeholder. Migrate has no pass that resolves
                                            // these.
                                            if (nf5GuidFromDataRow != Guid.Empty &&
                                                !DataRow.IsTargetNull() &&
                                                DataRow.Target.StartsWith("node=",
                                                                          StringComparison.
                                                                              InvariantCultureIgnoreCase
                                                    ))
                                            {
                                                if (StructureNode != null)
                                                {
                                                    StructureNode.Hyperlink =
                                                        "$$$EXTERNALNF5HL";
                                                    StructureNode.Category =
                                                        "ElvobexHyperlink";
                                                    StructureNode.ExternalId1 =
                                                        DataRow.Target.Substring(
                                                            5);
                                                    StructureNode.ExternalId2 =
                                                        nf5GuidFromDataRow.ToString();
                                                }
                                                else if (ListItem != null)
                                                {
                                                    ListItem.Hyperlink =
                                                        "$$$EXTERNALNF5HL";
                                                    ListItem.Category = "ElvobexHyperlink";
                                                    ListItem.ExternalId1 =
                                                        DataRow.Target.Substring(
                                                            5);
                                                    ListItem.ExternalId2 =
                                                        nf5GuidFromDataRow.ToString();
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Cancellations are rethrown without a debug file. Other exceptions are written to
                // a file and then also rethrown to the caller.
                if (!(ex is OperationCanceledException))
                {
                    NFDebugTools.WriteExceptionToFile(ex, "NF5Migration_AddAndLinkDocumentNf5.txt");
                }
                throw;
            }
        }

        /// <summary>
        /// Migrates the direct children of a list item as list items under it. Rows without
        /// ListElem are skipped, and this overload does not recurse, so list items below this level
        /// are not migrated.
        /// </summary>
        private void AddDescendants(NFImportDefinition ImportDefinition,
                                    NFMigrateDataSet MigrateDataSet,
                                    NFProject Project,
                                    string ProjectPath,
                                    string FilesBasePath,
                                    NFMigrateDataSet.MigrateDataRow ParentDataRow,
                                    NFListItem ParentItem,
                                    IDictionary<int, NFDocument> DocumentList,
                                    IDictionary<string, NFDocument> DocumentListNf4,
                                    ref NFMigrationResult Result)
        {
            try
            {
                // Once the depth exceeds 30, the children of this item are not loaded at all.
                if (_RecursionDepth > 30)
                {
                    return;
                }
                using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
                {
                    _RecursionDepth++;
                    var tmpMigratedStructureNodesDs = new NFMigrateDataSet();
                    // Loads this item's children with the same base query, filtered on ParentID
                    // and ordered by ParentID and then ID.
                    var adapterNf5TmpItems =
                        new OleDbDataAdapter(new OleDbCommand(
                                                 _SqlBaseDataQuery1 +
                                                 string.Format(
                                                     "WHERE ParentID = {0}",
                                                     ParentDataRow.ID) +
                                                 _SqlBaseDataQuery2, _Connection));
                    adapterNf5TmpItems.Fill(tmpMigratedStructureNodesDs, "MigrateData");
                    var tmpItemRows = tmpMigratedStructureNodesDs.MigrateData.Select();
                    if (tmpItemRows.Any())
                    {
                        foreach (
                            NFMigrateDataSet.MigrateDataRow dataRow1 in
                                tmpItemRows)
                        {
                            _CancelSource.Token.ThrowIfCancellationRequested();
                            // doppelte Einträge im alten NF "koennen" vorkommen
                            if (_IdToDomainObjectGuidMap.ContainsKey(dataRow1.ID))
                            {
                                continue;
                            }
                            // Only list rows are handled here. Row creation, ID mapping and
                            // sync-group lookup match the structure node path.
                            if (dataRow1.ListElem)
                            {
                                var migratedListItem =
                                    NFListItem.GetInstance(Project.Id);
                                migratedListItem.Id = CreateGuidComb();
                                migratedListItem.ExternalId2Type = dataRow1.ID.ToString();
                                _IdToDomainObjectGuidMap.Add(
                                    dataRow1.ID,
                                    migratedListItem.Id);
                                _IdToDomainObjectTypeMap.Add(
                                    dataRow1.ID, NFDomainObjectType.ListItem);
                                var syncDataRow = dataRow1;
                                var syncDataRows =
                                MigrateDataSet.SyncGroups.Select(
                                    string.Format(
                                        "SyncGroupGuid = '{0}'",
                                        syncDataRow.GUID));
                                if (syncDataRows.Any())
                                {
                                    migratedListItem.SyncGroup =
                                        ((NFMigrateDataSet.SyncGroupsRow)syncDataRows.First()).
                                            SyncGroupGuid;
                                }

                                var dataFilled = false;
                                // The same key=number link detection as for structure nodes,
                                // recorded in _ListItemLinksMap instead.
                                if (!dataRow1.IsFertileNull() && !dataRow1.Fertile && !dataRow1.IsTargetNull())
                                {
                                    try
                                    {
                                        int linkId = 0;
                                        if (dataRow1.Target.IndexOf("=", StringComparison.InvariantCultureIgnoreCase) >= 0 && 
                                            int.TryParse(dataRow1.Target.Substring(dataRow1.Target.IndexOf("=", StringComparison.InvariantCultureIgnoreCase) + 1), out linkId))
                                        {
                                            var linkMigratedStructureNodesDataSet =
                                                new NFMigrateDataSet();
                                            var linkAdapterNf5Items =
                                                new OleDbDataAdapter(
                                                    new OleDbCommand(
                                                        _SqlBaseDataQuery1 +
                                                        string.Format("WHERE ID = {0}",linkId) +
                                                        _SqlBaseDataQuery2, _Connection));
                                            linkAdapterNf5Items.Fill(
                                                linkMigratedStructureNodesDataSet,
                                                "MigrateData");
                                            var linktemRows =
                                                linkMigratedStructureNodesDataSet.MigrateData.
                                                    Select();
                                            if (linktemRows.Any())
                                            {
                                                _ListItemLinksMap.Add(migratedListItem,
                                                                      ((NFMigrateDataSet.
                                                                        MigrateDataRow)
                                                                       linktemRows.
                                                                           First()).ID);
                                            }

                                            dataFilled = true;
                                        }

                                    }
                                    catch (Exception exception)
                                    {
                                        NFDebugTools.WriteTextToFile(
                                            InfrastructureClientService.
                                                GetCompleteExceptionText(exception),
                                            "ExceptionInNF5Migration.txt");
                                        Result.ResultCode =
                                            NFMigrationResultCode.Error;
                                        Result.ErrorMessage = Result.ErrorMessage +
                                                              InfrastructureClientService.
                                                                  GetCompleteExceptionText(
                                                                      exception) +
                                                              Environment.NewLine;
                                    }
                                }

                                // The same sort index rule applies: Pos 30 becomes 4.
                                if (!dataRow1.IsPosNull() && dataRow1.Pos / 10 >= 0)
                                {
                                    migratedListItem.SortIndex =
                                        (dataRow1.Pos / 10) + 1;
                                }

                                if (!dataFilled)
                                {
                                    if (!dataRow1.IsTitleNull())
                                    {
                                        migratedListItem.Title = dataRow1.Title;
                                    }

                                    if (!dataRow1.IsRefDateNull())
                                    {
                                        migratedListItem.ReferencedOn = dataRow1.RefDate;
                                    }
                                    else
                                    {
                                        migratedListItem.ReferencedOn = null;
                                    }
                                }

                                // LastWriter is split at the first "@" into UpdatedBy and
                                // UpdatedAt, as for structure nodes.
                                if (!dataRow1.IsLastWriterNull() &&
                                    dataRow1.LastWriter.IndexOf("@") >= 0)
                                {
                                    migratedListItem.UpdatedAt =
                                        dataRow1.LastWriter.Substring(
                                            dataRow1.LastWriter.IndexOf("@") + 1);
                                    migratedListItem.UpdatedBy =
                                        dataRow1.LastWriter.Substring(0,
                                                                      dataRow1.LastWriter.
                                                                          IndexOf
                                                                          ("@"));
                                }

                                if (!dataRow1.IsLastWriteDateNull())
                                {
                                    migratedListItem.UpdatedOn = dataRow1.LastWriteDate;
                                }
                                
                                // The same annotation rule applies: TextFormat 0, 1 or 3 with
                                // non-blank text, RTF converted through the rich-text manager and
                                // anything else treated as HTML.
                                if (!dataRow1.IsTextFormatNull() && !dataRow1.IsTextNull()
                                    &&
                                    !string.IsNullOrWhiteSpace(dataRow1.Text))
                                {
                                    if (dataRow1.TextFormat == 0 ||
                                        dataRow1.TextFormat == 1
                                        ||
                                        dataRow1.TextFormat == 3)
                                    {
                                        var annotation =
                                            NFAnnotation.GetInstance(Project.Id);
                                        if (dataRow1.Text.StartsWith(@"{\rtf"))
                                        {
                                            annotation.ContentText =
                                                RichTextManager.
                                                    ConvertTextFormatAsText(
                                                        "application/rtf",
                                                        "application/nfrtf",
                                                        dataRow1.Text);
                                        }
                                        else
                                        {
                                            annotation.ContentText =
                                                NFTextConverter.ConvertToRtf(
                                                    "text/html",
                                                    dataRow1.Text);
                                        }
                                        _Annotations.Add(annotation);
                                        migratedListItem.AddAnnotation(annotation);
                                    }
                                }

                                // A fixed category, which AddAndLinkDocument may replace when the
                                // row has a file or a link.
                                migratedListItem.Category = "ListItem_Standard";

                                // link document
                                AddAndLinkDocument(ImportDefinition, Project,
                                                                  dataRow1, ProjectPath,
                                                                  FilesBasePath, null,
                                                                  migratedListItem,
                                                                  DocumentList,
                                                                  DocumentListNf4, ref Result);

                                // save list item
                                try
                                {
                                    // The parent is the list item passed in. This overload sets no
                                    // relation column, unlike list items directly under a
                                    // structure node.
                                    migratedListItem.ListItemParentId = ParentItem.Id;
                                    RepositoryService.SaveListItem(
                                        ImportDefinition.EnginePostfix,
                                        ImportDefinition.RepositoryGuid,
                                        migratedListItem, true, null, false, false);

                                    _ProgressCounter++;
                                    if (_ProgressCounter%20 == 0)
                                    {
                                        EventAggregator.GetEvent
                                            <NFProtocolAppendTextEvent>().Publish
                                            (".");
                                    }

                                    if (CommonInfrastructureService.TraceCategory ==
                                        TracingType.Trace.ToString())
                                    {
                                    LogWriter.Write(String.Format("Depth: {0} ListItem Title: {1}",
                                                        _RecursionDepth,
                                                        migratedListItem.Title),
                                                    "General");
                                    }

                                    // Clears the back-reference from the first annotation after
                                    // saving, as is done for nodes.
                                    if (migratedListItem.Annotations.Any())
                                    {
                                        migratedListItem.Annotations[0].ListItem = null;
                                    }
                                }
                                catch (Exception exception)
                                {
                                    // A failed save is logged and appended to the result; the loop
                                    // continues with the next sibling.
                                    NFDebugTools.WriteTextToFile(
                                        InfrastructureClientService.
                                            GetCompleteExceptionText(exception),
                                        "ExceptionInNF5Migration.txt");
                                    Result.ResultCode = NFMigrationResultCode.Error;
                                    Result.ErrorMessage = Result.ErrorMessage +
                                                          InfrastructureClientService.
                                                              GetCompleteExceptionText(
                                                                  exception) +
                                                          Environment.NewLine;
                                }
                                // Disposes the list item once its row is done.
                                migratedListItem.Dispose();
                            }
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                if (!(ex is OperationCanceledException))
                {
                    NFDebugTools.WriteExceptionToFile(ex, "NF5Migration_AddDescendantsNf5_Item.txt");
                }
                throw;
            }
            finally
            {
                // Decrements the depth on every exit, including rethrown exceptions.
                _RecursionDepth--;
            }
        }

        /// <summary>
        /// Migrates the children of a structure node. StructElem rows become child nodes, or
        /// relation row headers when NodeType is 20, and ListElem rows become list items in one of
        /// the parent's relation columns. SetRelationRowIndex is 0 for ordinary calls and a
        /// header's counter when called for the rows under that header. Only a call with index 0
        /// renumbers the parent's relation rows at the end.
        /// </summary>
        private void AddDescendants(NFImportDefinition ImportDefinition,
                                    NFMigrateDataSet MigrateDataSet,
                                    NFProject Project,
                                    List<string> RelationColumnNameList,
                                    string ProjectPath,
                                    string FilesBasePath,
                                    NFMigrateDataSet.MigrateDataRow ParentDataRow,
                                    NFStructureNode ParentNode,
                                    IDictionary<int, NFDocument> DocumentList,
                                    IDictionary<string, NFDocument> DocumentListNf4,
                                    int SetRelationRowIndex,
                                    ref NFMigrationResult Result)
        {
            try
            {
                // Once the depth exceeds 30, the children of this node are not migrated.
                if (_RecursionDepth > 30)
                {
                    return;
                }

                using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
                {
                    _RecursionDepth++;
                    // Counts relation row headers among this node's children. Each header's
                    // counter becomes the row index of its list items and the SortIndex of its
                    // title tag.
                    var relationTrackCounter = 0;
                    var migratedStructureNodesDataSet = new NFMigrateDataSet();
                    var adapterNf5FileItems =
                        new OleDbDataAdapter(new OleDbCommand(_SqlBaseDataQuery1 + string.Format("WHERE ParentID = {0}", ParentDataRow.ID) + _SqlBaseDataQuery2, _Connection));
                    adapterNf5FileItems.Fill(migratedStructureNodesDataSet, "MigrateData");
                    var itemRows = migratedStructureNodesDataSet.MigrateData.Select();
                    if (itemRows.Any())
                    {
                        foreach (
                            NFMigrateDataSet.MigrateDataRow dataRow in
                                itemRows)
                        {
                            _CancelSource.Token.ThrowIfCancellationRequested();
                            // doppelte Einträge im alten NF "koennen" vorkommen
                            if (_IdToDomainObjectGuidMap.ContainsKey(dataRow.ID))
                            {
                                continue;
                            }
                            if (dataRow.StructElem)
                            {
                                // RowTitle
                                if (!dataRow.IsNodeTypeNull() && dataRow.NodeType.Trim() == "20")
                                {
                                    relationTrackCounter++;
                                    var relationRowTitleTag = NFTag.GetInstance(Project.Id);
                                    relationRowTitleTag.Type = "String";
                                    relationRowTitleTag.Name = "$NF_RelationRowTitle";
                                    relationRowTitleTag.SortIndex = relationTrackCounter;
                                    if (!dataRow.IsTitleNull())
                                    {
                                        relationRowTitleTag.ValueString = dataRow.Title;
                                    }
                                    else
                                    {
                                        relationRowTitleTag.ValueString = Tools.Strings.NFMigrationManager_AddDescendantsNf5_Zeile_ + (relationTrackCounter + 1).ToString(CultureInfo.InvariantCulture);
                                    }
                                    try
                                    {
                                        relationRowTitleTag.StructureNodeId = ParentNode.Id;
                                        var relationRowTitleTagSaveResult = RepositoryService.SaveTag(
                                            ImportDefinition.EnginePostfix,
                                            ImportDefinition.RepositoryGuid,
                                            relationRowTitleTag);

                                        if (relationRowTitleTagSaveResult == NFSaveResult.Saved)
                                        {
                                            // The header's children are migrated into the same
                                            // ParentNode with the header's counter as row index,
                                            // so their list items join that relation row.
                                            AddDescendants(ImportDefinition, MigrateDataSet,
                                                                            Project,
                                                                            RelationColumnNameList,
                                                                            ProjectPath,
                                                                            FilesBasePath,
                                                                            dataRow, ParentNode,
                                                                            DocumentList,
                                                                            DocumentListNf4,
                                                                            relationTrackCounter, ref Result);
                                        }

                                    }
                                    catch (Exception exception)
                                    {
                                        // A failed tag save or header recursion is logged and
                                        // appended to the result, and the loop continues.
                                        NFDebugTools.WriteTextToFile(
                                            InfrastructureClientService.
                                                GetCompleteExceptionText(exception),
                                            "ExceptionInNF5Migration.txt");
                                        Result.ResultCode =
                                            NFMigrationResultCode.Error;
                                        Result.ErrorMessage = Result.ErrorMessage +
                                                              InfrastructureClientService.
                                                                  GetCompleteExceptionText(
                                                                      exception) +
                                                              Environment.NewLine;
                                    }
                                }
                                else
                                {
                                    // An ordinary child node: it gets a COMB GUID and ID mapping,
                                    // sync group, link detection, sort index, writer fields and
                                    // category exactly as top-level nodes do.
                                    var migratedStructureNode =
                                        NFStructureNode.GetInstance(Project.Id);
                                    migratedStructureNode.Id = CreateGuidComb();
                                    migratedStructureNode.ExternalId2Type = dataRow.ID.ToString();
                                    _IdToDomainObjectGuidMap.Add(
                                        dataRow.ID,
                                        migratedStructureNode.Id);
                                    _IdToDomainObjectTypeMap.Add(
                                        dataRow.ID, NFDomainObjectType.StructureNode);
                                    var syncDataRow = dataRow;
                                    var syncDataRows =
                                    MigrateDataSet.SyncGroups.Select(
                                        string.Format(
                                            "SyncGroupGuid = '{0}'",
                                            syncDataRow.GUID));
                                    if (syncDataRows.Any())
                                    {
                                        migratedStructureNode.SyncGroup =
                                            ((NFMigrateDataSet.SyncGroupsRow)syncDataRows.First()).
                                                SyncGroupGuid;
                                    }

                                    var dataFilled = false;
                                    if (!dataRow.IsFertileNull() && !dataRow.Fertile && !dataRow.IsTargetNull())
                                    {
                                        try
                                        {
                                            int linkId = 0;
                                            if (dataRow.Target.IndexOf("=", StringComparison.InvariantCultureIgnoreCase) >= 0 && 
                                                int.TryParse(dataRow.Target.Substring(dataRow.Target.IndexOf("=", StringComparison.InvariantCultureIgnoreCase) + 1), out linkId))
                                            {
                                                var linkMigratedStructureNodesDataSet =
                                                    new
                                                        NFMigrateDataSet();
                                                var linkAdapterNf5Items =
                                                    new OleDbDataAdapter(
                                                        new OleDbCommand(
                                                            _SqlBaseDataQuery1 +
                                                            string.Format(
                                                                "WHERE ID = {0}", linkId) +
                                                            _SqlBaseDataQuery2, _Connection));
                                                linkAdapterNf5Items.Fill(
                                                    linkMigratedStructureNodesDataSet,
                                                    "MigrateData");
                                                var linktemRows =
                                                    linkMigratedStructureNodesDataSet.
                                                        MigrateData.Select();
                                                if (linktemRows.Any())
                                                {
                                                    _StructureNodeLinksMap.Add(
                                                        migratedStructureNode,
                                                        ((NFMigrateDataSet.MigrateDataRow)
                                                         linktemRows.First()).ID);
                                                }

                                                dataFilled = true;
                                            }
                                        }
                                        catch (Exception exception)
                                        {
                                            NFDebugTools.WriteTextToFile(
                                                InfrastructureClientService.
                                                    GetCompleteExceptionText(exception),
                                                "ExceptionInNF5Migration.txt");
                                            Result.ResultCode =
                                                NFMigrationResultCode.Error;
                                            Result.ErrorMessage = Result.ErrorMessage +
                                                                  InfrastructureClientService.
                                                                      GetCompleteExceptionText(
                                                                          exception) +
                                                                  Environment.NewLine;
                                        }
                                    }

                                    if (!dataRow.IsPosNull() && dataRow.Pos / 10 >= 0)
                                    {
                                        migratedStructureNode.SortIndex =
                                            (dataRow.Pos / 10) + 1;
                                    }
                                    
                                    if (!dataFilled)
                                    {
                                        if (!dataRow.IsTitleNull())
                                        {
                                            migratedStructureNode.Title = dataRow.Title;
                                        }

                                        if (!dataRow.IsRefDateNull())
                                        {
                                            migratedStructureNode.ReferencedOn =
                                                dataRow.RefDate;
                                        }
                                        else
                                        {
                                            migratedStructureNode.ReferencedOn = null;
                                        }
                                        // Non-link child nodes also get a row title tag with
                                        // SortIndex 0 and the first-row label.
                                        var rowTitleTag =
                                            NFTag.GetInstance(Project.Id);
                                        rowTitleTag.Type = "String";
                                        rowTitleTag.Name = "$NF_RelationRowTitle";
                                        rowTitleTag.SortIndex = 0;
                                        rowTitleTag.ValueString = Tools.Strings.NFMigrationManager_AddDescendantsNf5_Zeile_1;
                                        migratedStructureNode.AddTag(rowTitleTag);
                                    }

                                    if (!dataRow.IsLastWriterNull() &&
                                        dataRow.LastWriter.IndexOf("@") >= 0)
                                    {
                                        migratedStructureNode.UpdatedAt =
                                            dataRow.LastWriter.Substring(
                                                dataRow.LastWriter.IndexOf("@") + 1);
                                        migratedStructureNode.UpdatedBy =
                                            dataRow.LastWriter.Substring(0,
                                                                         dataRow.LastWriter
                                                                             .IndexOf(
                                                                                 "@"));
                                    }

                                    if (!dataRow.IsLastWriteDateNull())
                                    {
                                        migratedStructureNode.UpdatedOn =
                                            dataRow.LastWriteDate;
                                    }

                                    migratedStructureNode.Category = "StructureNode_Standard";
                                    if (!dataRow.IsNodeTypeNull())
                                    {
                                        migratedStructureNode.Category = GetCategoryNameByNodeTypeNumber(dataRow.NodeType);
                                    }

                                    // Child nodes get their own relation columns from the same
                                    // title list, with the same category cycle from 2 to 10.
                                    if (RelationColumnNameList.Count > 0)
                                    {
                                        var i = 2;
                                        foreach (string title in RelationColumnNameList)
                                        {
                                            var relationColumn =
                                                NFRelationColumn.GetInstance(
                                                    Project.Id,
                                                    NFRelationColumnType.UserDefined);
                                            relationColumn.Title = title;
                                            relationColumn.Category = "RelationColumn_" + i.ToString(CultureInfo.InvariantCulture);
                                            migratedStructureNode.AddRelationColumn(
                                                relationColumn);
                                            i++;
                                            if (i > 10)
                                            {
                                                i = 2;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        var relationColumn =
                                            NFRelationColumn.GetInstance(
                                                Project.Id,
                                                NFRelationColumnType.Default);
                                        migratedStructureNode.AddRelationColumn(
                                            relationColumn);
                                    }

                                    if (!dataRow.IsTextFormatNull() && !dataRow.IsTextNull()
                                        &&
                                        !string.IsNullOrWhiteSpace(dataRow.Text))
                                    {
                                        if (dataRow.TextFormat == 0 ||
                                            dataRow.TextFormat == 1
                                            ||
                                            dataRow.TextFormat == 3)
                                        {
                                            var annotation =
                                                NFAnnotation.GetInstance(
                                                    Project.Id);
                                            if (dataRow.Text.StartsWith(@"{\rtf"))
                                            {
                                                annotation.ContentText =
                                                    RichTextManager.
                                                        ConvertTextFormatAsText(
                                                            "application/rtf",
                                                            "application/nfrtf",
                                                            dataRow.Text);
                                            }
                                            else
                                            {
                                                annotation.ContentText =
                                                    NFTextConverter.ConvertToRtf(
                                                        "text/html",
                                                        dataRow.Text);
                                            }
                                            _Annotations.Add(annotation);
                                            migratedStructureNode.
                                                AddAnnotation(
                                                    annotation);
                                        }
                                    }

                                    // link document
                                    AddAndLinkDocument(ImportDefinition, Project,
                                                                     dataRow, ProjectPath,
                                                                     FilesBasePath,
                                                                     migratedStructureNode,
                                                                     null,
                                                                     DocumentList,
                                                                     DocumentListNf4, ref Result);

                                    // save structure node
                                    try
                                    {
                                        // Links the child to its parent node before saving. Only a
                                        // Saved result descends into it with row index 0.
                                        migratedStructureNode.StructureNodeParentId = 
                                            ParentNode.Id;
                                        var migratedStructureNodeSaveResult = RepositoryService.SaveStructureNode(
                                            ImportDefinition.EnginePostfix,
                                            ImportDefinition.RepositoryGuid,
                                            migratedStructureNode, true, null, false, false);

                                        _ProgressCounter++;
                                        if (_ProgressCounter % 20 == 0)
                                        {
                                            EventAggregator.GetEvent
                                                <NFProtocolAppendTextEvent>().
                                                Publish(".");
                                        }

                                        if (CommonInfrastructureService.TraceCategory ==
                                            TracingType.Trace.ToString())
                                        {
                                        LogWriter.Write(String.Format("Depth: {0} StructureNode Title: {1}",
                                                            _RecursionDepth,
                                                            migratedStructureNode.Title),
                                                        "General");
                                        }

                                        if (migratedStructureNode.Annotations.Any())
                                        {
                                            migratedStructureNode.Annotations[0].
                                                StructureNode = null;
                                        }

                                        if (migratedStructureNodeSaveResult == NFSaveResult.Saved)
                                        {
                                            AddDescendants(ImportDefinition, MigrateDataSet,
                                                                            Project,
                                                                            RelationColumnNameList,
                                                                            ProjectPath,
                                                                            FilesBasePath,
                                                                            dataRow,
                                                                            migratedStructureNode,
                                                                            DocumentList,
                                                                            DocumentListNf4, 0, ref Result);
                                        }
                                    }
                                    catch (Exception exception)
                                    {
                                        // Failures of this child or its subtree are recorded, and
                                        // the loop continues with the next sibling.
                                        NFDebugTools.WriteTextToFile(
                                            InfrastructureClientService.
                                                GetCompleteExceptionText(exception),
                                            "ExceptionInNF5Migration.txt");
                                        Result.ResultCode =
                                            NFMigrationResultCode.Error;
                                        Result.ErrorMessage = Result.ErrorMessage +
                                                              InfrastructureClientService.
                                                                  GetCompleteExceptionText
                                                                  (exception) +
                                                              Environment.NewLine;
                                    }
                                    // Disposes the node, with a collection forced every thousand
                                    // nodes counted across the run.
                                    migratedStructureNode.Dispose();
                                    if (_StructureNodeCounter%1000 == 0)
                                    {
                                        GC.Collect();
                                    }
                                    _StructureNodeCounter++;
                                }
                            }
                            else if (dataRow.ListElem)
                            {
                                // List items directly under a structure node carry the row index
                                // passed in: 0 for plain children, or the header's counter for
                                // rows under a NodeType 20 header. Rows that are neither
                                // StructElem nor ListElem are skipped.
                                var migratedListItem =
                                    NFListItem.GetInstance(Project.Id);
                                migratedListItem.Id = CreateGuidComb();
                                migratedListItem.ExternalId2Type = dataRow.ID.ToString();
                                _IdToDomainObjectGuidMap.Add(
                                    dataRow.ID,
                                    migratedListItem.Id);
                                _IdToDomainObjectTypeMap.Add(
                                    dataRow.ID,
                                    NFDomainObjectType.
                                        ListItem);
                                migratedListItem.RelationRowIndex =
                                    SetRelationRowIndex;

                                var syncDataRow = dataRow;
                                var syncDataRows =
                                    MigrateDataSet.SyncGroups.Select(
                                        string.Format(
                                            "SyncGroupGuid = '{0}'",
                                            syncDataRow.GUID));
                                if (syncDataRows.Any())
                                {
                                    migratedListItem.SyncGroup =
                                        ((NFMigrateDataSet.SyncGroupsRow)syncDataRows.First()).
                                            SyncGroupGuid;
                                }

                                var dataFilled = false;
                                // The same key=number link detection, recorded in
                                // _ListItemLinksMap.
                                if (!dataRow.IsFertileNull() &&
                                    !dataRow.Fertile && !dataRow.IsTargetNull())
                                {
                                    try
                                    {
                                        int linkId = 0;
                                        if (dataRow.Target.IndexOf("=", StringComparison.InvariantCultureIgnoreCase) >= 0 &&
                                            int.TryParse(dataRow.Target.Substring(dataRow.Target.IndexOf("=", StringComparison.InvariantCultureIgnoreCase) + 1), out linkId))
                                        {
                                            var linkMigratedStructureNodesDataSet =
                                                new NFMigrateDataSet();
                                            var linkAdapterNf5Items =
                                                new OleDbDataAdapter(
                                                    new OleDbCommand(
                                                        _SqlBaseDataQuery1 + string.Format("WHERE ID = {0}", linkId) +
                                                        _SqlBaseDataQuery2,
                                                        _Connection));
                                            linkAdapterNf5Items.Fill(
                                                linkMigratedStructureNodesDataSet,
                                                "MigrateData");
                                            var linktemRows =
                                                linkMigratedStructureNodesDataSet.MigrateData.
                                                    Select();
                                            if (linktemRows.Any())
                                            {
                                                _ListItemLinksMap.Add(migratedListItem,
                                                                      ((NFMigrateDataSet.
                                                                        MigrateDataRow)
                                                                       linktemRows.
                                                                           First()).ID);
                                            }

                                            dataFilled = true;
                                        }
                                    }
                                    catch (Exception exception)
                                    {
                                        NFDebugTools.WriteTextToFile(
                                            InfrastructureClientService.
                                                GetCompleteExceptionText(exception),
                                            "ExceptionInNF5Migration.txt");
                                        Result.ResultCode =
                                            NFMigrationResultCode.Error;
                                        Result.ErrorMessage = Result.ErrorMessage +
                                                              InfrastructureClientService.
                                                                  GetCompleteExceptionText(
                                                                      exception) +
                                                              Environment.NewLine;
                                    }
                                }
                                
                                if (!dataRow.IsPosNull() && dataRow.Pos / 10 >= 0)
                                {
                                    migratedListItem.SortIndex =
                                        (dataRow.Pos / 10) + 1;
                                }

                                if (!dataFilled)
                                {
                                    if (!dataRow.IsTitleNull())
                                    {
                                        migratedListItem.Title = dataRow.Title;
                                    }

                                    if (!dataRow.IsRefDateNull())
                                    {
                                        migratedListItem.ReferencedOn = dataRow.RefDate;
                                    }
                                    else
                                    {
                                        migratedListItem.ReferencedOn = null;
                                    }
                                }

                                if (!dataRow.IsLastWriterNull() &&
                                    dataRow.LastWriter.IndexOf("@") >= 0)
                                {
                                    migratedListItem.UpdatedAt =
                                        dataRow.LastWriter.Substring(
                                            dataRow.LastWriter.IndexOf("@") + 1);
                                    migratedListItem.UpdatedBy =
                                        dataRow.LastWriter.Substring(0,
                                                                     dataRow.LastWriter.
                                                                         IndexOf("@"));
                                }

                                if (!dataRow.IsLastWriteDateNull())
                                {
                                    migratedListItem.UpdatedOn = dataRow.LastWriteDate;
                                }
                                
                                if (!dataRow.IsTextFormatNull() && !dataRow.IsTextNull() &&
                                    !string.IsNullOrWhiteSpace(dataRow.Text))
                                {
                                    if (dataRow.TextFormat == 0 || dataRow.TextFormat == 1 ||
                                        dataRow.TextFormat == 3)
                                    {
                                        var annotation =
                                            NFAnnotation.GetInstance(Project.Id);
                                        if (dataRow.Text.StartsWith(@"{\rtf"))
                                        {
                                            annotation.ContentText =
                                                RichTextManager.ConvertTextFormatAsText(
                                                    "application/rtf",
                                                    "application/nfrtf",
                                                    dataRow.Text);
                                        }
                                        else
                                        {
                                            annotation.ContentText =
                                                NFTextConverter.ConvertToRtf(
                                                    "text/html",
                                                    dataRow.Text);
                                        }
                                        _Annotations.Add(annotation);
                                        migratedListItem.AddAnnotation(annotation);
                                    }
                                }

                                migratedListItem.Category = "ListItem_Standard";

                                // link document
                                AddAndLinkDocument(ImportDefinition, Project,
                                                                  dataRow, ProjectPath,
                                                                  FilesBasePath, null,
                                                                  migratedListItem,
                                                                  DocumentList,
                                                                  DocumentListNf4, ref Result);

                                // save list item
                                try
                                {
                                    var saveResult = NFSaveResult.Saved;
                                    // Track picks the parent's relation column by position. With
                                    // three columns, Track 2 selects the third, while Track 5 or a
                                    // null Track falls back to the first. Both branches then save
                                    // the list item the same way.
                                    if (!dataRow.IsTrackNull() &&
                                        ParentNode.RelationColumns.Count >
                                        dataRow.Track)
                                    {
                                        migratedListItem.RelationColumnId =
                                            ParentNode.RelationColumns[
                                                (int)dataRow.Track].Id;
                                        saveResult =
                                            RepositoryService.SaveListItem(
                                                ImportDefinition.EnginePostfix,
                                                ImportDefinition.RepositoryGuid,
                                                migratedListItem, true, null, false, false);
                                    }
                                    else
                                    {
                                        migratedListItem.RelationColumnId =
                                            ParentNode.RelationColumns[
                                                0].Id;
                                        saveResult =
                                            RepositoryService.SaveListItem(
                                                ImportDefinition.EnginePostfix,
                                                ImportDefinition.RepositoryGuid,
                                                migratedListItem, true, null, false, false);
                                    }

                                    _ProgressCounter++;
                                    if (_ProgressCounter % 20 == 0)
                                    {
                                        EventAggregator.GetEvent
                                            <NFProtocolAppendTextEvent>().Publish
                                            (".");
                                    }

                                    if (CommonInfrastructureService.TraceCategory ==
                                        TracingType.Trace.ToString())
                                    {
                                        LogWriter.Write(String.Format("Depth: {0} ListItem Title: {1}",
                                                        _RecursionDepth,
                                                        migratedListItem.Title),
                                                    "General");
                                    }

                                    if (migratedListItem.Annotations.Any())
                                    {
                                        migratedListItem.Annotations[0].ListItem = null;
                                    }

                                    // A saved list item has its own children migrated through the
                                    // list item overload.
                                    if (saveResult == NFSaveResult.Saved)
                                    {
                                        AddDescendants(ImportDefinition, MigrateDataSet,
                                                                        Project,
                                                                        ProjectPath,
                                                                        FilesBasePath,
                                                                        dataRow,
                                                                        migratedListItem,
                                                                        DocumentList,
                                                                        DocumentListNf4, ref Result);
                                    }
                                }
                                catch (Exception exception)
                                {
                                    NFDebugTools.WriteTextToFile(
                                        InfrastructureClientService.
                                            GetCompleteExceptionText(exception),
                                        "ExceptionInNF5Migration.txt");
                                    Result.ResultCode = NFMigrationResultCode.Error;
                                    Result.ErrorMessage = Result.ErrorMessage +
                                                          InfrastructureClientService.
                                                              GetCompleteExceptionText(
                                                                  exception) +
                                                          Environment.NewLine;
                                }
                                migratedListItem.Dispose();
                            }
                        }

                        // The top-level call renumbers the relation rows. The parent's list items
                        // with a row index above 0 are grouped by index in ascending order and
                        // numbered consecutively from 1, and the title tag whose SortIndex equals
                        // an old index is moved to the new number. Indices {2, 5} become 1 and 2.
                        if (SetRelationRowIndex == 0)
                        {
                            var rowIndices = new SortedDictionary<int, IList<NFListItem>>();
                            foreach (NFRelationColumn relationColumn in ParentNode.RelationColumns)
                            {
                                foreach (NFListItem listItem in relationColumn.ListItems)
                                {
                                    if (listItem.RelationRowIndex > 0)
                                    {
                                        if (!rowIndices.ContainsKey(
                                            listItem.RelationRowIndex))
                                        {
                                            rowIndices.Add(
                                                listItem.RelationRowIndex,
                                                new List<NFListItem>());
                                        }
                                        rowIndices[listItem.RelationRowIndex].
                                            Add(listItem);
                                    }
                                }
                            }
                            var newRowIndex = 1;
                            foreach (var keyValuePair in rowIndices)
                            {
                                foreach (NFListItem item in keyValuePair.Value)
                                {
                                    item.RelationRowIndex = newRowIndex;
                                    item.State = NFEntityState.Modified;
                                    RepositoryService.SaveListItem(
                                        ImportDefinition.
                                            EnginePostfix,
                                        ImportDefinition.
                                            RepositoryGuid,
                                        item, false, null, false, false);
                                }

                                // Finds the title tag saved for this old row index, if any, so
                                // that it follows its rows to the new number.
                                var relationTrackNameTag = ParentNode.Tags.FirstOrDefault(T => T.SortIndex == keyValuePair.Key);
                                if (relationTrackNameTag != null)
                                {
                                    relationTrackNameTag.SortIndex = newRowIndex;
                                    relationTrackNameTag.State = NFEntityState.Modified;
                                    RepositoryService.SaveTag(
                                        ImportDefinition.
                                            EnginePostfix,
                                        ImportDefinition.
                                            RepositoryGuid,
                                        relationTrackNameTag);
                                }
                                newRowIndex++;
                            }
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                if (!(ex is OperationCanceledException))
                {
                    NFDebugTools.WriteExceptionToFile(ex, "NF5Migration_AddDescendantsNf5_Node.txt");
                }
                throw;
            }
            finally
            {
                _RecursionDepth--;
            }
        }

        private string GetCategoryNameByNodeTypeNumber(string NodeType)
        {
            var result = "StructureNode_Standard";
            try
            {
                switch (int.Parse(NodeType))
                {
                    case 1: result = "StructureNode_Green"; break;
                    case 2: result = "StructureNode_Red"; break;
                    case 3: result = "StructureNode_Gray"; break;
                    case 17: result = "StructureNode_Orange"; break;
                    case 18: result = "StructureNode_Cyan"; break;
                    case 19: result = "StructureNode_Magenta"; break;
                    case 32: result = "StructureNode_Green"; break;
                    case 29: result = "StructureNode_Red"; break;
                    case 30: result = "StructureNode_Orange"; break;
                    case 33: result = "StructureNode_Gray"; break;
                    case 31: result = "StructureNode_Magenta"; break;
                    case 34: result = "StructureNode_Yellow"; break;
                    case 16: result = "ToDo"; break;
                    case 22: result = "Done"; break;
                    case 27: result = "Document_Plaintiff"; break;
                    case 26: result = "Document_Defendant"; break;
                    case 25: result = "Arguable"; break;
                    case 21: result = "Inspection"; break;
                    case 28: result = "Certificate"; break;
                    case 24: result = "Expert"; break;
                    case 23: result = "Paragraph"; break;
                    case 13: result = "Contacts"; break;
                    case 14: result = "Organization"; break;
                    case 15: result = "Person"; break;
                    case 4: result = "File"; break;
                    case 6: result = "OwnDocument"; break;
                    case 7: result = "OtherDocument"; break;
                    case 5: result = "Attachment"; break;
                    case 8: result = "Correspondence"; break;
                    case 9: result = "LegalInstrument"; break;
                    case 11: result = "Archive"; break;
                    case 10: result = "Confidential"; break;
                    case 12: result = "Outdated"; break;
                }
            }
            catch (Exception)
            {
                // Text that is not a number is caught here, and only the literal value "Paragraph"
                // maps to the Paragraph category; everything else stays standard.
                if (!string.IsNullOrWhiteSpace(NodeType) && NodeType == "Paragraph")
                {
                    result = "Paragraph";
                }
            }

            return result;
        }

        #endregion

        #region " INFMigrationManager Interface Functions "

        /// <summary>
        /// Prepares a run. It stores the repository and worker, clears the internal hyperlink flag
        /// and creates a fresh cancellation source. It must be called before each migration,
        /// because a source that has been cancelled stays cancelled.
        /// </summary>
        public void Initialize(NFRepository Repository, BackgroundWorker Worker)
        {
            using (
                TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
            {
                _Repository = Repository;
                _Worker = Worker;
                _InternalHyperlinks = false;
                _CancelSource = new CancellationTokenSource();
            }
        }

        /// <summary>
        /// Reports the row count of the Nodes table of an .nf5 file in ErrorCode, with ResultCode
        /// Ok. A missing file gives NotFound, and other extensions return Ok with ErrorCode left
        /// unset. Failures become Error or Aborted instead of throwing.
        /// </summary>
        public NFMigrationResult GetObjectCountFromOldNfProject(
            NFImportDefinition ImportDefinition)
        {
            var result = new NFMigrationResult
                             {
                                 Filename = ImportDefinition.SourceUri,
                                 ResultCode = NFMigrationResultCode.Ok
                             };

            try
            {
                if (!ZlpIOHelper.FileExists(ImportDefinition.SourceUri))
                {
                    result.ResultCode = NFMigrationResultCode.NotFound;
                    return result;
                }

                var fileUri = new ZlpFileInfo(ImportDefinition.SourceUri);

                if (fileUri.Extension.ToLower() == ".nf5")
                {
                    // check nf 5.x file
                    var dbConnection = new OleDbConnectionStringBuilder
                                           {
                                               ConnectionString =
                                                   string.Format(
                                                       "Data Source={0}",
                                                       ImportDefinition.SourceUri)
                                           };
                    dbConnection.Add("Provider", "Microsoft.Jet.Oledb.4.0");
                    dbConnection.Add("OLE DB Services", "-4");
                    dbConnection.Add("Jet OLEDB:Database Password",
                                     "<NF5_DATABASE_PASSWORD>");

                    using (
                        var nf5DbConnection =
                            new OleDbConnection(dbConnection.ConnectionString))
                    {
                        var nf5NodeCountCommand =
                            new OleDbCommand("SELECT COUNT(*) FROM Nodes;", nf5DbConnection);
                        nf5DbConnection.Open();
                        // The COUNT(*) scalar is unboxed as int and stored in ErrorCode, which
                        // here carries the node count rather than an error.
                        result.ErrorCode = (int)nf5NodeCountCommand.ExecuteScalar();
                        nf5DbConnection.Close();
                    }
                    OleDbConnection.ReleaseObjectPool();
                    GC.Collect();
                }
                return result;
            }
            catch (Exception ex)
            {
                NFDebugTools.WriteExceptionToFile(ex, "GetObjectCountFromPreNF.txt");
                if (ex is OperationCanceledException)
                {
                    result.ResultCode = NFMigrationResultCode.Aborted;
                    result.Filename = ImportDefinition.SourceUri;
                }
                else
                {
                    result.ResultCode = NFMigrationResultCode.Error;
                    result.ErrorMessage = NFDebugTools.GetExceptionMessage(ex, true, true, true, 4);
                    result.Filename = ImportDefinition.SourceUri;
                }
                return result;
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Runs the import on a new single-threaded-apartment thread and blocks for up to twelve
        /// hours. After the join, whatever _Result holds at that moment is returned.
        /// </summary>
        public NFMigrationResult MigrateFromPreVersion6(
            NFImportDefinition ImportDefinition)
        {
            using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
            {
                try
                {
                    var thd =
                            new Thread(() => {MigrateFromVersion4Or5DoWork(ImportDefinition); return; });
                    thd.SetApartmentState(ApartmentState.STA);
                    thd.Start();
                    // Join's return value is not checked, so after a timeout the worker keeps
                    // running while its current result is returned.
                    thd.Join(TimeSpan.FromHours(12));

                    return _Result;
                }
                catch (Exception ex)
                {
                    // Handles failures in creating or starting the thread. Exceptions inside the
                    // worker are handled by MigrateFromVersion4Or5DoWork itself and never reach
                    // this catch.
                    _Result.ResultCode = NFMigrationResultCode.Error;
                    _Result.ErrorMessage = NFDebugTools.GetExceptionMessage(ex, true, true, true, 4);
                    _Result.Filename = ImportDefinition.SourceUri;
                    return _Result;
                }
            }
        }

        /// <summary>
        /// Signals the running migration to stop. The work notices it at its next cancellation
        /// check. Before Initialize has been called, this does nothing.
        /// </summary>
        public void Cancel()
        {
            if (_CancelSource != null)
            {
                _CancelSource.Cancel();
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion
    }
}
