using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Services
{
    /// <summary>
    /// The new-repository wizard that the service controller navigates to in the sizable modal region by the name
    /// "NFNewRepositoryWizardViewUserControl": the current page of its view model, and the back, next, finish and
    /// cancel buttons.
    /// </summary>
    [Export("NFNewRepositoryWizardViewUserControl")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFNewRepositoryWizardViewUserControl : NFDialogUserControl, INFConcreteDialogUserControl, INFNewRepositoryWizardView
    {
        public NFNewRepositoryWizardViewUserControl()
        {
            InitializeComponent();
        }

        [Import]
        private NFNewRepositoryWizardViewModel ViewModel
        {
            get { return DataContext as NFNewRepositoryWizardViewModel; }
            set
            {
                value.View = this;
                DataContext = value;
            }
        }

        public Window ParentWindow { get; set; }

        public string Title { get { return Strings.NFNewRepositoryWizardViewUserControl_Title_Assistent__Anlegen_eines_neuen_Elvobex_Projektspeichers; } }

        public string HelpContext { get { return ""; } }

        /// <summary>
        /// The shared view model starts again on its first page, with the accessible engines, each time the wizard opens.
        /// </summary>
        private void NFDialogUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.Initialize();
        }

        private void LightRepositoryPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ViewModel.LightRepositoryPassword = ((PasswordBox)sender).SecurePassword;
        }

        private void LightRepositoryPasswordConfirmation_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ViewModel.LightRepositoryPasswordConfirmation = ((PasswordBox)sender).SecurePassword;
        }

        private void PasswordLogin_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ViewModel.PasswordLogin = ((PasswordBox)sender).SecurePassword;
        }

        public void Close()
        {
            if (ParentWindow != null)
                ParentWindow.Close();
        }

        public void Refresh(NFNewRepositoryWizardViewModel ViewModel)
        {
            this.ViewModel = ViewModel;
        }
    }
}
