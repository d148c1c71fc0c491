/*
 * Opens documents in response to NFOpenDocumentEvent: Initialize subscribes the handler on the UI
 * thread, and Dispose removes the subscription. The handler downloads the chosen document into the
 * active repository's workspace and starts its file. MEF shares a single instance of the
 * controller, and its constructor pulls the project controller and command manager from the
 * service locator.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Timers;
using System.Windows;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.Documents
{
    /// <summary>
    /// Der NFDocumentController ist der Controller des NFDocumentModules
    /// </summary>
    [Export(typeof(INFDocumentController))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFDocumentController : NFController, INFDocumentController
    {
        #region Fields (1)
        /// <summary>
        /// Keeps the unsubscribe from running more than once across repeated Dispose calls.
        /// </summary>
        private bool _Disposed = false;
        #endregion Fields



        #region Constructors (1)
        public NFDocumentController()
        {
            ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
            CommandManager = ServiceLocator.Current.GetInstance<INFCommandManager>();
        }
        #endregion Constructors

        #region Methods (1) 

        #region Protected Methods (1) 

        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    this.UnsubscribeFromEvents();
                }
            }
            // Set even when disposing is false, so a later Dispose(true) no longer unsubscribes;
            // base.Dispose still runs on every call.
            _Disposed = true;


            base.Dispose(disposing);
        }

        #endregion Protected Methods

        #endregion Methods

        #region Properties (4) 

        /// <summary>
        /// Filled by MEF after construction, so it is still null inside the constructor.
        /// </summary>
        [Import]
        public CompositionContainer MefContainer { get; set; }

        public INFProjectController ProjectController { get; private set; }

        public INFCommandManager CommandManager { get; private set; }

        #endregion Properties

        #region Other Methods
        /// <summary>
        /// Must be called before open requests are handled, because the constructor does not
        /// subscribe.
        /// </summary>
        public void Initialize()
        {
            this.SubscribeToEvents();
        }

        public override void SubscribeToEvents()
        {
            // UIThread makes Prism deliver each event on the UI thread, where the handler reads
            // the active structure item and starts the process.
            EventAggregator.GetEvent<NFOpenDocumentEvent>().Subscribe(OpenDocument, ThreadOption.UIThread);
        }

        public override void UnsubscribeFromEvents()
        {
            EventAggregator.GetEvent<NFOpenDocumentEvent>().Unsubscribe(OpenDocument);
        }

        /// <summary>
        /// A document to be opened (the documents pane's and the items' open) is checked out into its repository's
        /// download folder, and its file (not a PDF's annotation file) is started with the application it belongs to.
        /// </summary>
        private void OpenDocument(NFDocument Document)
        {
            NFStructureItemViewModel Item = InfrastructureClientService.ActiveOpenStructureItemViewModel;
            // Skips PDF annotation files by extension, ignoring case: for plan.xfdf and plan.pdf
            // the result is plan.pdf, and with only .xfdf files it is null and nothing opens.
            NFFile File = Document.Files.FirstOrDefault(n => n.Extension.ToLower() != ".xfdf");
            // Because of the && order, Download runs only when both an active item and a file
            // exist, and the file starts only when Download returns true.
            if (Item != null && File != null &&
                DocumentService.Download(Item.Engine.EndpointNamePostfix, Document.MyRepositoryId, Item.Project.Id, Document, Item.Repository.FileWorkspacePath, true, true, false, false))
            {
                Process.Start(File.FilenameCheckedOut);
            }
        }



        public override string ToString()
        {
            return base.ToString();
        }

        #endregion
    }
}
