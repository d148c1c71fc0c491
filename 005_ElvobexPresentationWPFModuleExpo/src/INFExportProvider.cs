/*
 * Contract for exporting a list of root nodes as set out by an export definition, with a settable
 * cancellation token.
 */
using System.Threading;

using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    public interface INFExportProvider
    {
        CancellationToken CancelToken { get; set; }

        NFExportResult Execute(System.Collections.Generic.IList<NFNode> RootNodes, NFExportDefinition ExportDefinition);
    }
}
