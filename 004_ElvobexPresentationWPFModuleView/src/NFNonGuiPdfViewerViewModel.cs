/*
 * Backs the non-GUI PDF viewer view as one shared MEF export. From construction it listens to
 * docking-configuration-loaded and docking-pane-closed events. When either event names the viewer
 * pane, it raises a change notification named ViewVisible. The reset-event subscription is handled
 * separately by SubscribeToEvents and UnsubscribeFromEvents, and Dispose(true) drops all three
 * subscriptions.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Viewer
{
    [Export(typeof(NFNonGuiPdfViewerViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFNonGuiPdfViewerViewModel : NFViewModel
    {

        #region Composites

        private bool _Disposed;
        private Guid _MyGuid = Guid.NewGuid();
        private string _Filename = "";
        private bool _TargetDocument = true;
        private bool _TargetPage;
        private string _Title = "";

        private bool _AutoAttachByDialog;
        private bool _AutoAttachToList;
        private bool _CollectAndAttachMarkings;

        private bool _RelationColumnSelectionEnabled;
        private NFRelationColumnViewModel _SelectedRelationColumn;
        private NFCategory _SelectedRelationColumnCategory;

        #endregion

        #region Constructors

        public NFNonGuiPdfViewerViewModel() : base(true)
        {
            ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();

            // These two subscriptions are made here rather than in SubscribeToEvents, so they stay
            // active whether or not the reset subscription has been made. Both deliver on the UI
            // thread.
            EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Subscribe(DockingConfigLoaded, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Subscribe(DockingPaneClosed, ThreadOption.UIThread);

            NotImplementedCommand = new DelegateCommand(OnNotImplemented, CanNotImplemented);
        }

        #endregion

        #region Destructors

        /// <summary>
        /// On the first disposing call all three subscriptions are removed; later calls only reach
        /// base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    // Each Unsubscribe passes the same method on this instance that was used to
                    // subscribe, which is how the event identifies the subscription to remove.
                    EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Unsubscribe(DockingConfigLoaded);
                    EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Unsubscribe(DockingPaneClosed);
                    UnsubscribeFromEvents();
                }
            }

            _Disposed = true;
            base.Dispose(disposing);
        }

        #endregion

        #region Properties

        public INFNonGuiPdfViewerView View { get; set; }

        public INFProjectController ProjectController { get; private set; }

        #endregion

        #region Commands
        public System.Windows.Input.ICommand NotImplementedCommand { get; private set; }

        #endregion

        #region Methods

        private void ResetSecondaryViews(object Obj)
        {
        }
        /// <summary>
        /// The tag is compared exactly and case-sensitively with ViewerPane, so other panes' events
        /// are ignored. A null tag simply fails the comparison.
        /// </summary>
        private void DockingConfigLoaded(string Tag)
        {
            if (Tag == "ViewerPane") RaisePropertyChanged("ViewVisible");
        }
        private void DockingPaneClosed(string Tag)
        {
            if (Tag == "ViewerPane") RaisePropertyChanged("ViewVisible");
        }

        #endregion

        #region Commands

        /// <summary>
        /// Private handler behind NotImplementedCommand; it shows an OK-only information message
        /// box built from resource strings.
        /// </summary>
        private void OnNotImplemented()
        {
            InfrastructureClientService.ShowMessageBox(Strings.NFNonGuiPdfViewerViewModel_OnNotImplemented_Diese_Funktion_ist_noch_nicht_implementiert_,
                Strings.NFNonGuiPdfViewerViewModel_OnNotImplemented_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
        }

        private bool CanNotImplemented()
        {
            return true;
        }

        #endregion

        #region Override Methods

        public override void UpdateCommandStates()
        {
        }

        public override void SubscribeToEvents()
        {
            EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Subscribe(ResetSecondaryViews, ThreadOption.UIThread);
            // _SubscribedToEvents is inherited and records whether the reset subscription is
            // active; UnsubscribeFromEvents sets it back to false.
            _SubscribedToEvents = true;
        }

        public override void UnsubscribeFromEvents()
        {
            EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Unsubscribe(ResetSecondaryViews);
            _SubscribedToEvents = false;
        }

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion

    }
}
