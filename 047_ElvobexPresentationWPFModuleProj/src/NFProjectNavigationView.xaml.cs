/*
 * Navigation pane, a Telerik RadPane exported as a shared MEF part whose imported view model gets
 * a reference to the view and serves as its DataContext. Show and Hide change IsHidden only when
 * it differs, and Hidden reports it.
 */
using System.ComponentModel.Composition;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Projects
{
    /// <summary>
    /// The project navigation pane that NFProjectsModule registers in LeftPanesRegion: the
    /// repositories of NFProjectNavigationViewModel.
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
            // This is a direct cast, so a DataContext of another type throws here; the dialogs'
            // getters use as and give null instead.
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
    }
}
