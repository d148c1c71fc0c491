namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents a struct with actor names.
    /// </summary>
    public struct ActorName
    {
        /// <summary>
        /// Name of a dictionary actor.
        /// </summary>
        public const string GlobalActorsDictionaryActor = "GlobalActorsDictionary";

        /// <summary>
        /// Name of a Coordinator actor.
        /// </summary>
        public const string SystemActor = "System";

        /// <summary>
        /// Name of a Coordinator actor.
        /// </summary>
        public const string GlobalEventProcessorActor = "GlobalEventProcessor";

        /// <summary>
        /// Name of a Coordinator actor.
        /// </summary>
        public const string ClientCoordinator = "ClientCoordinator";

        /// <summary>
        /// Name of a Client actor.
        /// </summary>
        public const string ClientActor = "Client";

        /// <summary>
        /// Name of a dictionary actor.
        /// </summary>
        public const string ClientActorsDictionaryActor = "ClientActorsDictionary";

        /// <summary>
        /// Name of a Coordinator actor.
        /// </summary>
        public const string ClientEventProcessorActor = "ClientEventProcessor";

        /// <summary>
        /// Name of a Coordinator actor.
        /// </summary>
        public const string RepositoryCoordinator = "RepositoryCoordinator";

        /// <summary>
        /// Name of a Coordinator actor.
        /// </summary>
        public const string UserCoordinator = "UserCoordinator";

        /// <summary>
        /// Name of a User actor.
        /// </summary>
        public const string UserActor = "User";

        /// <summary>
        /// Name of a Shared actor.
        /// </summary>
        public const string AuthorizationActor = "Authorization";

        /// <summary>
        /// Name of the Hub actor.
        /// </summary>
        public const string SignalRActor = "SignalR";

        /// <summary>
        /// Name of a Coordinator actor.
        /// </summary>
        public const string MigrationCoordinator = "MigrationCoordinator";

        /// <summary>
        /// Name of a Coordinator actor.
        /// </summary>
        public const string SynchronizationCoordinator = "SynchronizationCoordinator";

        /// <summary>
        /// Name of a Coordinator actor.
        /// </summary>
        public const string ExportCoordinator = "ExportCoordinator";

        /// <summary>
        /// Name of a Coordinator actor.
        /// </summary>
        public const string ImportCoordinator = "ImportCoordinator";

        /// <summary>
        /// Name of a Coordinator actor.
        /// </summary>
        public const string QueryCoordinator = "QueryCoordinator";

        /// <summary>
        /// Name of a FileFormat actor.
        /// </summary>
        public const string FileFormat = "FileFormat";

        /// <summary>
        /// Name of a Coordinator actor.
        /// </summary>
        public const string MaintenanceCoordinator = "MaintenanceCoordinator";

        /// <summary>
        /// Name of a Coordinator actor.
        /// </summary>
        public const string AttachCoordinator = "AttachCoordinator";

        /// <summary>
        /// Name of a graph visitor actor.
        /// </summary>
        public const string ProjectGraphVisitor = "ProjectGraphVisitor";

        /// <summary>
        /// Name of a EventProcessor actor.
        /// </summary>
        public const string RepositoryEventProcessorActor = "RepositoryEventProcessor";

        /// <summary>
        /// Name of a graph reader actor.
        /// </summary>
        public const string ObjectGraphReaderActor = "ObjectGraphReader";

        /// <summary>
        /// Name of a graph reader actor.
        /// </summary>
        public const string SyncGroupManagementActor = "SyncGroupManagement";

        /// <summary>
        /// Name of a writer actor.
        /// </summary>
        public const string EventStoreActor = "EventStore";

        /// <summary>
        /// Name of a writer actor.
        /// </summary>
        public const string DocumentStoreActor = "DocumentStore";

        /// <summary>
        /// Name of a Coordinator actor.
        /// </summary>
        public const string CommonDenormalizerCoordinator = "CommonDenormalizerCoordinator";

        /// <summary>
        /// Name of a Coordinator actor.
        /// </summary>
        public const string ProjectDataDenormalizerCoordinatorActor = "ProjectDataDenormalizerCoordinatorActor";

        /// <summary>
        /// Name of a Coordinator actor.
        /// </summary>
        public const string DocumentDataDenormalizerCoordinatorActor = "DocumentDataDenormalizerCoordinatorActor";

        #region Actors for searchIndexStore reader/writer access

        /// <summary>
        /// Name of a reader actor.
        /// </summary>
        public const string SearchIndexStoreReaderActor = "SearchIndexStoreReaderActor";

        /// <summary>
        /// Name of a writer actor.
        /// </summary>
        public const string SearchIndexStoreWriterActor = "SearchIndexStoreWriterActor";

        #endregion
        #region Actors for queryStore reader/writer access

        /// <summary>
        /// Name of a reader actor.
        /// </summary>
        public const string QueryStoreProjectReaderActor = "QueryStoreProjectReader";

        /// <summary>
        /// Name of a writer actor.
        /// </summary>
        public const string QueryStoreProjectWriterActor = "QueryStoreProjectWriter";

        /// <summary>
        /// Name of a reader actor.
        /// </summary>
        public const string QueryStoreStructureNodeReaderActor = "QueryStoreStructureNodeReader";

        /// <summary>
        /// Name of a writer actor.
        /// </summary>
        public const string QueryStoreStructureNodeWriterActor = "QueryStoreStructureNodeWriter";

        /// <summary>
        /// Name of a reader actor.
        /// </summary>
        public const string QueryStoreTableSheetReaderActor = "QueryStoreTableSheetReader";

        /// <summary>
        /// Name of a writer actor.
        /// </summary>
        public const string QueryStoreTableSheetWriterActor = "QueryStoreTableSheetWriter";

        /// <summary>
        /// Name of a reader actor.
        /// </summary>
        public const string QueryStoreTableRowReaderActor = "QueryStoreTableRowReader";

        /// <summary>
        /// Name of a writer actor.
        /// </summary>
        public const string QueryStoreTableRowWriterActor = "QueryStoreTableRowWriter";

        /// <summary>
        /// Name of a reader actor.
        /// </summary>
        public const string QueryStoreTableColumnReaderActor = "QueryStoreTableColumnReader";

        /// <summary>
        /// Name of a writer actor.
        /// </summary>
        public const string QueryStoreTableColumnWriterActor = "QueryStoreTableColumnWriter";

        /// <summary>
        /// Name of a reader actor.
        /// </summary>
        public const string QueryStoreTableCellReaderActor = "QueryStoreTableCellReader";

        /// <summary>
        /// Name of a writer actor.
        /// </summary>
        public const string QueryStoreTableCellWriterActor = "QueryStoreTableCellWriter";

        /// <summary>
        /// Name of a reader actor.
        /// </summary>
        public const string QueryStoreListItemReaderActor = "QueryStoreListItemReader";

        /// <summary>
        /// Name of a writer actor.
        /// </summary>
        public const string QueryStoreListItemWriterActor = "QueryStoreListItemWriter";

        /// <summary>
        /// Name of a reader actor.
        /// </summary>
        public const string QueryStoreDocumentReaderActor = "QueryStoreDocumentReader";

        /// <summary>
        /// Name of a writer actor.
        /// </summary>
        public const string QueryStoreDocumentWriterActor = "QueryStoreDocumentWriter";

        /// <summary>
        /// Name of a reader actor.
        /// </summary>
        public const string QueryStoreFileReaderActor = "QueryStoreFileReader";

        /// <summary>
        /// Name of a writer actor.
        /// </summary>
        public const string QueryStoreFileWriterActor = "QueryStoreFileWriter";

        /// <summary>
        /// Name of a reader actor.
        /// </summary>
        public const string QueryStoreAnnotationReaderActor = "QueryStoreAnnotationReader";

        /// <summary>
        /// Name of a writer actor.
        /// </summary>
        public const string QueryStoreAnnotationWriterActor = "QueryStoreAnnotationWriter";

        /// <summary>
        /// Name of a reader actor.
        /// </summary>
        public const string QueryStoreAttachmentReaderActor = "QueryStoreAttachmentReader";

        /// <summary>
        /// Name of a writer actor.
        /// </summary>
        public const string QueryStoreAttachmentWriterActor = "QueryStoreAttachmentWriter";

        /// <summary>
        /// Name of a reader actor.
        /// </summary>
        public const string QueryStoreCustomEntityReaderActor = "QueryStoreCustomEntityReader";

        /// <summary>
        /// Name of a writer actor.
        /// </summary>
        public const string QueryStoreCustomEntityWriterActor = "QueryStoreCustomEntityWriter";

        /// <summary>
        /// Name of a reader actor.
        /// </summary>
        public const string QueryStoreTagReaderActor = "QueryStoreTagReader";

        /// <summary>
        /// Name of a writer actor.
        /// </summary>
        public const string QueryStoreTagWriterActor = "QueryStoreTagWriter";

        /// <summary>
        /// Name of a reader actor.
        /// </summary>
        public const string QueryStoreGraphReaderActor = "QueryStoreGraphReader";

        /// <summary>
        /// Name of a writer actor.
        /// </summary>
        public const string QueryStoreGraphWriterActor = "QueryStoreGraphWriter";

        #endregion
        /// <summary>
        /// Actor name postfix for coordinator actors.
        /// </summary>
        public const string CoordinatorPostfix = "Coordinator";
    }
}
