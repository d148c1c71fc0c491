/*
 * Opens the sync-copies dialog when NFShowSyncCopiesDialogEvent is published, handling the event
 * on the UI thread. A valid request stores the node in NodeForDialog, shows a wait cursor and
 * navigates the modeless sizable dialog region to the sync-copies view. If no project structure is
 * open or the node is null, it publishes NFCloseSyncCopiesDialogEvent instead. The subscription is
 * made in the constructor and removed in Dispose.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Threading;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Items
{
    [Export(typeof(INFSyncCopiesController))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFSyncCopiesController : NFController, INFSyncCopiesController
    {
        #region Private Properties

        private static readonly EventWaitHandle _WaitHandle = new AutoResetEvent(false);
        private bool _Disposed = false;

        #endregion

        #region Construction and Disposing

        public NFSyncCopiesController()
        {
            ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
            CommandManager = ServiceLocator.Current.GetInstance<INFCommandManager>();
            
            // Subscribing in the constructor means the shared instance listens as soon as MEF
            // creates it, before Initialize is called.
            SubscribeToEvents();
        }

        #endregion

        #region MefContainer

        [Import]
        public CompositionContainer MefContainer { get; set; }

        #endregion

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    UnsubscribeFromEvents();
                }
            }
            _Disposed = true;
            base.Dispose(disposing);
        }

        #endregion

        #region INFSyncCopiesController Members

        public INFProjectController ProjectController { get; private set; }
        public INFCommandManager CommandManager { get; private set; }

        /// <summary>
        /// Holds the node of the latest valid request; a rejected request leaves the previous value
        /// in place.
        /// </summary>
        public NFNode NodeForDialog { get; set; }

        #endregion

        #region Private Methods

        private void ShowSyncCopiesDialog(NFNode Node)
        {
            // Both an open project structure and a node are required; missing either one leads to
            // the close event instead of navigation.
            if (InfrastructureClientService.ActiveOpenProjectStructureViewModel != null && Node != null)
            {
                // The node is stored before navigation starts, so it is already set when the
                // target view is created.
                NodeForDialog = Node;
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                RegionManager.RequestNavigate(
                    "ModelessSizableDialogRegion",
                    new Uri("/NFSyncCopiesDialogViewUserControl", UriKind.Relative));
            }
            else
            {
                // The close event carries no node, only a null payload.
                EventAggregator.GetEvent<NFCloseSyncCopiesDialogEvent>().Publish(null);
            }
        }

        #endregion

        #region INFController Members

        public void Initialize()
        {
        }

        public override void SubscribeToEvents()
        {
            // ThreadOption.UIThread makes Prism run the handler on the UI dispatcher, which the
            // cursor change and region navigation require.
            EventAggregator.GetEvent<NFShowSyncCopiesDialogEvent>().Subscribe(
                ShowSyncCopiesDialog,
                ThreadOption.UIThread);
        }

        public override void UnsubscribeFromEvents()
        {
            EventAggregator.GetEvent<NFShowSyncCopiesDialogEvent>().Unsubscribe(
                ShowSyncCopiesDialog);
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion
    }
}
