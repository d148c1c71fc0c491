/*
 * Implements the structure node queries by turning each call into a relative URL under
 * api/Repository/{repositoryId}/Project/{projectId} and handing it to a helper inherited from
 * QueryService<StructureNodeDto>: single, multiple, by-id, int, Guid list, string, status-code
 * bool or expression query. LoadConfiguration flags are interpolated into the query string, so a
 * bool appears as True or False, and every URL ends with the ClientId read from
 * ClientDataServiceConfiguration. GetPathTuplesAsync alone post-processes a response; the other
 * methods return the helper's task directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Linq.Expressions;

using Elvobex.Core.Dto;
using Elvobex.Client.Core.Configurations;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Extensions;
using ILogger = MELTETIX.Common.Infrastructure.ILogger;

namespace Elvobex.Client.Core.DataServices
{
    /// <summary>
    /// Cancellable data store service to allow UI threads to cancel excessive
    /// queries.
    /// </summary>
    public class StructureNodeQueryService : QueryService<StructureNodeDto>, IStructureNodeQueryService
    {
        #region Constructors
        /// <summary>
        /// Passes the logger straight to the QueryService base; no other state is set here.
        /// </summary>
        public StructureNodeQueryService(ILogger logger) : base(logger)
        {

        }
        #endregion

        #region Service Functions
        /// <summary>
        /// Retrieves multiple StructureNodeDtos per provided IList of IDs.
        /// This does not retrieve any child nodes!
        /// </summary>
        public Task<IList<StructureNodeDto>> GetByIdsAsync(Guid repositoryId, Guid projectId, IList<Guid> ids, LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default)
        {
            // Sends the id list through GetMultipleByIdAsync; no Depth parameter is written, in
            // line with the summary that child nodes are not fetched. With a default
            // LoadConfiguration every flag is sent as False, e.g. Tables=False and
            // ListItems=False.
            return GetMultipleByIdAsync(
                subUrl: $@"api/Repository/{repositoryId}/Project/{projectId}/GetStructureNodesById
                ?Tables={loadConfiguration.WithTables}
                &ListItems={loadConfiguration.WithListItems}
                &Attachments={loadConfiguration.WithAttachments}
                &Annotations={loadConfiguration.WithAnnotations}
                &CustomEntities={loadConfiguration.WithCustomEntities}
                &Authorizations={loadConfiguration.WithAuthorizations}
                &Tags={loadConfiguration.WithTags}
                &ExternalReferences={loadConfiguration.WithExternalReferences}
                &ClientId={ClientDataServiceConfiguration.ClientId}",
                ids: ids,
                cancellationToken: cancellationToken);
        }

        public Task<IList<StructureNodeDto>> GetChildNodesAsync(Guid repositoryId, Guid projectId, Guid parentId, LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default)
        {
            // Loads nodes under parentId; Depth carries WithDepth, so a default configuration
            // sends Depth=0.
            return GetMultipleAsync(
                subUrl: $@"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{parentId}/StructureNodes
                ?Depth={loadConfiguration.WithDepth}
                &Tables={loadConfiguration.WithTables}
                &ListItems={loadConfiguration.WithListItems}
                &Attachments={loadConfiguration.WithAttachments}
                &Annotations={loadConfiguration.WithAnnotations}
                &CustomEntities={loadConfiguration.WithCustomEntities}
                &Authorizations={loadConfiguration.WithAuthorizations}
                &Tags={loadConfiguration.WithTags}
                &ExternalReferences={loadConfiguration.WithExternalReferences}
                &ClientId={ClientDataServiceConfiguration.ClientId}",
                cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Returns the number of children / direct descendants (DB).
        /// </summary>
        public Task<int> GetChildrenCountAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CancellationToken cancellationToken = default)
        {
            // Requests the direct child count from the ChildrenCount endpoint and returns the int
            // produced by GetIntAsync.
            return GetIntAsync(
                subUrl: $@"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/ChildrenCount?ClientId={ClientDataServiceConfiguration.ClientId}",
                cancellationToken: cancellationToken);
        }

        public Task<int> GetDescendantsCountAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CancellationToken cancellationToken = default)
        {
            // Same pattern as GetChildrenCountAsync, but against the DescendantsCount endpoint.
            return GetIntAsync(
                subUrl: $@"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/DescendantsCount?ClientId={ClientDataServiceConfiguration.ClientId}",
                cancellationToken: cancellationToken);
        }

        public Task<IList<Guid>> GetLinkIdsAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CancellationToken cancellationToken = default)
        {
            // Returns the node's link ids as a list of Guids via GetGuidListAsync.
            return GetGuidListAsync(
                subUrl: $@"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/GetLinkIds?ClientId={ClientDataServiceConfiguration.ClientId}",
                cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Calculates the number of listitems this node has (aka viewpoints).
        /// </summary>
        public Task<int> GetListItemCountAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CancellationToken cancellationToken = default)
        {
            // Same int pattern as the other counts, against the ListItemCount endpoint.
            return GetIntAsync(
                subUrl: $@"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/ListItemCount?ClientId={ClientDataServiceConfiguration.ClientId}",
                cancellationToken: cancellationToken);
        }

        public async Task<IList<Tuple<string, Guid>>> GetPathTuplesAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CancellationToken cancellationToken = default)
        {
            // Fetches the whole path as one string; ConfigureAwait(true) resumes on the captured
            // context, so the parsing below runs there.
            var pathItems = await GetStringAsync(
                subUrl: $@"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/PathTuples?ClientId={ClientDataServiceConfiguration.ClientId}",
                cancellationToken: cancellationToken)
                .ConfigureAwait(true);

            // Shared out variable: TryParse in Where writes it and Select reads it for the same
            // item, which holds because LINQ streams each item through Where then Select before
            // the next one, and ToList runs the pipeline at once.
            Guid guid = Guid.Empty;

            // Splits on '|' dropping empty pieces, then takes the first two characters of each
            // piece as the string and parses the rest as a Guid; for "XY<guid1>|ZW<guid2>" the
            // result is ("XY", guid1) and ("ZW", guid2). Pieces whose remainder is not a valid
            // Guid, including a piece of exactly two characters, are left out.
            var result = pathItems.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(item => Guid.TryParse(item.Substring(2), out guid))
                .Select(item => new Tuple<string, Guid>(item.Substring(0, 2), guid))
                .ToList();

            // The List is returned as IList; an empty response or one holding only separators
            // yields an empty list.
            return result;
        }

        public Task<IList<StructureNodeDto>> GetRootNodesAsync(Guid repositoryId, Guid projectId, LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default)
        {
            // Root-level load: the path has no StructureNode segment; the query string matches
            // GetChildNodesAsync.
            return GetMultipleAsync(
                subUrl: $@"api/Repository/{repositoryId}/Project/{projectId}/StructureNodes
                ?Depth={loadConfiguration.WithDepth}
                &Tables={loadConfiguration.WithTables}
                &ListItems={loadConfiguration.WithListItems}
                &Attachments={loadConfiguration.WithAttachments}
                &Annotations={loadConfiguration.WithAnnotations}
                &CustomEntities={loadConfiguration.WithCustomEntities}
                &Authorizations={loadConfiguration.WithAuthorizations}
                &Tags={loadConfiguration.WithTags}
                &ExternalReferences={loadConfiguration.WithExternalReferences}
                &ClientId={ClientDataServiceConfiguration.ClientId}",
                cancellationToken: cancellationToken);
        }

        public Task<StructureNodeDto> GetSingleAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The named argument subUrl selects the inherited GetSingleAsync overload, not this
            // method, so this is not recursion.
            return GetSingleAsync(
                subUrl: $@"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}
                ?Depth={loadConfiguration.WithDepth}
                &Tables={loadConfiguration.WithTables}
                &ListItems={loadConfiguration.WithListItems}
                &Attachments={loadConfiguration.WithAttachments}
                &Annotations={loadConfiguration.WithAnnotations}
                &CustomEntities={loadConfiguration.WithCustomEntities}
                &Authorizations={loadConfiguration.WithAuthorizations}
                &Tags={loadConfiguration.WithTags}
                &ExternalReferences={loadConfiguration.WithExternalReferences}
                &ClientId={ClientDataServiceConfiguration.ClientId}",
                cancellationToken: cancellationToken);
        }

        public Task<IList<StructureNodeDto>> GetSyncGroupNodesAsync(Guid repositoryId, Guid projectId, Guid syncGroupId, LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The sync group endpoint gets only the attachment, annotation, custom entity,
            // authorization, tag and external reference flags; Depth, Tables and ListItems are not
            // sent.
            return GetMultipleAsync(
                subUrl: $@"api/Repository/{repositoryId}/Project/{projectId}/SyncGroup/{syncGroupId}/StructureNodes
                ?Attachments={loadConfiguration.WithAttachments}
                &Annotations={loadConfiguration.WithAnnotations}
                &CustomEntities={loadConfiguration.WithCustomEntities}
                &Authorizations={loadConfiguration.WithAuthorizations}
                &Tags={loadConfiguration.WithTags}
                &ExternalReferences={loadConfiguration.WithExternalReferences}
                &ClientId={ClientDataServiceConfiguration.ClientId}",
                cancellationToken: cancellationToken);
        }

        public Task<bool> HasAnyLinkDescendantsAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CancellationToken cancellationToken = default)
        {
            // Delegates to GetBoolByStatusCodeAsync with the HasLinkDescendants URL; the token is
            // passed positionally here, not by name.
            return GetBoolByStatusCodeAsync(
                subUrl: $@"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/HasLinkDescendants?ClientId={ClientDataServiceConfiguration.ClientId}",
                cancellationToken);
        }

        public Task<IList<StructureNodeDto>> QueryNodesAsync(Guid repositoryId, Guid projectId, Expression<Func<StructureNodeDto, bool>> query, Guid contextDomainObjectGuid, EntityType contextDomainObjectType, bool reduceSyncGroups, LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default)
        {
            // Sends the expression through QueryAsync; the context type is written as the prefix
            // from EntityTypeHelper.GetEntityTypePrefix rather than the enum name, and
            // ReduceSyncGroups as True or False.
            return QueryAsync(
                subUrl: $@"api/Repository/{repositoryId}/Project/{projectId}/QueryStructureNodes
                ?ContextDomainObjectId={contextDomainObjectGuid}
                &ContextDomainObjectType={EntityTypeHelper.GetEntityTypePrefix(contextDomainObjectType)}
                &ReduceSyncGroups={reduceSyncGroups}
                &Attachments={loadConfiguration.WithAttachments}
                &Annotations={loadConfiguration.WithAnnotations}
                &CustomEntities={loadConfiguration.WithCustomEntities}
                &Authorizations={loadConfiguration.WithAuthorizations}
                &Tags={loadConfiguration.WithTags}
                &ExternalReferences={loadConfiguration.WithExternalReferences}
                &ClientId={ClientDataServiceConfiguration.ClientId}",
                query: query,
                cancellationToken: cancellationToken);
        }
        #endregion
    }
}
