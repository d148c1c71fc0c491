/*
 * Holds one settable ProjectFolder string and carries no logic or validation.
 */
namespace Elvobex.Presentation.Plugin.Office.Applications
{
    public class ProjectFolderResponse
    {
        public string ProjectFolder { get; set; }
    }
}
