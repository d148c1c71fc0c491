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
    /// table, its stored files included, as one JSON entry.
    /// </summary>
    [Export(typeof(INFExportManager))]
    [Export(typeof(INFImportManager))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NFArchiveExportImportManager : INFExportManager, INFImportManager, IDisposable
    {
        private const string EntryName = "project.json";
        private NFRepositoryDataService store;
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
            cancelled = false;
            Repository = SystemDataService.GetRepository(RepositoryGuid);
            if (Repository == null)
                throw new NFException("Repository not found: " + RepositoryGuid);
            store = new NFRepositoryDataService();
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
                Dictionary<string, List<Dictionary<string, object>>> tables = store.ReadProjectTables(ExportDefinition.ProjectGuid);
                if (tables["NFProject"].Count == 0)
                    throw new NFException("Project not found: " + ExportDefinition.ProjectGuid);
                using (var zip = new ZipFile())
                {
                    zip.AddEntry(EntryName, JsonConvert.SerializeObject(tables));
                    if (cancelled)
                        return Failed(result, "Cancelled");
                    zip.Save(ExportDefinition.TargetUri);
                }
                result.ImportRootGuid = ExportDefinition.ProjectGuid;
                result.ResultCode = NFExportResultCode.Ok;
            }
            catch (Exception exception)
            {
                Failed(result, exception.Message);
            }
            return result;
        }

        /// <summary>
        /// Writes the archive's rows in one transaction: when the repository already holds one of
        /// them, nothing is imported.
        /// </summary>
        public NFImportResult Import(NFImportDefinition ImportDefinition)
        {
            var result = new NFImportResult { ImportDefinition = ImportDefinition, SourceUri = ImportDefinition.SourceUri };
            try
            {
                Dictionary<string, List<Dictionary<string, object>>> tables;
                using (ZipFile zip = ZipFile.Read(ImportDefinition.SourceUri))
                using (var reader = new StreamReader(zip[EntryName].OpenReader()))
                    tables = JsonConvert.DeserializeObject<Dictionary<string, List<Dictionary<string, object>>>>(reader.ReadToEnd());
                List<Dictionary<string, object>> contents;
                if (tables.TryGetValue("NFFileContent", out contents))
                    foreach (Dictionary<string, object> row in contents)
                        row["Content"] = row["Content"] == null ? null : Convert.FromBase64String((string)row["Content"]);
                if (cancelled)
                {
                    result.ResultCode = NFImportResultCode.Error;
                    result.ErrorMessage = "Cancelled";
                    return result;
                }
                store.WriteProjectTables(tables);
                Guid projectGuid = new Guid(Convert.ToString(tables["NFProject"].Single()["Id"]));
                result.ImportRootType = NFDomainObjectType.Project;
                result.ImportRootGuid = projectGuid;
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

        public void Cancel()
        {
            cancelled = true;
        }

        public NFCategory GetCategory(NFDomainObject DomainObject)
        {
            return SystemDataService.GetCategories().FirstOrDefault(c => c.NodeType == DomainObject.DomainObjectType && c.CategoryName == DomainObject.Category);
        }

        public NFCategory GetCategory(int DomainObjectType, string CategoryName)
        {
            return SystemDataService.GetCategories().FirstOrDefault(c => c.NodeType == DomainObjectType && string.Equals(c.CategoryName, CategoryName, StringComparison.OrdinalIgnoreCase));
        }

        private static NFExportResult Failed(NFExportResult Result, string Message)
        {
            Result.ResultCode = NFExportResultCode.Error;
            Result.ErrorMessage = Message;
            return Result;
        }
    }
}
