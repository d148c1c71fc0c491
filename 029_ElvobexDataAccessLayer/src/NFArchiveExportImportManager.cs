/*
 * Moves a whole project between repositories as rows keyed by table name. The export reads every
 * project table through a repository store and writes them as one JSON entry into a zip file; the
 * import takes rows from such an archive or straight from another repository, optionally rewrites
 * every id, overrides title, type and file storage, and writes them back. Archives without that
 * entry go through ImportProject, which deserializes domain objects and saves them through the
 * store's object methods instead. One of the Initialize overloads must run first: it opens the
 * target store and clears the cancel flag that Cancel sets and the long steps check before
 * writing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using Elvobex.Common;
using Ionic.Zip;
using Newtonsoft.Json;

namespace Elvobex.DataAccessLayer
{
    /// <summary>
    /// Exports a project of a repository to a zip archive (TargetUri) and imports such an archive
    /// (SourceUri) into a repository: the archive holds the project's rows of each repository
    /// table, its stored files included, as one JSON entry. The import also reads the archive that
    /// the Manager's export writes, and a project of another repository.
    /// </summary>
    [Export(typeof(INFExportManager))]
    [Export(typeof(INFImportManager))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NFArchiveExportImportManager : INFExportManager, INFImportManager, IDisposable
    {
        private const string EntryName = "project.json";
        /// <summary>
        /// The target store opened by Open; it stays null until an Initialize overload runs, and
        /// both export and import go through it.
        /// </summary>
        private NFRepositoryDataService store;
        /// <summary>
        /// Set by Cancel and cleared by Open; each operation checks it once just before writing, so
        /// a cancel after that point has no effect.
        /// </summary>
        private bool cancelled;

        [Import]
        public INFSystemDataService SystemDataService { get; set; }

        public INFRepositoryDataService RepositoryDataService { get { return store; } }

        public INFDocumentDataService DocumentDataService { get; private set; }

        public NFRepository Repository { get; private set; }

        public void Dispose()
        {
        }

        private void Open(Guid RepositoryGuid, string Secret)
        {
            // Reopening clears an earlier cancel, so a reused instance can run again.
            cancelled = false;
            Repository = SystemDataService.GetRepository(RepositoryGuid);
            if (Repository == null)
                throw new NFException("Repository not found: " + RepositoryGuid);
            store = new NFRepositoryDataService();
            // A null secret is passed on as an empty string.
            store.Initialize(Repository, false, true, Secret ?? "");
            var documentDataService = new NFSqlCeDocumentDataService();
            documentDataService.Initialize(Repository, null, Secret ?? "");
            DocumentDataService = documentDataService;
        }

        public void Initialize(NFExportDefinition ExportDefinition, bool FilesInFilesystem = false, string FilesBasePath = "")
        {
            Open(ExportDefinition.RepositoryGuid, ExportDefinition.Secret);
        }

        public void Initialize(Guid TargetRepositoryGuid, bool FilesInFilesystem = false, string FilesBasePath = "", string Secret = "")
        {
            Open(TargetRepositoryGuid, Secret);
        }

        public NFExportResult Export(NFExportDefinition ExportDefinition)
        {
            var result = new NFExportResult { ExportDefinition = ExportDefinition, TargetUri = ExportDefinition.TargetUri };
            try
            {
                // Rows of each table keyed by table name; an empty NFProject list means the
                // project is not in this repository.
                Dictionary<string, List<Dictionary<string, object>>> tables = store.ReadProjectTables(ExportDefinition.ProjectGuid);
                if (tables["NFProject"].Count == 0)
                    throw new NFException("Project not found: " + ExportDefinition.ProjectGuid);
                using (var zip = new ZipFile())
                {
                    // The whole project goes into one entry; byte array values become base64
                    // strings in Json.NET output, which is why ArchiveTables decodes
                    // NFFileContent.Content on import.
                    zip.AddEntry(EntryName, JsonConvert.SerializeObject(tables));
                    // Cancel is honoured only here, after the JSON is built and before the file is
                    // written, so a cancelled export writes no archive.
                    if (cancelled)
                        return Failed(result, "Cancelled");
                    zip.Save(ExportDefinition.TargetUri);
                }
                result.ImportRootGuid = ExportDefinition.ProjectGuid;
                result.ResultCode = NFExportResultCode.Ok;
            }
            catch (Exception exception)
            {
                // Every failure, a missing project included, comes back as an Error result
                // carrying the exception's message; ImportRootGuid stays unset.
                Failed(result, exception.Message);
            }
            return result;
        }

        /// <summary>
        /// Imports the project of the source that the definition names: an archive of this class's
        /// own (its rows, written in one transaction: when the repository already holds one of them,
        /// nothing is imported), an archive that the Manager's export writes, or a project of another
        /// repository (a template). CreateNewGuids gives the project new ids, ProjectTitle its title, a named
        /// ProjectLogicalType its type and category.
        /// </summary>
        public NFImportResult Import(NFImportDefinition ImportDefinition)
        {
            var result = new NFImportResult { ImportDefinition = ImportDefinition, SourceUri = ImportDefinition.SourceUri };
            try
            {
                Guid projectGuid;
                // A repository source needs no zip; an archive holding project.json carries raw
                // rows, one without it the object form that ImportProject reads.
                if (ImportDefinition.ImportSource == NFImportSource.Repository)
                    projectGuid = ImportTables(SourceTables(ImportDefinition), ImportDefinition);
                else
                    using (ZipFile zip = ZipFile.Read(ImportDefinition.SourceUri))
                        projectGuid = zip[EntryName] == null ? ImportProject(zip, ImportDefinition) : ImportTables(ArchiveTables(zip), ImportDefinition);
                result.ImportRootType = NFDomainObjectType.Project;
                result.ImportRootGuid = projectGuid;
                // The project is read back recursively from the target store, so NewProject shows
                // what was actually written.
                result.NewProject = store.GetProject(projectGuid, Recursive: true);
                result.ResultCode = NFImportResultCode.Ok;
            }
            catch (Exception exception)
            {
                result.ResultCode = NFImportResultCode.Error;
                result.ErrorMessage = exception.Message;
            }
            return result;
        }

        private static Dictionary<string, List<Dictionary<string, object>>> ArchiveTables(ZipFile zip)
        {
            Dictionary<string, List<Dictionary<string, object>>> tables;
            using (var reader = new StreamReader(zip[EntryName].OpenReader()))
                tables = JsonConvert.DeserializeObject<Dictionary<string, List<Dictionary<string, object>>>>(reader.ReadToEnd());
            List<Dictionary<string, object>> contents;
            // Only NFFileContent.Content is turned back into bytes; a null content stays null, and
            // an archive without that table is left as read.
            if (tables.TryGetValue("NFFileContent", out contents))
                foreach (Dictionary<string, object> row in contents)
                    row["Content"] = row["Content"] == null ? null : Convert.FromBase64String((string)row["Content"]);
            return tables;
        }

        private Dictionary<string, List<Dictionary<string, object>>> SourceTables(NFImportDefinition ImportDefinition)
        {
            // The source repository is opened with its own secret, independent of the target's.
            NFRepository source = SystemDataService.GetRepository(ImportDefinition.SourceRepositoryGuid);
            if (source == null)
                throw new NFException("Repository not found: " + ImportDefinition.SourceRepositoryGuid);
            var sourceStore = new NFRepositoryDataService();
            sourceStore.Initialize(source, false, true, ImportDefinition.SourceSecret ?? "");
            Dictionary<string, List<Dictionary<string, object>>> tables = sourceStore.ReadProjectTables(ImportDefinition.SourceProjectGuid);
            if (tables["NFProject"].Count == 0)
                throw new NFException("Project not found: " + ImportDefinition.SourceProjectGuid);
            return tables;
        }

        private Guid ImportTables(Dictionary<string, List<Dictionary<string, object>>> tables, NFImportDefinition ImportDefinition)
        {
            if (ImportDefinition.CreateNewGuids)
            {
                // Each row gets a new id and each column naming an old one the new one; the copy is
                // indexed anew, so the original's index infos stay behind.
                tables.Remove("NFFulltextIndexInfo");
                // Ids are mapped case-insensitively by their text, so an id met in several tables,
                // as a string or a Guid, gets one new id; every row must have an Id column or the
                // lookup throws.
                var ids = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (Dictionary<string, object> row in tables.Values.SelectMany(rows => rows))
                    if (!ids.ContainsKey(Convert.ToString(row["Id"])))
                        ids[Convert.ToString(row["Id"])] = Guid.NewGuid().ToString();
                foreach (Dictionary<string, object> row in tables.Values.SelectMany(rows => rows))
                    foreach (string column in row.Keys.ToList())
                    {
                        string id;
                        // Only string and Guid values are compared; numbers, dates and byte arrays
                        // are never rewritten, while any text equal to an old id is.
                        if ((row[column] is string || row[column] is Guid) && ids.TryGetValue(row[column].ToString(), out id))
                            row[column] = id;
                    }
            }
            // Single throws unless the tables hold exactly one project row.
            Dictionary<string, object> project = tables["NFProject"].Single();
            // A blank title keeps the source's title.
            if (!string.IsNullOrWhiteSpace(ImportDefinition.ProjectTitle))
                project["Title"] = ImportDefinition.ProjectTitle;
            int logicalType;
            string category;
            // ProjectType reports whether a logical type was requested; only then are both type
            // and category overwritten.
            if (ImportDefinition.ProjectType(out logicalType, out category))
            {
                project["LogicalType"] = logicalType;
                project["Category"] = category;
            }
            string folder;
            // Storage flag and folder come from the request, never from the source rows; the flag
            // is stored as 1 or 0.
            project["FilesInFilesystem"] = FilesInFilesystem(ImportDefinition, out folder) ? 1 : 0;
            project["FileWorkspacePath"] = folder;
            if (cancelled)
                throw new NFException("Cancelled");
            store.WriteProjectTables(tables);
            // The project's id, after any rewrite, identifies the imported root.
            return new Guid(Convert.ToString(project["Id"]));
        }

        /// <summary>
        /// The archive of the Manager's export: the project in projectdata.json, its documents in
        /// documentdata.json and their files in files.zip, each entry named by its file's id
        /// ("id__name.ext"). The documents are stored as the project's own, beside it.
        /// </summary>
        private Guid ImportProject(ZipFile zip, NFImportDefinition ImportDefinition)
        {
            // Without projectdata.json nothing can be imported; documentdata.json and files.zip
            // are optional.
            if (zip[NFFilename.NfxProjectData] == null)
                throw new NFException("The archive holds no project: " + ImportDefinition.SourceUri);
            NFProject project = Read<NFProject>(zip, NFFilename.NfxProjectData);
            List<NFDocument> documents = zip[NFFilename.NfxDocumentData] == null ? new List<NFDocument>() : Read<List<NFDocument>>(zip, NFFilename.NfxDocumentData);
            var contents = new Dictionary<Guid, byte[]>();
            // files.zip is a zip nested in the archive; it is extracted to memory and read as a
            // zip of its own.
            if (zip[NFFilename.NfxFilesZip] != null)
                using (var files = new MemoryStream())
                {
                    zip[NFFilename.NfxFilesZip].Extract(files);
                    files.Position = 0;
                    using (ZipFile inner = ZipFile.Read(files))
                        foreach (ZipEntry entry in inner)
                        {
                            Guid fileGuid;
                            // For an entry named "<36-character Guid>__plan.pdf" the separator
                            // sits at index 36, so the first 36 characters parse as the file id;
                            // names without "__", starting with it or with a prefix that is no
                            // Guid are skipped and their content is not imported.
                            int end = entry.FileName.IndexOf("__", StringComparison.Ordinal);
                            if (end > 0 && Guid.TryParse(entry.FileName.Substring(0, end), out fileGuid))
                                using (var content = new MemoryStream())
                                {
                                    entry.Extract(content);
                                    contents[fileGuid] = content.ToArray();
                                }
                        }
                }
            if (ImportDefinition.CreateNewGuids)
            {
                // The map is filled by the project's CreateNewIds and then by each document's;
                // UpdateLinkIds runs before the documents are renamed.
                var map = new Dictionary<Guid, Guid>();
                project.CreateNewIds(Guid.Empty, map);
                project.UpdateLinkIds(map);
                var attachments = new List<NFAttachment>();
                project.GetAttachmentsRecursive(attachments);
                foreach (NFDocument document in documents)
                {
                    Guid documentGuid = document.Id;
                    // Old file ids are taken before renaming so the content read under an old id
                    // can be moved, by list position, to the file's new id.
                    List<Guid> fileGuids = document.Files.Select(file => file.Id).ToList();
                    document.CreateNewIds(project.Id, map);
                    for (int i = 0; i < fileGuids.Count; i++)
                        if (contents.ContainsKey(fileGuids[i]))
                            contents[document.Files[i].Id] = contents[fileGuids[i]];
                    // Attachments anywhere in the project that pointed at the document's old id
                    // are moved to its new id.
                    foreach (NFAttachment attachment in attachments.Where(a => a.DocumentId == documentGuid))
                        attachment.DocumentId = document.Id;
                }
            }
            if (!string.IsNullOrWhiteSpace(ImportDefinition.ProjectTitle))
                project.Title = ImportDefinition.ProjectTitle;
            int logicalType;
            string category;
            if (ImportDefinition.ProjectType(out logicalType, out category))
            {
                project.LogicalType = logicalType;
                project.Category = category;
            }
            string folder;
            project.FilesInFilesystem = FilesInFilesystem(ImportDefinition, out folder);
            project.FileWorkspacePath = folder;
            if (cancelled)
                throw new NFException("Cancelled");
            // An existing project stops the import before anything is written, whereas documents
            // that already exist are skipped without error.
            if (store.DomainObjectExists(project.Id, NFDomainObjectType.Project))
                throw new NFException("Project exists: " + project.Id);
            if (store.SaveCompleteProject(project, false) != NFSaveResult.Ok)
                throw new NFException("Project not saved: " + project.Id);
            foreach (NFDocument document in documents.Where(d => !store.DomainObjectExists(d.Id, NFDomainObjectType.Document)))
            {
                document.MyProjectId = project.Id;
                // Each new document is marked Added and saved with a fresh concurrency bag; a
                // failed save throws with the project already saved.
                document.SetState(NFEntityState.Added);
                var bag = new NFConcurrencyItemBag();
                if (store.SaveDocument(document, ref bag, false) != NFSaveResult.Ok)
                    throw new NFException("Document not saved: " + document.Id);
                byte[] content;
                // Content is written only after its document is saved and only for files that had
                // an entry in files.zip.
                foreach (NFFile file in document.Files)
                    if (contents.TryGetValue(file.Id, out content))
                        store.WriteFileContent(file.Id, content);
            }
            return project.Id;
        }

        /// <summary>
        /// Whether the request keeps the project's files in the file system, and its folder ("" else), as 005's import
        /// takes them (the archive's store and folder are dropped); a folder that is missing is created.
        /// </summary>
        private static bool FilesInFilesystem(NFImportDefinition ImportDefinition, out string Folder)
        {
            Folder = "";
            // Either flag selects file-system storage.
            if (!ImportDefinition.SaveInFilesystem && !ImportDefinition.FileStoreFilesystem)
                return false;
            Folder = ImportDefinition.FilesBasePath;
            // A blank base path still returns true, with no folder created; an existing folder is
            // left as it is.
            if (!string.IsNullOrWhiteSpace(Folder))
                Directory.CreateDirectory(Folder);
            return true;
        }

        /// <summary>
        /// An entry as the Manager's export serializes it (ISO dates, null members left out).
        /// </summary>
        private static T Read<T>(ZipFile zip, string entryName)
        {
            var serializer = new JsonSerializer { NullValueHandling = NullValueHandling.Ignore };
            serializer.Converters.Add(new Newtonsoft.Json.Converters.IsoDateTimeConverter());
            using (var reader = new JsonTextReader(new StreamReader(zip[entryName].OpenReader())))
                return serializer.Deserialize<T>(reader);
        }

        public void Cancel()
        {
            // Only sets the flag; a running operation notices it at its next check.
            cancelled = true;
        }

        public NFCategory GetCategory(NFDomainObject DomainObject)
        {
            // Matches the category name exactly, case included; null when no category fits.
            return SystemDataService.GetCategories().FirstOrDefault(c => c.NodeType == DomainObject.DomainObjectType && c.CategoryName == DomainObject.Category);
        }

        public NFCategory GetCategory(int DomainObjectType, string CategoryName)
        {
            // Unlike the overload above, the name is matched case-insensitively.
            return SystemDataService.GetCategories().FirstOrDefault(c => c.NodeType == DomainObjectType && string.Equals(c.CategoryName, CategoryName, StringComparison.OrdinalIgnoreCase));
        }

        private static NFExportResult Failed(NFExportResult Result, string Message)
        {
            // Shared by the cancel path and the catch block of Export.
            Result.ResultCode = NFExportResultCode.Error;
            Result.ErrorMessage = Message;
            return Result;
        }
    }
}
