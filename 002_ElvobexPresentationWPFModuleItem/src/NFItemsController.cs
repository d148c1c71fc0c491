using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Threading;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Items
{
    /// <summary>
    /// One shared instance serves every importer, so the tag dialog fields below act as a hand-off
    /// between the new tag view model and whoever reads the result.
    /// </summary>
    [Export(typeof(INFItemsController))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFItemsController : NFController, INFItemsController
    {
        #region Private Properties

        private static readonly EventWaitHandle _WaitHandle = new AutoResetEvent(false);
        private bool _Disposed = false;

        #endregion

        #region Construction and Disposing

        /// <summary>
        /// Resolves its collaborators through the service locator rather than MEF imports, so both
        /// are set before SubscribeToEvents runs.
        /// </summary>
        public NFItemsController()
        {
            ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
            CommandManager = ServiceLocator.Current.GetInstance<INFCommandManager>();
            
            SubscribeToEvents();
        }

        #endregion

        #region MefContainer

        [Import]
        public CompositionContainer MefContainer { get; set; }

        #endregion

        #region IDisposable

        /// <summary>
        /// Unsubscribes only on the first explicit dispose; the base dispose still runs on every
        /// call.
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

        #region INFItemsController Members

        public INFProjectController ProjectController { get; private set; }
        public INFCommandManager CommandManager { get; private set; }

        /// <summary>
        /// NewTagOk and NewTagName are reset by the new tag view model when its dialog opens and
        /// set only when OK is pressed, so a caller reading them after the dialog closes sees false
        /// and an empty name on cancel.
        /// </summary>
        public NFTagItem TagItemForDialog { get; set; }
        public bool NewTagOk { get; set; }
        public string NewTagName { get; set; }
        public string NewTagWindowTitle { get; set; }

        #endregion

        #region INFController Members

        public void Initialize()
        {
        }

        public override void SubscribeToEvents()
        {
        }

        public override void UnsubscribeFromEvents()
        {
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
