/*
 * Declares an exporter whose services and rich-text manager are assigned through properties, which
 * Initialize binds to a repository, an export definition and a BackgroundWorker, and which then
 * runs Export and offers Cancel. Repository has no setter here, so it cannot be replaced through
 * this contract.
 */
using Microsoft.Practices.Prism.Events;
using Elvobex.Common;
using System.ComponentModel;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFExportManager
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

        void Initialize(NFRepository Repository, NFExportDefinition ExportDefinition, BackgroundWorker Worker);

        NFExportResult Export(NFExportDefinition ExportDefinition);

        void Cancel();

        NFCategory GetCategory(NFDomainObject DomainObject);

        /// <summary>
        /// This overload looks up a category by a raw int domain-object type and a name instead of
        /// from a domain object.
        /// </summary>
        NFCategory GetCategory(int DomainObjectType, string CategoryName);
    }
}
