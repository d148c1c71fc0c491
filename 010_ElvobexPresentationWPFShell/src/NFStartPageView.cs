using System.ComponentModel.Composition;
using System.Windows;
using Microsoft.Practices.Prism.Events;
using Telerik.Windows.Controls;
using Elvobex.Tools;
using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Shell
{
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
    [Export(typeof(INFStartPageView))]
    public partial class NFStartPageView : RadDocumentPane, INFStartPageView
    {
        #region private field

        /// <summary>
        /// Set only through the imported EventAggregator property; it stays null until MEF composes
        /// this part.
        /// </summary>
        IEventAggregator _EventAggregator;
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="NFStartPageView"/> class.
        /// </summary>
        public NFStartPageView()
        {
            // The instance is a shared export, so this constructor runs once per container and all
            // importers get the same start page.
            InitializeComponent();
        }
        #endregion

        #region Interface implementation

        #region Construction and Initialization

        /// <summary>
        /// eventAggregator as provided by mef containter
        /// </summary>
        [Import]
        public IEventAggregator EventAggregator
        {
            get
            {
                return _EventAggregator;
            }
            set
            {
                _EventAggregator = value;
            }
        }
        #endregion

        #region Injection Points

        /// <summary>
        /// i.e. defines the RecentProjects. See DataGrid inside the control. could be done via events with separated module.
        /// only disadvantage is that NFStartPage is shell specific control. since this shell will almost stay forever, thats no problem at all
        /// </summary>
        [Import]
        public INFStartPageViewModel ViewModel
        {
            // MEF assigns the imported view model into DataContext, so bindings inside the start
            // page use it; the getter returns null if DataContext holds another type.
            get { return DataContext as INFStartPageViewModel; }
            set { DataContext = value; }
        }
        #endregion
        #endregion

        #region Implements INFDockableView
        /// <summary>
        /// if the dockable pane is selected via the tab (mouse click selects tab and fires the event)
        /// </summary>
        public bool IsSelected { get => true; set => _ = value; }

        /// <summary>
        /// the pane is hidden if the user has closed it (not allowed for this control atm)
        /// </summary>
        public bool IsHidden { get => true; set => _ = value; }

        /// <summary>
        /// IsSelected, IsHidden and IsFloatingPane always return true, and their setters ignore the
        /// value.
        /// </summary>
        public bool IsFloatingPane => true;
        #endregion


        #region Method

        /// <summary>
        /// overrides base control refresh call to call by outside call refresh on StartPageViewUserControl
        /// </summary>
        public void Refresh()
        {
            // Refresh is only forwarded to the inner user control declared in the XAML.
            StartPageViewUserControl.Refresh();
        }

        /// <summary>
        /// clears the recent project list by propagating the request "deeper" to the usercontrol
        /// </summary>
        public void ClearRecentProjectsListSelection()
        {
            StartPageViewUserControl.ClearRecentProjectsListSelection();
        }
        #endregion
    }
}
