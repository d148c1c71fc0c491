/*
 * Declares asynchronous reads of a project's structure nodes: single, root, child, by-id and
 * expression-filtered node lists, link ids, sync group members, a link-descendant test, path
 * tuples, and children, list item and descendant counts. Node-returning methods take an optional
 * LoadConfiguration choosing which related data to include. StructureNodeQueryService implements
 * it by building relative URLs with query strings.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Dto;
using Elvobex.Client.Core.Configurations;

namespace Elvobex.Client.Core.DataServices
{
    public interface IStructureNodeQueryService
    {
        Elvobex.Client.Core.ElvobexApiClient.IElvobexApiClientConfiguration ClientDataServiceConfiguration { get; set; }

        Task<StructureNodeDto> GetSingleAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default);
        Task<IList<StructureNodeDto>> GetRootNodesAsync(Guid repositoryId, Guid projectId, LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default);
        Task<IList<StructureNodeDto>> GetChildNodesAsync(Guid repositoryId, Guid projectId, Guid parentId, LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default);
        Task<IList<StructureNodeDto>> GetByIdsAsync(Guid repositoryId, Guid projectId, IList<Guid> ids, LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Combines a filter expression with a context object id and type and a flag for reducing
        /// sync groups.
        /// </summary>
        Task<IList<StructureNodeDto>> QueryNodesAsync(Guid repositoryId, Guid projectId, Expression<Func<StructureNodeDto, bool>> query, Guid contextDomainObjectGuid, EntityType contextDomainObjectType, bool reduceSyncGroups, LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default);

        Task<IList<Guid>> GetLinkIdsAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Returns the nodes of the sync group with the given id.
        /// </summary>
        Task<IList<StructureNodeDto>> GetSyncGroupNodesAsync(Guid repositoryId, Guid projectId, Guid syncGroupId, LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default);

        Task<bool> HasAnyLinkDescendantsAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Each tuple pairs a string with a Guid; the implementation parses them from a
        /// pipe-separated response.
        /// </summary>
        Task<IList<Tuple<string, Guid>>> GetPathTuplesAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Children, list item and descendant counts each come back as a single int for the given
        /// node.
        /// </summary>
        Task<int> GetChildrenCountAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CancellationToken cancellationToken = default);
        Task<int> GetListItemCountAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CancellationToken cancellationToken = default);
        Task<int> GetDescendantsCountAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CancellationToken cancellationToken = default);
    }
}
