// Stand-in for the Windows API Code Pack (not served by any registry): the parts name the Shell
// and Taskbar namespaces in using directives but call nothing of them; these internal marker
// types make the namespaces exist.
namespace Microsoft.WindowsAPICodePack.Shell
{
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.WindowsAPICodePack.Taskbar
{
    internal static class NamespaceMarker
    {
    }
}
