namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// Base class for all page view models in wizard dialogs.
    /// </summary>
    public abstract class NFWizardPageViewModelBase : NFViewModel
    {
        private bool disposed;

        private bool _IsCurrentPage;

        private bool _IsVisited;

        /// <summary>
        /// Initializes a new instance of the <see cref="NFWizardPageViewModelBase"/> class.
        /// </summary>
        /// <param name="WizardViewModel">
        /// The wizard view model.
        /// </param>
        protected NFWizardPageViewModelBase(NFViewModel WizardViewModel) : base(true)
        {
            // The owning wizard is stored once and cannot be replaced later because the setter is
            // private.
            this.WizardViewModel = WizardViewModel;
        }

        /// <summary>
        /// Gets DisplayName.
        /// </summary>
        public abstract string DisplayName { get; }

        /// <summary>
        /// Implemented dispose pattern.
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// If disposing equals true, the method has been called directly
        /// or indirectly by a user's code. Managed and unmanaged resources
        /// can be disposed.
        /// If disposing equals false, the method has been called by the
        /// runtime from inside the finalizer and you should not reference
        /// other objects. Only unmanaged resources can be disposed.
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {
                    // Event subscriptions are only released on an explicit Dispose, never from the
                    // finalizer path.
                    this.UnsubscribeFromEvents();
                }
            }

            // Set on every call, so a second Dispose skips the unsubscribe but still reaches the
            // base class.
            this.disposed = true;

            // The base Dispose is called each time, including repeat calls; it must tolerate that
            // itself.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets WizardViewModel.
        /// </summary>
        public NFViewModel WizardViewModel
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets IsCurrentPage.
        /// </summary>
        public bool IsCurrentPage
        {
            get
            {
                return this._IsCurrentPage;
            }

            set
            {
                // Equal values return early so no PropertyChanged is raised when nothing changed.
                if (value == this._IsCurrentPage)
                {
                    return;
                }

                this._IsCurrentPage = value;
                this.RaisePropertyChanged("IsCurrentPage");
            }
        }

        /// <summary>
        /// Gets or sets IsVisited.
        /// </summary>
        public bool IsVisited
        {
            get
            {
                return this._IsVisited;
            }

            set
            {
                // Same early return as IsCurrentPage to avoid redundant change notifications.
                if (value == this._IsVisited)
                {
                    return;
                }

                this._IsVisited = value;
                this.RaisePropertyChanged("IsVisited");
            }
        }

        /// <summary>
        /// Checks if the data is valid.
        /// </summary>
        /// <returns>
        /// True if the, data is valid.
        /// </returns>
        public virtual bool IsValid()
        {
            // Pages that do not override this are always reported as invalid.
            return false;
        }
    }
}
