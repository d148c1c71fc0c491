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
        IciCategory = 153
    }
}
