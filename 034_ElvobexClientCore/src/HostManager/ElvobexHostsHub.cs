/*
 * Builds the API clients used by RepositoryHub. CreateClients first loads host configurations,
 * then initializes clients, and returns the CreatedClients list. Three nfservices XML file names
 * are defined as constants.
 */
using System.Collections.Generic;
using AutoMapper;
using Elvobex.Client.Core.ElvobexApiClient;
using ILogger = MELTETIX.Common.Infrastructure.ILogger;

namespace Elvobex.Client.Core.HostManager
{
    public class ElvobexHostsHub : IElvobexHostsHub
    {
        private const string ServicesDefaultsXml = "nfservices.defaults.xml";
        private const string ServicesOverridesXml = "nfservices.overrides.xml";
        private const string ServicesXml = "nfservices.xml";

        private readonly ILogger _logger;
        private readonly IMapper _mapper;

        /// <summary>
        /// The returned list is this same instance, so repeated CreateClients calls hand back one
        /// shared list.
        /// </summary>
        public List<ElvobexApiHttpClient> CreatedClients { get; private set; } = new List<ElvobexApiHttpClient>();

        public ElvobexHostsHub(ILogger logger, IMapper mapper)
        {
            _logger = logger;
            _mapper = mapper;
        }

        public IEnumerable<ElvobexApiHttpClient> CreateClients()
        {
            LoadHostConfigurations();
           
            InitElvobexApiClients();

            // Returns the live property list itself, not a copy.
            return CreatedClients;
        }

        private void InitElvobexApiClients()
        {
        }

        private void LoadHostConfigurations()
        {
        }
    }
}
