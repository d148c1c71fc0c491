/*
 * Holds one settable boolean result, which is false by default when left unassigned.
 */
namespace Elvobex.Presentation.WPF.Shell.Http
{
    public class PingResponse
    {
        public bool Result { get; set; }
    }
}
