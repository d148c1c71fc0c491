/*
 * Controller for document attachments. It opens an attachment by checking the current user and the
 * attachment's process state, writing a virtual attachment to disk when needed, and handing it to
 * an application looked up by extension. It uploads a file by walking the connection's
 * repositories, then documents, then attachment groups to the matching group. It offers to
 * download missing files, and it steps through documents with next and previous. Event wiring in
 * SubscribeToEvents must be undone by UnsubscribeFromEvents, since both work on the same Attacher
 * and StatusController.CommandManager events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using Elvobex.Client.Core.Attachments;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Infrastructure.EventArgs;
using WatiN.Core;
using ZetaLongPaths;
using Microsoft.Practices.ServiceLocation;
using Application = System.Windows.Application;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
    /// <summary>
    /// With the Shared creation policy, MEF gives one instance per container to every importer of
    /// INFAttachmentController.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared), Export(typeof (INFAttachmentController))]
    public sealed class NFAttachmentController : NFController, INFAttachmentController
    {
        #region fields

        private static readonly EventWaitHandle _addAttachmentsFinished;


        private bool _attachmentsLoadedFirstTime;
        private object _containerGettingAttachmentsLock;

        private CompositionContainer _mefContainer;


        private INFAttacher _fileAttacher;
        private INFProjectController _projectController;
        private INFCommandManager _showToolWindowCommandExecuted;
        private INFRichTextManager _superBoldExecuted;
        private NFExtendedAttachmentInfo _uploadAttachmentInfo;

        #endregion

        #region Constructors

        public NFAttachmentController()
        {
        }

        /// <summary>
        /// The base dispose runs first. Only on the explicit path (disposing true) is a full
        /// garbage collection forced, and the finalizer path does just the base work.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                GC.Collect();
            }
        }

        #endregion

        #region Imports

        [Import]
        public CompositionContainer MefContainer
        {
            get
            {
                return _mefContainer;
            }
            set
            {
                _mefContainer = value;
            }
        }

        [Import]
        public INFAttacher Attacher
        {
            get { return _fileAttacher; }
            set
            {
                _fileAttacher = value;
            }
        }


        public INFProjectController ProjectController
        {
            get { return _projectController; }
            private set
            {
                _projectController = value;
            }
        }

        public INFCommandManager CommandManager
        {
            get { return _showToolWindowCommandExecuted; }
            private set
            {
                _showToolWindowCommandExecuted = value;
            }
        }

        public INFRichTextManager RichTextManager
        {
            get { return _superBoldExecuted; }
            set
            {
               _superBoldExecuted = value;
            }
        }

        /// <summary>
        /// AddAttachment takes the uploader's User and Tags from this property, not from its own
        /// info argument, so it must be set before an upload.
        /// </summary>
        public NFExtendedAttachmentInfo AttachmentInfoForDialog
        {
            get { return _uploadAttachmentInfo; }
            set
            {
                _uploadAttachmentInfo = value;
            }
        }

        #endregion

        #region private methods


        /// <summary>
        /// Finds the target by nested ID matching: the repository by repositoryIDToAddAttachment,
        /// then the document by documentToAddTo.ID, then the group by
        /// attachementInfo.AttachmentGroupID. If nothing matches at any level, the method returns
        /// without uploading and without any error.
        /// </summary>
        private void AddAttachment(string fileNameToAdd, Guid repositoryIDToAddAttachment, NFDocument documentToAddTo, ref NFExtendedAttachmentInfo attachementInfo)
        {
            foreach (var repository in _presentationController.Connection.Repositories)
            {
                if (repository.ID == repositoryIDToAddAttachment)
                {
                    foreach (var document in repository.Documents)
                    {
                        if (document.ID == documentToAddTo.ID)
                        {
                            foreach (var attachmentGroup in document.AttachmentGroups)
                            {
                                if (attachmentGroup.ID == attachementInfo.AttachmentGroupID)
                                {
                                    attachmentGroup.UploadFile(fileNameToAdd, this.AttachmentInfoForDialog.User, this.AttachmentInfoForDialog.Tags);
                                    // Only the first matching group receives the file, and the
                                    // return stops all outer loops at once.
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the application through the service locator, using the attachment's Extension
        /// as the lookup key.
        /// </summary>
        private INFAttachmentApplication CreateOrRunAttachmentApplication(NFExtendedAttachmentInfo AttachmentInfo)
        {
            var application = ServiceLocator.Current.GetInstance<INFAttachmentApplication>(AttachmentInfo.Extension);

            // A null result becomes an exception, which OpenAttachment catches and shows in its
            // message box.
            if (application == null) throw new Exception("No application found for attachment!!!!");

            // The application is handed the attachment info before it is returned, so its command
            // works on this attachment.
            application.NFExtendedAttachmentInfo = AttachmentInfo;



            return application;
        }

        /// <summary>
        /// A null info or a null Extension does nothing. Otherwise the resolved application's
        /// attachment command runs with a null parameter.
        /// </summary>
        private void ShowAttachmentDialog(NFExtendedAttachmentInfo AttachmentInfo)
        {
            if (AttachmentInfo != null && AttachmentInfo.Extension != null)
            {

                var application = CreateOrRunAttachmentApplication(AttachmentInfo);

                application.ExecuteAttachmentCommand(null);
            }


        }

        private void UpdateMRUList(object parameter = null)
        {

        }

        /// <summary>
        /// Returns silently when no user is logged in. Only attachments in the Editable, ReadOnly
        /// or OpenLocally state are opened; a null info or any other state shows a message saying
        /// an edit operation is still active.
        /// </summary>
        private void OpenAttachment(NFExtendedAttachmentInfo AttachmentInfo)
        {
            try
            {
                if (ProjectController.CurrentUser == null)
                    return;

                if (AttachmentInfo != null &&
                    (AttachmentInfo.ProcessState == NFAttachmentProcessState.Editable ||
                     AttachmentInfo.ProcessState == NFAttachmentProcessState.ReadOnly ||
                     AttachmentInfo.ProcessState == NFAttachmentProcessState.OpenLocally))
                {
                    if (AttachmentInfo is NFExtendedVirtualAttachmentInfo)
                    {
                        // A virtual attachment is written to its Path only when no file exists
                        // there yet, so an existing local copy is reused.
                        if (File.Exists(AttachmentInfo.Path) == false)
                        {
                            NFExportIO.ExportToFile(
                                ((NFExtendedVirtualAttachmentInfo)AttachmentInfo).VirtualAttachment, AttachmentInfo.Path, false);
                        }

                        // The extension is taken from the virtual attachment's string extension,
                        // which sets the key ShowAttachmentDialog and the application lookup use.
                        AttachmentInfo.Extension = NFAttachmentExtension.GetByString(((NFExtendedVirtualAttachmentInfo)AttachmentInfo).VirtualAttachment.StringExtension);
                    }

                    // Reset Click state
                    if (AttachmentInfo.ProcessState != NFAttachmentProcessState.ReadOnly)
                    {
                        // For example, Editable or OpenLocally becomes None, while ReadOnly stays
                        // ReadOnly.
                        AttachmentInfo.ProcessState = NFAttachmentProcessState.None;
                    }

                    ShowAttachmentDialog(AttachmentInfo);
                }
                else
                {
                    MessageBoxController.Show("Es ist noch ein Bearbeitungsvorgang aktiv.");
                }

            }
            catch (Exception exception)
            {
                // Any exception from the steps above, including a missing application, is shown
                // with the exception message added after the same text.
                MessageBoxController.Show("Es ist noch ein Bearbeitungsvorgang aktiv.\r\n" + exception.Message);
            }


        }


        /// <summary>
        /// A file counts as missing when no file exists at AttachmentDirectory + "\" + Path. The
        /// query is deferred and runs at Any().
        /// </summary>
        private void HandleDownload(IList<NFExtendedAttachmentInfo> list)
        {
            var filesToDownload = from absFile in list
                where File.Exists(this.StatusController.CurrentUser.AttachmentDirectory + @"\" + absFile.Path) ==false
                                  select absFile;

            // The user is asked only while ExplicitDownload is false and at least one file is
            // missing. Yes sets it to true, so later calls skip the question; No leaves it false,
            // so the question comes back on the next call.
            if (!this.StatusController.CurrentUser.ExplicitDownload && filesToDownload.Any())
                this.StatusController.CurrentUser.ExplicitDownload =
                    MessageBoxController.Show("Sollen die Dateien, die noch nicht heruntergeladen sind, nun heruntergeladen werden?\n Dies kann eine Weile dauern.",
                    "Sollen alle Dateien heruntergeladen werden?", NFMessageBoxButton.YesNo, NFMessageBoxImage.Question) == NFMessageBoxResult.Yes;
        }

        /// <summary>
        /// Clears IsShowingCloseButtonContextMenu on every item. A null list is ignored.
        /// </summary>
        private void InitializeInternalController(IList<NFAttachmentInfo> list)
        {
            if (list != null)
            {
                list.ForEach(n =>
                {
                    n.IsShowingCloseButtonContextMenu = false;
                });
                }
        }

        private void BackgroundWorkerOnDoWork(object sender, DoWorkEventArgs doWorkEventArgs)
        {

        }

        private void Project_TreeView_CurrentNodeChanged(NFDocument document)
        {

        }

        private void OpenActiveDocumentHasAttachmentOpenedCount(NFNode document)
        {
            
        }
                    

        private void RefreshTagSearchResultCount(NFNode document)
        {
        }

        private void SortAttachments(NFAttachment attachmentToRestore)
        {
        }

        private void RestoreAttachment_OnCollectionChanged(NFAttachment attachmentToRestore)
        {
            
        }

        
        #endregion

        #region SmartFilter

        private void RefreshDocumentNumber_OnExecuted(object parameter = null)
        {

        }

        #endregion

        #region programm point


        private bool IsScanableAndVisible(ZlpFileInfo UploadFileInfo, NFExtendedAttachmentInfo AttachmentInfo)
        {
            return true;
            
        }

   
        #endregion

        #region public methods

        /// <summary>
        /// Switches the UI to the attachment subtab through UICommander.
        /// </summary>
        public void Initialize()
        {
            this.UICommander.SetSubtab(GlobalUIConstants.SubtabAttachment);
        }

        /// <summary>
        /// Returns whatever IsScanableAndVisible decides for the file and attachment.
        /// </summary>
        public bool CheckUploadPrerequisits(ZlpFileInfo UploadFileInfo, NFExtendedAttachmentInfo AttachmentInfo)
        {
            return IsScanableAndVisible(UploadFileInfo, AttachmentInfo);
        }

        /// <summary>
        /// When the current repository's attachments are not checked yet, a repository-changed
        /// event is raised before the handlers are attached.
        /// </summary>
        public override void SubscribeToEvents()
        {
            if (CurrentRepository.AttachmentsChecked == false)
                CurrentRepository.OnRepositoryChanged(this, new NFRepositoryChangedEventArgs());


            // Event handlers are multicast delegates, so calling this method twice without
            // unsubscribing attaches every handler twice.
            this.Attacher.CollectionChanged += SortAttachments;

            this.StatusController.CommandManager.RefreshDocumentNumber += RefreshDocumentNumber_OnExecuted;
            this.StatusController.CommandManager.OpenDocumentHasAttachmentOpenedNode +=
                OpenActiveDocumentHasAttachmentOpenedCount;
            this.StatusController.CommandManager.RefreshTagSearchResultCount += RefreshTagSearchResultCount;
        }

        /// <summary>
        /// Removes exactly the four handlers SubscribeToEvents adds. Keep the two lists in step, or
        /// handlers will stay attached after this call.
        /// </summary>
        public override void UnsubscribeFromEvents()
        {
            this.Attacher.CollectionChanged -= SortAttachments;

            this.StatusController.CommandManager.RefreshDocumentNumber -= RefreshDocumentNumber_OnExecuted;
            this.StatusController.CommandManager.OpenDocumentHasAttachmentOpenedNode -=
                OpenActiveDocumentHasAttachmentOpenedCount;
            this.StatusController.CommandManager.RefreshTagSearchResultCount -= RefreshTagSearchResultCount;
        }

        private void OpenNextDocument()
        {

            // Navigation happens only when the repository's attachments are checked, a current
            // document exists and no attachment load is running, so a click during loading is
            // ignored.
            if (CurrentRepository.AttachmentsChecked &&
                _presentationController.CurrentDocument != null &&
                !CurrentRepository.BusyLoadingAttachments)
            {
                // The next document becomes current first, and its attachments are then checked.
                _presentationController.CurrentDocument = _presentationController.CurrentDocument.GetNextDocument();

                _presentationController.CurrentDocument.DoCheckAttachments();

                // The opened-count handler is called directly with null, not through the command
                // manager event.
                OpenActiveDocumentHasAttachmentOpenedCount(null);
            }


        }

        private void OpenPreviousDocument()
        {
            // The same guard as OpenNextDocument: checked attachments, a current document and no
            // load running.
            if (CurrentRepository.AttachmentsChecked &&
                _presentationController.CurrentDocument != null &&
                !CurrentRepository.BusyLoadingAttachments)
            {
                // The previous document becomes current before its attachments are checked,
                // mirroring forward navigation.
                _presentationController.CurrentDocument = _presentationController.CurrentDocument.GetPreviousDocument();

                _presentationController.CurrentDocument.DoCheckAttachments();

                OpenActiveDocumentHasAttachmentOpenedCount(null);
            }

        }

        /// <summary>
        /// Returns the runtime type name, which is "NFAttachmentController".
        /// </summary>
        public override string ToString()
        {
            return GetType().Name;
        }

      


        #endregion
    }
}
