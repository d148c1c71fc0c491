/*
 * Declares a set of shared dependencies a controller can be given by property assignment: Prism
 * region manager and event aggregator, Enterprise Library exception, trace and log objects, the
 * client services and a string localizer.
 */
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Elvobex.Tools;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// Every member is a read-write property, so each dependency can be handed over after
    /// construction; nothing in this contract checks that any of them is set before use.
    /// </summary>
    public interface INFController
    {
        IRegionManager RegionManager { get; set; }
        IEventAggregator EventAggregator { get; set; }
        ExceptionManager ExceptionManager { get; set; }
        TraceManager TraceManager { get; set; }
        LogWriter LogWriter { get; set; }
        INFCommonInfrastructureService CommonInfrastructureService { get; set; }
        INFInfrastructureClientService InfrastructureClientService { get; set; }
        INFSystemClientService SystemService { get; set; }
        INFRepositoryClientService RepositoryService { get; set; }
        INFDocumentClientService DocumentService { get; set; }
        INFProjectClientService ProjectService { get; set; }
        INFFulltextSearchClientService FulltextSearchService { get; set; }
        INFStringLocalizer Localizer { get; set; }
    }
}
