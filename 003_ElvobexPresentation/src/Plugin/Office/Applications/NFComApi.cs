using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Elvobex.Presentation.Plugin.Office.Applications
{
    /// <summary>
    /// P/Invoke declarations and constants for COM registration, the running object table and
    /// monikers, gathered in one static-style holder.
    /// </summary>
    public class NFComApi
    {
        #region Konstanten

        public const int RPC_C_AUTHN_LEVEL_PKT_PRIVACY = 6;
        public const int RPC_C_IMP_LEVEL_IDENTIFY = 2;
        public const int CLSCTX_LOCAL_SERVER = 0x4;
        public const int REGCLS_SINGLEUSE = 0;
        public const int REGCLS_MULTIPLEUSE = 1;
        public const int EOAC_DISABLE_AAA = 0x1000;
        public const int EOAC_NO_CUSTOM_MARSHAL = 0x2000;
        public const int EOAC_SECURE_REFS = 0x2;
        public const int CLASS_E_NOAGGREGATION = unchecked((int)0x80040110);
        public const int E_NOINTERFACE = unchecked((int)0x80004002);
        public const int ACTIVEOBJECT_STRONG = 0x0;
        public const int ACTIVEOBJECT_WEAK = 0x1;
        /// <summary>
        /// IID strings for IClassFactory and IUnknown, meant for building Guid values that are
        /// passed to COM calls.
        /// </summary>
        public const string guidIClassFactory = "00000001-0000-0000-C000-000000000046";
        public const string guidIUnknown = "00000000-0000-0000-C000-000000000046";

        #endregion

        #region COM-Methoden

        /// <summary>
        /// Creates and returns a new bind context.
        /// </summary>
        [DllImport("ole32.dll")]
        public static extern int CreateBindCtx(uint reserved, out IBindCtx ppbc);

        /// <summary>
        /// Initializes the COM library on the current thread and identifies the concurrency model as single-thread apartment (STA).
        /// </summary>
        /// <param name="pvReserved">Reserved; must be NULL.</param>
        [DllImport("ole32.dll")]
        private static extern int CoInitialize(IntPtr pvReserved);

        /// <summary>
        /// Registers security and sets the default security values for the process. 
        /// </summary>
        [DllImport("OLE32.DLL")]
        public static extern uint CoInitializeSecurity(IntPtr securityDescriptor, int cAuth, IntPtr asAuthSvc, IntPtr reserved, uint AuthLevel, uint ImpLevel, IntPtr pAuthList, uint Capabilities, IntPtr reserved3);

        /// <summary>
        /// Removes a class object from the class table.
        /// </summary>
        [DllImport("ole32.dll")]
        public static extern int CoRevokeClassObject(int dwRegister);

        /// <summary>
        /// Registers an active object with COM. 
        /// </summary>
        [DllImport("oleaut32.dll")]
        public static extern int RegisterActiveObject([MarshalAs(UnmanagedType.IUnknown)] object IUnknown, ref Guid CLSID, int Flags, ref int register);

        /// <summary>
        /// Revokes the registration of an active object, which is registered with COM.
        /// </summary>
        [DllImport("oleaut32.dll")]
        public static extern int RevokeActiveObject(int register, int pvReserved);

        /// <summary>
        /// Gets the running object table of the process, where objects registered under a moniker
        /// can be looked up or added.
        /// </summary>
        [DllImport("ole32.dll")]
        public static extern int GetRunningObjectTable(uint reserved, out IRunningObjectTable pprot);

        /// <summary>
        /// Creates an item moniker.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern int CreateItemMoniker([MarshalAs(UnmanagedType.LPWStr)] string lpszDelim, [MarshalAs(UnmanagedType.LPWStr)] string lpszItem, out IMoniker ppmk);

        /// <summary>
        /// Creates a moniker from a path name, for registering or looking up an object by file path
        /// in the running object table.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern int CreateFileMoniker([MarshalAs(UnmanagedType.LPWStr)] string lpszPathName, out IMoniker ppmk);

        #endregion
    }
}
