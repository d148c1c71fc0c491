/*
 * ComImport declaration of the OLE item-container interface. It parses display names into
 * monikers, enumerates contained objects, locks the container, looks up named items and their
 * storage, and reports whether an item is running. Members marked PreserveSig return the raw
 * HRESULT as an int for the caller to check; the others throw on failure.
 */
namespace Elvobex.Presentation.WPF.Shell
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using IEnumUnknown = Microsoft.VisualStudio.OLE.Interop.IEnumUnknown;
    using System.Runtime.InteropServices.ComTypes;

    [Guid("0000011C-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport()]
    public interface IOleItemContainer
    {

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int ParseDisplayName([In][MarshalAs(UnmanagedType.Interface)] IBindCtx pbc, [In][MarshalAs(UnmanagedType.LPWStr)] string pszDisplayName, out int pchEaten, out IMoniker ppmkOut);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int EnumObjects([In][MarshalAs(UnmanagedType.U4)] int grfFlags, out IEnumUnknown ppenum);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int LockContainer(bool fLock);

        /// <summary>
        /// Returns a raw interface pointer for riid rather than a managed object, so the caller
        /// owns that COM reference and must wrap and release it.
        /// </summary>
        IntPtr GetObject([MarshalAs(UnmanagedType.LPWStr)] string pszItem, int dwSpeedNeeded, [In][MarshalAs(UnmanagedType.Interface)] IBindCtx pbc, [In] ref Guid riid);

        [return: MarshalAs(UnmanagedType.Interface)]
        object GetObjectStorage([MarshalAs(UnmanagedType.LPWStr)] string pszItem, IBindCtx pbc, [In] ref Guid riid);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int IsRunning([MarshalAs(UnmanagedType.LPWStr)] string pszItem);
    }
}
