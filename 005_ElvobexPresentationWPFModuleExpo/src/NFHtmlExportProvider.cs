/*
 * Turns a tree of domain objects into an HTML file. Execute resets the per-run state, subscribes
 * Parser_DomainObjectParsed to the inherited parser and starts parsing. The handler gets each
 * object with its logical depth and appends styled Telerik blocks to one Section through
 * InsertText. When relations are shown as a table, it instead collects list items into _TableData
 * until InsertRelationTable writes them as one Table. The fields carry state from one event to the
 * next, so the order in which objects arrive decides the output. After parsing, Execute adds a
 * footer, exports the RadDocument to HTML in the target file, then rereads the file and turns
 * marked row-title spans into vertically rotated spans.
 */
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using Telerik.Windows.Documents.FormatProviders.Html;
using Telerik.Windows.Documents.FormatProviders.Rtf;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.UI;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    /// <summary>
    /// HTML-Export
    /// </summary>
    [Serializable]
    public class NFHtmlExportProvider : NFExportProvider
    {
        // Flag: Has Dispose already been called?
        bool _Disposed;
        /// <summary>
        /// Set by Execute before parsing starts and read by every handler and helper below, so none
        /// of them may run before Execute has assigned it.
        /// </summary>
        NFExportDefinition _ExportDefinition;
        /// <summary>
        /// The object of the event being handled; the Category case of InsertText reads it to look
        /// up the category, so it must be assigned before InsertText is called.
        /// </summary>
        NFDomainObject _CurrentObject;
        /// <summary>
        /// The last project, structure node, list item or relation column handled. It is assigned
        /// after the object's text has been written, so inside InsertText it still holds the object
        /// before the current one. Annotations never replace it, so after an annotation it still
        /// points at the object the annotation followed. InsertText dereferences it for list items
        /// and annotations.
        /// </summary>
        NFNode _PreviousNodeObject;
        /// <summary>
        /// Updated for every relation column, including those not taken into the table; list items
        /// collected in table mode are only kept when their column is this one.
        /// </summary>
        NFRelationColumn _CurrentRelationColumn;
        int _RtfChunkIndex = 1;
        /// <summary>
        /// True while relation columns are being collected into _TableData instead of being
        /// written; in this state structure nodes, list items and annotations are not written
        /// directly.
        /// </summary>
        bool _RelationTableAnalyzation;
        /// <summary>
        /// Set once a second structure node has been added to _TableData, so that later columns go
        /// to the last entry instead of the first.
        /// </summary>
        bool _RelationSubTableAnalyzation;
        /// <summary>
        /// Logical depth of the relation column that opened the table; -1 when no table is open. A
        /// structure node whose depth plus one is at most this value closes the table.
        /// </summary>
        int _RelationTableAnalyzationStartAtLevel = -1;
        /// <summary>
        /// Table contents per structure node: the first entry holds the main table's columns, each
        /// later entry holds the columns of a nested node, and each column maps to the list items
        /// collected under it.
        /// </summary>
        Dictionary<NFStructureNode, Dictionary<NFRelationColumn, List<NFListItem>>> _TableData;
        /// <summary>
        /// Running number for list items; InsertText resets it to 1 when a list item follows
        /// anything other than a list item.
        /// </summary>
        int _ListCounter = 1;
        /// <summary>
        /// The single section of the document being built; Execute creates it before parsing
        /// because every writer appends to it.
        /// </summary>
        Section _Section;
        /// <summary>
        /// One RTF importer shared by every annotation import of this instance.
        /// </summary>
        RtfFormatProvider _RtfFormatProvider;

        public NFHtmlExportProvider(INFExportManager ExportManager) : base(ExportManager)
        {
            // Created once and cleared at the start of each Execute, so entries from an earlier
            // run do not reach a later table.
            _TableData = new Dictionary<NFStructureNode, Dictionary<NFRelationColumn, List<NFListItem>>>();
            _RtfFormatProvider = new RtfFormatProvider();
        }

        /// <summary>
        /// Interner Dispose
        /// </summary>
        public override void Dispose()
        {
            // The base class is disposed first, then this instance records that it has been
            // disposed.
            base.Dispose();
            // Dispose of unmanaged resources.
            Dispose(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only records the disposed state; the class holds nothing of its own to release, and the
        /// disposing flag does not change what happens.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_Disposed)
                return;

            _Disposed = true;
        }

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~NFHtmlExportProvider()
        {
            Dispose(false);
        }

        /// <summary>
        /// Builds a heading such as "Title - 05.03.2020" (short date format of the current
        /// culture). When the first attachment has a Sheet above zero, a localized format string
        /// filled with that attachment's TargetValue1 is appended as well.
        /// </summary>
        string GetTitleText(NFNode Node)
        {
            var title = Node.Title;
            if (Node.ReferencedOn != null)
            {
                title += " - " + Node.ReferencedOn.Value.ToString("d");
            }

            if (Node.GetAttachmentCount() > 0 && Node.GetAttachmentAtIndex(0).Sheet > 0)
            {
                title += string.Format(Elvobex.Tools.Strings.NFHtmlExportProvider_GetTitleText___Bl___0__d_A__, Node.GetAttachmentAtIndex(0).TargetValue1);
            }
            return title;
        }

        /// <summary>
        /// Appends one paragraph to _Section, styled by object type. Whitespace-only or empty text
        /// writes nothing and returns. Heading is accepted but not read here, and StructureLevel
        /// only matters for structure nodes. Types other than the five handled ones write nothing.
        /// </summary>
        void InsertText(NFDomainObjectType DomainObjectType, string Text, bool Heading = false, int StructureLevel = -1, double SpacingAfter = 0)
        {
            if (string.IsNullOrWhiteSpace(Text))
                return;

            // Trimming happens after the whitespace check, so text that reaches the switch always
            // has at least one visible character.
            Text = Text.Trim();
            switch (DomainObjectType)
            {
                case NFDomainObjectType.Project:
                    {
                        var paragraph = new Paragraph { SpacingAfter = SpacingAfter };
                        var span = new Span(Text) { FontFamily = new FontFamily("Arial"), FontSize = 24, FontWeight = FontWeights.Bold };
                        paragraph.Inlines.Add(span);
                        _Section.Blocks.Add(paragraph);
                    }
                    break;
                case NFDomainObjectType.StructureNode:
                    {
                        var paragraph = new Paragraph { SpacingAfter = SpacingAfter };
                        // The 10 pt normal style is always replaced below, since every branch of
                        // the level switch sets bold and a size.
                        var span = new Span(Text) { FontFamily = new FontFamily("Arial"), FontSize = 10, FontWeight = FontWeights.Normal };
                        // The callers pass logical depth plus one, so a top-level node (depth 0)
                        // gets level 1 and 24 pt. Levels 2, 3 and 4 get 22, 20 and 18 pt. Every
                        // other value, including 5 to 9 and anything at or below 0, gets 16 pt.
                        switch (StructureLevel)
                        {
                            case 1:
                                span.FontWeight = FontWeights.Bold;
                                span.FontSize = 24;
                                break;
                            case 2:
                                span.FontWeight = FontWeights.Bold;
                                span.FontSize = 22;
                                break;
                            case 3:
                                span.FontWeight = FontWeights.Bold;
                                span.FontSize = 20;
                                break;
                            case 4:
                                span.FontWeight = FontWeights.Bold;
                                span.FontSize = 18;
                                break;
                            case 5:
                                span.FontWeight = FontWeights.Bold;
                                span.FontSize = 16;
                                break;
                            case 6:
                                span.FontWeight = FontWeights.Bold;
                                span.FontSize = 16;
                                break;
                            case 7:
                                span.FontWeight = FontWeights.Bold;
                                span.FontSize = 16;
                                break;
                            case 8:
                                span.FontWeight = FontWeights.Bold;
                                span.FontSize = 16;
                                break;
                            case 9:
                                span.FontWeight = FontWeights.Bold;
                                span.FontSize = 16;
                                break;
                            default:
                                span.FontWeight = FontWeights.Bold;
                                span.FontSize = 16;
                                break;
                        }
                        paragraph.Inlines.Add(span);
                        _Section.Blocks.Add(paragraph);
                    }
                    break;
                case NFDomainObjectType.ListItem:
                    // The first list item after any other kind of object starts a new numbered
                    // list: the counter goes back to 1 and a localized, italic, underlined caption
                    // is written above the list.
                    if ((NFDomainObjectType)_PreviousNodeObject.DomainObjectType != NFDomainObjectType.ListItem)
                    {
                        _ListCounter = 1;
                        var paragraph = new Paragraph { SpacingAfter = 15 };
                        var span = new Span(Elvobex.Tools.Strings.NFHtmlExportProvider_InsertText_Angebundene_Dokumente___Kommentare) { FontFamily = new FontFamily("Arial"), FontSize = 14, FontWeight = FontWeights.Bold, FontStyle = FontStyles.Italic, UnderlineDecoration = Telerik.Windows.Documents.UI.TextDecorations.DecorationProviders.UnderlineTypes.Line, UnderlineColor = Colors.Black };
                        paragraph.Inlines.Add(span);
                        _Section.Blocks.Add(paragraph);
                    }
                    {
                        var paragraph = new Paragraph { SpacingAfter = SpacingAfter };
                        // The negative first-line indent with a left indent of 30 makes a hanging
                        // indent, so the "n." number stands out to the left of the wrapped text.
                        paragraph.FirstLineIndent = -15;
                        paragraph.LeftIndent = 30;
                        // With _ListCounter at 3 and the text "Letter", the line reads "3.
                        // Letter"; the counter then moves to 4 for the next item in the same run
                        // of list items.
                        var span = new Span(string.Format("{0}. {1}", _ListCounter, Text)) { FontFamily = new FontFamily("Arial"), FontSize = 16, FontWeight = FontWeights.Bold };
                        paragraph.Inlines.Add(span);
                        _Section.Blocks.Add(paragraph);
                        _ListCounter++;
                    }
                    break;
                case NFDomainObjectType.Category:
                    {
                        var category = _ExportManager.GetCategory(_CurrentObject);
                        // Black (0,0,0) stands for no colour here and is replaced with light grey.
                        // The substitute values are written into the category object returned by
                        // GetCategory, not into a copy made here.
                        if (category.ColorR == 0 && category.ColorG == 0 && category.ColorB == 0)
                        {
                            category.ColorR = (int)Colors.LightGray.R;
                            category.ColorG = (int)Colors.LightGray.G;
                            category.ColorB = (int)Colors.LightGray.B;
                        }
                        var paragraph = new Paragraph { SpacingAfter = SpacingAfter, Background = Color.FromRgb((byte)category.ColorR, (byte)category.ColorG, (byte)category.ColorB) };
                        var span = new Span(Text) { FontFamily = new FontFamily("Arial"), FontSize = 18, FontWeight = FontWeights.Bold };
                        paragraph.Inlines.Add(span);
                        _Section.Blocks.Add(paragraph);
                    }
                    break;
                case NFDomainObjectType.Annotation:
                    {
                        var paragraph = new Paragraph { SpacingAfter = SpacingAfter };
                        // An annotation that follows a list item is indented by 45 so that it sits
                        // under the item text and not under the number.
                        if ((NFDomainObjectType)_PreviousNodeObject.DomainObjectType == NFDomainObjectType.ListItem)
                            paragraph.LeftIndent = 45;
                        else
                            paragraph.LeftIndent = 0;

                        var span = new Span(Text) { FontFamily = new FontFamily("Arial"), FontSize = 14, FontWeight = FontWeights.Normal };
                        paragraph.Inlines.Add(span);
                        _Section.Blocks.Add(paragraph);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes everything collected in _TableData as a single Table and appends it to the
        /// section. The first entry produces the column headers, an optional row of column
        /// annotations and its data rows. Each later entry adds a spanning row for its structure
        /// node followed by its own data rows. The method does not clear _TableData or the
        /// table-mode flags; callers reset the flags.
        /// </summary>
        void InsertRelationTable()
        {
            var table = new Table();
            // Cells in the header and in the row-name column leave out the bottom padding; data
            // cells are padded on all sides.
            var firstPadding = new Padding(5, 5, 5, 0);
            var padding = new Padding(5, 5, 5, 5);
            bool first = true;
            foreach (var enumerable in _TableData)
            {
                if (first)
                {
                    // The header row has one cell per relation column of the first entry, preceded
                    // by an empty corner cell when row names are enabled.
                    TableRow headerRow = new TableRow();
                    if (_ExportDefinition.WithRelationRowNamesForTable)
                    {
                        var headerCell = new TableCell { Padding = firstPadding, VerticalAlignment = RadVerticalAlignment.Top };
                        headerRow.Cells.Add(headerCell);
                    }
                    var firstItem = _TableData.First();
                    foreach (var relationColumn in firstItem.Value.Keys)
                    {
                        var category = _ExportManager.GetCategory(relationColumn);
                        // Black is read as no colour and replaced with light grey, as in
                        // InsertText, and the substitute is written into the returned category.
                        if (category.ColorR == 0 && category.ColorG == 0 && category.ColorB == 0)
                        {
                            category.ColorR = (int)Colors.LightGray.R;
                            category.ColorG = (int)Colors.LightGray.G;
                            category.ColorB = (int)Colors.LightGray.B;
                        }
                        var cell = new TableCell { Padding = firstPadding, VerticalAlignment = RadVerticalAlignment.Top, Background = Color.FromRgb((byte)category.ColorR, (byte)category.ColorG, (byte)category.ColorB) };
                        if (!string.IsNullOrWhiteSpace(relationColumn.Title))
                        {
                            var paragraph = new Paragraph();
                            var span = new Span(relationColumn.Title) { FontFamily = new FontFamily("Arial"), FontSize = 20, FontWeight = FontWeights.Bold };
                            paragraph.Inlines.Add(span);
                            paragraph.TextAlignment = RadTextAlignment.Center;
                            cell.Blocks.Add(paragraph);
                        }
                        headerRow.Cells.Add(cell);
                    }
                    table.Rows.Add(headerRow);

                    if (_ExportDefinition.WithRelationColumnAnnotationsForTable)
                    {
                        TableRow annotationHeaderRow = new TableRow();
                        if (_ExportDefinition.WithRelationRowNamesForTable)
                        {
                            var annotationHeaderCell = new TableCell { Padding = firstPadding, VerticalAlignment = RadVerticalAlignment.Top };
                            annotationHeaderRow.Cells.Add(annotationHeaderCell);
                        }
                        foreach (var relationColumn in firstItem.Value.Keys)
                        {
                            var cell = new TableCell { Padding = padding };
                            // Only the first annotation of a column is shown; a column without
                            // annotations gets an empty paragraph so the cell still contains a
                            // block.
                            if (relationColumn.Annotations.Count > 0)
                            {
                                InsertAnnotationInTableCell(cell, relationColumn.Annotations[0]);
                            }
                            else
                            {
                                var paragraph = new Paragraph();
                                cell.Blocks.Add(paragraph);
                            }
                            annotationHeaderRow.Cells.Add(cell);
                        }
                        table.Rows.Add(annotationHeaderRow);
                    }

                    // Rows are numbered from 0 by RelationRowIndex. The loop ends at the first
                    // index where no column has an item, and that empty row is discarded. An item
                    // whose index lies beyond such an empty index is therefore not written: with
                    // items at 0 and 2 only, row 2 never appears.
                    int RelationRowIndex = 0;
                    bool foundSomething = false;
                    while (true)
                    {
                        TableRow row = new TableRow();
                        if (_ExportDefinition.WithRelationRowNamesForTable)
                        {
                            // The row title is stored as a tag with the fixed name
                            // "$NF_RelationRowTitle" whose SortIndex equals the row index.
                            var tag = enumerable.Key.Tags.FirstOrDefault(n => n.SortIndex == RelationRowIndex && n.Name == "$NF_RelationRowTitle");
                            var cell = new TableCell { Padding = firstPadding, VerticalAlignment = RadVerticalAlignment.Top };
                            var paragraph = new Paragraph();
                            if (tag != null && !string.IsNullOrWhiteSpace(tag.ValueString))
                            {
                                // The run of ten '|' characters marks the span for Execute. After
                                // the HTML export, Execute finds the marker, removes it and
                                // replaces the span's opening tag with a rotated, vertical one.
                                var span = new Span("||||||||||" + tag.ValueString) { FontFamily = new FontFamily("Arial"), FontSize = 14, FontWeight = FontWeights.Normal };
                                paragraph.Inlines.Add(span);
                            }
                            paragraph.TextAlignment = RadTextAlignment.Center;
                            cell.Blocks.Add(paragraph);
                            row.Cells.Add(cell);
                        }
                        foreach (var listItems in enumerable.Value.Values)
                        {
                            var cell = new TableCell { Padding = padding };

                            // Several items can share one row index, and they are stacked in the
                            // same cell in list order, each with its title line and first
                            // annotation.
                            var currentIterationListItems = listItems.Where(n => n.RelationRowIndex == RelationRowIndex).ToList();
                            if (currentIterationListItems.Count > 0)
                            {
                                foreach (var li in currentIterationListItems)
                                {
                                    InsertTitleAndDateIntoTableCell(cell, li);
                                    if (li.Annotations.Count > 0)
                                    {
                                        InsertAnnotationInTableCell(cell, li.Annotations[0]);
                                    }
                                }
                                foundSomething = true;
                            }
                            else
                            {
                                var paragraph = new Paragraph();
                                cell.Blocks.Add(paragraph);
                            }
                            row.Cells.Add(cell);
                        }
                        if (!foundSomething)
                            break;

                        table.Rows.Add(row);
                        foundSomething = false;
                        RelationRowIndex++;
                    }

                    // Widths are set only from the first entry's column count. With row names and
                    // 4 columns, the name column gets 3 % and each data column gets 97 / 4 = 24.25
                    // %. Without row names, each of the 4 columns gets 100 / 4 = 25 %.
                    if (_ExportDefinition.WithRelationRowNamesForTable)
                    {
                        table.SetGridColumnWidth(0, new TableWidthUnit(TableWidthUnitType.Percent, 3));
                        for (int i = 0; i < enumerable.Value.Keys.Count; i++)
                        {
                            table.SetGridColumnWidth(i+1, new TableWidthUnit(TableWidthUnitType.Percent, (float)(97d / enumerable.Value.Keys.Count)));
                        }
                    }
                    else
                    {
                        for (int i = 0; i < enumerable.Value.Keys.Count; i++)
                        {
                            table.SetGridColumnWidth(i, new TableWidthUnit(TableWidthUnitType.Percent, (float)(100d / enumerable.Value.Keys.Count)));
                        }
                    }

                    first = false;
                }
                else
                {
                    TableRow headerRow = new TableRow();
                    if (_ExportDefinition.WithRelationRowNamesForTable)
                    {
                        var headerCell = new TableCell { Padding = firstPadding, VerticalAlignment = RadVerticalAlignment.Top };
                        headerRow.Cells.Add(headerCell);
                    }
                    // A nested structure node gets one cell spanning its own column count, holding
                    // its title and date and/or its first annotation as the export definition
                    // allows, or an empty paragraph when neither applies.
                    var cell = new TableCell { Padding = padding, ColumnSpan = enumerable.Value.Keys.Count };
                    bool foundSomething = false;
                    if (_ExportDefinition.WithStructureNodeTitleForTable)
                    {
                        InsertTitleAndDateIntoTableCell(cell, enumerable.Key);
                        foundSomething = true;
                    }
                    if (_ExportDefinition.WithStructureNodeAnnotationsForTable && enumerable.Key.Annotations.Count > 0)
                    {
                        InsertAnnotationInTableCell(cell, enumerable.Key.Annotations[0]);
                        foundSomething = true;
                    }
                    if (!foundSomething)
                    {
                        var paragraph = new Paragraph();
                        cell.Blocks.Add(paragraph);
                    }
                    headerRow.Cells.Add(cell);
                    table.Rows.Add(headerRow);

                    // Same row loop as for the first entry, applied to this node's columns; it
                    // stops at the first row index with no item in any column.
                    int RelationRowIndex = 0;
                    foundSomething = false;
                    while (true)
                    {
                        TableRow row = new TableRow();
                        if (_ExportDefinition.WithRelationRowNamesForTable)
                        {
                            var tag = enumerable.Key.Tags.FirstOrDefault(n => n.SortIndex == RelationRowIndex && n.Name == "$NF_RelationRowTitle");
                            cell = new TableCell { Padding = firstPadding, VerticalAlignment = RadVerticalAlignment.Top };
                            var paragraph = new Paragraph();
                            if (tag != null && !string.IsNullOrWhiteSpace(tag.ValueString))
                            {
                                var span = new Span("||||||||||" + tag.ValueString) { FontFamily = new FontFamily("Arial"), FontSize = 14, FontWeight = FontWeights.Normal };
                                paragraph.Inlines.Add(span);
                            }
                            paragraph.TextAlignment = RadTextAlignment.Center;
                            cell.Blocks.Add(paragraph);
                            row.Cells.Add(cell);
                        }
                        foreach (var listItems in enumerable.Value.Values)
                        {
                            cell = new TableCell { Padding = padding };

                            var currentIterationListItems = listItems.Where(n => n.RelationRowIndex == RelationRowIndex).ToList();
                            if (currentIterationListItems.Count > 0)
                            {
                                foreach (var li in currentIterationListItems)
                                {
                                    InsertTitleAndDateIntoTableCell(cell, li);
                                    if (li.Annotations.Count > 0)
                                    {
                                        InsertAnnotationInTableCell(cell, li.Annotations[0]);
                                    }
                                }
                                foundSomething = true;
                            }
                            else
                            {
                                var paragraph = new Paragraph();
                                cell.Blocks.Add(paragraph);
                            }
                            row.Cells.Add(cell);
                        }
                        if (!foundSomething)
                            break;

                        table.Rows.Add(row);
                        foundSomething = false;
                        RelationRowIndex++;
                    }
                }
            }
            _Section.Blocks.Add(table);
        }

        /// <summary>
        /// Writes a bold title line into the cell, with the date placed first, as in "05.03.2020 -
        /// Title". The order is the reverse of GetTitleText. An empty title still adds an empty
        /// paragraph.
        /// </summary>
        void InsertTitleAndDateIntoTableCell(TableCell Cell, NFNode Node)
        {
            string title = "";
            if (Node.ReferencedOn.HasValue)
            {
                title = string.Format("{0} - {1}", Node.ReferencedOn.Value.ToString("d"), Node.Title);
            }
            else
            {
                title = Node.Title;
            }

            var paragraph = new Paragraph();
            if (!string.IsNullOrWhiteSpace(title))
            {
                var span = new Span(title) { FontFamily = new FontFamily("Arial"), FontSize = 14, FontWeight = FontWeights.Bold };
                paragraph.Inlines.Add(span);
            }

            Cell.Blocks.Add(paragraph);

            // When the first attachment has a Sheet above zero, a second, smaller italic line is
            // added from a localized format string filled with that attachment's TargetValue1.
            if (Node.GetAttachmentCount() > 0 && Node.GetAttachmentAtIndex(0).Sheet > 0)
            {
                title = string.Format(Elvobex.Tools.Strings.NFHtmlExportProvider_InsertTitleAndDateIntoTableCell_Blatt__0__der_Akte, Node.GetAttachmentAtIndex(0).TargetValue1);
                paragraph = new Paragraph();
                if (!string.IsNullOrWhiteSpace(title))
                {
                    var span = new Span(title) { FontFamily = new FontFamily("Arial"), FontSize = 12, FontStyle = FontStyles.Italic };
                    paragraph.Inlines.Add(span);
                }
                Cell.Blocks.Add(paragraph);
            }
        }

        /// <summary>
        /// Adds an annotation to a table cell. The content is first converted to plain text only to
        /// test whether anything visible remains; if nothing does, the cell is left unchanged.
        /// </summary>
        void InsertAnnotationInTableCell(TableCell Cell, NFAnnotation Annotation)
        {
            var txt = Presentation.WPF.Infrastructure.NFTextConverter.ConvertToTxt("application/nfrtf", Annotation.ContentText, null);
            if (!string.IsNullOrWhiteSpace(txt))
            {
                if (_ExportDefinition.PreserveTextformat)
                {
                    // In format-preserving mode, content that does not begin with "{\rtf" is not
                    // imported and nothing is added to the cell.
                    if (!string.IsNullOrWhiteSpace(Annotation.ContentText) && !Annotation.ContentText.StartsWith("{\\rtf"))
                        return;
                    var document = _RtfFormatProvider.Import(Annotation.ContentText);
                    foreach (var section in document.Sections)
                    {
                        foreach (var block in section.Blocks)
                        {
                            // Blocks are deep-copied out of the imported document rather than
                            // moved, leaving that document unchanged.
                            Cell.Blocks.Add(block.CreateDeepCopy() as Block);
                        }
                    }
                }
                else
                {
                    // Without format preservation, only the trimmed plain text goes into the cell,
                    // in one Arial 14 paragraph with 30 spacing after it.
                    txt = txt.Trim();
                    var paragraph = new Paragraph();
                    paragraph.SpacingAfter = 30;
                    if (!string.IsNullOrWhiteSpace(txt))
                    {
                        var span = new Span(txt) { FontFamily = new FontFamily("Arial"), FontSize = 14, FontWeight = FontWeights.Normal };
                        paragraph.Inlines.Add(span);
                    }
                    Cell.Blocks.Add(paragraph);
                }
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }

        private void Parser_DomainObjectParsedToDebugOutput(object sender, NFDomainObjectParsedEventArgs e)
        {
            for (int i = 0; i < e.LogicalDepth; i++)
            {
            }
        }

        /// <summary>
        /// Behandeln des Events DomainObjectParsedEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Parser_DomainObjectParsed(object sender, NFDomainObjectParsedEventArgs e)
        {
            // Cancellation is checked on every parsed object, so a cancelled export stops during
            // parsing with an OperationCanceledException.
            CancellationToken ct = CancelToken;
            ct.ThrowIfCancellationRequested();
            _CurrentObject = e.DomainObject;

            switch ((NFDomainObjectType)e.DomainObject.DomainObjectType)
            {
                case NFDomainObjectType.Project:
                    {
                        var project = (NFProject)e.DomainObject;
                        // The project title is written as the top heading; the level passed is
                        // depth plus one, and the project style in InsertText does not depend on
                        // it.
                        InsertText(NFDomainObjectType.Project, project.Title, true, e.LogicalDepth + 1, 30);
                        _PreviousNodeObject = project;
                    }
                    break;
                case NFDomainObjectType.StructureNode:
                    {
                        var structNode = (NFStructureNode)e.DomainObject;
                        // Link and hyperlink nodes are not written, but they still become the
                        // previous object, which later decides whether a following relation column
                        // opens a table.
                        if (!structNode.IsLink && !structNode.IsHyperlink)
                        {
                            if (_RelationTableAnalyzation)
                            {
                                // A structure node at or above the level where the table started
                                // closes the table. The table is written before this node's
                                // heading so the content stays in order. Deeper structure nodes
                                // are skipped while a table is being collected; they become
                                // sub-entries through the relation column branch.
                                if (e.LogicalDepth + 1 <= _RelationTableAnalyzationStartAtLevel)
                                {
                                    _RelationTableAnalyzation = false;
                                    _RelationSubTableAnalyzation = false;
                                    _RelationTableAnalyzationStartAtLevel = -1;
                                    InsertRelationTable();
                                    // The closing node's heading is written with its plain title,
                                    // without the date and sheet suffix that GetTitleText would
                                    // add outside table mode.
                                    InsertText(NFDomainObjectType.StructureNode, structNode.Title, true, e.LogicalDepth + 1, 30);
                                }
                            }
                            else
                            {
                                InsertText(NFDomainObjectType.StructureNode, GetTitleText(structNode), true, e.LogicalDepth + 1, 30);
                            }
                        }
                        _PreviousNodeObject = structNode;
                    }
                    break;
                case NFDomainObjectType.ListItem:
                    {
                        var listItem = (NFListItem)e.DomainObject;
                        if (!listItem.IsLink && !listItem.IsHyperlink)
                        {
                            if (_RelationTableAnalyzation)
                            {
                                // While a table is being collected, list items are not written
                                // directly. They go into the column added most recently if that is
                                // the column the parser visits them under; items of a column that
                                // is not in the table are dropped.
                                var enumerable = _TableData.Last();
                                var subEnumerable = enumerable.Value.Last();
                                if (subEnumerable.Key == _CurrentRelationColumn)
                                    subEnumerable.Value.Add(listItem);
                            }
                            else
                            {
                                // The level argument does not change list item output in
                                // InsertText. The spacing of 10 keeps consecutive numbered items
                                // close together.
                                InsertText(NFDomainObjectType.ListItem, GetTitleText(listItem), true, _ExportDefinition.WithRelationColumns ? e.LogicalDepth + 1 : e.LogicalDepth, 10);
                            }
                        }
                        _PreviousNodeObject = listItem;
                    }
                    break;
                case NFDomainObjectType.RelationColumn:
                    {
                        var relationColumn = (NFRelationColumn)e.DomainObject;
                        _CurrentRelationColumn = relationColumn;
                        // With relation columns disabled, nothing is written for the column, but
                        // it still becomes the current column and the previous object.
                        if (_ExportDefinition.WithRelationColumns)
                        {
                            if (_ExportDefinition.RelationsAsTable)
                            {
                                // Only columns whose title appears in RelationColumnTitles take
                                // part in the table. Any other column writes nothing, yet it still
                                // becomes _CurrentRelationColumn, which causes its list items to
                                // be dropped while a table is open.
                                if (_ExportDefinition.RelationColumnTitles.Contains(relationColumn.Title))
                                {
                                    // A column directly after a structure node is that node's
                                    // first column. It either opens the table, recording its depth
                                    // as the level that will close it, or adds the node as a
                                    // nested entry if a table is already open.
                                    if (_PreviousNodeObject is NFStructureNode)
                                    {
                                        if (!_RelationTableAnalyzation)
                                        {
                                            _RelationTableAnalyzation = true;
                                            _RelationTableAnalyzationStartAtLevel = e.LogicalDepth;
                                            // Data from a table already written is removed here,
                                            // so the new table starts with only this node and this
                                            // column.
                                            _TableData.Clear();
                                            _TableData.Add((NFStructureNode)_PreviousNodeObject, new Dictionary<NFRelationColumn, List<NFListItem>> { { relationColumn, new List<NFListItem>() } });
                                        }
                                        else
                                        {
                                            _RelationSubTableAnalyzation = true;
                                            // A nested node's column is kept whether or not a column
                                            // with the same title exists in the first entry (a
                                            // Dictionary cannot hold a null placeholder key).
                                            _TableData.Add((NFStructureNode)_PreviousNodeObject, new Dictionary<NFRelationColumn, List<NFListItem>> { { relationColumn, new List<NFListItem>() } });
                                        }
                                    }
                                    else if (_RelationTableAnalyzation)
                                    {
                                        // When the previous object is not a structure node, this
                                        // category is a further column of the current entry. It is
                                        // added to the last sub-entry if one exists, otherwise to
                                        // the first entry. Without a table being collected (the
                                        // node's first column is not in the table) it starts none.
                                        if (_RelationSubTableAnalyzation)
                                        {
                                            var lastEnumerable = _TableData.Last();
                                            lastEnumerable.Value.Add(relationColumn, new List<NFListItem>());
                                        }
                                        else
                                        {
                                            var enumerable = _TableData.First();
                                            enumerable.Value.Add(relationColumn, new List<NFListItem>());
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Outside table mode, each relation column becomes a coloured
                                // category heading. InsertText looks up the colour through
                                // _CurrentObject, which is this column.
                                InsertText(NFDomainObjectType.Category, GetTitleText(relationColumn), true, e.LogicalDepth + 1, 30);
                            }
                        }
                        _PreviousNodeObject = relationColumn;
                    }
                    break;
                case NFDomainObjectType.Annotation:
                    {
                        var annotation = (NFAnnotation)e.DomainObject;
                        // The content is converted to plain text first; annotations with no
                        // visible text are skipped entirely.
                        var txt = Presentation.WPF.Infrastructure.NFTextConverter.ConvertToTxt("application/nfrtf", annotation.ContentText, null);
                        if (!string.IsNullOrWhiteSpace(txt))
                        {
                            InsertText(NFDomainObjectType.Annotation, "", false);
                            // Annotations are not written while a table is being collected; inside
                            // tables, InsertRelationTable shows only the first annotation of each
                            // item.
                            if (_ExportDefinition.WithAnnotations && !_RelationTableAnalyzation)
                            {
                                // An annotation that follows a relation column is written only
                                // when relation columns are exported.
                                if (!(_PreviousNodeObject is NFRelationColumn) || _ExportDefinition.WithRelationColumns)
                                {
                                    if (_ExportDefinition.PreserveTextformat)
                                    {
                                        var marginLeft = 0d;
                                        // The 45 indent places an annotation under the text of the
                                        // list item before it, matching the plain-text branch of
                                        // InsertText.
                                        if ((NFDomainObjectType)_PreviousNodeObject.DomainObjectType == NFDomainObjectType.ListItem)
                                            marginLeft = 45;
                                        // Non-RTF content leaves the handler here, so nothing of
                                        // this annotation is written in format-preserving mode.
                                        if (!string.IsNullOrWhiteSpace(annotation.ContentText) && !annotation.ContentText.StartsWith("{\\rtf"))
                                            return;
                                        var document = _RtfFormatProvider.Import(annotation.ContentText);
                                        foreach (var section in document.Sections)
                                        {
                                            foreach (var block in section.Blocks)
                                            {
                                                // Only paragraphs and tables are copied from the
                                                // imported RTF, each with the left margin applied;
                                                // other block types are left out.
                                                var paragraph = block as Paragraph;
                                                if (paragraph != null)
                                                {
                                                    var para = paragraph.CreateDeepCopy() as Paragraph;
                                                    para.LeftIndent = marginLeft;
                                                    _Section.Blocks.Add(para);
                                                }
                                                else
                                                {
                                                  var table = block as Table;
                                                    if (table != null)
                                                    {
                                                        var t = table.CreateDeepCopy() as Table;
                                                        t.TableIndent = marginLeft;
                                                        _Section.Blocks.Add(t);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        InsertText(NFDomainObjectType.Annotation, txt, false, -1, 30);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case NFDomainObjectType.BusinessObjectRoot:
                case NFDomainObjectType.BusinessObject:
                case NFDomainObjectType.Unknown:
                default:
                    break;
            }
        }

        void Settings_InlineUIContainerExporting(object sender, InlineUIContainerExportingEventArgs e)
        {
        }

        void Settings_ImageExporting(object sender, ImageExportingEventArgs e)
        {
        }

        /// <summary>
        /// Erzeugen einen HTML-Textes auf Basis eines Document-Objektes
        /// </summary>
        /// <param name="ExportDefinition"></param>
        /// <returns></returns>
        public NFExportResult Execute(IList<NFNode> RootNodes, NFExportDefinition ExportDefinition)
        {
            // Runs one complete export: resets state, parses the given roots into a new
            // RadDocument, exports it as HTML to TargetUri and post-processes the file. The
            // returned result always carries the Ok code, since a failure or cancellation is
            // raised as an exception instead.
            try
            {
                _RtfChunkIndex = 1;
                // Table state from an earlier run is cleared so that nothing left open by a failed
                // or cancelled run leaks into this one.
                _RelationTableAnalyzation = false;
                _RelationSubTableAnalyzation = false;
                _RelationTableAnalyzationStartAtLevel = -1;
                _TableData.Clear();
                _ExportDefinition = ExportDefinition;
                NFExportResult result = new NFExportResult { ResultCode = NFExportResultCode.Ok, TargetUri = ExportDefinition.TargetUri, ExportDefinition = ExportDefinition };
                CancelToken.ThrowIfCancellationRequested();
                // The sort options are copied to the shared parser before each run, and they
                // decide the order in which objects reach the handler.
                _Parser.SortBySortIndex = ExportDefinition.SortBySortIndex;
                _Parser.SortByTitle = ExportDefinition.SortByTitle;
                _Parser.SortByReferencedOn = ExportDefinition.SortByReferencedOn;
                _Parser.SortAscending = !ExportDefinition.SortDescending;
                // Any subscription left by a failed or cancelled run is removed before subscribing
                // again, so each event is handled once.
                _Parser.DomainObjectParsed -= Parser_DomainObjectParsed;
                _Parser.DomainObjectParsed += Parser_DomainObjectParsed;
                var document = new RadDocument();
                // The section must exist before parsing, because the handler appends every block
                // to it.
                _Section = new Section();
                document.Sections.Add(_Section);
                // A project root with context is parsed as a whole from the first root node.
                // Otherwise each root is parsed as a structure node in list order.
                if (ExportDefinition.SourceRootType == NFDomainObjectType.Project && ExportDefinition.WithContext)
                    _Parser.Parse(RootNodes[0] as NFProject);
                else if (ExportDefinition.SourceRootType == NFDomainObjectType.StructureNode || !ExportDefinition.WithContext)
                {
                    foreach (var node in RootNodes)
                    {
                        // A table still open from the previous root is written before the next
                        // root is parsed, so one table never covers two roots.
                        if (_RelationTableAnalyzation)
                        {
                            _RelationTableAnalyzation = false;
                            _RelationSubTableAnalyzation = false;
                            _RelationTableAnalyzationStartAtLevel = -1;
                            InsertRelationTable();
                        }
                        _Parser.Parse(node as NFStructureNode);
                    }
                }

                // A table still open after the last root is written here, since no later structure
                // node arrived to close it.
                if (_RelationTableAnalyzation)
                {
                    InsertRelationTable();
                }
                CancelToken.ThrowIfCancellationRequested();
                {
                    // An empty paragraph, the right-aligned localized footer line and another
                    // empty paragraph end the document.
                    var paragraph = new Paragraph();
                    _Section.Blocks.Add(paragraph);
                }
                {
                    var paragraph = new Paragraph();
                    var span = new Span(Elvobex.Tools.Strings.NFHtmlExportProvider_Execute_Erzeugt_mit_Elvobex) { FontFamily = new FontFamily("Arial"), FontSize = 14, FontWeight = FontWeights.Bold, FontStyle = FontStyles.Italic };
                    paragraph.Inlines.Add(span);
                    paragraph.TextAlignment = RadTextAlignment.Right;
                    _Section.Blocks.Add(paragraph);
                }

                {
                    var paragraph = new Paragraph();
                    _Section.Blocks.Add(paragraph);
                }

                HtmlFormatProvider htmlFormatProvider = new HtmlFormatProvider();
                HtmlExportSettings settings = new HtmlExportSettings();
                settings.ImageExporting += Settings_ImageExporting;
                settings.InlineUIContainerExporting += Settings_InlineUIContainerExporting;
                // The export produces a complete HTML document with inline styles and images
                // embedded as Base64, titled with the source root's title.
                settings.DocumentExportLevel = DocumentExportLevel.Document;
                settings.StylesExportMode = StylesExportMode.Inline;
                settings.ImageExportMode = ImageExportMode.Base64Embedded;
                settings.Title = ExportDefinition.SourceRootTitle;
                htmlFormatProvider.ExportSettings = settings;
                // An existing target file is deleted first, and the new file is then created and
                // filled by the HTML export.
                if (ZetaLongPaths.ZlpIOHelper.FileExists(ExportDefinition.TargetUri))
                    ZetaLongPaths.ZlpIOHelper.DeleteFile(ExportDefinition.TargetUri);
                using (var stream = new ZetaLongPaths.ZlpFileInfo(ExportDefinition.TargetUri).OpenCreate())
                {
                    htmlFormatProvider.Export(document, stream);
                }

                CancelToken.ThrowIfCancellationRequested();
                // The exported file is reread as text so that row-title spans carrying the ten-'|'
                // marker can be rewritten.
                var rtfAsHtml = ZetaLongPaths.ZlpIOHelper.ReadAllText(ExportDefinition.TargetUri);
                var index = rtfAsHtml.IndexOf("||||||||||", StringComparison.Ordinal);
                while (index >= 0)
                {
                    // The marker is removed first, so index now points at the start of the row
                    // title's text inside its span.
                    rtfAsHtml = rtfAsHtml.Remove(index, 10);
                    // The height comes from the distance between the text start and the next
                    // "</span>". A 7-character title gives 10 * (7 / 2 + 1) = 10 * (3 + 1) = 40
                    // px, using integer division. HTML-escaped characters add to that distance.
                    var height = 10 * ((rtfAsHtml.IndexOf("</span>", index, StringComparison.OrdinalIgnoreCase) - index) / 2 + 1);
                    // When no "</span>" follows, IndexOf returns -1 and the height turns negative,
                    // so the loop stops and any remaining markers stay in the file.
                    if (height < 0)
                        break;
                    var textBoxStartPos = rtfAsHtml.Substring(0, index).LastIndexOf("<span ", StringComparison.OrdinalIgnoreCase);
                    if (textBoxStartPos < 0)
                        break;
                    // Everything from the last "<span " before the text up to the text itself (the
                    // span's opening tag) is replaced with a tag that writes the text vertically
                    // at 20 px wide and the computed height.
                    rtfAsHtml = rtfAsHtml.Remove(textBoxStartPos, index - textBoxStartPos);
                    rtfAsHtml = rtfAsHtml.Insert(textBoxStartPos, String.Format("<span style=\"font-family: 'Arial'; font-weight: normal; font-size: 16px; border: 0px solid red; writing-mode: tb-rl; -webkit-transform: rotate(90deg); -moz-transform: rotate(90deg); -o-transform: rotate(90deg); white-space: nowrap; display: block; bottom: 0; width: 20px; height: {0}px;\">", height));
                    // The search starts again from the beginning; each pass removes one marker, so
                    // the loop ends once no markers remain or one of the breaks is taken.
                    index = rtfAsHtml.IndexOf("||||||||||", StringComparison.Ordinal);
                }
                ZetaLongPaths.ZlpIOHelper.WriteAllText(ExportDefinition.TargetUri, rtfAsHtml);

                // Unsubscribing at the end keeps parses started elsewhere on the shared parser
                // from writing into this document.
                _Parser.DomainObjectParsed -= Parser_DomainObjectParsed;
                return result;
            }
            catch (Exception)
            {
                // Exceptions, including cancellation, reach the caller unchanged; the handler then
                // stays subscribed until the next Execute removes it.
                throw;
            }
        }
    }

}
