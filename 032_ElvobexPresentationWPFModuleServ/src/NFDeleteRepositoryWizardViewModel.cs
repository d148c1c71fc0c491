/*
 * Drives a wizard that deletes the current repository. It resolves the project and service
 * controllers from the service locator, takes the repository from the service controller, and
 * walks a lazily built list of pages that holds a single page. The DeleteEntry, DeleteDatastore
 * and DeleteFilestore flags set how much is deleted, and changing them or Name refreshes the
 * commands' can-execute state. OnFinish asks for confirmation, closes the view and all open
 * projects, then asks the system service to delete and reports the outcome. The instance is
 * shared, so Initialize, with View already set, resets the choices before each use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Collections.ObjectModel;
using Elvobex.Tools;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using System.Windows;
using System.Windows.Input;

namespace Elvobex.Presentation.WPF.Module.Services
{
   [Export(typeof(NFDeleteRepositoryWizardViewModel))]
   [PartCreationPolicy(CreationPolicy.Shared)]
   public sealed class NFDeleteRepositoryWizardViewModel : NFViewModel
   {
      private bool _Disposed   = false;

      /// <summary>
      /// Reading Pages here builds the first page and hands it this wizard before the commands
      /// below exist. Page constructors therefore see null commands. The repository taken here is
      /// read again in Initialize.
      /// </summary>
      public NFDeleteRepositoryWizardViewModel() : base(true)
      {
         ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();

         ServiceController = ServiceLocator.Current.GetInstance<INFServiceController>();
         Repository = ServiceController.Repository;

         // IsVisited marks the page as seen. OnMovePrevious, OnMoveNext and Initialize set it on
         // each page they make current.
         CurrentPage = Pages[0];
         CurrentPage.IsVisited = true;

         NotImplementedCommand = new DelegateCommand(OnNotImplemented, CanNotImplemented);
         MovePreviousCommand   = new DelegateCommand(OnMovePrevious, CanMovePrevious);
         MoveNextCommand       = new DelegateCommand(OnMoveNext, CanMoveNext);
         FinishCommand         = new DelegateCommand(OnFinish, CanFinish);
         CancelCommand         = new DelegateCommand(OnCancel, CanCancel);
      }
      protected 
      override void Dispose(bool disposing)
      {
         // Guards the unsubscription so repeated Dispose calls unsubscribe only once. base.Dispose
         // is still called every time.
         if (!_Disposed)
         {
            if (disposing)
            {
               UnsubscribeFromEvents();
            }
         }
         _Disposed = true;

         base.Dispose(disposing);
      }

      /// <summary>
      /// The constructor does not set View, yet OnFinish, OnCancel and Initialize all call it. It
      /// must therefore be assigned before any of them runs.
      /// </summary>
      public INFDeleteRepositoryWizardView View { get; set; }
      public INFProjectController ProjectController { get; private set; }
      public INFServiceController ServiceController { get; private set; }
      public NFRepository Repository { get; set; }

      NFWizardPageViewModelBase _CurrentPage;
      public NFWizardPageViewModelBase CurrentPage
      {
         get { return _CurrentPage; }
         private set 
         {
            // Assigning the page that is already current does nothing. Otherwise the old page's
            // IsCurrentPage is cleared before the new one is set. IsOnLastPage is raised as well
            // because it is derived from the current page.
            if (value == _CurrentPage) 
               return;

            // deactivate the previously active page
            if (_CurrentPage != null)
               _CurrentPage.IsCurrentPage = false;

            _CurrentPage = value;

            // activate the new active page
            if (_CurrentPage != null)
               _CurrentPage.IsCurrentPage = true;

            RaisePropertyChanged("CurrentPage");
            RaisePropertyChanged("IsOnLastPage");
         }
      }

      public bool IsOnLastPage
      {
         // With the single page from CreatePages, Count - 1 is 0 and the first page's index is 0.
         // So this is true as soon as the wizard opens.
         get { return CurrentPageIndex == Pages.Count - 1; }
      }

      int CurrentPageIndex
      {
         get
         {
            // Returns -1 when no page is current. That keeps CanMovePrevious false, and keeps
            // IsOnLastPage false while at least one page exists.
            if (CurrentPage == null)
               return -1;
            return Pages.IndexOf(CurrentPage);
         }
      }

      ReadOnlyCollection<NFWizardPageViewModelBase> _Pages;
      public ReadOnlyCollection<NFWizardPageViewModelBase> Pages
      {
         get
         {
            // The list is built on first read and then never replaced. The read-only wrapper stops
            // callers from adding or removing pages.
            if (_Pages == null)
            {
               CreatePages();
            }
            return _Pages;
         }
      }

      public string FooterTextLabel { get; set; }

      public string FooterTextContent { get; set; }

      public string ButtonPreviousText
      {
         get { return Localizer.GetString("Common", "WizardPrevious"); }
      }

      public string ButtonNextText
      {
         get { return Localizer.GetString("Common", "WizardNext"); }
      }

      public string ButtonFinishText
      {
         get { return Elvobex.Tools.Strings.NFDeleteRepositoryWizardViewModel_ButtonFinishText_Löschen; }
      }

      public string ButtonCancelText
      {
         get { return Localizer.GetString("Common", "Cancel"); }
      }

      string _Name = "";
      public string Name
      {
         get
         {
            return _Name;
         }
         set
         {
            if (value != _Name)
            {
               _Name = value;
               RaisePropertyChanged("Name");

               // Leading and trailing blanks are removed from the stored value, so ' repo ' is
               // kept as 'repo'. A null value is stored as null.
               if (_Name != null)
                  _Name = _Name.Trim();

               UpdateCommandStates();
            }
         }
      }

      bool _DeleteEntry = false;
      public bool DeleteEntry
      {
         get
         {
            return _DeleteEntry;
         }
         set
         {
            if (value != _DeleteEntry)
            {
               _DeleteEntry = value;
               RaisePropertyChanged("DeleteEntry");
               UpdateCommandStates();
            }
         }
      }

      bool _DeleteDatastore = false;
      public bool DeleteDatastore
      {
         get
         {
            return _DeleteDatastore;
         }
         set
         {
            if (value != _DeleteDatastore)
            {
               _DeleteDatastore = value;
               RaisePropertyChanged("DeleteDatastore");
               // Choosing to delete the datastore also sets DeleteEntry, whose own setter raises
               // its change and refreshes the commands. Clearing DeleteDatastore leaves
               // DeleteEntry as it is.
               if (_DeleteDatastore == true)
               {
                  DeleteEntry = true;
               }
               UpdateCommandStates();
            }
         }
      }

      bool _DeleteFilestore = false;
      public bool DeleteFilestore
      {
         get
         {
            return _DeleteFilestore;
         }
         set
         {
            if (value != _DeleteFilestore)
            {
               _DeleteFilestore = value;
               RaisePropertyChanged("DeleteFilestore");
               UpdateCommandStates();
            }
         }
      }

      public ICommand MovePreviousCommand { get; private set; }
      public ICommand MoveNextCommand { get; private set; }
      public ICommand FinishCommand { get; private set; }
      public ICommand CancelCommand { get; private set; }
      public ICommand NotImplementedCommand { get; private set; }

      /// <summary>
      /// Resets through the setters, so each flag that actually changes raises PropertyChanged and
      /// refreshes command states.
      /// </summary>
      private void Clear()
      {
         Name = "";
         DeleteEntry = false;
         DeleteDatastore = false;
         DeleteFilestore = false;
      }

      private void CreatePages()
      {
      // Only one page is added, so CanMoveNext and CanMovePrevious both stay false and the Next
      // and Previous buttons remain disabled.
      List<NFWizardPageViewModelBase> pageList = new List<NFWizardPageViewModelBase>();
      pageList.Add(new NFDeleteRepositoryFirstPageViewModel(this));

      _Pages = new ReadOnlyCollection<NFWizardPageViewModelBase>(pageList);
      }

      private void OnNotImplemented()
      {
      }

      private bool CanNotImplemented()
      {
         return true;
      }

      private void OnMovePrevious()
      {
         // Relies on CanMovePrevious having ensured an index above 0. Called directly on the first
         // page, it would ask for index -1 and throw.
         CurrentPage = Pages[CurrentPageIndex - 1];
         CurrentPage.IsVisited = true;

         UpdateCommandStates();
      }

      private bool CanMovePrevious()
      {
         return CurrentPageIndex > 0;
      }

      private void OnMoveNext()
      {
         CurrentPage = Pages[CurrentPageIndex + 1];
         CurrentPage.IsVisited = true;
         UpdateCommandStates();
      }

      private bool CanMoveNext()
      {
         // Moving on needs a current page that reports itself valid and a later page to move to.
         return CurrentPage != null && CurrentPage.IsValid() && CurrentPageIndex < Pages.Count - 1;
      }

      private void OnFinish()
      {
         // With neither store selected, the confirmation uses a question icon. If the datastore or
         // filestore is selected, it uses a warning icon. Both default to No, and answering No
         // returns with nothing changed.
         if (DeleteDatastore == false && DeleteFilestore == false)
         {
            if (InfrastructureClientService.ShowMessageBox(string.Format(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000105, Repository.Name),
                  Elvobex.Tools.Strings.NFDeleteRepositoryWizardViewModel_OnFinish_Sicherheitsabfrage, NFMessageBoxButton.YesNo,
                   NFMessageBoxImage.Question, NFMessageBoxResult.No) == NFMessageBoxResult.No)
            {
               return;
            }
         }
         else
         {
            if (InfrastructureClientService.ShowMessageBox(string.Format(Elvobex.Tools.Strings.NFDeleteRepositoryWizardViewModel_OnFinish_, Repository.Name),
                  Elvobex.Tools.Strings.NFDeleteRepositoryWizardViewModel_OnFinish_Sicherheitsabfrage, NFMessageBoxButton.YesNo, 
                  NFMessageBoxImage.Warning, NFMessageBoxResult.No) == NFMessageBoxResult.No)
            {
               return;
            }
         }

         // The view and all open projects are closed only once the deletion is confirmed, so
         // answering No leaves the wizard and the project tabs open.
         View.Close();
         //schliesst alle geöffneten tabs
         EventAggregator.GetEvent<NFCloseAllProjectsEvent>().Publish(null);

         // The wait cursor covers the DeleteRepository call. It is cleared while each result
         // message box is shown. After a success it is set again until the navigation refresh has
         // been published.
         Mouse.OverrideCursor = Cursors.Wait;
         string errorMessage = SystemService.DeleteRepository(Repository.EnginePostfix, Repository, DeleteEntry, DeleteDatastore, DeleteFilestore, false);
         
         // An empty or whitespace-only message counts as success. Any other text is shown as the
         // error, and the method returns without publishing the navigation refresh.
         if (string.IsNullOrWhiteSpace(errorMessage))
         {
            Mouse.OverrideCursor = null;
            InfrastructureClientService.ShowMessageBox(string.Format(Elvobex.Tools.Strings.NFDeleteRepositoryWizardViewModel_OnFinish_Der_Elvobex_Projektspeicher___0___wurde_erfolgreich_im_angegebenen_Umfang_gelöscht_bzw__entfernt_, Repository.Name), 
               Elvobex.Tools.Strings.NFDeleteRepositoryWizardViewModel_OnFinish_Löschen_erfolgreich, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
            Mouse.OverrideCursor = Cursors.Wait;
         }
         else
         {
            Mouse.OverrideCursor = null;
            InfrastructureClientService.ShowMessageBox(errorMessage, 
               string.Format(Elvobex.Tools.Strings.NFDeleteRepositoryWizardViewModel_OnFinish_Fehler_beim_Löschen_des_Elvobex_Projektspeichers___0__, Repository.Name), NFMessageBoxButton.OK, NFMessageBoxImage.Error);
            return;
         }
         // Reached only after a successful deletion, so navigation listeners are notified only
         // when something was actually removed.
         EventAggregator.GetEvent<NFRefreshNavigationEvent>().Publish(null);

         Mouse.OverrideCursor = null;
      }

      private bool CanFinish()
      {
         // True only if every page is valid. Page 0 is checked again inside the loop, which does
         // not change the result. Pages[0] needs at least one page, which CreatePages provides.
         bool isPageValid = Pages[0].IsValid();
         foreach (NFWizardPageViewModelBase page in Pages)
         {
            isPageValid = (isPageValid && page.IsValid());
         }
         return isPageValid;
      }

      private void OnCancel()
      {
         View.Close();
      }

      private bool CanCancel()
      {
         return true;
      }

      /// <summary>
      /// Obj is not used. Clears the choices, picks up the service controller's current repository,
      /// returns to the first page and refreshes the view, then re-evaluates the commands.
      /// </summary>
      public void Initialize(object Obj = null)
      {
         Clear();
         Repository = ServiceController.Repository;

         CurrentPage = Pages[0];
         CurrentPage.IsVisited = true;

         View.Refresh(this);

         GetSettings();
         UpdateCommandStates();
      }

      /// <summary>
      /// Called after each state change so bound buttons re-query their Can methods. The casts hold
      /// because the constructor creates every command as a DelegateCommand.
      /// </summary>
      public override void UpdateCommandStates()
      {
         ((DelegateCommand)NotImplementedCommand).RaiseCanExecuteChanged();
         ((DelegateCommand)MovePreviousCommand).RaiseCanExecuteChanged();
         ((DelegateCommand)MoveNextCommand).RaiseCanExecuteChanged();
         ((DelegateCommand)FinishCommand).RaiseCanExecuteChanged();
         ((DelegateCommand)CancelCommand).RaiseCanExecuteChanged();
      }

      public override void GetSettings()
      {
      }

      public override void SaveSettings()
      {
      }

      public override string ToString()
      {
         return base.ToString();
      }

   }// class
}// namespace
