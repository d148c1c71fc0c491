/*
 * Declares synchronous, model-level project operations keyed by an engine postfix and a repository
 * id: delete, load one or all, purge and save. Loads take a LoadConfiguration, whose default sends
 * every optional flag as false and a depth of 0, and saves take a SaveConfiguration.
 */
using Elvobex.Common;
using Elvobex.Client.Core.Configurations;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Elvobex.Client.Core.DataServices
{
    public interface IProjectModelDataStoreService
    {
        /// <summary>
        /// Unlike the project command service's delete, showMessages defaults to true here.
        /// </summary>
        DeleteOperationResult DeleteProject(string enginePostfix, Guid repositoryGuid, Guid projectGuid, bool showMessages = true, bool eraseInStore = false, bool waitForResult = false, CancellationToken cancellationToken = default);
        NFProject GetProject(string enginePostfix, Guid repositoryGuid, Guid projectGuid, LoadConfiguration projectModelConfiguration = default, CancellationToken cancellationToken = default);
        IList<NFProject> GetProjects(string enginePostfix, Guid repositoryGuid, LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default);
        bool PurgeProject(string enginePostfix, Guid repositoryId, Guid projectId, Elvobex.Core.Dto.PurgeProjectRequestDto purgeRequestDto, CancellationToken cancellationToken = default);
        NFSaveResult SaveProject(string enginePostfix, Guid repositoryGuid, NFProject projectModel, SaveConfiguration projectModelSaveConfiguration = default, CancellationToken cancellationToken = default);
    }
}
