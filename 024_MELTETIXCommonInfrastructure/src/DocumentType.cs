namespace MELTETIX.Common.Infrastructure
{
    /// <summary>
    /// Numeric values have gaps and grouped ranges, so a new member needs an explicit value that
    /// falls in no existing range. A member's value is what gets compared and stored, not its name.
    /// </summary>
    public enum DocumentType
    {
        Any = 0,
        
        None = 1,

        Acrobat = 2,

        Word = 3,

        Structure = 4,

        Html = 6,

        Folder = 8,

        Excel = 9,

        PowerPoint = 10,

        Valvaria = 12,

        Unknown = 32,

        /// <summary>
        /// Mail item types are numbered as offsets from Mapi, so MapiActivity is 129 and MapiReport
        /// is 139. Changing Mapi shifts all eleven of them.
        /// </summary>
        Mapi = 128,
        MapiActivity = Mapi + 1,
        MapiAppointment = Mapi + 2,
        MapiContact = Mapi + 3,
        MapiDistList = Mapi + 4,
        MapiNote = Mapi + 5,
        MapiPost = Mapi + 6,
        MapiMeetingRequest = Mapi + 7,
        MapiStickyNote = Mapi + 8,
        MapiTask = Mapi + 9,
        MapiTaskRequest = Mapi + 10,
        MapiReport = Mapi + 11,
        
        TrainerModule = 256,

        Juris = 512,

        // 8192-16383: External Containers (in case there is no explicit definition, 
        // the object may be displayed and may be selected for merging etc, but 
        // still it is marked as external, is a "wormhole" so to speak...)
        ExternalContainer = 8192,

        /// <summary>
        /// The root node of all external applications, such as file manager.
        /// The document type is used for icon selection and for subordination 
        /// - the object with externalroot must not exist twice per structure.
        /// </summary>
        ExternalRoot = 16384
    }
}
