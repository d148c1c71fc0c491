/*
 * Shows concurrency conflicts in a Telerik tree list as a shared MEF part, and lets its view model
 * drive the dialog through the view interface members. The imported view model becomes the
 * DataContext and gets a back-reference to this control. On load, the view model is initialized
 * and the tree gets keyboard focus. On unload, the control saves, detaches the view model from
 * events and sets the client service's NonGuiThreadWaitHandle. KeepAlive is false, so the region
 * does not keep the view after use.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Module.Services.ViewModel;
using Elvobex.Tools;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Services
{
    [Export("NFConcurrencyConflictsDialogViewUserControl")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFConcurrencyConflictsDialogViewUserControl : NFDialogUserControl, INFConcreteDialogUserControl, INFConcurrencyConflictsView, IRegionMemberLifetime
    {
        public NFConcurrencyConflictsDialogViewUserControl() : base("NFConcurrencyConflictsDialog")
        {
            InitializeComponent();
        }

        /// <summary>
        /// The getter only casts DataContext, so it returns the view model only after the import or
        /// Refresh has assigned one. The setter sets DataContext first and then gives the view
        /// model this control as its View.
        /// </summary>
        [Import]
        private NFConcurrencyConflictsDialogViewModel DialogViewModel
        {
            get => (NFConcurrencyConflictsDialogViewModel)DataContext;
            set
            {
                DataContext = value;
                value.View = this;
            }
        }

        [Import]
        public IEventAggregator EventAggregator { get; set; }

        #region ----------   INFConcreteDialogUserControl   ---------------------------

        public Window ParentWindow { get; set; }
        /// <summary>
        /// Title and HelpContext ignore assignments, so callers always read these fixed values.
        /// </summary>
        public string Title { get => Strings.NFConcurrencyConflictsDialogViewUserControl_Title_Konflikte_aufgrund_von_Mehrbenutzer_Zugriff; set { } }
        public string HelpContext { get => "1250"; set { } }

        private void NFDialogUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DialogViewModel.Initialize(null);
            Keyboard.Focus(TreeListView);
        }

        private void NFDialogUserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Save runs while the view model is still subscribed. The wait handle is set only
            // after both earlier steps are done.
            Save();
            DialogViewModel.UnsubscribeFromEvents();
            DialogViewModel.InfrastructureClientService.NonGuiThreadWaitHandle.Set();
        }

        #endregion

        #region ----------   EVENTS   -------------------------------------------------------------------
        private void TreeListView_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void TreeListView_Deleting(object sender, GridViewDeletingEventArgs e)
        {
            // Every delete request from the grid is cancelled, so rows are never removed through
            // the tree list itself.
            e.Cancel = true;
        }

        private void TreeListView_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void TreeListView_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            // The view model recomputes which commands may run, because they depend on the new
            // selection.
            DialogViewModel.UpdateCommandStates();
        }

        private void TreeListView_DataLoaded(object sender, EventArgs e)
        {
        }
        #endregion

        #region ----------   INFConcurrencyConflictsView   ----------------------------------------------

        public string GetString(string ResourceKey)
        {
            // FindResource throws when the key is not found, so callers must pass an existing
            // resource key.
            return FindResource(ResourceKey).ToString();
        }

        public void ExpandAll()
        {
            TreeListView.ExpandAllHierarchyItems();
        }

        public void ExpandSelectedItems()
        {
            // Only the currently selected rows are expanded, one at a time, and unselected rows
            // keep their state.
            foreach (var SelectedItem in TreeListView.SelectedItems)
            {
                TreeListView.ExpandHierarchyItem(SelectedItem);
            }
        }

        public void SelectAndScrollTo(NFConcurrencyConflictItemRowViewModel Row, bool ShowView = true)
        {
            // Scrolls the row into view asynchronously. The completion callback does nothing.
            TreeListView.ScrollIntoViewAsync(Row, FrameworkElement =>
            {
            });
        }

        public void UnselectAll()
        {
            TreeListView.UnselectAll();
        }

        public void Refresh(NFConcurrencyConflictsDialogViewModel DialogViewModel)
        {
            // Clearing DataContext first makes bindings re-evaluate even when the same view model
            // instance is passed in again.
            DataContext = null;
            this.DialogViewModel = DialogViewModel;
        }

        public void SetFocus()
        {
            // The window is focused and activated before the tree gets keyboard focus. This call
            // needs ParentWindow to be set, while Close accepts null.
            ParentWindow.Focus();
            ParentWindow.Activate();
            Keyboard.Focus(TreeListView);
        }

        public void Close()
        {
            ParentWindow?.Close();
        }

        /// <summary>
        /// Hides the base member. Prism reads this value to remove the view from its region when it
        /// is deactivated.
        /// </summary>
        public new bool KeepAlive => false;

        #endregion
    }
}
