using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Services
{
  /// <summary>
  /// This is the main controller class that will be initialized for the Graphical User Interface.
  /// 
  /// By using the Export Attribute, the MEF Framework (System.ComponentModel.Composition.Hosting,
  /// an addition to .Net 4.0) will automatically create an instance of this class and set the properties that
  /// have the Import attribute.
  /// MefContainer is a property that will be automatically set to a (singleton) instance of the MEF Container when
  /// this class is instantiated by MEF.
  /// Important note: The MEF Framework caches all created instances of shared parts. When a new instance of a specific
  /// type is requested, it won't create the object again but consult the cache instead.
  /// </summary>

  #region Module Entry Point

  //The Export tag will export this class as an instance of the INFServiceController.
  [Export(typeof(INFServiceController))]
  //In MEF terms, the CreationPolicy determins how the object might be created.
  //Policy Shared means that only one instance of this object will be created. The instance is stored inside the container
  //and will be used also when this object is requested for an import.
  [PartCreationPolicy(CreationPolicy.Shared)]
  public sealed class NFServiceController : NFController, INFServiceController
  {
    #region Constructor and Dispose Method

    /// <summary>
    /// Constructor for the controller class.
    /// Will subscribe to events and perform other initialization actions.
    /// </summary>
    public NFServiceController()
    {
      // Created before SubscribeToEvents so the collection exists by the time any event handler or
      // binding reads it.
      ConcurrencyConflictingDomainObjects = new NFObservableCollection<NFDomainObject>();

      // Resolved through the service locator rather than imported, because MEF sets imported
      // properties only after the constructor has run.
      CommandManager = ServiceLocator.Current.GetInstance<INFCommandManager>();

      // Subscribing here means the single shared instance starts listening as soon as MEF creates
      // it; Dispose undoes this.
      SubscribeToEvents();
    }

    bool _Disposed = false;
    protected override void Dispose(bool disposing)
    {
      // The flag makes a second Dispose call skip unsubscribing, but base.Dispose is still called
      // every time.
      if (!_Disposed)
      {
        if (disposing)
        {
          UnsubscribeFromEvents();
        }
      }
      _Disposed = true;

      // Always call the base class Dispose method after Derrived types have dealocated their resources
      base.Dispose(disposing);
    }

    #endregion

    #region Properties

    /// <summary>
    /// CompositionContainer is the central object for the MEF framework. It takes the exports from a catalog and returns them when
    /// an Import is requested.
    /// Here, it is set automatically by the framework when this class is instantiated.
    /// </summary>
    [Import]
    public CompositionContainer MefContainer { get; set; }

    public INFCommandManager CommandManager { get; private set; }

    /// <summary>
    /// Repository, nur bei Aktionen, so z.B. löschen.
    /// </summary>
    public NFRepository Repository { get; set; }

    public NFPropertiesBag PropertiesBag { get; set; }

    /// <summary>
    /// Object was deleted by the user on client side but modified on the server
    /// </summary>
    public NFObservableCollection<NFDomainObject> ConcurrencyConflictingDomainObjects { get; set; }

    /// <summary>
    /// Client wins!
    /// </summary>
    public Boolean ConcurrencyReactionClientWins { get; set; }

    /// <summary>
    /// Server wins!
    /// </summary>
    public Boolean ConcurrencyReactionServerWins { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// The argument is ignored; the wizard reads nothing from this controller before it opens.
    /// </summary>
    void ShowNewRepositoryWizard(Object Obj)
    {
      RegionManager.RequestNavigate("ModalSizableDialogRegion",
                                        new Uri("/NFNewRepositoryWizardViewUserControl", UriKind.Relative),
                                        NavigationCompleted);
    }

    void ShowDeleteRepositoryWizard(NFRepository DeleteRepository)
    {
      // Set before navigating so the delete wizard can read the target repository from this shared
      // controller when it loads. It is never cleared, so it holds the last repository passed in.
      Repository = DeleteRepository;

      RegionManager.RequestNavigate("ModalSizableDialogRegion",
                                        new Uri("/NFDeleteRepositoryWizardViewUserControl", UriKind.Relative),
                                        NavigationCompleted);
    }

    void ShowPropertiesDialog(NFPropertiesBag ShowPropertiesBag)
    {
      // Only stores the bag for views to read; no dialog is opened here.
      PropertiesBag = ShowPropertiesBag;
    }

    void NavigationCompleted(NavigationResult result)
    {
      // Navigation failures come back in the result and are not thrown, so they are only seen
      // through the protocol event published here.
      if (result.Error != null)
      {
        EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(NFDebugTools.GetExceptionMessage(result.Error, true, true, true));
      }
    }

    public void Initialize()
    {


    }

    #endregion
    #region INFController Members

    public override void SubscribeToEvents()
    {
      // ThreadOption.UIThread runs the handlers on the dispatcher, so the RequestNavigate calls in
      // them run on the UI thread even when the event is published from a worker thread.
      EventAggregator.GetEvent<NFShowNewRepositoryWizardEvent>().Subscribe(ShowNewRepositoryWizard, ThreadOption.UIThread);
      EventAggregator.GetEvent<NFShowDeleteRepositoryWizardEvent>().Subscribe(ShowDeleteRepositoryWizard, ThreadOption.UIThread);
      EventAggregator.GetEvent<NFShowPropertiesDialogEvent>().Subscribe(ShowPropertiesDialog, ThreadOption.UIThread);

      // Adds the key only when it is missing, so calling this method again does not throw a
      // duplicate-key error. The next line then sets the flag either way.
      if (!InfrastructureClientService.LoadedModulesAndVisibility.ContainsKey("NFServiceModule"))
      {
        InfrastructureClientService.LoadedModulesAndVisibility.Add("NFServiceModule", true);
      }
      InfrastructureClientService.LoadedModulesAndVisibility["NFServiceModule"] = true;
    }

    public override void UnsubscribeFromEvents()
    {
      EventAggregator.GetEvent<NFShowNewRepositoryWizardEvent>().Unsubscribe(ShowNewRepositoryWizard);
      EventAggregator.GetEvent<NFShowDeleteRepositoryWizardEvent>().Unsubscribe(ShowDeleteRepositoryWizard);
      EventAggregator.GetEvent<NFShowPropertiesDialogEvent>().Unsubscribe(ShowPropertiesDialog);

      // The entry is kept after unsubscribing and set to false, so the module still shows as
      // loaded but hidden.
      InfrastructureClientService.LoadedModulesAndVisibility["NFServiceModule"] = false;
    }

    #endregion

    public override string ToString()
    {
      return base.ToString();
    }
  }

  #endregion
}
