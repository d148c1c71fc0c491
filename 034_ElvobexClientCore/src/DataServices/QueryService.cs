/*
 * Gives typed service clients protected helpers that each send one HTTP request to a relative URL
 * on the inherited HttpClient and turn the reply into a .NET value. Every helper takes the same
 * path: it sends a GET or POST and deserializes the body when the status is 200 OK. On any other
 * status it passes the status code, its own name and a type to the inherited HandleStatusCode, and
 * if that call returns, it hands back an empty or default value. Entity helpers first strip
 * whitespace from the URL, and QueryAsync posts a LINQ predicate using the formatter and media
 * type built in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Formatting;
using System.Threading;
using System.Threading.Tasks;

using Serialize.Linq.Extensions;

using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Dto;
using Elvobex.Core.Extensions;
using ILogger = MELTETIX.Common.Infrastructure.ILogger;

namespace Elvobex.Client.Core.DataServices
{
    /// <summary>
    /// T must derive from EntityDto, which makes it a reference type, so the entity helpers can
    /// return null for it as GetSingleAsync does.
    /// </summary>
    public abstract class QueryService<T> : ClientDataServiceBase
        where T: EntityDto, new()
    {
        /// <summary>
        /// Built once per instance in the constructor; only element 0 is ever read, and only by
        /// QueryAsync.
        /// </summary>
        private readonly List<MediaTypeFormatter> _Formatters;
        
        /// <summary>
        /// Content-Type sent with the serialized predicate body in QueryAsync.
        /// </summary>
        private readonly MediaTypeWithQualityHeaderValue _MediaTypeJson;
        
        /// <summary>
        /// Default constructor
        /// </summary>
        protected QueryService() : this(null)
        {
        }

        /// <summary>
        /// Constructor with logger
        /// </summary>
        protected QueryService(ILogger logger) : base(logger)
        {
            // TypeNameHandling.Objects makes Json.NET write a $type entry for every object, so the
            // posted expression node tree keeps the concrete .NET type of each node.
            _Formatters = new List<MediaTypeFormatter> { 
                new JsonMediaTypeFormatter { SerializerSettings = new Newtonsoft.Json.JsonSerializerSettings{ 
                    TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Objects 
                } } 
            };
            _MediaTypeJson = new MediaTypeWithQualityHeaderValue("application/json");
        }

        #region Custom + Protected Methods

        #region Custom

        /// <summary>
        /// Get all tags grouped by property id then grouped by entity id
        /// </summary>
        /// <param name="subUrl">Specifies a sub url</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns></returns>
        protected async Task<IList<IDictionary<Guid, IList<TagDto>>>> GetAllPropertyTagsAsync(string subUrl, CancellationToken cancellationToken = new CancellationToken())
        {
            // ConfigureAwait(true) resumes after each await on the captured synchronization
            // context, so a caller on a UI thread gets its result back on that thread; every
            // helper here does the same.
            var response = await HttpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);

            // The body is read as a list with one dictionary per entry, each mapping a Guid key to
            // a list of TagDto.
            if (response.StatusCode == HttpStatusCode.OK)
                return await response.Content.ReadAsAsync<List<IDictionary<Guid, IList<TagDto>>>>(cancellationToken).ConfigureAwait(true);

            // Any status other than 200 goes to the inherited HandleStatusCode, which receives the
            // method name so the failure can be attributed.
            HandleStatusCode(response.StatusCode, nameof(GetAllPropertyTagsAsync), typeof(Dictionary<Guid, IList<Guid>>));

            // Reached only if HandleStatusCode returns; the empty list lets callers enumerate the
            // result without a null check.
            return new List<IDictionary<Guid, IList<TagDto>>>();
        }

        #endregion

        #region Base

        /// <summary>
        /// Get a bool value
        /// </summary>
        /// <param name="subUrl">Specifies sub url</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Bool</returns>
        protected async Task<bool> GetBoolAsync(string subUrl, CancellationToken cancellationToken = new CancellationToken())
        {
            var response = await HttpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);
            if (response.StatusCode == HttpStatusCode.OK)
                return await response.Content.ReadAsAsync<bool>(cancellationToken).ConfigureAwait(true);

            HandleStatusCode(response.StatusCode, nameof(GetBoolAsync), typeof(bool));

            // A handled failure and a genuine false from the server both end up as false here.
            return false;
        }

        /// <summary>
        /// Get a bool value
        /// </summary>
        /// <param name="subUrl">Specifies sub url</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Bool</returns>
        protected async Task<bool> GetBoolByStatusCodeAsync(string subUrl, CancellationToken cancellationToken = new CancellationToken())
        {
            // Unlike GetBoolAsync, this never reads the body, and the answer is carried by the
            // status code alone.
            var response = await HttpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);

            // 200 OK and 302 Found both give true. 404 Not Found gives false without calling
            // HandleStatusCode. Any other status, such as 500, is passed to HandleStatusCode and
            // then yields false.
            if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Found)
                return true;
            else if (response.StatusCode == HttpStatusCode.NotFound)
                return false;

            HandleStatusCode(response.StatusCode, nameof(GetBoolByStatusCodeAsync), typeof(bool));

            return false;
        }

        /// <summary>
        /// Get a guid
        /// </summary>
        /// <param name="subUrl">Specifies sub url</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Guid</returns>
        protected async Task<Guid> GetGuidAsync(string subUrl, CancellationToken cancellationToken = new CancellationToken())
        {
            var response = await HttpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);
            if (response.StatusCode == HttpStatusCode.OK)
                return await response.Content.ReadAsAsync<Guid>(cancellationToken).ConfigureAwait(true);

            HandleStatusCode(response.StatusCode, nameof(GetGuidAsync), typeof(Guid));

            // Guid.Empty is the fallback, so callers should read it as "no result" rather than as
            // a real id.
            return Guid.Empty;
        }

        /// <summary>
        /// Get a guid and an entitytype
        /// </summary>
        /// <param name="subUrl">Specifies sub url</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Dictionary</returns>
        protected async Task<IDictionary<Guid, EntityType>> GetGuidEntityTypeDictionaryAsync(string subUrl, CancellationToken cancellationToken = new CancellationToken())
        {
            var response = await HttpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);
            if (response.StatusCode == HttpStatusCode.OK)
                return await response.Content.ReadAsAsync<Dictionary<Guid, EntityType>>(cancellationToken).ConfigureAwait(true);

            HandleStatusCode(response.StatusCode, nameof(GetGuidEntityTypeDictionaryAsync), typeof(Dictionary<Guid, EntityType>));

            // An empty dictionary is the fallback, following the same pattern as the other
            // collection helpers.
            return new Dictionary<Guid, EntityType>();
        }

        /// <summary>
        /// Get a list of guid and guid keypairs
        /// </summary>
        /// <param name="ids">Specifies the guids to post</param>
        /// <param name="subUrl">Specifies sub url</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Dictionary</returns>
        protected async Task<IDictionary<Guid, Guid>> GetGuidGuidDictionaryListAsync(string subUrl, IList<Guid> ids, CancellationToken cancellationToken = new CancellationToken())
        {
            // The ids are posted as a JSON array in the request body instead of being encoded in
            // the URL, so a long id list does not lengthen the URL.
            var response = await HttpClient.PostAsJsonAsync(subUrl, ids, cancellationToken).ConfigureAwait(true);
            if (response.StatusCode == HttpStatusCode.OK)
                return await response.Content.ReadAsAsync<Dictionary<Guid, Guid>>(cancellationToken).ConfigureAwait(true);

            HandleStatusCode(response.StatusCode, nameof(GetGuidGuidDictionaryListAsync), typeof(Dictionary<Guid, Guid>));

            return new Dictionary<Guid, Guid>();
        }

        /// <summary>
        /// Get a list of guid and guid list keypairs
        /// </summary>
        /// <param name="subUrl">Specifies sub url</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Dictionary</returns>
        protected async Task<IDictionary<Guid, IList<Guid>>> GetGuidGuidListDictionaryListAsync(string subUrl, CancellationToken cancellationToken = new CancellationToken())
        {
            var response = await HttpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);
            // Json.NET fills the IList<Guid> values of the concrete Dictionary with List<Guid>
            // instances.
            if (response.StatusCode == HttpStatusCode.OK)
                return await response.Content.ReadAsAsync<Dictionary<Guid, IList<Guid>>>(cancellationToken).ConfigureAwait(true);

            HandleStatusCode(response.StatusCode, nameof(GetGuidGuidListDictionaryListAsync), typeof(Dictionary<Guid, IList<Guid>>));

            return new Dictionary<Guid, IList<Guid>>();
        }

        /// <summary>
        /// Get a list of guids
        /// </summary>
        /// <param name="subUrl">Specifies sub url</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>List of guids</returns>
        protected async Task<IList<Guid>> GetGuidListAsync(string subUrl, CancellationToken cancellationToken = new CancellationToken())
        {
            var response = await HttpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);
            if (response.StatusCode == HttpStatusCode.OK)
                return await response.Content.ReadAsAsync<List<Guid>>(cancellationToken).ConfigureAwait(true);

            HandleStatusCode(response.StatusCode, nameof(GetGuidListAsync), typeof(List<Guid>)); 

            return new List<Guid>();
        }

        /// <summary>
        /// Get a list of tupples of name guid
        /// </summary>
        /// <param name="subUrl">Specifies sub url</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>List of tupples</returns>
        protected async Task<IList<Tuple<string, Guid>>> GetGuidStringTuppleListAsync(string subUrl, CancellationToken cancellationToken = new CancellationToken())
        {
            var response = await HttpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);
            // In each tuple, Item1 holds the string and Item2 the Guid.
            if (response.StatusCode == HttpStatusCode.OK)
                return await response.Content.ReadAsAsync<List<Tuple<string, Guid>>>(cancellationToken).ConfigureAwait(true);

            HandleStatusCode(response.StatusCode, nameof(GetGuidStringTuppleListAsync), typeof(List<Tuple<string, Guid>>)); 

            return new List<Tuple<string, Guid>>();
        }

        /// <summary>
        /// Get an int value
        /// </summary>
        /// <param name="subUrl">Specifies sub url</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Int</returns>
        protected async Task<int> GetIntAsync(string subUrl, CancellationToken cancellationToken = new CancellationToken())
        {
            var response = await HttpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);
            if (response.StatusCode == HttpStatusCode.OK)
                return await response.Content.ReadAsAsync<int>(cancellationToken).ConfigureAwait(true);

            HandleStatusCode(response.StatusCode, nameof(GetIntAsync), typeof(int));

            // 0 is returned both for a handled failure and for a real zero from the server.
            return 0;
        }

        /// <summary>
        /// Get a list of entities
        /// </summary>
        /// <param name="subUrl">Specifies sub url</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>List of entities</returns>
        protected async Task<IList<T>> GetMultipleAsync(string subUrl, CancellationToken cancellationToken = new CancellationToken())
        {            
            // The URL templates of the query services span several lines; their whitespace never belongs to the request.
            subUrl = string.Concat(subUrl.Where(c => !char.IsWhiteSpace(c) && !char.IsControl(c)));
            var response = await HttpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);
            // The body is read as a concrete List<T> and returned through the IList<T> interface.
            if (response.StatusCode == HttpStatusCode.OK)
                return await response.Content.ReadAsAsync<List<T>>(cancellationToken).ConfigureAwait(true);

            // typeof(T) tells HandleStatusCode which entity type the failed request was for.
            HandleStatusCode(response.StatusCode, nameof(GetMultipleAsync), typeof(T));

            return new List<T>();
        }

        /// <summary>
        /// Get a list of entities
        /// </summary>
        /// <param name="ids">Specifies the guids to post</param>
        /// <param name="subUrl">Specifies sub url</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>List of entities</returns>
        protected async Task<IList<T>> GetMultipleByIdAsync(string subUrl, IList<Guid> ids, CancellationToken cancellationToken = new CancellationToken())
        {
            // This is the same stripping as in GetMultipleAsync. Every whitespace or control
            // character is dropped, including any inside query values, so "?name=a b" is sent as
            // "?name=ab".
            subUrl = string.Concat(subUrl.Where(c => !char.IsWhiteSpace(c) && !char.IsControl(c)));
            // Only the URL is stripped; the ids travel unchanged as a JSON body.
            var response = await HttpClient.PostAsJsonAsync(subUrl, ids, cancellationToken).ConfigureAwait(true);
            if (response.StatusCode == HttpStatusCode.OK)
                return await response.Content.ReadAsAsync<List<T>>(cancellationToken).ConfigureAwait(true);

            HandleStatusCode(response.StatusCode, nameof(GetMultipleByIdAsync), typeof(T));

            return new List<T>();
        }

        /// <summary>
        /// Get a single entity
        /// </summary>
        /// <param name="subUrl">Specifies sub url</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Entity</returns>
        protected async Task<T> GetSingleAsync(string subUrl, CancellationToken cancellationToken = new CancellationToken())
        {
            subUrl = string.Concat(subUrl.Where(c => !char.IsWhiteSpace(c) && !char.IsControl(c)));
            var response = await HttpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);
            // 200 OK yields the deserialized entity, while 404 Not Found counts as a normal
            // outcome and returns null without calling HandleStatusCode.
            if (response.StatusCode == HttpStatusCode.OK)
                return await response.Content.ReadAsJsonAsync<T>(null).ConfigureAwait(true);
            else if (response.StatusCode == HttpStatusCode.NotFound)
                return null;

            // Null is also returned once HandleStatusCode comes back, so a null result alone does
            // not show whether the entity was missing or the call failed.
            HandleStatusCode(response.StatusCode, nameof(GetSingleAsync), typeof(T));

            return null;
        }

        /// <summary>
        /// Get a string value
        /// </summary>
        /// <param name="subUrl">Specifies sub url</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>String</returns>
        protected async Task<string> GetStringAsync(string subUrl, CancellationToken cancellationToken = new CancellationToken())
        {
            var response = await HttpClient.GetAsync(subUrl, cancellationToken).ConfigureAwait(true);
            if (response.StatusCode == HttpStatusCode.OK)
                return await response.Content.ReadAsAsync<string>(cancellationToken).ConfigureAwait(true);

            HandleStatusCode(response.StatusCode, nameof(GetStringAsync), typeof(bool));

            // An empty string, not null, is the fallback when HandleStatusCode returns.
            return string.Empty;
        }

        #endregion

        #region Query

        /// <summary>
        /// Query entities async
        /// Only query compilant with ExpressionNode!
        /// </summary>
        /// <param name="query">Expression to filter entities</param>
        /// <param name="subUrl">Subrouting to odata controller</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>List of entities</returns>
        protected async Task<IList<T>> QueryAsync(string subUrl, Expression<Func<T, bool>> query, CancellationToken cancellationToken = new CancellationToken())
        {
            // The URL is stripped like the other entity URLs before the predicate is posted.
            subUrl = string.Concat(subUrl.Where(c => !char.IsWhiteSpace(c) && !char.IsControl(c)));
            // ToExpressionNode from Serialize.Linq turns the predicate into a serializable node
            // tree. _Formatters[0] then writes that tree as JSON with type names, labelled
            // application/json by _MediaTypeJson. Only predicates that Serialize.Linq can
            // represent as nodes get past this step.
            var response = await HttpClient.PostAsync(subUrl, query.ToExpressionNode(), _Formatters[0], _MediaTypeJson, cancellationToken).ConfigureAwait(true);
            // The reply is read as a plain JSON list of T with the default formatters, not with
            // _Formatters.
            if (response.StatusCode == HttpStatusCode.OK)
                return await response.Content.ReadAsAsync<List<T>>(cancellationToken).ConfigureAwait(true);

            HandleStatusCode(response.StatusCode, "QueryStructureNodesAsync", typeof(StructureNodeDto));

            // An empty-list fallback, so a handled failure looks the same as a query that matched
            // nothing.
            return new List<T>();
        }

        #endregion

        #endregion
    }
}
