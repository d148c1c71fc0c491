/*
 * Turns a directory tree into a project structure. Execute checks that the source path is a
 * directory and prepares a root folder node in one of three ways: inside a new project, under a
 * given target project, or under a given target structure node. It then adds that folder's files
 * with AddFiles and lets BuildStructureRecursive walk the subfolders depth-first, giving each one
 * a node and its own AddFiles pass. Execute must set _ImportDefinition, _Project, _ProjectGuid and
 * _EmptyAnnotationContentText before the private methods run. Errors during the walk are collected
 * in _ErrorMessages and appended to the result instead of stopping the import.
 */
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    /// <summary>
    /// Gets CancelToken, _ImportDefinition, _ImportManager, _RootProject, _RootStructureNode and
    /// _ProjectGuid from NFImportProvider; this class only adds the per-run project, the message
    /// list and the default annotation text.
    /// </summary>
    [Serializable]
    public class NFFileSystemImportProvider : NFImportProvider, INFImportProvider
    {
        /// <summary>
        /// Objektdisponierung
        /// </summary>
        bool _Disposed = false;

        /// <summary>
        /// Root-Projekt welches erstellt wird
        /// </summary>
        protected NFProject _Project;

        /// <summary>
        /// Gesammelte Fehlermeldungen des Imports
        /// </summary>
        private readonly List<string> _ErrorMessages = new List<string>();

        /// <summary>
        /// Inhalt für leere Annotationen
        /// </summary>
        private string _EmptyAnnotationContentText = string.Empty;

        #region Konstruktor

        /// <param name="ImportManager">Import-Verwaltung</param>
        public NFFileSystemImportProvider(INFImportManager ImportManager):base(ImportManager)
        {            
            
        }

        #endregion //Konstruktor

        #region Überschreibungen

        /// <summary>
        /// Objekt löschen
        /// </summary>
        public override void Dispose()
        {
            // The base call runs the base class's own disposed flag and finalizer suppression;
            // this class then sets its separate flag, and neither step frees any further object.
            base.Dispose();
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        /// <param name="disposing">Bool disposing</param>
        private void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls, or a finalizer run after Dispose, do nothing.
            if (_Disposed)
                return;

            //Erst eigene (unmanaged) dann manualy managed Ressourcen löschen

            _Disposed = true;
        }

        /// <summary>
        /// Destructor
        /// </summary>
         ~NFFileSystemImportProvider()
        {
            // Dispose suppresses finalization, so this runs only for instances that were never
            // disposed.
            this.Dispose(false);
        }

        #endregion //Überschreibungen

        #region Private Methoden

        
        /// <summary>
        /// Ordnerstruktur zu einer Akte hinzufügen
        /// </summary>
        /// <param name="ParentFolder"></param>
        /// <param name="ParentNode"></param>
        private void BuildStructureRecursive(string ParentFolder, NFStructureNode ParentNode)
        {
            try
            {
                // Only immediate subfolders are listed, and the recursive call goes deeper; if
                // listing fails, the catch at the end records the error and the whole subtree of
                // ParentFolder is skipped.
                ZlpDirectoryInfo[] aDirs = ZlpIOHelper.GetDirectories(ParentFolder, "*", System.IO.SearchOption.TopDirectoryOnly);
                foreach (ZlpDirectoryInfo di in aDirs)
                {
                    // Splitting on both separator kinds and dropping empty entries makes the last
                    // token the folder's own name even if the path ends with a separator, e.g.
                    // "C:\Data\_Auto\" gives "C:", "Data", "_Auto".
                    string[] aFolderTokens = di.FullName.Split(new char[] { ZlpPathHelper.DirectorySeparatorChar, ZlpPathHelper.AltDirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
                    // A folder whose name matches one of these five reserved names, ignoring case,
                    // is skipped together with everything below it; a path that yields no tokens
                    // is not filtered.
                    if (!aFolderTokens.Any() || (
                        !aFolderTokens.Last().Equals("_Volltextindex", StringComparison.InvariantCultureIgnoreCase)
                        && !aFolderTokens.Last().Equals("_Auto", StringComparison.InvariantCultureIgnoreCase)
                        && !aFolderTokens.Last().Equals("_Dateien", StringComparison.InvariantCultureIgnoreCase)
                        && !aFolderTokens.Last().Equals("_Eingang", StringComparison.InvariantCultureIgnoreCase)
                        && !aFolderTokens.Last().Equals("_Arbeitsbereich", StringComparison.InvariantCultureIgnoreCase)
                        ))
                    {
                        // The OperationCanceledException thrown here is caught by this method's
                        // own outer catch, recorded as a message, and ends this folder's loop;
                        // each caller's loop then reaches the same check on its next folder.
                        CancelToken.ThrowIfCancellationRequested();

                        ZlpDirectoryInfo fsDir = null;
                        try
                        {
                            //FolderInfo ermitteln
                            fsDir = new ZlpDirectoryInfo(di);
                            // Refresh loads the folder's attributes so LastWriteTime can be read
                            // below; a failure skips only this folder and its subtree, not its
                            // siblings.
                            fsDir.Refresh();

                        }
                        catch (System.Exception e)
                        {
                            _ErrorMessages.Add(NFDebugTools.GetExceptionMessage(e, true, true, true));
                            continue;
                        }

                        // _ProjectGuid must already hold the target project's id, because Execute
                        // sets it before the first call.
                        NFStructureNode oNode = NFStructureNode.GetInstance(_ProjectGuid);

                        // The title is the folder's own name, the last segment of its full path.
                        oNode.Title = di.FullName.Split(ZlpPathHelper.AltDirectorySeparatorChar, ZlpPathHelper.DirectorySeparatorChar).Last();
                        oNode.ReferencedOn = fsDir.LastWriteTime;

                        // Each child receives clones of its parent's relation columns, so the
                        // columns given to the root folder in Execute carry down to every level of
                        // the tree.
                        foreach (NFRelationColumn rc in ParentNode.RelationColumns)
                        {
                            oNode.AddRelationColumn(rc.CreateClone(false, true, true, true) as NFRelationColumn);
                        }


                        ParentNode.AddChild(oNode);

                        //Eine leere Annotation
                        NFAnnotation oAnnotation = NFAnnotation.GetInstance(_ProjectGuid);
                        // Every empty annotation uses the default editor content that Execute
                        // fetches once per run.
                        oAnnotation.ContentText = _EmptyAnnotationContentText;
                        oNode.AddAnnotation(oAnnotation);

                        // This title tag matches the ones Execute builds for the root project and
                        // root folder: type String, sort index 0, and the localized row label
                        // followed by " 1".
                        NFTag oTitleTag = NFTag.GetInstance(_ProjectGuid);
                        oTitleTag.Type = "String";
                        oTitleTag.Name = "$NF_RelationRowTitle";
                        oTitleTag.SortIndex = 0;
                        oTitleTag.ValueString = Elvobex.Tools.Strings.NFRelationRowViewModel_NFRelationRowViewModel_Zeile_ + " 1";

                        oNode.AddTag(oTitleTag);
                        
                        //Dateien
                        AddFiles(di.FullName, oNode);

                        //Rekursiv verarbeiten
                        this.BuildStructureRecursive(di.FullName, oNode);
                    }
                }


            }
            catch (System.Exception e)
            {
                _ErrorMessages.Add(NFDebugTools.GetExceptionMessage(e, true, true, true));
            }

        }


        /// <summary>
        /// Alle Dateien zum Projekt hinzufügen
        /// </summary>
        /// <param name="Folder"></param>
        /// <param name="ParentNode"></param>
        private void AddFiles(string Folder, NFStructureNode ParentNode)
        {
            // When this flag is off, no files are imported at all and only folder nodes are built.
            if (!_ImportDefinition.FilesystemFilesAsListItems)
                return;

            try
            {
                ZlpDirectoryInfo item = null;
                try
                {
                    // Opening and refreshing the folder first means an inaccessible folder is
                    // recorded once and all its files are skipped.
                    item = new ZlpDirectoryInfo(Folder);
                    item.Refresh();
                }
                catch (System.Exception e)
                {
                    _ErrorMessages.Add(NFDebugTools.GetExceptionMessage(e, true, true, true));
                    return;
                }
                

                #region Importfiles

                // Lists only the files directly in Folder; subfolder files come from the recursive
                // calls.
                ZlpFileInfo[] aFiles = ZlpIOHelper.GetFiles(Folder, "*.*", System.IO.SearchOption.TopDirectoryOnly);
                // .nfdat files are skipped only when Folder equals SourceUri, compared as plain
                // strings ignoring case, so they are still imported from subfolders.
                foreach (ZlpFileInfo fi in aFiles)
                {
                    //.nfdat Dateien hier nicht zulassen
                    if (Folder.Equals(this._ImportDefinition.SourceUri, StringComparison.InvariantCultureIgnoreCase) &&
                       fi.FullName.ToLower().EndsWith(".nfdat")
                        
                        )
                        continue;

                    // A cancellation thrown here is caught at the end of this method, so the
                    // remaining files of this folder are dropped and one message is recorded.
                    CancelToken.ThrowIfCancellationRequested();


                    ZlpFileInfo zlpFI = null;

                    //FolderInfo ermitteln
                    try
                    {
                        zlpFI = new ZlpFileInfo(fi);
                        // If a single file cannot be refreshed, its path and the error go into the
                        // message list and the loop moves on to the next file.
                        zlpFI.Refresh();

                    }
                    catch (System.Exception e)
                    {
                        _ErrorMessages.Add(string.Format("Fehler bei Zugriff auf die Import-Datei\n\n{0}\n\n{1}", fi, NFDebugTools.GetExceptionMessage(e, true, true, true)));
                        continue;
                    }

                    // Each file becomes a list item titled with its name, dated by its last write
                    // time, and with the category "$FILE:" followed by its extension.
                    NFListItem oListItem = NFListItem.GetInstance(_ProjectGuid);

                    oListItem.Title = zlpFI.Name;
                    oListItem.ReferencedOn = zlpFI.LastWriteTime;
                    oListItem.Category = $"$FILE:{zlpFI.Extension}";

                    // The list item and its empty annotation are added even when
                    // FilesystemImportFiles is off; only the document, upload and attachment below
                    // depend on that flag.
                    ParentNode.AddListItem(oListItem);

                    //Eine leere Annotation
                    NFAnnotation oAnnotation = NFAnnotation.GetInstance(_ProjectGuid);
                    oAnnotation.ContentText = _EmptyAnnotationContentText;
                    oListItem.AddAnnotation(oAnnotation);


                    //Dateien selbst hinzufügen
                    if (_ImportDefinition.FilesystemImportFiles)
                    {

                        // Without a known project, the upload gets an empty project id, an empty
                        // workspace path, and files not kept in the filesystem.
                        NFDocument oDocument = null;
                        Guid projectId = Guid.Empty;
                        string fwPath = "";
                        bool inFS = false;
                        if (this._Project != null)
                        {
                            projectId = this._Project.Id;
                            fwPath = this._Project.FileWorkspacePath;
                            inFS = this._Project.FilesInFilesystem;
                        }
                        // relPath stays SourceUri unless a project is known and its workspace path
                        // differs from SourceUri; in that case it becomes the parent of the source
                        // folder.
                        string relPath = _ImportDefinition.SourceUri;
                        if (this._Project != null && !_ImportDefinition.SourceUri.Equals(this._Project.FileWorkspacePath, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Removing one trailing backslash lets the search below find the
                            // separator before the source folder's own name.
                            if (relPath.EndsWith("\\"))
                            {
                                relPath = relPath.Substring(0, relPath.Length - 1);
                            }
                            // Only backslashes are searched, e.g. "D:\Import\Akte\" becomes
                            // "D:\Import\Akte" and then "D:\Import"; if the only backslash is at
                            // index 0, or there is none, relPath keeps its value.
                            var nextBackslash = relPath.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase);
                            if (nextBackslash > 0)
                            {
                                relPath = relPath.Substring(0, nextBackslash);
                            }
                        }
                        // The file is built from the refreshed info, the filesystem flag and
                        // relPath.
                        NFFile oFile = NFFile.GetInstance(zlpFI, true, inFS, relPath);
                        // In filesystem mode the file, and below the document, are tied to the
                        // project being imported into.
                        if (inFS)
                        {
                            oFile.MyProjectId = this._ProjectGuid;
                        }

                        oDocument = NFDocument.GetInstance();
                        oDocument.Title = zlpFI.Name;
                        if (inFS)
                        {
                            oDocument.MyProjectId = this._ProjectGuid;
                        }
                        
                        oDocument.AddFile(oFile);

                        // For a repository with a single project file, when the source is not the
                        // workspace itself, the first file name gets an "_Auto" folder prefix,
                        // e.g. "a.pdf" becomes "_Auto\a.pdf"; a folder with that name is skipped
                        // by the folder walk.
                        if (this._Project != null && this._ImportManager.Repository.SingleProjectFile &&
                            !_ImportDefinition.SourceUri.Equals(this._Project.FileWorkspacePath, StringComparison.InvariantCultureIgnoreCase) &&
                            oDocument.Files.Count > 0                            )
                        {
                            oDocument.Files[0].Name = ZlpPathHelper.Combine("_Auto", oDocument.Files[0].Name);
                        }


                        //Dokument oListItem als Anhang hinzufügen (auch, wenn in FS)
                        NFAttachment oAttachment = NFAttachment.GetInstance(_ProjectGuid, oDocument.Id);
                        // The attachment links the list item to the new document by its id, using
                        // the FileSystem type and the FileDocument target.
                        oAttachment.AttachmentType = (int)NFAttachmentType.FileSystem;
                        oAttachment.TargetType = (int)NFAttachmentTargetType.FileDocument;
                        oListItem.AddAttachment(oAttachment);

                        // The id is recorded before the upload, so it stays in NewDocumentGuids
                        // even if the upload or save then throws. Such an exception ends this
                        // folder's file loop through the catch below. The upload overwrites
                        // existing data and uses fwPath as its base path, and SaveDocument runs
                        // after it.
                        _ImportDefinition.NewDocumentGuids.Add(oDocument.Id);
                        ((INFController)this._ImportManager).DocumentService.Upload(_ImportDefinition.EnginePostfix, _ImportDefinition.RepositoryGuid, projectId, oDocument,
                            OverWrite: true, FilesytemBasePath: fwPath);

                        ((INFController)this._ImportManager).RepositoryService.SaveDocument(_ImportDefinition.EnginePostfix, _ImportDefinition.RepositoryGuid, oDocument, false, false);


                    }


                }

                #endregion


            }
            catch (System.Exception e)
            {
                // List items already attached stay in the tree when a later file fails; only the
                // rest of this folder's files are lost.
                _ErrorMessages.Add(NFDebugTools.GetExceptionMessage(e, true, true, true));
            }

        }

        #endregion //Private Methoden

        #region Öffentliche Methoden

        /// <summary>
        /// Only passes through to the base implementation.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }


        /// <summary>
        /// Projektdaten aus dem Verzeichnis generieren
        /// </summary>
        /// <param name="ImportDefinition"></param>
        /// <returns></returns>
        public NFImportResult Execute(NFImportDefinition ImportDefinition, out NFProject RootProject, out NFStructureNode RootStructureNode)
        {
            #region Variablen

            // All per-run state is reset, so the same provider can run Execute again; _ProjectGuid
            // is set in each branch below before it is used.
            _RootProject = null;
            _RootStructureNode = null;
            RootProject = null;
            RootStructureNode = null;
            _ImportDefinition = ImportDefinition;
            _ErrorMessages.Clear();
            _Project = null;
            // The result starts as Ok. Only an exception or a missing target turns it into Error;
            // collected messages alone leave it Ok.
            NFImportResult oImportResult = new NFImportResult()
             {
                 ResultCode = NFImportResultCode.Ok,
                 SourceUri = ImportDefinition.SourceUri
             };

            #endregion //Variablen

            try
            {
                // Fetched first, because every annotation created in this run uses this content.
                _EmptyAnnotationContentText = this._ImportManager.RichTextManager.GetDefaultContentForTexteditor();
                // If SourceUri is not an existing directory, nothing is built and the result stays
                // Ok with both outputs null and no message.
                if (ZlpIOHelper.DirectoryExists(ImportDefinition.SourceUri))
                {
                    #region Quelle ist ein Directory
                    

                    //Dateiinfo für das Verzeichnis ermitteln
                    //Synchrone Variante funktioniert mit DirectoryInfo.Exists nicht!
                    ZlpDirectoryInfo fsDir = null;
                    try
                    {
                        //FolderInfo ermitteln
                        fsDir = new ZlpDirectoryInfo(ImportDefinition.SourceUri);
                        // A failure here returns Error at once, with both out parameters still
                        // null and no node created.
                        fsDir.Refresh();
                    }
                    catch (System.Exception e)
                    {
                        oImportResult.ResultCode = NFImportResultCode.Error;
                        oImportResult.ErrorMessage = NFDebugTools.GetExceptionMessage(e, true, true, true);
                        return oImportResult;
                    }

                    //Rekursiv die Verzeichnisse auslesen und Akten anlegen
                    NFStructureNode oLastFolder = null;

                    //Neues Projekt eröffnen, da nicht in ein vorhandenes Projekt importiert wird
                    if (ImportDefinition.CreateNewProject)
                    {
                        // Filesystem storage is turned on if either definition flag is set, and
                        // only then does FilesBasePath become the workspace path that AddFiles
                        // uses for uploads.
                        _RootProject = NFProject.GetInstance();
                        _RootProject.Title = ImportDefinition.ProjectTitle;
                        _RootProject.FilesInFilesystem = ImportDefinition.FileStoreFilesystem || ImportDefinition.SaveInFilesystem;
                        if (ImportDefinition.FileStoreFilesystem || ImportDefinition.SaveInFilesystem)
                        {
                            _RootProject.FileWorkspacePath = ImportDefinition.FilesBasePath;
                        }

                        // Setting both fields here lets AddFiles and the recursion attach their
                        // nodes and files to the new project.
                        _ProjectGuid = _RootProject.Id;
                        _Project = _RootProject;

                        // This single "Standard" column is cloned onto the root folder and,
                        // through the recursion, onto every folder node below it.
                        NFRelationColumn oRowStandardColumn = NFRelationColumn.GetInstance(_ProjectGuid, NFRelationColumnType.Standard);
                        oRowStandardColumn.Title = "Standard";
                        oRowStandardColumn.Category = "RelationColumn_Standard";

                        NFAnnotation oAnnotation1 = NFAnnotation.GetInstance(_ProjectGuid);
                        oAnnotation1.ContentText = _EmptyAnnotationContentText;
                        oRowStandardColumn.AddAnnotation(oAnnotation1);


                        _RootProject.AddRelationColumn(oRowStandardColumn);

                        //Technische Daten: Leere Annotation hinzufügen
                        NFAnnotation oAnnotation = NFAnnotation.GetInstance(_ProjectGuid);
                        oAnnotation.ContentText = _EmptyAnnotationContentText;
                        _RootProject.AddAnnotation(oAnnotation);

                        NFTag oTitleTag = NFTag.GetInstance(_ProjectGuid);
                        oTitleTag.Type = "String";
                        oTitleTag.Name = "$NF_RelationRowTitle";
                        oTitleTag.SortIndex = 0;
                        oTitleTag.ValueString = Elvobex.Tools.Strings.NFRelationRowViewModel_NFRelationRowViewModel_Zeile_ + " 1";

                        _RootProject.AddTag(oTitleTag);


                        // The new project is written back into the definition, so the caller can
                        // also reach it there.
                        ImportDefinition.TargetProject = _RootProject;

                        NFStructureNode oFolder = NFStructureNode.GetInstance(_ProjectGuid);

                        oFolder.Title = ImportDefinition.SourceUri.Split(ZlpPathHelper.AltDirectorySeparatorChar, ZlpPathHelper.DirectorySeparatorChar).Last();
                        oFolder.ReferencedOn = fsDir.LastWriteTime;

                        //Eine leere Annotation
                        NFAnnotation oAnnotation3 = NFAnnotation.GetInstance(_ProjectGuid);
                        oAnnotation3.ContentText = _EmptyAnnotationContentText;
                        oFolder.AddAnnotation(oAnnotation3);

                        foreach (NFRelationColumn rc in _RootProject.RelationColumns)
                        {
                            oFolder.AddRelationColumn(rc.CreateClone(false, true, true, true) as NFRelationColumn);
                        }
                        NFTag oRowTitleTag = NFTag.GetInstance(_ProjectGuid);
                        oRowTitleTag.Type = "String";
                        oRowTitleTag.Name = "$NF_RelationRowTitle";
                        oRowTitleTag.SortIndex = 0;
                        oRowTitleTag.ValueString = Elvobex.Tools.Strings.NFRelationRowViewModel_NFRelationRowViewModel_Zeile_ + " 1";

                        oFolder.AddTag(oRowTitleTag);
                        
                        // In this branch _RootStructureNode stays null, and the caller receives
                        // the tree through RootProject.
                        _RootProject.AddRootNode(oFolder);

                        oLastFolder = oFolder;

                        AddFiles(ImportDefinition.SourceUri, oFolder);
                    }
                    else
                    {
                        // The folder built here is not added to the target project in this method;
                        // the caller receives it only through RootStructureNode, and RootProject
                        // stays null.
                        if (ImportDefinition.TargetProject != null)
                        {
                            //In eine Akten importieren
                            _Project = ImportDefinition.TargetProject;

                            NFStructureNode oFolder = NFStructureNode.GetInstance(ImportDefinition.TargetProject.Id);

                            oFolder.Title = ImportDefinition.SourceUri.Split(ZlpPathHelper.AltDirectorySeparatorChar, ZlpPathHelper.DirectorySeparatorChar).Last();
                            oFolder.ReferencedOn = fsDir.LastWriteTime;

                            foreach (NFRelationColumn rc in ImportDefinition.TargetProject.RelationColumns)
                            {
                                oFolder.AddRelationColumn(rc.CreateClone(false, true, true, true) as NFRelationColumn);
                            }
                            //Eine leere Annotation
                            NFAnnotation oAnnotation = NFAnnotation.GetInstance(ImportDefinition.TargetProject.Id);
                            oAnnotation.ContentText = _EmptyAnnotationContentText;
                            oFolder.AddAnnotation(oAnnotation);
                            NFTag oRowTitleTag = NFTag.GetInstance(ImportDefinition.TargetProject.Id);
                            oRowTitleTag.Type = "String";
                            oRowTitleTag.Name = "$NF_RelationRowTitle";
                            oRowTitleTag.SortIndex = 0;
                            oRowTitleTag.ValueString = Elvobex.Tools.Strings.NFRelationRowViewModel_NFRelationRowViewModel_Zeile_ + " 1";

                            oFolder.AddTag(oRowTitleTag);

                            _RootStructureNode = oFolder;
                            // Taking _ProjectGuid from the new node gives all descendants and
                            // files the same project id.
                            _ProjectGuid = _RootStructureNode.MyProjectId;

                            oLastFolder = oFolder;

                            AddFiles(ImportDefinition.SourceUri, oFolder);
                        }
                        else if (ImportDefinition.TargetStructureNode != null)
                        {

                            // The owning project is loaded by the node's project id, so AddFiles
                            // can read its workspace path and filesystem flag.
                            _Project = this._ImportManager.RepositoryService.GetProject(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid,
                                                                                        ImportDefinition.TargetStructureNode.MyProjectId, 
                                                                                        false, false, false, false, false, false, false);

                            NFStructureNode oFolder = NFStructureNode.GetInstance(ImportDefinition.TargetStructureNode.MyProjectId);

                            oFolder.Title = ImportDefinition.SourceUri.Split(ZlpPathHelper.AltDirectorySeparatorChar, ZlpPathHelper.DirectorySeparatorChar).Last();
                            oFolder.ReferencedOn = fsDir.LastWriteTime;

                            // Here the columns are cloned from the target node, not from its
                            // project.
                            foreach (NFRelationColumn rc in ImportDefinition.TargetStructureNode.RelationColumns)
                            {
                                oFolder.AddRelationColumn(rc.CreateClone(false, true, true, true) as NFRelationColumn);
                            }
                            //Eine leere Annotation
                            NFAnnotation oAnnotation = NFAnnotation.GetInstance(ImportDefinition.TargetStructureNode.MyProjectId);
                            oAnnotation.ContentText = _EmptyAnnotationContentText;
                            oFolder.AddAnnotation(oAnnotation);

                            NFTag oRowTitleTag = NFTag.GetInstance(ImportDefinition.TargetStructureNode.MyProjectId);
                            oRowTitleTag.Type = "String";
                            oRowTitleTag.Name = "$NF_RelationRowTitle";
                            oRowTitleTag.SortIndex = 0;
                            oRowTitleTag.ValueString = Elvobex.Tools.Strings.NFRelationRowViewModel_NFRelationRowViewModel_Zeile_ + " 1";

                            oFolder.AddTag(oRowTitleTag);

                            _RootStructureNode = oFolder;
                            _ProjectGuid = _RootStructureNode.MyProjectId;

                            oLastFolder = oFolder;

                            AddFiles(ImportDefinition.SourceUri, oFolder);
                        }
                        else
                        {
                            // Neither a new project nor a target was given, so nothing is built
                            // and the result reports Error with code -1.
                            oImportResult.ResultCode = NFImportResultCode.Error;
                            oImportResult.ErrorCode = -1;
                            oImportResult.ErrorMessage = "Invalid parent node";
                            return oImportResult;
                        }
                    }

                    // Unlike the checks inside the recursion, a cancellation here reaches the
                    // outer catch and yields an Error result. The walk that follows starts at the
                    // root folder just prepared.
                    CancelToken.ThrowIfCancellationRequested();

                    //Projektstruktur aufbauen
                    BuildStructureRecursive(ImportDefinition.SourceUri, oLastFolder);

                    #endregion

                }

                // The out parameters are set only when this point is reached; an early return or
                // an exception leaves both null.
                RootProject = _RootProject;
                RootStructureNode = _RootStructureNode;

                // Each message is followed by a newline, e.g. messages "A" and "B" give "A" +
                // NewLine + "B" + NewLine; the result code stays Ok.
                if (_ErrorMessages.Count > 0)
                {
                    foreach (string msg in _ErrorMessages)
                    {
                        oImportResult.ErrorMessage += msg;
                        oImportResult.ErrorMessage += System.Environment.NewLine;
                    }
                }

            }
            catch (System.Exception e)
            {
                // Any exception not handled further down, including a cancellation at the check
                // before the walk, replaces the result with Error and this single message.
                oImportResult.ResultCode = NFImportResultCode.Error;
                oImportResult.ErrorMessage = NFDebugTools.GetExceptionMessage(e, true, true, true);
            }

            return oImportResult;
        }

        #endregion //Öffentliche Methoden
    }

}
