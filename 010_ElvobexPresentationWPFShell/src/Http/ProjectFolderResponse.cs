/*
 * Holds one settable project folder string, which stays null until something assigns it.
 */
namespace Elvobex.Presentation.WPF.Shell.Http
{
    public class ProjectFolderResponse
    {
        public string ProjectFolder { get; set; }
    }
}
