using System;
using System.Collections;
using System.Collections.Generic;
using Elvobex.Common;
using Elvobex.DataAccess;
using Elvobex.DataAccessLayerDataAccessInterfaces;
using Elvobex.DataAccessLayerRepositoryAccess;
using System.Linq;
using System.Windows.Media;

using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using A= DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
using System.IO;
using DF=Elvobex.DataAccessLayerDataAccessInterfaces.NFDataFormat;
using C=Elvobex.DataAccessLayerDataAccessInterfaces.NFCommon;
using Telerik.Windows.Documents;
using Telerik.Windows.Documents.FormatProviders;
using Telerik.Windows.Documents.FormatProviders.Html;
using Telerik.Windows.Documents.FormatProviders.OpenXml;


namespace Elvobex.DataAccessLayer
{
    [Serializable]
    public partial class NFDocxExportProvider : NFExportProvider, INFExportProvider, IDisposable
    {
        /// <summary>
        /// Releases the export result after marking this provider as disposed.
        /// </summary>
        public override void Dispose()
        {
            FreeUnmanagedResources(true);

            if (ExportResult != null)
                ExportResult.Dispose();
        }

        private bool m_disposed;
        /// <summary>
        /// Kept for WriteDictionaryList, which overwrites its AdditionalTagFilter once per tag it
        /// walks.
        /// </summary>
        private NFExportDefinition m_exportDefinition;
        private MainDocumentPart m_mainPart;
        private Body m_body;
        private int m_zaehlerVerzeichnis;
        private NFNode m_node;
        private bool m_lastList;

        /// <summary>
        /// Stays false until WriteStyledString writes text, so unpublished root nodes are skipped
        /// only before the first text has been written.
        /// </summary>
        private bool m_wholeDocument;//if false only the published elements are exported

        /// <summary>
        /// Point table counter advanced by WriteChapterNumber; while it is zero no number goes in
        /// front of list items or chapters.
        /// </summary>
        private int m_zaehlerPunktTabelle;

        /// <summary>
        /// Filled while domain objects are parsed, keyed by the structure node a relation
        /// references; Add throws if the same node comes twice.
        /// </summary>
        private readonly Dictionary<NFStructureNode, Dictionary<NFRelationColumn, List<NFListItem>>> m_matrixListDict = new Dictionary<NFStructureNode, Dictionary<NFRelationColumn, List<NFListItem>>>();

        string m_fontFamily;

        /// <summary>
        /// Holds the deepest list nesting level reached so far, not a point size.
        /// </summary>
        int m_fontSize;

        private readonly Dictionary<string, string> ColorRefrence = new Dictionary<string, string>();

        private void FreeUnmanagedResources(bool NotFromFinalizerThread)
        {
            if (!m_disposed)
            {
                if (NotFromFinalizerThread)
                {
                }
            }
            m_disposed = true;
        }

        public override string ToString()
        {
            return MatchInfoProvider.ToString();
        }

        private void markupDocument_OnBeforeDomainObjectParsed(object Sender, NFDomainObjectParsedEventArgs Args)
        {
        }

        /// <summary>
        /// Runs after each domain object is parsed and routes it: nodes get their template copy
        /// setting, annotatable rows become annotation tables and relation element rows become
        /// structure text.
        /// </summary>
        private void markupDocument_OnAfterDomainObjectParsed(object Sender, NFDomainObjectParsedEventArgs Args)
        {
            if (Args.DomainObject is NFNode)
            {
                NFNode l_node = (NFNode)Args.DomainObject;

                // Unpublished or deleted nodes other than the current root node take their
                // template setting from the last export type column of their data row.
                if ((l_node.IsPublished == false || l_node.IsDeleted) && m_node != l_node)
                {
                    Args.CopyTemplatePropertyString = Args.DocumentDataRow[NFLibrary.CurrentLibrary.LastExportTypeColumn].ToString();
                }

                if (NFLibrary.CurrentLibrary.DeletionTypeColumn.Name.Equals(Args.CopyTemplatePropertyString))
                {
                    return;//no need to copy templates for deleted nodes
                }
                else if (l_node.LastPublishedBaseVersion >= 0 && !NFLibrary.CurrentLibrary.LinkTypeColumn.Name.Equals(Args.CopyTemplatePropertyString))
                {
                    Args.CopyTemplatePropertyString = Args.DocumentDataRow[NFLibrary.CurrentLibrary.LastExportTypeColumn].ToString();
                }

            }

            if ((Args.DomainObject is NFTable) == true)
            {
                /*No export for the LiteratureEntry Table*/
                if (((NFTable)Args.DomainObject).Name.Equals("LiteratureEntry"))
                {
                    return;
                }
            }
            if ((Args.DomainObject is NFRow) == true)
            {
                if (((NFRow)Args.DomainObject).BaseTable.IsAnnotatableTable)
                {
                    WriteAnnotationTable((TableCell)Args.m_documentReplacementPosition, (NFNode)Args.DomainObject);
                }
                else if (((NFRow)Args.DomainObject).BaseTable.Name.Equals("RelationElement"))
                {//Relation Element
                    WriteStructure((TableCell)Args.m_documentReplacementPosition, (NFNode)Args.DomainObject);
                }
            }

            if ((Args.DomainObject is NFDataAccessLayerDomainModel.NFRelation) == true)
            {
                // Registers the relation's list items under the structure node it references, for
                // later lookup in WriteDictionaryList.
                m_matrixListDict.Add((NFStructureNode)(((NFDataAccessLayerDomainModel.NFRelation)Args.DomainObject).ReferencedTable.NFObject), ((NFDataAccessLayerDomainModel.NFRelation)Args.DomainObject).RelationDictionary);
            }
        }

        /// <summary>
        /// Writes a structure node into the table cell; relation elements under a matrix or reading
        /// plan are written as their sorted lists, everything else as a heading with text.
        /// </summary>
        private void WriteStructure(TableCell TableCell, NFNode Node)
        {
            if (TableCell == null)
            {
                throw new ArgumentNullException(nameof(TableCell));
            }

            if (Node is NFStructureNode)//Leseplan,Matrix,Chapter
            {

                /*First we build the string*/
                NFStructureNode structureNode = (NFStructureNode)Node;
                // Vertical tabs inside the node text become commas, matching the comma-separated
                // path built below.
                string structureNodeName = structureNode.Text.Replace("\v", ",");
                if (structureNode.BaseTable.Name.Equals("RelationElement"))//Leseplan,Matrix
                {

                    NFRelationColumn firstElement = structureNode.ParentRelationColumn;

                    string firstElementName = structureNode.HeadLine;
                    bool isPoint = false;
                    // Walks up the owner rows until a root node is reached, prefixing each
                    // heading, so the name reads from root to leaf, e.g. "A" under "B" under the
                    // root becomes "B,A".
                    while (!((NFStructureNode)firstElement.OwnerRow).IsRootNode)
                    {
                        isPoint = true;
                        string tmpName = ((NFStructureNode)firstElement.OwnerRow).HeadLine + "," + firstElementName;
                        firstElementName = tmpName;

                        firstElement = ((NFStructureNode)firstElement.OwnerRow).ParentRelationColumn;
                    }

                    // Only names built from at least one parent level are marked with a trailing
                    // point.
                    if (isPoint == true)/*If it is a point we also append a point at the end*/
                    {
                        firstElementName += ".";
                    }


                    bool matrix = firstElementName.StartsWith(NFLibrary.CurrentLibrary.Matrix, StringComparison.InvariantCultureIgnoreCase);
                    bool leseplan = firstElementName.StartsWith(NFLibrary.CurrentLibrary.Leseplann, StringComparison.InvariantCultureIgnoreCase);

                    /*If we find "Leseplan" or "Matrix" we also have to write the list out*/
                    if (matrix == true || leseplan == true)
                    {
                        if (matrix == true)
                        {
                            // The prefix is dropped here and put back once below, so it appears
                            // only once in the final path.
                            firstElementName = firstElementName.Replace(NFLibrary.CurrentLibrary.Matrix + ",", "");
                        }
                        else if (leseplan == true)
                        {
                            firstElementName = firstElementName.Replace(NFLibrary.CurrentLibrary.Leseplann + ",", "");
                        }

                        firstElementName = firstElementName.Replace("\v", ",");
                        /*Now we append the normal Name to the name.f.e.: Leseplan,Hauptforderungen,AnhangA*/
                        structureNodeName = (matrix == true ? NFLibrary.CurrentLibrary.Matrix : NFLibrary.CurrentLibrary.Leseplann) + "," + firstElementName + structureNodeName;

                        Dictionary<NFStructureNode, Dictionary<NFRelationColumn, List<NFListItem>>> matrixDict = null;

                        /*The Name is used to find the dictionarys with defined lists. The write function the uses these dictionarys to
                         * put the nodes in the lists in the right order and then write the nodes to the tableCell*/
                        if (NFStructureNode.TryParseByPath(structureNodeName.Replace("\v", ","), ",", ref matrixDict) && (matrixDict.TryGetValue(structureNode, out Dictionary<NFRelationColumn, List<NFListItem>> tmpDict)))
                        {/*If there is a dictionary*/
                            WriteDictionaryList(tmpDict, TableCell);
                            TableCell.AddEmptyRtfParagraphWithStyle();

                        }
                    }
                    else
                    {/*-There is no list so we need to write the node-*/

                        if (Node is NFChapter)
                        {
                            NFChapter chapter = (NFChapter)Node;

                            if (!string.IsNullOrWhiteSpace(chapter.Text))
                            {/*Empty chapters are not written cause it is not allowed to write empty text to the document*/

                                // Chapters take the current point table number only after at least
                                // one point table has been counted.
                                if (m_zaehlerPunktTabelle > 0)
                                {
                                    ((NFChapter)Node).SetNumber(m_zaehlerPunktTabelle.ToString());
                                }

                                WriteStyledString(structureNodeName, String.Empty, String.Empty, TableCell);

                                AddEmptyParagraphWithStyle();/*BlankRow*/
                            }
                        }
                        else
                        {/*NFStructureNode that is not a chapter*/

                            NFStructureNode structureNode1 = (NFStructureNode)Node;

                            string text = structureNode1.Text;

                            WriteStyledString(structureNodeName, text, String.Empty, TableCell);
                        }
                    }


                }
                else
                {/*Second we write the string*/

                    // Documents and contracts show only their name; their text and list number are
                    // not written.
                    if (Node is NFDocument || Node is NFContract)/*If the node is a document or a Contract we just need to add the name of the doucment to the table*/
                    {
                        WriteStyledString(structureNodeName, String.Empty, String.Empty, TableCell);
                        return;
                    }

                    if (Node is NFTextItem)
                    {
                        WriteStyledString(structureNode.HeadLine, structureNode.Text, structureNode.ListNumber, TableCell);
                    }
                    else
                    {
                        // Nodes of this type are preceded by a blank row.
                        if (NFLibrary.CurrentLibrary.BildungsSimTypColumn.Name.Equals(((NFStructureNode)Node).NodeTypeName))
                        {
                            AddEmptyParagraphWithStyle();
                        }

                        WriteStyledString(structureNode.HeadLine, structureNode.Text, structureNode.ListNumber, TableCell);

                    }
                }
            }
            else
            {
                // Only structure nodes can be written as structure; anything else aborts the
                // export.
                throw new ArgumentException(Node.ObjectPath + ": parameter is not StructureNode.");
            }
        }

        /// <summary>
        /// Writes an annotation into the cell, except annotations stored in the data priority
        /// column.
        /// </summary>
        private void WriteAnnotationTable(TableCell TableCell, NFNode Node)
        {
            if (TableCell == null)
            {
                throw new ArgumentNullException(nameof(TableCell));
            }

            if (Node is NFAnnotation)
            {//Annotation
                NFAnnotation annotationNode = (NFAnnotation)Node;

                if (annotationNode.DomainTable.Name.Equals(NFLibrary.CurrentLibrary.DataPriorityColumn.Name) == false)
                {/*Annotations holding the data priority are not written*/
                    WriteBeschlussObjektDocumentation(TableCell, annotationNode);
                }
            }
            else
            {
                throw new ArgumentException(Node.ObjectPath + ": parameter is not an annotation");
            }
        }

        /// <summary>
        /// This function writes the documentation of an annotation (f.e. a point table) to the given Tablecell
        /// </summary>
        /// <param name="TableCell"></param>
        /// <param name="AnnotationNode"></param>
        private void WriteBeschlussObjektDocumentation(TableCell TableCell, NFAnnotation AnnotationNode)
        {
            if ((AnnotationNode.OwnerRow is NFStructureNode) == false)
            {
                return;
            }

            // Points are written only if the annotated node passes the tag filter built from the
            // current version name and current point type, e.g. "V1.P" for version "V1" and point
            // type "P".
            NFStructureNode annotatedNode = (NFStructureNode)AnnotationNode.OwnerRow;
            bool writePoints = NFLibrary.CurrentLibrary.CurrentRepository.RecursiveTagFilter(annotatedNode, NFLibrary.CurrentLibrary.CurrentRepository.GetCachedTagByName(NFLibrary.CurrentLibrary.CurrentVersion.Name + "." + NFLibrary.CurrentLibrary.CurrentDocumentView.CurrentPointType.GetValue(NFConstants.Name)));

            /*If the annotation is a point table (only documenation and beschlusstabelle types are sorted and numbered)*/
            if (AnnotationNode.BaseTable.Name.Equals(NFLibrary.CurrentLibrary.BeschlusstabelleLiteral))
            {

                // Each point table that passes the filter advances the point counter before it is
                // written; one that does not pass is left out entirely.
                if (writePoints)
                {
                    WriteChapterNumber(TableCell, ref m_zaehlerPunktTabelle);
                }
                else
                {
                    return;//there is no need to export not set points
                }
            }

            // An annotation without text adds only a blank row.
            if (string.IsNullOrWhiteSpace(AnnotationNode.Text) == true)
            {
                AddEmptyParagraphWithStyle();
                return;
            }

            switch (AnnotationNode.BaseTable.Name)
            {
                case "Beschlusstabelle":
                case NFConstants.BeschlusstabelleWegfall:
                    if (writePoints)
                    {
                        WriteStyledString("Demontageauflage: ", AnnotationNode.Text, String.Empty, TableCell, null, Colors.LightGreen);
                    }
                    break;
                case "Optimierung":
                case NFConstants.OptimierungWeglassen:
                    if (writePoints)
                    {
                        WriteStyledString("Suchen: ", AnnotationNode.Text, String.Empty, TableCell, null, Colors.LightPink);
                    }
                    break;
                default:
                    if (AnnotationNode.OwnerRow == null)
                    {
                        return;
                    }

                    if (AnnotationNode.OwnerRow.BaseTable.Name.Equals(NFLibrary.CurrentLibrary.LiteratureEntryTable.Name))
                    {/*This is for list items*/
                        // Climbs the owner rows to the enclosing list item; this assumes such an
                        // item exists above, otherwise dom turns null and the loop throws.
                        var dom = AnnotationNode.OwnerRow;

                        while (!dom.BaseTable.Name.Equals("ListItem"))
                        {
                            dom = dom.OwnerRow;
                        }

                        // Only a positive order value puts the two-digit base version in front,
                        // e.g. base version 7 is written as "07".
                        if (((NFListItem)dom).ListDefinition.OrderColumn != null && ((long)((NFListItem)dom).ListDefinition.OrderColumn.InternValue) > 0)
                        {/*If the the such is not set the sort will treat the node as 0 occurences an it will be sorted allways first*/
                            string toString = ((NFListItem)dom).BaseVersion.ToString("00");
                            WriteStyledString(toString, AnnotationNode.Text, ((NFListItem)dom).Text, TableCell);
                        }
                        else
                        {
                            WriteStyledString(AnnotationNode.Text, String.Empty, ((NFListItem)dom).Text, TableCell);
                        }
                    }
                    else if (AnnotationNode.DomainTable.Name.Equals(NFLibrary.CurrentLibrary.FachlicheNummerColumn.Name) == false)
                    {
                        WriteStyledString(AnnotationNode.HeadLine, AnnotationNode.Text, String.Empty, TableCell);
                    }
                    break;

            }
        }

        /// <summary>
        /// Builds the head run and writes the text into the cell; when head, text and number are
        /// all empty, an empty paragraph is added so the cell still holds a paragraph.
        /// </summary>
        private void WriteStyledString(string Head, string Text, string Number, DocumentFormat.OpenXml.Wordprocessing.TableCell TableCell, Run HeadRun = null, System.Windows.Media.Color HeadColor = new System.Windows.Media.Color())
        {
            if (TableCell == null)
            {
                throw new ArgumentNullException(nameof(TableCell));
            }

            string head = (Head == null ? String.Empty : Head);
            string text = (Text == null ? String.Empty : Text);
            string listNumber = (Number == null ? String.Empty : Number);

            if (HeadRun == null)
            {
                HeadRun = new Run();
                HeadRun.AppendChild(new RunProperties());
            }


            if ((head.Length <= 0) && (text.Length <= 0) && (listNumber.Length <= 0))
            {
                TableCell.AppendChild(new Paragraph());
                return;
            }

            // Head and text runs go into one paragraph of the cell.
            Paragraph paragraph = TableCell.AppendChild(new Paragraph());

            if (head.Length > 0)
            {/*We can determine the style via head. e.g: contrat,document,...*/

                // Some heads are mapped to fixed labels; "Document" takes the text into the label,
                // e.g. "Sheet Name: Plan".
                switch (head)
                {
                    case "Document":
                        head = "Sheet Name: " + text;
                        break;
                    case "Contract":
                        head = "Contract Name: ";
                        break;
                    case "Image":
                        head = "";//We dont need to write this word
                        break;
                }
                /*HeadRun === the first string element of the tablecell*/
                if (head.Length > 0)
                {
                    HeadRun.AppendChild(new Text(head));

                    HeadRun.RunProperties.Bold = new Bold();
                    // A given head color shades the head, e.g. light green behind "Demontageauflage: ".
                    if (HeadColor.A > 0)
                    {
                        HeadRun.RunProperties.Shading = new Shading() { Val = ShadingPatternValues.Clear, Color = "auto", Fill = String.Format("{0:X2}{1:X2}{2:X2}", HeadColor.R, HeadColor.G, HeadColor.B) };
                    }

                    paragraph.AppendChild(HeadRun);
                }
            }

            if (text.Length > 0)
            {
                // Bullet-plus-tab prefixes from the source text are removed before writing.
                text = text.Replace("\u2022\x09", "");

                // An empty list number and any real number both write the text run and set the
                // whole document flag; only the literal "(null)" leaves both out.
                switch (listNumber)
                {/*If we have a list number we do not want to complicate things by creating the chapternumber again*/
                    case "(null)":
                        break;
                    default:
                        {
                            // Pilcrows become spaces, so "a¶b" is written as "a b".
                            paragraph.AppendChild(new Run(new Text(text.Replace("¶ ", " ").Replace("¶", " ").Replace("€", "€"))));
                        }

                        m_wholeDocument = true;
                        break;
                }
            }
        }



        private void AddEmptyParagraphWithStyle()
        {
        }


        /// <summary>
        /// Exports the specified root nodes to docx
        /// </summary>
        /// <param name="RootNodes">The root nodes.</param>
        /// <param name="ExportDefinition">The export definition.</param>
        /// <returns>The export result holding the docx document</returns>
        public NFExportResult Execute(IList<NFNode> RootNodes, NFExportDefinition ExportDefinition)
        {
            NFExportResult docXResult = new NFExportResult(ExportDefinition.Name);

            using (MemoryStream docxStream = new MemoryStream())
            {
                m_exportDefinition = ExportDefinition;

                using (WordprocessingDocument wordDocument = WordprocessingDocument.Create(docxStream, WordprocessingDocumentType.Document))
                {

                    // A numbering part is created before the styles and the body so list numbering
                    // can refer to it.
                    var numberingPart = wordDocument.AddMainDocumentPart().AddNewPart<NumberingDefinitionsPart>();

                    numberingPart.Numbering = new Numbering();

                    m_mainPart = wordDocument.MainDocumentPart;

                    CreateDocumentStyle();

                    m_mainPart.Document = new Document();

                    m_body = m_mainPart.Document.AppendChild(new Body());


                    /*for getting page numbering and "Inhaltsverzeichnis" since its pretty simple:*/
                    Paragraph para = new Paragraph();
                    Run run = new Run();
                    FieldChar fieldChar = new FieldChar();


                    // Root nodes are written in the order given by SortList, not in the order they
                    // were passed in.
                    NFObservableCollection<NFNode> RootObservableCollection = new NFObservableCollection<NFNode>(RootNodes.OrderBy(k => k.SortList()));

                    m_zaehlerVerzeichnis = 1;
                    foreach (NFNode rootNode in RootObservableCollection)
                    {/*For every main node*/

                        m_node = rootNode;

                        // Of a document table's rows only the one at MinIndex is exported; further
                        // indexes are skipped.
                        if (rootNode.TableName.Equals(NFLibrary.CurrentLibrary.DocumentTable.Name) && rootNode.Index != rootNode.MinIndex)
                        {
                            continue;
                        }

                        if (!m_wholeDocument && !rootNode.IsPublished)
                        {
                            continue;
                        }

                        // Each topic gets a PAGEREF field built from begin, code, separate, result
                        // and end runs, pointing at bookmark "_Toc" plus the global index, e.g.
                        // "_Toc12"; dirty flags make Word recompute the placeholder "2" on
                        // opening.
                        if (rootNode.TableName.Equals(NFLibrary.CurrentLibrary.TopicTable.Name))
                        {
                            para = new Paragraph();
                            run = new Run();
                            fieldChar = new FieldChar();

                            fieldChar.FieldCharType = FieldCharValues.Begin;
                            fieldChar.Dirty = true;
                            run.AppendChild(fieldChar);
                            para.AppendChild(run);

                            run = new Run();
                            FieldCode fieldCode = new FieldCode() { Space = SpaceProcessingModeValues.Preserve };
                            fieldCode.Text = "PAGEREF _Toc" + rootNode.GlobalIndex + " \\h";
                            fieldCode.Dirty = true;
                            run.AppendChild(fieldCode);
                            para.AppendChild(run);

                            run = new Run();
                            fieldChar = new FieldChar();
                            fieldChar.FieldCharType = FieldCharValues.Separate;
                            run.AppendChild(fieldChar);
                            para.AppendChild(run);

                            run = new Run();
                            Text txt = new Text();
                            txt.Text = "2";
                            run.AppendChild(txt);
                            para.AppendChild(run);

                            run = new Run();
                            fieldChar = new FieldChar();
                            fieldChar.FieldCharType = FieldCharValues.End;
                            run.AppendChild(fieldChar);
                            para.AppendChild(run);
                            para.AppendChild(new Run(new Break()));
                            m_body.Append(para);
                        }

                        WriteDomainObject(rootNode);

                        // The directory counter starts again after each document.
                        if (rootNode.TableName.Equals(NFLibrary.CurrentLibrary.DocumentTable.Name))
                        {/*the directory counter starts again for every document*/
                            m_zaehlerVerzeichnis = 1;
                        }
                    }
                }

                // ToArray is called after the document is disposed, so the saved package is
                // complete.
                docXResult.Data = docxStream.ToArray();
            }
            return docXResult;
        }

        /// <summary>
        /// Writes the dictionary list found in the matrix dictionarys
        /// </summary>
        /// <param name="RelationDictionary">The list items per relation column</param>
        /// <param name="TableCell">The table cell in the document which we write the ListElements</param>
        /// <param name="NumberDepth">The depth of the nested list</param>
        /// <param name="Left">The indent of the parent list</param>
        /// <param name="Head">The head of the parent list</param>
        private void WriteDictionaryList(Dictionary<NFRelationColumn, List<NFListItem>> RelationDictionary, TableCell TableCell, int NumberDepth = 0, string Left = null, string Head = null)
        {
            if (TableCell == null)
            {
                throw new ArgumentNullException(nameof(TableCell));
            }

            List<NFListItem> elementsList = null;

            foreach (NFTag tag in NFLibrary.CurrentLibrary.CurrentRepository.GetCachedTagsByIds(NFLibrary.CurrentLibrary.CurrentUser, NFLibrary.CurrentLibrary.CurrentRepository.GetCachedTagHierarchy(NFLibrary.CurrentLibrary.CurrentUser, NFLibrary.CurrentLibrary.CurrentVersion.Name + "." + NFLibrary.CurrentLibrary.CurrentDocumentView.CurrentPointType.GetValue(NFConstants.Name))))
            {
                m_exportDefinition.AdditionalTagFilter = tag;
                // The items of every relation column that carry the tag are flattened into one
                // list, which is rebuilt from the dictionary for each tag.
                elementsList = RelationDictionary.Values.SelectMany(n => n.ToList()).Where(n => n.Tags.Contains(tag)).ToList();/*SelecMany -> target values of the nfvorgaben element "RelationColumns"*/

                if (elementsList == null || elementsList.Count == 0)
                {
                    continue;
                }


                // List indexes are set again on each pass because the order coming out of the
                // dictionary is not stable.
                for (int i = 0; i < elementsList.Count; i++)
                {/*Sort for every tag. Nodes come randomly from hash tables*/
                    elementsList[i].ListIndex = i;
                }

                if (NumberDepth > m_fontSize)
                {
                    m_fontSize = NumberDepth;
                }

                var tempList = elementsList;
                // Only lists owned by relation elements are reordered; the list definition of the
                // first item's owner decides how, and unknown values fall back to the order
                // column.
                if (elementsList[0].OwnerRow.BaseTable.Name.Equals("RelationElement"))
                {/*We may need to order routine*/
                    switch (((NFStructureNode)elementsList[0].OwnerRow.OwnerRow).ListDefinition.Value)
                    {/*Choose order way*/
                        case "RelationElementOrderByColumn":
                        default:
                            {/*We order by the ordering column of the of the list classes*/
                                var orderedList = tempList.OrderBy(k => ((NFStructureNode)((NFStructureNode)k.OwnerRow).OwnerRow).ListDefinition.OrderColumn.InternValue).ToList();
                                foreach (var row in orderedList)
                                {
                                    // The sorted items replace the same instances in tempList, so
                                    // all items are removed and then inserted again in sorted
                                    // order.
                                    tempList.Remove(row);/*Cause we use the same elements we need to remove the old items*/
                                }
                                for (int i = 0; i < orderedList.Count; i++)
                                {/*Add the ordered ones*/
                                    tempList.Insert(i, orderedList[i]);
                                }
                                break;
                            }
                        case "RelationElementOrderByAttributeAlphabeticalAscending":
                            {
                                var orderedList = tempList.OrderBy(k => k.Text).ToList();
                                foreach (var row in orderedList)
                                {
                                    tempList.Remove(row);/*Cause we use the same elements we need to remove the old items*/
                                }
                                for (int i = 0; i < orderedList.Count; i++)
                                {/*Add the ordered ones*/
                                    tempList.Insert(i, orderedList[i]);
                                }
                                break;
                            }
                        case "RelationElementOrderByIndex":
                            {
                                var orderedList = tempList.OrderBy(k => ((NFStructureNode)k.OwnerRow).ChildRows.IndexOf(k)).ToList();
                                foreach (var row in orderedList)
                                {
                                    tempList.Remove(row);/*Cause we use the same elements we need to remove the old items*/
                                }
                                for (int i = 0; i < orderedList.Count; i++)
                                {/*Add the ordered ones*/
                                    tempList.Insert(i, orderedList[i]);
                                }
                                break;
                            }
                        case "RelationElementOrderByProterty":
                            {/*f.e. Documents BUe,becausethey have no ordercolumn with long values*/
                                var orderedList = tempList.OrderBy(k => ((NFStructureNode)((NFStructureNode)k.OwnerRow).OwnerRow).ListDefinition.OrderColumn.Value).ToList();
                                foreach (var row in orderedList)
                                {
                                    tempList.Remove(row);/*Cause we use the same elements we need to remove the old items*/
                                }
                                for (int i = 0; i < orderedList.Count; i++)
                                {/*Add the ordered ones*/
                                    tempList.Insert(i, orderedList[i]);
                                }
                                break;
                            }
                    }
                    elementsList = tempList;
                }

                foreach (NFListItem listItem in elementsList)
                {
                    string leftIndent = Left == null ? String.Empty : Left + "    ";
                    string head;

                    if (listItem is NFTextItem)
                    {
                        {
                            // Head, point number, headline and text are separated by tabs; the
                            // point number is left out while the counter is zero.
                            head = Head == null ? String.Empty : Head + "\u0009";
                            WriteStyledString(head + (m_zaehlerPunktTabelle == 0 ? String.Empty : m_zaehlerPunktTabelle.ToString()) + "\u0009" + listItem.HeadLine + "\u0009", listItem.Text, listItem.ListNumber, TableCell);
                            m_lastList = listItem.TableNode != null && listItem.TableNode.TableName.Equals("Unterpunkt");
                        }
                    }
                    else
                    {
                        // Without an incoming head the table name starts the head; a nested call
                        // instead extends it with "->" and the node's headline.
                        if (Head == null)
                        {
                            if (listItem.TableNode == null)
                            {
                                Head = "";
                            }
                            else
                            {
                                Head = listItem.TableNode.TableName;
                            }
                        }
                        else
                        {
                            if (listItem.TableNode is NFStructureNode)
                            {
                                NFStructureNode structureNode = (NFStructureNode)listItem.TableNode;

                                Head = Head + "->" + structureNode.HeadLine;
                            }
                        }
                        if (listItem is NFStructureNode)
                        {
                            NFStructureNode structureNode = listItem as NFStructureNode;

                            int i = 1;

                            // Nested heads carry an index, e.g. head "X" becomes "X:1" followed by
                            // a tab.
                            string currentHead = Head == null ? String.Empty : Head + ":" + i + "\u0009";

                            m_lastList = listItem.TableNode is NFStructureNode && ((NFStructureNode)listItem.TableNode).CurrentChapter != null && ((NFStructureNode)listItem.TableNode).CurrentChapter.NodeType.Name.Equals(NFLibrary.CurrentLibrary.SubChapterNodeType.Name);

                            m_matrixListDict.TryGetValue(structureNode, out var dict);

                            if (dict != null)
                            {
                                // Only relation columns whose value starts with the reflexion
                                // separator pass the head down to the nested list.
                                if (structureNode.RelationsArray.Where(n => ((NFRelationColumn)n).Value.StartsWith(NFLibrary.CurrentLibrary.SeperatorComponentByReflexion, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault() is NFRelationColumn column)/*The first column to do the seperator cast*/
                                {
                                    i = i + 1;
                                    WriteDictionaryList(dict, TableCell, NumberDepth + 1, leftIndent, currentHead);
                                }
                                else
                                {
                                    WriteDictionaryList(dict, TableCell, NumberDepth + 1, leftIndent);
                                }

                                /*empty line at the end of a list*/
                                TableCell.AddEmptyRtfParagraphWithStyle();
                            }
                        }
                    }
                    // The head is reset after every item, so the next item builds its own head
                    // from its table name.
                    Head = null;
                }
            }
        }
    }
}
