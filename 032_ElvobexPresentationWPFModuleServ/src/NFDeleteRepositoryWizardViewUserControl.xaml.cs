using System.ComponentModel.Composition;
using System.Windows;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Services
{
    /// <summary>
    /// The delete-repository wizard that the service controller navigates to in the sizable modal region by the name
    /// "NFDeleteRepositoryWizardViewUserControl": its page (what to delete, the repository's name typed to confirm),
    /// and the back, next, delete and cancel buttons.
    /// </summary>
    [Export("NFDeleteRepositoryWizardViewUserControl")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFDeleteRepositoryWizardViewUserControl : NFDialogUserControl, INFConcreteDialogUserControl, INFDeleteRepositoryWizardView
    {
        public NFDeleteRepositoryWizardViewUserControl()
        {
            InitializeComponent();
        }

        [Import]
        private NFDeleteRepositoryWizardViewModel ViewModel
        {
            get { return DataContext as NFDeleteRepositoryWizardViewModel; }
            set
            {
                value.View = this;
                DataContext = value;
            }
        }

        public Window ParentWindow { get; set; }

        public string Title { get { return Strings.NFDeleteRepositoryWizardViewUserControl_Title_Assistent__Löschen_eines_Elvobex_Projektspeichers; } }

        public string HelpContext { get { return ""; } }

        /// <summary>
        /// The shared view model starts again, for the repository the service controller was handed, each time the
        /// wizard opens.
        /// </summary>
        private void NFDialogUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.Initialize();
        }

        public void Close()
        {
            if (ParentWindow != null)
                ParentWindow.Close();
        }

        /// <summary>
        /// DataContext is cleared first, so the page's title reads the newly handed repository's name although the
        /// page stays the same.
        /// </summary>
        public void Refresh(NFDeleteRepositoryWizardViewModel ViewModel)
        {
            DataContext = null;
            this.ViewModel = ViewModel;
        }
    }
}
