using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Elvobex.Common;
using Elvobex.DataAccess;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
namespace Elvobex.DataAccessLayer
{
    [Serializable]
    public class NFDocxImportProvider : NFImportProvider
    {
        #region Field membes
        private readonly String[] NExcludedTitles;

        /// <summary>
        /// Each indent represent the level value the a.
        /// Each word does not specifik tell which indent a node should have.
        /// So we continue to scan ahead, in worst case to the last node, to look
        /// if another node with a lover indent level value appears.
        /// </summary>
        private readonly IDictionary<Int32, List<NFNode>> NWordIndent;

        private Boolean NStructureOnly;

        private Body NCurrentWordBody;

        private MainDocumentPart NCurrentWordDocument;

        private String NFilePath;
        #endregion

        #region Static fields
        private static NFDocxImportProvider Instance;
        #endregion

        #region Constructors
        public NFDocxImportProvider(INFImportManager ImportManager)
            : base(ImportManager)
        {
            // Each new provider replaces the static instance, so it always refers to the last one
            // constructed.
            Instance = this;

            NExcludedTitles = new String[]
            {
                        /*Alternativt Titelstil*/
                        "Mall"
            };

            NWordIndent = new Dictionary<Int32, List<NFNode>>();

        }
        #endregion

        #region Public methods
        public override void Dispose()
        {
        }


        /// <summary>
        /// Read the current word doc.
        /// </summary>
        /// <param name="ImportDefinition"></param>
        /// <param name="RootProject"></param>
        /// <param name="RootStructureNode"></param>
        public NFImportResult Execute(NFImportDefinition ImportDefinition, out NFProject RootProject, out NFStructureNode RootStructureNode)
        {
            // An empty or whitespace path stops the import before the file is opened.
            if (String.IsNullOrWhiteSpace(ImportDefinition.FilePath))
            {
                throw new NFArgumentException("FilePath is empty or null");
            }

            var pkg = NFTools.IFTools.OfficeInterop.NFWord.OpenDocument(ImportDefinition.FilePath);
            try
            {
                NCurrentWordDocument = pkg.MainDocumentPart;
                NCurrentWordBody = NCurrentWordDocument.Document.Body;
            }
            catch (Exception)
            {
                pkg.Dispose();
                throw;
            }
            NFilePath = ImportDefinition.FilePath;
            RootProject = null;

            try
            {
                NFProject project = new NFProject()
                {
                    Name = Path.GetFileName(ImportDefinition.FilePath),
                    FilePath = ImportDefinition.FilePath,
                    ImportStatus = NFImportResultCode.Unspecified,
                    PreferTouch = PreferTouch
                };
                NFImportResultCode importSucessProj = NFImportResultCode.Fail;

                RootProject = project;

                NFStructureNode structure = new NFStructureNode()
                {
                    Title = Path.GetFileName(ImportDefinition.FilePath),
                    ParentId = RootProject.RootNode.ParentId
                };
                RootStructureNode = structure;

                // The indent map is cleared for every run, because the provider can be reused for
                // several imports.
                NWordIndent.Clear();

                NStructureOnly = ImportDefinition.StructureOnly;
                Reflection.NFOfficeInterop.Word.NFOfficeInteropWordDocument tmp = NFTools.IFTools.OfficeInterop.NFWord.Load(NFilePath);
                NStopwatch.Start("PocessWord");
                PocessWord(tmp.Document, RootStructureNode);
                NStopwatch.StopTick("PocessWord");

                PostpreceWords(structure);



                // When only the structure is imported, node content is not processed, but standard
                // matching still runs.
                if (ImportDefinition.StructureOnly == false)
                {
                    PostpreceNodeContent(structure);
                }




                // Return looking for standard fit for this project
                // Require: Code, Text exists in OriginalStandard in NFData and also in records of StandardProjectLink
                List<Object> improtedStandard = NStandardLabels.Union(NStandardCodes).ToList();

                NStandardsLinkDataExtended stdPrjLink = NFDataEnvironment.GetStandardsLinks();

                // Find all standard in records to link this project

                NStandardsDataExtended joinStdPrj = (NStandardsDataExtended)NFDataEnvironment.Clone(NFDataEnvironment.GetStandards());
                joinStdPrj.CaseSensitive = false;

                // The filter uses the ID of the project just created in memory, so the selection
                // only finds rows that are already linked to that ID.
                joinStdPrj.Select(Elvobex.DataAccess.StandardsLinkStandard.ProjectId + " = " + RootProject.ID);

                // With no linked rows, every imported code and label is dropped, which forces the
                // branch that searches the standard links word by word.
                if (joinStdPrj.Count > 0)
                {
                    List<Object> standards = joinStdPrj.Standards.Keys.ToList();

                    improtedStandard =
                        // Find with code
                        (from a in improtedStandard
                         where standards.Find(u => u.ToString() == a.ToString()) != null
                         select a).ToList();
                }
                else
                {
                    improtedStandard.Clear();

                }



                // An empty list here means no imported code or label matched a standard of this
                // project, either because none were linked or because none were equal.
                Boolean createNew = improtedStandard.Count == 0;

                // Nothing matched for this project
                if (createNew)
                {
                    // Keep track of row indexesh that are not imported. 
                    // Document going to be reprocessed to import missing text  
                    List<Int32> ignoreRows = new List<Int32>();


                    // Join standard links with documents, everything should match!
                    // Document added to foundwords
                    // Check text and use as requirement (improtedStandard)
                    // 1 Code Not prey, Text
                    // 2 Code Not Prey, Not Text
                    // 3 Code Prey, Text
                    // 4 Code Prey, Not Text
                    foreach (NFWord word in NFoundWords)
                    {

                        // Look for links with code and text 
                        NStandardsLinkData links = stdPrjLink.SelectNew(
                            StandardsLinkStandard.Code + " = '" + EscapeFilterValue(word.Code) + "'",
                            StandardsLinkStandard.Text + " = '" + EscapeFilterValue(word.Text) + "'");

                        // First 2 above,
                        if (links.Count == 0 && String.IsNullOrWhiteSpace(word.Code) == false)
                        {
                            // Look for links with only code
                            links = stdPrjLink.SelectNew(
                                StandardsLinkStandard.Code + " = '" + EscapeFilterValue(word.Code) + "'");
                            // The text-only lookup runs only when the code lookup found nothing,
                            // so a link that matches the code always wins over one that matches
                            // only the text.
                            if (links.Count == 0 && String.IsNullOrWhiteSpace(word.Text) == false)
                            {
                                // look only for text
                                links = stdPrjLink.SelectNew(
                                    StandardsLinkStandard.Text + " = '" + EscapeFilterValue(word.Text) + "'");
                            }
                            // Choose first link to find Standard
                            if (links.Count > 0)
                            {
                                NStandardsData stdData = links.GetStandardManagerByStandardVersion();
                                // Lets replace the standards

                                if (stdData.Count > 0)
                                {
                                    // Remove all original 
                                    RootProject.StandardManagers.Clear();
                                    // Point search to items with same text!                                     
                                    RootProject.StandardManagers.Add(stdData[0]);

                                    // The first row of the links is taken, and its code and text
                                    // overwrite the word, so the nodes updated below carry the
                                    // stored spelling rather than the document's.
                                    NStandardsLink link = links.GetRows()[0];
                                    word.Code = link.Code;
                                    word.Text = link.Text;
                                }

                            }
                        }

                        // Never Prey, look only for text                         
                        if (links.Count == 0 && String.IsNullOrWhiteSpace(word.Text) == false)
                        {
                            links = stdPrjLink.SelectNew(
                                StandardsLinkStandard.Text + " = '" + EscapeFilterValue(word.Text) + "'");
                            // Choose first link to find Standard
                            if (links.Count > 0)
                            {
                                NStandardsData stdData = links.GetStandardManagerByStandardVersion();

                                // Lets replace the standards
                                if (stdData.Count > 0)
                                {
                                    RootProject.StandardManagers.Clear();
                                    RootProject.StandardManagers.Add(stdData[0]);

                                    NStandardsLink link = links.GetRows()[0];
                                    word.Code = link.Code;
                                    word.Text = link.Text;
                                }
                            }
                        }


                        if (word.Type == NFSectionType.ChildNode)
                        {
                            NNode node = (NNode)word.Object;
                            NNodeCollection nodes = new NNodeCollection();
                            nodes.Add(node);

                            UpdateCodes(ref nodes, true, false);

                        }
                        else if (word.Type == NFSectionType.Title
                            || word.Type == NFSectionType.Label
                            || word.Type == NFSectionType.CommentLabel
                            || word.Type == NFSectionType.NotesLabel)
                        {
                            UpdateSectionCodes(word.Object, true, false);
                        }
                        // A row is recorded once even when several words on it are converted.
                        if (word.ConvertRowAttacho && !ignoreRows.Contains(word.CurrentRow))
                        {
                            ignoreRows.Add(word.CurrentRow);
                        }
                    }  // end of foundWords


                    // The body is read again from the open package, and the document is processed
                    // a second time after the words were rewritten with the stored codes and
                    // texts.
                    NCurrentWordBody = NCurrentWordDocument.Document.Body;
                    PocessWord(NCurrentWordBody, structure);

                    PostpreceWords(structure);


                }
                else
                {

                    String stds = string.Join(",", (from a in improtedStandard.ToList() select a.ToString()).ToArray());
                    Trace.WriteLine(@"Found Standards :" + stds);



                    // Test found matched code/text -> Apply changes to nodes/sections
                    foreach (NFWord word in NFoundWords.ToList())
                    {
                        // Object data will become Standard and StandardSection/Chapter                                              
                        Object obj = improtedStandard.Find(fobj => fobj.ToString() == word.Code);
                        // May match code or text

                        if (obj != null)
                        {
                            // NStandardsElement, NStandardsSection
                            if (obj is NStandardsElement)
                            {
                                // A null StandardManagers list gives index 0; when the current
                                // manager is absent, IndexOf returns -1 and the word keeps its
                                // text column.
                                Int32 index = ((NStandardsElement)obj).StandardManagers == null ? 0 :((NStandardsElement)obj).StandardManagers.IndexOf(
                                    CurrentSMan.StandardManager);

                                word.Object = obj;

                                if (word.Type == NFSectionType.ChildNode && index >= 0)
                                {
                                    word.TextColumn = word.TouchColumns[index];
                                }
                            }
                            else if (obj is NStandardsSection)
                            {
                                SMHandlerStdSecToStrNode((NStandardsSection)obj);
                                word.Object = obj;
                            }
                        }
                    }


                    // Import missing standards


                    List<Object> missed = NStandardCodes.Union(NStandardLabels).Except(improtedStandard).ToList();
                    if (missed.Count > 0)
                    {

                        NStandards std = NFDataEnvironment.GetStandards();
                        // The loop walks a copy, because missed is reduced inside it.
                        foreach (Object qobj in missed.ToList())
                        {
                            Boolean match = false;
                            foreach (NStandardsDataCurver curver in std.Curvers)
                            {
                                // A value counts as known when any curver has it as a key; the
                                // loop does not stop at the first hit, which leaves the result
                                // unchanged.
                                if (curver.ContainsKey(qobj.ToString()))
                                {
                                    match = true;
                                }
                            }
                            if (match == false)
                            {
                                // Values that no curver knows are also removed from the imported
                                // codes and labels, so later steps do not see them.
                                missed.Remove(qobj);
                                // RemoveAll compares by reference, because both sides are typed as
                                // Object.
                                NStandardCodes.RemoveAll(a => a == qobj);
                                NStandardLabels.RemoveAll(a => a == qobj);
                            }
                        }
                        if (missed.Count > 0)
                        {
                            // Update project with new standards
                            foreach (Object value in missed)
                            {
                                // Find in Model that have not been selected for this project
                                NStandardsData managers = std.SelectNew<NStandardsData>(
                                    StandardsVersionStandard.TitleShort, value,
                                    StandardsVersionStandard.Text, value,
                                    StandardsVersionStandard.Code, value);
                                // The selection is copied with its original owner not kept, so the
                                // added manager belongs to this project.
                                managers.SetKeepOriginalOwner(false);

                                RootProject.StandardManagers.Add((NStandardsDataSmall)managers.Copy<NStandardsDataSmall>());
                            }
                        }
                    }
                }


                importSucessProj = NFImportResultCode.OK;


                return new NFImportResult(importSucessProj, String.Empty, project);
            }
            catch (Exception err)
            {
                // The warning names only the file, while the full exception text goes into the
                // report; the exception is then rethrown to the caller.
                NFarningMng.ReportWarning(NFWarningId.WM50010,
                                                  Path.GetFileName(NFilePath),
                                                  err.ToString());
                throw;
            }

            finally
            {
                // The tick is removed and the package closed on every exit, including after a
                // failure, so an aborted import leaves no open timing entry and no locked file.
                NStopwatch.RemoveTick();
                pkg.Dispose();
            }
        }
        #endregion

        #region Private methods
        private static String EscapeFilterValue(String Value)
        {
            // Doubling each single quote keeps a code or text like O'Neil inside its quoted filter
            // literal, so "O'Neil" becomes "O''Neil"; a null value stays null.
            return Value == null ? null : Value.Replace("'", "''");
        }
        #endregion

    }
}
