/*
 * String keys that name categories of domain objects. Most keys join an entity name and a variant
 * with an underscore, as in "Project_Queries". Keys with a leading underscore and the short
 * link-type keys do not follow that pattern. The two keys at the end are postfixes rather than
 * whole categories.
 */
namespace MELTETIX.Common.Infrastructure
{
    /// <summary>
    /// Category keys are matched as exact strings. Keys that start with an underscore sit next to
    /// plain keys such as "Http" and "Elvobex", so the prefix cannot be dropped or added without
    /// changing which key matches.
    /// </summary>
    public struct DomainObjectCategoryName
    {
        /// <summary>
        /// Unknown and Wait name no entity type, unlike the keys that follow.
        /// </summary>
        public const string Unknown = "Unknown";
        public const string Wait = "Wait";

        public const string RepositoryStandard = "Repository_Standard";

        /// <summary>
        /// All eight project keys start with "Project_", and no key of another entity does, so a
        /// StartsWith("Project_") test finds exactly these eight.
        /// </summary>
        public const string ProjectStandard = "Project_Standard";
        public const string ProjectEFiles = "Project_EFiles";
        public const string ProjectTags = "Project_Tags";
        public const string ProjectExtensions = "Project_Extensions";
        public const string ProjectQueries = "Project_Queries";
        public const string ProjectTemplate = "Project_Template";
        public const string ProjectTextTemplates = "Project_TextTemplates";
        public const string ProjectSubjectPrincipalMappings = "Project_SubjectPrincipalMappings";

        public const string StructureNodeStandard = "StructureNode_Standard";
        /// <summary>
        /// This attachment key starts with "_StructureNode_", while StructureNode_Standard starts
        /// with "StructureNode_". A prefix test for one form misses keys of the other form.
        /// </summary>
        public const string StructureNodeEFileAttachment = "_StructureNode_EFileAttachment";

        public const string ListItemStandard = "ListItem_Standard";
        public const string ListItemEFileAttachment = "_ListItem_EFileAttachment";
        /// <summary>
        /// Footnote and endnote keys run from TypeA to TypeF, six of each. Neighbouring keys differ
        /// only in their last letter, so a typo there selects another valid category instead of
        /// matching nothing.
        /// </summary>
        public const string ListItemFootnoteTypeA = "_ListItem_FootnoteTypeA";
        public const string ListItemFootnoteTypeB = "_ListItem_FootnoteTypeB";
        public const string ListItemFootnoteTypeC = "_ListItem_FootnoteTypeC";
        public const string ListItemFootnoteTypeD = "_ListItem_FootnoteTypeD";
        public const string ListItemFootnoteTypeE = "_ListItem_FootnoteTypeE";
        public const string ListItemFootnoteTypeF = "_ListItem_FootnoteTypeF";
        public const string ListItemEndnoteTypeA = "_ListItem_EndnoteTypeA";
        public const string ListItemEndnoteTypeB = "_ListItem_EndnoteTypeB";
        public const string ListItemEndnoteTypeC = "_ListItem_EndnoteTypeC";
        public const string ListItemEndnoteTypeD = "_ListItem_EndnoteTypeD";
        public const string ListItemEndnoteTypeE = "_ListItem_EndnoteTypeE";
        public const string ListItemEndnoteTypeF = "_ListItem_EndnoteTypeF";
        public const string ListItemIci = "_ListItem_Ici";

        /// <summary>
        /// RelationColumn_Standard shares its "RelationColumn_" prefix with the four numbered E2A
        /// keys further down.
        /// </summary>
        public const string RelationColumnStandard = "RelationColumn_Standard";

        public const string AnnotationStandard = "Annotation_Standard";

        public const string AuthorizationContextStandard = "AuthorizationContext_Standard";

        public const string DocumentStandard = "Document_Standard";

        public const string FileStandard = "File_Standard";

        public const string SearchStandard = "Search_Standard";

        public const string SearchResultStandard = "SearchResult_Standard";

        public const string QueryStandard = "Query_Standard";

        /// <summary>
        /// These four table keys are singular. The structure-node keys _StructureNode_TableSheets,
        /// _StructureNode_TableRows and _StructureNode_TableColumns further down are plural and are
        /// different strings.
        /// </summary>
        public const string TableSheetStandard = "TableSheet_Standard";
        public const string TableRowStandard = "TableRow_Standard";
        public const string TableColumnStandard = "TableColumn_Standard";
        public const string TableCellStandard = "TableCell_Standard";

        public const string ExportToDocumentProfileStandard = "ExportToDocumentProfile_Standard";

        public const string ElvobexHyperlink = "ElvobexHyperlink";

        public const string TagStandard = "Tag_Standard";

        /// <summary>
        /// StructureNodeHttp and ListItemHttp have the same value "Http", and the same holds for
        /// Ftp, JurisOnline, JurisOffline, Elvobex, YouTubeOnline, YouTubeOffline and
        /// DocumentExport. A string compare cannot tell these node and item categories apart, so
        /// the entity type has to be checked as well.
        /// </summary>
        public const string StructureNodeHttp = "Http";
        public const string StructureNodeFtp = "Ftp";
        public const string StructureNodeJurisOnline = "JurisOnline";
        public const string StructureNodeJurisOffline = "JurisOffline";
        public const string StructureNodeElvobex = "Elvobex";
        /// <summary>
        /// From here on, structure-node keys start with "_StructureNode_". Unlike the plain link
        /// keys above, none of them can equal a list-item key.
        /// </summary>
        public const string StructureNodeFileManager = "_StructureNode_FileManager";
        public const string StructureNodeYouTubeOnline = "YouTubeOnline";
        public const string StructureNodeYouTubeOffline = "YouTubeOffline";
        public const string StructureNodeDocumentExport = "DocumentExport";
        public const string StructureNodeCollectionFolder = "_StructureNode_CollectionFolder";
        public const string StructureNodeEFile = "_StructureNode_EFile";
        public const string StructureNodeDocuments = "_StructureNode_Documents";
        public const string StructureNodeProperties = "_StructureNode_Properties";
        public const string StructureNodePropertyClass = "_StructureNode_PropertyClass";
        public const string StructureNodeProperty = "_StructureNode_Property";
        /// <summary>
        /// "_StructureNode_Query" is a prefix of QueryStructureNodes, QueryListItems and
        /// QueryResult, so a StartsWith test on it matches all four keys, not just Query.
        /// </summary>
        public const string StructureNodeQuery = "_StructureNode_Query";
        public const string StructureNodeQueryStructureNodes = "_StructureNode_QueryStructureNodes";
        public const string StructureNodeQueryListItems = "_StructureNode_QueryListItems";
        public const string StructureNodeQueryResult = "_StructureNode_QueryResult";
        /// <summary>
        /// "_StructureNode_Filter" is likewise a prefix of "_StructureNode_FilterItem", so prefix
        /// matching would lump the two together.
        /// </summary>
        public const string StructureNodeFilter = "_StructureNode_Filter";
        public const string StructureNodeFilterItem = "_StructureNode_FilterItem";
        public const string StructureNodeBooleanAnd = "_StructureNode_BooleanAnd";
        public const string StructureNodeBooleanOr = "_StructureNode_BooleanOr";
        public const string StructureNodeBooleanNot = "_StructureNode_BooleanNot";
        /// <summary>
        /// Sort is a prefix of both sort items, and SortItemAsc and SortItemDesc differ only in
        /// their Asc/Desc ending.
        /// </summary>
        public const string StructureNodeSort = "_StructureNode_Sort";
        public const string StructureNodeSortItemAsc = "_StructureNode_SortItemAsc";
        public const string StructureNodeSortItemDesc = "_StructureNode_SortItemDesc";
        /// <summary>
        /// Nine template keys share the "_StructureNode_Template" prefix. TemplateTableSheet is a
        /// different string from _StructureNode_TableSheets.
        /// </summary>
        public const string StructureNodeTemplateFirstSheet = "_StructureNode_TemplateFirstSheet";
        public const string StructureNodeTemplateToc = "_StructureNode_TemplateToc";
        public const string StructureNodeTemplateDocument = "_StructureNode_TemplateDocument";
        public const string StructureNodeTemplateTableSheet = "_StructureNode_TemplateTableSheet";
        public const string StructureNodeTemplateParagraph = "_StructureNode_TemplateParagraph";
        public const string StructureNodeTemplateRelationTable = "_StructureNode_TemplateRelationTable";
        public const string StructureNodeTemplateSet = "_StructureNode_TemplateSet";
        public const string StructureNodeTemplateStructureLevel = "_StructureNode_TemplateStructureLevel";
        public const string StructureNodeTemplateTextEditor = "_StructureNode_TemplateTextEditor";
        public const string StructureNodeIci = "_StructureNode_Ici";
        public const string StructureNodeTableSheets = "_StructureNode_TableSheets";
        public const string StructureNodeTableRows = "_StructureNode_TableRows";
        public const string StructureNodeTableColumns = "_StructureNode_TableColumns";

        /// <summary>
        /// The list-item link keys come in the same order as their structure-node twins above.
        /// StructureNodeFileManager is the only key among those that has no list-item twin.
        /// </summary>
        public const string ListItemHttp = "Http";
        public const string ListItemFtp = "Ftp";
        public const string ListItemJurisOnline = "JurisOnline";
        public const string ListItemJurisOffline = "JurisOffline";
        public const string ListItemElvobex = "Elvobex";
        public const string ListItemYouTubeOnline = "YouTubeOnline";
        public const string ListItemYouTubeOffline = "YouTubeOffline";
        public const string ListItemDocumentExport = "DocumentExport";

        /// <summary>
        /// "Valvaria" is also the value of FileSourceType.Valvaria, so the same text can be a
        /// category key or a file source key, depending on where it is read.
        /// </summary>
        public const string Valvaria = "Valvaria";

        /// <summary>
        /// Four numbered relation-column keys, _1 to _4. Together with RelationColumn_Standard, a
        /// prefix test on "RelationColumn_" returns five keys.
        /// </summary>
        public const string RelationColumnE2A1 = "RelationColumn_E2A_1";
        public const string RelationColumnE2A2 = "RelationColumn_E2A_2";
        public const string RelationColumnE2A3 = "RelationColumn_E2A_3";
        public const string RelationColumnE2A4 = "RelationColumn_E2A_4";

        #region Special category definitions, not used in setDefaultCategoryFor(), instead set explicitly where used

        /// <summary>
        /// Both postfixes start with an underscore. No key above ends with either of them, so a key
        /// that ends in "_SyncCopy" or "_Link" is not one of the constants here.
        /// </summary>
        public const string SyncCopyPostfix = "_SyncCopy";
        public const string LinkPostfix = "_Link";

        #endregion
    }
}
