/*
 * Contract for a listener that can be started and stopped.
 */
namespace Elvobex.Http
{
    public interface INFHttpListener
    {
        void StartListen();
        void Stop();
    }
}
