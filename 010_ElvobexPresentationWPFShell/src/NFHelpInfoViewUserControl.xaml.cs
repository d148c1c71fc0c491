/*
 * A help-info user control that keeps its view model in DataContext and can set its support
 * command list and text block back to visible.
 */
using System.Windows;
using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// defines the view of the helpinfo dialog. no funciton except show context specific hilp
    /// </summary>
    public partial class NFHelpInfoViewUserControl : UserControl, INFHelpInfoView
    {
        public NFHelpInfoViewUserControl()
        {
            InitializeComponent();
            Loaded += UserControl_Loaded;
        }

        #region Injection Points

        /// <summary>
        /// The view model is stored only as the DataContext, so the getter returns null whenever
        /// DataContext holds any other type.
        /// </summary>
        private NFHelpInfoViewModel ViewModel
        {
            set { DataContext = value; }
            get { return DataContext as NFHelpInfoViewModel; }
        }

        #endregion Injection Points

        #region Event Handlers

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion Event Handlers

        #region Public methods

        /// <summary>
        /// clears all selections
        /// </summary>
        public void ClearAllSelections()
        {
            Visibility visibility;

            // One shared value sets both controls, so the list box and the text block always end
            // with the same visibility.
            visibility = Visibility.Visible;

            ListBoxSupportCommands.Visibility = visibility;
            TextBlock1.Visibility = visibility;
        }

        #endregion Public methods
    }
}
