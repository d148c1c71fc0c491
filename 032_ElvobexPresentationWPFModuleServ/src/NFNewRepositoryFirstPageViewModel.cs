/*
 * First step of the new-repository wizard: a page view model with no data of its own that checks
 * the shared wizard model, where the entered repository name is kept for later pages. The page
 * reports valid only once that name is non-blank, and disposing it unsubscribes from events once.
 */
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Services
{
    public sealed class NFNewRepositoryFirstPageViewModel
        : NFWizardPageViewModelBase
    {
        private bool _Disposed;

        public NFNewRepositoryFirstPageViewModel(NFViewModel WizardViewModel)
            : base(WizardViewModel)
        {
        }

        /// <summary>
        /// Unsubscribes only on the first explicit dispose; the flag is set on every path, so later
        /// calls skip it, while the base class is called every time.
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

        #region NFWizardPageViewModelBase Members

        public override string DisplayName
        {
            get
            {
                return Strings.NFNewRepositoryFirstPageViewModel_DisplayName_Name_und_Typ_des_neuen_Projektspeichers;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Cast with as, so it is null when the wizard is of another type, and IsValid would then
        /// throw.
        /// </summary>
        public NFNewRepositoryWizardViewModel ParentWizardViewModel
        {
            get { return WizardViewModel as NFNewRepositoryWizardViewModel; }
        }

        #endregion
        #region IsValid

        /// <summary>
        /// A name of null, "" or "   " blocks the page; any other text passes.
        /// </summary>
        public override bool IsValid()
        {
            if (string.IsNullOrWhiteSpace(ParentWizardViewModel.Name))
            {
                return false;
            }
            return true;
        }

        #endregion
        #region UpdateCommandStates

        public override void UpdateCommandStates()
        {
        }

        #endregion
        #region ToString

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion
    }
}
