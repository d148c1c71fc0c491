/*
 * Keeps one ProjectManager per repository and project pair in a concurrent dictionary. A project
 * is loaded on its first request, the same instance is returned on later requests, and
 * CloseProject drops it so the next request loads it again. The mapper and the data-store
 * aggregate come from the static SimpleInjector container when the class is constructed.
 * GetProjects lists projects from the data store and wraps each one in a fresh ProjectManager that
 * never enters the cache. InitializeAsync only reports whether the category, status and
 * file-source collections are present.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Elvobex.Common;
using Elvobex.Client.Core.Configurations;
using Elvobex.Client.Core.DataServices;
using Elvobex.Client.Core.IoCContainer;
using Elvobex.Client.Core.ElvobexApiClient;

namespace Elvobex.Client.Core.DomainManagers
{
    /// <summary>
    /// The Shared creation policy makes MEF hand out one instance, so every importer works against
    /// the same project cache.
    /// </summary>
    [Export(typeof(IRepositoryManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RepositoryManager : IRepositoryManager
    {
        #region Fields

        private readonly IProjectTreeDataStoreServiceAggregate _client;
        private readonly IMapper _mapper;

        #endregion

        #region Constructor

        public RepositoryManager()
        {
            // Dependencies are resolved from the static container instead of constructor
            // parameters, so that container must be configured before MEF creates this part.
            _mapper = SimpleInjectorContainerHelper.Container.GetInstance<IMapper>();
            _client = SimpleInjectorContainerHelper.Container.GetInstance<IProjectTreeDataStoreServiceAggregate>();
        }

        #endregion

        public NFRepository RepositoryModel { get; set; }

        /// <summary>
        /// Gets the categories.
        /// </summary>
        /// <value>
        /// The categories.
        /// </value>
        public IEnumerable<NFCategory> Categories { get; private set; }

        /// <summary>
        /// Gets the statuses.
        /// </summary>
        /// <value>
        /// The statuses.
        /// </value>
        public IEnumerable<NFCategory> Statuses { get; private set; }

        /// <summary>
        /// Gets the file sources.
        /// </summary>
        /// <value>
        /// The file sources.
        /// </value>
        public IEnumerable<NFFileSource> FileSources { get; private set; }

        public IElvobexApiClientConfiguration HostConfiguration { get; set; }

        //Key is the repository id and the project id
        private readonly ConcurrentDictionary<Tuple<Guid, Guid>, ProjectManager> _projectTrees =
            new ConcurrentDictionary<Tuple<Guid, Guid>, ProjectManager>();

        /// <summary>
        /// Gets the project.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="repositoryId">The repository identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public ProjectManager GetProject(Guid projectId, Guid repositoryId, string enginePostfix, LoadConfiguration loadConfiguration = default,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // The key is built repository-first even though this method takes projectId first;
            // IsProjectLoaded and CloseProject take repositoryId first, and all three must build
            // the same tuple.
            _projectTrees.TryGetValue(new Tuple<Guid, Guid>(repositoryId, projectId), out ProjectManager project);
            if (project == null)
            {
                project = new ProjectManager(enginePostfix);
                // The instance returned by LoadProject replaces the fresh one; when it is null,
                // nothing is cached and null is returned, so the next call tries the load again.
                project = project.LoadProject(projectId, repositoryId, loadConfiguration, cancellationToken);
                if (project != null)
                {
                    // If the pair was stored by another call in the meantime, TryAdd keeps that
                    // entry, and this call still returns its own instance; ProjectTreeManager is
                    // set only after a successful load.
                    _projectTrees.TryAdd(new Tuple<Guid, Guid>(repositoryId, projectId), project);
                    project.ProjectTreeManager = this;
                }
            }

            return project;
        }

        public bool IsProjectLoaded(Guid repositoryId, Guid projectId)
        {
            // Reports only whether the pair is in the cache.
            return _projectTrees.TryGetValue(new Tuple<Guid, Guid>(repositoryId, projectId), out ProjectManager project);
        }

        public void CloseProject(Guid repositoryId, Guid projectId)
        {
            // Removing an absent pair does nothing, and the removed manager is only dropped from
            // the cache, with no further cleanup here.
            _projectTrees.TryRemove(new Tuple<Guid, Guid>(repositoryId, projectId), out ProjectManager rmProject);
        }

        #region Methoden

        public IList<ProjectManager> GetProjects(string enginePostfix, Guid repositoryId, CancellationToken cancellationToken = default(CancellationToken))
        {
            IList<NFProject> projectList = _client.ProjectModelDataStoreService.GetProjects(enginePostfix, repositoryId, cancellationToken: cancellationToken);
            IList<NFProject> nfProjects = _mapper.Map<IList<NFProject>>(projectList);
            List<ProjectManager> projectManagers = new List<ProjectManager>();
            // Each wrapper gets only ProjectModel: it is not loaded, not cached and has no
            // ProjectTreeManager, so a later GetProject for the same ids loads a separate
            // instance.
            foreach (NFProject nfProject in nfProjects)
            {
                var projectManager = new ProjectManager(enginePostfix);
                projectManager.ProjectModel = nfProject;
                projectManagers.Add(projectManager);
            }
            return projectManagers;
        }

        /// <summary>
        /// Checks whether the categories, statuses and file sources are available.
        /// </summary>
        public async Task<bool> InitializeAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // Returns true only when all three collections are non-null and Categories has at
            // least one item; empty Statuses or FileSources still pass.
            return Categories != null && Statuses != null && FileSources != null && Categories.Any();
        }
        #endregion
    }
}
