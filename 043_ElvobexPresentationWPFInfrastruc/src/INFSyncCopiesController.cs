/*
 * Exposes a settable NFNode for a dialog plus a parameterless Initialize method.
 */
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFSyncCopiesController
    {
        NFNode NodeForDialog { get; set; }

        void Initialize();
    }
}
