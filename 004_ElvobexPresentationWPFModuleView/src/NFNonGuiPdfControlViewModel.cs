/*
 * Backs a PDF control view as one shared MEF export, with the same life cycle as the bitmap viewer
 * model. It resolves the project controller, starts disabled, subscribes to the reset event, and
 * releases that subscription in Dispose(true). It also exposes a track mode number and a
 * selected-text string. Neither of these raises change notifications, and Clear resets neither.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Viewer
{
    [Export(typeof(NFNonGuiPdfControlViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFNonGuiPdfControlViewModel : NFViewModel
    {
        #region Composites

        private bool _Disposed;

        #endregion

        #region Constructors

        public NFNonGuiPdfControlViewModel() : base(true)
        {
            ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();

            IsEnabled = false;
            // TrackModeState starts at 0; SelectedText stays null until a caller assigns it.
            TrackModeState = 0;
            SubscribeToEvents();

            NotImplementedCommand = new DelegateCommand(OnNotImplemented, CanNotImplemented);
        }

        #endregion

        #region Destructors

        /// <summary>
        /// Unsubscribes only on the first disposing call; base.Dispose runs on every call.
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
        public int TrackModeState { get; set; }
        public string SelectedText { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Runs on the UI thread when the reset event is published. The argument is ignored and
        /// only the inherited Node is cleared.
        /// </summary>
        private void ResetSecondaryViews(object Obj)
        {
            Clear();
        }

        private void Clear()
        {
            Node = null;

        }

        #endregion

        #region Commands

        public ICommand NotImplementedCommand { get; private set; }

        /// <summary>
        /// Reached through NotImplementedCommand, whose can-execute check always returns true, so
        /// the command is never disabled. It shows an OK-only information message box built from
        /// resource strings.
        /// </summary>
        public void OnNotImplemented()
        {
            InfrastructureClientService.ShowMessageBox(Strings.NFNonGuiPdfControlViewModel_OnNotImplemented_Diese_Funktion_ist_noch_nicht_implementiert_,
                Strings.NFNonGuiPdfControlViewModel_OnNotImplemented_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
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
