/*
 * Imports a Word .docx file into an NF project tree, turning heading paragraphs into structure
 * nodes and the content between headings into annotations. Execute has Microsoft Word save a copy
 * of the source into a temp "_nfconvert" folder and strips AltChunk elements from that copy. It
 * then walks the top-level body elements in order. A per-level list map (_LevelNodes) tracks the
 * most recent node at each depth so each new heading can find its parent. Each run of non-heading
 * elements is cut out with DocumentBuilder, has Word save it as RTF, and is converted by the
 * import manager's RichTextManager before being attached to the current node.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using OpenXmlPowerTools;
using System;
using System.Collections.Generic;
using System.Linq;
using ZetaLongPaths;


namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    /// <summary>
    /// Import provider for .docx sources; one instance keeps its per-import state (level map, root
    /// nodes, main part) in fields, and Execute resets that state at the start of each call.
    /// </summary>
    [Serializable]
    public class NFDocxImportProvider : NFImportProvider, INFImportProvider, IDisposable
    {

        #region | -    Fields       - |
        /// <summary>
        /// Maps heading depth 0 to 8 to the nodes created at that depth, in document order; level 0
        /// holds the import root, and the last node in list n-1 becomes the parent of the next node
        /// placed at level n.
        /// </summary>
        private readonly IDictionary<int, List<NFNode>> _LevelNodes;
        private bool _Disposed;
        private DocumentFormat.OpenXml.Wordprocessing.Body _DocumentBody;
        private MainDocumentPart _MainPart;
        /// <summary>
        /// Compared against the lowercased paragraph style id; the first prefix that matches
        /// decides the level, and the text after it must parse as an integer (e.g. "Heading2"
        /// matches "heading" and gives level 2).
        /// </summary>
        private readonly string[] _HeadingPrefixes = new string[]
        {
            Strings.NFDocxImportProvider__HeadingPrefixes_überschrift,
            Strings.NFDocxImportProvider__HeadingPrefixes_berschrift,
            "heading",
            "elvobexlevel",
            "nfstrukturebene",
            "nfstructurelevel"
        };
        private string _TemplateFilename = "";
        #endregion


        #region  | -    Construction / Destruction   - |

        /// <summary>
        /// constructs a new instance of NFDocxImportProvider
        /// </summary>
        /// <param name="ImportManager">the ImportManager that uses the provider</param>
        public NFDocxImportProvider(INFImportManager ImportManager) : base(ImportManager)
        {

            _LevelNodes = new Dictionary<int, List<NFNode>>();
        }

        /// <summary>
        /// disposes the instance of NFDocxImportProvider
        /// </summary>
        public override void Dispose()
        {
            // Runs the base disposal first; Dispose(bool) only records that disposal has happened,
            // so the finalizer below does no cleanup of its own.
            base.Dispose();
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }
            _Disposed = true;
        }

        /// <summary>
        /// disposes the instance of NFDocxImportProvider
        /// </summary>
        ~NFDocxImportProvider()
        {
            Dispose(false);
        }
        #endregion


        #region | -    Methods      - |
        /// <summary>
        /// returns a string that represents the current object
        /// </summary>
        /// <returns>a string that represents the current object</returns>
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Executes the NFImportProvider with the specified import definition
        /// </summary>
        /// <param name="ImportDefinition">the import definition for the import process</param>
        /// <param name="RootProject">populated with the imported project</param>
        /// <param name="RootStructureNode">populated with the imported structure node</param>
        /// <returns>the result of the import process in an NFImportResult instance</returns>
        public NFImportResult Execute(NFImportDefinition ImportDefinition, out NFProject RootProject
            , out NFStructureNode RootStructureNode)
        {
            // Clears the results of any earlier Execute call, so every early return below leaves
            // both out parameters null.
            _RootProject = null;
            _RootStructureNode = null;
            RootProject = null;
            RootStructureNode = null;
            _LevelNodes.Clear();
            _ImportDefinition = ImportDefinition;

            // Starts as Ok; each failure path below overwrites ResultCode and ErrorMessage and
            // returns the same instance.
            var xResult = new NFImportResult
            {
                ResultCode = NFImportResultCode.Ok,
                SourceUri = ImportDefinition.SourceUri
            };

            // Only its Name is used, so the temp copy keeps the source's file name inside the
            // "_nfconvert" folder.
            var xInfo = new ZlpFileInfo(ImportDefinition.SourceUri);
            Type oMsWord;
            dynamic objWord = null;
            dynamic objDoc   = null;
            

            try
            {
                ZlpIOHelper.CreateDirectory(ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "_nfconvert"));
                // Every call reuses these three fixed temp paths, so a second import overwrites
                // the files of the first.
                string xTempPath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "_nfconvert", xInfo.Name);
                string xTempPathConverted = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "_nfconvert", "_converted.docx");
                string xTempFilenameConvertedRtf = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "_nfconvert", "_converted.rtf");

                // create a temporary copy of the file to modify it
                if (ZlpIOHelper.FileExists(ImportDefinition.SourceUri) &&
                     ((new ZlpFileInfo(ImportDefinition.SourceUri)).Extension.ToLower() == ".docx"))
                {
                    // Returns null when Word is not registered for COM on this machine, which is
                    // reported below as a broken Word installation.
                    oMsWord = Type.GetTypeFromProgID("Word.Application");

                    if (oMsWord == null)
                    {
                        xResult.ResultCode = NFImportResultCode.Error;
                        xResult.ErrorMessage = Strings.NFDocxImportProvider_Execute_Failed_to_create_MS_Word_application__Check_whether_word_installation_is_correct_;
                        return xResult;
                    }

                    // Type.Missing makes Word use its own default for each optional COM argument.
                    var dummy = Type.Missing;

                    objWord = Activator.CreateInstance(oMsWord);
                    // Positional Word arguments: the third (ReadOnly) is false and the last
                    // (Visible) is false, so the file opens writable without showing a Word
                    // window.
                    objDoc = objWord.Documents.Open(ImportDefinition.SourceUri, dummy, false, dummy, dummy, dummy, dummy, dummy, dummy, dummy, dummy, false);

                    if (objDoc != null)
                    {
                        // Saving as wdFormatXMLDocument gives a .docx at xTempPath, so OpenXml and
                        // OpenXmlPowerTools work on Word's own re-saved copy and never touch the
                        // source.
                        objDoc.SaveAs(xTempPath, Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatXMLDocument
                            , dummy, dummy, dummy, dummy, dummy, dummy, dummy, dummy
                            , dummy, dummy, dummy, dummy, dummy, dummy, dummy);
                        // Close(0) and Quit(0) pass wdDoNotSaveChanges, so Word never writes back
                        // to the document it has open.
                        objDoc.Close(0);
                        objDoc = null;
                    }
                    else
                    {
                        objWord.Quit(0);
                        xResult.ResultCode = NFImportResultCode.Error;
                        xResult.ErrorMessage = string.Format(Strings.NFDocxImportProvider_Execute_MS_Word_can_not_open_fhe_file___0___, ImportDefinition.SourceUri);
                        return xResult;
                    }
                    // first remove any altchunks we may have inserted before

                    using (WordprocessingDocument xWordDoc = WordprocessingDocument.Open(xTempPath, true))
                    {
                        _MainPart = xWordDoc.MainDocumentPart;
                        // Copies the child list before removing anything, so the removal does not
                        // change the collection being iterated.
                        IList<OpenXmlElement> xRemoveChildren = _MainPart.Document.Body.ChildElements.ToList();

                        foreach (var xElement in xRemoveChildren)
                        {
                            if (xElement is DocumentFormat.OpenXml.Wordprocessing.AltChunk)
                                _MainPart.Document.Body.RemoveChild(xElement);
                        }
                        // The AltChunk removal must be saved before the file is reopened below,
                        // because DocumentBuilder later reads xTempPath from disk through a new
                        // WmlDocument.
                        _MainPart.Document.Save();
                    }

                    IEnumerable<OpenXmlElement> xChildren;
                    bool xNewStructureNode;
                    var xParentNode = (NFNode)_RootProject ?? _RootStructureNode;
                    int xElementNumber;
                    int xStartNumber;
                    int xRunLength;
                    int xHeaderLevel;
                    int xLastLevel;
                    int xCurrentLevel;

                    // Reopened read-only; from here on the element indexes in this body must match
                    // the indexes DocumentBuilder sees in the same file.
                    using (WordprocessingDocument xWordDoc = WordprocessingDocument.Open(xTempPath, false))
                    {

                        _MainPart = xWordDoc.MainDocumentPart;

                        //construct the matrix of heirarchy
                        for (int xIdx = 0; xIdx < 9; xIdx++)
                        {
                            // Creates keys 0 to 8 only; a lookup of any other level key throws.
                            _LevelNodes.Add(xIdx, new List<NFNode>());
                        }

                        // Picks the import root. A new project gets one "Standard" relation column
                        // of type Rule. An existing project or structure node gets a fresh
                        // structure node in the same project with cloned copies of that target's
                        // relation columns.
                        if (ImportDefinition.CreateNewProject)
                        {
                            _RootProject = NFProject.GetInstance();
                            _RootProject.Title = ImportDefinition.ProjectTitle;
                            
                            _RootProject.FilesInFilesystem = ImportDefinition.FileStoreFilesystem;
                            if (_RootProject.FilesInFilesystem)
                            {
                                _RootProject.FileWorkspacePath = ImportDefinition.FilesBasePath;
                            }
                            
                            _ProjectGuid = _RootProject.Id;
                            var xRelCol = NFRelationColumn.GetInstance(_ProjectGuid, NFRelationColumnType.Rule);
                            xRelCol.Title = "Standard";
                            xRelCol.Category = "RelationColumn_Standard";
                            _RootProject.AddRelationColumn(xRelCol, -1);

                            _LevelNodes[0].Add(_RootProject);
                        }
                        else if (ImportDefinition.TargetProject != null)
                        {
                            _RootStructureNode = NFStructureNode.GetInstance(ImportDefinition.TargetProject.Id);
                            _RootStructureNode.Title = ImportDefinition.ProjectTitle;
                            foreach (var xRelCol in ImportDefinition.TargetProject.RelationColumns)
                            {
                                _RootStructureNode.AddRelationColumn(xRelCol.CreateClone(false, true, true, true) as NFRelationColumn, -1);
                            }
                            _LevelNodes[0].Add(_RootStructureNode);
                            _ProjectGuid = _RootStructureNode.MyProjectId;
                        }
                        else if (ImportDefinition.TargetStructureNode != null)
                        {
                            _RootStructureNode = NFStructureNode.GetInstance(ImportDefinition.TargetStructureNode.MyProjectId);
                            _RootStructureNode.Title = ImportDefinition.ProjectTitle;
                            foreach (var xRelCol in ImportDefinition.TargetStructureNode.RelationColumns)
                            {
                                _RootStructureNode.AddRelationColumn(xRelCol.CreateClone(false, true, true, true) as NFRelationColumn, -1);
                            }
                            _LevelNodes[0].Add(_RootStructureNode);
                            _ProjectGuid = _RootStructureNode.MyProjectId;
                        }
                        else
                        {
                            // With no valid target, Word is shut down before returning, because
                            // the finally-less try only quits Word in its catch.
                            objWord.Quit(0);
                            xResult.ResultCode = NFImportResultCode.Error;
                            xResult.ErrorCode = -1;
                            xResult.ErrorMessage = "Invalid parent node";
                            return xResult;
                        }

                        xChildren = _MainPart.Document.Body.ChildElements;
                        xNewStructureNode = false;
                        // Content found before the first heading is attached to this root.
                        xParentNode = (NFNode)_RootProject ?? _RootStructureNode;
                        // xElementNumber counts body children processed; xStartNumber is the index
                        // of the first element in the current content run; xRunLength is how many
                        // elements that run holds.
                        xElementNumber = 0;
                        xStartNumber = 0;
                        xRunLength = 0;
                        xHeaderLevel = 0;
                        // xCurrentLevel is the raw level of the previous heading as parsed from
                        // its style; xLastLevel is the level it was actually placed at after the
                        // adjustment below.
                        xLastLevel = -1;
                        xCurrentLevel = -1;

                        #region Loop the elements and try to identify
                        foreach (var xElement in xChildren)
                        {
                            // On cancellation the loop stops and the final annotation step below
                            // is skipped, so nodes built so far are still returned.
                            if (CancelToken.IsCancellationRequested)
                                break;

                            xNewStructureNode = false;

                            #region | -    Identify an element for import     - |
                            if (xElement is DocumentFormat.OpenXml.Wordprocessing.Paragraph)
                            {
                                var xPara = xElement as DocumentFormat.OpenXml.Wordprocessing.Paragraph;
                                // Only paragraphs with an explicit style id can become headings;
                                // all other elements, including tables, count as content.
                                if (xPara.ParagraphProperties != null && xPara.ParagraphProperties.ParagraphStyleId != null)
                                {
                                    string xStyleName = xPara.ParagraphProperties.ParagraphStyleId.Val.ToString();
                                    xHeaderLevel = 0;
                                    foreach (string xPrefixCandidate in _HeadingPrefixes)
                                    {
                                        if (xStyleName.ToLower().StartsWith(xPrefixCandidate))
                                        {
                                            try
                                            {
                                                // An empty or non-numeric remainder (e.g. a style
                                                // named just "Heading") throws and lands in the
                                                // catch, which sets level 0.
                                                xHeaderLevel = Int32.Parse(xStyleName.Substring(xPrefixCandidate.Length));

                                                //check if we have a buried altchunk and need to reset and start all over.
                                                if (xHeaderLevel == xCurrentLevel)
                                                {
                                                    // A heading with the same raw level as the previous
                                                    // one reuses the level that one was placed at, so
                                                    // consecutive same-level headings become siblings.
                                                    xHeaderLevel = xLastLevel;
                                                }
                                                else
                                                {
                                                    if (xHeaderLevel < xCurrentLevel)
                                                    {
                                                        // Going up to a shallower raw level empties the
                                                        // lists from the previous raw level down to the new
                                                        // one, so later headings cannot attach to nodes from
                                                        // the branch just left.
                                                        for (int xLevelToClear = xCurrentLevel; xLevelToClear >= xHeaderLevel; xLevelToClear--)
                                                        {
                                                            _LevelNodes[xLevelToClear].Clear();
                                                        }
                                                    }
                                                    xCurrentLevel = xHeaderLevel;

                                                    //Set the lowest level we have to the tree so far. (the first node could have been level 3)
                                                    while (xHeaderLevel > 0 && _LevelNodes[xHeaderLevel - 1].Count == 0)
                                                    {
                                                        // Shifts the heading up until the level above it
                                                        // already has a node. Example: with only the root at
                                                        // level 0, a first "Heading3" checks levels 2 and 1,
                                                        // finds both empty and is placed at level 1. A
                                                        // following "Heading4" then drops to level 2 under
                                                        // it.
                                                        xHeaderLevel--;
                                                    }
                                                }

                                                xLastLevel = xHeaderLevel;

                                                break;
                                            }
                                            catch
                                            {
                                                // Parse failures, and a level key outside 0 to 8
                                                // making the dictionary lookup throw, both end here
                                                // and leave the paragraph as ordinary content.
                                                xHeaderLevel = 0;
                                                break;
                                            }
                                        }
                                    }

                                    // Level 0 means "not a heading"; the upper bound keeps the
                                    // index inside the nine lists.
                                    if (xHeaderLevel > 0 && xHeaderLevel < 9)
                                    {
                                        // we have a header part, extract the headertext from it
                                        string xHeaderText = "";

                                        // Joins the text of all runs in the paragraph; a heading
                                        // whose text is empty or only whitespace does not create a
                                        // node and is counted as content.
                                        foreach (var xPart in xElement.Descendants<DocumentFormat.OpenXml.Wordprocessing.Text>().ToList())
                                        {
                                            xHeaderText += xPart.Text;
                                        }
                                        if (!string.IsNullOrWhiteSpace(xHeaderText))
                                        {
                                            // Before the new heading's node is created, the
                                            // pending content run is turned into an annotation on
                                            // the previous heading's node (xParentNode has not
                                            // moved yet).
                                            if (xRunLength > 0)
                                            {
                                                var xAnnotation = NFAnnotation.GetInstance(_ProjectGuid);

                                                // only create a new document when we have content

                                                var xOutputDocument = DocumentBuilder.BuildDocument(new List<Source> {
                                                        new Source(new WmlDocument(xTempPath), xStartNumber, xRunLength, false)
                                                    });

                                                xOutputDocument.SaveAs(xTempPathConverted);

                                                // Word re-saves the extracted piece as RTF because
                                                // RichTextManager is only given RTF input here.
                                                objDoc = objWord.Documents.Open(xTempPathConverted, dummy, false, dummy, dummy
                                                    , dummy, dummy, dummy, dummy, dummy, dummy, false);
                                                if (objDoc != null)
                                                {
                                                    objDoc.SaveAs(xTempFilenameConvertedRtf, Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatRTF
                                                        , dummy, dummy, dummy, dummy, dummy, dummy, dummy, dummy
                                                        , dummy, dummy, dummy, dummy, dummy, dummy, dummy);
                                                    objDoc.Close(0);
                                                    objDoc = null;

                                                    if (ImportDefinition.PreserveTextformat)
                                                    {
                                                        // Keeps formatting by converting RTF to the
                                                        // application's nfrtf format; if that returns blank,
                                                        // the raw RTF text is stored instead.
                                                        xAnnotation.ContentText = _ImportManager.RichTextManager.ConvertTextFormatAsText("application/rtf", "application/nfrtf", ZlpIOHelper.ReadAllText(xTempFilenameConvertedRtf), null, false);
                                                        if (string.IsNullOrWhiteSpace(xAnnotation.ContentText))
                                                        {
                                                            // a broken rtf file.
                                                            xAnnotation.ContentText = ZlpIOHelper.ReadAllText(xTempFilenameConvertedRtf);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Without formatting, the RTF is reduced to plain
                                                        // text first and then wrapped as nfrtf, so all
                                                        // styling is dropped.
                                                        string xPlainText = _ImportManager.RichTextManager.ConvertTextFormatAsText("application/rtf", "text/plain", ZlpIOHelper.ReadAllText(xTempFilenameConvertedRtf), null, true);
                                                        xAnnotation.ContentText = _ImportManager.RichTextManager.ConvertTextFormatAsText("text/plain", "application/nfrtf", xPlainText, null, true);
                                                    }
                                                }

                                                // Both branches make the same call; a parent of any
                                                // other type gets no annotation.
                                                if (xParentNode is NFProject)
                                                    xParentNode.AddAnnotation(xAnnotation);
                                                else if (xParentNode is NFStructureNode)
                                                    xParentNode.AddAnnotation(xAnnotation);
                                                // Resets the run so the new heading starts with
                                                // empty content.
                                                xRunLength = 0;
                                            }
                                            xNewStructureNode = true;
                                            var xNode = NFStructureNode.GetInstance(_ProjectGuid);
                                            xNode.Title = xHeaderText;

                                            _LevelNodes[xHeaderLevel].Add(xNode);
                                            // After the adjustment above, the level above always
                                            // has a node, so the parent is the last node recorded
                                            // there.
                                            if (_LevelNodes[xHeaderLevel - 1].Count > 0)
                                            {
                                                // link the node to it's parent
                                                if (_LevelNodes[xHeaderLevel - 1].Last() is NFProject)
                                                {
                                                    // The child receives cloned copies of its parent's
                                                    // relation columns before it is linked, as root node
                                                    // under a project or as child under a structure
                                                    // node.
                                                    foreach (var xRelCol in (_LevelNodes[xHeaderLevel - 1].Last() as NFProject).RelationColumns)
                                                    {
                                                        xNode.AddRelationColumn(xRelCol.CreateClone(false, true, true, true) as NFRelationColumn, -1);
                                                    }
                                                    (_LevelNodes[xHeaderLevel - 1].Last() as NFProject).AddRootNode(xNode, -1);
                                                    // The new node becomes the owner of the content that
                                                    // follows until the next heading.
                                                    xParentNode = xNode;
                                                }
                                                else if (_LevelNodes[xHeaderLevel - 1].Last() is NFStructureNode)
                                                {
                                                    foreach (var xRelCol in (_LevelNodes[xHeaderLevel - 1].Last() as NFStructureNode).RelationColumns)
                                                    {
                                                        xNode.AddRelationColumn(xRelCol.CreateClone(false, true, true, true) as NFRelationColumn, -1);
                                                    }
                                                    (_LevelNodes[xHeaderLevel - 1].Last() as NFStructureNode).AddChild(xNode, -1);
                                                    xParentNode = xNode;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion

                            xElementNumber++;

                            if (xNewStructureNode)
                            {
                                // The heading itself is not content; the next run starts at the
                                // element after it, which is index xElementNumber after the
                                // increment.
                                xStartNumber = xElementNumber;
                            }
                            else
                            {
                                // add to run item count
                                xRunLength++;
                            }
                        }
                        #endregion Loop the elements

                        // final create annotation with remaining items
                        if (xRunLength > 0)
                        {
                            if (!CancelToken.IsCancellationRequested)
                            {
                                // Word bodies usually end with a section properties element; it is
                                // dropped from the final run. Example: with [H1, p, sectPr], the
                                // run is 2 and becomes 1, so only p is extracted.
                                if (_MainPart.Document.Body.ChildElements.Last<OpenXmlElement>() is DocumentFormat.OpenXml.Wordprocessing.SectionProperties && xRunLength > 0)
                                {
                                    xRunLength--;
                                }

                                // Builds the annotation for content after the last heading (or the
                                // whole body if there were none) the same way as inside the loop.
                                var xAnnotation = NFAnnotation.GetInstance(_ProjectGuid);

                                // only create a new document when we have content

                                var xOutputDocument = DocumentBuilder.BuildDocument(new List<Source> {
                                    new Source(new WmlDocument(xTempPath), xStartNumber, xRunLength, false)
                                });

                                xOutputDocument.SaveAs(xTempPathConverted);

                                objDoc = objWord.Documents.Open(xTempPathConverted, dummy, false, dummy, dummy
                                    , dummy, dummy, dummy, dummy, dummy, dummy
                                    , false);
                                if (objDoc != null)
                                {
                                    objDoc.SaveAs(xTempFilenameConvertedRtf, Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatRTF
                                        , dummy, dummy, dummy, dummy, dummy, dummy, dummy, dummy
                                        , dummy, dummy, dummy, dummy, dummy, dummy, dummy);
                                    objDoc.Close(0);
                                    objDoc = null;

                                    if (ImportDefinition.PreserveTextformat)
                                    {
                                        xAnnotation.ContentText = _ImportManager.RichTextManager.ConvertTextFormatAsText("application/rtf", "application/nfrtf", ZlpIOHelper.ReadAllText(xTempFilenameConvertedRtf), null, false);
                                        if (string.IsNullOrWhiteSpace(xAnnotation.ContentText))
                                        {
                                            // a broken rtf file.
                                            xAnnotation.ContentText = ZlpIOHelper.ReadAllText(xTempFilenameConvertedRtf);
                                        }
                                    }
                                    else
                                    {
                                        string xPlainText = _ImportManager.RichTextManager.ConvertTextFormatAsText("application/rtf", "text/plain", ZlpIOHelper.ReadAllText(xTempFilenameConvertedRtf), null, true);
                                        xAnnotation.ContentText = _ImportManager.RichTextManager.ConvertTextFormatAsText("text/plain", "application/nfrtf", xPlainText, null, true);
                                    }
                                }

                                if (xParentNode is NFProject)
                                    xParentNode.AddAnnotation(xAnnotation);
                                else if (xParentNode is NFStructureNode)
                                    xParentNode.AddAnnotation(xAnnotation);
                            }
                        }

                    }
                    
                    // Reached after the using block closes the temp copy, including after a
                    // cancelled loop.
                    objWord.Quit(0);
                    objWord = null;
                }
                else
                {
                    // Files that do not exist or do not end in ".docx" (in any letter case) get
                    // the same "can not open" message, without starting Word.
                    xResult.ResultCode = NFImportResultCode.Error;
                    xResult.ErrorMessage = string.Format(Strings.NFDocxImportProvider_Execute_MS_Word_can_not_open_fhe_file___0___, ImportDefinition.SourceUri);
                }

                // assign results
                RootProject = _RootProject;
                RootStructureNode = _RootStructureNode;
             
            }
            catch (Exception e)
            {
                // Quits Word if it was started and not yet released, so a failed import does not
                // leave a hidden Word process running.
                if (objWord != null)
                    objWord.Quit(0);
                xResult.ResultCode = NFImportResultCode.Error;
                // Only the exception message reaches the caller; the exception itself is not
                // rethrown.
                xResult.ErrorMessage = e.Message;
            }



            return xResult;
        }

        #endregion
    }
}
