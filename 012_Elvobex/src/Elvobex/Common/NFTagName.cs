/*
 * Reserved tag names, each starting with "$NF_": a relation row title, a tag definition, six
 * numbered tags, the items table layout and query, sync group info and open info. The
 * TagDefinition and Tag1 to Tag6 values use "Property" in their text.
 */
namespace Elvobex.Common
{
    public struct NFTagName
    {
        public const string RelationRowTitle = "$NF_RelationRowTitle";
        public const string TagDefinition = "$NF_PropertyDefinition";
        public const string Tag1 = "$NF_Property1";
        public const string Tag2 = "$NF_Property2";
        public const string Tag3 = "$NF_Property3";
        public const string Tag4 = "$NF_Property4";
        public const string Tag5 = "$NF_Property5";
        public const string Tag6 = "$NF_Property6";

        public const string ItemsTableLayout = "$NF_ItemsTableLayout";
        public const string ItemsTableQuery = "$NF_ItemsTableQuery";

        public const string SyncGroupInfo = "$NF_SyncGroupInfo";
        public const string OpenInfo = "$NF_OpenInfo";
    }
}
