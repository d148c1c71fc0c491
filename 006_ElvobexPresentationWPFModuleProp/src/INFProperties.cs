/*
 * Contract for objects that carry a settable NFCategory from Elvobex.Common.
 */
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Module.Properties
{
    public interface INFProperties
    {
        NFCategory Category { get; set; }
    }
}
