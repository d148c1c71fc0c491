/*
 * Imports an ICI export, an HTML file that lists original documents by path with optional comments
 * and dotted category IDs, into a project's structure tree. Execute prepares the shared state: it
 * finds or creates the ICI root node and its structure child, reloads an existing structure from
 * the repository, and indexes that structure's nodes by lower-cased external ID in the map.
 * ImportIciFile then hangs a per-file node under the root with an analysis branch and an originals
 * branch. It stores the export file and every original as repository documents and builds missing
 * category nodes through CreateCategoryNodes. Each saved original then gets a link item under
 * every category node its IDs resolve to, so the map must be filled before ImportIciFile runs.
 */
using HtmlAgilityPack;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using ZetaLongPaths;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    /// <summary>
    /// Import provider for the ICI format; one instance keeps the map and the structure node
    /// between calls, and each Execute call clears the map and overwrites the node before
    /// importing.
    /// </summary>
    [Serializable()]
    public class NFIciImportProvider : NFImportProvider, INFImportProvider, IDisposable
    {
        #region Members

        string _TemplateFilename = "";
        /// <summary>
        /// Set on the first call to Dispose(bool) and never cleared afterwards.
        /// </summary>
        bool _Disposed = false;

        /// <summary>
        /// The structure node titled 'ICI-Struktur' beneath the ICI root; CreateCategoryNodes
        /// starts every category path here, and a bare '.Elvobex' ID maps to this node itself.
        /// </summary>
        NFStructureNode _IciStructureNode = null;
        /// <summary>
        /// Index from lower-cased external ID to structure node, e.g. '.elvobex.a.b'.
        /// FillIciIdStructureNodeMapRecursive fills it from the existing tree, CreateCategoryNodes
        /// extends it, and ImportIciFile reads it when it links imported items to categories.
        /// </summary>
        Dictionary<string, NFStructureNode> _IciIdStructureNodeMap;

        #endregion

        #region Public Constructors

        /// <summary>
        /// The map is created once per instance; Execute clears it rather than replacing it, so the
        /// same dictionary lives as long as the provider.
        /// </summary>
        public NFIciImportProvider(INFImportManager ImportManager)
            : base(ImportManager)
        {
            _IciIdStructureNodeMap = new Dictionary<string, NFStructureNode>();
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Releases base resources first, then marks this instance disposed and suppresses the
        /// finalizer so Dispose(false) does not run again later.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// If called from Dispose(), disposing == true, called from GC-destructor disposing == false.
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }

            // The flag is set on every call, so repeated Dispose calls do no further work.
            _Disposed = true;
        }

        /// <summary>
        /// Destructor, GC internal Dispose(false) called, if not called from user in Dispose() before.
        /// </summary>
        ~NFIciImportProvider()
        {
            Dispose(false);
        }

        #endregion

        #region Private helper methods

        /// <summary>
        /// Walks the subtree depth-first and registers each child under its lower-cased
        /// ExternalId1. A child with a blank ID is skipped together with its whole subtree, because
        /// the recursive call sits inside the ID check. When IDs repeat, the first node reached
        /// keeps the key and later nodes with the same ID are not indexed.
        /// </summary>
        private void FillIciIdStructureNodeMapRecursive(NFStructureNode ParentNode)
        {
            foreach (NFStructureNode child in ParentNode.Children)
            {
                if (!string.IsNullOrWhiteSpace(child.ExternalId1))
                {
                    if (!_IciIdStructureNodeMap.ContainsKey(child.ExternalId1.ToLower()))
                        _IciIdStructureNodeMap.Add(child.ExternalId1.ToLower(), child);

                    FillIciIdStructureNodeMapRecursive(child);
                }
            }
        }

        /// <summary>
        /// Ensures a structure node exists beneath _IciStructureNode for each prefix of every
        /// dotted category ID. CategoryNames must be at least as long as CategoryIds, since names
        /// are read by the same index. IDs whose second segment is not 'elvobex' (in any case) are
        /// ignored. Example: '.Elvobex.A.B' splits into '', 'Elvobex', 'A' and 'B'. It yields the
        /// key '.elvobex.a', titled 'A', and the key '.elvobex.a.b', titled with the given name or
        /// with 'B' if that name is blank.
        /// </summary>
        private void CreateCategoryNodes(IList<string> CategoryIds, IList<string> CategoryNames)
        {
            for (int iCategory = 0; iCategory < CategoryIds.Count; iCategory++)
            {
                NFStructureNode currentStructureNode = _IciStructureNode;
                string[] ids = CategoryIds[iCategory].Split(new char[] { '.' });
                // The first segment is never checked, so 'X.Elvobex.A' builds the same keys as
                // '.Elvobex.A'.
                if (ids.Length > 1 && ids[1].Equals("elvobex", StringComparison.InvariantCultureIgnoreCase))
                {
                    // The key prefix is this literal rather than the input's own first two
                    // segments; keys are lower-cased wherever they are stored or looked up.
                    string currentId = ".Elvobex";
                    if (ids.Length > 2)
                    {
                        for (int i = 2; i < ids.Length; i++)
                        {
                            currentId += ".";
                            currentId += ids[i];

                            // Create category structure nodes, if category does not exist
                            if (!_IciIdStructureNodeMap.ContainsKey(currentId.ToLower()))
                            {
                                // Only missing nodes are created; a node that already exists keeps
                                // its title even when a name is now supplied.
                                _ImportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(string.Format("Create category node for '{0}'...", currentId));
                                NFStructureNode newIciCategoryStructureNode = NFStructureNode.GetInstance(_ProjectGuid);
                                newIciCategoryStructureNode.LogicalType = (int)NFStructureNodeType.IciCategory;
                                // Only the last segment can take the supplied name; intermediate
                                // levels are titled with their raw segment text.
                                if (i == (ids.Length - 1) && !string.IsNullOrWhiteSpace(CategoryNames[iCategory]))
                                    newIciCategoryStructureNode.Title = CategoryNames[iCategory];
                                else
                                    newIciCategoryStructureNode.Title = ids[i];
                                // Stored lower-cased so that FillIciIdStructureNodeMapRecursive
                                // rebuilds the same key when the structure is reloaded by a later
                                // import.
                                newIciCategoryStructureNode.ExternalId1 = currentId.ToLower();

                                // The new node takes clones of its parent's relation columns, so
                                // columns pass down from _IciStructureNode through every level.
                                foreach (NFRelationColumn relationColumn in currentStructureNode.RelationColumns)
                                {
                                    newIciCategoryStructureNode.AddRelationColumn(relationColumn.CreateClone() as NFRelationColumn);
                                }
                                currentStructureNode.AddChild(newIciCategoryStructureNode);

                                _IciIdStructureNodeMap.Add(currentId.ToLower(), newIciCategoryStructureNode);
                                // Descend so the next segment is created or found beneath this
                                // node.
                                currentStructureNode = newIciCategoryStructureNode;
                            }
                            else
                            {
                                currentStructureNode = _IciIdStructureNodeMap[currentId.ToLower()];
                            }
                        }
                    }
                    else
                    {
                        // A bare '.Elvobex' ID stands for the ICI structure node itself, so items
                        // in that category are linked directly beneath it.
                        if (!_IciIdStructureNodeMap.ContainsKey(currentId.ToLower()))
                            _IciIdStructureNodeMap.Add(currentId.ToLower(), _IciStructureNode);
                    }
                }
            }
        }

        #endregion

        #region ICI Import

        /// <summary>
        /// Performs the import into _RootStructureNode and records problems in Result instead of
        /// throwing. Failures on the export file itself return at once. A problem with one listed
        /// original sets Error and moves on to the next entry, so one bad entry does not stop the
        /// rest, and a later success never resets the code. Any unexpected exception ends the
        /// import with OtherException and leaves everything built so far in place.
        /// </summary>
        private void ImportIciFile(ref NFImportResult Result)
        {
            try
            {
                ZlpFileInfo importFileInfo = null;
                try
                {
                    // SourceUri is the ICI export file; Refresh loads its attributes so that Name,
                    // Extension and LastWriteTime below reflect the file on disk.
                    importFileInfo = new ZlpFileInfo(_ImportDefinition.SourceUri);
                    importFileInfo.Refresh();
                }
                catch (Exception ex)
                {
                    Result.ResultCode = NFImportResultCode.Error;
                    Result.ErrorMessage += string.Format("Exception: {0}\n", ex.Message);
                    return;
                }

                // Per-import node titled with the export's file name without extension; it holds
                // two children, one for the export file itself and one for the originals it lists.
                NFStructureNode newStructureNode = NFStructureNode.GetInstance(_ProjectGuid);
                newStructureNode.LogicalType = (int)NFStructureNodeType.IciImportRoot;
                newStructureNode.Title = ZlpPathHelper.GetFileNameWithoutExtension(importFileInfo.Name);
                foreach (NFRelationColumn relationColumn in _RootStructureNode.RelationColumns)
                {
                    newStructureNode.AddRelationColumn(relationColumn.CreateClone() as NFRelationColumn);
                }
                _RootStructureNode.AddChild(newStructureNode);

                // This child has the same IciImportRoot type as its parent and receives the list
                // item for the export file.
                NFStructureNode liStructureNode = NFStructureNode.GetInstance(_ProjectGuid);
                liStructureNode.LogicalType = (int)NFStructureNodeType.IciImportRoot;
                liStructureNode.Title = "Analyseergebnis";
                foreach (NFRelationColumn relationColumn in newStructureNode.RelationColumns)
                {
                    liStructureNode.AddRelationColumn(relationColumn.CreateClone() as NFRelationColumn);
                }
                newStructureNode.AddChild(liStructureNode);

                // Receives one list item for each original document named in the export.
                NFStructureNode originalsStructureNode = NFStructureNode.GetInstance(_ProjectGuid);
                originalsStructureNode.LogicalType = (int)NFStructureNodeType.IciImportOriginals;
                originalsStructureNode.Title = "Originale";
                foreach (NFRelationColumn relationColumn in newStructureNode.RelationColumns)
                {
                    originalsStructureNode.AddRelationColumn(relationColumn.CreateClone() as NFRelationColumn);
                }
                newStructureNode.AddChild(originalsStructureNode);

                //------------
                //Add ICI-Listitem
                _ImportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(string.Format("Import and attach ICI export file..."));
                // The list item mirrors the file's name and modification time; the document itself
                // is linked later through an attachment.
                NFListItem iciNode = NFListItem.GetInstance(_ProjectGuid);
                iciNode.Title = importFileInfo.Name;
                iciNode.ReferencedOn = importFileInfo.LastWriteTime;
                iciNode.Category = "$FILE:" + importFileInfo.Extension;
                liStructureNode.AddListItem(iciNode);

                // The export's list item gets an empty annotation; only originals receive comment
                // text.
                NFAnnotation newIciNodeAnnotation = NFAnnotation.GetInstance(_ProjectGuid);
                iciNode.AddAnnotation(newIciNodeAnnotation);

                //Auf Dokumentenlaufwerk? - Kopieren/Verschieben auf Dokumentenlaufwerk (nur falls _Auto Ordner gewünscht)
                if (_ImportManager.Repository.SingleProjectFile)
                {
                    // With a single project file, the export is copied into the '_Auto' folder
                    // under FilesBasePath unless it already lies there. The copy is made when the
                    // file's folder is outside FilesBasePath or inside the repository's file pool,
                    // while a file elsewhere under FilesBasePath stays where it is. Both tests are
                    // case-insensitive string-prefix comparisons of the directory path.
                    string projectFilesDirectory = ZlpPathHelper.Combine(_ImportDefinition.FilesBasePath, "_Auto");
                    if (!ZlpIOHelper.DirectoryExists(projectFilesDirectory))
                    {
                        ZlpIOHelper.CreateDirectory(projectFilesDirectory);
                    }
                    if (!importFileInfo.DirectoryName.ToLower().StartsWith(projectFilesDirectory.ToLower()))
                    {
                        if ((!importFileInfo.DirectoryName.ToLower().StartsWith(_ImportDefinition.FilesBasePath.ToLower())) ||
                            importFileInfo.DirectoryName.ToLower().StartsWith(_ImportManager.Repository.FilePoolPath.ToLower()))
                        {
                            try
                            {
                                // EnsureUniqueFilename picks the target name, and the copy is
                                // skipped if a file of that name already exists. From here on
                                // importFileInfo points at the file in '_Auto', not at SourceUri.
                                string newNfFilename = NFFileInfo.EnsureUniqueFilename(projectFilesDirectory, importFileInfo, true);
                                if (!ZlpIOHelper.FileExists(newNfFilename))
                                    ZlpIOHelper.CopyFile(importFileInfo.FullName, newNfFilename, true);
                                importFileInfo = new ZlpFileInfo(newNfFilename);
                                importFileInfo.Refresh();
                            }
                            catch (Exception ex)
                            {
                                Result.ResultCode = NFImportResultCode.Error;
                                Result.ErrorMessage += string.Format("Exception: {0}\n", ex.Message);
                                return;
                            }
                        }
                    }
                }

                // FileUploadNeccessary decides whether the file must be uploaded and may return an
                // existing repository document for it through newNfDocument.
                NFDocument newNfDocument = null;
                string uploadDocumentFilename = string.Empty;
                bool uploadFile = _ImportManager.RepositoryService.FileUploadNeccessary(_ImportDefinition.EnginePostfix,
                    _ImportDefinition.RepositoryGuid,
                    importFileInfo, _ProjectGuid, _ImportDefinition.FilesBasePath, ref newNfDocument);
                // When an existing document with files was found, the document service decides
                // again. If it asks for an upload and reports a new document, the file is copied
                // under a free numbered name so the existing document is left alone and a fresh
                // one is built below.
                if (newNfDocument != null && newNfDocument.Files.Any())
                {
                    bool newDocumentCreated = false;
                    uploadFile = _ImportManager.DocumentService.FileUploadNeccessary(_ImportDefinition.EnginePostfix,
                            _ImportDefinition.RepositoryGuid,
                            _ProjectGuid, importFileInfo, newNfDocument.Files.First(), ref newDocumentCreated);
                    if (uploadFile && newDocumentCreated)
                    {
                        string newDocumentFilename = _ImportDefinition.SourceUri;
                        if (EnsureUniqueFilenameInDocumentStore(importFileInfo, ref newDocumentFilename))
                        {
                            newNfDocument = null;
                            importFileInfo = new ZlpFileInfo(newDocumentFilename);
                            importFileInfo.Refresh();
                            // The temporary copy is marked for deletion after upload unless the
                            // store is the file system and the copy lies under FilesBasePath, in
                            // which case it is kept.
                            if (!_ImportDefinition.FileStoreFilesystem ||
                            !importFileInfo.FullName.StartsWith(_ImportDefinition.FilesBasePath, StringComparison.InvariantCultureIgnoreCase))
                            {
                                uploadDocumentFilename = newDocumentFilename;
                            }
                        }
                    }
                }
                // With no reusable document, a new document holding one file is built; the project
                // ID is set on the file and the document only for a file-system store.
                if (newNfDocument == null)
                {
                    NFFile newNFFile = NFFile.GetInstance(importFileInfo, uploadFile, _ImportDefinition.FileStoreFilesystem, _ImportDefinition.FilesBasePath);
                    if (_ImportDefinition.FileStoreFilesystem)
                        newNFFile.MyProjectId = _ProjectGuid;

                    newNfDocument = NFDocument.GetInstance();
                    newNfDocument.Title = importFileInfo.Name;
                    if (_ImportDefinition.FileStoreFilesystem)
                        newNfDocument.MyProjectId = _ProjectGuid;

                    newNfDocument.AddFile(newNFFile);
                }
                else if (newNfDocument.Files.Count > 0)
                {
                    // A reused document has its first file refreshed from the current file info
                    // instead of being rebuilt.
                    newNfDocument.Files[0].Refresh(importFileInfo, uploadFile, _ImportDefinition.FileStoreFilesystem, _ImportDefinition.FilesBasePath, true);
                }

                //Attach-File an ICI-File anhängen
                NFAttachment newNfAttachment = NFAttachment.GetInstance(_ProjectGuid, newNfDocument.Id);
                // The attachment links the export's list item to the document by its Id, and the
                // same Id is recorded in the import definition's NewDocumentGuids.
                newNfAttachment.AttachmentType = (int)NFAttachmentType.Elvobex;
                newNfAttachment.TargetType = (int)NFAttachmentTargetType.FileDocument;
                iciNode.AddAttachment(newNfAttachment);

                _ImportDefinition.NewDocumentGuids.Add(newNfDocument.Id);
                //------------

                //Dokument in Repository speichern
                if (uploadFile)
                {
                    // Uploads only when the checks above asked for it; afterwards the temporary
                    // copy, if there is one, is deleted, and a failure to delete it is ignored.
                    _ImportManager.DocumentService.Upload(_ImportDefinition.EnginePostfix, _ImportDefinition.RepositoryGuid,
                        _ProjectGuid, newNfDocument, true, false, _ImportDefinition.FilesBasePath);

                    if (!string.IsNullOrWhiteSpace(uploadDocumentFilename))
                    {
                        try
                        {
                            ZlpIOHelper.DeleteFile(uploadDocumentFilename);
                        }
                        catch { }
                    }
                }

                //NFDocument-Objekt immer speichern
                _ImportManager.RepositoryService.SaveDocument(_ImportDefinition.EnginePostfix, _ImportDefinition.RepositoryGuid, newNfDocument);

                //------------
                //XML-Datei einlesen
                _ImportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(string.Format("Open and parse ICI export file (HTML format)..."));
                // Parsing reads SourceUri directly, not the copy that importFileInfo may now point
                // to. The export file's nodes and document already exist and are saved at this
                // point, so they remain even if parsing rejects the file.
                HtmlDocument iciDocument = new HtmlDocument();
                iciDocument.Load(_ImportDefinition.SourceUri, Encoding.UTF8);

                // Every ici_document element anywhere in the file is one entry for an original
                // document.
                List<HtmlNode> documentNodes = iciDocument.DocumentNode.Descendants().Where(n => n.Name == "ici_document").ToList();
                if (!documentNodes.Any())
                {
                    Result.ResultCode = NFImportResultCode.Error;
                    Result.ErrorMessage += string.Format("The file '{0}' is not a valid ICI-Importfile.\n", _ImportDefinition.SourceUri);
                    return;
                }

                foreach (HtmlNode documentNode in documentNodes)
                {

                    // Only the first path element inside the entry is used, and its inner text is
                    // taken as a file system path.
                    HtmlNode pathNode = documentNode.Descendants().FirstOrDefault(n => n.Name == "path");
                    if (pathNode == null)
                    {
                        Result.ResultCode = NFImportResultCode.Error;
                        Result.ErrorMessage += "A <path>-node is missing in ICI-Importfile.\n";
                        continue;
                    }
                    string iciDocumentFilename = pathNode.InnerText;


                    //------------
                    //Body
                    _ImportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(string.Format("Import and attach original document '{0}'...", iciDocumentFilename));

                    // The two lists stay parallel: each category element adds exactly one ID and
                    // one name, with an empty string for a missing or blank value, because
                    // CreateCategoryNodes pairs them by index.
                    List<string> categoryIds = new List<string>();
                    List<string> categoryNames = new List<string>();

                    foreach (HtmlNode node in documentNode.Descendants().Where(n => n.Name == "category").ToList())
                    {
                        HtmlNode categoryIdNode = node.Descendants().FirstOrDefault(n => n.Name == "id");
                        HtmlNode categoryNameNode = node.Descendants().FirstOrDefault(n => n.Name == "name");
                        if ((categoryIdNode != null) && (!string.IsNullOrWhiteSpace(categoryIdNode.InnerText)))
                            categoryIds.Add(categoryIdNode.InnerText.Trim());
                        else
                            categoryIds.Add(string.Empty);

                        if ((categoryNameNode != null) && (!string.IsNullOrWhiteSpace(categoryNameNode.InnerText)))
                            categoryNames.Add(categoryNameNode.InnerText.Trim());
                        else
                            categoryNames.Add(string.Empty);
                    }
                    // Category nodes are created before the original's existence is checked, so
                    // they appear even when the file is missing.
                    CreateCategoryNodes(categoryIds, categoryNames);

                    // A missing original is reported and skipped; no list item or document is
                    // created for it, but the category nodes built above remain.
                    if (!ZlpIOHelper.FileExists(iciDocumentFilename))
                    {
                        Result.ResultCode = NFImportResultCode.Error;
                        Result.ErrorMessage += string.Format("The file '{0}' does not exist.\n", iciDocumentFilename);
                        continue;
                    }


                    HtmlNode commentNode = documentNode.Descendants().FirstOrDefault(n => n.Name == "comment");
                    try
                    {
                        // importFileInfo is reused for the original from here on, replacing the
                        // export file's info.
                        importFileInfo = new ZlpFileInfo(iciDocumentFilename);
                        importFileInfo.Refresh();
                    }
                    catch (Exception ex)
                    {
                        Result.ResultCode = NFImportResultCode.Error;
                        Result.ErrorMessage += string.Format("Exception: {0}\n", ex.Message);
                        continue;
                    }

                    //------------
                    //Add Body-Listitem
                    NFListItem nfListItem = NFListItem.GetInstance(_ProjectGuid);
                    nfListItem.Title = importFileInfo.Name;
                    nfListItem.ReferencedOn = importFileInfo.LastWriteTime;
                    nfListItem.Category = "$FILE:" + importFileInfo.Extension;
                    originalsStructureNode.AddListItem(nfListItem);



                    //Body-Annotation hinzufügen
                    NFAnnotation bodyAnnotation = NFAnnotation.GetInstance(_ProjectGuid);
                    // The comment is split at newline sequences with empty lines dropped, and each
                    // line is trimmed and ended with a newline again before conversion from plain
                    // text to the rich text format. Example: ' a \n\n b ' becomes 'a\nb\n', where
                    // \n is Environment.NewLine. A line holding only spaces is not empty before
                    // trimming, so it survives as a blank line.
                    if ((commentNode != null) && (!string.IsNullOrWhiteSpace(commentNode.InnerText)))
                    {
                        string[] stringSeparators = { Environment.NewLine };
                        string[] strings = commentNode.InnerText.Trim().Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
                        string rtfText = string.Empty;
                        foreach (string item in strings)
                        {
                            rtfText += item.Trim();
                            rtfText += Environment.NewLine;
                        }
                        bodyAnnotation.ContentText = _ImportManager.RichTextManager.ConvertTextFormatAsText("text/plain", "application/nfrtf", rtfText, null);
                        bodyAnnotation.ContentTextMimeFormat = "application/nfrtf";
                    }
                    // The annotation is attached even when there is no comment, so every original
                    // has one.
                    nfListItem.AddAnnotation(bodyAnnotation);

                    //Auf Dokumentenlaufwerk? - Kopieren/Verschieben auf Dokumentenlaufwerk (nur falls _Auto Ordner gewünscht)
                    if (_ImportManager.Repository.SingleProjectFile)
                    {
                        // Applies the same '_Auto' placement rule as for the export file, this
                        // time to the original.
                        string projectFilesDirectory = ZlpPathHelper.Combine(_ImportDefinition.FilesBasePath, "_Auto");
                        if (!ZlpIOHelper.DirectoryExists(projectFilesDirectory))
                        {
                            ZlpIOHelper.CreateDirectory(projectFilesDirectory);
                        }
                        if (!importFileInfo.DirectoryName.ToLower().StartsWith(projectFilesDirectory.ToLower()))
                        {
                            if ((!importFileInfo.DirectoryName.ToLower().StartsWith(_ImportDefinition.FilesBasePath.ToLower())) ||
                                importFileInfo.DirectoryName.ToLower().StartsWith(_ImportManager.Repository.FilePoolPath.ToLower()))
                            {
                                try
                                {
                                    string newNfFilename = NFFileInfo.EnsureUniqueFilename(projectFilesDirectory, importFileInfo, true);
                                    if (!ZlpIOHelper.FileExists(newNfFilename))
                                        ZlpIOHelper.CopyFile(importFileInfo.FullName, newNfFilename, true);
                                    importFileInfo = new ZlpFileInfo(newNfFilename);
                                    importFileInfo.Refresh();
                                }
                                catch (Exception ex)
                                {
                                    Result.ResultCode = NFImportResultCode.Error;
                                    Result.ErrorMessage += string.Format("Exception: {0}\n", ex.Message);
                                    continue;
                                }
                            }
                        }
                    }

                    // Reset for each entry so that a document or temporary file from the previous
                    // entry is not carried over.
                    newNfDocument = null;
                    uploadDocumentFilename = string.Empty;
                    uploadFile = _ImportManager.RepositoryService.FileUploadNeccessary(_ImportDefinition.EnginePostfix,
                        _ImportDefinition.RepositoryGuid,
                        importFileInfo, _ProjectGuid, _ImportDefinition.FilesBasePath, ref newNfDocument);
                    if (newNfDocument != null && newNfDocument.Files.Any())
                    {
                        bool newDocumentCreated = false;
                        uploadFile = _ImportManager.DocumentService.FileUploadNeccessary(_ImportDefinition.EnginePostfix,
                            _ImportDefinition.RepositoryGuid,
                            _ProjectGuid, importFileInfo, newNfDocument.Files.First(), ref newDocumentCreated);
                        if (uploadFile && newDocumentCreated)
                        {
                            // On success iciDocumentFilename is overwritten with the path of the
                            // temporary copy, and the original file stays untouched.
                            if (EnsureUniqueFilenameInDocumentStore(importFileInfo, ref iciDocumentFilename))
                            {
                                newNfDocument = null;
                                importFileInfo = new ZlpFileInfo(iciDocumentFilename);
                                importFileInfo.Refresh();
                                if (!_ImportDefinition.FileStoreFilesystem ||
                                !importFileInfo.FullName.StartsWith(_ImportDefinition.FilesBasePath, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    uploadDocumentFilename = iciDocumentFilename;
                                }
                            }
                        }
                    }
                    if (newNfDocument == null)
                    {
                        NFFile newNFFile = NFFile.GetInstance(importFileInfo, uploadFile, _ImportDefinition.FileStoreFilesystem, _ImportDefinition.FilesBasePath);
                        if (_ImportDefinition.FileStoreFilesystem)
                            newNFFile.MyProjectId = _ProjectGuid;

                        newNfDocument = NFDocument.GetInstance();
                        newNfDocument.Title = importFileInfo.Name;
                        if (_ImportDefinition.FileStoreFilesystem)
                            newNfDocument.MyProjectId = _ProjectGuid;

                        newNfDocument.AddFile(newNFFile);
                    }
                    else if (newNfDocument.Files.Count > 0)
                    {
                        newNfDocument.Files[0].Refresh(importFileInfo, uploadFile, _ImportDefinition.FileStoreFilesystem, _ImportDefinition.FilesBasePath, true);
                    }

                    //Original-File an Body-Listitem anhängen
                    NFAttachment orgNfAttachment = NFAttachment.GetInstance(_ProjectGuid, newNfDocument.Id);
                    orgNfAttachment.AttachmentType = (int)NFAttachmentType.Elvobex;
                    orgNfAttachment.TargetType = (int)NFAttachmentTargetType.FileDocument;
                    nfListItem.AddAttachment(orgNfAttachment);

                    // The Id is recorded whether the document is new or reused.
                    _ImportDefinition.NewDocumentGuids.Add(newNfDocument.Id);
                    //------------

                    //Dokument in Repository speichern
                    if (uploadFile)
                    {
                        _ImportManager.DocumentService.Upload(_ImportDefinition.EnginePostfix, _ImportDefinition.RepositoryGuid,
                            _ProjectGuid, newNfDocument, true, false, _ImportDefinition.FilesBasePath);

                        if (!string.IsNullOrWhiteSpace(uploadDocumentFilename))
                        {
                            try
                            {
                                ZlpIOHelper.DeleteFile(uploadDocumentFilename);
                            }
                            catch { }
                        }
                    }

                    //NFDocument-Objekt immer speichern
                    if (_ImportManager.RepositoryService.SaveDocument(_ImportDefinition.EnginePostfix, _ImportDefinition.RepositoryGuid, newNfDocument) == NFSaveResult.Ok)
                    {
                        //Add new Listitem to structurenodes in ICI-Structure
                        foreach (string categoryId in categoryIds)
                        {
                            // Category links are added only when the document saved as Ok. The raw
                            // ID is lower-cased and looked up directly, so it resolves only when
                            // it equals a key built by CreateCategoryNodes or loaded from the
                            // tree, e.g. '.Elvobex.A' finds '.elvobex.a'. Repeated IDs add
                            // repeated links, and empty IDs never match.
                            if (_IciIdStructureNodeMap.ContainsKey(categoryId.ToLower()))
                            {
                                NFStructureNode categoryNode = _IciIdStructureNodeMap[categoryId.ToLower()];
                                // The category receives a new item that references the original's
                                // list item by Id rather than holding that item itself.
                                NFListItem category_listitem = NFListItem.GetInstance(_ProjectGuid);
                                category_listitem.LinkedToId = nfListItem.Id;
                                categoryNode.AddListItem(category_listitem);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unexpected failures are appended to any messages that earlier entries left.
                Result.ResultCode = NFImportResultCode.OtherException;
                Result.ErrorMessage += ex.Message;
            }
        }

        /// <summary>
        /// Never delete the original file --> copy to new temp-dir with new name.
        /// </summary>
        private bool EnsureUniqueFilenameInDocumentStore(ZlpFileInfo UploadFileInfo, ref string Filename)
        {
            // Returns true only when a document of the same name already exists and a copy under a
            // free name was written to the temp directory, with Filename set to that copy;
            // otherwise Filename is unchanged. A throwaway document wrapping the file serves only
            // to ask the document service whether the name is taken.
            bool retVal = false;

            NFFile newNFFile = NFFile.GetInstance(UploadFileInfo, true, _ImportDefinition.FileStoreFilesystem, _ImportDefinition.FilesBasePath);
            NFDocument newNfDocument = NFDocument.GetInstance();
            newNfDocument.AddFile(newNFFile);

            if (_ImportManager.DocumentService.Exists(_ImportDefinition.EnginePostfix, _ImportDefinition.RepositoryGuid, _ProjectGuid, newNfDocument))
            {
                string newDocumentBasename = "";
                int i = 1;
                do
                {
                    // Candidates append a counter to the base name: for 'report.pdf' they are
                    // 'report.1', 'report.2' and so on, and the file's Name is set to each in turn
                    // before the existence check.
                    newDocumentBasename = ZlpPathHelper.GetFileNameWithoutExtension(UploadFileInfo.FullName) + "." + i.ToString(CultureInfo.InvariantCulture);
                    newNfDocument.Files[0].Name = newDocumentBasename;
                    i++;

                } while (_ImportManager.DocumentService.Exists(_ImportDefinition.EnginePostfix, _ImportDefinition.RepositoryGuid, _ProjectGuid, newNfDocument) && i <= 10000);

                // Gives up with false once the counter passes 10000.
                if (i > 10000)
                    return retVal;

                // The copy in the temp directory gets the free base name plus the original
                // extension, e.g. 'report.1.pdf', and overwrites any file of that name.
                string destinationFilename = string.Format("{0}\\{1}{2}", ZlpPathHelper.GetTempDirectoryPath(), newDocumentBasename, UploadFileInfo.Extension);
                try
                {
                    ZlpIOHelper.CopyFile(UploadFileInfo.FullName, destinationFilename, true);
                    Filename = destinationFilename;
                    retVal = true;
                }
                catch { throw; }
            }
            else
            {
                return retVal;
            }

            return retVal;
        }

        #endregion

        #region Public methods

        public override string ToString()
        {
            return base.ToString();
        }



        /// <summary>
        /// Import ICI
        /// </summary>
        public NFImportResult Execute(NFImportDefinition ImportDefinition, out NFProject RootProject, out NFStructureNode RootStructureNode)
        {
            // All per-run state is reset first, so one provider can run several imports, and a run
            // that fails before the end returns null outputs.
            _RootProject = null;
            _RootStructureNode = null;

            RootProject = null;
            RootStructureNode = null;

            _IciIdStructureNodeMap.Clear();

            _ImportDefinition = ImportDefinition;
            // ErrorMessage starts as a newline and later messages are appended to it; the 'Invalid
            // parent node' path and the exception path replace it instead.
            NFImportResult returnResult = new NFImportResult()
            {
                ResultCode = NFImportResultCode.Ok,
                SourceUri = ImportDefinition.SourceUri,
                ErrorMessage = "\n"
            };

            try
            {
                // A missing source file is not reported: the result stays Ok and both outputs come
                // back null, because nothing below builds a tree.
                if (ZlpIOHelper.FileExists(ImportDefinition.SourceUri))
                {
                    // Only imports into an existing target project are handled; asking for a new
                    // project or passing no target project fails with error code -1.
                    if ((!ImportDefinition.CreateNewProject) && (ImportDefinition.TargetProject != null))
                    {
                        // The ICI root is looked up by type among the project's root nodes; a
                        // newly created root is only returned through RootStructureNode and is not
                        // added to the project here.
                        NFStructureNode icimportNode = ImportDefinition.TargetProject.RootNodes.FirstOrDefault(n => n.LogicalType == (int)NFStructureNodeType.IciRoot);
                        if (icimportNode == null)
                        {
                            _RootStructureNode = NFStructureNode.GetInstance(ImportDefinition.TargetProject.Id);
                            _RootStructureNode.LogicalType = (int)NFStructureNodeType.IciRoot;
                            _RootStructureNode.Title = "ICI";
                            _RootStructureNode.Category = "_StructureNode_Ici";

                            foreach (NFRelationColumn relationColumn in ImportDefinition.TargetProject.RelationColumns)
                            {
                                _RootStructureNode.AddRelationColumn(relationColumn.CreateClone() as NFRelationColumn);
                            }
                        }
                        else
                        {
                            _RootStructureNode = icimportNode;
                        }

                        // The structure child is found by its type under the ICI root.
                        _IciStructureNode = _RootStructureNode.Children.FirstOrDefault(n => n.LogicalType == (int)NFStructureNodeType.IciStructure);
                        if (_IciStructureNode == null)
                        {
                            _IciStructureNode = NFStructureNode.GetInstance(ImportDefinition.TargetProject.Id);
                            _IciStructureNode.LogicalType = (int)NFStructureNodeType.IciStructure;
                            _IciStructureNode.Title = "ICI-Struktur";

                            foreach (NFRelationColumn relationColumn in ImportDefinition.TargetProject.RelationColumns)
                            {
                                _IciStructureNode.AddRelationColumn(relationColumn.CreateClone() as NFRelationColumn);
                            }

                            //Add Ici-Structure-Node to IciImport-Node
                            _RootStructureNode.AddChild(_IciStructureNode);
                        }
                        else
                        {
                            // An existing structure node is replaced by a copy freshly loaded from
                            // the repository, and only that reloaded tree is indexed; a newly
                            // created structure node starts with an empty map.
                            _RootStructureNode.RemoveChild(_IciStructureNode.Id);
                            _IciStructureNode = _ImportManager.RepositoryService.GetStructureNode(_ImportDefinition.EnginePostfix, _ImportDefinition.RepositoryGuid, _IciStructureNode.Id, true, false,
                                true, true, true, true, true, true);
                            _RootStructureNode.AddChild(_IciStructureNode);

                            //Fill ICI-Map
                            FillIciIdStructureNodeMapRecursive(_IciStructureNode);
                        }
                        // Everything built during the import takes its project ID from the ICI
                        // root, so all new nodes and documents belong to that root's project.
                        _ProjectGuid = _RootStructureNode.MyProjectId;
                        //------------
                    }
                    else
                    {
                        returnResult.ResultCode = NFImportResultCode.Error;
                        returnResult.ErrorCode = -1;
                        returnResult.ErrorMessage = "Invalid parent node";

                        return returnResult;
                    }

                    //------------
                    //ICI-Import
                    ImportIciFile(ref returnResult);
                }

                // The outputs are set after the import even when it reported errors, so a caller
                // receives the partly built tree.
                RootProject = _RootProject;
                RootStructureNode = _RootStructureNode;
            }
            catch (Exception ex)
            {
                returnResult.ResultCode = NFImportResultCode.Error;
                returnResult.ErrorMessage = ex.Message;
            }

            return returnResult;
        }


        #endregion
    }
}
