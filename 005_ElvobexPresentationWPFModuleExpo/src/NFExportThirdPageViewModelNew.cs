/*
 * Third export-wizard page, for relation tables; it only keeps the shared wizard view model, is
 * always valid and has no commands to refresh.
 */
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    public sealed class NFExportThirdPageViewModelNew : NFWizardPageViewModelBase
    {
        private bool _Disposed;

        public NFExportWizardViewModelNew ExportWizardViewModel
        {
            get;
            private set;
        }

        public override string DisplayName
        {
            get
            {
                return Strings.NFExportThirdPageViewModel_DisplayName_Relationstabellen;
            }
        }

        public NFExportThirdPageViewModelNew(NFExportWizardViewModelNew WizardViewModel)
            : base(WizardViewModel)
        {
            // Kept for access to the shared wizard state; the base constructor receives the same
            // object.
            ExportWizardViewModel = WizardViewModel;
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes at most once; the base class is still disposed on every call.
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
