/*
 * Holds the shared state of a select-object dialog exchange: the request passed to the dialog, the
 * node infos chosen in it and whether it ended with OK. MEF exports it as a shared part under
 * INFInfrastructureController, so importers from one container get the same instance and see each
 * other's values. Initialize empties the selection before a new round, and the event hooks are
 * empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;

using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
    [Export(typeof(INFInfrastructureController))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFInfrastructureController : NFController, INFInfrastructureController
    {
        /// <summary>
        /// Guards the unsubscribe step so it runs only on the first call; the base Dispose is still
        /// called every time.
        /// </summary>
        private bool _Disposed;

        public NFInfrastructureController()
        {
            // The list is created here so Initialize can clear it without a null check.
            this.SelectedObjectsNodeInfos = new List<NFNodeInfo>();
            this.SubscribeToEvents();
        }

        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    // Clean up the events
                    this.UnsubscribeFromEvents();
                }
            }

            _Disposed = true;

            // Call Base Class
            base.Dispose(disposing);
        }

        /************************************************************************/
        // PROPERTIES     
        /************************************************************************/ 
        [Import]
        public CompositionContainer MefContainer { get; set; }

        public NFSelectObjectInfo SelectObjectInfoForDialog { get; set; }
        public IList<NFNodeInfo> SelectedObjectsNodeInfos { get; set; }
        public bool SelectObjectDialogOk { get; set; }

        /************************************************************************/
        // PUBLIC METHODS     
        /************************************************************************/ 
        public void Initialize()
        {
            // Clears the list in place, so a caller that holds a reference to it sees it emptied
            // too.
            SelectedObjectsNodeInfos.Clear();
        }

        public override void SubscribeToEvents()
        {
        }

        public override void UnsubscribeFromEvents()
        {
        }

        public override String ToString()
        {
            return base.ToString();
        }
    }
}
