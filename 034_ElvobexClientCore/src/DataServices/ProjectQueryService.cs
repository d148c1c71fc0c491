/*
 * Builds relative request URIs under api/Repository/{repositoryId} for project queries and hands
 * them to the inherited QueryService helpers, which return lists, single DTOs, counts or GUID
 * maps. Every URI ends with the ClientId from ClientDataServiceConfiguration. The two queries
 * driven by a LoadConfiguration are written across several lines and stripped of whitespace and
 * control characters before they are sent. Sync status is the only call that uses HttpClient
 * directly and maps the response status codes itself.
 */
using System;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Dto;
using ILogger = MELTETIX.Common.Infrastructure.ILogger;
using Nito.AsyncEx;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Elvobex.Client.Core.DataServices
{
  using Configurations;

  public class ProjectQueryService : QueryService<ProjectDto>, IProjectQueryService
  {
    public ProjectQueryService( ILogger logger ) : base( logger )
    {
    }

    /// <summary>
    /// Sends only the repository-level flags of loadConfiguration; Depth, ListItems and
    /// Attachments, which GetSingleAsync adds, are not part of this query.
    /// </summary>
    public Task<IList<ProjectDto>> GetAllAsync( Guid repositoryId, LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default )
    {
      var uri = $@"api/Repository/{repositoryId}/Projects
                            ?Tables={loadConfiguration.WithTables}
                            &Annotations={loadConfiguration.WithAnnotations}
                            &CustomEntities={loadConfiguration.WithCustomEntities}
                            &Authorizations={loadConfiguration.WithAuthorizations}
                            &Tags={loadConfiguration.WithTags}
                            &ExternalReferences={loadConfiguration.WithExternalReferences}
                            &ClientId={ClientDataServiceConfiguration.ClientId}";
      // The verbatim string keeps its line breaks and indentation, so dropping whitespace and
      // control characters collapses it, e.g. "Projects", newline, spaces, "?Tables=" becomes
      // "Projects?Tables="; whitespace inside an interpolated value would be dropped as well.
      uri = string.Concat( uri.Where( c => !char.IsWhiteSpace( c ) && !char.IsControl( c ) ) );
      return GetMultipleAsync( uri, cancellationToken );
    }


    public Task<int> GetCountAsync( Guid repositoryId, Guid projectId, EntityType entityType, CancellationToken cancellationToken = default )
    {
      // The enum is cast to int so the query carries its numeric value rather than the member name
      // that plain interpolation would produce.
      return GetIntAsync( $"api/Repository/{repositoryId}/Project/{projectId}/ObjectCount?EntityType={(int)entityType}&ClientId={ClientDataServiceConfiguration.ClientId}", cancellationToken );
    }

    public Task<IList<ProjectDto>> GetMissingAsync( Guid repositoryId, CancellationToken cancellationToken = default )
    {
      return GetMultipleAsync( $"api/Repository/{repositoryId}/MissingProjects?ClientId={ClientDataServiceConfiguration.ClientId}", cancellationToken );
    }

    public Task<int> GetRootNodesCountAsync( Guid repositoryId, Guid projectId, CancellationToken cancellationToken = default )
    {
      return GetIntAsync( $"api/Repository/{repositoryId}/Project/{projectId}/RootNodesCount?ClientId={ClientDataServiceConfiguration.ClientId}", cancellationToken );
    }

    public Task<ProjectDto> GetSingleAsync( Guid repositoryId, Guid projectId, LoadConfiguration projectModelConfiguration, CancellationToken cancellationToken = default )
    {
      var uri = $@"api/Repository/{repositoryId}/Project/{projectId}
                    ?Depth={projectModelConfiguration.WithDepth}
                    &Tables={projectModelConfiguration.WithTables}
                    &ListItems={projectModelConfiguration.WithListItems}
                    &Attachments={projectModelConfiguration.WithAttachments}
                    &Annotations={projectModelConfiguration.WithAnnotations}
                    &CustomEntities={projectModelConfiguration.WithCustomEntities}
                    &Authorizations={projectModelConfiguration.WithAuthorizations}
                    &Tags={projectModelConfiguration.WithTags}
                    &ExternalReferences={projectModelConfiguration.WithExternalReferences}
                    &ClientId={ClientDataServiceConfiguration.ClientId}";
      // Same collapsing as in GetAllAsync, applied to the longer per-project query string.
      uri = string.Concat( uri.Where( c => !char.IsWhiteSpace( c ) && !char.IsControl( c ) ) );
      // The string argument binds to the inherited GetSingleAsync(string, CancellationToken)
      // overload, not back to this method, whose first parameter is a Guid.
      return GetSingleAsync( uri, cancellationToken );
    }

    public Task<IDictionary<Guid, IList<Guid>>> GetSyncCopyMapAsync( Guid repositoryId, Guid projectId, CancellationToken cancellationToken = default )
    {
      return GetGuidGuidListDictionaryListAsync( $"api/Repository/{repositoryId}/Project/{projectId}/SyncCopyMap?ClientId={ClientDataServiceConfiguration.ClientId}", cancellationToken );
    }

    public async Task<SynchronizationStatusDto> GetSyncStatusAsync( Guid repositoryId, Guid projectId, CancellationToken cancellationToken = default )
    {
      var uri = $"api/Repository/{repositoryId}/Project/{projectId}/SyncStatus?ClientId={ClientDataServiceConfiguration.ClientId}";
      // ConfigureAwait(true) resumes on the captured context after each await.
      var response = await HttpClient.GetAsync( uri, cancellationToken ).ConfigureAwait( true );
      // A 200 response is deserialized into the DTO, while 404 is read as no status for this
      // project and yields null instead of an error.
      if ( response.StatusCode == System.Net.HttpStatusCode.OK )
      {
        return await response.Content.ReadAsAsync<SynchronizationStatusDto>( cancellationToken ).ConfigureAwait( true );
      }
      else if ( response.StatusCode == System.Net.HttpStatusCode.NotFound )
      {
        return null;
      }
      // Any other status goes to the base handler with the method name and expected type; if the
      // handler returns, the caller still gets null.
      HandleStatusCode( response.StatusCode, nameof( GetSyncStatusAsync ), typeof ( SynchronizationStatusDto ) );
      return null;
    }
  }
}
