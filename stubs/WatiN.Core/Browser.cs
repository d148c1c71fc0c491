// Stand-in for WatiN's Browser: a plain stand-in for a driven web browser, which is not rebuilt here. The parts
// only keep a reference to one.
using System;

namespace WatiN.Core
{
    public abstract class Browser : IDisposable
    {
        public virtual void Dispose() { }
    }
}
