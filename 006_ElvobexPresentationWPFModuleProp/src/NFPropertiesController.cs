/*
 * Properties-pane controller exported to MEF as one shared INFPropertiesController, so every
 * importer receives the same instance. The constructor takes the command manager from the service
 * locator and calls SubscribeToEvents, and Dispose calls UnsubscribeFromEvents. The repository,
 * the properties bag and the container are set from outside after construction.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using System.Windows.Controls;
using ZetaLongPaths;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.ServiceLocation;

namespace Elvobex.Presentation.WPF.Module.Properties
{
    [Export(typeof(INFPropertiesController))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFPropertiesController : NFController, INFPropertiesController
    {
        private bool _Disposed;

        public NFPropertiesController()
        {
            // Resolved through the global service locator, so the locator must be configured
            // before MEF creates this part.
            CommandManager = ServiceLocator.Current.GetInstance<INFCommandManager>();
            SubscribeToEvents();
        }

        protected override void Dispose(bool disposing)
        {
            // The flag stops a second Dispose call from unsubscribing twice, while the base class
            // Dispose still runs on every call.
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

        /// <summary>
        /// MEF fills this import after the constructor has run, so it is still null inside the
        /// constructor.
        /// </summary>
        [Import]
        public CompositionContainer MefContainer { get; set; }
        public INFCommandManager CommandManager { get; private set; }

        public NFRepository Repository { get; set; }

        public NFPropertiesBag PropertiesBag { get; set; }

        #region NFController Members

        public void Initialize()
        {
        }

        public override void SubscribeToEvents()
        {
        }

        public override void UnsubscribeFromEvents()
        {
        }

        public override string ToString()
        {
            return base.ToString();
        }
        #endregion NFController Members
    }
}
