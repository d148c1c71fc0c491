/*
 * Declares the Win32 and COM constants and native entry points a process needs to act as a local
 * COM server. Through them it can set process-wide COM security, register a class factory, publish
 * an object as active, work with the running object table and hide a window. COM requires
 * CoInitializeSecurity to run once per process, before any interface is marshaled.
 */
using System;
using System.Runtime.InteropServices;

namespace Elvobex.Presentation.WPF.Shell
{
	public class NFComApi
	{
		/// <summary>
		/// Packet privacy is the highest RPC authentication level and also encrypts each call's
		/// data.
		/// </summary>
		public const int RPC_C_AUTHN_LEVEL_PKT_PRIVACY = 6;

		/// <summary>
		/// At identify level, the server can check the caller's identity but cannot act as the
		/// caller.
		/// </summary>
		public const int RPC_C_IMP_LEVEL_IDENTIFY = 2;

		public const int CLSCTX_LOCAL_SERVER = 4;

		public const int REGCLS_SINGLEUSE = 0;

		/// <summary>
		/// Single use allows one client activation per registration, while multiple use lets any
		/// number of clients share the factory.
		/// </summary>
		public const int REGCLS_MULTIPLEUSE = 1;

		/// <summary>
		/// The capability flags are combined with bitwise OR into the Capabilities argument of
		/// CoInitializeSecurity.
		/// </summary>
		public const int EOAC_DISABLE_AAA = 0x1000;

		public const int EOAC_NO_CUSTOM_MARSHAL = 0x2000;

		public const int EOAC_SECURE_REFS = 0x2;

		/// <summary>
		/// The HRESULT is above int.MaxValue, so unchecked stores it as the negative int that these
		/// imports return.
		/// </summary>
		public const int CLASS_E_NOAGGREGATION = unchecked((int)0x80040110);

		public const int E_NOINTERFACE = unchecked((int)0x80004002);

		public const int ACTIVEOBJECT_STRONG = 0;

		public const int ACTIVEOBJECT_WEAK = 1;

		public const string guidIClassFactory = "00000001-0000-0000-C000-000000000046";

		public const string guidIUnknown = "00000000-0000-0000-C000-000000000046";

		public const int DVASPECT_CONTENT = 1;

		public const int DVASPECT_DOCPRINT = 8;

		public const int SW_HIDE = 0;

		[DllImport("user32.dll", EntryPoint = "ShowWindow")]
		public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		[DllImport("ole32.dll", EntryPoint = "CoInitialize")]
		private static extern int CoInitialize(IntPtr pvReserved);

		/// <summary>
		/// This returns its HRESULT as uint, so failure codes must be compared as unsigned values.
		/// </summary>
		[DllImport("ole32.dll", EntryPoint = "CoInitializeSecurity")]
		public static extern uint CoInitializeSecurity([In] IntPtr securityDescriptor, [In] int cAuth, [In] IntPtr asAuthSvc, [In] IntPtr reserved, [In] uint AuthLevel, [In] uint ImpLevel, [In] IntPtr pAuthList, [In] uint Capabilities, [In] IntPtr reserved3);

		/// <summary>
		/// lpdwRegister receives the cookie that CoRevokeClassObject needs later.
		/// </summary>
		[DllImport("ole32.dll", EntryPoint = "CoRegisterClassObject")]
		public static extern int CoRegisterClassObject([In] ref System.Guid rclsid, [MarshalAs(UnmanagedType.Interface), In] INFClassFactory pUnkn, [In] int dwClsContext, [In] int flags, ref int lpdwRegister);

		[DllImport("ole32.dll", EntryPoint = "CoRevokeClassObject")]
		public static extern int CoRevokeClassObject([In] int dwRegister);

		/// <summary>
		/// The register value receives the cookie for RevokeActiveObject, and Flags takes
		/// ACTIVEOBJECT_STRONG or ACTIVEOBJECT_WEAK.
		/// </summary>
		[DllImport("oleaut32.dll", EntryPoint = "RegisterActiveObject")]
		public static extern int RegisterActiveObject([MarshalAs(UnmanagedType.IUnknown), In] object IUnknown, [In] ref System.Guid CLSID, [In] int Flags, ref int register);

		[DllImport("oleaut32.dll", EntryPoint = "RevokeActiveObject")]
		public static extern int RevokeActiveObject([In] int register, [In] int pvReserved);

		/// <summary>
		/// The reserved argument must be zero.
		/// </summary>
		[DllImport("ole32.dll", EntryPoint = "GetRunningObjectTable")]
		public static extern int GetRunningObjectTable([In] uint reserved, [Out] out System.Runtime.InteropServices.ComTypes.IRunningObjectTable pprot);

		[DllImport("ole32.dll", EntryPoint = "CreateItemMoniker")]
		private static extern int CreateItemMoniker([MarshalAs(UnmanagedType.LPWStr), In] string lpszDelim, [MarshalAs(UnmanagedType.LPWStr), In] string lpszItem, [Out] out System.Runtime.InteropServices.ComTypes.IMoniker ppmk);

		[DllImport("ole32.dll", EntryPoint = "CreateFileMoniker")]
		private static extern int CreateFileMoniker([MarshalAs(UnmanagedType.LPWStr), In] string lpszPathName, [Out] out System.Runtime.InteropServices.ComTypes.IMoniker ppmk);
	}
}
