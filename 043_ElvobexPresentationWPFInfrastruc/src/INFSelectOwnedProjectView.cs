/*
 * Defines a view contract whose single member, Close, takes no arguments.
 */
namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFSelectOwnedProjectView
    {
        void Close();
    }
}
