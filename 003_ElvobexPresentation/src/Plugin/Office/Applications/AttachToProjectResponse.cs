/*
 * Carries the HResult that AddNodeWithAttachment reads back from the /attach reply.
 */
namespace Elvobex.Presentation.Plugin.Office.Applications
{
  public class AttachToProjectResponse
  {
    public int HResult
    {
      get;
      set;
    }
  }
}
