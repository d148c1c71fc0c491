namespace Elvobex.Tests.Shell
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.IO;
    using System.Threading;
    using Elvobex.BusinessLayer.ApplicationServices;
    using Elvobex.Presentation.ApplicationServices;
    using Elvobex.Presentation.WPF.Infrastructure;
    using Elvobex.Presentation.WPF.Shell;
    using Elvobex.Tests.Engine;
    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.Prism.MefExtensions.Modularity;
    using Microsoft.Practices.Prism.Modularity;
    using Xunit;

    /// <summary>
    /// One Engine (EngineFixture) for the test classes that call it: Mono's runtime does not survive a second Engine
    /// domain after the first one is unloaded.
    /// </summary>
    [CollectionDefinition("Engine")]
    public class EngineCollection : ICollectionFixture<EngineFixture>
    {
    }

    /// <summary>The Manager's side of a test, in an application domain that reads the Manager's built config.</summary>
    public sealed class ManagerDomain<TSide> : IDisposable where TSide : MarshalByRefObject
    {
        private readonly AppDomain _Domain;

        public ManagerDomain()
        {
            string Folder = Path.GetDirectoryName(typeof(TSide).Assembly.Location);
            _Domain = AppDomain.CreateDomain(typeof(TSide).Name, null, new AppDomainSetup { ApplicationBase = Folder, ConfigurationFile = Path.Combine(Folder, "ElvobexManager.exe.config") });
            Manager = (TSide)_Domain.CreateInstanceAndUnwrap(typeof(TSide).Assembly.FullName, typeof(TSide).FullName);
        }

        public TSide Manager { get; }

        /// <summary>
        /// The domain is left to the process's end: under Mono, unloading a domain that ran a module's controller made a
        /// later test running the same controller in this domain fault natively (in its event subscriptions).
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>
    /// The Manager's start against the started Engine: the Manager's side runs in an application domain that reads
    /// the Manager's own built config (ElvobexManager.exe.config), as ElvobexManager.exe does.
    /// </summary>
    [Collection("Engine")]
    public class ManagerStartTests : IClassFixture<ManagerDomain<ManagerSide>>
    {
        private readonly ManagerSide _Manager;

        public ManagerStartTests(ManagerDomain<ManagerSide> Domain)
        {
            _Manager = Domain.Manager;
        }

        [Fact]
        public void A_proxy_under_the_Managers_config_reaches_the_local_Engine()
        {
            Assert.True(_Manager.Ping());
        }

        [Fact]
        public void A_proxy_closed_after_a_call_reaches_the_local_Engine_again()
        {
            Assert.True(_Manager.PingAfterClose());
        }

        [Fact]
        public void What_the_Engine_publishes_reaches_the_shells_status_text_and_progress_bar_through_the_callback()
        {
            Assert.Equal(new[] { "Status Index fertig", "Status Indexiere|Visible True|Progress 40", "Status Fertig|Visible False|Progress 100" }, _Manager.Published());
        }

        [Fact]
        public void Once_the_modules_are_loaded_the_start_announces_the_ready_application_and_refreshes_the_navigation()
        {
            var Heard = new List<string>();
            var EventAggregator = new EventAggregator();
            EventAggregator.GetEvent<NFApplicationReadyEvent>().Subscribe(Payload => Heard.Add("Ready"), true);
            EventAggregator.GetEvent<NFShellReady>().Subscribe(Payload => Heard.Add("Shell ready"), true);
            EventAggregator.GetEvent<NFRefreshNavigationEvent>().Subscribe(Payload => Heard.Add("Refresh navigation"), true);
            var Catalog = new ModuleCatalog();
            Catalog.AddModule(new ModuleInfo { ModuleType = typeof(Module) });
            Module.Heard = Heard;
            using (var Container = new CompositionContainer())
            {
                Container.ComposeExportedValue<IEventAggregator>(EventAggregator);
                Container.ComposeExportedValue<IModuleManager>(new MefModuleManager(Catalog, Container));
                new Start(Container).ModulesLoaded();
            }
            Assert.Equal(new[] { "Module", "Ready", "Shell ready", "Refresh navigation" }, Heard);
        }

        public class Module : IModule
        {
            public static List<string> Heard;

            public void Initialize() => Heard.Add("Module");
        }

        /// <summary>The bootstrapper's step after the shell: Mono can't create the WPF shell that comes before it.</summary>
        private sealed class Start : NFBootstrapper
        {
            public Start(CompositionContainer Container) : base(new AggregateCatalog(), Container, "Manager-Log") { this.Container = Container; }

            public void ModulesLoaded() => InitializeModules();
        }
    }

    /// <summary>The Manager's side, in the domain that reads the Manager's config.</summary>
    public class ManagerSide : MarshalByRefObject
    {
        public bool Ping()
        {
            using (var Proxy = new NFSystemServiceProxy())
                return Proxy.SystemService.Ping();
        }

        public bool PingAfterClose()
        {
            using (var Proxy = new NFSystemServiceProxy())
            {
                Proxy.SystemService.Ping();
                Proxy.Close();
                return Proxy.SystemService.Ping();
            }
        }

        /// <summary>
        /// NFApplicationServicesCallback (as MEF creates it, with the event aggregator it imports) subscribed as the
        /// bootstrapper subscribes it; the Engine's publishing service sends a message and two progress steps, each
        /// awaited; returns what the shell's status text and progress bar heard of each.
        /// </summary>
        public string[] Published()
        {
            var EventAggregator = new EventAggregator();
            var Heard = new List<string>();
            var Arrived = new SemaphoreSlim(0);
            void Hear(string What) { lock (Heard) Heard.Add(What); Arrived.Release(); }
            string Step(int Count)
            {
                for (int i = 0; i < Count; i++)
                    Assert.True(Arrived.Wait(10000));
                lock (Heard) { var Seen = string.Join("|", Heard); Heard.Clear(); return Seen; }
            }
            EventAggregator.GetEvent<NFStatusMessageEvent>().Subscribe(Text => Hear("Status " + Text), true);
            EventAggregator.GetEvent<NFProgressVisibleEvent>().Subscribe(Visible => Hear("Visible " + Visible), true);
            EventAggregator.GetEvent<NFProgressEvent>().Subscribe(Value => Hear("Progress " + Value), true);
            var Callback = (INFPublishingService)Activator.CreateInstance(typeof(NFBootstrapper).Assembly.GetType("Elvobex.Presentation.WPF.Shell.NFApplicationServicesCallback"), true);
            Callback.GetType().GetProperty("EventAggregator").SetValue(Callback, EventAggregator);
            using (var Subscription = new NFSubscriptionServiceProxy(Callback, "$Localhost"))
            using (var Publishing = new NFPublishingServiceProxy())
            {
                Subscription.SubscriptionService.Subscribe("");
                Publishing.PublishingService.OnOutputMessage("Index fertig");
                var Steps = new[] { Step(1), null, null };
                Publishing.PublishingService.OnProgress("Indexiere", false, 40);
                Steps[1] = Step(3);
                Publishing.PublishingService.OnProgress("Fertig", true, 100);
                Steps[2] = Step(3);
                Subscription.SubscriptionService.Unsubscribe("");
                return Steps;
            }
        }
    }
}
