/*
 * ComImport declaration of the OLE IPersistStream interface: class ID, dirty check, loading from
 * and saving to an IStream, and maximum size.
 */
namespace Elvobex.Presentation.WPF.Shell
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    [Guid("00000109-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport()]
    public interface IPersistStream
    {

        void GetClassID(out Guid pClassId);

        /// <summary>
        /// PreserveSig keeps the raw HRESULT, so callers read S_OK (0) as dirty and S_FALSE (1) as
        /// clean without catching an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int IsDirty();

        void Load([In][MarshalAs(UnmanagedType.Interface)] IStream pstm);

        void Save([In][MarshalAs(UnmanagedType.Interface)] IStream pstm, [In][MarshalAs(UnmanagedType.Bool)] bool fClearDirty);

        long GetSizeMax();
    }
}
