using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.Services
{
    /// <summary>
    /// The new-repository wizard's view, as its view model closes and refreshes it.
    /// </summary>
    public interface INFNewRepositoryWizardView
    {
        void Close();

        void Refresh(NFNewRepositoryWizardViewModel ViewModel);
    }

    /// <summary>
    /// The delete-repository wizard's view, as its view model closes and refreshes it.
    /// </summary>
    public interface INFDeleteRepositoryWizardView
    {
        void Close();

        void Refresh(NFDeleteRepositoryWizardViewModel ViewModel);
    }

    /// <summary>
    /// The view model that the concurrency conflict rows belong to.
    /// </summary>
    public interface INFConcurrencyConflictsViewModel : INFViewModelLight
    {
    }
}

namespace Elvobex.Presentation.WPF.Module.Services.View
{
    /// <summary>
    /// The protocol view, which its view model shows and hides.
    /// </summary>
    public interface INFProtocolView
    {
        bool Hidden();

        void Show();

        void Hide();
    }
}
