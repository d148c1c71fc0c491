/*
 * Backs the export wizard page where the user picks a target structure level from 1 to 9. The
 * choice is held as a string for binding, and each change is written back as an integer to
 * TargetStructureLevel on the shared ExportDefinition. The page is always valid.
 */
namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    using System.Collections.ObjectModel;

    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.ViewModel;

    using Elvobex.Presentation.WPF.Infrastructure;
    using Elvobex.Tools;

    public sealed class NFExportSecondPageViewModel : NFWizardPageViewModelBase
    {
        #region -------------- Constructors -------------
        /// <summary>
        /// Both the initial value and the choice list are set up here.
        /// </summary>
        public NFExportSecondPageViewModel(NFExportWizardViewModel WizardViewModel) : 
            base(WizardViewModel)
        {
            this.ExportWizardViewModel = WizardViewModel;
            // Because the field starts as an empty string, this assignment always counts as a
            // change and goes through the setter, which parses it back into TargetStructureLevel.
            // For example, a level of 3 becomes "3" and is stored again as 3.
            this.SelectedStructureLevel = this.ExportWizardViewModel.ExportDefinition.TargetStructureLevel.ToString();
            // Only the strings 1 to 9 are offered, and int.Parse accepts each of them.
            this.StructureLevels = new ObservableCollection<string>() { "1", "2", "3", "4", "5", "6", "7", "8", "9" };
        }
        #endregion -------------- Constructors -------------

        #region -------------- Properties ---------------
        #endregion -------------- Properties ---------------

        #region -------------- Fields ---------------
        private bool _Disposed;
        #endregion -------------- Fields ---------------

        #region -------------- methods ------------------

        /// <summary>
        /// Unsubscribes only on the first call and only when disposing is true; base.Dispose runs
        /// every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this._Disposed)
            {
                if (disposing)
                {
                    this.UnsubscribeFromEvents();
                }
            }
            this._Disposed = true;
            base.Dispose(disposing);
        }

        #endregion -------------- methods ------------------

        #region -------------- VM Properties -------------
        public NFExportWizardViewModel ExportWizardViewModel { get; private set; }
        #endregion -------------- Properties -------------

        #region -------------- Life Cycle ---------------

        #endregion -------------- Life Cycle ---------------

        #region -------------- Commands ------------------

        #endregion -------------- Commands ------------------

        #region -------------- Event Handlers ------------
        public ObservableCollection<string> StructureLevels { get; private set; }
        /// <summary>
        /// Starts empty so that the constructor's first assignment is seen as a change.
        /// </summary>
        private string _SelectedStructureLevel = "";

        public string SelectedStructureLevel
        {
            get
            {
                return this._SelectedStructureLevel;
            }
            set
            {
                if (value != this._SelectedStructureLevel)
                {
                    this._SelectedStructureLevel = value;
                    this.RaisePropertyChanged("SelectedStructureLevel");
                    // The definition is updated after the change notification. A non-numeric value
                    // would make int.Parse throw after the field had already changed.
                    this.ExportWizardViewModel.ExportDefinition.TargetStructureLevel = int.Parse(this._SelectedStructureLevel);
                }
            }
        }

        /// <summary>
        /// Wert der ww.
        /// </summary>
        public override string DisplayName
        {
            get
            {
return Strings.NFExportSecondPageViewModel_DisplayName_Textmarken_und_Optionen;
            }
        }
        /// <summary>
        /// Methode der ww.
        /// </summary>
        /// <returns>Rückgabewert</returns>
        public override bool IsValid()
        {
            // No input on this page can block moving on.
            return true;
        }

        /// <summary>
        /// Methode UpdateCommandStates.
        /// </summary>
        public override void UpdateCommandStates()
        {
        }
        /// <summary>
        /// Methode der ww.
        /// </summary>
        /// <returns>Rückgabewert</returns>
        public override string ToString()
        {
            return base.ToString();
        }
        #endregion -------------- Event Handlers -------------
    }
}
