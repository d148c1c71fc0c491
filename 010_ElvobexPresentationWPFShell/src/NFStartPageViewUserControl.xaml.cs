/*
 * Code-behind for the start page, which reads its view model from DataContext and lets callers
 * redraw or deselect the recent projects list.
 */
namespace Elvobex.Presentation.WPF.Shell
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for NFStartPageViewUserControl.xaml
    /// </summary>
    public partial class NFStartPageViewUserControl : UserControl
    {
        #region Fields

        private bool _GotFocus = false;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NFStartPageViewUserControl" /> class.
        /// </summary>
        public NFStartPageViewUserControl()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        private INFStartPageViewModel ViewModel
        {
            get
            {
                // The as cast yields null when DataContext is unset or of another type, so callers
                // must check for null.
                return DataContext as INFStartPageViewModel;
            }
        }

        #endregion Properties

        #region Event Handlers

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void UserControl_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        #endregion Event Handlers

        #region Methods

        /// <summary>
        /// Shows the recent projects again after the list changed.
        /// </summary>
        public void Refresh()
        {
            // Regenerates the list from its item source, which picks up changes the source did not
            // announce through collection change notifications.
            RecentProjectsListBox.Items.Refresh();
        }

        public void ClearRecentProjectsListSelection()
        {
            // Deselects every item, leaving the list with no selection.
            RecentProjectsListBox.UnselectAll();
        }

        #endregion Methods
    }
}
