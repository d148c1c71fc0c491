using Elvobex.Common;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// Shared state for concurrency conflicts. ClientWins and ServerWins record the user's choice
    /// for the conflicting objects.
    /// </summary>
    public interface INFServiceController
    {
        // Repo, in dem aktuell was angelegt oder geändert wurde (wichtig f Bearb. mehrerer Repos)
        NFRepository Repository { get; set; }

        NFPropertiesBag PropertiesBag { get; set; }

        // ConcurrencyReaction
        NFObservableCollection<NFDomainObject> ConcurrencyConflictingDomainObjects { get; set; }

        bool ConcurrencyReactionClientWins { get; set; }

        bool ConcurrencyReactionServerWins { get; set; }

        void Initialize();
    }
}
