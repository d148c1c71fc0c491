/*
 * Holds one settable loaded flag, which is false until it is explicitly set.
 */
namespace Elvobex.Presentation.WPF.Shell.Http
{
    public class LoadedResponse
    {
        public bool IsLoaded { get; set; }
    }
}
