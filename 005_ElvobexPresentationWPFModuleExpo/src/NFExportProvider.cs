/*
 * Abstract base for export providers that holds the export manager it is given, builds its own
 * object-graph parser with fixed settings, and carries a caller-set cancellation token; disposal
 * uses the dispose pattern with a finalizer.
 */
using System;
using System.Threading;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    [Serializable()]
    public abstract class NFExportProvider : IDisposable
    {

        private bool _Disposed = false;

        protected INFExportManager _ExportManager;
        protected NFObjectGraphParser _Parser;
        /// <summary>
        /// Starts null and is not set here, so readers must allow for null.
        /// </summary>
        protected NFExportDefinition _Definition = null;
        
        /// <summary>
        /// If never set this stays the default token, which can never be cancelled.
        /// </summary>
        public CancellationToken CancelToken { get; set; }

        protected NFExportProvider(INFExportManager ExportManager)
        {
            _ExportManager = ExportManager;
            _Parser = new NFObjectGraphParser(false, false, false, true, -1);
        }

        public virtual void Dispose()
        {
            Dispose(true);
            // Stops the finalizer running again after an explicit dispose.
            GC.SuppressFinalize(this);
        }

        void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }
            _Disposed = true;
        }      

        ~NFExportProvider()
        {
            Dispose(false);
        }

        public override string ToString()
        {
            // Object.ToString gives the runtime type's full name.
            return base.ToString();
        }
    }
}
