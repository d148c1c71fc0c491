/*
 * Declares asynchronous write operations on a project's structure nodes: batched create-or-update
 * of root nodes, of child nodes under a parent and of node links in a table cell, plus copy,
 * single and multiple delete, authorization removal, export to archive or document and import from
 * archive or PDF. Every call carries repository and project ids. The three create-update methods
 * share the same wait defaults: do not wait for the create result, do wait for the update result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using MAPI = Elvobex.Client.Core.ElvobexApiClient;
using Elvobex.Core.Dto;

namespace Elvobex.Client.Core.DataServices
{
    public interface IStructureNodeCommandService
    {
        MAPI.IElvobexApiClientConfiguration ClientDataServiceConfiguration { get; set; }

        /// <summary>
        /// Works on top-level nodes, so no parent id is passed.
        /// </summary>
        Task<CreateUpdateResultDto> CreateUpdateRootNodesAsync(Guid repositoryId, Guid projectId, IList<StructureNodeDto> structureNodeDtos, bool waitForCreateResult = false, bool waitForUpdateResult = true, CancellationToken cancellationToken = default);
        /// <summary>
        /// parentId names the node the given DTOs are created or updated under.
        /// </summary>
        Task<CreateUpdateResultDto> CreateUpdateChildNodesAsync(Guid repositoryId, Guid projectId, Guid parentId, IList<StructureNodeDto> structureNodeDtos, bool waitForCreateResult = false, bool waitForUpdateResult = true, CancellationToken cancellationToken = default);
        /// <summary>
        /// Targets the table cell given by tableCellId instead of a parent node.
        /// </summary>
        Task<CreateUpdateResultDto> CreateUpdateTableCellNodeLinksAsync(Guid repositoryId, Guid projectId, Guid tableCellId, IList<StructureNodeDto> structureNodeDtos, bool waitForCreateResult = false, bool waitForUpdateResult = true, CancellationToken cancellationToken = default);
        /// <summary>
        /// Copy options travel in a CopyCommandDto rather than as separate parameters.
        /// </summary>
        Task<CreateUpdateResultDto> CopyAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, CopyCommandDto copyCommandDto, CancellationToken cancellationToken = default);
        Task<DeleteResultDto> DeleteAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, bool eraseInStore = false, bool waitForResult = false, CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns a list of DeleteResultDto for the given ids and shares the erase and wait
        /// defaults of DeleteAsync.
        /// </summary>
        Task<IList<DeleteResultDto>> DeleteMultipleAsync(Guid repositoryId, Guid projectId, IEnumerable<Guid> ids, bool eraseInStore = false, bool waitForResult = false, CancellationToken cancellationToken = default);
        Task<bool> DeleteAuthorizationsAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, IList<string> subjects, CancellationToken cancellationToken = default);
        Task ExportToArchiveAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, ExportToArchiveRequestDto exportToArchiveRequestDto, CancellationToken cancellationToken);
        Task ExportToDocumentAsync(Guid repositoryId, Guid projectId, ExportToDocumentRequestDto exportToDocumentRequestDto, CancellationToken cancellationToken);
        /// <summary>
        /// The two ImportFromArchiveAsync overloads differ only in whether a structureNodeId is
        /// passed.
        /// </summary>
        Task ImportFromArchiveAsync(Guid repositoryId, Guid projectId, ImportFromArchiveRequestDto importFromArchiveRequestDto, CancellationToken cancellationToken);
        Task ImportFromArchiveAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, ImportFromArchiveRequestDto importFromArchiveRequestDto, CancellationToken cancellationToken);
        /// <summary>
        /// Same pairing as the archive import: with or without a structureNodeId.
        /// </summary>
        Task ImportFromPdfAsync(Guid repositoryId, Guid projectId, ImportFromPdfRequestDto importFromPdfRequestDto, CancellationToken cancellationToken);
        Task ImportFromPdfAsync(Guid repositoryId, Guid projectId, Guid structureNodeId, ImportFromPdfRequestDto importFromPdfRequestDto, CancellationToken cancellationToken);
    }
}
