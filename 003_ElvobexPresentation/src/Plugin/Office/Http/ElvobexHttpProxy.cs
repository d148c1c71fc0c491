/*
 * Talks to a local Elvobex HTTP service on the port named by the NFHTTP environment variable. Each
 * member builds its URL through GetHttpUrl and POSTs a JSON body. It then blocks on .Result for
 * the reply and, on a success status, deserializes a small response type with Newtonsoft.Json.
 * IsUsingHttp lets callers check that the variable holds an integer before using the proxy. All
 * requests share the single HttpClient held for the object's lifetime.
 */
using Newtonsoft.Json;
using Elvobex.Presentation.Plugin.Office.Applications;
using MELTETIX.Common.Infrastructure;
using Elvobex.Presentation.Plugin.Office.Messages;
using System.Net.Http;

namespace Elvobex.Presentation.Plugin.Office.Http
{
	internal class ElvobexHttpProxy
	{
		private readonly HttpClient _HttpClient = new HttpClient();

		public string ProjectFolder
    {
      get
      {
        // An empty JSON object is posted as the body. A non-success status returns null instead of
        // throwing.
        var response = _HttpClient.PostAsync(GetHttpUrl() + "/projectfolder", (HttpContent)new JsonContent(new object())).Result;
        if (response.IsSuccessStatusCode)
        {
          var projectFolderResponse = JsonConvert.DeserializeObject<ProjectFolderResponse>(response.Content.ReadAsStringAsync().Result);
          return projectFolderResponse.ProjectFolder;
        }
        else
        {
          return null;
        }
      }
    }

		public string InboxFolder
    {
      get
      {
        // Works like ProjectFolder but returns the InboxFolder field, or null on a non-success
        // status.
        var response = _HttpClient.PostAsync(GetHttpUrl() + "/inboxfolder", (HttpContent)new JsonContent(new object())).Result;
        if (response.IsSuccessStatusCode)
        {
          var inboxFolderResponse = JsonConvert.DeserializeObject<InboxFolderResponse>(response.Content.ReadAsStringAsync().Result);
          return inboxFolderResponse.InboxFolder;
        }
        else
        {
          return null;
        }
      }
    }

    public bool Loaded
    {
      get
      {
        var response = _HttpClient.PostAsync(GetHttpUrl() + "/loaded", (HttpContent)new JsonContent(new object())).Result;
        if (response.IsSuccessStatusCode)
        {
          // On success the service's own IsLoaded flag is returned, so false comes only from an
          // explicit reply.
          var loadedResponse = JsonConvert.DeserializeObject<LoadedResponse>(response.Content.ReadAsStringAsync().Result);
          return loadedResponse.IsLoaded;
        }
        else
        {
          // in doubt, it is loaded
          return true;
        }
      }
    }

    /// <summary>
    /// Reports only whether /ping returned a success status, and the reply body is not read. A
    /// connection failure surfaces as an exception from .Result rather than as false.
    /// </summary>
    public bool Ping()
    {
      var response = _HttpClient.PostAsync(GetHttpUrl() + "/ping", (HttpContent)new JsonContent(new object())).Result;
      return response.IsSuccessStatusCode;
    }

		/// <summary>
		/// Copies every argument one-to-one into an AttachToProjectMessage, posts it to /attach and
		/// returns the HResult from the reply. A non-success HTTP status returns -12 instead.
		/// </summary>
		public int AddNodeWithAttachment(
		  AttachmentType attachmentType,
		  AttachAction attachAction,
		  string sourceUri,
		  bool postDeleteSource,
		  string referenceDateTime,
		  string titleText,
		  AttachmentTargetType attachmentTargetType,
		  string targetValue1,
		  string targetValue2,
		  int page,
		  string relationColumnName,
		  int relationColumnIndex,
		  string excerptPayload,
		  bool excerptIsReadOnly,
		  string excerptMimeType,
		  string parentTreeNodeIds,
		  bool selectNewNode)
    {
			var message = new AttachToProjectMessage()
			{
				AttachmentType = attachmentType,
				AttachAction = attachAction,
				SourceUri = sourceUri,
				PostDeleteSource = postDeleteSource,
				ReferenceDateTime = referenceDateTime,
				TitleText = titleText,
				AttachmentTargetType = attachmentTargetType,
				TargetValue1 = targetValue1,
				TargetValue2 = targetValue2,
				Page = page,
				RelationColumnName = relationColumnName,
				RelationColumnIndex = relationColumnIndex,
				ExcerptPayload = excerptPayload,
				ExcerptIsReadOnly = excerptIsReadOnly,
				ExcerptMimeType = excerptMimeType,
				ParentTreeNodeIds = parentTreeNodeIds,
				SelectNewNode = selectNewNode
			};
			var response = _HttpClient.PostAsync(GetHttpUrl() + "/attach", (HttpContent)new JsonContent(message)).Result;
			if (response.IsSuccessStatusCode)
			{
				var attachReponse = JsonConvert.DeserializeObject<AttachToProjectResponse>(response.Content.ReadAsStringAsync().Result);
				return attachReponse.HResult;
			}
			else
			{
				return -12;
			}
		}

		/// <summary>
		/// Returns true only when NFHTTP is set and parses as an int. For example, "8080" gives
		/// true, while "abc" or an unset variable gives false. The range is not checked, so "-1"
		/// also passes.
		/// </summary>
		public static bool IsUsingHttp()
    {
			var httpPort = System.Environment.GetEnvironmentVariable("NFHTTP");
			var number = 0;
			if (!string.IsNullOrEmpty(httpPort) && int.TryParse(httpPort, out number))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Repeats the IsUsingHttp check and, when it passes, appends the raw variable text to
		/// localhost. NFHTTP=8080, for example, gives localhost on port 8080. Otherwise it returns
		/// null.
		/// </summary>
		private string GetHttpUrl()
    {
			var httpPort = System.Environment.GetEnvironmentVariable("NFHTTP");
			var number = 0;
			if (!string.IsNullOrEmpty(httpPort) && int.TryParse(httpPort, out number))
			{
				return "http://localhost:" + httpPort;
			}
			else
				return null;
		}
	}
}
