/*
 * A WPF user control that stands as both a settings viewer view and a settings group view; it
 * builds its XAML content and adds no behaviour of its own.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows;


namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// Interaction logic for NFSettingsViewerViewUserControl.xaml
    /// </summary>
    public partial class NFSettingsViewerViewUserControl : UserControl, INFSettingsViewerView
                                                                      , INFSettingsGroupView
    {
        #region Constructor
        
        public NFSettingsViewerViewUserControl()
        {
            InitializeComponent();
        }
        
        #endregion

        #region Properties

        #region INFSettingsViewerView

        public INFSettingsViewerViewModel ViewModel
        {
            get
            {
                // No view model is kept, so callers reading it through the interface always get
                // null.
                return null;
            }
        }

        #endregion

        #endregion

        #region Methods
        
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #region INFSettingsGroupView
        
        /// <summary>
        /// Empty, so a group refresh leaves the shown content as it is.
        /// </summary>
        public void Refresh()
        {
        }

        #endregion
    }
}
