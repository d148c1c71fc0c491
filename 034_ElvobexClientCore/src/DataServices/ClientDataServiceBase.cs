/*
 * Builds and owns the HttpClient that derived Elvobex service classes use for web API calls, and
 * turns unsuccessful HTTP status codes into ServiceCallException. Assigning
 * ClientDataServiceConfiguration replaces the client and picks handler credentials or a bearer
 * header from the configured authentication method, so it must be assigned before any request is
 * sent. Dispose releases the current client. HandleStatusCode gives derived classes one place to
 * log and throw on a non-success response.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Elvobex.Client.Core.ElvobexApiClient;
using MELTETIX.Common.Infrastructure;
using ILogger = MELTETIX.Common.Infrastructure.ILogger;

namespace Elvobex.Client.Core.DataServices
{
    public abstract class ClientDataServiceBase : IDisposable
    {
        readonly ILogger _Logger;
	    IElvobexApiClientConfiguration _clientDataServiceConfiguration;
	    bool _Disposed;


		protected ClientDataServiceBase()
		{ }


        protected ClientDataServiceBase(ILogger logger)
        {
            _Logger = logger;
        }


        ~ClientDataServiceBase()
        {
	        Dispose(false);
        }



		public IElvobexApiClientConfiguration ClientDataServiceConfiguration
	    {
		    get => _clientDataServiceConfiguration;
		    // The old client is disposed and dropped first, so assigning null leaves HttpClient
		    // null while the getter still returns the previous configuration.
		    set
		    {
			    HttpClient?.Dispose();
			    HttpClient = null;

			    if (value != null)
			    {
				    // Stored before the switch, so an unknown authentication method throws with
				    // the new configuration kept and HttpClient left null.
				    _clientDataServiceConfiguration = value;
				    HttpClientHandler httpClientHandler = new HttpClientHandler();

				    switch (_clientDataServiceConfiguration.AuthenticationMethod)
				    {
					    case AuthenticationMethod.DbAccount:
						    HttpClient = new HttpClient(httpClientHandler) {BaseAddress = new Uri(ClientDataServiceConfiguration.ServicesBaseUri)};
						    break;

					    case AuthenticationMethod.Windows:
						    // Windows authentication sends the current user's credentials through
						    // the handler, while DbAccount adds no credentials at this layer.
						    httpClientHandler.UseDefaultCredentials = true;
						    HttpClient = new HttpClient(httpClientHandler) {BaseAddress = new Uri(_clientDataServiceConfiguration.ServicesBaseUri)};
						    break;

					    case AuthenticationMethod.AdfsOAuth2:
						    HttpClient = new HttpClient(httpClientHandler) {BaseAddress = new Uri(_clientDataServiceConfiguration.ServicesBaseUri)};
						    // The token is read only here, so a later change to
						    // AuthenticationToken reaches requests only after a configuration is
						    // assigned again.
						    HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _clientDataServiceConfiguration.AuthenticationToken);
						    break;

					    default:
						    throw new ServiceCallException($"Unknown authentication method '{_clientDataServiceConfiguration.AuthenticationMethod}' for Elvobex Web API", System.Net.HttpStatusCode.BadRequest);
				    }

				    if (HttpClient != null)
				    {
					    // Applied after whichever branch created the client, so all three
					    // authentication methods share the two-hour timeout and the JSON Accept
					    // header.
					    HttpClient.Timeout = TimeSpan.FromMinutes(120);
					    HttpClient.DefaultRequestHeaders.Accept.Clear();
					    HttpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

					    if (!string.IsNullOrWhiteSpace(_clientDataServiceConfiguration.SpecialAuthorization))
					    {
						    // Added only for a non-blank value, on top of whatever authentication
						    // the chosen branch set up.
						    HttpClient.DefaultRequestHeaders.Add("ElvobexSpecialAuthorization", _clientDataServiceConfiguration.SpecialAuthorization);
						}
				    }
			    }
		    }
	    }



		public HttpClient HttpClient { get; private set; }


		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		private void Dispose(bool disposing)
		{
			// The flag makes repeated Dispose calls release the client only once.
			if (!_Disposed)
			{
				HttpClient?.Dispose();
			}

			_Disposed = true;
		}



        /// <summary>
        /// Either returns or throws, so a caller continues past this call only for 404. For
        /// example, 401 logs and throws a ServiceCallException carrying 401, and 503 goes to the
        /// default branch with the code appended to the message.
        /// </summary>
        protected void HandleStatusCode(System.Net.HttpStatusCode statusCode, string methodName, Type type = null)
        {
            switch (statusCode)
            {
                case System.Net.HttpStatusCode.NotFound:
	                // this is not really an error because some callers really expect NULL back if entity with given ID is not found in the DB
                    return;

                case System.Net.HttpStatusCode.Unauthorized:
	                // Without a type, the message names "NONE" instead of a type name.
	                string msg = $"Unauthorized command request to Elvobex Services ({methodName} with {(type != null ? type.Name : "NONE")})";
					  // _Logger stays null after the parameterless constructor, so these branches
					  // then skip the trace and only throw.
					  _Logger?.WriteTrace(msg);
                    throw new ServiceCallException(msg, statusCode);

                case System.Net.HttpStatusCode.InternalServerError:
	                string msg2 = $"Internal server error at command request to Elvobex Services ({methodName} with {(type != null ? type.Name : "NONE")})";
					  _Logger?.WriteTrace(msg2);
                    throw new ServiceCallException(msg2, statusCode);

                default:
	                string msg3 = $"Command request to Elvobex Services not successful ({methodName} with {(type != null ? type.Name : "NONE")}). HTTP status code: {statusCode}";
					  _Logger?.WriteTrace(msg3);
                    throw new ServiceCallException(msg3, statusCode);
            }
        }
    }
}
