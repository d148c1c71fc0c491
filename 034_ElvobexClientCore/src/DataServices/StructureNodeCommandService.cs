/*
 * Sends commands that change structure nodes to an HTTP API. Each method builds a relative URL
 * from repository, project and node or cell ids, and appends HostId and ClientId query values
 * taken from ClientDataServiceConfiguration. Copy, create/update and delete calls hand the URL and
 * payload to the inherited CommandService helpers, which return result DTOs. Authorization
 * removal, export and import calls post JSON through the inherited HttpClient themselves. They
 * inspect the status code and pass anything outside the accepted set to the inherited
 * HandleStatusCode.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading;
using System.Threading.Tasks;
using Elvobex.Core.Dto;
using ILogger = MELTETIX.Common.Infrastructure.ILogger;

namespace Elvobex.Client.Core.DataServices
{
  /// <summary>
  /// Typed to StructureNodeDto so the inherited create/update helpers serialize lists of that type;
  /// HttpClient and HandleStatusCode used below also come from the base class.
  /// </summary>
  public class StructureNodeCommandService : CommandService<StructureNodeDto>, IStructureNodeCommandService
  {
    /// <summary>
    /// The logger is only forwarded to the base class; this class keeps no state of its own.
    /// </summary>
    public StructureNodeCommandService(ILogger logger)
      : base(logger)
    {
    }

    /// <summary>
    /// Copies the node with id structureNodeId inside the given repository and project. The copy
    /// options are sent as the request body.
    /// </summary>
    public async Task<CreateUpdateResultDto> CopyAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CopyCommandDto copyCommandDto, CancellationToken cancellationToken = default(CancellationToken))
    {
      // ConfigureAwait(true) resumes on the captured context, here and in every method below, so
      // callers on a UI or request context continue there.
      return await CopyAsync(
        $"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/Copy?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}",
        copyCommandDto,
        cancellationToken).ConfigureAwait(true);
    }

    /// <summary>
    /// Creates or updates nodes under the parent node parentId. The two wait flags go into the
    /// query string as the text of bool.ToString, so the defaults produce
    /// WaitForCreateResult=False&amp;WaitForUpdateResult=True.
    /// </summary>
    public async Task<CreateUpdateResultDto> CreateUpdateChildNodesAsync(Guid repositoryId, Guid projectId, Guid parentId, IList<StructureNodeDto> structureNodeDtos, bool waitForCreateResult = false, bool waitForUpdateResult = true, CancellationToken cancellationToken = default(CancellationToken))
    {
      return await CreateUpdateAsync(
        $"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{parentId}/StructureNodes?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}&WaitForCreateResult={waitForCreateResult}&WaitForUpdateResult={waitForUpdateResult}",
        structureNodeDtos,
        cancellationToken).ConfigureAwait(true);
    }

    /// <summary>
    /// Same as the child variant, but the URL has no parent segment, so the nodes are sent at
    /// project level.
    /// </summary>
    public async Task<CreateUpdateResultDto> CreateUpdateRootNodesAsync(Guid repositoryId, Guid projectId, IList<StructureNodeDto> structureNodeDtos, bool waitForCreateResult = false, bool waitForUpdateResult = true, CancellationToken cancellationToken = default(CancellationToken))
    {
      return await CreateUpdateAsync(
        $"api/Repository/{repositoryId}/Project/{projectId}/StructureNodes?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}&WaitForCreateResult={waitForCreateResult}&WaitForUpdateResult={waitForUpdateResult}",
        structureNodeDtos,
        cancellationToken).ConfigureAwait(true);
    }

    /// <summary>
    /// Sends the nodes to the StructureNodes route of the table cell tableCellId rather than to a
    /// node or project route.
    /// </summary>
    public async Task<CreateUpdateResultDto> CreateUpdateTableCellNodeLinksAsync(Guid repositoryId, Guid projectId, Guid tableCellId, IList<StructureNodeDto> structureNodeDtos, bool waitForCreateResult = false, bool waitForUpdateResult = true, CancellationToken cancellationToken = default(CancellationToken))
    {
      return await CreateUpdateAsync(
        $"api/Repository/{repositoryId}/Project/{projectId}/TableCell/{tableCellId}/StructureNodes?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}&WaitForCreateResult={waitForCreateResult}&WaitForUpdateResult={waitForUpdateResult}",
        structureNodeDtos,
        cancellationToken).ConfigureAwait(true);
    }

    /// <summary>
    /// eraseInStore and waitForResult are passed only as query text, for example
    /// EraseInStore=False&amp;WaitForResult=False by default. There is no body; the base
    /// DeleteAsync receives just the URL.
    /// </summary>
    public async Task<DeleteResultDto> DeleteAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, bool eraseInStore = false, bool waitForResult = false, CancellationToken cancellationToken = default(CancellationToken))
    {
      return await DeleteAsync(
        $"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}&EraseInStore={eraseInStore}&WaitForResult={waitForResult}",
        cancellationToken).ConfigureAwait(true);
    }

    /// <summary>
    /// Posts the subject strings as a JSON array to the node's DeleteAuthorizations route and
    /// reports success as a bool instead of a result DTO.
    /// </summary>
    public async Task<bool> DeleteAuthorizationsAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, IList<string> subjects, CancellationToken cancellationToken = default(CancellationToken))
    {
      var response = await HttpClient.PostAsJsonAsync(
        $"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/DeleteAuthorizations?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}",
        subjects,
        cancellationToken).ConfigureAwait(true);

      // Both 200 OK and 201 Created count as success. The response body is not read.
      if (response.StatusCode == HttpStatusCode.OK || (response.StatusCode == HttpStatusCode.Created))
      {
        return true;
      }

      // typeof(Guid) is passed through to HandleStatusCode along with the method name. If
      // HandleStatusCode returns instead of throwing, the caller receives false.
      HandleStatusCode(response.StatusCode, nameof(DeleteAuthorizationsAsync), typeof(Guid));

      return false;
    }

    /// <summary>
    /// Sends the ids collection as the payload to a project-level DeleteStructureNodes route and
    /// returns one DeleteResultDto list from the base helper.
    /// </summary>
    public async Task<IList<DeleteResultDto>> DeleteMultipleAsync(Guid repositoryId, Guid projectId, IEnumerable<Guid> ids, bool eraseInStore = false, bool waitForResult = false, CancellationToken cancellationToken = default(CancellationToken))
    {
      return await DeleteMultipleAsync(
        $"api/Repository/{repositoryId}/Project/{projectId}/DeleteStructureNodes?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}&EraseInStore={eraseInStore}&WaitForResult={waitForResult}",
        ids,
        cancellationToken).ConfigureAwait(true);
    }

    /// <summary>
    /// Posts the export request for the subtree at structureNodeId. Nothing is returned; any result
    /// has to be obtained some other way.
    /// </summary>
    public async Task ExportToArchiveAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, ExportToArchiveRequestDto exportToArchiveRequestDto, CancellationToken cancellationToken)
    {
      var response = await HttpClient.PostAsJsonAsync(
        $"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/ExportToArchive?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}",
        exportToArchiveRequestDto,
        cancellationToken).ConfigureAwait(true);

      // Only 200 counts as success here. A 201 or 204 is also passed to HandleStatusCode, unlike
      // in DeleteAuthorizationsAsync.
      if (response.StatusCode != HttpStatusCode.OK)
      {
        HandleStatusCode(response.StatusCode, nameof(ExportToArchiveAsync));
      }
    }

    /// <summary>
    /// Exports at project level through the StructureNodes/ExportToDocument route. The request DTO
    /// carries everything else, since no node id is part of the URL.
    /// </summary>
    public async Task ExportToDocumentAsync(Guid repositoryId, Guid projectId, ExportToDocumentRequestDto exportToDocumentRequestDto, CancellationToken cancellationToken)
    {
      var response = await HttpClient.PostAsJsonAsync(
        $"api/Repository/{repositoryId}/Project/{projectId}/StructureNodes/ExportToDocument?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}",
        exportToDocumentRequestDto,
        cancellationToken).ConfigureAwait(true);

      if (response.StatusCode != HttpStatusCode.OK)
      {
        HandleStatusCode(response.StatusCode, nameof(ExportToDocumentAsync));
      }
    }

    /// <summary>
    /// Project-level import. The overload below takes a structureNodeId and posts to that node's
    /// route instead. Both report failure under the same method name.
    /// </summary>
    public async Task ImportFromArchiveAsync(Guid repositoryId, Guid projectId, ImportFromArchiveRequestDto importFromArchiveRequestDto, CancellationToken cancellationToken)
    {
      var response = await HttpClient.PostAsJsonAsync(
        $"api/Repository/{repositoryId}/Project/{projectId}/ImportFromArchive?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}",
        importFromArchiveRequestDto,
        cancellationToken).ConfigureAwait(true);

      if (response.StatusCode != HttpStatusCode.OK)
      {
        HandleStatusCode(response.StatusCode, nameof(ImportFromArchiveAsync));
      }
    }

    /// <summary>
    /// Node-level import. Only the URL differs from the project-level overload; the body and the
    /// 200-only check are the same.
    /// </summary>
    public async Task ImportFromArchiveAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, ImportFromArchiveRequestDto importFromArchiveRequestDto, CancellationToken cancellationToken)
    {
      var response = await HttpClient.PostAsJsonAsync(
        $"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/ImportFromArchive?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}",
        importFromArchiveRequestDto,
        cancellationToken).ConfigureAwait(true);

      if (response.StatusCode != HttpStatusCode.OK)
      {
        HandleStatusCode(response.StatusCode, nameof(ImportFromArchiveAsync));
      }
    }

    /// <summary>
    /// Project-level PDF import, following the same pattern as the archive import: post the DTO,
    /// then accept only 200.
    /// </summary>
    public async Task ImportFromPdfAsync(Guid repositoryId, Guid projectId, ImportFromPdfRequestDto importFromPdfRequestDto, CancellationToken cancellationToken)
    {
      var response = await HttpClient.PostAsJsonAsync(
        $"api/Repository/{repositoryId}/Project/{projectId}/ImportFromPdf?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}",
        importFromPdfRequestDto,
        cancellationToken).ConfigureAwait(true);

      if (response.StatusCode != HttpStatusCode.OK)
      {
        HandleStatusCode(response.StatusCode, nameof(ImportFromPdfAsync));
      }
    }

    /// <summary>
    /// Node-level PDF import. It targets the node's ImportFromPdf route and returns nothing on
    /// success.
    /// </summary>
    public async Task ImportFromPdfAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, ImportFromPdfRequestDto importFromPdfRequestDto, CancellationToken cancellationToken)
    {
      var response = await HttpClient.PostAsJsonAsync(
        $"api/Repository/{repositoryId}/Project/{projectId}/StructureNode/{structureNodeId}/ImportFromPdf?HostId={ClientDataServiceConfiguration.HostName}&ClientId={ClientDataServiceConfiguration.ClientId}",
        importFromPdfRequestDto,
        cancellationToken).ConfigureAwait(true);

      if (response.StatusCode != HttpStatusCode.OK)
      {
        HandleStatusCode(response.StatusCode, nameof(ImportFromPdfAsync));
      }
    }
  }
}
