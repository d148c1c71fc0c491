using System;

namespace Elvobex.Common
{
    /// <summary>
    /// NFStructureNode.Type und NFOutlookMail.Type
    /// </summary>
    public enum NFStructureNodeType
    {
        /// <summary>
        /// Numeric values are stored with nodes, so existing numbers must never change; gaps are
        /// values not in use here.
        /// </summary>
        Standard = 0,
        TextDocumentExport = 5,
        CollectionFolder = 10,
        EFile = 11,
        Documents = 12,
        TagClassDefinition = 14,
        TagDefinition = 15,
        QueryStructureNodes = 19,
        QueryListItems = 20,
        QueryFilter = 22,
        QueryFilterItem = 23,
        QuerySort = 24,
        QuerySortItem = 25,
        QueryResult = 26,
        BooleanAnd = 30,
        BooleanOr = 31,
        BooleanNot = 32,
        TemplateTextEditor = 50,
        TemplateSet = 51,
        TemplateDocument = 52,
        TemplateCoverSheet = 53,
        TemplateStandardParagraph = 54,
        TemplateRelationTable = 55,
        TemplateHeadingLevel = 56,
        /// <summary>
        /// Node kinds for ICI import sit in a separate range from 148 upward.
        /// </summary>
        IciRoot = 148,
        IciStructure = 149,
        IciImportRoot = 150,
        IciImportResult = 151,
        IciImportOriginals = 152,
        IciCategory = 153,
        /// <summary>
        /// Node kinds the child rules of NFStructureNode name, in a range of their own from 60.
        /// </summary>
        Document = 60,
        Provider = 61,
        Supplier = 62,
        Index = 63,
        QueryIndex = 64,
        ActiveIndex = 65,
        ProfileElement = 66,
        ProfileGroup = 67,
        NormModule = 68,
        NormPart = 69,
        NormChapter = 70,
        NormTable = 71,
        Action = 72,
        BIMProject = 73,
        BIMModel = 74,
        Correspondence = 75,
        Task = 76,
        Milestone = 77,
        Note = 78,

        /// <summary>
        /// The check data node under a structure query's result, which the query controller reloads.
        /// </summary>
        Acheckdata = 79,

        /// <summary>
        /// Entry of a file listing.
        /// </summary>
        PsdFileEntry = 90,

        /// <summary>
        /// Decision of a process
        /// </summary>
        Decision = 82,

        /// <summary>
        /// Result of a process
        /// </summary>
        Result = 83,

        /// <summary>
        /// Sub-process of a process
        /// </summary>
        SubProcess = 84,
    }
}
