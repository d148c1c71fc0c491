using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.Events;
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
            EventAggregator.GetEvent<NFOpenAttachedDocumentEvent>().Subscribe(OpenAttachedDocument, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFExecuteHyperlinkNodeEvent>().Subscribe(ExecuteHyperlinkNode, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFExecuteHyperlinkEvent>().Subscribe(ExecuteHyperlink, ThreadOption.UIThread);
        }

        public override void UnsubscribeFromEvents()
        {
            EventAggregator.GetEvent<NFOpenAttachedDocumentEvent>().Unsubscribe(OpenAttachedDocument);
            EventAggregator.GetEvent<NFExecuteHyperlinkNodeEvent>().Unsubscribe(ExecuteHyperlinkNode);
            EventAggregator.GetEvent<NFExecuteHyperlinkEvent>().Unsubscribe(ExecuteHyperlink);
        }

        /// <summary>
        /// An item or node to be opened (OnOpenDocument of the items and of the tree) opens the web address of a web link,
        /// or a juris link's document at juris's address for its id, with the system's handler, else the document of its
        /// first attachment that names one: read from the node's repository, it is handed on as the documents pane opens one.
        /// </summary>
        private void OpenAttachedDocument(NFNode Node)
        {
            NFAttachment Link = Node.GetAttachments().FirstOrDefault(n => n.AttachmentType == (int)NFAttachmentType.Http || n.AttachmentType == (int)NFAttachmentType.JurisOnline);
            if (Link != null)
            {
                Process.Start(Link.AttachmentType == (int)NFAttachmentType.Http ? Link.Uri : NFStringConstant.JurisUriFileAccess.Replace(NFStringConstant.UriFileAccessFileIdPlaceHolder, Link.Uri));
                return;
            }
            NFAttachment Attachment = Node.GetAttachments().FirstOrDefault(n => n.DocumentId != Guid.Empty);
            NFStructureItemViewModel Item = InfrastructureClientService.ActiveOpenStructureItemViewModel;
            if (Attachment == null || Item == null)
                return;
            NFDocument Document = RepositoryService.GetDocument(Item.Engine.EndpointNamePostfix, Node.MyRepositoryId, Attachment.DocumentId);
            if (Document != null)
            {
                Document.MyRepositoryId = Node.MyRepositoryId;
                EventAggregator.GetEvent<NFOpenDocumentEvent>().Publish(Document);
            }
        }

        private void ExecuteHyperlinkNode(NFNode Node)
        {
            ExecuteHyperlink(Node.Hyperlink);
        }

        /// <summary>
        /// A hyperlink (of an item or node opened, a link clicked in a note, the Manager started with one) is followed as
        /// the search pane follows a hyperlink node: an Elvobex link's object is read from the first engine that holds
        /// it and selected; any other address is opened with the system's handler.
        /// </summary>
        private void ExecuteHyperlink(string Hyperlink)
        {
            List<NFDomainObjectType> Types = new List<NFDomainObjectType>();
            List<Guid> Ids = new List<Guid>();
            string Parameters = "", ProjectFilename = "", EnginePostfix = "";
            if (!Hyperlink.StartsWith("elvobex://", StringComparison.InvariantCultureIgnoreCase))
            {
                Process.Start(Hyperlink);
            }
            else if (NFHyperlinkTools.ParseHyperlink(Hyperlink, Types, Ids, ref Parameters, ref ProjectFilename, ref EnginePostfix))
            {
                // A link into a project file names the file; its repository id is that of an earlier opening, so the file
                // is prepared (or found open) as the attachments' source data does, and its repository is used.
                NFRepository FileRepository = !string.IsNullOrWhiteSpace(ProjectFilename) && ZetaLongPaths.ZlpIOHelper.FileExists(ProjectFilename) ? ProjectController.PrepareProjectAsFile(NFStringConstant.LocalEnginePostfix, ProjectFilename) : null;
                foreach (NFEngine Engine in InfrastructureClientService.AccessibleEngines)
                {
                    NFNode Found = RepositoryService.GetDomainObject(Engine.EndpointNamePostfix, FileRepository != null ? FileRepository.Id : Ids[Types.IndexOf(NFDomainObjectType.Repository)], Ids.Last(), Types.Last()) as NFNode;
                    if (Found != null)
                    {
                        InfrastructureClientService.FindAndSelectNode(Found, false);
                        break;
                    }
                }
            }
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
