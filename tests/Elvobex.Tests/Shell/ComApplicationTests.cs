using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices.ComTypes;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Shell;
using Elvobex.Presentation.WPF.Shell.Http;
using Elvobex.Presentation.WPF.Shell.Interface;
using Elvobex.Tests.Modules;
using Microsoft.Practices.Prism.Events;
using Newtonsoft.Json.Linq;
using SyneRen.Shared.NativeMessaging.Interfaces.NF7;
using Xunit;

namespace Elvobex.Tests.Shell
{
    /// <summary>
    /// The Manager's COM API (NFComApplication) as the program composes it: the HTTP message processor's MEF import of
    /// INFComApplication is filled by its export.
    /// </summary>
    [Collection(HttpPort.Name)]
    public class ComApplicationTests : IDisposable
    {
        private readonly ModuleServices _Services = new ModuleServices();
        private readonly CompositionContainer _Container = new CompositionContainer(new TypeCatalog(typeof(HttpMessageProcessor), typeof(NFComApplication)));
        private readonly HttpMessageProcessor _Processor;
        private readonly NFComApplication _Com;

        public ComApplicationTests()
        {
            _Processor = (HttpMessageProcessor)_Container.GetExportedValue<IHttpMessageProcessor>();
            _Com = (NFComApplication)_Processor.ComApplication;
        }

        public void Dispose() => _Container.Dispose();

        [Fact]
        public void The_plugins_loaded_query_is_answered_by_the_composed_COM_API()
        {
            _Processor.Initialize();
            Assert.True((bool)JObject.Parse(Post(PathsProvider.HttpMessageHandlerLoaded, "{}").Content.ReadAsStringAsync().Result)["IsLoaded"]);
            Assert.Same(_Com, _Container.GetExportedValue<INFComApplication>());
        }

        [Fact]
        public void A_call_the_COM_API_refuses_is_answered_at_once_as_a_COM_caller_learns_it()
        {
            _Processor.Initialize();

            // A web link is no file attachment: the attach answers the refusal's HResult, which the plug-in shows.
            var attach = Post(PathsProvider.HttpMessageHandlerAttachToProject, "{\"AttachmentType\":2,\"AttachAction\":2,\"SourceUri\":\"http://a\"}");
            Assert.Equal(new NFException().HResult, (int)JObject.Parse(attach.Content.ReadAsStringAsync().Result)["HResult"]);
            // No repository is active (no infrastructure client service here): the folder query answers an error status.
            Assert.Equal(HttpStatusCode.InternalServerError, Post(PathsProvider.HttpMessageHandlerInboxFolder, "{}").StatusCode);
        }

        /// <summary>Posts as the Office plug-in does, waiting seconds where the plug-in waits 100.</summary>
        private static HttpResponseMessage Post(string path, string json)
        {
            using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                return client.PostAsync("http://localhost:20001" + path, new StringContent(json)).Result;
        }

        [Fact]
        public void Attaching_takes_only_the_file_kinds_and_target_types_the_Manager_knows()
        {
            // A web link is no file attachment; a bookmark is no target the Manager resolves: both are refused.
            var link = Assert.Throws<NFException>(() => Attach(AttachmentTypeEnum.Http, TargetTypeEnum.TargetTypeNone));
            Assert.IsType<NFException>(link.InnerException);
            var bookmark = Assert.Throws<NFException>(() => Attach(AttachmentTypeEnum.FileSystem, TargetTypeEnum.TargetTypeBookmark));
            Assert.Equal("-1", bookmark.InnerException.Message);

            // The plug-ins' own target types, as the HTTP message processor hands them on, go on to the open project (here
            // none: the infrastructure client service doesn't load under Mono).
            var http = Assert.Throws<NFException>(() => _Com.AddNodeWithAttachment(AttachmentTypeEnum.FileSystem, AttachActionEnum.ToList, "C:/Akten/a.docx", false, "",
                "a", NFAttachmentTargetType.Bookmark, "NF_1", "", 0, "", 0, "", false, "", "", true));
            Assert.IsType<NullReferenceException>(http.InnerException);
        }

        private int Attach(AttachmentTypeEnum type, TargetTypeEnum target) =>
            _Com.AddNodeWithAttachment(type, AttachActionEnum.ToList, "C:/Akten/a.pdf", false, "", "a", target, "", "", 0, "", 0, "", false, "", "", true);

        [Fact]
        public void Close_all_projects_is_handed_to_the_project_controller_as_its_event()
        {
            var closed = 0;
            _Com.EventAggregator.GetEvent<NFCloseAllProjectsEvent>().Subscribe(_ => closed++, ThreadOption.PublisherThread, true);

            _Com.CloseAllProjects();

            Assert.Equal(1, closed);
        }

        [Fact]
        public void OLE_containers_hear_of_view_changes_until_they_unadvise()
        {
            var first = new Sink();
            var second = new Sink();
            _Com.Advise(first, out var firstCookie);
            _Com.Advise(second, out var secondCookie);
            Assert.Equal(new[] { 1, 2 }, new[] { firstCookie, secondCookie });

            _Com.Extent = new NFWin32.tagSIZEL { cx = 10, cy = 20 };
            Assert.Equal(new[] { 1 }, first.Aspects.ToArray());

            // A cookie out of range is ignored; the first sink's cookie takes it off.
            _Com.Unadvise(3);
            _Com.Unadvise(firstCookie);
            _Com.Extent = new NFWin32.tagSIZEL();

            Assert.Single(first.Aspects);
            Assert.Equal(2, second.Aspects.Count);
        }

        [Fact]
        public void OLE_status_flags_depend_on_the_aspect()
        {
            _Com.GetMiscStatus(1, out var content);
            _Com.GetMiscStatus(8, out var print);
            _Com.GetMiscStatus(4, out var other);

            Assert.Equal(0x80 | 0x20 | 0x10 | 0x01, content);
            Assert.Equal(0x400, print);
            Assert.Equal(0, other);
        }

        private class Sink : IAdviseSink
        {
            public List<int> Aspects { get; } = new List<int>();
            public void OnViewChange(int aspect, int index) => Aspects.Add(aspect);
            public void OnDataChange(ref FORMATETC format, ref STGMEDIUM stgmedium) { }
            public void OnRename(IMoniker moniker) { }
            public void OnSave() { }
            public void OnClose() { }
        }
    }

    /// <summary>The tests whose processor listens on the plug-ins' port run one after the other.</summary>
    [CollectionDefinition(Name)]
    public class HttpPort
    {
        public const string Name = "Shell HTTP port 20001";
    }
}
