/*
 * Contract with one parameterless callback, AllProjectsClosed, for subscribers to implement.
 */
namespace Elvobex.Presentation.WPF.Infrastructure
{
   public interface INFAllProjectsClosedSubscriber
   {
      void AllProjectsClosed();
   }
}
