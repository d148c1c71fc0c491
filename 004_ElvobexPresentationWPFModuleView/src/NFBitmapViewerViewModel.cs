/*
 * Backs a bitmap viewer view as one shared MEF export. The constructor resolves the project
 * controller from the service locator, starts disabled and subscribes to the reset event. When
 * that event arrives on the UI thread, Clear drops the current node. Dispose releases the
 * subscription, and the single command is always executable and shows an informational message
 * box.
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
    /// <summary>
    /// With the shared creation policy the container hands out one instance, so its subscription
    /// and state are common to every importer.
    /// </summary>
    [Export(typeof(NFBitmapViewerViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFBitmapViewerViewModel : NFViewModel
    {
        #region Composites

        private bool _Disposed;

        #endregion

        #region Constructors

        public NFBitmapViewerViewModel() : base(true)
        {
            ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();

            IsEnabled = false;
            // The subscription is made at construction, so the instance reacts to resets from the
            // moment it exists until Dispose(true).
            SubscribeToEvents();

            NotImplementedCommand = new DelegateCommand(OnNotImplemented, CanNotImplemented);
        }

        #endregion

        #region Destructors

        /// <summary>
        /// The _Disposed guard makes repeated calls unsubscribe only once. A finalizer call
        /// (disposing false) skips unsubscribing, and base.Dispose runs on every call.
        /// </summary>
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

        #region Properties

        public INFViewerView View { get; set; }
        public INFProjectController ProjectController { get; private set; }
        public NFViewerViewModel ViewerViewModel { get; set; }

        #endregion

        #region Commands

        public System.Windows.Input.ICommand NotImplementedCommand { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Handler for the reset event; the payload is ignored.
        /// </summary>
        private void ResetSecondaryViews(object Obj)
        {
            Clear();
        }

        private void Clear()
        {
            Node = null;

        }

        public void OnNotImplemented()
        {
            InfrastructureClientService.ShowMessageBox(Strings.NFBitmapViewerViewModel_OnNotImplemented_Diese_Funktion_ist_noch_nicht_implementiert_,
                Strings.NFBitmapViewerViewModel_OnNotImplemented_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
        }

        public bool CanNotImplemented()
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
        }

        public override void UnsubscribeFromEvents()
        {
            EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Unsubscribe(ResetSecondaryViews);
        }

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion

    }
}
