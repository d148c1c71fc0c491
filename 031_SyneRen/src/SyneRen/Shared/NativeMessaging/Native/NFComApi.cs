/*
 * Gathers P/Invoke declarations for ole32.dll and oleaut32.dll, with matching COM constants, so
 * callers can set process-wide COM security, register or revoke class and active objects, and
 * reach the running object table. The class holds no state: each member is either a constant or a
 * static extern call. The extern calls return the native status code instead of throwing, so the
 * caller has to check the returned value itself.
 */
using System.Runtime.InteropServices;
using System;

namespace SyneRen.Shared.NativeMessaging.Native
{
    /// <summary>
    /// Provides constants and delegates to marshal out to natively implemented functions
    /// related to COM interop and running object tables.
    /// </summary>
    public class NFComApi
    {
        /// <summary>
        /// Authentication and impersonation levels meant for the AuthLevel and ImpLevel arguments
        /// of CoInitializeSecurity.
        /// </summary>
        public const int RPC_C_AUTHN_LEVEL_PKT_PRIVACY = 6;
        public const int RPC_C_IMP_LEVEL_IDENTIFY = 2;
        /// <summary>
        /// Class context and registration mode values; single-use and multiple-use decide whether
        /// one registered class object serves one client or many.
        /// </summary>
        public const int CLSCTX_LOCAL_SERVER = 4;
        public const int REGCLS_SINGLEUSE = 0;
        public const int REGCLS_MULTIPLEUSE = 1;
        /// <summary>
        /// Distinct bit flags for the Capabilities argument, so they are combined with bitwise OR.
        /// </summary>
        public const int EOAC_DISABLE_AAA = 0x1000;
        public const int EOAC_NO_CUSTOM_MARSHAL = 0x2000;
        public const int EOAC_SECURE_REFS = 0x2;
        /// <summary>
        /// unchecked is needed because these status values exceed int.MaxValue and would not
        /// compile as plain int constants.
        /// </summary>
        public const int CLASS_E_NOAGGREGATION = unchecked((int)0x80040110);
        public const int E_NOINTERFACE = unchecked((int)0x80004002);
        /// <summary>
        /// Flags for RegisterActiveObject that choose a strong or weak table registration.
        /// </summary>
        public const int ACTIVEOBJECT_STRONG = 0;
        public const int ACTIVEOBJECT_WEAK = 1;

        /// <summary>
        /// Interface identifiers kept as strings, so they can feed new Guid(...) or a Guid
        /// attribute.
        /// </summary>
        public const string guidIClassFactory = "00000001-0000-0000-C000-000000000046";
        public const string guidIUnknown = "00000000-0000-0000-C000-000000000046";

        /// <summary>
        /// The reserved argument must be zero.
        /// </summary>
        [DllImport("ole32.dll")]
        public static extern int CreateBindCtx(uint reserved, out System.Runtime.InteropServices.ComTypes.IBindCtx ppbc);

        [DllImport("ole32.dll")]
        static extern int CoInitialize(IntPtr pvReserved);

        [DllImport("OLE32.DLL")]
        public static extern uint CoInitializeSecurity(
            IntPtr securityDescriptor,
            int cAuth,
            IntPtr asAuthSvc,
            IntPtr reserved,
            uint AuthLevel,
            uint ImpLevel,
            IntPtr pAuthList,
            uint Capabilities,
            IntPtr reserved3);

        /// <summary>
        /// Takes the cookie that was returned when the class object was registered.
        /// </summary>
        [DllImport("ole32.dll")]
        public static extern int CoRevokeClassObject(int dwRegister);

        /// <summary>
        /// register is passed by ref and receives the cookie that RevokeActiveObject needs later to
        /// remove the entry.
        /// </summary>
        [DllImport("oleaut32.dll")]
        public static extern int RegisterActiveObject(
            [MarshalAs(UnmanagedType.IUnknown)]
            object IUnknown,
            ref Guid CLSID,
            Int32 Flags,
            ref Int32 register);

        [DllImport("oleaut32.dll")]
        public static extern int RevokeActiveObject(Int32 register, Int32 pvReserved);

        /// <summary>
        /// reserved must be zero; the table returned lists objects that running processes have
        /// registered.
        /// </summary>
        [DllImport("ole32.dll")]
        public static extern int GetRunningObjectTable(uint reserved,
                out System.Runtime.InteropServices.ComTypes.IRunningObjectTable pprot);

        /// <summary>
        /// Declared private, like CoInitialize and CreateFileMoniker, so it can be called only from
        /// inside this class.
        /// </summary>
        [DllImport("ole32.dll")]
        static extern int CreateItemMoniker([MarshalAs(UnmanagedType.LPWStr)] string lpszDelim,
                              [MarshalAs(UnmanagedType.LPWStr)] string lpszItem,
                              out System.Runtime.InteropServices.ComTypes.IMoniker ppmk);

        [DllImport("ole32.dll")]
        static extern int CreateFileMoniker([MarshalAs(UnmanagedType.LPWStr)] string lpszPathName,
                              out System.Runtime.InteropServices.ComTypes.IMoniker ppmk);
    }
}
