/*
 * Defines a controller contract whose only member is a parameterless Initialize.
 */
namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFDocumentController
    {
        void Initialize();
    }
}
