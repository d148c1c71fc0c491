/*
 * Carries the folder path that the InboxFolder property deserializes from the /inboxfolder reply.
 */
namespace Elvobex.Presentation.Plugin.Office.Applications
{
  public class InboxFolderResponse
  {
    public string InboxFolder
    {
      get;
      set;
    }
  }
}
