/*
 * Sends create, update, copy, delete and query-update commands for an entity DTO type through the
 * base class HttpClient, and reads typed result DTOs from the JSON response. Each method posts or
 * deletes at a URL relative to the configured base address and accepts a fixed set of success
 * codes. Any other code goes to HandleStatusCode, which throws for every code except 404, so the
 * empty DTO returned afterwards appears only for a 404 answer. ClientDataServiceConfiguration must
 * have been assigned first, so that HttpClient exists.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Elvobex.Core.Dto;
using MELTETIX.Common.Infrastructure;
using ILogger = MELTETIX.Common.Infrastructure.ILogger;

namespace Elvobex.Client.Core.DataServices
{
	public abstract class CommandService<T>
		: ClientDataServiceBase where T : IEntityDto, new()
    {

        protected CommandService()
        {
        }

        protected CommandService(ILogger logger) : base(logger)
        {
        }

        
        /// <summary>
        /// 200 and 201 both count as success. T only labels an error message here, since the body
        /// is a CopyCommandDto.
        /// </summary>
        protected async Task<CreateUpdateResultDto> CopyAsync(string subUrl, CopyCommandDto copyCommandDto, CancellationToken cancellationToken = default)
        {
            // ConfigureAwait(true) resumes the method on the caller's captured synchronization
            // context.
            HttpResponseMessage responseMessage = await HttpClient.PostAsJsonAsync(subUrl, copyCommandDto, cancellationToken).ConfigureAwait(true);
            if (responseMessage.StatusCode == HttpStatusCode.OK || responseMessage.StatusCode == HttpStatusCode.Created)
            {
                return await responseMessage.Content.ReadAsAsync<CreateUpdateResultDto>(cancellationToken).ConfigureAwait(true);
            }
            else
            {
                HandleStatusCode(responseMessage.StatusCode, "CopyAsync", typeof(T));
	            return new CreateUpdateResultDto();
            }
        }

        /// <summary>
        /// 409 Conflict is accepted along with 200 and 201, so its body is read as a
        /// CreateUpdateResultDto and its per-entity results reach the caller instead of an
        /// exception.
        /// </summary>
        protected async Task<CreateUpdateResultDto> CreateUpdateAsync(string subUrl, IList<T> entityDtos, CancellationToken cancellationToken = default)
        {
            HttpResponseMessage responseMessage = await HttpClient.PostAsJsonAsync(subUrl, entityDtos, cancellationToken).ConfigureAwait(true);
            if (responseMessage.StatusCode == HttpStatusCode.OK || responseMessage.StatusCode == HttpStatusCode.Created || responseMessage.StatusCode == HttpStatusCode.Conflict)
            {
                return await responseMessage.Content.ReadAsAsync<CreateUpdateResultDto>(cancellationToken).ConfigureAwait(true);
            }
            else
            {
                HandleStatusCode(responseMessage.StatusCode, "CreateUpdateAsync", typeof(T));
	            return new CreateUpdateResultDto();
            }
        }

        /// <summary>
        /// Only 200 is read as success; any other code, 204 included, goes to HandleStatusCode.
        /// </summary>
        protected async Task<DeleteResultDto> DeleteAsync(string subUrl, CancellationToken cancellationToken = default)
        {
	        HttpResponseMessage responseMessage = await HttpClient.DeleteAsync(subUrl, cancellationToken).ConfigureAwait(true);
            if (responseMessage.StatusCode == HttpStatusCode.OK)
            {
                return await responseMessage.Content.ReadAsAsync<DeleteResultDto>(cancellationToken).ConfigureAwait(true);
            }
            else
            {
                HandleStatusCode(responseMessage.StatusCode, "DeleteAsync", typeof(T));
	            return new DeleteResultDto();
            }
        }

        protected async Task<IList<DeleteResultDto>> DeleteMultipleAsync(string subUrl, IEnumerable<Guid> ids, CancellationToken cancellationToken = default)
        {
	        // The ids travel as a JSON array in the request body rather than in the URL.
	        HttpResponseMessage responseMessage = await HttpClient.PostAsJsonAsync(subUrl, ids, cancellationToken).ConfigureAwait(true);
            if (responseMessage.StatusCode == HttpStatusCode.OK)
            {
                return await responseMessage.Content.ReadAsAsync<List<DeleteResultDto>>(cancellationToken).ConfigureAwait(true);
            }
            else
            {
                HandleStatusCode(responseMessage.StatusCode, "DeleteMultipleAsync", typeof(T));
	            // On 404 the caller gets an empty list rather than null.
	            return new List<DeleteResultDto>();
            }
        }

        protected async Task<CreateUpdateResultDto> UpdateListItemQueryResultAsync(string subUrl, string expressionAsJson, CancellationToken cancellationToken = default)
        {
            // PostAsJsonAsync serializes the string once more, so the body is a JSON string
            // literal that holds the expression text.
            HttpResponseMessage responseMessage = await HttpClient.PostAsJsonAsync(subUrl, expressionAsJson, cancellationToken).ConfigureAwait(true);
            if (responseMessage.StatusCode == HttpStatusCode.OK || responseMessage.StatusCode == HttpStatusCode.Created || responseMessage.StatusCode == HttpStatusCode.Conflict)
            {
                return await responseMessage.Content.ReadAsAsync<CreateUpdateResultDto>(cancellationToken).ConfigureAwait(true);
            }
            else
            {
                // Errors are labelled with ListItemDto rather than T, because this command targets
                // list items whatever entity type the service handles.
                HandleStatusCode(responseMessage.StatusCode, "UpdateListItemQueryResultAsync", typeof(ListItemDto));
	            return new CreateUpdateResultDto();
            }
        }

        protected async Task<CreateUpdateResultDto> UpdateStructureNodeQueryResultAsync(string subUrl, string expressionAsJson, CancellationToken cancellationToken = default)
        {
            HttpResponseMessage responseMessage = await HttpClient.PostAsJsonAsync(subUrl, expressionAsJson, cancellationToken).ConfigureAwait(true);
            if (responseMessage.StatusCode == HttpStatusCode.OK || responseMessage.StatusCode == HttpStatusCode.Created || responseMessage.StatusCode == HttpStatusCode.Conflict)
            {
                return await responseMessage.Content.ReadAsAsync<CreateUpdateResultDto>(cancellationToken).ConfigureAwait(true);
            }
            else
            {
                // Errors are labelled with StructureNodeDto for the same reason, whatever T is.
                HandleStatusCode(responseMessage.StatusCode, "UpdateStructureNodeQueryResultAsync", typeof(StructureNodeDto));
	            return new CreateUpdateResultDto();
            }
        }
    }
}
