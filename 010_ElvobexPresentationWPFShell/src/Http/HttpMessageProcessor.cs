/*
 * Serves local HTTP requests from plug-ins by relaying them to the application's COM-style API.
 * Initialize creates a listener on port 20001 and routes every received message to one handler.
 * The handler compares the resource path with each known endpoint, turns the Hashtable input into
 * a message object, calls ComApplication and writes a JSON answer to args.Output. MEF supplies
 * ComApplication, so it must be set before Initialize starts listening; Dispose releases the
 * listener.
 */
using System;
using System.Collections;
using System.ComponentModel.Composition;
using Elvobex.Common;
using Elvobex.Http;
using Elvobex.Presentation.WPF.Shell.Code.Extentions;
using Elvobex.Presentation.WPF.Shell.Interface;
using SyneRen.Shared.NativeMessaging.Interfaces.NF7;

namespace Elvobex.Presentation.WPF.Shell.Http;

/// <summary>
/// MEF shares a single instance, so one listener serves every importer.
/// </summary>
[Export(typeof(IHttpMessageProcessor))]
[PartCreationPolicy(CreationPolicy.Shared)]
public class HttpMessageProcessor : IHttpMessageProcessor, IDisposable
{
  #region PUBLIC

  /// <summary>
  ///     The Manager's COM API, which the plug-ins called before they spoke HTTP: each message is handed on to it. Where
  ///     a call throws, the message is answered as a COM caller learns it: an attach with the exception's HResult, any
  ///     other with the listener's error status.
  /// </summary>
  [Import]
  public INFHttpComApplication ComApplication { get; set; }

  /// <summary>
  /// The listener is created only on the first call, and the handler is attached before Start so it
  /// is in place once messages can arrive.
  /// </summary>
  public void Initialize()
  {
    if (_httpListener == null)
      _httpListener = new NFHttpListener(20001);

    // End points
    _httpListener.MessageReceived += HttpListenerOnMessageReceived;

    _httpListener.Start();
  }

  /// <summary>
  ///     Process the message and fill the response object
  /// </summary>
  /// <param name="sender"></param>
  /// <param name="args"></param>
  private void HttpListenerOnMessageReceived(object sender, MessageHandlerArgs args)
  {
    #region GetCurrentProjectInfo

    // The checks below are independent ifs run in turn; a request that matches none, or has null
    // Input where one is needed, leaves args.Output unset.
    if (args.Resource == PathsProvider.HttpMessageHandlerGetCurrentProjectInfo)
      if (args.Input != null)
      {
        // Object to fill with the information
        var currentProjectInfo = new CurrentProjectInfo();

        // The active project whatever the mode (the COM API's GetActiveProjectData answers only in single-project mode).
        currentProjectInfo.ProjectId = ComApplication.ProjectGuid;

        // Serialized with the ToJson extension; only ProjectId is filled.
        args.Output = currentProjectInfo.ToJson();
      }

    #endregion

    #region OpenProject

    if (args.Resource == PathsProvider.HttpMessageHandlerOpenProject)
      if (args.Input != null)
        if (CreateOpenProjectMessage.FromMessage(args.Input) is { } msg)
        {
          // Work on a copy in order to not change the original
          var externalContextString = !string.IsNullOrEmpty((string) msg.ExternalContextString) ? (string) msg.ExternalContextString : (string) msg.ExternalContextId;

          // Exposes the current request's context to the listener while CreateOpenProject runs,
          // then clears it so it does not outlast this request.
          _httpListener.HttpListenerContextToBeProcessed = args.HttpListenerContext;

          // A null FilesBasePath becomes an empty string before trimming, and every object field
          // is cast to string, so a non-string value throws here. The last two out values are
          // discarded.
          ComApplication.CreateOpenProject((string) msg.RepositoryId, (string) msg.ProjectId, (string) msg.ExternalContextId, externalContextString,
            (string) msg.Name, msg.SingleProjectMode, (string) msg.ProjectTemplate, msg.FilesInFilesystem, ((string) msg.FilesBasePath ?? "").Trim(),
            (string) msg.UserId, (string) msg.GroupId, (string) msg.UserName, (string) msg.GroupName, msg.ShowSharedProjects, out var newProjectId, out _, out _);
          _httpListener.HttpListenerContextToBeProcessed = null;

          // Example: a call that opens no project leaves newProjectId null, so the reply carries
          // an empty string.
          var response = new CreateOpenProjectResponse();
          // The COM API sets the new id only when the project was opened.
          response.NewProjectId = newProjectId ?? "";
          args.Output = response.ToJson();

          // Bring the main window up at the end of opening the Project.
          ComApplication.Activate();
        }

    #endregion

    #region Attach to project

    if (args.Resource == PathsProvider.HttpMessageHandlerAttachToProject)
      if (args.Input != null)
        if (AttachToProjectMessage.FromMessage(args.Input) is { } msg)
        {
          var response = new AttachToProjectResponse();
          // Unlike the open path, failures here are caught, so the caller always gets a JSON reply
          // with a code.
          try
          {
            // The plug-ins send their target type by NFAttachmentTargetType's numbers.
            response.HResult = ComApplication.AddNodeWithAttachment((AttachmentTypeEnum) msg.AttachmentType, (AttachActionEnum) msg.AttachAction, msg.SourceUri,
              msg.PostDeleteSource, msg.ReferenceDateTime, msg.TitleText, (NFAttachmentTargetType) msg.AttachmentTargetType, msg.TargetValue1, msg.TargetValue2,
              msg.Page, msg.RelationColumnName, msg.RelationColumnIndex, msg.ExcerptPayload, msg.ExcerptIsReadOnly, msg.ExcerptMimeType,
              msg.ParentTreeNodeIds, msg.SelectNewNode);
          }
          catch (Exception exception)
          {
            response.HResult = exception.HResult;
          }
          args.Output = response.ToJson();
        }

    #endregion

    #region The Office plug-in's queries

    // These four endpoints need no input and answer even when args.Input is null.
    if (args.Resource == PathsProvider.HttpMessageHandlerPing)
      args.Output = new PingResponse {Result = true}.ToJson();

    if (args.Resource == PathsProvider.HttpMessageHandlerLoaded)
      args.Output = new LoadedResponse {IsLoaded = ComApplication.Loaded}.ToJson();

    if (args.Resource == PathsProvider.HttpMessageHandlerProjectFolder)
      args.Output = new ProjectFolderResponse {ProjectFolder = ComApplication.ProjectFolder}.ToJson();

    if (args.Resource == PathsProvider.HttpMessageHandlerInboxFolder)
      args.Output = new InboxFolderResponse {InboxFolder = ComApplication.InboxFolder}.ToJson();

    #endregion
  }

  public void Dispose()
  {
    // The null check lets Dispose run even if Initialize never created a listener.
    _httpListener?.Dispose();
  }

  #endregion

  #region PRIVATE

  /// <summary>
  /// Created lazily in Initialize; the open-project path sets its context property during the COM
  /// call.
  /// </summary>
  private NFHttpListener _httpListener;

  #endregion
}
