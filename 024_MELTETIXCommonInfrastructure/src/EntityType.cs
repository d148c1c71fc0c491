/*
 * Numbers every entity kind. Most values match DomainObjectModelType, and several names are
 * aliases that share a value with another member.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum EntityType
    {
        Unknown = -1,
        /// <summary>
        /// System is an alias of Engine, with value 0, and the NF-prefixed members below are
        /// aliases too. Because names share values, Enum.ToString on 0 may return either System or
        /// Engine, so compare values, not names.
        /// </summary>
        System = Engine, // Systems and engines are the same for now...
        Engine = 0,
        Client = 9,
        Repository = 1,
        Project = 2,
        StructureNode = 3,
        ListItem = 4,
        Annotation = 5,
        AuthContext = 6,
        RelationColumn = 7,
        SearchResult = 8,

        Document = 10,
        File = 11,
        Attachment = 12,

        Tag = 13,
        Query = 14,
        Record = 15,
        CustomEntity = 16,

        TableSheet = 20,
        TableRow = 21,
        TableColumn = 22,
        TableCell = 23,

        FulltextIndexInfo = 30,
        AttachmentInfo = 35,

        GraphLink = 38,
        LicenseRecord = 300,
        ExportToDocumentProfile = 310,
        /// <summary>
        /// NONE is 400 and is a different value from Unknown, which is -1.
        /// </summary>
        NONE = 400,
        NFAnnotation = Annotation,
        NFAttachment = Attachment,
        NFCustomEntity = CustomEntity,
        NFProject = Project,
        NFTag = Tag,
        ProjectDatabase = 320
    }
}
