using System;
using System.Collections;
using System.ComponentModel.Composition;
using Elvobex.Http;
using Elvobex.Presentation.WPF.Shell.Code.Extentions;
using Elvobex.Presentation.WPF.Shell.Interface;
using Elvobex.Presentation.WPF.Shell.Services;

namespace Elvobex.Presentation.WPF.Shell.Http;

[Export(typeof(IHttpMessageProcessor))]
[PartCreationPolicy(CreationPolicy.Shared)]
public class HttpMessageProcessor : IHttpMessageProcessor, IDisposable
{
  #region PUBLIC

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

    if (args.Resource == PathsProvider.HttpMessageHandlerGetCurrentProjectInfo)
      if (args.Input != null)
      {
        // Object to fill with the information
        var currentProjectInfo = new CurrentProjectInfo();

        var activeProject = Runtime.DataModel?.ActiveProject;
        if (activeProject != null)
        {
          currentProjectInfo.ProjectId = activeProject.Id;

          var exCtx = activeProject.ExternalContext;
          if (exCtx != null)
          {
            var id = exCtx.Id;
            var uniqueKey = exCtx.UniqueKey;

            // Conversion of potential list items
            if (id is IList list && list.Count > 0)
              id = list[0];
            if (uniqueKey is IList list1 && list1.Count > 0)
              uniqueKey = list1[0];

            currentProjectInfo.ExternalContextId = id;
            currentProjectInfo.ExternalContextUniqueKey = uniqueKey;
          }
        }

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

          _httpListener.HttpListenerContextToBeProcessed = args.HttpListenerContext;

          var projectProperties = new ProjectServicesUseCases.ProjectProperties
          {
            ProjectTemplate = ((string)msg.ProjectTemplate).GetProjectTemplateByName(),
            ExternalContext = new ExternalContext
            {
              Id = (string) msg.ExternalContextId,
              UniqueKey = externalContextString
            },
            FilesInFilesystem = msg.FilesInFilesystem,
            FilesBasePath = ((string) msg.FilesBasePath ?? "").Trim(),
            Name = (string) msg.Name,
            SingleProjectMode = msg.SingleProjectMode,
            UserId = (string) msg.UserId
          };

          var groups = new string[1];
          var usernames = new string[1];
          var groupNames = new string[1];

          // Should at least the user be declared
          if (string.IsNullOrEmpty(projectProperties.UserId))
            projectProperties.UserId = Runtime.UserInformationService.GetCurrentSystemName();

          usernames[0] = (string) msg.UserName;
          groupNames[0] = (string) msg.GroupName;
          groups[0] = (string) msg.GroupId;

          var projectServicesUseCases = new ProjectServicesUseCases();
          var openProjectProgress = projectServicesUseCases.DoCreateOpenProject(projectProperties, usernames, groupNames, groups);
          openProjectProgress.ErrorRethrow();
          openProjectProgress.Wait();
          _httpListener.HttpListenerContextToBeProcessed = null;

          var response = new CreateOpenProjectResponse();
          if (openProjectProgress.Exception == null)
            response.NewProjectId = Runtime.DataModel.ActiveProject.Id;
          else
            response.NewProjectId = "";
          args.Output = response.ToJson();

          // Maximize the main window at the and of opening the Project.
          MainWindowHelper.MaximizeMainWindowOnUIThread();
        }

    #endregion

    #region Attach to project

    if (args.Resource == PathsProvider.HttpMessageHandlerAttachToProject)
      if (args.Input != null)
        if (AttachToProjectMessage.FromMessage(args.Input) is { } msg)
        {
          var response = new AttachToProjectResponse {HResult = new AttachmentServicesUseCases().DoAttachToProject(msg)};
          args.Output = response.ToJson();
        }

    #endregion
  }

  public void Dispose()
  {
    _httpListener?.Dispose();
  }

  #endregion

  #region PRIVATE

  private NFHttpListener _httpListener;

  #endregion
}
