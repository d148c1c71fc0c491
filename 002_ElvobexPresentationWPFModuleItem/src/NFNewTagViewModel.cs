/*
 * Backs a shared dialog for entering a new tag name and uses the items controller as a mailbox for
 * the result. Initialize clears NewTagOk and NewTagName and applies an optional window title taken
 * from the controller. OnOk writes true and the trimmed name back to the controller before closing
 * the view. A dialog closed without OK therefore leaves NewTagOk false and the name empty.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Items
{
    [Export(typeof(NFNewTagViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFNewTagViewModel : NFViewModel
    {
        #region Private Properties

        private bool _Disposed = false;
        private string _Name = "";

        #endregion

        #region Construction and Disposing

        public NFNewTagViewModel()
            : base(true)
        {
            Title = Strings.NFNewTagViewModel_NFNewTagViewModel_Neues_Schlagwort;
            OkCommand = new DelegateCommand(OnOk, CanOk);
        }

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

        #region Public Properties

        [Import]
        public INFItemsController ItemsController { get; set; }

        public INFNewTagView View { get; set; }

        public string Name
        {
            get { return _Name; }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    RaisePropertyChanged("Name");
                    ((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        public ICommand OkCommand { get; private set; }

        #endregion

        #region Private Methods

        private void OnOk()
        {
            // The result is left on the shared controller, where it stays readable after the view
            // has closed.
            ItemsController.NewTagOk = true;
            // Trimming happens only here: "  Tax " is stored as "Tax", while CanOk already rejects
            // names that are only spaces.
            ItemsController.NewTagName = Name.Trim();

            View.Close();
        }

        private bool CanOk()
        {
            // Null, empty or whitespace-only names keep OK disabled.
            return !string.IsNullOrWhiteSpace(Name);
        }

        #endregion

        #region Initialize

        public void Initialize()
        {
            // The wait cursor covers the setup steps and is cleared at the end of Initialize.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            // A blank NewTagWindowTitle leaves the view's existing title untouched.
            if (!string.IsNullOrWhiteSpace(ItemsController.NewTagWindowTitle))
            {
                View.SetTitle(ItemsController.NewTagWindowTitle);
            }
            // Resetting the controller's fields first ensures a cancelled dialog cannot report an
            // earlier run's result.
            ItemsController.NewTagOk = false;
            ItemsController.NewTagName = "";
            Name = "";
            GetSettings();
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        #endregion

        #region INFViewModel Members

        public override void GetSettings()
        {
        }

        public override void SaveSettings()
        {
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
