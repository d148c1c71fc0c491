namespace Elvobex.Presentation.WPF.Shell.Http
{
    /// <summary>
    /// The paths the HTTP message processor answers; the Office plug-in (ElvobexHttpProxy) posts to
    /// /ping, /loaded, /projectfolder, /inboxfolder and /attach.
    /// </summary>
    public static class PathsProvider
    {
        public const string HttpMessageHandlerPing = "/ping";
        public const string HttpMessageHandlerLoaded = "/loaded";
        public const string HttpMessageHandlerProjectFolder = "/projectfolder";
        public const string HttpMessageHandlerInboxFolder = "/inboxfolder";
        public const string HttpMessageHandlerAttachToProject = "/attach";
        public const string HttpMessageHandlerGetCurrentProjectInfo = "/currentprojectinfo";
        public const string HttpMessageHandlerOpenProject = "/openproject";
    }
}
