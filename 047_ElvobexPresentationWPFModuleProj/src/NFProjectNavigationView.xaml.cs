using System.ComponentModel.Composition;
using System.Windows;
using Elvobex.Presentation.WPF.Infrastructure;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Projects
{
    /// <summary>
    /// The project navigation pane that NFProjectsModule registers in LeftPanesRegion: the
    /// repositories of NFProjectNavigationViewModel and the projects of the selected one.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFProjectNavigationView : RadPane, INFProjectNavigationView
    {
        public NFProjectNavigationView()
        {
            InitializeComponent();
        }

        [Import]
        private NFProjectNavigationViewModel ViewModel
        {
            get { return (NFProjectNavigationViewModel)DataContext; }
            set
            {
                value.View = this;
                DataContext = value;
            }
        }

        public void Show()
        {
            if (this.IsHidden)
                this.IsHidden = false;
        }

        public void Hide()
        {
            if (!this.IsHidden)
                this.IsHidden = true;
        }

        public bool Hidden()
        {
            return this.IsHidden;
        }

        /// <summary>
        /// Closes the selected project if it is open: the project controller hides its structure
        /// pane, which then reports itself closed.
        /// </summary>
        private void CloseProject_Click(object sender, RoutedEventArgs e)
        {
            NFStructureItemViewModel Project = ViewModel.SelectedItem == null ? null : ViewModel.SelectedItem.SelectedItem;
            if (Project != null && Project.IsOpen)
            {
                ViewModel.EventAggregator.GetEvent<NFCloseProjectEvent>().Publish(Project);
            }
        }
    }
}
