/*
 * Contract for a cancellable import: runs an import definition and returns a result, plus the root
 * project and root structure node through out parameters.
 */
using System.Threading;

using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    public interface INFImportProvider
    {
        CancellationToken CancelToken { get; set; }

        NFImportResult Execute(NFImportDefinition ImportDefinition, out NFProject RootProject, out NFStructureNode RootStructureNode);
    }
}
