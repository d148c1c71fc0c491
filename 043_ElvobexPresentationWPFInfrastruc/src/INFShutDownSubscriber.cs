/*
 * Defines a single parameterless ShutDown member for implementing types.
 */
namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFShutDownSubscriber
    {
        void ShutDown();
    }
}
