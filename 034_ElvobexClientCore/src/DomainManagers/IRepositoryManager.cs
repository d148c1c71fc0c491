/*
 * Declares the repository-level manager contract: read-only collections of categories, statuses
 * and file sources, the settable repository model, and project lookup, load check and close, with
 * projects handed out as ProjectManager instances. Projects are identified by repository and
 * project ids throughout.
 */
using Elvobex.Common;
using Elvobex.Client.Core.DataServices;
using Elvobex.Client.Core.Configurations;
using Elvobex.Client.Core.DomainModelExtensions;
using MELTETIX.Common.Infrastructure;
using ILogger = MELTETIX.Common.Infrastructure.ILogger;
using System;
using System.Collections.Generic;

namespace Elvobex.Client.Core.DomainManagers
{
    /// <summary>
    /// Client view model for the repository domain entity.
    /// </summary>
    public interface IRepositoryManager
    {
        #region Collections
        System.Collections.Generic.IEnumerable<Common.NFCategory> Categories { get; }
        /// <summary>
        /// Statuses use the same NFCategory type as Categories.
        /// </summary>
        System.Collections.Generic.IEnumerable<Common.NFCategory> Statuses { get; }
        System.Collections.Generic.IEnumerable<Common.NFFileSource> FileSources { get; }
        #endregion

        #region Properties
        Common.NFRepository RepositoryModel { get; set; }
        #endregion

        #region Functions
        /// <summary>
        /// Parameter order is project id, then repository id, then engine postfix, unlike the data
        /// store services, which start with the engine postfix.
        /// </summary>
        ProjectManager GetProject(Guid projectGuid, Guid repositoryGuid, string enginePostfix, LoadConfiguration projectModelConfiguration = default, System.Threading.CancellationToken cancellationToken = default);
        bool IsProjectLoaded(Guid repositoryId, Guid projectId);
        void CloseProject(Guid repositoryId, Guid projectId);
        /// <summary>
        /// Takes no LoadConfiguration, unlike GetProject.
        /// </summary>
        IList<ProjectManager> GetProjects(string enginePostfix, Guid repositoryId, System.Threading.CancellationToken cancellationToken = default);
        #endregion
    }
}
