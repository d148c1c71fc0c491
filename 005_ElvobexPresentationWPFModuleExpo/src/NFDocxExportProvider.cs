/*
 * Exports a tree of domain objects to a Word .docx document, either as a new file or appended to
 * the body of an existing one. Execute resets the per-run state, extracts the style and numbering
 * parts of a template into the temp folder, subscribes Parser_DomainObjectParsed to the parser's
 * DomainObjectParsed event and then parses the root nodes. The handler receives each object in
 * parse order and appends heading paragraphs, hyperlinks, plain text or RTF alternative-format
 * chunks to _DocumentBody. When relations are exported as a table, relation columns and list items
 * are gathered into _TableData while parsing, and InsertRelationTable writes them once a structure
 * node or the end of parsing closes the collection. Hyperlinks only carry relationship ids while
 * parsing; Execute registers the matching relationships on the main part after parsing has
 * finished.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using HtmlAgilityPack;
using Ionic.Zip;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using OpenXmlPowerTools;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    /// <summary>
    /// Export als MS Word-Datei
    /// </summary>
    [Serializable]
    public class NFDocxExportProvider
        : NFExportProvider, INFExportProvider, IDisposable
    {
        #region Member
        /// <summary>
        /// Set by Dispose(bool); a second call returns at once.
        /// </summary>
        private bool _Disposed;
        /// <summary>
        /// Assigned at the start of Execute. Every insert method reads its options from it, so none
        /// of them may run before Execute has set it.
        /// </summary>
        private NFExportDefinition _ExportDefinition;
        /// <summary>
        /// Main part of the document being written. Used to add RTF alternative-format import parts
        /// and the hyperlink relationships collected during parsing.
        /// </summary>
        private MainDocumentPart _MainPart;
        /// <summary>
        /// Target of every paragraph, table and altChunk. It is a new Body for a new file, or the
        /// existing body when content is appended to a document.
        /// </summary>
        private Body _DocumentBody;
        /// <summary>
        /// Next candidate number for "AltChunkId" relationship ids. It is reset to 1 on each run
        /// and is moved past any id that is already taken.
        /// </summary>
        private int _RtfChunkIndex = 1;
        /// <summary>
        /// Last node handled by the event handler. The RelationColumn case reads it to find the
        /// structure node that owns a column, and the Annotation case reads it to tell whether an
        /// annotation follows a relation column.
        /// </summary>
        private NFNode _PreviousNodeObject;
        /// <summary>
        /// True while relation columns and list items are being collected into _TableData instead
        /// of being written to the body directly.
        /// </summary>
        private bool _RelationTableAnalyzation;
        /// <summary>
        /// True once a structure node at the table's start level has joined a running collection.
        /// Later relation columns then open a new record for that node instead of widening the
        /// header record.
        /// </summary>
        private bool _RelationSubTableAnalyzation;
        /// <summary>
        /// Logical depth of the relation column that started the collection, or -1 while nothing is
        /// being collected.
        /// </summary>
        private int _RelationTableAnalyzationStartAtLevel = -1;
        /// <summary>
        /// Table content keyed by structure node, each mapped to its relation columns and the list
        /// items gathered under each column. The code treats First() as the header record that
        /// defines the table's columns and Last() as the record currently being filled.
        /// </summary>
        private readonly Dictionary<NFStructureNode, Dictionary<NFRelationColumn, List<NFListItem>>> _TableData;
        /// <summary>
        /// Numeric suffix of hyperlink relationship ids. Reset to 1 for each run and incremented
        /// once per hyperlink.
        /// </summary>
        private int _ExternalHyperlinkIdCounter;
        /// <summary>
        /// Set to a new GUID on each run, so ids created in one run differ from ids written by any
        /// other run into the same document.
        /// </summary>
        private string _ExternalHyperlinkIdPrefix = "";
        /// <summary>
        /// Maps each hyperlink relationship id to its target URI. Entries are added while parsing
        /// and turned into relationships on the main part after parsing.
        /// </summary>
        private readonly Dictionary<string, string> _ExternalHyperlinks;
        /// <summary>
        /// Structure node that newly seen relation columns are attributed to. It only changes when
        /// the previous node was a structure node, so consecutive columns of the same node share
        /// it.
        /// </summary>
        private NFStructureNode _CurrentContextStructureNode;
        #endregion

        #region Constructor
        /// <summary>
        /// The two dictionaries are created once here. Execute clears them at the start of every
        /// run, so one instance can run several exports.
        /// </summary>
        public NFDocxExportProvider(INFExportManager ExportManager)
            : base(ExportManager)
        {
            _TableData = new Dictionary<NFStructureNode, Dictionary<NFRelationColumn, List<NFListItem>>>();
            _ExternalHyperlinks = new Dictionary<string, string>();
        }
        #endregion

        // Public implementation of Dispose pattern callable by consumers.
        public override void Dispose()
        {
            // Releases the base class first, then marks this instance as disposed and suppresses
            // finalization, since nothing remains for the finalizer to do.
            base.Dispose();
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern.
        private void Dispose(bool disposing)
        {
            if (_Disposed)
                return;

            _Disposed = true;
        }

        /// <summary>
        /// Runs only when Dispose was not called. It goes through the same guard, which only sets
        /// the flag.
        /// </summary>
        ~NFDocxExportProvider()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }

        #region Private-Methods

        /// <summary>
        /// Titel des Knotens gegebenenfalls mit Dokumentseitenangabe zurückgeben
        /// </summary>
        /// <param name="Node"></param>
        /// <returns></returns>
        private string GetTitleText(NFNode Node)
        {
            // Only the first attachment is consulted. If its Sheet is above zero, a localized
            // suffix built from its TargetValue1 is appended to the title; otherwise the title is
            // returned as is, also for a node with no attachments.
            string text = Node.Title;
            if (Node.GetAttachmentCount() > 0 && Node.GetAttachmentAtIndex(0).Sheet > 0)
            {
                text += string.Format(Strings.NFDocxExportProvider_GetTitleText___Bl___0__d_A__, Node.GetAttachmentAtIndex(0).TargetValue1);
            }

            return text;
        }

        /// <summary>
        /// Appends one paragraph with a single run. StructureLevel selects the style: a heading
        /// with level 1 to 9 gets DocxHeadingStylePrefix plus the digit (level 3 gives the prefix
        /// followed by "3"), -2 selects the reference style, and anything else, including a heading
        /// at level 10 or above, falls back to the standard style.
        /// </summary>
        private void InsertText(string Text, bool Heading = false, int StructureLevel = -1)
        {
            var paragraph = new Paragraph();
            var paragraphProperties = new ParagraphProperties();
            ParagraphStyleId paragraphStyleId = null;
            if (Heading && StructureLevel > 0 && StructureLevel < 10)
            {
                paragraphStyleId = new ParagraphStyleId() { Val = _ExportDefinition.DocxHeadingStylePrefix + StructureLevel.ToString() };
            }
            else if (StructureLevel == -2)
            {
                paragraphStyleId = new ParagraphStyleId() { Val = Strings.NFDocxExportProvider_InsertText_Verweis };
            }
            else
            {
                paragraphStyleId = new ParagraphStyleId() { Val = Strings.NFDocxExportProvider_InsertText_Standard };
            }
            paragraphProperties.AppendChild<ParagraphStyleId>(paragraphStyleId);
            var run = new Run();
            var text = new Text { Text = Text };
            run.AppendChild<Text>(text);
            paragraph.AppendChild<ParagraphProperties>(paragraphProperties);
            paragraph.AppendChild<Run>(run);
            // The paragraph goes to the end of the body, so document order follows the order in
            // which the parser raises its events.
            _DocumentBody.AppendChild<Paragraph>(paragraph);
        }

        /// <summary>
        /// Uses the same style selection as InsertText, but wraps the run in a Hyperlink element.
        /// That element only names a relationship id; Execute creates the relationship with the URI
        /// after parsing.
        /// </summary>
        private void InsertHyperlinkText(string Uri, string Text, bool Heading = false, int StructureLevel = -1)
        {
            var paragraph = new Paragraph();
            var paragraphProperties = new ParagraphProperties();
            ParagraphStyleId paragraphStyleId = null;
            if (Heading && StructureLevel > 0 && StructureLevel < 10)
            {
                string resourceKey = _ExportDefinition.DocxHeadingStylePrefix + StructureLevel.ToString();
                paragraphStyleId = new ParagraphStyleId() { Val = resourceKey };
            }
            else if (StructureLevel == -2)
            {
                paragraphStyleId = new ParagraphStyleId() { Val = Strings.NFDocxExportProvider_InsertText_Verweis };
            }
            else
            {
                paragraphStyleId = new ParagraphStyleId() { Val = Strings.NFDocxExportProvider_InsertText_Standard };
            }
            paragraphProperties.AppendChild<ParagraphStyleId>(paragraphStyleId);

            // Ids look like "rID_<guid>_1", "rID_<guid>_2" and so on. The counter is raised only
            // after Dictionary.Add succeeds, and Add throws on a duplicate key, so each id maps to
            // exactly one URI.
            string id = String.Format("rID_{0}_{1}", _ExternalHyperlinkIdPrefix, _ExternalHyperlinkIdCounter);
            _ExternalHyperlinks.Add(id, Uri);
            _ExternalHyperlinkIdCounter += 1;
            Hyperlink hyperlink = new Hyperlink() { History = true, Id = id };

            var run = new Run();
            var text = new Text { Text = Text };
            run.AppendChild<Text>(text);
            hyperlink.AppendChild<Run>(run);

            paragraph.AppendChild<ParagraphProperties>(paragraphProperties);
            paragraph.AppendChild<Hyperlink>(hyperlink);

            _DocumentBody.AppendChild<Paragraph>(paragraph);
        }

        /// <summary>
        /// Relationstabelle einfügen
        /// </summary>
        private void InsertRelationTable()
        {
            // Writes all of _TableData as one table. The first record produces the header row of
            // column titles shaded in category colours, an optional annotation row and its item
            // rows. Every later record produces a title row spanning the relation columns,
            // followed by its own item rows. The table is appended to the body only after all rows
            // are built.
            var table = new Table();
            var tableProperties = new TableProperties();

            // Table style referenced by id, with automatic total width and fixed layout, so cell
            // widths come from the grid and the per-cell widths set below.
            tableProperties.AppendChild<TableStyle>(new TableStyle() { Val = "ElvobexRelationTable" });
            tableProperties.AppendChild<TableWidth>(new TableWidth() { Width = "0", Type = TableWidthUnitValues.Auto });
            tableProperties.AppendChild<TableLayout>(new TableLayout() { Type = TableLayoutValues.Fixed });
            table.AppendChild<TableProperties>(tableProperties);

            // Anzahl Relationsspalten bestimmen
            var maxTableWidth = 10300;

            // Landscape pages allow a wider table. When row names are shown, the 400 wide
            // row-title column is taken out of the space left for the relation columns.
            if (_ExportDefinition.Landscape)
                maxTableWidth = 15300;

            if (_ExportDefinition.WithRelationRowNamesForTable)
                maxTableWidth -= 400;

            // Integer division over the header record's column count. Example: portrait with row
            // names gives (10300 - 400) / 3 = 3300 per column for three columns. Later records are
            // laid out against these same widths.
            var columnWidth = (maxTableWidth / _TableData.First().Value.Keys.Count()).ToString();

            // Winkelbreiten bestimmen
            var tableGrid = new TableGrid();

            // The extra grid column must come first, so the grid matches the cell order of every
            // row, where the row-title cell also comes first.
            if (_ExportDefinition.WithRelationRowNamesForTable)
            {
                tableGrid.AppendChild<GridColumn>(new GridColumn() { Width = 400.ToString(CultureInfo.InvariantCulture) });
            }

            foreach (var column in _TableData.First().Value.Keys)
            {
                tableGrid.AppendChild<GridColumn>(new GridColumn() { Width = columnWidth });
            }

            table.AppendChild<TableGrid>(tableGrid);

            var first = true;

            // Only the first record takes the header branch. Every other record takes the else
            // branch and is rendered as a sub-table under the same header.
            foreach (var record in _TableData)
            {
                if (first)
                {
                    var tableRow = new TableRow();

                    if (_ExportDefinition.WithRelationRowNamesForTable)
                    {
                        var tableCell = new TableCell();
                        // The header's row-title corner stays blank. It still gets a paragraph,
                        // because a table cell must contain at least one paragraph.
                        tableCell.AppendChild<Paragraph>(new Paragraph(new Run(new Text(""))));
                        var tableCellProperties = new TableCellProperties(new TableCellWidth() { Width = 400.ToString(CultureInfo.InvariantCulture), Type = TableWidthUnitValues.Dxa });
                        tableCell.AppendChild<TableCellProperties>(tableCellProperties);
                        tableRow.AppendChild<TableCell>(tableCell);
                    }

                    foreach (var column in record.Value.Keys)
                    {
                        var tableCell = new TableCell();
                        var tableCellProperties = new TableCellProperties();
                        // Zellenbreite
                        var cellWidth = new TableCellWidth() { Width = columnWidth, Type = TableWidthUnitValues.Dxa };
                        // Farbe der Kategorie
                        var category = _ExportManager.GetCategory(column) as NFCategory;

                        // Pure black counts as an unset colour and is replaced with light grey.
                        // This assignment writes into the category object itself, so later lookups
                        // of the same category already see grey.
                        if (category.ColorR == 0 && category.ColorG == 0 && category.ColorB == 0)
                        {
                            category.ColorR = Colors.LightGray.R;
                            category.ColorG = Colors.LightGray.G;
                            category.ColorB = Colors.LightGray.B;
                        }

                        // Formats RGB as six upper-case hex digits for the Shading fill. For
                        // example R=255, G=128, B=0 gives "FF8000".
                        var hex = String.Format("{0:X2}{1:X2}{2:X2}", category.ColorR, category.ColorG, category.ColorB);
                        var setCellShading = new Shading() { Val = ShadingPatternValues.Clear, Color = "auto", Fill = hex };

                        tableCellProperties.AppendChild<TableCellWidth>(cellWidth);
                        tableCellProperties.AppendChild<Shading>(setCellShading);

                        var paragraph = new Paragraph();
                        var run = new Run(new Text(column.Title));
                        paragraph.AppendChild<Run>(run);

                        tableCell.AppendChild<TableCellProperties>(tableCellProperties);
                        tableCell.AppendChild<Paragraph>(paragraph);

                        tableRow.AppendChild<TableCell>(tableCell);
                    }

                    table.AppendChild<TableRow>(tableRow);

                    // The optional annotation row shows only the first annotation of each column.
                    // Columns without an annotation get an empty paragraph, so the row keeps one
                    // cell per grid column.
                    if (_ExportDefinition.WithRelationColumnAnnotationsForTable)
                    {
                        var tableRow1 = new TableRow();

                        if (_ExportDefinition.WithRelationRowNamesForTable)
                        {
                            var tableCell = new TableCell();
                            tableCell.AppendChild<Paragraph>(new Paragraph(new Run(new Text(""))));
                            var tableCellProperties = new TableCellProperties(new TableCellWidth() { Width = 400.ToString(CultureInfo.InvariantCulture), Type = TableWidthUnitValues.Dxa });
                            tableCell.AppendChild<TableCellProperties>(tableCellProperties);
                            tableRow1.AppendChild<TableCell>(tableCell);
                        }

                        foreach (var column in record.Value.Keys)
                        {
                            var tableCell = new TableCell();

                            if(column.Annotations.Count > 0)
                                InsertAnnotationInTableCell(tableCell, column.Annotations[0]);
                            else
                                tableCell.AppendChild<Paragraph>(new Paragraph(new Run(new Text(""))));

                            var tableCellProperties = new TableCellProperties(new TableCellWidth() { Width = columnWidth, Type = TableWidthUnitValues.Dxa });
                            
                            tableCell.AppendChild<TableCellProperties>(tableCellProperties);

                            tableRow1.AppendChild<TableCell>(tableCell);
                        }

                        table.AppendChild<TableRow>(tableRow1);
                    }

                    // Builds one row per relation row index, starting at 0. Each row holds, in
                    // every column, the items whose RelationRowIndex equals the current index. The
                    // loop stops at the first index where no column has an item, so items at
                    // indices 0 and 2 with none at 1 end the rows after index 0.
                    var RelationRowIndex = 0;
                    var rowHasItems = false;

                    do
                    {
                        var tableRow1 = new TableRow();
                        
                        // Zeilentitel
                        if (_ExportDefinition.WithRelationRowNamesForTable)
                        {
                            // The row title comes from the node's tag named "$NF_RelationRowTitle"
                            // whose SortIndex equals the row index. Without such a tag the cell is
                            // empty. The text runs bottom to top and is centred and bold.
                            var RelationRowTitleTag = record.Key.Tags.FirstOrDefault(n => n.SortIndex == RelationRowIndex && n.Name == "$NF_RelationRowTitle");
                            var RelationRowTitleTableCell = new TableCell();
                            var RelationRowTitleTableCellProperties = new TableCellProperties();

                            var tableCellWidth = new TableCellWidth() { Width = 400.ToString(CultureInfo.InvariantCulture), Type = TableWidthUnitValues.Dxa };
                            var textDirection = new TextDirection() { Val = TextDirectionValues.BottomToTopLeftToRight };

                            RelationRowTitleTableCellProperties.AppendChild<TableCellWidth>(tableCellWidth);
                            RelationRowTitleTableCellProperties.AppendChild<TextDirection>(textDirection);

                            var RelationRowTitleTableCellParagraph = new Paragraph();
                            var RelationRowTitleTableCellParagraphProperties = new ParagraphProperties();
                            var justification = new Justification() { Val = JustificationValues.Center };
                            var paragraphMarkRunProperties = new ParagraphMarkRunProperties();
                            var bold = new Bold();
                            paragraphMarkRunProperties.AppendChild<Bold>(bold);
                            RelationRowTitleTableCellParagraphProperties.AppendChild<Justification>(justification);
                            RelationRowTitleTableCellParagraphProperties.AppendChild<ParagraphMarkRunProperties>(paragraphMarkRunProperties);

                            var run = new Run();
                            var runProperties = new RunProperties();
                            var bold1 = new Bold();
                            runProperties.AppendChild<Bold>(bold1);
                            var text1 = new Text() { Text = RelationRowTitleTag != null ? RelationRowTitleTag.ValueString : "" };
                            run.AppendChild<RunProperties>(runProperties);
                            run.AppendChild<Text>(text1);

                            RelationRowTitleTableCellParagraph.AppendChild<ParagraphProperties>(RelationRowTitleTableCellParagraphProperties);
                            RelationRowTitleTableCellParagraph.AppendChild<Run>(run);

                            RelationRowTitleTableCell.AppendChild<TableCellProperties>(RelationRowTitleTableCellProperties);
                            RelationRowTitleTableCell.AppendChild<Paragraph>(RelationRowTitleTableCellParagraph);

                            tableRow1.AppendChild<TableCell>(RelationRowTitleTableCell);
                        }

                        // Spalteninhalte
                        foreach (var list in record.Value.Values)
                        {
                            var tableCell = new TableCell();
                            // Each matching item adds its title paragraph and, if present, its
                            // first annotation. Items appear in the order in which they were
                            // collected.
                            var items = list.Where(n => n.RelationRowIndex == RelationRowIndex).ToList();

                            if (items.Count > 0)
                            {
                                foreach (var item in items)
                                {
                                    InsertTitleAndDateIntoTableCell(tableCell, item);

                                    if (item.Annotations.Count > 0)
                                        InsertAnnotationInTableCell(tableCell, item.Annotations[0]);
                                }

                                rowHasItems = true;
                            }

                            // Columns without items for this row still get a cell with an empty
                            // paragraph, keeping the row aligned with the grid.
                            if (items.Count == 0)
                                tableCell.AppendChild<Paragraph>(new Paragraph(new Run(new Text(""))));

                            var tableCellProperties = new TableCellProperties(new TableCellWidth() { Width = columnWidth, Type = TableWidthUnitValues.Dxa });
                            tableCell.AppendChild<TableCellProperties>(tableCellProperties);

                            tableRow1.AppendChild<TableCell>(tableCell);
                        }

                        // A row is kept only if some column had items. Otherwise the row just
                        // built is dropped and the loop ends. The flag is reset for each new
                        // index.
                        if (rowHasItems)
                            table.AppendChild<TableRow>(tableRow1);
                        else
                            break;

                        rowHasItems = false;
                        RelationRowIndex += 1;
                    } while (true);

                    // Ensures that all following records take the sub-table branch.
                    first = false;
                }
                else
                {
                    // A sub-table starts with a title row: an optional empty row-name cell, then
                    // one cell whose GridSpan equals this record's number of relation columns.
                    var tableRow = new TableRow();

                    // Zeilentitel
                    if (_ExportDefinition.WithRelationRowNamesForTable)
                    {
                        var tableCell = new TableCell();
                        tableCell.AppendChild<Paragraph>(new Paragraph(new Run(new Text(""))));
                        var tableCellProperties = new TableCellProperties(new TableCellWidth() { Width = 400.ToString(CultureInfo.InvariantCulture), Type = TableWidthUnitValues.Dxa });
                        tableCell.AppendChild<TableCellProperties>(tableCellProperties);
                        tableRow.AppendChild<TableCell>(tableCell);
                    }

                    var tableCell1 = new TableCell();
                    var tableCellProperties1 = new TableCellProperties(new GridSpan() { Val = record.Value.Keys.Count });
                    tableCell1.AppendChild<TableCellProperties>(tableCellProperties1);
                    
                    var tableCell1Inserted = false;

                    // The spanning cell holds the structure node's title and/or its first
                    // annotation, depending on the options. If neither is written, an empty
                    // paragraph keeps the cell valid.
                    if (_ExportDefinition.WithStructureNodeTitleForTable)
                    {
                        InsertTitleAndDateIntoTableCell(tableCell1, record.Key);
                        tableCell1Inserted = true;
                    }

                    if (_ExportDefinition.WithStructureNodeAnnotationsForTable && record.Key.Annotations.Count > 0)
                    {
                        InsertAnnotationInTableCell(tableCell1, record.Key.Annotations[0]);
                        tableCell1Inserted = true;
                    }

                    if (!tableCell1Inserted)
                    {
                        tableCell1.AppendChild<Paragraph>(new Paragraph(new Run(new Text(""))));
                    }

                    var tableCell1Properties = new TableCellProperties(new TableCellWidth() { Width = columnWidth, Type = TableWidthUnitValues.Dxa });
                    tableCell1.AppendChild<TableCellProperties>(tableCell1Properties);
                    tableRow.AppendChild<TableCell>(tableCell1);
                    table.AppendChild<TableRow>(tableRow);

                    // Same row-building loop as for the header record, applied to this record's
                    // columns and items.
                    var RelationRowIndex = 0;
                    var rowHasItems = false;

                    do
                    {
                        var tableRow1 = new TableRow();
                        
                        if (_ExportDefinition.WithRelationRowNamesForTable)
                        {
                            var RelationRowTitleTag = record.Key.Tags.FirstOrDefault(n => n.SortIndex == RelationRowIndex && n.Name == "$NF_RelationRowTitle");
                            var RelationRowTitleTableCell = new TableCell();
                            var RelationRowTitleTableCellProperties = new TableCellProperties();

                            var tableCellWidth = new TableCellWidth() { Width = 400.ToString(CultureInfo.InvariantCulture), Type = TableWidthUnitValues.Dxa };
                            var textDirection = new TextDirection() { Val = TextDirectionValues.BottomToTopLeftToRight };

                            RelationRowTitleTableCellProperties.AppendChild<TableCellWidth>(tableCellWidth);
                            RelationRowTitleTableCellProperties.AppendChild<TextDirection>(textDirection);

                            var RelationRowTitleTableCellParagraph = new Paragraph();
                            var RelationRowTitleTableCellParagraphProperties = new ParagraphProperties();
                            var justification = new Justification() { Val = JustificationValues.Center };
                            var paragraphMarkRunProperties = new ParagraphMarkRunProperties();
                            var bold = new Bold();
                            paragraphMarkRunProperties.AppendChild<Bold>(bold);
                            RelationRowTitleTableCellParagraphProperties.AppendChild<Justification>(justification);
                            RelationRowTitleTableCellParagraphProperties.AppendChild<ParagraphMarkRunProperties>(paragraphMarkRunProperties);

                            var run = new Run();
                            var runProperties = new RunProperties();
                            var bold1 = new Bold();
                            runProperties.AppendChild<Bold>(bold1);
                            var text1 = new Text() { Text = RelationRowTitleTag != null ? RelationRowTitleTag.ValueString : "" };
                            run.AppendChild<RunProperties>(runProperties);
                            run.AppendChild<Text>(text1);

                            RelationRowTitleTableCellParagraph.AppendChild<ParagraphProperties>(RelationRowTitleTableCellParagraphProperties);
                            RelationRowTitleTableCellParagraph.AppendChild<Run>(run);

                            RelationRowTitleTableCell.AppendChild<TableCellProperties>(RelationRowTitleTableCellProperties);
                            RelationRowTitleTableCell.AppendChild<Paragraph>(RelationRowTitleTableCellParagraph);

                            tableRow1.AppendChild<TableCell>(RelationRowTitleTableCell);
                        }

                        foreach (var list in record.Value.Values)
                        {
                            var tableCell = new TableCell();
                            var items = list.Where(n => n.RelationRowIndex == RelationRowIndex).ToList();

                            if (items.Count > 0)
                            {
                                foreach (var item in items)
                                {
                                    InsertTitleAndDateIntoTableCell(tableCell, item);

                                    if (item.Annotations.Count > 0)
                                        InsertAnnotationInTableCell(tableCell, item.Annotations[0]);
                                }

                                rowHasItems = true;
                            }
                            else
                            {
                                tableCell.AppendChild<Paragraph>(new Paragraph(new Run(new Text(""))));
                            }

                            var tableCellProperties = new TableCellProperties(new TableCellWidth() { Width = columnWidth, Type = TableWidthUnitValues.Dxa });
                            tableCell.AppendChild<TableCellProperties>(tableCellProperties);
                            
                            tableRow1.AppendChild<TableCell>(tableCell);
                        }

                        if (rowHasItems)
                            table.AppendChild<TableRow>(tableRow1);
                        else
                            break;

                        rowHasItems = false;
                        RelationRowIndex += 1;
                    } while (true);
                }
            }

            // Nothing of the table reaches the body until here, so the caller must clear
            // _TableData afterwards if the next table should start empty.
            _DocumentBody.AppendChild<Table>(table);
        }

        /// <summary>
        /// Titel und Datum des Knotens in eine Tabellenzelle einfügen
        /// </summary>
        /// <param name="Cell"></param>
        /// <param name="Node"></param>
        private void InsertTitleAndDateIntoTableCell(TableCell Cell, NFNode Node)
        {
            // Builds "<date> - <title>" when ReferencedOn is set, with the date in the current
            // culture's short date pattern ("d"). Otherwise the plain title is used.
            var text = "";
            
            if (Node.ReferencedOn != null)
                text = string.Format("{0} - {1}", ((DateTime)Node.ReferencedOn).ToString("d"), Node.Title);
            else
                text = Node.Title;
            
            var paragraph = new Paragraph();
            var paragraphProperties = new ParagraphProperties();

            paragraphProperties.AppendChild<Bold>(new Bold());

            // With attachments enabled, the bold title becomes a hyperlink to the node. Its id is
            // registered in _ExternalHyperlinks exactly as in InsertHyperlinkText.
            if (_ExportDefinition.WithAttachments)
            {
                string id = String.Format("rID_{0}_{1}", _ExternalHyperlinkIdPrefix, _ExternalHyperlinkIdCounter);
                _ExternalHyperlinks.Add(id, NFHyperlinkTools.GetHyperlink(_ExportManager.Repository, Node));
                _ExternalHyperlinkIdCounter += 1;
                var hyperlink = new Hyperlink() { History = true, Id = id };
                var run = new Run();
                var runProperties = new RunProperties();
                runProperties.AppendChild<Bold>(new Bold());
                run.AppendChild<RunProperties>(runProperties);
                var text1 = new Text { Text = text };
                run.AppendChild<Text>(text1);
                hyperlink.AppendChild<Run>(run);
                paragraph.AppendChild<ParagraphProperties>(paragraphProperties);
                paragraph.AppendChild<Hyperlink>(hyperlink);
            }
            else
            {
                var run = new Run();
                var runProperties = new RunProperties();
                runProperties.AppendChild<Bold>(new Bold());
                run.AppendChild<RunProperties>(runProperties);
                var text1 = new Text { Text = text };
                run.AppendChild<Text>(text1);
                paragraph.AppendChild<ParagraphProperties>(paragraphProperties);
                paragraph.AppendChild<Run>(run);
            }

            Cell.AppendChild<Paragraph>(paragraph);

            // As in GetTitleText, only the first attachment counts. When its Sheet is above zero,
            // a second paragraph in the standard style holds the localized sheet reference in
            // italics.
            if (Node.GetAttachmentCount() > 0 && Node.GetAttachmentAtIndex(0).Sheet > 0)
            {
                text = string.Format(Strings.NFDocxExportProvider_InsertTitleAndDateIntoTableCell_Blatt__0__der_Akte, Node.GetAttachmentAtIndex(0).TargetValue1);
                paragraph = new Paragraph();
                paragraphProperties = new ParagraphProperties();
                paragraphProperties.AppendChild<ParagraphStyleId>(new ParagraphStyleId() { Val = Strings.NFDocxExportProvider_InsertText_Standard });
                var run = new Run();
                var runProperties = new RunProperties();
                runProperties.AppendChild<Italic>(new Italic());
                run.AppendChild<RunProperties>(runProperties);
                var text1 = new Text { Text = text };
                run.AppendChild<Text>(text1);
                paragraph.AppendChild<ParagraphProperties>(paragraphProperties);
                paragraph.AppendChild<Run>(run);
                Cell.AppendChild<Paragraph>(paragraph);
            }

            // The trailing empty paragraph separates consecutive items placed in the same cell,
            // and it leaves the cell ending in a paragraph.
            Cell.AppendChild<Paragraph>(new Paragraph(new Run(new Text(""))));
        }

        /// <summary>
        /// Annotation in eine Tabellenzelle einfügen
        /// </summary>
        /// <param name="Cell"></param>
        /// <param name="Annotation"></param>
        private void InsertAnnotationInTableCell(TableCell Cell, NFAnnotation Annotation)
        {
            // The converted plain text only decides whether the annotation is empty. A null, empty
            // or whitespace-only result adds nothing except the trailing empty paragraph.
            var annotationText = NFTextConverter.ConvertToTxt("application/nfrtf", Annotation.ContentText);
            if (!String.IsNullOrWhiteSpace(annotationText))
            {
                // Chunk ids already present in an appended document are skipped before the part
                // is added.
                if (_ExportDefinition.PreserveTextformat)
                {
                    // create new external relationship and add alternative format content
                    while (_MainPart.Parts.Any(p => p.RelationshipId == "AltChunkId" + _RtfChunkIndex.ToString()))
                        _RtfChunkIndex += 1;
                    // The raw ContentText, UTF-8 encoded, is stored as an RTF alternative-format
                    // import part under the relationship id "AltChunkId<n>". The altChunk element
                    // placed in the cell names that id, and Word imports the formatted content
                    // when it opens the file.
                    AlternativeFormatImportPart chunk1 = _MainPart.AddAlternativeFormatImportPart(
                        AlternativeFormatImportPartType.Rtf, "AltChunkId" + _RtfChunkIndex.ToString());
                    byte[] byteArray = Encoding.UTF8.GetBytes(Annotation.ContentText);
                    using (MemoryStream mem = new MemoryStream(byteArray))
                    {
                        chunk1.FeedData(mem);
                        AltChunk altChunk = new AltChunk();
                        altChunk.Id = "AltChunkId" + _RtfChunkIndex.ToString();
                        Cell.AppendChild<AltChunk>(altChunk);
                        // Raised after use, so the next chunk starts probing at the following
                        // number.
                        _RtfChunkIndex += 1;
                    }
                }
                else
                {
                    // Without preserved formatting, only the converted plain text is written, as
                    // one unstyled paragraph.
                    Cell.AppendChild<Paragraph>(new Paragraph(new Run(new Text(annotationText))));
                }
            }

            // Ends the annotation with an empty paragraph, matching the spacing after titles in
            // InsertTitleAndDateIntoTableCell.
            Cell.AppendChild<Paragraph>(new Paragraph(new Run(new Text(""))));
        }

        public override string ToString()
        {
            return base.ToString();
        }

        private void Parser_DomainObjectParsedToDebugOutput(object sender, NFDomainObjectParsedEventArgs e)
        {
            for (var index = 0; index < e.LogicalDepth; index++)
            {
            }
        }
        /// <summary>
        /// Called by the parser once per domain object, in parse order. e.LogicalDepth + 1 becomes
        /// the heading level, so a root at depth 0 gets level 1. The cancellation check comes
        /// first; a cancel throws out of Parse and reaches the catch in Execute, which detaches
        /// this handler.
        /// </summary>
        private void Parser_DomainObjectParsed(object sender, NFDomainObjectParsedEventArgs e)
        {
            CancelToken.ThrowIfCancellationRequested();

            var domainObjectType = (NFDomainObjectType)e.DomainObject.DomainObjectType;

            switch (domainObjectType)
            {
                // A project becomes a heading, linked to the project when attachments are enabled.
                // It also becomes the previous node, so a following relation column does not take
                // it as its context structure node.
                case NFDomainObjectType.Project:
                    if (_ExportDefinition.WithAttachments)
                    {
                        InsertHyperlinkText(NFHyperlinkTools.GetHyperlink(_ExportManager.Repository, e.DomainObject), ((NFProject)e.DomainObject).Title, true, e.LogicalDepth + 1);
                    }
                    else
                    {
                        InsertText(((NFProject)e.DomainObject).Title, true, e.LogicalDepth + 1);
                    }

                    _PreviousNodeObject = (NFNode)e.DomainObject;
                    break;
                // Links and hyperlink nodes are not written, but they still become the previous
                // node.
                case NFDomainObjectType.StructureNode:
                    var nfStructureNode = e.DomainObject as NFStructureNode;
                    if (nfStructureNode == null)
                        break;
                    if (nfStructureNode != null && !nfStructureNode.IsLink && !nfStructureNode.IsHyperlink)
                    {
                        // A structure node that arrives during collection either closes the table
                        // or joins it. Without descendant nodes for tables, any structure node
                        // closes it.
                        if (_RelationTableAnalyzation)
                        {
                            if (!_ExportDefinition.WithDescStructureNodesForTable)
                            {
                                // RelationtableAnalyzation beenden
                                _RelationTableAnalyzation = false;
                                _RelationSubTableAnalyzation = false;
                                _RelationTableAnalyzationStartAtLevel = -1;
                                // The table is written before _TableData is cleared, because
                                // InsertRelationTable reads the collected records. The node's own
                                // heading follows the table.
                                InsertRelationTable();
                                _TableData.Clear();

                                if (_ExportDefinition.WithAttachments)
                                {
                                    InsertHyperlinkText(NFHyperlinkTools.GetHyperlink(_ExportManager.Repository, nfStructureNode), nfStructureNode.Title, true, e.LogicalDepth + 1);
                                }
                                else
                                {
                                    InsertText(nfStructureNode.Title, true, e.LogicalDepth + 1);
                                }
                            }
                            else
                            {
                                // With descendant nodes enabled, the table ends when the new node
                                // is at depth start-1 or below, or at any depth greater than the
                                // start level. Only a node at exactly the start level, a child of
                                // the table's node, turns on sub-table collection. Example: with
                                // start level 3, a node at depth 3 continues the table and a node
                                // at depth 2 or 4 ends it.
                                if (e.LogicalDepth + 1 <= _RelationTableAnalyzationStartAtLevel || e.LogicalDepth > _RelationTableAnalyzationStartAtLevel)
                                {
                                    // RelationtableAnalyzation beenden
                                    _RelationTableAnalyzation = false;
                                    _RelationSubTableAnalyzation = false;
                                    _RelationTableAnalyzationStartAtLevel = -1;
                                    InsertRelationTable();
                                    _TableData.Clear();
                                    
                                    if (_ExportDefinition.WithAttachments)
                                    {
                                        InsertHyperlinkText(NFHyperlinkTools.GetHyperlink(_ExportManager.Repository, nfStructureNode), nfStructureNode.Title, true, e.LogicalDepth + 1);
                                    }
                                    else
                                    {
                                        InsertText(nfStructureNode.Title, true, e.LogicalDepth + 1);
                                    }
                                }
                                else
                                {
                                    // The node continues the table as a sub-table. Its heading is
                                    // not written here; its relation columns open a new record in
                                    // the RelationColumn case.
                                    _RelationSubTableAnalyzation = true;
                                }
                            }
                        }
                        else
                        {
                            // Outside a collection, any leftover table data is dropped and the
                            // heading uses GetTitleText, which may add the sheet suffix. The
                            // headings written after a flushed table use the plain Title instead.
                            _TableData.Clear();
                            
                            if (_ExportDefinition.WithAttachments)
                            {
                                InsertHyperlinkText(NFHyperlinkTools.GetHyperlink(_ExportManager.Repository, nfStructureNode), GetTitleText(nfStructureNode), true, e.LogicalDepth + 1);
                            }
                            else
                            {
                                InsertText(GetTitleText(nfStructureNode), true, e.LogicalDepth + 1);
                            }
                        }
                    }

                    _PreviousNodeObject = (NFNode)e.DomainObject;
                    break;
                // During collection, a list item joins the list of the column in the most recent
                // record whose title matches its parent column's title, compared
                // case-insensitively. An item that has no matching column is dropped.
                case NFDomainObjectType.ListItem:
                    var nfListItem = e.DomainObject as NFListItem;
                    if (nfListItem == null)
                        break;
                    if (nfListItem != null && !nfListItem.IsLink && !nfListItem.IsHyperlink)
                    {
                        if (_RelationTableAnalyzation)
                        {
                            var relationColumnTitle = nfListItem.GetParentRelationColumn().Title;
                            var record = _TableData.Last();

                            foreach (var column in record.Value)
                            {
                                if (column.Key.Title.Equals(relationColumnTitle, StringComparison.InvariantCultureIgnoreCase) == true)
                                {
                                    column.Value.Add(nfListItem);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // do not show titles of listitems...
                            if (!_ExportDefinition.RelationsAsTable)
                            {
                                if (_ExportDefinition.WithAttachments)
                                {
                                    InsertHyperlinkText(NFHyperlinkTools.GetHyperlink(_ExportManager.Repository, nfListItem), GetTitleText(nfListItem), false, -2);
                                }
                                else
                                {
                                    InsertText(GetTitleText(nfListItem), false, -2);
                                }
                            }
                        }
                    }

                    _PreviousNodeObject = nfListItem;
                    break;
                // With RelationsAsTable, only columns whose title is listed in
                // RelationColumnTitles take part, and only once a context structure node is known.
                // With WithRelationColumns alone, the column title is written as a heading
                // instead.
                case NFDomainObjectType.RelationColumn:
                    if (_ExportDefinition.WithRelationColumns || _ExportDefinition.RelationsAsTable)
                    {
                        if (_ExportDefinition.RelationsAsTable)
                        {
                            // Consecutive relation columns of one structure node follow one
                            // another, so the context is only replaced when the previous object
                            // was a structure node.
                            if (_PreviousNodeObject is NFStructureNode)
                                _CurrentContextStructureNode = _PreviousNodeObject as NFStructureNode;

                            if (_ExportDefinition.RelationColumnTitles.Contains(((NFRelationColumn)e.DomainObject).Title) && _CurrentContextStructureNode != null)
                            {
                                // With no table data, the first matching column starts the
                                // collection. Its depth becomes the start level, and a record for
                                // the context node is created with this column.
                                if (!_TableData.Any())
                                {
                                    if (!_RelationTableAnalyzation)
                                    {
                                        _RelationTableAnalyzation = true;
                                        _RelationTableAnalyzationStartAtLevel = e.LogicalDepth;

                                        _TableData.Add(_CurrentContextStructureNode as NFStructureNode,
                                                       new Dictionary<NFRelationColumn, List<NFListItem>>()
                                                           {
                                                               {
                                                                   e.DomainObject as NFRelationColumn,
                                                                   new List<NFListItem>()
                                                                   }
                                                           });
                                    }
                                }
                                else
                                {
                                    // In sub-table mode, a context node without a record gets one
                                    // only if the header record has exactly one column with the
                                    // same title. Columns without a header counterpart are
                                    // ignored. Further columns of a node that already has a record
                                    // are added to the last record.
                                    if (_RelationSubTableAnalyzation)
                                    {
                                        if (!_TableData.ContainsKey(_CurrentContextStructureNode))
                                        {
                                            // jetzt das Kopfelement anschauen
                                            var firstRecord = _TableData.First();

                                            if (firstRecord.Value.Keys.Where(n => n.Title == (e.DomainObject as NFRelationColumn).Title).ToList().Count == 1)
                                            {
                                                _TableData.Add(_CurrentContextStructureNode as NFStructureNode,
                                                               new Dictionary<NFRelationColumn, List<NFListItem>>()
                                                                   {
                                                                       {
                                                                           e.DomainObject as NFRelationColumn,
                                                                           new List<NFListItem>()
                                                                           }
                                                                   });
                                            }
                                        }
                                        else
                                        {
                                            var record = _TableData.Last();
                                            // Dictionary.Add throws if the same column object is
                                            // already a key of this record.
                                            record.Value.Add(e.DomainObject as NFRelationColumn, new List<NFListItem>());
                                        }
                                    }
                                    else
                                    {
                                        // Outside sub-table mode, additional matching columns
                                        // widen the header record, and with it the column count of
                                        // the whole table.
                                        var record = _TableData.First();
                                        record.Value.Add(e.DomainObject as NFRelationColumn, new List<NFListItem>());
                                    }
                                }
                            }
                        }
                        else
                        {
                            InsertText(GetTitleText(e.DomainObject as NFRelationColumn), true, e.LogicalDepth + 1);
                        }
                    }
                    _PreviousNodeObject = (NFNode)e.DomainObject;
                    break;
                // The annotation is converted to plain text to test for emptiness and for plain
                // output. It is written only with WithAnnotations set and RelationsAsTable off.
                // After a relation column it also needs WithRelationColumns and no running
                // collection.
                case NFDomainObjectType.Annotation:
                    var title = NFTextConverter.ConvertToTxt("application/nfrtf", ((NFAnnotation)e.DomainObject).ContentText);
                    if (!String.IsNullOrWhiteSpace(title) && _ExportDefinition.WithAnnotations)
                    {
                        if(!_ExportDefinition.RelationsAsTable)
                        {
                            if (_PreviousNodeObject is NFRelationColumn)
                            {
                                if (_ExportDefinition.WithRelationColumns && !_RelationTableAnalyzation)
                                {
                                    if (_ExportDefinition.PreserveTextformat)
                                    {
                                        // create new external relationship and add alternative format content
                                        Boolean unique = true;
                                        AlternativeFormatImportPart chunk1 = null;
                                        do
                                        {
                                            try
                                            {
                                                chunk1 = _MainPart.AddAlternativeFormatImportPart(AlternativeFormatImportPartType.Rtf, "AltChunkId" + _RtfChunkIndex.ToString());
                                                unique = false;
                                            }
                                            catch
                                            {
                                                _RtfChunkIndex += 1;
                                            }
                                        } while (unique);

                                        byte[] byteArray = Encoding.UTF8.GetBytes(((NFAnnotation)e.DomainObject).ContentText);

                                        using (MemoryStream mem = new MemoryStream(byteArray))
                                        {
                                            chunk1.FeedData(mem);
                                            AltChunk altChunk = new AltChunk();
                                            altChunk.Id = "AltChunkId" + _RtfChunkIndex.ToString();
                                            // Unlike in table cells, the chunk is placed directly
                                            // in the body, at the current end of the document.
                                            _DocumentBody.AppendChild<AltChunk>(altChunk);
                                            _RtfChunkIndex += 1;
                                        }
                                    }
                                    else
                                    {
                                        InsertText(title, false, -1);
                                    }
                                }
                            }
                            else
                            {
                                if (!(_PreviousNodeObject is NFRelationColumn))
                                {
                                    if (!_RelationTableAnalyzation)
                                    {
                                        if (_ExportDefinition.PreserveTextformat)
                                        {
                                            // create new external relationship and add alternative format content
                                            Boolean unique = true;
                                            AlternativeFormatImportPart chunk1 = null;
                                            do
                                            {
                                                try
                                                {
                                                    chunk1 = _MainPart.AddAlternativeFormatImportPart(AlternativeFormatImportPartType.Rtf, "AltChunkId" + _RtfChunkIndex.ToString());
                                                    unique = false;
                                                }
                                                catch
                                                {
                                                    _RtfChunkIndex += 1;
                                                }
                                            } while (unique);

                                            byte[] byteArray = Encoding.UTF8.GetBytes(((NFAnnotation)e.DomainObject).ContentText);

                                            using (MemoryStream mem = new MemoryStream(byteArray))
                                            {
                                                chunk1.FeedData(mem);
                                                AltChunk altChunk = new AltChunk();
                                                altChunk.Id = "AltChunkId" + _RtfChunkIndex.ToString();
                                                _DocumentBody.AppendChild<AltChunk>(altChunk);
                                                _RtfChunkIndex += 1;
                                            }
                                        }
                                        else
                                        {
                                            InsertText(title, false, -1);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Export durchführen
        /// </summary>
        /// <returns></returns>
        public NFExportResult Execute(IList<NFNode> RootNodes, NFExportDefinition ExportDefinition)
        {
            // All per-run state is reset first, so one provider instance can run several exports.
            // The result defaults to Ok and only changes when the target file is locked.
            try
            {
                _RtfChunkIndex = 1;
                _RelationTableAnalyzation = false;
                _RelationSubTableAnalyzation = false;
                _RelationTableAnalyzationStartAtLevel = -1;
                _TableData.Clear();
                _ExternalHyperlinks.Clear();
                // A fresh GUID per run keeps this run's hyperlink ids apart from ids already in an
                // appended target.
                _ExternalHyperlinkIdPrefix = Guid.NewGuid().ToString();
                _ExternalHyperlinkIdCounter = 1;
                _ExportDefinition = ExportDefinition;
                var result = new NFExportResult() { ResultCode = NFExportResultCode.Ok, TargetUri = ExportDefinition.TargetUri, ExportDefinition = ExportDefinition };
                // Template umkopieren
                if (ZlpIOHelper.FileExists(_ExportDefinition.DocxTemplateFilename))
                {
                    using (var zipFile = Ionic.Zip.ZipFile.Read(_ExportDefinition.DocxTemplateFilename))
                    {
                        if (zipFile.EntryFileNames.Contains("word/styles.xml"))
                        {
                            // Datei extrahieren
                            zipFile["word/styles.xml"].Extract(ZlpPathHelper.GetTempDirectoryPath(), ExtractExistingFileAction.OverwriteSilently);

                        }

                        if (zipFile.EntryFileNames.Contains("word/numbering.xml"))
                        {
                            zipFile["word/numbering.xml"].Extract(ZlpPathHelper.GetTempDirectoryPath(), ExtractExistingFileAction.OverwriteSilently);
                        }
                    }
                }

                // These paths are only used if the files exist. Each file is deleted after it has
                // been fed into the document.
                var stylesPartIdTemp = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "word\\styles.xml");
                var numberingPartIdTemp = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "word\\numbering.xml");

                CancelToken.ThrowIfCancellationRequested();

                // Sort options pass straight through; SortAscending is the inverse of
                // SortDescending.
                _Parser.SortBySortIndex = ExportDefinition.SortBySortIndex;
                _Parser.SortByTitle = ExportDefinition.SortByTitle;
                _Parser.SortByReferencedOn = ExportDefinition.SortByReferencedOn;
                _Parser.SortAscending = !ExportDefinition.SortDescending;
                // Subscribed on every run and detached on every exit path, so repeated runs do not
                // stack handlers.
                _Parser.DomainObjectParsed += new EventHandler<NFDomainObjectParsedEventArgs>(Parser_DomainObjectParsed);

                // New-file mode creates the package, then attaches the template's styles and
                // numbering as new parts before any content is written.
                if (ExportDefinition.ExportTextDocumentTarget == NFExportTextDocumentTarget.NewFile)
                {
                    using (WordprocessingDocument myDoc = WordprocessingDocument.Create(ExportDefinition.TargetUri, WordprocessingDocumentType.Document))
                    {
                        _MainPart = myDoc.AddMainDocumentPart();
                        _MainPart.Document = new Document();

                        if (ZlpIOHelper.FileExists(stylesPartIdTemp))
                        {
                            var stylesPart = _MainPart.AddNewPart<StyleDefinitionsPart>();
                            var fileInfo = new ZlpFileInfo(stylesPartIdTemp);
                            using (var stream = fileInfo.OpenRead())
                                stylesPart.FeedData(stream);
                            // Loads the fed style XML into the part's DOM and saves it back to the
                            // part.
                            stylesPart.Styles.Save();

                            ZlpIOHelper.DeleteFile(stylesPartIdTemp);
                        }

                        if (ZlpIOHelper.FileExists(numberingPartIdTemp))
                        {
                            var numberingPart = _MainPart.AddNewPart<NumberingDefinitionsPart>();
                            var fileInfo = new ZlpFileInfo(numberingPartIdTemp);
                            using (var stream = fileInfo.OpenRead())
                                numberingPart.FeedData(stream);
                            numberingPart.Numbering.Save();
                            
                            ZlpIOHelper.DeleteFile(numberingPartIdTemp);
                        }

                        // The body is built up in memory during parsing and attached to the
                        // document only after the section properties have been added.
                        _DocumentBody = new Body();
                        
                        // A project root with context parses only RootNodes[0], as a project.
                        // Otherwise each root is parsed as a structure node, and the "as" cast
                        // yields null for a root of any other type.
                        if (ExportDefinition.SourceRootType == NFDomainObjectType.Project && ExportDefinition.WithContext)
                        {
                            _Parser.Parse(RootNodes[0] as NFProject);
                        }
                        else if (ExportDefinition.SourceRootType == NFDomainObjectType.StructureNode || !ExportDefinition.WithContext)
                        {
                            foreach (NFNode rootNode in RootNodes)
                            {
                                // A table still open from the previous root is written before the
                                // next root starts, so each root's table comes before that root's
                                // content.
                                if (_RelationTableAnalyzation)
                                {
                                    _RelationTableAnalyzation = false;
                                    _RelationSubTableAnalyzation = false;
                                    _RelationTableAnalyzationStartAtLevel = -1;
                                    InsertRelationTable();
                                }

                                _Parser.Parse(rootNode as NFStructureNode);
                            }
                        }

                        // Writes a table that the last root left open.
                        if (_RelationTableAnalyzation)
                        {
                            InsertRelationTable();
                        }

                        // Papierformat
                        var sectionProperties = new SectionProperties();
                        PageSize pageSize1 = null;
                        PageMargin pageMargin1 = null;
                        var columns = new Columns() { Space = "708" };
                        var docGrid = new DocGrid() { LinePitch = 360 };

                        if (ExportDefinition.Landscape)
                        {
                            pageSize1 = new PageSize() { Width = (UInt32Value)16838U, Height = (UInt32Value)11906U, Orient = PageOrientationValues.Landscape };
                            pageMargin1 = new PageMargin() { Top = 1134, Right = (UInt32Value)720U, Bottom = 720, Left = (UInt32Value)720U, Header = (UInt32Value)708U, Footer = (UInt32Value)708U, Gutter = (UInt32Value)0U };
                        }
                        else
                        {
                            pageSize1 = new PageSize() { Width = (UInt32Value)11906U, Height = (UInt32Value)16838U };
                            pageMargin1 = new PageMargin() { Top = 720, Right = (UInt32Value)720U, Bottom = 720, Left = (UInt32Value)1134U, Header = (UInt32Value)708U, Footer = (UInt32Value)708U, Gutter = (UInt32Value)0U };
                        }

                        sectionProperties.AppendChild<PageSize>(pageSize1);
                        sectionProperties.AppendChild<PageMargin>(pageMargin1);
                        sectionProperties.AppendChild<Columns>(columns);
                        sectionProperties.AppendChild<DocGrid>(docGrid);
                        _DocumentBody.AppendChild<SectionProperties>(sectionProperties);
                        // Creates each external relationship under the id stored in the Hyperlink
                        // elements. new Uri(..., UriKind.Absolute) throws UriFormatException for a
                        // value that is not an absolute URI.
                        foreach (var relationship in _ExternalHyperlinks)
                            _MainPart.AddHyperlinkRelationship(new Uri(relationship.Value, UriKind.Absolute), true, relationship.Key);
                        _MainPart.Document.AppendChild<Body>(_DocumentBody);
                        _MainPart.Document.Save();
                    }
                }
                else
                {
                    // Append mode stops early with an Aborted result and a localized message when
                    // the target is locked, detaching the handler before it returns.
                    if (NFSystemTools.IsFileLocked(ExportDefinition.TargetUri))
                    {
                        result.ResultCode = NFExportResultCode.Aborted;
                        result.ErrorMessage = string.Format(Strings.NFDocxExportProvider_Execute_, ExportDefinition.TargetUri);
                        
                        _Parser.DomainObjectParsed -= new EventHandler<NFDomainObjectParsedEventArgs>(Parser_DomainObjectParsed);

                        return result;
                    }

                    // Opens the existing document for editing. Template styles replace its style
                    // part; numbering is not replaced in this mode.
                    using (WordprocessingDocument myDoc = WordprocessingDocument.Open(ExportDefinition.TargetUri, true))
                    {
                        _MainPart = myDoc.MainDocumentPart;
                       
                        if (ZlpIOHelper.FileExists(stylesPartIdTemp))
                        {
                            var fileInfo = new ZlpFileInfo(stylesPartIdTemp);
                            using (var stream = fileInfo.OpenRead())
                                _MainPart.StyleDefinitionsPart.FeedData(stream);
                            _MainPart.StyleDefinitionsPart.Styles.Save();
                            ZlpIOHelper.DeleteFile(stylesPartIdTemp);
                        }
                        
                        // New content is appended to the existing body, after the content the
                        // document already has.
                        _DocumentBody = myDoc.MainDocumentPart.Document.Body;
                        
                        if (ExportDefinition.SourceRootType == NFDomainObjectType.Project && ExportDefinition.WithContext)
                        {
                            _Parser.Parse(RootNodes[0] as NFProject);
                        }
                        else if (ExportDefinition.SourceRootType == NFDomainObjectType.StructureNode || !ExportDefinition.WithContext)
                        {
                            foreach (NFNode rootNode in RootNodes)
                            {
                                if (_RelationTableAnalyzation)
                                {
                                    _RelationTableAnalyzation = false;
                                    _RelationSubTableAnalyzation = false;
                                    _RelationTableAnalyzationStartAtLevel = -1;
                                    InsertRelationTable();
                                }

                                _Parser.Parse(rootNode as NFStructureNode);
                            }
                        }

                        if (_RelationTableAnalyzation)
                        {
                            InsertRelationTable();
                        }

                        foreach (var relationship in _ExternalHyperlinks)
                            _MainPart.AddHyperlinkRelationship(new Uri(relationship.Value, UriKind.Absolute), true, relationship.Key);

                        // Closing the package writes the changes to the target file.
                        myDoc.Close();
                    }
                }

                // The handler is detached on success. If an exception is rethrown, the catch
                // below detaches it so it does not run again on the next Execute.
                _Parser.DomainObjectParsed -= new EventHandler<NFDomainObjectParsedEventArgs>(Parser_DomainObjectParsed);

                return result;
            }
            catch (Exception)
            {
                // Detaches the handler on failure as well, so a later Execute does not receive
                // events twice, then rethrows with the original stack trace.
                _Parser.DomainObjectParsed -= new EventHandler<NFDomainObjectParsedEventArgs>(Parser_DomainObjectParsed);
                throw;
            }
        }
    }
}
