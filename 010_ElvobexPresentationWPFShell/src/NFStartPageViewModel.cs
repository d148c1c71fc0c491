using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using Microsoft.Practices.Prism.Events;
using Elvobex.Business.ApplicationServices;
using Elvobex.Common;
using Elvobex.Infrastructure;
using Elvobex.Presentation;
using Elvobex.Presentation.Core;
using Elvobex.Presentation.WPF.Core;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Infrastructure.Data;
using Elvobex.Resources;
using Elvobex.Tools;
using Elvobex.Domain.Entity;
using System.Windows.Input;


namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// Shared creation means MEF hands out one instance, so every importer sees the same recent
    /// list and subscriptions.
    /// </summary>
    [Export(typeof (INFStartPageViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFStartPageViewModel : NFViewModel, INFStartPageViewModel
    {
        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // The list is cleared only on an explicit dispose, not on finalization, because it
            // holds managed view models.
            if (disposing)
            {
                // Dispose managed resources...
                if (RecentStructureItems != null) RecentStructureItems.Clear();
            }

            // Always call base class method
            base.Dispose(disposing);
        }

        #endregion

        #region Properties

        /// <value>TextVersion</value>
        public string TextVersion { get; set; }

        /// <value>Recently opened NF models.</value>
        public NFObservableCollection<NFStructureItemViewModel> RecentStructureItems { get; private set; }

        /// <value>Recently selected structure item.</value>
        public NFStructureItemViewModel SelectedRecentStructureItem { get; set; }

        /// <summary>
        /// This is always true, so the active elements bound to it are always shown.
        /// </summary>
        public bool ShowActiveElements
        { 
            get { return true; } 
        }

        /// <summary>
        /// This is always true, even when RecentStructureItems is empty.
        /// </summary>
        public bool RecentProjectsListHasMembers
        {
            get { return true; }
        }

        #region Commands

        public System.Windows.Input.ICommand NotImplementedCommand { get; set; }
        public System.Windows.Input.ICommand NewProjectCommand { get; set; }
        public System.Windows.Input.ICommand ImportProjectCommand { get; set; }
        public System.Windows.Input.ICommand OpenProjectCommand { get; set; }
        public System.Windows.Input.ICommand ClearRecentProjectsListCommand { get; set; }

        #endregion

        #endregion

        #region Data Backup

        private string GetRecentProjectsFilename()
        {
            // The file is stored beside the last export files; changing PathLastExportFiles makes
            // the stored list appear empty until it is written again.
            return (Properties.Settings.Default.PathLastExportFiles + @"\last_nf_models.dat").GetSafeLongPathName();
        }

        #endregion

        #region Events

        #region From outside, from view, ...

        /// <summary>
        /// Activates a repository from navigation when it was selected.
        /// </summary>
        /// <param name="Repository"></param>
        private void RepositoryInNavigationSelected(NFRepository Repository)
        {
            // NF models with state active get checked
            if (Repository.Project.Status.Value == NFStructureItemStatus.Active)
            {
                // Only Active, Archived and Deleted change IsChecked; any other status leaves the
                // current value as it is.
                Repository.IsChecked = true;
            }
            else if (Repository.Project.Status.Value == NFStructureItemStatus.Archived ||
                     Repository.Project.Status.Value == NFStructureItemStatus.Deleted )
                {
                    Repository.IsChecked = false;
                }
        }

        /// <summary>
        /// Adds a NF model to the Recent Structure Items. Method is called after loading NF model
        /// from the database.
        /// </summary>
        /// <param name="StructureItemViewModel"></param>
        private void ProjectOpened(NFStructureItemViewModel StructureItemViewModel)
        {
            if (StructureItemViewModel == null || RecentStructureItems == null)
                return;

            // Instance supplies RefreshStructureItemViewModel for new entries; without it the list
            // is left unchanged and not exported.
            if (Instance == null)
                return;

            // Search for item in Recent Structure Items list and if item exists then move it to the beginning
            var equalModelFound = RecentStructureItems.FindFirstActiveStructureItemByRepositoryGuidAndProjectGuid(
                StructureItemViewModel.StructureItem.GetRepository().Guid,
                StructureItemViewModel.StructureItem.GetProject().Guid);

            // Only an active entry with the same repository and project Guid counts as a match, so
            // an entry with another status does not stop a second entry for the same project being
            // inserted.
            if (equalModelFound != null)
            {
                // NF model is already in the list at this place...
                RecentStructureItems.MoveUp(equalModelFound);
            }
            else
            {
                // If not add it to the Recent Structure Items list
                RecentStructureItems.Insert(0, Instance.Specialized.RefreshStructureItemViewModel(StructureItemViewModel));
            }

            // Synchronize method
            LastNFModelsSerializer.ExportRecentStructureItemsList(RecentStructureItems);
        }

        /// <summary>
        /// Deletes a NV, VKT or HBH from Recent Structure Items.
        /// </summary>
        /// <param name="RepositoryAndProjectGuid"></param>
        private void ProjectDeleted(Guid[] RepositoryAndProjectGuid)
        {
            // Check input parameters
            if (RepositoryAndProjectGuid.IsNullOrEmpty() || RecentStructureItems.IsNullOrEmpty() || Instance == null || RepositoryAndProjectGuid.Length != 2)
                return;

            // The matches are copied into a separate list first, so the removal loop does not
            // modify RecentStructureItems while it is being enumerated.
            List<NFStructureItemViewModel> removeNFModels = new List<NFStructureItemViewModel>(RecentStructureItems.Count);

            // Find all vkts or hbhs that are deleted...
            removeNFModels.AddRange(RecentStructureItems.GetModelsByRepositoryAndProjectGuid(RepositoryAndProjectGuid[0], RepositoryAndProjectGuid[1]));

            // Clear list - remove all NF models from list that should be removed
            foreach (var model in removeNFModels)
            {
                // Every entry matching both Guids is removed, not just the first, so duplicates of
                // one project disappear together.
                RecentStructureItems.Remove(model);
            }

            // Synchronize method
            LastNFModelsSerializer.ExportRecentStructureItemsList(RecentStructureItems);
        }

        #endregion

        #endregion

        #region StartPage Commands

        /// <summary>
        /// Any argument that is not a NFStructureItemViewModel, including null, sets the selection
        /// to null.
        /// </summary>
        private void ClearRecentProjectsListSelection(object Obj)
        {
            SelectedRecentStructureItem = Obj as NFStructureItemViewModel;
        }

        #region Not Implemented method

        /// <summary>
        /// Method that calls the not implemented command on information center.
        /// </summary>
        private void OnNotImplemented()
        {
        }

        /// <summary>
        /// Not implemented method.
        /// </summary>
        /// <returns>Returns whether method OnNotImplemented can execute.</returns>
        private bool CanNotImplemented()
        {
            return true;
        }

        #endregion

        #region New Project

        /// <summary>
        /// Method that adds new structure item to the server.
        /// </summary>
        private void OnNewProject()
        {
        }

        /// <summary>
        /// For command button activation.
        /// </summary>
        /// <returns>Can execute method OnNewProject</returns>
        private bool CanNewProject()
        {
            return true;
        }

        #endregion

        #region Import Project

        /// <summary>
        /// Method that imports a backup of a structure item to the server.
        /// </summary>
        private void OnImportProject()
        {
        }

        /// <summary>
        /// For command button activation.
        /// </summary>
        /// <returns>Can execute method OnImportProject</returns>
        private bool CanImportProject()
        {
            return true;
        }

        #endregion

        #region Open Project

        /// <summary>
        /// Method that opens a structure item from the RecentProjects list.
        /// </summary>
        private void OnOpenProject()
        {
        }

        /// <summary>
        /// For command button activation.
        /// </summary>
        /// <returns>Can execute method OnOpenProject</returns>
        private bool CanOpenProject()
        {
            return true;
        }

        #endregion

        #region Clear Recent Projects List

        private void OnClearRecentProjectsList()
        {
        }

        private bool CanClearRecentProjectsList()
        {
            return true;
        }

        #endregion

        /// <summary>
        /// This has no body, so UpdateCommandStates refreshes only the notification center.
        /// </summary>
        public void RefreshCommandStates()
        {
        }


        #endregion

        #region Methods

        public override void SubscribeToEvents()
        {
            // Only the deleted and opened events are unsubscribed in UnsubscribeFromEvents; this
            // subscription remains attached after it runs.
            EventAggregator.GetEvent<NFRepositorySelectedInNavigationCommand>().Subscribe(RepositoryInNavigationSelected);
            EventAggregator.GetEvent<NFStructureItemDeletedCommand>().Subscribe(ProjectDeleted);
            EventAggregator.GetEvent<NFProjectOpenedCommand>().Subscribe(ProjectOpened);
        }

        public override void UnsubscribeFromEvents()
        {
            EventAggregator.GetEvent<NFStructureItemDeletedCommand>().Unsubscribe(ProjectDeleted);
            EventAggregator.GetEvent<NFProjectOpenedCommand>().Unsubscribe(ProjectOpened);
        }

        /// <summary>
        /// Gets settings from the Properties.Settings.Default. If recently opened list was not found it will get created and filled.
        /// Shows NF models that were opened the last times.
        /// </summary>
        public override void GetSettings()
        {
            // Initialize list
            if (RecentStructureItems == null)
                RecentStructureItems = new NFObservableCollection<NFStructureItemViewModel>();
            
            // Get last used NF models
            if (LastNFModelsSerializer.NFModelsUseNewFileLocation())
            {
                // Fill list
                var tmp = LastNFModelsSerializer.ImportRecentStructureItemsList();
                // An empty or null import keeps the existing collection instead of replacing it,
                // so the bound list never becomes null here.
                if (tmp != null && tmp.Count > 0)
                {
                    // This assigns a new collection rather than filling the old one, so anything
                    // holding the previous instance keeps a stale list.
                    RecentStructureItems = tmp.ToObservableCollectionNFStructureItemViewModel();
                }
            }
            else
            {
                // Transfer from old method
                var oldRecentStructItems = (Properties.Settings.Default.LastOpenedNFModels as List<NFStructureItem>).ToObservableCollectionNFStructureItemViewModel();

                // This branch runs only while the data still lives in user settings; after the
                // export below, the file location is used on later starts.
                if (oldRecentStructItems.IsNotNullOrEmpty())
                {
                    // The limit of 10 counts only entries actually added, so inactive models are
                    // skipped without using up a place.
                    foreach (var model in oldRecentStructItems)
                    {
                        // Just 10 models saved, cause old method only saved 10 models.
                        if (RecentStructureItems.Count == 10)
                            break;

                        // The status is read from the database before the check, so the status
                        // stored in the old settings is not relied on.
                        model.InitStatesFromDB();

                        // Add all active
                        if (model.Status.Value == NFStructureItemStatus.Active)
                        {
                            RecentStructureItems.Add(model);
                        }
                    }

                    // Synchronize method (save just active ones)
                    LastNFModelsSerializer.ExportRecentStructureItemsList(RecentStructureItems);
                }
            }

            Log.Info("Recent NF models loaded from user settings.");
        }

        /// <summary>
        /// The recent list is written on every open and delete, so nothing is saved here apart from
        /// the log entry.
        /// </summary>
        public override void SaveSettings()
        {
            Log.Info("Recently opened NF Models removed from BillOfMaterialsPath.");
        }

        /// <summary>
        /// Update all commands on start page. 
        /// </summary>
        public override void UpdateCommandStates()
        {
            // Clear notifications in Notification Center
            UpdateNotificationCenter();

            // Refresh states in all commands
            RefreshCommandStates();
        }

        #endregion

        #region ToString

        /// <summary>
        /// This returns the runtime type name, which is the same for every instance.
        /// </summary>
        public override string ToString()
        {
            return GetType().Name;
        }

        #endregion

        #region INFStartPageViewModel

        /// <summary>
        /// StartPage view.
        /// </summary>
        public INFStartPageView View { get; set; }

        /// <summary>
        /// Initialize must run before the view binds to the commands, because until then every
        /// command property is null.
        /// </summary>
        public void Initialize()
        {
            // Every CanExecute method returns true, so all of these commands are always enabled.
            NotImplementedCommand =
                new NFRelayCommand(OnNotImplemented, CanNotImplemented);

            NewProjectCommand = 
                new NFRelayCommand(OnNewProject, CanNewProject);

            ImportProjectCommand =
                new NFRelayCommand(OnImportProject, CanImportProject);

            OpenProjectCommand = 
                new NFRelayCommand(OnOpenProject, CanOpenProject);

            ClearRecentProjectsListCommand = 
                new NFRelayCommand(OnClearRecentProjectsList, CanClearRecentProjectsList);
        }

        public void GotFocus()
        {
            // Update  NotificationCenter and get NotificationsCount
            UpdateNotificationCenter();
        }

        #endregion
    }
}
