using System;
using System.Threading;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    /// <summary>
    /// Base class for import providers. It holds the definition, the manager, the cancellation
    /// token and the project context of the current import, and derived classes fill these in when
    /// they run.
    /// </summary>
    [Serializable]
    public abstract class NFImportProvider: IDisposable
    {
        #region Variablen 
        
        /// <summary>
        /// Objektdisponierung
        /// </summary>
        bool _Disposed = false;

        #endregion //Variablen

        #region Eigenschaften

        /// <summary>
        /// CancellationToken für laufende Transaktionen
        /// </summary>
        public CancellationToken CancelToken { get; set; }

        #endregion //Eigenschaften

        #region geschützte Variablen

        /// <summary>
        /// Definition des aktuellen Imports
        /// </summary>
        protected NFImportDefinition _ImportDefinition;

        /// <summary>
        /// Import-Verwaltung
        /// </summary>
        protected INFImportManager _ImportManager;

        /// <summary>
        /// Neues RootProject, falls nicht in ein existierendes Projekt importiert wird
        /// </summary>
        protected NFProject _RootProject;

        /// <summary>
        /// Neuer RootStructureNode, Falls in ein existierendes Projekt importiert wird
        /// </summary>
        protected NFStructureNode _RootStructureNode;

        /// <summary>
        /// Umschließendes Projekt für den aktuellen Import
        /// </summary>
        protected Guid _ProjectGuid = Guid.Empty;

        #endregion //geschützte Variablen

        #region Konstruktor
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="ImportManager"></param>
        protected NFImportProvider(INFImportManager ImportManager)            
        {
            // All provider work goes through this manager. It is stored as passed in.
            _ImportManager = ImportManager;
        }

        #endregion //Konstruktor

        #region Überschreibungen

        /// <summary>
        /// Objekt löschen
        /// </summary>
        public virtual void Dispose()
        {

            // Dispose(bool) is private, so derived classes cannot override it. They override the
            // public Dispose instead and must call this base method.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        /// <param name="disposing">Bool disposing</param>
        private void Dispose(bool disposing)
        {
            // A second Dispose call, or the finalizer after Dispose, does nothing.
            if (_Disposed)
                return;

            //Erst eigene (unmanaged) dann manualy managed Ressourcen löschen

            _Disposed = true;
        }

        /// <summary>
        /// Destructor
        /// </summary>       
        ~NFImportProvider()
        {
            // Runs only when Dispose was never called.
            this.Dispose(false);
        }

        #endregion //Überschreibungen

        #region Öffentliche Methoden

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion //Öffentliche Methoden
    }
}
