/*
 * Second export-wizard page, offering structure levels 1 to 9 as strings and writing the chosen
 * level into the shared ExportDefinition's TargetStructureLevel as an integer. It has no
 * validation rule, so it never blocks the wizard.
 */
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System.Collections.ObjectModel;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    public sealed class NFExportSecondPageViewModelNew : NFWizardPageViewModelBase
    {
        private bool _Disposed;

        private string _SelectedStructureLevel = "";

        public NFExportWizardViewModelNew ExportWizardViewModel
        {
            get;
            private set;
        }

        public ObservableCollection<string> StructureLevels
        {
            get;
            private set;
        }

        public string SelectedStructureLevel
        {
            get
            {
                return _SelectedStructureLevel;
            }
            set
            {
                // Setting the same string again does nothing, so no change notice is raised and
                // the definition is not rewritten.
                if (value != _SelectedStructureLevel)
                {
                    _SelectedStructureLevel = value;
                    RaisePropertyChanged("SelectedStructureLevel");
                    // int.Parse throws on text that is not a whole number; the values offered are
                    // all digits from 1 to 9.
                    ExportWizardViewModel.ExportDefinition.TargetStructureLevel = int.Parse(_SelectedStructureLevel);
                }
            }
        }

        public override string DisplayName
        {
            get
            {
                return Strings.NFExportSecondPageViewModel_DisplayName_Textmarken_und_Optionen;
            }
        }

        public NFExportSecondPageViewModelNew(NFExportWizardViewModelNew WizardViewModel)
            : base(WizardViewModel)
        {
            ExportWizardViewModel = WizardViewModel;
            // Runs before StructureLevels exists: a stored level of 3 becomes "3", which differs
            // from the initial empty string, so the setter raises the change notice and writes 3
            // back unchanged.
            SelectedStructureLevel = ExportWizardViewModel.ExportDefinition.TargetStructureLevel.ToString();
            StructureLevels = new ObservableCollection<string>
            {
                "1",
                "2",
                "3",
                "4",
                "5",
                "6",
                "7",
                "8",
                "9"
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (!_Disposed && disposing)
            {
                UnsubscribeFromEvents();
            }
            _Disposed = true;
            base.Dispose(disposing);
        }

        public override bool IsValid()
        {
            return true;
        }

        public override void UpdateCommandStates()
        {
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
