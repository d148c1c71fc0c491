namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents the type of actor.
    /// </summary>
    public enum ActorType
    {
        /// <summary>
        /// The system core actor (Maintenance, UserManagement, ManipulationData, ManipulationScripts ...).
        /// </summary>
        System = 0,

        /// <summary>
        /// The global event processor actor.
        /// </summary>
        GlobalEventProcessor = 1,

        /// <summary>
        /// The authorization actor.
        /// </summary>
        Authorization = 2,

        /// <summary>
        /// The migration actor.
        /// </summary>
        MigrationCoordinator = 3,

        /// <summary>
        /// The SignalR actor.
        /// </summary>
        SignalR = 4,

        /// <summary>
        /// The synchronization actor.
        /// </summary>
        Synchronization = 5,

        /// <summary>
        /// The export actor.
        /// </summary>
        ExportCoordinator = 6,

        /// <summary>
        /// The import actor.
        /// </summary>
        ImportCoordinator = 7,

        /// <summary>
        /// The RepositoryCoordinator actor.
        /// </summary>
        RepositoryCoordinator = 8,

        /// <summary>
        /// A Repository actor.
        /// </summary>
        Repository = 9,

        /// <summary>
        /// The ProjectCoordinator actor.
        /// </summary>
        ProjectCoordinator = 10,

        /// <summary>
        /// A Project actor.
        /// </summary>
        Project = 11,

        /// <summary>
        /// The StructureNodeCoordinator actor.
        /// </summary>
        StructureNodeCoordinator = 12,
        
        /// <summary>
        /// A StructureNode actor.
        /// </summary>
        StructureNode = 13,

        /// <summary>
        /// The TableSheetCoordinator actor.
        /// </summary>
        TableSheetCoordinator = 14,
        
        /// <summary>
        /// A TableSheet actor.
        /// </summary>
        TableSheet = 15,       

        /// <summary>
        /// The TableRowCoordinator actor.
        /// </summary>
        TableRowCoordinator = 16,
        
        /// <summary>
        /// A TableRow actor.
        /// </summary>
        TableRow = 17,        

        /// <summary>
        /// The TableColumnCoordinator actor.
        /// </summary>
        TableColumnCoordinator = 18,

        /// <summary>
        /// A TableColumn actor.
        /// </summary>
        TableColumn = 19,

        /// <summary>
        /// The TableCellCoordinator actor.
        /// </summary>
        TableCellCoordinator = 20,

        /// <summary>
        /// A TableCell actor.
        /// </summary>
        TableCell = 21,

        /// <summary>
        /// The ListItemCoordinator actor.
        /// </summary>
        ListItemCoordinator = 22,
        
        /// <summary>
        /// A ListItem actor.
        /// </summary>
        ListItem = 23,

        /// <summary>
        /// The DocumentCoordinator actor.
        /// </summary>
        DocumentCoordinator = 24,
        
        /// <summary>
        /// A Document actor.
        /// </summary>
        Document = 25,

        /// <summary>
        /// The FileCoordinator actor.
        /// </summary>
        FileCoordinator = 26,
        
        /// <summary>
        /// A File actor.
        /// </summary>
        File = 27,

        /// <summary>
        /// The AnnotationCoordinator actor.
        /// </summary>
        AnnotationCoordinator = 28,

        /// <summary>
        /// An Annotation actor.
        /// </summary>
        Annotation = 29,

        /// <summary>
        /// The AttachmentCoordinator actor.
        /// </summary>
        AttachmentCoordinator = 30,

        /// <summary>
        /// An Attachment actor.
        /// </summary>
        Attachment = 31,

        /// <summary>
        /// The CustomEntityItemCoordinator actor.
        /// </summary>
        CustomEntityItemCoordinator = 32,

        /// <summary>
        /// A CustomEntity actor.
        /// </summary>
        CustomEntity = 33,

        /// <summary>
        /// The TagCoordinator actor.
        /// </summary>
        TagCoordinator = 34,        

        /// <summary>
        /// A Tag actor.
        /// </summary>
        Tag = 35,

        /// <summary>
        /// A writer actor.
        /// </summary>
        DocumentStore = 36,

        /// <summary>
        /// A writer actor.
        /// </summary>
        EventStore = 37,
    }
}
