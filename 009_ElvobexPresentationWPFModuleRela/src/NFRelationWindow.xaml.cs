/*
 * Ribbon window that hosts the relation view user control and forwards view interface calls to it;
 * its view model is imported by MEF and the window itself is shared as a single instance. The
 * window is never really closed: Closing stores its geometry through NFPersistWindowState,
 * cancels, and hides it through the view model. Show and Hide toggle visibility and restore or
 * save geometry. On Loaded it applies the view model's visibility, subscribes the view model to
 * events and restores, fits and moves the saved layout.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Relations {
    [Export(typeof(INFRelationWindow))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFRelationWindow : RadRibbonWindow, INFRelationWindow {
        private readonly NFPersistWindowState _WindowState;

        /// <summary>
        /// Runs once before the first instance is created, so the theme flag is set before
        /// InitializeComponent builds any window.
        /// </summary>
        static NFRelationWindow() {
            RadRibbonWindow.IsWindowsThemeEnabled = true;
        }

        public NFRelationWindow() {
            this.InitializeComponent();
            // The fixed name makes this window's settings keys NFRelationWindowTop,
            // NFRelationWindowLeft and so on.
            this._WindowState = new NFPersistWindowState(this, "NFRelationWindow");
        }

        /// <summary>
        /// The setter runs when MEF satisfies the import after construction. It gives the view
        /// model a back reference to this window and binds both the window and the inner user
        /// control to it, and the getter reads it back from DataContext.
        /// </summary>
        [Import]
        private NFRelationViewModel ViewModel {
            get { return ( NFRelationViewModel )DataContext; }
            set {
                value.View = this;
                this.RelationViewUserControl.DataContext = value;
                this.DataContext = value;
            }
        }

        private void RadRibbonWindow_Loaded(Object sender, RoutedEventArgs e) {
            this.Visibility = this.ViewModel.IsVisible ? Visibility.Visible : Visibility.Collapsed;
            this.ViewModel.SubscribeToEvents();
            this._WindowState.LoadFitMove();
        }
        
        private void RadRibbonWindow_Closing(Object sender, CancelEventArgs e) {
            this._WindowState.Save();                                                 //Store size to Settings
            // Cancelling keeps the shared instance alive for reuse; during shutdown the view
            // model's visibility flag is left unchanged.
            e.Cancel = true;
            if( !this.ViewModel.InfrastructureClientService.ShutDownRunning)
                this.ViewModel.ViewVisible = false;
        }

        public Boolean IsFloatingPane {
            get { return true; }
        }

        public String GetString(String ResourceKey) {
            // FindResource throws when the key is not found in the resource lookup.
            return (FindResource(ResourceKey).ToString());
        }

        #region View Interface
        public void Initialize() {
            this.RelationViewUserControl.Initialize();
        }

        public void EnableDragDrop(Boolean Enable) {
            this.RelationViewUserControl.EnableDragDrop(Enable);
        }

        public void AnnotationContentChanged(Guid Id) {
            this.RelationViewUserControl.AnnotationContentChanged(Id);
        }

        public void BeginBindings() {
            this.RelationViewUserControl.BeginBindings();
        }

        public void CommitBindings() {
            this.RelationViewUserControl.CommitBindings();
        }

        public void CancelBindings() {
            this.RelationViewUserControl.CancelBindings();
        }

        /// <summary>
        /// Does nothing while hidden; otherwise it refreshes the control and gives both logical and
        /// keyboard focus to the rows items control.
        /// </summary>
        public void Refresh() {
            if (this.ViewModel.IsVisible) {
                this.RelationViewUserControl.Refresh();
                this.RelationViewUserControl.RelationRowsItemsControl.Focus();
                Keyboard.Focus(this.RelationViewUserControl.RelationRowsItemsControl);
            }
        }
        #endregion

        #region INFViewWindow Interface
        public void Show() {
            this.ViewModel.IsVisible = true;
            this.Visibility = Visibility.Visible;
            // Uses Load only, so unlike the Loaded handler the restored bounds are not fitted or
            // moved into view.
            this._WindowState.Load();
        }

        public void Hide() {
            // Geometry is saved before collapsing, and the view model's own settings are saved
            // last.
            this._WindowState.Save();                                                 //Store size to Settings
            this.ViewModel.IsVisible = false;
            this.Visibility = Visibility.Collapsed;
            this.ViewModel.SaveSettings();
        }

        public Boolean Hidden() {
            return !this.ViewModel.IsVisible;
        }
        #endregion
    }
}
