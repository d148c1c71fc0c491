using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Services
{
    /// <summary>
    /// The view that shows the concurrency conflicts dialog's rows and closes it.
    /// </summary>
    public interface INFConcurrencyConflictsView
    {
        string GetString(string ResourceKey);

        void ExpandAll();

        void ExpandSelectedItems();

        void SelectAndScrollTo(NFConcurrencyConflictItemRowViewModel Row, bool ShowView = true);

        void UnselectAll();

        void Refresh(NFConcurrencyConflictsDialogViewModel DialogViewModel);

        void SetFocus();

        void Close();
    }

    /// <summary>
    /// The concurrency conflicts dialog: one row for each server copy that the repository client
    /// service put into ConcurrencyConflictingDomainObjects; the user's choice is left in the service
    /// controller's ConcurrencyReaction flags, which the waiting save reads when the dialog closes.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NFConcurrencyConflictsDialogViewModel : NFViewModel, INFConcurrencyConflictsViewModel
    {
        public NFConcurrencyConflictsDialogViewModel() : base(true)
        {
            ClientWinsCommand = new DelegateCommand(() => Decide(true));
            ServerWinsCommand = new DelegateCommand(() => Decide(false));
        }

        public INFConcurrencyConflictsView View { get; set; }

        public NFObservableCollection<NFConcurrencyConflictItemRowViewModel> Rows { get; } = new NFObservableCollection<NFConcurrencyConflictItemRowViewModel>();

        public DelegateCommand ClientWinsCommand { get; }

        public DelegateCommand ServerWinsCommand { get; }

        public void Initialize(object Parameter)
        {
            var serviceController = ServiceLocator.Current.GetInstance<INFServiceController>();
            serviceController.ConcurrencyReactionClientWins = false;
            serviceController.ConcurrencyReactionServerWins = false;
            Rows.Clear();
            foreach (var domainObject in serviceController.ConcurrencyConflictingDomainObjects.ToList())
                Rows.Add(new NFConcurrencyConflictItemRowViewModel(this, null, domainObject));
            View?.ExpandAll();
        }

        private void Decide(bool ClientWins)
        {
            var serviceController = ServiceLocator.Current.GetInstance<INFServiceController>();
            serviceController.ConcurrencyReactionClientWins = ClientWins;
            serviceController.ConcurrencyReactionServerWins = !ClientWins;
            View?.Close();
        }
    }
}
