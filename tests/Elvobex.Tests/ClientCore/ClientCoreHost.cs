/*
 * Gives each test a fresh in-memory services host, a client configuration aimed at that host's
 * base address, and a new repository id. The constructor replaces the process-wide service
 * locator, so whatever the client core resolves through ServiceLocator comes from this host: one
 * event aggregator of its own, and everything else from the shared SimpleInjector container.
 * Dispose only stops the server; the locator stays set until the next host replaces it.
 */
using System;
using System.Collections.Generic;
using Elvobex.Client.Core.ElvobexApiClient;
using Elvobex.Client.Core.IoCContainer;
using ElvobexApiServer;
using MELTETIX.Common.Infrastructure;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;

namespace Elvobex.Tests.ClientCore
{
    /// <summary>
    /// Starts the in-memory services host on 127.0.0.1, points a client configuration at it and
    /// lets the service locator hand out what the client core asks it for.
    /// </summary>
    public sealed class ClientCoreHost : IDisposable
    {
        public ClientCoreHost()
        {
            Server = new InMemoryElvobexApiServer();
            Configuration = new ElvobexApiClientConfiguration("Test", true, Server.BaseUri, string.Empty, Guid.NewGuid(), "localhost", AuthenticationMethod.Windows, string.Empty, string.Empty);
            var locator = new ContainerLocator();
            // SetLocatorProvider is static, so each new host replaces the locator for all code in
            // the process, including hosts of other tests still running.
            ServiceLocator.SetLocatorProvider(() => locator);
        }

        public InMemoryElvobexApiServer Server { get; }

        public ElvobexApiClientConfiguration Configuration { get; }

        public Guid RepositoryId { get; } = Guid.NewGuid();

        public void Dispose() => Server.Dispose();

        private sealed class ContainerLocator : ServiceLocatorImplBase
        {
            /// <summary>
            /// Each locator holds one aggregator, so publishers and subscribers that resolve it
            /// through the same host share events.
            /// </summary>
            private readonly IEventAggregator _events = new EventAggregator();

            protected override object DoGetInstance(Type serviceType, string key) =>
                serviceType == typeof(IEventAggregator) ? _events : SimpleInjectorContainerHelper.Container.GetInstance(serviceType);

            /// <summary>
            /// Answers with a one-element array holding whatever DoGetInstance gives, so asking for
            /// all instances never yields more than one.
            /// </summary>
            protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => new[] { DoGetInstance(serviceType, null) };
        }
    }
}
