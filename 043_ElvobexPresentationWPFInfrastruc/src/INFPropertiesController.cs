/*
 * Declares a properties controller with a settable repository, a properties bag and Initialize.
 */
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFPropertiesController
    {
        NFRepository Repository { get; set; }
        NFPropertiesBag PropertiesBag { get; set; }

        void Initialize();
    }
}
