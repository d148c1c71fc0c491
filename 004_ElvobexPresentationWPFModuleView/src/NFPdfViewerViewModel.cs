/*
 * Backs a PDF viewer as a single shared MEF export. The constructor gets the project controller
 * from the service locator and sets up its commands. A page range (FromPage, ToPage) is kept
 * within PageCount by the property setters. Every command and close method calls through View, so
 * View must be assigned before any of them runs.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.ViewModel;
using Elvobex.Presentation.WPF.Infrastructure;


namespace Elvobex.Presentation.WPF.Module.Viewer
{
  /// <summary>
  /// With Shared creation policy, MEF returns the same instance to every importer from the same
  /// container. Any state here, such as the page range, is therefore shared.
  /// </summary>
  [Export(typeof(NFPdfViewerViewModel))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public sealed class NFPdfViewerViewModel : NFViewModel
  {
    private bool _Disposed;
    private int _FromPage;
    private int _ToPage;
    private int _PageCount;
    private int _TrackModeState;


    public NFPdfViewerViewModel()
      : base(true)
    {
      // The service locator must already be configured when this view model is constructed, or
      // this lookup has nothing to resolve.
      ProjectController = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<INFProjectController>();
      IsEnabled = false;

      TrackModeState = 0;
      AttachmentInfoMap = new Dictionary<string, NFExtendedAttachmentInfo>();
      SubscribeToEvents();

      ApplyFromPageCommand = new DelegateCommand(OnApplyFromPage, CanApplyFromPage);
      ApplyToPageCommand = new DelegateCommand(OnApplyToPage, CanApplyToPage);
      OnePageCommand = new DelegateCommand(OnOnePage, CanOnePage);
      ToggleMenuBarCommand = new DelegateCommand(OnToggleMenuBar, CanToggleMenuBar);
      ToggleToolBarsCommand = new DelegateCommand(OnToggleToolBars, CanToggleToolBars);
      ToggleDocumentTabsCommand = new DelegateCommand(OnToggleDocumentTabs, CanToggleDocumentTabs);
    }


    /// <summary>
    /// Events are unsubscribed only on the first call with disposing true. The flag is set and the
    /// base dispose runs on every call.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (!_Disposed)
      {
        if (disposing)
        {
          UnsubscribeFromEvents();
        }
      }
      _Disposed = true;

      // Invoke the base class dispose method
      base.Dispose(disposing);
    }



    #region Properties

    public INFViewerView View { get; set; }

    public INFProjectController ProjectController { get; private set; }

    public NFViewerViewModel ViewerViewModel { get; set; }

    public bool ClosingAll { get; set; }

    /// <summary>
    /// A real change of track mode clears SelectedText. Assigning the current value again leaves
    /// the selection as it is.
    /// </summary>
    public int TrackModeState
    {
      get { return _TrackModeState; }

      set
      {
        if (_TrackModeState != value)
        {
          _TrackModeState = value;
          SelectedText = "";
        }
      }
    }

    public string SelectedText { get; set; }

    public int LinkState { get; set; }

    public string ActiveDocumentFilename { get; set; }

    public Dictionary<string, NFExtendedAttachmentInfo> AttachmentInfoMap { get; set; }


    // From page property

    public int FromPage
    {
      get { return _FromPage; }
      set
      {
        // Example with PageCount 10 and ToPage 5. Setting 7 stores 7 and raises ToPage to 7.
        // Setting 12 stores 10 and leaves ToPage at 5, because the clamp branch skips the ToPage
        // check.
        if (value != _FromPage)
        {
          // PageCount is read at assignment time, so it should be set before the range. While
          // PageCount is 0, any positive value becomes 0.
          if (value > PageCount)
          {
            _FromPage = PageCount;
          }
          else if (value > ToPage)
          {
            _FromPage = value;
            ToPage = _FromPage;
          }
          else
          {
            _FromPage = value;
          }
          RaisePropertyChanged("FromPage");
        }
      }
    }

    // To page property

    public int ToPage
    {
      get { return _ToPage; }
      set
      {
        if (value != _ToPage)
        {
          // Only the upper bound is enforced here. A ToPage below FromPage is stored as given.
          if (value > PageCount)
          {
            _ToPage = PageCount;
          }
          else
          {
            _ToPage = value;
          }
          RaisePropertyChanged("ToPage");
        }
      }
    }

    // PageCount property

    public int PageCount
    {
      get { return _PageCount; }
      set
      {
        if (value != _PageCount)
        {
          _PageCount = value;
          RaisePropertyChanged("PageCount");
        }
      }
    }

    #endregion


    #region Commands

    public ICommand ApplyFromPageCommand { get; private set; }
    public ICommand ApplyToPageCommand { get; private set; }
    public ICommand OnePageCommand { get; private set; }

    public ICommand ToggleMenuBarCommand { get; private set; }
    public ICommand ToggleToolBarsCommand { get; private set; }
    public ICommand ToggleDocumentTabsCommand { get; private set; }

    private void OnApplyFromPage()
    {
      // The page reported by the view goes through the FromPage setter, so it is clamped and may
      // move ToPage as well.
      FromPage = View.GetCurrentPdfPage();
    }

    private bool CanApplyFromPage()
    {
      return true;
    }

    private void OnApplyToPage()
    {
      ToPage = View.GetCurrentPdfPage();
    }

    private bool CanApplyToPage()
    {
      return true;
    }

    private void OnOnePage()
    {
      // Collapses the range to the single page at FromPage, using the ToPage setter's clamp.
      ToPage = FromPage;
    }

    private bool CanOnePage()
    {
      return true;
    }

    private void OnToggleMenuBar()
    {
      View.TogglePdfMenuBar();
    }

    private bool CanToggleMenuBar()
    {
      return true;
    }

    private void OnToggleToolBars()
    {
      View.TogglePdfToolBars();
    }

    private bool CanToggleToolBars()
    {
      return true;
    }


    private void OnToggleDocumentTabs()
    {
      View.ToggleDocumentTabs();
    }

    private bool CanToggleDocumentTabs()
    {
      return true;
    }

    #endregion

    #region Methods

    public void ResetGui()
    {
    }

    public void CloseAllDocuments()
    {
      View.CloseAllDocuments();
    }

    public void CloseActiveDocument()
    {
      View.CloseActiveDocument(true);
    }


    #endregion

    #region Public section

    /// <summary>
    /// Only the three page-range commands are refreshed. The toggle commands' CanExecute methods
    /// always return true, so they never change state.
    /// </summary>
    public override void UpdateCommandStates()
    {
      ((DelegateCommand)ApplyFromPageCommand).RaiseCanExecuteChanged();
      ((DelegateCommand)ApplyToPageCommand).RaiseCanExecuteChanged();
      ((DelegateCommand)OnePageCommand).RaiseCanExecuteChanged();
    }

    public override void SubscribeToEvents()
    {
    }

    public override void UnsubscribeFromEvents()
    {
      /* nothing to do here */
    }

    public override string ToString()
    {
      return base.ToString();
    }

    #endregion
  }
}
