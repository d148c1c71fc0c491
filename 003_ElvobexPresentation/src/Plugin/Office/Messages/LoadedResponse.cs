/*
 * Carries the IsLoaded flag that the Loaded property reads from the /loaded reply.
 */
namespace Elvobex.Presentation.Plugin.Office.Messages
{
  public class LoadedResponse
  {
    public bool IsLoaded
    {
      get;
      set;
    }
  }
}
