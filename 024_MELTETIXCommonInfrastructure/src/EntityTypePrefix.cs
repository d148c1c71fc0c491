/*
 * Two-letter codes for entity kinds. All seventeen codes differ; TableCell uses "TL", not "TC",
 * which belongs to TableColumn.
 */
namespace MELTETIX.Common.Infrastructure
{
    public struct EntityTypePrefix
    {
        /// <summary>
        /// Only some entity kinds have a code here. Query, Record and SearchResult, for example,
        /// have none.
        /// </summary>
        public const string System = "SY";
        public const string Client = "CL";
        public const string Repository = "RP";
        public const string Project = "PJ";
        public const string StructureNode = "SN";
        public const string TableSheet = "TS";
        public const string TableRow = "TR";
        public const string TableColumn = "TC";
        public const string TableCell = "TL";
        public const string ListItem = "LI";
        public const string Document = "DO";
        public const string File = "FI";
        public const string Annotation = "AN";
        public const string Attachment = "AT";
        public const string CustomEntity = "CE";
        public const string Tag = "TG";
        public const string RelationColumn = "RC";
    }
}
