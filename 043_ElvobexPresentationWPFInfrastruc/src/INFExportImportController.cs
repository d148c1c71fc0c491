/*
 * Declares a controller holding current export and import definitions and running export, import
 * and merged-PDF creation, each reporting its outcome as a bool.
 */
using System;
using Elvobex.Common;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFExportImportController
    {
        NFExportDefinition ExportDefinition { get; set; }
        NFImportDefinition ImportDefinition { get; set; }

        void Initialize();

        bool Export(NFExportDefinition ExportDef, NFObservableCollection<NFRepository> TargetRepositories,
            Guid SelectedTargetRepositoryId);

        /// <summary>
        /// All three import targets default to null, so callers may omit them.
        /// </summary>
        bool Import(NFImportDefinition ImportDef, NFProject TargetProject = null,
            NFStructureNode TargetStructureNode = null, NFNode TargetStructureNodeParent = null);

        bool CreateMergedPdf(NFExportDefinition UseExportDefinition);
    }
}
