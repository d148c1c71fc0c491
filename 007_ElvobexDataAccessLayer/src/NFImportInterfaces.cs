/*
 * Declares the import contracts. INFImportManager exposes three data services, is initialized with
 * a target repository guid, filesystem settings and a secret, and imports an NFImportDefinition.
 * INFImportProvider also returns the root project and root structure node as out parameters.
 */
using Elvobex.Common;
using System;
using System.Security;
using System.Threading;

namespace Elvobex.DataAccessLayer
{
    public interface INFImportManager
    {
        INFSystemDataService SystemDataService { get; }
        INFRepositoryDataService RepositoryDataService { get; }
        INFDocumentDataService DocumentDataService { get; }
        void Initialize(Guid TargetRepositoryGuid, bool FilesInFilesystem = false, string FilesBasePath = "", string Secret = "");
        NFImportResult Import(NFImportDefinition ImportDefinition);
        void Cancel();
    }

    public interface INFImportProvider
    {
        System.Threading.CancellationToken CancelToken { get; set; }
        NFImportResult Execute(NFImportDefinition ImportDefinition, out NFProject RootProject, out NFStructureNode RootStructureNode);
    }
}
