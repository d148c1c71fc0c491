namespace Elvobex.Presentation.WPF.Shell
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Standard COM class factory (IClassFactory) that NFComApi.CoRegisterClassObject registers; the GUID and
    /// member order must match the native vtable.
    /// </summary>
    [ComImport]
    [Guid(NFComApi.guidIClassFactory)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INFClassFactory
    {
        void CreateInstance([MarshalAs(UnmanagedType.IUnknown)] object pUnkOuter, ref Guid riid, out IntPtr ppvObject);

        void LockServer(bool fLock);
    }
}
