/*
 * Each test builds a new Manager and processor, posts a JSON body through Post exactly as a
 * plug-in would, and then checks two things: the parsed JSON reply and the ordered Calls list the
 * Manager recorded. The Manager answers from its settable NewProjectId and ActiveProjectId and
 * from fixed folder strings, so a test sets those before it posts. Any COM member a handler should
 * not reach throws, which turns a wrong route into a failed request. Dispose shuts the processor
 * down after every test.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Shell.Http;
using Newtonsoft.Json.Linq;
using SyneRen.Shared.NativeMessaging.Interfaces.NF7;
using Xunit;

namespace Elvobex.Tests.Shell
{
    /// <summary>
    /// The browser plug-ins' messages to the Manager, as they arrive over HTTP at the processor the bootstrapper
    /// starts, handed on to a recording COM API of the test's own.
    /// </summary>
    [Collection(HttpPort.Name)]
    public class HttpMessageProcessorTests : IDisposable
    {
        /// <summary>
        /// Holds the recorded calls and the settable answers. A new test instance starts with an
        /// empty Calls list, so Calls[0] is the first call that test caused.
        /// </summary>
        private readonly Manager _Manager = new Manager();
        private readonly HttpMessageProcessor _Processor;

        public HttpMessageProcessorTests()
        {
            // ComApplication is assigned before Initialize starts the processor, so it is in place
            // before any request can arrive.
            _Processor = new HttpMessageProcessor { ComApplication = _Manager };
            _Processor.Initialize();
        }

        /// <summary>
        /// xUnit creates and disposes a new instance for every test, so each test gets its own
        /// processor. Tests in the HttpPort collection run one at a time, so two processors never
        /// serve the local port Post sends to at once.
        /// </summary>
        public void Dispose() => _Processor.Dispose();

        /// <summary>
        /// Sends the body as a JSON POST to the given path on the processor and parses the answer
        /// as an object. WebClient throws WebException on an error status, so a failing handler
        /// fails the test here rather than at an assertion.
        /// </summary>
        private static JObject Post(string path, string json)
        {
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                return JObject.Parse(client.UploadString("http://localhost:20001" + path, "POST", json));
            }
        }

        [Fact]
        public void Open_project_hands_the_message_on_and_answers_the_new_id_then_brings_the_Manager_up()
        {
            // This value is handed back through CreateOpenProject's out parameter and must come
            // back in the reply.
            _Manager.NewProjectId = "p-new";

            var reply = Post(PathsProvider.HttpMessageHandlerOpenProject,
                "{\"RepositoryId\":\"r1\",\"ProjectId\":\"p1\",\"ExternalContextId\":\"ctx-7\",\"Name\":\"Akte\",\"SingleProjectMode\":true," +
                "\"FilesInFilesystem\":true,\"FilesBasePath\":\"  C:\\\\Akten  \",\"UserId\":\"u1\",\"ShowSharedProjects\":true}");

            Assert.Equal("p-new", (string)reply["NewProjectId"]);
            // The expected line shows two rules of the handler. ExternalContextString is absent,
            // so ctx-7 from ExternalContextId is passed for both. FilesBasePath arrives trimmed,
            // with "  C:\Akten  " becoming "C:\Akten". Activate comes after CreateOpenProject, as
            // the order in Calls shows.
            Assert.Equal(new[] { "CreateOpenProject r1 p1 ctx-7 ctx-7 Akte True True C:\\Akten u1 True", "Activate" }, _Manager.Calls);
        }

        [Fact]
        public void Open_project_with_its_own_context_string_and_no_new_id_answers_an_empty_id()
        {
            var reply = Post(PathsProvider.HttpMessageHandlerOpenProject, "{\"ExternalContextId\":\"ctx-7\",\"ExternalContextString\":\"Akte 7/24\"}");

            // NewProjectId stays null in the Manager, yet the reply carries an empty string rather
            // than null.
            Assert.Equal("", (string)reply["NewProjectId"]);
            // Only the context fields are sent, so the rest reach CreateOpenProject empty or
            // false. string.Join prints an empty or null argument as nothing, which gives the runs
            // of spaces, and prints false as False.
            Assert.StartsWith("CreateOpenProject   ctx-7 Akte 7/24  False False  ", _Manager.Calls[0]);
        }

        [Fact]
        public void Current_project_info_names_the_active_project_outside_single_project_mode_or_empty_when_none_is_open()
        {
            // Both answers equal ProjectGuid, which turns a null ActiveProjectId into an empty
            // string. GetActiveProjectData here always fails with -1 and empty ids.
            _Manager.ActiveProjectId = "p1";
            Assert.Equal("p1", (string)Post(PathsProvider.HttpMessageHandlerGetCurrentProjectInfo, "{}")["ProjectId"]);

            _Manager.ActiveProjectId = null;
            Assert.Equal("", (string)Post(PathsProvider.HttpMessageHandlerGetCurrentProjectInfo, "{}")["ProjectId"]);
        }

        [Fact]
        public void Office_plugin_queries_and_attach_are_answered_from_the_COM_API()
        {
            // Ping, ProjectFolder and InboxFolder add nothing to Calls, so the attach call below
            // is Calls[0].
            Assert.True((bool)Post(PathsProvider.HttpMessageHandlerPing, "{}")["Result"]);
            Assert.Equal("/akten/projekt", (string)Post(PathsProvider.HttpMessageHandlerProjectFolder, "{}")["ProjectFolder"]);
            Assert.Equal("/akten/eingang", (string)Post(PathsProvider.HttpMessageHandlerInboxFolder, "{}")["InboxFolder"]);

            var reply = Post(PathsProvider.HttpMessageHandlerAttachToProject,
                "{\"AttachmentType\":1,\"SourceUri\":\"/tmp/brief.docx\",\"TitleText\":\"Brief\",\"AttachmentTargetType\":2,\"RelationColumnIndex\":3}");

            Assert.Equal(0, (int)reply["HResult"]);
            // Only the NFAttachmentTargetType overload records a call, because the TargetTypeEnum
            // overload throws. A recorded line therefore shows the handler picked the first
            // overload. Target type 2 arrives as Bookmark. PostDeleteSource and SelectNewNode are
            // left out of the body and arrive as False. HResult 0 is that overload's return value.
            Assert.Equal("AddNodeWithAttachment 1 /tmp/brief.docx False Brief Bookmark 3 False", _Manager.Calls[0]);
        }

        /// <summary>The Manager's COM API, as far as the browser plug-ins' messages reach it.</summary>
        private class Manager : INFHttpComApplication
        {
            /// <summary>
            /// Each entry is a member name followed by its arguments joined by spaces, kept in call
            /// order.
            /// </summary>
            public List<string> Calls { get; } = new List<string>();
            public string NewProjectId { get; set; }
            public string ActiveProjectId { get; set; }

            public int CreateOpenProject(string RepositoryId, string ProjectId, string ExternalContextId, string ExternalContextString, string Name, bool SingleProjectMode, string ProjectTemplate,
                bool FilesInFilesystem, string FilesBasePath, string UserId, string GroupId, string UserName, string GroupName, bool ShowSharedProjects, out string NewProjectId,
                out string AccessStatus, out string OwnerId)
            {
                // Only some of the parameters are recorded. ProjectTemplate, GroupId, UserName and
                // GroupName are not part of the line the tests compare.
                Calls.Add(string.Join(" ", "CreateOpenProject", RepositoryId, ProjectId, ExternalContextId, ExternalContextString, Name, SingleProjectMode, FilesInFilesystem, FilesBasePath, UserId, ShowSharedProjects));
                NewProjectId = this.NewProjectId;
                AccessStatus = OwnerId = null;
                return 0;
            }

            public void Activate() => Calls.Add("Activate");

            // As the COM API answers outside single-project mode, the mode the plug-ins' projects are opened in here.
            public int GetActiveProjectData(out string ProjectId, out string AccessStatus, out string OwnerId)
            {
                ProjectId = AccessStatus = OwnerId = "";
                return -1;
            }

            /// <summary>
            /// No handler in these tests should reach members that throw NotSupportedException, so
            /// reaching one fails the request.
            /// </summary>
            public INFComStructure GetCurrentStructure() => throw new NotSupportedException();
            public void CloseAllProjects() => throw new NotSupportedException();
            public int ChangeProjectOwner(string RepositoryId, string ProjectId, string ExternalContextId, string ExternalContextString, string OldUserId, string OldGroupId,
                string NewUserId, string NewGroupId, string NewUserName, string NewGroupName) => throw new NotSupportedException();
            public int AddNodeWithAttachment(AttachmentTypeEnum AttachmentType, AttachActionEnum AttachAction, string SourceUri, bool PostDeleteSource, string ReferenceDateTime,
                string TitleText, NFAttachmentTargetType TargetType, string TargetValue1, string TargetValue2, int Page, string RelationColumnName, int RelationColumnIndex,
                string ExcerptPayload, bool ExcerptIsReadOnly, string ExcerptMimeType, string ParentTreeNodeIds, bool SelectNewNode)
            {
                Calls.Add($"AddNodeWithAttachment {(int)AttachmentType} {SourceUri} {PostDeleteSource} {TitleText} {TargetType} {RelationColumnIndex} {SelectNewNode}");
                return 0;
            }
            public int AddNodeWithAttachment(AttachmentTypeEnum AttachmentType, AttachActionEnum AttachAction, string SourceUri, bool PostDeleteSource, string ReferenceDateTime,
                string TitleText, TargetTypeEnum TargetType, string TargetValue1, string TargetValue2, int Page, string RelationColumnName, int RelationColumnIndex,
                string ExcerptPayload, bool ExcerptIsReadOnly, string ExcerptMimeType, string ParentTreeNodeIds, bool SelectNewNode) => throw new NotSupportedException();
            public string GetCurrentNodeRelationTableData() => throw new NotSupportedException();
            public void GetCurrentNode(out string Guid, out string Title) => throw new NotSupportedException();
            public void GetCurrentNodeHyperlink(out string Hyperlink) => throw new NotSupportedException();
            public void GotoNode(string Guid) => throw new NotSupportedException();
            public void SetExternalCommunicationPort(int Port) => throw new NotSupportedException();
            public void NotifyMainWindowPositionAndSize(int Left, int Top, int Width, int Height) => throw new NotSupportedException();
            public string ProjectFolder => "/akten/projekt";
            public string AutoFolder => throw new NotSupportedException();
            public string InboxFolder => "/akten/eingang";
            public int WindowHandle => throw new NotSupportedException();
            public string Title => throw new NotSupportedException();
            /// <summary>
            /// The current-project test expects this value in the reply's ProjectId, with a null
            /// ActiveProjectId read as an empty string.
            /// </summary>
            public string ProjectGuid => ActiveProjectId ?? "";
            public bool Loaded => throw new NotSupportedException();
        }
    }
}
