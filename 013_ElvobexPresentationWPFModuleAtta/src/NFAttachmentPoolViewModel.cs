/*
 * Backs the attachment pool pane as a MEF-shared view model. Its commands act on the entries
 * selected in its view, and its background worker reads the pool from the project's attachment
 * controller and builds the filtered, sorted list the view binds to. Initialize builds the
 * commands and subscriptions, so it has to run before UpdateCommandStates. Reset and ShutDown drop
 * the loaded items and undo the subscriptions. The attach commands leave the pool as it is and
 * only publish the selection through the event aggregator, while Delete edits the pool and then
 * reloads it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Elvobex.Client.Core;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using DebugHelper = Elvobex.Tools.NFDebugTools;

namespace Elvobex.Presentation.WPF.Module.Attachment 
{
    /// <summary>
    /// Exported as a shared part, so every import gets the same instance, and the pool list, the
    /// filters and the worker here are common to all its users.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFAttachmentPoolViewModel : NFViewModel , INFAttachmentPoolViewModel, INFShutDownSubscriber, INFAllProjectsClosedSubscriber {
        private void ViewDocument(){}
        
        protected override void Dispose(bool disposing) { }



        private bool CanViewDocument() => true;
        private void OpenDocument(){}
        private bool CanOpenDocument() => true;
        private void EnableFileFilter(){}
        private bool CanEnableFileFilter() => true;
        private void DisableFileFilter(){}
        private bool CanDisableFileFilter() => true;
        private void RenameTitle(){}
        private bool CanRenameTitle() => true;
        /// <summary>
        /// The selected entries leave the pool file (their files stay); the list is read anew.
        /// </summary>
        private void Delete()
        {
            // Null entries in the view's selection are skipped before their AttachmentInfo is
            // read. The reload that follows goes through Load, so if a load is already running, no
            // second load is started for this change.
            ProjectController.AttachmentController.RemoveFromPool(View.GetSelectedItems().Where(n => n != null).Select(n => n.AttachmentInfo).ToList());
            Load();
        }
        private bool CanDelete() => true;
        private void Reload(){ Load(); }
        private bool CanReload() => true;
        /// <summary>
        /// The dialog takes the first selected entry; its target nodes are chosen there.
        /// </summary>
        private void AttachViaDialog()
        {
            // Passing false only sets AttachAsStructureNode on the new entries; the parents taken
            // from the project are replaced on the next line by an empty list, so the dialog
            // starts with no target nodes. With nothing selected, no event is published.
            NFExtendedAttachmentInfo AttachmentInfo = GetSelectedAttachments(false).FirstOrDefault();
            if (AttachmentInfo != null)
            {
                AttachmentInfo.ParentTreeNodes = new List<NFTreeNodeViewModel>();
                EventAggregator.GetEvent<NFShowAttachmentDialogEvent>().Publish(AttachmentInfo);
            }
        }
        private void MoveAndAttachViaDialog(){}
        private bool CanAttachViaDialog() => true;
        private void AttachToStructure()
        {
            // true makes each entry attach as a new structure node under the project's selected
            // nodes; AttachToList below publishes the same selection with false, as list items.
            EventAggregator.GetEvent<NFMultipleAttachSilentEvent>().Publish(GetSelectedAttachments(true));
        }
        private void MoveAndAttachToStructure(){}
        private bool CanAttachToStructure() => true;
        private void AttachToList()
        {
            EventAggregator.GetEvent<NFMultipleAttachSilentEvent>().Publish(GetSelectedAttachments(false));
        }

        /// <summary>
        /// The entries selected in the view, to be attached under the structure nodes selected in the open project, as
        /// new structure nodes or as new list items.
        /// </summary>
        private List<NFExtendedAttachmentInfo> GetSelectedAttachments(bool AttachAsStructureNode)
        {
            // Without an active open project the parent list is empty rather than null. All
            // returned entries share this one list instance, so a change made through one entry
            // shows in every entry.
            List<NFTreeNodeViewModel> Parents = InfrastructureClientService.ActiveOpenProjectStructureViewModel?.SelectedNodes.ToList() ?? new List<NFTreeNodeViewModel>();
            // A new NFExtendedAttachmentInfo is built from each non-null item's AttachmentInfo,
            // and the two properties are set on that new object.
            return View.GetSelectedItems().Where(n => n != null).Select(n => new NFExtendedAttachmentInfo(n.AttachmentInfo)
            {
                ParentTreeNodes = Parents,
                AttachAsStructureNode = AttachAsStructureNode
            }).ToList();
        }
        private void MoveAndAttachToList(){}
        private bool CanAttachToList() => true;
        private void OnInternalAttachmentSelected(string fileName){}
        private void OnFileFilterReset(string fileName){}
        private void OnDocumentSelectedOrOpened(object payload){}
        private void OnInternalAttachmentsSelected(IList<NFAttachmentInfo> attachments){}
        private void OnTitleEdited(NFStructureItemViewModel structureItem){}
        private void UpdateShownItems(){}
        private string GetFilterDescription() => null;

        private void Load(bool ShowMessages = true)
        {
            // One worker loads the pool at a time; a load asked for while it runs is left to it.
            if (BackgroundWorker == null)
            {
                // The worker is created on the first load only and reused after that; it supports
                // cancellation so that ShutdownIfRunning can see CancellationPending.
                BackgroundWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
                BackgroundWorker.DoWork += OnBackgroundWorkerDoWork;
            }
            if (!BackgroundWorker.IsBusy)
            {
                // ShowMessages is stored only when a load actually starts, so a call that is
                // skipped because the worker is busy leaves the running load's setting in place.
                this.ShowMessages = ShowMessages;
                BackgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Null until the first Load; Reset checks it and does nothing before any load has run.
        /// </summary>
        private BackgroundWorker BackgroundWorker;
        /// <summary>
        /// Handed to GetPoolItems by the worker; Load sets it just before RunWorkerAsync.
        /// </summary>
        private bool ShowMessages;

        /// <summary>
        /// Reset dropped the pool's items: the next load reads them afresh.
        /// </summary>
        private bool IsReset => PoolItems == null;

        /// <summary>
        /// A load the worker was asked to give up (CancelAsync) ends before it reads the pool.
        /// </summary>
        private void ShutdownIfRunning()
        {
            // The exception ends DoWork, and BackgroundWorker catches it and passes it to
            // RunWorkerCompleted as its Error instead of raising it on the caller.
            if (BackgroundWorker.CancellationPending)
                throw new OperationCanceledException();
        }

        /// <summary>
        /// Set from outside. While it is null, ViewVisible reads as true and its setter does
        /// nothing.
        /// </summary>
        public INFAttachmentPoolView View { get; set; } = null;
        /// <summary>
        /// The pane's shown state, which its view button switches; the viewer offers its attach-to-pool while it is shown.
        /// </summary>
        public bool ViewVisible
        {
            get { return View == null || !View.Hidden(); }
            set
            {
                // Hidden() equal to value means the state must change: value true while the view
                // is hidden shows it, and value false while it is shown hides it. When the view
                // already matches, nothing is stored, published or raised.
                if (View != null && View.Hidden() == value)
                {
                    if (value)
                        View.Show();
                    else
                        View.Hide();
                    // The module table entry and the published event carry the same key and flag,
                    // so later readers of the table and listeners of the event agree on the pane's
                    // state.
                    InfrastructureClientService.LoadedModulesAndVisibility["NFAttachmentModule"] = value;
                    EventAggregator.GetEvent<NFChangedModuleVisibilityEvent>().Publish(Tuple.Create("NFAttachmentModule", value));
                    RaisePropertyChanged("ViewVisible");
                }
            }
        }
        public NFStructureItemViewModel ActiveStructureItemViewModel { get; set; } = null;
        public bool SelectionEvents { get; set; } = true;
        public NFAttachmentItemViewModel SelectedItem { get; set; } = null;
        /// <summary>
        /// Initialize sets an empty list and Reset sets null; that null is what IsReset reports to
        /// GetPoolItems on the next load.
        /// </summary>
        public IList<NFAttachmentInfo> PoolItems { get; set; } = null;
        public NFObservableCollection<NFAttachmentItemViewModel> ShownItems { get; set; } = null;
        /// <summary>
        /// Starts true, but Reset turns it off. DoWork applies the name filter only while it is on
        /// and FileFilterFilename is not empty.
        /// </summary>
        public bool FileFilterOn { get; set; } = true;
        public string FileFilterFilename { get; set; } = null;
        /// <summary>
        /// Guid.Empty means no document filter; any other value keeps only the items whose
        /// ParentEntityGuid matches it, whether FileFilterOn is set or not.
        /// </summary>
        public Guid FileFilterDocumentGuid { get; set; }
        public bool TableLayoutChanged { get; set; } = true;

        public ICommand ViewDocumentCommand { get; private set; } = null;
        public ICommand OpenDocumentCommand { get; private set; } = null;
        public ICommand FileFilterOnCommand { get; private set; } = null;
        public ICommand FileFilterOffCommand { get; private set; } = null;
        public ICommand RenameTitleCommand { get; private set; } = null;
        public ICommand DeleteCommand { get; private set; } = null;
        public ICommand RefreshCommand{ get; private set; } = null;

        public ICommand AttachViaDialogCommand { get; private set; } = null;
        public ICommand AttachToStructureCommand { get; private set; } = null;
        public ICommand AttachToListCommand { get; private set; } = null;
        public ICommand MoveAndAttachViaDialogCommand { get; private set; } = null;
        public ICommand MoveAndAttachToStructureCommand { get; private set; } = null;
        public ICommand MoveAndAttachToListCommand { get; private set; } = null;

        /// <summary>
        /// Fixed at true, so bindings to these separators and to the two attach menus below never
        /// hide them.
        /// </summary>
        public bool ShowSeparator0 { get { return true; } }
        public bool ShowSeparator1 { get { return true; } }
        public bool ShowSeparator2 { get { return true; } }
        public bool ShowSeparator3 { get { return true; } }

        public bool ShowAttachMenu1 { get { return true; } }
        public bool ShowAttachMenu2 { get { return true; } }

        public void Initialize()
        {
            DebugHelper.EnterMethod();

            // An empty list rather than null makes the first load after Initialize report IsReset
            // as false.
            PoolItems = new List<NFAttachmentInfo>();

            ViewDocumentCommand = new DelegateCommand(ViewDocument, CanViewDocument);
            OpenDocumentCommand = new DelegateCommand(OpenDocument, CanOpenDocument);
            FileFilterOnCommand = new DelegateCommand(EnableFileFilter, CanEnableFileFilter);
            FileFilterOffCommand = new DelegateCommand(DisableFileFilter, CanDisableFileFilter);
            RenameTitleCommand = new DelegateCommand(RenameTitle, CanRenameTitle);
            DeleteCommand = new DelegateCommand(Delete, CanDelete);
            RefreshCommand = new DelegateCommand(Reload, CanReload);

            AttachViaDialogCommand = new DelegateCommand(AttachViaDialog, CanAttachViaDialog);
            AttachToStructureCommand = new DelegateCommand(AttachToStructure, CanAttachToStructure);
            AttachToListCommand = new DelegateCommand(AttachToList, CanAttachToList);

            // The move variants share the can-execute checks of the plain attach commands, so each
            // pair is enabled together.
            MoveAndAttachViaDialogCommand = new DelegateCommand(MoveAndAttachViaDialog, CanAttachViaDialog);
            MoveAndAttachToStructureCommand = new DelegateCommand(MoveAndAttachToStructure, CanAttachToStructure);
            MoveAndAttachToListCommand = new DelegateCommand(MoveAndAttachToList, CanAttachToList);

            // Reset undoes these subscriptions through UnsubscribeFromEvents.
            SubscribeToEvents();

            DebugHelper.LeaveMethod();
        }



        public void Reset()
        {
            DebugHelper.EnterMethod();

            // The reset runs only when a worker exists and is idle. Before the first load, or
            // while a load is running, the fields and subscriptions stay as they are.
            if (BackgroundWorker != null && !BackgroundWorker.IsBusy)
            {
                // Null here, not an empty list, so the next load passes IsReset as true to
                // GetPoolItems.
                PoolItems = null;
                ShownItems = null;
                FileFilterOn = false;
                FileFilterFilename = null;
                FileFilterDocumentGuid = Guid.Empty;
                TableLayoutChanged = false;
                UnsubscribeFromEvents();
            }

            DebugHelper.LeaveMethod();
        }



        public void ShutDown()
        {
            DebugHelper.EnterMethod();

            // Save runs first, with messages off and the items still loaded, and only then does
            // Reset clear them.
            Save(false);
            Reset();

            DebugHelper.LeaveMethod();
        }
        public void AllProjectsClosed() { }



        public void Save(bool ShowMessages = true) { }

        /// <summary>
        /// Each command is cast to DelegateCommand and told to re-query its can-execute check;
        /// before Initialize the command properties are null and this throws.
        /// </summary>
        public override void UpdateCommandStates()
        {
            ((DelegateCommand)(ViewDocumentCommand)).RaiseCanExecuteChanged();
            ((DelegateCommand)(OpenDocumentCommand)).RaiseCanExecuteChanged();
            ((DelegateCommand)(FileFilterOnCommand)).RaiseCanExecuteChanged();
            ((DelegateCommand)(FileFilterOffCommand)).RaiseCanExecuteChanged();
            ((DelegateCommand)(RenameTitleCommand)).RaiseCanExecuteChanged();
            ((DelegateCommand)(DeleteCommand)).RaiseCanExecuteChanged();
            ((DelegateCommand)(RefreshCommand)).RaiseCanExecuteChanged();
            ((DelegateCommand)(AttachViaDialogCommand)).RaiseCanExecuteChanged();
            ((DelegateCommand)(AttachToStructureCommand)).RaiseCanExecuteChanged();
            ((DelegateCommand)(AttachToListCommand)).RaiseCanExecuteChanged();
            ((DelegateCommand)(MoveAndAttachViaDialogCommand)).RaiseCanExecuteChanged();
            ((DelegateCommand)(MoveAndAttachToStructureCommand)).RaiseCanExecuteChanged();
            ((DelegateCommand)(MoveAndAttachToListCommand)).RaiseCanExecuteChanged();
        }

        public override void SubscribeToEvents()
        {
            DebugHelper.EnterMethod();

            // The viewer offers its attach-to-pool while the pool's view is shown.
            if (View != null)
                InfrastructureClientService.LoadedModulesAndVisibility["NFAttachmentModule"] = !View.Hidden();

            // This event is delivered on the UI thread, kept by a weak reference (false), and
            // passed on only for payloads that are a Tuple of project controller and structure
            // item.
            EventAggregator.GetEvent<EventPresentationWPFModuleAttachmentOnDocumentSelectedOrOpened>().Subscribe(OnDocumentSelectedOrOpened, ThreadOption.UIThread, false, p => (p is Tuple<INFProjectController, NFStructureItemViewModel>));
            // These use Prism's default subscription: delivered on the publisher's thread and kept
            // by a weak reference.
            EventAggregator.GetEvent<EventPresentationWPFModuleAttachmentOnInternalAttachmentSelected>().Subscribe(OnInternalAttachmentSelected);
            EventAggregator.GetEvent<EventPresentationWPFModuleAttachmentOnInternalAttachmentsSelected>().Subscribe(OnInternalAttachmentsSelected);
            // Title edits are delivered only for a structure item payload, so the handler can rely
            // on it being non-null.
            EventAggregator.GetEvent<EventDomainModelOnDocumentTitleEdited>().Subscribe(OnTitleEdited, ThreadOption.UIThread, false, p => p != null);
            EventAggregator.GetEvent<EventPresentationWPFModuleAttachmentOnPoolFilterReset>().Subscribe(OnFileFilterReset);

            DebugHelper.LeaveMethod();
        }

        public override void UnsubscribeFromEvents()
        {
            DebugHelper.EnterMethod();

            // The module entry is cleared only when a view exists, matching SubscribeToEvents,
            // which sets it only then.
            if (View != null)
                InfrastructureClientService.LoadedModulesAndVisibility["NFAttachmentModule"] = false;

            EventAggregator.GetEvent<EventPresentationWPFModuleAttachmentOnDocumentSelectedOrOpened>().Unsubscribe(OnDocumentSelectedOrOpened);
            EventAggregator.GetEvent<EventPresentationWPFModuleAttachmentOnInternalAttachmentSelected>().Unsubscribe(OnInternalAttachmentSelected);
            EventAggregator.GetEvent<EventPresentationWPFModuleAttachmentOnInternalAttachmentsSelected>().Unsubscribe(OnInternalAttachmentsSelected);
            EventAggregator.GetEvent<EventDomainModelOnDocumentTitleEdited>().Unsubscribe(OnTitleEdited);
            EventAggregator.GetEvent<EventPresentationWPFModuleAttachmentOnPoolFilterReset>().Unsubscribe(OnFileFilterReset);

            DebugHelper.LeaveMethod();
        }
        public override void GetSettings()
        {
            DebugHelper.EnterMethod();

            DebugHelper.LeaveMethod();
        }
        public override void SaveSettings()
        {
            DebugHelper.EnterMethod();

            DebugHelper.LeaveMethod();
        }

        public override string ToString()
        {
            // The pane's display name comes from the localizer under this key.
            return Localizer.GetString("Manager.Module.Attachment", "Anlageverzeichnis Ansicht", "Anlageverzeichnis Ansicht");
        }

        /// <summary>
        /// Runs on the worker thread, so PoolItems and ShownItems are assigned there and the
        /// ShownItems change notification is raised from there as well.
        /// </summary>
        private void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs args)
        {
            DebugHelper.EnterMethod();
                // Checked before anything is read, so a cancel requested before the worker started
                // leaves PoolItems and ShownItems untouched.
                ShutdownIfRunning();

                // With no project controller the previous PoolItems stay; after a Reset they are
                // null, and the shown list ends up empty.
                if (ProjectController != null)
                    PoolItems = ProjectController.AttachmentController.GetPoolItems(IsReset, ShowMessages, BackgroundWorker);

                // A new collection is built on each load instead of clearing the old one, so the
                // previous collection is not modified while it is replaced.
                ShownItems = new NFObservableCollection<NFAttachmentItemViewModel>();
                if (PoolItems != null)
                    for (int i = 0; i < PoolItems.Count; i++)
                        ShownItems.Add(new NFAttachmentItemViewModel(PoolItems[i]));

                // Case-insensitive substring match on Title: a filter of "rep" keeps both
                // "Report.pdf" and "Prep notes".
                if (FileFilterOn && !string.IsNullOrEmpty(FileFilterFilename))
                    ShownItems = new NFObservableCollection<NFAttachmentItemViewModel>(ShownItems.Where(a => a.Title.IndexOf(FileFilterFilename, StringComparison.OrdinalIgnoreCase) >= 0));

                if (FileFilterDocumentGuid != Guid.Empty)
                    ShownItems = new NFObservableCollection<NFAttachmentItemViewModel>(ShownItems.Where(a => a.ParentEntityGuid == FileFilterDocumentGuid));

                // OrderBy is stable, so chaining it makes the last key the primary one: valid
                // items come first, then ordering is by FileType, then by Title. For two valid
                // PDFs titled B and A and an invalid DOC, the result is A, B, then the DOC.
                ShownItems = new NFObservableCollection<NFAttachmentItemViewModel>(ShownItems.OrderBy(a => a.Title).OrderBy(a => a.FileType).OrderByDescending(a => a.IsValid));
                // The view is told of the new collection once, after all filtering and sorting is
                // done.
                RaisePropertyChanged("ShownItems");
            DebugHelper.LeaveMethod();
        }
    }
}
