/*
 * Declares the export contracts. INFExportManager exposes the system, repository and document data
 * services plus its repository, and runs an export from an NFExportDefinition. INFExportProvider
 * runs an export over a list of root nodes under a settable CancellationToken.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using Elvobex.Common;

namespace Elvobex.DataAccessLayer
{
    public interface INFExportManager
    {
        INFSystemDataService SystemDataService { get; }
        INFRepositoryDataService RepositoryDataService { get; }
        INFDocumentDataService DocumentDataService { get; }
        NFRepository Repository { get; }
        void Initialize(NFExportDefinition ExportDefinition, bool FilesInFilesystem = false, string FilesBasePath = "");
        NFExportResult Export(NFExportDefinition ExportDefinition);
        void Cancel();
        NFCategory GetCategory(NFDomainObject DomainObject);
        /// <summary>
        /// Overload that finds a category from a numeric object type and a name instead of from a
        /// domain object.
        /// </summary>
        NFCategory GetCategory(int DomainObjectType, string CategoryName);
    }

    public interface INFExportProvider
    {
        System.Threading.CancellationToken CancelToken { get; set; }
        NFExportResult Execute(IList<NFNode> RootNodes, NFExportDefinition ExportDefinition);
    }
}
