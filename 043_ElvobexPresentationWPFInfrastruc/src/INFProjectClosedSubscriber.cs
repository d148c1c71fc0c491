/*
 * Defines a callback that receives the closed project's structure item view model.
 */
namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFProjectClosedSubscriber
    {
        void ProjectClosed(NFStructureItemViewModel StructureItemViewModel);
    }
}
