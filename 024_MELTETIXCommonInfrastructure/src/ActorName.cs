/*
 * Names the actors of the system as string constants. The first block holds prefixes for
 * coordinators, per-client and per-user actors and store actors. After it come denormalizer
 * coordinators, search index reader and writer actors, and query store reader and writer pairs for
 * project, document and generic entity kinds. Because they are const, each value is copied into
 * every assembly that uses it at compile time, so a changed value only takes effect there once
 * that assembly is rebuilt. No two values are equal, and member names often end in Actor while
 * their values do not, as with ClientActor holding Client.
 */
namespace MELTETIX.Common.Infrastructure
{
    /// <summary>
    /// Only holds constants; an instance carries no data.
    /// </summary>
    public struct ActorName
    {
        // Prefixes
        public const string GlobalActorsDictionaryActor = "GlobalActorsDictionary";
        public const string SystemActor = "System";
        public const string GlobalEventProcessorActor = "GlobalEventProcessor";
        public const string ClientCoordinator = "ClientCoordinator";
        /// <summary>
        /// Client is also the leading text of ClientCoordinator, ClientActorsDictionary and
        /// ClientEventProcessor, and User below leads UserCoordinator, so any matching by leading
        /// text has to try the longer values first.
        /// </summary>
        public const string ClientActor = "Client";
        public const string ClientActorsDictionaryActor = "ClientActorsDictionary";
        public const string ClientEventProcessorActor = "ClientEventProcessor";
        /// <summary>
        /// This value and the other values ending in Coordinator end with the text held by
        /// CoordinatorPostfix.
        /// </summary>
        public const string RepositoryCoordinator = "RepositoryCoordinator";
        public const string UserCoordinator = "UserCoordinator";
        public const string UserActor = "User";
        public const string AuthorizationActor = "Authorization";
        public const string SignalRActor = "SignalR";
        public const string MigrationCoordinator = "MigrationCoordinator";
        public const string SynchronizationCoordinator = "SynchronizationCoordinator";
        public const string ExportCoordinator = "ExportCoordinator";
        public const string ImportCoordinator = "ImportCoordinator";
        public const string QueryCoordinator = "QueryCoordinator";
        public const string FileFormat = "FileFormat";
        public const string MaintenanceCoordinator = "MaintenanceCoordinator";
        public const string AttachCoordinator = "AttachCoordinator";

        public const string ProjectGraphVisitor = "ProjectGraphVisitor";
        public const string RepositoryEventProcessorActor = "RepositoryEventProcessor";
        public const string ObjectGraphReaderActor = "ObjectGraphReader";
        public const string SyncGroupManagementActor = "SyncGroupManagement";
        public const string EventStoreActor = "EventStore";
        /// <summary>
        /// EventStore and DocumentStore name single stores, with no Reader and Writer split as the
        /// query store values have.
        /// </summary>
        public const string DocumentStoreActor = "DocumentStore";

        public const string CommonDenormalizerCoordinator = "CommonDenormalizerCoordinator";
        /// <summary>
        /// Unlike CommonDenormalizerCoordinator, this value and the next keep Actor at the end, so
        /// they do not end with CoordinatorPostfix.
        /// </summary>
        public const string ProjectDataDenormalizerCoordinatorActor = "ProjectDataDenormalizerCoordinatorActor";
        public const string DocumentDataDenormalizerCoordinatorActor = "DocumentDataDenormalizerCoordinatorActor";


        // Individiual
        public const string SearchIndexStoreReaderActor = "SearchIndexStoreReaderActor";
        /// <summary>
        /// The two search index values keep the Actor suffix in the text, unlike the query store
        /// values below.
        /// </summary>
        public const string SearchIndexStoreWriterActor = "SearchIndexStoreWriterActor";

        // QueryStore
        public const string QueryStoreProjectReaderActor = "QueryStoreProjectReader";
        /// <summary>
        /// Each query store entity has a Reader and a Writer value that differ only in that last
        /// word, e.g. QueryStoreProjectReader and QueryStoreProjectWriter.
        /// </summary>
        public const string QueryStoreProjectWriterActor = "QueryStoreProjectWriter";

        // Project Child Entities
        public const string QueryStoreStructureNodeReaderActor = "QueryStoreStructureNodeReader";
        public const string QueryStoreStructureNodeWriterActor = "QueryStoreStructureNodeWriter";
        public const string QueryStoreTableSheetReaderActor = "QueryStoreTableSheetReader";
        public const string QueryStoreTableSheetWriterActor = "QueryStoreTableSheetWriter";
        public const string QueryStoreTableRowReaderActor = "QueryStoreTableRowReader";
        public const string QueryStoreTableRowWriterActor = "QueryStoreTableRowWriter";
        public const string QueryStoreTableColumnReaderActor = "QueryStoreTableColumnReader";
        public const string QueryStoreTableColumnWriterActor = "QueryStoreTableColumnWriter";
        public const string QueryStoreTableCellReaderActor = "QueryStoreTableCellReader";
        public const string QueryStoreTableCellWriterActor = "QueryStoreTableCellWriter";
        public const string QueryStoreListItemReaderActor = "QueryStoreListItemReader";
        public const string QueryStoreListItemWriterActor = "QueryStoreListItemWriter";

        // Document Child Entities
        public const string QueryStoreDocumentReaderActor = "QueryStoreDocumentReader";
        public const string QueryStoreDocumentWriterActor = "QueryStoreDocumentWriter";
        public const string QueryStoreFileReaderActor = "QueryStoreFileReader";
        public const string QueryStoreFileWriterActor = "QueryStoreFileWriter";

        // Generic Entities    
        public const string QueryStoreAnnotationReaderActor = "QueryStoreAnnotationReader";
        public const string QueryStoreAnnotationWriterActor = "QueryStoreAnnotationWriter";
        public const string QueryStoreAttachmentReaderActor = "QueryStoreAttachmentReader";
        public const string QueryStoreAttachmentWriterActor = "QueryStoreAttachmentWriter";
        public const string QueryStoreCustomEntityReaderActor = "QueryStoreCustomEntityReader";
        public const string QueryStoreCustomEntityWriterActor = "QueryStoreCustomEntityWriter";
        public const string QueryStoreTagReaderActor = "QueryStoreTagReader";
        public const string QueryStoreTagWriterActor = "QueryStoreTagWriter";
        public const string QueryStoreGraphReaderActor = "QueryStoreGraphReader";
        public const string QueryStoreGraphWriterActor = "QueryStoreGraphWriter";

        // Misc
        public const string CoordinatorPostfix = "Coordinator";

    }
}
