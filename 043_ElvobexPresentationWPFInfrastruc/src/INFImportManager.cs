/*
 * Declares an importer with services assigned through properties, a read-only Repository,
 * Initialize binding a repository and a BackgroundWorker, Import running an NFImportDefinition,
 * and Cancel. Unlike the export manager, Initialize takes no definition; the definition arrives
 * with Import.
 */
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.Events;
using Elvobex.Common;
using System.ComponentModel;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFImportManager
    {
        IEventAggregator EventAggregator { get; set; }
        INFRichTextManager RichTextManager { get; set; }

        NFRepository Repository { get; }

        INFInfrastructureClientService InfrastructureClientService { get; set; }
        INFSystemClientService SystemService { get; set; }
        INFRepositoryClientService RepositoryService { get; set; }
        INFDocumentClientService DocumentService { get; set; }
        INFProjectClientService ProjectService { get; set; }
        INFFulltextSearchClientService FulltextSearchService { get; set; }

        void Initialize(NFRepository Repository, BackgroundWorker Worker);

        NFImportResult Import(NFImportDefinition ImportDefinition);

        void Cancel();
    }

}
