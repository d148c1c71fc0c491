/*
 * Imports an .nfx archive, which is a zip file, and saves its contents into a repository. Execute
 * extracts the JSON parts and a nested files.zip into the temp directory, then deserializes either
 * a whole project or a substructure, plus a list of documents. Depending on the import definition,
 * it then assigns new ids to that graph. Each re-keying pass fills the shared _OldNewGuidMap
 * through CreateNewIds, rewrites internal links with UpdateLinkIds, and then runs an
 * NFObjectGraphParser whose DomainObjectParsed event calls the hyperlink handler. That handler
 * reads the same map, so the map must be filled before the parse starts. Documents are then saved,
 * and their files are uploaded from the extracted folder; the new root project or structure node
 * is returned through out parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using Microsoft.Practices.Prism;
using Elvobex.Tools;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Ionic.Zip;
using ZetaLongPaths;
using Newtonsoft.Json;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    /// <summary>
    /// Provider for the .nfx format; it keeps one id map per instance, so one instance should run
    /// one Execute at a time.
    /// </summary>
    [Serializable]
    public class NFNfxImportProvider : NFImportProvider, INFImportProvider, IDisposable
    {
        /// <summary>
        /// Set by Dispose(bool) whether it is reached from Dispose or from the finalizer.
        /// </summary>
        private bool _Disposed;
        /// <summary>
        /// Maps each id read from the archive to the id CreateNewIds gave it; the hyperlink handler
        /// reads it during a parse, and it is cleared before and after every re-keying pass so
        /// pairs from one pass never reach the next.
        /// </summary>
        private Dictionary<Guid, Guid> _OldNewGuidMap;

        /// <summary>
        /// The map starts empty and is filled only during Execute.
        /// </summary>
        public NFNfxImportProvider(INFImportManager ImportManager) : base(ImportManager) 
        {
            _OldNewGuidMap = new Dictionary<Guid, Guid>();
        }

        #region Dispose
        /// <summary>
        /// Releases the base first, then marks this instance disposed and suppresses finalization,
        /// so the finalizer's Dispose(false) does not also run.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag ends up true whether or not it was already set, so repeated calls have no
        /// further effect.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }

            _Disposed = true;
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~NFNfxImportProvider()
        {
            Dispose(false);
        }
        #endregion

        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Resolves both paths to full form and checks containment by prefix; the base gets exactly
        /// one trailing backslash, so a sibling such as C:\Temp\_NfUploadX does not match
        /// C:\Temp\_NfUpload\. For example, entry "a/b.txt" becomes C:\Temp\_NfUpload\a\b.txt and
        /// is accepted, while "../x.txt" resolves to C:\Temp\x.txt and is rejected. The comparison
        /// ignores case.
        /// </summary>
        private static bool IsPathInsideFolder(string folder, string entryName)
        {
            string basePath = ZlpPathHelper.GetFullPath(folder).TrimEnd('\\', '/') + "\\";
            string targetPath = ZlpPathHelper.GetFullPath(ZlpPathHelper.Combine(folder, entryName.Replace('/', '\\')));

            return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Called by the graph parser once for each domain object it visits, and rewrites the ids
        /// inside hyperlinks through _OldNewGuidMap. The cancellation check throws out of Parse, so
        /// a cancel aborts in the middle of a graph and ends in Execute's catch.
        /// </summary>
        private void ParserHyperlinkMigration_DomainObjectParsed(object sender, NFDomainObjectParsedEventArgs e)
        {
            CancelToken.ThrowIfCancellationRequested();

            // Only annotations, structure nodes and list items are touched; every other object
            // type passes through unchanged.
            switch ((NFDomainObjectType)e.DomainObject.DomainObjectType)
            {
                case NFDomainObjectType.Annotation:

                    NFAnnotation nfAnnotation = e.DomainObject as NFAnnotation;

                    if ((nfAnnotation != null))
                    {
                        // Annotations whose logical type is RepositorySyncEvent are left exactly
                        // as read.
                        if (nfAnnotation.LogicalType == NFObjectType.RepositorySyncEvent)
                        {
                            break;
                        }

                        // Only content in one of the two RTF MIME formats is handed to the rich
                        // text manager, compared without case; annotations in any other format
                        // keep their text.
                        if (nfAnnotation.ContentTextMimeFormat.Equals("application/nfrtf", StringComparison.InvariantCultureIgnoreCase)
                            || nfAnnotation.ContentTextMimeFormat.Equals("application/rtf", StringComparison.InvariantCultureIgnoreCase)
                            )
                        {
                            nfAnnotation.ContentText = _ImportManager.RichTextManager.RefreshGuidsInHyperlinks(nfAnnotation.ContentText,
                                                            this._ImportDefinition.EnginePostfix, this._ImportManager.Repository, _OldNewGuidMap);
                        }
                    }

                    break;

                case NFDomainObjectType.StructureNode:

                    NFStructureNode nfStructureNode = e.DomainObject as NFStructureNode;

                    if (nfStructureNode != null)
                    {
                        // Only nodes flagged as hyperlinks have their Hyperlink string rewritten;
                        // plain nodes are skipped.
                        if (nfStructureNode.IsHyperlink)
                        {
                            nfStructureNode.Hyperlink = NFHyperlinkTools.RefreshGuidsInHyperlink(nfStructureNode.Hyperlink,
                                                            this._ImportDefinition.EnginePostfix, this._ImportManager.Repository, _OldNewGuidMap);
                        }
                    }

                    break;

                case NFDomainObjectType.ListItem:

                    NFListItem nfListItem = e.DomainObject as NFListItem;

                    if (nfListItem != null)
                    {
                        // Same rule as for structure nodes: only list items flagged as hyperlinks
                        // are rewritten.
                        if (nfListItem.IsHyperlink)
                        {
                            nfListItem.Hyperlink = NFHyperlinkTools.RefreshGuidsInHyperlink(nfListItem.Hyperlink,
                                                            this._ImportDefinition.EnginePostfix, this._ImportManager.Repository, _OldNewGuidMap);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// With CreateNewProject set, RootProject is filled; otherwise RootStructureNode is filled
        /// when a target node or target project is given, and with neither target both outputs stay
        /// null. Failures do not throw: they set ResultCode to Error, and exceptions are turned
        /// into ErrorMessage.
        /// </summary>
        public NFImportResult Execute(NFImportDefinition ImportDefinition, out NFProject RootProject, out NFStructureNode RootStructureNode)
        {
            NFImportResult res;

            // The outputs start as null so that an early return or a caught exception hands back
            // no half-built graph.
            _RootProject = null;
            _RootStructureNode = null;

            RootProject = null;
            RootStructureNode = null;

            // Stored in the field because the hyperlink handler reads EnginePostfix from it during
            // parsing.
            _ImportDefinition = ImportDefinition;

            // These flags record which archive parts were found; projectDataAvailable also decides
            // later whether the project file or the substructure file is read.
            bool projectDataAvailable = false;
            bool documentDataAvailable = false;
            bool filesAvailable = false;

            NFProject project = null;
            NFStructureNode substructure = null;

            // Id of the project that the documents are saved and uploaded under; it stays
            // Guid.Empty when no branch below sets it, for example an import into an existing
            // target with neither target given.
            Guid targetId = Guid.Empty;

            res = new NFImportResult();

            // Starts as success, as in the other providers: each failure below sets Error, and the import manager
            // saves only what an Ok result hands it.
            res.ResultCode = NFImportResultCode.Ok;
            res.SourceUri = ImportDefinition.SourceUri;

            try
            {
                // Fixed names in the shared temp directory, matching the entry names that Extract
                // writes there, so these paths point at the freshly extracted files.
                string projectDataPath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "projectdata.json");
                string substructureDataPath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "substructuredata.json");
                string documentDataPath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "documentdata.json");
                string fileDataPath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "files.zip");

                this._ImportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(Strings.NFNfxExportProvider_Execute__Vorbereiten_);

                // Stale copies from an earlier run are removed first; otherwise the substructure
                // branch or the document stage could read a file that this archive never
                // contained.
                if (ZlpIOHelper.FileExists(projectDataPath))
                {
                    ZlpIOHelper.DeleteFile(projectDataPath);
                }

                if (ZlpIOHelper.FileExists(substructureDataPath))
                {
                    ZlpIOHelper.DeleteFile(substructureDataPath);
                }

                if (ZlpIOHelper.FileExists(documentDataPath))
                {
                    ZlpIOHelper.DeleteFile(documentDataPath);
                }

                if (ZlpIOHelper.FileExists(fileDataPath))
                {
                    ZlpIOHelper.DeleteFile(fileDataPath);
                }

                this._ImportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(Strings.NFNfxImportProvider_Execute__Anlegen_des_tempor_ren_Upload_Ordners);

                // The upload folder is recreated empty so that the later file-name lookups only
                // find files from this archive.
                string tempUploadFolder = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "_NfUpload");

                if (ZlpIOHelper.DirectoryExists(tempUploadFolder))
                {
                    ZlpIOHelper.DeleteDirectory(tempUploadFolder, true);
                }

                ZlpIOHelper.CreateDirectory(tempUploadFolder);

                CancelToken.ThrowIfCancellationRequested();
                this._ImportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(Strings.NFNfxImportProvider_Execute__1__Extrahieren_der_Nfx_Datei);

                // Entry names are decoded as UTF-8.
                var readOptions = new ReadOptions
                {
                    Encoding = Encoding.UTF8
                };

                using (ZipFile nfxFile = ZipFile.Read(ImportDefinition.SourceUri, readOptions))
                {
                    // projectdata.json wins when both JSON parts exist. When neither exists, the
                    // method returns Error with no message, and the temp cleanup below is skipped.
                    if (nfxFile.EntryFileNames.Contains("projectdata.json"))
                    {
                        nfxFile["projectdata.json"].Extract(ZlpPathHelper.GetTempDirectoryPath(), ExtractExistingFileAction.OverwriteSilently);
                        projectDataAvailable = true;
                    }
                    else if (nfxFile.EntryFileNames.Contains("substructuredata.json"))
                    {
                        nfxFile["substructuredata.json"].Extract(ZlpPathHelper.GetTempDirectoryPath(), ExtractExistingFileAction.OverwriteSilently);
                    }
                    else
                    {
                        res.ResultCode = NFImportResultCode.Error;
                        return res;
                    }

                    CancelToken.ThrowIfCancellationRequested();

                    // Document data is optional; without it the import ends after the project or
                    // structure stage.
                    if (nfxFile.EntryFileNames.Contains("documentdata.json"))
                    {
                        nfxFile["documentdata.json"].Extract(ZlpPathHelper.GetTempDirectoryPath(), ExtractExistingFileAction.OverwriteSilently);
                        documentDataAvailable = true;
                    }

                    CancelToken.ThrowIfCancellationRequested();

                    // files.zip is a nested archive; it is first written to fileDataPath and then
                    // unpacked entry by entry into the upload folder.
                    if (nfxFile.EntryFileNames.Contains("files.zip"))
                    {
                        this._ImportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(Strings.NFNfxImportProvider_Execute__Extrahieren_der_Dateitr_ger_____);

                        nfxFile["files.zip"].Extract(ZlpPathHelper.GetTempDirectoryPath(), ExtractExistingFileAction.OverwriteSilently);

                        using (ZipFile zipFile = ZipFile.Read(fileDataPath, readOptions))
                        {
                            foreach (string zipEntryFileName in zipFile.EntryFileNames)
                            {
                                CancelToken.ThrowIfCancellationRequested();

                                // An entry that fails to extract is passed over; its file is then
                                // not found by the lookup later, so that NFFile is not given a
                                // checked-out name.
                                try
                                {
                                    // Entries whose resolved path would land outside the upload
                                    // folder are skipped and never written.
                                    if (!IsPathInsideFolder(tempUploadFolder, zipEntryFileName))
                                    {
                                        continue;
                                    }

                                    zipFile[zipEntryFileName].Extract(tempUploadFolder, ExtractExistingFileAction.OverwriteSilently);
                                    // One dot per extracted entry is appended to the protocol as
                                    // progress.
                                    this._ImportManager.EventAggregator.GetEvent<NFProtocolAppendTextEvent>().Publish(".");
                                }
                                catch (Exception)
                                {
                                    // Ignore for now 
                                }
                            }
                        }

                        // Set as soon as files.zip existed, even if no entry could be extracted.
                        filesAvailable = true;
                    }
                }

                JsonSerializer serializer = new JsonSerializer();

                // Dates are read through the ISO 8601 converter.
                serializer.Converters.Add(new Newtonsoft.Json.Converters.IsoDateTimeConverter());
                // Null values in the JSON are skipped, so those properties keep the values the
                // object was constructed with.
                serializer.NullValueHandling = NullValueHandling.Ignore;
                // Json.NET raises this event once for each object on the path from the failing
                // value up to the root; comparing CurrentObject with OriginalObject records each
                // error only once, at its origin. Handled = true lets deserialization go on, so a
                // partly read graph is still imported while the result says Error with code 100.
                // Messages pile up one per line.
                serializer.Error += ((Object Sender, Newtonsoft.Json.Serialization.ErrorEventArgs Args) =>
                {
                    if (Args.CurrentObject == Args.ErrorContext.OriginalObject)
                    {
                        res.ResultCode = NFImportResultCode.Error;
                        res.ErrorCode = 100;
                        res.ErrorMessage += Args.ErrorContext.Error.Message;
                        res.ErrorMessage += Environment.NewLine;
                    }

                    Args.ErrorContext.Handled = true;
                });

                CancelToken.ThrowIfCancellationRequested();
                this._ImportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(Strings.NFNfxImportProvider_Execute__Einlesen_der_Projekt_oder_Substrukturdaten);

                if (projectDataAvailable)
                {
                    // As with the documents further down, the deserialized root is reset to
                    // Unchanged after reading.
                    using (StreamReader textReader = new StreamReader(projectDataPath))
                    {
                        using (JsonReader jsonReader = new JsonTextReader(textReader))
                        {
                            project = serializer.Deserialize<NFProject>(jsonReader);
                            project.SetState(NFEntityState.Unchanged);
                        }
                    }
                }
                else
                {
                    using (StreamReader textReader = new StreamReader(substructureDataPath))
                    {
                        using (JsonReader jsonReader = new JsonTextReader(textReader))
                        {
                            substructure = serializer.Deserialize<NFStructureNode>(jsonReader);
                            substructure.SetState(NFEntityState.Unchanged);
                        }
                    }
                }

                CancelToken.ThrowIfCancellationRequested();
                this._ImportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(Strings.NFNfxImportProvider_Execute__Anpassen_der_Ids_und_Verweise);

                // First handle projects
                if (ImportDefinition.CreateNewProject)
                {
                    // A whole project from the archive becomes a new project.
                    if (projectDataAvailable)
                    {
                        if (!string.IsNullOrWhiteSpace(ImportDefinition.ProjectTitle))
                        {
                            project.Title = ImportDefinition.ProjectTitle;
                        }

                        // New ids are assigned only when storing in the repository and either new
                        // ids are requested or the archive's project id already exists there; a
                        // filesystem save keeps the archive's ids.
                        if (!ImportDefinition.SaveInFilesystem)
                        {
                            if (ImportDefinition.CreateNewGuids
                                || this._ImportManager.RepositoryService.DomainObjectExists(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid,
                                                                                            project.Id, NFDomainObjectType.Project))
                            {
                                // The archive id is kept so that the existing project can still be
                                // looked up after re-keying.
                                Guid oldProjectId = project.Id;

                                _OldNewGuidMap.Clear();
                                // CreateNewIds records every old-to-new pair in the map,
                                // UpdateLinkIds rewrites references inside the graph, and the
                                // parse then fixes the ids held in hyperlink text. Both later
                                // steps depend on the map being complete, so this order must stay.
                                project.CreateNewIds(Guid.Empty, _OldNewGuidMap);
                                project.UpdateLinkIds(_OldNewGuidMap);

                                if (this._ImportManager.RepositoryService.DomainObjectExists(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid,
                                                                                             oldProjectId, NFDomainObjectType.Project))
                                {
                                    NFProject existingProject = this._ImportManager.RepositoryService.GetProject(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid, oldProjectId,
                                                                                                                 false, false, false, false, false, false, false);

                                    if (existingProject != null)
                                    {
                                        // When the existing project has the same title, compared
                                        // after trimming and without case (for example "Plan " and
                                        // "plan"), a resource prefix is put before the imported
                                        // title so the two can be told apart.
                                        if (existingProject.Title.Trim().Equals(project.Title.Trim(), StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            project.Title = Strings.NFNfxImportProvider_Execute__Importierte_KOPIE__ + project.Title;
                                        }
                                    }
                                }

                                NFObjectGraphParser parser = new NFObjectGraphParser(false, false, false, true, -1);
                                parser.DomainObjectParsed += new EventHandler<NFDomainObjectParsedEventArgs>(ParserHyperlinkMigration_DomainObjectParsed);
                                parser.Parse(project);

                                _OldNewGuidMap.Clear();
                            }
                        }

                        // The archive's storage settings are reset; they are set again only when a
                        // filesystem store is requested, and the workspace folder is created if it
                        // is missing.
                        project.FileWorkspacePath = "";
                        project.FilesInFilesystem = false;

                        if (ImportDefinition.SaveInFilesystem || ImportDefinition.FileStoreFilesystem)
                        {
                            project.FileWorkspacePath = ImportDefinition.FilesBasePath;
                            project.FilesInFilesystem = true;

                            if (!string.IsNullOrWhiteSpace(project.FileWorkspacePath) && !ZlpIOHelper.DirectoryExists(project.FileWorkspacePath))
                            {
                                ZlpIOHelper.CreateDirectory(project.FileWorkspacePath);
                            }
                        }

                        RootProject = project;
                        targetId = RootProject.Id;
                    }
                    else
                    {
                        // A substructure cannot stand alone as a project, so a fresh project wraps
                        // it. Its title comes from the definition, or from the substructure when
                        // none is given, and it gets a "Standard" relation column. The
                        // substructure is re-keyed under the new project's id and becomes its root
                        // node.
                        RootProject = NFProject.GetInstance();
                        RootProject.Title = string.IsNullOrEmpty(ImportDefinition.ProjectTitle) ? substructure.Title : ImportDefinition.ProjectTitle;
                        // Taken from FileStoreFilesystem first, then forced to true below when
                        // SaveInFilesystem is set.
                        RootProject.FilesInFilesystem = ImportDefinition.FileStoreFilesystem;

                        if (ImportDefinition.SaveInFilesystem || ImportDefinition.FileStoreFilesystem)
                        {
                            RootProject.FileWorkspacePath = ImportDefinition.FilesBasePath;
                            RootProject.FilesInFilesystem = true;

                            if (!string.IsNullOrWhiteSpace(RootProject.FileWorkspacePath) && !ZlpIOHelper.DirectoryExists(RootProject.FileWorkspacePath))
                            {
                                ZlpIOHelper.CreateDirectory(RootProject.FileWorkspacePath);
                            }
                        }

                        NFRelationColumn newColumn = NFRelationColumn.GetInstance(RootProject.Id, NFRelationColumnType.ConceptContent);
                        newColumn.Title = "Standard";
                        newColumn.Category = "RelationColumn_Standard";
                        RootProject.AddRelationColumn(newColumn, -1);

                        _OldNewGuidMap.Clear();

                        substructure.CreateNewIds(RootProject.Id, _OldNewGuidMap);
                        substructure.UpdateLinkIds(_OldNewGuidMap);

                        NFObjectGraphParser parser = new NFObjectGraphParser(false, false, false, true, -1);
                        parser.DomainObjectParsed += new EventHandler<NFDomainObjectParsedEventArgs>(ParserHyperlinkMigration_DomainObjectParsed);
                        parser.Parse(substructure);

                        _OldNewGuidMap.Clear();

                        RootProject.AddRootNode(substructure, -1);
                        targetId = RootProject.Id;
                    }

                    // The type the request names (a copy "as template": a template); without one the project keeps its own.
                    int logicalType;
                    string category;
                    // The type is applied only when the definition supplies one.
                    if (ImportDefinition.ProjectType(out logicalType, out category))
                    {
                        RootProject.LogicalType = logicalType;
                        RootProject.Category = category;
                    }
                }
                else
                {
                    // Import into an existing target: a target structure node takes precedence
                    // over a target project. When neither is given, nothing is built here.
                    if (projectDataAvailable)
                    {
                        if (ImportDefinition.TargetStructureNode != null)
                        {
                            // The archived project is folded into a new node inside the target's
                            // project. The node takes the project's title and clones of its
                            // relation columns, and the project's root nodes are re-keyed under
                            // the target project id and moved beneath it.
                            RootStructureNode = NFStructureNode.GetInstance(ImportDefinition.TargetStructureNode.MyProjectId);
                            RootStructureNode.Title = project.Title;

                            foreach (NFRelationColumn relationColumn in project.RelationColumns)
                            {
                                RootStructureNode.AddRelationColumn(relationColumn.CreateClone(false, true, true, true) as NFRelationColumn, -1);
                            }

                            _OldNewGuidMap.Clear();

                            project.CreateNewIds(ImportDefinition.TargetStructureNode.MyProjectId, _OldNewGuidMap);
                            project.UpdateLinkIds(_OldNewGuidMap);

                            NFObjectGraphParser parser = new NFObjectGraphParser(false, false, false, true, -1);
                            parser.DomainObjectParsed += new EventHandler<NFDomainObjectParsedEventArgs>(ParserHyperlinkMigration_DomainObjectParsed);
                            parser.Parse(project);

                            _OldNewGuidMap.Clear();

                            foreach (NFStructureNode subRootNode in project.RootNodes)
                            {
                                // Every moved root node gets SortIndex 0 before being added.
                                subRootNode.SortIndex = 0;
                                RootStructureNode.AddChild(subRootNode, -1);
                            }

                            // Documents go under the project that contains the target node, not
                            // under the node itself.
                            targetId = ImportDefinition.TargetStructureNode.MyProjectId;
                        }
                        else if (ImportDefinition.TargetProject != null)
                        {
                            // Same folding as for a target node, except that the target project's
                            // own id is used as the owning project id.
                            RootStructureNode = NFStructureNode.GetInstance(ImportDefinition.TargetProject.Id);
                            RootStructureNode.Title = project.Title;

                            foreach (NFRelationColumn relationColumn in project.RelationColumns)
                            {
                                RootStructureNode.AddRelationColumn(relationColumn.CreateClone(false, true, true, true) as NFRelationColumn, -1);
                            }

                            _OldNewGuidMap.Clear();

                            project.CreateNewIds(ImportDefinition.TargetProject.Id, _OldNewGuidMap);
                            project.UpdateLinkIds(_OldNewGuidMap);

                            NFObjectGraphParser parser = new NFObjectGraphParser(false, false, false, true, -1);
                            parser.DomainObjectParsed += new EventHandler<NFDomainObjectParsedEventArgs>(ParserHyperlinkMigration_DomainObjectParsed);
                            parser.Parse(project);

                            _OldNewGuidMap.Clear();

                            foreach (NFStructureNode subRootNode in project.RootNodes)
                            {
                                subRootNode.SortIndex = 0;
                                RootStructureNode.AddChild(subRootNode, -1);
                            }

                            targetId = ImportDefinition.TargetProject.Id;
                        }
                    }
                    else
                    {
                        // A substructure is re-keyed under the target's project id and handed back
                        // unchanged as the root node.
                        if (ImportDefinition.TargetStructureNode != null)
                        {
                            _OldNewGuidMap.Clear();

                            substructure.CreateNewIds(ImportDefinition.TargetStructureNode.MyProjectId, _OldNewGuidMap);
                            substructure.UpdateLinkIds(_OldNewGuidMap);

                            NFObjectGraphParser parser = new NFObjectGraphParser(false, false, false, true, -1);
                            parser.DomainObjectParsed += new EventHandler<NFDomainObjectParsedEventArgs>(ParserHyperlinkMigration_DomainObjectParsed);
                            parser.Parse(substructure);

                            _OldNewGuidMap.Clear();

                            RootStructureNode = substructure;
                            targetId = ImportDefinition.TargetStructureNode.MyProjectId;
                        }
                        else if (ImportDefinition.TargetProject != null)
                        {
                            _OldNewGuidMap.Clear();

                            substructure.CreateNewIds(ImportDefinition.TargetProject.Id, _OldNewGuidMap);
                            substructure.UpdateLinkIds(_OldNewGuidMap);

                            NFObjectGraphParser parser = new NFObjectGraphParser(false, false, false, true, -1);
                            parser.DomainObjectParsed += new EventHandler<NFDomainObjectParsedEventArgs>(ParserHyperlinkMigration_DomainObjectParsed);
                            parser.Parse(substructure);

                            RootStructureNode = substructure;
                            targetId = ImportDefinition.TargetProject.Id;

                            _OldNewGuidMap.Clear();
                        }
                    }
                }

                CancelToken.ThrowIfCancellationRequested();

                // Document stage: decides for each document whether to save it and whether to
                // re-key and upload its files.
                if (documentDataAvailable)
                {
                    this._ImportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(Strings.NFNfxImportProvider_Execute__Einlesen_der_Dokumentendaten);

                    IList<NFDocument> documents = null;

                    using (StreamReader textReader = new StreamReader(documentDataPath))
                    {
                        using (JsonReader jsonReader = new JsonTextReader(textReader))
                        {
                            documents = serializer.Deserialize<List<NFDocument>>(jsonReader);

                            // Apply unchanged state -- Serializer does not serialize and deserialize the
                            // NFEntityState, so all domain object states are lost and set to New...

                            foreach (NFDocument document in documents)
                            {
                                document.SetState(NFEntityState.Unchanged);

                                foreach (NFFile file in document.Files)
                                {
                                    file.SetState(NFEntityState.Unchanged);
                                }
                            }
                        }
                    }

                    if (documents.Count > 0)
                    {
                        List<NFAttachment> attachments = new List<NFAttachment>();

                        // Attachments are collected only in filesystem mode, because only there
                        // are documents re-keyed, and attachments pointing at them must follow the
                        // new ids.
                        if (ImportDefinition.FileStoreFilesystem || ImportDefinition.SaveInFilesystem)
                        {
                            if (RootProject != null)
                            {
                                RootProject.GetAttachmentsRecursive(attachments);
                            }

                            if (RootStructureNode != null)
                            {
                                RootStructureNode.GetAttachmentsRecursive(attachments);
                            }
                        }

                        this._ImportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(string.Format(Strings.NFNfxImportProvider_Execute__Speichern_der_Metadaten_der_Dokumente__0__, documents.Count));

                        foreach (NFDocument document in documents)
                        {
                            CancelToken.ThrowIfCancellationRequested();

                            bool saveDocument = false;
                            bool uploadFiles = false;

                            // In filesystem mode every document is saved, re-keyed and marked
                            // FileSystem. In repository mode a new document is saved, while an
                            // existing one is saved only when both the archive and the database
                            // say FileSystem, or when no attachment references it. Repository-mode
                            // documents are then marked Elvobex and keep their archive ids.
                            if (ImportDefinition.FileStoreFilesystem || ImportDefinition.SaveInFilesystem)
                            {
                                saveDocument = true;
                                uploadFiles = true;
                                document.SetFilesSourceType("FileSystem");
                            }
                            else
                            {
                                document.RemoveFolderInFileNames();

                                if (this._ImportManager.RepositoryService.DomainObjectExists(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid, document.Id, NFDomainObjectType.Document))
                                {
                                    if (document.GetFilesSourceType() == "FileSystem")
                                    {
                                        NFDocument dbDocument = this._ImportManager.RepositoryService.GetDocument(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid,
                                                                                                                  document.Id, true, true, true);

                                        if (dbDocument != null)
                                        {
                                            if (dbDocument.GetFilesSourceType() == "FileSystem")
                                            {
                                                saveDocument = true;
                                                uploadFiles = true;
                                            }
                                            else
                                            {
                                                if (!this._ImportManager.RepositoryService.GetAttachmentsForDocument(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid, document.Id).Any())
                                                {
                                                    saveDocument = true;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (!this._ImportManager.RepositoryService.GetAttachmentsForDocument(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid, document.Id).Any())
                                        {
                                            saveDocument = true;
                                        }
                                    }
                                }
                                else
                                {
                                    saveDocument = true;
                                }

                                document.SetFilesSourceType("Elvobex");
                            }

                            if (saveDocument)
                            {
                                // File ids are captured before any re-keying because the extracted
                                // files are named after the archive ids; a file with id A is found
                                // by the pattern "A__*.*". Index x walks document.Files in the
                                // same order as this list.
                                Guid oldDocumentGuid = document.Id;
                                var uploadFilenames = document.Files.Select(File2 => File2.Id.ToString()).ToList();

                                if (uploadFiles)
                                {
                                    Dictionary<Guid, Guid> oldNewGuidMap = new Dictionary<Guid, Guid>();
                                    // A local map is used here, so _OldNewGuidMap is not touched;
                                    // collected attachments that referenced the old document id
                                    // are pointed at the new one.
                                    document.CreateNewIds(targetId, oldNewGuidMap);

                                    foreach (NFAttachment attachment in attachments.FindAll(n => n.DocumentId == oldDocumentGuid).ToList())
                                    {
                                        attachment.DocumentId = document.Id;
                                    }
                                }

                                // Files are uploaded whenever the document is saved, the files
                                // archive was present and the document has files; uploadFiles only
                                // decided whether ids were renewed.
                                if (filesAvailable && document.Files.Count > 0)
                                {
                                    int x = 0;

                                    foreach (NFFile file in document.Files)
                                    {
                                        var tempFiles = ZlpIOHelper.GetFiles(tempUploadFolder, uploadFilenames[x] + "__*.*", System.IO.SearchOption.TopDirectoryOnly);

                                        // When no extracted file matches, that NFFile is left
                                        // untouched and is not forced into the upload.
                                        if (tempFiles.Length > 0)
                                        {
                                            // Set the name of the attachment with the path to which the file should be exported.
                                            if (ImportDefinition.SaveInFilesystem)
                                            {
                                                // A name without a folder goes under _Auto, so
                                                // "report.pdf" becomes "_Auto\report.pdf". A name
                                                // whose folder part equals its file name, such as
                                                // "a.pdf\a.pdf", becomes "_Auto\a.pdf"; any other
                                                // path is kept as it is.
                                                int idx = file.Name.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase);

                                                if (idx < 0)
                                                {
                                                    file.Name = ZlpPathHelper.Combine("_Auto", file.Name);
                                                }
                                                else
                                                {
                                                    String filePath = file.Name.Substring(0, idx);
                                                    String fileName = file.Name.Substring(idx + 1);

                                                    if (filePath.Equals(fileName, StringComparison.InvariantCultureIgnoreCase))
                                                    {
                                                        file.Name = ZlpPathHelper.Combine("_Auto", fileName);
                                                    }
                                                }
                                            }

                                            // The first match is used as the file to upload, and
                                            // the file is flagged so the upload and the save pick
                                            // it up.
                                            file.FilenameCheckedOut = tempFiles[0].FullName;
                                            file.ForceUpload = true;

                                            file.Modified(true);
                                        }

                                        x++;
                                    }

                                    {
                                        // The workspace path comes from the new project when one
                                        // was created; otherwise the target project is loaded by
                                        // targetId.
                                        NFProject uploadProject = RootProject ?? this._ImportManager.RepositoryService.GetProject(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid,
                                                                                                                                  targetId, false, false, false, false, false, false, false);

                                        // A failed upload only sets the result to Error; the
                                        // document is still saved below and the loop goes on to
                                        // the next document.
                                        if (!this._ImportManager.DocumentService.Upload(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid, targetId,
                                                                                        document, true, false, uploadProject.FileWorkspacePath))
                                        {
                                            res.ResultCode = NFImportResultCode.Error;
                                        }
                                    }
                                }
                                
                                // Every selected document is saved, whatever the upload outcome.
                                document.Modified(true);
                                this._ImportManager.RepositoryService.SaveDocument(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid, document, false, false);
                            }

                            // One dot per document, skipped ones included.
                            this._ImportManager.EventAggregator.GetEvent<NFProtocolAppendTextEvent>().Publish(".");
                        }
                    }
                }

                // Cleanup runs only on the success path; after an exception or the early return,
                // the temp files stay until the deletion at the start of the next run.
                this._ImportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(Strings.NFNfxImportProvider_Execute__Aufr_umen_des_tempor_ren_Upload_Ordners);

                try
                {
                    ZlpIOHelper.DeleteDirectory(tempUploadFolder, true);
                }
                catch
                {
                    // Ignore exceptions in this step, because this is just a minor issue.
                }

                if (ZlpIOHelper.FileExists(projectDataPath))
                {
                    ZlpIOHelper.DeleteFile(projectDataPath);
                }

                if (ZlpIOHelper.FileExists(substructureDataPath))
                {
                    ZlpIOHelper.DeleteFile(substructureDataPath);
                }

                if (ZlpIOHelper.FileExists(documentDataPath))
                {
                    ZlpIOHelper.DeleteFile(documentDataPath);
                }

                if (ZlpIOHelper.FileExists(fileDataPath))
                {
                    ZlpIOHelper.DeleteFile(fileDataPath);
                }
            }
            catch (Exception ex)
            {
                // This replaces any messages collected by the JSON error handler with the
                // exception text.
                res.ResultCode = NFImportResultCode.Error;
                res.ErrorMessage = NFDebugTools.GetExceptionMessage(ex, true, true, true, -1);
            }

            return res;
        }
    }
}
