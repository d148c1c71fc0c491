/*
 * Declares the handle callers use to change a running splash screen and to close it through
 * Dispose.
 */
using System;

namespace Elvobex.Tools
{
    public interface INFSplashScreen : IDisposable
    {
        bool Topmost { get; set; }

        string VersionText { get; set; }

        string Message { get; set; }

        void SetContentObject(Type objectType);

    }
}
