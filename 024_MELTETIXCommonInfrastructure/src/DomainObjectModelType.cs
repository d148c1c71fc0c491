/*
 * Numbers entity kinds with the same values that EntityType gives its matching members, e.g.
 * Project 2 and LicenseRecord 300. A cast by number keeps the meaning for these members.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum DomainObjectModelType
    {
        Unknown = -1,
        Engine = 0,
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
        customEntities = 16,
        FulltextIndexInfo = 30,
        AttachmentInfo = 35,
        LicenseRecord = 300
    }
}
