/*
 * Backs a dialog in which the user either opens an existing user project chosen from a list of
 * group users or creates an own project. Initialize copies the user entries and context values
 * from the imported project controller into bindable state, sorts them and preselects the user's
 * own entry. The dialog's outcome is written back to the same controller as two flags plus a
 * selected user id, and then the view is closed. The class is exported with a shared creation
 * policy, so one instance serves every showing, and Initialize must run before each display to
 * clear the previous list and flags.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Elvobex.Common;
using Elvobex.Tools;

#endregion
namespace Elvobex.Presentation.WPF.Infrastructure
{
    #region NFCreateOpenUserProjectViewModel

    [Export(typeof(NFCreateOpenUserProjectViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFCreateOpenUserProjectViewModel : NFViewModel
    {
        #region Private Methods

        bool _Disposed;

        NFUserProjectInfo _SelectedUserProjectInfo;
        string _ExternalProjectContextText = String.Empty;
        #endregion

        #region Constructor & Co.

        public NFCreateOpenUserProjectViewModel()
            : base(true)
        {
            UserProjectInfos = new NFObservableCollection<NFUserProjectInfo>();

            CreateOwnProjectCommand = new DelegateCommand(OnCreateOwnProject, CanCreateOwnProject);
            OkCommand = new DelegateCommand(OnOk, CanOk);
        }

        /// <summary>
        /// Unsubscribes only on the first call; later calls skip that step but still pass through
        /// to the base Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Alles freigeben 
            if (!_Disposed)
            {
                //Event-Handler abmelden.
                UnsubscribeFromEvents();
            }
            _Disposed = true;

            base.Dispose(disposing);
        }

        #endregion

        #region Import

        [Import]
        public INFProjectController ProjectController { get; set; }
        
        #endregion

        #region Properties

        public INFCreateOpenUserProjectView View { get; set; }

        public String ExternalProjectContextText
        {
            get
            {
                return _ExternalProjectContextText;
            }
            set
            {
                if (_ExternalProjectContextText != value)
                {
                    _ExternalProjectContextText = value;

                    RaisePropertyChanged("ExternalProjectContextText");
                }
            }
        }
        /// <summary>
        /// This and the next three properties read straight from the controller and raise no
        /// notifications of their own, so Initialize raises them explicitly once the controller has
        /// been filled.
        /// </summary>
        public String ExternalProjectContext
        {
            get
            {
                return ProjectController.CreateOpenUserProjectExternalProjectContext;
            }
        }

        public String ProjectName
        {
            get
            {
                return ProjectController.CreateOpenUserProjectProjectName;
            }
        }

        public String MyUserId
        {
            get
            {
                return ProjectController.CreateOpenUserProjectMyUserId;
            }
        }

        public String MyUserName
        {
            get
            {
                // Looks up the current user's entry by a case-insensitive id match and shows its
                // GroupUserName; for example, an id "ABC" matches an entry with id "abc". When no
                // entry matches, the raw user id is returned instead.
                if (UserProjectInfos.Any(n => n.GroupUserId.Equals(ProjectController.CreateOpenUserProjectMyUserId, StringComparison.InvariantCultureIgnoreCase)))
                {
                    return UserProjectInfos.First(n => n.GroupUserId.Equals(ProjectController.CreateOpenUserProjectMyUserId, StringComparison.InvariantCultureIgnoreCase)).GroupUserName;
                }


                return ProjectController.CreateOpenUserProjectMyUserId;
            }
        }

        public Boolean ProjectNameVisible
        {
            get
            {
                // True when the controller's project name contains at least one non-whitespace
                // character.
                return !String.IsNullOrWhiteSpace(ProjectController.CreateOpenUserProjectProjectName);
            }
        }

        public NFObservableCollection<NFUserProjectInfo> UserProjectInfos
        {
            get;
            set;
        }

        public NFUserProjectInfo SelectedUserProjectInfo
        {
            get
            {
                return _SelectedUserProjectInfo;
            }
            set
            {
                // Uses the instance Equals of the current field, so the field must already hold an
                // object; Initialize seeds it with a fresh NFUserProjectInfo for that reason.
                if (!_SelectedUserProjectInfo.Equals(value))
                {
                    _SelectedUserProjectInfo = value;

                    RaisePropertyChanged("SelectedUserProjectInfo");
                }
            }
        }

        public Boolean CreateAllowed
        {
            get
            {
                // True only when no listed entry belongs to the current user. This is the same
                // test CanCreateOwnProject uses, so the bound state and the command availability
                // agree.
                foreach (var p in UserProjectInfos)
                {
                    if (p.GroupUserId.Equals(MyUserId, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        
        #endregion

        #region Commands

        public ICommand CreateOwnProjectCommand { get; private set; }
        public ICommand OkCommand { get; private set; }

        #endregion

        #region Method

        private void OnCreateOwnProject()
        {
            // Records "create" as the dialog result. The open flag keeps the false value that
            // Initialize set.
            ProjectController.CreateOpenUserProjectCreate = true;

            this.View.Close();
        }

        private Boolean CanCreateOwnProject()
        {
            return !UserProjectInfos.Any(n => n.GroupUserId.Equals(MyUserId, StringComparison.InvariantCultureIgnoreCase));
        }

        public void OnOk()
        {
            // Hands the chosen entry's user id to the controller and marks the result as "open"
            // before closing.
            ProjectController.CreateOpenUserProjectSelectedUserId = SelectedUserProjectInfo.GroupUserId;
            ProjectController.CreateOpenUserProjectOpen = true;

            this.View.Close();
        }

        public Boolean CanOk()
        {
            // OK is disabled while the selection has a blank or whitespace-only GroupUserId.
            return !String.IsNullOrWhiteSpace(SelectedUserProjectInfo.GroupUserId);
        }

        public void Initialize()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // Gives the SelectedUserProjectInfo setter a non-null instance to call Equals on
            // during this run.
            _SelectedUserProjectInfo = new NFUserProjectInfo();

            UserProjectInfos.Clear();

            if (NFIntegrationContext.EIP)
            {
                ExternalProjectContextText = "Aktenzeichen:";
            }
            else
            {
                ExternalProjectContextText = "Kontext:";
            }

            // Both result flags are reset, so a dialog closed without either command leaves them
            // false.
            ProjectController.CreateOpenUserProjectCreate = false;
            ProjectController.CreateOpenUserProjectOpen = false;

            foreach (NFUserProjectInfo info in ProjectController.CreateOpenUserProjectUserInfos)
            {
                UserProjectInfos.Add(info);
            }

            // Sorts by GroupUserName ascending, so when no own entry exists, the fallback below
            // picks the alphabetically first user.
            UserProjectInfos.Sort(x => x.GroupUserName, ListSortDirection.Ascending);

            if (UserProjectInfos.Any(n => n.GroupUserId.Equals(MyUserId, StringComparison.InvariantCultureIgnoreCase)))
            {
                SelectedUserProjectInfo = UserProjectInfos.First(n => n.GroupUserId.Equals(MyUserId, StringComparison.InvariantCultureIgnoreCase));
            }
            else
            {
                // First() needs at least one entry; if the controller supplies none, it throws
                // InvalidOperationException.
                SelectedUserProjectInfo = UserProjectInfos.First();
            }

            // The computed properties depend on the controller and the list just filled, so their
            // bindings are refreshed here.
            RaisePropertyChanged("ExternalProjectContext");
            RaisePropertyChanged("ProjectName");
            RaisePropertyChanged("MyUserName");
            RaisePropertyChanged("CreateAllowed");
            RaisePropertyChanged("ProjectNameVisible");

            // Re-evaluates both commands now that the selection and list are final.
            UpdateCommandStates();

            Mouse.OverrideCursor = null;
        }

        public override void UpdateCommandStates()
        {
            ((DelegateCommand)CreateOwnProjectCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
        }

        public override void GetSettings()
        {
        }

        public override void SaveSettings()
        {
        }

        public override String ToString()
        {
            return base.ToString();
        }

        #endregion
    }


    #endregion
}
