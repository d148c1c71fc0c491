/*
 * Abstract base for controllers that fills a fixed set of public service properties when it is
 * constructed. Most services come from the Prism service locator, the tracing, logging and
 * exception managers come from the Enterprise Library container, and the repository manager comes
 * from a SimpleInjector container. Lookup failures are swallowed. Subclasses add behaviour by
 * overriding the event subscription hooks and Dispose(bool), and they can use the text helpers to
 * build suffixes that describe an action's target.
 */
using System;
using System.Linq.Expressions;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Client.Core.IoCContainer;
using Elvobex.Common;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Infrastructure
{
  public abstract class NFController : IDisposable, INFController
  {
    private Boolean _Disposed = false;

    public NFController()
    {
      // The lookups run in order, so the first one that throws stops the rest, and the catch hides
      // the error. For example, if TraceManager cannot be resolved, then RegionManager,
      // EventAggregator and ExceptionManager are set while LogWriter through Localizer stay null.
      try
      {
        RegionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
        EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
        ExceptionManager = EnterpriseLibraryContainer.Current.GetInstance<ExceptionManager>();
        TraceManager = EnterpriseLibraryContainer.Current.GetInstance<TraceManager>();
        LogWriter = EnterpriseLibraryContainer.Current.GetInstance<LogWriter>();
        CommonInfrastructureService = ServiceLocator.Current.GetInstance<INFCommonInfrastructureService>();
        InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();
        SystemService = ServiceLocator.Current.GetInstance<INFSystemClientService>();
        RepositoryService = ServiceLocator.Current.GetInstance<INFRepositoryClientService>();
        DocumentService = ServiceLocator.Current.GetInstance<INFDocumentClientService>();
        ProjectService = ServiceLocator.Current.GetInstance<INFProjectClientService>();
        FulltextSearchService = ServiceLocator.Current.GetInstance<INFFulltextSearchClientService>();
        // This manager comes from SimpleInjectorContainerHelper.Container and not from the service
        // locator, so it must be registered in that container.
        ProjectTreeManager = SimpleInjectorContainerHelper.Container.GetInstance<IRepositoryManager>();
        Localizer = ServiceLocator.Current.GetInstance<INFStringLocalizer>();
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// SuppressFinalize stops the finalizer from running Dispose(false) after an explicit Dispose.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The argument is true when called from Dispose() and false when called from the finalizer, so
    /// overrides should release managed objects only when it is true.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!_Disposed)
      {
      }
      _Disposed = true;
    }

    ~NFController()
    {
      Dispose(false);
    }

    /// <summary>
    /// Every service property has a public setter, so callers can replace any service after
    /// construction, including one left null by a failed lookup.
    /// </summary>
    public IRegionManager RegionManager
    {
      get;
      set;
    }

    public IEventAggregator EventAggregator
    {
      get;
      set;
    }

    public ExceptionManager ExceptionManager
    {
      get;
      set;
    }

    public TraceManager TraceManager
    {
      get;
      set;
    }

    public LogWriter LogWriter
    {
      get;
      set;
    }

    public INFCommonInfrastructureService CommonInfrastructureService
    {
      get;
      set;
    }

    public INFInfrastructureClientService InfrastructureClientService
    {
      get;
      set;
    }

    public INFSystemClientService SystemService
    {
      get;
      set;
    }

    public INFRepositoryClientService RepositoryService
    {
      get;
      set;
    }

    public INFDocumentClientService DocumentService
    {
      get;
      set;
    }

    public INFProjectClientService ProjectService
    {
      get;
      set;
    }

    public INFFulltextSearchClientService FulltextSearchService
    {
      get;
      set;
    }

    public IRepositoryManager ProjectTreeManager
    {
      get;
      set;
    }

    public INFStringLocalizer Localizer
    {
      get;
      set;
    }

    /// <summary>
    /// For example, ("Doc", 42) gives ", Doc 42".
    /// </summary>
    protected string GetTargetDescriptionNumeric(string TargetTypeShort, Int32 Target)
    {
      return ", " + TargetTypeShort + " " + Target.ToString();
    }

    /// <summary>
    /// For example, ("Doc", "Plan") gives ", Plan (Doc)", with the target first and the type in
    /// brackets.
    /// </summary>
    protected string GetTargetDescriptionString(string TargetTypeShort, string Target)
    {
      return ", " + Target + " (" + TargetTypeShort + ")";
    }

    /// <summary>
    /// For example, ("Doc") gives " (Doc)".
    /// </summary>
    protected string GetTargetDescriptionNoTarget(string TargetTypeShort)
    {
      return " (" + TargetTypeShort + ")";
    }

    /// <summary>
    /// Both hooks do nothing by default, and nothing in this class calls them.
    /// </summary>
    public virtual void SubscribeToEvents()
    {
    }

    public virtual void UnsubscribeFromEvents()
    {
    }

    /// <summary>
    /// Returns the default object text, which is the full type name.
    /// </summary>
    public override string ToString()
    {
      return base.ToString();
    }
  }
}
