/*
 * Abstract base for view models, built on Prism's NotificationObject. By default the constructor
 * fills every service property from the Prism ServiceLocator or the Enterprise Library container;
 * passing false leaves them all null for the caller to assign, since each has a public setter. The
 * class adds change-notifying state (title, enabled, visibility, busy indicators, read-only,
 * domain object, category, view name), empty virtual hooks for subclasses, and a helper that logs
 * and shows a non-critical error. Equals, GetHashCode and CompareTo all key on the Id of Node when
 * both sides have one.
 */
using System;
using System.Threading;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Infrastructure
{
   /// <summary>
   /// View model base class.
   /// </summary>
   public abstract class NFViewModel : NotificationObject, IDisposable, INFViewModel, IComparable<NFViewModel>
   {
      /// <summary>
      /// Static, so one event is shared by every view model; it starts signaled, so waits on it
      /// return at once until some code calls Reset.
      /// </summary>
      public static EventWaitHandle WaitHandleBusy = new ManualResetEvent(true);

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="GetServiceInstances">True, if service instances should be obtained from service locator, false otherwise.</param>
      protected NFViewModel(bool GetServiceInstances = true)
      {
         // With false, no service is resolved, and members that use one, such as
         // LogAndShowNonCriticalError with EventAggregator and InfrastructureClientService, need
         // them assigned first.
         if (GetServiceInstances)
         {
            RegionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
            EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            // These three come from the Enterprise Library container; the other services come from
            // the Prism ServiceLocator.
            ExceptionManager = Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionManager>();
            TraceManager = Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.Logging.TraceManager>();
            LogWriter = Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.Logging.LogWriter>();
            CommonInfrastructureService = ServiceLocator.Current.GetInstance<Elvobex.Common.INFCommonInfrastructureService>();
            // Any exception while resolving the project controller is swallowed and leaves
            // ProjectController null; a failure in any other lookup escapes the constructor.
            try
            {
               ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
            }
            catch (Exception) { }
            InfrastructureController = ServiceLocator.Current.GetInstance<INFInfrastructureController>();
            CommandManager = ServiceLocator.Current.GetInstance<INFCommandManager>();
            CutCopyPasteManager = ServiceLocator.Current.GetInstance<INFCutCopyPasteManager>();
            InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();
            SystemService = ServiceLocator.Current.GetInstance<INFSystemClientService>();
            RepositoryService = ServiceLocator.Current.GetInstance<INFRepositoryClientService>();
            DocumentService = ServiceLocator.Current.GetInstance<INFDocumentClientService>();
            ProjectService = ServiceLocator.Current.GetInstance<INFProjectClientService>();
            FulltextSearchService = ServiceLocator.Current.GetInstance<INFFulltextSearchClientService>();
            Localizer = ServiceLocator.Current.GetInstance<INFStringLocalizer>();
         }
      }

      #region Dispose pattern
      /// <summary>Used to determine if Dispose has already run.</summary>
      private bool _Disposed = false;

      /// <summary>
      /// Releases managed resources held by an instance of this class.
      /// </summary>
      public void Dispose()
      {
         // Dispose(bool disposing) executes in two distinct scenarios.
         // If disposing equals true, the method has been called directly
         // or indirectly by a user's code. Managed and unmanaged resources
         // can be disposed.
         // If disposing equals false, the method has been called by the
         // runtime from inside the finalizer and you should not reference
         // other objects. Only unmanaged resources can be disposed.
         Dispose(true);
         // This object will be cleaned up by the Dispose method.
         // Therefore, you should call GC.SuppressFinalize to
         // take this object off the finalization queue
         // and prevent finalization code for this object
         // from executing a second time.
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Release resources
      /// </summary>
      /// <param name="disposing">True if called by Dispose(), otherwise false.</param>
      protected virtual void Dispose(bool disposing)
      {
         // Nothing is released here; the method only sets _Disposed, whether called from Dispose
         // or from the finalizer, so overrides carry any real clean-up.
         if (!_Disposed)
         {
         }
         _Disposed = true;
      }

      /// <summary>
      /// This destructor will run only if the Dispose method does not get called.
      /// It gives your base class the opportunity to finalize.
      /// </summary>
      ~NFViewModel()
      {
         // Do not re-create Dispose clean-up code here.
         // Calling Dispose(false) is optimal in terms of
         // readability and maintainability.
         Dispose(false);
      }
      #endregion // Dispose pattern


      #region Service properties

      public IRegionManager RegionManager { get; set; }
      public IEventAggregator EventAggregator { get; set; }
      public Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionManager ExceptionManager { get; set; }
      public Microsoft.Practices.EnterpriseLibrary.Logging.TraceManager TraceManager { get; set; }
      public Microsoft.Practices.EnterpriseLibrary.Logging.LogWriter LogWriter { get; set; }
      public Elvobex.Common.INFCommonInfrastructureService CommonInfrastructureService { get; set; }
      public INFProjectController ProjectController { get; set; }
      public INFInfrastructureController InfrastructureController { get; set; }
      public INFCommandManager CommandManager { get; set; }
      public INFCutCopyPasteManager CutCopyPasteManager { get; set; }
      public INFInfrastructureClientService InfrastructureClientService { get; set; }
      public INFSystemClientService SystemService { get; set; }
      public INFRepositoryClientService RepositoryService { get; set; }
      public INFDocumentClientService DocumentService { get; set; }
      public INFProjectClientService ProjectService { get; set; }
      public INFFulltextSearchClientService FulltextSearchService { get; set; }
      public INFStringLocalizer Localizer { get; set; }

      #endregion // Service properties


      #region Data properties

      /// <summary>
      /// Taken only by the four busy setters (IsBusy, BusyIsIndeterminate, BusyMessage,
      /// BusyProgressValue), around both the compare-and-set and RaisePropertyChanged, so handlers
      /// run while it is held; getters and the other setters do not lock.
      /// </summary>
      private readonly object _LockObject = new object();

      string _Title = "";
      public string Title
      {
         get { return _Title; }
         set
         {
            // As in every setter of this region, the notification fires only on a real change;
            // string != compares contents, so assigning an equal string raises nothing.
            if (value != _Title)
            {
               _Title = value;
               RaisePropertyChanged(() => Title);
            }
         }
      }

      /// <summary>
      /// Starts false; assigning a non-null DomainObject or Node turns it on.
      /// </summary>
      bool _IsEnabled = false;
      public bool IsEnabled
      {
         get { return _IsEnabled; }
         set
         {
            if (value != _IsEnabled)
            {
               _IsEnabled = value;
               // Any exception from raising the notification, handler exceptions included, is
               // swallowed; the new value is already stored, so it stays set.
               try
               {
                  RaisePropertyChanged(() => IsEnabled);
               }
               catch (Exception)
               {
               }
            }
         }
      }

      bool _IsVisible = true;
      public bool IsVisible
      {
         get { return _IsVisible; }
         set
         {
            if (value != _IsVisible)
            {
               _IsVisible = value;
               RaisePropertyChanged(() => IsVisible);
            }
         }
      }

      bool _IsBusy = false;
      public bool IsBusy
      {
         get { return _IsBusy; }
         set
         {
            lock (_LockObject)
            {
               if (value != _IsBusy)
               {
                  _IsBusy = value;
                  RaisePropertyChanged(() => IsBusy);
               }
            }
         }
      }

      bool _BusyIsIndeterminate = true;
      public bool BusyIsIndeterminate
      {
         get { return _BusyIsIndeterminate; }
         set
         {
            lock (_LockObject)
            {
               if (value != _BusyIsIndeterminate)
               {
                  _BusyIsIndeterminate = value;
                  RaisePropertyChanged(() => BusyIsIndeterminate);
               }
            }
         }
      }

      bool _IsReadOnly = false;
      public bool IsReadOnly
      {
         get { return _IsReadOnly; }
         set
         {
            if (value != _IsReadOnly)
            {
               _IsReadOnly = value;
               // IsEditable has no field of its own, so both names are raised whenever _IsReadOnly
               // changes.
               RaisePropertyChanged(() => IsReadOnly);
               RaisePropertyChanged(() => IsEditable);
            }
         }
      }

      public bool IsEditable
      {
         get { return !_IsReadOnly; }
         set
         {
            // The test means the new value differs from the current IsEditable: with _IsReadOnly
            // false, setting IsEditable to false passes it, sets _IsReadOnly true and raises both
            // names.
            if (value == _IsReadOnly)
            {
               _IsReadOnly = !value;
               RaisePropertyChanged(() => IsEditable);
               RaisePropertyChanged(() => IsReadOnly);
            }
         }
      }

      string _BusyMessage = "";
      public string BusyMessage
      {
         get { return _BusyMessage; }
         set
         {
            lock (_LockObject)
            {
               if (value != _BusyMessage)
               {
                  _BusyMessage = value;
                  RaisePropertyChanged(() => BusyMessage);
               }
            }
         }
      }

      /// <summary>
      /// Starts at 0; no range is enforced here, so consumers decide what values mean.
      /// </summary>
      private int _BusyProgressValue;
      public int BusyProgressValue
      {
         get { return _BusyProgressValue; }
         set
         {
            lock (_LockObject)
            {
               if (value != _BusyProgressValue)
               {
                  _BusyProgressValue = value;
                  RaisePropertyChanged(() => BusyProgressValue);
               }
            }
         }
      }

      protected object _OldPropertyValue;
      protected object _NewPropertyValue;

      /// <summary>
      /// Backing store shared by DomainObject and Node, so assigning either replaces what both
      /// return.
      /// </summary>
      Elvobex.Common.NFDomainObject _DomainObject;
      public Elvobex.Common.NFDomainObject DomainObject
      {
         get { return _DomainObject; }
         set
         {
            if (value != _DomainObject)
            {
               _DomainObject = value;
               RaisePropertyChanged(() => DomainObject);
               // Any non-null object enables the view model and null disables it, overwriting
               // whatever IsEnabled held before.
               IsEnabled = (value != null);
            }
         }
      }

      /// <summary>
      /// Reads _DomainObject as NFNode, so it is null when the stored object is another domain
      /// object type. Its setter raises only Node, and DomainObject's setter raises only
      /// DomainObject.
      /// </summary>
      public Elvobex.Common.NFNode Node
      {
         get { return _DomainObject as Elvobex.Common.NFNode; }
         set
         {
            if (value != _DomainObject)
            {
               _DomainObject = value;
               RaisePropertyChanged(() => Node);
               IsEnabled = (value != null);
            }
         }
      }

      Elvobex.Common.NFCategory _Category;
      public Elvobex.Common.NFCategory Category
      {
         get { return _Category; }
         set
         {
            if (value != _Category)
            {
               _Category = value;
               RaisePropertyChanged(() => Category);
            }
         }
      }

      protected bool _SubscribedToEvents;

      /// <summary>
      /// The field is protected, so subclasses can assign it without raising
      /// MyStructureItemViewModel's notification.
      /// </summary>
      protected NFStructureItemViewModel _MyStructureItemViewModel;
      public NFStructureItemViewModel MyStructureItemViewModel
      {
         get { return _MyStructureItemViewModel; }
         set
         {
            if (value != _MyStructureItemViewModel)
            {
               _MyStructureItemViewModel = value;
               RaisePropertyChanged(() => MyStructureItemViewModel);
            }
         }
      }

      string _ViewName = "";
      public string ViewName
      {
         get { return _ViewName; }
         set
         {
            if (value != _ViewName)
            {
               _ViewName = value;
               RaisePropertyChanged(() => ViewName);
            }
         }
      }

      #endregion // Data properties


      #region Virtual Methods

      /// <summary>
      /// Perform shutdown activities
      /// </summary>
      public virtual void Shutdown()
      {
      }

      /// <summary>
      /// Update command states
      /// </summary>
      public virtual void UpdateCommandStates()
      {
      }

      /// <summary>
      /// Log unkritischen Fehler, um Arbeitsfluss nicht zu unterbrechen
      /// </summary>
      public void LogAndShowNonCriticalError(Exception ex, string MessageTitle = "")
      {
         // A null, empty or whitespace title falls back to a resource string. The log entry is the
         // title, a colon, two newlines and ex.Message: title "Save" with message "Disk full"
         // gives "Save:", then a blank line, then "Disk full".
         string messageTitle = MessageTitle;
         if (string.IsNullOrWhiteSpace(messageTitle))
         {
            messageTitle = Strings.NFViewModel_LogAndShowNonCriticalError_Während_der_Ausführung_der_Operation_trat_ein_Fehler_auf;
         }

         string logMessage = messageTitle + ":";
         logMessage += Environment.NewLine;
         logMessage += Environment.NewLine;
         logMessage += ex.Message;

         // The entry goes out through the event aggregator; the warning box below is formatted
         // from a resource string with the title as its only argument and offers just OK.
         EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(logMessage);

         InfrastructureClientService.ShowMessageBox(
            string.Format(Strings.NFViewModel_LogAndShowNonCriticalError_, messageTitle),
            Strings.NFViewModel_LogAndShowNonCriticalError_Unkritischer_Fehler,
            Elvobex.Common.NFMessageBoxButton.OK,
            Elvobex.Common.NFMessageBoxImage.Warning);
      }

      /// <summary>
      /// Show view
      /// </summary>
      public virtual void ShowView()
      {
      }

      /// <summary>
      /// Hide view
      /// </summary>
      public virtual void HideView()
      {
      }

      /// <summary>
      /// Subscribe to events
      /// </summary>
      public virtual void SubscribeToEvents()
      {
      }

      /// <summary>
      /// Unsubscribe from events
      /// </summary>
      public virtual void UnsubscribeFromEvents()
      {
      }

      /// <summary>
      /// Empty by default like the other virtual hooks in this region, so overriding any of them is
      /// optional.
      /// </summary>
      public virtual void GetSettings()
      {

      }

      public virtual void SaveSettings()
      {

      }

      #endregion // Virtual Methods


      #region Overrides

      public override string ToString()
      {
         return base.ToString();
      }

      /// <summary>
      /// Equal when both are view models with a Node and the Ids match, whatever their concrete
      /// types; a null obj gives false, and a missing Node on either side or a non-view-model obj
      /// falls back to base.Equals.
      /// </summary>
      public override bool Equals(object obj)
      {
         if (obj == null)
         {
            return false;
         }
         NFViewModel castedModel = obj as NFViewModel;
         if (castedModel == null || castedModel.Node == null || Node == null)
         {
            return base.Equals(obj);
         }
         return (Node.Id == castedModel.Node.Id);
      }

      /// <summary>
      /// Agrees with Equals: equal Node Ids give equal hashes, and without a Node the base hash is
      /// used. The value follows the current Node, so it changes when Node or DomainObject is
      /// reassigned.
      /// </summary>
      public override int GetHashCode()
      {
         if (Node == null)
         {
            return base.GetHashCode();
         }
         return Node.Id.GetHashCode();
      }

      /// <summary>
      /// Returns 0 only when both Nodes exist with the same Id and 1 in every other case, never a
      /// negative number, so it signals sameness rather than order.
      /// </summary>
      public int CompareTo(NFViewModel other)
      {
         // A missing Node on either side also yields 1, so a view model without a Node does not
         // compare as 0 even with itself.
         if (other.Node == null || Node == null)
         {
            return 1;
         }
         if (Node.Id == other.Node.Id)
         {
            return 0;
         }
         return 1;
      }

      #endregion // Overrides
   }
}
