/*
 * Holds one settable inbox folder string, which stays null until something assigns it.
 */
namespace Elvobex.Presentation.WPF.Shell.Http
{
    public class InboxFolderResponse
    {
        public string InboxFolder { get; set; }
    }
}
